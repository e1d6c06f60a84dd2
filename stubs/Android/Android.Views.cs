// Stand-in for Android.Views (with .InputMethods and .Animations) of Mono.Android: views and view groups that keep
// their children, id, tag, visibility, layout params, colours, enabled state and listeners; windows; the layout
// inflater, which builds views from the app's Resources/layout/*.xml beside the program. There is no layout pass: a
// view's size is the one its layout params give (match_parent: its parent's; the window is the screen).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.StandIn;
using Android.Views.Animations;
using Android.Widget;

namespace Android.Views
{
	public enum ViewStates
	{
		Visible = 0,
		Invisible = 4,
		Gone = 8,
	}

	[Flags]
	public enum GravityFlags
	{
		NoGravity = 0,
		CenterHorizontal = 1,
		Left = 3,
		Right = 5,
		CenterVertical = 16,
		Center = 17,
		Top = 48,
		Bottom = 80,
	}

	public enum LayerType
	{
		None = 0,
		Software = 1,
	}

	public enum DescendantFocusability
	{
		BlockDescendants = 0x60000,
	}

	public enum FocusSearchDirection
	{
		Left = 17,
		Up = 33,
	}

	public enum Keycode
	{
		Enter = 66,
	}

	public enum WindowFeatures
	{
		NoTitle = 1,
	}

	[Flags]
	public enum WindowManagerFlags
	{
		KeepScreenOn = 0x80,
	}

	[Flags]
	public enum SoftInput
	{
		AdjustPan = 0x20,
	}

	public enum MotionEventActions
	{
		Down = 0,
		Up = 1,
		Move = 2,
	}

	public class MotionEvent : Java.Lang.Object
	{
		float x, y;

		/// <summary>
		/// This stub keeps a single pointer with no history. The times and meta state are dropped,
		/// every pointer index gives the same y, and historical reads return the current point,
		/// where Android would throw on a bad index.
		/// </summary>
		public static MotionEvent Obtain (long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState) => new MotionEvent { Action = action, x = x, y = y };

		public MotionEventActions Action { get; private set; }
		public int ActionIndex => 0;
		public float GetX () => x;
		public float GetY () => y;
		public float GetY (int pointerIndex) => y;
		public int HistorySize => 0;
		public float GetHistoricalX (int pos) => x;
		public float GetHistoricalY (int pos) => y;
	}

	public class KeyEvent : Java.Lang.Object
	{
	}

	public interface IViewParent : IJavaObject
	{
		IViewParent Parent { get; }
		void RequestDisallowInterceptTouchEvent (bool disallowIntercept);
	}

	public class ContextThemeWrapper : Context
	{
		public ContextThemeWrapper (Context context, int themeResId)
		{
		}
	}

	public class View : Java.Lang.Object
	{
		static int nextId = 1;
		ViewStates visibility;
		IOnTouchListener touchListener;

		public View (Context context)
		{
			Context = context;
		}

