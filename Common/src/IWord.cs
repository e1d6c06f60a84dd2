/*
 * Contract for one word on a book page: book, page, word number and context ID, formatting flags,
 * spelling and original spelling, start and end times with a read-only play time, a listened flag,
 * and newline checks at each end.
 */
namespace Common
{
    public interface IWord
    {
        int ID { get; set; }
        bool IsItalic { get; set; }
        bool IsBold { get; set; }
        bool IsUnderlined { get; set; }
        int ContextID { get; set; }
        int PageNumber { get; set; } 
        int WordNumber { get; set; }
        int BookID { get; set; }
        double Start { get; set; }
        double End { get; set; }
        string Spelling { get; set; }
        string OriginalSpelling { get; set; }
        string ExtraFormat { get; set; }
        double PlayTime { get; }

        bool IsListened { get; set; }

        bool StartsWithNewline();
        bool EndsWithNewline();
    }
}
