/*
 * Holds one user's profile, account, bandwidth and reading-progress data as a serializable data
 * contract. Members marked DataMember form the wire shape, and the rest exist only in memory. Most
 * profile setters and every per-language edit except AddLanguage raise UserDetailsChanged after
 * storing the value, while fields such as Email, IsDeleted and the account flags change silently.
 * Per-language settings live in Languages, whose Add replaces any entry with the same LanguageID,
 * and the Set...ForLanguage methods update the matching entry or create one with default flags.
 * Book progress, awards and active days sit in lazily created dictionaries that AddRecording,
 * RemoveRecording and AddActiveDay update, and unset numbers and dates hold int.MinValue,
 * long.MinValue or DateTime.MinValue rather than zero.
 */
using Common;
using Common.AV;
using Common.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Model
{

    [Serializable]
    [DataContract]
    public class BelveDexUser : ModelBase, IBelvedexUser
    { 

        public enum RegistrationStatus { nullreg = 0, FBRegMergedWithExisting = 1, RegistrationAccepted = 2, EmailMatchRejection = 3, FBSuccessfulNewReg = 4, BadEmailAddress = 5 };

        /// <summary>
        /// Fires on every write to the properties that invoke it, even when the new value equals
        /// the old one. With no subscribers, the null-conditional call does nothing.
        /// </summary>
        public event UserDetailsChangedHandler UserDetailsChanged;

        public IStorageBroker StorageBroker
        {
            get
            {
                return _storageBroker;
            }
            set
            {
                _storageBroker = value;
            }
        }


        #region private fields

        /// <summary>
        /// Numeric backing fields start at int.MinValue to mean unset, and string fields start
        /// empty so that the trimming getters have a non-null value to work on.
        /// </summary>
        private int _privcurrentlanguageid = int.MinValue;
        /// <summary>
        /// Bridges units: MonthlyMaxMB counts megabytes while MonthlyBW counts bytes, so UsageRate
        /// and UsageString multiply or divide by this to compare them.
        /// </summary>
        private const int BytesPerMegabyte = 1024 * 1024;
        private UserMedia _photo;
        private RegistrationStatus _regStatus;
        private IStorageBroker _storageBroker;
        /// <summary>
        /// Cleared by GetReadingLevelForLanguage the first time it finds Languages null or empty.
        /// </summary>
        private bool initLanguagesFlag = true;
        private int _privgenderid = int.MinValue;
        private int _privinstructionlanguageid = int.MinValue;
        private int _privavatarid = int.MinValue;
        private string _privemail = "";
        private string _privusername = "";
        private int _privyearofbirth = int.MinValue;
        private string _privphotoname = "";
        private string _privfirstname = "";
        private string _privlastname = "";
        private string _privchildpassword = "";
        private int _privnamedisplayoption = int.MinValue;
        private string _privinstitutionname = "";
        private int _privinstitutionid = int.MinValue;
        private bool _privisusingphoto = false;
        private bool _privisadmin = false;

        /// <summary>
        /// Both dictionaries stay null until the first read of ChildUsers or BooksProgress creates
        /// them.
        /// </summary>
        private Dictionary<int, BelveDexUser> _childUsers = null;
        private Dictionary<int, UserBookProgress> _booksProgress = null;
        #endregion

        #region get/set

        /// <summary>
        /// Forwards to ModelBase.ID so that the data contract carries the base identifier under the
        /// name "ID".
        /// </summary>
        [DataMember(Name = "ID")]
        public int ID { get { return base.ID; } set { base.ID = value; } }
        public string searchStr { get; set; } = "";

        /// <summary>
        /// Chooses which Languages entry ReadingLevelForCurrentLanguage reads.
        /// </summary>
        [DataMember(Name = "CurrentLanguageID")]
        public int CurrentLanguageID
        {
            get { return _privcurrentlanguageid; }
            set
            {
                _privcurrentlanguageid = value;
                UserDetailsChanged?.Invoke();
            }
        }
        public int ReadingLevelForCurrentLanguage
        {
            get
            {
                // Returns -1 when the list is empty, when CurrentLanguageID is not positive (the
                // unset int.MinValue included), or when no entry matches. For example,
                // CurrentLanguageID 2 with entries {1: level 3, 2: level 5} returns 5.
                if (Languages.Count > 0 && CurrentLanguageID > 0)
                {
                    foreach (var userlanguage in Languages)
                    {
                        if (userlanguage.LanguageID == CurrentLanguageID)
                        {
                            return userlanguage.ReadingLevel;
                        }
                    }
                }
                return -1;
            }
        }
        /// <summary>
        /// Returns the live entry, so changes made through it alter this user without raising
        /// UserDetailsChanged. Returns null when nothing matches or the enum value is not positive.
        /// </summary>
        public IUserLanguage GetLanguage(Common.Enums.Language lang)
        {
            if (Languages.Count > 0 && ((int)lang) > 0)
            {
                foreach (var userlanguage in Languages)
                {
                    if (userlanguage.LanguageID == (int)lang)
                    {
                        return userlanguage;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns -1 if the reading level is unknown
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public int GetReadingLevelForLanguage(Common.Enums.Language lang)
        {
            // Only clears the flag and never changes any language data.
            if (initLanguagesFlag)
            {
                // This is just for migration (for now)
                if (Languages == null || Languages.Count==0)
                {
                    initLanguagesFlag = false;
                }
            }

            // Languages must be non-null by this point, because Count is read unconditionally
            // here.
            if (Languages.Count > 0 && ((int)lang) > 0)
            {
                foreach(var userlanguage in Languages)
                {
                    if (userlanguage.LanguageID == (int)lang)
                    {
                        return userlanguage.ReadingLevel;
                    }
                }
            }
            return -1;
        }

        [DataMember(Name = "GenderID")]
        public int GenderID
        {
            get { return _privgenderid; }
            set
            {
                _privgenderid = value;
                UserDetailsChanged?.Invoke();
            }
        }
        [DataMember(Name = "InstructionLanguageID")]
        public int InstructionLanguageID
        {
            get { return _privinstructionlanguageid; }
            set
            {
                _privinstructionlanguageid = value;
                UserDetailsChanged?.Invoke();
            }
        }
        [DataMember(Name = "AvatarID")]
        public int AvatarID
        {
            get { return _privavatarid; }
            set
            {
                _privavatarid = value;
                UserDetailsChanged?.Invoke();
            }
        }
        [DataMember(Name = "IsUsingPhoto")]
        public bool IsUsingPhoto
        {
            get { return _privisusingphoto; }
            set
            {
                _privisusingphoto = value;
                UserDetailsChanged?.Invoke();
            }
        }
        [DataMember(Name = "IsAdmin")]
        public bool IsAdmin
        {
            get { return _privisadmin; }
            set
            {
                _privisadmin = value;
                UserDetailsChanged?.Invoke();
            }
        }
        [DataMember(Name = "IsDeleted")]
        public bool IsDeleted { get; set; }
        public int DeviceID { get; set; }

        public RegistrationStatus RegStatus
        {
            get { return _regStatus; }
            set { _regStatus = value; }
        }

        /// <summary>
        /// Read-only view of the base value under the contract name. Because of new, a
        /// ModelBase-typed reference still reaches the base member.
        /// </summary>
        [DataMember(Name = "IsUpdatedOnServer")]
        public new bool IsUpdatedOnServer { get { return base.IsUpdatedOnServer; } }
        [DataMember(Name = "Email")]
        public string Email
        {
            // Normalized on both write and read: surrounding spaces are removed and letters are
            // lowercased. A null value throws, since the setter calls Trim, and this setter raises
            // no event.
            get { return _privemail.Trim().ToLower(); }
            set { _privemail = value.Trim().ToLower(); }
        }

        [DataMember(Name = "Username")]
        public string Username
        {
            // The value is stored as given and trimmed only on read, so the backing field can keep
            // surrounding spaces.
            get { return _privusername.Trim(); }
            set
            {
                _privusername = value;
                UserDetailsChanged?.Invoke();
            }
        }
        [DataMember(Name = "YearOfBirth")]
        public int YearOfBirth
        {
            get
            {
                // Clamps the value to a floor: any stored year below 1900, including the unset
                // int.MinValue, reads as 1900, while 1985 reads as 1985.
                if (_privyearofbirth >= 1900)
                {
                    return _privyearofbirth;
                }
                return 1900;
            }
            set
            {
                _privyearofbirth = value;
                UserDetailsChanged?.Invoke();
            }
        }

        #region not for serialization
        public UserType UserEnumType
        {
            // Casts the stored int both ways. Only the int UserType is serialized, so this view
            // has no contract member of its own.
            get { return (UserType)UserType; }
            set { UserType = (int)value; }
        }
        public string FullName
        {
            get
            {
                // The joined string is returned untrimmed. Firstname "X" with an empty Lastname
                // gives "X " with a trailing space, and two empty names give " ", which trims to
                // empty, so Email is returned instead.
                string r = Firstname + " " + Lastname;
                return (r.Trim() != "") ? r : Email;
            }
        }
        #endregion

        [DataMember(Name = "PrivateAccountID")]
        public int PrivateAccountID { get; set; } = int.MinValue;
        [DataMember(Name = "Status")]
        public int Status { get; set; } = int.MinValue;
        [DataMember(Name = "UserType")]
        public int UserType { get; set; } = int.MinValue;
        [DataMember(Name = "IsEncryptedLoginUpdated")]
        public bool IsEncryptedLoginUpdated { get; set; }
        public string EncryptedPassword { get; set; } = "";
        [DataMember(Name = "EncryptedLoginPassword")]
        public string EncryptedLoginPassword { get; set; } = "";
        [DataMember(Name = "HashedQR")]
        public string HashedQR { get; set; } = "";
        public DateTime TokenExpiryDT { get; set; } = DateTime.MinValue;
        [DataMember(Name = "OneWayPW")]
        public string OneWayPW { get; set; } = "";
        [DataMember(Name = "OneWayCode")]
        public string OneWayCode { get; set; } = "";
        public int PasswordUpdate { get; set; } = int.MinValue;
        [DataMember(Name = "IsAmbiguous")]
        public new bool IsAmbiguous { get; set; }
        [DataMember(Name = "IsCapitalizedText")]
        public new bool IsCapitalizedText { get; set; }
        [DataMember(Name = "IsPartnerUser")]
        public new bool IsPartnerUser { get; set; }
        [DataMember(Name = "PartnerID")]
        public int PartnerID { get; set; } = int.MinValue;
        public int AdultID { get; set; } = int.MinValue;
        public int SignUpPlatformID { get; set; } = int.MinValue;
        public string RegIPAddress { get; set; } = "";
        public string PWResetCode { get; set; } = "";
        public string ConfirmationCode { get; set; } = "";
        [DataMember(Name = "InvitationCode")]
        public string InvitationCode { get; set; } = "";
        public string ChangeRequest { get; set; } = "";
        [DataMember(Name = "SubscriptionEndDT")]
        public DateTime SubscriptionEndDT { get; set; } = DateTime.MinValue;
        public int PhotoReturnType { get; set; } = int.MinValue;
        [DataMember(Name = "CountryID")]
        public int CountryID { get; set; } = int.MinValue;
        [DataMember(Name = "MonthlyMaxMB")]
        public long MonthlyMaxMB { get; set; } = long.MinValue;
        public DateTime NextBWRefreshDT { get; set; } = DateTime.MinValue;
        [DataMember(Name = "MonthlyBW")]
        public long MonthlyBW { get; set; } = long.MinValue;
        /// <summary>
        /// Gives bytes used divided by the allowance in bytes. For example, MonthlyBW 536870912 and
        /// MonthlyMaxMB 2048 give 536870912 / 2147483648 = 0.25. A zero allowance yields float
        /// Infinity, or NaN when usage is also zero, rather than an exception.
        /// </summary>
        public float UsageRate { get { return MonthlyBW / (float)(MonthlyMaxMB * BytesPerMegabyte); } }
        public string UsageString
        {
            get
            {
                long mm = MonthlyMaxMB;
                long nm = MonthlyBW;
                string currstr = "";
                string currstr2 = "";
                // A non-positive allowance, which includes the unset long.MinValue, produces an
                // empty string.
                if (mm > 0)
                {
                    // The allowance switches to gigabytes above 1023 MB using integer division, so
                    // 1536 shows "1 GB" and 1023 shows "1023 MB".
                    if (mm > 1023)
                        currstr = (mm / 1024).ToString() + " GB";
                    else
                        currstr = (mm).ToString() + " MB";

                    // Used bytes above 1 GiB are shown in GB and anything else in MB, rounded to
                    // two decimals and formatted with the current culture. For example, 536870912
                    // bytes against 2048 MB gives "Monthly Usage: 512 MB of 2 GB".
                    if (nm > 1024 * 1024 * 1024)
                        currstr2 = Math.Round((decimal)(nm * 1.0f / (1024 * 1024 * 1024)), 2).ToString() + " GB of ";
                    else
                        currstr2 = Math.Round((decimal)(nm * 1.0f / BytesPerMegabyte), 2).ToString() + " MB of ";
                    // Each read of UsageString writes the used-amount text to LogWriter.
                    LogWriter.LogMessage("currstr " + currstr2);

                    return "Monthly Usage: " + currstr2 + currstr;
                }
                else
                {
                    return "";
                }
            }
        }
        public DateTime CreatedDT { get; set; } = DateTime.MinValue;
        [DataMember(Name = "LastLoginDT")]
        public DateTime LastLoginDT { get; set; } = DateTime.MinValue;
        [DataMember(Name = "CountryIDMob")]
        public string CountryIDMob
        {
            // Gives the string form of CountryID. The setter discards its input, so deserializing
            // this member never changes CountryID, which arrives through its own member.
            get { return CountryID.ToString(); }
            set
            {
            }
        }
        [DataMember(Name = "PhotoName")]
        public string PhotoName
        {
            get { return _privphotoname.Trim(); }
            set
            {
                // Trimmed on both write and read, and a null value throws.
                _privphotoname = value.Trim();
                UserDetailsChanged?.Invoke();
            }
        }
        [DataMember(Name = "IsProfilePhotoOutdatedMob")]
        public bool IsProfilePhotoOutdatedMob { get; set; }
        [DataMember(Name = "LastUpdatedDT")]
        public new DateTime LastUpdatedDT
        {
            get { return base.LastUpdatedDT; }
            set { base.LastUpdatedDT = value; }
        }
        [DataMember(Name = "IsClientUpdateProfileInfoNeeded")]
        public bool IsClientUpdateProfileInfoNeeded { get; set; }
        public string LastUpdatedDateString
        {
            // Formats with the current culture. Writes are ignored.
            get { return LastUpdatedDT.ToString(); }
            set
            {
            }
        }
        [DataMember(Name = "IsConfirmed")]
        public bool IsConfirmed { get; set; }
        /// <summary>
        /// True when either name is non-empty after trimming. An Email alone does not count.
        /// </summary>
        public bool IsRegistered { get { return Firstname.Trim() != "" || Lastname.Trim() != ""; } }
        public bool IsBlocked { get; set; }
        [DataMember(Name = "IsChildPWDisabled")]
        public bool IsChildPWDisabled { get; set; }
        /// <summary>
        /// True only for a positive PrivateAccountID, so zero and the unset int.MinValue both read
        /// as false.
        /// </summary>
        public bool IsPrivateAccount { get { return PrivateAccountID > 0; } }

        [DataMember(Name = "Firstname")]
        public string Firstname
        {
            get { return _privfirstname.Trim(); }
            set
            {
                // Pipe characters become spaces on write, and surrounding spaces are trimmed on
                // read. Lastname and ChildPassword follow the same rule, and a null value throws
                // because Replace is called on it.
                _privfirstname = value.Replace('|', ' ');
                UserDetailsChanged?.Invoke();
            }
        }
        [DataMember(Name = "Lastname")]
        public string Lastname
        {
            get { return _privlastname.Trim(); }
            set
            {
                _privlastname = value.Replace('|', ' ');
                UserDetailsChanged?.Invoke();
            }
        }
        [DataMember(Name = "ChildPassword")]
        public string ChildPassword
        {
            get { return _privchildpassword.Trim(); }
            set
            {
                _privchildpassword = value.Replace('|', ' ');
                UserDetailsChanged?.Invoke();
            }
        }
        /// <summary>
        /// Always returns FullName. NameDisplayOption is not consulted.
        /// </summary>
        public string DisplayName { get { return FullName; } }
        public int NameDisplayOption
        {
            get { return _privnamedisplayoption; }
            set
            {
                _privnamedisplayoption = value;
                UserDetailsChanged?.Invoke();
            }
        }
        [DataMember(Name = "InstitutionName")]
        public string InstitutionName
        {
            get { return _privinstitutionname.Trim(); }
            set
            {
                // Stored as given and trimmed only on read.
                _privinstitutionname = value;
                UserDetailsChanged?.Invoke();
            }
        }
        [DataMember(Name = "InstitutionID")]
        public int InstitutionID
        {
            get { return _privinstitutionid; }
            set {
                // New language entries created by the Set...ForLanguage methods take IsLevelUp =
                // InstitutionID < 1, so the unset int.MinValue yields true and an ID of 7 yields
                // false.
                _privinstitutionid = value;
                UserDetailsChanged?.Invoke();
            }
        }
        public int PasswordFailureCnt { get; set; } = int.MinValue;
        public DateTime PasswordFailureCntUpdatedDt { get; set; } = DateTime.MinValue;
        #endregion

        #region IUserDetails

        /// <summary>
        /// Deletes disabled languages from added languages, (but not older disabled ones).
        /// </summary>
        public void DeleteDisabledLanguages(List<IUserLanguage> lstPrevious)
        {
            // Only adult users are affected. Any other UserType leaves Languages untouched.
            if (UserEnumType == Common.Enums.UserType.adultuser)
            {
                // Iterates over a ToList snapshot so that removing from Languages does not break
                // the enumeration.
                foreach (UserLanguage l in Languages.ToList())
                {
                    // For a negative ID, every disabled entry is removed, and lstPrevious is not
                    // consulted.
                    if (ID < 0)
                    {
                        if (!l.IsEnabled)
                        {
                            Languages.Remove(l);
                        }
                    }
                    else
                    {
                        // Otherwise a disabled entry is removed only when lstPrevious has no entry
                        // with that LanguageID, so languages that were already disabled keep their
                        // entries. lstPrevious must be non-null on this path.
                        if (!l.IsEnabled && lstPrevious.FirstOrDefault(x => x.LanguageID == l.LanguageID) == null)
                        {
                            Languages.Remove(l);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a new list holding the same entry objects: adding to or removing from the result
        /// leaves Languages unchanged, but editing an entry changes it. GetSchools works the same
        /// way for Schools.
        /// </summary>
        public List<IUserLanguage> GetLanguages()
        {
            List<IUserLanguage> lst = new List<IUserLanguage>();
            foreach(UserLanguage lang in Languages)
            {
                lst.Add(lang);
            }
            return lst;
        }
        public List<ISchoolUser> GetSchools()
        {
            List<ISchoolUser> lst = new List<ISchoolUser>();
            foreach (SchoolUser school in Schools)
            {
                lst.Add(school);
            }
            return lst;
        }
        public bool EnableDisableLanguage(Common.Enums.Language lang, bool isLevelUp)
        {
            foreach (UserLanguage lang2 in Languages)
            {
                if (lang2.LanguageID == (int)lang)
                {
                    // IsLevelUp is set only for an entry at reading level 1 when isLevelUp is
                    // true, and this method never resets it to false.
                    if (lang2.ReadingLevel == 1 && isLevelUp)
                    {
                        lang2.IsLevelUp = true;
                    }
                    // A matching entry has its IsEnabled flag toggled rather than set. When no
                    // entry matches, a new enabled entry at level 1 is appended below. The method
                    // returns true in both cases.
                    lang2.IsEnabled = !lang2.IsEnabled;

                    UserDetailsChanged?.Invoke();
                    return true;
                }
            }
            Languages.Add(new UserLanguage() { IsLevelUp = (isLevelUp), IsEnabled = true, UserID = ID, LanguageID = (int)lang, ReadingLevel = 1, IsBlocked = false, IsReadingRequired = false, IsListeningRequired = true, IsRecordingRequired = false});
            UserDetailsChanged?.Invoke();
            return true;
        }

        public bool SetReadingLevelForLanguage(Common.Enums.Language lang, int readingLevel)
        {
            foreach (UserLanguage lang2 in Languages)
            {
                if (lang2.LanguageID == (int)lang)
                {
                    // Updates the first matching entry in place.
                    lang2.ReadingLevel = readingLevel;
                    UserDetailsChanged?.Invoke();
                    return true;
                }
            }
            // When no entry exists, a negative level adds nothing, yet the event still fires and
            // the method still returns true.
            if (readingLevel >= 0)
                Languages.Add(new UserLanguage() { UserID = ID, LanguageID = (int)lang, ReadingLevel = readingLevel, IsLevelUp = (InstitutionID < 1), IsReadingRequired = false, IsListeningRequired = true, IsRecordingRequired = false });
            UserDetailsChanged?.Invoke();
            return true;
        }

        public bool SetAssesmentTestForLanguage(Common.Enums.Language lang, int assessedLevel, DateTime assessedDT, bool isAssessmentTestNeeded = false)
        {
            foreach (UserLanguage lang2 in Languages)
            {
                if (lang2.LanguageID == (int)lang)
                {
                    lang2.AssessedLevel = assessedLevel;
                    lang2.AssessedDT = assessedDT;
                    lang2.IsAssessmentTestNeeded = isAssessmentTestNeeded;
                    UserDetailsChanged?.Invoke();
                    return true;
                }
            }
            // When no entry matches, a new one is created at reading level 1 carrying the
            // assessment values.
            Languages.Add(new UserLanguage() { LanguageID = (int)lang, ReadingLevel = 1, IsLevelUp = (InstitutionID < 1), IsReadingRequired = false, IsListeningRequired = true, IsRecordingRequired = false, AssessedLevel = assessedLevel, AssessedDT = assessedDT, IsAssessmentTestNeeded = isAssessmentTestNeeded});
            UserDetailsChanged?.Invoke();
            return true;
        }

        public bool SetIsAssessmentTestNeeded(Common.Enums.Language lang, bool isAssessmentTestNeeded)
        {
            foreach (UserLanguage lang2 in Languages)
            {
                if (lang2.LanguageID == (int)lang)
                {
                    lang2.IsAssessmentTestNeeded = isAssessmentTestNeeded;
                    UserDetailsChanged?.Invoke();
                    return true;
                }
            }
            Languages.Add(new UserLanguage() { LanguageID = (int)lang, ReadingLevel = 1, IsLevelUp = InstitutionID < 1, IsReadingRequired = false, IsListeningRequired = true, IsRecordingRequired = false, IsAssessmentTestNeeded = isAssessmentTestNeeded});
            UserDetailsChanged?.Invoke();
            return true;
        }

        public bool SetFontForLanguage(Common.Enums.Language lang, Font font)
        {
            // A negative enum value is rejected without change. Otherwise the matching entry is
            // updated, or a new level-1 entry is created.
            if ((int)font < 0)
            {
                return false;
            }
            foreach (UserLanguage lang2 in Languages)
            {
                if (lang2.LanguageID == (int)lang)
                {
                    lang2.FontID = (int)font;
                    UserDetailsChanged?.Invoke();
                    return true;
                }
            }
            Languages.Add(new UserLanguage() { UserID = ID, FontID = (int)font, LanguageID = (int)lang, ReadingLevel = 1, IsLevelUp = (InstitutionID < 1), IsReadingRequired = false, IsListeningRequired = true, IsRecordingRequired = false});
            UserDetailsChanged?.Invoke();
            return true;
        }
        public bool SetSyllablesColorTypeForLanguage(Common.Enums.Language lang, SyllablesColorType syllablesColorType)
        {
            // Uses the same negative-value guard and update-or-create steps as SetFontForLanguage.
            if ((int)syllablesColorType < 0)
            {
                return false;
            }
            foreach (UserLanguage lang2 in Languages)
            {
                if (lang2.LanguageID == (int)lang)
                {
                    lang2.SyllablesColorTypeID = (int)syllablesColorType;
                    UserDetailsChanged?.Invoke();
                    return true;
                }
            }
            Languages.Add(new UserLanguage() { UserID = ID, LanguageID = (int)lang, ReadingLevel = 1,  IsLevelUp = (InstitutionID < 1), IsReadingRequired = false, IsListeningRequired = true, IsRecordingRequired = false, SyllablesColorTypeID = (int)syllablesColorType});
            UserDetailsChanged?.Invoke();
            return true;
        }
        public bool AddLanguage(IUserLanguage language)
        {
            foreach (UserLanguage lang in Languages)
            {
                // Returns false and leaves the existing entry in place when the LanguageID is
                // already present.
                if (lang.LanguageID == language.LanguageID)
                {
                    return false;
                }
            }
            // Mutates the argument by setting its UserID to this user's ID before adding it. No
            // UserDetailsChanged is raised.
            language.UserID = ID;
            Languages.Add(language as UserLanguage);
            return true;
        }
        public int MigratedID { get; set; } = int.MinValue;
        #endregion
        #region userbookrecordings

        public Dictionary<int, Dictionary<int, RecMetaData>> BookRecordings { get; set; }
        #endregion

        /// <summary>
        /// Getter-only and lazily created, so callers add or remove children directly on the
        /// returned dictionary.
        /// </summary>
        public Dictionary<int, BelveDexUser> ChildUsers
        {
            get
            {
                if (_childUsers == null)
                {
                    _childUsers = new Dictionary<int, BelveDexUser>();
                }
                return _childUsers;
            }
        }
        [DataMember(Name = "LazyLoadingDisabled")]
        public bool LazyLoadingDisabled { get; set; } = false;

        [DataMember(Name = "BooksProgress")]
        public Dictionary<int, UserBookProgress> BooksProgress
        {
            get
            {
                if (_booksProgress == null)
                {
                    _booksProgress = new Dictionary<int, UserBookProgress>();
                }
                return _booksProgress;

            }
            // Stamps ProgressUpdated with the current UTC time only when the assigned dictionary
            // has at least one key. Assigning null is allowed, and the next read then returns a
            // fresh empty dictionary. Changes made through AddRecording do not update the stamp.
            set {
                _booksProgress = value;
                if (_booksProgress != null && _booksProgress.Keys != null && _booksProgress.Keys.Count > 0)
                {
                    ProgressUpdated = System.DateTime.UtcNow;
                }
            }
        }
        public void AddRecording(IRecMetaData rmd)
        {
            // Recordings belonging to another user are ignored silently.
            if (ID != rmd.UserID)
            {
                return;
            }

            // Creates the book's progress entry on demand so that RecordedPage always has a
            // target.
            if (!BooksProgress.ContainsKey(rmd.BookID))
            {
                BooksProgress.Add(rmd.BookID, new UserBookProgress());
            }
            BooksProgress[rmd.BookID].RecordedPage(rmd.PageIndex);
        }

        public void RemoveRecording(IRecMetaData rmd)
        {
            if (ID != rmd.UserID)
            {
                return;
            }

            // Creates an entry even for a removal so that DeleteRecording always has a target.
            if (!BooksProgress.ContainsKey(rmd.BookID))
            {
                BooksProgress.Add(rmd.BookID, new UserBookProgress());
            }
            BooksProgress[rmd.BookID].DeleteRecording(rmd.PageIndex);
            //Delete all awards
            if (rmd.PageIndex < 0)
            {
                BooksProgress[rmd.BookID].UserAwards.Clear();
            }
            else
            {
                // Only the first award in rmd.IAwards is considered. The first user award with the
                // same RecordingID is removed, and nothing happens when none matches. IAwards must
                // be non-null.
                if (rmd.IAwards.Any())
                {
                    RecordingAward award = BooksProgress[rmd.BookID].UserAwards.FirstOrDefault(x => x.RecordingID == rmd.IAwards[0].RecordingID);
                    if (award != null)
                    {
                        BooksProgress[rmd.BookID].UserAwards.Remove(award);
                    }
                }
            }
        }

        [DataMember(Name = "Progress")]
        public UserProgressTotal Progress { get; set; }

        /// <summary>
        /// Lazily created. The setter accepts null, and the next read replaces it with an empty
        /// dictionary.
        /// </summary>
        [DataMember(Name = "ProgressByLanguage")]
        public Dictionary<int, UserProgressTotal> ProgressByLanguage
        {
            get
            {
                if (_progressByLanguage == null)
                {
                    _progressByLanguage = new Dictionary<int, UserProgressTotal>();
                }
                return _progressByLanguage;
            }
            set
            {
                _progressByLanguage = value;
            }
        }

        /// <summary>
        /// Maps a language ID to that language's active days, keyed by UTC-labelled midnight. The
        /// getter creates the dictionary on first use.
        /// </summary>
        public Dictionary<int, Dictionary<DateTime, ActiveDay>> ActiveDayDict
        {
            get {
                if (_activeDayDict == null)
                {
                    _activeDayDict = new Dictionary<int, Dictionary<DateTime, ActiveDay>>();
                }
                return _activeDayDict; 
            }
        }
        /// <summary>
        /// OK to call from any user state
        /// </summary>
        /// <param name="languageID"></param>
        /// <param name="datetime"></param>
        public bool AddActiveDay(int languageID, DateTime datetime)
        {
            if (!ActiveDayDict.Keys.Contains(languageID))
            {
                ActiveDayDict.Add(languageID,new Dictionary<DateTime, ActiveDay>());
            }
            // Keeps only the calendar date as read from the given value's own clock and labels it
            // UTC without converting. A 23:30 local time therefore counts for that same local day.
            DateTime creationTimeUTC = DateTime.SpecifyKind(new DateTime(datetime.Year, datetime.Month, datetime.Day), DateTimeKind.Utc);
            // Allows one record per language per day: a repeat for the same day returns false and
            // changes nothing.
            if (ActiveDayDict[languageID].ContainsKey(creationTimeUTC))
            {
                return false;
            }
            ActiveDayDict[languageID].Add(creationTimeUTC, new ActiveDay() { UserID = ID, LoginDay = creationTimeUTC, LanguageID = languageID});
            return true;
        }

        public IUserState State { get; set; } = new UserState();
        [DataMember(Name = "Languages")]
        public UserLanguageList Languages { get; set; } = new UserLanguageList();
        [DataMember(Name = "Schools")]
        public List<SchoolUser> Schools { get; set; } = new List<SchoolUser>();
        [DataMember(Name = "Classes")]
        public List<SchoolClass> Classes { get; set; } = new List<SchoolClass>();
        public bool _booksProgressFlag = true;
        public DateTime ProgressUpdated { get; set; } = DateTime.MinValue;
        private Dictionary<int, UserProgressTotal> _progressByLanguage;
        private Dictionary<int, Dictionary<DateTime, ActiveDay>> _activeDayDict;  //keyed by Language, DateTime

        public bool IgnoreSerializeProgress { get; set; }
        private bool WebAppSerializationCondition { get { return (!Constants.IsWebApp && !IgnoreSerializeProgress); } }
        [DataMember(Name = "ConstellationID")]
        public int ConstellationID { get; set; } = int.MinValue;
        public int HomeConstellationID { get; set; } = int.MinValue;
    }



    /// <summary>
    /// Its Add hides List.Add rather than overriding it, so the replace-by-LanguageID rule applies
    /// only through a UserLanguageList-typed reference. Calls through List&lt;UserLanguage&gt;,
    /// AddRange or Insert bypass it.
    /// </summary>
    public class UserLanguageList : List<UserLanguage>
    {
        public void Add(UserLanguage item)
        {
            int index_to_delete = -1;
            // Finds the first entry with the same LanguageID and replaces it in place, keeping its
            // position, or appends the item when none matches. For example, IDs [1, 3] plus a new
            // 3 leave [1, 3] holding the new object at index 1, while adding 5 gives [1, 3, 5].
            for (int ctr = 0, total = Count; ctr < total; ctr++)
            {
                if (this[ctr].LanguageID == item.LanguageID)
                {
                    index_to_delete = ctr;
                    break;
                }
            }
            if (index_to_delete > -1)
            {
                this[index_to_delete] = item;
            }
            else
            {
                base.Add(item);
            }
        }
    }
}
