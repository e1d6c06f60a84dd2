// The stand-in's own part, which Android has no class for: the UI loop that Android's main looper runs, and the record
// of what is on the screen. A host (stubs/AndroidHost) drains UiLoop on one thread, which is then the UI thread, and
// prints Screen: the activity stack, each activity's content (Window.DecorView), the shown dialogs, the toasts and the
// requests made to other apps (e-mail, browser, store, share), which are also said on standard error.
using System;
using System.Collections.Generic;
using System.Threading;
using Android.App;
using Android.Content;

namespace Android.StandIn
{
	public static class UiLoop
	{
		static readonly List<(DateTime due, long seq, Action work)> queue = new List<(DateTime, long, Action)> ();
		static long posted;
		static int uiThread = -1;

		public static bool IsUiThread => Environment.CurrentManagedThreadId == uiThread;

		public static void Post (Action work) => PostDelayed (work, 0);

		public static void PostDelayed (Action work, long delayMillis)
		{
			lock (queue) {
				queue.Add ((DateTime.UtcNow.AddMilliseconds (delayMillis), posted++, work));
				Monitor.PulseAll (queue);
			}
		}

		public static void Remove (Action work)
		{
			lock (queue)
				queue.RemoveAll (q => q.work == work);
		}

		// Runs, in order, the work that is due when it is called; returns how much ran. What that work posts runs on a
		// later call. The thread that calls it is the UI thread from then on, and awaits on it come back through the loop.
		public static int RunDue ()
		{
			if (uiThread != Environment.CurrentManagedThreadId) {
				uiThread = Environment.CurrentManagedThreadId;
				SynchronizationContext.SetSynchronizationContext (new LoopContext ());
			}
			DateTime now = DateTime.UtcNow;
			int ran = 0;
			while (true) {
				Action work = null;
				lock (queue) {
					int next = -1;
					for (int i = 0; i < queue.Count; i++)
						if (queue [i].due <= now && (next < 0 || queue [i].seq < queue [next].seq))
							next = i;
					if (next < 0)
						return ran;
					work = queue [next].work;
					queue.RemoveAt (next);
				}
				work ();
				ran++;
			}
		}

		// Milliseconds until the next work is due (0 if some is), or -1 when nothing is queued.
		public static long NextDueIn ()
		{
			lock (queue) {
				if (queue.Count == 0)
					return -1;
				DateTime first = DateTime.MaxValue;
				foreach (var q in queue)
					if (q.due < first)
						first = q.due;
				return Math.Max (0, (long) Math.Ceiling ((first - DateTime.UtcNow).TotalMilliseconds));
			}
		}

		// Waits until work is posted or due, at most the given time; says whether some is due.
		public static bool WaitForWork (int timeoutMillis)
		{
			DateTime end = DateTime.UtcNow.AddMilliseconds (timeoutMillis);
			lock (queue) {
				while (true) {
					long next = NextDueIn ();
					if (next == 0)
						return true;
					int left = (int) (end - DateTime.UtcNow).TotalMilliseconds;
					if (left <= 0)
						return false;
					Monitor.Wait (queue, next < 0 ? left : (int) Math.Min (left, next));
				}
			}
		}

		class LoopContext : SynchronizationContext
		{
			public override void Post (SendOrPostCallback d, object state) => UiLoop.Post (() => d (state));
			public override SynchronizationContext CreateCopy () => this;
		}
	}

	public static class Screen
	{
		static readonly List<Activity> activities = new List<Activity> ();

		// The activity stack, the first started at the bottom; the last is on top.
		public static IReadOnlyList<Activity> Activities => activities;
		public static Activity Top => activities.Count > 0 ? activities [activities.Count - 1] : null;
		// Dialogs that are showing, the last shown on top.
		public static List<Dialog> Dialogs { get; } = new List<Dialog> ();
		public static List<string> Toasts { get; } = new List<string> ();
		// Intents started for other apps: no app on this machine handles them.
		public static List<Intent> Requests { get; } = new List<Intent> ();

		internal static void Push (Activity activity) => activities.Add (activity);
		internal static void Pop (Activity activity) => activities.Remove (activity);

		internal static void Request (Intent intent)
		{
			Requests.Add (intent);
			Say ("asked another app: " + intent);
		}

		internal static void Say (string what) => Console.Error.WriteLine ("Android: " + what);
	}
}
