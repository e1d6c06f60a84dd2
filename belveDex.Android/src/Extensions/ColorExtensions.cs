using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables.Shapes;
using Android.Runtime;
using AndroidX.Core.Content;

namespace belveDex.Android.Extensions
{
    public static class ColorExtensions
    {
        public static Color SetAlpha(this Color color, int alphaPercent)
        {
            // Integer division truncates, e.g. 50 percent gives 127. Values outside 0 to 100 are
            // not clamped.
            int realAlpha = (alphaPercent * 255) / 100;
            return Color.Argb(realAlpha, global::Android.Graphics.Color.GetRedComponent(color), global::Android.Graphics.Color.GetGreenComponent(color), global::Android.Graphics.Color.GetBlueComponent(color));
        }

        public static Color ToColor(this int resourceId, Context context)
        {
            return new Color(ContextCompat.GetColor(context, resourceId));
        }

        /// <summary>
        /// amount 0 gives start and 1 gives end. Values outside that range extrapolate.
        /// </summary>
        public static float Lerp(this float start, float end, float amount)
        {
            var difference = end - start;
            var adjusted = difference * amount;
            return start + adjusted;
        }

        /// <summary>
        /// Return a color interpolated a certain amount between this 
        /// color and the 'to' color.
        /// </summary>
        /// <param name="colour"></param>
        /// <param name="to"></param>
        /// <param name="amount"></param>
        /// <returns></returns>
        public static Color Lerp(this Color colour, global::Android.Graphics.Color to, float amount)
        {
            // extract components of current colour
            float sr = colour.R;
            float sg = colour.G;
            float sb = colour.B;

            // extract components of destination colour
            float er = to.R;
            float eg = to.G;
            float eb = to.B;

            // return new colour, result of a Lerp between start and end colours  
            // re-assembled from bytes into colour  
            byte r = (byte)Lerp(sr, er, amount);
            // Each channel is truncated, not rounded. For example, 10 to 20 at 0.55 gives 15.5,
            // stored as 15.
            byte g = (byte)Lerp(sg, eg, amount);
            byte b = (byte)Lerp(sb, eb, amount);

            // The byte constructor makes the result opaque, so the source alpha is dropped.
            return new Color(r, g, b);
        }
    }
}
