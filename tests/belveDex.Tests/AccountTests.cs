using System;
using System.IO;
using System.Linq;
using Common.Enums;
using Model;
using Language = Common.Enums.Language;
using ViewModel;
using Xunit;
using Store = Server.Store;

namespace belveDex.Tests
{
    /// <summary>
    /// The account jobs as a user does them in the host (stubs/AndroidHost): children, classes,
    /// a partner's users, pending teachers, the profile and the progress reports. Their seed is
    /// Riverside Primary (Rita its admin, Pete and Bill asking to join, Class R1 with Ava and Leo,
    /// Class R2 with Zoe), Paul a parent and Paula a home-delivery partner.
    /// </summary>
    [Collection("Server")]
    public class AccountTests : HostTests
    {
        public AccountTests(ServerFixture server)
        {
            _host.QuietMillis = 500;
        }

        private static T OnServer<T>(Func<T> read)
        {
            lock (Store.Lock)
            {
                return read();
            }
        }

        private new string SignIn(string email, string password)
        {
            return Without("== LoginView ==", base.SignIn(email, password));
        }

        private string Without(string hidden, string screen) => Until(s => !s.Contains(hidden), screen);

        /// <summary>
        /// The first sign-in's introduction, skipped to its end and closed: the book chooser.
        /// </summary>
        private string SkipIntroduction(string screen)
        {
            Assert.StartsWith("== IntroductionDlg ==", Until("== IntroductionDlg ==", screen));
            _host.Execute("tap introduction_skip");
            return Shows("== GenericActivity BookChooser ==", "tap @Ok");
        }

        /// <summary>
        /// Rita signs in to Riverside Primary and opens its accounts from the menu.
        /// </summary>
        private string Rita()
        {
            Until("Riverside Primary", SignIn("rita.teacher@riverside.example", "Reading2024"));
            _host.Execute("tap Riverside Primary");
            SkipIntroduction(_host.Execute("tap @btnOk"));
            _host.Execute("tap @770000001");
            return Shows("Rita Rivers", "tap SIDEBARVM_ACCOUNT");
        }

        private static BelveDexUser User(int id) => OnServer(() => Store.User(id));

        /// <summary>
        /// What the app sends in the background reaches the server.
        /// </summary>
        private static bool OnServerSoon(Func<bool> holds) => Soon(() => OnServer(holds));

        [Fact]
        public void Parent_AddsTwoChildren_RenamesOne_DeletesOne_AnEmptyNameIsRefused_TheChildSignsIn()
        {
            Assert.StartsWith("== AccountManagementPrivateView ==", SignIn("paul.parent@home.example", "Family2024"));
            _host.Execute("tap image ic_plus_circle");
            Shows("\"userVM_Badfirstname\"", "tap userVM_SaveChanges");
            _host.Execute("tap baseVM_OKAlert");
            foreach (string name in new[] { "Anna", "Max" })
            {
                if (name == "Max")
                    _host.Execute("tap image ic_plus_circle");
                _host.Execute("type userVM_firstname " + name);
                _host.Execute("tap userVM_yearofbirth");
                _host.Execute("pick 2019");
                _host.Execute("tap regCountryVM_Select");
                // Saved, the child is offered a subscription.
                Shows("subWarningVM_AdultPrompt", "tap userVM_SaveChanges");
                _host.Execute("tap introduction_skip");
            }
            // A child is listed by its first name (it has no last name).
            Assert.Contains("\"Anna ", Until("\"Max ", _host.Execute("screen")));

            _host.Execute("tap Anna");
            _host.Execute("type userVM_firstname Hanna");
            Shows("\"Hanna ", "tap image back");
            _host.Execute("tap Max");
            _host.Execute("tap userVM_Delete");
            Assert.Contains("\"Hanna ", Without("\"Max ", Until("== AccountManagementPrivateView ==", _host.Execute("tap baseVM_OKAlert"))));
            Assert.True(OnServerSoon(() => Store.Users.Where(u => u.PrivateAccountID == 511 && u.UserEnumType == UserType.Child).Select(u => u.Firstname).SequenceEqual(new[] { "Hanna" })));

            // The parent's own profile: its account button shows the new name.
            _host.Execute("tap Paul Parent");
            _host.Execute("type userVM_lastname Parents");
            Shows("Button \"Paul Parents\"", "tap image back");

            // On the family device's chooser the child that was added signs in with its password.
            string password = OnServer(() => Store.Users.Single(u => u.PrivateAccountID == 511 && u.Firstname == "Hanna").ChildPassword);
            Until("Hanna", _host.Start());
            _host.Execute("tap Hanna");
            _host.Execute("type startVM_PW " + password);
            Shows("== OnboardingView ==", "tap image ok");
        }

