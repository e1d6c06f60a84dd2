/*
 * Carries app data between the server and the device store. Each server member builds an anonymous
 * argument object, Post adds a session token chosen by TokenFor and sends it, and Read takes typed
 * values out of the answer, falling back to the value the member supplies. Before any member reads
 * its own keys, Post passes every answer to Remember, which stores the side data that arrived with
 * it. On success most members copy their result into SQLiteDAC; on failure, several of them fall
 * back to the rows already stored. Tokens, private users and partner state live in static fields,
 * so every instance shares them.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text;
using Common;
using Model;
using Newtonsoft.Json;

namespace MobileDAL
{
    /// <summary>
    /// The main server client and the device store's face to the view models. A server member
    /// posts {Version, Platform, RequestConstellationID, Token, Args} to {endpoint}api/{member}
    /// and reads the GenericMessage answer: "Result" is the return value, each out or ref
    /// parameter comes back under its own name. Without a connection NoConnection is raised and
    /// the member gives the failure value its callers check.
    /// </summary>
    public class EvdeLixClient : IAVDAL
    {
        /// <summary>
        /// One HttpClient serves every instance and call, and requests are sent synchronously with
        /// Send, so each member blocks its caller until the answer arrives.
        /// </summary>
        private static readonly HttpClient Http = new HttpClient();
        /// <summary>
        /// Filled lazily by Tokens from the store and looked up by user ID in GetAdults;
        /// ResetTokens clears it so the next read reloads it.
        /// </summary>
        private static Dictionary<int, string> _tokens;
        /// <summary>
        /// Set by Remember from any answer that carries PrivateUsers, cleared at the start of
        /// Login, and written to the store only by WritePrivateUsers.
        /// </summary>
        private static List<BelveDexUser> _privateUsers;

        static EvdeLixClient()
        {
            // Sets the process-wide Json.NET defaults, so every JsonConvert call that passes no
            // settings of its own, here or elsewhere, uses ModelInterfaceConverter.
            JsonConvert.DefaultSettings = () => new JsonSerializerSettings { Converters = { new ModelInterfaceConverter() } };
        }

        /// <summary>
        /// Raised only for HttpRequestException or OperationCanceledException; every other failure
        /// is only logged.
        /// </summary>
        public static event Action NoConnection;

        public static string Version { get; set; } = "";
        public static Enums.Platform Platform { get; set; }
        /// <summary>
        /// After each answer that parses, holds the member name, a space and the UTC time in the
        /// sortable yyyy-MM-ddTHH:mm:ss form.
        /// </summary>
        public static string lastcupdate { get; private set; } = "";
        public static bool IsVirginSchool { get; private set; }
        public static bool IsPartnerAccount => SQLiteDAC.IsPartnerAccount();
        public static IPartnerWaitingListEntry PartnerWaitingListEntry { get; private set; }
        public static Enums.PartnerUserStatus PartnerResponse { get; private set; }
        public static IWidget StoreReviewAction { get; set; }
        /// <summary>
        /// Keyed by book ID. GetBookZip only ever stores 0 or 100 here; the dictionary is
        /// concurrent so other threads can read it while a download runs.
        /// </summary>
        public static ConcurrentDictionary<int, double> DownloadProgress { get; } = new ConcurrentDictionary<int, double>();
        /// <summary>
        /// Every access builds a new ReferenceDictionary, which reads all classes and members from
        /// the store; keep one instance for a batch of lookups.
        /// </summary>
        public static ReferenceDictionary ReferenceDictionaries => new ReferenceDictionary();

        /// <summary>
        /// The users that the last GetChildren or GetAdults call found outside the asked class.
        /// </summary>
        public List<IBelvedexUser> ExtraUsers { get; private set; } = new List<IBelvedexUser>();

        #region wire
        /// <summary>
        /// Any failure returns null, and every Read of a null message yields its fallback value.
        /// </summary>
        internal static GenericMessage Post(string endpoint, string method, object args)
        {
            try
            {
                // The token is chosen from the arguments before sending, so the user who acts in
                // the call signs the request.
                string body = JsonConvert.SerializeObject(new { Version, Platform, SQLiteDAC.RequestConstellationID, Token = TokenFor(args), Args = args });
                using (var request = new HttpRequestMessage(HttpMethod.Post, endpoint + "api/" + method) { Content = new StringContent(body, Encoding.UTF8, "application/json") })
                using (var response = Http.Send(request))
                {
                    var message = JsonConvert.DeserializeObject<GenericMessage>(new StreamReader(response.Content.ReadAsStream()).ReadToEnd());
                    // Runs before the calling member reads its result, so side data is stored even
                    // when that member then finds no result.
                    Remember(message);
                    lastcupdate = method + " " + DateTime.UtcNow.ToString("s");
                    return message;
                }
            }
            catch (Exception ex)
            {
                LogWriter.LogMessage(method + " failed: " + ex.Message, LogVerbosity.Min);
                // Other exceptions, such as malformed JSON, return null without raising
                // NoConnection.
                if (ex is HttpRequestException || ex is OperationCanceledException)
                {
                    NoConnection?.Invoke();
                }
                return null;
            }
        }

        internal static T Read<T>(GenericMessage message, string key = "Result", T fail = default)
        {
            // Gives fail when the message is null, the key is missing or the value is not a T,
            // which includes a stored null; for example, Read(message, "error", "") with no
            // "error" key gives "".
            return message != null && message.LockableDict.ContainsKey(key) && message.GetObject<T>(key) is T value ? value : fail;
        }

        internal static T Call<T>(object args, T fail = default, string endpoint = null, [CallerMemberName] string method = "")
        {
            // CallerMemberName makes the caller's name the route: DoesEmailExist posts to BaseURL
            // plus "api/DoesEmailExist", and the IxnoFenAuthURL property posts to
            // "api/IxnoFenAuthURL". Renaming a member therefore changes the route it calls.
            return Read(Post(endpoint ?? EvdeLixServers.BaseURL, method, args), "Result", fail);
        }

        /// <summary>
        /// The acting user's session token, else the first one stored on the device.
        /// </summary>
        private static string TokenFor(object args)
        {
            // Reflects over the argument object's properties and keeps only the values that are
            // IBelvedexUser, so users inside lists or tuples are never consulted.
            var users = args.GetType().GetProperties().Select(p => p.GetValue(args)).OfType<IBelvedexUser>();
            // Takes the first non-blank EncryptedLoginPassword it finds; only when there is none
            // does it load Tokens and use the first stored token, and then "" when the store holds
            // none.
            return users.Select(u => u.EncryptedLoginPassword).FirstOrDefault(t => !string.IsNullOrWhiteSpace(t)) ?? Tokens.Values.FirstOrDefault() ?? "";
        }

        private static Dictionary<int, string> Tokens => _tokens ?? (_tokens = SQLiteDAC.GetTokens());

        /// <summary>
        /// What an answer may carry besides its result: a constellation to use from now on, the
        /// partner status, waiting list entry and subscription, a store-review action and the
        /// users of the private account.
        /// </summary>
        private static void Remember(GenericMessage message)
        {
            // The constellation and the partner subscription are written only when their keys are
            // present.
            if (message.LockableDict.ContainsKey("Constellation"))
            {
                SQLiteDAC.WriteConstellation(Read<Constellation>(message, "Constellation"));
            }
            if (message.LockableDict.ContainsKey("PartnerTransaction"))
            {
                SQLiteDAC.UpdatePartnerSub(Read<PartnerTransaction>(message, "PartnerTransaction"));
            }
            // The current value serves as the fallback, so each of these four keeps its last value
            // until an answer carries a non-null replacement.
            PartnerResponse = Read(message, "PartnerResponse", PartnerResponse);
            PartnerWaitingListEntry = Read(message, "PartnerWaitingListEntry", PartnerWaitingListEntry);
            StoreReviewAction = Read(message, "StoreReviewAction", StoreReviewAction);
            _privateUsers = Read(message, "PrivateUsers", _privateUsers);
        }

        public static void ResetTokens()
        {
            // Call this after the tokens in the store change; otherwise the cached copy stays in
            // use.
            _tokens = null;
        }
        #endregion

        #region device store
        public void CloseDB() => SQLiteDAC.CloseDB();
        public int GetChildrenCount() => SQLiteDAC.ChildrenCount();
        public Installation GetInstallation() => SQLiteDAC.ReadInstallation();
        public IPartnerTransaction GetPartnerSubscription() => SQLiteDAC.GetPartnerSubscription();
        /// <summary>
        /// The cast requires a BelveDexUser and throws for any other IBelvedexUser.
        /// </summary>
        public IBelvedexUser ReadLocalUser(IBelvedexUser user) => SQLiteDAC.ReadUser((BelveDexUser)user);
        public static DeviceToken GetDeviceToken() => SQLiteDAC.GetDeviceToken();
        public static bool WriteDeviceToken(DeviceToken token) => SQLiteDAC.WriteDeviceToken(token);
        public static List<ReviewRequest> GetRequests(ReviewRequest request) => SQLiteDAC.GetReviewRequests();
        public static void WriteReviewRequest(ReviewRequest request) => SQLiteDAC.InsertReviewRequest(request);

        public static void WritePrivateUsers()
        {
            // Does nothing when no answer since the last Login has carried private users.
            _privateUsers?.ForEach(u => SQLiteDAC.WriteUser(u));
        }

        public int GetNumberOfClassStudents(int classID)
        {
            // A class ID of zero or below gives 0 without touching the store; only members whose
            // UserType is Child are counted.
            return classID > 0 ? SQLiteDAC.ReadClassMembers(classID).Count(m => m.UserType == (int)Enums.UserType.Child) : 0;
        }

        public Dictionary<int, int> GetTeacherClassesFilters(Dictionary<int, int> teacherFilters)
        {
            // Only the keys are used; every class found becomes a key with the value -1, and
            // duplicates collapse. For example, {7:3} with rows in classes 2, 5 and 2 gives {2:-1,
            // 5:-1}. A null input gives null.
            return teacherFilters?.Keys.SelectMany(id => SQLiteDAC.ReadClassMembers(-1, id)).Select(m => m.SchoolClassID).Distinct().ToDictionary(id => id, id => -1);
        }

        /// <summary>
        /// Class and teacher lookups over the classes and members stored on the device.
        /// </summary>
        public class ReferenceDictionary
        {
            /// <summary>
            /// Both lists are read once, when the object is built, and are not refreshed
            /// afterwards.
            /// </summary>
            private readonly List<ISchoolClass> _classes = SQLiteDAC.ReadAllClasses();
            private readonly List<ClassMember> _members = SQLiteDAC.ReadClassMembers();

            public bool IsStudentInTeacherClass(int teacherId, int studentId)
            {
                // True when some class holds rows for both users; user types are not checked. For
                // example, teacher 4 in class 9 and student 12 in class 9 gives true.
                return _members.Any(t => t.UserID == teacherId && _members.Any(s => s.UserID == studentId && s.SchoolClassID == t.SchoolClassID));
            }

            public ISchoolClass GetStudentClassByLanguage(Enums.Language language, int userId)
            {
                // Gives the first class in that language with the user as a member, or null when
                // there is none.
                return _classes.FirstOrDefault(c => c.LanguageID == (int)language && _members.Any(m => m.UserID == userId && m.SchoolClassID == c.ID));
            }
        }

        private static void SaveSchool(School school)
        {
            // Records the flag before writing, so it always reflects the school saved last.
            IsVirginSchool = school.IsVirgin;
            SQLiteDAC.WriteSchool(school);
            // Each subscription must be a SchoolSubscription, or the cast throws.
            school.Subscriptions.ForEach(s => SQLiteDAC.InsertSchoolSubscription((SchoolSubscription)s));
        }

        /// <summary>
        /// The device's row for a class member: its own row ID, else the next free one (the
        /// server names members by user only).
        /// </summary>
        private static ClassMember Member(IBelvedexUser user, ISchoolClass schoolClass)
        {
            var rows = SQLiteDAC.ReadClassMembers();
            // An existing row for the same user and class keeps its ID; otherwise the ID is the
            // highest stored one plus 1, and 1 when the store is empty. For example, stored IDs 3
            // and 8 give 9.
            int id = rows.FirstOrDefault(m => m.UserID == user.ID && m.SchoolClassID == schoolClass.ID)?.ID ?? rows.Select(m => m.ID).DefaultIfEmpty(0).Max() + 1;
            return new ClassMember { ID = id, UserID = user.ID, SchoolClassID = schoolClass.ID, SchoolID = schoolClass.SchoolID, UserType = (int)user.UserEnumType };
        }

        private static void SaveClass(ISchoolClass schoolClass)
        {
            // The stored class is removed before the new copy and its members are written.
            SQLiteDAC.DeleteSchoolClass(schoolClass);
            SQLiteDAC.WriteSchoolClass((SchoolClass)schoolClass);
            foreach (var member in schoolClass.Members.Values.Where(u => u != null))
            {
                // Each row is written before the next Member call reads the store again, so new
                // members in one class get rising IDs, such as 9 and then 10.
                SQLiteDAC.WriteClassMember(Member(member, schoolClass));
            }
        }
        #endregion

        #region account and sign-in
        public IBelvedexUser Login(IBelvedexUser user, bool loadObjects, Enums.PartnerRegistration partnerRegistration, out string error, out bool isSchoolProgressNeeded, out bool isAssessmentNeeded)
        {
            // Cleared first so that only the private users this login's answer carries can be
            // written later.
            _privateUsers = null;
            var message = Post(EvdeLixServers.BaseURL, nameof(Login), new { user, password = user.EncryptedPassword, loadObjects, partnerRegistration });
            // Each out value defaults when the answer lacks it: "" for error and false for the
            // flags.
            error = Read(message, "error", "");
            isSchoolProgressNeeded = Read(message, "isSchoolProgressNeeded", false);
            isAssessmentNeeded = Read(message, "isAssessmentNeeded", false);
            return Read<IBelvedexUser>(message);
        }

        public (int, BelveDexUser) SignInWithHomeAccess(string accessCode, ref string error, ref bool isAssessmentNeeded)
        {
            var message = Post(EvdeLixServers.BaseURL, nameof(SignInWithHomeAccess), new { accessCode });
            // The ref values keep what the caller passed in whenever the answer lacks them.
            error = Read(message, "error", error);
            isAssessmentNeeded = Read(message, "isAssessmentNeeded", isAssessmentNeeded);
            // Failure gives (-1, null).
            var result = Read(message, "Result", (-1, (BelveDexUser)null));
            var school = Read<School>(message, "School");
            if (school != null)
            {
                SaveSchool(school);
            }
            if (result.Item2 != null)
            {
                SQLiteDAC.WriteUser(result.Item2);
            }
            return result;
        }

        public IBelvedexUser SolmevikPartnerLogin(SolmevikUser user, string password)
        {
            // Goes to the partners endpoint; the user is stored only when one comes back.
            var loggedIn = Call<BelveDexUser>(new { user, password }, null, EvdeLixServers.PartnersURL);
            if (loggedIn != null)
            {
                SQLiteDAC.WriteUser(loggedIn);
            }
            return loggedIn;
        }

        public string IxnoFenAuthURL => Call(new { }, "", EvdeLixServers.PartnersURL);
        public IBelvedexUser IxnoFenLogin(string code) => Call<IBelvedexUser>(new { code }, null, EvdeLixServers.PartnersURL);
        public List<Partner> GetSubPartners(int partnerId) => Call<List<Partner>>(new { partnerId }, null, EvdeLixServers.PartnersURL);
        /// <summary>
        /// -1 means the server gave no answer.
        /// </summary>
        public int DoesEmailExist(string email) => Call(new { email }, -1);
        public IBelvedexUser FinalizeRegistration(IBelvedexUser user, string password, ISchool school) => Call<IBelvedexUser>(new { user, password, school });
        public Tuple<int, IBelvedexUser> CheckCode(IBelvedexUser user, string code, ISchool school) => Call(new { user, code, school }, Tuple.Create(0, (IBelvedexUser)null));
        public string ResendCode(IBelvedexUser user) => Call(new { user }, "");
        public string RequestPasswordReset(string email, string emailHash) => Call(new { email, emailHash }, "");
        public IBelvedexUser ResetPassword(IBelvedexUser user, string email, string codeHash, string passwordHash, string codeSimpleHash) => Call<IBelvedexUser>(new { user, email, codeHash, passwordHash, codeSimpleHash });
        public bool DeleteAccount(IBelvedexUser user) => Call(new { user }, false);
        public List<ISchoolUser> GetUserAccounts(IBelvedexUser user) => Call<List<ISchoolUser>>(new { user });

        public IBelvedexUser AcceptInvite(IBelvedexUser invitee)
        {
            // The fallback is a new BelveDexUser, so accepted is never null; it is stored only
            // when Status is 1.
            var accepted = Call<IBelvedexUser>(new { invitee }, new BelveDexUser());
            if (accepted.Status == 1)
            {
                SQLiteDAC.WriteUser((BelveDexUser)accepted);
            }
            return accepted;
        }

        public Tuple<IBelvedexUser, ISchool> SelectAccount(IBelvedexUser user, string code, ISchool school, ISchoolUser account, string encLoginPW)
        {
            var selected = Call<Tuple<IBelvedexUser, ISchool>>(new { user, code, school, account, encLoginPW });
            // The school is stored only when the answer includes one, and it must be a School.
            if (selected?.Item2 != null)
            {
                SaveSchool((School)selected.Item2);
            }
            return selected;
        }
        #endregion

        #region schools, classes and users
        public List<ICountry> GetCountriesByLanguage(int languageID) => Call<List<ICountry>>(new { languageID });
        public List<ISchool> GetSchools(int countryID, int instructionLanguageID, string prefix, ILocationResult location) => Call<List<ISchool>>(new { countryID, instructionLanguageID, prefix, location });
        public ISchool CheckSchoolAddress(ISchool school) => Call<ISchool>(new { school });
        public bool AdminAcceptUser(IBelvedexUser admin, IBelvedexUser user) => Call(new { admin, user }, false);
        public bool AdminBlockUser(IBelvedexUser admin, IBelvedexUser user) => Call(new { admin, user }, false);
        public bool AdminUnblockUser(IBelvedexUser admin, IBelvedexUser user) => Call(new { admin, user }, false);
        public Tuple<IBelvedexUser, string> InviteUser(IBelvedexUser user, BelveDexUser invited) => Call<Tuple<IBelvedexUser, string>>(new { user, invited });
        public IBelvedexUser GetUserFromServer(IBelvedexUser user, IBelvedexUser surrogate) => Call<IBelvedexUser>(new { user, surrogate });
        /// <summary>
        /// Without an answer, the given user comes back, or null when it is not a BelveDexUser.
        /// </summary>
        public BelveDexUser GetUserProgress(IBelvedexUser user, IBelvedexUser surrogate, Enums.Language language) => Call(new { user, surrogate, language }, user as BelveDexUser);
        public string GetChildPassword(int instructionLanguageID) => Call(new { instructionLanguageID }, "");
        public BelveDexUser GetAccessCodeForChild(IBelvedexUser user, BelveDexUser child) => Call<BelveDexUser>(new { user, child });
        public bool SendAccessCodeForChild(IBelvedexUser user, BelveDexUser child) => Call(new { user, child }, false);
        public List<BelveDexUser> GetHACodesForClass(IBelvedexUser user, School school, int classID, bool sendEmail) => Call<List<BelveDexUser>>(new { user, school, classID, sendEmail });
        public List<BelveDexUser> AddDefaultStudents(IBelvedexUser user, ClassSetup setup) => Call<List<BelveDexUser>>(new { user, setup });
        public Dictionary<int, BelveDexUser> RefreshClassProgress(IBelvedexUser user, ISchoolClass schoolClass) => Call(new { user, schoolClass }, new Dictionary<int, BelveDexUser>());

        public IBelvedexUser SaveUser(IBelvedexUser user, bool updateLocal)
        {
            // On failure a new BelveDexUser comes back instead of null; the local write happens
            // only when asked for and the returned ID is positive.
            var saved = Call<IBelvedexUser>(new { user }, new BelveDexUser());
            if (updateLocal && saved.ID > 0)
            {
                SQLiteDAC.WriteUser((BelveDexUser)saved);
            }
            return saved;
        }

        public IBelvedexUser SaveSecondaryUser(IBelvedexUser admin, IBelvedexUser user)
        {
            var saved = Call<IBelvedexUser>(new { admin, user }, new BelveDexUser());
            if (saved.ID > 0)
            {
                SQLiteDAC.WriteUser((BelveDexUser)saved);
            }
            return saved;
        }

        public bool DeleteUser(IBelvedexUser admin, IBelvedexUser user)
        {
            bool deleted = Call(new { admin, user }, false);
            // The local row is removed only after the server confirms the delete.
            if (deleted)
            {
                SQLiteDAC.DeleteUser(user);
            }
            return deleted;
        }

        public void WriteUserLanguage(UserLanguage userLanguage)
        {
            // The local write comes first and the server's answer is ignored, so the change is
            // kept even offline.
            SQLiteDAC.WriteUserLanguage(userLanguage);
            Call(new { userLanguage }, false);
        }

        /// <summary>
        /// Children of the class (or of the filtered classes, or all) from the server when asked
        /// to check it, kept in the device store; else from the device store.
        /// </summary>
        public Tuple<List<IBelvedexUser>, IVersionMessage> GetChildren(IBelvedexUser user, ISchoolClass schoolClass, ref bool isAssessmentNeeded, ISchool school, bool checkServer = false, int tryCount = 0, IBelvedexUser referenceUser = null, Dictionary<int, int> classFilters = null)
        {
            GenericMessage message = null;
            // Posts only when checkServer is set, and stops at the first answer; tryCount 0 or 1
            // gives one try, and 3 gives up to three.
            for (int i = 0; checkServer && message == null && i < Math.Max(tryCount, 1); i++)
            {
                message = Post(EvdeLixServers.BaseURL, nameof(GetChildren), new { user, schoolClass, school, referenceUser, classFilters });
            }
            var result = Read<Tuple<List<IBelvedexUser>, IVersionMessage>>(message);
            // A missing answer, result or list, or checkServer being false, all lead to the stored
            // children.
            if (result?.Item1 == null)
            {
                return LocalChildren(schoolClass, school, classFilters);
            }
            isAssessmentNeeded = Read(message, "isAssessmentNeeded", isAssessmentNeeded);
            // Replaced on every server success and empty when the key is missing.
            ExtraUsers = Read(message, "ExtraUsers", new List<IBelvedexUser>());
            // Children and extra users are both stored, so each must be a BelveDexUser.
            result.Item1.Concat(ExtraUsers).ToList().ForEach(u => SQLiteDAC.WriteUser((BelveDexUser)u));
            return result;
        }

        private Tuple<List<IBelvedexUser>, IVersionMessage> LocalChildren(ISchoolClass schoolClass, ISchool school, Dictionary<int, int> classFilters)
        {
            var children = SQLiteDAC.ReadChildren(school);
            // A given class wins over the filters; with neither, every child is returned and
            // ExtraUsers is empty.
            var classIDs = schoolClass != null ? new List<int> { schoolClass.ID } : classFilters?.Keys.ToList();
            var inClasses = classIDs?.SelectMany(id => SQLiteDAC.ReadClassMembers(id)).Select(m => m.UserID).ToHashSet();
            // For example, children 1, 2 and 3 with class rows for users 1 and 3 give the result
            // [1, 3] and ExtraUsers [2].
            ExtraUsers = inClasses == null ? new List<IBelvedexUser>() : children.Where(c => !inClasses.Contains(c.ID)).ToList();
            return Tuple.Create(inClasses == null ? children : children.Where(c => inClasses.Contains(c.ID)).ToList(), (IVersionMessage)null);
        }

        /// <summary>
        /// Adults of the class or school from the server, kept in the device store with the
        /// tokens it holds; else the stored adults.
        /// </summary>
        public List<IBelvedexUser> GetAdults(ISchoolClass schoolClass, ISchool school, Dictionary<int, int> classFilters)
        {
            var message = Post(EvdeLixServers.BaseURL, nameof(GetAdults), new { schoolClass, school, classFilters });
            var adults = Read<List<IBelvedexUser>>(message);
            if (adults == null)
            {
                // On this path ExtraUsers keeps its value from the previous call.
                return SQLiteDAC.ReadAdults();
            }
            ExtraUsers = Read(message, "ExtraUsers", new List<IBelvedexUser>());
            var tokens = Tokens;
            foreach (var adult in adults)
            {
                // A token from the store fills in only when the server sent none, so the rows
                // written don't lose it.
                adult.EncryptedLoginPassword = string.IsNullOrEmpty(adult.EncryptedLoginPassword) && tokens.ContainsKey(adult.ID) ? tokens[adult.ID] : adult.EncryptedLoginPassword;
                SQLiteDAC.WriteUser((BelveDexUser)adult);
            }
            return adults;
        }

        /// <summary>
        /// All classes of the school from the server when online, replacing the stored ones; else
        /// the stored classes.
        /// </summary>
        public Tuple<List<ISchoolClass>, IVersionMessage> GetClasses(IBelvedexUser user, ISchool school, bool isOnline, Dictionary<int, int> classFilters)
        {
            // When offline, the server is skipped entirely.
            var result = isOnline ? Call<Tuple<List<ISchoolClass>, IVersionMessage>>(new { user, school }) : null;
            if (result?.Item1 == null)
            {
                // The fallback returns every stored class, because classFilters applies only to
                // server results.
                return Tuple.Create(SQLiteDAC.ReadAllClasses(), (IVersionMessage)null);
            }
            // Every stored class is deleted first, so classes missing from the answer disappear
            // from the device; the store keeps all server classes, and only the returned list is
            // filtered.
            SQLiteDAC.ReadAllClasses().ForEach(c => SQLiteDAC.DeleteSchoolClass(c));
            // The method group binds to the private single-argument SaveClass, which also writes
            // the members.
            result.Item1.ForEach(SaveClass);
            return Tuple.Create(result.Item1.Where(c => classFilters == null || classFilters.ContainsKey(c.ID)).ToList(), result.Item2);
        }

        public IVersionMessage GettAllSchoolData(IBelvedexUser user, ISchool school, bool isOnline)
        {
            bool isAssessmentNeeded = false;
            // Loads the children of the whole school; the assessment flag is discarded.
            var children = GetChildren(user, null, ref isAssessmentNeeded, school, isOnline);
            // The classes' version message is preferred, and the children's is used only when it
            // is null.
            return GetClasses(user, school, isOnline, null).Item2 ?? children.Item2;
        }

        public ISchoolClass SaveClass(IBelvedexUser user, ISchoolClass schoolClass)
        {
            // Failure gives a new SchoolClass; the local copy changes only when the returned ID is
            // positive.
            var saved = Call<ISchoolClass>(new { user, schoolClass }, new SchoolClass());
            if (saved.ID > 0)
            {
                SaveClass(saved);
            }
            return saved;
        }

        public ISchoolClass DeleteClass(IBelvedexUser user, ISchoolClass schoolClass)
        {
            var deleted = Call<ISchoolClass>(new { user, schoolClass }, new SchoolClass());
            if (deleted.ID > 0)
            {
                SQLiteDAC.DeleteSchoolClass(deleted);
            }
            return deleted;
        }

        public bool SaveClassMember(IBelvedexUser admin, IBelvedexUser member, ISchoolClass schoolClass)
        {
            bool saved = Call(new { admin, member, schoolClass }, false);
            if (saved)
            {
                SQLiteDAC.WriteClassMember(Member(member, schoolClass));
            }
            return saved;
        }

        public bool DeleteClassMember(IBelvedexUser admin, IBelvedexUser member, ISchoolClass schoolClass)
        {
            bool deleted = Call(new { admin, member, schoolClass }, false);
            if (deleted)
            {
                // Member reuses the stored row's ID, so the existing row is the one removed.
                SQLiteDAC.DeleteClassMember(Member(member, schoolClass));
            }
            return deleted;
        }
        #endregion

        #region books, progress and answers
        public List<BookChoice> GetBookChoicesWithTokens(BelveDexUser user, ref DictionaryJSON dictionaryJson)
        {
            var message = Post(EvdeLixServers.BaseURL, nameof(GetBookChoicesWithTokens), new { user, dictionaryJson });
            // With no answer the caller's value stays; with an answer it is replaced, even by null
            // when the key is missing.
            dictionaryJson = message == null ? dictionaryJson : Read<DictionaryJSON>(message, nameof(dictionaryJson));
            return Read<List<BookChoice>>(message);
        }

        public byte[] GetBookZip(string language, BookChoice book, string deviceId, int platformID)
        {
            // Call blocks, so readers see only 0 during the download and then 100 on success or 0
            // on failure.
            DownloadProgress[book.ID] = 0;
            var zip = Call<byte[]>(new { language, book, deviceId, platformID });
            DownloadProgress[book.ID] = zip == null ? 0 : 100;
            return zip;
        }

        public Book GetBookData(int readingLevel, BelveDexUser user, BelveDexUser surrogate, string language, int bookID, string directory) => Call<Book>(new { readingLevel, user, surrogate, language, bookID, directory });
        public byte[] GetBookMP3(BelveDexUser user, BelveDexUser surrogate, string language, int bookID, string directory) => Call<byte[]>(new { user, surrogate, language, bookID, directory });
        public string GetBookSVGWithTokens(BelveDexUser user, string language, int bookID, string directory) => Call(new { user, language, bookID, directory }, "");
        /// <summary>
        /// DateTime.MaxValue signals that no answer came.
        /// </summary>
        public DateTime SaveTS(BelveDexUser user, string json) => Call(new { user, json }, DateTime.MaxValue);
        public Tuple<bool, object, object, List<RecMetaData>, List<UserBookProgress>, List<CreativeBook>, List<UserAnswer>> GetSchoolProgress(IBelvedexUser surrogate, int schoolId, DateTime lastSyncDt) => Call<Tuple<bool, object, object, List<RecMetaData>, List<UserBookProgress>, List<CreativeBook>, List<UserAnswer>>>(new { surrogate, schoolId, lastSyncDt });
        public bool SaveUserAward(IBelvedexUser user, RecordingAward award) => Call(new { user, award }, false);
        public CreativeBook GetCreativeBook(BelveDexUser user, int bookID) => Call<CreativeBook>(new { user, bookID });
        public List<CreativeBook> GetCreativeBooksForUser(IBelvedexUser user) => Call<List<CreativeBook>>(new { user });
        public CreativeBook SaveCreativeBook(BelveDexUser user, CreativeBook book) => Call<CreativeBook>(new { user, book });
        public bool DeleteCreativeBook(BelveDexUser user, CreativeBook book) => Call(new { user, book }, false);
        public List<CreativeBook> SyncCreativeBooks(IBelvedexUser user, List<CreativeBook> books) => Call<List<CreativeBook>>(new { user, books });

        public List<UserAnswer> GetUserAnswers(IBelvedexUser user, int bookID)
        {
            // A null server result falls back to the answers stored on the device.
            return Call<List<UserAnswer>>(new { user, bookID }) ?? SQLiteDAC.GetUserAnswers(user.ID, bookID);
        }

        /// <summary>
        /// The answers come back with their server IDs and replace the stored ones, which are
        /// then no longer waiting to be sent.
        /// </summary>
        public void SaveUserAnswer(IBelvedexUser user, List<UserAnswer> answers, bool isLastQuestion = false)
        {
            // Nothing is stored when the server gives no list.
            Call<List<UserAnswer>>(new { user, answers, isLastQuestion })?.ForEach(a => SQLiteDAC.WriteUserAnswer(a));
        }

        /// <summary>
        /// The activity is queued in the device store; when online the queue is sent and emptied.
        /// A null activity only sends the queue.
        /// </summary>
        public bool SaveActivity(IBelvedexUser user, UserActivity activity, bool isOnline, int installationID, IBelvedexUser surrogate = null)
        {
            // A null activity counts as saved; the return value reflects only the local write.
            bool saved = activity == null || SQLiteDAC.WriteActivity(activity);
            var activities = isOnline ? SQLiteDAC.ReadActivities(installationID) : null;
            // The queue is sent only when online and not empty, and it is deleted only when the
            // server confirms receipt.
            if (activities != null && activities.Count > 0 && Call(new { user, surrogate, activities }, false))
            {
                SQLiteDAC.DeleteActivities();
            }
            return saved;
        }
        #endregion

        #region subscriptions, device and logs
        public List<ISchoolSubscription> GetSchoolSubscriptions(int schoolID, bool includeEnded) => Call<List<ISchoolSubscription>>(new { schoolID, includeEnded }) ?? SQLiteDAC.ReadSchoolSubscriptions(schoolID);
        public List<SubscriptionPlan> GetSubscriptionPlans(SubscriptionPlan filter, IBelvedexUser user, ISchool school, bool activeOnly) => Call<List<SubscriptionPlan>>(new { filter, user, school, activeOnly });
        public List<PrivateTransaction> SavePrivateTransactions(List<PrivateTransaction> transactions, IBelvedexUser user) => Call(new { transactions, user }, new List<PrivateTransaction>());
        public DeviceToken SendDeviceToken(DeviceToken token, BelveDexUser user) => Call<DeviceToken>(new { token, user });
        public void SendLog(IBelvedexUser user, DeviceLog log, int installationID) => Call(new { user, log, installationID }, false);

        public Dictionary<int, Dictionary<int, SubscriptionUser>> GetSubscriptionUsersByLanguage(IBelvedexUser user, bool isOnline)
        {
            var byLanguage = isOnline ? Call<Dictionary<int, Dictionary<int, SubscriptionUser>>>(new { user }) : null;
            // Server data goes through UpdateSubscriptionUsers, whose return value is the result;
            // otherwise the stored data is returned.
            return byLanguage != null ? SQLiteDAC.UpdateSubscriptionUsers(byLanguage) : SQLiteDAC.ReadSubscriptionUsersByLanguage();
        }

        public bool WriteAssignments(IBelvedexUser user, PrivateTransaction transaction, Dictionary<int, ISubscriptionUser> users)
        {
            bool saved = Call(new { user, transaction, users }, false);
            if (saved)
            {
                // Refreshes the stored subscription users after a confirmed assignment; the
                // returned data is not used.
                GetSubscriptionUsersByLanguage(user, true);
            }
            return saved;
        }

        public void Init30DayFreeSchoolTrial(IBelvedexUser user, ISchool school)
        {
            var subscription = Call<SchoolSubscription>(new { user, school });
            if (subscription != null)
            {
                SQLiteDAC.InsertSchoolSubscription(subscription);
            }
        }

        public Installation WriteInstallation(Installation installation)
        {
            // The server's copy is used when available, otherwise the input; the store is written
            // either way.
            var saved = Call<Installation>(new { installation }) ?? installation;
            SQLiteDAC.WriteInstallation(saved);
            return saved;
        }
        #endregion
    }
}
