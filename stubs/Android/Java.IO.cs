// Stand-in for Java.IO and Java.Nio.Charset of Mono.Android: a file path on this machine's file system, and the
// readers and writers the app reads and writes text with.
using System.IO;
using System.Linq;
using System.Text;

namespace Java.IO
{
	public interface ISerializable : Android.Runtime.IJavaObject
	{
	}

	public class IOException : System.Exception
	{
	}

	public class File : Java.Lang.Object
	{
		readonly string path;

		public File (string pathname)
		{
			path = pathname;
		}

		public string Path => path;
		public bool IsFile => System.IO.File.Exists (path);
		public bool IsDirectory => Directory.Exists (path);

		public bool Exists ()
		{
			return System.IO.File.Exists (path) || System.IO.Directory.Exists (path);
		}

		public bool Delete ()
		{
			// A directory that is not empty makes Directory.Delete throw an IOException here,
			// where Java's File.delete returns false.
			if (System.IO.File.Exists (path))
				System.IO.File.Delete (path);
			else if (System.IO.Directory.Exists (path))
				System.IO.Directory.Delete (path);
			else
				return false;
			return true;
		}

		public bool CreateNewFile ()
		{
			if (Exists ())
				return false;
			System.IO.File.Create (path).Dispose ();
			return true;
		}

		public bool Mkdirs ()
		{
			if (Exists ())
				return false;
			Directory.CreateDirectory (path);
			return true;
		}

		public long Length () => IsFile ? new FileInfo (path).Length : 0;
		public File[] ListFiles () => IsDirectory ? Directory.GetFileSystemEntries (path).Select (p => new File (p)).ToArray () : null;
		// Permissions are this machine's own.
		public bool SetReadable (bool readable, bool ownerOnly) => Exists ();
		public bool SetExecutable (bool executable, bool ownerOnly) => Exists ();
	}

	public class Reader : Java.Lang.Object
	{
		internal TextReader text;

		public string ReadLine () => text.ReadLine ();
		public void Close () => text.Dispose ();
		protected override void Dispose (bool disposing) => text.Dispose ();
	}

	public class InputStreamReader : Reader
	{
		public InputStreamReader (Stream stream, Java.Nio.Charset.Charset charset)
		{
			text = new StreamReader (stream, charset.Encoding);
		}
	}

	public class FileReader : Reader
	{
		public FileReader (File file)
		{
			text = new StreamReader (file.Path);
		}
	}

	public class BufferedReader : Reader
	{
		public BufferedReader (Reader reader)
		{
			text = reader.text;
		}
	}

	public class FileOutputStream : Java.Lang.Object
	{
		readonly FileStream stream;

		public FileOutputStream (File file)
		{
			stream = new FileStream (file.Path, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
		}

		public void Write (byte[] bytes) => stream.Write (bytes);
		public void Flush () => stream.Flush ();
		public void Close () => stream.Dispose ();
	}

	public class FileWriter : Java.Lang.Object
	{
		readonly StreamWriter writer;

		public FileWriter (File file)
		{
			writer = new StreamWriter (new FileStream (file.Path, FileMode.Create, FileAccess.Write, FileShare.ReadWrite));
		}

		public void Write (string str) => writer.Write (str);
		public void Flush () => writer.Flush ();
		public void Close () => writer.Dispose ();
	}
}

namespace Java.Nio.Charset
{
	public class Charset : Java.Lang.Object
	{
		internal Encoding Encoding;
	}

	public static class StandardCharsets
	{
		public static Charset Utf8 { get; } = new Charset { Encoding = new UTF8Encoding (false) };
	}
}