		// A binding's peer of a Java view; with no Java VM it has no context.
		protected View (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		public Context Context { get; }
		public Resources Resources => Context.Resources;
		public int Id { get; set; } = -1;
		public Java.Lang.Object Tag { get; set; }
		public IViewParent Parent { get; internal set; }
		public ViewGroup.LayoutParams LayoutParameters { get; set; }
		public bool Enabled { get; set; } = true;
		public bool Clickable { get; set; }
		public bool Selected { get; set; }
		public bool HasFocus { get; private set; }
		public Drawable Background { get; set; }
		public ColorStateList BackgroundTintList { get; set; }
		public float Alpha { get; set; } = 1;
		public float Elevation { get; set; }
		public float TranslationZ { get; set; }
		public float Rotation { get; set; }
		public float ScaleX { get; set; } = 1;
		public float ScaleY { get; set; } = 1;
		public bool VerticalScrollBarEnabled { get; set; }
		public bool HorizontalScrollBarEnabled { get; set; }
		public bool DrawingCacheEnabled { get; set; }
		public ViewOutlineProvider OutlineProvider { get; set; }
		public Animations.Animation Animation { get; set; }
		public int PaddingLeft { get; private set; }
		public int PaddingTop { get; private set; }
		public int PaddingRight { get; private set; }
		public int PaddingBottom { get; private set; }
		public int Left { get; set; }
		public int Top { get; set; }
		/// <summary>
		/// Setting Right does nothing here, where on Android it changes the view's width.
		/// </summary>
		public int Right { get => Left + Width; set { } }
		public int Bottom => Top + Height;
		public Android.Views.InputMethods.IBinder WindowToken => null;

		public ViewStates Visibility {
			get => visibility;
			set => visibility = value;
		}

		// No layout pass: the size the layout params give, match_parent taking the parent's; the window is the screen.
		public int Width => Size (LayoutParameters?.Width, p => p.Width, Resources.DisplayMetrics.WidthPixels);
		public int Height => Size (LayoutParameters?.Height, p => p.Height, Resources.DisplayMetrics.HeightPixels);
		// What the last measure pass set (OnMeasure's SetMeasuredDimension); before one, the size above.
		public int MeasuredWidth => measuredWidth ?? Width;
		public int MeasuredHeight => measuredHeight ?? Height;
		int? measuredWidth, measuredHeight;

		int Size (int? given, Func<View, int> ofParent, int screen)
		{
			if (given > 0)
				return given.Value;
			if (given == ViewGroup.LayoutParams.MatchParent || Parent == null)
				return Parent is View p ? ofParent (p) : screen;
			return 0;
		}

		public float GetX () => Left;
		public float GetY () => Top;
		public void SetX (float x) => Left = (int) x;
		public void SetY (float y) => Top = (int) y;
		public void SetZ (float z) => TranslationZ = z;

		public void GetLocationOnScreen (int[] location)
		{
			location [0] = Left;
			location [1] = Top;
			for (View p = Parent as View; p != null; p = p.Parent as View) {
				location [0] += p.Left;
				location [1] += p.Top;
			}
		}

		public event EventHandler Click;
		public event EventHandler<LongClickEventArgs> LongClick;
		public event EventHandler<TouchEventArgs> Touch;
		public event EventHandler<FocusChangeEventArgs> FocusChange;
		public event EventHandler<LayoutChangeEventArgs> LayoutChange;
		public event EventHandler<ScrollChangeEventArgs> ScrollChange;
		public event EventHandler<KeyEventArgs> KeyPress;

		public void SetOnTouchListener (IOnTouchListener l) => touchListener = l;

		// A tap: the click listeners run.
		public virtual bool PerformClick ()
		{
			if (Click == null)
				return false;
			Click?.Invoke (this, EventArgs.Empty);
			return true;
		}

		public bool CallOnClick () => PerformClick ();

		// A long press: the long-click listeners run, and say whether they took it.
		public bool PerformLongClick ()
		{
			var args = new LongClickEventArgs (true);
			LongClick?.Invoke (this, args);
			return LongClick != null && args.Handled;
		}

		// A touch (the host's tap is a press and a release): as on Android, an enabled view's touch listeners see it
		// first, and a release that they do not take is a click.
		public bool DispatchTouchEvent (MotionEvent e)
		{
			if (!Enabled)
				return false;
			if (touchListener != null && touchListener.OnTouch (this, e))
				return true;
			var args = new TouchEventArgs (true, e);
			Touch?.Invoke (this, args);
			if (Touch != null && args.Handled)
				return true;
			return e.Action == MotionEventActions.Up && PerformClick ();
		}

		/// <summary>
		/// Focus is always taken and FocusChange always raised, even when the view already has
		/// focus or cannot take it. No other view loses focus. On Android, a view that is not
		/// focusable returns false, and the view that held focus loses it.
		/// </summary>
		public bool RequestFocus ()
		{
			HasFocus = true;
			FocusChange?.Invoke (this, new FocusChangeEventArgs (true));
			return true;
		}

		public bool Post (Action action)
		{
			UiLoop.Post (action);
			return true;
		}

		public bool Post (Java.Lang.IRunnable action) => Post (action.Run);

		public bool PostDelayed (Action action, long delayMillis)
		{
			UiLoop.PostDelayed (action, delayMillis);
			return true;
		}

		public T FindViewById<T> (int id) where T : View => (T) FindViewById (id);
		public View FindViewById (int id) => Find (v => v.Id == id);
		public View FindViewWithTag (Java.Lang.Object tag) => Find (v => v.Tag != null && v.Tag.Equals (tag));
		internal virtual View Find (Func<View, bool> match) => match (this) ? this : null;

		public static int GenerateViewId () => nextId++;

		public void SetBackgroundColor (Color color) => Background = new ColorDrawable (color);
		public void SetBackgroundResource (int resid) => Background = new BitmapDrawable (resid);
		public void SetBackgroundDrawable (Drawable background) => Background = background;
		public void SetAlpha (float alpha) => Alpha = alpha;

		public void SetPadding (int left, int top, int right, int bottom)
		{
			PaddingLeft = left;
			PaddingTop = top;
			PaddingRight = right;
			PaddingBottom = bottom;
		}

		public void SetMinimumWidth (int minWidth) { }
		public void SetMinimumHeight (int minHeight) { }
		public void SetLayerType (LayerType layerType, Paint paint) { }
		public void Measure (int widthMeasureSpec, int heightMeasureSpec) => OnMeasure (widthMeasureSpec, heightMeasureSpec);
		public void Invalidate () { }
		public void PostInvalidate () { }
		public void RequestLayout () { }
		public void StartAnimation (Animations.Animation animation) => Animation = animation;

		protected virtual void OnDraw (Canvas canvas) { }
		protected virtual void OnMeasure (int widthMeasureSpec, int heightMeasureSpec) { }
		protected virtual void OnAttachedToWindow () { }
		protected virtual void OnDetachedFromWindow () { }
		protected void SetMeasuredDimension (int measuredWidth, int measuredHeight) => (this.measuredWidth, this.measuredHeight) = (measuredWidth, measuredHeight);

		internal void Attached (bool attached)
		{
			if (attached)
				OnAttachedToWindow ();
			else
				OnDetachedFromWindow ();
			if (this is ViewGroup g)
				foreach (View c in g.Children)
					c.Attached (attached);
		}

		public interface IOnTouchListener : IJavaObject
		{
			bool OnTouch (View v, MotionEvent e);
		}

		public class TouchEventArgs : EventArgs
		{
			public TouchEventArgs (bool handled, MotionEvent e)
			{
				Handled = handled;
				Event = e;
			}

			public bool Handled { get; set; }
			public MotionEvent Event { get; }
		}

		public class LongClickEventArgs : EventArgs
		{
			public LongClickEventArgs (bool handled)
			{
				Handled = handled;
			}

			public bool Handled { get; set; }
		}

		public class FocusChangeEventArgs : EventArgs
		{
			public FocusChangeEventArgs (bool hasFocus)
			{
				HasFocus = hasFocus;
			}

			public bool HasFocus { get; }
		}

		public class LayoutChangeEventArgs : EventArgs
		{
		}

		public class ScrollChangeEventArgs : EventArgs
		{
			public int ScrollY { get; set; }
			public int OldScrollY { get; set; }
		}

		public class KeyEventArgs : EventArgs
		{
			public KeyEventArgs (bool handled, Keycode keyCode, KeyEvent e)
			{
				Handled = handled;
				KeyCode = keyCode;
				Event = e;
			}

			public bool Handled { get; set; }
			public Keycode KeyCode { get; }
			public KeyEvent Event { get; }
		}
	}

