// Stand-in for Android.Util of Mono.Android: display metrics, units, the log (to standard error) and a cache.
using System;
using System.Collections.Generic;

namespace Android.Util
{
	public enum ComplexUnitType
	{
		Px = 0,
		Dip = 1,
		Sp = 2,
	}

	public enum LogPriority
	{
		Info = 4,
		Warn = 5,
	}

	public interface IAttributeSet : Android.Runtime.IJavaObject
	{
	}

	public class DisplayMetrics : Java.Lang.Object
	{
		public int WidthPixels;
		public int HeightPixels;
		public float Density;
		public int DensityDpi;
		public float ScaledDensity;
	}

	public static class TypedValue
	{
		public static float ApplyDimension (ComplexUnitType unit, float value, DisplayMetrics metrics) =>
			unit == ComplexUnitType.Px ? value : value * (unit == ComplexUnitType.Sp ? metrics.ScaledDensity : metrics.Density);
	}

	public static class Log
	{
		public static int WriteLine (LogPriority priority, string tag, string msg)
		{
			Console.Error.WriteLine (priority + " " + tag + ": " + msg);
			return 0;
		}

		public static int Warn (string tag, Exception e) => WriteLine (LogPriority.Warn, tag, e.ToString ());
	}

	public class LruCache : Java.Lang.Object
	{
		readonly Dictionary<Java.Lang.Object, Java.Lang.Object> entries = new Dictionary<Java.Lang.Object, Java.Lang.Object> ();

		/// <summary>
		/// maxSize is ignored and nothing is ever evicted, unlike Android's LruCache, which drops
		/// least recently used entries past that size.
		/// </summary>
		public LruCache (int maxSize)
		{
		}

		public Java.Lang.Object Get (Java.Lang.Object key) => entries.TryGetValue (key, out var value) ? value : null;
		protected virtual int SizeOf (Java.Lang.Object key, Java.Lang.Object value) => 1;
		public Java.Lang.Object Put (Java.Lang.Object key, Java.Lang.Object value)
		{
			entries.TryGetValue (key, out var old);
			entries [key] = value;
			return old;
		}
	}
}
