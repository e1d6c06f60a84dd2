// Stand-in for Android.Graphics (with .Drawables and .Drawables.Shapes) of Mono.Android: colours, typefaces, bitmaps
// that keep their pixels and compress to PNG, and drawables that keep what they are given. Drawing on a canvas is a
// renderer's work, which is not here: a canvas draws nothing, and text is measured as 0.6 em a character.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Android.Content.Res;

namespace Android.Graphics
{
	public struct Color
	{
		public byte A, R, G, B;

		public Color (int argb)
		{
			A = (byte) (argb >> 24);
			R = (byte) (argb >> 16);
			G = (byte) (argb >> 8);
			B = (byte) argb;
		}

		public Color (byte r, byte g, byte b) : this (r, g, b, 255)
		{
		}

		public Color (int r, int g, int b, int a)
		{
			A = (byte) a;
			R = (byte) r;
			G = (byte) g;
			B = (byte) b;
		}

		public int ToArgb () => A << 24 | R << 16 | G << 8 | B;
		public static implicit operator int (Color color) => color.ToArgb ();

		public static Color Argb (int alpha, int red, int green, int blue) => new Color (red, green, blue, alpha);
		public static Color Rgb (int red, int green, int blue) => new Color (red, green, blue, 255);
		public static int GetRedComponent (int color) => (color >> 16) & 0xFF;
		public static int GetGreenComponent (int color) => (color >> 8) & 0xFF;
		public static int GetBlueComponent (int color) => color & 0xFF;

		// "#RGB", "#ARGB", "#RRGGBB" or "#AARRGGBB", as Android reads them.
		public static Color ParseColor (string colorString)
		{
			string hex = colorString.TrimStart ('#');
			if (hex.Length == 3 || hex.Length == 4)
				hex = string.Concat (hex.Select (c => new string (c, 2)));
			uint value = Convert.ToUInt32 (hex, 16);
			return new Color ((int) (hex.Length == 6 ? value | 0xFF000000 : value));
		}

		public static Color Transparent => new Color (0);
		public static Color Black => new Color (unchecked ((int) 0xFF000000));
		public static Color White => new Color (unchecked ((int) 0xFFFFFFFF));
		public static Color Red => new Color (unchecked ((int) 0xFFFF0000));
		public static Color Green => new Color (unchecked ((int) 0xFF008000));
		public static Color Gray => new Color (unchecked ((int) 0xFF808080));
		public static Color LightGray => new Color (unchecked ((int) 0xFFD3D3D3));
		public static Color DarkBlue => new Color (unchecked ((int) 0xFF00008B));
		public static Color DarkOrange => new Color (unchecked ((int) 0xFFFF8C00));
		public static Color LightBlue => new Color (unchecked ((int) 0xFFADD8E6));
		public static Color LightSkyBlue => new Color (unchecked ((int) 0xFF87CEFA));
		public static Color LightSteelBlue => new Color (unchecked ((int) 0xFFB0C4DE));
		public static Color Bisque => new Color (unchecked ((int) 0xFFFFE4C4));
		public static Color WhiteSmoke => new Color (unchecked ((int) 0xFFF5F5F5));
	}

	public enum TypefaceStyle
	{
		Normal = 0,
		Bold = 1,
		Italic = 2,
		BoldItalic = 3,
	}

	// A face by name: the fonts are assets, which this machine's screen does not draw with.
	public class Typeface : Java.Lang.Object
	{
		public string Name { get; private set; }

		public static Typeface CreateFromAsset (AssetManager mgr, string path) => new Typeface { Name = path };
	}

	[Flags]
	public enum PaintFlags
	{
		AntiAlias = 1,
		UnderlineText = 8,
	}

	public class Paint : Java.Lang.Object
	{
		public Paint ()
		{
		}

		/// <summary>
		/// The flags are dropped, so AntiAlias stays false after new Paint (PaintFlags.AntiAlias),
		/// unlike Android, where this constructor sets the flags it is given.
		/// </summary>
		public Paint (PaintFlags flags)
		{
		}

		public bool AntiAlias { get; set; }
		public Color Color { get; set; }
		public float StrokeWidth { get; set; }
		public float TextSize { get; set; } = 12;
		public Align TextAlign { get; set; }
		public Typeface Typeface { get; private set; }

