// The belveDex server stand-in: its in-memory data, seeded from data/ at start, and the helpers
// that the calls share.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Common;
using MobileDAL;
using Model;
using Newtonsoft.Json;

namespace Server
{
    /// <summary>
    /// A user as the server keeps it: the model user, the hash of its password as the app sends it
    /// (UtilityFunctions.HashPassword) and the code last sent to it (confirmation, invitation or
    /// password reset).
    /// </summary>
    public class Account
    {
        public BelveDexUser User { get; set; }
        public string PasswordHash { get; set; } = "";
        public bool Locked { get; set; }
        public string Code { get; set; } = "";
    }

    /// <summary>
    /// data/reference.json.
    /// </summary>
    public class Reference
    {
        public List<Country> Countries { get; set; }
        public List<SubscriptionPlan> Plans { get; set; }
        public List<Partner> Partners { get; set; }
    }

    public static class Store
    {
        public static readonly object Lock = new object();
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings { Converters = { new ModelInterfaceConverter() } };
        public static readonly JsonSerializer Json = JsonSerializer.Create(Settings);

        // The call being answered: its signed-in user and token, its answer's content, this server's address
        // and the failure to report when the call gives no result.
        public static BelveDexUser Caller;
        public static string CallerToken;
        public static GenericMessage.LockableDictionary Out;
        public static string Endpoint;
        public static string Error;

        public static Dictionary<int, Account> Accounts;
        public static Dictionary<int, School> Schools;
        public static Dictionary<int, SchoolClass> Classes;
        public static Dictionary<int, Book> Books;
        public static Reference Reference;
        public static string Svg;
        public static byte[] Mp3;
        public static Dictionary<string, int> Tokens;
        public static Dictionary<long, RecMetaData> Recordings;
        public static Dictionary<long, SortedDictionary<int, byte[]>> Chunks;
        public static List<belveDexASR> Asrs;
        public static List<UserBookProgress> Progress;
        public static List<UserAnswer> Answers;
        public static List<UserActivity> Activities;
        public static Dictionary<long, CreativeBook> CreativeBooks;
        public static List<PrivateTransaction> Transactions;
        public static List<SubscriptionUser> SubscriptionUsers;
        public static List<DeviceToken> DeviceTokens;
        public static List<Installation> Installations;
        public static List<DeviceLog> Logs;
        private static int _lastID;

        public static void Load(string folder)
        {
            T Read<T>(string file) => JsonConvert.DeserializeObject<T>(File.ReadAllText(Path.Combine(folder, file)), Settings);
            Accounts = Read<List<Account>>("accounts.json").ToDictionary(a => a.User.ID);
            Schools = Read<List<School>>("schools.json").ToDictionary(s => s.ID);
            Classes = Read<List<SchoolClass>>("classes.json").ToDictionary(c => c.ID);
            Books = Read<List<Book>>("books.json").ToDictionary(b => b.ID);
            Reference = Read<Reference>("reference.json");
            Svg = File.ReadAllText(Path.Combine(folder, "blank.svg"));
            Mp3 = File.ReadAllBytes(Path.Combine(folder, "blank.mp3"));
            Tokens = new Dictionary<string, int>();
            Recordings = new Dictionary<long, RecMetaData>();
            Chunks = new Dictionary<long, SortedDictionary<int, byte[]>>();
            Answers = new List<UserAnswer>();
            Activities = new List<UserActivity>();
            CreativeBooks = new Dictionary<long, CreativeBook>();
            Transactions = new List<PrivateTransaction>();
            SubscriptionUsers = new List<SubscriptionUser>();
            DeviceTokens = new List<DeviceToken>();
            Installations = new List<Installation>();
            Logs = new List<DeviceLog>();
            // What speech recognition makes of a pupil's reading of a page: the stand-in has none.
            Asrs = Read<List<belveDexASR>>("results.json");
            Progress = new List<UserBookProgress>();
            _lastID = 1000;
            Server.Books.Prepare();
        }

        public static int NewID() => ++_lastID;

        public static string NewCode() => RandomNumberGenerator.GetInt32(100000, 1000000).ToString();

