/*
 * Runs one open book for the reader screen. The constructor loads the book's JSON and audio path
 * from the chosen book's folder, prepares the current page's words, and starts the page timers.
 * Page turns go through ChangePage, which restarts timers via PageStarted, rebuilds the word list,
 * raises view events and saves the user's place. Narration runs on background threads that poll
 * IsPlaying and call CurrentPlayWord, which can start an automatic page turn guarded by two static
 * lock flags. Read, listened and recorded marks go into the owner's BooksProgress map, mostly from
 * Task.Run work that calls SaveActivity and upserts to SQLite. The current book, view state, most
 * events, locks and font sizes are static, so the most recently constructed instance governs what
 * the static members see.
 */
using Common;
using MobileDAL;
using Model;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Common.Enums;
using static ViewModel.BaseViewModel;

namespace ViewModel
{
    /// <summary>
    /// Also acts as an ICaptionContainer, through ChangeCaption, the caption lookups and undo/redo.
    /// It acts as a generic notification view model through the OK/Cancel frames, labels and events
    /// near the end of the class.
    /// </summary>
    public class BookViewModel : BaseViewModel, ICaptionContainer, IGenericNotifcationViewModel
    {
        public enum Orientation { Landscape, Portrait };

        /// <summary>
        /// Read by CurrentIsSetBigSize to choose between the book's landscape and portrait big-size
        /// flags. The same flag is also written back through that property.
        /// </summary>
        public static Orientation CurrentOrientation { get; set; } = Orientation.Landscape;//default always landscape

        /// <summary>
        /// Static, so every instance and all the static font and timing helpers see the book loaded
        /// by the last constructor call. The constructor replaces it each time.
        /// </summary>
        static Book _currentBook;
        /// <summary>
        /// Queried for the online flag passed to SaveActivity and to the questions view model.
        /// </summary>
        protected IReachability _reachability;
        public BookChoiceViewModel BCVM;
        /// <summary>
        /// The user whose progress is read and written. Many members cast it to BelveDexUser, so
        /// any other implementation causes an InvalidCastException there.
        /// </summary>
        IBelvedexUser _bookOwner = null;
        /// <summary>
        /// Static backing value for BookViewState; the getter can override it for test books, the
        /// writing task page and two fixed book IDs.
        /// </summary>
        static BookViewState _bookStateView;
        static BookViewState _oldBookStateView;


        private IFile _fileSystem;

        private double _screenWidth;
        private double _screenHeight;
        /// <summary>
        /// Set from the SaveActivity result in both the task-viewed and task-listened background
        /// handlers, so it holds whichever save finished last.
        /// </summary>
        private bool _isTaskListened;
        private bool _isPageListened;
        private bool _isActiveLevel;
        /// <summary>
        /// Latches true once Book_PageOpened has sent its activity, so each page visit reports the
        /// opening only once; PageStarted clears it.
        /// </summary>
        private bool _isPageOpened;
        /// <summary>
        /// Set asynchronously from the SaveActivity result in Book_PageRead and cleared by
        /// PageStarted, so it reflects the page visit in progress.
        /// </summary>
        private bool _isPageRead;
        private BookChoiceViewModel _bcvm;
        private Dictionary<int, string> _dictSVG;

        /// <summary>
        /// Start time of the current page visit, compared against the three-second threshold in
        /// Book_PageOpened.
        /// </summary>
        private static DateTime _pageOpenedDT;

        /// <summary>
        /// Start of the current reading interval for Book_PageRead. It is reset by PageStarted and
        /// whenever the view leaves ImageOnly, so time spent looking only at the picture does not
        /// count.
        /// </summary>
        private static DateTime _startReadingDT;

        /// <summary>
        /// Static events are shared by all instances, and ClearHandlers nulls them in the
        /// constructor, so views must subscribe after each BookViewModel is created.
        /// </summary>
        public static event NewCurrentWordUpdateHandler UpdateCurrentWord;
        public static event BookPageUpdateHandler UpdatePageView;
        public static event QuestionUpdateHandler UpdateQuestionView;
        public static event BookNewPageHandler NewPageView;
        public static event BackToBookHandler BackToBook;
        public static event AudioHandler UpdateAudioState;
        public event StopAudioHandler StopAudioEvent;
        public static event ButtonHandler UpdateButtonState;
        public static event PlayButtonHandler UpdatePlayButtonState;
        public static event AudioAccessHandler AudioAccessChanged;
        public static event VolumeHandler UpdateVolume;
        public event StateUpdateHandler UpdatePageState;
        public event UnassignedLevelHandler UnassignedWarning;
        public event OKGenericNotificationHandler OKClicked;
        public event CancelGenericNotificationHandler CancelClicked;

        /// <summary>
        /// Receives the word ID, its spelling and its play time for highlighting.
        /// </summary>
        public delegate void NewCurrentWordUpdateHandler(int id, string spelling, double playtime);
        public delegate void BookPageUpdateHandler();
        public delegate void QuestionUpdateHandler();
        public delegate void BookNewPageHandler();
        public delegate void BackToBookHandler();
        public delegate void ButtonHandler();
        public delegate void PlayButtonHandler();
        public delegate void VolumeHandler();
        public delegate void StateUpdateHandler();
        public delegate void UnassignedLevelHandler();

        /// <summary>
        /// While true, IsContentAccessibleForUser requires only a signed-in user with a positive
        /// ID, not a subscription.
        /// </summary>
        private bool _contentCheckMode_AllBook = true;

        /// <summary>
        /// Returns false when there is no current user view model; otherwise it returns the result
        /// of setting the font for this book's language.
        /// </summary>
        public bool SwitchFont(Common.Enums.Font font)
        {
            return BaseViewModel.CurrentUserViewModel != null && BaseViewModel.CurrentUserViewModel.SetFontForLanguage(Language, font);
        }

        /// <summary>
        /// In all-book mode, any user with ID above zero passes; otherwise the base class's
        /// subscription flag decides.
        /// </summary>
        private bool IsContentAccessibleForUser
        {
            get
            {
                if (_contentCheckMode_AllBook)
                {
                    return BaseViewModel.CurrentUser.ID > 0;
                }
                return BaseViewModel.IsUserSubscribed;
            }
        }

        /// <summary>
        /// Pages before _nSubWarningPage are open to everyone. For example, index 4 always passes,
        /// while index 5 and beyond need IsContentAccessibleForUser.
        /// </summary>
        private bool IsContentAccessibleForPage(int currentPageIndex)
        {
            return currentPageIndex < _nSubWarningPage || IsContentAccessibleForUser;
        }

        /// <summary>
        /// The same check applied to the page currently shown.
        /// </summary>
        public bool IsContentAccessible
        {
            get { return IsContentAccessibleForPage(CurrentPageIndex); }
        }

        public static bool IsMentalHealthBook
        {
            get
            {
                // True only when a book is loaded and its ID is one of two fixed values. Those two
                // IDs change the view-state rules below.
                return _currentBook != null && (_currentBook.ID == 1044 || _currentBook.ID == 1036);
            }
        }

        /// <summary>
        /// The getter applies overrides in order. The writing task page, or a test book outside the
        /// two fixed IDs, forces TextOnly, and the two fixed IDs force TextImageView. Otherwise the
        /// stored value is returned. The setter stores values without these overrides, so a stored
        /// value reappears once an override stops applying.
        /// </summary>
        public static BookViewState BookViewState
        {
            get
            {
                if (_currentBook != null)
                {
                    if (_currentBook.CurrentPageIndex == global::Model.Book.WritingTaskPageIndex || (_currentBook.IsTestBook && !IsMentalHealthBook))
                    {
                        return BookViewState.TextOnly;
                    }
                }

                if (IsMentalHealthBook)
                {
                    return BookViewState.TextImageView;
                }

                return _bookStateView;
            }
            set
            {
                // Leaving ImageOnly restarts the reading clock and the activity checker for the
                // current page. Book_PageRead then counts only time with text visible. This relies
                // on BaseViewModel.CurrentBookVM already pointing at an instance.
                if (_bookStateView == BookViewState.ImageOnly && value != BookViewState.ImageOnly)
                {
                    _startReadingDT = DateTime.UtcNow;
                    ActivityChecker.Start(BaseViewModel.CurrentBookVM.CurrentPageIndex, true);
                }

                // The previous state is kept before the new one is stored.
                _oldBookStateView = _bookStateView;
                _bookStateView = value;
            }
        }

        /// <summary>
        /// Static and replaced by each constructor; IsPlaying, narration, and stopping all go
        /// through it.
        /// </summary>
        public static IAudioController AudioController { get; set; }

        /// <summary>
        /// Reference comparison, unlike ShouldLogActivity which compares IDs; it is false when
        /// someone views another user's book.
        /// </summary>
        public bool isCurrentUserBookOwner
        {
            get { return _bookOwner == CurrentUser; }
        }

        public IBelvedexUser BookOwner
        {
            get { return _bookOwner; }
        }

        /// <summary>
        /// Dereferences the static book directly, so it needs a successfully constructed instance.
        /// </summary>
        public bool IsTestBook
        {
            get { return _currentBook.IsTestBook; }
        }

        public Common.Enums.BookType BookType
        {
            get { return _currentBook.BookType; }
        }

        /// <summary>
        /// Order matters here. Handlers are cleared, files are located and parsed, and the book is
        /// initialised and marked up. Writing-task data and size flags are copied, and the chooser
        /// is told. Pages are reformatted and checked before the word list is built, and then
        /// timers and recording start for the owner.
        /// </summary>
        public BookViewModel(bool IsOnline, IFile fileSystem, BookChoiceViewModel bcvm, IAudioController audio, IReachability reachability, IBelvedexUser user = null) : base()
        {

            // Without an explicit user, the book belongs to whoever is signed in now.
            _bookOwner = user == null ? CurrentUser : user;

            BCVM = bcvm;
            var bookFile = bcvm.ID.ToString();
            LogWriter.LogMessage("BookViewModel const");
            // Drops subscribers left from any earlier instance, including static-event handlers,
            // before this book raises anything.
            ClearHandlers();
            AudioController = audio;
            _screenWidth = ScreenWidth;
            _screenHeight = ScreenHeight;
            CurrentDrawnPage = -1;
            _reachability = reachability;
            _fileSystem = fileSystem;

            CurrentPath = bcvm.CurrentPath;
            CurrentState = BookState.Reading;
            // Uses the lower-cased '<id>.mp3' when it exists. Otherwise it takes the name as
            // produced without checking that the file exists.
            if (_fileSystem.FileExists(bcvm.CurrentPath + "/" + bookFile.ToLower() + ".mp3"))
            {
                AudioPath = bcvm.CurrentPath + "/" + bookFile.ToLower() + ".mp3";
            }
            else
            {
                AudioPath = bcvm.CurrentPath + "/" + bookFile + ".mp3";
            }

            // The book text is tried under the original name first. The lower-cased fallback is
            // read without an existence check, so its failure surfaces from ReadAllText.
            var JSONPath = (bcvm.CurrentPath + "/" + bookFile + ".txt");
            string json = "";
            if (_fileSystem.FileExists(JSONPath))
            {
                json = _fileSystem.ReadAllText(JSONPath);
            }
            else
            {
                json = _fileSystem.ReadAllText(bcvm.CurrentPath + "/" + bookFile.ToLower() + ".txt");
            }


            // Init runs on the freshly deserialized book before any markup or paging work below.
            _currentBook = JsonConvert.DeserializeObject<Book>(json);
            _currentBook.Init();

            // Word markup is applied only when the chooser finds a dictionary for this book.
            var dict = BaseViewModel.CurrentBookChooserVM.GetDictionaryJSONForBook(_currentBook);
            if(dict != null)
            {
                _currentBook.MarkUpWords(dict);
            }



            // Writing-task fields are copied from the chooser entry; any exception here is only
            // logged, leaving the values that came from the JSON.
            try
            {
                _currentBook.WritingTask = bcvm.WritingTask;
                _currentBook.WritingTaskStart = bcvm.WritingTaskStart;
                _currentBook.WritingTaskEnd = bcvm.WritingTaskEnd;
            }
            catch (Exception ex)
            {
                LogMessage("BookViewModel constr - writing task synch error: " + ex.Message);
            }

            // Listened-page notifications from the book model are routed to Book_PageListened for
            // progress tracking.
            _currentBook.PageListened += Book_PageListened;


            // Big-size flags come from the stored choice, so each orientation keeps its own
            // setting between sessions.
            _currentBook.LandscapeIsSetBigSize = bcvm.BookChoice.LandscapeIsSetBigSize;
            _currentBook.PortraitIsSetBigSize = bcvm.BookChoice.PortraitIsSetBigSize;
            _bcvm = bcvm;
            // Hands the loaded book to the chooser view model before the timestamper ID is copied
            // from it.
            _bcvm.BookChosen(_currentBook);
            if (_bcvm != null)
            {
                _currentBook.TimestamperID = bcvm.TimestamperID;
            }
            // The page list is reformatted and checked before DoWordsAndFormat builds the word
            // list from the pages as they then stand.
            _currentBook.Reformat();
            _currentBook.CheckPages();
            DoWordsAndFormat(_currentBook.CurrentPageIndex);
            // Compares the book's level with the owner's level for the current language, so a null
            // owner would throw here.
            _isActiveLevel = _currentBook.ReadingLevel == _bookOwner.ReadingLevelForCurrentLanguage;

            // Lets views refresh navigation buttons as soon as the book is ready; ClearHandlers
            // ran earlier, so only subscribers added since then receive this.
            UpdateButtonState?.Invoke();
            // Timers and the activity checker start for page 0 even if the deserialized book opens
            // at another index.
            PageStarted(0);

            UserViewModel user1 = null;
            // Only student owners are wrapped in a UserViewModel for recording; for anyone else
            // InitRecording receives null.
            if (_bookOwner != null && _bookOwner.UserEnumType == UserType.Student)
            {
                user1 = new UserViewModel(0, 0);
                user1.User = _bookOwner;
            } 

            BookRecordingViewModel.InitRecording(user1);
        }

        /// <summary>
        /// Assigning null inside the class removes every subscriber of each listed event;
        /// StopAudioEvent is not in the list and keeps its handlers.
        /// </summary>
        public void ClearHandlers()
        {
            UpdateCurrentWord = null;
            UpdatePageView = null;
            UpdateQuestionView = null;
            NewPageView = null;
            BackToBook = null;
            UpdateAudioState = null;
            UpdateButtonState = null;
            UpdatePlayButtonState = null;
            UpdateVolume = null;
            AudioAccessChanged = null;

            UpdatePageState = null;
            UnassignedWarning = null;
            OKClicked = null;
            CancelClicked = null;
        }

