using System;
using System.Collections.Generic;

using Common;

using System.Runtime.Serialization;
using Model.BookLib;

using Common.Enums;
using System.Linq;

namespace Model
{
    [Serializable()]
    [DataContract]
    public class Book : ModelBase, Common.IBook
    {

        #region This region is used for the generation of the word count and other statistics used for the work 25 books for 24 weeks plan

        /// <summary>
        /// Lazy text statistics for the owning book. Each value is computed once and cached, so
        /// later changes to pages or words are not reflected.
        /// </summary>
        [Serializable()]
        public class Statistics
        {
            /// <summary>
            /// With this constructor _book stays null, so every statistic that reads pages throws.
            /// </summary>
            public Statistics()
            {

            }

            public Statistics(Book book)
            {
                _book = book;
            }

            private Book _book;
            private Dictionary<int, int> _wordsPerSentence;

            /// <summary>
            /// This is a Book Statistics property that just makes sure the Statistics property is not null before doing something like
            /// adding a new item
            /// </summary>
            public Dictionary<int, int> WordsPerSentence
            {
                get
                {
                    // Sentence numbers start at 0 and go up by one after each word ending in '.',
                    // '!' or '?'. Each sentence's word count is stored under its sentence number;
                    // sentences may span pages, and trailing words without an ending count as one
                    // last sentence.
                    if (this._wordsPerSentence == null)
                    {
                        int sNo = 0;
                        int wordCount = 0;

                        this._wordsPerSentence = new Dictionary<int, int>();

                        foreach (Page page in this._book.Pages)
                        {
                            foreach (Word word in page.Words)
                            {
                                wordCount++;
                                int noOfChars = word.Spelling.Trim().Length;

                                if (noOfChars > 0)
                                {
                                    string lastChar = word.Spelling.Trim().Substring(noOfChars - 1, 1);
                                    if (lastChar == "." || lastChar == "!" || lastChar == "?" || lastChar == ".")
                                    {
                                        this._wordsPerSentence.Add(sNo, wordCount);
                                        wordCount = 0;
                                        sNo++;
                                    }
                                }

                            }
                        }
                        if (wordCount != 0 && !this._wordsPerSentence.ContainsKey(sNo))
                        {
                            this._wordsPerSentence.Add(sNo, wordCount);
                        }

                    }

                    return this._wordsPerSentence;

                }
            }

            private int _totalWords = -1;
            private int _noWordsOverSixLetters = -1;

            /// <summary>
            /// This is a Book Statistics property which calculates the number of times a sentence appears on a page
            /// </summary>
            public int NumberOfSentences { get { return this.WordsPerSentence.Keys.Count; } }

            /// <summary>
            /// This property is used to display the average words per sentence
            /// </summary>
            public double AverageWordsPerSentence
            {
                get
                {
                    // Divides the total number of words by the number of keys; with 120 words and
                    // 8 keys this gives 15.00.
                    if (this.TotalNumberOfWords == 0 || WordsPerSentence.Keys.Count == 0) { return 0; }
                    else return Math.Round((double)this.TotalNumberOfWords / WordsPerSentence.Keys.Count, 2);
                }
            }

            /// <summary>
            /// This property is used to determine the total number of words in a book
            /// </summary>
            public int TotalNumberOfWords
            {
                get
                {
                    if (this._totalWords < 0)
                    {
                        this._totalWords = 0;
                        foreach (Page page in this._book.Pages)
                        {
                            this._totalWords += page.Words.Count;
                        }
                    }
                    return this._totalWords;
                }

            }

            /// <summary>
            /// This is a book statistics property which returns the number of words which contain more than six letters
            /// </summary>
            public int NoWordsOverSixLetters
            {
                get
                {
                    if (this._noWordsOverSixLetters < 0)
                    {
                        //We need to replace the symbols with nothing else we are going to get the exact numbers
                        this._noWordsOverSixLetters = 0;
                        foreach (Page page in this._book.Pages)
                        {
                            foreach (Word word in page.Words)
                            {
                                // Punctuation is removed and hyphenated parts are counted
                                // separately, so "sun-flowers!" counts one part, "flowers", which
                                // has 7 letters.
                                foreach (string wordItem in word.Spelling.Trim().Replace("!", "").Replace("?", "").Replace(".", "").Replace("(", "").Replace(")", "").Replace("%", "").Replace("/", "").Split('-'))
                                {


                                    if (wordItem.Length > 6)
                                    {
                                        this._noWordsOverSixLetters++;
                                    }
                                }
                            }

                        }
                    }
                    return this._noWordsOverSixLetters;

                }
            }

