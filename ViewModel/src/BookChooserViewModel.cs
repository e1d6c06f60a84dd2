/*
 * Runs the book chooser screen. It keeps caches of book-choice view models, keyed by language,
 * then reading level, then book ID, and fills them from the local SQLite store. It merges book
 * records fetched from the web service into that store and downloads accessible books on one
 * background worker thread. The constructor records the sign-in, restores the saved language and
 * level, and calls ChangeLanguage, which runs Init. Init loads local books and then runs
 * CheckForBookDownloads on a thread-pool task, which queues books for the worker. The caches, the
 * queue and the events are static, so every instance and the worker share them.
 */
using MobileDAL;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;

using Newtonsoft.Json.Linq;

using Common;
using Common.Enums;
using Model;

namespace ViewModel
{
    /// <summary>
    /// Most state here is static and outlives any one instance. The constructor clears the shared
    /// caches and stores itself in _currentVM, so static entry points such as InvokeBooksChanged
    /// can call back into the newest instance.
    /// </summary>
    public class BookChooserViewModel : BaseViewModel, ILanguageStripDelegate
    {
        #region Data Members
        /// <summary>
        /// These colour strings are public static fields and not constants, so any caller can
        /// reassign them for every chooser at once.
        /// </summary>
        public static string StrLevelBackColor = Common.Colors.Gray;
        public static string StrBlackColor = Common.Colors.Black;
        public static string StrWhiteColor = Common.Colors.highlightWhite;
        public static string StrCorrectColor = Common.Colors.belveDexGreen;
        public static string StrIncorrectColor = Common.Colors.belveDexRed;
        public static string StrClickedColor = Common.Colors.Gray;

        private string _documentsPath = "";
        /// <summary>
        /// The warning text is looked up once, when the instance is created.
        /// </summary>
        public string StrSpaceWarning = LocalizedString("bookChooserVM_SpaceWarning");

        /// <summary>
        /// Starts as German and is replaced by each ChangeLanguage call. CheckForBookDownloadsNow
        /// copies this value into the user's CurrentLanguageID before it asks the server for books.
        /// </summary>
        private int _selectedLanguageID { get; set; } = (int)Language.German;

        /// <summary>
        /// Replaced by each new instance's constructor, so it always belongs to the latest chooser.
        /// </summary>
        public static MentorNotificationViewModel MentorNotificationVM;

        private IFile _fileSystem;
        private int _displayLevel;
        /// <summary>
        /// Set in the constructor. InvokeBooksChanged uses it to start a download check from static
        /// code, so it points at the chooser constructed last.
        /// </summary>
        private static BookChooserViewModel _currentVM;
        /// <summary>
        /// Holds level-to-book-list data as read from SQLite by GetLocalBooks, and is replaced on
        /// each call. The view model caches, not this field, are what callers query.
        /// </summary>
        private Dictionary<int, List<BookChoice>> _bookChoices;
        /// <summary>
        /// Makes the mentor notification fire at most once per instance. It is set only when a
        /// handler was attached, so an Init with no subscriber lets a later Init try again.
        /// </summary>
        private bool _shownMentorWarning = false;
        /// <summary>
        /// Filled by InitFrames. GetFrame indexes it directly, so asking for a control before
        /// InitFrames, or for a control InitFrames did not add, throws.
        /// </summary>
        private Dictionary<Controls, VMRectangle> _frames;

        /// <summary>
        /// One worker thread for the whole process. StartDownloads creates it on first use and
        /// never replaces it.
        /// </summary>
        private static Thread _downloadThread;
        /// <summary>
        /// A plain LinkedList that the check task, immediate-download callers and the worker all
        /// touch. Every add or remove in this class locks on the list itself. Level-wide checks
        /// append at the tail and AddBookForImmediateDownload inserts at the head, so that book is
        /// taken next.
        /// </summary>
        public static LinkedList<BookChoice> DownloadBookQueue { get; set; } = new LinkedList<BookChoice>();
        

        /// <summary>
        /// Book IDs that are queued but not yet started. Only the keys matter, and the value
        /// written is always 0. Download and DownloadZip remove an ID when they begin work on that
        /// book.
        /// </summary>
        public static ConcurrentDictionary<int, byte> WaitingForDownloadBooks { get; set; } = new ConcurrentDictionary<int, byte>();
        /// <summary>
        /// Book IDs whose download has begun. Download and DownloadZip add an ID before fetching,
        /// and the worker removes it after each attempt, whether or not the attempt succeeded.
        /// </summary>
        public static HashSet<int> DownloadingBooks { get; set; } = new HashSet<int>();

        // look up dictionary of bvm.ID, bvm
        private static ConcurrentDictionary<Language, ConcurrentDictionary<int, ConcurrentDictionary<int, BookChoiceViewModel>>> bookChoiceViewModelDictionary = new ConcurrentDictionary<Language, ConcurrentDictionary<int, ConcurrentDictionary<int, BookChoiceViewModel>>>();
        /// <summary>
        /// Same shape as the library cache: language, then level, then book ID, then view model. It
        /// holds test books. GetLocalBooks fills only the library cache, while lookups, download
        /// updates and UpdateBCVM consult both.
        /// </summary>
        private static ConcurrentDictionary<Language, ConcurrentDictionary<int, ConcurrentDictionary<int, BookChoiceViewModel>>> testBookChoiceViewModelDictionary = new ConcurrentDictionary<Language, ConcurrentDictionary<int, ConcurrentDictionary<int, BookChoiceViewModel>>>();

        /// <summary>
        /// Set to the current UTC time at the start of each online download check.
        /// </summary>
        private static DateTime BooksLastUpdatedDT { get; set; } = DateTime.MinValue;


        /// <summary>
        /// The initial value is read once, when the type is initialised. The constructor,
        /// ChangeLanguage and ChangeLevel overwrite it later.
        /// </summary>
        public static int CurrentDisplayLevel { get; set; } = BaseViewModel.CurrentReadingLevel;
        public static List<int> AvailableLevels { get; set; } = new List<int>();

        /// <summary>
        /// Raised by ChangeLanguage, ChangeLevel and InitLevel after CurrentDisplayLevel is
        /// settled, so handlers can redraw the level strip and book list.
        /// </summary>
        public static event LevelChangedHandler LevelChanged;
        public delegate void LevelChangedHandler();

        /// <summary>
        /// A handler receives -1 when the whole list may have changed. It receives a book ID when
        /// only that book changed, for example when it was re-marked for download or finished
        /// downloading.
        /// </summary>
        public static event BooksChangedHandler BooksChanged;
        public delegate void BooksChangedHandler(int id = -1);

        /// <summary>
        /// Raised when a check ends, including the early return when the device is offline. It is
        /// not raised if the final queueing block throws first.
        /// </summary>
        public static event EndCheckBooksDownloadsHandler EndCheckBooksDownloads;
        public delegate void EndCheckBooksDownloadsHandler();

        /// <summary>
        /// Raised by Download and DownloadZip when free space is below what they need. The download
        /// then returns false without fetching anything.
        /// </summary>
        public event SpaceWarningHandler SpaceWarning;
        public delegate void SpaceWarningHandler();

        public enum LevelStatus
        {
            Standard,
            Selected,
            Adjacent
        }

        /// <summary>
        /// Raised from Init the first time the mentor notification status is anything other than
        /// Yes.
        /// </summary>
        public event MentorNotificationHandler MentorNotification;
        public delegate void MentorNotificationHandler();

        /// <summary>
        /// These are the keys for _frames. InitFrames adds only btnAccount, lblLevel, progress,
        /// bookScroller, lblMyBooks, levelStrip and languageStrip, so GetFrame throws for the other
        /// members.
        /// </summary>
        public enum Controls
        {
            lblMyBooks,
            bookScroller,
            progress,
            languageStrip,
            languageDD,
            lblLevel,
            scrollDots,
            btnAccount,
            levelStrip,
            alertView,
            btnQuickLogin,
            quickLoginContainer,
            viewFullScreen,
            bookCall,
            booksSettingBtn
        }

        #endregion

        /// <summary>
        /// The order matters. The sign-in is recorded first, then the shared caches are cleared,
        /// then the reading level and saved state are restored. ChangeLanguage then reloads books
        /// and starts the background check.
        /// </summary>
        public BookChooserViewModel(string baseDir, IFile fs, double deviceWidth, double deviceHeight, IReachability reach)
        {
            // This runs first so IntroductionViewModel receives the previous login time and count
            // before they are overwritten with this sign-in.
            RecordUserSignIn();

            BookChooserViewModel._currentVM = this;
            BaseViewModel.RecheckSubsAfterLogin();
            BaseViewModel.StartInteractionMonitoring();

            // The caches are static and hold view models built with an earlier instance and its
            // file system, so they are emptied before ChangeLanguage refills them.
            BookChoiceViewModelDictionary.Clear();
            TestBookChoiceViewModelDictionary.Clear();

            BaseViewModel.DeviceHeight = deviceHeight;
            BaseViewModel.DeviceWidth = deviceWidth;

            _fileSystem = fs;
            _documentsPath = baseDir;

            // Min throws on an empty sequence, so the current language must have at least one
            // level. A negative minimum is raised to 0; for example, levels {-1, 0, 1} give
            // minLevel 0.
            int minLevel = BaseViewModel.LevelsForLanguage(BaseViewModel.CurrentLanguage).Min();
            if (minLevel < 0)
            {
                minLevel = 0;
            }
            // A child starts at their own reading level for the current language, and any other
            // user starts at the lowest level.
            if (BaseViewModel.CurrentUser.UserEnumType == UserType.Child)
            {
                BaseViewModel.CurrentReadingLevel = BaseViewModel.CurrentUser.ReadingLevelForCurrentLanguage;
            }
            else
            {
                BaseViewModel.CurrentReadingLevel = minLevel;
            }

            // An out-of-range level is reset to the minimum, not to the nearest bound. With levels
            // 0 to 10, a stored level of 12 becomes 0.
            if (BaseViewModel.CurrentReadingLevel < minLevel ||
                BaseViewModel.CurrentReadingLevel > BaseViewModel.CurrentLanguageLevels.Max())
            {
                BaseViewModel.CurrentReadingLevel = minLevel;
            }

            // The saved user state and the school's subscriptions are refreshed from SQLite before
            // any language or level decision reads them.
            UserState state = SQLiteDAC.GetUserState(BaseViewModel.CurrentUser.ID);
            if (BaseViewModel.CurrentSchool != null)
            {
                BaseViewModel.CurrentSchool.Subscriptions = SQLiteDAC.ReadSchoolSubscriptions(BaseViewModel.CurrentSchool.ID);
            }
            BaseViewModel.CurrentUser.State = state;
            BaseViewModel.CurrentUser.CurrentLanguageID = (int)BaseViewModel.CurrentLanguage;

            //generate level for current lang
            CurrentDisplayLevel = BaseViewModel.LevelsForLanguage(BaseViewModel.CurrentLanguage).Min();

            // The saved state's language wins when it is positive. For German, a stored level of 0
            // is accepted because the test is >= 0. For the other languages 0 leaves the default
            // in place; for example, GermanLevelID 0 restores level 0, while EnglishLevelID 0
            // keeps the minimum.
            if (state != null && state.LanguageID > 0)
            {
                BaseViewModel.CurrentUser.CurrentLanguageID = state.LanguageID;

                switch ((Language)BaseViewModel.CurrentUser.CurrentLanguageID)
                {
                    case Language.English:
                        if (state.EnglishLevelID > 0)
                            CurrentDisplayLevel = state.EnglishLevelID;
                        break;
                    case Language.Spanish:
                        if (state.SpanishLevelID > 0)
                            CurrentDisplayLevel = state.SpanishLevelID;
                        break;
                    case Language.German:
                        if (state.GermanLevelID >= 0)
                        {
                            CurrentDisplayLevel = state.GermanLevelID;
                        }
                        break;
                    case Language.Russian:
                        if (state.RussianLevelID > 0)
                        {
                            CurrentDisplayLevel = state.RussianLevelID;
                        }
                        break;
                    case Language.Ukranian:
                        if (state.UkrainianLevelID > 0)
                        {
                            CurrentDisplayLevel = state.UkrainianLevelID;
                        }
                        break;
                    case Language.Any:
                    default:
                        break;
                }
            }

            // SaveState is false, so restoring does not write the state back. ChangeLanguage sets
            // CurrentDisplayLevel again from the child's reading level or from the saved state,
            // and then floors it. The value picked above lasts only when neither of those applies,
            // for example when State is null.
            ChangeLanguage(BaseViewModel.CurrentUser.CurrentLanguageID, false);
            MentorNotificationVM = new MentorNotificationViewModel(deviceWidth, deviceHeight);

            PushNotificationsVM.CheckToken();

            BaseViewModel.CurrentBookChooserVM = this;

            Installation CurrentInstall = InstallationVM.Installation;

            // An empty device ID is passed when no installation record exists yet.
            InstallationVM.InitInstallation(CurrentInstall != null ? CurrentInstall.DeviceID : "", -1);

            // A failure while soft-deleting old recordings is only logged, so the chooser still
            // finishes initialising.
            try
            {
                BookRecordingViewModel.SoftDeleteOldRecs();
            }
            catch (Exception ex)
            {
                LogMessage("Init BookRecordingViewModel SoftDeleteOldRecs: " + ex.Message, LogVerbosity.Debug);
            }
        }

