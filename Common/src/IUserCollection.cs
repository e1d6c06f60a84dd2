/*
 * Contract for a collection exposing an EmptyClassesWarning event.
 */
namespace Common
{
    public interface IUserCollection
    {
        event EmptyClassesHandler EmptyClassesWarning;
    }
}
