/*
 * Declares the delegate that IUserCollection's event uses, and a controller method with the same
 * EmptyClassesWarning name.
 */
namespace Common
{
    public delegate void EmptyClassesHandler();

    public interface IUserCollectionController
    {
        void EmptyClassesWarning();
    }
}
