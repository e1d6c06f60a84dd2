/*
 * Backs the class profile screen. It holds one school class, exposes its name, grade and language
 * to the view, and places controls as fractions of the screen size. Saves, deletes, membership
 * changes and default-student creation go through EvdeLixClient. The constructor settles the
 * class, can register itself as the shared CurrentClassViewModel, and then builds frames and
 * strings, so GetFrame works once construction returns. The children and teacher list view models
 * are built lazily from the stored screen size. SwitchUserMembership calls the server when the
 * class has a positive ID and otherwise edits the class's own lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using MobileDAL;
using Model;
using Newtonsoft.Json;

namespace ViewModel
{
    public class ClassViewModel : BaseViewModel, IGradesViewModel
    {
        /// <summary>
        /// Read-only limit of 29 exposed to the view; the ClassName setter stores a name of any
        /// length.
        /// </summary>
        public int MaxClassnameLength { get; } = 29;
        /// <summary>
        /// Kept from the constructor so ChildrenVM and TeachersViewModel can size themselves
        /// whenever they are first read.
        /// </summary>
        protected double _screenWidth;
        protected double _screenHeight;
        /// <summary>
        /// Plain fields filled by InitStrings; they hold the text from its last call and stay that
        /// way until it runs again.
        /// </summary>
        public string StrChildren, StrTeachers, StrAddClass, StrMissingName, StrTargetLang, StrClassProfile, StrCancel, StrLanguage;
        /// <summary>
        /// Within this class it is raised only by the Grade setter, and only when the stored grade
        /// really changes.
        /// </summary>
        public event GradeChangedHandler GradeChanged;

        /// <summary>
        /// Cache for AvailableLanguages; once built, this class never rebuilds it, even if the
        /// current user changes.
        /// </summary>
        List<ILanguage> _availableLanguages;
        /// <summary>
        /// Filled by InitFrames; GetFrame throws KeyNotFoundException for a control not added
        /// there.
        /// </summary>
        Dictionary<Controls, VMRectangle> _frames;
        ISchoolClass _class;
        ChildrenViewModel _childrenVM;
        TeachersViewModel _teachersVM;

        /// <summary>
        /// A null schoolclass creates a new class whose language comes from the ISO2 code of the
        /// current school's country. The language stays unset when there is no school or no
        /// matching country. With isCurrentClassVM the instance becomes the static
        /// CurrentClassViewModel, and its Class points at the same object as _class.
        /// </summary>
        public ClassViewModel(double screenX, double screenY, ISchoolClass schoolclass = null, bool isCurrentClassVM = false)
        {
            _class = schoolclass;
            if (_class == null)
            {
                _class = new Model.SchoolClass();
                //User's default lang
                if (CurrentSchool != null)
                {
                    var country = Countries.FirstOrDefault(c => c.ID == CurrentSchool.CountryID);
                    if (country != null)
                    {
                        _class.LanguageID = (int)BaseViewModel.GetLanguageByCountryCode(country.ISO2);
                    }
                }
            }
            if (isCurrentClassVM)
            {
                CurrentClassViewModel = this;
                CurrentClassViewModel.Class = _class;
            }
            _screenWidth = screenX;
            _screenHeight = screenY;
            InitFrames(screenX, screenY);
            InitStrings();
        }
        public string StrGrade
        {
            get
            {
                // Grade 0 shows as "*". Grade 3 gives the localized grade word followed by " 3".
                var grade = Grade == 0 ? "*" : Grade.ToString();
                return BaseViewModel.LocalizedString("classVM_Grade") + " " + grade;
            }
        }
        public string StrDragPromptChildren
        {
            get
            {
                // Two spaces on each side pad the prompt inside its label.
                return "  " + BaseViewModel.LocalizedString("classVM_DragPromptChildren") + "  ";
            }
        }
        public string StrDragPromptTeacher
        {
            get
            {
                return BaseViewModel.LocalizedString("classVM_DragPromptTeacher");
            }
        }
        public override void InitStrings()
        {
            base.InitStrings();
            // The target-language label always names English, whatever the class's Language is.
            StrTargetLang = BaseViewModel.LocalizedString("userVM_TargetLang") + " " + BaseViewModel.LocalizedString(Common.Enums.Language.English.ToString().ToLower());
            StrChildren = BaseViewModel.LocalizedString("classVM_Children");
            StrTeachers = BaseViewModel.LocalizedString("classVM_Teachers");
            StrAddClass = BaseViewModel.LocalizedString("classVM_AddClass");
            StrMissingName = BaseViewModel.LocalizedString("classVM_MissingName");
            StrClassProfile = BaseViewModel.LocalizedString("classVM_ClassProfile");
            StrCancel = BaseViewModel.LocalizedString("classVM_Cancel");
            StrLanguage = BaseViewModel.LocalizedString("classVM_Language");
        }
        /// <summary>
        /// The label depends on whether the class has a server ID: a positive ID gives the delete
        /// text, and any other ID gives the save-changes text.
        /// </summary>
        public string StrDeleteClass
        {
            get
            {
                if (_class != null && _class.ID > 0)
                {
                    return BaseViewModel.LocalizedString("userVM_Delete");
                }

                return BaseViewModel.LocalizedString("userVM_SaveChanges");
            }
        }
        public string StrClassName
        {
            get
            {
                // An empty or whitespace-only name falls back to a localized placeholder; a null
                // ClassName would throw at Trim.
                if (Class.ClassName.Trim() != "")
                {
                    return Class.ClassName;
                }
                else
                {
                    return BaseViewModel.LocalizedString("classVM_ClassName");
                }
            }
        }
        public int Grade
        {
            get
            {
                return Class.Grade;
            }
            set
            {
                // Accepts only 0 through 11. Out-of-range or unchanged values are ignored and fire
                // no event, so setting 12 leaves the grade as it was.
                if (value >= 0 && value < 12 && value != Class.Grade)
                {
                    Class.Grade = value;
                    if (GradeChanged != null)
                    {
                        GradeChanged();
                    }
                }
            }
        }
        public Common.Enums.Language Language
        {
            get
            {
                // Casts without validation, so an unknown stored ID gives an enum value with no
                // named member.
                return (Common.Enums.Language)Class.LanguageID;
            }
            set
            {
                Class.LanguageID = (int)value;
            }
        }
        public string ClassName
        {
            get
            {
                return Class.ClassName;
            }
            set
            {
                Class.ClassName = value;
            }
        }
        /// <summary>
        /// Non-students get the full TargetLanguages list. Students get only the target languages
        /// for which one of their own language entries has the same ID and a reading level of zero
        /// or more. Either result is cached on first read.
        /// </summary>
        public List<ILanguage> AvailableLanguages
        {
            get
            {
                if (_availableLanguages == null)
                {

                    if (BaseViewModel.CurrentUser.UserEnumType != Common.Enums.UserType.Student)
                    {
                        _availableLanguages = TargetLanguages;
                    }
                    else
                    {
                        var ulangs = BaseViewModel.CurrentUser.GetLanguages();
                        List<ILanguage> languages = new List<ILanguage>();
                        foreach (var targetLang in TargetLanguages)
                        {
                            foreach (var ul in ulangs)
                            {
                                if (ul.LanguageID == targetLang.ID && ul.ReadingLevel >= 0)
                                {
                                    languages.Add(targetLang);
                                }
                            }
                        }
                        _availableLanguages = languages;
                    }
                }
                return _availableLanguages;
            }
        }
        /// <summary>
        /// Fixed cap of 35, exposed to the view.
        /// </summary>
        public int MaxNumberOfStudentsInClass { get { return 35; } }

        #region Frame
        /// <summary>
        /// Each rectangle is (x, y, width, height) built from rounded fractions of the screen. For
        /// 1000×800, tbxName is (40, 192, 250, 32), and the form rows start 6% of the height apart,
        /// from 24% to 48%, with btnAddClass lower at 66%. vwSecondary fills the right 67% at full
        /// height.
        /// </summary>
        public void InitFrames(double screenX, double screenY)
        {
            _frames = new Dictionary<ClassViewModel.Controls, BaseViewModel.VMRectangle>();

            _frames.Add(Controls.tbxName, new VMRectangle(Math.Round(screenX * 0.04), Math.Round(screenY * 0.24), Math.Round(screenX * 0.25), Math.Round(screenY * 0.04)));
            _frames.Add(Controls.lblTargetLang, new VMRectangle(Math.Round(screenX * 0.04), Math.Round(screenY * 0.3), Math.Round(screenX * 0.25), Math.Round(screenY * 0.04)));
            _frames.Add(Controls.btnGrade, new VMRectangle(Math.Round(screenX * 0.04), Math.Round(screenY * 0.36), Math.Round(screenX * 0.25), Math.Round(screenY * 0.04)));
            _frames.Add(Controls.btnTeachers, new VMRectangle(Math.Round(screenX * 0.04), Math.Round(screenY * 0.42), Math.Round(screenX * 0.25), Math.Round(screenY * 0.04)));
            _frames.Add(Controls.btnChildren, new VMRectangle(Math.Round(screenX * 0.04), Math.Round(screenY * 0.48), Math.Round(screenX * 0.25), Math.Round(screenY * 0.04)));
            _frames.Add(Controls.btnAddClass, new VMRectangle(Math.Round(screenX * 0.04), Math.Round(screenY * 0.66), Math.Round(screenX * 0.25), Math.Round(screenY * 0.04)));
            _frames.Add(Controls.vwSecondary, new VMRectangle(Math.Round(screenX * 0.33), 0.0, Math.Round(screenX * 0.67), screenY));
            // The prompt is 95% as wide as the secondary view. A 2000-wide screen gives x = 34 and
            // width round(1340 × 0.95) = 1273.
            _frames.Add(Controls.lblDragPrompt, new VMRectangle(Math.Round(screenX * 0.017), Math.Round(screenY * 0.1), Math.Round((screenX * 0.67) * 0.95), Math.Round(screenY * 0.05)));
        }
        /// <summary>
        /// control must be a boxed Controls value; any other type throws InvalidCastException.
        /// </summary>
        public IVMRectangle GetFrame(object control)
        {
            return _frames[(Controls)control];
        }
        #endregion

        /// <summary>
        /// Looks up the selected user by ID in Users and in ExtraUsers. A user found in Users is
        /// moved to ExtraUsers, and one found only in ExtraUsers is moved to Users. For a class
        /// with a positive ID, the server is called first and the lists change only if it reports
        /// success. For any other class, both lists and the class's own Students or Teachers list
        /// change at once. The method returns true in every case, including a failed server call or
        /// a user in neither list.
        /// </summary>
        public bool SwitchUserMembership(List<IBelvedexUser> users, UserCollectionViewModel _viewModel)
        {
            int studentIndex = -1;
            int teacherIndex = -1;

            IBelvedexUser foundUser = null;

            foreach (var userInClass in _viewModel.Users)
            {
                if (userInClass.ID == _viewModel.SelectedUser.ID)
                {
                    foundUser = userInClass;
                    studentIndex = _viewModel.Users.IndexOf(userInClass);
                    break;
                }
            }
            foreach (var extraUser in _viewModel.ExtraUsers)
            {
                if (extraUser.ID == _viewModel.SelectedUser.ID)
                {
                    foundUser = extraUser;
                    teacherIndex = _viewModel.ExtraUsers.IndexOf(extraUser);
                    break;
                }
            }

            // Users takes precedence: the ExtraUsers branch runs only when the ID was not found in
            // Users.
            if (studentIndex >= 0)
            {
                if (Class.ID > 0) //class exists on the server, call server
                {
                    //DELETE a member from a class
                    EvdeLixClient amc = new EvdeLixClient();
                    bool isDeleted = amc.DeleteClassMember(CurrentUser, _viewModel.SelectedUser, Class);
                    if (isDeleted)
                    {
                        if (foundUser != null)
                        {
                            _viewModel.Users.Remove(foundUser);
                        }
                        // The entry added is SelectedUser itself, not the matching object that was
                        // removed from the other list.
                        _viewModel.ExtraUsers.Add(_viewModel.SelectedUser);
                    }
                }
                else //class offline
                {
                    if (foundUser != null)
                    {
                        _viewModel.Users.Remove(foundUser);
                    }
                    _viewModel.ExtraUsers.Add(_viewModel.SelectedUser);
                    // Only for a class without a server ID: the class object's own lists are
                    // edited to match the move.
                    RemoveUser(_viewModel.SelectedUser);
                }
            }
            else  //if it is not a student, it is a teacher
            if (teacherIndex >= 0)
            {
                if (Class.ID > 0) //call server
                {
                    EvdeLixClient amc = new EvdeLixClient();
                    bool isSaved = amc.SaveClassMember(CurrentUser, _viewModel.SelectedUser, Class);

                    if (isSaved)
                    {
                        if (foundUser != null)
                        {
                            _viewModel.ExtraUsers.Remove(foundUser);
                        }
                        _viewModel.Users.Add(_viewModel.SelectedUser);
                    }
                }
                else
                {
                    if (foundUser != null)
                    {
                        _viewModel.ExtraUsers.Remove(foundUser);
                    }
                    _viewModel.Users.Add(_viewModel.SelectedUser);
                    AddUser(_viewModel.SelectedUser);
                }
            }
            // Reloads directly when no current class exists or the current class has this class's
            // ID; otherwise the collection is asked to trigger its own reload.
            if (BaseViewModel.CurrentClassViewModel == null || (BaseViewModel.CurrentClassViewModel.Class != null && BaseViewModel.CurrentClassViewModel.Class.ID == _class.ID))
            {
                _viewModel.ReloadUsers(false);
            }
            else
            {
                _viewModel.InvokeReload();
            }

            return true;
        }
        /// <summary>
        /// Finds the first entry with the user's ID in Students for a student and in Teachers for
        /// any other type, then removes it by index. Class must be a SchoolClass, or the cast
        /// throws.
        /// </summary>
        private void RemoveUser(IBelvedexUser user)
        {
            int indexToRemove = -1;
            if (user.UserEnumType == Common.Enums.UserType.Student)
            {
                foreach (var s in ((SchoolClass)Class).Students)
                {
                    if (s.ID == user.ID)
                    {
                        indexToRemove = ((SchoolClass)Class).Students.IndexOf(s);
                        break;
                    }
                }
                // An index of -1 means no match, so the list is left unchanged.
                if (((SchoolClass)Class).Students.Count > indexToRemove && indexToRemove > -1)
                {
                    ((SchoolClass)Class).Students.RemoveAt(indexToRemove);
                }
            }
            else //teacher
            {
                foreach (var s in ((SchoolClass)Class).Teachers)
                {
                    if (s.ID == user.ID)
                    {
                        indexToRemove = ((SchoolClass)Class).Teachers.IndexOf(s);
                        break;
                    }
                }
                if (((SchoolClass)Class).Teachers.Count > indexToRemove && indexToRemove > -1)
                {
                    ((SchoolClass)Class).Teachers.RemoveAt(indexToRemove);
                }
            }
        }
        /// <summary>
        /// Throws InvalidCastException unless Class is a SchoolClass and user is a BelveDexUser.
        /// </summary>
        private void AddUser(IBelvedexUser user)
        {
            // A student goes to Students and every other type goes to Teachers, with no check for
            // an entry already there.
            if (user.UserEnumType == Common.Enums.UserType.Student)
            {
                ((SchoolClass)Class).Students.Add((BelveDexUser)user);
            }
            else //teacher
            {
                ((SchoolClass)Class).Teachers.Add((BelveDexUser)user);
            }
        }
        /// <summary>
        /// The constructor always leaves _class set, so this branch runs only after null is
        /// assigned to Class. Unlike the constructor, it sets SchoolID and a grade of 0 rather than
        /// a language.
        /// </summary>
        public ISchoolClass Class
        {
            get
            {
                if (_class == null)
                {
                    _class = new SchoolClass();
                    _class.Grade = 0;
                    if (CurrentSchool != null)
                    {
                        _class.SchoolID = CurrentSchool.ID;
                    }
                }
                return _class;
            }
            set
            {
                _class = value;
            }
        }
        /// <summary>
        /// Each read makes a server call. Class never returns null, so the null check always passes
        /// and an unsaved class's ID is sent as it is.
        /// </summary>
        public int NumberOfStudents
        {
            get
            {
                if (Class != null)
                {
                    return new EvdeLixClient().GetNumberOfClassStudents(Class.ID);
                }
                return 0;
            }
        }

        public string ErrorMsg { get; set; }

        /// <summary>
        /// Rejects an empty or whitespace name by setting StrMissingName in ErrorMsg. Otherwise it
        /// saves through the client and adopts the returned class only when it has a positive ID.
        /// Any exception is logged, its message is put in ErrorMsg, and the method returns false.
        /// </summary>
        public bool AttemptSave()
        {
            try
            {
                if (Class.ClassName.Trim() == "")
                {
                    ErrorMsg = StrMissingName;
                    return false;
                }
                EvdeLixClient amc = new EvdeLixClient();
                ISchoolClass savedClass = amc.SaveClass(CurrentUser, Class);
                if (savedClass.ID > 0)
                {
                    _class = savedClass;
                }
                return savedClass.ID > 0;
            }
            catch (Exception e)
            {
                LogWriter.LogMessage("ClassViewModel.AttemptSave ERROR: " + e.Message, LogVerbosity.Error);
                ErrorMsg = e.Message;
                return false;
            }
        }
        /// <summary>
        /// A class with an ID below 1 returns false without a server call. Success means the class
        /// the server returns has a positive ID. The held class is kept either way, and exceptions
        /// are logged and put in ErrorMsg.
        /// </summary>
        public bool AttemptDelete()
        {
            try
            {
                if (Class.ID < 1)
                {
                    return false;
                }
                EvdeLixClient amc = new EvdeLixClient();
                ISchoolClass deletedClass = amc.DeleteClass(CurrentUser, Class);
                bool isDeleted = deletedClass.ID > 0;
                return isDeleted;
            }
            catch (Exception e)
            {
                LogWriter.LogMessage("ClassViewModel.AttemptDelete ERROR: " + e.Message, LogVerbosity.Error);
                ErrorMsg = e.Message;
                return false;
            }
        }
        /// <summary>
        /// Built once at 1% of the width and 20% of the height, 30% wide and 80% high. For 1000×800
        /// that is about (10, 160, 300, 640).
        /// </summary>
        public ChildrenViewModel ChildrenVM
        {
            get
            {
                if (_childrenVM == null)
                {
                    _childrenVM = new ChildrenViewModel((_screenWidth * 0.01), (_screenHeight * 0.2), _screenWidth * 0.3, _screenHeight * 0.8, _screenWidth, _screenHeight, Reachability); 
                }
                return _childrenVM;
            }
        }
        /// <summary>
        /// Same geometry as ChildrenVM, with an extra true passed to the constructor.
        /// </summary>
        public TeachersViewModel TeachersViewModel
        {
            get
            {
                if (_teachersVM == null)
                {
                    _teachersVM = new TeachersViewModel((_screenWidth * 0.01), (_screenHeight * 0.2), _screenWidth * 0.3, _screenHeight * 0.8, _screenWidth, _screenHeight, Reachability, true);
                }
                return _teachersVM;
            }
        }

        /// <summary>
        /// Admins who are not students are always allowed. Anyone else needs an ID above 1 that is
        /// a key in the class's Members. For example, a non-admin teacher with ID 7 passes only if
        /// Members contains 7. CurrentUser must be set, because the admin test reads it without a
        /// guard.
        /// </summary>
        public bool IsClassAccessible()
        {
            int id = -1;
            if (CurrentUser != null)
            {
                id = CurrentUser.ID;
            }

            if (!(CurrentUser.IsAdmin && CurrentUser.UserEnumType != Common.Enums.UserType.Student))
            {
                if (id > 1 && Class.Members.ContainsKey(id))
                {
                    return true;
                }
            }
            if (CurrentUser.IsAdmin && CurrentUser.UserEnumType != Common.Enums.UserType.Student)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Fetches fresh progress records keyed by user ID and keeps only those for users now in
        /// ChildrenVM. Each kept record gets the child's Languages, which the cast requires to be a
        /// BelveDexUser. RefreshChildren is skipped when nothing matches.
        /// </summary>
        public void RefreshProgress()
        {
            EvdeLixClient amc = new EvdeLixClient();
            var user = amc.RefreshClassProgress(CurrentUser, _class);
            List<IBelvedexUser> updateChildren = new List<IBelvedexUser>();
            foreach (var child in ChildrenVM.Users)
            {
                if (user.ContainsKey(child.ID))
                {
                    var c = user[child.ID];
                    c.Languages = ((BelveDexUser)child).Languages;
                    updateChildren.Add(c);
                }
            }
            if (updateChildren.Count > 0)
            {
                ChildrenVM.RefreshChildren(updateChildren);
            }
        }
        /// <summary>
        /// Packs the options into a ClassSetup for this class's ID and asks the server to create
        /// the students. The children list is then reloaded from the server whatever the outcome.
        /// The result is true only when the returned list has exactly boyCount + girlCount entries;
        /// 3 boys and 4 girls need 7.
        /// </summary>
        public bool AddDefaultStudents(Common.Enums.Language instructionLanguage, int boyCount, int girlCount, int birthYear, string firstName, Common.Enums.LastNameVarient lastNameV, int readingLevelID, bool IsLevelUp, bool isReadingRequired, bool isListeningRequired, bool isRecordingRequired)
        {
            ClassSetup setup = new ClassSetup();
            setup.ClassID = Class.ID;
            setup.LanguageLevelID = readingLevelID;
            setup.InstructionLanguageID = (int)instructionLanguage;
            setup.BoyCount = boyCount;
            setup.GirlCount = girlCount;
            setup.BirthYear = birthYear;
            setup.Name = firstName;
            setup.LastName = (int)lastNameV;
            setup.IsCapitalized = Class.IsCapitalizedText;
            setup.IsLevelUp = IsLevelUp;
            setup.IsReadingRequired = isReadingRequired;
            setup.IsListeningRequired = isListeningRequired;
            setup.IsRecordingRequired = isRecordingRequired;
            // Avatar IDs come from the child avatar set only when the setup starts with none.
            if (setup.AvatarIDs.Count == 0)
            {
                foreach (var av in UserViewModel.ChildAvatars)
                {
                    setup.AvatarIDs.Add(av.ID);
                }
            }
         
            List<BelveDexUser> newUsers = new EvdeLixClient().AddDefaultStudents(BaseViewModel.CurrentUser, setup);
            ChildrenVM.ReloadUsers(true);

            return newUsers != null && newUsers.Count == setup.BoyCount + setup.GirlCount;
        }
        //============================== Enums =========================
        public enum Controls
        {
            lblTargetLang,
            lblDragPrompt, tbxName,
            btnTeachers, btnChildren, btnGrade, btnAddClass,
            vwSecondary
        };
    }
}