            /// <summary>
            /// This is the most important book statistics property - it calculates the LIX or "Lasbarhetsindex" a swedish term which means how easy the book is to understand / read
            /// https://en.wikipedia.org/wiki/Lix_(readability_test)
            /// </summary>
            public int LIX
            {
                // Lix = Wl high
                // Wl = number of words longer than 6 letters
                // Wh = number of words
                // Wl high = (Wl/Wh) x 100
                // Lix = A + Wl high (A is the average number of words per sentence)
                get
                {
                    // Integer division truncates the long-word percentage. For example, 10 of 120
                    // words gives 1000 / 120 = 8; adding an average of 15.0 gives 23.
                    if (this.TotalNumberOfWords == 0) { return 0; }
                    else
                        return System.Convert.ToInt32(this.AverageWordsPerSentence + ((this.NoWordsOverSixLetters * 100) / this.TotalNumberOfWords));
                }
            }

            /// <summary>
            /// Returns a text summary of the book statistics, ending with the LIX value
            /// </summary>
            public string Summary
            {
                get
                {
                    string returnValue = "Words per Sentence: ";
                    foreach (int s in WordsPerSentence.Keys)
                    {
                        returnValue += "S" + s.ToString() + ", " + WordsPerSentence[s].ToString() + "; ";
                    }
                    returnValue += " - " + Environment.NewLine;
                    returnValue += "No of Sentences: " + NumberOfSentences.ToString() + " - " + Environment.NewLine;
                    returnValue += "Avg words per sentence: " + AverageWordsPerSentence.ToString() + " - " + Environment.NewLine;
                    returnValue += "Total words: " + TotalNumberOfWords.ToString() + " - " + Environment.NewLine;
                    returnValue += "Words > 6 letters: " + NoWordsOverSixLetters.ToString() + " - " + Environment.NewLine;
                    returnValue += "LIX: " + LIX.ToString();
                    return returnValue;

                }
            }
        }
        private Statistics _statistics;
        public Statistics BookStatistics
        {
            get
            {
                if (_statistics == null)
                {
                    _statistics = new Statistics(this);
                }
                return _statistics;
            }
        }
        #endregion

        #region Parse Words and apply dictionary JSON
        /// <summary>
        /// Deserializes the dictionary, word and atom map JSON and attaches one atom map to each
        /// matching word. Only the first BooksJSON entry is used, and only when its BookID matches
        /// this book. Any exception is swallowed, which can leave the book partly marked up.
        /// </summary>
        public void MarkUpWords(DictionaryJSON dictJSON)
        {
            try
            {
                if (dictJSON != null)
                {
                    // Cleared first so a call without dictionary JSON leaves no stale dictionary
                    // from an earlier call.
                    this.WordDictionary = null;

                    if (dictJSON.WordDictionaryJSON != null && dictJSON.WordDictionaryJSON.JSON != null)
                    {
                        this.WordDictionary = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<int, Model.WordDictionary>>(dictJSON.WordDictionaryJSON.JSON);
                    }

                    System.Collections.Generic.Dictionary<int, xWord> xWords = null;
                    if (dictJSON.BooksJSON != null && dictJSON.BooksJSON.Count > 0)
                    {
                        if (dictJSON.BooksJSON[0] != null && dictJSON.BooksJSON[0].JSON != null
                            && dictJSON.BooksJSON[0].BookID == this.ID)
                        {
                            xWords = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<int, Model.xWord>>(dictJSON.BooksJSON[0].JSON);

                            //We use zero here, because it is a list of atoms per entry, but for marking up we only deal with one word - otherwise has to be compounded
                            Dictionary<int, List<Model.WordAtomMap>> wordWordDef = null;
                            if (dictJSON.WordAtomMapJSONs != null && dictJSON.WordAtomMapJSONs.Count > 0
                                && dictJSON.WordAtomMapJSONs[0].JSON != null)
                            {
                                wordWordDef = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<int, List<Model.WordAtomMap>>>(dictJSON.WordAtomMapJSONs[0].JSON);


                            }

                            foreach (Page page in this.Pages)
                            {

                                foreach (Word word in page.Words)
                                {
                                    if (xWords.ContainsKey(word.ID))
                                    {
                                        xWord valR = xWords[word.ID];

                                        // wordWordDef stays null when no atom map JSON was given;
                                        // the exception this raises is caught by the empty catch,
                                        // so markup stops silently.
                                        if (wordWordDef.ContainsKey(valR.WordDefinitionID))
                                        {
                                            List<WordAtomMap> wordAtomMaps = wordWordDef[valR.WordDefinitionID];

                                            if (wordAtomMaps.Count > 0)
                                            {
                                                // The atom type is overwritten on the shared map
                                                // object, so every word that uses this definition
                                                // sees the new value.
                                                wordAtomMaps[0].WordAtomTypeID = ((int)dictJSON.AtomType);
                                            }

                                            if (this.WordDictionary != null && this.WordDictionary.ContainsKey(valR.WordDictionaryID))
                                            {
                                                word.DictionarySpellingOffset = this.WordDictionary[valR.WordDictionaryID].IDXa;
                                            }

                                            // Only the first atom map is attached; an empty list
                                            // attaches nothing.
                                            if (wordAtomMaps.Count > 0)
                                            {
                                                word.AddWordAtomMap(wordAtomMaps[0]);
                                            }
                                        }



                                    }
                                }
                            }


                        }
                    }
                }
            }
            catch { }
        }
        #endregion



