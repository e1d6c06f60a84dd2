using System;
using System.Linq;
using System.Reflection;
using ViewModel;
using Xunit;
using Store = Server.Store;

namespace belveDex.Tests
{
    /// <summary>
    /// Sign-in, registration, password reset, home access and sign-out, tried in the host as a
    /// user tries them (the jobs that StartTests does not already try).
    /// </summary>
    [Collection("Server")]
    public class SignInTests : HostTests
    {
        public SignInTests(ServerFixture server)
        {
        }

        /// <summary>
        /// The shelf, once what a first sign-in opens over it when the books are in (a child's
        /// onboarding, an adult's introduction) is skipped to its end and closed.
        /// </summary>
        private string Shelf(string screen)
        {
            for (int i = 0; i < 10 && !screen.StartsWith("== OnboardingView ==") && !screen.StartsWith("== IntroductionDlg =="); i++)
            {
                screen = _host.Execute("screen");
            }
            _host.Execute("tap introduction_skip");
            return _host.Execute(screen.StartsWith("== OnboardingView ==") ? "tap @LblTitle" : "tap @Ok");
        }

        private static string MailedCode(string email)
        {
            lock (Store.Lock)
            {
                return Store.ByEmail(email).Code;
            }
        }

        /// <summary>
        /// Pat signs in on a new device; started again, the device offers her family's children.
        /// </summary>
        private string FamilyDevice()
        {
            Assert.StartsWith("== AccountManagementPrivateView ==", SignIn("pat.parent@home.example", "Family2024"));
            return Until("\"Ben Parent\"", _host.Start());
        }

