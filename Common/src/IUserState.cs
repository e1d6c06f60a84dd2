/*
 * Contract for a user's saved state: class, current language and one level ID per language, the
 * current book and page, recording count, and timestamps for listening, recording, logging in and
 * modification.
 */
using System;

namespace Common
{
    public interface IUserState

    {
        int UserID { get; set; }
        int ClassID { get; set; }

       
        int LanguageID { get; set; }
        int EnglishLevelID { get; set; }
        int SpanishLevelID { get; set; }
        int RussianLevelID { get; set; }
        int GermanLevelID { get; set; }
        int UkrainianLevelID { get; set; }



        int BookID { get; set; }
        int PageNum { get; set; }
        int RecordingCount { get; set; }
        DateTime LastListenedDT { get; set; }
        DateTime NewListenedDT { get; set; }
        DateTime LastRecordingDT { get; set; }
        DateTime NewRecordingDT { get; set; }
        /// <summary>
        /// Login times are kept three deep: LastButOneLoggedIn, LastLoggedIn and NewLoggedIn.
        /// </summary>
        DateTime LastButOneLoggedIn { get; set; }
        DateTime LastLoggedIn { get; set; }
        DateTime NewLoggedIn { get; set; }
        DateTime ModifiedDT { get; set; }
    }

}
