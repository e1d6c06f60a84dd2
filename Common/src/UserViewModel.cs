/*
 * Declares a user-details callback, result codes for saving a user and a user's languages, and the
 * contract of a user edit view model. The view model holds an IBelvedexUser, switches gender,
 * builds display strings, sets per-language reading levels, saves or deletes the user, and
 * accepts, blocks or unblocks users as admin. It also exposes label strings, with InitStrings, and
 * enabled flags for editing and the admin switch.
 */
namespace Common
{
    public delegate void UserDetailsChangedHandler();

    /// <summary>
    /// Values count from 0 in order, so success is 0 and none is 8; the aliases after none reuse
    /// those values rather than adding new ones.
    /// </summary>
    public enum SaveUserResult
    {
        success,
        badFirstname,
        badLastname,
        badAngryMobCall,
        badGender,
        badYearOfBirth,
        disabledLanguages,
        badEmail,
        none,
        // Names the view models of other editions use for the same results.
        OK = success, Ok = success, Error = badAngryMobCall, BadFirstname = badFirstname, BadLastname = badLastname,
        /// <summary>
        /// Two aliases share disabledLanguages, so WrongPassword equals RegisterNoLanguage and one
        /// switch cannot have a case for both.
        /// </summary>
        WrongGender = badGender, BadYearOfBirth = badYearOfBirth, RegisterNoLanguage = disabledLanguages,
        WrongPassword = disabledLanguages
    }
    /// <summary>
    /// Counts from 0 in order, so success is 0 and none is 6.
    /// </summary>
    public enum SaveUserLanguageResult
    {
        success,
        badNeedAtLeastOneLanguage,
        badNotCurrentStudent,
        badNotAdminSave,
        badNullUserLang,
        badNullUser,
        none
    }

    /// <summary>
    /// Extends IGradesViewModel, so implementations also carry its members.
    /// </summary>
    public interface IUserViewModel : IGradesViewModel
    {
      IBelvedexUser User { get; set; }
        IVMRectangle GetFrame(object control);
        void InitStrings();
       int SwitchGender();
        string GetGenderString(bool useShortVersion = false);
        /// <summary>
        /// Defaults to German when no language is passed.
        /// </summary>
        string GetTargetLanguageString(Enums.Language lang = Enums.Language.German);
        string GetInstructionLanguageString(bool useShortVersion = false);
        string GetChildPassword();
        string GetLanguageTitle(Enums.Language lang);
        
        /// <summary>
        /// isInvokeBooksChanged defaults to true, so callers must pass false to opt out.
        /// </summary>
        bool SetReadingLevelForLanguage(Enums.Language lang, int readingLevel, bool isInvokeBooksChanged = true);
        /// <summary>
        /// Reports the outcome as a SaveUserResult; showWarning defaults to false.
        /// </summary>
        SaveUserResult Save(bool showWarning = false);
        string Delete();
        /// <summary>
        /// Pairs with StrLevelChangeWarning and StrLevelChangeContinue, the read-only texts for a
        /// level change.
        /// </summary>
        bool NeedsLevelChangeWarning(int newLevel, Enums.Language lang);
        bool IsDeleteButtonHidden { get; }
        bool AdminAcceptUser();
        bool AdminBlockUser();
        bool AdminUnblockUser();
        /// <summary>
        /// Label strings; some, such as StrSave and StrNavBarTitle, have getters only and cannot be
        /// set through this interface.
        /// </summary>
        string StrSaveBadFirstname { get; set; }
        string StrNoGender { get; set; }
        string StrSaveBadLastname { get; set; }
        string StrSaveError { get; set; }
        string StrFirstname { get; set; }
        string StrLastname { get; set; }
        string StrTargetLang { get; set; }
        string StrGermanLevel { get; set; }
        string StrEnglishLevel { get; set; }
        string StrSpanishLevel { get; set; }
        string StrInstructionsLang { get; set; }
        string StrPassword { get; set; }
        string StrUse { get; set; }
        string StrCurrentClass { get; set; }
        string StrSave { get; }
        string StrSaveShort { get; }
        string StrAdmin { get; }
        string StrDeleteConfirm { get; }
        string StrCurrentGrade { get; set; }
        string StrNavBarTitle { get; }
        string StrChildPasswordTitle { get; set; }
        string StrGeneratePassword { get; set; }
        string StrShowPassword { get; set; }
        string StrHidePassword { get; set; }
        string StrProgress { get; set; }
        string StrCancel { get; set; }
        string StrYearOfBirth { get; }
        string StrYearOfBirthTitle { get; set; }
        string StrBadYearOfBirth { get; }
        string StrLevelChangeWarning { get; }
        string StrLevelChangeContinue { get; }
        string StrLanguageRemoval { get; set; }
        string StrDisabledLanguages { get; set; }
        /// <summary>
        /// Read-only flags for editing and the admin switch; AdminValueChanged takes the switch's
        /// new value.
        /// </summary>
        bool EditUserEnabled { get; }
        bool AdminSwitchEnabled { get; }
        void AdminValueChanged(bool isAdmin);
    }
}
