/*
 * Converts density-independent units to whole pixels by reading the current display's density into
 * one shared metrics object, then scaling and rounding.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Java.Lang;

namespace AndroidMenu
{
    ///<summary>
    ///Method extension for converting to pixels
    ///</summary>
    internal static class DensityExtensions
    {
        private static readonly DisplayMetrics displayMetrics = new DisplayMetrics();

        public static int ToPixels(this Context ctx, int dp)
        {
            var window = ctx.GetSystemService(Context.WindowService).JavaCast<IWindowManager>();
            window.DefaultDisplay.GetMetrics(displayMetrics);
            var density = displayMetrics.Density;
            // Adding 0.5 before truncating rounds: 10 dp at density 2.625 gives 26.25, then 26.75,
            // so 26.
            return (int)((dp * density) + 0.5f);
        }
    }
}
