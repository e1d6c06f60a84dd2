namespace Common
{
    /// <summary>
    /// A timed text on a page (a word, a question or an answer) whose start and end in the
    /// narration can be edited.
    /// </summary>
    public interface ICaption
    {
        int ID { get; }
        string Spelling { get; }
        double Start { get; set; }
        double End { get; set; }
    }

    /// <summary>
    /// Holds the captions of what is shown; ChangeCaption stores an edited caption and returns the
    /// holder's JSON.
    /// </summary>
    public interface ICaptionContainer
    {
        ICaption GetCaptionByID(int id);
        string ChangeCaption(ICaption caption, bool ModifySubsequent = false);
    }
}
