// Stand-in for the Android host, the system that starts an installed app and shows it: it creates the app's
// [Application] class and its launcher activity as Android does (intent MAIN, or VIEW with a link, as a deep link
// arrives), runs the UI loop, prints the screen as text and reads a user's commands from stdin: tap <text|@id>,
// longtap <text|@id>, type <@id|hint> <text>, pick [@id] <number> (turns a number picker), back, screen, quit (ends the
// process, as the app's does); a name followed by " #n" is the n-th view of that name. The device's documents folder
// is $HOME/Documents.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.StandIn;
using Android.Views;
using Android.Widget;

namespace AndroidHost
{
	public class Host
	{
		// How long the UI loop stays idle (while a server answers on another thread, say) before the screen counts as settled.
		public int QuietMillis { get; set; } = 1000;
		// How long a user waits for what background work still has to show, however busy the machine: every wait's ceiling.
		public static readonly TimeSpan Ceiling = TimeSpan.FromMinutes (1);
		int toastsShown, requestsShown;

		public static void Main (string[] args)
		{
			var host = new Host ();
			var lines = new BlockingCollection<string> ();
			new Thread (() => {
				for (string line; (line = Console.ReadLine ()) != null;)
					Post (lines, line);
				Post (lines, "quit");
			}) { IsBackground = true }.Start ();
			Console.WriteLine (host.Start (args.FirstOrDefault ()));
			// What is on the screen, printed after each command and whenever it changes.
			string shown = host.Print ();
			while (true) {
				if (lines.TryTake (out string line)) {
					if (line.Trim () == "quit")
						Environment.Exit (0);
					Console.WriteLine ("> " + line);
					Console.WriteLine (host.Execute (line));
				} else if (UiLoop.RunDue () > 0 && host.Print (false) != shown)
					Console.WriteLine (host.Print ());
				else {
					UiLoop.WaitForWork (200);
					continue;
				}
				shown = host.Print ();
			}
		}

		static void Post (BlockingCollection<string> lines, string line)
		{
			lines.Add (line);
			UiLoop.Post (() => { });
		}

