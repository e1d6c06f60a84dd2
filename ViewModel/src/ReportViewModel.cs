/*
 * Builds the data behind a user's progress report: the selected language, the screen rectangles
 * for each report control, completion percentages per reading level, recordings, AI results,
 * awards and creative writings. Per-book progress comes from the user's BooksProgress, and the
 * books expected at a level come from the static
 * BookChooserViewModel.BookChoiceViewModelDictionary, keyed by language, then level, then book.
 * Recordings sit in a static cache that every instance shares and that refreshes after 20 seconds
 * or when the user changes. Creating an instance selects the user's first language, lays out
 * frames and strings, and registers a static handler that turns BooksChanged notifications for the
 * tracked download into BookDownloadChanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Common;
using Common.Enums;
using Model;
using MobileDAL;
using ViewModel.Controls;
using Common.AV;
using System.Collections.Concurrent;

namespace ViewModel
{
    /// <summary>
    /// Also serves as the ILanguageStripDelegate for a language strip control, and inherits
    /// localisation, the current user and file access from BaseViewModel.
    /// </summary>
    public class ReportViewModel : BaseViewModel, ILanguageStripDelegate
    {
        /// <summary>
        /// Kept so that the percentage methods can pass it to UpdateBooksProgress when the user's
        /// BooksProgress is still null.
        /// </summary>
        private IReachability _reachability;
        private double _screenWidth, _screenHeight;
        /// <summary>
        /// Keys of the frame dictionary built in InitFrames; languageDD and languageStrip are never
        /// given a frame.
        /// </summary>
        public enum Controls
        {
            languageDD,
            languageStrip,
            btnBack,
            btnAvatar,
            lblName,
            lblLevel,
            lblDate,
            tasksProgress,
            questionsPercent,
            btnWeek,
            btnMonth,
            daysActive,
            minutesActive,
            tasksCompleted
        }
        /// <summary>
        /// Only two distinct periods exist: OneWeek, Seven and Weekly equal Week (0), OneMonth
        /// equals Month (1), and CurrentLanguage, following OneMonth, takes the value 2.
        /// </summary>
        public enum ReportPeriodEnum { Week, Month, OneWeek = Week, Seven = Week, Weekly = Week, OneMonth = Month, CurrentLanguage }
        /// <summary>
        /// A value of zero or less means no explicit choice, so SelectedLanguageID falls back to
        /// the user's state language.
        /// </summary>
        int _selectedLanguageID = -1;
        public delegate void SelectedLanguageChangedUpdateHandler();
        /// <summary>
        /// Raised by ChangeLanguage after Progress has been switched to the new language.
        /// </summary>
        public event SelectedLanguageChangedUpdateHandler LanguageUpdate;
        public delegate void BookDownloadChangedHandler();
        /// <summary>
        /// Static, so it reaches subscribers of every instance; it is raised only from BooksChanged
        /// when the changed book is DownloadingBookID.
        /// </summary>
        public static event BookDownloadChangedHandler BookDownloadChanged;
        /// <summary>
        /// Holds -1 when no download is tracked; the constructor and the finalizer both reset it to
        /// -1.
        /// </summary>
        static int DownloadingBookID { get; set; } = -1;
        /// <summary>
        /// Static delegate created once and reused, so the same handler instance is added to and
        /// removed from BookChooserViewModel.BooksChanged.
        /// </summary>
        static BookChooserViewModel.BooksChangedHandler _reportBooksChangedHandler;
        /// <summary>
        /// Per-instance cache of AI results keyed by book ID, filled by GetAIResultsViewModel.
        /// </summary>
        public Dictionary<int, AiResultsViewModel> AiResultsViewModels = new Dictionary<int, AiResultsViewModel>();

        public ReportViewModel(double screenX, double screenY, IReachability reachability, IUserViewModel vm, IPushNotifications push = null)
        {
            UserViewModel = vm;
            _reachability = reachability;
            _screenWidth = screenX;
            _screenHeight = screenY;

            this.InitFrames(_screenWidth, _screenHeight);
            this.InitStrings();
            // The loop exits after one pass, so the user's first language becomes the selected
            // one; with no languages the ID stays -1 and the fallback applies.
            foreach (var lang in UserViewModel.User.GetLanguages())
            {
                _selectedLanguageID = lang.LanguageID;
                break;
            }

            DownloadingBookID = -1;
            BookChooserViewModel.BooksChanged += _reportBooksChangedHandler;

            if (_reportBooksChangedHandler == null)
            {
                _reportBooksChangedHandler = new BookChooserViewModel.BooksChangedHandler(BooksChanged);
            }
            BookChooserViewModel.BooksChanged += _reportBooksChangedHandler;

            // Sets a static flag on the AV synching process; the report never clears it again.
            AVSynchingProcess.BlockClearing = true;
        }

        ~ReportViewModel()
        {
            if (_reportBooksChangedHandler != null)
            {
                BookChooserViewModel.BooksChanged -= _reportBooksChangedHandler;
            }
            DownloadingBookID = -1;
        }

        /// <summary>
        /// Static, so it has no instance state; with DownloadingBookID at -1 it fires only for an
        /// id of -1.
        /// </summary>
        static void BooksChanged(int id)
        {
            if (id == DownloadingBookID)
            {
                if (BookDownloadChanged != null)
                {
                    BookDownloadChanged();
                }
            }
        }

        /// <summary>
        /// Casts the effective ID, fallback included, to the Language enum.
        /// </summary>
        public Language SelectedLanguage
        {
            get
            {
                return (Language)SelectedLanguageID;
            }
        }

        public int SelectedLanguageID
        {
            get
            {
                // Example: with no explicit choice and a state LanguageID of 0, the result is 2;
                // with a state LanguageID of 5, it is 5.
                if (_selectedLanguageID <= 0)
                {
                    return UserViewModel.User.State.LanguageID > 0 ? UserViewModel.User.State.LanguageID : 2;
                }
                return _selectedLanguageID;
            }
        }

        public List<ILanguage> AvailableLanguages
        {
            get
            {
                // Users who are not students see every target language unchanged.
                if (UserViewModel.User.UserEnumType != UserType.Student)
                {
                    return TargetLanguages;
                }
                var userLangs = UserViewModel.User.GetLanguages();
                List<ILanguage> limitedLangs = new List<ILanguage>();
                foreach (var lang in TargetLanguages)
                {
                    // A student sees a target language only if one of their own languages has the
                    // same ID and a ReadingLevel of 0 or more; order follows TargetLanguages.
                    foreach (var userLang in userLangs)
                    {
                        if (userLang.LanguageID == lang.ID && userLang.ReadingLevel >= 0)
                        {
                            limitedLangs.Add(lang);
                        }
                    }
                }

                return limitedLangs;
            }
        }

        /// <summary>
        /// Stores the new ID, loads the matching per-language progress or an empty
        /// UserProgressTotal, then notifies listeners, so handlers already see the new Progress;
        /// SaveState is not read.
        /// </summary>
        public void ChangeLanguage(int langID, bool SaveState = true)
        {
            _selectedLanguageID = langID;
            if (((BelveDexUser)UserViewModel.User).ProgressByLanguage.ContainsKey((int)SelectedLanguage))
            {
                Progress = ((BelveDexUser)UserViewModel.User).ProgressByLanguage[(int)SelectedLanguage];
            }
            else
            {
                Progress = new UserProgressTotal();
            }
            if (LanguageUpdate != null)
            {
                LanguageUpdate();
            }
        }

        public IUserViewModel UserViewModel { get; set; }
        public IBelvedexUser User { get { return UserViewModel.User; } }

        /// <summary>
        /// Refetches progress from the server when checkServer is set, then chooses Progress for
        /// the selected language in the same way as ChangeLanguage.
        /// </summary>
        public void RefreshProgress(bool checkServer = true)
        {
            if (checkServer)
            {
                // Students always fetch; other users fetch only when ProgressUpdated is more than
                // two minutes older than the current UTC time.
                if (CurrentUser.UserEnumType == UserType.Student || UserViewModel.User.ProgressUpdated.AddMinutes(2) < DateTime.UtcNow)
                {
                    MobileDAL.EvdeLixClient client = new MobileDAL.EvdeLixClient();
                    // The user object returned by the client replaces UserViewModel.User, so later
                    // casts to BelveDexUser act on that new object.
                    UserViewModel.User = (IBelvedexUser)client.GetUserProgress(UserViewModel.User, SurrogateUser, SelectedLanguage);
                }
            }
            if (((BelveDexUser)UserViewModel.User).ProgressByLanguage.ContainsKey((int)SelectedLanguage))
            {
                Progress = ((BelveDexUser)UserViewModel.User).ProgressByLanguage[(int)SelectedLanguage];
            }
            else
            {
                Progress = new UserProgressTotal();
            }
            // Runs the review-prompt check each time progress is refreshed, whether or not the
            // server was asked.
            StoreReviewViewModel.CheckReviewAction();
        }

        public IUserProgressTotal Progress { get; set; }

        public string StrSubscriptions, StrSettings, StrLevelTasks, StrQuestionsProgress;
        public string StrDaysActive1, StrDaysActive2, StrMinutesActive, StrAllTasks, StrLevel, StrDate, StrBtnWeek, StrBtnMonth, Str3mo, Str6mo, Str12mo;
        /// <summary>
        /// Loads the report labels from localised resources after the base strings;
        /// StrSubscriptions and StrSettings are not set here.
        /// </summary>
        public override void InitStrings()
        {
            base.InitStrings();
            StrLevelTasks = LocalizedString("reportVM_taskscompleted");
            StrQuestionsProgress = LocalizedString("reportVM_questions");
            StrDaysActive1 = LocalizedString("reportVM_daysactiveprefix");
            StrDaysActive2 = LocalizedString("reportVM_daysactive");
            StrMinutesActive = LocalizedString("reportVM_minutes");
            StrAllTasks = LocalizedString("reportVM_tasks");
            StrLevel = LocalizedString("level");
            StrBtnMonth = LocalizedString("reportVM_28days");
            StrBtnWeek = LocalizedString("reportVM_7days");
            Str3mo = LocalizedString("reportVM_3mo");
            Str6mo = LocalizedString("reportVM_6mo");
            Str12mo = LocalizedString("reportVM_12mo");
            // The date label is fixed at the moment of the call, formatted in the app's current
            // culture as day, abbreviated month and year.
            StrDate = DateTime.Now.ToString("dd MMM yyyy", BaseViewModel.CurrentCulture);
        }

        Dictionary<Controls, VMRectangle> _frames;
        /// <summary>
        /// Rebuilds every frame. Some are given to CalculateFrame as rectangles on a 1024 by 768
        /// reference together with the real screen size; the rest are fractions of the screen,
        /// rounded to whole units.
        /// </summary>
        public void InitFrames(double screenX, double screenY)
        {
            _frames = new Dictionary<Controls, VMRectangle>();

            VMRectangle tasksFrame = CalculateFrame(screenX, screenY, 1024, 768, new VMRectangle(450, 150, 150, 225));
            _frames.Add(Controls.tasksProgress, tasksFrame);
            // Left margin shared by the level and date labels; on a 1024 wide screen it is
            // Math.Round(56.89) = 57.
            double cirSpaceX = Math.Round(screenX / 18);
            // The level label starts at the top of the tasks frame, and the date label below it
            // starts 15 percent of the screen height lower.
            _frames.Add(Controls.lblLevel, new VMRectangle(cirSpaceX, tasksFrame.Y, Math.Round(screenX / 5), Math.Round(screenY * 0.10)));
            _frames.Add(Controls.lblDate, new VMRectangle(cirSpaceX, tasksFrame.Y + Math.Round(screenY * 0.15), Math.Round(screenX / 5), Math.Round(screenY * 0.10)));
            _frames.Add(Controls.questionsPercent, CalculateFrame(screenX, screenY, 1024, 768, new VMRectangle(675, 150, 150, 225)));
            // Kept in a variable because btnWeek and btnMonth take their Y from this reference
            // rectangle as it stands (450), while daysActive gets its scaled copy.
            VMRectangle minutesFrame = new VMRectangle(325, 450, 150, 225);
            _frames.Add(Controls.daysActive, CalculateFrame(screenX, screenY, 1024, 768, minutesFrame));
            _frames.Add(Controls.minutesActive, CalculateFrame(screenX, screenY, 1024, 768, new VMRectangle(550, 450, 150, 225)));
            _frames.Add(Controls.tasksCompleted, CalculateFrame(screenX, screenY, 1024, 768, new VMRectangle(775, 450, 150, 225)));

            // Back button is a square whose side is a twentieth of the screen height; the avatar
            // is a square a tenth of the screen width.
            _frames.Add(Controls.btnBack, new VMRectangle(Math.Round(screenX / 50), Math.Round(screenY / 25), Math.Round(screenY / 20), Math.Round(screenY / 20)));
            _frames.Add(Controls.btnAvatar, new VMRectangle(Math.Round(screenX / 18), Math.Round(screenY / 25), Math.Round(screenX / 10), Math.Round(screenX / 10)));
            _frames.Add(Controls.lblName, new VMRectangle(Math.Round(screenX / 50) + Math.Round(screenX * 0.15), Math.Round(screenY / 25), Math.Round(screenX - Math.Round(screenX / 50) + Math.Round(screenX * 0.15)), Math.Round(screenY * 0.15)));

            // The week and month buttons mirror the level and date labels: same X and size, 15
            // percent of the screen height apart.
            _frames.Add(Controls.btnWeek, new VMRectangle(Math.Round(screenX / 18), minutesFrame.Y, Math.Round(screenX / 5), Math.Round(screenY * 0.10)));
            _frames.Add(Controls.btnMonth, new VMRectangle(Math.Round(screenX / 18), minutesFrame.Y + Math.Round(screenY * 0.15), Math.Round(screenX / 5), Math.Round(screenY * 0.10)));
        }

        /// <summary>
        /// Throws KeyNotFoundException for a control with no frame, which is the case for
        /// languageDD and languageStrip, or when called before InitFrames.
        /// </summary>
        public VMRectangle GetFrame(ReportViewModel.Controls control)
        {
            return _frames[control];
        }

        /// <summary>
        /// These three statics make the recordings cache shared by all ReportViewModel instances,
        /// recording which user filled it and when.
        /// </summary>
        private static int _recsUserID = -1;
        private static DateTime _recsLastUpdated = DateTime.MinValue;
        static Dictionary<int, List<IRecMetaData>> _recordingsByLanguage = null;
        public Dictionary<int, List<IRecMetaData>> UserRecordings
        {
            get
            {
                // Refetches when the cache is empty, belongs to another user, or is more than 20
                // seconds old; otherwise returns the same dictionary.
                if (_recordingsByLanguage == null || _recsUserID != UserViewModel.User.ID || _recsLastUpdated.AddSeconds(20) < DateTime.UtcNow)
                {
                    _recordingsByLanguage = RefreshRecordings();
                }
                return _recordingsByLanguage;
            }
        }

        /// <summary>
        /// Returns whatever is cached without refreshing; when nothing is cached it hands back a
        /// new empty dictionary that is not stored.
        /// </summary>
        public Dictionary<int, List<IRecMetaData>> UserRecordingsСached
        {
            get
            {
                return _recordingsByLanguage ?? new Dictionary<int, List<IRecMetaData>>();
            }
        }

        /// <summary>
        /// Stamps the time and user before the fetch, so the 20-second window starts even if the
        /// call is slow; the result replaces the shared cache.
        /// </summary>
        public Dictionary<int, List<IRecMetaData>> RefreshRecordings()
        {
            LogMessage("UserRecordings lastupdated: " + _recsLastUpdated);
            LogMessage("UserRecordings now: " + DateTime.UtcNow);
            _recsLastUpdated = DateTime.UtcNow;
            _recsUserID = UserViewModel.User.ID;
            _recordingsByLanguage = new EvdeLixRecordingClient().GetProfileRecordings(UserViewModel.User);
            return _recordingsByLanguage;
        }

        /// <summary>
        /// Refreshes recordings, then for each recording whose book is known and is a test book,
        /// fetches and caches its AI results from the server.
        /// </summary>
        public Dictionary<int, List<IRecMetaData>> RefreshRecordingsAndASR()
        {
            _recordingsByLanguage = RefreshRecordings();
            foreach (var languageGroup in _recordingsByLanguage)
            {
                foreach (var recording in languageGroup.Value)
                {
                    BookChoiceViewModel bookChoiceVM = BookChooserViewModel.GetBookChoiceVMsForBookID(recording.BookID);
                    if (bookChoiceVM != null && bookChoiceVM.IsTestBook)
                    {
                        GetAIResultsViewModel(bookChoiceVM.ID, true);
                    }
                }
            }
            return _recordingsByLanguage;
        }

        /// <summary>
        /// A cached result is returned even when updateFromServer is set, so an entry is never
        /// refreshed once stored.
        /// </summary>
        public AiResultsViewModel GetAIResultsViewModel(int bookId, bool updateFromServer = false)
        {
            if (AiResultsViewModels.ContainsKey(bookId))
            {
                return AiResultsViewModels[bookId];
            }

            if (updateFromServer)
            {
                var asrs = new EvdeLixRecordingClient().GetBookASRs((BelveDexUser)UserViewModel.User, bookId);
                // A null server result is not cached, so a later call with updateFromServer
                // retries the fetch; without updateFromServer an uncached book gives null.
                if (asrs != null)
                {
                    var asrVM = new AiResultsViewModel(asrs);
                    AiResultsViewModels.Add(bookId, asrVM);
                    return AiResultsViewModels[bookId];
                }
            }
            return null;
        }

        /// <summary>
        /// Goes through the refreshing UserRecordings getter; the indexer throws if the language
        /// has no entry.
        /// </summary>
        public void UpdateRecordingsAndAsrfromServer(int languageID)
        {
            foreach (var rec in UserRecordings[languageID])
            {
                GetAIResultsViewModel(rec.BookID, true);
            }
        }

        /// <summary>
        /// Among the selected language's test books at the given level, returns the AI result with
        /// the largest MagicNumber, skipping null results and those marked CannotRecognizedBook;
        /// null if none qualify.
        /// </summary>
        private AiResultsViewModel GetAiResultsViewModelForLevel(bool updateFromServer, int currentLevel)
        {
            AiResultsViewModel asr = null;
            var languageGroup = BookChooserViewModel.BookChoiceViewModelDictionary.FirstOrDefault(kv => kv.Key == SelectedLanguage);
            // Flattens the nested book dictionaries of the language group into one sequence of
            // books, then keeps only test books at currentLevel.
            foreach (var testbook in languageGroup.Value.Values.ToList().SelectMany(s => s.Values).Where(d => d.ReadingLevel == currentLevel).Where(d => d.IsTestBook))
            {
                var currentAsr = GetAIResultsViewModel(testbook.ID, updateFromServer);
                if (currentAsr != null && !currentAsr.CannotRecognizedBook)
                {
                    if (asr == null)
                    {
                        asr = currentAsr;
                    }
                    else
                    if (currentAsr.MagicNumber > asr.MagicNumber)
                    {
                        asr = currentAsr;
                    }
                }
            }

            return asr;
        }

        /// <summary>
        /// Merges recordings of the current language into BooksProgress: it adds progress entries
        /// for books that have pages but no entry, and attaches awards to books that have one. It
        /// expects the recordings cache to be filled already.
        /// </summary>
        void SetAvardsAndRecordsForUserProgress()
        {
            var bookProgress = (UserViewModel.User as BelveDexUser).BooksProgress;
            if (bookProgress == null)
            {
                (UserViewModel.User as BelveDexUser).BooksProgress = new Dictionary<int, UserBookProgress>();
            }

            // Read again because the null branch assigns a new dictionary that the first local
            // does not hold.
            bookProgress = (UserViewModel.User as BelveDexUser).BooksProgress;
            if (_recordingsByLanguage.ContainsKey((int)CurrentLanguage))
            {
                var recordings = _recordingsByLanguage[(int)CurrentLanguage];
                if (recordings != null && recordings.Any())
                {
                    // Keeps one recording per book, the first in list order, so awards on later
                    // recordings of the same book are not looked at.
                    var groupedRecordings = recordings.GroupBy(x => x.BookID).Select(x => x.FirstOrDefault());
                    List<RecordingAward> recordingAwards = new List<RecordingAward>();
                    foreach (var recording in groupedRecordings)
                    {
                        if (recording.IAwards != null)
                            foreach (var award in recording.IAwards)
                            {
                                // Collects at most one award per RecordingID, skipping deleted
                                // awards and those with an AwardID of zero or less.
                                if (!award.IsDeleted && award.AwardID > 0 && recordingAwards.FirstOrDefault(x => x.RecordingID == award.RecordingID) == null)
                                {
                                    recordingAwards.Add((award as RecordingAward));
                                }
                            }
                        // A new entry starts with QuestionsStatus 0 and takes its page count from
                        // the recording; an existing entry is left unchanged.
                        if (recording.PageCount > 0 && !bookProgress.ContainsKey(recording.BookID))
                        {
                            var userBookProgress = new UserBookProgress();
                            userBookProgress.BookID = recording.BookID;
                            userBookProgress.UserID = recording.UserID;
                            userBookProgress.NumberOfPages = recording.PageCount;
                            userBookProgress.QuestionsStatus = 0;
                            bookProgress.Add(recording.BookID, userBookProgress);
                        }
                    }

                    if (recordingAwards.Any())
                    {
                        foreach (var av in recordingAwards)
                        {
                            // Awards for books without a progress entry are dropped, and a book
                            // never gets two awards with the same RecordingID.
                            if (bookProgress.ContainsKey(av.BookID))
                            {
                                if (bookProgress[av.BookID].UserAwards.FirstOrDefault(x => x.RecordingID == av.RecordingID) == null)
                                {
                                    bookProgress[av.BookID].UserAwards.Add(av);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Can trigger a server refresh through UserRecordings; a language with no recordings gives
        /// a new empty list.
        /// </summary>
        public List<IRecMetaData> GetUserRecordingsByLanguageID(int languageId)
        {
            if (UserRecordings != null && UserRecordings.ContainsKey(languageId))
            {
                return UserRecordings[languageId];
            }

            return new List<IRecMetaData>();
        }

        /// <summary>
        /// Same lookup as GetUserRecordingsByLanguageID but never refreshes, so it reflects the
        /// last fetch or nothing.
        /// </summary>
        public List<IRecMetaData> GetUserRecordingsByLanguageIDCached(int languageId)
        {
            if (UserRecordingsСached != null && UserRecordingsСached.ContainsKey(languageId))
            {
                return UserRecordingsСached[languageId];
            }

            return new List<IRecMetaData>();
        }

        /// <summary>
        /// Creating a BookChooserViewModel can change the static CurrentDisplayLevel, so the level
        /// is saved first and put back before the download is queued.
        /// </summary>
        public bool AddBookForImmediateDownload(int bookID)
        {
            int currentLvl = BookChooserViewModel.CurrentDisplayLevel;
            BookChooserViewModel bookChooserVM = new BookChooserViewModel(FilePath, File, 1000, 1000, Reachability);
            if (BookChooserViewModel.CurrentDisplayLevel != currentLvl)
            {
                BookChooserViewModel.CurrentDisplayLevel = currentLvl;
            }
            return bookChooserVM.AddBookForImmediateDownload(bookID);
        }

        /// <summary>
        /// Only recordings with a PageIndex of -1 or less are deleted here; page recordings, a
        /// missing file path or a missing File return false.
        /// </summary>
        public bool DeleteBookRecording(IRecMetaData rmd)
        {
            if (rmd.PageIndex > -1 || string.IsNullOrEmpty(FilePath) || File == null)
            {
                return false;
            }
            IAVRecorderManager mgr = AVManager.GetAVMgr(FilePath, null, Reachability, null, File);
            if (mgr != null)
            {
                return mgr.DeletePageRecording(rmd);
            }
            return false;
        }

        /// <summary>
        /// Saves the award on the server first; the local recording and SQLite are updated only
        /// after the server reports success. Any exception is logged and gives false.
        /// </summary>
        public static bool SaveRecordingAward(int userID, int awardID, long recordingID)
        {
            try
            {
                RecordingAward recordingAward = new RecordingAward
                {
                    MentorID = CurrentUser.ID,
                    UserID = userID,
                    AwardID = awardID,
                    RecordingID = recordingID
                };
                if (!(new EvdeLixClient().SaveUserAward(CurrentUser, recordingAward)))
                {
                    return false;
                }
                // Finds the cached recording by its 64-bit ID; when none matches, FirstOrDefault
                // yields a default pair whose Value is null and the local update is skipped.
                var currentrecord = BookRecordingViewModel.Recordings.FirstOrDefault(r => r.Value.ID64 == recordingID).Value as RecMetaData;
                if (currentrecord != null)
                {
                    // Replaces the recording's award list with just this award before writing it
                    // to SQLite.
                    currentrecord.Awards = new List<RecordingAward>() { recordingAward };
                    SQLiteDAC.UpsertRecordingAwards(currentrecord);
                }
                return true;
            }
            catch (Exception ex)
            {
                LogMessage("SaveUserAward err: " + ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Clears the shared cache for every instance, so the next UserRecordings access fetches
        /// again.
        /// </summary>
        public void ResetUserRecordings()
        {
            _recordingsByLanguage = null;
        }

        public ReportPeriodEnum ReportPeriod { get; set; }

        /// <summary>
        /// Uses the raw _selectedLanguageID field, so the fallback in SelectedLanguageID does not
        /// apply here, then looks up progress at the user's reading level for that language.
        /// </summary>
        public IUserProgress UserProgress
        {
            get
            {
                int readinglevel = UserViewModel.User.GetReadingLevelForLanguage((Language)_selectedLanguageID);
                return GetUserProgress(_selectedLanguageID, readinglevel);
            }
        }

        public IUserProgress GetUserProgress(int lev)
        {
            return GetUserProgress(_selectedLanguageID, lev);
        }

        /// <summary>
        /// Casts Progress to UserProgressTotal and returns null when the language or level has no
        /// entry.
        /// </summary>
        public IUserProgress GetUserProgress(int lng, int lev)
        {
            var progressTotal = (UserProgressTotal)Progress;
            if (progressTotal.ProgressByLevel != null && progressTotal.ProgressByLevel.ContainsKey(lng) && progressTotal.ProgressByLevel[lng].ContainsKey(lev))
            {
                return progressTotal.ProgressByLevel[lng][lev];
            }
            return null;
        }

        /// <summary>
        /// Returns (books counted, books listened) for one level of the selected language, leaving
        /// out test books and Writers Workshop books; int.MinValue means the user's current level.
        /// </summary>
        public Tuple<int, int> GetPercentListenedCalc(int readingLevel = int.MinValue, bool checkRequired = true)
        {
            if (readingLevel == int.MinValue)
            {
                readingLevel = UserViewModel.User.GetReadingLevelForLanguage(SelectedLanguage);
            }

            if (((BelveDexUser)UserViewModel.User).BooksProgress == null)
            {
                // Asks for books progress once if it is missing; when it is still null the result
                // is (0, 0).
                UserViewModel.User = ((UserViewModel)UserViewModel).UpdateBooksProgress(_reachability);
            }

            if (((BelveDexUser)UserViewModel.User).BooksProgress == null)
            {
                return new Tuple<int, int>(0, 0);
            }

            int cnt = 0;
            int realCnt = 0;
            if (BookChooserViewModel.BookChoiceViewModelDictionary.ContainsKey(this.SelectedLanguage) && BookChooserViewModel.BookChoiceViewModelDictionary[this.SelectedLanguage].ContainsKey(readingLevel))
            {
                var userLang = UserViewModel.User.GetLanguages().FirstOrDefault(s => s.LanguageID == (int)this.SelectedLanguage);
                foreach (var bookId in BookChooserViewModel.BookChoiceViewModelDictionary[this.SelectedLanguage][readingLevel].Where(s => s.Value.BookType != BookType.WritersWorkshop).Select(a => a.Key))
                {
                    var book = BookChooserViewModel.BookChoiceViewModelDictionary[this.SelectedLanguage][readingLevel][bookId];
                    if (!book.IsTestBook && book.BookType != BookType.WritersWorkshop)
                    {
                        var bookid = book.ID;
                        cnt = cnt + 1;
                        if (((BelveDexUser)UserViewModel.User).BooksProgress.ContainsKey(bookid))
                        {
                            var bp = ((BelveDexUser)UserViewModel.User).BooksProgress[bookid];
                            // A listened book counts only when listening is required for the
                            // user's language or checkRequired is false, so with checkRequired set
                            // and listening not required the count is 0.
                            if ((userLang != null && userLang.IsListeningRequired) || !checkRequired)
                            {
                                if (bp.IsBookListened)
                                {
                                    realCnt = realCnt + 1;
                                }
                            }
                        }
                    }
                }
            }
            return new Tuple<int, int>(cnt, realCnt);
        }

        /// <summary>
        /// Percentage is realCnt times 100 over cnt, rounded by Convert.ToInt32 to the nearest even
        /// on halves: 3 of 8 gives 37.5 and then 38, 1 of 8 gives 12.5 and then 12; no books gives
        /// 0.
        /// </summary>
        public int GetPercentListened(int readingLevel = int.MinValue, bool checkRequired = true)
        {
            var res = GetPercentListenedCalc(readingLevel, checkRequired);
            int cnt = res.Item1;
            int realCnt = res.Item2;

            if (cnt != 0)
            {
                return Convert.ToInt32(realCnt * ((double)1 / (cnt * 0.01)));
            }

            return 0;
        }

        /// <summary>
        /// Like GetPercentListenedCalc but counts read books and checks IsReadingRequired; it walks
        /// every key and drops Writers Workshop and test books inside the loop.
        /// </summary>
        public Tuple<int, int> GetPercentReadCalc(int readingLevel = int.MinValue, bool checkRequired = true)
        {
            if (readingLevel == int.MinValue)
            {
                readingLevel = UserViewModel.User.GetReadingLevelForLanguage(SelectedLanguage);
            }

            if (((BelveDexUser)UserViewModel.User).BooksProgress == null)
            {
                UserViewModel.User = ((UserViewModel)UserViewModel).UpdateBooksProgress(_reachability);
            }

            if (((BelveDexUser)UserViewModel.User).BooksProgress == null)
            {
                return new Tuple<int, int>(0, 0);
            }

            int cnt = 0;
            int realCnt = 0;
            if (BookChooserViewModel.BookChoiceViewModelDictionary.ContainsKey(this.SelectedLanguage) && BookChooserViewModel.BookChoiceViewModelDictionary[this.SelectedLanguage].ContainsKey(readingLevel))
            {
                var userLang = UserViewModel.User.GetLanguages().FirstOrDefault(s => s.LanguageID == (int)this.SelectedLanguage);
                foreach (var bookId in BookChooserViewModel.BookChoiceViewModelDictionary[this.SelectedLanguage][readingLevel].Keys)
                {
                    var book = BookChooserViewModel.BookChoiceViewModelDictionary[this.SelectedLanguage][readingLevel][bookId];
                    if (!book.IsTestBook && book.BookType != BookType.WritersWorkshop)
                    {
                        var bookid = book.ID;
                        cnt = cnt + 1;
                        if (((BelveDexUser)UserViewModel.User).BooksProgress.ContainsKey(bookid))
                        {
                            var bp = ((BelveDexUser)UserViewModel.User).BooksProgress[bookid];
                            if ((userLang != null && userLang.IsReadingRequired) || !checkRequired)
                            {
                                if (bp.IsBookRead)
                                {
                                    realCnt = realCnt + 1;
                                }
                            }
                        }
                    }
                }
            }
            return new Tuple<int, int>(cnt, realCnt);
        }

        /// <summary>
        /// Same rounding as GetPercentListened: 5 read out of 6 gives 83.33 and then 83.
        /// </summary>
        public int GetPercentRead(int readingLevel = int.MinValue, bool checkRequired = true)
        {
            var res = GetPercentReadCalc(readingLevel, checkRequired);
            int cnt = res.Item1;
            int realCnt = res.Item2;

            if (cnt != 0)
            {
                return Convert.ToInt32(realCnt * ((double)1 / (cnt * 0.01)));
            }

            return 0;
        }

        /// <summary>
        /// Each non-Writers Workshop book adds one task for questions plus one for each of reading,
        /// listening and recording that the user's language requires, and test books are counted
        /// too.
        /// </summary>
        public int GetPercentTasksCompleted(int readingLevel = int.MinValue)
        {
            if (readingLevel == int.MinValue)
            {
                readingLevel = UserViewModel.User.GetReadingLevelForLanguage(SelectedLanguage);
            }

            if (((BelveDexUser)UserViewModel.User).BooksProgress == null)
            {
                UserViewModel.User = ((UserViewModel)UserViewModel).UpdateBooksProgress(_reachability);
            }

            if (((BelveDexUser)UserViewModel.User).BooksProgress == null)
            {
                return 0;
            }

            int cnt = 0;
            int realCnt = 0;
            if (BookChooserViewModel.BookChoiceViewModelDictionary.ContainsKey(this.SelectedLanguage) && BookChooserViewModel.BookChoiceViewModelDictionary[this.SelectedLanguage].ContainsKey(readingLevel))
            {
                var userLang = UserViewModel.User.GetLanguages().FirstOrDefault(s => s.LanguageID == (int)this.SelectedLanguage);
                foreach (var bookId in BookChooserViewModel.BookChoiceViewModelDictionary[this.SelectedLanguage][readingLevel].Where(s => s.Value.BookType != BookType.WritersWorkshop).Select(a => a.Key))
                {
                    // With a null user language none of the required tasks count, so each book
                    // adds only the questions task.
                    if (userLang?.IsReadingRequired == true)
                    {
                        cnt = cnt + 1;
                    }
                    if (userLang?.IsListeningRequired == true)
                    {
                        cnt = cnt + 1;
                    }
                    if (userLang?.IsRecordingRequired == true)
                    {
                        cnt = cnt + 1;
                    }
                    // Example: with reading and listening required, each book adds 3 tasks; 2
                    // books read, listened and answered give 6 of 6, which is 100.
                    cnt = cnt + 1;
                    int bookid = BookChooserViewModel.BookChoiceViewModelDictionary[this.SelectedLanguage][readingLevel][bookId].ID;
                    if (((BelveDexUser)UserViewModel.User).BooksProgress.ContainsKey(bookid))
                    {
                        var bp = ((BelveDexUser)UserViewModel.User).BooksProgress[bookid];
                        if (userLang?.IsReadingRequired == true && bp.IsBookRead)
                        {
                            realCnt = realCnt + 1;
                        }
                        if (userLang?.IsListeningRequired == true && bp.IsBookListened)
                        {
                            realCnt = realCnt + 1;
                        }
                        if (userLang?.IsRecordingRequired == true && bp.IsBookRecorded)
                        {
                            realCnt = realCnt + 1;
                        }
                        // The questions task counts as done when the book is answered, whatever
                        // its QuestionsStatus.
                        if (bp.IsAnswered)
                        {
                            realCnt = realCnt + 1;
                        }
                    }
                }
            }
            if (cnt != 0)
            {
                return Convert.ToInt32(realCnt * ((double)1 / (cnt * 0.01)));
            }

            return 0;
        }

        public int PercentTasksCompleted
        {
            get
            {
                return GetPercentTasksCompleted();
            }
        }

        /// <summary>
        /// Same rounding as the other percentages, over the counts from
        /// GetPercentRecordedCompletedCalc.
        /// </summary>
        public int GetPercentRecordedCompleted(int readingLevel = int.MinValue, bool checkRequired = true)
        {
            var res = GetPercentRecordedCompletedCalc(readingLevel, checkRequired);
            int cnt = res.Item1;
            int realCnt = res.Item2;

            if (cnt != 0)
            {
                return Convert.ToInt32(realCnt * ((double)1 / (cnt * 0.01)));
            }

            return 0;
        }

        /// <summary>
        /// Counts every non-Writers Workshop book at the level, test books included, and counts a
        /// book as recorded only when recording is required or checkRequired is false.
        /// </summary>
        public Tuple<int, int> GetPercentRecordedCompletedCalc(int readingLevel = int.MinValue, bool checkRequired = true)
        {
            if (readingLevel == int.MinValue)
            {
                readingLevel = UserViewModel.User.GetReadingLevelForLanguage(SelectedLanguage);
            }

            if (((BelveDexUser)UserViewModel.User).BooksProgress == null)
            {
                UserViewModel.User = ((UserViewModel)UserViewModel).UpdateBooksProgress(_reachability);
            }

            if (((BelveDexUser)UserViewModel.User).BooksProgress == null)
            {
                return new Tuple<int, int>(0, 0);
            }

            var userLang = UserViewModel.User.GetLanguages().FirstOrDefault(s => s.LanguageID == (int)this.SelectedLanguage);
            int cnt = 0;
            int realCnt = 0;
            if (BookChooserViewModel.BookChoiceViewModelDictionary.ContainsKey(this.SelectedLanguage) && BookChooserViewModel.BookChoiceViewModelDictionary[this.SelectedLanguage].ContainsKey(readingLevel))
            {
                foreach (var bookId in BookChooserViewModel.BookChoiceViewModelDictionary[this.SelectedLanguage][readingLevel].Where(s => s.Value.BookType != BookType.WritersWorkshop).Select(a => a.Key))
                {
                    int bookid = BookChooserViewModel.BookChoiceViewModelDictionary[this.SelectedLanguage][readingLevel][bookId].ID;
                    cnt = cnt + 1;
                    if (((BelveDexUser)UserViewModel.User).BooksProgress.ContainsKey(bookid))
                    {
                        if ((userLang != null && userLang.IsRecordingRequired) || !checkRequired)
                        {
                            if (((BelveDexUser)UserViewModel.User).BooksProgress[bookid].IsBookRecorded)
                            {
                                realCnt = realCnt + 1;
                            }
                        }
                    }
                }
            }
            return new Tuple<int, int>(cnt, realCnt);
        }

        /// <summary>
        /// Percentage of answered books whose QuestionsStatus is 1, over answered books only;
        /// unanswered books do not count toward the total.
        /// </summary>
        public int GetPercentQuestionsCorrectlyAnswered(int readingLevel = int.MinValue)
        {
            if (readingLevel == int.MinValue)
            {
                readingLevel = UserViewModel.User.GetReadingLevelForLanguage(SelectedLanguage);
            }

            if (((BelveDexUser)UserViewModel.User).BooksProgress == null)
            {
                UserViewModel.User = ((UserViewModel)UserViewModel).UpdateBooksProgress(_reachability);
            }

            if (((BelveDexUser)UserViewModel.User).BooksProgress == null)
            {
                return 0;
            }

            int questionsCounter = 0;
            int correctlyAnsCounter = 0;
            if (BookChooserViewModel.BookChoiceViewModelDictionary.ContainsKey(this.SelectedLanguage) && BookChooserViewModel.BookChoiceViewModelDictionary[this.SelectedLanguage].ContainsKey(readingLevel))
            {
                foreach (var bookId in BookChooserViewModel.BookChoiceViewModelDictionary[this.SelectedLanguage][readingLevel].Where(s => s.Value.BookType != BookType.WritersWorkshop).Select(a => a.Key))
                {
                    int bookid = BookChooserViewModel.BookChoiceViewModelDictionary[this.SelectedLanguage][readingLevel][bookId].ID;
                    if (((BelveDexUser)UserViewModel.User).BooksProgress.ContainsKey(bookid))
                    {
                        var bp = ((BelveDexUser)UserViewModel.User).BooksProgress[bookid];

                        if (bp.IsAnswered)
                        {
                            questionsCounter++;
                            if (bp.QuestionsStatus == 1)
                                correctlyAnsCounter++;
                        }
                    }
                }
            }

            var percentQuestionsCorrectlyAnswered = 0;
            if (questionsCounter > 0)
                percentQuestionsCorrectlyAnswered = Convert.ToInt32(correctlyAnsCounter / (questionsCounter * 0.01));

            // Clamps the result to the range 0 to 100.
            if (percentQuestionsCorrectlyAnswered >= 0)
            {
                if (percentQuestionsCorrectlyAnswered <= 100)
                {
                    return percentQuestionsCorrectlyAnswered;
                }
                else
                {
                    return 100;
                }
            }
            else
            {
                return 0;
            }
        }

        public int PercentRecordedCompleted
        {
            get
            {
                return GetPercentRecordedCompleted();
            }
        }

        private List<Model.CreativeBook> _creativeWritings;
        /// <summary>
        /// Loaded from SQLite on first access only; later reads return the same list until one of
        /// the update methods replaces it.
        /// </summary>
        public List<Model.CreativeBook> UserCreativeWritings
        {
            get
            {
                if (_creativeWritings == null)
                {
                    _creativeWritings = GetCreativeWritingsLocal();
                }
                return _creativeWritings;
            }
        }

        private List<CreativeBook> GetCreativeWritingsLocal()
        {
            return SQLiteDAC.ReadCreativeBooks(UserViewModel.User.ID);
        }


        /// <summary>
        /// Re-reads the list from SQLite, discarding the in-memory copy.
        /// </summary>
        public void UpdateCreativeWritingsLocal()
        {
            _creativeWritings = SQLiteDAC.ReadCreativeBooks(UserViewModel.User.ID);
        }

        /// <summary>
        /// Runs synchronously despite the Task return type and replaces the cached list with
        /// whatever the server update returns.
        /// </summary>
        public async Task<List<Model.CreativeBook>> UpdateCreativeBooksFromServer()
        {
            _creativeWritings = CreativeBookViewModel.UpdateCreativeBooksFromServer(UserViewModel.User);
            return _creativeWritings;
        }
        /// <summary>
        /// Students see all their non-deleted writings in the language; other users see only
        /// published ones.
        /// </summary>
        public List<Model.CreativeBook> GetUserWritingByLanguageID(int lid)
        {
            return UserCreativeWritings.Where(s => s.LanguageID == lid && (CurrentUser.UserEnumType == UserType.Student || s.BookStatus == BookStatus.published) && !s.IsDeleted).ToList();
        }
    }
}
