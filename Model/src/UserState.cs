/*
 * Plain model of a user's reading progress: current class, language, a level ID per language, book
 * and page, recording count, and last/new timestamps for listening, recording and login. It has no
 * data-contract attributes. Integers start at Int32.MinValue and dates at DateTime(0), which
 * equals DateTime.MinValue.
 */
using System;

namespace Model
{    /// <summary>
     /// Common.IUserState
     /// </summary>
    public class UserState : Common.ModelBase, Common.IUserState
    {
        public int UserID { get; set; } = Int32.MinValue;
        public int ClassID { get; set; } = Int32.MinValue;
        public int LanguageID { get; set; } = Int32.MinValue;
        public int EnglishLevelID { get; set; } = Int32.MinValue;
        public int SpanishLevelID { get; set; } = Int32.MinValue;
        public int GermanLevelID { get; set; } = Int32.MinValue;
        public int UkrainianLevelID { get; set; } = Int32.MinValue;
        public int RussianLevelID { get; set; } = Int32.MinValue;
        public int BookID { get; set; } = Int32.MinValue;
        public int PageNum { get; set; } = Int32.MinValue;
        public int RecordingCount { get; set; } = Int32.MinValue;
        /// <summary>
        /// Each activity has a Last and a New timestamp; nothing in this class moves one into the
        /// other.
        /// </summary>
        public DateTime LastListenedDT { get; set; } = new DateTime(0);
        public DateTime NewListenedDT { get; set; } = new DateTime(0);
        public DateTime LastRecordingDT { get; set; } = new DateTime(0);
        public DateTime NewRecordingDT { get; set; } = new DateTime(0);
        public DateTime ModifiedDT { get; set; } = new DateTime(0);
        public DateTime LastButOneLoggedIn { get; set; } = new DateTime(0);
        public DateTime LastLoggedIn { get; set; } = new DateTime(0);
        public DateTime NewLoggedIn { get; set; } = new DateTime(0);
    }
}
