/*
 * Holds one grade number and offers a parameterless GradeChanged event for listeners.
 */
namespace Common
{
    public delegate void GradeChangedHandler();

    public interface IGradesViewModel
    {
        event GradeChangedHandler GradeChanged;
        int Grade { get; set; }
    }
}
