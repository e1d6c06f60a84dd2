/*
 * Contract for a rectangle given by X, Y, width and height as doubles.
 */
namespace Common
{
    public interface IVMRectangle
    {
        double X { get; set; }
        double Y { get; set; }
        double Width { get; set; }
        double Height { get; set; }
    }
}