	public class ViewOutlineProvider : Java.Lang.Object
	{
	}

	public class ViewGroup : View, IViewParent
	{
		readonly List<View> children = new List<View> ();

		public ViewGroup (Context context) : base (context)
		{
		}

		internal IReadOnlyList<View> Children => children;
		public int ChildCount => children.Count;
		public DescendantFocusability DescendantFocusability { get; set; }
		public View GetChildAt (int index) => index >= 0 && index < children.Count ? children [index] : null;
		public void SetClipToPadding (bool clipToPadding) { }
		public void RequestDisallowInterceptTouchEvent (bool disallowIntercept) { }

		public void AddView (View child) => AddView (child, -1);
		public void AddView (View child, LayoutParams @params) => AddView (child, -1, @params);
		public void AddView (View child, int width, int height) => AddView (child, -1, GenerateLayoutParams (width, height));
		public void AddView (View child, int index) => AddView (child, index, child.LayoutParameters ?? GenerateLayoutParams (LayoutParams.WrapContent, LayoutParams.WrapContent));

		public virtual void AddView (View child, int index, LayoutParams @params)
		{
			if (child.Parent != null)
				throw new InvalidOperationException ("The specified child already has a parent. You must call removeView() on the child's parent first.");
			child.LayoutParameters = @params;
			child.Parent = this;
			children.Insert (index < 0 ? children.Count : index, child);
			// Each add calls OnAttachedToWindow down the child's tree, even when this group is in
			// no window. Each remove calls OnDetachedFromWindow in the same way. Android calls
			// these only when the tree joins or leaves a window.
			child.Attached (true);
		}