        [Fact]
        public void SchoolAdmin_ClassCreated_PupilsGenerated_Renamed_APupilMoved_ClassListWithCodes_TeacherInvited_ClassDeleted()
        {
            Rita();
            _host.Execute("tap image ic_plus_circle");
            _host.Execute("type classVM_ClassName Class R3");
            Shows("accountVM_GenerateStudents", "tap userVM_SaveChangesShort");
            Shows("classVM_ClassSetup", "tap baseVM_OKAlert");
            _host.Execute("tap image sign_plus");
            Shows("\"userVM_Student 1\"", "tap classVM_Generate");
            int id = OnServer(() => Store.Classes.Values.Single(c => c.ClassName == "Class R3").ID);

            // The new class is the current one: a long press edits it.
            _host.Execute("longtap Class R3");
            _host.Execute("type classVM_ClassName Class R4");
            Assert.True(OnServerSoon(() => Store.Classes[id].ClassName == "Class R4"));
            // Zoe, of Class R2, is taken into this class from its unassigned pupils.
            Assert.Matches("classVM_Unassigned\"(\\s+\\S+)+?\\s+ImageView \"Zoe River\"", Shows("ImageView \"Zoe River\"", "tap classVM_Children"));
            const string assigned = "classVM_Assigned\"(\\s+\\S+)+?\\s+ImageView \"Zoe River\"(\\s+\\S+)+?\\s+TextView \"classVM_Unassigned";
            Assert.Matches(assigned, Until(screen => System.Text.RegularExpressions.Regex.IsMatch(screen, assigned), _host.Execute("tap Zoe River")));
            Assert.True(OnServerSoon(() => Store.Classes[id].Members.ContainsKey(532)));

            // The class list: each pupil with its home-access code, and the QR codes printed.
            Assert.Contains("\"userVM_Student 1\"", Shows("\"GREENTREE\"", "tap image backbtn"));
            _host.Execute("tap image ic_print");
            var said = new StringWriter();
            var error = Console.Error;
            Console.SetError(said);
            try
            {
                _host.Execute("tap homeAccessVM_PrintTable");
            }
            finally
            {
                Console.SetError(error);
            }
            Assert.Contains("asked to print \"QR-Code\"", said.ToString());
            // Back on the class, its screen once.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(Shows("classVM_ClassProfile", "back"), "classVM_ClassProfile"));

            // The class's teachers are listed before another is invited.
            Shows("Rita Rivers", "tap classVM_Teachers");
            _host.Execute("tap +");
            _host.Execute("type regEmailVM_email ron.new@riverside.example");
            Shows("\"ron.new@riverside.example\"", "tap baseVM_OKAlert");
            Assert.True(OnServerSoon(() => Store.ByEmail("ron.new@riverside.example")?.User.Schools.Single().Status == (int)Common.IBelvedexUser.TeacherStatus.INVITED));

            _host.Execute("tap userVM_Delete");
            Assert.Contains("Class R1", Without("Class R4", _host.Execute("tap baseVM_OKAlert")));
            Assert.True(OnServerSoon(() => !Store.Classes.ContainsKey(id)));
        }

        [Fact]
        public void Partner_InvitesAMentor_WhoAcceptsWithTheMailedCode_AWrongCodeIsRefused_AndAddsAChild()
        {
            SkipIntroduction(SignIn("paula.partner@home.example", "Family2024"));
            _host.Execute("tap @770000001");
            Shows("== GenericActivity AccountManagementView ==", "tap SIDEBARVM_ACCOUNT");
            _host.Execute("tap image ic_plus_circle");
            _host.Execute("type regEmailVM_email mo.mentor@home.example");
            _host.Execute("tap baseVM_OKAlert");
            // The account screen, opened again, lists the invitee from the server.
            _host.Execute("back");
            _host.Execute("tap @770000001");
            Shows("ACCOUNTSELECTVM_INVITED", "tap SIDEBARVM_ACCOUNT");

            _host.Execute("tap mo.mentor@home.example");
            _host.Execute("type confirmVM_confirmcode 000000");
            _host.Execute("type userVM_Password Garden2024");
            _host.Execute("type resetPWVM_confirmPW Garden2024");
            Shows("acceptUserVM_incorrectcCodeOrEmail", "tap baseVM_OKAlert");
            _host.Execute("type confirmVM_confirmcode " + OnServer(() => Store.ByEmail("mo.mentor@home.example").Code));
            Assert.DoesNotContain("ACCOUNTSELECTVM_INVITED", Without("ACCOUNTSELECTVM_INVITED", _host.Execute("tap baseVM_OKAlert")));
            Assert.True(OnServerSoon(() => Store.ByEmail("mo.mentor@home.example").User.IsConfirmed));

            _host.Execute("tap image ic_plus_circle #2");
            _host.Execute("type userVM_firstname Pia");
            _host.Execute("tap userVM_yearofbirth");
            _host.Execute("pick 2018");
            _host.Execute("tap regCountryVM_Select");
            _host.Execute("tap userVM_SaveChanges");
            Assert.True(OnServerSoon(() => Store.Users.Any(u => u.Firstname == "Pia" && u.PrivateAccountID == 510)));
            // The partner's screens, closed as the app ends, keep its users on the device.
            _host.Start();
        }

