namespace belveDex.Android.Activities.Books
{
    /// <summary>
    /// A view showing a book's words whose caption times TimestampView edits.
    /// </summary>
    public interface IWordView : ICaptionContainerView
    {
    }
}
