// The belveDex server stand-in: countries, schools, classes and their members, and progress.
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Model;
using Enums = Common.Enums;

namespace Server
{
    public static class Schools
    {
        [Open]
        public static List<Country> GetCountriesByLanguage(int languageID) => Store.Reference.Countries.OrderBy(c => c.Name2).ToList();

        [Open]
        public static List<School> GetSchools(int countryID, int instructionLanguageID, string prefix, object location)
        {
            return Store.Schools.Values.Where(s => (countryID <= 0 || s.CountryID == countryID) && (instructionLanguageID <= 0 || s.LanguageID <= 0 || s.LanguageID == instructionLanguageID)
                && s.SchoolName.Contains(prefix?.Trim() ?? "", StringComparison.OrdinalIgnoreCase)).OrderBy(s => s.SchoolName).Select(s => SchoolOut(s.ID)).ToList();
        }

        /// <summary>
        /// A school known at that address, else the new one with its formatted address; a school
        /// without a name, street or town is refused.
        /// </summary>
        [Open]
        public static School CheckSchoolAddress(School school)
        {
            if (string.IsNullOrWhiteSpace(school.SchoolName) || string.IsNullOrWhiteSpace(school.Address1) || string.IsNullOrWhiteSpace(school.City))
            {
                return Store.Fail<School>("name, street and town are needed");
            }
            var known = Known(school);
            if (known != null)
            {
                return SchoolOut(known.ID);
            }
            var country = Store.Reference.Countries.FirstOrDefault(c => c.ID == school.CountryID);
            school.CountryISO = country?.ISO2 ?? "";
            school.FormattedAddress = string.Join(", ", new[] { school.Address1, school.City, school.State, country?.Name2 }.Where(p => !string.IsNullOrWhiteSpace(p)).Select(p => p.Trim()));
            return school;
        }

        internal static School Known(School school)
        {
            return Store.Schools.GetValueOrDefault(school.ID) ?? Store.Schools.Values.FirstOrDefault(s => s.CountryID == school.CountryID && Store.Same(s.SchoolName, school.SchoolName) && Store.Same(s.Address1, school.Address1));
        }

        /// <summary>
        /// A school as it is handed out, with its subscriptions; it is still a virgin school while
        /// it has no class.
        /// </summary>
        internal static School SchoolOut(int schoolID)
        {
            if (!Store.Schools.TryGetValue(schoolID, out var school))
            {
                return null;
            }
            var copy = Store.Clone(school);
            copy.IsVirgin = !Store.Classes.Values.Any(c => c.SchoolID == schoolID);
            return copy;
        }

        public static Tuple<List<SchoolClass>, IVersionMessage> GetClasses(BelveDexUser user, School school)
        {
            int schoolID = Store.SchoolID(school);
            return Tuple.Create(Store.Classes.Values.Where(c => c.SchoolID == schoolID && schoolID > 0 && Store.InScope(Store.Caller, schoolID)).Select(Store.ClassOut).ToList(), (IVersionMessage)null);
        }

        private static SchoolClass OwnClass(int classID)
        {
            return Store.Classes.TryGetValue(classID, out var schoolClass) && Store.InScope(Store.Caller, schoolClass.SchoolID) ? schoolClass : null;
        }

        /// <summary>
        /// Adds a class to the caller's school, or changes one; a new class keeps the members it
        /// was made with, and the teacher who makes it.
        /// </summary>
        public static SchoolClass SaveClass(BelveDexUser user, SchoolClass schoolClass)
        {
            var caller = Store.Caller;
            var stored = schoolClass.ID > 0 ? OwnClass(schoolClass.ID) : null;
            if ((schoolClass.ID > 0 && stored == null) || caller.InstitutionID <= 0)
            {
                return Store.Fail<SchoolClass>("not a class of your school");
            }
            var saved = Store.Clone(schoolClass);
            var members = stored?.Members.Keys.ToList() ?? schoolClass.Members.Keys.Append(caller.ID).Distinct().ToList();
            saved.Members = new SchoolClass.MemberDictionary(saved);
            members.ForEach(id => saved.Members.Add(id, null));
            saved.ID = stored?.ID ?? Store.NewID();
            saved.SchoolID = stored?.SchoolID ?? caller.InstitutionID;
            saved.ModifiedDate = DateTime.UtcNow;
            Store.Classes[saved.ID] = saved;
            return Store.ClassOut(saved);
        }

        public static SchoolClass DeleteClass(BelveDexUser user, SchoolClass schoolClass)
        {
            var stored = OwnClass(schoolClass.ID);
            if (stored == null)
            {
                return Store.Fail<SchoolClass>("not a class of your school");
            }
            Store.Classes.Remove(stored.ID);
            return Store.ClassOut(stored);
        }

        public static bool SaveClassMember(BelveDexUser admin, BelveDexUser member, SchoolClass schoolClass)
        {
            var stored = OwnClass(schoolClass.ID);
            var user = Store.User(member.ID);
            if (stored == null || user == null || !Store.InScope(user, stored.SchoolID))
            {
                return false;
            }
            stored.Members.Add(user.ID, null);
            return true;
        }

        public static bool DeleteClassMember(BelveDexUser admin, BelveDexUser member, SchoolClass schoolClass)
        {
            var stored = OwnClass(schoolClass.ID);
            if (stored == null || !stored.Members.ContainsKey(member.ID))
            {
                return false;
            }
            stored.Members.Remove(member.ID);
            return true;
        }

