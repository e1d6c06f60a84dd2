using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Android.StandIn;
using Android.Views;
using belveDex.Android.Activities.Books;
using MobileDAL;
using ViewModel;
using Xunit;
using Store = Server.Store;

namespace belveDex.Tests
{
    /// <summary>
    /// The book jobs as a user tries them in the host (stubs/AndroidHost): the shelf, reading,
    /// recording and awards, questions, writing and the assessment, from a school device.
    /// </summary>
    [Collection("Server")]
    public class BookTests : HostTests, System.IDisposable
    {
        public BookTests(ServerFixture server)
        {
        }

        /// <summary>
        /// A new device, and the server holds its seed again.
        /// </summary>
        public void Dispose()
        {
            EndRun();
            lock (Store.Lock)
            {
                Store.Load(Path.Combine(System.AppContext.BaseDirectory, "data"));
            }
        }

        /// <summary>
        /// The device started again shows the school's children; the child signs in with its
        /// picture password and its first onboarding is skipped: its shelf.
        /// </summary>
        private string Child(string email, string school, string name, string password)
        {
            Teacher(email, school);
            Until("\"" + name + "\"", _host.Start());
            _host.Execute("tap " + name);
            _host.Execute("type startVM_PW " + password);
            return Skip(Shows("== OnboardingView ==", "tap image ok"));
        }

        /// <summary>
        /// Records the page: record, the "this page only" warning the first time, 3-2-1, reading
        /// until the timer shows the time given, stop.
        /// </summary>
        private string RecordPage(string time = "0:02")
        {
            _host.Execute("tap image quani_bottomtoolbar_recordas1start_on_outd_child_nm");
            string screen = _host.Execute("tap image quani_bottomtoolbar_stopas1after_on_on_child_nm");
            if (screen.StartsWith("== ConfirmChildDlg =="))
            {
                screen = _host.Execute("tap baseVM_OKAlert");
            }
            Assert.Contains("TextView \"" + time + "\"", Until("TextView \"" + time + "\"", screen));
            return _host.Execute("tap image quani_bottomtoolbar_nextas1a_nm");
        }

        private static IEnumerable<View> Views(View view) => new[] { view }.Concat(view is ViewGroup g ? Enumerable.Range(0, g.ChildCount).SelectMany(i => Views(g.GetChildAt(i))) : new View[0]);

        private static List<WordView> Words() => Views(Screen.Top.Window.DecorView).OfType<WordView>().Where(w => w.Visibility == ViewStates.Visible).ToList();

        [Fact]
        public void MiasShelf_LevelsAndLocksFromTheEndedSubscription_BooksDownloadAndUnpack_ABookOpens()
        {
            string screen = Until("\"Sam and the Cat\"", Child("emma.teacher@hillside.example", "Hillside Primary", "Mia Brook", "WARMCHEESE"));
            Assert.StartsWith("== GenericActivity BookChooser ==", screen);
            Assert.Contains("TextView \"1\"", screen);
            Assert.Contains("TextView \"3\"", screen);
            // The school's subscription has ended: only the first book of a level is open.
            string locked = screen.Substring(screen.IndexOf("\"The Red Hen\""));
            Assert.Contains("image svgLock", locked.Substring(0, locked.IndexOf("\"Sam and the Cat\"")));
            Assert.DoesNotContain("image svgLock", screen.Substring(0, screen.IndexOf("\"The Red Hen\"")));
            Assert.True(Soon(() => File.Exists(Path.Combine(SQLiteDAC.Filepath, "books", "english", "101", "101.txt"))));

            // A locked book stays shut; the open one opens on its title page.
            Assert.StartsWith("== GenericActivity BookChooser ==", _host.Execute("tap Sam and the Cat"));
            Assert.Contains("WordView \"Hen \"", OpenBook("The Red Hen", 101));

            // Level 3's first book is open too.
            _host.Execute("back");
            Shows("\"The Long Walk\"", "tap 3");
        }