        public event PageListenedHandler PageListened;

        public Dictionary<int, WordDictionary> WordDictionary { get; set; }

        /// <summary>
        /// Gets or sets the value of ModifiedDate.
        /// </summary>
        [DataMember(Name = "ModifiedDate")]
        public DateTime ModifiedDate
        {
            get
            {
                return base.ModifiedDate;
            }
            set
            {
                base.ModifiedDate = value;
            }
        }
        /// <summary>
        /// Gets or sets the value of ID.
        /// </summary>
        [DataMember(Name = "ID")]
        public int ID { get; set; } = int.MinValue;
        public int CreatedBy { get; set; } = int.MinValue;
        public int ModifiedBy { get; set; } = int.MinValue;
        public int LockLevel { get; set; } = int.MinValue;
        public BookLockLevel LockLevelEnum
        {
            get
            {
                return (BookLockLevel)this.LockLevel;
            }
            set
            {
                LockLevel = (int)value;
            }
        }
        [DataMember(Name = "TimestamperID")]
        public int TimestamperID { get; set; } = int.MinValue;
        public int EditorID { get; set; } = int.MinValue;
        /// <summary>
        /// Gets or sets the value of Title.
        /// </summary>
        [DataMember(Name = "Title")]
        public string Title
        {
            get { return _privtitle; }
            set
            {
                _privtitle = (value ?? "").Trim();
            }
        }
        private string _privtitle = "";
        /// <summary>
        /// Gets or sets the value of DirectoryName.
        /// </summary>
        [DataMember(Name = "DirectoryName")]
        public string DirectoryName
        {
            get
            {
                // If no directory name is set, it is derived from the title; "My Book" becomes
                // "mybook".
                if ((this._privdirectoryname ?? "").Trim() == "")
                {
                    return (this.Title ?? "").Trim().ToLower().Replace(" ", "");
                }
                return this._privdirectoryname.Trim();
            }
            set
            {
                this._privdirectoryname = (value ?? "").Trim();
            }
        }
        private string _privdirectoryname = "";
        [DataMember(Name = "LanguageID")]
        public int LanguageID { get; set; } = int.MinValue;
        [DataMember(Name = "BookTypeID")]
        public int BookTypeID { get; set; } = int.MinValue;
        public BookType BookType
        {
            get
            {
                return (BookType)this.BookTypeID;
            }
            set
            {
                BookTypeID = (int)value;
            }
        }
        public bool IsTestBook
        {
            get
            {
                return (this.BookType == BookType.Test);
            }
        }
        [DataMember(Name = "ReadingLevel")]
        public int ReadingLevel { get; set; } = int.MinValue;
        [DataMember(Name = "PageCount")]
        public int PageCount { get; set; } = int.MinValue;
        [DataMember(Name = "IsDeleted")]
        public bool IsDeleted { get; set; }
        public bool IsBlocked { get; set; }
        [DataMember(Name = "Authors")]
        public string Authors { get; set; } = "";
        /// <summary>
        /// Gets or sets the value of WritingTask.
        /// </summary>
        [DataMember(Name = "WritingTask")]
        public string WritingTask
        {
            get { return _privwritingtask; }
            set
            {
                _privwritingtask = (value ?? "").Trim();
            }
        }
        [DataMember(Name = "WritingTaskStart")]
        public double WritingTaskStart { get; set; } = -1.7976931348623157E+308;
        [DataMember(Name = "WritingTaskEnd")]
        public double WritingTaskEnd { get; set; } = -1.7976931348623157E+308;
        public string Introduction { get; set; } = "";
        public string CreatedByName { get; set; } = "";
        public string ChoiceImage { get; set; } = "";
        public string TitleImage { get; set; } = "";
        public string Audiofile { 
            get
            {
                return this._privaudiofile;
            }
            set
            {
                this._privaudiofile = value.ToLower();
            }
        }
        private string _privaudiofile = "";
        /// <summary>
        /// Book Number is used on the academy website to give the teacher an idea of the sequence of books
        /// </summary>
        [DataMember(Name = "BookNumber")]
        public int BookNumber { get; set; }
        /// <summary>
        /// The OriginalBookID stores the ID of the parent book if this book is a derivative - e.g. audio only will have the original book ID of the original book.
        /// </summary>
        public int OriginalBookID { get; set; } = int.MinValue;
        public bool PublishFlag { get; set; }
        public bool LandscapeIsSetBigSize { get; set; }
        [DataMember(Name = "BookOrder")]
        public int BookOrder { get; set; } = int.MinValue;
        public bool PortraitIsSetBigSize { get; set; }
        [DataMember(Name = "Illustrators")]
        public string Illustrators { get; set; } = "";
        /// <summary>
        /// Pages holds a list of pages in the book.
        /// </summary>
        [DataMember(Name = "Pages")]
        public List<Page> Pages
        {
            get
            {
                // An empty list is replaced with a new instance, so a caller that holds the old
                // empty list and adds to it does not change the book.
                if (_pages == null || _pages.Count == 0)
                {
                    _pages = new List<Page>();
                }
                return _pages;
            }
            set{_pages = value;}
        }
        private List<Page> _pages;
        /// <summary>
        /// Fills in only negative page numbers with the page's position; numbers already set are
        /// kept, so duplicates are possible.
        /// </summary>
        public void CheckPages()
        {
            int i = 0;
            foreach (Page p in this.Pages)
            {
                if (p.PageNumber < 0)
                {
                    p.PageNumber = i;
                }
                i++;
            }
        }
        /// <summary>
        /// Initialises the book.  This sets the correct parent book for all pages in the book
        /// and sets the correct page numbers (in case the were not already set)
        /// </summary>
        public void Init()
        {
            // Unlike CheckPages, this overwrites every page number with its position and sets each
            // page's back-reference to this book.
            LogWriter.LogMessage("Init Book: " + this.Title, LogVerbosity.Heavy);
            int pageNum = 0;
            foreach (Page p in this.Pages)
            {
                p.ParentBook = this;
                p.PageNumber = pageNum;
                pageNum++;
            }
        }
        public bool IsListened
        {
            get
            {
                // Only false is recomputed. Once the book is true it stays true until the setter
                // clears it. A book with no pages counts as listened.
                if (!this._isListened)
                {
                    bool isListened = true;

                    foreach (Page page in this.Pages)
                    {
                        if (!page.IsListened)
                        {
                            isListened = false;
                        }
                    }


                    this._isListened = isListened;
                }
                return this._isListened;
            }
            set
            {
                this._isListened = value;
            }
        }
        /// <summary>
        /// Gets or sets the value of SVGDict.
        /// </summary>
        [DataMember(Name = "SVGDict")]
        public Dictionary<string, string> SVGDict
        {
            get
            {
                if (_svgDict == null)
                {
                    _svgDict = new Dictionary<string, string>();
                }
                return _svgDict;
            }
            set {_svgDict = value;}
        }
        private bool _isListened;
        private Dictionary<string, string> _svgDict;
        /// <summary>
        /// Gets or sets the value of Questions.
        /// </summary>
        [DataMember(Name = "Questions")]
        public List<Question> Questions
        {
            get
            {
                if (this._questions == null)
                {
                    this._questions = new List<Question>();
                }
                return this._questions;
            }
            set { this._questions = value; }
        }

