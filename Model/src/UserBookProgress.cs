/*
 * Tracks one user's progress through one book, kept per activity (read, listened, recorded) as
 * comma-separated page-number strings. On first access those strings are parsed into cached
 * dictionaries. ReadPage, ListenPage, RecordedPage and DeleteRecording change a dictionary and
 * then rewrite its string from the keys, so the two stay in step. The completion flags and
 * PercentProgress are derived from key counts against NumberOfPages. Page key 900000000 is the
 * task page: the recorded-page counts leave it out, and IsTaskRead and IsTaskRecorded look for it
 * alone. Each dictionary is parsed once and is not rebuilt when its string is assigned later; only
 * the recorded one can be reset, through NullDict or DeleteRecording.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Common;
using Newtonsoft.Json;

/// <summary>
/// UserBookProgress class representing the UserBookProgress database table model
/// </summary>
namespace Model
{
    /// <summary>
    /// Class UserBookProgress represents the database UserBookProgress entity
    /// </summary>
    [Serializable]
    [DataContract]
    public class UserBookProgress : ModelBase
    {
        /// <summary>
        /// UserBookProgress ID
        /// </summary>
        [DataMember(Name = "ID")]
        public Int32 ID { get; set; } = Int32.MinValue;


        /// <summary>
        /// UserBookProgress UserID 
        /// </summary>
        [DataMember(Name = "UserID")]
        public Int32 UserID { get; set; } = Int32.MinValue;


        /// <summary>
        /// UserBookProgress SchoolID 
        /// </summary>
        public Int32 SchoolID { get; set; } = Int32.MinValue;


        /// <summary>
        /// UserBookProgress BookID 
        /// </summary>
        [DataMember(Name = "BookID")]
        public Int32 BookID { get; set; } = Int32.MinValue;


        /// <summary>
        /// UserBookProgress ReadPages 
        /// </summary>
        [DataMember(Name = "ReadPages")]
        public string ReadPages { get; set; } = "";


        /// <summary>
        /// UserBookProgress ListenedPages 
        /// </summary>
        [DataMember(Name = "ListenedPages")]
        public string ListenedPages { get; set; } = "";

        /// <summary>
        /// Deduplicated form of the recorded pages, filled by the getter. An empty value makes the
        /// next get recompute it from the raw string.
        /// </summary>
        private string __recordedpages = string.Empty;

        /// <summary>
        /// Raw recorded-pages string exactly as assigned, before deduplication.
        /// </summary>
        private string _privrecordedpages = "";

        /// <summary>
        /// UserBookProgress RecordedPages 
        /// </summary>
        [DataMember(Name = "RecordedPages")]
        public string RecordedPages
        {
            get
            {
                try
                {
                    // Splits the trimmed raw string on commas and keeps only the first occurrence
                    // of each piece, in order. For example, "3,1,3,2" becomes "3,1,2". Pieces are
                    // not trimmed one by one, so "1, 1" keeps both "1" and " 1". An empty result
                    // leaves the cache empty, so it is recomputed on every get.
                    if(string.IsNullOrEmpty(__recordedpages))
                    {
                        var pages = _privrecordedpages.Trim();
                        var ret = "";
                        var strings =  pages.Split(',');
                        var uniqueStrings = new HashSet<string>();
                        if (strings!=null)
                        {
                            foreach (var s in strings)
                            {
                                if (!uniqueStrings.Contains(s))
                                {
                                    uniqueStrings.Add(s);
                                    // Puts a comma only between kept pieces, so the result has no
                                    // leading or trailing comma.
                                    if (ret != "")
                                        ret += ",";
                                    ret += s;
                                }
                            }
                        }

                        __recordedpages = ret;
                    }
         
                } catch(Exception)
                {
                    // ignored
                }

                // If the raw value is null, Trim throws inside the try and the catch swallows it.
                // The cache was already set to empty by the setter, so the getter returns "".
                __recordedpages ??= "";

                return __recordedpages;
            }
            set

            {
                try
                {
                    // Clearing the cache makes the next get redo the deduplication from the new
                    // raw value. It does not touch _recordedDict.
                    __recordedpages = string.Empty;
                    this._privrecordedpages = value;

                } catch (Exception)
                {
                    // ignored
                }


            }
        }


        /// <summary>
        /// UserBookProgress RecordingCompletedDT 
        /// </summary>
        public DateTime RecordingCompletedDT { get; set; } = DateTime.MinValue;


        /// <summary>
        /// UserBookProgress ReadCurrentPage 
        /// </summary>
        [DataMember(Name = "ReadCurrentPage")]
        public Int32 ReadCurrentPage { get; set; } = Int32.MinValue;


        /// <summary>
        /// UserBookProgress ListenedCurrentPage 
        /// </summary>
        [DataMember(Name = "ListenedCurrentPage")]
        public Int32 ListenedCurrentPage { get; set; } = Int32.MinValue;


        /// <summary>
        /// UserBookProgress RecordedCurrentPage 
        /// </summary>
        [DataMember(Name = "RecordedCurrentPage")]
        public Int32 RecordedCurrentPage { get; set; } = Int32.MinValue;


        /// <summary>
        /// UserBookProgress TaskLastViewdDT 
        /// </summary>
        [DataMember(Name = "TaskLastViewdDT")]
        public DateTime TaskLastViewdDT { get; set; } = DateTime.MinValue;


        /// <summary>
        /// UserBookProgress TaskLastListendDT 
        /// </summary>
        [DataMember(Name = "TaskLastListendDT")]
        public DateTime TaskLastListendDT { get; set; } = DateTime.MinValue;


        /// <summary>
        /// UserBookProgress NumberOfPages 
        /// </summary>
        [DataMember(Name = "NumberOfPages")]
        public Int32 NumberOfPages { get; set; } = Int32.MinValue;

        private Int32 _privquestionsstatus = Int32.MinValue;


        [DataMember(Name = "QuestionsStatus")]
        public Int32 QuestionsStatus
        {
            get
            {
                // Any stored value below -1, including the unset Int32.MinValue, reads as 0.
                // Values from -1 upward pass through unchanged.
                return _privquestionsstatus >= -1 ? _privquestionsstatus : 0;
            }
            set { _privquestionsstatus = value; }
        }


        public Boolean QuestionsNewlyAnswered { get; set; }


        /// <summary>
        /// UserBookProgress LastModifiedDT 
        /// </summary>
        [DataMember(Name = "LastModifiedDT")]
        public DateTime LastModifiedDT { get; set; } = DateTime.MinValue;

        /// <summary>
        /// UserBookProgress IsDeleted 
        /// </summary>
        public Boolean IsDeleted { get; set; }

        public UserBookProgress()
        {
        }

        [DataMember(Name = "UserAwards")]
        public List<RecordingAward> UserAwards { get; set; } = new List<RecordingAward>();


        /// <summary>
        /// Counts only awards whose AwardID is positive, so placeholder entries with an ID of zero
        /// or less are not counted.
        /// </summary>
        public int AwardsCount => UserAwards.Where(r => r.AwardID>0).ToList().Count;

        /// <summary>
        /// Lazy caches behind ReadPagesDict, ListenedPagesDict and RecordedPagesDict. Null means
        /// the matching string has not been parsed yet.
        /// </summary>
        private Dictionary<int, Boolean> _readDict;

        private Dictionary<int, Boolean> _listenedDict;

        private Dictionary<int, Boolean> _recordedDict;

        public UserBookProgress(int userID, Book book)
        {
            this.UserID = userID;
            this.BookID = book.ID;
            // The page count comes from the book's page list. It sets the valid page range
            // 0..NumberOfPages-1 that the page methods accept.
            this.NumberOfPages = book.Pages.Count;
            this.BookType = book.BookType;
            LogWriter.LogMessage("new UserBookProgress numPages: " + this.NumberOfPages.ToString(), LogVerbosity.Info);
            // Starts the questions as Unanswered. This makes the answer third of PercentProgress
            // contribute 0 until the status changes.
            this.QuestionsStatus = (int)Enums.QuestionStatus.Unanswered;
        }

        public Enums.BookType BookType { get; set; }

        /// <summary>
        /// Read page numbers parsed from ReadPages
        /// </summary>
        public Dictionary<int, Boolean> ReadPagesDict
        {
            get
            {
                if (_readDict == null)
                {
                    _readDict = new Dictionary<int, Boolean>();
                    // Blank and non-integer pieces are skipped, and repeated numbers collapse into
                    // one key. For example, "2,,x,2,5" gives the keys 2 and 5.
                    var pages = ReadPages.Split(',');
                    foreach (var p in pages)
                    {
                        if (p.Trim() != "" && int.TryParse(p, out var page))
                            _readDict[page] = true;
                    }
                }
                return _readDict;
            }
        }

        /// <summary>
        /// Listened page numbers parsed from ListenedPages
        /// </summary>
        public Dictionary<int, Boolean> ListenedPagesDict
        {
            get
            {
                if (_listenedDict == null)
                {
                    _listenedDict = new Dictionary<int, Boolean>();
                    var pages = ListenedPages.Split(',');
                    foreach (var p in pages)
                    {
                        if (p.Trim() != "" && int.TryParse(p, out var page))
                            _listenedDict[page] = true;
                    }
                }
                return _listenedDict;
            }
        }

        /// <summary>
        /// Recorded page numbers parsed from RecordedPages
        /// </summary>
        public Dictionary<int, Boolean> RecordedPagesDict
        {
            get
            {
                if (_recordedDict == null)
                {
                    _recordedDict = new Dictionary<int, Boolean>();
                    var pages = RecordedPages.Split(',');
                    foreach (var p in pages)
                    {
                        if (p.Trim() != "" && int.TryParse(p, out var page))
                        {
                            try
                            {
                                _recordedDict[page] = true;
                            }
                            catch (Exception)
                            {
                                // ignored
                            }
                        }
                    }
                }
                return _recordedDict;
            }
        }

  
        /// <summary>
        /// Drops only the recorded-pages cache, so the next RecordedPagesDict access reparses
        /// RecordedPages. The read and listened caches stay as they are.
        /// </summary>
        public void NullDict()
        {
            this._recordedDict = null;
        }

        /// <summary>
        /// Counts every key, including page 0 and any task key. For example, 12 pages need 9 read
        /// keys (12 × 0.75). A NumberOfPages of zero or less is never read.
        /// </summary>
        public bool IsBookRead => ReadPagesDict.Keys.Count >= (this.NumberOfPages * 0.75d) && this.NumberOfPages > 0;

        public bool IsBookRecorded
        {
            get
            {
                // Only keys below 900000000 count as book pages. For nonfiction the base is one
                // page less. For example, 11 nonfiction pages need 3 recorded pages (10 × 0.30),
                // while 11 fiction pages need 4 (3.3 rounded up by the comparison).
                double recPages = 0;
                foreach (var i in RecordedPagesDict.Keys)
                {
                    if (i < 900000000)
                        recPages++;
                }


                return recPages >= ((this.BookType == Enums.BookType.nonfiction ? (this.NumberOfPages -1) : this.NumberOfPages) * 0.30d) && this.NumberOfPages > 0;
            }
        }

        /// <summary>
        /// Recorded Pages, excluding Task Pages
        /// </summary>
        public int RecordedBookPages
        {
            get
            {
                // Same key filter as IsBookRecorded, so task recordings never count as book pages.
                int rp = 0;
                foreach (var i in RecordedPagesDict.Keys)
                {
                    if (i < 900000000)
                        rp++;
                }
                return rp;
            }
        }

        public bool IsBookRecordingStarted => this.RecordedBookPages > 0;
        
        /// <summary>
        /// True only when the exact task key 900000000 is among the recorded keys.
        /// </summary>
        public bool IsTaskRecorded {
            get
            {
                bool ret = false;
                foreach (var i in RecordedPagesDict.Keys)
                {
                    if (i == 900000000)
                    {
                        ret = true;
                        break;
                    }
                }
                return ret;
            }
        }

        /// <summary>
        /// Same test as IsTaskRecorded, applied to the read keys.
        /// </summary>
        public bool IsTaskRead
        {
            get
            {
                bool ret = false;
                foreach (var i in ReadPagesDict.Keys)
                {
                    if (i == 900000000)
                    {
                        ret = true;
                        break;
                    }
                }
                return ret;
            }
        }

        /// <summary>
        /// Same 75% rule as IsBookRead, applied to the listened keys.
        /// </summary>
        public bool IsBookListened => ListenedPagesDict.Keys.Count >= (this.NumberOfPages * 0.75d) && this.NumberOfPages > 0;

        /// <summary>
        /// Only AllAnswered and AnsweredPartial count as answered. Any other status, including the
        /// 0 read back for unset values, does not.
        /// </summary>
        public bool IsAnswered => (this.QuestionsStatus == (int)Enums.QuestionStatus.AllAnswered || this.QuestionsStatus == (int)Enums.QuestionStatus.AnsweredPartial);

        /// <summary>
        /// 
        /// </summary>
        /// <param name="pagenumber"></param>
        /// <returns></returns>
        public Boolean ReadPage(int pagenumber)
        {
            // The read state is captured before the change. The method returns true whenever the
            // book was not yet read, whether or not this page completes it. An out-of-range page
            // returns false and changes nothing.
            var isRead = this.IsBookRead;
            if (pagenumber < 0 || pagenumber >= this.NumberOfPages)
            {
                return false;
            }

            this.ReadCurrentPage = pagenumber;

            if (!ReadPagesDict.ContainsKey(pagenumber))
            {
                this.ReadPagesDict.Add(pagenumber, true);
            }

            // Page 0 is marked as well whenever any valid page is read. For example, reading page
            // 4 first leaves the keys 4 and 0.
            if (!this.ReadPagesDict.ContainsKey(0))
            {
                this.ReadPagesDict.Add(0, true);
            }
            this.ReadPages = "";

            // Rebuilds ReadPages from the dictionary keys, in the dictionary's key order. The
            // leading comma is then cut off, so the keys 4 and 0 give "4,0".
            foreach (Int32 i in ReadPagesDict.Keys)
            {
                ReadPages += "," + i.ToString();
            }

            if (ReadPages.Length > 0)
                ReadPages = ReadPages.Substring(1, ReadPages.Length - 1);

            // Of the page methods shown, only ReadPage updates ModifiedDate.
            this.ModifiedDate = DateTime.UtcNow;

            return !isRead;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="pagenumber"></param>
        /// <returns></returns>
        public Boolean ListenPage(int pagenumber)
        {
            // Works like ReadPage on the listened pages: the same range check, the same page-0
            // marking and the same return rule.
            var isListened = this.IsBookListened;
            if (pagenumber < 0 || pagenumber >= this.NumberOfPages)
            {
                return false;
            }

            this.ListenedCurrentPage = pagenumber;

            if (!ListenedPagesDict.ContainsKey(pagenumber))
            {
                ListenedPagesDict.Add(pagenumber, true);
            }

            if (!this.ListenedPagesDict.ContainsKey(0))
            {
                this.ListenedPagesDict.Add(0, true);
            }

            this.ListenedPages = "";

            foreach (Int32 i in ListenedPagesDict.Keys)
            {
                ListenedPages += "," + i.ToString();
            }

            if (ListenedPages.Length > 0)
                ListenedPages = ListenedPages.Substring(1, ListenedPages.Length - 1);

            return !isListened;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="pagenumber"></param>
        /// <returns></returns>
        public Boolean RecordedPage(int pagenumber)
        {


            // The recorded state is taken before the change, and the result is true when the book
            // was not yet recorded. Unlike reading and listening, page 0 is not added
            // automatically. Because of the range check, this method cannot add the task key.
            bool isRecorded = this.IsBookRecorded;
            if (pagenumber < 0 || pagenumber >= this.NumberOfPages)
            {
                return false;
            }

            this.RecordedCurrentPage = pagenumber;

            if (!this.RecordedPagesDict.ContainsKey(pagenumber))
            {
                this.RecordedPagesDict[pagenumber] = true;
            }

            var s = "";
            foreach (Int32 i in RecordedPagesDict.Keys)
            {
                
                    // Task keys, 900000000 and above, are kept too, as DeleteRecording keeps them.
                    if (s.Trim() != "")
                        s += ",";
                    s += i.ToString();
            }

            // The assignment clears the deduplication cache. The dictionary already holds the new
            // page, so it needs no reparse.
            this.RecordedPages = s;

            return !isRecorded;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="pagenumber"></param>
        /// <returns></returns>
        public Boolean DeleteRecording(int pagenumber)
        {
            // A negative page number clears every recording, task key included, and drops the
            // cache so the next access reparses the empty string. The method returns true in every
            // case.
            if(pagenumber<0)
            {
                this.RecordedCurrentPage = -1;
                this.RecordedPages = "";
                this._recordedDict = null;
            }
            else
            {
                var s = "";
                // Removing a page that is absent changes nothing, but the string is still
                // rewritten from the remaining keys.
                if(RecordedPagesDict.ContainsKey(pagenumber))
                {
                    RecordedPagesDict.Remove(pagenumber);
                }
                foreach(var dictKey in RecordedPagesDict.Keys)
                {
                    s += dictKey.ToString() + ",";
                }
                // Each key is written with a trailing comma, and Trim removes the last one. For
                // example, the keys 3 and 7 give "3,7".
                s = s.Trim(',');
                RecordedPages = s;
            }
          return true;
        }

        public int PercentProgress
        {
            get
            {
                // Guards the division below when NumberOfPages is zero.
                if (NumberOfPages == 0)
                    return 0;

                var p_read = this.ReadPagesDict.Keys.Count;
                var p_listened = this.ListenedPagesDict.Keys.Count;

                // Turns the key count into a percentage of NumberOfPages. For example, 5 keys out
                // of 10 pages gives 50.
                var per_read = p_read == 0 ? 0 : p_read / (this.NumberOfPages * 0.01d);

                var per_listened = p_listened == 0 ? 0 : p_listened / (this.NumberOfPages * 0.01d);
                // The questions part is all or nothing: any status other than Unanswered counts as
                // 100.
                var per_ansered = this.QuestionsStatus == (int)Enums.QuestionStatus.Unanswered ? 0 : 100;

                // Each activity weighs one third. For example, 50 read, 0 listened and answered
                // gives 16.67 + 0 + 33.33 ≈ 50. With everything complete, the sum is 99.99999,
                // which rounds to 100.
                var ret_val = (per_read * .3333333d) + (per_listened * .3333333d) + (per_ansered * .3333333d);
                var ret_int = Convert.ToInt32(ret_val);
                // Stops a small but nonzero amount of progress from showing as 0. For example, 1
                // page read out of 200 gives about 0.17, which rounds to 0, so the method returns
                // 1.
                if (ret_int == 0 && ret_val > 0)
                    return 1;

                return ret_int;
            }
        }

    }
}
