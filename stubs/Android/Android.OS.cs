// Stand-in for Android.OS of Mono.Android: bundles, the main looper and its handlers (on Android.StandIn.UiLoop),
// and what the device says about itself.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Android.StandIn;

namespace Android.OS
{
	// A bundle of keyed values, as activities and intents pass them.
	public class Bundle : Java.Lang.Object
	{
		internal readonly Dictionary<string, object> values = new Dictionary<string, object> ();

		public ICollection<string> KeySet ()
		{
			return values.Keys;
		}

		public Java.Lang.Object Get (string key)
		{
			values.TryGetValue (key, out object value);
			return value as Java.Lang.Object ?? (value == null ? null : new Java.Lang.Value (value));
		}

		public bool ContainsKey (string key) => values.ContainsKey (key);
		public int GetInt (string key) => values.TryGetValue (key, out object value) ? (int) value : 0;
		public void PutInt (string key, int value) => values [key] = value;
	}

	public interface IParcelable : Android.Runtime.IJavaObject
	{
	}

	public sealed class Looper : Java.Lang.Object
	{
		Looper ()
		{
		}

		public static Looper MainLooper { get; } = new Looper ();
	}

	public class Handler : Java.Lang.Object
	{
		// What it posted that has not run yet, with the runnable or action it was posted as.
		readonly List<(object what, Action run)> posted = new List<(object, Action)> ();

		public Handler ()
		{
		}

		public Handler (Looper looper)
		{
		}

		public bool Post (Action action) => PostDelayed (action, 0);
		public bool Post (Java.Lang.IRunnable r) => PostDelayed (r, 0);
		public bool PostDelayed (Java.Lang.IRunnable r, long delayMillis) => Schedule (r, r.Run, delayMillis);
		public bool PostDelayed (Action action, long delayMillis) => Schedule (action, action, delayMillis);

		bool Schedule (object what, Action action, long delayMillis)
		{
			Action run = null;
			run = () => {
				lock (posted)
					posted.Remove ((what, run));
				action ();
			};
			lock (posted)
				posted.Add ((what, run));
			UiLoop.PostDelayed (run, delayMillis);
			return true;
		}

		public void RemoveCallbacks (Java.Lang.IRunnable r)
		{
			lock (posted)
				foreach (var p in posted.FindAll (p => p.what == r)) {
					UiLoop.Remove (p.run);
					posted.Remove (p);
				}
		}

		public void RemoveCallbacksAndMessages (Java.Lang.Object token)
		{
			lock (posted) {
				foreach (var p in posted)
					UiLoop.Remove (p.run);
				posted.Clear ();
			}
		}
	}

	public enum BuildVersionCodes
	{
		O = 26,
		Tiramisu = 33,
	}

	// A device of no make: not an emulator's hardware names.
	public static class Build
	{
		public static string Hardware => "standin";
		public static string Manufacturer => "standin";
		public static string Model => "standin";

		public static class VERSION
		{
			public static BuildVersionCodes SdkInt => BuildVersionCodes.Tiramisu;
			public static string Release => "13";
		}
	}

	public static class SystemClock
	{
		public static long ElapsedRealtime () => System.Environment.TickCount64;
	}

	public static class Environment
	{
		public static Java.IO.File DataDirectory => new Java.IO.File (AppContext.BaseDirectory);
	}

	// The free space of the file system that holds a path, counted in blocks of one byte.
	public class StatFs : Java.Lang.Object
	{
		readonly string path;

		public StatFs (string path)
		{
			this.path = System.IO.Path.GetFullPath (path);
		}

		public long BlockSizeLong => 1;
		public long AvailableBlocksLong => new System.IO.DriveInfo (path).AvailableFreeSpace;
	}
}