		// Starts the app as Android starts it, after a former run on this host has ended as its process would.
		public string Start (string link = null)
		{
			foreach (Activity old in Screen.Activities.Reverse ())
				old.Finish ();
			Settle ();
			Screen.Dialogs.Clear ();
			toastsShown = Screen.Toasts.Count;
			requestsShown = Screen.Requests.Count;
			System.IO.Directory.CreateDirectory (Environment.GetFolderPath (Environment.SpecialFolder.MyDocuments, Environment.SpecialFolderOption.DoNotVerify));
			Type[] types = Assembly.Load ("belveDex.Android").GetTypes ();
			var app = (Application) Activator.CreateInstance (types.First (t => t.IsDefined (typeof (ApplicationAttribute))), IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
			app.OnCreate ();
			Intent intent;
			if (link == null)
				intent = new Intent (app, types.First (t => t.GetCustomAttribute<ActivityAttribute> ()?.MainLauncher == true)) { Action = Intent.ActionMain };
			else {
				// The activity whose VIEW filter takes the link's scheme, host and path.
				var uri = new Uri (link);
				Type viewer = types.FirstOrDefault (t => t.GetCustomAttributes<IntentFilterAttribute> ().Any (f => f.Actions.Contains (Intent.ActionView) &&
					f.DataScheme == uri.Scheme && f.DataHost == uri.Host && uri.AbsolutePath.StartsWith (f.DataPathPrefix ?? "")));
				if (viewer == null)
					return "no app opens " + link;
				intent = new Intent (app, viewer) { Action = Intent.ActionView, Data = Android.Net.Uri.Parse (link) };
			}
			app.StartActivity (intent);
			// Firebase, started with the app's process, hands its messaging service the device's token.
			Messaging.Start (app);
			Settle ();
			return Print ();
		}

		public string Execute (string command)
		{
			string[] words = command.Trim ().Split (' ', 2);
			string rest = words.Length > 1 ? words [1].Trim () : "";
			switch (words [0]) {
			case "tap":
				View view = Shown (() => Find (rest));
				if (view == null)
					return "nothing to tap: " + rest;
				// As on Android, a touch that the view does not take goes to the views around it.
				for (bool taken = false; view != null && !taken; view = view.Parent as View)
					foreach (var action in new [] { MotionEventActions.Down, MotionEventActions.Up }) {
						MotionEvent ev = MotionEvent.Obtain (0, 0, action, 0, 0, 0);
						Screen.Top?.DispatchTouchEvent (ev);
						taken |= view.DispatchTouchEvent (ev);
					}
				break;
			case "longtap":
				// As with a tap, a long press that the view does not take goes to the views around it.
				View held = Find (rest);
				while (held != null && !held.PerformLongClick ())
					held = held.Parent as View;
				if (held == null)
					return "nothing takes a long press: " + rest;
				break;
			case "pick":
				// The picker named by @id, else the first on screen whose range holds the number.
				string[] pick = rest.Split (' ');
				NumberPicker picker = Views ().OfType<NumberPicker> ().FirstOrDefault (p => pick.Length > 1 ? pick [0] == "@" + IdName (p) : p.MinValue <= int.Parse (pick [0]) && int.Parse (pick [0]) <= p.MaxValue);
				if (picker == null)
					return "no number picker: " + rest;
				picker.Turn (int.Parse (pick.Last ()));
				break;
			case "type":
				// The field is named by @id, or by its hint (the longest that starts the rest); the text follows.
				EditText field = Shown (() => Views ().OfType<EditText> ().Where (e => rest.StartsWith ("@") ? rest.StartsWith ("@" + IdName (e) + " ") : !string.IsNullOrEmpty (e.Hint) && rest.StartsWith (e.Hint))
					.OrderByDescending (e => e.Hint?.Length ?? 0).FirstOrDefault ());
				if (field == null)
					return "no field: " + rest;
				field.Text = rest.StartsWith ("@") ? rest.Split (' ', 2) [1] : rest.Substring (field.Hint.Length).Trim ();
				break;
			case "back":
				if (Screen.Dialogs.Count > 0)
					Screen.Dialogs.Last ().OnBackPressed ();
				else
					Screen.Top?.OnBackPressed ();
				break;
			case "screen":
				break;
			default:
				return "commands: tap <text|@id|image name>, longtap <text|@id>, type <@id|hint> <text>, pick [@id] <number>, back, screen, quit";
			}
			Settle ();
			return Print ();
		}

		// As a user waits for it, a view that background work still has to show is waited for (at most Ceiling).
		static T Shown<T> (Func<T> find) where T : class
		{
			DateTime end = DateTime.UtcNow + Ceiling;
			T found;
			while ((found = find ()) == null && DateTime.UtcNow < end)
				if (UiLoop.RunDue () == 0)
					UiLoop.WaitForWork (50);
			return found;
		}

		// Runs the UI loop until the screen has stayed the same for QuietMillis (at most half a minute); timers that
		// only repaint keep the loop busy but leave the screen as it is.
		public void Settle ()
		{
			DateTime end = DateTime.UtcNow.AddSeconds (30), quiet = DateTime.UtcNow.AddMilliseconds (QuietMillis);
			string shown = Print (false);
			while (DateTime.UtcNow < end && DateTime.UtcNow < quiet)
				if (UiLoop.RunDue () > 0 && Print (false) != shown) {
					shown = Print (false);
					quiet = DateTime.UtcNow.AddMilliseconds (QuietMillis);
				} else
					UiLoop.WaitForWork (50);
		}

		// The top activity, then the dialogs, each visible view on a line: type, @id name, "text" (or [hint], or the image);
		// then the toasts and the requests to other apps since the last print.
		public string Print (bool shown = true)
		{
			var text = new StringBuilder ();
			Activity top = Screen.Top;
			text.AppendLine ("== " + (top == null ? "no activity" : top.GetType ().Name + " " + top.Intent?.GetStringExtra ("fragmentName")?.Split ('.').Last ()).Trim () + " ==");
			if (top != null)
				Write (text, top.Window.DecorView, 0);
			foreach (Dialog dialog in Screen.Dialogs.ToList ()) {
				text.AppendLine ("-- dialog --");
				Write (text, dialog.Window.DecorView, 1);
			}
			foreach (string toast in Screen.Toasts.Skip (toastsShown))
				text.AppendLine ("toast: " + toast);
			foreach (Intent request in Screen.Requests.Skip (requestsShown))
				text.AppendLine ("asked another app: " + request);
			if (shown)
				(toastsShown, requestsShown) = (Screen.Toasts.Count, Screen.Requests.Count);
			return text.ToString ();
		}

		static void Write (StringBuilder text, View view, int depth)
		{
			if (view.Visibility != ViewStates.Visible)
				return;
			string id = IdName (view);
			string shows = view is EditText e && e.Text == "" ? "[" + e.Hint + "]" : view is TextView t ? "\"" + t.Text + "\"" : view is NumberPicker n ? "\"" + n.Value + "\""
				: view is ImageView i && i.ImageResource != 0 ? "image " + Name (i.ImageResource) : Drawn (view) != null ? "\"" + Drawn (view) + "\"" : "";
			text.AppendLine ((new string (' ', 2 * depth) + view.GetType ().Name + (id == null ? "" : " @" + id) + " " + shows).TrimEnd ());
			for (int c = 0; view is ViewGroup g && c < g.ChildCount; c++)
				Write (text, g.GetChildAt (c), depth + 1);
		}

		// The visible views of the top window (the last dialog, else the top activity), outermost first.
		static System.Collections.Generic.IEnumerable<View> Views ()
		{
			var open = new System.Collections.Generic.Stack<View> ();
			if (Screen.Top != null || Screen.Dialogs.Count > 0)
				open.Push (Screen.Dialogs.Count > 0 ? Screen.Dialogs.Last ().Window.DecorView : Screen.Top.Window.DecorView);
			while (open.Count > 0) {
				View view = open.Pop ();
				if (view.Visibility != ViewStates.Visible)
					continue;
				yield return view;
				for (int c = (view as ViewGroup)?.ChildCount - 1 ?? -1; c >= 0; c--)
					open.Push (((ViewGroup) view).GetChildAt (c));
			}
		}

		// "<name> #n" is the n-th view of that name on the screen.
		static View Find (string what) => what.Split (" #") is [var name, var n] && int.TryParse (n, out int nth) ? Views ().Where (v => Names (v, name)).ElementAtOrDefault (nth - 1)
			: Views ().FirstOrDefault (v => Names (v, what)) ?? Views ().FirstOrDefault (v => (v as TextView)?.Text.Contains (what, StringComparison.OrdinalIgnoreCase) == true);

		static bool Names (View view, string what) => what.StartsWith ("@") ? IdName (view) == what.Substring (1) : string.Equals (((view as TextView)?.Text ?? Drawn (view))?.Trim (), what, StringComparison.OrdinalIgnoreCase)
			|| view is ImageView i && i.ImageResource != 0 && what == "image " + Name (i.ImageResource);

		// The text drawn on an image (a name drawn as a bitmap).
		static string Drawn (View view) => ((view as ImageView)?.Drawable as Android.Graphics.Drawables.BitmapDrawable)?.Bitmap?.Text;

		// The resource name of its id; an id that the code set by number is shown as that number.
		static string IdName (View view) => view.Id > 0 ? Name (view.Id) ?? (view.Id >= nextGenerated ? view.Id.ToString () : null) : null;

		static readonly int nextGenerated = View.GenerateViewId () + 100000;

		static string Name (int id)
		{
			try {
				return Application.Context.Resources.GetResourceEntryName (id);
			} catch (Exception) {
				return null;
			}
		}
	}
}
