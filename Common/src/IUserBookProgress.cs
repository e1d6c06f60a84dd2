/*
 * Declares a page-listened callback and a contract for a user's progress in a book: read and
 * listened pages held as strings and exposed as page-keyed dictionaries, current pages for
 * reading, listening and recording, and a read-only percent and completion flags. ReadPage and
 * ListenPage take a page number and return a bool.
 */
using System;
using System.Collections.Generic;

namespace Common
{
    public delegate void PageListenedHandler(int pageID);

    public interface IUserBookProgress
    {
        int ID { get; set; }
        int UserID { get; set; }
        int BookID { get; set; }
        string ReadPages { get; set; }
        string ListenedPages { get; set; }
        int ReadCurrentPage { get; set; }
        int ListenedCurrentPage { get; set; }
        int RecordedCurrentPage { get; set; }
        int NumberOfPages { get; set; }
        int PercentProgress { get; }
        bool IsQuestionsComplete { get; set; }
        DateTime LastModifiedDT { get; set; }
       
        /// <summary>
        /// Getter-only dictionaries beside the settable ReadPages and ListenedPages strings.
        /// </summary>
        Dictionary<int, bool> ReadPagesDict { get; }
        Dictionary<int, bool> ListenedPagesDict { get; }
        bool IsBookRead { get; }
        bool IsBookListened { get; }
        bool IsAnswered { get; set; }
        bool ReadPage(int pagenumber);
        bool ListenPage(int pagenumber);

    }
}
