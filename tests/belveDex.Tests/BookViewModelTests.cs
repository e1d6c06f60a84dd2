using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Common;
using Common.Enums;
using Model;
using ViewModel;
using Xunit;
using Language = Common.Enums.Language;
using Store = Server.Store;

namespace belveDex.Tests
{
    /// <summary>
    /// The book screen's audio, as BookView hands it to the view models: it says whether it plays,
    /// and its narration manager is the app's player.
    /// </summary>
    internal class Speaker : IAudioController
    {
        public bool IsPlaying { get; set; }
        public INarrationManager NarrationMgr => AudioAndroid.NarrationMgr.GetNarrationMgr(BaseViewModel.File, BaseViewModel.CurrentBookVM);
        public void StopAudio() => IsPlaying = false;
    }

    /// <summary>
    /// The store's review prompt, which counts its showings.
    /// </summary>
    internal class StoreReview : IStoreReview
    {
        private readonly Action _shown;
        public StoreReview(Action shown) => _shown = shown;
        public bool RequestReview(int milliSecondsDelay = 0)
        {
            _shown();
            return true;
        }
    }

    /// <summary>
    /// The book jobs (choosing, reading, recording, questions, reports) run through the view models
    /// as the app's screens call them, on the device store and the server stand-in, each test from
    /// the server's seeded data (Emma teaches class 30 with Mia and Noah at Hillside Primary, whose
    /// subscription has ended; book 101 is the first English level-1 book, 102 the second).
    /// </summary>
    [Collection("Server")]
    public class BookViewModelTests : IDisposable
    {
        private static readonly Network Net = new Network();
        private readonly Speaker _speaker = new Speaker();

        public BookViewModelTests()
        {
            Dispose();
            BaseViewModel.File = new belveDex.Android.Helpers.File();
            BaseViewModel.Reachability = Net;
            Net.Online = true;
        }

        /// <summary>
        /// Puts the server's data back as seeded, for the next test.
        /// </summary>
        public void Dispose()
        {
            lock (Store.Lock)
            {
                Store.Load(Path.Combine(AppContext.BaseDirectory, "data"));
            }
        }

        private static T OnServer<T>(Func<T> read)
        {
            lock (Store.Lock)
            {
                return read();
            }
        }

        private static bool WaitFor(Func<bool> done) => SpinWait.SpinUntil(done, AndroidHost.Host.Ceiling);

        /// <summary>
        /// Emma signs in on the same device (LoginView) and, the first time, picks her school
        /// (AccountSelectView).
        /// </summary>
        private static void SignInTeacher()
        {
            var signIn = new UserSignInViewModel(1920, 1080, new BelveDexUser { Email = "emma.teacher@hillside.example", Username = "emma.teacher@hillside.example" }, Net);
            if (signIn.SignInAttempt("Reading2024") == LoginResponse.ShowAccountMenu)
            {
                var school = new AccountSelectViewModel(1920, 1080, 100, 100).ReloadAccounts().Single(a => a.SchoolID == 10);
                Assert.Equal(SetAccountResult.Success, BaseViewModel.SetSchoolAccount(school));
            }
            Assert.Equal(10, BaseViewModel.CurrentSchool.ID);
        }

        /// <summary>
        /// On a cleared device Emma signs in, the user chooser (UserChooserView) brings down the
        /// classes and children, and Mia signs in with her picture password (UserLoginView).
        /// </summary>
        private static IBelvedexUser SignInMia()
        {
            Settings.Logout2();
            SignInTeacher();
            new ClassesViewModel(0, 0, 1, 1, 1, 1, Net).ReloadUsers();
            var children = new ChildrenViewModel(0, 0, 1, 1, 1, 1, Net);
            children.ReloadUsers();
            var mia = children.Users.Single(u => u.ID == 11);
            Assert.Equal(LoginResponse.Granted, new UserSignInViewModel(1920, 1080, mia, Net).SignInAttempt("WARMCHEESE"));
            return mia;
        }

        /// <summary>
        /// The book chooser (BookChooser) in English, the users' one language, with its shelf
        /// loaded.
        /// </summary>
        private static BookChooserViewModel Chooser()
        {
            BaseViewModel.CurrentLanguage = Language.English;
            var chooser = new BookChooserViewModel(BaseViewModel.FilePath, new belveDex.Android.Helpers.File(), 1920, 1080, Net);
            Assert.True(WaitFor(() => chooser.GetBookChoiceVMListForLevel(1).Count == 2));
            return chooser;
        }

