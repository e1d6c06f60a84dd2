// Stand-in for Android.Text (with .Method) of Mono.Android: text kinds, filters and the text that HTML gives.
using System;
using System.Net;
using System.Text.RegularExpressions;
using Android.Runtime;

namespace Android.Text
{
	[Flags]
	public enum InputTypes
	{
		ClassText = 1,
		NumberFlagDecimal = 0x2000,
		TextFlagCapCharacters = 0x1000,
		TextFlagCapWords = 0x2000,
		TextFlagCapSentences = 0x4000,
		TextFlagNoSuggestions = 0x80000,
		TextVariationPersonName = 0x60,
		TextVariationPassword = 0x80,
		TextVariationVisiblePassword = 0x90,
	}

	public enum BreakStrategy
	{
		Simple = 0,
	}

	public enum HyphenationFrequency
	{
		None = 0,
	}

	public static class TextUtils
	{
		// A Java enum: a class whose values are its instances, and null is none.
		public sealed class TruncateAt : Java.Lang.Object
		{
			TruncateAt ()
			{
			}

			public static TruncateAt End { get; } = new TruncateAt ();
		}
	}

	public interface ISpanned : IJavaObject
	{
	}

	public class SpannedString : Java.Lang.Object, ISpanned
	{
		readonly string text;

		public SpannedString (string text)
		{
			this.text = text;
		}

		public override string ToString () => text;
	}

	public static class Html
	{
		// The text the markup shows: line breaks for <br> and paragraphs, no tags, entities decoded.
		public static ISpanned FromHtml (string source)
		{
			string text = Regex.Replace (source, @"<br\s*/?>|</p>", "\n", RegexOptions.IgnoreCase);
			return new SpannedString (WebUtility.HtmlDecode (Regex.Replace (text, "<[^>]*>", "")));
		}
	}

	// Lines as a layout lays them out: one per line of the text, each a text size high, as the paint measures it.
	public class Layout : Java.Lang.Object
	{
		readonly string text;
		readonly Android.Graphics.Paint paint;

		internal Layout (string text, Android.Graphics.Paint paint)
		{
			this.text = text;
			this.paint = paint;
		}

		public int LineCount => text.Split ('\n').Length;
		public int GetLineStart (int line) => line == 0 ? 0 : GetLineEnd (line - 1) + 1;
		public int GetLineEnd (int line) => GetLineStart (line) + text.Split ('\n') [line].Length;
		public float GetLineLeft (int line) => 0;
		public int GetLineBaseline (int line) => (int) ((line + 1) * paint.TextSize);
		public float GetLineWidth (int line) => paint.MeasureText (text.Split ('\n') [line]);
	}

	public interface IInputFilter : IJavaObject
	{
	}

	public class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
	{
		public InputFilterLengthFilter (int max)
		{
		}
	}

	public class InputFilterAllCaps : Java.Lang.Object, IInputFilter
	{
	}

	public class TextChangedEventArgs : EventArgs
	{
		public TextChangedEventArgs (string text)
		{
			Text = text;
		}

		public string Text { get; }
	}

	public interface ITransformationMethod : IJavaObject
	{
	}
}

namespace Android.Text.Method
{
	public class PasswordTransformationMethod : Java.Lang.Object, Android.Text.ITransformationMethod
	{
	}
}