        public static T Clone<T>(T value) => JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(value, Settings), Settings);

        public static T Fail<T>(string error)
        {
            Error = error;
            return default;
        }

        public static void Put(string key, object value) => Out.Add(key, value);

        public static IEnumerable<BelveDexUser> Users => Accounts.Values.Select(a => a.User);

        public static BelveDexUser User(int id) => Accounts.TryGetValue(id, out var account) ? account.User : null;

        public static Account ByEmail(string email) => Accounts.Values.FirstOrDefault(a => Same(a.User.Email, email));

        public static bool Same(string stored, string given) => !string.IsNullOrWhiteSpace(given) && string.Equals(stored?.Trim(), given.Trim(), StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// The user a session token was issued to; a child's home-access code is its token too.
        /// </summary>
        public static BelveDexUser UserForToken(string token)
        {
            return string.IsNullOrWhiteSpace(token) ? null : Tokens.TryGetValue(token, out int id) ? User(id)
                : Users.FirstOrDefault(u => u.UserEnumType == Common.Enums.UserType.Child && Same(u.EncryptedLoginPassword, token));
        }

        /// <summary>
        /// The user as it is handed out at sign-in: with a new session token, and a token and the
        /// school for each of its school accounts.
        /// </summary>
        public static BelveDexUser SignedIn(BelveDexUser user)
        {
            var copy = Clone(user);
            copy.EncryptedLoginPassword = Token(user.ID);
            foreach (var membership in copy.Schools)
            {
                membership.SecurityToken = Token(user.ID);
                membership.School = Schools.GetValueOrDefault(membership.SchoolID);
            }
            return copy;
        }

        private static string Token(int userID)
        {
            string token = Guid.NewGuid().ToString("N");
            Tokens[token] = userID;
            return token;
        }

        /// <summary>
        /// The school a call is about: the one it names, else the caller's.
        /// </summary>
        public static int SchoolID(ISchool school) => school != null && school.ID > 0 ? school.ID : Caller?.InstitutionID ?? -1;

        /// <summary>
        /// Whether a user belongs to the school (a pupil or a member adult), or without a school to
        /// the caller's private account.
        /// </summary>
        public static bool InScope(BelveDexUser user, int schoolID)
        {
            return schoolID > 0 ? user.InstitutionID == schoolID || user.Schools.Any(s => s.SchoolID == schoolID)
                : Caller.PrivateAccountID > 0 && user.PrivateAccountID == Caller.PrivateAccountID;
        }

        /// <summary>
        /// An adult as a school's list shows it: Status is its status in that school, and it is
        /// that school's user, not a private account's (the device keeps one account's users).
        /// </summary>
        public static BelveDexUser AsMember(BelveDexUser user, int schoolID)
        {
            var copy = Clone(user);
            copy.Status = user.Schools.FirstOrDefault(s => s.SchoolID == schoolID)?.Status ?? user.Status;
            if (schoolID > 0)
            {
                copy.InstitutionID = schoolID;
                copy.PrivateAccountID = int.MinValue;
            }
            return copy;
        }

        /// <summary>
        /// A class as it is handed out: its members filled in.
        /// </summary>
        public static SchoolClass ClassOut(SchoolClass schoolClass)
        {
            var copy = Clone(schoolClass);
            foreach (int id in schoolClass.Members.Keys.ToList())
            {
                copy.Members.Add(id, User(id));
            }
            return copy;
        }

        /// <summary>
        /// A user's progress in a book, started when there is none.
        /// </summary>
        public static UserBookProgress ProgressFor(int userID, int bookID)
        {
            var progress = Progress.FirstOrDefault(p => p.UserID == userID && p.BookID == bookID);
            if (progress == null && Books.TryGetValue(bookID, out var book))
            {
                Progress.Add(progress = new UserBookProgress(userID, book));
            }
            if (progress != null)
            {
                progress.LastModifiedDT = DateTime.UtcNow;
            }
            return progress;
        }

        /// <summary>
        /// What the stand-in would e-mail: written to its console.
        /// </summary>
        public static void Mail(string to, string text) => Console.WriteLine("mail to " + to + ": " + text);
    }
}