        /// <summary>
        /// Reads a map of user ID to (last login UTC, login count), publishes the previous values,
        /// and writes back an updated entry. An entry (t, 4) yields count 4 and time t, and stores
        /// (now, 5). A first login yields 0 and DateTime.MinValue, and stores (now, 1). Any failure
        /// is only logged.
        /// </summary>
        private void RecordUserSignIn()
        {
            try
            {
                IntroductionViewModel.UserLastLoggedIn = CurrentUser.ID;
                Dictionary<int, Tuple<DateTime, int>> dict = SQLiteDAC.ReadLastLogins();
                if (dict.ContainsKey(CurrentUser.ID))
                {
                    IntroductionViewModel.UserLoggedInCount = dict[BaseViewModel.CurrentUser.ID].Item2;
                    IntroductionViewModel.UserLastLoggedInDT = dict[BaseViewModel.CurrentUser.ID].Item1;
                    dict[CurrentUser.ID] = new Tuple<DateTime, int>(DateTime.UtcNow, dict[CurrentUser.ID].Item2 + 1);
                }
                else
                {
                    IntroductionViewModel.UserLoggedInCount = 0;
                    IntroductionViewModel.UserLastLoggedInDT = DateTime.MinValue;
                    dict.Add(CurrentUser.ID, new Tuple<DateTime, int>(DateTime.UtcNow, 1));
                }
                SQLiteDAC.WriteLastLogins(dict);
            }
            catch(Exception ex)
            {
                LogWriter.LogMessage("RecordUserSignIn error: " + ex.Message, LogVerbosity.Debug);
            }
        }

        public int SelectedLanguageID
        {
            get { return _selectedLanguageID; }
        }

        public List<ILanguage> AvailableLanguages
        {
            get
            {
                return TargetLanguages;
            }
        }

        /// <summary>
        /// Steps run in order: set the language globally, choose the display level, optionally
        /// persist state, floor the level, run Init, then raise LevelChanged. Because Init loads
        /// local books synchronously before LevelChanged fires, handlers see the cached books.
        /// Downloads continue in the background.
        /// </summary>
        public void ChangeLanguage(int langID, bool SaveState = true)
        {
            this._selectedLanguageID = langID;
            BaseViewModel.CurrentUserViewModel.User.CurrentLanguageID = langID;
            BaseViewModel.CurrentLanguage = (Language)langID;

            //set level
            if (BaseViewModel.CurrentUser.UserEnumType == UserType.Child)
            {
                // A child always gets their own reading level. Other users get the level saved for
                // that language, which may be 0 or negative until it is floored below.
                CurrentDisplayLevel = BaseViewModel.CurrentUserViewModel.User.ReadingLevelForCurrentLanguage;
            }
            else if (BaseViewModel.CurrentUser.State != null)
            {
                switch ((Language)langID)
                {
                    case Language.English:
                        CurrentDisplayLevel = BaseViewModel.CurrentUser.State.EnglishLevelID;
                        break;
                    case Language.Spanish:
                        CurrentDisplayLevel = BaseViewModel.CurrentUser.State.SpanishLevelID;
                        break;
                    case Language.German:
                        CurrentDisplayLevel = BaseViewModel.CurrentUser.State.GermanLevelID;
                        break;
                    case Language.Russian:
                        CurrentDisplayLevel = BaseViewModel.CurrentUser.State.RussianLevelID;
                        break;
                    case Language.Ukranian:
                        CurrentDisplayLevel = BaseViewModel.CurrentUser.State.UkrainianLevelID;
                        break;
                    case Language.Any:
                    default:
                        break;
                }
            }
            // BookID, ClassID and PageNum use int.MinValue to mean none. SaveUserState with isAuto
            // set skips saving while BookID is negative, so this reset also stops automatic saves
            // until a book is recorded again.
            if (SaveState)
            {
                BaseViewModel.CurrentUser.State.BookID = int.MinValue;
                BaseViewModel.CurrentUser.State.LanguageID = langID;
                if (BaseViewModel.CurrentClassViewModel == null || BaseViewModel.CurrentClassViewModel.Class == null)
                {
                    BaseViewModel.CurrentUser.State.ClassID = int.MinValue;
                }
                else
                {
                    BaseViewModel.CurrentUser.State.ClassID = BaseViewModel.CurrentClassViewModel.Class.ID;
                }
                BaseViewModel.CurrentUser.State.ModifiedDT = DateTime.UtcNow;
                BaseViewModel.CurrentUser.State.PageNum = int.MinValue;
                BaseViewModel.CurrentUserViewModel.SaveState();
            }

            // minLevel is 0 when the language has no levels and is never negative. A child below
            // the minimum is first reset to their reading level, which can itself be too low, so
            // the second check clamps again. With minimum 1 and a child reading level of 0, the
            // first check gives 0 and the second gives 1.
            int minLevel = 0;
            if (BaseViewModel.CurrentLanguageLevels.Any())
            {
                minLevel = BaseViewModel.CurrentLanguageLevels.Min() < 0 ? 0 : BaseViewModel.CurrentLanguageLevels.Min();
            }
            if (CurrentDisplayLevel < minLevel)
            {
                if (BaseViewModel.CurrentUser.UserEnumType != UserType.Child)
                    CurrentDisplayLevel = minLevel;
                else
                    CurrentDisplayLevel = BaseViewModel.CurrentUserViewModel.User.ReadingLevelForCurrentLanguage;
            }
            if (CurrentDisplayLevel < minLevel)
            {
                CurrentDisplayLevel = minLevel;
            }

            // When no Reachability object exists, the check is told it is online.
            // CheckForBookDownloadsNow still tests reachability itself.
            Init(null, BaseViewModel.Reachability != null ? BaseViewModel.Reachability.IsOnline() : true);
            LevelChanged?.Invoke();
        }

        /// <summary>
        /// Raises LevelChanged without changing any level, so views can redraw from the current
        /// values.
        /// </summary>
        public static void InitLevel()
        {
            LevelChanged?.Invoke();
        }

        /// <summary>
        /// Local books are loaded synchronously first, so the lists are usable at once. The server
        /// check then runs on a thread-pool task and may later add books and raise BooksChanged. A
        /// language of 0 or below falls back to the user's stored language.
        /// </summary>
        public void Init(string filePath, bool IsOnline)
        {
            LogMessage("user langs cnt: " + ((BelveDexUser)BaseViewModel.CurrentUser).Languages.Count.ToString(), LogVerbosity.Debug);
            //load local data first
            GetLocalBooks();

            Task.Run(() =>
            {
                CheckForBookDownloads(BaseViewModel.CurrentLanguage > 0 ? BaseViewModel.CurrentLanguage : (Language)BaseViewModel.CurrentUser.CurrentLanguageID, IsOnline);
            });

            if (!_shownMentorWarning && MentorNotificationViewModel.NotificationStatus != MentorNotificationResult.Yes)
            {
                // The flag is set only when a handler was attached, so the warning is counted as
                // shown only if something could display it.
                MentorNotification?.Invoke();
                if (MentorNotification != null)
                {
                    _shownMentorWarning = true;
                }
            }
        }
        /// <summary>
        /// Library and Test return only that cache, sorted by BookOrder. Any other type, Any
        /// included, merges both caches and then sorts the combined list. Each call builds a new
        /// list, so callers may change it freely.
        /// </summary>
        public List<BookChoiceViewModel> GetBookChoiceVMListForLevel(int level, BookType bookType = BookType.Any)
        {
            List<BookChoiceViewModel> _tempBookChoiceList = new List<BookChoiceViewModel>();

            if (bookType == BookType.Library)
            {
                _tempBookChoiceList = GetBookChoiceVMsForLevel(level).Values.OrderBy(order => order.BookChoice.BookOrder).ToList();
            }
            else if (bookType == BookType.Test)
            {
                _tempBookChoiceList = GetTestBookChoiceVMsForLevel(level).Values.OrderBy(order => order.BookChoice.BookOrder).ToList();
            }
            else
            {
                _tempBookChoiceList = GetBookChoiceVMsForLevel(level).Values.ToList();
                _tempBookChoiceList.AddRange(GetTestBookChoiceVMsForLevel(level).Values.ToList());

                _tempBookChoiceList = _tempBookChoiceList.OrderBy(order => order.BookChoice.BookOrder).ToList();
            }

            // Book IDs 1036 and 1044 are left out of every list returned here, and IsLevelComplete
            // skips them too.
            return _tempBookChoiceList.Where(s=>s.ID != 1036 && s.ID != 1044).ToList();
        }
       
