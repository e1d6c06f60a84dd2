/*
 * Exposes one settable static instance of an otherwise empty type.
 */
namespace ViewModel
{
    public class ZipperVM
    {
        public static  ZipperVM Instance { get; set; }
    }
}