        /// <summary>
        /// The children of the school (or the caller's private account) that are in the asked
        /// class or filtered classes, or all; the others go out as "ExtraUsers".
        /// </summary>
        public static Tuple<List<BelveDexUser>, IVersionMessage> GetChildren(BelveDexUser user, SchoolClass schoolClass, School school, BelveDexUser referenceUser, Dictionary<int, int> classFilters)
        {
            var (inClasses, others) = Split(u => u.UserEnumType == Enums.UserType.Child, schoolClass, school, classFilters, u => u);
            Store.Put("isAssessmentNeeded", inClasses.Any(c => c.Languages.Any(l => l.IsAssessmentTestNeeded)));
            Store.Put("ExtraUsers", others);
            return Tuple.Create(inClasses, (IVersionMessage)null);
        }

        /// <summary>
        /// The adults as GetChildren gives the children, each with its status in the school.
        /// </summary>
        public static List<BelveDexUser> GetAdults(SchoolClass schoolClass, School school, Dictionary<int, int> classFilters)
        {
            var (inClasses, others) = Split(u => u.UserEnumType != Enums.UserType.Child, schoolClass, school, classFilters, u => Store.AsMember(u, Store.SchoolID(school)));
            Store.Put("ExtraUsers", others);
            return inClasses;
        }

        private static (List<BelveDexUser>, List<BelveDexUser>) Split(Func<BelveDexUser, bool> kind, SchoolClass schoolClass, School school, Dictionary<int, int> classFilters, Func<BelveDexUser, BelveDexUser> output)
        {
            int schoolID = Store.SchoolID(school);
            var all = Store.Users.Where(u => kind(u) && Store.InScope(u, schoolID)).Select(output).ToList();
            var classIDs = schoolClass != null && schoolClass.ID > 0 ? new List<int> { schoolClass.ID } : classFilters?.Keys.ToList();
            if (classIDs == null || classIDs.Count == 0)
            {
                return (all, new List<BelveDexUser>());
            }
            var members = classIDs.Select(OwnClass).Where(c => c != null).SelectMany(c => c.Members.Keys).ToHashSet();
            return (all.Where(u => members.Contains(u.ID)).ToList(), all.Where(u => !members.Contains(u.ID)).ToList());
        }

        /// <summary>
        /// Makes the numbered children of a class setup, named by letters or by numbers, with the
        /// class's language at the given level.
        /// </summary>
        public static List<BelveDexUser> AddDefaultStudents(BelveDexUser user, ClassSetup setup)
        {
            var schoolClass = OwnClass(setup.ClassID);
            if (schoolClass == null)
            {
                return Store.Fail<List<BelveDexUser>>("not a class of your school");
            }
            var children = new List<BelveDexUser>();
            for (int i = 0; i < Math.Max(setup.BoyCount, 0) + Math.Max(setup.GirlCount, 0); i++)
            {
                var child = new BelveDexUser
                {
                    Firstname = setup.Name,
                    Lastname = setup.LastName == (int)Enums.LastNameVarient.Letters ? ((char)('A' + i % 26)).ToString() : (i + 1).ToString(),
                    UserEnumType = Enums.UserType.Child,
                    GenderID = i < setup.BoyCount ? 1 : 0,
                    YearOfBirth = setup.BirthYear,
                    InstructionLanguageID = setup.InstructionLanguageID,
                    CurrentLanguageID = schoolClass.LanguageID,
                    AvatarID = setup.AvatarIDs.Count > 0 ? setup.AvatarIDs[i % setup.AvatarIDs.Count] : 1,
                    IsCapitalizedText = setup.IsCapitalized,
                    InstitutionID = schoolClass.SchoolID
                };
                child.Languages.Add(new UserLanguage { LanguageID = schoolClass.LanguageID, ReadingLevel = setup.LanguageLevelID, ClassID = schoolClass.ID, IsEnabled = true, IsLevelUp = setup.IsLevelUp,
                    IsReadingRequired = setup.IsReadingRequired, IsListeningRequired = setup.IsListeningRequired, IsRecordingRequired = setup.IsRecordingRequired });
                child = Accounts.SaveSecondaryUser(user, child);
                schoolClass.Members.Add(child.ID, null);
                children.Add(child);
            }
            return children;
        }

        /// <summary>
        /// The class's children with their progress in the books of the class's language.
        /// </summary>
        public static Dictionary<int, BelveDexUser> RefreshClassProgress(BelveDexUser user, SchoolClass schoolClass)
        {
            var stored = OwnClass(schoolClass.ID);
            return stored?.Members.Keys.Select(Store.User).Where(u => u?.UserEnumType == Enums.UserType.Child)
                .ToDictionary(u => u.ID, u => Accounts.GetUserProgress(u, null, (Enums.Language)stored.LanguageID));
        }

        /// <summary>
        /// What the school's users did since the last sync: recordings, book progress, creative
        /// books and answers.
        /// </summary>
        public static Tuple<bool, object, object, List<RecMetaData>, List<UserBookProgress>, List<CreativeBook>, List<UserAnswer>> GetSchoolProgress(BelveDexUser surrogate, int schoolId, DateTime lastSyncDt)
        {
            if (!Store.InScope(Store.Caller, schoolId))
            {
                return Store.Fail<Tuple<bool, object, object, List<RecMetaData>, List<UserBookProgress>, List<CreativeBook>, List<UserAnswer>>>("not your school");
            }
            var users = Store.Users.Where(u => Store.InScope(u, schoolId)).Select(u => u.ID).ToHashSet();
            return Tuple.Create(true, (object)null, (object)null, Store.Recordings.Values.Where(r => users.Contains(r.UserID)).ToList(),
                Store.Progress.Where(p => users.Contains(p.UserID) && p.LastModifiedDT > lastSyncDt).ToList(),
                Store.CreativeBooks.Values.Where(b => users.Contains(b.UserID) && b.ModifiedDT > lastSyncDt).ToList(),
                Store.Answers.Where(a => users.Contains(a.UserID) && a.AnswerDT > lastSyncDt).ToList());
        }
    }
}