        /// <summary>
        /// Milliseconds to wait after the last page ends before jumping back to the title page,
        /// used by CurrentPlayWord and Play.
        /// </summary>
        private int ReturnTime {
            get { return 3000; }
        }

        
		/// <summary>
		/// True only when a user is signed in and owns this book by ID; all the activity logging
		/// below is gated on it.
		/// </summary>
		protected bool ShouldLogActivity
        {
            get
            {
                return (CurrentUser != null && _bookOwner.ID == CurrentUser.ID);
            }
        }
        /// <summary>
        /// Runs on the thread pool. It saves a task-viewed activity through SaveActivity and, on
        /// success, stamps TaskLastViewdDT in the owner's progress. It then writes the map back,
        /// upserts the row to SQLite and raises UpdatePageState from the background thread.
        /// </summary>
        void Book_TaskViewed()
        {
            if (ShouldLogActivity)
            {
                Task.Run(() =>
                {
                    // One timestamp serves both the activity record and the progress field, so the
                    // two agree.
                    var now = DateTime.UtcNow;
                    var userActivity = new UserActivity()
                    {
                        ID = 0,
                        UserID = _bookOwner.ID,
                        StartTime = now,
                        BookID = _currentBook.ID,
                        BookIDTaskViewed = _currentBook.ID,
                        InstallationID = InstallationVM.InstallationID
                    };

                    var client = new EvdeLixClient();
                    // The save result lands in _isTaskListened, the same flag the task-listened
                    // handler writes.
                    _isTaskListened = client.SaveActivity(_bookOwner, userActivity, _reachability.IsOnline(), InstallationVM.InstallationID);

                    if (_isTaskListened)
                    {
                        // The progress map is created when absent and given an entry for this book
                        // when missing. It is assigned back to the owner, so a newly created map
                        // becomes the user's map.
                        var dict = ((BelveDexUser)_bookOwner).BooksProgress;

                        if (dict == null)
                        {
                            dict = new Dictionary<int, UserBookProgress>();
                        }

                        if (dict != null)
                        {
                            if (!dict.ContainsKey(_currentBook.ID))
                            {
                                dict.Add(_currentBook.ID, new UserBookProgress(_bookOwner.ID, _currentBook));
                            }

                            // Only this field changes; other progress fields on the entry stay as
                            // they were.
                            dict[_currentBook.ID].TaskLastViewdDT = now;
                            ((BelveDexUser)_bookOwner).BooksProgress = dict;

                            // Persists just this book's entry, not the whole map.
                            SQLiteDAC.UpsertUserBookProgress(dict[_currentBook.ID]);
                        }

                        // Raised from the background task, so subscribers may need to switch to
                        // the UI thread.
                        UpdatePageState?.Invoke();
                    }

                    LogMessage("task LISTENED: " + now.ToString());
                });
            }
        }

        /// <summary>
        /// Same flow as Book_TaskViewed but records a task-listened activity and stamps
        /// TaskLastListendDT; Book_PageListened calls it for the writing task page.
        /// </summary>
        void Book_TaskListened()
        {
            if (ShouldLogActivity)
            {
                Task.Run(() =>
                {
                    var now = DateTime.UtcNow;
                    var userActivity = new UserActivity()
                    {
                        ID = 0,
                        UserID = _bookOwner.ID,
                        StartTime = now,
                        BookID = _currentBook.ID,
                        BookIDTaskListened = _currentBook.ID,
                        InstallationID = InstallationVM.InstallationID
                    };

                    var client = new EvdeLixClient();
                    // Shares _isTaskListened with the viewed handler.
                    _isTaskListened = client.SaveActivity(_bookOwner, userActivity, _reachability.IsOnline(), InstallationVM.InstallationID);

                    if (_isTaskListened)
                    {
                        var dict = ((BelveDexUser)_bookOwner).BooksProgress;

                        if (dict == null)
                        {
                            dict = new Dictionary<int, UserBookProgress>();
                        }

                        if (dict != null)
                        {
                            if (!dict.ContainsKey(_currentBook.ID))
                            {
                                dict.Add(_currentBook.ID, new UserBookProgress(_bookOwner.ID, _currentBook));
                            }

                            // The timestamp marks the task as listened; IsTaskListend tests it by
                            // year.
                            dict[_currentBook.ID].TaskLastListendDT = now;
                            ((BelveDexUser)_bookOwner).BooksProgress = dict;

                            SQLiteDAC.UpsertUserBookProgress(dict[_currentBook.ID]);
                        }

                        UpdatePageState?.Invoke();
                    }

                    LogMessage("task LISTENED: " + now.ToString());
                });
            }
        }

        /// <summary>
        /// Reading it adds an empty progress entry for this book to the owner's existing map when
        /// one is missing. A map created here because none existed is not attached to the owner.
        /// </summary>
        public bool IsTaskListend
        {
            get
            {
                var dict = ((BelveDexUser)_bookOwner).BooksProgress;

                if (dict == null)
                {
                    dict = new Dictionary<int, UserBookProgress>();
                }

                if (dict != null)
                {
                    if (!dict.ContainsKey(_currentBook.ID))
                    {
                        dict.Add(_currentBook.ID, new UserBookProgress(_bookOwner.ID, _currentBook));
                    }

                    // A date counts as set only when its year is after 2000, so DateTime.MinValue
                    // (year 1) reads as not listened.
                    return dict[_currentBook.ID].TaskLastListendDT.Year > 2000;
                }

                return false;
            }
        }

        /// <summary>
        /// Language rules come from the current user's settings, while the listened state comes
        /// from the owner's progress. A language that is missing from the list is treated as
        /// requiring listening.
        /// </summary>
        public bool IsBookListend
        {
            get
            {
                // When the cached language list is empty it is filled from SQLite before use.
                if (((BelveDexUser)CurrentUser).Languages.Count == 0)
                {
                    ((BelveDexUser)CurrentUser).Languages = SQLiteDAC.ReadUserLanguages((BelveDexUser)CurrentUser).Languages;
                }

                // Defaults to required when the book's language is not among the user's languages.
                var isListeningRequired = true;
                foreach (UserLanguage l in ((BelveDexUser)CurrentUser).Languages)
                {
                    if (l.LanguageID == _currentBook.LanguageID)
                    {
                        isListeningRequired = l.IsListeningRequired;
                        break;
                    }
                }

                // When listening is not required the answer is true without reading progress.
                if (isListeningRequired)
                {
                    var dict = ((BelveDexUser)_bookOwner).BooksProgress;

                    if (dict == null)
                    {
                        dict = new Dictionary<int, UserBookProgress>();
                    }

                    if (dict != null)
                    {
                        if (!dict.ContainsKey(_currentBook.ID))
                        {
                            dict.Add(_currentBook.ID, new UserBookProgress(_bookOwner.ID, _currentBook));
                        }

                        return dict[_currentBook.ID].IsBookListened;
                    }
                }

                return true;//not required - so retuns true
            }
        }