        /// <summary>
        /// The Red Hen, downloaded and opened for its owner (BookView).
        /// </summary>
        private BookViewModel OpenHen(IBelvedexUser owner)
        {
            Assert.True(WaitFor(() => BookChooserViewModel.GetBookChoiceVMsForBookID(101).IsDownloaded));
            var book = new BookViewModel(false, new belveDex.Android.Helpers.File(), BookChooserViewModel.GetBookChoiceVMsForBookID(101), _speaker, Net, owner);
            BaseViewModel.CurrentBookVM = book;
            // The layout that BookView opens a book in.
            BookViewModel.BookViewState = BookViewState.Both;
            return book;
        }

        /// <summary>
        /// The app's recorder (AVRecorderAndroid), as BookView hands it to AVManager.
        /// </summary>
        private static readonly AVRecorderAndroid.Recorder Recorder = new AVRecorderAndroid.Recorder();

        /// <summary>
        /// BookView's record button on page 1: prepare, record 2.5 seconds (a file over the
        /// 1000 bytes that the upload skips under), stop.
        /// </summary>
        private static IAVRecorderManager RecordPage1(BookViewModel book)
        {
            book.ChangePage(1);
            var manager = AVManager.GetAVMgr(BaseViewModel.FilePath, Recorder, Net, BaseViewModel.CurrentUser, new belveDex.Android.Helpers.File(), book);
            Assert.True(manager.InitRecording());
            manager.StartRecording();
            Assert.Equal(RecordingStatus.Recording, manager.RecordingStatus);
            // Mia reads until the page's recording, by its own start, is 2.5 seconds long.
            Assert.True(WaitFor(() => DateTime.UtcNow - BookRecordingViewModel.GetPageRecMetaData(1).StartedDT >= TimeSpan.FromSeconds(2.5)));
            manager.SwitchRecording();
            Assert.Equal(RecordingStatus.Uninitialized, manager.RecordingStatus);
            return manager;
        }

        [Fact]
        public void Recording_PageRecordedUploadedPlayedBack_ListedWithItsAward_Deleted()
        {
            var mia = SignInMia();
            Chooser();
            var book = OpenHen(BaseViewModel.CurrentUser);
            var manager = RecordPage1(book);

            // AVSynchingProcess uploads it in chunks; the device then keeps it as complete.
            Assert.True(WaitFor(() => BookRecordingViewModel.GetPageRecMetaData(1) is { IsComplete: true, IsUploading: false, ID64: > 0 }));
            var rec = BookRecordingViewModel.GetPageRecMetaData(1);
            var held = OnServer(() => Store.Recordings[rec.ID64]);
            Assert.Equal((true, new FileInfo(AVManager.PathForRecMetaData(rec)).Length), (held.IsComplete, held.ByteSize));
            manager.SwitchRecording();
            // The app's player plays the 2.5-second recording.
            var player = (AudioAndroid.NarrationMgr)_speaker.NarrationMgr;
            Assert.True(WaitFor(() => player.IsPlaying));
            Assert.InRange(player.Duration, 2400, 2700);

            // Emma opens Mia's book on the same device and gives the recording an award; Mia's
            // report lists it with the award.
            SignInTeacher();
            var mentorBook = OpenHen(mia);
            mentorBook.ChangePage(1);
            Assert.True(ReportViewModel.SaveRecordingAward(mia.ID, 2, BookRecordingViewModel.Recordings[1].ID64));
            var report = new ReportViewModel(1, 1, Net, new ChildViewModel(10, 10, mia));
            var listed = Assert.Single(report.GetUserRecordingsByLanguageID((int)Language.English));
            Assert.Equal((rec.ID64, 2), (listed.ID64, listed.IAwards.Single().AwardID));

            Assert.Equal(LoginResponse.Granted, new UserSignInViewModel(1920, 1080, mia, Net).SignInAttempt("WARMCHEESE"));
            book = OpenHen(BaseViewModel.CurrentUser);
            book.ChangePage(1);
            manager = AVManager.GetAVMgr(BaseViewModel.FilePath, Recorder, Net, BaseViewModel.CurrentUser, new belveDex.Android.Helpers.File(), book);
            Assert.True(manager.DeletePageRecording());
            Assert.False(book.IsPageRecorded(1));
            Assert.True(WaitFor(() => { report.ResetUserRecordings(); return report.GetUserRecordingsByLanguageID((int)Language.English).Count == 0; }));
        }

