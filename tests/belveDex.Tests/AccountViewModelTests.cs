/*
 * Runs the account view models the way the app's screens call them, then checks the results in the
 * view models, the device database and the server's Store. Each test starts by clearing the
 * device, either directly or through a sign-in helper. Server state is read only under Store.Lock,
 * through OnServer. The one static Network is shared state. The constructor turns it back on, and
 * Offline switches it off along with the server address and puts both back afterwards. Work that
 * the view models start in the background is awaited with Eventually, which polls until a
 * condition holds or the host's ceiling passes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using Common;
using Common.Enums;
using MobileDAL;
using Model;
using ViewModel;
using Xunit;
using Store = Server.Store;
using TeacherStatus = Common.IBelvedexUser.TeacherStatus;
using Language = Common.Enums.Language;

namespace belveDex.Tests
{
    /// <summary>
    /// The device's network as the view models ask for it.
    /// </summary>
    internal class Network : IReachability
    {
        /// <summary>
        /// Every member below reads this one flag, so setting it to false makes the device look
        /// offline to all of them at once.
        /// </summary>
        public bool Online { get; set; } = true;
        public bool IsOnline() => Online;
        public bool IsHostReachable(string host) => Online;
        /// <summary>
        /// The only reachable status this ever returns is WiFi.
        /// </summary>
        public NetworkStatus RemoteHostStatus() => Online ? NetworkStatus.ReachableViaWiFiNetwork : NetworkStatus.NotReachable;
    }

    /// <summary>
    /// The account jobs run through the view models as the app's screens call them, on the device
    /// store and the server stand-in (seed: Emma, admin of Hillside Primary 10 with classes 30 and
    /// 31; Tom locked, Sam pending; Pat a parent with Ben; Lena a library reader; Ida IxnoFen's).
    /// </summary>
    [Collection("Server")]
    public class AccountViewModelTests
    {
        /// <summary>
        /// This is static, so the same instance sits in BaseViewModel.Reachability and is passed to
        /// view models in every test. Its Online flag carries from one test to the next unless it
        /// is reset.
        /// </summary>
        private static readonly Network Net = new Network();

        /// <summary>
        /// xUnit creates a new instance for each fact, so this runs before every test. It wires the
        /// static BaseViewModel services and turns Online back on in case an earlier test left it
        /// off.
        /// </summary>
        public AccountViewModelTests()
        {
            BaseViewModel.File = new belveDex.Android.Helpers.File();
            BaseViewModel.Reachability = Net;
            Net.Online = true;
        }

        /// <summary>
        /// The sign-in screen (LoginView) on a cleared device: an adult by e-mail and password.
        /// </summary>
        private static LoginResponse SignIn(string email, string password, out UserSignInViewModel vm)
        {
            // Clears the stored user so every attempt starts from an empty device, whatever an
            // earlier sign-in left behind.
            Settings.Logout2();
            // The e-mail goes in as both Email and Username. SignInAttempt returns the response
            // the screen acts on: ShowAccountMenu for an adult with accounts to choose from, OK
            // for a family account, and Denied for a wrong password.
            vm = new UserSignInViewModel(1920, 1080, new BelveDexUser { Email = email, Username = email }, Net);
            return vm.SignInAttempt(password);
        }

        /// <summary>
        /// Emma signed in and her school chosen on the account screen.
        /// </summary>
        private static void SchoolAdmin()
        {
            SignIn("emma.teacher@hillside.example", "Reading2024", out _);
            // Assert.Single fails unless exactly one account is offered. That account becomes the
            // current school, and success is asserted so later steps can rely on a current school.
            Assert.Equal(SetAccountResult.Success, BaseViewModel.SetSchoolAccount(Assert.Single(new AccountSelectViewModel(0, 0, 1024, 768).ReloadAccounts())));
        }

        /// <summary>
        /// A library reader signs in on the chooser through its library.
        /// </summary>
        private static void LibraryReader()
        {
            Settings.Logout2();
            // A library reader is identified by PartnerID and Username instead of an e-mail, and
            // success is reported as Granted rather than OK.
            var vm = new UserSignInViewModel(1920, 1080, new BelveDexUser { PartnerID = 3001, Username = "lena" }, Net);
            Assert.Equal(LoginResponse.Granted, vm.SignInAttempt("Library2024"));
        }

        /// <summary>
        /// Runs with the device offline and the server out of reach.
        /// </summary>
        private static void Offline(Action action)
        {
            // Keeps the current server address so the finally block can restore it. If it was
            // unset, setting null removes the variable again.
            string server = Environment.GetEnvironmentVariable("BELVEDEX_SERVER");
            Net.Online = false;
            // Points the client at port 1 on loopback. Any request that ignores the reachability
            // flag then still cannot reach the test server.
            Environment.SetEnvironmentVariable("BELVEDEX_SERVER", "http://127.0.0.1:1/");
            try
            {
                action();
            }
            finally
            {
                // This runs in finally, so a failed assertion inside the action does not leave
                // later tests offline.
                Environment.SetEnvironmentVariable("BELVEDEX_SERVER", server);
                Net.Online = true;
            }
        }

        /// <summary>
        /// Holding Store.Lock serialises each check with any other code that takes the same lock on
        /// the store.
        /// </summary>
        private static T OnServer<T>(Func<T> read)
        {
            lock (Store.Lock)
            {
                return read();
            }
        }

        /// <summary>
        /// What is read once the background work the view models start is done.
        /// </summary>
        private static T Eventually<T>(Func<T> read, Func<T, bool> done)
        {
            // Reads once before waiting, so a value is returned even if the condition already
            // holds or never does.
            T value = OnServer(read);
            // Each spin re-reads under the lock and keeps the last value. If the host's ceiling
            // passes first, the false result from SpinUntil is ignored and the caller's assertions
            // on the returned value decide the test.
            SpinWait.SpinUntil(() => done(value = OnServer(read)), AndroidHost.Host.Ceiling);
            return value;
        }

        /// <summary>
        /// Reads the code the server holds for that e-mail straight from the store, so the test
        /// needs no mail to get it.
        /// </summary>
        private static string MailedCode(string email) => OnServer(() => Store.ByEmail(email).Code);

        /// <summary>
        /// Turns users into a List of IDs so xUnit compares the sequences in order.
        /// </summary>
        private static List<int> IDs(IEnumerable<IBelvedexUser> users) => users.Select(u => u.ID).ToList();

        [Fact]
        public void Start_NewDeviceSignsUp_SignedInOpensBookChooser_InstallationRegistered()
        {
            Settings.Logout2();
            // Start asks for sign-up on a cleared device. After a successful sign-in the same call
            // opens the book chooser, so its answer depends on the stored user.
            Assert.Equal(StartResponse.SignUp, DashboardViewModel.Start(BaseViewModel.FilePath, true));
            Assert.Equal(LoginResponse.OK, SignIn("pat.parent@home.example", "Family2024", out _));
            Assert.Equal(StartResponse.BookChooser, DashboardViewModel.Start(BaseViewModel.FilePath, true));

            // A unique version string lets the test pick out its own installation among any others
            // the store holds.
            Settings.Version = "4." + Guid.NewGuid().ToString("N");
            InstallationVM.InitInstallation("device-start");
            // Registration completes in the background, so this waits until the server holds the
            // installation and its ID equals the one the device kept.
            var held = Eventually(() => Store.Installations.FirstOrDefault(n => n.Version == Settings.Version), n => n != null && n.ID == InstallationVM.InstallationID);
            Assert.True(held.ID > 0);
            Assert.Equal(held.ID, InstallationVM.InstallationID);
        }

        [Fact]
        public void AdultSignIn_RightPassword_Wrong_Locked()
        {
            // An adult with a school account gets ShowAccountMenu and becomes current user 1.
            Assert.Equal(LoginResponse.ShowAccountMenu, SignIn("emma.teacher@hillside.example", "Reading2024", out var vm));
            Assert.Equal(1, BaseViewModel.CurrentUser.ID);

            // A wrong password and a locked account both return Denied. Only StrErrorMessage tells
            // them apart, and it holds resource keys rather than display text.
            Assert.Equal(LoginResponse.Denied, SignIn("emma.teacher@hillside.example", "Reading2025", out vm));
            Assert.Equal("userSignInVM_adulterr", vm.StrErrorMessage);
            Assert.Equal(LoginResponse.Denied, SignIn("tom.locked@hillside.example", "Reading2024", out vm));
            Assert.Equal("regPasswordVM_pwBlockedWarning", vm.StrErrorMessage);
        }

        [Fact]
        public void ChildSignIn_PicturePasswordOnTheDevice()
        {
            SignIn("pat.parent@home.example", "Family2024", out _);
            // Loading once while online stores the child list on the device. The reload inside
            // Offline must then come from the device alone.
            var chooser = new ChildrenViewModel(0, 0, 960, 1080, 1920, 1080, Net);
            chooser.ReloadUsers(true);
            Offline(() =>
            {
                chooser.ReloadUsers(true);
                var ben = Assert.Single(chooser.Users);
                Assert.Equal(21, ben.ID);
                var vm = new UserSignInViewModel(1920, 1080, ben, Net);
                // The picture password is checked with no server in reach. The wrong one is Denied
                // with the child error key, and the right one, on a fresh view model, is Granted.
                Assert.Equal(LoginResponse.Denied, vm.SignInAttempt("HENLIEB"));
                Assert.Equal("userSignInVM_childerr", vm.StrErrorMessage);
                Assert.Equal(LoginResponse.Granted, new UserSignInViewModel(1920, 1080, ben, Net).SignInAttempt("liebreh "));
            });
            // The child signed in offline is still the current user once the network is back.
            Assert.Equal(21, BaseViewModel.CurrentUser.ID);
        }

        [Fact]
        public void HomeAccessSignIn_WithTheCodeOfTheLink()
        {
            Settings.Logout2();
            // An unknown code returns (-1, null) and signs no one in.
            Assert.Equal((-1, null), HomeAccessViewModel.SignIn("00000000", out _));
            // Setting ReferralURL to the deep link built for a code is enough to sign in. The
            // asserts after it show user 11 as current and school 10 stored on the device.
            DeepLinkProcessor.ReferralURL = new HomeAccessViewModel().GetAccessCodeDeepLinkForCode("7f3a9c21");
            Assert.Equal(11, BaseViewModel.CurrentUser.ID);
            Assert.Equal(10, SQLiteDAC.ReadSchool().ID);
            Assert.True(HomeAccessViewModel.IsHAActive);
            Assert.Equal(StartResponse.BookChooser, DashboardViewModel.Start(BaseViewModel.FilePath, true));
            // Signs out again so the home-access session does not carry into the next test.
            Settings.Logout2();
        }

        [Fact]
        public void PartnerLinkSignIn_IxnoFenSendsTheAppBackWithACode()
        {
            Settings.Logout2();
            string authorize = new RegistrationTypeViewModel(1920, 1080).IxnoFenAuthURL;
            // With redirects turned off, the response keeps its Location header, and that address
            // is then used as the deep link back into the app.
            using (var browser = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }))
            {
                DeepLinkProcessor.ReferralURL = browser.Send(new HttpRequestMessage(HttpMethod.Get, authorize)).Headers.Location.ToString();
            }
            // The partner's code is taken from the deep link that was just set.
            string code = DeepLinkProcessor.GetUniLinkVar(UniLinkVar.Ixnofen_code);
            Assert.Equal(LoginResponse.OK, new UserSignInViewModel(1920, 1080, new BelveDexUser(), Net).IxnoFenAttempt(code));
            Assert.Equal(5, BaseViewModel.CurrentUser.ID);
            // A second attempt with the same code is Denied, so each code signs in only once.
            Assert.Equal(LoginResponse.Denied, new UserSignInViewModel(1920, 1080, new BelveDexUser(), Net).IxnoFenAttempt(code));
        }

        [Fact]
        public void AccountSelect_TeacherChoosesItsSchool_PendingTeacherItsPrivateAccount()
        {
            SignIn("emma.teacher@hillside.example", "Reading2024", out _);
            var select = new AccountSelectViewModel(0, 0, 1024, 768);
            // After the admin signs in, exactly one account is offered, the school, and the
            // private account is not shown.
            var school = Assert.Single(select.ReloadAccounts());
            Assert.False(select.IsPrivateAccountDisplayed);
            // Choosing the school sets it both in memory and in the device database.
            Assert.Equal(SetAccountResult.Success, BaseViewModel.SetSchoolAccount(school));
            Assert.Equal(10, BaseViewModel.CurrentSchool.ID);
            Assert.Equal(10, SQLiteDAC.ReadSchool().ID);
            Assert.Equal(StartResponse.BookChooser, DashboardViewModel.Start(BaseViewModel.FilePath, true));

            // After a family used the device, a pending teacher takes its private account: only
            // its own users are kept.
            SignIn("pat.parent@home.example", "Family2024", out _);
            // The pending teacher's sign-in follows a family's, so the device still holds other
            // users at this point.
            Assert.Equal(LoginResponse.ShowAccountMenu, SignIn("sam.newcomer@hillside.example", "Reading2024", out _));
            select = new AccountSelectViewModel(0, 0, 1024, 768);
            // Its single account has Status -1, and the private account is now displayed.
            Assert.Equal(-1, Assert.Single(select.ReloadAccounts()).Status);
            Assert.True(select.IsPrivateAccountDisplayed);
            // Passing null picks the private account, which leaves no school in memory or on the
            // device.
            Assert.Equal(SetAccountResult.Success, BaseViewModel.SetSchoolAccount(null));
            Assert.Null(BaseViewModel.CurrentSchool);
            Assert.Null(SQLiteDAC.ReadSchool());
            // Only user 3 is left on the device, so the family's users from the previous sign-in
            // are gone.
            Assert.Equal(new[] { 3 }, IDs(SQLiteDAC.ReadAllUsers()));
        }

        [Fact]
        public void SignOut_ClearsTheDevice()
        {
            SchoolAdmin();
            // Logging out through the settings screen removes the user and the school from both
            // the device and memory, so Start falls back to sign-up.
            new Settings(1024, 768, Net).Logout();
            Assert.False(SQLiteDAC.IsExistingUser());
            Assert.Null(SQLiteDAC.ReadSchool());
            Assert.Null(BaseViewModel.CurrentSchool);
            Assert.Equal(StartResponse.SignUp, DashboardViewModel.Start(BaseViewModel.FilePath, true));
        }

        [Fact]
        public void Registration_Rules_AccountCreated_ConfirmedWithTheMailedCode()
        {
            Settings.Logout2();
            // Each registration screen writes into BaseViewModel.CurrentUserViewModel.User. The
            // screens must run in this order, because the last step sends what they set.
            new RegistrationTypeViewModel(1920, 1080).SelectUserType(UserType.Parent);
            var gender = new RegistrationGenderViewModel(1920, 1080);
            // Validation returns a resource key on failure and the string "0" on success.
            Assert.Equal("regGenderVM_PleaseSelectSalutation", gender.ValidateGenderRegister());
            // Sets the salutation on the shared user, as the screen does when one is picked.
            BaseViewModel.CurrentUserViewModel.User.GenderID = 0;
            Assert.Equal("0", gender.ValidateGenderRegister());
            Assert.Equal(gender.StrLblGender, BaseViewModel.CurrentUserViewModel.GetGenderString());
            var names = new RegistrationNamesViewModel(1920, 1080);
            // A one-letter first name with an empty last name is refused.
            Assert.Equal("regNameVM_firstlastwarning", names.ValidateNameRegister("R", ""));
            Assert.Equal("0", names.ValidateNameRegister("Robin", "Reed"));
            // Country 2 is checked later on the server's copy of the new user.
            new RegistrationCountryViewModel(1920, 1080).NewCountry(2);

            // Each of these inputs is refused with the key shown. The existing e-mail is found
            // even when its capitals differ.
            Assert.Equal("regEmailVM_emailWarning", RegistrationEmailViewModel.ValidateEmailRegister("robin.reed@home", "Garden2024"));
            Assert.Equal("regEmailVM_PWWarning", RegistrationEmailViewModel.ValidateEmailRegister("robin.reed@home.example", "Gardening"));
            Assert.Equal("regEmailVM_PWWarning", RegistrationEmailViewModel.ValidateEmailRegister("robin.reed@home.example", "Gard3n"));
            Assert.Equal("regEmailVM_existsWarning", RegistrationEmailViewModel.ValidateEmailRegister("Pat.Parent@home.example", "Garden2024"));
            // An attempt the server refuses does not hold back the next one.
            (BaseViewModel.CurrentUser.Email, BaseViewModel.CurrentUser.EncryptedPassword) = ("pat.parent@home.example", "Garden2024");
            // Finalizing with an e-mail that already exists returns Exists. The next line shows
            // that this refusal leaves nothing that blocks a new registration.
            Assert.Equal(RegisterResponse.Exists, RegistrationEmailViewModel.FinalizeRegistration());
            Assert.Equal("0", RegistrationEmailViewModel.ValidateEmailRegister("robin.reed@home.example", "Garden2024"));
            // The new user is read under the lock. It carries every field the screens set and is
            // not confirmed yet.
            var robin = OnServer(() => Store.Clone(Store.ByEmail("robin.reed@home.example").User));
            Assert.Equal(("Robin", "Reed", 0, 2, UserType.Parent, false), (robin.Firstname, robin.Lastname, robin.GenderID, robin.CountryID, robin.UserEnumType, robin.IsConfirmed));

            var confirm = new ConfirmationViewModel(1920, 1080);
            var status = new List<ConfirmationViewModel.RegistrationStatus>();
            // Collects every status that CodeCracked raises.
            confirm.CodeCracked += status.Add;
            // CheckCode returns 0 for a wrong code and 1 for the mailed one. Only the right code
            // raises CodeCracked, exactly once, with Finalized.
            Assert.Equal(0, confirm.CheckCode("000000"));
            Assert.Equal(1, confirm.CheckCode(MailedCode("robin.reed@home.example")));
            Assert.Equal(ConfirmationViewModel.RegistrationStatus.Finalized, Assert.Single(status));
            Assert.Equal(StartResponse.BookChooser, DashboardViewModel.Start(BaseViewModel.FilePath, true));
            Assert.Equal(LoginResponse.OK, SignIn("robin.reed@home.example", "Garden2024", out _));
        }

        [Fact]
        public void PasswordReset_RequestedAndSetWithTheMailedCode()
        {
            Settings.Logout2();
            var reset = new ResetPasswordViewModel(1920, 1080);
            // An unknown e-mail is refused when the reset is requested.
            Assert.False(reset.RequestPasswordReset("nobody@home.example").Item1);
            Assert.True(reset.RequestPasswordReset("ida@ixnofen.example").Item1);
            // A wrong code returns false with StrCodeError and does not use up the request,
            // because the right code still works next.
            Assert.Equal((false, ResetPasswordViewModel.StrCodeError), reset.ResetPassword("ida@ixnofen.example", "000000", "Reading2025").ToValueTuple());
            Assert.True(reset.ResetPassword("ida@ixnofen.example", MailedCode("ida@ixnofen.example"), "Reading2025").Item1);
            // A successful reset also signs the user in, here as user 5.
            Assert.Equal(5, BaseViewModel.CurrentUser.ID);
            Assert.Equal(LoginResponse.OK, SignIn("ida@ixnofen.example", "Reading2025", out _));
        }

        [Fact]
        public void FindSchool_ListsByName_AndAnUnknownSchoolIsAdded()
        {
            LibraryReader();
            new FindSchoolViewModel(1920, 1080);
            List<ISchool> found = null;
            // Keeps the last non-null result so that a later call with null results does not erase
            // it.
            FindSchoolViewModel.SearchHandler searched = (results, prefix) => found = results ?? found;
            FindSchoolViewModel.Searched += searched;
            try
            {
                FindSchoolViewModel.Search("Hill");
                // Search runs in the background and reports through the static Searched event.
                Eventually(() => found, f => f != null);
            }
            finally
            {
                // The handler is removed in finally because the event is static and would
                // otherwise outlive this test.
                FindSchoolViewModel.Searched -= searched;
            }
            Assert.Equal("Hillside Primary", Assert.Single(found).SchoolName);

            var add = new AddSchoolViewModel(1920, 1080);
            // Without a town CheckAddress returns null. With a town it returns a school whose
            // FormattedAddress joins the street, the town and the country.
            Assert.Null(add.CheckAddress("Oak Lane Primary", "2 Oak Lane", "", "", BaseViewModel.CurrentCountry));
            var school = add.CheckAddress("Oak Lane Primary", "2 Oak Lane", "York", "", BaseViewModel.CurrentCountry);
            Assert.Equal("2 Oak Lane, York, United Kingdom", school.FormattedAddress);
            var select = new AccountSelectViewModel(1920, 1080, 100, 100);
            select.SchoolSelected(school);
            // Setting the new school's account creates the school on the server. It then has an ID
            // above 0, and the reader becomes its admin.
            Assert.Equal(SetAccountResult.Success, BaseViewModel.SetSchoolAccount(select.SelectedAccount));
            Assert.Equal("Oak Lane Primary", BaseViewModel.CurrentSchool.SchoolName);
            Assert.True(BaseViewModel.CurrentSchool.ID > 0 && BaseViewModel.CurrentUser.IsAdmin);
            Assert.Equal(BaseViewModel.CurrentSchool.ID, SQLiteDAC.ReadSchool().ID);
        }

        [Fact]
        public void FindLibrary_LibrariesOfAPartner_AndItsReaderSignsIn()
        {
            Settings.Logout2();
            var libraries = new FindLibraryViewModel();
            // Partner 3000 has libraries 3001 and 3002, in that order.
            Assert.Equal(new[] { 3001, 3002 }, libraries.GetLibraries((PartnerId)3000).Select(l => l.ID));
            // A wrong password returns null, and the right one returns the reader, user 6.
            Assert.Null(libraries.PartnerLogin(3001, "lena", "Library2025"));
            Assert.Equal(6, libraries.PartnerLogin(3001, "lena", "Library2024").ID);
        }

        [Fact]
        public void Lists_ChildrenTeachersAndParents_OnlineAndFromTheDeviceOffline()
        {
            SchoolAdmin();
            var children = new ChildrenViewModel(0, 0, 640, 1080, 1920, 1080, Net);
            var teachers = new TeachersViewModel(0, 0, 640, 1080, 1920, 1080, Net, false);
            children.ReloadUsers(true);
            teachers.ReloadUsers(true);
            // Assert.Subset checks that every loaded ID is among those listed, so each list may
            // hold fewer users but no others.
            Assert.Subset(IDs(children.Users).ToHashSet(), new HashSet<int> { 11, 12, 13 });
            Assert.Subset(IDs(teachers.Users).ToHashSet(), new HashSet<int> { 1, 3 });
            // The online order is kept so the offline reload can be checked for the same IDs in
            // the same order.
            var online = IDs(children.Users.Concat(teachers.Users));
            Offline(() =>
            {
                children.ReloadUsers(true);
                teachers.ReloadUsers(true);
            });
            Assert.Equal(online, IDs(children.Users.Concat(teachers.Users)));

            SignIn("pat.parent@home.example", "Family2024", out _);
            var parents = new ParentsViewModel(0, 0, 640, 1080, 1920, 1080);
            // The parent's list holds only user 4, both online and offline.
            Assert.Equal(new[] { 4 }, IDs(parents.Users));
            Offline(() => parents.ReloadUsers(true));
            Assert.Equal(new[] { 4 }, IDs(parents.Users));
        }

        [Fact]
        public void Child_AddedEditedWithANewPassword_AndDeleted()
        {
            SchoolAdmin();
            var child = new ChildViewModel(10, 10, null, true);
            child.User.Firstname = "Finn";
            // Save checks the names first, so a child with no last name gives BadLastname.
            Assert.Equal(SaveUserResult.BadLastname, child.Save());
            child.User.Lastname = "Hart";
            child.User.YearOfBirth = 2017;
            Assert.Equal(SaveUserResult.OK, child.Save());
            int id = child.User.ID;
            // The saved child gets an ID and belongs to the current school, 10.
            Assert.Equal(10, OnServer(() => Store.User(id).InstitutionID));

            child.User.Firstname = "Fin";
            // GetChildPassword makes a new password that Save sends along with the rename. Both
            // reach the server, and the name also reaches the device database.
            child.User.ChildPassword = child.GetChildPassword();
            Assert.Equal(SaveUserResult.OK, child.Save());
            Assert.Equal(("Fin", child.User.ChildPassword), OnServer(() => (Store.User(id).Firstname, Store.User(id).ChildPassword)));
            Assert.Equal("Fin", SQLiteDAC.ReadUser(new BelveDexUser { ID = id }).Firstname);

            // Delete returns "0" on success and removes the user from the server.
            Assert.Equal("0", child.Delete());
            Assert.Null(OnServer(() => Store.User(id)));
        }

        [Fact]
        public void ChildLanguage_LevelFontAndSyllableColoursSaved()
        {
            SchoolAdmin();
            var children = new ChildrenViewModel(0, 0, 640, 1080, 1920, 1080, Net);
            children.ReloadUsers(true);
            var lily = new ChildViewModel(10, 10, children.Users.Single(u => u.ID == 13), true);
            // The level is on the server right after the call returns. The test pairs
            // Language.English with LanguageID 1 in the store.
            Assert.True(lily.SetReadingLevelForLanguage(Language.English, 3, false));
            Assert.Equal(3, OnServer(() => Store.User(13).Languages.Single(l => l.LanguageID == 1).ReadingLevel));
            // Font and colours each save the child in the background; the screen's next change
            // comes after the save is back (UserUpdated).
            int saved = 0;
            // Interlocked is used because PublishUser may be raised from the background save.
            BaseViewModel.UserUpdateHandler onSaved = () => Interlocked.Increment(ref saved);
            BaseViewModel.PublishUser += onSaved;
            try
            {
                Assert.True(lily.SetFontForLanguage(Language.English, Font.School));
                // The count is cumulative: 1 after the font save and 2 after the colours. Waiting
                // for the first publish keeps the two saves from overlapping.
                Eventually(() => saved, n => n == 1);
                Assert.True(lily.SetSyllablesColorTypeForLanguage(Language.English, SyllablesColorType.RB));
                Eventually(() => saved, n => n == 2);
            }
            finally
            {
                BaseViewModel.PublishUser -= onSaved;
            }
            var expected = (3, (int)Font.School, (int)SyllablesColorType.RB);
            var held = OnServer(() => Store.User(13).Languages.Single(l => l.LanguageID == 1));
            Assert.Equal(expected, (held.ReadingLevel, held.FontID, held.SyllablesColorTypeID));
            // The server and the device database must both hold all three values.
            var stored = SQLiteDAC.ReadUser(new BelveDexUser { ID = 13 }).Languages.Single(l => l.LanguageID == 1);
            Assert.Equal(expected, (stored.ReadingLevel, stored.FontID, stored.SyllablesColorTypeID));
        }

        [Fact]
        public void Admin_AcceptsBlocksAndUnblocksATeacherWhoAskedToJoin()
        {
            LibraryReader();
            var select = new AccountSelectViewModel(1920, 1080, 100, 100);
            select.SchoolSelected(FindSchoolViewModel.GetSchools("hillside").Single());
            // The library reader, user 6, asks to join the school, and that call does not return
            // Success.
            Assert.NotEqual(SetAccountResult.Success, BaseViewModel.SetSchoolAccount(select.SelectedAccount));

            SchoolAdmin();
            // Reloads from scratch each time and searches both the active and the blocked lists,
            // so the user is found whatever its status.
            int Status()
            {
                var teachers = new TeachersViewModel(0, 0, 640, 1080, 1920, 1080, Net, false);
                teachers.ReloadUsers(true);
                return teachers.Users.Concat(teachers.BlockedUsers).Single(u => u.ID == 6).Status;
            }
            var lena = new AdultViewModel(10, 10, new BelveDexUser { ID = 6 });
            Assert.Equal((int)TeacherStatus.PENDING, Status());
            // Each admin action returns true and moves the status from PENDING to ACTIVE, then
            // DEACTIVATED, then ACTIVE again.
            Assert.True(lena.AdminAcceptUser());
            Assert.Equal((int)TeacherStatus.ACTIVE, Status());
            Assert.True(lena.AdminBlockUser());
            Assert.Equal((int)TeacherStatus.DEACTIVATED, Status());
            Assert.True(lena.AdminUnblockUser());
            Assert.Equal((int)TeacherStatus.ACTIVE, Status());
        }

        [Fact]
        public void Class_CreatedRenamed_MembersInAndOut_DefaultStudents_Deleted()
        {
            SchoolAdmin();
            var schoolClass = new ClassViewModel(10, 10, null, true) { ClassName = "Class 4D" };
            // The first save creates the class and gives it its ID. The save after the rename
            // updates that same class.
            Assert.True(schoolClass.AttemptSave());
            int id = schoolClass.Class.ID;
            schoolClass.ClassName = "Class 4E";
            Assert.True(schoolClass.AttemptSave());
            Assert.Equal("Class 4E", OnServer(() => Store.Classes[id].ClassName));
            var classes = new ClassesViewModel(0, 0, 640, 1080, 1920, 1080, Net);
            classes.ReloadUsers(true);
            Assert.Contains(classes.Classes, c => c.ID == id && c.ClassName == "Class 4E");

            var pupils = schoolClass.ChildrenVM;
            pupils.ReloadUsers(true);
            // User 12 is picked from ExtraUsers. SwitchUserMembership toggles the selected child,
            // so two calls add it and then remove it, on the server as well.
            pupils.SelectedUser = pupils.ExtraUsers.Single(u => u.ID == 12);
            schoolClass.SwitchUserMembership(null, pupils);
            Assert.Equal(new[] { 12 }, IDs(pupils.Users));
            Assert.True(OnServer(() => Store.Classes[id].Members.ContainsKey(12)));
            schoolClass.SwitchUserMembership(null, pupils);
            Assert.Empty(pupils.Users);
            Assert.False(OnServer(() => Store.Classes[id].Members.ContainsKey(12)));

            // Adds two default pupils whose last names are letters, A and B.
            Assert.True(schoolClass.AddDefaultStudents(Language.English, 1, 1, 2017, "Pupil", LastNameVarient.Letters, 1, true, true, true, false));
            Assert.Equal(new[] { "Pupil A", "Pupil B" }, pupils.Users.Select(u => u.Firstname + " " + u.Lastname));

            Assert.True(schoolClass.AttemptDelete());
            Assert.False(OnServer(() => Store.Classes.ContainsKey(id)));
            // Cleared so the deleted class does not stay current for later tests.
            BaseViewModel.CurrentClassViewModel = null;
        }

        [Fact]
        public void Invitation_SentByTheAdmin_AcceptedWithTheMailedCode()
        {
            SchoolAdmin();
            var invite = new InviteUserViewModel(1, 1, Net);
            // An invalid e-mail returns null with an error key. A valid one returns an invited
            // user.
            Assert.Null(invite.OKPressed("kim.new@hillside"));
            Assert.Equal("accountsVM_InvalidEmail", invite.StrError);
            Assert.Equal((int)TeacherStatus.INVITED, invite.OKPressed("kim.new@hillside.example").Item1.Status);

            var teachers = new TeachersViewModel(0, 0, 640, 1080, 1920, 1080, Net, false);
            teachers.ReloadUsers(true);
            // The invited user is found among the school's teachers by e-mail.
            var accept = new AcceptUserViewModel(1, 1, Net, teachers.Users.Single(u => u.Email == "kim.new@hillside.example"));
            // A wrong code fails with the error key. The mailed code with matching passwords
            // accepts the invitation and signs the invitee in.
            Assert.False(accept.OKPressed("000000", "Garden2024", "Garden2024"));
            Assert.Equal("acceptUserVM_incorrectcCodeOrEmail", accept.StrError);
            Assert.True(accept.OKPressed(MailedCode("kim.new@hillside.example"), "Garden2024", "Garden2024"));
            Assert.Equal("kim.new@hillside.example", BaseViewModel.CurrentUser.Email);
            Assert.Equal(LoginResponse.ShowAccountMenu, SignIn("kim.new@hillside.example", "Garden2024", out _));
        }

        [Fact]
        public void HomeAccessCodes_ForAChildAndForItsClass()
        {
            SchoolAdmin();
            var children = new ChildrenViewModel(0, 0, 640, 1080, 1920, 1080, Net);
            children.ReloadUsers(true);
            var homeAccess = new HomeAccessViewModel();
            var noah = children.Users.Single(u => u.ID == 12);
            // Makes a code for child 12, and sending it succeeds.
            string code = homeAccess.GetAccessCodeForChild(noah);
            Assert.NotEmpty(code);
            Assert.True(homeAccess.SendAccessCodeForChild((BelveDexUser)noah));
            var codes = HomeAccessViewModel.GetCodesForClass(30);
            // Class 30 then lists codes for users 11 and 12, each code held in
            // EncryptedLoginPassword. They are sorted by ID for a stable comparison.
            Assert.Equal(new[] { ("7f3a9c21", 11), (code, 12) }, codes.Select(c => (c.EncryptedLoginPassword, c.ID)).OrderBy(c => c.ID));

            Settings.Logout2();
            // The code still signs the child in when typed in capitals.
            Assert.Equal(12, HomeAccessViewModel.SignIn(code.ToUpper(), out _).Item2.ID);
            // Signs out so the child's session does not carry into the next test.
            Settings.Logout2();
        }
    }
}
