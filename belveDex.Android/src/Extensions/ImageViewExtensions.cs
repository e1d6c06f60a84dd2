/*
 * Small view helpers: an image view loads a drawable whose name comes from a view-model icon
 * lookup, color strings are parsed for text color, gradient backgrounds and background tints, and
 * views are shown or hidden.
 */
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;

namespace belveDex.Android.Extensions
{
    public static class ImageViewExtensions
    {
        public static void SetImageFromName(this ImageView imageView, global::Android.Content.Context context, string imageName)
        {
            // The icon name is mapped through the view model with the fixed "V1" argument, then
            // resolved to a drawable resource id in this package.
            string bitmapFileLocation = ViewModel.BaseViewModel.GetIcon(imageName, "V1");

            var imageResource = context.Resources.GetIdentifier(bitmapFileLocation, "drawable", context.PackageName);
            imageView.SetImageResource(imageResource);
        }
    }

    public static class TextViewExtensions
    {
        public static void SetTextColor(this TextView textView, string textColor)
        {
            textView.SetTextColor(Color.ParseColor(textColor));
        }
    }

    public static class ViewExtensions
    {
        public static void Hide(this View view)
        {
            // Gone removes the view from layout so it takes no space, unlike Invisible.
            view.Visibility = ViewStates.Gone;
        }

        public static void Show(this View view)
        {
            view.Visibility = ViewStates.Visible;
        }

        public static void SetBackgroundGradient(this View view, string startColor, string endColor)
        {
            Color startcolor = Color.ParseColor(startColor);
            Color endcolor = Color.ParseColor(endColor);
            // The gradient runs from the top-left to the bottom-right corner.
            view.Background = new GradientDrawable(GradientDrawable.Orientation.TlBr, new int[] { startcolor, endcolor });
        }

        public static void SetBackgroundTintList(this View view, string color)
        {
            Color desiredColor = Color.ParseColor(color);

            view.BackgroundTintList = global::Android.Content.Res.ColorStateList.ValueOf(desiredColor);
        }
    }

}