		public void SetStyle (Style style) { }
		public Typeface SetTypeface (Typeface typeface) => Typeface = typeface;
		public float MeasureText (string text) => text.Length * TextSize * 0.6f;
		/// <summary>
		/// Ascent and descent here are fixed at -0.8 and 0.2 of the text size, whatever the
		/// typeface, where Android reads them from the font's metrics.
		/// </summary>
		public float Ascent () => -TextSize * 0.8f;
		public float Descent () => TextSize * 0.2f;

		public enum Style
		{
			Fill = 0,
			Stroke = 1,
		}

		public enum Align
		{
			Left = 0,
			Center = 1,
			Right = 2,
		}
	}

	public class Canvas : Java.Lang.Object
	{
		readonly Bitmap bitmap;

		public Canvas (Bitmap bitmap)
		{
			this.bitmap = bitmap;
		}

		// Nothing is rendered: the bitmap keeps the text, which the host prints.
		public void DrawText (string text, float x, float y, Paint paint) => bitmap.Text += text;
		public void DrawArc (RectF oval, float startAngle, float sweepAngle, bool useCenter, Paint paint) { }
	}

	public class RectF : Java.Lang.Object
	{
		public float Left, Top, Right, Bottom;

		public void Set (float left, float top, float right, float bottom)
		{
			Left = left;
			Top = top;
			Right = right;
			Bottom = bottom;
		}
	}

	public class Rect : Java.Lang.Object
	{
		public int Left, Top, Right, Bottom;
	}

	public class Point : Java.Lang.Object
	{
		public int X, Y;
	}

	public static class PorterDuff
	{
		public enum Mode
		{
			SrcAtop = 9,
			Multiply = 13,
		}
	}

	public class Matrix : Java.Lang.Object
	{
	}

	public class Bitmap : Java.Lang.Object
	{
		int[] pixels;

		// The text drawn on it by a Canvas.
		public string Text { get; internal set; }
		public int Width { get; private set; }
		public int Height { get; private set; }
		/// <summary>
		/// This is always 4 bytes a pixel, and the config given to CreateBitmap is ignored; on
		/// Android an Rgb565 bitmap counts 2 bytes a pixel.
		/// </summary>
		public int ByteCount => Width * Height * 4;

		public static Bitmap CreateBitmap (int width, int height, Config config) => new Bitmap { Width = width, Height = height, pixels = new int [width * height] };
		/// <summary>
		/// The config and isMutable are ignored and the pixels are cloned as they are, unlike
		/// Android, which converts the copy to the config asked for.
		/// </summary>
		public Bitmap Copy (Config config, bool isMutable) => new Bitmap { Width = Width, Height = Height, pixels = (int[]) pixels.Clone () };

		public void SetPixels (int[] pixels, int offset, int stride, int x, int y, int width, int height)
		{
			for (int row = 0; row < height; row++)
				Array.Copy (pixels, offset + row * stride, this.pixels, (y + row) * Width + x, width);
		}

		// PNG, 8-bit RGBA; the quality does not matter to a lossless format.
		public bool Compress (CompressFormat format, int quality, Stream stream)
		{
			// The format is not checked, so a Jpeg request still writes this PNG, where Android
			// would write JPEG.
			var raw = new MemoryStream ();
			using (var z = new ZLibStream (raw, CompressionLevel.Optimal, true))
				for (int row = 0; row < Height; row++) {
					z.WriteByte (0);
					for (int col = 0; col < Width; col++) {
						int p = pixels [row * Width + col];
						z.Write (new [] { (byte) (p >> 16), (byte) (p >> 8), (byte) p, (byte) (p >> 24) });
					}
				}
			stream.Write (new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
			Chunk (stream, "IHDR", BigEndian (Width).Concat (BigEndian (Height)).Concat (new byte[] { 8, 6, 0, 0, 0 }).ToArray ());
			Chunk (stream, "IDAT", raw.ToArray ());
			Chunk (stream, "IEND", Array.Empty<byte> ());
			return true;
		}

		static byte[] BigEndian (int value) => new [] { (byte) (value >> 24), (byte) (value >> 16), (byte) (value >> 8), (byte) value };

		static void Chunk (Stream stream, string type, byte[] data)
		{
			byte[] body = type.Select (c => (byte) c).Concat (data).ToArray ();
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body) {
				crc ^= b;
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			stream.Write (BigEndian (data.Length));
			stream.Write (body);
			stream.Write (BigEndian ((int) ~crc));
		}

		public enum Config
		{
			Rgb565 = 3,
			Argb8888 = 5,
		}

		public enum CompressFormat
		{
			Jpeg = 0,
			Png = 1,
		}
	}

