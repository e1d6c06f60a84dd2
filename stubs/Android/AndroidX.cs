// Stand-ins for the AndroidX libraries the app calls (Xamarin.AndroidX.Core and .SwipeRefreshLayout), which no registry
// serves for this target: a colour from the resources, a rounded bitmap, and the pull-to-refresh layout.
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;

namespace AndroidX.Core.Content
{
	public static class ContextCompat
	{
		public static int GetColor (Context context, int id) => context.Resources.GetColor (id);
	}
}

namespace AndroidX.Core.Graphics.Drawable
{
	public class RoundedBitmapDrawable : BitmapDrawable
	{
		internal RoundedBitmapDrawable (Bitmap bitmap) : base (bitmap)
		{
		}

		public bool Circular { get; set; }
		public float CornerRadius { get; set; }
	}

	public static class RoundedBitmapDrawableFactory
	{
		public static RoundedBitmapDrawable Create (Resources res, Bitmap bitmap) => new RoundedBitmapDrawable (bitmap);
	}
}

namespace AndroidX.SwipeRefreshLayout.Widget
{
	public class SwipeRefreshLayout : ViewGroup
	{
		public SwipeRefreshLayout (Context context) : base (context)
		{
		}

		public bool Refreshing { get; set; }
		public event EventHandler Refresh;
	}
}