        /// <summary>
        /// Uses the current language, not a parameter, and creates that language's entry on demand.
        /// For a level with no books it returns a new empty dictionary that is not stored, so
        /// anything added to it never reaches the cache.
        /// </summary>
        public ConcurrentDictionary<int, BookChoiceViewModel> GetBookChoiceVMsForLevel(int level)
        {

            Language lang = BaseViewModel.CurrentLanguage;
            if (BookChoiceViewModelDictionary == null)
            {
                bookChoiceViewModelDictionary = new ConcurrentDictionary<Language, ConcurrentDictionary<int, ConcurrentDictionary<int, BookChoiceViewModel>>>();
            }
            if (!BookChoiceViewModelDictionary.ContainsKey(lang))
            {
                BookChoiceViewModelDictionary.TryAdd(lang, new ConcurrentDictionary<int, ConcurrentDictionary<int, BookChoiceViewModel>>());
            }
            if (BookChoiceViewModelDictionary[lang].ContainsKey(level))
            {
                return BookChoiceViewModelDictionary[lang][level];
            }
            return new ConcurrentDictionary<int, BookChoiceViewModel>();
        }

        /// <summary>
        /// Ensures the current language has an entry and then returns the shared dictionary itself,
        /// not a copy, so changes made by callers affect every user of the cache.
        /// </summary>
        public static ConcurrentDictionary<Language, ConcurrentDictionary<int, ConcurrentDictionary<int, BookChoiceViewModel>>> GetBookChoiceVMDictionary()
        {

            Language lang = BaseViewModel.CurrentLanguage;
            if (BookChoiceViewModelDictionary == null)
            {
                bookChoiceViewModelDictionary = new ConcurrentDictionary<Language, ConcurrentDictionary<int, ConcurrentDictionary<int, BookChoiceViewModel>>>();
            }
            if (!BookChoiceViewModelDictionary.ContainsKey(lang))
            {
                BookChoiceViewModelDictionary.TryAdd(lang, new ConcurrentDictionary<int, ConcurrentDictionary<int, BookChoiceViewModel>>());
            }
            return BookChoiceViewModelDictionary;
        }