        /// <summary>
        /// Used by tablet client to maintain a note of what page we are currently on.
        /// </summary>
        public int CurrentPageIndex { get; set; }

        public string CurrentPageText { get;}


        private List<Question> _questions;
        [DataMember(Name = "WritingInstructions")]
        public string WritingInstructions
        {
            get { return this._privwritinginstructions; }
            set { this._privwritinginstructions = (value ?? "").Trim(); }
        }
        private string _privwritinginstructions = "";
        private string _privwritingtask = "";

        public float LandscapeFontSize { get; set; } = -3.4028235E+38f;
        public float PortraitFontSize { get; set; } = -3.4028235E+38f;
        public float TitleLandscapeFontSize { get; set; } = -3.4028235E+38f;
        public float TitlePortraitFontSize { get; set; } = -3.4028235E+38f;
        public float LandscapeFontSizeTextOnly { get; set; } = -3.4028235E+38f;
        public float PortraitFontSizeTextOnly { get; set; } = -3.4028235E+38f;

        /// <summary>
        /// This is the size in bytes of the book plus audio and video files if they exist.
        /// </summary>
        [DataMember(Name = "ZipFileSizeInBytes")]
        public int ZipFileSizeInBytes { get; set; } = int.MinValue;

        /// <summary>
        /// Stores information about the current page of the book.
        /// </summary>
        public Page CurrentPage
        { get { if (this.Pages.Count == 0) { return null; } else return this.Pages[this.CurrentPageIndex]; } }

