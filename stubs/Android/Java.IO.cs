// Stand-in for Java.IO of Mono.Android: a file path on this machine's file system.
namespace Java.IO
{
	public class File : Java.Lang.Object
	{
		readonly string path;

		public File (string pathname)
		{
			path = pathname;
		}

		public bool Exists ()
		{
			return System.IO.File.Exists (path) || System.IO.Directory.Exists (path);
		}

		public bool Delete ()
		{
			if (System.IO.File.Exists (path))
				System.IO.File.Delete (path);
			else if (System.IO.Directory.Exists (path))
				System.IO.Directory.Delete (path);
			else
				return false;
			return true;
		}
	}
}