        [Fact]
        public async Task Questions_PreviousAnswerLoaded_AnswerGradedAndSaved_Results_StoreReview_CreativeBookSentAndDeleted()
        {
            SignInMia();
            Chooser();
            var questions = OpenHen(BaseViewModel.CurrentUser).CurrentQuestionsVM;
            Assert.False(questions.IsCompleted);
            bool results = false;
            questions.ResultsLoad += () => results = true;
            questions.UserAnswer(new List<int> { 10112 });
            Assert.True(results);
            Assert.Equal(0, questions.ProportionCorrect);

            // Opened again, the book loads the answer from the server and shows it answered.
            Assert.True(WaitFor(() => OnServer(() => Store.Answers.Count(a => a.UserID == 11)) == 1));
            var book = OpenHen(BaseViewModel.CurrentUser);
            questions = book.CurrentQuestionsVM;
            Assert.Equal((true, "10112"), (questions.IsCompleted, questions.CurrentQuestionUserAnswer));

            // Answered again (ResultsView's retry) and right: the results screen (ResultsView) asks
            // for a store review, once a day however often the server suggests it.
            int asked = 0;
            StoreReviewViewModel.StoreReview = new StoreReview(() => asked++);
            questions.QuestionIndex = 0;
            questions.UserAnswer(new List<int> { 10111 });
            Assert.Equal((1.0, 100.0), (questions.ProportionCorrect, questions.PercentageCorrect));
            Assert.Equal(QuestionStatus.WellDone, questions.QuestionCorrectlyAnsweredbyIndex(0));
            Assert.True(WaitFor(() => OnServer(() => Store.Answers.Any(a => a.AnswerProfile == "10111" && a.IsCorrect))));
            Assert.NotNull(questions.ResultsVM);
            Assert.Equal(1, asked);
            StoreReviewViewModel.Action = new Widget { DateTimeVal = DateTime.UtcNow };
            StoreReviewViewModel.CheckReviewAction();
            Assert.Equal(1, asked);

            var writing = book.CurrentCreativeBookVm;
            writing.CurrentPageText = "The hen bakes bread.";
            Assert.True(await writing.SaveAndSendCreativeBook());
            Assert.True(WaitFor(() => OnServer(() => Store.CreativeBooks.Values.Any(b => b.BookStatus == BookStatus.Submitted && b.Pages[0].FormattedText == "The hen bakes bread."))));
            writing.DeleteCurrentCreativeBook();
            Assert.True(OnServer(() => Store.CreativeBooks.Values.Single().IsDeleted));
        }

        [Fact]
        public void Subscriptions_Plans_BoughtSeatAssignedByLanguage_NoPurchaseStaysLocked_SchoolGraceFromTheDevice()
        {
            // Pat, a parent with a private account, sees his language's plans (SubChooserView).
            Settings.Logout2();
            Assert.Equal(LoginResponse.OK, new UserSignInViewModel(1920, 1080, new BelveDexUser { Email = "pat.parent@home.example", Username = "pat.parent@home.example" }, Net).SignInAttempt("Family2024"));
            BaseViewModel.CurrentLanguage = Language.German;
            SubscriptionChooserVM.GetSubscriptionPlans();
            // As MainActivity.GetSubscriptionOptions: the options are built again for his language.
            SubscriptionChooserVM.SetAppStorePlans();
            var plan = Assert.Single(SubscriptionChooserVM.SubscriptionOptions).Plan;
            Assert.Equal(("belvedex_familie_1monat", 1), (plan.Identifier, plan.NumberOfUsers));

            // With no purchase nothing is his; then the store reports the purchase of this plan
            // (the test's own call), which the app sends to the server.
            Assert.False(BaseViewModel.IsUserSubscribedByLanguage(Language.German));
            new global::Android.App.Application();
            // MainActivity's store, on its activity. Unpaid, the purchase ends with nothing sent.
            BaseViewModel.AppStore = new StoreAndroid.StoreAndroid(new global::Android.App.Activity());
            bool ended = false;
            SubscriptionChooserVM.PurchaseEnded += () => ended = true;
            BaseViewModel.AppStore.PurchaseProduct(plan.Identifier);
            Assert.True(WaitFor(() => ended));
            Assert.Empty(BaseViewModel.PrivateTransactions);
            global::Android.BillingClient.Api.BillingClient.ReportPurchaseForTest(plan.Identifier, "4,99 €", "EUR", 4990000);
            BaseViewModel.AppStore.RequestProductData(SubscriptionChooserVM.Identifiers);
            Assert.True(WaitFor(() => plan.AppStorePrice == 4.99));
            BaseViewModel.AppStore.PurchaseProduct(plan.Identifier);
            Assert.True(WaitFor(() => BaseViewModel.PrivateTransactions.Any(t => t.PlanID == plan.ID)));
            // The device holds the purchase before its active subscriptions are built again.
            Assert.True(WaitFor(() => BaseViewModel.IsUserSubscribedByLanguage(Language.German)));
            Assert.False(BaseViewModel.IsUserSubscribedByLanguage(Language.English));

            // He gives its seat to Ben (AssignmentView); Ben may read German and English stays locked.
            var seats = new SubscriptionAssignmentVM(plan);
            seats.SwitchUser(21);
            Assert.True(seats.SaveAssignments());
            var children = new ChildrenViewModel(0, 0, 1, 1, 1, 1, Net);
            children.ReloadUsers();
            Assert.Equal(LoginResponse.Granted, new UserSignInViewModel(1920, 1080, children.Users.Single(u => u.ID == 21), Net).SignInAttempt("LIEBREH"));
            Assert.True(BaseViewModel.IsUserSubscribedByLanguage(Language.German));
            Assert.False(Chooser().GetBookChoiceVMListForLevel(1).Single(b => b.ID == 102).IsAccessible);

            // Hillside's subscription ended 30 hours ago: within its 36 hours of grace Mia may read
            // in her class's language up to her level, also offline from what the device holds,
            // and not in German.
            OnServer(() => ((SchoolSubscription)Store.Schools[10].CurrentSubscription).CurrentEndDate = DateTime.UtcNow.AddHours(-30));
            SignInMia();
            var chooser = Chooser();
            Net.Online = false;
            BaseViewModel.RefreshUserSubscriptionsByLanguage(false);
            Assert.True(BaseViewModel.IsUserSubscribedByLanguage(Language.English));
            Assert.False(BaseViewModel.IsUserSubscribedByLanguage(Language.German));
            Assert.Equal((true, false), (chooser.IsLevelAccessible(1), chooser.IsLevelAccessible(2)));
        }

