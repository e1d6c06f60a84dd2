// The belveDex server stand-in: accounts, sign-in, registration, invitations, users and partners.
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Model;
using Enums = Common.Enums;

namespace Server
{
    public static class Accounts
    {
        private const int LockAfterFailures = 5;

        /// <summary>
        /// Signs an adult in by e-mail or user name and password hash (a home-delivery partner
        /// sends the password itself). Failures count; the account locks after five.
        /// </summary>
        [Open]
        public static BelveDexUser Login(BelveDexUser user, string password, bool loadObjects, Enums.PartnerRegistration partnerRegistration)
        {
            var account = Store.Accounts.Values.FirstOrDefault(a => a.PasswordHash != "" && (Store.Same(a.User.Email, user.Email) || Store.Same(a.User.Username, user.Username)));
            bool homeDelivery = partnerRegistration == Enums.PartnerRegistration.HomeDelivery;
            string hash = homeDelivery ? UtilityFunctions.HashPassword(user.EncryptedLoginPassword ?? "") : password;
            if (account != null && !account.Locked && account.PasswordHash != hash)
            {
                account.User.PasswordFailureCnt = Math.Max(account.User.PasswordFailureCnt, 0) + 1;
                account.Locked = account.User.PasswordFailureCnt >= LockAfterFailures;
            }
            if (account?.Locked == true)
            {
                Store.Put("error", "locked_" + account.User.Email);
                return Store.Fail<BelveDexUser>("account locked");
            }
            if (account == null || account.PasswordHash != hash)
            {
                Store.Put("error", "wrong e-mail or password");
                return Store.Fail<BelveDexUser>("wrong e-mail or password");
            }
            account.User.PasswordFailureCnt = 0;
            account.User.LastLoginDT = DateTime.UtcNow;
            if (homeDelivery && account.User.PartnerID != 1001)
            {
                Store.Put("PartnerResponse", Enums.PartnerUserStatus.ExistingBelveDexUser);
            }
            Store.Put("isSchoolProgressNeeded", account.User.Schools.Count > 0);
            Store.Put("isAssessmentNeeded", account.User.Languages.Any(l => l.IsAssessmentTestNeeded));
            if (account.User.PrivateAccountID > 0)
            {
                Store.Put("PrivateUsers", Store.Users.Where(u => u.PrivateAccountID == account.User.PrivateAccountID && u.ID != account.User.ID).ToList());
            }
            var signedIn = Store.SignedIn(account.User);
            // A user with school accounts chooses which one (or its private one) to use next.
            signedIn.IsAmbiguous = signedIn.Schools.Count > 0;
            if (loadObjects)
            {
                signedIn.Classes = Store.Classes.Values.Where(c => c.Members.ContainsKey(account.User.ID)).Select(Store.ClassOut).ToList();
            }
            return signedIn;
        }

        /// <summary>
        /// A child signs in at home with its access code, which is then its token.
        /// </summary>
        [Open]
        public static object SignInWithHomeAccess(string accessCode)
        {
            var child = Store.Users.FirstOrDefault(u => u.UserEnumType == Enums.UserType.Child && Store.Same(u.EncryptedLoginPassword, accessCode));
            if (child == null)
            {
                Store.Put("error", "unknown access code");
                return null;
            }
            Store.Put("School", Schools.SchoolOut(child.InstitutionID));
            Store.Put("isAssessmentNeeded", child.Languages.Any(l => l.IsAssessmentTestNeeded));
            return (1, child);
        }

        /// <summary>
        /// A library partner's user signs in with its user handle and password.
        /// </summary>
        [Open]
        public static BelveDexUser SolmevikPartnerLogin(SolmevikUser user, string password)
        {
            var account = Store.Accounts.Values.FirstOrDefault(a => a.User.PartnerID == user.PartnerID && Store.Same(a.User.Username, user.UserHandle));
            return account != null && !account.Locked && account.PasswordHash == UtilityFunctions.HashPassword(password ?? "")
                ? Store.SignedIn(account.User) : Store.Fail<BelveDexUser>("wrong user or password");
        }

        [Open]
        public static string IxnoFenAuthURL() => Store.Endpoint + "ixnofen/authorize";

        /// <summary>
        /// IxnoFen's sign-in page: it signs in IxnoFen's user and sends the browser back to the app
        /// with a one-time code.
        /// </summary>
        internal static string IxnoFenAuthorize()
        {
            lock (Store.Lock)
            {
                var account = Store.Accounts.Values.FirstOrDefault(a => a.User.PartnerID == IxnoFenID);
                account.Code = Guid.NewGuid().ToString("N").Substring(0, 12);
                return "http://webapp-eu.example/ixnofen/?code=" + account.Code;
            }
        }

