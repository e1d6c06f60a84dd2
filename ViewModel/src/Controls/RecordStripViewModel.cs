/*
 * Declares an empty internal view model type that has no members.
 */
namespace ViewModel.Controls
{
    class RecordStripViewModel
    {
    }
}