        /// <summary>
        /// What the interaction monitor (BaseViewModel.StartInteractionMonitoring) does after 480 s
        /// without a touch: it raises InactiveSignout. Nothing in the app shortens that time, so the
        /// event is raised here as the monitor raises it.
        /// </summary>
        private string Inactive()
        {
            var signout = (Delegate)typeof(BaseViewModel).GetField("InactiveSignout", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            signout?.DynamicInvoke();
            return _host.Execute("screen");
        }

        [Fact]
        public void AdultSignIn_LockedAccountRefused_PendingTeachersSchoolNotYetOpen()
        {
            Assert.Contains("\"regPasswordVM_pwBlockedWarning\"", SignIn("tom.locked@hillside.example", "Reading2024"));

            Assert.StartsWith("== AccountSelectView ==", SignIn("sam.newcomer@hillside.example", "Reading2024"));
            _host.Execute("tap Hillside Primary");
            Assert.Contains("\"confirmVM_error\"", _host.Execute("tap @btnOk"));
        }

        [Fact]
        public void FamilyDevice_AChildSignsInWithItsPicturePassword_ToItsOwnShelf()
        {
            FamilyDevice();
            _host.Execute("tap Ben Parent");
            _host.Execute("type startVM_PW LIEBREH");
            string screen = Shelf(_host.Execute("tap image ok"));
            Assert.StartsWith("== GenericActivity BookChooser ==", screen);
            Assert.Contains("\"Der kleine Hund\"", Until("\"Der kleine Hund\"", screen));
        }

        [Fact]
        public void RegisterParent_EmptyNamesRefused_ConfirmedWithTheMailedCode_ToItsAccount()
        {
            NewDevice();
            Assert.StartsWith("== RegistrationTypeView ==", _host.Execute("tap startVM_reg"));
            Assert.Contains("asked another app: android.intent.action.VIEW http", _host.Execute("tap IxnoFen"));
            _host.Execute("tap regTypeVM_family");
            Assert.Contains("\"regNameVM_firstlastwarning\"", _host.Execute("tap regNameVM_next"));
            _host.Execute("type regNameVM_first Nora");
            _host.Execute("type regNameVM_last New");
            Assert.StartsWith("== GenericActivity RegistrationGenderView ==", _host.Execute("tap regNameVM_next"));
            _host.Execute("tap @rFemale");
            Assert.StartsWith("== RegistrationEmailView ==", _host.Execute("tap regGenderVM_next"));
            _host.Execute("type regEmailVM_email nora.new@home.example");
            _host.Execute("type regEmailVM_password Garden2024");
            Assert.StartsWith("== ConfirmationCodeView ==", _host.Execute("tap regEmailVM_next"));

            _host.Execute("type confirmVM_confirmcode " + MailedCode("nora.new@home.example"));
            string screen = _host.Execute("tap confirmVM_signin");
            Assert.StartsWith("== AccountManagementPrivateView ==", screen);
            Assert.Contains("\"Nora New\"", screen);
        }

        [Fact]
        public void ResetPassword_OfAnAdultOnANewDevice_AndAChildIsToldToAskAMentor()
        {
            NewDevice();
            _host.Execute("type startVM_email rick.reset@home.example");
            Assert.StartsWith("== ResetPasswordDlg ==", _host.Execute("tap startVM_reset"));
            _host.Execute("tap resetPWVM_reqReset");
            _host.Execute("type resetPWVM_resetCode " + MailedCode("rick.reset@home.example"));
            _host.Execute("type resetPWVM_PW Garden2025");
            _host.Execute("type resetPWVM_confirmPW Garden2025");
            Assert.StartsWith("== LoginView ==", _host.Execute("tap resetPWVM_resetPW"));
            _host.Execute("type startVM_PW Garden2025");
            Assert.StartsWith("== AccountManagementPrivateView ==", _host.Execute("tap startVM_signin"));

            Until("[startVM_PW]", NewDevice(HomeAccessLink("7f3a9c21")));
            string screen = _host.Execute("tap startVM_reset");
            Assert.StartsWith("== ChildResetPasswordDlg ==", screen);
            Assert.Contains("\"Mia Brook\"", screen);
        }

        /// <summary>
        /// The link that a class list's QR code holds for a pupil's home-access code.
        /// </summary>
        private static string HomeAccessLink(string code) => new HomeAccessViewModel().GetAccessCodeDeepLinkForCode(code);

        [Fact]
        public void HomeAccessCode_SignsTheChildInOnANewDevice_AndAgainOnItsNextStart_AWrongCodeSignsNoOneIn()
        {
            Assert.StartsWith("== LoginView ==", NewDevice(HomeAccessLink("00000000")));
            string screen = Until("[startVM_PW]", NewDevice(HomeAccessLink("7f3a9c21")));
            Assert.StartsWith("== GenericActivity UserChooserView ==", screen);
            _host.Execute("type startVM_PW WARMCHEESE");
            screen = Shelf(_host.Execute("tap image ok"));
            Assert.StartsWith("== GenericActivity BookChooser ==", screen);
            Assert.Contains("\"Mia\"", screen);

            Until("[startVM_PW]", _host.Start());
            _host.Execute("type startVM_PW WARMCHEESE");
            screen = _host.Execute("tap image ok");
            Assert.StartsWith("== GenericActivity BookChooser ==", screen);
            Assert.Contains("\"Mia\"", screen);
        }

        [Fact]
        public void AccessRequest_OfAStatus2User_GoesOnWithItsPrivateAccount()
        {
            Assert.StartsWith("== GenericActivity AccessRequestView ==", SignIn("rosa.return@hillside.example", "Reading2024"));
            Assert.StartsWith("== AccountManagementPrivateView ==", _host.Execute("tap accessRequestVM_LoginAsPrivate"));
        }

        [Fact]
        public void SchoolFinder_FindsASchool_AndAddsOneInTheCountryChosen()
        {
            SignIn("sam.newcomer@hillside.example", "Reading2024");
            _host.Execute("tap accountSelectVM_SchoolFinder");
            Assert.Contains("\"Hillside Primary, ", Until("Hillside Primary, ", _host.Execute("type findSchoolVM_SearchBarPH hill")));

            _host.Execute("tap findSchoolVM_addSchool");
            Assert.StartsWith("== GenericActivity CountryChooserView ==", _host.Execute("tap United Kingdom"));
            _host.Execute("pick @np 0");
            Assert.Contains("Button \"Germany\"", _host.Execute("tap regCountryVM_Select"));
            _host.Execute("type addSchoolVM_name Linden Schule");
            _host.Execute("type addSchoolVM_address Lindenweg 3");
            _host.Execute("type addSchoolVM_city Bonn");
            Assert.StartsWith("== IntroductionDlg ==", Until("== IntroductionDlg ==", _host.Execute("tap Check Address")));
            lock (Store.Lock)
            {
                Assert.Equal(1, Store.Schools.Values.Single(s => s.SchoolName == "Linden Schule").CountryID);
            }
        }

        [Fact]
        public void AdultsSignOutInSettings_TheTeacherFromTheMenu_TheParentFromItsAccount()
        {
            Assert.StartsWith("== AccountSelectView ==", SignIn("emma.teacher@hillside.example", "Reading2024"));
            _host.Execute("tap Hillside Primary");
            Shelf(_host.Execute("tap @btnOk"));
            _host.Execute("tap @770000001");
            Assert.StartsWith("== SettingsView ==", _host.Execute("tap SIDEBARVM_SETTINGS"));

            SignIn("pat.parent@home.example", "Family2024");
            Assert.StartsWith("== SettingsView ==", _host.Execute("tap sidebarVM_Settings"));
            _host.Execute("tap logout");
            Assert.StartsWith("== LoginView ==", _host.Execute("tap baseVM_cancelalert"));
        }

        [Fact]
        public void Inactivity_SignsOutTheParent_AndTheChild_BackToTheFamilysChooser()
        {
            FamilyDevice();
            _host.Execute("tap Pat Parent");
            _host.Execute("type startVM_PW Family2024");
            Assert.StartsWith("== AccountManagementPrivateView ==", _host.Execute("tap image ok"));
            // The chooser brings its list of users down again.
            Assert.StartsWith("== UserChooserPrivateView UserChooserView ==", Until("\"Ben Parent\"", Inactive()));

            _host.Execute("tap Ben Parent");
            _host.Execute("type startVM_PW LIEBREH");
            Assert.StartsWith("== GenericActivity BookChooser ==", Shelf(_host.Execute("tap image ok")));
            Assert.StartsWith("== UserChooserPrivateView UserChooserView ==", Inactive());
        }
    }
}