        [Open]
        public static BelveDexUser IxnoFenLogin(string code)
        {
            var account = Store.Accounts.Values.FirstOrDefault(a => a.User.PartnerID == IxnoFenID && a.Code != "" && Store.Same(a.Code, code));
            if (account == null)
            {
                return Store.Fail<BelveDexUser>("unknown code");
            }
            account.Code = "";
            return Store.SignedIn(account.User);
        }

        private static int IxnoFenID => Store.Reference.Partners.First(p => p.PartnerName == "IxnoFen").ID;

        [Open]
        public static List<Partner> GetSubPartners(int partnerId) => Store.Reference.Partners.Where(p => p.ParentID == partnerId).ToList();

        [Open]
        public static int DoesEmailExist(string email) => Store.ByEmail(email) != null ? 1 : 0;

        /// <summary>
        /// Registers a new adult (a parent gets a private account, a teacher joins or founds the
        /// school) and mails the confirmation code. A taken e-mail comes back empty.
        /// </summary>
        [Open]
        public static BelveDexUser FinalizeRegistration(BelveDexUser user, string password, School school)
        {
            if (Store.ByEmail(user.Email) != null || string.IsNullOrWhiteSpace(password))
            {
                user.Email = "";
                return user;
            }
            user.ID = Store.NewID();
            user.IsConfirmed = false;
            user.Status = 1;
            if (user.UserEnumType == Enums.UserType.Parent)
            {
                user.PrivateAccountID = Store.NewID();
            }
            bool hasSchool = school != null && (school.ID > 0 || !string.IsNullOrWhiteSpace(school.Address1));
            user.IsAdmin = !hasSchool || Join(user, school).IsAdmin;
            user.Languages.ForEach(l => l.UserID = user.ID);
            var account = new Account { User = user, PasswordHash = password, Code = Store.NewCode() };
            Store.Accounts.Add(user.ID, account);
            Store.Mail(user.Email, "your confirmation code is " + account.Code);
            return Store.SignedIn(user);
        }

        /// <summary>
        /// Makes the user a member of the school, adding it when it is new: its first member is its
        /// admin, a teacher joining it later waits for an admin to accept it.
        /// </summary>
        private static SchoolUser Join(BelveDexUser user, School school)
        {
            var known = Schools.Known(school);
            if (known == null)
            {
                known = Schools.CheckSchoolAddress(school) ?? school;
                known.ID = Store.NewID();
                Store.Schools.Add(known.ID, known);
            }
            bool isFounder = !Store.Users.Any(u => u.Schools.Any(s => s.SchoolID == known.ID));
            var membership = new SchoolUser { UserID = user.ID, SchoolID = known.ID, SchoolName = known.SchoolName, FormattedAddress = known.FormattedAddress, IsAdmin = isFounder,
                Status = isFounder ? 1 : (int)IBelvedexUser.TeacherStatus.PENDING, RequestedDT = DateTime.UtcNow };
            user.Schools.RemoveAll(s => s.SchoolID == known.ID);
            user.Schools.Add(membership);
            user.InstitutionID = known.ID;
            return membership;
        }

        private static Account Find(BelveDexUser user) => user == null ? null : Store.Accounts.GetValueOrDefault(user.ID) ?? Store.ByEmail(user.Email);

        [Open]
        public static Tuple<int, BelveDexUser> CheckCode(BelveDexUser user, string code, School school)
        {
            var account = Find(user);
            if (account == null || account.Code == "" || account.Code != code?.Trim())
            {
                return Tuple.Create(0, (BelveDexUser)null);
            }
            account.Code = "";
            account.User.IsConfirmed = true;
            return Tuple.Create(1, Store.SignedIn(account.User));
        }

        [Open]
        public static string ResendCode(BelveDexUser user)
        {
            var account = Find(user);
            if (account == null || account.User.IsConfirmed)
            {
                return Store.Fail<string>("nothing to confirm");
            }
            account.Code = Store.NewCode();
            Store.Mail(account.User.Email, "your confirmation code is " + account.Code);
            return "code sent";
        }

        /// <summary>
        /// Mails a reset code; "0" when it is sent, else the reason.
        /// </summary>
        [Open]
        public static string RequestPasswordReset(string email, string emailHash)
        {
            var account = Store.ByEmail(email);
            if (account == null || emailHash != UtilityFunctions.HashPassword(email + "5wer!..f"))
            {
                return "unknown e-mail address";
            }
            account.Code = Store.NewCode();
            Store.Mail(email, "your password reset code is " + account.Code);
            return "0";
        }