        [Fact]
        public void Read_PagesTurnBothWays_InTheChildsFontAndSyllableColours_NarrationFromThePagesStartHighlightsAndCounts_BackToTheShelf_NarrationGoesOnAcrossItsOwnPageTurns()
        {
            Child("tara.teacher@brookside.example", "Brookside Primary", "Zoe Reed", "REDKITE");
            OpenBook("Tim and the Kite", 301);
            Assert.All(Words(), w => Assert.EndsWith("OpenDyslexic-Regular.otf", w.Typeface.Name));

            string screen = Shows("kite. \"", "tap image btn_next");
            Assert.Contains("image btn_back", screen);
            Assert.DoesNotContain("image btn_next", screen);
            // Her blue-red syllable colours are drawn as coloured spans, not by the word view.
            Assert.Equal(Common.Enums.SyllablesColorType.BlueRed, BaseViewModel.CurrentUserViewModel.GetSyllablesColorTypeForLanguage(Common.Enums.Language.English));
            Assert.All(Words(), w => Assert.False(w._isOwnerDraw));

            // Listening plays the narration from the page's first word and highlights each word.
            _host.Execute("tap image quani_bottomtoolbar_speaker1found_on_outd_child_nm");
            var narration = BookViewModel.AudioController.NarrationMgr;
            Assert.InRange(narration.CurrentTime, 2.0, 4.5);
            // The word being read has a background of its own.
            Assert.True(Soon(() => Words().Select(w => w.Background).Distinct().Count() == 2));
            Assert.True(Soon(() => { lock (Store.Lock) return Store.Activities.Any(a => a.UserID == 301 && a.BookID == 301 && a.ListenedPageNumber == 1); }));

            Shows("WordView \"Kite \"", "tap image btn_back");
            Shows("== GenericActivity BookChooser ==", "back");

            // Narration goes on across the page turns that it makes itself.
            OpenBook("The Long Walk", 302);
            Shows("gate. \"", "tap image btn_next");
            Shows("hill. \"", "tap image quani_bottomtoolbar_speaker1found_on_outd_child_nm");
            Assert.Contains("wood. \"", Until("wood. \"", _host.Execute("screen")));
        }

        [Fact]
        public void Record_APageStopPlayBack_TheUploadReachesTheServer_ATeacherGivesItAnAward()
        {
            Child("tara.teacher@brookside.example", "Brookside Primary", "Leo Hart", "FASTBEE");
            OpenBook("Tim and the Kite", 301);
            Shows("kite. \"", "tap image btn_next");
            RecordPage();
            Assert.True(Soon(() => { lock (Store.Lock) return Store.Recordings.Values.Any(r => r.UserID == 302 && r.BookID == 301 && r.PageIndex == 1 && r.IsComplete); }));

            // Playing it back shows pause until it has played, then play again.
            string screen = Shows("image quani_bottomtoolbar_replayas1found_on_outd_child_nm", "tap image quani_bottomtoolbar_replayas1found_on_on_child_nm");
            Assert.Contains("image quani_bottomtoolbar_replayas1found_on_on_child_nm", Until("image quani_bottomtoolbar_replayas1found_on_on_child_nm", screen));

            // The teacher finds it in the pupil's recordings and gives it an award.
            Teacher("tara.teacher@brookside.example", "Brookside Primary");
            _host.Execute("tap @770000001");
            Shows("Brook Class", "tap SIDEBARVM_ACCOUNT");
            Shows("Leo Hart", "tap Brook Class");
            _host.Execute("tap Leo Hart");
            // The book's recording: the pages recorded of the book's pages.
            Shows("\"1/2\"", "tap userVM_Recordings");
            _host.Execute("tap Tim and the Kite");
            _host.Execute("tap image btn_next");
            _host.Execute("tap image ek_b_award_open");
            _host.Execute("tap image ek_b_award_greatjob");
            Assert.True(Soon(() => { lock (Store.Lock) return Store.Recordings.Values.Any(r => r.UserID == 302 && r.PageIndex == 1 && r.Awards.Any(a => a.MentorID == 300 && a.AwardID == 1)); }));

            // Deleting the book's recording from the tab: cancel keeps it, OK deletes it.
            _host.Execute("back");
            _host.Execute("tap image delete_red");
            Shows("== GenericActivityP UserView ==", "tap baseVM_cancelalert");
            lock (Store.Lock)
            {
                Assert.False(Store.Recordings.Values.Single(r => r.UserID == 302).IsDeleted);
            }
            _host.Execute("tap image delete_red");
            _host.Execute("tap baseVM_OKAlert");
            Assert.True(Soon(() => { lock (Store.Lock) return Store.Recordings.Values.Single(r => r.UserID == 302).IsDeleted; }));
        }


