/*
 * Contract for a view that renders SVG markup and exposes its SVG content.
 */
namespace Common
{
    public interface ISVGView
    {
        void RenderSvg(string svgMarkup);
        string SVGContent { get; }
    }
}