        [Open]
        public static BelveDexUser ResetPassword(BelveDexUser user, string email, string codeHash, string passwordHash, string codeSimpleHash)
        {
            var account = Store.ByEmail(email);
            if (account == null || account.Code == "" || codeHash != UtilityFunctions.HashPassword(account.Code + "!d.g3" + email.ToLower()))
            {
                return Store.Fail<BelveDexUser>("wrong code");
            }
            account.Code = "";
            account.PasswordHash = passwordHash;
            account.Locked = false;
            account.User.PasswordFailureCnt = 0;
            return Store.SignedIn(account.User);
        }

        /// <summary>
        /// Deletes the caller's account, with the users of its private account.
        /// </summary>
        public static bool DeleteAccount(BelveDexUser user)
        {
            int privateAccount = Store.Caller.PrivateAccountID;
            foreach (var gone in Store.Users.Where(u => u.ID == Store.Caller.ID || (privateAccount > 0 && u.PrivateAccountID == privateAccount)).ToList())
            {
                Remove(gone.ID);
            }
            return true;
        }

        private static void Remove(int userID)
        {
            Store.Accounts.Remove(userID);
            Store.Classes.Values.ToList().ForEach(c => c.Members.Remove(userID));
            Store.Tokens.Where(t => t.Value == userID).ToList().ForEach(t => Store.Tokens.Remove(t.Key));
        }

        public static List<SchoolUser> GetUserAccounts(BelveDexUser user) => Store.SignedIn(Store.Caller).Schools;

        /// <summary>
        /// An invited adult accepts with the mailed code and sets its password.
        /// </summary>
        [Open]
        public static BelveDexUser AcceptInvite(BelveDexUser invitee)
        {
            var account = Find(invitee);
            if (account == null || account.Code == "" || account.Code != invitee.OneWayCode?.Trim())
            {
                return Store.Fail<BelveDexUser>("wrong code or e-mail");
            }
            account.Code = "";
            account.PasswordHash = string.IsNullOrEmpty(invitee.OneWayPW) ? account.PasswordHash : invitee.OneWayPW;
            account.User.IsConfirmed = true;
            account.User.Status = 1;
            account.User.Schools.Where(s => s.Status == (int)IBelvedexUser.TeacherStatus.INVITED).ToList().ForEach(s => s.Status = 1);
            return Store.SignedIn(account.User);
        }

        /// <summary>
        /// Switches the caller to one of its school accounts, or to a school it joins or founds.
        /// </summary>
        public static Tuple<BelveDexUser, School> SelectAccount(BelveDexUser user, string code, School school, SchoolUser account, string encLoginPW)
        {
            var caller = Store.Caller;
            int schoolID = account != null && account.SchoolID > 0 ? account.SchoolID : school?.ID ?? -1;
            if (!caller.Schools.Any(s => s.SchoolID == schoolID))
            {
                if (school == null || (!Store.Schools.ContainsKey(schoolID) && string.IsNullOrWhiteSpace(school.Address1)))
                {
                    return Store.Fail<Tuple<BelveDexUser, School>>("unknown school");
                }
                schoolID = Join(caller, Store.Schools.GetValueOrDefault(schoolID) ?? school).SchoolID;
            }
            caller.InstitutionID = schoolID;
            return Tuple.Create(Store.SignedIn(caller), Schools.SchoolOut(schoolID));
        }

        /// <summary>
        /// Invites an adult by e-mail into the caller's school (or private account) and mails it
        /// the code to accept with.
        /// </summary>
        public static Tuple<BelveDexUser, string> InviteUser(BelveDexUser user, BelveDexUser invited)
        {
            var caller = Store.Caller;
            var account = Store.ByEmail(invited.Email);
            if (account == null)
            {
                invited.ID = Store.NewID();
                invited.Status = (int)IBelvedexUser.TeacherStatus.INVITED;
                invited.PrivateAccountID = caller.InstitutionID > 0 ? invited.PrivateAccountID : caller.PrivateAccountID;
                account = new Account { User = invited };
                Store.Accounts.Add(invited.ID, account);
            }
            if (caller.InstitutionID > 0 && !account.User.Schools.Any(s => s.SchoolID == caller.InstitutionID))
            {
                var school = Store.Schools[caller.InstitutionID];
                account.User.Schools.Add(new SchoolUser { UserID = account.User.ID, SchoolID = school.ID, SchoolName = school.SchoolName, IsAdmin = invited.IsAdmin, Status = (int)IBelvedexUser.TeacherStatus.INVITED, InvitedBy = caller.ID, InvitedDT = DateTime.UtcNow });
                account.User.InstitutionID = account.User.InstitutionID > 0 ? account.User.InstitutionID : school.ID;
            }
            account.Code = Store.NewCode();
            Store.Mail(invited.Email, caller.FullName + " invites you to belveDex, your code is " + account.Code);
            return Tuple.Create(Store.AsMember(account.User, caller.InstitutionID), "invitation sent");
        }

