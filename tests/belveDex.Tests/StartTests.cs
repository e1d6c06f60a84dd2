using System;
using System.IO;
using System.Linq;
using System.Net.Http;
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
            Assert.StartsWith("== AccountSelectView ==", Until("== AccountSelectView ==", SignIn("emma.teacher@hillside.example", "Reading2024")));
            _host.Execute("tap Hillside Primary");
            Shows("== IntroductionDlg ==", "tap @btnOk");
            _host.Execute("tap introduction_skip");
            return Shows("\"The Red Hen\"", "tap @Ok");
        }

        [Fact]
        public void NewDevice_StartsOnTheSignInScreen_WithItsStore_AndRegistersTheInstallation()
        {
            Assert.StartsWith("== LoginView ==", NewDevice());
            Assert.True(File.Exists(SQLiteDAC.DatabasePath));
            Assert.True(Soon(() => { lock (Store.Lock) return Store.Installations.Any(n => n.ID == InstallationVM.InstallationID && n.PlatformID == (int)Common.Enums.Platform.Android); }));
        }

        [Fact]
        public void AdultSignIn_WrongPasswordStays_SchoolAdminReachesBookChooser_ParentItsAccounts()
        {
            Assert.StartsWith("== LoginView ==", Until("\"userSignInVM_adulterr\"", SignIn("emma.teacher@hillside.example", "Reading2025")));

            Assert.StartsWith("== GenericActivity BookChooser ==", SchoolAdmin());

            Assert.StartsWith("== AccountManagementPrivateView ==", Until("== AccountManagementPrivateView ==", SignIn("pat.parent@home.example", "Family2024")));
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
            Shows("== OnboardingView ==", "tap image ok");
            _host.Execute("tap introduction_skip");
            Assert.StartsWith("== GenericActivity BookChooser ==", Shows("\"Mia\"", "tap @LblTitle"));

            // A downloaded book opens on its title page over the shelf, and back returns to the shelf.
            Assert.Contains("WordView \"Red \"", OpenBook("The Red Hen", 101));
            Shows("== GenericActivity BookChooser ==", "back");

            // A pupil's menu button signs out, back to the chooser.
            Shows("== GenericActivity UserChooserView ==", "tap @770000001");
        }

        [Fact]
        public void AdultSwitchesUser_BackToTheSignInScreen()
        {
            SchoolAdmin();
            _host.Execute("tap @770000001");
            Shows("== LoginView ==", "tap SIDEBARVM_SWITHCHUSER");
        }

        [Fact]
        public async System.Threading.Tasks.Task DeepLink_FromThePartnersSignInPage_SignsInItsUser()
        {
            using var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
            string link = (await http.GetAsync(_server.Url + "ixnofen/authorize")).Headers.Location.ToString();
            Assert.StartsWith("http://webapp-eu.example/ixnofen/?code=", link);

            Assert.StartsWith("== AccountManagementPrivateView ==", Until("\"Ida Ixnofen\"", NewDevice(link)));
        }
    }
}
