/*
 * Keeps a sorted list of school classes read from the local SQLite store, optionally asking the
 * server first. It also keeps a static cache that maps each language to its classes and each class
 * to its members by user ID. ReloadUsers fills the list. Classes loads the list from the local
 * store only when it is null, and re-sorts it on every read: by language code, then class name,
 * with the signed-in user's classes moved to the front. The cache is rebuilt after each server
 * fetch, built on first access when missing, and dropped by Clear.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Model;
using Common.Enums;
using MobileDAL;

namespace ViewModel
{
    public class ClassesViewModel : UserCollectionViewModel
    {
        List<ISchoolClass> _classes;
        private AlphaNumericComparer alphaNumericComparer;
        /// <summary>
        /// Both comparers are built once in the constructor and reused by every sort. Languages
        /// compare by the code CountryCodeFromID returns.
        /// </summary>
        private IComparer<ISchoolClass> languageCodeComparer;
        /// <summary>
        /// Shared by all instances and keyed language, then class object, then user ID. Class keys
        /// are the objects from one ReadAllClasses call, so lookups depend on ISchoolClass
        /// equality.
        /// </summary>
        private static Dictionary<Language, Dictionary<ISchoolClass, Dictionary<int, ClassMember>>> _schoolUsersDict;

        public ClassesViewModel(double x, double y, double width, double height, double wholeWidth, double wholeHeight, IReachability reachability)
            : base(x, y, width, height, wholeWidth, wholeHeight, reachability, true)
        {
            alphaNumericComparer = new AlphaNumericComparer();
            languageCodeComparer = Comparer<ISchoolClass>.Create((c1, c2) => string.Compare(CountryCodeFromID(c1.LanguageID), CountryCodeFromID(c2.LanguageID)));
        }

        public override bool IsAddUserButtonHidden {
            // Hidden for non-admins, and also for admins while any class view is stacked.
            get { return !CurrentUser.IsAdmin || StackedClassViewCount > 0; }
        }

        public override string StrTitle {
            get
            {
                return LocalizedString("classesVM_Title");
            }
        }

        public override void AddClick()
        {
            base.AddClick();
        }

        public List<ISchoolClass> Classes
        {
            get 
            {
                // A null list triggers a reload from the local store only. Sorting on every read
                // moves the current user's classes to the front even if CurrentUser changed after
                // loading.
                if (_classes == null)
                    ReloadUsers(false);
                SortClasses();
                return _classes; 
            }
        }

        public override List<IBelvedexUser> Users
        {
            get
            {
                throw new NotImplementedException();
            }
        }
        
        /// <summary>
        /// Returns the server's version message, or null when checkServer is false.
        /// </summary>
        public override IVersionMessage ReloadUsers(bool checkServer = true)
        {
            Tuple<List<ISchoolClass>, IVersionMessage> response = null;
            if (CurrentSchool == null)
                CurrentSchool = SQLiteDAC.ReadSchool();
            
            if (checkServer)
            {
                // Class filters are sent only while ClassesFilterState is off. After the call, the
                // classes are read from SQLite rather than taken from response.
                response = new EvdeLixClient().GetClasses(CurrentUser, CurrentSchool, reachability.IsOnline(), !ClassesFilterState ? GetClassesFiltersForChildren() : null);
                InitSchoolUsersDict();
                _classes = SQLiteDAC.ReadAllClasses();
            }
            else
            {
                _classes = SQLiteDAC.ReadAllClasses();
                // Each class gets a new member dictionary that holds user IDs as keys with null
                // values, which is enough for membership checks. A user listed twice is added
                // once.
                foreach (var schoolClass in _classes)
                {
                    var members = SQLiteDAC.ReadClassMembers(schoolClass.ID);
                    schoolClass.Members = new SchoolClass.MemberDictionary(schoolClass);
                    foreach (var member in members)
                    {
                        if (!schoolClass.Members.ContainsKey(member.UserID))
                            schoolClass.Members.Add(member.UserID, null);
                    }
                }
            }
            SortClasses();
            return response?.Item2;
        }

        private void SortClasses()
        {
            // Example: DE b, EN a and DE a sort to DE a, DE b, EN a, if the name comparer puts a
            // before b. If the user belongs only to EN a, that class moves to the front.
            _classes = _classes
                    .OrderBy(x => x, languageCodeComparer)
                    .ThenBy(x => x.ClassName, alphaNumericComparer).ToList();

            // Move current user's classes to the front
            if (CurrentUser != null && CurrentUser.ID > 0)
            {
                // Splitting into two lists keeps the sorted order inside each group.
                var userClasses = new List<ISchoolClass>();
                var otherClasses = new List<ISchoolClass>();

                foreach (var schoolClass in _classes)
                {
                    if (schoolClass.Members.ContainsKey(CurrentUser.ID))
                    {
                        userClasses.Add(schoolClass);
                    }
                    else
                    {
                        otherClasses.Add(schoolClass);
                    }
                }

                _classes = userClasses;
                _classes.AddRange(otherClasses);
            }
        }


        /// <summary>
        /// Unknown IDs map to ZZ, which sorts after every listed code, so those classes come last
        /// before the member split.
        /// </summary>
        private string CountryCodeFromID(int langID)
        {
            switch (langID)
            {
                case 1: 
                    return "EN"; 
                case 2: 
                    return "DE"; 
                case 3: 
                    return "ES"; 
                case 4: 
                    return "RU";
                case 5:
                    return "UKR";
                default: 
                    return "ZZ";
            }
        }

        #region filter methods
        public void FilterToggle(int ID)
        {
            // When the class filter is on, this only switches it off; otherwise ID goes to
            // FilterToggledOn with the Classes filter.
            if (ClassesFilterState)
            {
                ClassesFilterState = false;
            }
            else
            {
                FilterToggledOn(Filters.Classes, ID);
            }
        }
        #endregion

        #region static methods
        public static Dictionary<Language, Dictionary<ISchoolClass, Dictionary<int, ClassMember>>> SchoolUsersDict
        {
            get
            {
                if (_schoolUsersDict == null)
                {
                    InitSchoolUsersDict();
                }
                return _schoolUsersDict;
            }
        }

        public static void InitSchoolUsersDict()
        {
            // Replaces the whole cache. The first loop gives every class an empty roster under its
            // language, so classes with no members are still present.
            _schoolUsersDict = new Dictionary<Language, Dictionary<ISchoolClass, Dictionary<int, ClassMember>>>();
            var classes = SQLiteDAC.ReadAllClasses();
            var members = SQLiteDAC.ReadClassMembers(-1, -1);
            foreach (var schoolClass in classes)
            {
                if (!_schoolUsersDict.ContainsKey((Language)schoolClass.LanguageID))
                    _schoolUsersDict.Add((Language)schoolClass.LanguageID, new Dictionary<ISchoolClass, Dictionary<int, ClassMember>>());
                if (!_schoolUsersDict[(Language)schoolClass.LanguageID].ContainsKey(schoolClass))
                    _schoolUsersDict[(Language)schoolClass.LanguageID].Add(schoolClass, new Dictionary<int, ClassMember>());
            }
            foreach (var member in members)
            {
                ISchoolClass currentClass = null;
                // If several classes share an ID, the last one wins. Members whose class isn't
                // found are skipped, and a user listed twice in one class keeps the first row.
                foreach (var schoolClass in classes)
                {
                    if (member.SchoolClassID == schoolClass.ID)
                        currentClass = schoolClass;
                }
                if (currentClass != null
                    && _schoolUsersDict.ContainsKey((Language)currentClass.LanguageID) 
                    && _schoolUsersDict[(Language)currentClass.LanguageID].ContainsKey(currentClass)
                    && !_schoolUsersDict[(Language)currentClass.LanguageID][currentClass].ContainsKey(member.UserID))
                    _schoolUsersDict[(Language)currentClass.LanguageID][currentClass].Add(member.UserID, member);
            }
        }

        /// <summary>
        /// Builds a fresh view model, which may read from the database, and returns the first
        /// sorted class for the language that has userID as a member.
        /// </summary>
        public static ISchoolClass GetClassForUserLang(int userID, Language lang)
        {
            var classesView = new ClassesViewModel(0, 0, 0, 0, 0, 0, null);
            // The constructor arguments don't matter here, because Classes reloads with
            // checkServer false. Returns null when the user is in no class of that language.
            foreach (var aClass in classesView.Classes.Where(c => c.Members.ContainsKey(userID)).ToArray())
            {
                if (aClass.LanguageID == (int)lang)
                { 
                    return aClass; 
                }
            }
            return null;
        }

        public static bool IsUserInLanguageClass(int userID, Language lang)
        {
            // Builds the cache on first use. Any exception is logged and treated as not a member.
            try
            {
                if (SchoolUsersDict.ContainsKey(lang))
                {
                    var lang2childs = SchoolUsersDict[lang].Values;
                    if (lang2childs != null)
                    {
                        foreach (var classRoster in lang2childs)
                        {
                            if (classRoster != null && classRoster.ContainsKey(userID)) { return true; }
                        }
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                LogMessage("IsUserInLanguageClass() ex: " + ex.Message);
                return false;
            }
        }

        public static void Clear()
        {
            // The next SchoolUsersDict access rebuilds the cache from SQLite.
            _schoolUsersDict = null;
        }

        #endregion
    }
}
