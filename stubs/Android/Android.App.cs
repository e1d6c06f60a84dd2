// Stand-in for Android.App of Mono.Android: the application, its activities (created from the Intent's class, run
// through their lifecycle on the UI loop and kept on Android.StandIn.Screen's stack), the platform fragments and their
// manager, dialogs, alert dialogs and toasts. Another app's activity is a request that Screen records.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.StandIn;
using Android.Views;
using Android.Widget;

namespace Android.App
{
	public enum Result
	{
		Canceled = 0,
		Ok = -1,
	}

	[AttributeUsage (AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public string Icon { get; set; }
		public string Theme { get; set; }
		public bool MainLauncher { get; set; }
		public bool Exported { get; set; }
		public bool ExcludeFromRecents { get; set; }
		public ConfigChanges ConfigurationChanges { get; set; }
		public ScreenOrientation ScreenOrientation { get; set; }
		public LaunchMode LaunchMode { get; set; }
		public SoftInput WindowSoftInputMode { get; set; }
	}

	[AttributeUsage (AttributeTargets.Class)]
	public sealed class ApplicationAttribute : Attribute
	{
		public bool Debuggable { get; set; }
	}

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public sealed class IntentFilterAttribute : Attribute
	{
		public IntentFilterAttribute (string[] actions)
		{
			Actions = actions;
		}

		public string[] Actions { get; }
		public string[] Categories { get; set; }
		public bool AutoVerify { get; set; }
		public string DataHost { get; set; }
		public string DataPathPrefix { get; set; }
		public string DataScheme { get; set; }
	}

	public class Application : Context
	{
		// The process has one application object; its activities hand it out.
		internal static Application Current;
		internal readonly List<IActivityLifecycleCallbacks> callbacks = new List<IActivityLifecycleCallbacks> ();

		public Application ()
		{
			Current = this;
		}

		public Application (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
			Current = this;
		}

		public static Context Context => Current;

		public virtual void OnCreate () { }
		public virtual void OnTerminate () { }
		public void RegisterActivityLifecycleCallbacks (IActivityLifecycleCallbacks callback) => callbacks.Add (callback);
		public void UnregisterActivityLifecycleCallbacks (IActivityLifecycleCallbacks callback) => callbacks.Remove (callback);

		public interface IActivityLifecycleCallbacks : IJavaObject
		{
			void OnActivityCreated (Activity activity, Bundle savedInstanceState);
			void OnActivityDestroyed (Activity activity);
			void OnActivityPaused (Activity activity);
			void OnActivityResumed (Activity activity);
			void OnActivitySaveInstanceState (Activity activity, Bundle outState);
			void OnActivityStarted (Activity activity);
			void OnActivityStopped (Activity activity);
		}
	}

	public class Activity : Context
	{
		Window window;
		FragmentManager fragments;
		// Where a result goes: the activity (or its fragment) that asked for one with a request code.
		Activity caller;
		Fragment callerFragment;
		int requestCode = -1;
		Result resultCode = Result.Canceled;
		Intent resultData;
		// 0 none (or destroyed), 1 stopped, 2 created, 3 started, 4 resumed; its fragments follow it.
		int stage;
		// Its window is attached once it has first resumed.
		internal bool inWindow;

		public Application Application => Application.Current;
		public Intent Intent { get; set; }
		public Window Window => window ??= new Window (this);
		public FragmentManager FragmentManager => fragments ??= new FragmentManager (this, null);
		public LayoutInflater LayoutInflater => LayoutInflater.From (this);
		public bool IsFinishing { get; private set; }
		/// <summary>
		/// Always null in this stub, unlike Android, where it gives the view in the activity's
		/// window that currently has focus.
		/// </summary>
		public View CurrentFocus => null;

		public virtual void SetContentView (int layoutResID) => SetContentView (LayoutInflater.Inflate (layoutResID, null));
		public virtual void SetContentView (View view) => Window.SetContentView (view);
		public virtual void SetContentView (View view, ViewGroup.LayoutParams @params)
		{
			view.LayoutParameters = @params;
			SetContentView (view);
		}
		public T FindViewById<T> (int id) where T : View => Window.DecorView.FindViewById<T> (id);
		public View FindViewById (int id) => Window.DecorView.FindViewById (id);
		/// <summary>
		/// Always returns true and changes nothing in this stub. On Android the feature is
		/// requested on the window, and the call must come before content is set.
		/// </summary>
		public bool RequestWindowFeature (WindowFeatures featureId) => true;
		/// <summary>
		/// An empty body in this stub. On Android it decides whether a touch outside the window of
		/// a dialog-themed activity finishes that activity.
		/// </summary>
		public void SetFinishOnTouchOutside (bool finish) { }

		public void RunOnUiThread (Action action)
		{
			if (UiLoop.IsUiThread)
				action ();
			else
				UiLoop.Post (action);
		}

		public void SetResult (Result resultCode) => SetResult (resultCode, null);

		public void SetResult (Result resultCode, Intent data)
		{
			this.resultCode = resultCode;
			resultData = data;
		}

		public void StartActivityForResult (Intent intent, int requestCode) => Launch (this, null, intent, requestCode);
		public void StartActivityForResult (Type type, int requestCode) => StartActivityForResult (new Intent (this, type), requestCode);

		// Every permission is granted on this machine.
		public void RequestPermissions (string[] permissions, int requestCode) =>
			UiLoop.Post (() => OnRequestPermissionsResult (requestCode, permissions, permissions.Select (p => Permission.Granted).ToArray ()));

		public virtual void Finish ()
		{
			if (IsFinishing)
				return;
			IsFinishing = true;
			UiLoop.Post (Close);
		}

		public virtual void OnBackPressed ()
		{
			if (!FragmentManager.PopBackStackImmediate ())
				Finish ();
		}

		protected virtual void OnCreate (Bundle savedInstanceState) { }
		protected virtual void OnStart () { }
		protected virtual void OnRestart () { }
		protected virtual void OnResume () { }
		protected virtual void OnPause () { }
		protected virtual void OnStop () { }
		protected virtual void OnDestroy () { }
		protected virtual void OnNewIntent (Intent intent) { }
		protected virtual void OnSaveInstanceState (Bundle outState) { }
		protected virtual void OnActivityResult (int requestCode, Result resultCode, Intent data) { }
		public virtual void OnRequestPermissionsResult (int requestCode, string[] permissions, Permission[] grantResults) { }
		/// <summary>
		/// Returns true without passing the event to any view in this stub. Android dispatches it
		/// through the window's view hierarchy and returns whether it was consumed.
		/// </summary>
		public virtual bool DispatchTouchEvent (MotionEvent ev) => true;
		public virtual void OnTrimMemory (TrimMemory level) { }

		// Starts an activity of this app as Android does, after the caller's current work; another app's is a request.
		internal static void Launch (Context from, Fragment fragment, Intent intent, int requestCode)
		{
			if (intent.ComponentType == null || !typeof (Activity).IsAssignableFrom (intent.ComponentType)) {
				Screen.Request (intent);
				return;
			}
			UiLoop.Post (() => {
				Type type = intent.ComponentType;
				Activity top = Screen.Top;
				var mode = ((ActivityAttribute) Attribute.GetCustomAttribute (type, typeof (ActivityAttribute)))?.LaunchMode ?? LaunchMode.Standard;
				Activity existing = Screen.Activities.LastOrDefault (a => a.GetType () == type && !a.IsFinishing);
				bool reuse = existing != null && (mode == LaunchMode.SingleTask || (existing == top && (intent.Flags & ActivityFlags.SingleTop) != 0));
				if (existing != null && (reuse || (intent.Flags & ActivityFlags.ClearTop) != 0)) {
					foreach (Activity above in Screen.Activities.SkipWhile (a => a != existing).Skip (reuse ? 1 : 0).Reverse ().ToList ())
						above.Destroy ();
					if (reuse) {
						existing.OnNewIntent (intent);
						existing.Resume ();
						return;
					}
					top = Screen.Top;
				}
				var activity = (Activity) Activator.CreateInstance (type);
				activity.Intent = intent;
				activity.caller = from as Activity ?? fragment?.Activity;
				activity.callerFragment = fragment;
				activity.requestCode = requestCode;
				top?.Pause ();
				Screen.Push (activity);
				activity.OnCreate (null);
				activity.Callbacks (c => c.OnActivityCreated (activity, null));
				activity.Move (2);
				activity.Resume ();
				if (top != null) {
					top.Stop ();
					if (top.Intent != null && (top.Intent.Flags & ActivityFlags.NoHistory) != 0)
						top.Finish ();
				}
			});
		}

		void Callbacks (Action<Application.IActivityLifecycleCallbacks> call)
		{
			foreach (var c in Application.Current?.callbacks.ToList () ?? new List<Application.IActivityLifecycleCallbacks> ())
				call (c);
		}

		void Move (int to)
		{
			stage = to;
			FragmentManager.Dispatch (to);
		}

		void Resume ()
		{
			if (stage == 4)
				return;
			if (stage < 3) {
				if (stage == 1)
					OnRestart ();
				OnStart ();
				Callbacks (c => c.OnActivityStarted (this));
				Move (3);
			}
			OnResume ();
			Callbacks (c => c.OnActivityResumed (this));
			inWindow = true;
			Move (4);
		}

		void Pause ()
		{
			if (stage != 4)
				return;
			Move (3);
			OnPause ();
			Callbacks (c => c.OnActivityPaused (this));
		}

		// Stopped, its fragments keep their views; stage 1 marks it for a restart.
		void Stop ()
		{
			if (stage != 3)
				return;
			FragmentManager.Dispatch (2);
			stage = 1;
			OnStop ();
			Callbacks (c => c.OnActivityStopped (this));
		}

		void Destroy ()
		{
			IsFinishing = true;
			Pause ();
			Stop ();
			Screen.Pop (this);
			Move (0);
			OnDestroy ();
			Callbacks (c => c.OnActivityDestroyed (this));
			foreach (Dialog d in Screen.Dialogs.Where (d => d.Context == this).ToList ())
				d.Dismiss ();
		}

		void Close ()
		{
			if (!Screen.Activities.Contains (this))
				return;
			bool wasTop = Screen.Top == this;
			Pause ();
			Screen.Pop (this);
			if (requestCode >= 0 && caller != null) {
				if (callerFragment != null)
					callerFragment.OnActivityResult (requestCode, resultCode, resultData);
				else
					caller.OnActivityResult (requestCode, resultCode, resultData);
			}
			if (wasTop)
				Screen.Top?.Resume ();
			Destroy ();
		}
	}

	public class Fragment : Java.Lang.Object
	{
		internal FragmentManager manager;
		internal int containerId;
		// 0 none, 1 created, 2 view created, 3 started, 4 resumed.
		internal int state;
		FragmentManager child;

		public Activity Activity => manager?.activity;
		public Context Context => Activity;
		public FragmentManager FragmentManager => manager;
		public FragmentManager ChildFragmentManager => child ??= new FragmentManager (Activity, this);
		public View View { get; private set; }
		public int Id => containerId;
		public string Tag { get; internal set; }
		public Bundle Arguments { get; set; }
		public bool IsHidden { get; internal set; }
		// As on Android, its view must also be in a window: at once when it is added to an activity
		// already shown, else from its first resume on.
		public bool IsVisible => manager != null && !IsHidden && View != null && View.Visibility == ViewStates.Visible && inWindow;
		bool inWindow;
		// Added by a transaction committed once its activity's window was shown (one committed before
		// runs with the activity's start, before the window).
		internal bool addedShown;
		public Android.Content.Res.Resources Resources => Activity.Resources;

		public void StartActivity (Intent intent) => Activity.StartActivity (intent);
		public void StartActivityForResult (Intent intent, int requestCode) => Activity.Launch (Activity, this, intent, requestCode);

		public virtual void OnCreate (Bundle savedInstanceState) { }
		public virtual View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
		public virtual void OnViewCreated (View view, Bundle savedInstanceState) { }
		public virtual void OnActivityCreated (Bundle savedInstanceState) { }
		public virtual void OnStart () { }
		public virtual void OnResume () { }
		public virtual void OnPause () { }
		public virtual void OnStop () { }
		public virtual void OnDestroyView () { }
		public virtual void OnDestroy () { }
		public virtual void OnActivityResult (int requestCode, Result resultCode, Intent data) { }

		internal virtual void BeforeView () { }

		internal void MoveTo (int target)
		{
			while (state < target) {
				switch (++state) {
				case 1:
					OnCreate (null);
					break;
				case 2:
					BeforeView ();
					ViewGroup container = manager.Container (containerId);
					View = OnCreateView (LayoutInflater.From (Activity), container, null);
					if (View != null) {
						container?.AddView (View);
						inWindow = addedShown;
						if (IsHidden)
							View.Visibility = ViewStates.Gone;
						OnViewCreated (View, null);
					}
					OnActivityCreated (null);
					child?.Dispatch (2);
					break;
				case 3:
					OnStart ();
					child?.Dispatch (3);
					break;
				case 4:
					OnResume ();
					child?.Dispatch (4);
					inWindow = View != null;
					break;
				}
			}
			while (state > target) {
				switch (state--) {
				case 4:
					child?.Dispatch (3);
					OnPause ();
					break;
				case 3:
					child?.Dispatch (2);
					OnStop ();
					break;
				case 2:
					child?.Dispatch (1);
					OnDestroyView ();
					(View?.Parent as ViewGroup)?.RemoveView (View);
					View = null;
					inWindow = false;
					break;
				case 1:
					child?.Dispatch (0);
					OnDestroy ();
					break;
				}
			}
		}
	}

	public class FragmentManager : Java.Lang.Object
	{
		internal readonly Activity activity;
		internal readonly Fragment parent;
		readonly List<Fragment> added = new List<Fragment> ();
		readonly List<FragmentTransaction> backStack = new List<FragmentTransaction> ();
		int state;

		internal FragmentManager (Activity activity, Fragment parent)
		{
			this.activity = activity;
			this.parent = parent;
			// A child manager made later is at once where its fragment is.
			state = parent?.state ?? 0;
		}

		public IList<Fragment> Fragments => added.ToList ();
		public FragmentTransaction BeginTransaction () => new FragmentTransaction (this);
		/// <summary>
		/// This stub searches only the fragments currently added. Android's FindFragmentByTag and
		/// FindFragmentById also search fragments on the back stack when no added one matches.
		/// </summary>
		public Fragment FindFragmentByTag (string tag) => added.LastOrDefault (f => f.Tag == tag);
		public Fragment FindFragmentById (int id) => added.LastOrDefault (f => f.Id == id);

		public bool PopBackStackImmediate ()
		{
			if (backStack.Count == 0)
				return false;
			FragmentTransaction last = backStack [backStack.Count - 1];
			backStack.RemoveAt (backStack.Count - 1);
			last.Undo ();
			return true;
		}

		internal ViewGroup Container (int id)
		{
			if (id == 0)
				return null;
			View found = parent != null ? parent.View?.FindViewById (id) : activity.FindViewById (id);
			return found as ViewGroup ?? throw new InvalidOperationException ("No view found for id 0x" + id.ToString ("x") + " for a fragment");
		}

		internal void Dispatch (int state)
		{
			this.state = state;
			foreach (Fragment f in added.ToList ())
				f.MoveTo (state);
		}

		internal void Add (Fragment f, int containerId, string tag)
		{
			f.manager = this;
			f.containerId = containerId;
			f.Tag = tag ?? f.Tag;
			added.Add (f);
			f.MoveTo (state);
		}

		// Taken off onto the back stack: the instance stays, created, and only loses its view.
		internal void Detach (Fragment f)
		{
			f.MoveTo (Math.Min (state, 1));
			added.Remove (f);
		}

		internal void Remove (Fragment f)
		{
			f.MoveTo (0);
			added.Remove (f);
			f.manager = null;
		}

		internal List<Fragment> In (int containerId) => added.Where (f => f.containerId == containerId).ToList ();
		internal void Push (FragmentTransaction t) => backStack.Add (t);
		internal bool Stacked (FragmentTransaction t) => backStack.Contains (t);

		internal void PopTo (FragmentTransaction t)
		{
			while (backStack.Contains (t))
				PopBackStackImmediate ();
		}
	}

	public class FragmentTransaction : Java.Lang.Object
	{
		readonly FragmentManager manager;
		readonly List<(char op, Fragment fragment, int containerId, string tag)> ops = new List<(char, Fragment, int, string)> ();
		// What ran, in order, so that popping the back stack can run it backwards.
		readonly List<(char op, Fragment fragment, int containerId, string tag)> done = new List<(char, Fragment, int, string)> ();
		bool toBackStack;

		internal FragmentTransaction (FragmentManager manager)
		{
			this.manager = manager;
		}

		FragmentTransaction Op (char op, Fragment fragment, int containerId = 0, string tag = null)
		{
			ops.Add ((op, fragment, containerId, tag));
			return this;
		}

		public FragmentTransaction Add (int containerViewId, Fragment fragment) => Op ('a', fragment, containerViewId);
		public FragmentTransaction Add (int containerViewId, Fragment fragment, string tag) => Op ('a', fragment, containerViewId, tag);
		public FragmentTransaction Add (Fragment fragment, string tag) => Op ('a', fragment, 0, tag);
		public FragmentTransaction Replace (int containerViewId, Fragment fragment) => Op ('r', fragment, containerViewId);
		public FragmentTransaction Replace (int containerViewId, Fragment fragment, string tag) => Op ('r', fragment, containerViewId, tag);
		public FragmentTransaction Remove (Fragment fragment) => Op ('d', fragment);
		public FragmentTransaction Hide (Fragment fragment) => Op ('h', fragment);
		public FragmentTransaction Show (Fragment fragment) => Op ('s', fragment);

		/// <summary>
		/// The name is ignored in this stub. Android keeps it on the back stack entry so that a pop
		/// by name can find it.
		/// </summary>
		public FragmentTransaction AddToBackStack (string name)
		{
			toBackStack = true;
			return this;
		}

		/// <summary>
		/// Always 0 in this stub. Android returns the id of the back stack entry when
		/// AddToBackStack was called, and a negative number otherwise.
		/// </summary>
		public int Commit ()
		{
			shown = manager.activity?.inWindow == true;
			UiLoop.Post (Run);
			return 0;
		}

		public void CommitNow ()
		{
			shown = manager.activity?.inWindow == true;
			Run ();
		}

		bool shown;

		void Run ()
		{
			foreach (var (op, f, id, tag) in ops) {
				if (op == 'r') {
					foreach (Fragment old in manager.In (id))
						Do ('d', old, old.containerId, old.Tag);
					Do ('a', f, id, tag);
				} else
					Do (op, f, id, tag);
			}
			if (toBackStack)
				manager.Push (this);
		}

		void Do (char op, Fragment f, int id, string tag)
		{
			done.Add ((op, f, id, tag));
			switch (op) {
			case 'a':
				f.addedShown = shown;
				manager.Add (f, id, tag);
				break;
			case 'd':
				if (toBackStack)
					manager.Detach (f);
				else
					manager.Remove (f);
				break;
			default:
				SetHidden (f, op == 'h');
				break;
			}
		}

		static void SetHidden (Fragment f, bool hidden)
		{
			if (f.IsHidden == hidden)
				return;
			f.IsHidden = hidden;
			if (f.View != null)
				f.View.Visibility = hidden ? ViewStates.Gone : ViewStates.Visible;
		}

		internal void Undo ()
		{
			for (int i = done.Count - 1; i >= 0; i--) {
				var (op, f, id, tag) = done [i];
				if (op == 'a')
					manager.Remove (f);
				else if (op == 'd') {
					f.addedShown = manager.activity?.inWindow == true;
					manager.Add (f, id, tag);
				}
				else
					SetHidden (f, op != 'h');
			}
		}
	}

	public class DialogFragment : Fragment
	{
		public Dialog Dialog { get; private set; }
		public bool Cancelable { get; set; } = true;

		public virtual Dialog OnCreateDialog (Bundle savedInstanceState) => new Dialog (Activity);
		/// <summary>
		/// An empty body in this stub. On Android it sets the style and theme used when the dialog
		/// is created.
		/// </summary>
		public void SetStyle (DialogFragmentStyle style, int theme) { }
		public void Show (FragmentManager manager, string tag) => manager.BeginTransaction ().Add (this, tag).Commit ();
		public int Show (FragmentTransaction transaction, string tag)
		{
			shownBy = transaction;
			return transaction.Add (this, tag).Commit ();
		}

		// The transaction that showed it; when that went onto the back stack, dismissing pops it (and
		// what is above it), as on Android.
		FragmentTransaction shownBy;

		public void DismissAllowingStateLoss () => Dismiss ();

		public virtual void Dismiss ()
		{
			if (Dialog != null && Dialog.IsShowing)
				Dialog.Dismiss ();
			else
				OnDismiss (Dialog);
		}

		public virtual void OnDismiss (IDialogInterface dialog)
		{
			FragmentManager manager = FragmentManager;
			if (manager != null && shownBy != null && manager.Stacked (shownBy))
				UiLoop.Post (() => manager.PopTo (shownBy));
			else if (manager != null)
				manager.BeginTransaction ().Remove (this).Commit ();
		}

		internal override void BeforeView ()
		{
			Dialog = OnCreateDialog (null);
			Dialog.fragment = this;
		}

		public override void OnActivityCreated (Bundle savedInstanceState)
		{
			if (View != null)
				Dialog.SetContentView (View);
			Dialog.SetCancelable (Cancelable);
		}

		public override void OnStart () => Dialog.Show ();
		public override void OnStop () => Dialog.Hide ();

		public override void OnDestroyView ()
		{
			Dialog.fragment = null;
			Dialog.Dismiss ();
		}
	}

	public enum DialogFragmentStyle
	{
		Normal = 0,
		NoTitle = 1,
		NoFrame = 2,
	}

	public class Dialog : Java.Lang.Object, IDialogInterface
	{
		internal DialogFragment fragment;
		bool cancelable = true;

		public Dialog (Context context)
		{
			Context = context;
			Window = new Window (context);
		}

		public Context Context { get; }
		public Window Window { get; }
		public bool IsShowing { get; private set; }

		public void SetContentView (View view) => Window.SetContentView (view);
		public void SetContentView (int layoutResID) => SetContentView (LayoutInflater.From (Context).Inflate (layoutResID, null));
		public T FindViewById<T> (int id) where T : View => Window.DecorView.FindViewById<T> (id);
		public void SetCancelable (bool flag) => cancelable = flag;

		public virtual void Show ()
		{
			if (IsShowing)
				return;
			IsShowing = true;
			Screen.Dialogs.Add (this);
		}

		public void Hide ()
		{
			IsShowing = false;
			Screen.Dialogs.Remove (this);
		}

		public void Dismiss ()
		{
			if (!IsShowing)
				return;
			Hide ();
			fragment?.OnDismiss (this);
		}

		/// <summary>
		/// This stub only dismisses. Android's Cancel also calls the dialog's cancel listener, and
		/// a DialogFragment gets OnCancel, before the dismissal.
		/// </summary>
		public void Cancel () => Dismiss ();

		// Back on a dialog: one that can be cancelled closes.
		public virtual void OnBackPressed ()
		{
			if (cancelable)
				Cancel ();
		}
	}

	public class AlertDialog : Dialog
	{
		public const int ButtonPositive = -1;
		public const int ButtonNegative = -2;

		string title;
		string message;
		string[] items;
		EventHandler<DialogClickEventArgs> itemsHandler;
		readonly SortedDictionary<int, (string text, EventHandler<DialogClickEventArgs> handler)> buttons = new SortedDictionary<int, (string, EventHandler<DialogClickEventArgs>)> ();

		public AlertDialog (Context context) : base (context)
		{
		}

		public void SetTitle (string title) => this.title = title;
		public void SetMessage (string message) => this.message = message;
		public void SetButton (string text, EventHandler<DialogClickEventArgs> handler) => buttons [ButtonPositive] = (text, handler);
		public void SetButton2 (string text, EventHandler<DialogClickEventArgs> handler) => buttons [ButtonNegative] = (text, handler);
		public void SetButton (int whichButton, string text, EventHandler<DialogClickEventArgs> handler) => buttons [whichButton] = (text, handler);

		// Shown, it is a column of views: title, message, the view given, the items, and its buttons (positive first).
		public override void Show ()
		{
			var column = new LinearLayout (Context) { Orientation = Orientation.Vertical };
			if (title != null)
				column.AddView (new TextView (Context) { Text = title });
			if (message != null)
				column.AddView (new TextView (Context) { Text = message });
			for (int i = 0; items != null && i < items.Length; i++) {
				int which = i;
				var item = new TextView (Context) { Text = items [i] };
				item.Click += (s, e) => Choose (itemsHandler, which);
				column.AddView (item);
			}
			foreach (var b in buttons) {
				var button = new Button (Context) { Text = b.Value.text };
				button.Click += (s, e) => Choose (b.Value.handler, b.Key);
				column.AddView (button);
			}
			SetContentView (column);
			base.Show ();
		}

		void Choose (EventHandler<DialogClickEventArgs> handler, int which)
		{
			handler?.Invoke (this, new DialogClickEventArgs (which));
			Dismiss ();
		}

		public class Builder : Java.Lang.Object
		{
			readonly AlertDialog dialog;

			public Builder (Context context)
			{
				dialog = new AlertDialog (context);
			}

			public Builder SetTitle (string title) { dialog.SetTitle (title); return this; }
			public Builder SetMessage (string message) { dialog.SetMessage (message); return this; }
			public Builder SetCancelable (bool cancelable) { dialog.SetCancelable (cancelable); return this; }
			public Builder SetPositiveButton (string text, EventHandler<DialogClickEventArgs> handler) { dialog.SetButton (ButtonPositive, text, handler); return this; }
			public Builder SetNegativeButton (string text, EventHandler<DialogClickEventArgs> handler) { dialog.SetButton (ButtonNegative, text, handler); return this; }
			public Builder SetPositiveButton (string text, IDialogInterfaceOnClickListener listener) => SetPositiveButton (text, (s, e) => listener?.OnClick (dialog, e.Which));

			public Builder SetItems (string[] items, EventHandler<DialogClickEventArgs> handler)
			{
				dialog.items = items;
				dialog.itemsHandler = handler;
				return this;
			}

			public AlertDialog Create () => dialog;

			public AlertDialog Show ()
			{
				dialog.Show ();
				return dialog;
			}
		}
	}
}
