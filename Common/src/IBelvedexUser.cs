/*
 * Defines the contract for a user account as the rest of the program sees it: identity and login
 * fields, country, institution, partner and language IDs, account flags, per-language reading
 * settings, recordings and a saved state. Most members are plain settable properties, while
 * FullName, DisplayName, ReadingLevelForCurrentLanguage, IsPrivateAccount and IsRegistered are
 * read-only. Reading level, font, syllable colouring and assessment data are set per
 * Enums.Language through methods rather than properties, and the setters report a bool result.
 * Listeners subscribe to UserDetailsChanged for changes to the account details.
 */
using System;
using System.Collections.Generic;
using Common.AV;

namespace Common {
    public interface IBelvedexUser {
        /// <summary>
        /// A teacher's Status. The numbers are those the user list labels: 1 no label, -1
        /// invited, -2 pending.
        /// </summary>
        public enum TeacherStatus { ACTIVE = 1, INVITED = -1, PENDING = -2, DEACTIVATED = -3 }

		event UserDetailsChangedHandler UserDetailsChanged;

        int ID { get; set; }
        int CountryID { get; set; }
        int ConstellationID { get; set; }
        int HomeConstellationID { get; set; }
        Enums.UserType UserEnumType { get; set; }
        int CurrentLanguageID { get; set; }
        int InstitutionID { get; set; }
        int InstructionLanguageID { get; set; }
        int AvatarID { get; set; }
        int PartnerID { get; set; }
        int GenderID { get; set; }
        /// <summary>
        /// A plain int, so TeacherStatus values must be cast to and from it; a teacher's status is
        /// stored here as 1, -1, -2 or -3.
        /// </summary>
        int Status { get; set; }
        int YearOfBirth { get; set; }
        int PrivateAccountID { get; set; }
        string ChildPassword { get; set; }
        string Firstname { get; set; }
        string Lastname { get; set; }
        string FullName { get; }
        string DisplayName { get; }
        string InstitutionName { get; set; }
        string InvitationCode { get; set; }
        string Email { get; set; }
        string Username { get; set; }
        string EncryptedPassword { get; set; }
        string EncryptedLoginPassword { get; set; }
        /// <summary>
        /// Read-only; there is no setter, and levels for a named language go through
        /// GetReadingLevelForLanguage and SetReadingLevelForLanguage.
        /// </summary>
        int ReadingLevelForCurrentLanguage { get; }
        DateTime LastUpdatedDT { get; set; }
        DateTime LastLoginDT { get; set; }
        bool IsPrivateAccount { get; }
        bool IsUsingPhoto { get; set; }
        bool IsConfirmed { get; set; }
        bool IsRegistered { get; }
        bool IsChildPWDisabled { get; set; }
        bool IsAmbiguous { get; set; }
        bool IsCapitalizedText { get; set; }
        bool IsAdmin { get; set; }
        bool IsPartnerUser { get; set; }
        DateTime ProgressUpdated { get; set; }
        /// <summary>
        /// Receives the earlier language list as its argument rather than reading it from the user.
        /// </summary>
        void DeleteDisabledLanguages(List<IUserLanguage> lstPrevious);
        List<IUserLanguage> GetLanguages();
        List<ISchoolUser> GetSchools();
        /// <summary>
        /// AddLanguage and the SetXForLanguage methods below all return bool, so callers get a
        /// success result instead of an exception contract.
        /// </summary>
        bool AddLanguage(IUserLanguage language);
        bool SetReadingLevelForLanguage(Enums.Language lang, int readingLevel);
        bool SetFontForLanguage(Enums.Language lang, Enums.Font font);
        bool SetSyllablesColorTypeForLanguage(Enums.Language lang, Enums.SyllablesColorType syllablesColorType);
        int GetReadingLevelForLanguage(Enums.Language lang);
        /// <summary>
        /// AddRecording and RemoveRecording take the same IRecMetaData type and return nothing, so
        /// callers get no result back.
        /// </summary>
        void AddRecording(IRecMetaData rmd);
        void RemoveRecording(IRecMetaData rmd);
        IUserState State { get; set; }

        IUserLanguage GetLanguage(Enums.Language lang);
        /// <summary>
        /// Callers that leave out isAssessmentTestNeeded pass false, so the flag is cleared unless
        /// asked for; SetIsAssessmentTestNeeded changes the flag alone.
        /// </summary>
        bool SetAssesmentTestForLanguage(Enums.Language lang, int assessedLevel, DateTime assessedDT, bool isAssessmentTestNeeded = false);
        bool SetIsAssessmentTestNeeded(Enums.Language lang, bool isAssessmentTestNeeded);
    }
}