        [Fact]
        public void Admin_AcceptsOneTeacherAskingToJoin_AndBlocksAnother()
        {
            Assert.Contains("ACCOUNTSELECTVM_PENDING", Rita());
            _host.Execute("tap Pete Pending");
            Shows("\"Pete Pending\"", "tap accountsVM_Accept");
            Assert.True(OnServerSoon(() => Store.User(521).Schools.Single().Status == 1));

            _host.Execute("tap Bill Asking");
            Shows("\"accountsVM_Block Bill Asking ?\"", "tap accountsVM_Block");
            Assert.DoesNotContain("Bill Asking", Without("Bill Asking", _host.Execute("tap baseVM_OKAlert")));
            Assert.True(OnServerSoon(() => Store.User(522).Schools.Single().Status == (int)Common.IBelvedexUser.TeacherStatus.DEACTIVATED));
        }

        [Fact]
        public void Profile_EachSettingSavedOnTheServer_RecordingsAndWritingsListed()
        {
            OnServer(() =>
            {
                long recording = Store.NewID(), writing = Store.NewID();
                Store.Recordings[recording] = new RecMetaData { ID64 = recording, Title = "Leo reads", UserID = 531, BookID = 101, LanguageID = 1, IsComplete = true };
                return Store.CreativeBooks[writing] = new CreativeBook { ID64 = writing, Title = "Leo writes", UserID = 531, BookID = 102, LanguageID = 1, BookStatus = BookStatus.published };
            });
            Rita();
            Shows("Leo River", "tap Class R1");
            _host.Execute("tap Leo River");
            _host.Execute("tap regGenderVM_boy");
            _host.Execute("tap userVM_Password");
            _host.Execute("tap userVM_GenPW");
            _host.Execute("tap OK");
            _host.Execute("tap english");
            _host.Execute("tap german");
            _host.Execute("tap userVM_Languages");
            _host.Execute("tap 2");
            _host.Execute("tap @imgAvatar");
            _host.Execute("tap image avatar_placeholder #2");
            Shows("\"The Red Hen\"", "tap userVM_Recordings");
            Shows("\"Sam and the Cat\"", "tap userVM_Writings");
            _host.Execute("tap userVM_Profile");
            _host.Execute("type userVM_firstname Leon");
            _host.Execute("tap image back");

            Assert.True(OnServerSoon(() => Store.User(531).Firstname == "Leon"));
            var leo = User(531);
            Assert.Equal(("Leon", 0, (int)Language.German, 2, UserViewModel.ChildAvatars[1].ID), (leo.Firstname, leo.GenderID, leo.InstructionLanguageID, leo.GetReadingLevelForLanguage(Language.English), leo.AvatarID));
            Assert.NotEqual("BLUESKY", leo.ChildPassword);
        }

        [Fact]
        public void ProgressReports_OfAChildFromItsProfileAndOfTheSignedIn_AndOfAClass_CountTheDaysActive()
        {
            // Ava signs in on the school's device: a day active.
            Rita();
            Until("Ava River", _host.Start());
            _host.Execute("tap Ava River");
            _host.Execute("type startVM_PW REDSUN");
            Shows("== OnboardingView ==", "tap image ok");

            Rita();
            Shows("Ava River", "tap Class R1");
            _host.Execute("tap Ava River");
            Assert.Matches("\"reportVM_daysactive\"\\s+TextView \"1\"", Shows("\"reportVM_daysactive\"", "tap userVM_Progress"));
            Shows("\"reportVM_daysactiveprefix 1 ", "tap @btnProgress");
            _host.Execute("back");
            _host.Execute("back");

            // Ava's row, once her day active is listed (Leo, of the same class, may have another name by now).
            const string avaActive = "\"Ava River\"(\\s+\\S+)+?\\s+TextView \"1\"";
            Assert.Matches(avaActive, Until(screen => System.Text.RegularExpressions.Regex.IsMatch(screen, avaActive), _host.Execute("tap classResultsVM_ClassResults")));

            _host.Execute("back");
            _host.Execute("back");
            _host.Execute("tap @770000001");
            Shows("== GenericActivity ReportView ==", "tap USERVM_PROGRESS");
        }
    }
}
