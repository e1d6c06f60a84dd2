/*
 * Declares an empty public view model type that holds no state.
 */
namespace ViewModel.Controls
{
    public class BookControlStripViewModel
    {
    }
}
