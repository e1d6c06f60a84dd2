using Android.Views;
using Android.Widget;

namespace belveDex.Android.Extensions
{
    public static class ViewGroupExtensions
    {
        /// <summary>
        /// Adds the view with the given size, its top left corner at x, y (pixels).
        /// </summary>
        public static void AddView(this RelativeLayout layout, View view, int width, int height, int x, int y)
        {
            layout.AddView(view, new RelativeLayout.LayoutParams(width, height) { LeftMargin = x, TopMargin = y });
        }
    }
}