		public void RemoveView (View view)
		{
			if (children.Remove (view)) {
				view.Parent = null;
				view.Attached (false);
			}
		}


		public void RemoveAllViews ()
		{
			foreach (View c in children.ToList ())
				RemoveView (c);
		}

		internal override View Find (Func<View, bool> match)
		{
			if (match (this))
				return this;
			foreach (View c in children.ToList ())
				if (c.Find (match) is View found)
					return found;
			return null;
		}

		// The layout params a child added without any gets: each kind of group has its own.
		internal virtual LayoutParams GenerateLayoutParams (int width, int height) => new MarginLayoutParams (width, height);

		public class LayoutParams : Java.Lang.Object
		{
			public const int MatchParent = -1;
			public const int WrapContent = -2;

			public LayoutParams (int width, int height)
			{
				Width = width;
				Height = height;
			}

			public LayoutParams (LayoutParams source) : this (source.Width, source.Height)
			{
			}

			public int Width { get; set; }
			public int Height { get; set; }
		}

		public class MarginLayoutParams : LayoutParams
		{
			public MarginLayoutParams (int width, int height) : base (width, height)
			{
			}

			public MarginLayoutParams (LayoutParams source) : base (source)
			{
			}

			public int LeftMargin { get; set; }
			public int TopMargin { get; set; }
			public int RightMargin { get; set; }
			public int BottomMargin { get; set; }
			public int MarginEnd { get; set; }

			public void SetMargins (int left, int top, int right, int bottom)
			{
				LeftMargin = left;
				TopMargin = top;
				RightMargin = right;
				BottomMargin = bottom;
			}
		}
	}

	// An activity's or a dialog's window: its decor view holds the content view.
	public class Window : Java.Lang.Object
	{
		internal Window (Context context)
		{
			DecorView = new FrameLayout (context);
		}

		public FrameLayout DecorView { get; }
		public WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams ();

		public void SetContentView (View view)
		{
			DecorView.RemoveAllViews ();
			(view.Parent as ViewGroup)?.RemoveView (view);
			DecorView.AddView (view, view.LayoutParameters ?? new ViewGroup.LayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
		}

		public bool RequestFeature (WindowFeatures featureId) => true;
		public void SetBackgroundDrawable (Drawable drawable) => DecorView.Background = drawable;
		public void SetLayout (int width, int height) => DecorView.LayoutParameters = new ViewGroup.LayoutParams (width, height);
		public void SetFlags (WindowManagerFlags flags, WindowManagerFlags mask) { }
		public void AddFlags (WindowManagerFlags flags) { }
	}

	public class WindowManagerLayoutParams : ViewGroup.LayoutParams
	{
		public WindowManagerLayoutParams () : base (MatchParent, MatchParent)
		{
		}

		public GravityFlags Gravity { get; set; }
	}

	public interface IWindowManager : IJavaObject
	{
		Display DefaultDisplay { get; }
	}

	class WindowManager : Java.Lang.Object, IWindowManager
	{
		public Display DefaultDisplay { get; } = new Display ();
	}

	public class Display : Java.Lang.Object
	{
		public void GetMetrics (Android.Util.DisplayMetrics outMetrics)
		{
			var m = Resources.App.DisplayMetrics;
			outMetrics.WidthPixels = m.WidthPixels;
			outMetrics.HeightPixels = m.HeightPixels;
			outMetrics.Density = m.Density;
			outMetrics.DensityDpi = m.DensityDpi;
			outMetrics.ScaledDensity = m.ScaledDensity;
		}
	}

	public class ViewTreeObserver : Java.Lang.Object
	{
	}