        [Fact]
        public void Sync_APageRecordedWhileTheServerIsUnreachable_UploadsWhenABookOpensAgain()
        {
            Child("tara.teacher@brookside.example", "Brookside Primary", "Leo Hart", "FASTBEE");
            OpenBook("Tim and the Kite", 301);
            Shows("kite. \"", "tap image btn_next");
            string server = System.Environment.GetEnvironmentVariable("BELVEDEX_SERVER");
            System.Environment.SetEnvironmentVariable("BELVEDEX_SERVER", "http://127.0.0.1:9/");
            // The server is tried, in vain, once the recording is kept on the device.
            int tried = 0;
            System.Action unreachable = () => tried += Directory.GetFiles(AVManager.PendingDirectory).Any(f => new FileInfo(f).Length > 0) ? 1 : 0;
            EvdeLixClient.NoConnection += unreachable;
            try
            {
                RecordPage();
                Assert.True(Soon(() => tried > 0));
            }
            finally
            {
                EvdeLixClient.NoConnection -= unreachable;
                System.Environment.SetEnvironmentVariable("BELVEDEX_SERVER", server);
            }
            lock (Store.Lock)
            {
                Assert.DoesNotContain(Store.Recordings.Values, r => r.UserID == 302);
            }
            Shows("== GenericActivity BookChooser ==", "back");
            OpenBook("Tim and the Kite", 301);
            Assert.True(Soon(() => { lock (Store.Lock) return Store.Recordings.Values.Any(r => r.UserID == 302 && r.BookID == 301 && r.PageIndex == 1 && r.IsComplete); }));
        }

        [Fact]
        public void Questions_OnceReadAndListenedAsRequired_ARightAndAWrongAnswer_TheResults_TheAnswersOnTheServer_TheStoreReviewPrompt()
        {
            Child("tara.teacher@brookside.example", "Brookside Primary", "Kim Moss", "NICEMARS");
            OpenBook("Tim and the Kite", 301);
            // Kim must read and listen to the book. The picture and text layout, held by a long
            // press, stays for the next page, where reading counts after two seconds.
            _host.Execute("longtap image BTN_BookViewMiddle");
            _host.Execute("tap image btn_next");
            Assert.True(Soon(() => { lock (Store.Lock) return Store.Activities.Any(a => a.UserID == 305 && a.BookID == 301 && a.ReadPageNumber == 1); }));
            // The narration ends on the last page, and the book goes back to its title.
            Shows("image btn_next", "tap image quani_bottomtoolbar_speaker1found_on_outd_child_nm");

            Assert.StartsWith("== GenericActivity QuestionView ==", Shows("WordView \"What does Tim have?\"", "tap image quani_bottomtoolbar_activetests_on_nm"));
            _host.Execute("tap a cat");
            Shows("WordView \"What colour is the kite?\"", "tap image icon_arrow_next");
            var lastAnswered = System.DateTime.UtcNow;
            _host.Execute("tap red");
            // The last answer goes to the server in the background while the results screen is
            // built, which looks once for the store-review request that the server's answer
            // brings: the screen is built here once the device holds that request (not one left
            // by an earlier test).
            System.Func<bool> answered = () => { lock (Store.Lock) return Store.Answers.Count(a => a.UserID == 305 && a.BookID == 301) == 2; };
            UiLoop.Post(() => SpinWait.SpinUntil(() => answered() && StoreReviewViewModel.Action?.DateTimeVal >= lastAnswered, AndroidHost.Host.Ceiling));
            string screen = Shows("\"resultsVM_keepGoing\"", "tap image icon_arrow_next");
            Assert.StartsWith("== GenericActivity ResultsView ==", screen);
            Assert.True(answered());
            lock (Store.Lock)
            {
                Assert.Equal(new[] { false, true }, Store.Answers.Where(a => a.UserID == 305 && a.BookID == 301).OrderBy(a => a.QuestionID).Select(a => a.IsCorrect).ToArray());
            }

            // The last question's answer brings the store-review prompt; OK opens the store page.
            Assert.Contains("baseVM_RateDlgTitle", Until("baseVM_RateDlgTitle", screen));
            Shows("market://details?id=", "tap baseVM_OKAlert");
        }


