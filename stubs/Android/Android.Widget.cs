// Stand-in for Android.Widget of Mono.Android: the widgets keep their text, colours, images, values and listeners, and
// raise their events when a value changes; layouts keep their children and give them their own layout params. A toast
// is recorded on Android.StandIn.Screen.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.StandIn;
using Android.Text;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	/// <summary>
	/// The widgets keep their state in plain fields and raise events synchronously from their
	/// setters, and many styling setters do nothing.
	/// </summary>
	public enum Orientation
	{
		Horizontal = 0,
		Vertical = 1,
	}

	public enum LayoutRules
	{
		LeftOf = 0,
		RightOf = 1,
		Above = 2,
		Below = 3,
		AlignRight = 7,
		AlignParentLeft = 9,
		AlignParentTop = 10,
		AlignParentRight = 11,
		AlignParentBottom = 12,
		CenterInParent = 13,
		CenterHorizontal = 14,
		CenterVertical = 15,
		StartOf = 16,
		AlignParentStart = 20,
	}

	public enum ToastLength
	{
		Short = 0,
		Long = 1,
	}

	public class Toast : Java.Lang.Object
	{
		string text;

		public static Toast MakeText (Context context, string text, ToastLength duration) => new Toast { text = text };
		public void Show () => Screen.Toasts.Add (text);
	}

	public class TextView : View
	{
		string text = "";

		public TextView (Context context) : base (context)
		{
		}

		public string Text {
			get => text;
			set {
				text = value ?? "";
				TextChanged?.Invoke (this, new TextChangedEventArgs (text));
			}
		}

		public event EventHandler<TextChangedEventArgs> TextChanged;

		public string Hint { get; set; }
		public Color CurrentTextColor { get; private set; } = Color.Black;
		public float TextSize { get; set; } = 14;
		public Typeface Typeface { get; set; }
		public GravityFlags Gravity { get; set; }
		public InputTypes InputType { get; set; }
		public TextUtils.TruncateAt Ellipsize { get; set; }
		public BreakStrategy BreakStrategy { get; set; }
		public HyphenationFrequency HyphenationFrequency { get; set; }
		public PaintFlags PaintFlags { get; set; }
		public ITransformationMethod TransformationMethod { get; set; }
		public Android.Text.Layout Layout => new Android.Text.Layout (text, Paint);
		public int LineCount => Layout.LineCount;
		public Paint Paint { get; } = new Paint ();

		public void SetText (string text, BufferType type) => Text = text;
		public void SetText (ISpanned text, BufferType type) => Text = text?.ToString ();
		public void Append (string text) => Text += text;
		public int Length () => text.Length;
		public void SetTextColor (Color color) => CurrentTextColor = color;
		public void SetHintTextColor (Color color) { }
		public void SetTextSize (ComplexUnitType unit, float size) => Paint.TextSize = TextSize = TypedValue.ApplyDimension (unit, size, Resources.DisplayMetrics);
		public void SetTypeface (Typeface tf, TypefaceStyle style) => Typeface = tf;
		public void SetGravity (GravityFlags gravity) => Gravity = gravity;
		/// <summary>
		/// All caps is ignored here, so Text and the measured width show the text as given, unlike
		/// Android, which shows it in capitals.
		/// </summary>
		public void SetAllCaps (bool allCaps) { }
		public void SetSingleLine () { }
		public void SetSingleLine (bool singleLine) { }
		public int MaxWidth { get; private set; } = -1;
		/// <summary>
		/// Android's setWidth fixes the minimum and maximum width and leaves the layout params
		/// alone; this stub instead replaces LayoutParameters with a plain ViewGroup.LayoutParams,
		/// which drops any margins, weight or gravity the view had. SetHeight does the same for the
		/// height.
		/// </summary>
		public void SetWidth (int pixels)
		{
			MaxWidth = pixels;
			LayoutParameters = new ViewGroup.LayoutParams (pixels, LayoutParameters?.Height ?? ViewGroup.LayoutParams.WrapContent);
		}
		public void SetHeight (int pixels) => LayoutParameters = new ViewGroup.LayoutParams (LayoutParameters?.Width ?? ViewGroup.LayoutParams.WrapContent, pixels);
		public int TotalPaddingLeft => PaddingLeft;
		public int TotalPaddingTop => PaddingTop;
		public void SetLines (int lines) { }
		/// <summary>
		/// The line limit is ignored, so OnMeasure still counts every line of the text, unlike
		/// Android, which stops at the maximum.
		/// </summary>
		public void SetMaxLines (int maxLines) { }
		public void SetMinWidth (int minPixels) { }
		public void SetMinHeight (int minPixels) { }
		public void SetFilters (IInputFilter[] filters) { }
		public void SetLineSpacing (float add, float mult) { }
		public void SetShadowLayer (float radius, float dx, float dy, Color color) { }

		// Wrapped round its text: the longest line wide, a line 1.2 text sizes high, with the paddings.
		protected override void OnMeasure (int widthMeasureSpec, int heightMeasureSpec) =>
			SetMeasuredDimension ((int) Enumerable.Range (0, LineCount).Max (Layout.GetLineWidth) + PaddingLeft + PaddingRight, (int) (LineCount * Paint.TextSize * 1.2f) + PaddingTop + PaddingBottom);

		public enum BufferType
		{
			Normal = 0,
			Spannable = 1,
		}
	}

	public class EditText : TextView
	{
		public EditText (Context context) : base (context)
		{
		}

		public void SetSelection (int index) { }
	}

	public class Button : TextView
	{
		public Button (Context context) : base (context)
		{
		}
	}

	public class CompoundButton : Button
	{
		bool isChecked;

		public CompoundButton (Context context) : base (context)
		{
		}

		public bool Checked {
			get => isChecked;
			set {
				if (isChecked == value)
					return;
				isChecked = value;
				CheckedChange?.Invoke (this, new CheckedChangeEventArgs (value));
				(Parent as RadioGroup)?.Checked (this);
			}
		}

		public event EventHandler<CheckedChangeEventArgs> CheckedChange;

		// A tap toggles it (a radio button only turns on), then the click listeners run.
		public override bool PerformClick ()
		{
			Checked = this is RadioButton || !Checked;
			return base.PerformClick ();
		}

		public class CheckedChangeEventArgs : EventArgs
		{
			public CheckedChangeEventArgs (bool isChecked)
			{
				IsChecked = isChecked;
			}

			public bool IsChecked { get; }
		}
	}

	public class CheckBox : CompoundButton
	{
		public CheckBox (Context context) : base (context)
		{
		}
	}

	public class RadioButton : CompoundButton
	{
		public RadioButton (Context context) : base (context)
		{
		}
	}

	public class Switch : CompoundButton
	{
		public Switch (Context context) : base (context)
		{
		}
	}

	public class ImageView : View
	{
		public ImageView (Context context) : base (context)
		{
		}

		protected ImageView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// What it shows: a resource id, a bitmap or a drawable.
		public int ImageResource { get; private set; }
		public Drawable Drawable { get; private set; }

		public void SetImageResource (int resId)
		{
			ImageResource = resId;
			Drawable = new BitmapDrawable (resId);
		}

		public void SetImageBitmap (Bitmap bm) => Drawable = new BitmapDrawable (bm);
		public void SetImageDrawable (Drawable drawable) => Drawable = drawable;
		public void SetScaleType (ScaleType scaleType) { }
		public void SetAdjustViewBounds (bool adjustViewBounds) { }
		public void SetColorFilter (Color color) { }
		public void SetColorFilter (Color color, PorterDuff.Mode mode) { }
		public void ClearColorFilter () { }

		public enum ScaleType
		{
			Matrix = 0,
			FitXy = 1,
			FitStart = 2,
			FitCenter = 3,
			FitEnd = 4,
			Center = 5,
			CenterCrop = 6,
			CenterInside = 7,
		}
	}

	public class ImageButton : ImageView
	{
		public ImageButton (Context context) : base (context)
		{
		}
	}

	public class Space : View
	{
		public Space (Context context) : base (context)
		{
		}
	}

	public class ProgressBar : View
	{
		public ProgressBar (Context context) : base (context)
		{
		}

		public ProgressBar (Context context, IAttributeSet attrs, int defStyleAttr = 0) : base (context)
		{
		}

		public virtual int Progress { get; set; }
		public int Max { get; set; } = 100;
		public bool Indeterminate { get; set; }
		public Drawable ProgressDrawable { get; set; } = new Drawable ();
		public ColorStateList ProgressTintList { get; set; }
	}

	public class SeekBar : ProgressBar
	{
		int progress;
		IOnSeekBarChangeListener listener;

		public SeekBar (Context context) : base (context)
		{
		}

		public override int Progress {
			get => progress;
			// Every assignment raises ProgressChanged and calls the listener, even when the
			// clamped value is unchanged, unlike Android, which stays silent when the progress
			// does not change.
			set {
				progress = Math.Max (0, Math.Min (Max, value));
				ProgressChanged?.Invoke (this, new ProgressChangedEventArgs (this, progress, false));
				listener?.OnProgressChanged (this, progress, false);
			}
		}

		public Drawable Thumb { get; set; } = new Drawable ();
		public event EventHandler<ProgressChangedEventArgs> ProgressChanged;
		public void SetOnSeekBarChangeListener (IOnSeekBarChangeListener l) => listener = l;

		public interface IOnSeekBarChangeListener : IJavaObject
		{
			void OnProgressChanged (SeekBar seekBar, int progress, bool fromUser);
			void OnStartTrackingTouch (SeekBar seekBar);
			void OnStopTrackingTouch (SeekBar seekBar);
		}

		public class ProgressChangedEventArgs : EventArgs
		{
			public ProgressChangedEventArgs (SeekBar seekBar, int progress, bool fromUser)
			{
				SeekBar = seekBar;
				Progress = progress;
				FromUser = fromUser;
			}

			public SeekBar SeekBar { get; }
			public int Progress { get; }
			public bool FromUser { get; }
		}
	}

	public class NumberPicker : LinearLayout
	{
		int value;

		public NumberPicker (Context context) : base (context)
		{
		}

		public int MinValue { get; set; }
		public int MaxValue { get; set; }
		public bool WrapSelectorWheel { get; set; }
		public void SetDisplayedValues (string[] displayedValues) { }

		// Kept within MinValue..MaxValue; set in code, as on Android, it tells no listener.
		public int Value {
			get => Math.Max (MinValue, Math.Min (MaxValue, value));
			// A value out of range is always clamped here, even with WrapSelectorWheel set, unlike
			// Android, which wraps it round the range in that case.
			set => this.value = Math.Max (MinValue, Math.Min (MaxValue, value));
		}

		// The user turns the wheel to a value; the listeners hear of a change.
		public void Turn (int to)
		{
			int old = Value;
			Value = to;
			if (Value != old)
				ValueChanged?.Invoke (this, new ValueChangeEventArgs ());
		}

		public event EventHandler<ValueChangeEventArgs> ValueChanged;

		public class ValueChangeEventArgs : EventArgs
		{
		}
	}

	public class FrameLayout : ViewGroup
	{
		public FrameLayout (Context context) : base (context)
		{
		}

		internal override ViewGroup.LayoutParams GenerateLayoutParams (int width, int height) => new LayoutParams (width, height);

		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams (int width, int height) : base (width, height)
			{
			}

			public LayoutParams (ViewGroup.LayoutParams source) : base (source)
			{
			}

			public LayoutParams (int width, int height, GravityFlags gravity) : base (width, height)
			{
				Gravity = gravity;
			}

			public GravityFlags Gravity { get; set; }
		}
	}

	public class LinearLayout : ViewGroup
	{
		public LinearLayout (Context context) : base (context)
		{
		}

		public Orientation Orientation { get; set; }
		public float WeightSum { get; set; }
		public GravityFlags Gravity { get; set; }
		public void SetGravity (GravityFlags gravity) => Gravity = gravity;
		public void SetVerticalGravity (GravityFlags verticalGravity) { }
		public void SetHorizontalGravity (GravityFlags horizontalGravity) { }

		internal override ViewGroup.LayoutParams GenerateLayoutParams (int width, int height) => new LayoutParams (width, height);

		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams (int width, int height) : base (width, height)
			{
			}

			public LayoutParams (ViewGroup.LayoutParams source) : base (source)
			{
			}

			public LayoutParams (int width, int height, float weight) : base (width, height)
			{
				Weight = weight;
			}

			public float Weight { get; set; }
			public GravityFlags Gravity { get; set; }
		}
	}

	public class RelativeLayout : ViewGroup
	{
		public RelativeLayout (Context context) : base (context)
		{
		}

		public GravityFlags Gravity { get; set; }
		public void SetGravity (GravityFlags gravity) => Gravity = gravity;
		public void SetVerticalGravity (GravityFlags verticalGravity) { }

		internal override ViewGroup.LayoutParams GenerateLayoutParams (int width, int height) => new LayoutParams (width, height);

		public new class LayoutParams : MarginLayoutParams
		{
			readonly Dictionary<LayoutRules, int> rules = new Dictionary<LayoutRules, int> ();

			public LayoutParams (int width, int height) : base (width, height)
			{
			}

			public LayoutParams (ViewGroup.LayoutParams source) : base (source)
			{
			}

			public void AddRule (LayoutRules verb) => rules [verb] = -1;
			public void AddRule (LayoutRules verb, int subject) => rules [verb] = subject;
		}
	}

	public class TableRow : LinearLayout
	{
		public TableRow (Context context) : base (context)
		{
		}

		internal override ViewGroup.LayoutParams GenerateLayoutParams (int width, int height) => new LayoutParams (width, height);

		public new class LayoutParams : LinearLayout.LayoutParams
		{
			public LayoutParams (int width, int height) : base (width, height)
			{
			}
		}
	}

	public class ScrollView : FrameLayout
	{
		public ScrollView (Context context) : base (context)
		{
		}

		public ScrollView (Context context, IAttributeSet attrs, int defStyleAttr) : base (context)
		{
		}

		public int ScrollY { get; private set; }
		public int ScrollBarFadeDuration { get; set; }
		public bool ScrollbarFadingEnabled { get; set; }
		public bool VerticalFadingEdgeEnabled { get; set; }
		/// <summary>
		/// The stored y is not clamped to the content here, unlike Android, which keeps the scroll
		/// position within the child's height.
		/// </summary>
		public void ScrollTo (int x, int y) => ScrollY = y;
		public bool FullScroll (FocusSearchDirection direction) => true;
	}

	public class HorizontalScrollView : FrameLayout
	{
		public HorizontalScrollView (Context context) : base (context)
		{
		}

		public int ScrollX { get; private set; }
		public void ScrollTo (int x, int y) => ScrollX = x;
		/// <summary>
		/// The position jumps at once here, with no animation, unlike Android.
		/// </summary>
		public void SmoothScrollTo (int x, int y) => ScrollX = x;
		public bool FullScroll (FocusSearchDirection direction) => true;
	}

	public class RadioGroup : LinearLayout
	{
		public RadioGroup (Context context) : base (context)
		{
		}

		// One of its buttons was checked: the others turn off.
		internal void Checked (CompoundButton button)
		{
			if (!button.Checked)
				return;
			foreach (View c in Children)
				if (c != button && c is RadioButton r)
					r.Checked = false;
		}

		public interface IOnCheckedChangeListener : IJavaObject
		{
			void OnCheckedChanged (RadioGroup group, int checkedId);
		}
	}

	public abstract class BaseAdapter : Java.Lang.Object
	{
		public abstract int Count { get; }
		public abstract Java.Lang.Object GetItem (int position);
		public abstract long GetItemId (int position);
		public abstract View GetView (int position, View convertView, ViewGroup parent);
		public virtual View GetDropDownView (int position, View convertView, ViewGroup parent) => GetView (position, convertView, parent);
		/// <summary>
		/// No observer is told here, so a Spinner keeps the child view it already shows, unlike
		/// Android, which refreshes it.
		/// </summary>
		public void NotifyDataSetChanged () { }
	}

	public class ArrayAdapter<T> : BaseAdapter
	{
		readonly List<T> objects;

		/// <summary>
		/// The resource id is ignored here: GetView builds a plain TextView from ToString, unlike
		/// Android, which inflates that layout.
		/// </summary>
		public ArrayAdapter (Context context, int textViewResourceId, T[] objects)
		{
			Context = context;
			this.objects = objects.ToList ();
		}

		public Context Context { get; }
		public override int Count => objects.Count;
		public override Java.Lang.Object GetItem (int position) => new Java.Lang.Value (objects [position]);
		public override long GetItemId (int position) => position;
		public override View GetView (int position, View convertView, ViewGroup parent) => new TextView (Context) { Text = objects [position]?.ToString () };
	}

	public enum SpinnerMode
	{
		Dialog = 0,
		Dropdown = 1,
	}

	// Shows the adapter's view of the selected item as its child.
	public class Spinner : ViewGroup
	{
		BaseAdapter adapter;

		public Spinner (Context context, SpinnerMode mode) : base (context)
		{
		}

		public int SelectedItemPosition { get; private set; } = -1;
		public Java.Lang.Object SelectedItem => SelectedItemPosition < 0 ? null : adapter.GetItem (SelectedItemPosition);
		public int DropDownVerticalOffset { get; set; }
		public void SetPopupBackgroundDrawable (Drawable background) { }
		public event EventHandler<AdapterView.ItemSelectedEventArgs> ItemSelected;

		public BaseAdapter Adapter {
			get => adapter;
			set {
				adapter = value;
				if (value.Count > 0)
					SetSelection (0);
			}
		}

		public void SetSelection (int position)
		{
			// ItemSelected is raised at once on every call, even for the position already
			// selected, unlike Android, which reports a selection only when it changes.
			SelectedItemPosition = position;
			RemoveAllViews ();
			View item = adapter.GetView (position, null, this);
			AddView (item);
			ItemSelected?.Invoke (this, new AdapterView.ItemSelectedEventArgs ());
		}
	}

	public static class AdapterView
	{
		public class ItemSelectedEventArgs : EventArgs
		{
		}
	}

	public class ListPopupWindow : Java.Lang.Object
	{
		public ListView ListView { get; }
	}

	public class ListView : ViewGroup
	{
		public ListView (Context context) : base (context)
		{
		}
	}
}