	// Builds views from Resources/layout/<name>.xml: an element names a class of Android.Widget, Android.Views or
	// Android.Webkit (or gives a class's full name); android:id="@+id/x" is the generated id x; layout_width,
	// layout_height and orientation are read.
	public class LayoutInflater : Java.Lang.Object
	{
		const string AndroidNs = "http://schemas.android.com/apk/res/android";
		readonly Context context;

		LayoutInflater (Context context)
		{
			this.context = context;
		}

		public static LayoutInflater From (Context context) => new LayoutInflater (context);

		public View Inflate (int resource, ViewGroup root) => Inflate (resource, root, root != null);

		public View Inflate (int resource, ViewGroup root, bool attachToRoot)
		{
			var (kind, name) = Resources.NameOf (resource);
			string file = System.IO.Path.Combine (AppContext.BaseDirectory, "Resources", kind, name + ".xml");
			XElement top = XDocument.Load (file).Root;
			View view = Build (top);
			// With no root, the params still come from a new FrameLayout and are set on the view.
			// Android ignores the top element's layout attributes in that case and leaves the view
			// without layout params.
			ViewGroup.LayoutParams lp = Params (top, root ?? new FrameLayout (context));
			if (root != null && attachToRoot) {
				root.AddView (view, lp);
				return root;
			}
			view.LayoutParameters = lp;
			return view;
		}

		View Build (XElement e)
		{
			string name = e.Name.LocalName;
			Type type = name.Contains ('.')
				? AppDomain.CurrentDomain.GetAssemblies ().Select (a => a.GetType (name)).FirstOrDefault (t => t != null)
				: new [] { "Android.Widget.", "Android.Views.", "Android.Webkit." }.Select (ns => typeof (View).Assembly.GetType (ns + name)).FirstOrDefault (t => t != null);
			if (type == null)
				throw new InvalidOperationException ("Binary XML file: Error inflating class " + name);
			var view = (View) Activator.CreateInstance (type, context);
			string id = (string) e.Attribute (XName.Get ("id", AndroidNs));
			if (id != null)
				view.Id = Resources.IdOf ("id", id.Substring (id.IndexOf ('/') + 1));
			if (view is Android.Widget.TextView label && e.Attribute (XName.Get ("text", AndroidNs)) is XAttribute text)
				label.Text = text.Value;
			if (view is LinearLayout linear && (string) e.Attribute (XName.Get ("orientation", AndroidNs)) == "vertical")
				linear.Orientation = Android.Widget.Orientation.Vertical;
			if (view is ViewGroup group)
				foreach (XElement c in e.Elements ())
					group.AddView (Build (c), Params (c, group));
			return view;
		}

		ViewGroup.LayoutParams Params (XElement e, ViewGroup parent) =>
			parent.GenerateLayoutParams (Size (e, "layout_width"), Size (e, "layout_height"));

		int Size (XElement e, string attribute)
		{
			string text = (string) e.Attribute (XName.Get (attribute, AndroidNs)) ?? "wrap_content";
			if (text == "match_parent" || text == "fill_parent")
				return ViewGroup.LayoutParams.MatchParent;
			if (text == "wrap_content")
				return ViewGroup.LayoutParams.WrapContent;
			return (int) context.Resources.Dimension (text);
		}
	}
}

namespace Android.Views.InputMethods
{
	public enum HideSoftInputFlags
	{
		None = 0,
	}

	// The soft keyboard: the host types into views instead.
	public class InputMethodManager : Java.Lang.Object
	{
		public bool HideSoftInputFromWindow (IBinder windowToken, HideSoftInputFlags flags) => false;
	}

	public interface IBinder : IJavaObject
	{
	}
}

namespace Android.Views.Animations
{
	public enum RepeatMode
	{
		Restart = 1,
		Reverse = 2,
	}

	// Animations end at once: there is no screen to animate on.
	public class Animation : Java.Lang.Object
	{
		public long Duration { get; set; }
		public int RepeatCount { get; set; }
		public RepeatMode RepeatMode { get; set; }
		public void Cancel () { }
	}

	public class AlphaAnimation : Animation
	{
		public AlphaAnimation (float fromAlpha, float toAlpha)
		{
		}
	}
}