        /// <summary>
        /// Test books never require listening. Otherwise the book language's setting decides,
        /// defaulting to true when that language is absent.
        /// </summary>
        public bool IsBookListenRequired
        {
            get
            {
                if (IsTestBook)
                {
                    return false;
                }

                if (((BelveDexUser)CurrentUser).Languages.Count == 0)
                {
                    ((BelveDexUser)CurrentUser).Languages = SQLiteDAC.ReadUserLanguages((BelveDexUser)CurrentUser).Languages;
                }

                foreach (UserLanguage l in ((BelveDexUser)CurrentUser).Languages)
                {
                    if (l.LanguageID == _currentBook.LanguageID)
                    {
                        return l.IsListeningRequired;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Same lookup and side effect as IsTaskListend but on TaskLastViewdDT; year 2000 or
        /// earlier means not viewed.
        /// </summary>
        public bool IsTaskViewed
        {
            get
            {
                var dict = ((BelveDexUser)_bookOwner).BooksProgress;

                if (dict == null)
                {
                    dict = new Dictionary<int, UserBookProgress>();
                }

                if (dict != null)
                {
                    if (!dict.ContainsKey(_currentBook.ID))
                    {
                        dict.Add(_currentBook.ID, new UserBookProgress(_bookOwner.ID, _currentBook));
                    }

                    return dict[_currentBook.ID].TaskLastViewdDT.Year > 2000;
                }

                return false;
            }
        }

        /// <summary>
        /// Mirrors IsBookListend with the reading requirement and IsBookRead; a missing language
        /// counts as required.
        /// </summary>
        public bool IsBookViewed
        {
            get
            {
                if (((BelveDexUser)CurrentUser).Languages.Count == 0)
                {
                    ((BelveDexUser)CurrentUser).Languages = SQLiteDAC.ReadUserLanguages((BelveDexUser)CurrentUser).Languages;
                }

                var isReadingRequired = true;
                foreach (UserLanguage l in ((BelveDexUser)CurrentUser).Languages)
                {
                    if (l.LanguageID == _currentBook.LanguageID)
                    {
                        isReadingRequired = l.IsReadingRequired;
                        break;
                    }
                }

                // Not required means the book counts as viewed without consulting progress.
                if (isReadingRequired)
                {
                    var dict = ((BelveDexUser)_bookOwner).BooksProgress;

                    if (dict == null)
                    {
                        dict = new Dictionary<int, UserBookProgress>();
                    }

                    if (dict != null)
                    {
                        if (!dict.ContainsKey(_currentBook.ID))
                        {
                            dict.Add(_currentBook.ID, new UserBookProgress(_bookOwner.ID, _currentBook));
                        }

                        return dict[_currentBook.ID].IsBookRead;
                    }
                }

                return true;//book is no required so it is viewed
            }
        }

        /// <summary>
        /// The same language lookup as IsBookListenRequired, using the reading flag.
        /// </summary>
        public bool IsBookViewedRequired
        {
            get
            {
                if (IsTestBook)
                {
                    return false;//no stripe question if book is a test book
                }

                if (((BelveDexUser)CurrentUser).Languages.Count == 0)
                {
                    ((BelveDexUser)CurrentUser).Languages = SQLiteDAC.ReadUserLanguages((BelveDexUser)CurrentUser).Languages;
                }

                foreach (UserLanguage l in ((BelveDexUser)CurrentUser).Languages)
                {
                    if (l.LanguageID == _currentBook.LanguageID)
                    {
                        return l.IsReadingRequired;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Uses the recording requirement of the book's language, but test books always need real
        /// recording progress to return true.
        /// </summary>
        public bool IsBookRecorded
        {
            get
            {
               

                if (((BelveDexUser)CurrentUser).Languages.Count == 0)
                {
                    ((BelveDexUser)CurrentUser).Languages = SQLiteDAC.ReadUserLanguages((BelveDexUser)CurrentUser).Languages;
                }

                var isReadingRequired = true;
                foreach (UserLanguage l in ((BelveDexUser)CurrentUser).Languages)
                {
                    if (l.LanguageID == _currentBook.LanguageID)
                    {
                        isReadingRequired = l.IsRecordingRequired;
                        break;
                    }
                }

                // Test books override the language setting so their recording is always checked.
                if(IsTestBook)
                {
                    isReadingRequired = true;
                }

                if (isReadingRequired)
                {
                    var dict = ((BelveDexUser)_bookOwner).BooksProgress;

                    if (dict == null)
                    {
                        dict = new Dictionary<int, UserBookProgress>();
                    }

                    if (dict != null)
                    {
                        if (!dict.ContainsKey(_currentBook.ID))
                        {
                            dict.Add(_currentBook.ID, new UserBookProgress(_bookOwner.ID, _currentBook));
                        }

                        return dict[_currentBook.ID].IsBookRecorded;
                    }
                }

                return true;

            }
        }

        /// <summary>
        /// Unlike the listen and view checks, which return false for test books, recording is
        /// required for them; other books follow the language setting, defaulting to true.
        /// </summary>
        public bool IsBookRecordedRequired
        {
            get
            {
                if (IsTestBook)
                {
                    return true;//always mandatory for a test book
                }
               

                if (((BelveDexUser)CurrentUser).Languages.Count == 0)
                {
                    ((BelveDexUser)CurrentUser).Languages = SQLiteDAC.ReadUserLanguages((BelveDexUser)CurrentUser).Languages;
                }

                foreach (UserLanguage l in ((BelveDexUser)CurrentUser).Languages)
                {
                    if (l.LanguageID == _currentBook.LanguageID)
                    {
                        return l.IsRecordingRequired;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// True only when the current user is a student and the owner's progress entry reports
        /// recording started.
        /// </summary>
        public bool IsRecordingStarted
        {
            get
            {
                if (CurrentUser.UserEnumType == UserType.Student && Progress != null)
                {
                    if (Progress.IsBookRecordingStarted)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Returns the first page number, in book order and skipping 0, with no key in
        /// RecordedPagesDict. It returns 0 when there is no progress, nothing recorded yet, or
        /// every page recorded. For example, pages 0 to 5 with {1, 2, 4} recorded give 3.
        /// </summary>
        public int GetFirstNotRecordedPage()
        {
            if ( Progress != null && Progress.RecordedPagesDict.Count > 0)
            {
                // Keys are copied once so the membership test runs against a snapshot.
                var recPagesKeys= Progress.RecordedPagesDict.Keys.ToList();
                foreach (var page in PageNumbers)
                {
                    // Page number 0 is never offered as a page to record.
                    if(page==0)
                        continue;
                    if (!recPagesKeys.Contains(page))
                        return page;
                }
            }
            return 0;
        }

        /// <summary>
        /// Worked example: NumberOfPages 11 gives a threshold of (11 - 1) * 0.3 = 3, so 3 recorded
        /// pages return true and 2 return false.
        /// </summary>
        public bool IsMore30PercentRecorded()
        {
            // The last back-page (which is just "finished recording" message) should not be a part of calcualation
            // Since this page should not be recorded by a kid
            // So, the number of pages is recordedMessage-1

            return (Progress != null && Progress.RecordedPagesDict.Count > 0
                && Progress.RecordedBookPages >= (Progress.NumberOfPages - 1) * 0.3
                && Progress.NumberOfPages > 0);
        }


        /// <summary>
        /// Zero when no progress entry exists.
        /// </summary>
        public int RecordedBookPages
        {
            get { return Progress?.RecordedBookPages??0; }
        }




        /// <summary>
        /// Fired by the book model. The writing task page is redirected to the task-listened
        /// handler. Pages already in the owner's listened map are skipped before any work starts
        /// and rechecked after the save, because another save may have added them meanwhile.
        /// </summary>
        void Book_PageListened(int pageNum)
        {
            if (ShouldLogActivity)
            {
                // The task page has its own progress fields, so it never goes into
                // ListenedPagesDict.
                if (pageNum == WritingTaskPageIndex)
                {
                    Book_TaskListened();
                    return;
                }

                // The map read here belongs to the owner; ShouldLogActivity guarantees it shares
                // the current user's ID.
                if (!PagesListenedDict.ContainsKey(pageNum))
                {
                    Task.Run(() =>
                    {
                        // Level completion is computed inside the background task here, before the
                        // activity is built.
                        var isLevelComplete = CurrentBookChooserVM.IsLevelComplete();
                        var userActivity = new UserActivity()
                        {
                            ID = 0,
                            UserID = CurrentUser.ID,
                            StartTime = DateTime.UtcNow,
                            BookID = _currentBook.ID,
                            ListenedPageNumber = pageNum,
                            IsLevelCompleted = isLevelComplete,
                            InstallationID = InstallationVM.InstallationID
                        };

                        var client = new EvdeLixClient();
                        _isPageListened = client.SaveActivity(CurrentUser, userActivity, _reachability.IsOnline(), InstallationVM.InstallationID);

                        // The second check keeps a concurrent save for the same page from adding
                        // it twice.
                        if (_isPageListened && !PagesListenedDict.ContainsKey(pageNum))
                        {
                            // TryAdd returns false rather than throwing if the key appeared in
                            // between.
                            PagesListenedDict.TryAdd(pageNum, true);

                            var dict = ((BelveDexUser)CurrentUser).BooksProgress;

                            if (dict == null)
                            {
                                dict = new Dictionary<int, UserBookProgress>();
                            }

                            if (dict != null)
                            {
                                if (!dict.ContainsKey(_currentBook.ID))
                                {
                                    dict.Add(_currentBook.ID, new UserBookProgress(CurrentUser.ID, _currentBook));
                                }

                                // ListenPage updates the entry's own tally; the current page and
                                // total page count are stored alongside it.
                                dict[_currentBook.ID].ListenPage(pageNum);
                                dict[_currentBook.ID].ListenedCurrentPage = pageNum;
                                // The stored count includes the title page at index 0.
                                dict[_currentBook.ID].NumberOfPages = _currentBook.Pages.Count;
                                ((BelveDexUser)CurrentUser).BooksProgress = dict;

                                SQLiteDAC.UpsertUserBookProgress(dict[_currentBook.ID]);
                            }

                            UpdatePageState?.Invoke();
                        }

                        LogMessage("PAGE LISTENED: " + pageNum.ToString());
                    });
                }
            }
        }

        /// <summary>
        /// A new list of each page's PageNumber in book order on every call;
        /// GetFirstNotRecordedPage walks it.
        /// </summary>
        public List<int> PageNumbers
        {
            get
            {
                List<int> pageNumbers = new List<int>();

                foreach (Page p in _currentBook.Pages)
                {
                    pageNumbers.Add(p.PageNumber);
                }
                return pageNumbers;
            }
        }

        /// <summary>
        /// Resets per-visit state for the page being entered. It starts the activity checker
        /// off-thread, restarts both timers and clears the opened and read latches. For a student
        /// reading a test book it switches to Recording, which raises UpdatePageState.
        /// </summary>
        void PageStarted(int pageNum)
        {
            // Snapshot used by IsPreQTasksCompleted to spot questions becoming accessible after
            // the page began.
            TaskStartedWithQNotAccessible = !IsQuestionsAccessible;

            // The activity checker starts on the thread pool, so PageStarted returns without
            // waiting for it.
            Task.Run(() =>
            {
                ActivityChecker.Start(pageNum);
            });

            // Both clocks share one value so the opened and read thresholds are measured from the
            // same moment.
            _pageOpenedDT = DateTime.UtcNow;
            _startReadingDT = _pageOpenedDT;

            _isPageRead = false;
            _isPageOpened = false;

            // Student test-book sessions go straight to recording on each page.
            if (CurrentUser.UserEnumType == UserType.Student && IsTestBook)
            {
                CurrentState = BookState.Recording;
            }

            LogMessage("PAGE started: " + pageNum.ToString());
        }

        /// <summary>
        /// Ensures the owner has a map and an entry for this book and attaches both. It returns
        /// ReadPagesDict itself, so TryAdd on the result changes stored progress.
        /// </summary>
        private Dictionary<int, bool> PagesReadDict
        {
            get
            {
                if (((BelveDexUser)_bookOwner).BooksProgress == null)
                {
                    ((BelveDexUser)_bookOwner).BooksProgress = new Dictionary<int, UserBookProgress>();
                }

                if (!((BelveDexUser)_bookOwner).BooksProgress.ContainsKey(_currentBook.ID))
                {
                    ((BelveDexUser)_bookOwner).BooksProgress.Add(_currentBook.ID, new UserBookProgress(_bookOwner.ID, _currentBook));
                }

                // The returned dictionary is the entry's live one, not a copy.
                return ((BelveDexUser)_bookOwner).BooksProgress[_currentBook.ID].ReadPagesDict;
            }
        }

        /// <summary>
        /// Same guarantees as PagesReadDict, but it returns the listened-pages dictionary.
        /// </summary>
        private Dictionary<int, bool> PagesListenedDict
        {
            get
            {
                if (((BelveDexUser)_bookOwner).BooksProgress == null)
                {
                    ((BelveDexUser)_bookOwner).BooksProgress = new Dictionary<int, UserBookProgress>();
                }

                if (!((BelveDexUser)_bookOwner).BooksProgress.ContainsKey(_currentBook.ID))
                {
                    ((BelveDexUser)_bookOwner).BooksProgress.Add(_currentBook.ID, new UserBookProgress(_bookOwner.ID, _currentBook));
                }

                return ((BelveDexUser)_bookOwner).BooksProgress[_currentBook.ID].ListenedPagesDict;
            }
        }

        /// <summary>
        /// Seconds a page must stay open before Book_PageOpened reports it.
        /// </summary>
        private int _openedTime = 3;

        /// <summary>
        /// Meant to be polled while a page shows. It returns true once the page has been open more
        /// than three seconds for a logging owner, sending one activity per visit. For example,
        /// with the page started at 0 s, a poll at 2 s returns false, at 4 s true and sends, and
        /// later polls return true without sending.
        /// </summary>
        public bool Book_PageOpened(int pageNum, DateTime now)
        {
            if (pageNum == WritingTaskPageIndex)
            {
                return false;
            }
            if (!ShouldLogActivity)
            {
                return false;
            }

            // The latch is set before the background save starts, so later polls cannot send a
            // second activity for the same visit.
            if (!_isPageOpened)
            {
                // Elapsed time is measured from PageStarted, not from the reading clock.
                if ((now - _pageOpenedDT).TotalSeconds > _openedTime)
                {
                    _isPageOpened = true;

                    // Computed on the calling thread before the task starts.
                    var isLevelComplete = CurrentBookChooserVM.IsLevelComplete();
                    Task.Run(() =>
                    {
                        var userActivity = new UserActivity()
                        {
                            ID = 0,
                            UserID = CurrentUser.ID,
                            StartTime = DateTime.UtcNow,
                            BookID = _currentBook.ID,
                            PageOpened = pageNum,
                            IsLevelCompleted = isLevelComplete,
                            InstallationID = InstallationVM.InstallationID
                        };

                        try
                        {
                            // Free space is attached only for the title page; any error reading it
                            // is swallowed so the activity is still saved.
                            if (pageNum == 0)
                            {
                                userActivity.AvailableSpace = BaseViewModel.AvailableSpace;
                            }
                        }
                        catch
                        {

                        }

                        // The save result is not stored; the opened latch is already set.
                        var client = new EvdeLixClient();
                        client.SaveActivity(CurrentUser, userActivity, _reachability.IsOnline(), InstallationVM.InstallationID);
                        LogMessage("PAGE OPENED: " + pageNum.ToString());
                    });
                }
            }

            return _isPageOpened;
        }

        /// <summary>
        /// Seconds of visible text needed before a page counts as read; the value comes from the
        /// current page, not the page number passed to Book_PageRead. For example, a level-3 book
        /// needs more than 2 s and level 4 or above more than 3 s.
        /// </summary>
        public int ReadingTime
        {
            get
            {
                if (_currentBook.CurrentPageIndex == 0)
                    return 0; //no need to wait for the first page (title) - just count the opening of the book
                else if (_currentBook.ReadingLevel < 4)
                    return 2;
                else
                    return 3;
            }
        }

        /// <summary>
        /// A page counts as read when several conditions hold together. The owner must be logging,
        /// the state must be Reading and the view not ImageOnly. The page must not be latched or
        /// already in the read map, and more than ReadingTime must have passed since the reading
        /// clock started, or the page is the title. The return value is _isPageRead for student
        /// owners, which the background save sets, so the call that starts the save can still see
        /// false.
        /// </summary>
        public bool Book_PageRead(int pageNum, DateTime now)
        {
            if (ShouldLogActivity)
            {
                // The writing task page logs a task view and reports success at once.
                if (pageNum == WritingTaskPageIndex)
                {
                    Book_TaskViewed();
                    return true;
                }

                // The view-state check uses the static BookViewState, including its overrides.
                if (CurrentState == BookState.Reading && BookViewState != BookViewState.ImageOnly && (!_isPageRead))
                {
                    if (!PagesReadDict.ContainsKey(pageNum))
                    {
                        // For example, a level-3 book polled 2.5 s after reading began passes,
                        // because 2.5 > 2.
                        if ((now - _startReadingDT).TotalSeconds > ReadingTime || pageNum == 0)
                        {
                            var isLevelComplete = CurrentBookChooserVM.IsLevelComplete();
                            Task.Run(() =>
                            {
                                var userActivity = new UserActivity()
                                {
                                    ID = 0,
                                    UserID = CurrentUser.ID,
                                    StartTime = DateTime.UtcNow,
                                    BookID = _currentBook.ID,
                                    ReadPageNumber = pageNum,
                                    IsLevelCompleted = isLevelComplete,
                                    InstallationID = InstallationVM.InstallationID
                                };

                                var client = new EvdeLixClient();
                                // The latch is only set by a successful save, so a failed save
                                // leaves the page eligible on the next poll.
                                _isPageRead = client.SaveActivity(CurrentUser, userActivity, _reachability.IsOnline(), InstallationVM.InstallationID);

                                // Rechecked after the save so a page added meanwhile is not
                                // recorded twice.
                                if (_isPageRead && !PagesReadDict.ContainsKey(pageNum))
                                {
                                    PagesReadDict.TryAdd(pageNum, true);

                                    var dict = ((BelveDexUser)CurrentUser).BooksProgress;

                                    if (dict == null)
                                    {
                                        dict = new Dictionary<int, UserBookProgress>();
                                    }

                                    if (dict != null)
                                    {
                                        if (!dict.ContainsKey(_currentBook.ID))
                                        {
                                            dict.Add(_currentBook.ID, new UserBookProgress(CurrentUser.ID, _currentBook));
                                        }

                                        dict[_currentBook.ID].ReadPage(pageNum);
                                        dict[_currentBook.ID].ReadCurrentPage = pageNum;
                                        dict[_currentBook.ID].NumberOfPages = _currentBook.Pages.Count;
                                        ((BelveDexUser)CurrentUser).BooksProgress = dict;

                                        SQLiteDAC.UpsertUserBookProgress(dict[_currentBook.ID]);
                                    }

                                    UpdatePageState?.Invoke();
                                }

                                LogMessage("PAGE read: " + pageNum.ToString());
                            });
                        }
                    }
                }
            }

            // Only students get a meaningful result; any other owner always gets false.
            if (_bookOwner != null && _bookOwner.UserEnumType == UserType.Student)
            {
                return _isPageRead;
            } else {
                return false;
            }

            
        }

        /// <summary>
        /// Marks a page recorded in the owner's progress synchronously. It writes the map back and
        /// raises UpdatePageState, with no activity save or SQLite upsert here.
        /// </summary>
        public bool Book_PageRecorded(int pageNum, DateTime now)
        {

            

            var dict = ((BelveDexUser)_bookOwner).BooksProgress;

            if (dict == null)
            {
                dict = new Dictionary<int, UserBookProgress>();
            }

            if (dict != null)
            {
                if (!dict.ContainsKey(_currentBook.ID))
                {
                    dict.Add(_currentBook.ID, new UserBookProgress(_bookOwner.ID, _currentBook));
                }

                // Either branch leaves the page's value set to true.
                if (dict[_currentBook.ID].RecordedPagesDict.ContainsKey(pageNum))
                    dict[_currentBook.ID].RecordedPagesDict[pageNum] = true;
                else
                    dict[_currentBook.ID].RecordedPagesDict.Add(pageNum, true);

                ((BelveDexUser)_bookOwner).BooksProgress = dict;

            }

            // Raised on the caller's thread, unlike the background-logging handlers.
            UpdatePageState?.Invoke();

            // The result is false in every case.
            return false;
        }

        public delegate void AudioHandler();

        public delegate void AudioAccessHandler();

        public BookChoiceViewModel BookChoiceViewModel
        {
            get
            {
                return _bcvm;
            }
        }

        private BookState _currentState;
        /// <summary>
        /// Every assignment raises UpdatePageState, even when the value is unchanged.
        /// </summary>
        public BookState CurrentState
        {
            get { return _currentState; }
            set
            {
                // Stored before the event fires so handlers read the new state.
                _currentState = value;
                UpdatePageState?.Invoke();
            }
        }

        /// <summary>
        /// Several names are aliases sharing a value: Read, Book, MainPanel and BStateReadyToRecord
        /// are all 1; Listen and Tasks are 4; Record and Taskbar are 6.
        /// </summary>
        public enum BookState
        {
            Reading = 1, Questions = 2, Writing = 3, Listening = 4, QuestionsListening = 5,
            Recording = 6,
            /// <summary>
            /// Because aliases share values, ToString on such a value may print any one of its
            /// names.
            /// </summary>
            Read = Reading, Question = Questions, Write = Writing, Listen = Listening, Record = Recording,
            Book = Reading, MainPanel = Reading, BStateReadyToRecord = Reading, Taskbar = Recording, Tasks = Listening,
            /// <summary>
            /// Assess is 7, and the next three take 8, 9 and 10 implicitly.
            /// </summary>
            Assess = 7, WritingTask, WritingResult, BStatePlayingRecordAI
        };

        public void Listen()
        {
            CurrentState = BookState.Listening;
        }

        public void Record()
        {
            CurrentState = BookState.Recording;
        }


        /// <summary>
        /// -1 when no book is loaded.
        /// </summary>
        public int ID
        {
            get
            {
                if (_currentBook == null)
                {
                    return -1;
                }

                return _currentBook.ID;
            }
        }

        /// <summary>
        /// Int32.MinValue cast to the enum signals that no book is loaded.
        /// </summary>
        public Common.Enums.Language Language
        {
            get
            {
                if (_currentBook == null)
                {
                    return (Common.Enums.Language)Int32.MinValue;
                }

                return (Common.Enums.Language)_currentBook.LanguageID;
            }
        }

        /// <summary>
        /// The setter changes the index only; it does not run PageStarted, rebuild words or raise
        /// events. Use ChangePage to turn pages.
        /// </summary>
        public int CurrentPageIndex
        {
            get { return _currentBook.CurrentPageIndex; }
            set { _currentBook.CurrentPageIndex = value; }
        }

        /// <summary>
        /// False for non-student owners or when no progress exists; looks up the given index in the
        /// owner's read map.
        /// </summary>
        public bool IsPageRead(int idx)
        {
            var dict = ((BelveDexUser)_bookOwner).BooksProgress;

            // Teacher-owned books never show read marks.
            if (dict == null || _bookOwner.UserEnumType != UserType.Student)
            {
                return false;
            }

            if (dict.ContainsKey(_currentBook.ID))
            {
                return dict[_currentBook.ID].ReadPagesDict.ContainsKey(idx);
            }

            return false;
        }

        /// <summary>
        /// Uses the global current book view model's page, which may be a different instance.
        /// </summary>
        public bool IsPageRecorded()
        {
            return IsPageRecorded(BaseViewModel.CurrentBookVM.CurrentPageIndex);
        }


        /// <summary>
        /// Any recording state other than none counts, including uploading and failed sync.
        /// </summary>
        public bool IsPageRecorded(int idx)
        {
            if(CurrentTaskPageIndex>0 && idx < WritingTaskPageIndex)
            {
                idx = WritingTaskPageIndex; //make sure that I check for the task - do not show recording if Task audio has just played (because main page audio is still in cache)
            }
            // The state comes from the recording view model, not from the progress map.
            return BookRecordingViewModel.GetUserAVRecordingState(idx) != UserAVRecordingState.none;
        }

        /// <summary>
        /// Local-only and failed-sync recordings are grouped together.
        /// </summary>
        public bool IsPageRecordingLocal(int idx)
        {
            var state = BookRecordingViewModel.GetUserAVRecordingState(idx);
            return (state == UserAVRecordingState.locallyRecorded || state == UserAVRecordingState.syncFailed);
        }

        /// <summary>
        /// True only while the recording is in the uploading state.
        /// </summary>
        public bool IsPageRecordingUploading(int idx)
        {
            var state = BookRecordingViewModel.GetUserAVRecordingState(idx);
            return (state == UserAVRecordingState.uploading);
        }


        /// <summary>
        /// Same rules as IsPageRead, against the listened-pages map.
        /// </summary>
        public bool IsPageListened(int idx)
        {
            var dict = ((BelveDexUser)_bookOwner).BooksProgress;

            if (dict == null || _bookOwner.UserEnumType != UserType.Student)
            {
                return false;
            }

            if (dict.ContainsKey(_currentBook.ID))
            {
                return dict[_currentBook.ID].ListenedPagesDict.ContainsKey(idx);
            }

            return false;
        }

        /// <summary>
        /// The page count less one, so a book with 12 entries including the title at index 0
        /// reports 11.
        /// </summary>
        public int CurrentBookNoOfPages
        {
            get
            {
                return _currentBook.Pages.Count - 1;
            }
        }

        public int ReadingLevel
        {
            get { return _currentBook.ReadingLevel; }
        }

        /// <summary>
        /// Trim throws if the book has no title; the same holds for Authors and Illustrators below.
        /// </summary>
        public string Title
        {
            get
            {
                return _currentBook.Title.Trim();
            }
        }

        public string Authors
        {
            get
            {
                return _currentBook.Authors.Trim();
            }
        }

        public string Illustrators
        {
            get
            {
                return _currentBook.Illustrators.Trim();
            }
        }

        /// <summary>
        /// Builds '/books/&lt;language name in lower case&gt;/&lt;id&gt;/&lt;id&gt;.txt'. For
        /// example, an English book 123 gives '/books/english/123/123.txt'.
        /// </summary>
        public string MetadataRelativeFile
        {
            get
            {
                return "/books/" + ((Common.Enums.Language)_currentBook.LanguageID).ToString().ToLower() + "/" + _currentBook.ID.ToString() + "/" + _currentBook.ID.ToString() + ".txt";
            }
        }

        /// <summary>
        /// Gives the narration position to seek to. In the Questions state it is the current
        /// question's start and on the writing task page 0. Otherwise it is the start of the
        /// selected word on the current page, falling back to the page's first word.
        /// </summary>
        public double CurrentPlaybackTime
        {

            get
            {
                if (CurrentState == BookState.Questions)
                {
                    return CurrentQuestionsModel.CurrentQuestionStartTime;
                }
                if (CurrentPageIndex == WritingTaskPageIndex)
                {
                    return 0;
                }

                // With no word selected (below 1), playback starts at the page's first word; a
                // page without words throws here.
                if (playWordID < 1)
                {
                    return _currentBook.Pages[CurrentPageIndex].Words[0].Start;
                }

                foreach (Word w in _currentBook.Pages[CurrentPageIndex].Words)
                {
                    if (w.ID == playWordID)
                    {
                        return w.Start;
                    }
                }

                // A selected ID not found on this page also falls back to the first word.
                return _currentBook.Pages[CurrentPageIndex].Words[0].Start;
            }
        }

        /// <summary>
        /// Marks the local book-choice record with DateTime.MaxValue at once, then uploads the
        /// timing JSON on a new thread. When the server returns a real date, that date is written
        /// to both the book and the stored choice.
        /// </summary>
        public void SaveTS(string json)
        {
            var bc = new SQLiteDAC().ReadBookChoice(CurrentBookVM.ID);
            // MaxValue stays on the record when the upload's token is MaxValue.
            bc.ModifiedDate = DateTime.MaxValue;
            SQLiteDAC.WriteBookChoice(bc);

            // Runs on its own thread, so the method returns before the upload finishes.
            new Thread(() =>
            {
                var aws = new EvdeLixClient();
                var token = aws.SaveTS((BelveDexUser)CurrentUserViewModel.User, json);
                // The choice is reread so the write does not use the copy changed before the
                // upload.
                if (token != DateTime.MaxValue)
                {
                    _currentBook.ModifiedDate = token;
                    var bc = new SQLiteDAC().ReadBookChoice(CurrentBookVM.ID);
                    bc.ModifiedDate = _currentBook.ModifiedDate;
                    SQLiteDAC.WriteBookChoice(bc);
                }
            }).Start();
        }

        /// <summary>
        /// Maps each page-image number to its SVG text. It reads files in SVGPath whose names start
        /// with an integer before any underscore, such as '3.svg' or '3_b.svg', which give key 3.
        /// When two files share a key, the first one GetFiles lists wins.
        /// </summary>
        private void InitSVGDictionary()
        {
            _dictSVG = new Dictionary<int, string>();

            foreach (string s in _fileSystem.GetFiles(this.SVGPath))
            {
                // The whole path is tested in lower case for '.svg' anywhere in it.
                if (s.ToLower().Contains(".svg"))
                {
                    string[] arr = s.Split('/');
                    string fName = arr[arr.Length - 1];

                    // Only the last path segment is used; the extension is removed before
                    // splitting on underscores.
                    var nameParts = fName.ToLower().Replace(".svg", "").Split('_');

                    // A name without a leading number is skipped.
                    if (nameParts != null && int.TryParse(nameParts[0], out int nKey))
                    {
                        var keyString = nameParts[0];
                        // Keys go through Convert.ToInt16, so a leading number above 32767 throws
                        // OverflowException out of this method.
                        if (!_dictSVG.ContainsKey(Convert.ToInt16(keyString)))
                        {
                            var fdata = _fileSystem.ReadAllText(this.SVGPath + "/" + fName);
                            _dictSVG.Add(Convert.ToInt16(keyString), fdata);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Built once per instance on first access; files added later are not picked up.
        /// </summary>
        public Dictionary<int, string> SVGDictionary
        {
            get
            {
                if (_dictSVG == null)
                {
                    InitSVGDictionary();
                }
                return _dictSVG;
            }
        }

        /// <summary>
        /// Keyed by page index, not by the image file name.
        /// </summary>
        public bool IsCurrentPageImageSVG()
        {
            bool isSVG = SVGDictionary.ContainsKey(CurrentPageIndex);
            return isSVG;
        }

        /// <summary>
        /// First looks up the page index. Otherwise it parses the page's image name: for example,
        /// '7.svg' gives key 7. It returns "" for non-SVG images or a missing key, and also when
        /// parsing fails, such as for 'cover.svg', because the exception is caught and logged.
        /// </summary>
        public string CurrentPageSVG
        {
            get
            {
                try
                {
                    if (SVGDictionary.ContainsKey(CurrentPageIndex))
                    {
                        string svgContent = SVGDictionary[CurrentPageIndex];

                        return svgContent;
                    }
                    else
                    {
                        BaseViewModel.LogMessage("svgDict does not have pageNbr as key");
                        // The fallback depends on the current page's ImageFile.
                        string image = _currentBook.CurrentPage.ImageFile;
                        var imageNameParts = image.Split('.');
                        if (imageNameParts[imageNameParts.Length - 1].ToLower().Trim() == "svg")
                        {
                            // Lower-casing first lets '7.SVG' parse as 7.
                            int svgKey = Convert.ToInt32(image.ToLower().Replace(".svg", ""));

                            BaseViewModel.LogMessage("svgKey: " + svgKey);

                            var res = "";
                            // _dictSVG is populated by the SVGDictionary access above.
                            if (_dictSVG.ContainsKey(svgKey))
                            {
                                res = _dictSVG[svgKey];
                            }

                            return res;
                        }

                        return "";
                    }
                }
                catch (Exception e)
                {
                    LogMessage("CurrentPageImageHTML error: " + e.Message);
                    return "";
                }
            }
        }

        /// <summary>
        /// Looks up by the image file's number rather than the page index, then wraps the SVG in a
        /// minimal HTML page with a fixed-scale viewport. It returns "" for non-SVG images or on
        /// any exception.
        /// </summary>
        public string CurrentPageImageHTML
        {
            get
            {
                try
                {
                    int svgKey = 0;
                    // This replace is case-sensitive, so '7.SVG' fails here and is handled by the
                    // lower-cased fallback.
                    if (int.TryParse(_currentBook.CurrentPage.ImageFile.Replace(".svg", ""), out svgKey) && this.SVGDictionary.ContainsKey(svgKey))
                    {
                        string svgContent = SVGDictionary[svgKey];

                        // Views render the returned HTML as is; the SVG text is embedded
                        // unchanged.
                        return "<html>" +
                            "<head>" +
                            "<meta name=\"viewport\" content=\"width = device - width," +
                            "minimum - scale = 1" + ", " +
                             "maximum - scale = 1" + "\"" + " />" +
                             "</head>" +
                             "<body>" +
                        "   " + svgContent + "</body></html>";
                    }
                    else
                    {
                        BaseViewModel.LogMessage("svgDict does not have pageNbr as key");

                        // Reached for upper-case extensions or numbers without an entry.
                        string image = _currentBook.CurrentPage.ImageFile;
                        var imageNameParts = image.Split('.');
                        if (imageNameParts[imageNameParts.Length - 1].ToLower().Trim() == "svg")
                        {
                            // Non-numeric names throw here and end in the catch below.
                            svgKey = Convert.ToInt32(image.ToLower().Replace(".svg", ""));
                         


                        BaseViewModel.LogMessage("svgKey: " + svgKey);

                        var res = "";
                        // A missing key still yields the HTML shell with an empty body.
                        if (SVGDictionary.ContainsKey(svgKey))
                        {
                            res = SVGDictionary[svgKey];
                        }

                            return "<html>" +
                            "<head>" +
                            "<meta name=\"viewport\" content=\"width = device - width," +
                            "minimum - scale = 1" + ", " +
                             "maximum - scale = 1" + "\"" + " />" +
                             "</head>" +
                             "<body>" +
                        "   " + res + "</body></html>";

                        }

                        return "";
                    }
                }
                catch (Exception e)
                {
                    LogMessage("CurrentPageImageHTML error: " + e.Message);
                    return "";
                }
            }
        }

        /// <summary>
        /// Empty when the index is at or past the page count; a negative index throws.
        /// </summary>
        public string CurrentPageText
        {
            get
            {
                if (_currentBook.Pages.Count <= CurrentPageIndex)
                {
                    return "";
                }

                return _currentBook.Pages[CurrentPageIndex].FormattedText;
            }
        }

        /// <summary>
        /// No bounds check; an out-of-range index throws.
        /// </summary>
        public string PageText(int index)
        {
            return _currentBook.Pages[index].FormattedText;
        }


        /// <summary>
        /// Rebuilt by the DoWords methods each time; views read it after a page change.
        /// </summary>
        public List<IWord> WordsAndFormat { get; set; }
        /// <summary>
        /// For a real page it rebuilds WordsAndFormat as a side effect and returns that page's Word
        /// objects. The writing task index returns the synthetic task words, and any other index
        /// returns the current page's words. The capitalisation rules are then applied to the
        /// returned words.
        /// </summary>
        public List<IWord> WordsAndFormatForPage(int index)
        {
            var list = new List<IWord>();

                if (_currentBook.Pages.Count > index)
                {
                    DoWordsAndFormat(index);

                foreach (Word w in _currentBook.Pages[index].Words)
                    {
                        list.Add(w);
                    
                    }
            }
            else if (index == WritingTaskPageIndex)
            {
                // Task words exist only in WordsAndFormat, so they are copied from there.
                DoWordsAndFormat(index);
                foreach (IWord s in WordsAndFormat)
                {
                    list.Add(s);
                }
            }
            else
            {
                // Any other index quietly falls back to the current page.
                foreach (Word w in _currentBook.Pages[_currentBook.CurrentPageIndex].Words)
                {
                    list.Add(w);
                }
            }
            // Words are shared with the book, so the spelling change stays on them after this
            // call.
            if (CurrentUser.IsCapitalizedText && CurrentUserViewModel.GetFontForLanguage(Language) != Common.Enums.Font.DigitalK)
            {
                foreach (IWord w in list)
                {
                    // The original spelling is saved only once, so repeated upper-casing keeps the
                    // mixed-case text recoverable.
                    if (w.OriginalSpelling == null || w.OriginalSpelling == "") w.OriginalSpelling = string.Copy(w.Spelling);
                    w.Spelling = w.Spelling.ToUpper();
                }
            }
            else if (CurrentUser.IsCapitalizedText && CurrentUserViewModel.GetFontForLanguage(Language) == Common.Enums.Font.DigitalK)
            {
                // Under DigitalK the saved original spelling is restored instead of upper-casing.
                foreach (IWord w in list)
                {
                    if (w.OriginalSpelling != null && w.OriginalSpelling != "")
                        w.Spelling = string.Copy(w.OriginalSpelling);
                }
            }

            return list;
        }

        /// <summary>
        /// currentWordID is set by CheckIfTouchWord and compared here.
        /// </summary>
        public bool IsCurrentWord(int id)
        {
            return (id == currentWordID);
        }

        public bool AutoPageChangeLock
        {
            get { return _autoPageChangeLock; }
            set { _autoPageChangeLock = value; }
        }

        /// <summary>
        /// Calls CurrentPlayWord, which can stop audio and start an automatic page turn, so this is
        /// not a pure query.
        /// </summary>
        public bool IsPlayWord(double time, int id)
        {
            Word w = CurrentPlayWord(time);
            if (w == null) return false;
            return (id == w.ID);
        }

        /// <summary>
        /// ID of the word chosen for single-word playback; -1 means none, and StopAudio and Play
        /// reset it.
        /// </summary>
        public int playWordID = -1;

        /// <summary>
        /// Last word hit by a touch; -1 means none.
        /// </summary>
        public int currentWordID = -1;

        public int PlayWordID
        {
            get { return playWordID; }
            set { playWordID = value; }
        }

        public bool IsPlayWord(double time, Word w)
        {
            return IsPlayWord(time, w.ID);
        }

        /// <summary>
        /// Single-word playback works only in Reading with a narration manager. It seeks the
        /// narration to the word's start, then a new thread polls every 10 ms and stops narration
        /// after the word's end plus 0.2 s per reading level, or after 6 s of wall time. For
        /// example, a word ending at 4.6 s in a level-3 book stops at 5.2 s.
        /// </summary>
        public void PlayWord(Tuple<int, string, double> worddata)
        {
            PlayWordID = worddata.Item1;
            if (CurrentState == BookState.Reading)
            {
                if (AudioController != null && AudioController.NarrationMgr != null)
                {
                    foreach (Word w in _currentBook.Pages[CurrentPageIndex].Words)
                    {
                        if (w.ID == PlayWordID)
                        {
                            // The wall-clock cap ends the loop even if narration never reaches the
                            // end time.
                            var rawtime = DateTime.UtcNow.AddSeconds(6);
                            var startime = w.Start;
                            // Higher reading levels get a longer tail after the word.
                            var endtime = w.End + (CurrentReadingLevel * 0.2);

                            // Seeks narration to the word's start before the stop-watcher thread
                            // starts.
                            AudioController.NarrationMgr.InvokeAudio(true, startime);
                            // The watcher runs on its own thread so PlayWord returns immediately.
                            new Thread(() =>
                            {
                                var cont = true;
                                while (cont)
                                {
                                    Thread.Sleep(10);
                                    if (AudioController.NarrationMgr.CurrentTime > endtime || DateTime.UtcNow > rawtime)
                                    {
                                        cont = false;
                                    }
                                }
                                AudioController.NarrationMgr.Stopnarration();
                            }).Start();
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Releases the static lock that serialises automatic page turns.
        /// </summary>
        public void QuitPage()
        {
            _pageChangeLock = false;
        }

        /// <summary>
        /// True during an automatic turn; manual NextPage and BackPage calls clear it, and
        /// ContinueAudioIfNeeded resumes only while it is set.
        /// </summary>
        public bool IsPageTurn { get; set; }

        /// <summary>
        /// The model's shared index for the writing task page.
        /// </summary>
        public int WritingTaskPageIndex
        {
            get { return global::Model.Book.WritingTaskPageIndex; }
        }

        /// <summary>
        /// Returns the word whose start and end span the given time. It returns null when audio is
        /// stopped or the writing task page is shown. Once the time passes the page's last word,
        /// and this instance matches the global current book and page, it handles the end of the
        /// page instead and returns null.
        /// </summary>
        public Word CurrentPlayWord(double time)
        {
            // Nothing is highlighted while audio is stopped.
            if (!IsPlaying) return null;
            if (CurrentPageIndex == WritingTaskPageIndex) return null;
            // While an automatic turn is pending, end-of-page handling is skipped so it triggers
            // only once.
            if (!_autoPageChangeLock)
            {
                // The end of the page is the last word's End, and the global current book and page
                // must match this one.
                if (time > _currentBook.Pages[CurrentPageIndex].Words[_currentBook.Pages[CurrentPageIndex].Words.Count - 1].End && _currentBook.ID == CurrentBookVM.ID && _currentBook.CurrentPageIndex == CurrentBookVM.CurrentPageIndex)
                {
                    IsPageTurn = true;
                    // Stops narration first but keeps the buttons unchanged.
                    StopAudio(false);
                    // Shows the unassigned-level warning when the next page is blocked but pages
                    // remain.
                    if (!IsNextPageAccessible && CurrentPageIndex < _currentBook.Pages.Count - 1)
                    {
                        UnassignedWarning?.Invoke();
                        StopAudio(true);
                    }
                    else if (IsNextPageAccessible && CurrentPageIndex < _currentBook.Pages.Count - 1)
                    {
                        // Clearing the cached word makes the next page's first word register as
                        // new.
                        _cachedCurrentWord = null;
                        // Set before the thread starts so later polls do not start a second turn;
                        // ChangePage clears it.
                        _autoPageChangeLock = true;
                        nextPageThread = new Thread(() =>
                        {
                            // The static page-change lock lets only one thread run NextPage;
                            // ContinueAudioIfNeeded releases it.
                            if (!_pageChangeLock)
                            {
                                _pageChangeLock = true;
                                NextPage(false);
                                // Resumes narration on the new page once the view has drawn it.
                                ContinueAudioIfNeeded();
                            }
                        });

                        nextPageThread.Start();
                    }
                    else if (_currentBook.ID == CurrentBookVM.ID && _currentBook.CurrentPageIndex == CurrentBookVM.CurrentPageIndex)
                    {
                        StopAudio(true);
                        // On the last page, the thread waits ReturnTime and then goes back to the
                        // title page.
                        new Thread(() =>
                        {
                            if (CurrentPageIndex == _currentBook.Pages.Count - 1)
                            {
                                // The index is rechecked before sleeping, so the return happens
                                // only if the reader is still on the last page.
                                Thread.Sleep(ReturnTime);
                                StopAudio(true);
                                ChangePage(0);
                            }
                        }).Start();
                    }
                    // No word is highlighted during an end-of-page transition.
                    return null;
                }
            }

            // The first word whose inclusive range holds the time wins, which matters when one
            // word's end equals the next word's start.
            foreach (Word w in _currentBook.Pages[CurrentPageIndex].Words)
            {
                if (w.Start <= time && w.End >= time)
                {
                    return w;
                }
            }

            return null;
        }

        /// <summary>
        /// Holds the latest automatic-turn thread; it is replaced on each turn.
        /// </summary>
        private Thread nextPageThread = null;

        /// <summary>
        /// Blocks its caller for about 1.5 s, so run it off the UI thread. Narration resumes only
        /// during an automatic turn while the lock is held, and only when the view reports the
        /// current page as drawn, unless force is true.
        /// </summary>
        public void ContinueAudioIfNeeded(bool force = false)
        {
            // Gives the new page a second to draw before checking CurrentDrawnPage.
            Thread.Sleep(1000);
            // QuitPage or a forced PlayAudio clears the lock, which cancels the resume.
            if (IsPageTurn && _pageChangeLock)
            {
                // CurrentDrawnPage is set by the view, so the resume waits for it to catch up.
                if (force || CurrentDrawnPage == CurrentPageIndex)
                {
                    PlayAudio(false, false);
                }
            }
            // The lock is held briefly after resuming and then released on every path.
            Thread.Sleep(500);
            _pageChangeLock = false;
        }

        /// <summary>
        /// Serializes the whole book, including any caption or timing edits.
        /// </summary>
        public string CurrentBookJSON
        {
            get { return JsonConvert.SerializeObject(_currentBook); }
        }

        private QuestionsViewModel _currentQuestionsVM;
        /// <summary>
        /// Both question properties share one lazily built view model. This one passes the online
        /// flag, while CurrentQuestionsModel uses an overload without it, so whichever is read
        /// first decides the construction. Screen values are 0 until InitFrames runs.
        /// </summary>
        public QuestionsViewModel CurrentQuestionsVM
        {
            get
            {
                if (_currentQuestionsVM == null)
                {
                    _currentQuestionsVM = new QuestionsViewModel(_currentBook, _bookOwner, _screenX, _screenY,
                        _reachability.IsOnline());
                }
                return _currentQuestionsVM;
            }
            set { _currentQuestionsVM = value; }
        }

        /// <summary>
        /// Reads the same backing field as CurrentQuestionsVM.
        /// </summary>
        public QuestionsViewModel CurrentQuestionsModel
        {
            get
            {
                if (_currentQuestionsVM == null)
                {
                    // Built without the online flag when this property is read first.
                    _currentQuestionsVM = new QuestionsViewModel(_currentBook, _bookOwner, _screenX, _screenY);
                }
                return _currentQuestionsVM;
            }
            set { _currentQuestionsVM = value; }
        }

        private CreativeBookViewModel _currentCreativeBookVm;
        /// <summary>
        /// Built lazily from the current book, owner and reachability, once per instance.
        /// </summary>
        public CreativeBookViewModel CurrentCreativeBookVm

        {
            get
            {
                if (_currentCreativeBookVm == null)
                {
                    _currentCreativeBookVm = new CreativeBookViewModel(_currentBook, _bookOwner, _reachability);
                }
                return _currentCreativeBookVm;
            }
            set { _currentCreativeBookVm = value; }
        }

        /// <summary>
        /// Word ID mapped to (x, y, width, height) as reported by the view for the current layout.
        /// </summary>
        private Dictionary<int, Tuple<double, double, double, double>> _wordFrames;

        public bool IsPlayWord(int id)
        {
            return (id == playWordID);
        }

        /// <summary>
        /// Lazily creates the map. The first frame reported for an ID is kept and later ones are
        /// ignored until ClearWordFrames or ChangePage drops the map.
        /// </summary>
        public void SetWordFrame(int id, double x, double y, double w, double h)
        {
            if (_wordFrames == null)
            {
                _wordFrames = new Dictionary<int, Tuple<double, double, double, double>>();
            }

            // Duplicates are ignored rather than overwriting the first frame.
            if (!_wordFrames.ContainsKey(id))
            {
                _wordFrames.Add(id, new Tuple<double, double, double, double>(x, y, w, h));
            }
        }

        /// <summary>
        /// Needs at least one SetWordFrame since the map was last cleared; with no map it throws
        /// NullReferenceException.
        /// </summary>
        public Tuple<double, double, double, double> GetWordFrame(int id)
        {
            if (_wordFrames.ContainsKey(id))
            {
                return _wordFrames[id];
            }
            return null;
        }

        /// <summary>
        /// The next SetWordFrame starts a fresh map.
        /// </summary>
        public void ClearWordFrames()
        {
            _wordFrames = null;
        }

        /// <summary>
        /// Last word hit by CheckIfTouchWord; cleared at the start of each check.
        /// </summary>
        private Word _cachedTouchWord;

        /// <summary>
        /// Hit-tests a touch against the stored frames and returns the current-page word with the
        /// matching ID, or null.
        /// </summary>
        public Word CheckIfTouchWord(double x, double y)
        {
            // A miss always leaves the cache null.
            _cachedTouchWord = null;

            if (_wordFrames == null || CurrentPageIndex > _currentBook.Pages.Count + 1)
            {
                return null;
            }

            // Dictionary order is not defined, so with overlapping frames which word wins is not
            // fixed.
            foreach (int key in _wordFrames.Keys)
            {
                if (Contains(_wordFrames[key], x, y))
                {
                    // Set as soon as a frame matches, even if no word on this page has that ID.
                    currentWordID = key;

                    foreach (Word w in _currentBook.Pages[CurrentPageIndex].Words)
                    {
                        if (w.ID == key)
                        {
                            _cachedTouchWord = w;
                            return _cachedTouchWord;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Edges are inclusive, and the bottom gets 8 extra units. For example, the frame (10, 20,
        /// 50, 15) accepts x from 10 to 60 and y from 20 to 43.
        /// </summary>
        private bool Contains(Tuple<double, double, double, double> rect, double X, double Y)
        {
            if (X >= rect.Item1 && X <= rect.Item1 + rect.Item3 && Y >= rect.Item2 && Y <= rect.Item2 + 8 + rect.Item4)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Shifts the start and end of every word with a higher WordNumber, on all pages, by diff.
        /// Questions are not shifted. For example, diff 0.5 moves a word at 3.0–3.4 to 3.5–3.9.
        /// </summary>
        public static void AdjustSubsequent(double diff, Word word)
        {
            // Words with an ID below 1 are ignored.
            if (word.ID < 1) return;
            foreach (Page p in _currentBook.Pages)
            {
                foreach (Word w in p.Words)
                {
                    // WordNumber, not page order, decides which words count as later.
                    if (w.WordNumber > word.WordNumber)
                    {
                        w.Start += diff;
                        w.End += diff;
                    }
                }
            }
        }

        /// <summary>
        /// Lays out all later words back to back, each lasting diff, from the given word's end.
        /// Each question and answer then lasts 2×diff, with a 2-second gap after each question's
        /// answers. For example, End 10 and diff 0.5 with two later words give 10–10.5 and 10.5–11,
        /// then a question at 11–12, its answer at 12–13, and the next question at 15.
        /// </summary>
        public static void Normalise(double diff, Word word)
        {
            // The running time starts at the given word's end.
            double t = word.End;
            if (word.ID < 1) return;
            foreach (Page p in _currentBook.Pages)
            {
                foreach (Word w in p.Words)
                {
                    if (w.WordNumber > word.WordNumber)
                    {
                        w.Start = t;
                        w.End = t + diff;
                        t = w.End;
                    }
                }
            }
            // Questions follow the last word in list order, regardless of their previous times.
            foreach (Question q in _currentBook.Questions)
            {
                q.Start = t;
                q.End = t + (diff * 2);
                t = q.End;
                foreach (Answer a in q.Answers)
                {
                    a.Start = t;
                    a.End = t + (diff * 2);
                    t = a.End;
                }
                t = t + 2; // 2 seconds pause between questions
            }
        }

        /// <summary>
        /// Only Word captions are applied, to the current page through EditCaption; other caption
        /// types leave the book unchanged. The full book JSON is returned either way.
        /// </summary>
        public string ChangeCaption(ICaption caption, bool ModifySubsequent = false)
        {
            #region orig
            // Non-word captions skip the edit but still get the JSON back.
            if (caption is Word)
            {
                _currentBook.Pages[_currentBook.CurrentPageIndex].EditCaption((Word)caption);
            }
            #endregion
            // The returned JSON includes the edit just made.
            return JsonConvert.SerializeObject(_currentBook);
        }

        /// <summary>
        /// Searches the current page only; null when the ID is absent.
        /// </summary>
        public ICaption GetCaptionByID(int id)
        {
            foreach (Word w in _currentBook.Pages[_currentBook.CurrentPageIndex].Words)
            {
                if (w.ID == id) return w;
            }
            return null;
        }

        /// <summary>
        /// Returns the word after the given ID on the current page. It returns null when the ID is
        /// missing or belongs to the last word. For example, with IDs [5, 6, 7], asking for 6 gives
        /// 7 and asking for 7 gives null.
        /// </summary>
        public ICaption GetNextCaption(int id)
        {
            ICaption ret = null;
            foreach (Word w in _currentBook.Pages[_currentBook.CurrentPageIndex].Words)
            {
                if (w.ID == id)
                {
                    ret = w;
                }
                else if (ret != null && ret.ID == id)
                {
                    ret = w;
                    break;
                }
            }
            // When ret still holds the word with the given ID, no following word was found.
            if (ret != null)
            {
                if (ret.ID != id) return ret;
                else return null;
            }
            return null;
        }

        /// <summary>
        /// Returns the word before the given ID, or null when it is the first word. If the ID is
        /// not on the page, the loop never stops early and the page's last word is returned.
        /// </summary>
        public ICaption GetPreviousCaption(int id)
        {
            ICaption ret = null;
            Boolean found = false;
            foreach (Word w in _currentBook.Pages[_currentBook.CurrentPageIndex].Words)
            {
                if (!found)
                {
                    if (w.ID != id)
                    {
                        ret = w;
                    }
                    else
                    {
                        found = true;
                        break;
                    }
                }
            }
            // The last word before the match, or null if the match came first.
            return ret;
        }

        /// <summary>
        /// Rebuilds WordsAndFormat for one page. The title page takes only as many words as the
        /// title has space-separated parts, for example 3 for 'The Red Fox'. The writing task page
        /// gets fresh synthetic words from the task text. Other pages take all their words.
        /// </summary>
        public void DoWordsAndFormat(int pageIndex)
        {
            WordsAndFormat = new List<IWord>();
            // Page 0 is the title page, so its words are limited to the title's length.
            if (pageIndex == 0)
            {
                var count = 0;
                foreach (Word word in _currentBook.Pages[pageIndex].Words)
                {
                    // Returns early once the title's word count is reached.
                    if (count >= _currentBook.Title.Split(' ').Length) return;
                    AddFormattedWord(word);
                    count++;
                }
            }
            else if (pageIndex == WritingTaskPageIndex)
            {
                // Split on single spaces, so a double space yields an empty piece that passes the
                // test below and becomes a word spelled as a lone space.
                var words = _currentBook.WritingTask.Trim().Split(' ');

                if (words != null)
                {
                    var count = 0;
                    foreach (var w in words)
                    {
                        if (w != null && w != " ")
                        {
                            var word = new Word();
                            word.BookID = _currentBook.ID;
                            word.PageNumber = pageIndex;
                            word.Spelling = w + " "; //ad a space to copy requirement of MARKUP method
                            // Synthetic IDs count from 0 in task order; these Word objects are new
                            // on each call and are not stored in the book.
                            word.ID = count;

                            AddFormattedWord(word);
                            count++;
                        }
                    }
                }
            }
            else
            {
                // Ordinary pages keep the book's own Word objects.
                foreach (Word word in _currentBook.Pages[pageIndex].Words)
                {
                    AddFormattedWord(word);
                }
            }
        }

        /// <summary>
        /// Selects words like DoWordsAndFormat but restores saved original spellings instead of
        /// applying upper case.
        /// </summary>
        public void DoWordsAndNoFormat(int pageIndex)
        {
            WordsAndFormat = new List<IWord>();
            if (pageIndex == 0)
            {
                var count = 0;
                foreach (Word word in _currentBook.Pages[pageIndex].Words)
                {
                    if (count >= _currentBook.Title.Split(' ').Length) return;
                    AddNoFormattedWord(word);
                    count++;
                }
            }
            else if (pageIndex == WritingTaskPageIndex)
            {
                var words = _currentBook.WritingTask.Trim().Split(' ');
                if (words != null)
                {
                    var count = 0;
                    foreach (var w in words)
                    {
                        if (w != null && w != " ")
                        {
                            var word = new Word();
                            word.BookID = _currentBook.ID;
                            word.PageNumber = pageIndex;
                            word.Spelling = w + " "; //ad a space to copy requirement of MARKUP method
                            word.ID = count;

                            AddNoFormattedWord(word);
                            count++;
                        }
                    }
                }
            }
            else
            {
                foreach (Word word in _currentBook.Pages[pageIndex].Words)
                {
                    AddNoFormattedWord(word);
                }
            }
        }

        /// <summary>
        /// Collects the words of all pages, unformatted, without the title limit or task words.
        /// </summary>
        public void DoWordsAndFormatFullBook()
        {
            WordsAndFormat = new List<IWord>();
            foreach (Page p in _currentBook.Pages)
            {
                foreach (Word w in p.Words)
                {
                    AddNoFormattedWord(w);
                }
            }
        }

        /// <summary>
        /// Adds the word to WordsAndFormat, changing its spelling in place. Capitalised-text users
        /// get upper case, with the original saved once, except under the DigitalK font, where the
        /// saved original is restored.
        /// </summary>
        private void AddFormattedWord(Word w)
        {
            var font = CurrentUserViewModel.GetFontForLanguage(Language);

            // The font is looked up again here for each comparison.
            if (CurrentUser.IsCapitalizedText && CurrentUserViewModel.GetFontForLanguage(Language) != Common.Enums.Font.DigitalK)
            {
                if (w.OriginalSpelling == null || w.OriginalSpelling == "") w.OriginalSpelling = string.Copy(w.Spelling);
                w.Spelling = w.Spelling.ToUpper();
            }
            else if (CurrentUser.IsCapitalizedText && CurrentUserViewModel.GetFontForLanguage(Language) == Common.Enums.Font.DigitalK)
            {
                if (w.OriginalSpelling != null && w.OriginalSpelling != "")
                    w.Spelling = string.Copy(w.OriginalSpelling);
            }
            WordsAndFormat.Add(w);
        }

        /// <summary>
        /// Restores the saved original spelling when the user has capitalised text on; otherwise
        /// the word is added as is.
        /// </summary>
        private void AddNoFormattedWord(Word w)
        {
            if (CurrentUser.IsCapitalizedText && w.OriginalSpelling != null && w.OriginalSpelling != "")
            {
                w.Spelling = string.Copy(w.OriginalSpelling);
            }
            WordsAndFormat.Add(w);
        }

        #region ML

        /// <summary>
        /// Book folder path taken from the chooser entry in the constructor.
        /// </summary>
        public string CurrentPath { get; set; }
        public string AudioPath { get; set; }

        /// <summary>
        /// SVG files are read from the 'SVG' subfolder of the book folder.
        /// </summary>
        public string SVGPath
        {
            get { return CurrentPath + "/SVG/"; }
        }

        /// <summary>
        /// Holds the most recently started playback thread; each play replaces it.
        /// </summary>
        Thread playAudioThread = null;

        /// <summary>
        /// Ignored while anything is playing; otherwise the user's file plays on a new thread.
        /// </summary>
        public void PlayRecording(string path)
        {
            // Prevents overlapping playback.
            if (IsPlaying)
                return;
            playAudioThread = new Thread(() =>
            {
                PlayUserFile(path);
            });
            playAudioThread.Start();
        }

        private void PlayUserFile(string path)
        {
            AudioController.NarrationMgr.PlayFile(path);

        }

        /// <summary>
        /// Starts book narration on a new thread.
        /// </summary>
        public void PlayAudio(bool IsQController = false, bool forcePlay = false)
        {
            // Nothing happens while audio is playing or during the 2-second subscription-warning
            // window.
            if (IsPlaying || IsSubscriptionWarningFlag)
                return;

            // Pages at or past the free limit need content access.
            if (!IsContentAccessible)
            {
                return;
            }

            // A forced play clears the page-change lock, which cancels any pending automatic
            // resume.
            if (forcePlay)
            {
                _pageChangeLock = false;
            }

            // Listeners are told before the thread starts.
            UpdateAudioState?.Invoke();

            playAudioThread = new Thread(() =>
            {
                Play(forcePlay);
            });
            playAudioThread.Start();

            // Interaction monitoring pauses during playback; StopAudio turns it back on.
            BaseViewModel.StopInteractionMonitoring();
        }

        /// <summary>
        /// Tells an explicit StopAudio apart from narration running to its end; Play returns to the
        /// title only in the second case.
        /// </summary>
        private bool IsAudioStoppedByFunction { get; set; }

        /// <summary>
        /// Marks the stop as explicit and clears the selected word. It restarts interaction
        /// monitoring, stops narration, and raises the stop and question events. Buttons are
        /// refreshed only when asked, and the recording view model is notified last.
        /// </summary>
        public void StopAudio(bool UpdateButtons = true, bool forcePlace = false)
        {
            IsAudioStoppedByFunction = true;
            playWordID = -1;

            // Matches the StopInteractionMonitoring call in PlayAudio.
            BaseViewModel.StartInteractionMonitoring();

            if (AudioController != null)
            {
                AudioController.NarrationMgr.Stopnarration();
            }

            // Instance event, so it is not cleared by ClearHandlers.
            StopAudioEvent?.Invoke();
            

            // Copying the delegate first keeps a concurrent unsubscribe from nulling it between
            // the check and the call.
            var updateQuestions = UpdateQuestionView;
            updateQuestions?.Invoke();

            if (UpdateButtons)
            {
                UpdatePlayButtonState?.Invoke();
            }

            // The recording view model learns that book audio has ended.
            BookRecordingViewModel.PlayAudioEnded();
        }

        /// <summary>
        /// False when no audio controller is set.
        /// </summary>
        public bool IsPlaying
        {
            get { return AudioController != null && AudioController.IsPlaying; }
        }

        /// <summary>
        /// Blocks its thread while narration plays, raising page and question view updates every 50
        /// ms, about 20 per second. If narration ended on its own on the last page with the page's
        /// last word highlighted, it waits ReturnTime and returns to the title.
        /// </summary>
        private void Play(bool isForce)
        {
            if (AudioController != null)
                if (AudioController.NarrationMgr != null)
                {
                    IsAudioStoppedByFunction = false;
                    // The force flag passes through to the narration manager.
                    AudioController.NarrationMgr.btnPlayClick(AudioControllerType.Book, isForce);
                    UpdatePlayButtonState?.Invoke();
                    // The view updates drive CurrentPlayWord and word highlighting through the
                    // view's callbacks.
                    while (IsPlaying)
                    {
                        UpdatePageView?.Invoke();
                        var updateQuestions = UpdateQuestionView;
                        updateQuestions?.Invoke();
                        Thread.Sleep(50);
                    }
                    // All conditions must hold: no explicit stop, the last page is shown, and the
                    // cached word is the page's last word.
                    if (!IsAudioStoppedByFunction && CurrentPageIndex == _currentBook.Pages.Count - 1 && _cachedCurrentWord != null && _currentBook.Pages[CurrentPageIndex].Words[_currentBook.Pages[CurrentPageIndex].Words.Count - 1].ID == _cachedCurrentWord.ID)
                    {
                        StopAudio();
                        Thread.Sleep(ReturnTime);
                        ChangePage(0);
                    }

                    // The selected and touched word IDs are cleared once playback finishes,
                    // whatever the outcome.
                    playWordID = -1;
                    currentWordID = -1;
                    BookRecordingViewModel.PlayAudioEnded();
                }
        }

        /// <summary>
        /// Last word reported by the new-word checks; cleared on an automatic page turn so the next
        /// page's first word counts as new.
        /// </summary>
        Word _cachedCurrentWord = null;

        /// <summary>
        /// Reports a word only when the highlighted word changes to a non-null word; otherwise it
        /// returns (-1, "", 0). For example, times 1.0 and 1.1 inside word 4 return 4 and then -1.
        /// A gap between words returns -1 and clears the cache, so word 5 then returns 5.
        /// </summary>
        public Tuple<int, string, double> CheckIfNewWord(double time)
        {
            Word w = CurrentPlayWord(time);
            // Nothing was highlighted before or now.
            if (w == null && _cachedCurrentWord == null) return new Tuple<int, string, double>(-1, "", 0);
            // A change covers a new word, leaving a word, or the first word.
            if (w == null || _cachedCurrentWord == null || _cachedCurrentWord.ID != w.ID)
            {
                _cachedCurrentWord = w;
                if (_cachedCurrentWord == null) return new Tuple<int, string, double>(-1, "", 0);
                // Marks the word listened on the page model before it is returned.
                _currentBook.Pages[CurrentPageIndex].ListenedWord(_cachedCurrentWord.ID);
                LogMessage("Listened word: " + w.Spelling, LogVerbosity.Debug);
                if (_currentBook.IsListened)
                {
                    LogMessage("Listened ___________________________________________ ");
                }
                return new Tuple<int, string, double>(_cachedCurrentWord.ID, _cachedCurrentWord.Spelling, _cachedCurrentWord.PlayTime);
            }
            return new Tuple<int, string, double>(-1, "", 0);
        }

        /// <summary>
        /// Same change detection as CheckIfNewWord, returning the Word itself or null.
        /// </summary>
        public IWord CheckAndGetIfNewWord(double time)
        {
            Word w = CurrentPlayWord(time);
            if (w == null && _cachedCurrentWord == null) return null;
            if (w == null || _cachedCurrentWord == null || _cachedCurrentWord.ID != w.ID)
            {
                _cachedCurrentWord = w;
                if (_cachedCurrentWord == null) return null;
                _currentBook.Pages[CurrentPageIndex].ListenedWord(_cachedCurrentWord.ID);
                LogMessage("Listened word: " + w.Spelling, LogVerbosity.Debug);
                if (_currentBook.IsListened)
                {
                    LogMessage("Listened ___________________________________________ ");
                }
                return _cachedCurrentWord;
            }
            return null;
        }

        /// <summary>
        /// The cached word's ID and spelling, or (-1, "") when none is cached.
        /// </summary>
        public Tuple<int, string> CurrentWord
        {
            get
            {
                if (_cachedCurrentWord == null) return new Tuple<int, string>(-1, "");
                return new Tuple<int, string>(_cachedCurrentWord.ID, _cachedCurrentWord.Spelling);
            }
        }

        /// <summary>
        /// Raises BackToBook for views showing another panel.
        /// </summary>
        public void ReturnToBook()
        {
            BackToBook?.Invoke();
        }

        /// <summary>
        /// Manual turns clear IsPageTurn, while automatic turns pass false to keep it set for
        /// ContinueAudioIfNeeded. Reader state is not saved on this path.
        /// </summary>
        public void NextPage(bool UpdateButtons = true)
        {
            // Only manual turns cancel the automatic-resume marker.
            if (UpdateButtons)
                IsPageTurn = false;

            // Audio stops when the page being left is itself blocked; ChangePage checks the target
            // page too.
            if (!IsContentAccessible)
            {
                StopAudio(true, true);
            }

            // Past the last page ChangePage changes nothing but still raises AudioAccessChanged.
            ChangePage(CurrentPageIndex + 1, UpdateButtons, false);
        }

        /// <summary>
        /// Returns to Reading unless the global current book is recording. It restarts the page
        /// timers and clears the question playing flag only if the questions view model already
        /// exists, so none is created here.
        /// </summary>
        public void AudioCancelled()
        {
            if (CurrentBookVM.CurrentState != BookState.Recording)
            {
                CurrentState = BookState.Reading;
            }

            // Restarting the timers means read and opened checks begin again from now.
            PageStarted(CurrentPageIndex);
            // The field is checked so that reading CurrentQuestionsModel does not create the view
            // model here.
            if (_currentQuestionsVM != null)
            {
                CurrentQuestionsModel.IsPlaying = false;
            }
        }

        /// <summary>
        /// Opens the writing task page through the normal page-change path.
        /// </summary>
        public void ChangeToTask()
        {
            ChangePage(WritingTaskPageIndex);
        }

        /// <summary>
        /// PreviousPageIndex starts at -1, and ChangePage ignores negative indexes other than the
        /// task index.
        /// </summary>
        public void BackToPages()
        {
            ChangePage(PreviousPageIndex);
        }

        public string WritingTask
        {
            get { return _currentBook.WritingTask; }
        }

        public double WritingTaskStart
        {
            get { return _currentBook.WritingTaskStart; }
        }

        public double WritingTaskEnd
        {
            get { return _currentBook.WritingTaskEnd; }
        }

        /// <summary>
        /// Gives the writing task index on the task page and the offset past it on later indexes;
        /// for example, index T+2 gives 2. Pages below the task index give Int32.MinValue.
        /// </summary>
        public int CurrentTaskPageIndex
        {
            get
            {
                if (_currentBook.CurrentPageIndex == WritingTaskPageIndex)
                    return WritingTaskPageIndex;
                else if (_currentBook.CurrentPageIndex > WritingTaskPageIndex)
                    return _currentBook.CurrentPageIndex - WritingTaskPageIndex;
                else
                    return Int32.MinValue;
            }
        }




        /// <summary>
        /// ChangePage updates it before validating the target, so a rejected index still records
        /// where the reader was.
        /// </summary>
        public int PreviousPageIndex { get; set; } = -1;

        /// <summary>
        /// Gray unless the class sets a positive type. A positive setting on the user's current
        /// language overrides the class, using CurrentLanguage rather than the book's language.
        /// </summary>
        public Common.Enums.SyllablesColorType SyllablesColorType
        {
            get
            {
                var cType = Common.Enums.SyllablesColorType.Gray;

                // A zero or negative class setting means not set.
                if (BaseViewModel.CurrentClassViewModel != null && BaseViewModel.CurrentClassViewModel.Class != null && BaseViewModel.CurrentClassViewModel.Class.SyllablesColorTypeID > 0)
                {
                    cType = (Common.Enums.SyllablesColorType)BaseViewModel.CurrentClassViewModel.Class.SyllablesColorTypeID;
                }

                // The user setting is applied last, so it wins over the class.
                if (BaseViewModel.CurrentUser != null)
                {
                    var userCurrentLanguage = BaseViewModel.CurrentUser.GetLanguage(BaseViewModel.CurrentLanguage);
                    if (userCurrentLanguage != null && userCurrentLanguage.SyllablesColorTypeID > 0)
                    {
                        cType = (Common.Enums.SyllablesColorType)userCurrentLanguage.SyllablesColorTypeID;
                    }
                }

                return cType;
            }
        }

        /// <summary>
        /// Records the previous index, then stops audio when the target page is blocked. A valid
        /// index, or the task index, restarts page timers and stops audio off-thread. It then drops
        /// word frames, rebuilds words, releases the automatic-turn lock, raises the view events
        /// and optionally saves the reader's place.
        /// </summary>
        public void ChangePage(int index, bool UpdateButtons = true, bool SaveState = true)
        {
            // A no-op turn to the same index leaves PreviousPageIndex alone.
            if (CurrentPageIndex != index)
            {
                PreviousPageIndex = CurrentPageIndex;
            }

            // A blocked target only stops audio; the page still changes, and PlayAudio refuses to
            // play there.
            if (!IsContentAccessibleForPage(index))
            {
                StopAudio(true, true);
            }

            // Indexes outside the pages are accepted only when they equal the task index.
            if ((index >= 0 && index < _currentBook.Pages.Count) || index == WritingTaskPageIndex)
            {
                CurrentPageIndex = index;

                PageStarted(CurrentPageIndex);

                // StopAudio runs on the thread pool, so its events may arrive after NewPageView.
                Task.Run(() =>
                {
                    StopAudio(UpdateButtons);
                });
                // Frames belong to the old layout, so they are dropped and re-reported after
                // drawing.
                _wordFrames = null;
                DoWordsAndFormat(_currentBook.CurrentPageIndex);
                // Releases the automatic-turn lock that CurrentPlayWord set, allowing the next
                // end-of-page turn.
                _autoPageChangeLock = false;

                NewPageView?.Invoke();

                CheckSubscriptionWarning();
                UpdateButtonState?.Invoke();

                // Saved only for the owner by reference and when asked; automatic turns pass
                // false.
                if (SaveState && (_bookOwner == CurrentUser))
                {
                    CurrentUser.State.BookID = _currentBook.ID;
                    CurrentUser.State.LanguageID = _currentBook.LanguageID;

                    // Int32.MinValue marks that no class is selected.
                    if (CurrentClassViewModel == null || CurrentClassViewModel.Class == null)
                    {
                        CurrentUser.State.ClassID = Int32.MinValue;
                    }
                    else
                    {
                        CurrentUser.State.ClassID = CurrentClassViewModel.Class.ID;
                    }

                    // Only the current language's level field is updated; other languages keep
                    // theirs.
                    switch (CurrentLanguage)
                    {
                        case Common.Enums.Language.English:
                            CurrentUser.State.EnglishLevelID = BookChooserViewModel.CurrentDisplayLevel;
                            break;
                        case Common.Enums.Language.Spanish:
                            CurrentUser.State.SpanishLevelID = BookChooserViewModel.CurrentDisplayLevel;
                            break;
                        case Common.Enums.Language.German:
                            CurrentUser.State.GermanLevelID = BookChooserViewModel.CurrentDisplayLevel;
                            break;
                        case Common.Enums.Language.Russian:
                            CurrentUser.State.RussianLevelID = BookChooserViewModel.CurrentDisplayLevel;
                            break;
                        case Common.Enums.Language.Ukrainian:
                            CurrentUser.State.UkrainianLevelID = BookChooserViewModel.CurrentDisplayLevel;
                            break;
                    }

                    CurrentUser.State.ModifiedDT = DateTime.UtcNow;
                    // The requested index is saved, which equals the new current index on this
                    // path.
                    CurrentUser.State.PageNum = index;
                    CurrentUserViewModel.SaveState();
                }
            }

            // Raised even when the index was rejected.
            AudioAccessChanged?.Invoke();
        }

        #region Subscription warning

        /// <summary>
        /// Setting it true starts a thread that clears it after 2 seconds. Each true starts its own
        /// timer, so repeated sets within 2 seconds end at the earliest timer.
        /// </summary>
        public static bool IsSubscriptionWarningFlag
        {
            get { return _isSubscriptionWarningFlag; }
            set
            {
                _isSubscriptionWarningFlag = value;
                // Only setting true schedules the automatic reset.
                if (value)
                {
                    new Thread(() =>
                    {
                        Thread.Sleep(2000);
                        IsSubscriptionWarningFlag = false;
                    }).Start();
                }
            }
        }
        /// <summary>
        /// First page index that needs content access, and the only index where the subscription
        /// warning is checked.
        /// </summary>
        private int _nSubWarningPage = 5;

        /// <summary>
        /// Runs only on the page at _nSubWarningPage. When the base check asks for a warning, it
        /// raises the flag and stops audio.
        /// </summary>
        public void CheckSubscriptionWarning()
        {
            // Any other page skips the check entirely.
            if (!(CurrentPageIndex == _nSubWarningPage))
            {
                return;
            }

            // The flag stops PlayAudio for 2 seconds.
            if (SubscriptionWarningCheck())
            {
                IsSubscriptionWarningFlag = true;
                StopAudio();
            }
        }

        #endregion

        /// <summary>
        /// Static, so all instances share it; it stops CurrentPlayWord from triggering repeated
        /// turns until ChangePage clears it.
        /// </summary>
        static bool _autoPageChangeLock = false;
        /// <summary>
        /// Serialises NextPage in the automatic-turn thread; QuitPage, a forced play, or the end of
        /// ContinueAudioIfNeeded release it.
        /// </summary>
        static bool _pageChangeLock = false;
        /// <summary>
        /// The view sets it after drawing a page; -1 means nothing has been drawn.
        /// </summary>
        public static int CurrentDrawnPage { get; set; } = -1;

        /// <summary>
        /// Disabled on the title page and on the writing task page.
        /// </summary>
        public bool IsBackButtonEnabled
        {
            get
            {
                return (CurrentPageIndex > 0 && CurrentPageIndex != WritingTaskPageIndex);
            }
        }

        /// <summary>
        /// False on the last page.
        /// </summary>
        public bool IsNextButtonEnabled
        {
            get
            {
                return IsNextPageAccessible && CurrentPageIndex < _currentBook.Pages.Count - 1;
            }
        }

        /// <summary>
        /// Returns true in every case, so next-page gating rests on the page bound alone.
        /// </summary>
        public bool IsNextPageAccessible
        {
            get
            {
              
                    return true;
               
            }
        }

        /// <summary>
        /// Returns the owner's progress entry for this book, or null. For a student viewing their
        /// own book it fills NumberOfPages when it is zero or below. BookType is set on every read.
        /// </summary>
        Model.UserBookProgress Progress
        {
            get
            {
                if (((BelveDexUser)_bookOwner).BooksProgress != null)
                {
                    if (((BelveDexUser)_bookOwner).BooksProgress.ContainsKey(_currentBook.ID))
                    {
                        // Page counts are filled only when the current student owns the book.
                        if (BaseViewModel.CurrentUser != null
                            && BaseViewModel.CurrentUser.UserEnumType == UserType.Student
                           && BaseViewModel.CurrentUser.ID == ((BelveDexUser)_bookOwner).ID)
                        {
                            if (((BelveDexUser)_bookOwner).BooksProgress[_currentBook.ID] != null)
                            {
                                if(((BelveDexUser)_bookOwner).BooksProgress[_currentBook.ID].NumberOfPages <= 0 && ((BelveDexUser)_bookOwner).UserEnumType == UserType.Student)
                                    ((BelveDexUser)_bookOwner).BooksProgress[_currentBook.ID].NumberOfPages = _currentBook.Pages.Count;
                            }
                        }
                        // The book type is refreshed on each access whenever the entry exists.
                        if (((BelveDexUser)_bookOwner).BooksProgress[_currentBook.ID] != null)
                        {
                            ((BelveDexUser)_bookOwner).BooksProgress[_currentBook.ID].BookType = _currentBook.BookType;
                        }
                        return ((BelveDexUser)_bookOwner).BooksProgress[_currentBook.ID];
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Any status other than None counts as completed.
        /// </summary>
        public bool IsQuestionsCompleted
        {
            get
            {
                 
                return (Progress != null && Progress.QuestionsStatus != (int)QuestionStatus.None);
            }
        }

        /// <summary>
        /// A getter with side effects: on pages at or past the free limit without content access it
        /// stops audio and returns false. Non-owners always get false.
        /// </summary>
        public bool IsAudioAccessible
        {
            get
            {
                if (_bookOwner.ID != CurrentUser.ID)
                {
                    return false;
                }

                // Both the controller and this view model are stopped.
                if (CurrentPageIndex >= _nSubWarningPage && !IsContentAccessibleForUser)
                {
                    AudioController.StopAudio();
                    StopAudio(true, true);
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Set by PageStarted to whether questions were locked when the page began.
        /// </summary>
        protected bool TaskStartedWithQNotAccessible { get; set; }

        private bool _isPreQTasksCompleted;
        /// <summary>
        /// Latches true once questions become accessible after a page started with them locked, and
        /// stays true for the instance's lifetime.
        /// </summary>
        public bool IsPreQTasksCompleted
        {
            get
            {
                if (!_isPreQTasksCompleted)
                {
                    _isPreQTasksCompleted = TaskStartedWithQNotAccessible && IsQuestionsAccessible;
                }

                return _isPreQTasksCompleted;
            }
        }

        /// <summary>
        /// Checked in order. A non-student viewing a student's book with completed questions gets
        /// true, and other non-owners get false. Non-student owners get true. Owners with content
        /// access and progress get true for completed non-test books or recorded test books.
        /// Otherwise each required task must be done.
        /// </summary>
        public bool IsQuestionsAccessible
        {
            get
            {   
                // Lets a non-student view a student's finished questions even though they are not
                // the owner.
                if (CurrentUser.UserEnumType != UserType.Student && _bookOwner.UserEnumType == UserType.Student && IsQuestionsCompleted)
                {
                    return true;
                }

                // Any other viewer who is not the owner is refused.
                if (  _bookOwner.ID != CurrentUser.ID )
                {
                    return false;
                }

                // Teachers' own books are always open.
                if(CurrentUser.UserEnumType != UserType.Student && _bookOwner.UserEnumType != UserType.Student)
                {
                    return true;
                }

                if (CurrentUser.UserEnumType != UserType.Student && _bookOwner.UserEnumType == UserType.Student && IsQuestionsCompleted)
                {
                    return true;
                }

                // Both conditions are needed before any progress-based rule applies.
                if (IsContentAccessibleForUser &&
                    
                    Progress != null)
                {
                    if (!IsTestBook && IsQuestionsCompleted)
                    {
                        return true;
                    }

                    // For test books, recording alone unlocks the questions.
                    if (IsTestBook && (Progress.IsBookRecorded))
                    {
                        return true;
                    }

                    // The language list is loaded from SQLite when empty.
                    if (((BelveDexUser)CurrentUser).Languages.Count == 0)
                    {
                        ((BelveDexUser)CurrentUser).Languages = SQLiteDAC.ReadUserLanguages((BelveDexUser)CurrentUser).Languages;
                    }

                    // A language missing from the list keeps all three tasks required.
                    var isReadingRequired = true;
                    var isListeningRequired = true;
                    var isRecordingRequired = true;

                    foreach (UserLanguage l in ((BelveDexUser)CurrentUser).Languages)
                    {
                        if (l.LanguageID == _currentBook.LanguageID)
                        {
                            isReadingRequired = l.IsReadingRequired;
                            isListeningRequired = l.IsListeningRequired;
                            isRecordingRequired = l.IsRecordingRequired;
                            break;
                        }
                    }

                    var isBookRead = Progress.IsBookRead;
                    var isBookListened = Progress.IsBookListened;
                    var isBookRecorded = Progress.IsBookRecorded;
                    // Each task passes when done or not required. For example, with listening not
                    // required, read and recorded give true whatever the listening progress.
                    if (isBookRead || !isReadingRequired)
                    {
                        if (isBookListened || !isListeningRequired)
                        {
                            if (isBookRecorded || !isRecordingRequired)
                            {
                                return true;
                            }
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Writes the questions' overall status into the current user's progress and upserts it to
        /// SQLite.
        /// </summary>
        public void UpdateQuestionStatus(QuestionsViewModel qvm)
        {

            // Nothing is written until the owner has a progress entry for this book.
            if (Progress == null)
            {
                return;
            }

            #region new update methof

            // This writes the current user's map, while Progress reads the owner's.
            var dict = ((BelveDexUser)CurrentUser).BooksProgress;

            if (dict == null)
            {
                dict = new Dictionary<int, UserBookProgress>();
            }

            if (!dict.ContainsKey(_currentBook.ID))
            {
                dict.Add(_currentBook.ID, new UserBookProgress(CurrentUser.ID, _currentBook));
            }

            // The status is stored as an int.
            dict[_currentBook.ID].QuestionsStatus = (int)qvm.AllQuestionsStatus;

            ((BelveDexUser)CurrentUser).BooksProgress = dict;
            SQLiteDAC.UpsertUserBookProgress(dict[_currentBook.ID]);
            #endregion
        }

        /// <summary>
        /// Active when questions are accessible with progress, or when a non-student views their
        /// own book; inactive otherwise.
        /// </summary>
        public string StripQuestionIcon
        {
            get
            {
                if (Progress != null && IsQuestionsAccessible)
                {
                    return GetIcon(ThemesKeys.BookChoiceView_QuestionsActive);
                }
                // Reference comparison between the current user and the owner.
                if (CurrentUser.UserEnumType != UserType.Student && CurrentUser == _bookOwner)
                {
                    return GetIcon(ThemesKeys.BookChoiceView_QuestionsActive);
                }

                return GetIcon(ThemesKeys.BookChoiceView_QuestionsInactive);
            }
        }

        /// <summary>
        /// Recording state of the writing task page.
        /// </summary>
        public bool IsTaskRecorded
        {
            get { return IsPageRecorded(WritingTaskPageIndex); }
        }

        /// <summary>
        /// Only a student owner whose current-language level exactly matches the book's level may
        /// record.
        /// </summary>
        public bool IsRecordingAccessible
        {
            get
            {
                if (CurrentUser != _bookOwner)
                {
                    return false;
                }

                // A student at a higher or lower level is refused alike.
                if (CurrentUser.UserEnumType != UserType.Student || CurrentUser.ReadingLevelForCurrentLanguage != _currentBook.ReadingLevel)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// False for an empty or whitespace task, and for students below the book's level; others
        /// may write.
        /// </summary>
        public bool IsWritingAccessible
        {
            get
            {
                if (WritingTask.Trim() == "")
                {
                    return false;
                }

                // Unlike recording, students at a higher level are allowed.
                if (CurrentUser.UserEnumType == UserType.Student && CurrentUser.ReadingLevelForCurrentLanguage < _currentBook.ReadingLevel)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Counts every question in the book.
        /// </summary>
        public int QuestionCount
        {
            get { return _currentBook.Questions.Count; }
        }

        /// <summary>
        /// Correct answers as a truncated percentage. For example, 2 of 3 gives 66. It returns 0
        /// when the status is None or there are no questions.
        /// </summary>
        public int QuestionPercentCorrect()
        {
            // Reading CurrentQuestionsModel builds the questions view model when it does not exist
            // yet.
            if (CurrentQuestionsModel.AllQuestionsStatus == QuestionStatus.None) return 0;
            double ret = 0;
            foreach (Question q in _currentBook.Questions)
            {
                if (q.UserAnsweredCorrectly) ret++;
            }
            // The integer cast truncates rather than rounds.
            if (QuestionCount > 0) return (int)((ret / QuestionCount) * 100);
            return 0;
        }

        #endregion

        /// <summary>
        /// Any CurrentTaskPageIndex above -1 sends the reader back to PreviousPageIndex. Pages
        /// below the task index give Int32.MinValue and step back by one; going back from page 0
        /// targets -1, which ChangePage ignores.
        /// </summary>
        public void BackPage(bool UpdateButtons = true)
        {
            if (UpdateButtons)
                IsPageTurn = false;
            // CurrentTaskPageIndex is Int32.MinValue below the task page, so ordinary pages take
            // the else branch.
            if (CurrentTaskPageIndex > -1)
            {
                BackToPages();

            }
            else
            {
                ChangePage(CurrentPageIndex - 1, UpdateButtons);
            }
        }


        #region Alert Controls

        /// <summary>
        /// Screen size from InitFrames, passed to the questions view model; 0 until InitFrames
        /// runs.
        /// </summary>
        private double _screenX;
        private double _screenY;

        /// <summary>
        /// Backing field for the static warning flag.
        /// </summary>
        static bool _isSubscriptionWarningFlag = false;

        /// <summary>
        /// Keys for the frame lookup in GetFrame.
        /// </summary>
        public enum Controls
        {
            pageNumbers,
            imgMain,
            imgMain1,
            btnBack,
            btnNext,
            btnPlay,
            btnBooks,
            lblPage,
            lblWrapper,
            text,
            text1,
            btnControlStrip,
            controlStrip,
            alertView,
            stateSelector,
            fontSelector,
            fontSelectorLower,
            studentAwardView,
            teacherAwardView,
            fontSwitch,
            deleteRecordAlertView,
            alertViewWithImg,
            aiResultView,
            assesmentControlStrip
        }

        #endregion


        /// <summary>
        /// Created empty by InitFrames. GetFrame throws KeyNotFoundException for a control not in
        /// it, and NullReferenceException before InitFrames.
        /// </summary>
        Dictionary<Controls, VMRectangle> _frames;

        /// <summary>
        /// Redo works on the current page's history; -1 when there is nothing to redo.
        /// </summary>
        public int Redo()
        {
            Word w = _currentBook.Pages[CurrentPageIndex].Redo();
            if (w == null) return -1;
            return w.ID;
        }

        /// <summary>
        /// True when the current page has redo entries; IsUndoAvailable below does the same for
        /// undo.
        /// </summary>
        public Boolean IsRedoAvailable()
        {
            if (_currentBook.Pages[CurrentPageIndex].Redos.Count > 0) return true;
            return false;
        }

        public Boolean IsUndoAvailable()
        {
            if (_currentBook.Pages[CurrentPageIndex].Undos.Count > 0) return true;
            return false;
        }

        /// <summary>
        /// Mirrors Redo with the undo history.
        /// </summary>
        public int Undo()
        {
            Word w = _currentBook.Pages[CurrentPageIndex].Undo();
            if (w == null) return -1;
            return w.ID;
        }

        /// <summary>
        /// The user's ID must equal the book's timestamper ID and be positive, so an unset ID of 0
        /// never matches.
        /// </summary>
        public Boolean IsUserTimestamper()
        {
            if (BaseViewModel.CurrentUserViewModel.User.ID == _currentBook.TimestamperID && BaseViewModel.CurrentUserViewModel.User.ID > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Stored in Settings; setting it raises UpdateVolume.
        /// </summary>
        public double Volume
        {
            get { return Settings.Volume; }
            set { Settings.Volume = value; UpdateVolume?.Invoke(); }
        }

        /// <summary>
        /// Clears recordings, stores the screen size and resets the frame map. It also sets
        /// AVSynchingProcess.BlockClearing.
        /// </summary>
        public void InitFrames(double screenX, double screenY)
        {
            // Recordings are cleared before the new layout is set up.
            BookRecordingViewModel.ClearRecordings();
            _screenX = screenX;
            _screenY = screenY;
            _frames = new Dictionary<Controls, VMRectangle>();
            var pageWidthTemp = Math.Round(screenX * 0.5);
            var listenWidthTemp = Math.Round(pageWidthTemp * 0.76494);
            // Set to true here on every call.
            AVSynchingProcess.BlockClearing = true;
        }

        /// <summary>
        /// Centred with a 5% margin on each side, based on the screen size captured in the
        /// constructor. For example, 1000 × 800 gives (50, 40, 900, 720).
        /// </summary>
        public IVMRectangle ForegroundFrame
        {
            get { return new VMRectangle(Math.Round(_screenWidth * 0.05), Math.Round(_screenHeight * 0.05), Math.Round(_screenWidth * 0.9), Math.Round(_screenHeight * 0.9)); }
        }

        /// <summary>
        /// The whole screen.
        /// </summary>
        public IVMRectangle BackgroundFrame
        {
            get { return new VMRectangle(0, 0, _screenWidth, _screenHeight); }
        }

        /// <summary>
        /// Centred when Cancel is hidden: 39% plus 22% width spans 39% to 61%. Otherwise it sits on
        /// the right at 60%, leaving the left for Cancel at 18%.
        /// </summary>
        public IVMRectangle BtnOKFrame
        {
            get
            {
                // CancelHidden defaults to true, so OK is centred unless a caller shows Cancel.
                if (this.CancelHidden)
                {
                    return new VMRectangle(Math.Round(_screenWidth * 0.39), Math.Round(_screenHeight * 0.7), Math.Round(_screenWidth * 0.22), Math.Round(_screenHeight * 0.15));
                }

                return new VMRectangle(Math.Round(_screenWidth * 0.60), Math.Round(_screenHeight * 0.7), Math.Round(_screenWidth * 0.22), Math.Round(_screenHeight * 0.15));
            }
        }

        /// <summary>
        /// Left button at 18% across, matching OK's size and height.
        /// </summary>
        public IVMRectangle BtnCancelFrame
        {
            get { return new VMRectangle(Math.Round(_screenWidth * 0.18), Math.Round(_screenHeight * 0.7), Math.Round(_screenWidth * 0.22), Math.Round(_screenHeight * 0.15)); }
        }

        /// <summary>
        /// Label area above the buttons, which start at 70% down.
        /// </summary>
        public IVMRectangle LblConfirmFrame
        {
            get { return new VMRectangle(Math.Round(_screenWidth * 0.11), Math.Round(_screenHeight * 0.07), Math.Round(_screenWidth * 0.78), Math.Round(_screenHeight * 0.62)); }
        }

        /// <summary>
        /// Localized text keyed for the unassigned-level warning raised by CurrentPlayWord.
        /// </summary>
        public string StrConfirmLabel
        {
            get { return LocalizedString("bookVM_unassignedLevelWarning"); }
        }

        public string StrOK
        {
            get { return LocalizedString("baseVM_OKAlert"); }
        }

        public string StrCancel
        {
            get { return LocalizedString("baseVM_cancelalert"); }
        }

        /// <summary>
        /// Hidden by default, which also moves OK to the centre.
        /// </summary>
        public bool CancelHidden { get; set; } = true;

        public bool OKHidden { get; }

        /// <summary>
        /// Copying the delegate before the call avoids a race with unsubscribing.
        /// </summary>
        public void CancelPressed()
        {
            var cancel = CancelClicked;
            cancel?.Invoke();
        }

        public void OKPressed()
        {
            var ok = OKClicked;
            ok?.Invoke();
        }

        /// <summary>
        /// The control must have been added to the frame map.
        /// </summary>
        public VMRectangle GetFrame(Controls control)
        {
            return _frames[control];
        }
        #region Static Methods
        /// <summary>
        /// Deletes each file GetFiles returns for the path, then marks the stored choice as not
        /// downloaded. It returns true, and any exception propagates.
        /// </summary>
        public static bool DeleteBook(int iD, string path, IFile fileSystem)
        {
            // Files are deleted before the database flag changes.
            foreach (String f in fileSystem.GetFiles(path))
            {
                fileSystem.DeleteFile(f);
            }
            //Not to be re-loaded...
            var bookChoice = new SQLiteDAC().ReadBookChoice(iD);
            bookChoice.IsDownloaded = false;
            SQLiteDAC.WriteBookChoice(bookChoice);

            return true;
        }

        /// <summary>
        /// Public and static, so any code can replace the cached sizes.
        /// </summary>
        public static FontSizes _fontSizes = null;
        /// <summary>
        /// Loaded once from SQLite and kept for the process lifetime; an empty FontSizes is used
        /// when nothing is stored.
        /// </summary>
        public static FontSizes FontSizes
        {
            get
            {
                if (_fontSizes == null)
                {
                    _fontSizes = SQLiteDAC.ReadFonts();
                    if (_fontSizes == null)
                    {
                        _fontSizes = new FontSizes();
                    }
                }
                return _fontSizes;
            }
        }


        /// <summary>
        /// Sizes for the given book under the user's font for that book's language.
        /// </summary>
        public static Dictionary<Common.Enums.TextSetting, float> GetFontSizes(Book book)
        {
            return FontSizes.GetFontSizes(book.ID, BaseViewModel.CurrentUserViewModel.GetFontForLanguage((Common.Enums.Language)book.LanguageID));
        }

        /// <summary>
        /// One setting's size for the given book and the user's font for its language.
        /// </summary>
        public static float GetFontSize(TextSetting setting, Book book)
{
    return FontSizes.GetFontSize(book.ID, setting, BaseViewModel.CurrentUserViewModel.GetFontForLanguage((Common.Enums.Language)book.LanguageID));
}

               
        /// <summary>
        /// Uses the current book when none is given and returns -1 when there is none. TextOnly or
        /// TextAndImage is chosen from the static BookViewState, even for another book.
        /// </summary>
        public static float GetFontSize(Book book = null)
{
    if (book == null)
    {
        if (_currentBook == null) return -1.0f;
        book = _currentBook;
    }
    
    // The static view state, with its overrides, decides which setting is read.
    return FontSizes.GetFontSize(book.ID,  BookViewState == BookViewState.TextOnly ? TextSetting.TextOnly : TextSetting.TextAndImage, BaseViewModel.CurrentUserViewModel.GetFontForLanguage((Common.Enums.Language)book.LanguageID));
}

		/// <summary>
		/// None when neither a book is given nor one is loaded; otherwise the user's setting for
		/// the book's language.
		/// </summary>
		public Common.Enums.SyllablesColorType GetSyllablesColorType(Book book = null)
        {
			if (book == null)
			{
				if (_currentBook == null) return Common.Enums.SyllablesColorType.None;
				book = _currentBook;
			}

			return BaseViewModel.CurrentUserViewModel.GetSyllablesColorTypeForLanguage((Common.Enums.Language)book.LanguageID);
		}

        /// <summary>
        /// The setter stores the size for the current view's text setting through SetFontSize.
        /// </summary>
        public static float CurrentFontSize
{
    get
    {
        return GetFontSize(null);
    }
    set
    {
        SetFontSize(value);
    }
}
        /// <summary>
        /// Both the getter and the setter need a loaded book; without one they throw.
        /// </summary>
        public static float CurrentFontSizeTextAndImage
{
    get
    {
        return GetFontSize(TextSetting.TextAndImage, _currentBook);
    }
    set
    {
        SetFontSize(TextSetting.TextAndImage, _currentBook.ID, BaseViewModel.CurrentUserViewModel.GetFontForLanguage((Common.Enums.Language)_currentBook.LanguageID), value);
    }
}
        /// <summary>
        /// Same as the text-and-image property but for the text-only setting.
        /// </summary>
        public static float CurrentFontSizeTextOnly
{
    get
    {
        return GetFontSize(TextSetting.TextOnly, _currentBook);
    }
    set
    {
        SetFontSize(TextSetting.TextOnly, _currentBook.ID, BaseViewModel.CurrentUserViewModel.GetFontForLanguage((Common.Enums.Language)_currentBook.LanguageID), value);
    }
}

        /// <summary>
        /// The getter picks the flag for the current orientation and returns false with no book.
        /// The setter writes the flag for landscape, or for portrait otherwise, persists the book's
        /// font flags and updates the chooser.
        /// </summary>
        public static bool CurrentIsSetBigSize
        {
            get
            {
                if (_currentBook != null)
                {
                    if (CurrentOrientation == Orientation.Landscape)
                        return _currentBook.LandscapeIsSetBigSize;
                    else if (CurrentOrientation == Orientation.Portrait)
                        return _currentBook.PortraitIsSetBigSize;
                }
                return false;

            }
            // Needs a loaded book.
            set
            {
                if (CurrentOrientation == Orientation.Landscape)
                    _currentBook.LandscapeIsSetBigSize = value;
                else 
                    _currentBook.PortraitIsSetBigSize = value;

                //write records
                SQLiteDAC.UpdateBookFonts(_currentBook);
                BookChooserViewModel.UpdateBCVM(_currentBook);
            }
        }

        /// <summary>
        /// Title size for the current book; -1 when none is loaded.
        /// </summary>
        public static float CurrentTitleFontSize
        {
            get
            {
                return GetTitleFontSize(null);
            }
            set
            {
                SetTitleFontSize(value);
            }
        }

        /// <summary>
        /// Defaults to the current book, returning -1 when there is none.
        /// </summary>
        public static float GetTitleFontSize(Book book = null)
        {
            if (book == null)
            {
                if (_currentBook == null) return -1.0f;
                book = _currentBook;
            }
            return FontSizes.GetFontSize(book.ID, TextSetting.Title, BaseViewModel.CurrentUserViewModel.GetFontForLanguage((Common.Enums.Language)book.LanguageID));
        }

        /// <summary>
        /// Stores the size for the current view's setting. Fonts are written to SQLite and the
        /// dirty flag cleared only when FontSizes reports a change. Errors are logged and give
        /// false.
        /// </summary>
        public static bool SetFontSize(float size)
        {
            try
            {                                           
                // A false result from FontSizes leaves the database untouched.
                if (FontSizes.SetFontSize(_currentBook.ID,  BookViewState == BookViewState.TextOnly ? TextSetting.TextOnly : TextSetting.TextAndImage, BaseViewModel.CurrentUserViewModel.GetFontForLanguage((Common.Enums.Language)_currentBook.LanguageID), size))
                {
                    SQLiteDAC.WriteFonts(FontSizes);
                    FontSizes.IsDirty = false;
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                LogMessage("SetFontSize err: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Same flow as SetFontSize, for the title setting.
        /// </summary>
        public static bool SetTitleFontSize(float size)
        {
            try
            {
                if (FontSizes.SetFontSize(_currentBook.ID, TextSetting.Title, BaseViewModel.CurrentUserViewModel.GetFontForLanguage((Common.Enums.Language)_currentBook.LanguageID), size))
                {
                    SQLiteDAC.WriteFonts(FontSizes);
                    FontSizes.IsDirty = false;
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                LogMessage("SetTitleFontSize err: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// An explicit overload for any book, setting and font, with the same persist-on-change
        /// rule.
        /// </summary>
        public static bool SetFontSize(Common.Enums.TextSetting setting,  int bookID, Common.Enums.Font font,  float size)
{
    try
    {
        if (FontSizes.SetFontSize(bookID, setting, font, size))
        {
            SQLiteDAC.WriteFonts(FontSizes);
            FontSizes.IsDirty = false;
            return true;
        }
        return false;
    }
    catch (Exception e)
    {
        LogMessage("SetFontSize2 err: " + e.Message);
        return false;
    }
}
        #endregion

        /// <summary>
        /// Pairs of values; the second item is compared with the current page index.
        /// </summary>
        public List<(int, int)> PagesAlowedForRewriting = new List<(int, int)>();

        /// <summary>
        /// True when any pair has a positive first item and a second item equal to the current
        /// index. For example, (1, 3) on page 3 gives true and (0, 3) gives false.
        /// </summary>
        public bool IsCurrentPageRewritingEnable
        {
            get
            {
                
                return PagesAlowedForRewriting.Any(s => s.Item1 > 0 && s.Item2 == this.CurrentPageIndex);
            }
        }
    }
}
