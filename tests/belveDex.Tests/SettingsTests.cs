/*
 * Drives the app in the host through settings, account deletion, the timestamp editor,
 * subscriptions, the school trial, the information page and the push token, and checks each result
 * on screen and where it was saved. Each test signs in through the shared helpers of HostTests,
 * sends text commands to _host, and then reads either the device's SQLite settings or the
 * in-process server's Store. Every read of Store is made under Store.Lock. Checks on server data
 * wait through Soon, because the app reaches the server some time after the tap.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.StandIn;
using Android.Views;
using Model;
using MobileDAL;
using ViewModel;
using Xunit;
using Store = Server.Store;

namespace belveDex.Tests
{
    /// <summary>
    /// Settings, the timestamp editor, subscriptions, the push token and sync as a user tries them
    /// in the host, from a new device.
    /// </summary>
    [Collection("Server")]
    public class SettingsTests : HostTests
    {
        public SettingsTests(ServerFixture server)
        {
        }

        /// <summary>
        /// A parent signs in and goes from the account screen, past the first sign-in's intro, to
        /// the shelf, where the books are in.
        /// </summary>
        private string ParentShelf(string email, string password)
        {
            SignIn(email, password);
            _host.Execute("tap image home_blue");
            _host.Execute("tap introduction_skip");
            return Shows("\"The Red Hen\"", "tap @Ok");
        }

        /// <summary>
        /// Ray opens his own six-page book, the first of level 3, once it is downloaded.
        /// </summary>
        private string OpenLongWalk()
        {
            ParentShelf("ray.reader@home.example", "Reader2024");
            Shows("\"The Long Walk\"", "tap 3");
            // 302 is the book's key, the same key the timestamp test reads from Store.Books.
            return OpenBook("The Long Walk", 302);
        }

        /// <summary>
        /// Taps a view that the host can't name (one of a row of same-looking buttons): the nth on
        /// the screen that matches.
        /// </summary>
        private string Tap(Func<View, bool> which, int nth = 0)
        {
            // Walks the view tree depth first from the top screen's decor view, using an explicit
            // stack instead of recursion.
            var open = new Stack<View>(new[] { Screen.Top.Window.DecorView });
            while (open.Count > 0)
            {
                View view = open.Pop();
                // nth is decremented only when a view matches, so it counts matches: with nth = 1
                // the first match leaves nth at 0 and is passed over, and the second match is
                // clicked.
                if (which(view) && nth-- == 0)
                {
                    view.PerformClick();
                    return _host.Execute("screen");
                }
                // A view that is not a ViewGroup yields null, so c starts at -1 and nothing is
                // pushed. Children are pushed last to first so that they pop in their on-screen
                // order: three children are pushed as 2, 1, 0, and 0 is visited first.
                for (int c = (view as ViewGroup)?.ChildCount - 1 ?? -1; c >= 0; c--)
                {
                    open.Push(((ViewGroup)view).GetChildAt(c));
                }
            }
            // Reached when fewer than nth + 1 views match.
            throw new InvalidOperationException("nothing to tap");
        }

        /// <summary>
        /// A property, so each use reads user 1's settings afresh from SQLite and shows what the
        /// last tap saved.
        /// </summary>
        private static DefaultSettings Stored => SQLiteDAC.ReadDefaultSettings(new DefaultSettings { UserID = 1 });

        [Fact]
        public void AdultSettings_ColoursFontFadesTimestampSwitchEmailAndLogout()
        {
            SignIn("ray.reader@home.example", "Reader2024");
            Assert.StartsWith("== SettingsView ==", Shows("\"Fade Out Time\"", "tap sidebarVM_Settings"));

            // A colour other than the current one, so the tap must change what is stored.
            string colour = Colors.HighLightColors.First(c => c != Settings.HighlightWordColor);
            Tap(v => v.Tag?.ToString() == "0;" + colour);
            Assert.Equal(colour, Stored.HighlightWordColor);

            _host.Execute("pick 3");
            Assert.Equal("ABeeZee-Regular", Stored.Font);

            // While the times are equal, the fade-out's plus sets both.
            double fade = Settings.FadeInTime;
            // In traversal order the second "+" is the fade-out's. With both times at t, one tap
            // should store t + 100 for each.
            Tap(v => (v as global::Android.Widget.TextView)?.Text == "+", 1);
            Assert.Equal((fade + 100, fade + 100), (Stored.FadeInTime, Stored.FadeOutTime));

            // Reading the flag first lets the test pass from either starting value, since the tap
            // flips it.
            bool edit = Settings.EditTimestamps;
            _host.Execute("tap Edit Timestamps");
            Assert.Equal(!edit, Stored.EditTimestamps);

            Shows("asked another app: android.intent.action.CHOOSER", "tap Email Log");

            // The first logout is cancelled and must leave the user on settings. Only the second
            // logout, once confirmed, reaches the login screen.
            _host.Execute("tap logout");
            Shows("== SettingsView ==", "tap baseVM_cancelalert");
            _host.Execute("tap logout");
            Shows("== LoginView ==", "tap baseVM_OKAlert");
        }

        [Fact]
        public void ChildSettings_LanguageTabs_SyllableColoursAndFont_SavedOnTheServer_SendLog_LogoutForAdultsOnly()
        {
            SignIn("ray.reader@home.example", "Reader2024");
            // Starting the app again makes the device offer the family's children.
            Until("Zoe Reader", _host.Start());
            _host.Execute("tap Zoe Reader");
            _host.Execute("type startVM_PW BLUEFOX");
            _host.Execute("tap image ok");
            _host.Execute("tap introduction_skip");
            _host.Execute("tap @LblTitle");
            string screen = Shows("== SettingsChildView ==", "tap image menu_settings");
            // Zoe reads English and Spanish: their tabs only; English has no syllable colours.
            Assert.Contains("TextView \"languageCode2\"\n                TextView \"languageCode1\"\n          LinearLayout\n            TextView \"settingsVM_font\"", screen);
            Assert.DoesNotContain("languageCode3", screen);
            Assert.DoesNotContain("\"logout\"", screen);

            // The second language's tab shows the syllable-colour choices.
            Shows("settingsVM_syllables", "tap languageCode2");
            _host.Execute("tap image fc3");
            _host.Execute("tap image font2");
            // The choices reach the server later, so Soon polls account 602 until language 2 has
            // the BlueGreen syllable colours and the Memimas font that the fc3 and font2 taps
            // chose.
            Assert.True(Soon(() => { lock (Store.Lock) return Store.Accounts[602].User.GetLanguages().Any(l => l.LanguageID == 2 && l.SyllablesColorTypeID == (int)Common.Enums.SyllablesColorType.BlueGreen && l.FontID == (int)Common.Enums.Font.Memimas); }));

            // Tapping the version line and confirming sends the log, which the server then holds
            // in Store.Logs.
            _host.Execute("tap settingsVM_version 1.0.0, settingslVM_build 0");
            _host.Execute("tap OK");
            Assert.True(Soon(() => { lock (Store.Lock) return Store.Logs.Any(); }));

            // An adult's settings on this screen have logout.
            Teacher("emma.teacher@hillside.example", "Hillside Primary");
            Shows("TextView \"logout\"", "tap image menu_settings");
            _host.Execute("tap logout");
            Shows("== LoginView ==", "tap baseVM_OKAlert");
        }

        [Fact]
        public void Parent_DeletesTheFamilyAccount_OnTheServer()
        {
            SignIn("gus.leaving@home.example", "Leaving2024");
            _host.Execute("tap sidebarVM_Settings");
            _host.Execute("tap userVM_deleteAccountButton");
            // Cancelling the alert keeps the user on settings and the account on the server.
            Shows("== SettingsView ==", "tap baseVM_cancelalert");
            lock (Store.Lock)
            {
                Assert.True(Store.Accounts.ContainsKey(603));
            }
            _host.Execute("tap userVM_deleteAccountButton");
            // Confirming deletes account 603 on the server and signs out to the login screen.
            Shows("== LoginView ==", "tap baseVM_OKAlert");
            lock (Store.Lock)
            {
                Assert.False(Store.Accounts.ContainsKey(603));
            }
        }

        [Fact]
        public void TimestampEditor_OnALongPress_RefusesABadRange_SavesAGoodOneOnTheDeviceAndServer()
        {
            SignIn("ray.reader@home.example", "Reader2024");
            _host.Execute("tap sidebarVM_Settings");
            // The tap toggles the setting, so it is made only when editing is off.
            if (!Settings.EditTimestamps)
            {
                _host.Execute("tap Edit Timestamps");
            }
            OpenLongWalk();

            // A long press on a word opens its editor on that word.
            Shows("@tv_spelling \"Walk\"", "longtap Walk");
            _host.Execute("type @tbx_start 2");
            // A start of 2 is refused with the invalid-values alert, which OK closes before the
            // next try.
            Shows("\"Invalid Values Entered\"", "tap userVM_SaveChangesShort");
            _host.Execute("tap OK");

            _host.Execute("type @tbx_start 1.2");
            _host.Execute("tap userVM_SaveChangesShort");
            // The accepted start is written into the book's metadata file on the device, and later
            // into word 2 of page 0 of book 302 on the server.
            Assert.Contains("\"Start\":1.2", File.ReadAllText(belveDex.Android.Activities.MainActivity.Self.DocumentsFilePath + BaseViewModel.CurrentBookVM.MetadataRelativeFile));
            Assert.True(Soon(() => { lock (Store.Lock) return Store.Books[302].Pages[0].Words[2].Start == 1.2; }));
        }

        [Fact]
        public void Subscriptions_AnUnpaidPurchaseEndsWithNothing_APaidOneAsksForItsSeats()
        {
            ParentShelf("kim.buyer@home.example", "Buyer2024");
            Assert.StartsWith("== SubChooserView ==", Shows("\"subChooserVM_BuyNow\"", "tap Sam and the Cat"));

            // The store's answer ends the purchase; nothing is bought.
            bool ended = false;
            // The handler is removed right after the wait so that it doesn't stay on the static
            // event after this test.
            SubscriptionChooserVM.PurchaseEndedHandler end = () => ended = true;
            SubscriptionChooserVM.PurchaseEnded += end;
            _host.Execute("tap subChooserVM_BuyNow");
            Assert.True(Soon(() => ended));
            SubscriptionChooserVM.PurchaseEnded -= end;
            lock (Store.Lock)
            {
                // The ended purchase left no transaction for account 602.
                Assert.DoesNotContain(Store.Transactions, t => t.PrivateAccountID == 602);
            }

            // The test's own call: the store offers the plan and bills it. The app reads the offers
            // once a run, maybe before it; here they are read again.
            global::Android.BillingClient.Api.BillingClient.ReportPurchaseForTest("belvedex_family_1month", "£4.99", "GBP", 4990000);
            ParentShelf("kim.buyer@home.example", "Buyer2024");
            // Reads the offers again so that the chooser shows the price just reported.
            BaseViewModel.AppStore.RequestProductData(SubscriptionChooserVM.Identifiers);
            Shows("@lblMonthlyPrice \"£4.99\"", "tap Sam and the Cat");
            Shows("== SubPurchaseDlg ==", "tap subChooserVM_BuyNow");
            Shows("== AssignmentView ==", "tap @btnOk");
            _host.Execute("tap Max Buyer");
            _host.Execute("tap subAssignmentsVM_Accept");
            // The seat given to the chosen user reaches the server as a subscription user of
            // account 602.
            Assert.True(Soon(() => { lock (Store.Lock) return Store.SubscriptionUsers.Any(s => s.UserID == 605 && s.PrivateAccountID == 602); }));
        }

        [Fact]
        public void SubscriptionWarning_OnTheSixthPage_ForAnUnsubscribedParent()
        {
            OpenLongWalk();
            // From the first page, four taps reach page 5 without a warning. The fifth tap, to
            // page 6, brings the warning.
            for (int i = 0; i < 4; i++)
            {
                Assert.DoesNotContain("subWarningVM_AdultPrompt", _host.Execute("tap image btn_next"));
            }
            Shows("@textView_WarningCaption \"subWarningVM_AdultPrompt\"", "tap image btn_next");
            // Its OK leads on to the subscription chooser.
            Shows("== SubChooserView ==", "tap @buttonOK");
        }

        [Fact]
        public void SchoolTrial_AClasslessSchoolsAdmin_StartsIt()
        {
            SignIn("olive.admin@meadow.example", "Meadow2024");
            _host.Execute("tap Meadow Lane School");
            // The introduction shows once the books are in.
            Shows("== IntroductionDlg ==", "tap @btnOk");
            _host.Execute("tap introduction_skip");
            // Closing the introduction starts the trial, and the success message shows.
            Shows("schoolsFreeTrialSuccess", "tap @Ok");
            lock (Store.Lock)
            {
                // The trial is stored on school 600 as a 30-day free subscription.
                Assert.Contains(Store.Schools[600].Subscriptions, s => ((SchoolSubscription)s).Is30DayFree);
            }
        }

        [Fact]
        public void InformationPage_OpensFromTheSideMenu()
        {
            Teacher("emma.teacher@hillside.example", "Hillside Primary");
            // This tap opens the side menu, whose FAQs entry leads to the information page.
            _host.Execute("tap @770000001");
            Shows("== InformationView ==", "tap SIDEBARVM_FAQS");
        }

        [Fact]
        public void PushToken_FromTheMessagingService_ReachesTheServer_ForTheSignedInAccount()
        {
            ParentShelf("ray.reader@home.example", "Reader2024");
            // The token the messaging service gave the app on this run.
            string token = PushNotificationsVM.DeviceToken.Token;
            Assert.StartsWith("device-", token);
            // Soon waits until the server holds this same token for the account the app tied it
            // to, and that account id must be positive.
            Assert.True(Soon(() => { lock (Store.Lock) return Store.DeviceTokens.Any(t => t.Token == token && t.AccountID == PushNotificationsVM.DeviceToken.AccountID && t.AccountID > 0); }));
        }
    }
}
