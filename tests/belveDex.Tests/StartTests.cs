using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using MobileDAL;
using ViewModel;
using Xunit;
using Store = Server.Store;

namespace belveDex.Tests
{
    /// <summary>
    /// The start jobs as a user tries them in the host (stubs/AndroidHost): the app starts from its
    /// launcher activity (or a link) on the device store and the server stand-in, and each step is
    /// a host command and the screen that it prints.
    /// </summary>
    [Collection("Server")]
    public class StartTests : HostTests
    {
        private readonly ServerFixture _server;

        public StartTests(ServerFixture server)
        {
            _server = server;
        }

        /// <summary>
        /// Emma signs in and chooses her school on the account screen; the first sign-in's
        /// introduction, once the books are in, is skipped to its end and closed.
        /// </summary>
        private string SchoolAdmin()
        {
            Assert.StartsWith("== AccountSelectView ==", SignIn("emma.teacher@hillside.example", "Reading2024"));
            _host.Execute("tap Hillside Primary");
            Assert.StartsWith("== IntroductionDlg ==", Until("== IntroductionDlg ==", _host.Execute("tap @btnOk")));
            _host.Execute("tap introduction_skip");
            return _host.Execute("tap @Ok");
        }

        [Fact]
        public void NewDevice_StartsOnTheSignInScreen_WithItsStore_AndRegistersTheInstallation()
        {
            Assert.StartsWith("== LoginView ==", NewDevice());
            Assert.True(File.Exists(SQLiteDAC.DatabasePath));
            Assert.True(SpinWait.SpinUntil(() => { lock (Store.Lock) return Store.Installations.Any(n => n.ID == InstallationVM.InstallationID && n.PlatformID == (int)Common.Enums.Platform.Android); }, 10000));
        }

        [Fact]
        public void AdultSignIn_WrongPasswordStays_SchoolAdminReachesBookChooser_ParentItsAccounts()
        {
            string screen = SignIn("emma.teacher@hillside.example", "Reading2025");
            Assert.StartsWith("== LoginView ==", screen);
            Assert.Contains("\"userSignInVM_adulterr\"", screen);

            screen = SchoolAdmin();
            Assert.StartsWith("== GenericActivity BookChooser ==", screen);
            Assert.Contains("\"The Red Hen\"", screen);

            Assert.StartsWith("== AccountManagementPrivateView ==", SignIn("pat.parent@home.example", "Family2024"));
        }

        [Fact]
        public void SecondStart_ShowsTheSchoolsChildren_AChildSignsInWithItsPicturePassword_OpensABook_AndSignsOut()
        {
            SchoolAdmin();
            string screen = Until("\"Noah Stone\"", _host.Start());
            Assert.StartsWith("== GenericActivity UserChooserView ==", screen);
            Assert.Contains("\"Noah Stone\"", screen);

            _host.Execute("tap Mia Brook");
            _host.Execute("type startVM_PW WARMCHEESE");
            // The first sign-in's onboarding, skipped to its last page and closed.
            Assert.StartsWith("== OnboardingView ==", Until("== OnboardingView ==", _host.Execute("tap image ok")));
            _host.Execute("tap introduction_skip");
            screen = _host.Execute("tap @LblTitle");
            Assert.StartsWith("== GenericActivity BookChooser ==", screen);
            Assert.Contains("\"Mia\"", screen);

            // A downloaded book opens on its title page over the shelf, and back returns to the shelf.
            screen = _host.Execute("tap The Red Hen");
            Assert.StartsWith("== GenericActivity BookView ==", screen);
            Assert.Contains("WordView \"Red \"", screen);
            Assert.StartsWith("== GenericActivity BookChooser ==", _host.Execute("back"));

            // A pupil's menu button signs out, back to the chooser.
            Assert.StartsWith("== GenericActivity UserChooserView ==", _host.Execute("tap @770000001"));
        }

        [Fact]
        public void AdultSwitchesUser_BackToTheSignInScreen()
        {
            SchoolAdmin();
            _host.Execute("tap @770000001");
            Assert.StartsWith("== LoginView ==", _host.Execute("tap SIDEBARVM_SWITHCHUSER"));
        }

        [Fact]
        public async System.Threading.Tasks.Task DeepLink_FromThePartnersSignInPage_SignsInItsUser()
        {
            using var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
            string link = (await http.GetAsync(_server.Url + "ixnofen/authorize")).Headers.Location.ToString();
            Assert.StartsWith("http://webapp-eu.example/ixnofen/?code=", link);

            string screen = NewDevice(link);
            Assert.StartsWith("== AccountManagementPrivateView ==", screen);
            Assert.Contains("\"Ida Ixnofen\"", screen);
        }
    }
}