        [Fact]
        public void Settings_SavedAndReadBack_LocalisedStrings_PushTokenSent_LogSent()
        {
            Settings.Logout2();
            SignInTeacher();
            Settings.FadeInTime = 700;
            Settings.EditTimestamps = true;
            Assert.True(Settings.Save());
            var saved = MobileDAL.SQLiteDAC.ReadDefaultSettings(new DefaultSettings { UserID = 1 });
            Assert.Equal((700.0, true), (saved.FadeInTime, saved.EditTimestamps));

            // Texts in Emma's instruction language, in another language, and a key with no text.
            Assert.Equal("Return to program after payment", BaseViewModel.LocalizedString("MollieBankReturnURL"));
            Assert.Equal("Azz123", BaseViewModel.LocalizedString("MollieBankReturnURL", (int)Language.Russian));
            Assert.Equal("resultsVM_wellDone", BaseViewModel.LocalizedString("resultsVM_wellDone"));

            string token = "push-" + Guid.NewGuid().ToString("N");
            PushNotificationsVM.SetToken(token);
            Assert.True(WaitFor(() => OnServer(() => Store.DeviceTokens.Any(t => t.Token == token && t.AccountID == 10))));

            BaseViewModel.SaveLog();
            Assert.True(BaseViewModel.IsCrashLog);
            BaseViewModel.SendLog();
            Assert.Single(OnServer(() => Store.Logs));
            Assert.False(BaseViewModel.IsCrashLog);
        }

        /// <summary>
        /// A school's tablets are often offline: the recording stays on the device and goes up
        /// once the book is opened with the network back.
        /// </summary>
        [Fact]
        public void Recording_MadeOffline_StaysOnTheDevice_UploadedWhenTheBookOpensOnline()
        {
            SignInMia();
            Chooser();
            var book = OpenHen(BaseViewModel.CurrentUser);
            Net.Online = false;
            RecordPage1(book);
            Assert.True(WaitFor(() => BookRecordingViewModel.GetUserAVRecordingState(1) == UserAVRecordingState.PartiallyRecorded));
            Assert.DoesNotContain(OnServer(() => Store.Recordings.Values.ToList()), r => r.UserID == 11);

            Net.Online = true;
            book = OpenHen(BaseViewModel.CurrentUser);
            AVManager.GetAVMgr(BaseViewModel.FilePath, Recorder, Net, BaseViewModel.CurrentUser, new belveDex.Android.Helpers.File(), book);
            Assert.True(WaitFor(() => OnServer(() => Store.Recordings.Values.Any(r => r.UserID == 11 && r.PageIndex == 1 && r.IsComplete))));
        }
    }
}