	public static class BitmapFactory
	{
		// A drawable's PNG gives its size; its pixels are blank, as the placeholder art is. As on Android, a resource
		// that can't be read gives null.
		public static Bitmap DecodeResource (Resources res, int id) => DecodeResource (res, id, null);

		public static Bitmap DecodeResource (Resources res, int id, Options opts)
		{
			byte[] header = new byte [24];
			try {
				var (kind, name) = Resources.NameOf (id);
				string file = Directory.GetFiles (Path.Combine (AppContext.BaseDirectory, "Resources", kind), name + ".png").First ();
				using (var s = File.OpenRead (file))
					s.ReadExactly (header);
			} catch (Exception) {
				return null;
			}
			int width = header [16] << 24 | header [17] << 16 | header [18] << 8 | header [19];
			int height = header [20] << 24 | header [21] << 16 | header [22] << 8 | header [23];
			// The sample size divides the size as given, so 3 gives a third; Android rounds it
			// down to a power of two, so 3 would act as 2.
			int sample = Math.Max (1, opts?.InSampleSize ?? 1);
			if (opts != null) {
				opts.OutWidth = width / sample;
				opts.OutHeight = height / sample;
				if (opts.InJustDecodeBounds)
					return null;
			}
			return Bitmap.CreateBitmap (width / sample, height / sample, Bitmap.Config.Argb8888);
		}

		public class Options : Java.Lang.Object
		{
			public bool InJustDecodeBounds;
			public int InSampleSize;
			public int OutWidth;
			public int OutHeight;
			public Bitmap.Config InPreferredConfig;
		}
	}
}

namespace Android.Graphics.Drawables
{
	public class Drawable : Java.Lang.Object
	{
		/// <summary>
		/// No filter is kept or applied here.
		/// </summary>
		public void SetColorFilter (Color color, PorterDuff.Mode mode) { }
	}

	public class ColorDrawable : Drawable
	{
		public ColorDrawable (Color color)
		{
			Color = color;
		}

		public Color Color { get; }
	}

	// An image: a drawable resource, or a bitmap.
	public class BitmapDrawable : Drawable
	{
		public BitmapDrawable (int resourceId)
		{
			ResourceId = resourceId;
		}

		public BitmapDrawable (Bitmap bitmap)
		{
			Bitmap = bitmap;
		}

		public int ResourceId { get; }
		public Bitmap Bitmap { get; }
	}

	public enum ShapeType
	{
		Rectangle = 0,
		Oval = 1,
		Ring = 3,
	}

	public enum GradientType
	{
		LinearGradient = 0,
		SweepGradient = 2,
	}

	public class GradientDrawable : Drawable
	{
		public GradientDrawable ()
		{
		}

		public GradientDrawable (Orientation orientation, int[] colors)
		{
			Colors = colors;
		}

		public int[] Colors { get; }
		public Color Color { get; private set; }

		public void SetColor (int argb) => Color = new Color (argb);
		public void SetShape (ShapeType shape) { }
		public void SetCornerRadius (float radius) { }
		public void SetCornerRadii (float[] radii) { }
		public void SetStroke (int width, int color) { }
		public void SetGradientType (GradientType gradient) { }
		public void SetUseLevel (bool useLevel) { }
		public bool SetLevel (int level) => true;

		public enum Orientation
		{
			TopBottom = 0,
			TlBr = 1,
			LeftRight = 6,
		}
	}

	public class ShapeDrawable : Drawable
	{
		public ShapeDrawable (Shapes.Shape s)
		{
		}

		public Paint Paint { get; } = new Paint ();
		public void SetIntrinsicHeight (int height) { }
	}
}

namespace Android.Graphics.Drawables.Shapes
{
	public class Shape : Java.Lang.Object
	{
	}

	public class RectShape : Shape
	{
	}
}