        [Fact]
        public void CreativeWriting_ATeacherWritesToTheTask_SendsIt_TheTextIsOnTheServer()
        {
            Teacher("tara.teacher@brookside.example", "Brookside Primary");
            Shows("\"Tim and the Kite\"", "tap 3");
            OpenBook("Tim and the Kite", 301);
            Shows("WordView \"windy \"", "tap image video_icon");
            Shows("== GenericActivity CreativeTaskView ==", "tap image btnWriteTask");
            _host.Execute("type bookVM_Writing_AddText The wind took my hat.");
            Shows("== AccessRequestDlg ==", "tap image cross_icon");
            _host.Execute("tap subWarningVM_Yes");
            Assert.True(Soon(() => { lock (Store.Lock) return Store.CreativeBooks.Values.Any(b => b.UserID == 300 && b.BookID == 301 && b.Pages.Values.Any(p => p.FormattedText == "The wind took my hat.")); }));
        }

        [Fact]
        public void Assessment_ItsIntroductionsPages_TheTestBookRecorded_GiveTheChildsAssessedLevel()
        {
            Teacher("tara.teacher@brookside.example", "Brookside Primary");
            Until("\"Max Fox\"", _host.Start());
            _host.Execute("tap Max Fox");
            _host.Execute("type startVM_PW WARMCHEESE");
            Assert.StartsWith("== OnboardingViewA ==", Shows("\"testbookintroVM_FindYourLevel\"", "tap image ok"));
            Shows("\"testbookintroVM_QuietPlace\"", "tap @imgNext");
            Shows("\"testbookintroVM_FindYourLevel\"", "tap @imgBack");
            Shows("\"testbookintroVM_StartRecording\"", "tap @tvSkip");

            // The test book opens on a page it has chosen and records it after 3-2-1.
            Assert.StartsWith("== GenericActivity BookView ==", Shows("hill", "tap @lblTitle"));
            Assert.Contains("TextView \"0:02\"", Until("TextView \"0:02\"", _host.Execute("screen")));
            _host.Execute("tap image quani_bottomtoolbar_nextas1a_nm");
            _host.Execute("tap image icon_arrow");
            Assert.True(Soon(() => { lock (Store.Lock) return Store.Recordings.Values.Any(r => r.UserID == 304 && r.BookID == 304 && r.IsComplete); }));
            lock (Store.Lock)
            {
                Assert.Contains(Store.User(304).Languages, l => l.LanguageID == 1 && l.AssessedLevel == 4 && !l.IsAssessmentTestNeeded);
            }
        }

        [Fact]
        public void AIFeedback_TheTestBookRecordedAndAnswered_ItsResultsFromTheServer_LeadToItsQuestionsAgain_AndTheImprovement()
        {
            Child("tara.teacher@brookside.example", "Brookside Primary", "Ava Lane", "NICEMARS");
            OpenBook("Pip the Pup", 303);
            // A test book's page is recorded for more than five seconds; the questions follow.
            _host.Execute("tap image btn_next");
            RecordPage("0:06");
            _host.Execute("tap image btn_next");
            RecordPage("0:06");
            Shows("== GenericActivity QuestionView ==", "tap image quani_bottomtoolbar_activetests_on_nm");
            _host.Execute("tap in the bath");
            _host.Execute("tap image icon_arrow_next");
            _host.Execute("tap in a box");
            // The results of her recordings: read well and fast enough, but no question answered
            // right.
            Assert.Contains("TextView \"0%\"", Shows("TextView \"96%\"", "tap image icon_arrow_next"));
            Shows("== OnboardingViewF ==", "tap feedbackAI_ButtonLabel");
            _host.Execute("tap @SSkipLable");
            Shows("== ConfirmDlg ==", "tap @SMessage");
            Shows("== GenericActivity QuestionView ==", "tap baseVM_OKAlert");
            _host.Execute("tap in the mud");
            _host.Execute("tap image icon_arrow_next");
            _host.Execute("tap in the sun");
            Assert.StartsWith("== FeedbackResultView ==", Shows("\"feedbackAI_Gr01YouHaveImproved\"", "tap image icon_arrow_next"));
            Assert.True(Soon(() => { lock (Store.Lock) return Store.Answers.Count(a => a.UserID == 303 && a.BookID == 303 && a.IsCorrect) == 2; }));
        }

    }
}