        public static bool AdminAcceptUser(BelveDexUser admin, BelveDexUser user) => SetStatus(user, (int)IBelvedexUser.TeacherStatus.ACTIVE);
        public static bool AdminBlockUser(BelveDexUser admin, BelveDexUser user) => SetStatus(user, (int)IBelvedexUser.TeacherStatus.DEACTIVATED);
        public static bool AdminUnblockUser(BelveDexUser admin, BelveDexUser user) => SetStatus(user, (int)IBelvedexUser.TeacherStatus.ACTIVE);

        /// <summary>
        /// An admin sets an adult's status in its school (or private account).
        /// </summary>
        private static bool SetStatus(BelveDexUser user, int status)
        {
            var caller = Store.Caller;
            var target = Store.User(user.ID);
            bool isAdmin = caller.InstitutionID > 0 ? caller.Schools.Any(s => s.SchoolID == caller.InstitutionID && s.IsAdmin) : caller.IsAdmin;
            if (target == null || target.ID == caller.ID || !isAdmin || !Store.InScope(target, Store.SchoolID(null)))
            {
                return false;
            }
            var membership = target.Schools.FirstOrDefault(s => s.SchoolID == caller.InstitutionID);
            if (membership != null)
            {
                membership.Status = status;
            }
            else
            {
                target.Status = status;
            }
            return true;
        }

        /// <summary>
        /// The user as the server holds it, with its progress in its books.
        /// </summary>
        public static BelveDexUser GetUserFromServer(BelveDexUser user, BelveDexUser surrogate)
        {
            var stored = Store.User(user.ID);
            if (stored == null)
            {
                return Store.Fail<BelveDexUser>("unknown user");
            }
            var copy = Store.Clone(stored);
            copy.BooksProgress = Store.Progress.Where(p => p.UserID == user.ID).ToDictionary(p => p.BookID);
            return copy;
        }

        /// <summary>
        /// The user with its progress in the books of one language, and the days it was active on
        /// (any activity: a sign-in, a page) in the last 7 and 28 days.
        /// </summary>
        public static BelveDexUser GetUserProgress(BelveDexUser user, BelveDexUser surrogate, Enums.Language language)
        {
            var copy = GetUserFromServer(user, surrogate);
            if (copy != null)
            {
                copy.BooksProgress = Store.Progress.Where(p => p.UserID == user.ID && Store.Books[p.BookID].LanguageID == (int)language).ToDictionary(p => p.BookID);
                int Days(int days) => Store.Activities.Where(a => a.UserID == user.ID && a.StartTime > DateTime.UtcNow.AddDays(-days)).Select(a => a.StartTime.Date).Distinct().Count();
                copy.ProgressByLanguage[(int)language] = new UserProgressTotal { UserID = user.ID, LanguageID = (int)language, DaysLoggedInSevenDays = Days(7), DaysLoggedInTwentyEightDays = Days(28) };
            }
            return copy;
        }

        public static string GetChildPassword(int instructionLanguageID) => ChildPWGenerator.GetNewPassword((Enums.Language)instructionLanguageID);

        /// <summary>
        /// A child's home-access code, made when it has none; it is kept as the child's token.
        /// </summary>
        public static BelveDexUser GetAccessCodeForChild(BelveDexUser user, BelveDexUser child)
        {
            var stored = Store.User(child.ID);
            if (stored == null || stored.UserEnumType != Enums.UserType.Child || !Store.InScope(stored, Store.SchoolID(null)))
            {
                return Store.Fail<BelveDexUser>("unknown child");
            }
            if (string.IsNullOrWhiteSpace(stored.EncryptedLoginPassword))
            {
                stored.EncryptedLoginPassword = Guid.NewGuid().ToString("N").Substring(0, 8);
            }
            return Store.Clone(stored);
        }