        /// <summary>
        /// Keyed by page number; it only records which pages are done and is never cleared here.
        /// </summary>
        private Dictionary<int, bool> _pagesListened = new Dictionary<int, bool>();
        private Dictionary<int, bool> _pagesRead = new Dictionary<int, bool>();

        /// <summary>
        /// The sort runs only when every page has a non-negative number. One unnumbered page leaves
        /// the whole order unchanged.
        /// </summary>
        public void SortPages()
        {
            foreach (Page p in this.Pages)
            {
                if (p.PageNumber < 0)
                {
                    //Pages haven't been numbered - so we can't sort them.
                    return;
                }
            }
            this.Pages.Sort(delegate(Page x, Page y) { return x.PageNumber.CompareTo(y.PageNumber); } );
        }

        /// <summary>
        /// This is the starting index of users writing tasks - only pages of this size or bigger are user writing tasks - smaller pages
        /// are portal tasks or regular pages
        /// </summary>
        public const int WritingTaskPageIndex = 900000000;

        public Book()
        {
            this.CurrentPageIndex = 0;
            // Init runs before any pages exist, so it only writes the log entry. Pages added later
            // need Init again to get their parent and numbers.
            Init();
        }

        public Book(string title)
        {
            this.CurrentPageIndex = 0;
            // This constructor does not call Init.
            this.Pages = new List<Page>();
            this.Title = title;
        }

        /// <summary>
        /// Reformats all the pages in the book.
        /// </summary>
        public void Reformat()
        {
            foreach (Page p in this.Pages)
            {
                p.Reformat();
            }
        }

        /// <summary>
        /// This function checks to see if an entire book has been listened to.  The book keeps a list of all pages which have been listened to,
        /// and it compares this number to the page count of the book.  If these are equal it is deemed to be complete.
        /// </summary>
        /// <returns></returns>
        public bool IsBookListened()
        {
            // Counts distinct page numbers passed to PageListenedDone. Numbers that are not real
            // pages still count, and an empty book with nothing listened returns true.
            return this._pagesListened.Keys.Count == this.Pages.Count;
        }

        /// <summary>
        /// This function checks to see if the entire book has been completed.  An entire book is deemed complete if the book
        /// has been listened to, and every page has been recorded.
        /// </summary>
        /// <returns></returns>
        public bool IsBookRead()
        {
            return this._pagesRead.Keys.Count == this.Pages.Count;
        }

        /// <summary>
        /// Marks a page as listened to and raises the PageListened event.
        /// </summary>
        public void PageListenedDone(int pageNum)
        {
            // Repeated calls for the same page are not recorded twice, but the event is raised
            // every time.
            if (!_pagesListened.ContainsKey(pageNum) )
            {
                this._pagesListened.Add(pageNum, true);
            }
            if (this.PageListened != null)
            {
                this.PageListened(pageNum);
            }
        }
    }

}