        /// <summary>
        /// Mirrors GetBookChoiceVMsForLevel for test books. A missing level again yields an
        /// unstored empty dictionary.
        /// </summary>
        public ConcurrentDictionary<int, BookChoiceViewModel> GetTestBookChoiceVMsForLevel(int level)
        {

            Language lang = BaseViewModel.CurrentLanguage;
            if (TestBookChoiceViewModelDictionary == null)
            {
                TestBookChoiceViewModelDictionary = new ConcurrentDictionary<Language, ConcurrentDictionary<int, ConcurrentDictionary<int, BookChoiceViewModel>>>();
            }
            if (!TestBookChoiceViewModelDictionary.ContainsKey(lang))
            {
                TestBookChoiceViewModelDictionary.TryAdd(lang, new ConcurrentDictionary<int, ConcurrentDictionary<int, BookChoiceViewModel>>());
            }
            if (TestBookChoiceViewModelDictionary[lang].ContainsKey(level))
            {
                return TestBookChoiceViewModelDictionary[lang][level];
            }
            return new ConcurrentDictionary<int, BookChoiceViewModel>();
        }
        /// <summary>
        /// A level is complete when every non-video library book in it, except IDs 1036 and 1044,
        /// reports its questions as done. A null from IsQuestionsDone counts as not done. A level
        /// with no non-video books is not complete, and any exception also gives false.
        /// </summary>
        public bool IsLevelComplete(int level)
        {
            try
            {
                bool isComplete = true;
                List<KeyValuePair<int, BookChoiceViewModel>> bcs = GetBookChoiceVMsForLevel(level).Where(s => s.Value.BookType !=  BookType.Video).ToList();

                foreach (KeyValuePair<int, BookChoiceViewModel> vm in bcs.Where(s=>s.Value.ID != 1036 && s.Value.ID != 1044))
                {
                    if (vm.Value.IsQuestionsDone() == null || !(bool)vm.Value.IsQuestionsDone())
                    {
                        isComplete = false;
                        break;
                    }
                }

                if (bcs.Count == 0)
                {
                    isComplete = false;
                }

                return isComplete;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// This overload tests the user's reading level, not the level currently displayed.
        /// </summary>
        public bool IsLevelComplete()
        {
            return IsLevelComplete(CurrentReadingLevel);
        }
        /// <summary>
        /// Raises BooksChanged and then runs a download check synchronously on the caller's thread.
        /// That call waits on the download-check lock while another check is running, and it needs
        /// a signed-in user.
        /// </summary>
        public static void InvokeBooksChanged()
        {
            BooksChanged?.Invoke();

            if (_currentVM != null)
            {
                if (BaseViewModel.CurrentUserViewModel?.User != null)
                {
                    // transferred books could need to be downloaded 
                    _currentVM.CheckForBookDownloads(BaseViewModel.CurrentLanguage, BaseViewModel.Reachability != null ? BaseViewModel.Reachability.IsOnline() : true);
                }
            }
        }

        /// <summary>
        /// The setter accepts any value, including null. The GetBookChoiceVMs methods re-create the
        /// dictionary when they find it null.
        /// </summary>
        public static ConcurrentDictionary<Language, ConcurrentDictionary<int, ConcurrentDictionary<int, BookChoiceViewModel>>> BookChoiceViewModelDictionary
        {
            get
            {
                return bookChoiceViewModelDictionary;
            }
            set
            {
                bookChoiceViewModelDictionary = value;
            }
        }

        public static ConcurrentDictionary<Language, ConcurrentDictionary<int, ConcurrentDictionary<int, BookChoiceViewModel>>> TestBookChoiceViewModelDictionary
        {
            get
            {
                return testBookChoiceViewModelDictionary;
            }
            set
            {
                testBookChoiceViewModelDictionary = value;
            }
        }

        /// <summary>
        /// Finds the cached view model by the book's language, reading level and ID, library cache
        /// first and test cache only when the library has none. It copies the font sizes for the
        /// user's font and the big-size flags into it. Listeners are told through
        /// InvokeBooksChanged only when a view model was found, and that call also triggers a
        /// download check.
        /// </summary>
        public static void UpdateBCVM(Book bvm)
        {
            BookFontSizesEntry fSizes = BookViewModel.FontSizes.GetBookFontSizesDict(bvm.ID);

            Language lang = (Language)bvm.LanguageID;
            BookChoiceViewModel bcvm = null;
            bool shouldSend = false; ;
            if (BookChoiceViewModelDictionary.ContainsKey(lang) && BookChoiceViewModelDictionary[lang].ContainsKey(bvm.ReadingLevel))
            {
                if (BookChoiceViewModelDictionary[lang][bvm.ReadingLevel].ContainsKey(bvm.ID))
                {
                    bcvm = BookChoiceViewModelDictionary[lang][bvm.ReadingLevel][bvm.ID];
                    Font userFont = BaseViewModel.CurrentUserViewModel.GetFontForLanguage((Language)bvm.LanguageID);
                    bcvm.BookChoice.LandscapeFontSize = fSizes.GetFontSize(TextSetting.BigText, userFont);
                    bcvm.BookChoice.TitleLandscapeFontSize = fSizes.GetFontSize(TextSetting.TitleText, userFont);
                    bcvm.BookChoice.LandscapeFontSizeTextOnly = fSizes.GetFontSize(TextSetting.TextOnly, userFont);
                    bcvm.BookChoice.LandscapeIsSetBigSize = bvm.LandscapeIsSetBigSize;
                    bcvm.BookChoice.PortraitIsSetBigSize = bvm.PortraitIsSetBigSize;
                    BookChoiceViewModelDictionary[lang][bvm.ReadingLevel][bvm.ID] = bcvm;

                    shouldSend = true;
                }
            }
            if (bcvm == null && TestBookChoiceViewModelDictionary.ContainsKey(lang) && TestBookChoiceViewModelDictionary[lang].ContainsKey(bvm.ReadingLevel))
            {
                if (TestBookChoiceViewModelDictionary[lang][bvm.ReadingLevel].ContainsKey(bvm.ID))
                {
                    bcvm = TestBookChoiceViewModelDictionary[lang][bvm.ReadingLevel][bvm.ID];
                    Font userFont = BaseViewModel.CurrentUserViewModel.GetFontForLanguage((Language)bvm.LanguageID);
                    bcvm.BookChoice.LandscapeFontSize = fSizes.GetFontSize(TextSetting.BigText, userFont);
                    bcvm.BookChoice.TitleLandscapeFontSize = fSizes.GetFontSize(TextSetting.TitleText, userFont);
                    bcvm.BookChoice.LandscapeFontSizeTextOnly = fSizes.GetFontSize(TextSetting.TextOnly, userFont);
                    bcvm.BookChoice.LandscapeIsSetBigSize = bvm.LandscapeIsSetBigSize;
                    bcvm.BookChoice.PortraitIsSetBigSize = bvm.PortraitIsSetBigSize;
                    TestBookChoiceViewModelDictionary[lang][bvm.ReadingLevel][bvm.ID] = bcvm;

                    shouldSend = true;
                }
            }

            if (shouldSend)
            {
                InvokeBooksChanged();
            }
        }

        /// <summary>
        /// Reads every stored book, for all languages, and files each one under its LanguageID and
        /// the level key it came from. Existing view models are kept, so their BookChoice objects
        /// are not replaced here; only new IDs get new view models. An error inside one level is
        /// logged, and the remaining levels are still processed.
        /// </summary>
        private void GetLocalBooks()
        {
            _bookChoices = SQLiteDAC.ReadBookChoices();
            var levels = _bookChoices.Keys.ToList();
            foreach (int level in levels)
            {
                try
                {
                    foreach (BookChoice bc in _bookChoices[level])
                    {
                        Language lang = (Language)bc.LanguageID;

                        if (!BookChoiceViewModelDictionary.ContainsKey(lang))
                        {
                            var levelDict = new ConcurrentDictionary<int, ConcurrentDictionary<int, BookChoiceViewModel>>();
                            BookChoiceViewModelDictionary.TryAdd(lang, levelDict);
                        }

                        if (!BookChoiceViewModelDictionary[lang].ContainsKey(level))
                        {
                            var bookDict = new ConcurrentDictionary<int, BookChoiceViewModel>();
                            BookChoiceViewModelDictionary[lang].TryAdd(level, bookDict);
                        }

                        if (!BookChoiceViewModelDictionary[lang][level].ContainsKey(bc.ID))
                        {
                            BookChoiceViewModel bvc = new BookChoiceViewModel(bc, _documentsPath, this, _fileSystem);
                            BookChoiceViewModelDictionary[lang][level].TryAdd(bc.ID, bvc);
                        }
                    }
                }
                catch(Exception ex)
                {
                    LogMessage("GetLocalBooks error: " + ex.Message, LogVerbosity.Debug);
                }
            }
        }

        /// <summary>
        /// Scans every language and level of the library cache, then the test cache, and returns
        /// the first view model with this ID. It returns null when none matches or when the scan
        /// throws.
        /// </summary>
        public static BookChoiceViewModel GetBookChoiceVMsForBookID(int bookID)
        {
            try
            {
                foreach(var levels in BookChoiceViewModelDictionary.Values)
                {
                    foreach (var booksByID in levels.Values)
                    {
                        if (booksByID.ContainsKey(bookID))
                        {
                            return booksByID[bookID];
                        }
                    }
                }
                foreach (var levels in TestBookChoiceViewModelDictionary.Values)
                {
                    foreach (var booksByID in levels.Values)
                    {
                        if (booksByID.ContainsKey(bookID))
                        {
                            return booksByID[bookID];
                        }
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                LogMessage("Error in GetBookChoiceVMsForBookID: " + ex.Message, LogVerbosity.Debug);
            }

            return null;
        }

        #region Frames

        /// <summary>
        /// Frames are fixed fractions of the screen size. For a 1024 by 768 screen the btnAccount
        /// arguments are 114, 59, 114, 59; lblLevel gets 709 as its second value (768 - 59); and
        /// bookScroller gets 0, 192, 1024, 461. levelStrip and languageStrip are not rounded, for
        /// example 614.4 and 153.6. Each call replaces the whole dictionary.
        /// </summary>
        public void InitFrames(double screenX, double screenY)
        {

            _frames = new Dictionary<Controls, VMRectangle>();

            _frames.Add(Controls.btnAccount, new VMRectangle(
                                                Math.Round(screenX / 9),
                                                Math.Round((screenY / 13)),
                                                Math.Round(screenX / 9), Math.Round((screenY / 13))));

            _frames.Add(Controls.lblLevel, new VMRectangle(
                                                Math.Round(screenX / 9),
                                                screenY - Math.Round((screenY / 13)),
                                                Math.Round(screenX / 9), Math.Round((screenY / 13))));

            _frames.Add(Controls.progress, new VMRectangle(
                                                Math.Round(screenX / 9) * 2,
                                                screenY - Math.Round((screenY / 13)),
                                                Math.Round(screenX / 9), Math.Round((screenY / 13))));

            _frames.Add(Controls.bookScroller, new VMRectangle(
                                                0,
                                                Math.Round((double)(screenY / 4)),
                                                screenX, Math.Round((double)(screenY * .6))));

            _frames.Add(Controls.lblMyBooks, new VMRectangle(
                                                0,
                                                Math.Round(screenY / 13),
                                                screenX, Math.Round(screenY / 6)));

            _frames.Add(Controls.levelStrip, new VMRectangle(
                                                0,
                                                screenY * 0.8,
                                                screenX, screenY * 0.2));

            _frames.Add(Controls.languageStrip, new VMRectangle(
                                                screenX * 0.7,
                                                screenY * 0.01,
                                                screenX * 0.3, screenY * 0.1));
        }
        public VMRectangle GetFrame(Controls control)
        {
            return _frames[control];
        }
        #endregion
        #region Book Download Stuff
        /// <summary>
        /// Static, so checks started by different instances also run one at a time.
        /// </summary>
        private static readonly object _checkDownloadsLock = new object();

        /// <summary>
        /// The chooser's start, its language selector and a subscription refresh each ask for a
        /// check on threads of their own; the checks run one at a time, so that one book is not
        /// written twice and the worker thread is started once.
        /// </summary>
        private void CheckForBookDownloads(Language language, bool isOnline)
        {
            lock (_checkDownloadsLock)
            {
                CheckForBookDownloadsNow(language, isOnline);
            }
        }

        /// <summary>
        /// The live reachability test comes first, whatever isOnline says, and offline still ends
        /// with EndCheckBooksDownloads. When isOnline is false but the device is reachable, the
        /// server is not asked, yet books already stored in SQLite are still queued for download.
        /// </summary>
        private void CheckForBookDownloadsNow(Language language, bool isOnline)
        {
            if (!BaseViewModel.Reachability.IsOnline())
            {
                EndCheckBooksDownloads?.Invoke();
                return;
            }
            List<BookChoice> webBCs = new List<BookChoice>();
           
            if (isOnline)
            {
                // Before fetching, the user's language is set to the chooser's selection, and the
                // stored word-data dates for that language are copied out. dictionaryJson is
                // passed by ref, so after the call it may hold the server's newer dates, which are
                // then compared with these copies.
                BooksLastUpdatedDT = DateTime.UtcNow;
                EvdeLixClient ms = new EvdeLixClient();
                if (BaseViewModel.CurrentBookChooserVM != null)
                {
                    BaseViewModel.CurrentUserViewModel.User.CurrentLanguageID = CurrentBookChooserVM.SelectedLanguageID;
                }
                DictionaryJSON dictionaryJson = SQLiteDAC.GetDateDictionaryJSON(BaseViewModel.CurrentUserViewModel.User.CurrentLanguageID);
                DateTime bookJSONDT = dictionaryJson.BookJSONDT;
                DateTime mappingsJSONDT = dictionaryJson.MappingsJSONDT;
                DateTime dictionaryJSONDT = dictionaryJson.DictionaryJSONDT;

                dictionaryJson.AtomType = WordAtomType.xWord;
                dictionaryJson.AtomTypeID = (int)WordAtomType.xWord;

                webBCs = ms.GetBookChoicesWithTokens(BaseViewModel.CurrentUserViewModel.User as BelveDexUser, ref dictionaryJson);

                if (dictionaryJson != null)
                {
                    // The three word-data files are saved on another task, each only when the
                    // server date is more than a second newer than the stored one. Stored
                    // 10:00:00.4 and server 10:00:01.0 do not save, since 10:00:01.4 is not
                    // earlier; a server date of 10:00:02 does.
                    Task.Run(() =>
                    {
                        if (bookJSONDT.AddSeconds(1) < dictionaryJson.BookJSONDT)
                        {
                            SaveBookJSON(dictionaryJson);
                        }
                        if (mappingsJSONDT.AddSeconds(1) < dictionaryJson.MappingsJSONDT)
                        {
                            SaveWordAtomMapJSON(dictionaryJson);
                        }

                        if (dictionaryJSONDT.AddSeconds(1) < dictionaryJson.DictionaryJSONDT)
                        {
                            SaveWordDictionaryJSON(dictionaryJson);
                        }
                    });
                }

                // When home access is active, listeners are told at once, before the local merge
                // below.
                if (HomeAccessViewModel.IsHAActive)
                {
                    BooksChanged?.Invoke();
                }
            }

            // Each server book is matched to a local row by ID, across all levels. If the content
            // date is more than a minute newer, the server record replaces the row and is marked
            // not downloaded, so it will be fetched again. If only the record date is newer, the
            // row is replaced but keeps its downloaded flag. Otherwise a differing trimmed
            // WritingTask is copied over. No match inserts the book as not downloaded.
            Dictionary<int, List<BookChoice>> dictBcs = SQLiteDAC.ReadBookChoices();

            bool localUpdated = false, localDeleted = false;
            
            if (webBCs != null && webBCs.Count > 0)
            {
                foreach (BookChoice webBC in webBCs)
                {
                    bool match = false;
                    try
                    {
                        foreach (int level in dictBcs.Keys)
                        {
                            int len = dictBcs[level].Count;
                            for (int i = 0; i < len; i++)
                            {
                                BookChoice localBC = dictBcs[level][i];

                                if (localBC.ID == webBC.ID)
                                {
                                    match = true;
                                    DateTime local = localBC.ModifiedDate;
                                    localDeleted = false;
                                    // A local ModifiedDate in year 3000 or later never takes this
                                    // branch. The one-minute margin ignores small clock
                                    // differences: local 09:00 and server 09:00:45 do not
                                    // re-download, while server 09:02 does.
                                    if (local.Year < 3000 && webBC.ModifiedDate > local.AddMinutes(1))
                                    {
                                        webBC.IsDownloaded = false;
                                        localBC.IsDownloaded = false;
                                        localBC = webBC;
                                        LogMessage("TimestamperID: " + localBC.TimestamperID, LogVerbosity.Debug);
                                        dictBcs[level][i] = localBC;
                                        SQLiteDAC.WriteBookChoice(localBC);
                                        // The cache is indexed directly. If the view model is
                                        // missing, this throws after the SQLite row was already
                                        // written, and the per-book catch below logs it and moves
                                        // on to the next server book.
                                        BookChoiceViewModelDictionary[(Language)localBC.LanguageID][localBC.ReadingLevel][localBC.ID].IsDownloaded = false;
                                        BooksChanged?.Invoke(localBC.ID);
                                        // localDeleted records that this match was already
                                        // handled. It blocks the WritingTask branch and is reset
                                        // on the next matching row. The break leaves only the row
                                        // loop of this level.
                                        localDeleted = true;
                                        break;
                                    }
                                    else if (webBC.ModifiedRecordDate > localBC.ModifiedRecordDate.AddMinutes(1))
                                    {
                                        bool localDL = localBC.IsDownloaded;
                                        webBC.IsDownloaded = localDL;
                                        localBC = webBC;
                                        LogMessage("TimestamperID: " + localBC.TimestamperID, LogVerbosity.Debug);
                                        dictBcs[level][i] = localBC;
                                        SQLiteDAC.WriteBookChoice(localBC);
                                        BookChoiceViewModelDictionary[(Language)localBC.LanguageID][localBC.ReadingLevel][localBC.ID].IsDownloaded = localDL;
                                        BooksChanged?.Invoke(localBC.ID);
                                        localDeleted = true;
                                        break;
                                    }
                                    else if (!localDeleted && (localBC.WritingTask.Trim() != webBC.WritingTask.Trim()))
                                    {
                                        // Check for stale WritingTask from Outcomes; force update if the WritingTask is a mismatch 

                                        localBC.WritingTask = webBC.WritingTask.Trim();
                                        dictBcs[level][i] = localBC;
                                        SQLiteDAC.WriteBookChoice(localBC);
                                        localDeleted = true;
                                        break;
                                    }
                                }
                            }
                        }
                        // Only a successful insert sets localUpdated, which later rebuilds the
                        // caches so the new book gets a view model.
                        if (!match)
                        {
                            webBC.IsDownloaded = false;
                            if (SQLiteDAC.WriteBookChoice(webBC))
                            {
                                localUpdated = true;
                            }
                        }
                    }
                    catch(Exception ex)
                    {
                        LogMessage("Books update error: " + ex.Message, LogVerbosity.Debug);
                    }
                }
            }

            try
            {
                // New rows are turned into view models before listeners are told, so a
                // BooksChanged handler can find them in the cache.
                if (localUpdated)
                {
                    GetLocalBooks();
                    BooksChanged?.Invoke();
                }
                // The store is read again after the merge, and only the displayed level is queued.
                // Books of other levels wait for a later check or for AddBookForImmediateDownload.
                // A book may be queued twice. The worker checks the cached IsDownloaded flag
                // first, so the second entry is fetched again only while that flag is still false.
                dictBcs = SQLiteDAC.ReadBookChoices();
                if (dictBcs.ContainsKey(CurrentDisplayLevel))
                {
                    foreach (BookChoice thisBC in dictBcs[CurrentDisplayLevel])
                    {
                        if (!thisBC.IsDownloaded && ShouldDownloadBook(thisBC) && thisBC.LanguageID == (int)language)
                        {
                            lock (DownloadBookQueue) { DownloadBookQueue.AddLast(thisBC); }
                            WaitingForDownloadBooks.TryAdd(thisBC.ID, 0);
                        }
                    }
                }

                StartDownloads();

                EndCheckBooksDownloads?.Invoke();
            }
            catch (Exception ex)
            {
                LogMessage("CheckForBookDownloads error: " + ex.Message, LogVerbosity.Debug);
            }

        }

        /// <summary>
        /// Looks the book up in SQLite, not in the caches, and places it at the head of the queue
        /// so the worker takes it next. It returns true only when the book was found, is not yet
        /// downloaded, passes IsAccessible and was queued without error.
        /// </summary>
        public bool AddBookForImmediateDownload(int bookID)
        {
            BookChoice bc = null;
            foreach(var list in SQLiteDAC.ReadBookChoices().Values)
            {
                if (list != null)
                {
                    foreach (BookChoice book in list)
                    {
                        if (book != null && book.ID == bookID)
                        {
                            bc = book;
                            break;
                        }
                    }
                }
            }
            if (bc != null && !bc.IsDownloaded && ShouldDownloadBook(bc))
            {
                try
                {
                    lock (DownloadBookQueue) { DownloadBookQueue.AddFirst(bc); }
                    WaitingForDownloadBooks.TryAdd(bc.ID, 0);
                    StartDownloads();
                    return true;
                }
                catch (Exception ex)
                {
                    LogMessage("AddBookForImmediateDownload err: " + ex.Message, LogVerbosity.Debug);
                }
            }

            return false;
        }

        /// <summary>
        /// With a subscription for the book's language, or for a video, any non-child may open
        /// every book. A child may open the first book of a list, or any book while the displayed
        /// level is not above their reading level. Without a subscription, only first-in-list books
        /// are open. A subscribed child at reading level 3 viewing level 4 gets only first-in-list
        /// books.
        /// </summary>
        public bool IsAccessible(BookChoice _bookChoice)
        {
            bool isChild = BaseViewModel.CurrentUser.UserEnumType == UserType.Child;
            if (IsUserSubscribedByLanguage((Language)_bookChoice.LanguageID) || _bookChoice.BookType == BookType.Video)
            {
                return (!isChild || _bookChoice.IsFirstInList || !(CurrentDisplayLevel > BaseViewModel.CurrentUser.ReadingLevelForCurrentLanguage));
            }
            else
            {
                //block all for no sub unless first in list
                return _bookChoice.IsFirstInList;
            }
        }

        /// <summary>
        /// Requires a subscription for the current language, and for a child, a level no higher
        /// than their reading level. A child at reading level 2 can open level 2 but not level 3.
        /// </summary>
        public bool IsLevelAccessible(int level)
        {
            bool isChild = BaseViewModel.CurrentUser.UserEnumType == UserType.Child;
            return IsUserSubscribedByLanguage(BaseViewModel.CurrentLanguage) && (!isChild || !(level > BaseViewModel.CurrentUser.ReadingLevelForCurrentLanguage));
        }

        /// <summary>
        /// A book is downloaded under the same rule that lets the user open it.
        /// </summary>
        private bool ShouldDownloadBook(BookChoice bc)
        {
            return IsAccessible(bc);
        }

        /// <summary>
        /// The worker loop runs until it meets a null queue entry. It takes the head under the
        /// lock, removes it, and skips the book if its cached IsDownloaded flag is set. Otherwise
        /// it picks the per-file or zip download and, on success, records the download in SQLite
        /// and the cache and raises BooksChanged. An empty queue or any exception makes it sleep 3
        /// seconds and try again.
        /// </summary>
        private void StartDownloads()
        {
            if (_downloadThread == null)
            {
                _downloadThread = new Thread(() =>
                {
                    while (true)

                    {
                        try
                        {
                            // The emptiness test runs without the lock. The locked First call
                            // below is what actually decides which entry is taken.
                            if (DownloadBookQueue.Any())
                            {
                                BookChoice bc = null;
                                try
                                {
                                    lock (DownloadBookQueue) { bc = DownloadBookQueue.First(); }
                                }
                                catch
                                {
                                    Thread.Sleep(3000);
                                    continue;
                                }

                                // A null entry ends the loop and the thread with it. Later
                                // StartDownloads calls see a stopped thread, not an unstarted one.
                                if (bc == null)
                                {
                                    break;
                                }
                                // The entry is removed by value under the queue lock, since a new
                                // head may be added after the First() read above. The queue is a
                                // plain LinkedList that other threads
                                // also append to, which is why the read is wrapped in its own try
                                // block with a sleep-and-retry.
                                lock (DownloadBookQueue) { DownloadBookQueue.Remove(bc); }
                                LogMessage("invoking download ", LogVerbosity.Debug);
                                bool isDownloaded = false;
                                bool found = false, foundTest = false;
                                if (BookChoiceViewModelDictionary != null &&
                                    BookChoiceViewModelDictionary.ContainsKey((Language)bc.LanguageID) &&
                                    BookChoiceViewModelDictionary[(Language)bc.LanguageID].ContainsKey(bc.ReadingLevel) &&
                                    BookChoiceViewModelDictionary[(Language)bc.LanguageID][bc.ReadingLevel].ContainsKey(bc.ID))
                                    found = true;
                                // The flag is read from the library cache first and from the test
                                // cache only when the book is not in the library. A book in
                                // neither cache is treated as not downloaded.
                                if (found)
                                {
                                    isDownloaded = BookChoiceViewModelDictionary[(Language)bc.LanguageID][bc.ReadingLevel][bc.ID].IsDownloaded;
                                }
                                else
                                {
                                    if (TestBookChoiceViewModelDictionary != null &&
                                    TestBookChoiceViewModelDictionary.ContainsKey((Language)bc.LanguageID) &&
                                    TestBookChoiceViewModelDictionary[(Language)bc.LanguageID].ContainsKey(bc.ReadingLevel) &&
                                    TestBookChoiceViewModelDictionary[(Language)bc.LanguageID][bc.ReadingLevel].ContainsKey(bc.ID))
                                        foundTest = true;
                                    if (foundTest)
                                        isDownloaded = TestBookChoiceViewModelDictionary[(Language)bc.LanguageID][bc.ReadingLevel][bc.ID].IsDownloaded;
                                }
                                if (!isDownloaded)
                                {
                                    // ZipFileSizeInBytes picks the method: below 1 uses the
                                    // per-file Download, and above 1 uses DownloadZip. A book with
                                    // size 0 is fetched file by file, while one with size
                                    // 5,000,000 comes as a single archive.
                                    if ((bc.ZipFileSizeInBytes < 1 && Download(bc)) || (bc.ZipFileSizeInBytes > 1 && DownloadZip(bc)))
                                    {
                                        LogMessage("post download " + bc.Title, LogVerbosity.Debug);
                                        bc.IsDownloaded = true;
                                        if (SQLiteDAC.WriteBookChoice(bc))
                                        {
                                            LogMessage("Updated " + bc.DirectoryName, LogVerbosity.Debug);
                                            // The cache flag is set only after SQLite confirms the
                                            // write. If the book is in neither cache, only SQLite
                                            // records it as downloaded.
                                            if (found && BookChoiceViewModelDictionary.Count > 0)
                                            {
                                                BookChoiceViewModelDictionary[(Language)bc.LanguageID][bc.ReadingLevel][bc.ID].IsDownloaded = true;
                                            }
                                            else if (foundTest && TestBookChoiceViewModelDictionary.Count> 0)
                                            {
                                                TestBookChoiceViewModelDictionary[(Language)bc.LanguageID][bc.ReadingLevel][bc.ID].IsDownloaded = true;
                                            }
                                            LogMessage("IsDownloaded=true ", LogVerbosity.Debug);
                                            BooksChanged?.Invoke(bc.ID);
                                            LogMessage("BooksChanged invoked ", LogVerbosity.Debug);
                                        }
                                    }
                                }

                                // The ID leaves DownloadingBooks after every attempt, successful
                                // or not, so views stop showing it as in progress.
                                if (DownloadingBooks.Contains(bc.ID))
                                {
                                    DownloadingBooks.Remove(bc.ID);
                                }
                            }
                            else
                            {
                                Thread.Sleep(3000);
                            }
                        }
                        catch
                        {
                            Thread.Sleep(3000);
                        }
                    }
                });
            }

            // Start is called only in the states listed here. A worker that is running, or
            // sleeping in WaitSleepJoin between polls, is left alone, so new queue entries are
            // picked up by the existing loop.
            if (_downloadThread.ThreadState == ThreadState.Suspended ||
                _downloadThread.ThreadState == ThreadState.Unstarted ||
                _downloadThread.ThreadState == ThreadState.Stopped ||
                _downloadThread.ThreadState == ThreadState.Aborted)
            {
                _downloadThread.Start();
            }
        }

        private bool isBookLocal(BookChoice book)
        {
            LogMessage("download isbooklocal", LogVerbosity.Debug);
            string path = LocalBooksPath + book.ID + ".zip";

            return _fileSystem.FileExists(path);
        }

        private bool ExtractLocalBook(BookChoice book, string path)
        {
            return false;
        }



        /// <summary>
        /// Checks free space against the archive size, then moves the ID from waiting to
        /// downloading and raises BooksChanged before any network call, so views can show progress.
        /// It fetches the archive and unpacks it into the book folder. Success requires the book's
        /// .txt file, and for non-test books also its .mp3.
        /// </summary>
        private bool DownloadZip(BookChoice book)
        {
            try
            {
                long size = _fileSystem.AvailableSpace("");
                LogMessage("Avaliable Space: " + size, LogVerbosity.Debug);

                if (size < book.ZipFileSizeInBytes)
                {
                    SpaceWarning?.Invoke();
                    return false;
                }
                LogMessage("downloadZip2", LogVerbosity.Debug);
                // The book folder is <documents>/books/<language name in lower case>/<book ID>;
                // for Spanish book 42 under "/data" it is "/data/books/spanish/42".
                string bcSpanishFile = _documentsPath + "/books/" + ((Language)book.LanguageID).ToString().ToLower() + "/" + book.ID.ToString();

                LogMessage("downloadzip 3", LogVerbosity.Debug);

                if (WaitingForDownloadBooks.ContainsKey(book.ID))
                {
                    WaitingForDownloadBooks.TryRemove(book.ID, out byte warned);
                }
                if (!DownloadingBooks.Contains(book.ID))
                {
                    DownloadingBooks.Add(book.ID);
                }
                BooksChanged?.Invoke(book.ID);
                LogMessage("download zip 4", LogVerbosity.Debug);

                if (!_fileSystem.DirectoryExists(bcSpanishFile))
                {
                    _fileSystem.CreateDirectory(bcSpanishFile);
                }

                // This return happens after the book was marked as downloading. The worker's
                // cleanup afterwards removes that mark.
                if (!BaseViewModel.Reachability.IsOnline())
                {
                    return false;
                }
                EvdeLixClient client = new EvdeLixClient();

                string deviceId = InstallationVM.Installation == null ? "" : InstallationVM.Installation.DeviceID;
                int platformID = InstallationVM.Installation == null ? (int)Settings.Platform : InstallationVM.Installation.PlatformID;

                byte[] buffer = client.GetBookZip(((Language)book.LanguageID).ToString().ToLower(), book, deviceId, platformID);
                string targetpath = _documentsPath + "/books/" + ((Language)book.LanguageID).ToString().ToLower() + "/" + book.ID + "/";
                // The SVG subfolder is created before unpacking, so archive entries under SVG/
                // have a folder to be written into.
                string svgPath = _documentsPath + "/books/" + ((Language)book.LanguageID).ToString().ToLower() + "/" + book.ID + "/SVG/";
                if (!_fileSystem.DirectoryExists(targetpath))
                {
                    _fileSystem.CreateDirectory(targetpath);
                }

                if (!_fileSystem.DirectoryExists(svgPath))
                {
                    _fileSystem.CreateDirectory(svgPath);
                }

                Unzip(buffer, targetpath);

                string audioPath = bcSpanishFile + "/" + book.ID + ".mp3";

                // Test books are accepted without an audio file. Every other type fails when the
                // mp3 is missing, even if the text file arrived.
                if (book.BookType != BookType.Test && !_fileSystem.FileExists(audioPath))
                {
                    return false;
                }
                if (_fileSystem.FileExists(bcSpanishFile + "/" + book.ID + ".txt"))
                {
                    BooksChanged?.Invoke(book.ID);
                    return true;
                }

                return false;
            }
            catch(Exception ex)
            {
                LogMessage("Books DOWNLOADZip error: " + ex.Message, LogVerbosity.Debug);
                return false;
            }
        }

        /// <summary>
        /// Each entry is read fully into memory and written to targetpath plus its stored name.
        /// Entries that would resolve outside targetpath are skipped, and an entry that fails to
        /// read or write is skipped silently. Invalid archive data throws from the ZipArchive
        /// constructor, and that reaches the caller's catch. Otherwise the result is true.
        /// </summary>
        public bool Unzip(byte[] zippedBuffer, string targetpath)
        {
            using (var stream = new MemoryStream(zippedBuffer))
            using (var archive = new ZipArchive(stream))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    try
                    {
                        using (Stream filestream = entry.Open())
                        {
                            using (var memoryStream = new MemoryStream())
                            {
                                filestream.CopyTo(memoryStream);
                                byte[] bytes = memoryStream.ToArray();
                                string filepath = targetpath + entry.FullName;
                                if (!IsInsideFolder(targetpath, filepath))
                                {
                                    continue;
                                }
                                _fileSystem.WriteAllBytes(filepath, bytes);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Both paths are made absolute, which resolves ".." segments, and the folder gets a
        /// trailing separator so that a sibling such as ".../42x" does not match ".../42". For
        /// folder "/d/books/spanish/42/", the entry "../43/a.txt" resolves to
        /// "/d/books/spanish/43/a.txt" and is rejected. The comparison is ordinal, so it is
        /// case-sensitive.
        /// </summary>
        private static bool IsInsideFolder(string folder, string path)
        {
            string baseFull = Path.GetFullPath(folder);
            if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                baseFull += Path.DirectorySeparatorChar;
            }
            return Path.GetFullPath(path).StartsWith(baseFull, StringComparison.Ordinal);
        }

        /// <summary>
        /// Builds the book from separate calls: audio first, unless IsTestBook is set, then the
        /// book data, whose page SVGs are cleaned, resized and written one file each. The whole
        /// Book object is then saved as JSON in &lt;ID&gt;.txt. Success means that .txt file
        /// exists. Without it, the files present are logged and false is returned.
        /// </summary>
        private bool Download(BookChoice book)
        {
            try
            {
                long size = _fileSystem.AvailableSpace("");
                LogMessage("Avaliable Space: " + size, LogVerbosity.Debug);

                // The total size is not known here, so a fixed minimum of 10,000,000 units of free
                // space is required.
                if (size < 10000000)
                {
                    SpaceWarning?.Invoke();
                    return false;
                }
                LogMessage("downloaad2", LogVerbosity.Debug);
                // Each folder level is created in turn: books, then the language folder, then the
                // book folder with its SVG subfolder.
                if (!_fileSystem.DirectoryExists(_documentsPath + "/books"))
                {
                    _fileSystem.CreateDirectory(_documentsPath + "/books");
                }

                if (!_fileSystem.DirectoryExists(_documentsPath + "/books/" + ((Language)book.LanguageID).ToString().ToLower()))
                {
                    _fileSystem.CreateDirectory(_documentsPath + "/books/" + ((Language)book.LanguageID).ToString().ToLower());
                }
                if (!_fileSystem.DirectoryExists(_documentsPath + "/books/" + ((Language)book.LanguageID).ToString().ToLower() + "/" + book.ID))
                {
                    _fileSystem.CreateDirectory(_documentsPath + "/books/" + ((Language)book.LanguageID).ToString().ToLower() + "/" + book.ID);
                }

                string bcSpanishFile = _documentsPath + "/books/" + ((Language)book.LanguageID).ToString().ToLower() + "/" + book.ID.ToString();
                if (!_fileSystem.DirectoryExists(bcSpanishFile))
                {
                    _fileSystem.CreateDirectory(bcSpanishFile);
                }
                if (!_fileSystem.DirectoryExists(bcSpanishFile + "/SVG"))
                {
                    _fileSystem.CreateDirectory(bcSpanishFile + "/SVG");
                }
                LogMessage("downloaad 3", LogVerbosity.Debug);

                // From this point the book counts as in progress. It leaves the waiting set, joins
                // DownloadingBooks, and listeners are told before any network call.
                if (WaitingForDownloadBooks.ContainsKey(book.ID))
                {
                    WaitingForDownloadBooks.TryRemove(book.ID, out byte warned);
                }
                if (!DownloadingBooks.Contains(book.ID))
                {
                    DownloadingBooks.Add(book.ID);
                }
                BooksChanged?.Invoke(book.ID);
                LogMessage("downloaad 4", LogVerbosity.Debug);
                _fileSystem.CreateDirectory(bcSpanishFile);

                if (!BaseViewModel.Reachability.IsOnline())
                {
                    return false;
                }
                EvdeLixClient client = new EvdeLixClient();

                if (!book.IsTestBook)
                {
                    byte[] audioBuffer = client.GetBookMP3(BaseViewModel.CurrentUserViewModel.User as BelveDexUser,
                        BaseViewModel.SurrogateUser as BelveDexUser, ((Language)book.LanguageID).ToString().ToLower(), book.ID, book.DirectoryName);
                    string audioPath = bcSpanishFile + "/" + book.ID + ".mp3";
                    _fileSystem.WriteAllBytes(audioPath, audioBuffer);
                    // The audio bytes are written and then checked on disk. A missing file stops
                    // the download before the book data is requested.
                    if (!_fileSystem.FileExists(audioPath))
                    {
                        return false;
                    }
                }

                Book bookData = new EvdeLixClient().GetBookData(book.ReadingLevel, BaseViewModel.CurrentUserViewModel.User as BelveDexUser, BaseViewModel.SurrogateUser as BelveDexUser, ((Language)book.LanguageID).ToString().ToLower(), book.ID, book.DirectoryName);
                // A null book data response fails the whole download, although the audio file may
                // already be on disk.
                if (bookData == null)
                {
                    return false;
                }
                if (bookData != null && bookData.SVGDict != null && bookData.SVGDict.Count > 0)
                {
                    foreach (string key in bookData.SVGDict.Keys)
                    {
                        // Escaped quotes (a backslash then a quote) are removed, line breaks and
                        // tabs become spaces, and any remaining backslash becomes a space. For
                        // example, "line1\r\nline2" becomes "line1 line2".
                        string strFile = bookData.SVGDict[key].Replace("\\\"", "").Replace("\r\n", " ").Replace("\r", " ").Replace("\n", " ").Replace("\t", " ").Replace("\\", " ");

                        string svgFilePath = bcSpanishFile + "/SVG/" + key;
                        // Page keys come from the server, so a key that would land outside the SVG
                        // folder is skipped and not written.
                        if (!IsInsideFolder(bcSpanishFile + "/SVG/", svgFilePath))
                        {
                            continue;
                        }
                        // Every page SVG is normalised to a 2224 x 1668 viewbox, which is a 4:3
                        // landscape frame. ResizeSVG returns null if parsing fails, and then the
                        // page is written as it came.
                        strFile = ResizeSVG(strFile, 2224, 1668) ?? strFile;
                        _fileSystem.WriteAllText(svgFilePath, strFile);
                    }
                }

                _fileSystem.WriteAllText(bcSpanishFile + "/" + book.ID + ".txt", (JsonConvert.SerializeObject(bookData)));

                if (_fileSystem.FileExists(bcSpanishFile + "/" + book.ID + ".txt"))
                {
                    return true;
                }

                string[] bookFiles = _fileSystem.GetFiles(_documentsPath + "/books/" + ((Language)book.LanguageID).ToString().ToLower() + "/" + book.ID + "/");
                string[] locFiles = _fileSystem.GetFiles(_documentsPath + "/books/" + ((Language)book.LanguageID).ToString().ToLower() + "/" + book.ID);

                foreach (string s in bookFiles)
                {
                    LogMessage("FILE: " + s, LogVerbosity.Debug);
                }

                foreach (string s in locFiles)
                {
                    LogMessage("FILE2: " + s, LogVerbosity.Debug);
                }

                return false;
            }
            catch(Exception ex)
            {
                LogMessage("Books DOWNLOAD error: " + ex.Message, LogVerbosity.Debug);
                return false;
            }
        }

        /// <summary>
        /// Null input, or text without "svg" in any letter case, is returned as it came. Only the
        /// first element named exactly "svg" is changed: x and y become "0px", width and height
        /// become "100%", and viewBox or viewport becomes "0 0 W H". For 2224 by 1668 that is "0 0
        /// 2224 1668". Parse errors return null.
        /// </summary>
        public string ResizeSVG(string SVGContent, double width, double height)
        {
            if (SVGContent == null)
            {
                return SVGContent;
            }
            if (!SVGContent.ToLower().Contains("svg"))
            {
                return SVGContent;
            }

            try
            {
                XmlDocument doc = new XmlDocument();
                // No resolver is set, so loading does not fetch any external DTD or entity the
                // text refers to.
                doc.XmlResolver = null;

                doc.LoadXml(SVGContent);

                XmlNodeList list = doc.GetElementsByTagName("svg");
                if (list != null && list.Count > 0)
                {
                    XmlNode node = list[0];
                    // RemoveNamedItem simply returns null when the attribute is absent, so this is
                    // a no-op on most files.
                    node.Attributes.RemoveNamedItem("image-rendering");
                    bool viewBox = false;
                    foreach (XmlAttribute attr in node.Attributes)
                    {

                        if (attr.Name == "x")
                        {
                            attr.Value = "0px";
                        }
                        if (attr.Name == "y")
                        {
                            attr.Value = "0px";
                        }
                        if (attr.Name == "width")
                        {
                            attr.Value = "100%";
                        }
                        if (attr.Name == "height")
                        {
                            attr.Value = "100%";
                        }
                        if (attr.Name.ToLower() == "viewbox")
                        {
                            attr.Value = "0 0 " + Math.Round(width) + " " + Math.Round(height);
                            viewBox = true;
                        }
                        if (attr.Name.ToLower() == "viewport")
                        {
                            attr.Value = "0 0 " + Math.Round(width) + " " + Math.Round(height);
                            viewBox = true;
                        }
                        if (attr.Name.ToLower() == "enable-background")
                        {
                            attr.Value = "new 0 0 " + Math.Round(width) + " " + Math.Round(height);
                        }
                        // The whole style value is replaced, so any other declarations in that
                        // style attribute are dropped along with the old enable-background.
                        if (attr.Name.ToLower() == "style" && attr.Value.ToLower().Contains("enable-background"))
                        {
                            attr.Value = "enable-background:new 0 0 " + Math.Round(width) + " " + Math.Round(height);
                        }
                    }
                    // When neither viewBox nor viewport was present, a new attribute named
                    // "viewbox", in lower case, is added with the target size.
                    if (!viewBox)
                    {
                        XmlAttribute vbox = doc.CreateAttribute("viewbox");
                        vbox.Value = "0 0 " + Math.Round(width) + " " + Math.Round(height);
                        node.Attributes.Append(vbox);
                    }
                }
                if (list != null && list.Count > 0)
                {
                    XmlNode node = list[0];
                    foreach (XmlAttribute attr in node.Attributes)
                    {

                        if (attr.Name == "width")
                        {
                            attr.Value = "100%";
                        }
                        if (attr.Name == "height")
                        {
                            attr.Value = "100%";
                        }
                    }
                }

                // The document is turned back into text through the file-system abstraction and
                // not serialised here.
                SVGContent = _fileSystem.XMLDocumentToString(doc);
                return SVGContent;
            }
            catch (Exception ex)
            {
                LogMessage("ResizeSVG Error: " + ex.Message, LogVerbosity.Debug);
                return null;
            }
        }

        #endregion
        #region Client Data Access

        /// <summary>
        /// This sets the level, optionally saves it into the user state, and raises LevelChanged.
        /// It queues no downloads itself, so books of the new level are queued by a later download
        /// check or by AddBookForImmediateDownload.
        /// </summary>
        public void ChangeLevel(int level, bool SaveState = true)
        {
            CurrentDisplayLevel = level;
            if (LevelChanged == null)
            {
                LogMessage("null levelchanged", LogVerbosity.Debug);
            }
            if (SaveState)
            {
                SaveUserState();
            }
            LevelChanged?.Invoke();
        }

        /// <summary>
        /// An automatic save is skipped while BookID is negative, which it is after any earlier
        /// save here, because each save resets BookID and PageNum to int.MinValue. The displayed
        /// level goes into the slot of the current language. Language.Any changes no level slot but
        /// still saves the other fields.
        /// </summary>
        public void SaveUserState(bool isAuto = false)
        {
            if (isAuto && CurrentUser.State.BookID < 0)
            {
                return;
            }
            BaseViewModel.CurrentUser.State.BookID = int.MinValue;
            BaseViewModel.CurrentUser.State.LanguageID = (int)BaseViewModel.CurrentLanguage;
            if (BaseViewModel.CurrentClassViewModel == null || BaseViewModel.CurrentClassViewModel.Class == null)
            {
                BaseViewModel.CurrentUser.State.ClassID = int.MinValue;
            }
            else
            {
                BaseViewModel.CurrentUser.State.ClassID = BaseViewModel.CurrentClassViewModel.Class.ID;
            }

            switch (BaseViewModel.CurrentLanguage)
            {
                case Language.English:
                    BaseViewModel.CurrentUser.State.EnglishLevelID = CurrentDisplayLevel;
                    break;
                case Language.Spanish:
                    BaseViewModel.CurrentUser.State.SpanishLevelID = CurrentDisplayLevel;
                    break;
                case Language.German:
                    BaseViewModel.CurrentUser.State.GermanLevelID = CurrentDisplayLevel;
                    break;
                case Language.Russian:
                    BaseViewModel.CurrentUser.State.RussianLevelID = CurrentDisplayLevel;
                    break;
                case Language.Ukranian:
                    BaseViewModel.CurrentUser.State.UkrainianLevelID = CurrentDisplayLevel;
                    break;
                case Language.Any:
                default:
                    break;
            }

            BaseViewModel.CurrentUser.State.ModifiedDT = DateTime.UtcNow;
            BaseViewModel.CurrentUser.State.PageNum = int.MinValue;
            BaseViewModel.CurrentUserViewModel.SaveState();
        }

        /// <summary>
        /// Only for children. The user's languages are reloaded and a set of subscribed languages
        /// is built. The loop then picks selectedLanguage: the user's stored language if it is
        /// enabled, else the last enabled one, else the current language unchanged. A subscribed
        /// selection wins. Otherwise, when the current language is not subscribed, the first
        /// subscribed language that is also one of the user's languages is used, or else lastLang
        /// or firstLang.
        /// </summary>
        public static void SetLanguageForChildUser()
        {
            if (BaseViewModel.CurrentUser.UserEnumType != UserType.Child)
                return;

            BaseViewModel.CurrentUser = SQLiteDAC.ReadUserLanguages(BaseViewModel.CurrentUser as BelveDexUser);

            List<IUserLanguage> userLangs = BaseViewModel.CurrentUser.GetLanguages();

            Language selectedLanguage = BaseViewModel.CurrentLanguage;
            int userCurrLangID = BaseViewModel.CurrentUser.CurrentLanguageID;
            Dictionary<int, Language> allowedLangs = new Dictionary<int, Language>();

            //among user langs, select a subscribed one; prefer previously-selected
            if (SubscriptionUsersByLanguage == null)
            {
                RefreshUserSubscriptionsByLanguage();
            }
            if (SubscriptionUsersByLanguage != null)
            {
                foreach (int subLangID in SubscriptionUsersByLanguage.Keys)
                {
                    if (IsUserSubscribedByLanguage((Language)subLangID))
                    {
                        if (!allowedLangs.ContainsKey(subLangID))
                        {
                            allowedLangs.Add(subLangID, (Language)subLangID);
                        }
                    }
                }
            }

            Language firstLang = Language.Any;
            Language lastLang = Language.Any;
            // firstLang is overwritten on every pass, so after the loop it holds the last language
            // reached; lastLang holds the last enabled language reached. With enabled English then
            // Spanish and a stored language of Spanish, both end as Spanish and the loop breaks
            // there. If only English is subscribed, the result is English.
            foreach (IUserLanguage userLang in userLangs)
            {
                firstLang = (Language)userLang.LanguageID;

                if (userLang.IsEnabled)
                {
                    lastLang = (Language)userLang.LanguageID;

                    selectedLanguage = (Language)userLang.LanguageID;
                    if (userLang.LanguageID == userCurrLangID)
                    {
                        break;
                    }
                }
            }

            if (allowedLangs.ContainsKey((int)selectedLanguage))
            {
                if (selectedLanguage != BaseViewModel.CurrentLanguage)
                {
                    BaseViewModel.CurrentLanguage = selectedLanguage;
                }
            }
            else if (!allowedLangs.ContainsKey((int)BaseViewModel.CurrentLanguage))
            {
                if (allowedLangs.Count > 0 && allowedLangs.Any(s => userLangs.Select(l => l.LanguageID).Contains(s.Key)))
                {
                    // This takes whichever key the dictionary yields first, not a chosen
                    // preference.
                    foreach (int subLangID in allowedLangs.Keys)
                    {
                        BaseViewModel.CurrentLanguage = allowedLangs[subLangID];
                        break;
                    }
                }
                else
                {
                    if ((int)lastLang > 0)
                    {
                        BaseViewModel.CurrentLanguage = lastLang;
                    }
                    else if ((int)firstLang > 0)
                    {
                        BaseViewModel.CurrentLanguage = firstLang;
                    }
                }

            }
            else if ((int)firstLang > 0 && !allowedLangs.ContainsKey((int)BaseViewModel.CurrentLanguage))
            {
                BaseViewModel.CurrentLanguage = firstLang;
            }
        }

        /// <summary>
        /// Only for children, and only enabled languages count. One enabled language is used
        /// directly. With several, the classes the user belongs to decide. With no class, the
        /// device language is used on a first login if it is enabled, else the stored language.
        /// With one class, that class's language is used. With several classes, an explicit
        /// selection wins, then the device language on a first login, then the stored language if
        /// some class uses it, else the first class's. The result is saved through ChangeLanguage.
        /// </summary>
        public void SetLanguageForStudentUser(Language? selectedClassLanguage, bool isFirstLogin, IReachability reachability)
        {
            if (BaseViewModel.CurrentUser.UserEnumType != UserType.Child)
                return;

            BaseViewModel.CurrentUser = SQLiteDAC.ReadUserLanguages(BaseViewModel.CurrentUser as BelveDexUser);
            int[] userLangs = BaseViewModel.CurrentUser.GetLanguages().Where(l=>l.IsEnabled).Select(l => l.LanguageID).ToArray();

            // With no enabled languages neither branch runs, so the current language is kept and
            // saved as it is.
            if (userLangs.Length == 1)
            {
                BaseViewModel.CurrentLanguage = (Language)userLangs.First();
            }
            else if(userLangs.Length > 1)
            {
                ClassesViewModel classesVM = new ClassesViewModel(0, 0, 0, 0, 0, 0, reachability);
                ISchoolClass[] classes = classesVM.Classes.Where(c => Enumerable.Contains(c.Members.Keys, BaseViewModel.CurrentUser.ID)).ToArray();

                if (classes.Length == 0)
                {
                    if (isFirstLogin && userLangs.Contains((int)BaseViewModel.DeviceUserLanguage))
                    {
                        BaseViewModel.CurrentLanguage = DeviceUserLanguage;
                    }
                    else
                    {
                        BaseViewModel.CurrentLanguage = (Language)BaseViewModel.CurrentUser.CurrentLanguageID;
                    }
                }
                else if(classes.Length == 1)
                {
                    BaseViewModel.CurrentLanguage = (Language)classes.First().LanguageID;
                }
                else if (classes.Length > 1)
                {

                    if (selectedClassLanguage != null)
                    {
                        BaseViewModel.CurrentLanguage = (Language)selectedClassLanguage;
                    }
                    else if (isFirstLogin && userLangs.Contains((int)BaseViewModel.DeviceUserLanguage))
                    {
                        BaseViewModel.CurrentLanguage = DeviceUserLanguage;
                    }
                    else if(classes.FirstOrDefault(s => s.LanguageID == BaseViewModel.CurrentUser.CurrentLanguageID) == null)
                    {
                        BaseViewModel.CurrentLanguage = (Language)classes.First().LanguageID;
                    }
                    else
                    {
                        BaseViewModel.CurrentLanguage = (Language)BaseViewModel.CurrentUser.CurrentLanguageID;
                    }
                }
            }

            BaseViewModel.CurrentUser.CurrentLanguageID = (int)BaseViewModel.CurrentLanguage;
            ChangeLanguage(BaseViewModel.CurrentUser.CurrentLanguageID);
        }
        #endregion
        #region Json Methods 
        /// <summary>
        /// Plain flags, not locks. A save that starts while another of the same kind is running is
        /// dropped, not queued. The next download check retries it, because the stored dates were
        /// not advanced.
        /// </summary>
        bool isSavingBookJsonRun;
        List<xWordsJSON> _bookJSONs;
        Language _bookJSONsLanguage;
        /// <summary>
        /// Server entries are merged into the cached list by BookID, and an entry whose ID is
        /// already present is kept as it was. GetBookJSONs returns the cached list itself, so the
        /// Add calls also change the in-memory cache. The merged list is written as UTF-8 to
        /// xWordsJSON.txt in the language folder.
        /// </summary>
        private void SaveBookJSON(DictionaryJSON dictionaryJson)

        {
            if (isSavingBookJsonRun)
            {
                return;
            }

            if (dictionaryJson?.BooksJSON != null)
            {
                isSavingBookJsonRun = true;
                List<xWordsJSON> bookJSONs = GetBookJSONs((Language)dictionaryJson.LanguageID);
                if (bookJSONs == null)
                {
                    bookJSONs = new List<xWordsJSON>();
                }
                foreach (xWordsJSON bookJson in dictionaryJson.BooksJSON)
                {
                    if (bookJSONs?.Find(s => s.BookID == bookJson.BookID) == null)
                    {
                        bookJSONs.Add(bookJson);
                    }
                }

                string targetpath = _documentsPath + "/books/" + ((Language)dictionaryJson.LanguageID).ToString().ToLower() + "/";
                if (!_fileSystem.DirectoryExists(targetpath))
                {
                    _fileSystem.CreateDirectory(targetpath);
                }
                try
                {
                    string bookJsons = JsonConvert.SerializeObject(bookJSONs);
                    var dataAsBytes = System.Text.Encoding.UTF8.GetBytes(bookJsons);
                    string filepath = targetpath + "xWordsJSON.txt";
                    _fileSystem.WriteAllBytes(filepath, dataAsBytes);

                    // The dates are stored only after the file was written. A failed write
                    // therefore leaves the old dates, and the next online check saves the data
                    // again.
                    SQLiteDAC.WriteDateDictionaryJSON(dictionaryJson);
                    isSavingBookJsonRun = false;
                }
                catch(Exception ex)
                {
                    LogMessage("BooksJSON error: " + ex.Message, LogVerbosity.Debug);
                }
                finally
                {
                    isSavingBookJsonRun = false;
                }

            }
        }
        /// <summary>
        /// Returns the word entry for one book, or null when the file is missing, the book is not
        /// in it, or reading fails. The second read of the file lets entries saved since the cache
        /// was filled be found without changing language.
        /// </summary>
        public xWordsJSON GetBookJSON(int bookID, Language language)
        {
            try
            {
                // The cache is reloaded when the requested language differs from the language
                // that was loaded.
                if (_bookJSONs == null || _bookJSONsLanguage != language)
                {
                    _bookJSONs = null;
                    _bookJSONsLanguage = language;
                    string targetpath = _documentsPath + "/books/" + language.ToString().ToLower() + "/" + "xWordsJSON.txt";
                    if (_fileSystem.FileExists(targetpath))
                    {
                        string bookJsons = _fileSystem.ReadAllText(targetpath);
                        _bookJSONs = JsonConvert.DeserializeObject<List<xWordsJSON>>(bookJsons);
                    }
                }
                xWordsJSON xWordsJson = _bookJSONs?.Find(s => s.BookID == bookID);

                // hack, action copy for new books we did not download
                if (xWordsJson == null)
                {
                    string targetpath = _documentsPath + "/books/" + language.ToString().ToLower() + "/" + "xWordsJSON.txt";
                    if (_fileSystem.FileExists(targetpath))
                    {
                        string bookJsons = _fileSystem.ReadAllText(targetpath);
                        _bookJSONs = JsonConvert.DeserializeObject<List<xWordsJSON>>(bookJsons);
                    }
                    xWordsJson = _bookJSONs?.Find(s => s.BookID == bookID);
                }


                return xWordsJson;
            }
            catch(Exception ex) {
                LogMessage("GetBookJSON error: " + ex.Message, LogVerbosity.Debug);
            }
            return null;
        }

        /// <summary>
        /// Returns the cached list itself, not a copy, or null when the language's file does not
        /// exist or cannot be read. Asking for another language replaces the cache that GetBookJSON
        /// also uses.
        /// </summary>
        public List<xWordsJSON> GetBookJSONs(Language language)
        {
            try
            {
                if (_bookJSONs == null || _bookJSONsLanguage != language)
                {
                    _bookJSONs = null;
                    _bookJSONsLanguage = language;
                    string targetpath = _documentsPath + "/books/" + language.ToString().ToLower() + "/" + "xWordsJSON.txt";
                    if (_fileSystem.FileExists(targetpath))
                    {
                        string bookJsons = _fileSystem.ReadAllText(targetpath);
                        _bookJSONs = JsonConvert.DeserializeObject<List<xWordsJSON>>(bookJsons);
                    }
                }
                return _bookJSONs;
            }
            catch (Exception ex)
            {
                LogMessage("GetBookJSONs error: " + ex.Message, LogVerbosity.Debug);
            }
            return null;
        }

        bool isSavingMapJsonRun;
        List<WordAtomMapJSON> _wordAtomMapJSON;
        /// <summary>
        /// Writes the server's word-atom map list to WordAtomMapJSON.txt in the language folder,
        /// and stores the dates only after the write succeeds. A concurrent call returns at once
        /// while the flag is set.
        /// </summary>
        private void SaveWordAtomMapJSON(DictionaryJSON dictionaryJsons)
        {
            if (isSavingMapJsonRun)
            {
                return;
            }

            isSavingMapJsonRun = true;

            int languageID = dictionaryJsons.LanguageID;

            try
            {
                string targetpath = _documentsPath + "/books/" + ((Language)languageID).ToString().ToLower() + "/";
                string wordsJson = JsonConvert.SerializeObject(dictionaryJsons.WordAtomMapJSONs);
                var dataAsBytes = System.Text.Encoding.UTF8.GetBytes(wordsJson);
                string filepath = targetpath + "WordAtomMapJSON.txt";
                _fileSystem.WriteAllBytes(filepath, dataAsBytes);

                SQLiteDAC.WriteDateDictionaryJSON(dictionaryJsons);
                isSavingMapJsonRun = false;
            }
            catch(Exception ex)
            {
                LogMessage("SaveWordAtomMapJSON error: " + ex.Message, LogVerbosity.Debug);
            }
            finally
            {
                isSavingMapJsonRun = false;
            }
        }
        /// <summary>
        /// The cache is matched to a language through its first entry. An empty list has no first
        /// entry, so it never matches and the file is read again on each call. When the file is
        /// missing, the previously cached value is returned unchanged.
        /// </summary>
        private List<WordAtomMapJSON> GetWordAtomMapJSON(Language language)
        {
            if (_wordAtomMapJSON == null || _wordAtomMapJSON.FirstOrDefault()?.LanguageID != (int)language)
            {
                string targetpath = _documentsPath + "/books/" + language.ToString().ToLower() + "/" + "WordAtomMapJSON.txt";
                if (_fileSystem.FileExists(targetpath))
                {
                    string bookJsons = _fileSystem.ReadAllText(targetpath);
                    _wordAtomMapJSON = JsonConvert.DeserializeObject<List<WordAtomMapJSON>>(bookJsons);
                }
            }
            return _wordAtomMapJSON;
        }
        bool isWordDictionaryJsonRun;
        WordDictionaryJSON _wordDictionaryJSON;
        /// <summary>
        /// Creates the language folder if needed, writes the server's word dictionary to
        /// WordDictionaryJSON.txt, and then stores the dates. As with the other saves, an
        /// overlapping call is skipped.
        /// </summary>
        private void SaveWordDictionaryJSON(DictionaryJSON dictionaryJson)
        {
            if (isWordDictionaryJsonRun)
            {
                return;
            }

            isWordDictionaryJsonRun = true;
            int languageID = dictionaryJson.LanguageID;

            try
            {
                string targetpath = _documentsPath + "/books/" + ((Language)languageID).ToString().ToLower() + "/";
                string wordsJson = JsonConvert.SerializeObject(dictionaryJson.WordDictionaryJSON);
                if (!_fileSystem.DirectoryExists(targetpath))
                {
                    _fileSystem.CreateDirectory(targetpath);
                }
                var dataAsBytes = System.Text.Encoding.UTF8.GetBytes(wordsJson);
                string filepath = targetpath + "WordDictionaryJSON.txt";
                _fileSystem.WriteAllBytes(filepath, dataAsBytes);

                SQLiteDAC.WriteDateDictionaryJSON(dictionaryJson);
                isWordDictionaryJsonRun = false;
            }
            catch(Exception ex)
            {
                LogMessage("SaveWordDictionaryJSON error: " + ex.Message, LogVerbosity.Debug);
            }
            finally
            {
                isWordDictionaryJsonRun = false;
            }
        }
        /// <summary>
        /// The cache is matched by the dictionary object's own LanguageID and reloaded from
        /// WordDictionaryJSON.txt when it differs.
        /// </summary>
        private WordDictionaryJSON GetWordDictionaryJSON(Language language)
        {
            if (_wordDictionaryJSON == null || _wordDictionaryJSON.LanguageID != (int)language)
            {
                string targetpath = _documentsPath + "/books/" + language.ToString().ToLower() + "/" + "WordDictionaryJSON.txt";
                if (_fileSystem.FileExists(targetpath))
                {
                    string bookJsons = _fileSystem.ReadAllText(targetpath);
                    _wordDictionaryJSON = JsonConvert.DeserializeObject<WordDictionaryJSON>(bookJsons);
                }
            }
            return _wordDictionaryJSON;
        }

        /// <summary>
        /// Writes the whole DictionaryJSON to a file named after its AtomType, for example
        /// xWord.txt for WordAtomType.xWord, and then stores its dates. A failed write is only
        /// logged.
        /// </summary>
        private void SaveDictionaryJSON(DictionaryJSON dictionaryJsons)
        {
            int languageID = dictionaryJsons.LanguageID;
            string targetpath = _documentsPath + "/books/" + ((Language)languageID).ToString().ToLower() + "/";
            string wordsJson = JsonConvert.SerializeObject(dictionaryJsons);
            try
            {
                var dataAsBytes = System.Text.Encoding.UTF8.GetBytes(wordsJson);
                string filepath = targetpath + dictionaryJsons.AtomType.ToString() + ".txt";
                _fileSystem.WriteAllBytes(filepath, dataAsBytes);
                SQLiteDAC.WriteDateDictionaryJSON(dictionaryJsons);
            }
            catch(Exception ex)
            {
                LogMessage("DictionaryJSON error: " + ex.Message, LogVerbosity.Debug);
            }
        }

        /// <summary>
        /// Starts from the stored dates record for the book's language and fills it from local
        /// files: a one-element book list holding this book's entry (which may be null), plus the
        /// language's word dictionary and word-atom map. Any exception, including a missing dates
        /// record, returns null.
        /// </summary>
        public DictionaryJSON GetDictionaryJSONForBook(Book book, WordAtomType wordAtomType = WordAtomType.xWord)
        {
            try
            {
                DictionaryJSON dictionaryJson = SQLiteDAC.GetDateDictionaryJSON(book.LanguageID);
                dictionaryJson.AtomType = wordAtomType;
                dictionaryJson.BooksJSON = new List<xWordsJSON>() { GetBookJSON(book.ID, (Language)book.LanguageID) };
                dictionaryJson.WordDictionaryJSON = GetWordDictionaryJSON((Language)book.LanguageID);
                dictionaryJson.WordAtomMapJSONs = GetWordAtomMapJSON((Language)book.LanguageID);
                return dictionaryJson;
            }
            catch(Exception ex)
            {
                return null;
            }
        }

        #endregion
    }
}
