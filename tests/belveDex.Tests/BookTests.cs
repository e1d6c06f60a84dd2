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
        /// picture password: its shelf.
        /// </summary>
        private string Child(string email, string school, string name, string password)
        {
            Teacher(email, school);
            Until("\"" + name + "\"", _host.Start());
            _host.Execute("tap " + name);
            _host.Execute("type startVM_PW " + password);
            return Skip(_host.Execute("tap image ok"));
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
            string screen = Child("emma.teacher@hillside.example", "Hillside Primary", "Mia Brook", "WARMCHEESE");
            Assert.StartsWith("== GenericActivity BookChooser ==", screen);
            Assert.Contains("TextView \"1\"", screen);
            Assert.Contains("TextView \"3\"", screen);
            // The school's subscription has ended: only the first book of a level is open.
            string locked = screen.Substring(screen.IndexOf("\"The Red Hen\""));
            Assert.Contains("image svgLock", locked.Substring(0, locked.IndexOf("\"Sam and the Cat\"")));
            Assert.DoesNotContain("image svgLock", screen.Substring(0, screen.IndexOf("\"The Red Hen\"")));
            Assert.True(SpinWait.SpinUntil(() => File.Exists(Path.Combine(SQLiteDAC.Filepath, "books", "english", "101", "101.txt")), 10000));

            // A locked book stays shut; the open one opens on its title page.
            Assert.StartsWith("== GenericActivity BookChooser ==", _host.Execute("tap Sam and the Cat"));
            screen = _host.Execute("tap The Red Hen");
            Assert.StartsWith("== GenericActivity BookView ==", screen);
            Assert.Contains("WordView \"Hen \"", screen);

            // Level 3's first book is open too.
            _host.Execute("back");
            Assert.Contains("\"The Long Walk\"", _host.Execute("tap 3"));
        }

        [Fact]
        public void Read_PagesTurnBothWays_InTheChildsFontAndSyllableColours_NarrationFromThePagesStartHighlightsAndCounts_BackToTheShelf_NarrationGoesOnAcrossItsOwnPageTurns()
        {
            Child("tara.teacher@brookside.example", "Brookside Primary", "Zoe Reed", "REDKITE");
            _host.Execute("tap Tim and the Kite");
            Assert.All(Words(), w => Assert.EndsWith("OpenDyslexic-Regular.otf", w.Typeface.Name));

            string screen = _host.Execute("tap image btn_next");
            Assert.Contains("WordView \"kite. \"", screen);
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
            Assert.True(SpinWait.SpinUntil(() => { UiLoop.RunDue(); return Words().Select(w => w.Background).Distinct().Count() == 2; }, 5000));
            Assert.True(SpinWait.SpinUntil(() => { lock (Store.Lock) return Store.Activities.Any(a => a.UserID == 301 && a.BookID == 301 && a.ListenedPageNumber == 1); }, 10000));

            Assert.Contains("WordView \"Kite \"", _host.Execute("tap image btn_back"));
            Assert.StartsWith("== GenericActivity BookChooser ==", _host.Execute("back"));

            // Narration goes on across the page turns that it makes itself.
            Until("== GenericActivity BookView ==", _host.Execute("tap The Long Walk"));
            _host.Execute("tap image btn_next");
            _host.Execute("tap image quani_bottomtoolbar_speaker1found_on_outd_child_nm");
            Assert.Contains("wood. \"", Until("wood. \"", Until("hill. \"", _host.Execute("screen"))));
        }

        [Fact]
        public void Record_APageStopPlayBack_TheUploadReachesTheServer_ATeacherGivesItAnAward()
        {
            Child("tara.teacher@brookside.example", "Brookside Primary", "Leo Hart", "FASTBEE");
            _host.Execute("tap Tim and the Kite");
            _host.Execute("tap image btn_next");
            string screen = RecordPage();
            Assert.True(SpinWait.SpinUntil(() => { UiLoop.RunDue(); lock (Store.Lock) return Store.Recordings.Values.Any(r => r.UserID == 302 && r.BookID == 301 && r.PageIndex == 1 && r.IsComplete); }, 10000));

            // Playing it back shows pause until it has played, then play again.
            screen = _host.Execute("tap image quani_bottomtoolbar_replayas1found_on_on_child_nm");
            Assert.Contains("image quani_bottomtoolbar_replayas1found_on_outd_child_nm", screen);
            Assert.Contains("image quani_bottomtoolbar_replayas1found_on_on_child_nm", Until("image quani_bottomtoolbar_replayas1found_on_on_child_nm", screen));

            // The teacher finds it in the pupil's recordings and gives it an award.
            Teacher("tara.teacher@brookside.example", "Brookside Primary");
            _host.Execute("tap @770000001");
            Until("Brook Class", _host.Execute("tap SIDEBARVM_ACCOUNT"));
            Until("Leo Hart", _host.Execute("tap Brook Class"));
            _host.Execute("tap Leo Hart");
            // The book's recording: the pages recorded of the book's pages.
            Assert.Contains("\"1/2\"", Until("Tim and the Kite", _host.Execute("tap userVM_Recordings")));
            _host.Execute("tap Tim and the Kite");
            _host.Execute("tap image btn_next");
            _host.Execute("tap image ek_b_award_open");
            _host.Execute("tap image ek_b_award_greatjob");
            Assert.True(SpinWait.SpinUntil(() => { UiLoop.RunDue(); lock (Store.Lock) return Store.Recordings.Values.Any(r => r.UserID == 302 && r.PageIndex == 1 && r.Awards.Any(a => a.MentorID == 300 && a.AwardID == 1)); }, 10000));

            // Deleting the book's recording from the tab: cancel keeps it, OK deletes it.
            _host.Execute("back");
            _host.Execute("tap image delete_red");
            _host.Execute("tap baseVM_cancelalert");
            lock (Store.Lock)
            {
                Assert.False(Store.Recordings.Values.Single(r => r.UserID == 302).IsDeleted);
            }
            _host.Execute("tap image delete_red");
            _host.Execute("tap baseVM_OKAlert");
            Assert.True(SpinWait.SpinUntil(() => { lock (Store.Lock) return Store.Recordings.Values.Single(r => r.UserID == 302).IsDeleted; }, 10000));
        }


        [Fact]
        public void Sync_APageRecordedWhileTheServerIsUnreachable_UploadsWhenABookOpensAgain()
        {
            Child("tara.teacher@brookside.example", "Brookside Primary", "Leo Hart", "FASTBEE");
            _host.Execute("tap Tim and the Kite");
            _host.Execute("tap image btn_next");
            string server = System.Environment.GetEnvironmentVariable("BELVEDEX_SERVER");
            System.Environment.SetEnvironmentVariable("BELVEDEX_SERVER", "http://127.0.0.1:9/");
            try
            {
                RecordPage();
                Thread.Sleep(3000);
            }
            finally
            {
                System.Environment.SetEnvironmentVariable("BELVEDEX_SERVER", server);
            }
            lock (Store.Lock)
            {
                Assert.DoesNotContain(Store.Recordings.Values, r => r.UserID == 302);
            }
            _host.Execute("back");
            _host.Execute("tap Tim and the Kite");
            Assert.True(SpinWait.SpinUntil(() => { UiLoop.RunDue(); lock (Store.Lock) return Store.Recordings.Values.Any(r => r.UserID == 302 && r.BookID == 301 && r.PageIndex == 1 && r.IsComplete); }, 15000));
        }

        [Fact]
        public void Questions_OnceReadAndListenedAsRequired_ARightAndAWrongAnswer_TheResults_TheAnswersOnTheServer_TheStoreReviewPrompt()
        {
            Child("tara.teacher@brookside.example", "Brookside Primary", "Kim Moss", "NICEMARS");
            _host.Execute("tap Tim and the Kite");
            // Kim must read and listen to the book. The picture and text layout, held by a long
            // press, stays for the next page, where reading counts after two seconds.
            _host.Execute("longtap image BTN_BookViewMiddle");
            _host.Execute("tap image btn_next");
            Assert.True(SpinWait.SpinUntil(() => { lock (Store.Lock) return Store.Activities.Any(a => a.UserID == 305 && a.BookID == 301 && a.ReadPageNumber == 1); }, 10000));
            _host.Execute("tap image quani_bottomtoolbar_speaker1found_on_outd_child_nm");
            // The narration ends on the last page, and the book goes back to its title.
            string screen = Until("image btn_next", _host.Execute("screen"));

            screen = _host.Execute("tap image quani_bottomtoolbar_activetests_on_nm");
            Assert.StartsWith("== GenericActivity QuestionView ==", screen);
            Assert.Contains("WordView \"What does Tim have?\"", screen);
            _host.Execute("tap a cat");
            Assert.Contains("WordView \"What colour is the kite?\"", _host.Execute("tap image icon_arrow_next"));
            _host.Execute("tap red");
            screen = _host.Execute("tap image icon_arrow_next");
            Assert.StartsWith("== GenericActivity ResultsView ==", screen);
            Assert.Contains("\"resultsVM_keepGoing\"", screen);
            Assert.True(SpinWait.SpinUntil(() => { lock (Store.Lock) return Store.Answers.Count(a => a.UserID == 305 && a.BookID == 301) == 2; }, 10000));
            lock (Store.Lock)
            {
                Assert.Equal(new[] { false, true }, Store.Answers.Where(a => a.UserID == 305 && a.BookID == 301).OrderBy(a => a.QuestionID).Select(a => a.IsCorrect).ToArray());
            }

            // The last question's answer brings the store-review prompt; OK opens the store page.
            Assert.Contains("baseVM_RateDlgTitle", Until("baseVM_RateDlgTitle", screen));
            Assert.Contains("market://details?id=", _host.Execute("tap baseVM_OKAlert"));
        }


        [Fact]
        public void CreativeWriting_ATeacherWritesToTheTask_SendsIt_TheTextIsOnTheServer()
        {
            Teacher("tara.teacher@brookside.example", "Brookside Primary");
            _host.Execute("tap 3");
            _host.Execute("tap Tim and the Kite");
            string screen = _host.Execute("tap image video_icon");
            Assert.Contains("WordView \"windy \"", screen);
            Assert.StartsWith("== GenericActivity CreativeTaskView ==", _host.Execute("tap image btnWriteTask"));
            _host.Execute("type bookVM_Writing_AddText The wind took my hat.");
            Assert.StartsWith("== AccessRequestDlg ==", _host.Execute("tap image cross_icon"));
            _host.Execute("tap subWarningVM_Yes");
            Assert.True(SpinWait.SpinUntil(() => { UiLoop.RunDue(); lock (Store.Lock) return Store.CreativeBooks.Values.Any(b => b.UserID == 300 && b.BookID == 301 && b.Pages.Values.Any(p => p.FormattedText == "The wind took my hat.")); }, 10000));
        }

        [Fact]
        public void Assessment_ItsIntroductionsPages_TheTestBookRecorded_GiveTheChildsAssessedLevel()
        {
            Teacher("tara.teacher@brookside.example", "Brookside Primary");
            Until("\"Max Fox\"", _host.Start());
            _host.Execute("tap Max Fox");
            _host.Execute("type startVM_PW WARMCHEESE");
            string screen = _host.Execute("tap image ok");
            Assert.StartsWith("== OnboardingViewA ==", screen);
            Assert.Contains("\"testbookintroVM_FindYourLevel\"", screen);
            Assert.Contains("\"testbookintroVM_QuietPlace\"", _host.Execute("tap @imgNext"));
            Assert.Contains("\"testbookintroVM_FindYourLevel\"", _host.Execute("tap @imgBack"));
            Assert.Contains("\"testbookintroVM_StartRecording\"", _host.Execute("tap @tvSkip"));

            // The test book opens on a page it has chosen and records it after 3-2-1.
            screen = _host.Execute("tap @lblTitle");
            Assert.StartsWith("== GenericActivity BookView ==", screen);
            Assert.Contains("hill", Until("hill", screen));
            Assert.Contains("TextView \"0:02\"", Until("TextView \"0:02\"", screen));
            _host.Execute("tap image quani_bottomtoolbar_nextas1a_nm");
            _host.Execute("tap image icon_arrow");
            Assert.True(SpinWait.SpinUntil(() => { UiLoop.RunDue(); lock (Store.Lock) return Store.Recordings.Values.Any(r => r.UserID == 304 && r.BookID == 304 && r.IsComplete); }, 10000));
            lock (Store.Lock)
            {
                Assert.Contains(Store.User(304).Languages, l => l.LanguageID == 1 && l.AssessedLevel == 4 && !l.IsAssessmentTestNeeded);
            }
        }

        [Fact]
        public void AIFeedback_TheTestBookRecordedAndAnswered_ItsResultsFromTheServer_LeadToItsQuestionsAgain_AndTheImprovement()
        {
            Child("tara.teacher@brookside.example", "Brookside Primary", "Ava Lane", "NICEMARS");
            _host.Execute("tap Pip the Pup");
            // A test book's page is recorded for more than five seconds; the questions follow.
            _host.Execute("tap image btn_next");
            RecordPage("0:06");
            _host.Execute("tap image btn_next");
            RecordPage("0:06");
            Assert.StartsWith("== GenericActivity QuestionView ==", _host.Execute("tap image quani_bottomtoolbar_activetests_on_nm"));
            _host.Execute("tap in the bath");
            _host.Execute("tap image icon_arrow_next");
            _host.Execute("tap in a box");
            // The results of her recordings: read well and fast enough, but no question answered
            // right.
            string screen = Until("TextView \"96%\"", _host.Execute("tap image icon_arrow_next"));
            Assert.Contains("TextView \"96%\"", screen);
            Assert.Contains("TextView \"0%\"", screen);
            Assert.StartsWith("== OnboardingViewF ==", _host.Execute("tap feedbackAI_ButtonLabel"));
            _host.Execute("tap @SSkipLable");
            Assert.StartsWith("== ConfirmDlg ==", _host.Execute("tap @SMessage"));
            Assert.StartsWith("== GenericActivity QuestionView ==", _host.Execute("tap baseVM_OKAlert"));
            _host.Execute("tap in the mud");
            _host.Execute("tap image icon_arrow_next");
            _host.Execute("tap in the sun");
            screen = _host.Execute("tap image icon_arrow_next");
            Assert.StartsWith("== FeedbackResultView ==", screen);
            Assert.Contains("\"feedbackAI_Gr01YouHaveImproved\"", screen);
            Assert.True(SpinWait.SpinUntil(() => { lock (Store.Lock) return Store.Answers.Count(a => a.UserID == 303 && a.BookID == 303 && a.IsCorrect) == 2; }, 10000));
        }

    }
}