        public static bool SendAccessCodeForChild(BelveDexUser user, BelveDexUser child)
        {
            var withCode = GetAccessCodeForChild(user, child);
            if (withCode != null)
            {
                Store.Mail(Store.Caller.Email, "the home-access code of " + withCode.FullName + " is " + withCode.EncryptedLoginPassword);
            }
            return withCode != null;
        }

        public static List<BelveDexUser> GetHACodesForClass(BelveDexUser user, School school, int classID, bool sendEmail)
        {
            if (!Store.Classes.TryGetValue(classID, out var schoolClass))
            {
                return Store.Fail<List<BelveDexUser>>("unknown class");
            }
            var children = schoolClass.Members.Keys.Select(Store.User).Where(u => u?.UserEnumType == Enums.UserType.Child).Select(c => GetAccessCodeForChild(user, c)).ToList();
            if (sendEmail)
            {
                Store.Mail(Store.Caller.Email, "home-access codes of " + schoolClass.ClassName + ": " + string.Join(", ", children.Select(c => c.FullName + " " + c.EncryptedLoginPassword)));
            }
            return children;
        }

        /// <summary>
        /// The caller saves itself; what the server decides (schools, status, admin) stays.
        /// </summary>
        public static BelveDexUser SaveUser(BelveDexUser user)
        {
            if (user.ID != Store.Caller.ID)
            {
                return Store.Fail<BelveDexUser>("not your user");
            }
            var saved = Keep(user, Store.Caller);
            Store.Accounts[saved.ID].User = saved;
            saved = Store.Clone(saved);
            saved.EncryptedLoginPassword = Store.CallerToken;
            return saved;
        }

        private static BelveDexUser Keep(BelveDexUser user, BelveDexUser stored)
        {
            var saved = Store.Clone(user);
            saved.Schools = stored.Schools;
            saved.Status = stored.Status;
            saved.IsAdmin = stored.IsAdmin;
            saved.IsConfirmed = stored.IsConfirmed;
            saved.PrivateAccountID = stored.PrivateAccountID;
            saved.InstitutionID = stored.InstitutionID;
            saved.EncryptedLoginPassword = stored.UserEnumType == Enums.UserType.Child ? stored.EncryptedLoginPassword : "";
            return saved;
        }

        /// <summary>
        /// An adult saves another user of its school or private account: a new one joins it,
        /// active (a child gets a picture password when it has none).
        /// </summary>
        public static BelveDexUser SaveSecondaryUser(BelveDexUser admin, BelveDexUser user)
        {
            var caller = Store.Caller;
            var stored = user.ID > 0 ? Store.User(user.ID) : null;
            if (stored != null && !Store.InScope(stored, Store.SchoolID(null)))
            {
                return Store.Fail<BelveDexUser>("not your user");
            }
            var saved = stored != null ? Keep(user, stored) : Store.Clone(user);
            if (stored == null)
            {
                saved.ID = Store.NewID();
                saved.IsConfirmed = true;
                saved.Status = 1;
                saved.PrivateAccountID = caller.PrivateAccountID;
                saved.InstitutionID = caller.InstitutionID;
                if (saved.UserEnumType == Enums.UserType.Child && saved.ChildPassword == "")
                {
                    saved.ChildPassword = ChildPWGenerator.GetNewPassword((Enums.Language)saved.InstructionLanguageID);
                }
                if (saved.UserEnumType != Enums.UserType.Child && caller.InstitutionID > 0)
                {
                    saved.Schools.Add(new SchoolUser { UserID = saved.ID, SchoolID = caller.InstitutionID, Status = 1, CreatedBy = caller.ID });
                }
                Store.Accounts.Add(saved.ID, new Account { User = saved });
            }
            Store.Accounts[saved.ID].User = saved;
            saved.Languages.ForEach(l => l.UserID = saved.ID);
            return saved;
        }

        public static bool DeleteUser(BelveDexUser admin, BelveDexUser user)
        {
            var stored = Store.User(user.ID);
            if (stored == null || !Store.InScope(stored, Store.SchoolID(null)) || (stored.ID != Store.Caller.ID && !Store.Caller.IsAdmin))
            {
                return false;
            }
            Remove(stored.ID);
            return true;
        }

        public static bool WriteUserLanguage(UserLanguage userLanguage)
        {
            var stored = Store.User(userLanguage.UserID);
            if (stored == null || !(stored.ID == Store.Caller.ID || Store.InScope(stored, Store.SchoolID(null))))
            {
                return false;
            }
            stored.Languages.Add(userLanguage);
            return true;
        }
    }
}
