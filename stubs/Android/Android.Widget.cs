// Stand-in for Android.Widget of Mono.Android.
using Android.Content;
using Android.Views;

namespace Android.Widget
{
	public class ImageView : View
	{
		public ImageView (Context context) : base (context)
		{
		}
	}
}
