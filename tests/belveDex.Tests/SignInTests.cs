/*
 * Walks the app in the host through adult and child sign-in, registration, password reset,
 * home-access links, access requests, the school finder and sign-out. It checks which screens are
 * reached and, where something is stored, what the server's Store holds. Small helpers bring a
 * first sign-in to its shelf, read the code the server mailed, and set up a device that knows a
 * family. Another helper raises the inactivity sign-out at once. Server data is read under
 * Store.Lock, and screens that follow network work are awaited with Until or Soon.
 */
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
            // Waits for either first-sign-in screen, because which one shows depends on whether a
            // child or an adult signed in.
            screen = Until(s => s.StartsWith("== OnboardingView ==") || s.StartsWith("== IntroductionDlg =="), screen);
            _host.Execute("tap introduction_skip");
            // Each screen is closed by its own control: the onboarding by its title, the
            // introduction by its Ok.
            return Shows("== GenericActivity BookChooser ==", screen.StartsWith("== OnboardingView ==") ? "tap @LblTitle" : "tap @Ok");
        }

        private static string MailedCode(string email)
        {
            lock (Store.Lock)
            {
                // The code the server stored for that address when it mailed it, read under
                // Store.Lock like every other read of server data.
                return Store.ByEmail(email).Code;
            }
        }

        /// <summary>
        /// Pat signs in on a new device; started again, the device offers her family's children.
        /// </summary>
        private string FamilyDevice()
        {
            Assert.StartsWith("== AccountManagementPrivateView ==", Until("== AccountManagementPrivateView ==", SignIn("pat.parent@home.example", "Family2024")));
            // Starting the app again must list a child of the family before the helper returns.
            return Until("\"Ben Parent\"", _host.Start());
        }

        /// <summary>
        /// What the interaction monitor (BaseViewModel.StartInteractionMonitoring) does after 480 s
        /// without a touch: it raises InactiveSignout. Nothing in the app shortens that time, so the
        /// event is raised here as the monitor raises it.
        /// </summary>
        private string Inactive()
        {
            // The field is private and static, so it is read by reflection with a null target, and
            // the delegate it holds is invoked directly.
            var signout = (Delegate)typeof(BaseViewModel).GetField("InactiveSignout", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // With no handler subscribed the field is null and nothing is raised, so the returned
            // screen stays as it was.
            signout?.DynamicInvoke();
            return _host.Execute("screen");
        }

        [Fact]
        public void AdultSignIn_LockedAccountRefused_PendingTeachersSchoolNotYetOpen()
        {
            // A locked account is refused with the blocked-password warning.
            Assert.Contains("\"regPasswordVM_pwBlockedWarning\"", Until("\"regPasswordVM_pwBlockedWarning\"", SignIn("tom.locked@hillside.example", "Reading2024")));

            // A teacher not yet accepted reaches account selection, but choosing the school gives
            // the confirm error.
            Assert.StartsWith("== AccountSelectView ==", Until("== AccountSelectView ==", SignIn("sam.newcomer@hillside.example", "Reading2024")));
            _host.Execute("tap Hillside Primary");
            Shows("\"confirmVM_error\"", "tap @btnOk");
        }

        [Fact]
        public void FamilyDevice_AChildSignsInWithItsPicturePassword_ToItsOwnShelf()
        {
            FamilyDevice();
            _host.Execute("tap Ben Parent");
            _host.Execute("type startVM_PW LIEBREH");
            // The picture password opens the child's own shelf, which holds that book.
            Assert.Contains("\"Der kleine Hund\"", Until("\"Der kleine Hund\"", Shelf(_host.Execute("tap image ok"))));
        }

        [Fact]
        public void RegisterParent_EmptyNamesRefused_ConfirmedWithTheMailedCode_ToItsAccount()
        {
            NewDevice();
            Shows("== RegistrationTypeView ==", "tap startVM_reg");
            // A link on the registration screen asks another app to view a web page.
            Shows("asked another app: android.intent.action.VIEW http", "tap IxnoFen");
            _host.Execute("tap regTypeVM_family");
            // Tapping next with both names empty shows the first/last-name warning, and the screen
            // stays.
            Shows("\"regNameVM_firstlastwarning\"", "tap regNameVM_next");
            _host.Execute("type regNameVM_first Nora");
            _host.Execute("type regNameVM_last New");
            Shows("== GenericActivity RegistrationGenderView ==", "tap regNameVM_next");
            _host.Execute("tap @rFemale");
            Shows("== RegistrationEmailView ==", "tap regGenderVM_next");
            _host.Execute("type regEmailVM_email nora.new@home.example");
            _host.Execute("type regEmailVM_password Garden2024");
            Shows("== ConfirmationCodeView ==", "tap regEmailVM_next");

            // The code comes straight from the server's store, where a user would read it in the
            // mail.
            _host.Execute("type confirmVM_confirmcode " + MailedCode("nora.new@home.example"));
            Assert.StartsWith("== AccountManagementPrivateView ==", Shows("\"Nora New\"", "tap confirmVM_signin"));
        }

        [Fact]
        public void ResetPassword_OfAnAdultOnANewDevice_AndAChildIsToldToAskAMentor()
        {
            NewDevice();
            _host.Execute("type startVM_email rick.reset@home.example");
            Shows("== ResetPasswordDlg ==", "tap startVM_reset");
            _host.Execute("tap resetPWVM_reqReset");
            // The reset mail is sent later, so the test waits until the server holds a code for
            // the address.
            Assert.True(Soon(() => MailedCode("rick.reset@home.example") != ""));
            _host.Execute("type resetPWVM_resetCode " + MailedCode("rick.reset@home.example"));
            _host.Execute("type resetPWVM_PW Garden2025");
            _host.Execute("type resetPWVM_confirmPW Garden2025");
            // The reset leads back to the login screen, where the new password signs in.
            Shows("== LoginView ==", "tap resetPWVM_resetPW");
            _host.Execute("type startVM_PW Garden2025");
            Shows("== AccountManagementPrivateView ==", "tap startVM_signin");

            // On a new device, a pupil's home-access link asks for the picture password. The reset
            // there is the child's dialog.
            Until("[startVM_PW]", NewDevice(HomeAccessLink("7f3a9c21")));
            Assert.StartsWith("== ChildResetPasswordDlg ==", Shows("\"Mia Brook\"", "tap startVM_reset"));
        }

        /// <summary>
        /// The link that a class list's QR code holds for a pupil's home-access code.
        /// </summary>
        private static string HomeAccessLink(string code) => new HomeAccessViewModel().GetAccessCodeDeepLinkForCode(code);

        [Fact]
        public void HomeAccessCode_SignsTheChildInOnANewDevice_AndAgainOnItsNextStart_AWrongCodeSignsNoOneIn()
        {
            // A code that matches no pupil leaves the new device on the login screen.
            Assert.StartsWith("== LoginView ==", NewDevice(HomeAccessLink("00000000")));
            Assert.StartsWith("== GenericActivity UserChooserView ==", Until("[startVM_PW]", NewDevice(HomeAccessLink("7f3a9c21"))));
            _host.Execute("type startVM_PW WARMCHEESE");
            Assert.Contains("\"Mia\"", Until("\"Mia\"", Shelf(_host.Execute("tap image ok"))));

            // On the next start the device remembers the pupil. Only the picture password is
            // asked, and the shelf opens without onboarding.
            Until("[startVM_PW]", _host.Start());
            _host.Execute("type startVM_PW WARMCHEESE");
            Assert.StartsWith("== GenericActivity BookChooser ==", Shows("\"Mia\"", "tap image ok"));
        }

        [Fact]
        public void AccessRequest_OfAStatus2User_GoesOnWithItsPrivateAccount()
        {
            Assert.StartsWith("== GenericActivity AccessRequestView ==", Until("== GenericActivity AccessRequestView ==", SignIn("rosa.return@hillside.example", "Reading2024")));
            // The user may carry on with the private account instead.
            Shows("== AccountManagementPrivateView ==", "tap accessRequestVM_LoginAsPrivate");
        }

        [Fact]
        public void SchoolFinder_FindsASchool_AndAddsOneInTheCountryChosen()
        {
            SignIn("sam.newcomer@hillside.example", "Reading2024");
            _host.Execute("tap accountSelectVM_SchoolFinder");
            // Typing part of a name lists matching schools.
            Shows("\"Hillside Primary, ", "type findSchoolVM_SearchBarPH hill");

            _host.Execute("tap findSchoolVM_addSchool");
            Shows("== GenericActivity CountryChooserView ==", "tap United Kingdom");
            // Picking the first entry and selecting it shows Germany on the country button.
            _host.Execute("pick @np 0");
            Shows("Button \"Germany\"", "tap regCountryVM_Select");
            _host.Execute("type addSchoolVM_name Linden Schule");
            _host.Execute("type addSchoolVM_address Lindenweg 3");
            _host.Execute("type addSchoolVM_city Bonn");
            // Checking the address adds the school and opens the introduction.
            Shows("== IntroductionDlg ==", "tap Check Address");
            lock (Store.Lock)
            {
                // Single also proves the school was added exactly once. The assertion then checks
                // that its CountryID is 1.
                Assert.Equal(1, Store.Schools.Values.Single(s => s.SchoolName == "Linden Schule").CountryID);
            }
        }

        [Fact]
        public void AdultsSignOutInSettings_TheTeacherFromTheMenu_TheParentFromItsAccount()
        {
            Teacher("emma.teacher@hillside.example", "Hillside Primary");
            _host.Execute("tap @770000001");
            // A teacher reaches settings from the side menu, a parent from the sidebar, where
            // logout is then confirmed.
            Shows("== SettingsView ==", "tap SIDEBARVM_SETTINGS");

            SignIn("pat.parent@home.example", "Family2024");
            Shows("== SettingsView ==", "tap sidebarVM_Settings");
            _host.Execute("tap logout");
            Shows("== LoginView ==", "tap baseVM_OKAlert");
        }

        [Fact]
        public void Inactivity_SignsOutTheParent_AndTheChild_BackToTheFamilysChooser()
        {
            FamilyDevice();
            _host.Execute("tap Pat Parent");
            _host.Execute("type startVM_PW Family2024");
            // Inactive then raises what 480 s without a touch would raise.
            Shows("== AccountManagementPrivateView ==", "tap image ok");
            // The chooser brings its list of users down again.
            Assert.StartsWith("== UserChooserPrivateView UserChooserView ==", Until("\"Ben Parent\"", Inactive()));

            _host.Execute("tap Ben Parent");
            _host.Execute("type startVM_PW LIEBREH");
            Shelf(_host.Execute("tap image ok"));
            // The child is signed out too, back to the same family chooser.
            Assert.StartsWith("== UserChooserPrivateView UserChooserView ==", Until("== UserChooserPrivateView UserChooserView ==", Inactive()));
        }
    }
}
