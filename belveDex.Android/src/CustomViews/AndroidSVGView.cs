/*
 * Wraps an SVG image view so callers pass raw SVG markup; the markup is kept in a read-only
 * property and parsed into an image drawn scaled to fit, centered.
 */
using System.Net.Http;
using Android.Content;
using Android.App;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Media;
using Android.Net;
using Android.Runtime;
using Android.Util;
using Android.Views.InputMethods;
using Android.Widget;

using Android.Views;

using Com.Callenia.Androidsvg;
using Common;
using Resource = belveDex.Android.Resource;

namespace belveDex.Android.CustomViews
{
    public class AndroidSVGView : SVGImageView, ISVGView
    {
        public AndroidSVGView(Context c) : base(c)
        {
            this.SetScaleType(ImageView.ScaleType.FitCenter);
        }

        public void RenderSvg(string svgMarkup)
        {
            // The markup is stored before parsing, so it is kept even if parsing throws.
            SVGContent = svgMarkup;
            SetSVG(SVG.GetFromString(svgMarkup));
        }

        public string SVGContent { get; private set; }
    }
}
