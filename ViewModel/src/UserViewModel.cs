/*
 * Drives a single user-profile screen. It builds localized labels from User and reads or changes
 * per-language settings such as reading level, font, syllable colouring and assessment flags. It
 * validates, saves, deletes and administers users through EvdeLixClient, and keeps sign-in,
 * recording and listening timestamps through SQLiteDAC. Almost every member reads the User
 * property together with CurrentUser, SurrogateUser, CurrentSchool and other state inherited from
 * BaseViewModel, so User must be set before they are used. Each per-language setter finds the
 * matching language record or creates one with default flags, and then calls ResetTargetLanguages.
 * Static helpers map a user to school classes per language through
 * EvdeLixClient.ReferenceDictionaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Model;
using Common;
using MobileDAL;
using Common.Enums;

namespace ViewModel
{
    /// <summary>
    /// View model for a single user profile. Avatars are cached per process, while language
    /// settings are written through EvdeLixClient and then mirrored into User.
    /// </summary>
    public class UserViewModel : BaseViewModel, IUserViewModel, IGradesViewModel, ILanguageViewModel
    {
        public event GradeChangedHandler GradeChanged;
        public static event RecordingsRetreivedHandler RecordingsRetrieved;
        /// <summary>
        /// Protected, so derived view models can read the screen size that the constructor stores
        /// here.
        /// </summary>
        protected double _screenWidth;
        protected double _screenHeight;

        /// <summary>
        /// Both lists stay null until first read. Each is then filled once from
        /// SQLiteDAC.GetAvatars, with true for the child set and false for the adult set. Because
        /// the fields are static, every instance of the view model shares the loaded lists.
        /// </summary>
        private static List<IAvatar> _childAvatars;
        private static List<IAvatar> _adultAvatars;
        /// <summary>
        /// The first read loads the list and later reads return the same List object, so any change
        /// a caller makes to it is seen by every other reader.
        /// </summary>
        public static List<IAvatar> ChildAvatars
        {
            get
            {
                if (_childAvatars == null)
                {
                    _childAvatars = SQLiteDAC.GetAvatars(true);
                }
                return _childAvatars;
            }
        }
        public static List<IAvatar> AdultAvatars
        {
            get
            {
                if (_adultAvatars == null)
                {
                    _adultAvatars = SQLiteDAC.GetAvatars(false);
                }
                return _adultAvatars;
            }
        }

        /// <summary>
        /// Linear search through the child avatars first and then the adult avatars, so an ID
        /// present in both lists resolves to the child avatar. Reading either property here loads
        /// that list if it has not been loaded yet. Returns null when no avatar in either list has
        /// the ID.
        /// </summary>
        public static IAvatar GetAvatarByID(int id)
        {
            foreach (IAvatar avatar in ChildAvatars)
            {
                if (avatar.ID == id)
                {
                    return avatar;
                }
            }
            foreach (IAvatar avatar in AdultAvatars)
            {
                if (avatar.ID == id)
                {
                    return avatar;
                }
            }
            return null;
        }

        object _userRecsLock = typeof(UserViewModel);

        /// <summary>
        /// Starts as an empty BelveDexUser, so the label getters below can read User before a real
        /// profile is assigned. Delete sets it to null after a user deletes their own profile.
        /// </summary>
        public IBelvedexUser User { get; set; } = new BelveDexUser();

        public string StrCancel { get; set; }
        public string StrSaveBadFirstname { get; set; }
        public string StrNoGender { get; set; }
        public string StrSaveBadLastname { get; set; }
        public string StrSaveError { get; set; }
        public string StrFirstname { get; set; }
        public string StrLastname { get; set; }
        public string StrTargetLang { get; set; }
        public string StrEnglishLevel { get; set; }
        public string StrSpanishLevel { get; set; }
        public string StrGermanLevel { get; set; }
        public string StrInstructionsLang { get; set; }
        public string StrPassword { get; set; }
        public string StrUse { get; set; }
        public string StrCurrentClass { get; set; }
        public string StrProgress { get; set; }
        public string StrLanguage { get; set; }
        public string StrBadYearOfBirth { get; set; }
        public string StrDeleteUserError
        {
            get { return LocalizedString("userVM_DeleteUserErr"); }
        }
        /// <summary>
        /// Built on every read, so it always names the current User's FullName after the localized
        /// delete text.
        /// </summary>
        public string StrDeleteConfirm
        {
            get { return LocalizedString("userVM_Delete") + " " + User.FullName + " ?"; }
        }
        /// <summary>
        /// Chooses the text by User.ID. A positive ID, meaning a user that is already stored, gives
        /// the userVM_Delete text. Zero or a negative ID gives userVM_SaveChanges.
        /// </summary>
        public string StrSave
        {
            get
            {
                if (User.ID > 0)
                {
                    return LocalizedString("userVM_Delete");
                }
                else
                {
                    return LocalizedString("userVM_SaveChanges");
                }
            }
        }

        /// <summary>
        /// Uses the same ID test as StrSave, but gives the short save-changes text for users that
        /// have not been stored yet.
        /// </summary>
        public string StrSaveShort
        {
            get
            {
                if (User.ID > 0)
                {
                    return LocalizedString("userVM_Delete");
                }
                else
                {
                    return LocalizedString("userVM_SaveChangesShort");
                }
            }
        }
        /// <summary>
        /// Depends on _changingToLevel, which NeedsLevelChangeWarning sets. A level of zero or
        /// above gives the level-confirmation text. A negative level gives StrLanguageRemoval,
        /// which stays null until InitStrings has run.
        /// </summary>
        public string StrLevelChangeWarning
        {
            get
            {
                if (_changingToLevel >= 0)
                {
                    return LocalizedString("userVM_LevelConfirmation");
                }
                else
                {
                    return StrLanguageRemoval;
                }
            }
        }
        public string StrLevelChangeContinue
        {
            get
            {
                return LocalizedString("userVM_LevelChangeContinue");
            }
        }
        public string StrLanguageRemoval { get; set; }
        public string StrCurrentGrade { get; set; }
        public string StrChildPasswordTitle { get; set; }
        public string StrGeneratePassword { get; set; }
        public string StrShowPassword { get; set; }
        public string StrHidePassword { get; set; }
        public string StrYearOfBirthTitle { get; set; }
        public string StrYearOfBirthHint { get; set; }
        public string StrAdmin { get; set; }
        /// <summary>
        /// A GenderID below zero or equal to 1 picks userVM_yearofbirth; any other value, 0
        /// included, picks userVM_yearofbirth_girl. The year is appended only when it is positive,
        /// with no separator. For example, GenderID 0 with year 2015 gives the girl text
        /// immediately followed by "2015".
        /// </summary>
        public string StrYearOfBirth
        {
            get
            {
                return
                    (User.GenderID < 0 || User.GenderID == 1 ? LocalizedString("userVM_yearofbirth") : LocalizedString("userVM_yearofbirth_girl")) +
                    (User.YearOfBirth > 0 ? User.YearOfBirth.ToString() : "");
            }
        }        
        public string StrGender { get; set; }
        public string StrTitle { get; set; }
        public string StrEmail { get; set; }
        public string StrActivateQuestions { get; set; }
        public string StrLanguageLevel { get; set; }
        public string StrUseThisPassword { get; set; }
        public string StrDisabledLanguages { get; set; }
        public string StrChildTitle { get; set; }
       

        /// <summary>
        /// Holds the last level passed to NeedsLevelChangeWarning. It starts at 1, so
        /// StrLevelChangeWarning shows the confirmation text until a check has been made.
        /// </summary>
        int _changingToLevel = 1;

        /// <summary>
        /// Fills the settable labels from the localization table, after the base class has set its
        /// own. Labels assigned here are null until this runs. The target, German and instruction
        /// labels end with a space so that a value can be appended to them directly.
        /// </summary>
        public override void InitStrings()
        {
            base.InitStrings();

            StrLanguageRemoval = LocalizedString("userVM_LevelRemoval");
            StrFirstname = LocalizedString("userVM_firstname");
            StrLastname = LocalizedString("userVM_lastname");
            StrTargetLang = LocalizedString("userVM_TargetLang") + " ";
            StrGermanLevel = LocalizedString("userVM_TargetLang") + " ";
            StrInstructionsLang = LocalizedString("userVM_InstructionLang") + " ";
            StrPassword = LocalizedString("userVM_Password");
            StrUse = LocalizedString("userVM_Use");
            StrChildPasswordTitle = LocalizedString("userVM_ChildPW");
            StrGeneratePassword = LocalizedString("userVM_GenPW");
            StrShowPassword = LocalizedString("userVM_ShowPW");
            StrHidePassword = LocalizedString("userVM_HidePW");
            StrSaveBadFirstname = LocalizedString("userVM_Badfirstname");
            StrSaveBadLastname = LocalizedString("userVM_BadLastname");
            StrSaveError = LocalizedString("userVM_SaveError");
            StrNoGender = LocalizedString("userVM_NoGender");
            StrCancel = LocalizedString("baseVM_cancelalert");
            StrYearOfBirthTitle = LocalizedString("userVM_yearofbirthTitle");
            StrYearOfBirthHint = LocalizedString("userVM_yearOfBirth_hint");
            StrBadYearOfBirth = LocalizedString("userVM_yearOfBirthError");
            StrAdmin = LocalizedString("accountsVM_Admin");
            StrGender = LocalizedString("userVM_Gender");
            StrTitle = LocalizedString("userVM_Title");
            StrEmail = LocalizedString("userVM_Email");
            StrLanguage = LocalizedString("userVM_Languages");
            StrLanguageLevel = LocalizedString("level");
            StrActivateQuestions = LocalizedString("userVM_ActivateQuestions");
            StrUseThisPassword = LocalizedString("userVM_UseThisPassword");
            StrDisabledLanguages = LocalizedString("userVM_AtLeastOneLanguageSelected");
        }

        /// <summary>
        /// A negative User.ID marks a profile that has not been saved yet. Such a profile gets the
        /// add-child title for a Child or the add-user title otherwise. A saved profile gets the
        /// profile title in both branches.
        /// </summary>
        public string StrNavBarTitle
        {
            get
            {
                if (User != null && User.UserEnumType == UserType.Child)
                {
                    if (User.ID < 0)
                    {
                        return LocalizedString("userVM_AddChild");
                    }
                    else
                    {
                        return LocalizedString("userVM_Profile");
                    }
                }
                else
                {
                    if (User.ID < 0)
                    {
                        return LocalizedString("userVM_AddUser");
                    }
                    else
                    {
                        return LocalizedString("userVM_Profile");
                    }
                }
            }
        }

        public virtual int Grade { get; set; }

        /// <summary>
        /// Holds the font ID last set or looked up. The value -2 means no font has been chosen, and
        /// GetFontForLanguage treats any value below 1 as a request for the default font.
        /// </summary>
        int _currentFont = -2;

        /// <summary>
        /// Stores the screen size and clears the font marker; User keeps its empty default until a
        /// caller assigns a profile.
        /// </summary>
        public UserViewModel(double screenX, double screenY)
        {
            _screenWidth = screenX;
            _screenHeight = screenY;
            _currentFont = -2;
        }

        /// <summary>
        /// Reloads the stored state for User.ID through SQLiteDAC. It then shifts the sign-in times
        /// down one slot: the last sign-in becomes the last-but-one, the new one becomes the last,
        /// and the new one is stamped with the current UTC time. The shift and save are skipped
        /// only when the stored NewLoggedIn lies more than 30 seconds in the future. Any exception
        /// is logged and swallowed, so signing in goes on even when the state cannot be read or
        /// saved.
        /// </summary>
        public void NewSignIn()
        {
            try
            {
                if (User != null)
                {
                    User.State = SQLiteDAC.GetUserState(User.ID);

                    if (User.State.NewLoggedIn < DateTime.UtcNow.AddSeconds(30))
                    {
                        User.State.LastButOneLoggedIn = User.State.LastLoggedIn;
                        User.State.LastLoggedIn = User.State.NewLoggedIn;
                        User.State.NewLoggedIn = DateTime.UtcNow;
                        SaveState();
                    }
                }
            }
            catch (Exception ex)
            {
                LogMessage("NewSignIn exc: " + ex.Message, LogVerbosity.Error);
            }
        }

        /// <summary>
        /// Acts only for a saved user (ID above 0) on a current book whose language value is
        /// positive; in every other case it returns false without changing anything. The current
        /// page is laid out again only when the font was set and the user reads capitalized text.
        /// </summary>
        public bool SwitchFont(Font font)
        {
            bool res = false;
            if (User.ID > 0 && (int)CurrentBookVM.Language > 0)
            {                
                res = SetFontForLanguage(CurrentBookVM.Language, font);
                if (res && User.IsCapitalizedText)
                {
                    CurrentBookVM.DoWordsAndFormat(CurrentBookVM.CurrentPageIndex);
                }
            }
            return res;
        }

        /// <summary>
        /// Follows the same pattern as NewSignIn, but uses the State already held on User and does
        /// not reread it. A LastRecordingDT earlier than the year 2000, such as DateTime.MinValue
        /// before the first recording, is replaced by the new time, so both stamps match after the
        /// first recording. RecordingCount is clamped to 0 before the increment, so a stored -1
        /// becomes 1. A null State throws inside the try and is only logged.
        /// </summary>
        public void NewRecording()
        {
            try
            {
                if (User != null)
                {
                    if (User.State.NewRecordingDT < DateTime.UtcNow.AddSeconds(30))
                    {
                        User.State.LastRecordingDT = User.State.NewRecordingDT;
                        User.State.NewRecordingDT = DateTime.UtcNow;
                        if (User.State.LastRecordingDT.Year < 2000)
                        {
                            User.State.LastRecordingDT = User.State.NewRecordingDT;
                        }
                        if (User.State.RecordingCount < 0)
                        {
                            User.State.RecordingCount = 0;
                        }
                        User.State.RecordingCount++;

                        SaveState();
                    }
                }
            }
            catch (Exception ex)
            {
                LogMessage("NewRecording exc: " + ex.Message, LogVerbosity.Error);
            }
        }

        /// <summary>
        /// Uses the same rotate-and-stamp pattern as NewRecording for listening times, with the
        /// same year-2000 fallback but without a counter.
        /// </summary>
        public void NewListening()
        {
            try
            {
                if (User != null)
                {
                    if (User.State.NewListenedDT < DateTime.UtcNow.AddSeconds(30))
                    {
                        User.State.LastListenedDT = User.State.NewListenedDT;
                        User.State.NewListenedDT = DateTime.UtcNow;
                        if (User.State.LastListenedDT.Year < 2000)
                        {
                            User.State.LastListenedDT = User.State.NewListenedDT;
                        }
                        SaveState();
                    }
                }
            }
            catch (Exception ex)
            {
                LogMessage("NewListening exc: " + ex.Message, LogVerbosity.Error);
            }
        }

        /// <summary>
        /// Does nothing when User or its State is null. Otherwise it copies User.ID into the state
        /// before the upsert, so the stored row always carries the current user's ID.
        /// </summary>
        public void SaveState()
        {
            if (User != null && User.State != null)
            {
                User.State.UserID = User.ID;
                SQLiteDAC.UpsertUserState(User.State);
            }
        }

        /// <summary>
        /// The base version has no layout information and returns null for every control; it is
        /// virtual so derived views can supply real frames.
        /// </summary>
        public virtual IVMRectangle GetFrame(object control)
        {
            return null;
        }

        /// <summary>
        /// Maps the numeric enum value to a localization key: 1 is english, 2 german, 3 spanish, 4
        /// russian and 5 ukrainian. Any other value falls back to english.
        /// </summary>
        public string GetLanguageTitle(Language lang)
        {
            string res = "";
            switch ((int)lang)
            {
                case 2: res = "german"; break;
                case 1: res = "english"; break;
                case 4: res = "russian"; break;
                case 3: res = "spanish"; break;
                case 5: res = "ukrainian"; break;
                default: res = "english"; break;
            }
            return LocalizedString(res);
        }

        /// <summary>
        /// Getter of the target language. It takes the user's current language, then the first in the list, 
        /// finally it creates a default language.
        /// </summary>
        public IUserLanguage TargetLanguage
        {
            get
            {
                BelveDexUser user = User as BelveDexUser;
                if (User != null && User.CurrentLanguageID > 0 )
                {
                    foreach (UserLanguage lang in user.Languages)
                    {
                        if (user.CurrentLanguageID == lang.LanguageID)
                        {
                            return lang;                        
                        }
                    }
                }
                // This check uses the cast result, so a User that is not a BelveDexUser skips
                // straight to the default.
                if (user != null && user.Languages.Count > 0)
                {
                    return user.Languages[0];
                }

                // Fallback record when User has no languages. It targets German, requires
                // listening only, and sets IsLevelUp only outside school accounts. It is not added
                // to User, so every call builds a fresh object and changes to it are not kept.
                UserLanguage ul = new UserLanguage()
                {
                    IsReadingRequired = false,
                    IsListeningRequired = true,
                    IsRecordingRequired = false
                };
                if (User != null)
                {
                    ul.UserID = User.ID;
                }
                ul.LanguageID = (int)Language.German;
                int minDefaultLevel = 0;
                try
                {
                    // Takes the lowest German level and raises it to 0 if it is negative. For
                    // example, levels {-1, 1, 2} give 0 and levels {2, 3} give 2. An empty level
                    // list makes Min throw, and the catch then leaves the level at 0.
                    minDefaultLevel = BaseViewModel.LevelsForLanguage(Language.German).Min() < 0 ? 0 : BaseViewModel.LevelsForLanguage(Language.German).Min();
                }
                catch (Exception ex)
                {
                    String msg = ex.Message;
                }
                ul.ReadingLevel = minDefaultLevel;
                ul.IsLevelUp = !BaseViewModel.IsSchoolAccount;
                return ul;
            }
        }

        /// <summary>
        /// Asks the server for a password in the user's instruction language. An empty reply falls
        /// back to the ChildPassword already held on User.
        /// </summary>
        public string GetChildPassword()
        {
            EvdeLixClient client = new EvdeLixClient();
            string password = client.GetChildPassword(User.InstructionLanguageID);
            if (password != "")
            {
                return password;
            }
            return User.ChildPassword;
        }

        /// <summary>
        /// Returns the stored instruction language only when its ID is positive and equals a
        /// defined Language value. For example, ID 3 gives that enum member, while 0, a negative ID
        /// or a number with no enum member gives DeviceUserLanguage. The setter writes the raw enum
        /// value and does nothing when User is null.
        /// </summary>
        public Language InstructionLanguage
        {
            get
            {
                if (User != null && User.InstructionLanguageID > 0)
                {
                    BelveDexUser user = User as BelveDexUser;
                    if (user.InstructionLanguageID < 0)
                    {
                        user.InstructionLanguageID = (int)DeviceUserLanguage;
                    }
                    foreach (var lang in Enum.GetValues(typeof(Language)))
                    {
                        if (user.InstructionLanguageID == (int)lang)
                        {
                            return (Language)user.InstructionLanguageID;
                        }
                    }
                }
                return DeviceUserLanguage;
            }
            set
            {
                if (User != null)
                {
                    User.InstructionLanguageID = (int)value;
                }
            }
        }

        /// <summary>
        /// Validates first and returns any failing result without contacting the server or raising
        /// UserUpdated. Being offline only triggers a warning when showWarning is true; the save is
        /// still attempted either way. SetFontForLanguage and SetSyllablesColorTypeForLanguage call
        /// this with false from a background thread.
        /// </summary>
        public SaveUserResult Save(bool showWarning = true)
        {
            try
            {
                if (showWarning)
                {
                    if (!Reachability.IsOnline())
                    {
                        ConnectionWarning();
                    }
                }
                SaveUserResult saveUserResult = this.Validate();

                if (saveUserResult != SaveUserResult.OK)
                {
                    return saveUserResult;
                }
                EvdeLixClient proxy = new EvdeLixClient();
                IBelvedexUser returnedUser = null;

                // Outside home access, children are saved as secondary users of SurrogateUser, and
                // a child that has not been stored yet also takes the current school's ID. When
                // SurrogateUser is not a child, its first name is replaced with "surrogate" for
                // the duration of the call and then put back.
                if (!HomeAccessViewModel.IsHAActive && User.UserEnumType == UserType.Child)
                {
                    if (User.ID < 0 && CurrentSchool != null)
                    {
                        User.InstitutionID = CurrentSchool.ID;
                    }
                    string firstname = SurrogateUser.Firstname;
                    if (SurrogateUser.UserEnumType != UserType.Child)
                    {
                        SurrogateUser.Firstname = "surrogate";
                    }
                    bool isCapitalizedName = User.IsCapitalizedText;
                    returnedUser = proxy.SaveSecondaryUser(SurrogateUser, User);
                    SurrogateUser.Firstname = firstname;
                }
                else
                {
                    // In all other cases, a profile other than the signed-in one is saved as a
                    // secondary user of CurrentUser, and the signed-in user saves their own
                    // profile directly.
                    if (User.ID != CurrentUser.ID)
                    {
                        returnedUser = proxy.SaveSecondaryUser(CurrentUser, User);
                    }
                    else
                    {
                        returnedUser = proxy.SaveUser(User, true);
                    }
                }
                // A negative ID on the returned user marks a failed save. User is then reloaded
                // through ReadLocalUser so the screen drops the unsaved edits, and Error is
                // returned.
                if (returnedUser.ID < 0)
                {
                    User = proxy.ReadLocalUser(User);
                    UserUpdated();
                    return SaveUserResult.Error;
                }
                // The returned object replaces User. When it is the signed-in profile, CurrentUser
                // is pointed at the same object, so both share later changes.
                User = returnedUser;
                if (CurrentUser.ID == User.ID)
                {
                    CurrentUser = User;
                }
                UserUpdated();
                return saveUserResult;
            }
            catch (Exception ex)
            {
                LogMessage("UVM Save ERROR: " + ex.Message, LogVerbosity.Error);
                UserUpdated();
                return SaveUserResult.Error;
            }
        }

        /// <summary>
        /// Returns "0" on success and "-1" when offline. It returns the localized error text when
        /// the signed-in user is neither an admin nor the user being deleted, when the deletion
        /// would remove the last admin, or when the server refuses. Deleting your own profile signs
        /// you out by clearing User and CurrentUser; deleting someone else only raises UserUpdated.
        /// </summary>
        public string Delete()
        {
            if (!Reachability.IsOnline())
            {
                ConnectionWarning();
                return "-1";
            }
            if (!CurrentUser.IsAdmin && CurrentUser.ID != User.ID)
            {
                return StrDeleteUserError;
            }           

            EvdeLixClient proxy = new EvdeLixClient();
            // don't delete the last admin user
            if (IsUserLastAdmin())
            {
                return StrDeleteUserError;
            }
            bool res = proxy.DeleteUser(CurrentUser, User);
            if (!res)
            {
                return StrDeleteUserError;
            }

            if (CurrentUser.ID == User.ID)
            {
                IsNoUserSignedIn = true;
                User = null;
                CurrentUser = null;
            }
            else
            {
                UserUpdated();
            }
            return "0";
        }

        /// <summary>
        /// Проверяем правильность имени, фамилии и т.п.
        /// </summary>
        /// <returns></returns>
        public SaveUserResult Validate()
        {
            if (User.Status == -1) // We skip validation for sleeping users
            {
                return SaveUserResult.OK;
            }

            // For users other than children, the first-name and last-name checks apply only once
            // the user has a positive ID, so a new adult passes with empty names. A child always
            // needs a non-blank first name, and needs a last name only on school accounts.
            if (User.ID > 0 && User.UserEnumType != UserType.Child && User.Firstname.Trim().Length < 1)
            {
                return SaveUserResult.BadFirstname;
            }
            if (User.ID > 0 && User.UserEnumType != UserType.Child && User.Lastname.Trim().Length < 1)
            {
                return SaveUserResult.BadLastname;
            }
            if (User.UserEnumType == UserType.Child && User.Firstname.Trim().Length < 1)
            {
                return SaveUserResult.BadFirstname;
            }
            if (IsSchoolAccount && User.UserEnumType == UserType.Child && User.Lastname.Trim().Length < 1)
            {
                return SaveUserResult.BadLastname;
            }
            // A child's year of birth must be after 1900, so both an unset 0 and 1900 itself
            // return BadYearOfBirth.
            if (User.UserEnumType == UserType.Child && User.YearOfBirth <= 1900)
            {
                return SaveUserResult.BadYearOfBirth;
            }

            // On private accounts, a child must keep at least one enabled language. All returns
            // true on an empty sequence, so a child with no language records at all also gets
            // RegisterNoLanguage.
            if (IsPrivateAccount && User.UserEnumType == UserType.Child)
            {
                if (User.GetLanguages().All(l => !l.IsEnabled))
                {
                    return SaveUserResult.RegisterNoLanguage;
                }
            }

            return SaveUserResult.OK;
        }

        /// <summary>
        /// When online, tries up to tryCount times to fetch the server copy of User, logging each
        /// failure and stopping at the first success. A server copy stores its book progress
        /// through SQLiteDAC. The result is always read back from SQLiteDAC for the current User,
        /// and when the server answered, each book's UserAwards is taken from the server entry with
        /// the same book ID. With tryCount at 0 or below, or when offline, only the stored progress
        /// is returned.
        /// </summary>
        public IBelvedexUser UpdateBooksProgress(IReachability reachability, int tryCount = 1)
        {
            Dictionary<int, UserBookProgress> serverUserBookProgress = null;
            IBelvedexUser updatedUser = User;
            if (reachability.IsOnline()) // получаем данные с сервера
            {
                IBelvedexUser belvedexUserServer = null;
                EvdeLixClient proxy = new EvdeLixClient();
                for (int i = 0; i < tryCount; i++)
                {
                    try
                    {
                        belvedexUserServer = (BelveDexUser) proxy.GetUserFromServer(User, SurrogateUser);
                    }
                    catch (Exception ex)
                    {
                        LogWriter.LogMessage("GetUserFromServer error: " + ex.Message, LogVerbosity.Error);
                    }
                    if (belvedexUserServer != null)
                    {
                        updatedUser = belvedexUserServer;
                        break;
                    }
                }
                
                // When every attempt failed, updatedUser still equals User, so the IDs match but
                // the timestamp test is false and nothing is written. With a server copy, the user
                // is written only when it is more than one second newer. For example, a stored
                // time of 10:00:00 and a server time of 10:00:01.5 is written, while a server time
                // of 10:00:00.8 is not.
                if (User.ID == updatedUser?.ID)
                {
                    if (updatedUser?.LastUpdatedDT > User.LastUpdatedDT.AddSeconds(1))
                    {
                        SQLiteDAC.WriteUser((BelveDexUser)updatedUser);
                    }
                }

                if (belvedexUserServer != null)
                {
                    SQLiteDAC.WriteBooksProgress((BelveDexUser) belvedexUserServer);
                    serverUserBookProgress = ((BelveDexUser) belvedexUserServer).BooksProgress;
                }
            }

            // This read replaces whatever was chosen above, so the return value always comes from
            // SQLiteDAC for the current User and never directly from the server object.
            updatedUser = SQLiteDAC.ReadUserBookProgressForUser((BelveDexUser) User);

            if (serverUserBookProgress != null)
            {
                //!!! We update books progress as for stat only
                foreach (var bookProgress in ((BelveDexUser)updatedUser).BooksProgress)
                {
                    // Only the awards come from the server; every other progress field keeps its
                    // stored value, and books missing from the server dictionary are left as they
                    // are.
                    if (serverUserBookProgress.ContainsKey(bookProgress.Value.BookID))
                    {
                        bookProgress.Value.UserAwards = serverUserBookProgress[bookProgress.Value.BookID]?.UserAwards;
                    }
                }
            }

            return updatedUser;
        }

        /// <summary>
        /// Uses the same ID-to-key mapping as GetLanguageTitle, but reads
        /// User.InstructionLanguageID and uses the languageCodeN keys for the short form. Unknown
        /// IDs fall back to the English key.
        /// </summary>
        public string GetInstructionLanguageString(bool useShortVersion = false)
        {
            string res = "";
            switch (User.InstructionLanguageID)
            {
                case 2: res = useShortVersion ? "languageCode2" : "german"; break;
                case 1: res = useShortVersion ? "languageCode1" : "english"; break;
                case 4: res = useShortVersion ? "languageCode4" : "russian"; break;
                case 3: res = useShortVersion ? "languageCode3" : "spanish"; break;
                case 5: res = useShortVersion ? "languageCode5" : "ukrainian"; break;
                default: res = useShortVersion ? "languageCode1" : "english"; break;
            }
            return LocalizedString(res);
        }

        /// <summary>
        /// Records newLevel before comparing, so StrLevelChangeWarning matches the last check made.
        /// A warning is needed only when the level drops. For example, a current level of 3 with a
        /// new level of 2 gives true, while a new level of 3 or 4 gives false.
        /// </summary>
        public bool NeedsLevelChangeWarning(int newLevel, Language lang)
        {
            _changingToLevel = newLevel;
            int curReadingLevel = User.GetReadingLevelForLanguage(lang);
            return newLevel < curReadingLevel;
        }

        /// <summary>
        /// An unset (negative) gender becomes 0, after which the value toggles between 0 and 1, so
        /// repeated calls go -1 → 0 → 1 → 0. Any other value is returned unchanged.
        /// </summary>
        public int SwitchGender()
        {
            if (User.GenderID < 0)
            {
                User.GenderID = 0;
            }
            else if (User.GenderID == 0)
            {
                User.GenderID = 1;
            }
            else if (User.GenderID == 1)
            {
                User.GenderID = 0;
            }
            return User.GenderID;
        }
        
        /// <summary>
        /// Children can be edited only by someone other than themselves, and adults only by
        /// themselves.
        /// </summary>
        public bool EditUserEnabled
        {
            get
            {
                return (User.UserEnumType == UserType.Child && CurrentUser.ID != User.ID) 
                    || (User.UserEnumType != UserType.Child && CurrentUser.ID == User.ID);
            }
        }

        public bool AdminSwitchEnabled
        {
            get
            {
                return CurrentUser.UserEnumType != UserType.Child && CurrentUser.IsAdmin;
            }
        }

        /// <summary>
        /// A negative GenderID gives the no-gender text, in its full or short form. A GenderID of 1
        /// gives the boy text for children or the Mr text for adults. Any other value, 0 included,
        /// gives girl or Mrs. The short flag changes only the no-gender text.
        /// </summary>
        public string GetGenderString(bool useShortVersion = false)
        {
            string gender = "";
            if (User.UserEnumType == UserType.Child)
            {
                if (User.GenderID < 0)
                {
                    gender = useShortVersion ? LocalizedString("userVM_NoGenderShort") : LocalizedString("userVM_NoGender");
                }
                else if (User.GenderID == 1)
                {
                    gender = LocalizedString("regGenderVM_boy");
                }
                else
                {
                    gender = LocalizedString("regGenderVM_girl");
                }
            }
            else
            {
                if (User.GenderID < 0)
                {
                    gender = useShortVersion ? LocalizedString("userVM_NoGenderShort") : LocalizedString("userVM_NoGender");
                }
                else if (User.GenderID == 1)
                {
                    gender = LocalizedString("regGenderVM_mr");
                }
                else
                {
                    gender = LocalizedString("regGenderVM_mrs");
                }
            }
            return gender;
        }

        /// <summary>
        /// Returns the reading level of the first record for the language, whether or not that
        /// record is enabled.
        /// </summary>
        public int LevelByLanguage(Language lang)
        {
            foreach (IUserLanguage lan in User.GetLanguages())
            {
                if (lan.LanguageID == (int)lang)
                {
                    return lan.ReadingLevel;
                }
            }
            return -1; // If no UserLanguage record then language is disabled, so level is "_"
        }

        /// <summary>
        /// Level 0 is shown as "*", a positive level as its number, and a missing record as the
        /// no-level text. For example, German at level 3 gives the localized German name, then ":
        /// ", then the level word, a space and "3".
        /// </summary>
        public string GetTargetLanguageString(Language lang = Language.German)
        {
            string strLang = "";
            int readingLevel = LevelByLanguage(lang);
            string strLevel = readingLevel > -1
                ? LocalizedString("level") + " " + (readingLevel == 0 ? "*" : readingLevel.ToString())
                : LocalizedString("accountLanguageLevelNone");
            switch ((int)lang)
            {
                case 2: strLang = "german"; break;
                case 1: strLang = "english"; break;
                case 4: strLang = "russian"; break;
                case 3: strLang = "spanish"; break;
                case 5: strLang = "ukrainian"; break;
                default: strLang = "english"; break;
            }
            return LocalizedString(strLang) + ": " + strLevel;
        }

        /// <summary>
        /// Refuses to change the signed-in user's own admin flag, and also refuses whenever
        /// IsUserLastAdmin holds. An accepted change on a stored user is saved at once, while one
        /// on an unsaved user only raises UserUpdated. A refused change also raises UserUpdated, so
        /// listeners read back the unchanged value.
        /// </summary>
        public void AdminValueChanged(bool isAdmin)
        {
            if (CurrentUser.ID != User.ID && !IsUserLastAdmin())
            {
                User.IsAdmin = isAdmin;
                if (User.ID > 0)
                {
                    Save();
                }
                else
                {
                    UserUpdated();
                }
            }
            else
            {
                UserUpdated();
            }
        }
       
        /// <summary>
        /// The record is written through EvdeLixClient before User is updated. The return value
        /// reflects User.SetReadingLevelForLanguage, not the write.
        /// </summary>
        public bool SetReadingLevelForLanguage(Language lang, int readingLevel, bool isInvokeBooksChanged = true)
        {
            // Changes the first record for lang, writes it through EvdeLixClient and mirrors it
            // into User. Books-changed listeners fire only when isInvokeBooksChanged is true. If
            // User.SetReadingLevelForLanguage reports false for a found record, the loop keeps
            // going and the code below then creates a new record.
            foreach (IUserLanguage lan in User.GetLanguages())
            {
                if (lan.LanguageID == (int)lang)
                {
                    lan.ReadingLevel = readingLevel;
                    EvdeLixClient client = new EvdeLixClient();
                    client.WriteUserLanguage((UserLanguage)lan);
                    if (User.SetReadingLevelForLanguage(lang, readingLevel))
                    {
                        ResetTargetLanguages();
                        if (isInvokeBooksChanged)
                        {
                            BookChooserViewModel.InvokeBooksChanged();
                        }
                        return true;
                    }
                }
            }
            // Не нашли язык, создаём
            UserLanguage lra = new UserLanguage()
            {
                UserID = User.ID,
                LanguageID = (int)lang,
                ReadingLevel = readingLevel,
                IsEnabled = CurrentUser.InstitutionID < 1,
                IsLevelUp = !BaseViewModel.IsSchoolAccount,
                IsReadingRequired = false,
                IsListeningRequired = true,
                IsRecordingRequired = false
            };
            // A created record carries the user's ID. It is enabled only when the signed-in user
            // has no institution (InstitutionID below 1), and levels up only outside school
            // accounts. It is written through EvdeLixClient before being added to User.
            EvdeLixClient clientNew = new EvdeLixClient();
            clientNew.WriteUserLanguage(lra);
            User.AddLanguage(lra);
            if (User.SetReadingLevelForLanguage(lang, readingLevel))
            {
                ResetTargetLanguages();
                if (isInvokeBooksChanged)
                {
                    BookChooserViewModel.InvokeBooksChanged();
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Follows the same find-or-create flow as SetReadingLevelForLanguage for the assessed
        /// level, date and test flag, but never raises books-changed. A record created here starts
        /// at reading level 1.
        /// </summary>
        public bool SetAssesmentTestForLanguage(Language lang, int assessedLevel, DateTime assessedDT, bool isAssessmentTestNeeded = false)
        {
            foreach (IUserLanguage lan in User.GetLanguages())
            {
                if (lan.LanguageID == (int)lang)
                {
                    lan.AssessedLevel = assessedLevel;
                    lan.AssessedDT = assessedDT;
                    lan.IsAssessmentTestNeeded = isAssessmentTestNeeded;

                    EvdeLixClient client = new EvdeLixClient();
                    client.WriteUserLanguage((UserLanguage)lan);
                    if (User.SetAssesmentTestForLanguage(lang, assessedLevel, assessedDT, isAssessmentTestNeeded))
                    {
                        ResetTargetLanguages();
                        return true;
                    }
                }
            }
            // Не нашли язык, создаём
            UserLanguage lra = new UserLanguage()
            {
                LanguageID = (int)lang,
                ReadingLevel = 1,
                IsEnabled = CurrentUser.InstitutionID < 1,
                IsLevelUp = !BaseViewModel.IsSchoolAccount,
                IsReadingRequired = false,
                IsListeningRequired = true,
                IsRecordingRequired = false,
                AssessedLevel = assessedLevel,
                AssessedDT = assessedDT,
                IsAssessmentTestNeeded = isAssessmentTestNeeded
            };
            EvdeLixClient clientNew = new EvdeLixClient();
            clientNew.WriteUserLanguage(lra);
            User.AddLanguage(lra);
            if (User.SetAssesmentTestForLanguage(lang, assessedLevel, assessedDT, isAssessmentTestNeeded))
            {
                ResetTargetLanguages();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Rejects any value that is not a member of Language or that is at or below 0, such as a
        /// cast 0 or 99. It logs the value and returns false before touching any record; otherwise
        /// it follows the same find-or-create flow.
        /// </summary>
        public bool SetIsAssessmentTestNeeded(Language lang, bool isAssessmentTestNeeded)
        {
            if (!Enum.IsDefined(typeof(Language), lang) || (int)lang <= 0)
            {
                LogWriter.LogMessage((string)$"SetIsAssessmentTestNeeded: Invalid language value: {(int)lang}", LogVerbosity.Error);
                return false;
            }
            foreach (IUserLanguage lan in User.GetLanguages())
            {
                if (lan.LanguageID == (int)lang)
                {
                    lan.IsAssessmentTestNeeded = isAssessmentTestNeeded;

                    EvdeLixClient client = new EvdeLixClient();
                    client.WriteUserLanguage((UserLanguage)lan);
                    if (User.SetIsAssessmentTestNeeded(lang, isAssessmentTestNeeded))
                    {
                        ResetTargetLanguages();
                        return true;
                    }
                }
            }
            // Не нашли язык, создаём
            UserLanguage lra = new UserLanguage()
            {
                LanguageID = (int)lang,
                ReadingLevel = 1,
                IsEnabled = CurrentUser.InstitutionID < 1,
                IsLevelUp = !BaseViewModel.IsSchoolAccount,
                IsReadingRequired = false,
                IsListeningRequired = true,
                IsRecordingRequired = false,
                IsAssessmentTestNeeded = isAssessmentTestNeeded
            };
            EvdeLixClient clientNew = new EvdeLixClient();
            clientNew.WriteUserLanguage(lra);
            User.AddLanguage(lra);
            if (User.SetIsAssessmentTestNeeded(lang, isAssessmentTestNeeded))
            {
                ResetTargetLanguages();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets _currentFont and then updates every record for lang, since the loop does not stop
        /// at the first match, remembering that record's reading level. If no update reached User,
        /// a record is created with the remembered level, or 1 when lang had no record, and
        /// _currentFont goes back to -2. After any change, a new thread saves the whole user
        /// without a warning if online, and the method returns without waiting for it.
        /// </summary>
        public bool SetFontForLanguage(Language lang, Common.Enums.Font font)
        {
            try
            {
                bool res = false;
                _currentFont = (int)font;
                int readingLevel = 1;
                // User's languages
                foreach (IUserLanguage ul in User.GetLanguages())
                {
                    if (ul.LanguageID == (int)lang)
                    {
                        readingLevel = ul.ReadingLevel;
                        ul.FontID = (int)font;

                        EvdeLixClient client = new EvdeLixClient();
                        client.WriteUserLanguage((UserLanguage)ul);
                        if (User.SetFontForLanguage(lang, font))
                        {
                            ResetTargetLanguages();
                            res = true;
                        }
                    }
                }
                if (!res)
                {
                    // Не нашли язык, создаём
                    UserLanguage nul = new UserLanguage()
                    {
                        LanguageID = (int)lang,
                        FontID = (int)font,
                        ReadingLevel = readingLevel,
                        IsEnabled = CurrentUser.InstitutionID < 1,
                        IsLevelUp = !BaseViewModel.IsSchoolAccount,
                        IsReadingRequired = false,
                        IsListeningRequired = true,
                        IsRecordingRequired = false
                    };
                    EvdeLixClient client = new EvdeLixClient();
                    client.WriteUserLanguage(nul);
                    User.AddLanguage(nul);
                    if (User.SetFontForLanguage(lang, font))
                    {
                        ResetTargetLanguages();
                    }
                    _currentFont = -2;
                    res = true;
                }
                if (res)
                {
                    Thread thread = new Thread(() =>
                    {
                        if (Reachability.IsOnline())
                        {
                            Save(false);
                        }
                    });
                    thread.Start();
                }
                return res;
            }
            catch (Exception ex)
            {
                LogMessage("SetFontForLanguage err:" + ex.Message, LogVerbosity.Error);
                return false;
            }
        }

        /// <summary>
        /// Uses the last positive FontID among the records for lang. If none is positive,
        /// UserSettings.GetFontType supplies the default for that language. For example, FontID 0
        /// leads to the settings default, while FontID 3 returns Font value 3.
        /// </summary>
        public Common.Enums.Font GetFontForLanguage(Language lang)
        {
            _currentFont = -2;
            foreach (IUserLanguage ul in User.GetLanguages())
            {
                if (ul.LanguageID == (int)lang)
                {
                    if (ul.FontID > 0)
                    {
                        _currentFont = ul.FontID;
                    }
                }
            }

            if (_currentFont < 1)
            {
                _currentFont = (int)UserSettings.GetFontType(lang);
            }

            return (Font)_currentFont;
        }

        /// <summary>
        /// Holds the syllable colouring last set or read; NotSet means none.
        /// </summary>
        SyllablesColorType _currentSyllablesColorType = SyllablesColorType.NotSet;

        /// <summary>
        /// Mirrors SetFontForLanguage for syllable colouring, including the record creation and the
        /// reset to NotSet afterwards. The difference is that the follow-up quiet Save runs on the
        /// thread pool through Task.Run.
        /// </summary>
        public bool SetSyllablesColorTypeForLanguage(Language lang, SyllablesColorType syllablesColorType)
        {
            try
            {
                bool res = false;
                _currentSyllablesColorType = syllablesColorType;
                int readingLevel = 1;
                // User's languages
                foreach (IUserLanguage ul in User.GetLanguages())
                {
                    if (ul.LanguageID == (int)lang)
                    {
                        readingLevel = ul.ReadingLevel;
                        ul.SyllablesColorTypeID = (int)syllablesColorType;

                        EvdeLixClient client = new EvdeLixClient();
                        client.WriteUserLanguage((UserLanguage)ul);

                        if (User.SetSyllablesColorTypeForLanguage(lang, syllablesColorType))
                        {
                            ResetTargetLanguages();
                            res = true;
                        }
                    }
                }
                if (!res)
                {
                    // Не нашли язык, создаём
                    UserLanguage nul = new UserLanguage()
                    {
                        LanguageID = (int)lang,
                        SyllablesColorTypeID = (int)syllablesColorType,
                        ReadingLevel = readingLevel,
                        IsEnabled = CurrentUser.InstitutionID < 1,
                        IsLevelUp = !BaseViewModel.IsSchoolAccount,
                        IsReadingRequired = false,
                        IsListeningRequired = true,
                        IsRecordingRequired = false
                    };
                    EvdeLixClient client = new EvdeLixClient();
                    client.WriteUserLanguage(nul);
                    User.AddLanguage(nul);
                    if (User.SetSyllablesColorTypeForLanguage(lang, syllablesColorType))
                    {
                        ResetTargetLanguages();
                    }
                    _currentSyllablesColorType = SyllablesColorType.NotSet;
                    res = true;
                }
                if (res)
                {
                    Task.Run(() =>
                    {
                        if (Reachability.IsOnline())
                        {
                            Save(false);
                        }
                    });
                }
                return res;
            }
            catch (Exception ex)
            {
                LogMessage("SetSyllablesColorTypeForLanguage err:" + ex.Message, LogVerbosity.Error);
                return false;
            }
        }

        /// <summary>
        /// Returns the colouring of the last record for lang, cast straight from its stored ID;
        /// with no record it returns NotSet.
        /// </summary>
        public SyllablesColorType GetSyllablesColorTypeForLanguage(Language lang)
        {
            _currentSyllablesColorType = SyllablesColorType.NotSet;
            foreach (IUserLanguage ul in User.GetLanguages())
            {
                if (ul.LanguageID == (int)lang)
                {
                    _currentSyllablesColorType = (SyllablesColorType)ul.SyllablesColorTypeID;
                }
            }

            return _currentSyllablesColorType;
        }

        /// <summary>
        /// Delegates to BelveDexUser, passing true as the second argument only outside school
        /// accounts.
        /// </summary>
        public bool EnableDisableLanguage(Language lang)
        {
            return ((BelveDexUser)User).EnableDisableLanguage(lang, !IsSchoolAccount);
        }

        /// <summary>
        /// Read-only limits of 29 and 49 characters for the name fields; Validate here checks only
        /// for blank names, not for length.
        /// </summary>
        public static int FirstnameMaxLength { get; } = 29;
        public static int LastnameMaxLength { get; } = 49;

        /// <summary>
        /// Checks CurrentUser rather than User. The user counts as approved when there is no
        /// current school, or when neither the school nor the signed-in user has a positive
        /// institution ID. Otherwise the signed-in user's Status must be -1 or 1.
        /// </summary>
        public bool IsUserApprovedOrInvitedForSchool()
        {
            if (CurrentSchool == null || (CurrentSchool.ID < 1 && CurrentUser.InstitutionID < 1))
            {
                return true;
            }
            return (CurrentUser.Status == -1 || CurrentUser.Status == 1);
        }

        /// <summary>
        /// True when EvdeLixClient.ReferenceDictionaries holds a class for User in the current
        /// class's language; the static overload below does the same for any user ID.
        /// </summary>
        public bool IsUserInCurrentClassLanguage => LanguageClass(CurrentClassViewModel.Language) != null;

        public bool IsUserInClassLanguage(Language lang) => LanguageClass(lang) != null;

        public static bool IsUserInClassLanguage(Language lang, int userID) => LanguageClass(lang, userID) != null;

        public bool IsStudentInTeacherClasses(int teacherId, int studentId)
        {
            return EvdeLixClient.ReferenceDictionaries.IsStudentInTeacherClass(teacherId, studentId);
        }

        /// <summary>
        /// An empty string when User has no class in the current class's language.
        /// </summary>
        public string CurrentLanguageClassName
        {
            get
            {
                var schoolClass = LanguageClass(CurrentClassViewModel.Language);
                if (schoolClass != null)
                {
                    return schoolClass.ClassName;
                }
                else return "";
            }
        }

        public ISchoolClass LanguageClass(Language lang)
        {
            ISchoolClass schoolClass = EvdeLixClient.ReferenceDictionaries.GetStudentClassByLanguage(lang, User.ID);
            return schoolClass;
        }

        public static ISchoolClass LanguageClass(Language lang, int userID)
        {
            ISchoolClass schoolClass = EvdeLixClient.ReferenceDictionaries.GetStudentClassByLanguage(lang, userID);
            return schoolClass;
        }

        public static ISchoolClass LanguageClassByUser(Language lang, IBelvedexUser user)
        {
            ISchoolClass schoolClass = EvdeLixClient.ReferenceDictionaries.GetStudentClassByLanguage(lang, user.ID);
            return schoolClass;
        }

        /// <summary>
        /// True when the user has no class in lang, when no class is selected, or when the selected
        /// class is the user's own class. It is false only when the user belongs to a class
        /// different from the one selected.
        /// </summary>
        public static bool IsDraggable(Language lang, IBelvedexUser user)
        {
            ISchoolClass schoolClass = LanguageClassByUser(lang, user);
            return schoolClass == null || (CurrentClassViewModel == null 
                || CurrentClassViewModel.Class == null 
                || CurrentClassViewModel.Class.ID == schoolClass.ID);
        }

        /// <summary>
        /// Tries every Language value once, since Distinct drops enum members that share a number,
        /// and collects the class found for each. The list therefore holds at most one class per
        /// language, in enum order.
        /// </summary>
        public static List<ISchoolClass> GetClasses(IBelvedexUser user)
        {
            List<ISchoolClass> schoolClasses = new List<ISchoolClass>();
            foreach (var lang in Enum.GetValues(typeof(Language)).Cast<Language>().Distinct())
            {
                ISchoolClass schoolClass = LanguageClassByUser((Language) lang, user);
                if (schoolClass != null)
                {
                    schoolClasses.Add(schoolClass);
                }
            }
            return schoolClasses;
        }

        /// <summary>
        /// Turns each class from GetClasses into its language code through
        /// LanguageStripViewModel.LanguageCodeByID, keeping the same order.
        /// </summary>
        public static List<string> GetStudyLanguages(IBelvedexUser user)
        {
            List<string> listLanguages = new List<string>();
            foreach (ISchoolClass schoolClass in GetClasses(user))
            {
                listLanguages.Add(LanguageStripViewModel.LanguageCodeByID(schoolClass.LanguageID));
            }

            return listLanguages;
        }

        /// <summary>
        /// Returns false without calling the server when IsUserLastAdmin holds; otherwise the
        /// result is whatever the server reports for the block request.
        /// </summary>
        public bool AdminBlockUser()
        {
            if (!IsUserLastAdmin())
            {
                EvdeLixClient proxy = new EvdeLixClient();
                return proxy.AdminBlockUser(CurrentUser, User);
            }
            return false;
        }

        /// <summary>
        /// Uses the same last-admin guard as AdminBlockUser before asking the server to unblock
        /// User.
        /// </summary>
        public bool AdminUnblockUser()
        {
            if (!IsUserLastAdmin())
            {
                EvdeLixClient proxy = new EvdeLixClient();
                return proxy.AdminUnblockUser(CurrentUser, User);
            }
            return false;
        }

        /// <summary>
        /// Uses the same last-admin guard as AdminBlockUser before asking the server to accept
        /// User.
        /// </summary>
        public bool AdminAcceptUser()
        {
            if (!IsUserLastAdmin())
            {
                EvdeLixClient proxy = new EvdeLixClient();
                return proxy.AdminAcceptUser(CurrentUser, User);
            }
            return false;
        }

        /// <summary>
        /// Only the signed-in user acting on their own profile can count as the last admin; for any
        /// other User it returns false at once. Otherwise it reads the adults through SQLiteDAC and
        /// returns true when no adult with a different ID is an admin.
        /// </summary>
        public bool IsUserLastAdmin()
        {
            if (CurrentUser.ID == User.ID)
            {
                List<IBelvedexUser> users = SQLiteDAC.ReadAdults();
                foreach (IBelvedexUser user in users)
                {
                    if (user.IsAdmin && user.ID != CurrentUser.ID)
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Hidden whenever the signed-in user is a child, and also when a non-admin looks at
        /// someone else's profile. An adult sees the button on their own profile, and an admin
        /// adult sees it on every profile.
        /// </summary>
        public bool IsDeleteButtonHidden
        {
            get
            {
                return (CurrentUser.ID != User.ID && !CurrentUser.IsAdmin) || CurrentUser.UserEnumType == UserType.Child;
            }
        }
    
    }
}
