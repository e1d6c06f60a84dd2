/*
 * Holds one flat set of public string constants that the names present as keys for user-facing
 * text. There is no logic, shared state or call order; every member is a compile-time constant
 * read through the type name. Keys are grouped loosely by a screen or feature prefix, often ending
 * in VM and an underscore, but one prefix can appear in several places, so the order in the file
 * says nothing about grouping. Each constant's value repeats its identifier letter for letter,
 * except for the three legal-page entries marked further down. Because C# copies const values into
 * every assembly that reads them, changing a value only takes effect in callers after they are
 * rebuilt.
 */
namespace Common;

/// <summary>
/// The class is an ordinary public class, not a static one, but it has no instance members, so an
/// instance gives nothing. C# const fields are implicitly static and cannot be reached through an
/// instance reference, so every member is read as LocalizationKeys.name. Const strings are also
/// allowed as switch case labels and attribute arguments, which is not true of static readonly
/// fields. Changing these members to static readonly would therefore break any such use.
/// </summary>
public class LocalizationKeys
{
    /// <summary>
    /// Steps one to three of the schools introduction each pair a Title key with a Description key,
    /// but step four has only Title keys: a plain one and variants marked b and c. A caller that
    /// builds "introduction_schoolsStep" + n + "Description" finds a constant for n = 1, 2 or 3.
    /// For n = 4 it finds none.
    /// </summary>
    public const string introduction_schoolsStep1Title = "introduction_schoolsStep1Title";
    public const string introduction_schoolsStep1Description = "introduction_schoolsStep1Description";
    public const string introduction_schoolsStep2Title = "introduction_schoolsStep2Title";
    public const string introduction_schoolsStep2Description = "introduction_schoolsStep2Description";
    public const string introduction_schoolsStep3Title = "introduction_schoolsStep3Title";
    public const string introduction_schoolsStep3Description = "introduction_schoolsStep3Description";
    public const string introduction_schoolsStep4Title = "introduction_schoolsStep4Title";
    public const string introduction_schoolsStep4bTitle = "introduction_schoolsStep4bTitle";
    public const string introduction_schoolsStep4cTitle = "introduction_schoolsStep4cTitle";
    /// <summary>
    /// This key stands alone between the two introduction blocks and carries no step number, so it
    /// is not reached by any of the numbered step patterns around it.
    /// </summary>
    public const string schoolsFreeTrialSuccess = "schoolsFreeTrialSuccess";
    /// <summary>
    /// The plain "start" key and introduction_start further down are different values and so select
    /// different entries. Replacing one with the other changes which text is read, even if both
    /// happen to be translated the same way.
    /// </summary>
    public const string start = "start";
    /// <summary>
    /// The private introduction follows the same pattern as the schools one. Steps one to three
    /// have a Title and a Description, and step four has only a Title. The with-children step-four
    /// title is a separate alternative key with its own value, not a fifth step.
    /// </summary>
    public const string introduction_privateStep1Title = "introduction_privateStep1Title";
    public const string introduction_privateStep1Description = "introduction_privateStep1Description";
    public const string introduction_privateStep2Title = "introduction_privateStep2Title";
    public const string introduction_privateStep2Description = "introduction_privateStep2Description";
    public const string introduction_privateStep3Title = "introduction_privateStep3Title";
    public const string introduction_privateStep3Description = "introduction_privateStep3Description";
    public const string introduction_privateStep4Title = "introduction_privateStep4Title";
    public const string introduction_withChildrenStep4Title = "introduction_withChildrenStep4Title";
    /// <summary>
    /// Skip and start here share the introduction_ prefix with the step keys but carry no step
    /// number. A lookup that loops over step numbers never reaches them.
    /// </summary>
    public const string introduction_skip = "introduction_skip";
    public const string introduction_start = "introduction_start";
    /// <summary>
    /// Page keys for child onboarding exist for 1, 11 and 2 to 5, plus a key for a page-6 button;
    /// there is no plain page-6 key. Appending a page number n to "onboardingChildPage" matches a
    /// constant only for n in 1 to 5 or n = 11. So for n = 6 the string "onboardingChildPage6" has
    /// no constant here.
    /// </summary>
    public const string onboardingChildPage1 = "onboardingChildPage1";
    public const string onboardingChildPage11 = "onboardingChildPage11";
    public const string onboardingChildPage2 = "onboardingChildPage2";
    public const string onboardingChildPage3 = "onboardingChildPage3";
    public const string onboardingChildPage4 = "onboardingChildPage4";
    public const string onboardingChildPage5 = "onboardingChildPage5";
    public const string onboardingChildPage6Button = "onboardingChildPage6Button";
    /// <summary>
    /// The reset-code mail is split into two numbered body parts and a subject line. Each part is a
    /// separate entry, and this class does not say how the parts are joined or in what order.
    /// </summary>
    public const string emailer_ResetCode1 = "emailer_ResetCode1";
    public const string emailer_ResetCode2 = "emailer_ResetCode2";
    public const string emailer_ResetSubjectLine = "emailer_ResetSubjectLine";
    /// <summary>
    /// The build and version keys use prefixes that differ by one letter, settingslVM and
    /// settingsVM. Each value is matched letter for letter against its own entry, so the two
    /// prefixes cannot be unified by changing only one side.
    /// </summary>
    public const string settingslVM_build = "settingslVM_build";
    public const string settingsVM_version = "settingsVM_version";
    /// <summary>
    /// There are two separate send-by-email message keys, one marked for a single child. This class
    /// holds no rule for choosing between them; the caller decides which one to use.
    /// </summary>
    public const string homeAccessVM_SendByEmailMessage = "homeAccessVM_SendByEmailMessage";
    public const string homeAccessVM_SendByEmailSingleChildMessage = "homeAccessVM_SendByEmailSingleChildMessage";
    public const string homeAccessVM_SendByEmail = "homeAccessVM_SendByEmail";
    public const string homeAccessVM_PrintTable = "homeAccessVM_PrintTable";
    public const string homeAccessVM_ClassAccessWithCode = "homeAccessVM_ClassAccessWithCode";
    public const string homeAccessVM_ScanQRCode = "homeAccessVM_ScanQRCode";
    public const string homeAccessVM_PleaseWait = "homeAccessVM_PleaseWait";
    /// <summary>
    /// Name and Code are short column-style keys. More homeAccessVM keys appear much further down,
    /// so this block is not the whole set for that prefix.
    /// </summary>
    public const string homeAccessVM_Name = "homeAccessVM_Name";
    public const string homeAccessVM_Code = "homeAccessVM_Code";
    /// <summary>
    /// The access-request keys cover a title, content, refresh, private login and denial. Each is
    /// an independent constant, and nothing links them besides the shared prefix.
    /// </summary>
    public const string accessRequestVM_Title = "accessRequestVM_Title";
    public const string accessRequestVM_Content = "accessRequestVM_Content";
    public const string accessRequestVM_Refresh = "accessRequestVM_Refresh";
    public const string accessRequestVM_LoginAsPrivate = "accessRequestVM_LoginAsPrivate";
    public const string accessRequestVM_RequestDenied = "accessRequestVM_RequestDenied";
    /// <summary>
    /// The web registration form fields each get their own key. howmanyStudents and students are
    /// two distinct values, so a question label and a unit label can differ.
    /// </summary>
    public const string schoolsWebRegVM_firstname = "schoolsWebRegVM_firstname";
    public const string schoolsWebRegVM_lastname = "schoolsWebRegVM_lastname";
    public const string schoolsWebRegVM_email = "schoolsWebRegVM_email";
    public const string schoolsWebRegVM_phone = "schoolsWebRegVM_phone";
    public const string schoolsWebRegVM_schoolname = "schoolsWebRegVM_schoolname";
    public const string schoolsWebRegVM_role = "schoolsWebRegVM_role";
    public const string schoolsWebRegVM_howmanyStudents = "schoolsWebRegVM_howmanyStudents";
    public const string schoolsWebRegVM_students = "schoolsWebRegVM_students";
    public const string schoolsWebRegVM_error = "schoolsWebRegVM_error";
    public const string schoolsWebRegVM_success = "schoolsWebRegVM_success";
    /// <summary>
    /// More bookChooserVM keys appear later in the file, after the startVM block. A search limited
    /// to this block misses the space warning and the level-up title and message.
    /// </summary>
    public const string bookChooserVM_NoChildAlert = "bookChooserVM_NoChildAlert";
    public const string bookChooserVM_MentorSignedInAlert = "bookChooserVM_MentorSignedInAlert";
    public const string bookChooserVM_FirstBuyMessage = "bookChooserVM_FirstBuyMessage";
    public const string bookChooserVM_btnStartNow = "bookChooserVM_btnStartNow";
    public const string bookChooserVM_btnOtherLanguages = "bookChooserVM_btnOtherLanguages";
    public const string bookChooserVM_btnTryFree = "bookChooserVM_btnTryFree";
    /// <summary>
    /// These two rating-dialog keys share the baseVM prefix with the general alert keys further
    /// down. The prefix alone does not mark one dialog.
    /// </summary>
    public const string baseVM_RateDlgTitle = "baseVM_RateDlgTitle";
    public const string baseVM_RateDlgMessage = "baseVM_RateDlgMessage";
    /// <summary>
    /// The dashboard keys are lower-case, snake-style suffixes: write, read, my_pages and my_books.
    /// They must be matched in exactly that form.
    /// </summary>
    public const string dashboard_write = "dashboard_write";
    public const string dashboard_read = "dashboard_read";
    public const string dashboard_my_pages = "dashboard_my_pages";
    public const string dashboard_my_books = "dashboard_my_books";
    /// <summary>
    /// "Parent" starts with a capital letter while "teacher" and "child" below are lower-case.
    /// Under an ordinal, case-sensitive comparison, "parent" does not equal "Parent", so the
    /// capital must be kept wherever this value is matched.
    /// </summary>
    public const string Parent = "Parent";
    public const string teacher = "teacher";
    public const string child = "child";
    public const string logout = "logout";
    /// <summary>
    /// These unprefixed words (level, page, of, next, back) are shared keys. They are separate from
    /// prefixed ones with the same suffix, such as regNameVM_next or baseVM_back, which have values
    /// of their own.
    /// </summary>
    public const string level = "level";
    public const string page = "page";
    public const string of = "of";
    public const string next = "next";
    public const string back = "back";
    /// <summary>
    /// The language-name keys here cover four languages. ukrainian and portuguese are added much
    /// further down in the same unprefixed form, so the full set of language names is spread over
    /// two places.
    /// </summary>
    public const string english = "english";
    public const string spanish = "spanish";
    public const string german = "german";
    public const string russian = "russian";
    /// <summary>
    /// The language codes are numbered 1 to 4 here, and languageCode5 is declared far below. A loop
    /// over "languageCode" + n for n from 1 to 5 finds a constant for every n only because both
    /// places are counted, and n = 6 finds none.
    /// </summary>
    public const string languageCode1 = "languageCode1";
    public const string languageCode2 = "languageCode2";
    public const string languageCode3 = "languageCode3";
    public const string languageCode4 = "languageCode4";
    /// <summary>
    /// These are the accountVM keys, singular. The accountsVM keys further down use a plural prefix
    /// and are different values, so accountVM_AddNewStudent and accountsVM_AddUser belong to
    /// separate sets.
    /// </summary>
    public const string accountVM_Subscriptions = "accountVM_Subscriptions";
    public const string accountVM_Settings = "accountVM_Settings";
    public const string accountVM_Students = "accountVM_Students";
    public const string accountVM_Teachers = "accountVM_Teachers";
    public const string accountVM_AddNewClass = "accountVM_AddNewClass";
    public const string accountVM_AddNewStudent = "accountVM_AddNewStudent";
    public const string accountVM_AddNewTeacher = "accountVM_AddNewTeacher";
    public const string accountVM_AddTeacherToClass = "accountVM_AddTeacherToClass";
    public const string accountVM_AddStudentToClass = "accountVM_AddStudentToClass";
    public const string accountVM_Selected = "accountVM_Selected";
    /// <summary>
    /// The generate, invite-code and after-create keys are separate from the AddNew keys above.
    /// Each action that shows text needs its own entry.
    /// </summary>
    public const string accountVM_GenerateStudents = "accountVM_GenerateStudents";
    public const string accountVM_InviteConfirmationCode = "accountVM_InviteConfirmationCode";
    public const string accountVM_AfterCreateStudentMessage = "accountVM_AfterCreateStudentMessage";
    /// <summary>
    /// This is the baseVM group of general alerts and buttons. Several suffixes (cancelalert,
    /// reachwarning, wifiWarning) mix upper- and lower-case letters, and each must be matched
    /// exactly as written.
    /// </summary>
    public const string baseVM_Search = "baseVM_Search";
    public const string baseVM_back = "baseVM_back";
    public const string baseVM_reachRegisterwarning = "baseVM_reachRegisterwarning";
    public const string baseVM_reachwarning = "baseVM_reachwarning";
    public const string baseVM_wifiWarning = "baseVM_wifiWarning";
    public const string baseVM_cancelalert = "baseVM_cancelalert";
    public const string baseVM_done = "baseVM_done";
    public const string baseVM_setup = "baseVM_setup";
    public const string baseVM_OKAlert = "baseVM_OKAlert";
    public const string baseVM_ContinueAlert = "baseVM_ContinueAlert";
    /// <summary>
    /// The adultVM and childVM keys both end in Class and Grade, but their prefixes make them four
    /// distinct values. The classVM_Grade key below is a fifth, separate value.
    /// </summary>
    public const string adultVM_Class = "adultVM_Class";
    public const string adultVM_Grade = "adultVM_Grade";
    /// <summary>
    /// childrenVM_Title has an underscore after VM, while childrenVMChildren has none. A prefix
    /// search for "childrenVM_" therefore finds only the title key.
    /// </summary>
    public const string childrenVM_Title = "childrenVM_Title";
    public const string childrenVMChildren = "childrenVMChildren";
    public const string childVM_Class = "childVM_Class";
    public const string childVM_Grade = "childVM_Grade";
    /// <summary>
    /// Progress and recording keys for a user profile start here, including two sort-order keys, by
    /// level and by date. An empty-list message is kept as its own key.
    /// </summary>
    public const string userVM_Progress = "userVM_Progress";
    public const string userVM_Recordings = "userVM_Recordings";
    public const string userVM_OrderByLevel = "userVM_OrderByLevel";
    public const string userVM_OrderByDate = "userVM_OrderByDate";
    public const string userVM_NoRecordings = "userVM_NoRecordings";
    /// <summary>
    /// classesVM (plural) has only a title key. All the other class keys use the singular classVM
    /// prefix, so the two prefixes are not interchangeable.
    /// </summary>
    public const string classesVM_Title = "classesVM_Title";
    public const string classVM_ClassName = "classVM_ClassName";
    /// <summary>
    /// There are two drag prompts, one for teachers and one for children. They are separate values
    /// so the two target lists can show different wording.
    /// </summary>
    public const string classVM_DragPromptTeacher = "classVM_DragPromptTeacher";
    public const string classVM_DragPromptChildren = "classVM_DragPromptChildren";
    public const string classVM_Grade = "classVM_Grade";
    public const string classVM_Children = "classVM_Children";
    public const string classVM_Teachers = "classVM_Teachers";
    public const string classVM_AddClass = "classVM_AddClass";
    public const string classVM_Class = "classVM_Class";
    public const string classVM_MissingName = "classVM_MissingName";
    public const string classVM_ClassProfile = "classVM_ClassProfile";
    public const string classVM_ClassSetup = "classVM_ClassSetup";
    public const string classVM_Generate = "classVM_Generate";
    public const string classVM_Cancel = "classVM_Cancel";
    public const string classVM_Language = "classVM_Language";
    /// <summary>
    /// classVM_DataLose is a separate value from the bookVM_Writing DataLose and DataLoss keys
    /// further down. They are three entries, so changing one does not change the others.
    /// </summary>
    public const string classVM_DataLose = "classVM_DataLose";
    public const string classVM_Warning = "classVM_Warning";
    public const string classVM_Notification = "classVM_Notification";
    /// <summary>
    /// Four constraint keys cover the class-full case and the user, teacher and class subscription
    /// limits. A fifth covers non-admin users. The choice of which to show rests with the caller;
    /// this class holds no condition.
    /// </summary>
    public const string classVM_ClassIsFull = "classVM_ClassIsFull";
    public const string classVM_UserSubscriptionConstraint = "classVM_UserSubscriptionConstraint";
    public const string classVM_TeacherSubscriptionConstraint = "classVM_TeacherSubscriptionConstraint";
    public const string classVM_ClassSubscriptionConstraint = "classVM_ClassSubscriptionConstraint";
    public const string classVM_NonAdminConstraint = "classVM_NonAdminConstraint";
    public const string classVM_AlreadyLearningLanguage = "classVM_AlreadyLearningLanguage";
    public const string classVM_LanguageDisabled = "classVM_LanguageDisabled";
    /// <summary>
    /// Numbering and Lettering are two alternative naming-style keys for classes, and either one is
    /// a complete value on its own.
    /// </summary>
    public const string classVM_Numbering = "classVM_Numbering";
    public const string classVM_Lettering = "classVM_Lettering";
    public const string classVM_ClassList = "classVM_ClassList";
    public const string classVM_AlreadyExists = "classVM_AlreadyExists";
    /// <summary>
    /// parentsVMTitleAdults has no underscore after VM, while parentsVM_TitleMentors has one. A
    /// search by "parentsVM_" catches only the mentors title.
    /// </summary>
    public const string parentsVMTitleAdults = "parentsVMTitleAdults";
    public const string parentsVM_TitleMentors = "parentsVM_TitleMentors";
    public const string teachersVM_Title = "teachersVM_Title";
    /// <summary>
    /// The update dialog has two button keys and three message keys. The messages are a recommended
    /// update with an extra suffix, a plain recommended update and a mandatory update, and each is
    /// an independent entry.
    /// </summary>
    public const string baseWebVM_UpdateButton = "baseWebVM_UpdateButton";
    public const string baseWebVM_PostponeButton = "baseWebVM_PostponeButton";
    public const string baseWebVM_RecommendedUpdate31Oct = "baseWebVM_RecommendedUpdate31Oct";
    public const string baseWebVM_RecommendedUpdate = "baseWebVM_RecommendedUpdate";
    public const string baseWebVM_MandatoryUpdate = "baseWebVM_MandatoryUpdate";
    /// <summary>
    /// This is the large userVM block. It runs on to the email-template keys before the sidebar
    /// block, and more userVM keys appear again much further down (tooltips, writings and account
    /// deletion).
    /// </summary>
    public const string userVM_autoLevelIncrease = "userVM_autoLevelIncrease";
    public const string userVM_deleteRecordConfirmation = "userVM_deleteRecordConfirmation";
    public const string userVM_deleteRecordTitle = "userVM_deleteRecordTitle";
    /// <summary>
    /// The level-up, confirmation, removal and continue keys are four steps of text around a level
    /// change. Each is read separately, and nothing here orders them.
    /// </summary>
    public const string userVM_LevelUp = "userVM_LevelUp";
    public const string userVM_LevelConfirmation = "userVM_LevelConfirmation";
    public const string userVM_LevelRemoval = "userVM_LevelRemoval";
    public const string userVM_LevelChangeContinue = "userVM_LevelChangeContinue";
    public const string userVM_DeleteUserErr = "userVM_DeleteUserErr";
    public const string userVM_Remove = "userVM_Remove";
    public const string userVM_Delete = "userVM_Delete";
    public const string userVM_HomeAccess = "userVM_HomeAccess";
    public const string userVM_AccessSchoolAccount = "userVM_AccessSchoolAccount";
    public const string userVM_SaveChanges = "userVM_SaveChanges";
    public const string userVM_SaveChangesShort = "userVM_SaveChangesShort";
    /// <summary>
    /// These validation messages differ only in what they require: one option, a language that must
    /// stay enabled, at least one language, or at least one language and level. Each case has its
    /// own value.
    /// </summary>
    public const string userVM_OneOptionShouldBeSelected = "userVM_OneOptionShouldBeSelected";
    public const string userVM_LanguageCannotBeDisabled = "userVM_LanguageCannotBeDisabled";
    public const string userVM_AtLeastOneLanguageSelected = "userVM_AtLeastOneLanguageSelected";
    public const string userVM_AtLeastOneLanguageAndLevelSelected = "userVM_AtLeastOneLanguageAndLevelSelected";
    public const string userVM_YouDontHaveAccessToThisLevel = "userVM_YouDontHaveAccessToThisLevel";
    public const string userVM_firstname = "userVM_firstname";
    /// <summary>
    /// The year-of-birth keys mix capitalisation: yearOfBirthError and yearOfBirth_hint use a
    /// capital O and B, while yearofbirthTitle, yearofbirth and yearofbirth_girl do not. Every
    /// value must be matched in its own case.
    /// </summary>
    public const string userVM_yearOfBirthError = "userVM_yearOfBirthError";
    public const string userVM_yearofbirthTitle = "userVM_yearofbirthTitle";
    public const string userVM_yearofbirth = "userVM_yearofbirth";
    public const string userVM_yearofbirth_girl = "userVM_yearofbirth_girl";
    public const string userVM_yearOfBirth_hint = "userVM_yearOfBirth_hint";
    public const string userVM_lastname = "userVM_lastname";
    public const string userVM_TargetLang = "userVM_TargetLang";
    public const string userVM_InstructionLang = "userVM_InstructionLang";
    /// <summary>
    /// The password keys cover the label, use, child password, generate, show and hide. ShowPW and
    /// HidePW are a pair of separate values for the two states of one control.
    /// </summary>
    public const string userVM_Password = "userVM_Password";
    public const string userVM_Use = "userVM_Use";
    public const string userVM_ChildPW = "userVM_ChildPW";
    public const string userVM_GenPW = "userVM_GenPW";
    public const string userVM_ShowPW = "userVM_ShowPW";
    public const string userVM_HidePW = "userVM_HidePW";
    /// <summary>
    /// Badfirstname uses a lower-case f, while BadLastname uses an upper-case L. Each value must be
    /// matched as written.
    /// </summary>
    public const string userVM_Badfirstname = "userVM_Badfirstname";
    public const string userVM_BadLastname = "userVM_BadLastname";
    public const string userVM_SaveError = "userVM_SaveError";
    /// <summary>
    /// NoGender here and NoGenderShort further down are two lengths of the same label kept as
    /// separate values. NoSalutation is a third, distinct key.
    /// </summary>
    public const string userVM_NoGender = "userVM_NoGender";
    public const string userVM_Gender = "userVM_Gender";
    public const string userVM_Title = "userVM_Title";
    public const string userVM_Email = "userVM_Email";
    /// <summary>
    /// The availability, review and class-access keys are independent messages that share only the
    /// prefix.
    /// </summary>
    public const string userVM_AvailableOnStore = "userVM_AvailableOnStore";
    public const string userVM_ReviewUserProfile = "userVM_ReviewUserProfile";
    public const string userVM_ClassHasNoAccess = "userVM_ClassHasNoAccess";
    public const string userVM_Print = "userVM_Print";
    public const string userVM_SendEmail = "userVM_SendEmail";
    public const string userVM_Languages = "userVM_Languages";
    /// <summary>
    /// ActivateQuestions sits with profile keys, while its tooltip key, ActivationQuestionsTooltip,
    /// is declared far below under a different suffix spelling.
    /// </summary>
    public const string userVM_ActivateQuestions = "userVM_ActivateQuestions";
    public const string userVM_UseThisPassword = "userVM_UseThisPassword";
    public const string userVM_NoGenderShort = "userVM_NoGenderShort";
    public const string userVM_NoSalutation = "userVM_NoSalutation";
    public const string userVM_AddChild = "userVM_AddChild";
    public const string userVM_AddUser = "userVM_AddUser";
    public const string userVM_Profile = "userVM_Profile";
    public const string userVM_ChooseProfilePicture = "userVM_ChooseProfilePicture";
    public const string userVM_NewStudent = "userVM_NewStudent";
    /// <summary>
    /// Male and Female here are separate from regGenderVM_male and regGenderVM_female in the
    /// registration block. The same words under different prefixes are different values.
    /// </summary>
    public const string userVM_Male = "userVM_Male";
    public const string userVM_Female = "userVM_Female";
    public const string userVM_selectNumberOfStudents = "userVM_selectNumberOfStudents";
    public const string userVM_Student = "userVM_Student";
    public const string userVM_ChildLooseAccessToLanguage = "userVM_ChildLooseAccessToLanguage";
    /// <summary>
    /// IsCapitalizedText is a single key, not a flag. Its value is text like every other constant
    /// in the class.
    /// </summary>
    public const string userVM_IsCapitalizedText = "userVM_IsCapitalizedText";
    public const string userVM_Pages = "userVM_Pages";
    /// <summary>
    /// Today and Yesterday are the only relative-day keys. Other day counts use the unprefixed day
    /// and days keys further down.
    /// </summary>
    public const string userVM_Today = "userVM_Today";
    public const string userVM_Yesterday = "userVM_Yesterday";
    /// <summary>
    /// Three OnlyChildCanRecord keys differ by their final word (LoginChild, SetupClass,
    /// OfferActivity). Each is a separate message.
    /// </summary>
    public const string userVM_OnlyChildCanRecordLoginChild = "userVM_OnlyChildCanRecordLoginChild";
    public const string userVM_CreateChildProfile = "userVM_CreateChildProfile";
    public const string userVM_OnlyChildCanRecordSetupClass = "userVM_OnlyChildCanRecordSetupClass";
    public const string userVM_OnlyChildCanRecordOfferActivity = "userVM_OnlyChildCanRecordOfferActivity";
    public const string userVM_DeleteAllStudentsProfiles = "userVM_DeleteAllStudentsProfiles";
    /// <summary>
    /// The QR-code list has one key for the class and one for email, and the class results email
    /// has a third. They are separate values.
    /// </summary>
    public const string userVM_ListOfQRCodesForClass = "userVM_ListOfQRCodesForClass";
    public const string userVM_ListOfQRCodesEmail = "userVM_ListOfQRCodesEmail";
    public const string userVM_ClassResultsEmail = "userVM_ClassResultsEmail";
    /// <summary>
    /// The sidebarVM keys have a near mirror in the webAppMenu block further down. The two sets
    /// overlap in suffixes (Settings, Subs, account, Profile, swithchUser) but are different
    /// values. Only sidebarVM has Faqs and Access, and only webAppMenu has Info.
    /// </summary>
    public const string sidebarVM_Faqs = "sidebarVM_Faqs";
    public const string sidebarVM_Settings = "sidebarVM_Settings";
    public const string sidebarVM_Subs = "sidebarVM_Subs";
    public const string sidebarVM_account = "sidebarVM_account";
    public const string sidebarVM_Profile = "sidebarVM_Profile";
    public const string sidebarVM_Access = "sidebarVM_Access";
    public const string sidebarVM_swithchUser = "sidebarVM_swithchUser";
    /// <summary>
    /// The terms, privacy and FAQ terms keys use three different prefix styles: faqsVM_, and plain
    /// info with no underscore. Each is matched exactly as written.
    /// </summary>
    public const string faqsVM_TandC = "faqsVM_TandC";
    public const string infoTerms = "infoTerms";
    public const string infoPrivacy = "infoPrivacy";
    /// <summary>
    /// There are two results messages, wellDone and keepGoing. The choice between them is made by
    /// the caller.
    /// </summary>
    public const string resultsVM_wellDone = "resultsVM_wellDone";
    public const string resultsVM_keepGoing = "resultsVM_keepGoing";
    /// <summary>
    /// The add-school form has a title, name, address, city and state fields, and two failure
    /// messages (notRecognized and error).
    /// </summary>
    public const string addSchoolVM_addSchool = "addSchoolVM_addSchool";
    public const string addSchoolVM_name = "addSchoolVM_name";
    public const string addSchoolVM_address = "addSchoolVM_address";
    public const string addSchoolVM_city = "addSchoolVM_city";
    public const string addSchoolVM_state = "addSchoolVM_state";
    public const string addSchoolVM_notRecognized = "addSchoolVM_notRecognized";
    public const string addSchoolVM_error = "addSchoolVM_error";
    /// <summary>
    /// The confirmation-code screen keys cover finding, resending and confirming a code, a wrong
    /// code, where it was sent, a general error and sign-in.
    /// </summary>
    public const string confirmVM_lookforcode = "confirmVM_lookforcode";
    public const string confirmVM_resendcode = "confirmVM_resendcode";
    public const string confirmVM_confirmcode = "confirmVM_confirmcode";
    public const string confirmVM_wrongcode = "confirmVM_wrongcode";
    public const string confirmVM_emailedto = "confirmVM_emailedto";
    public const string confirmVM_error = "confirmVM_error";
    public const string confirmVM_signin = "confirmVM_signin";
    /// <summary>
    /// findSchoolVM has both an addSchool key and a FindSchool key. addSchoolVM_addSchool above is
    /// a separate value with the same suffix.
    /// </summary>
    public const string findSchoolVM_checkEmail = "findSchoolVM_checkEmail";
    public const string findSchoolVM_error = "findSchoolVM_error";
    public const string findSchoolVM_addSchool = "findSchoolVM_addSchool";
    public const string findSchoolVM_cantFind = "findSchoolVM_cantFind";
    public const string findSchoolVM_SearchBarPH = "findSchoolVM_SearchBarPH";
    public const string findSchoolVM_FindSchool = "findSchoolVM_FindSchool";
    /// <summary>
    /// The library finder keys mix lower-case suffixes (findLibrary, libraryLogin, libraryId,
    /// login, password). regTypeVM_libraryLogin further down is a different value.
    /// </summary>
    public const string findLibraryVM_findLibrary = "findLibraryVM_findLibrary";
    public const string findLibraryVM_libraryLogin = "findLibraryVM_libraryLogin";
    public const string findLibraryVM_libraryId = "findLibraryVM_libraryId";
    public const string findLibraryVM_login = "findLibraryVM_login";
    public const string findLibraryVM_password = "findLibraryVM_password";
    /// <summary>
    /// The waiting-list keys include two timing messages, TooEarly and MissedBeginning. This class
    /// stores no time values; any timing condition lives with the caller.
    /// </summary>
    public const string waitingListVM_WaitingList = "waitingListVM_WaitingList";
    public const string waitingListVM_TooEarly = "waitingListVM_TooEarly";
    public const string waitingListVM_MissedBeginning = "waitingListVM_MissedBeginning";
    public const string waitingListVM_EnterEmail = "waitingListVM_EnterEmail";
    /// <summary>
    /// This is the start of the registration keys, whose prefix names each form step: country,
    /// email, info, gender, name, type and child level.
    /// </summary>
    public const string regCountryVM_Select = "regCountryVM_Select";
    public const string regEmailVM_err = "regEmailVM_err";
    public const string regEmailVM_email = "regEmailVM_email";
    public const string regEmailVM_password = "regEmailVM_password";
    public const string regEmailVM_next = "regEmailVM_next";
    /// <summary>
    /// The password-length warning key carries no number. Any minimum length lives outside this
    /// class, so changing the limit does not rename the key.
    /// </summary>
    public const string regEmailVM_pwLenWarning = "regEmailVM_pwLenWarning";
    public const string regEmailVM_title = "regEmailVM_title";
    public const string regEmailVM_PrivacyConfirm = "regEmailVM_PrivacyConfirm";
    public const string regEmailVM_AgeConfirm = "regEmailVM_AgeConfirm";
    public const string regEmailVM_emailWarning = "regEmailVM_emailWarning";
    public const string regEmailVM_PWWarning = "regEmailVM_PWWarning";
    public const string regEmailVM_existsWarning = "regEmailVM_existsWarning";
    /// <summary>
    /// The registration info titles have separate values for private and school accounts,
    /// distinguished only by their suffix.
    /// </summary>
    public const string regInfoTitle_private = "regInfoTitle_private";
    public const string regInfoTitle_school = "regInfoTitle_school";
    /// <summary>
    /// The gender keys pair singular and plural forms for boy and girl, and keep adult salutations
    /// (mr and mrs) apart from male and female. Clickable labels and "please select" prompts exist
    /// for both gender and salutation.
    /// </summary>
    public const string regGenderVM_mr = "regGenderVM_mr";
    public const string regGenderVM_mrs = "regGenderVM_mrs";
    public const string regGenderVM_boy = "regGenderVM_boy";
    public const string regGenderVM_boys = "regGenderVM_boys";
    public const string regGenderVM_girl = "regGenderVM_girl";
    public const string regGenderVM_girls = "regGenderVM_girls";
    public const string regGenderVM_male = "regGenderVM_male";
    public const string regGenderVM_female = "regGenderVM_female";
    public const string regGenderVM_next = "regGenderVM_next";
    public const string regGenderVM_clickGender = "regGenderVM_clickGender";
    public const string regGenderVM_clickSalutation = "regGenderVM_clickSalutation";
    public const string regGenderVM_PleaseSelectGender = "regGenderVM_PleaseSelectGender";
    public const string regGenderVM_PleaseSelectSalutation = "regGenderVM_PleaseSelectSalutation";
    /// <summary>
    /// The name step has three separate warnings: first name, last name and a combined
    /// first-and-last key. The combined one is its own value, not built from the other two.
    /// </summary>
    public const string regNameVM_first = "regNameVM_first";
    public const string regNameVM_last = "regNameVM_last";
    public const string regNameVM_next = "regNameVM_next";
    public const string regNameVM_firstwarning = "regNameVM_firstwarning";
    public const string regNameVM_lastwarning = "regNameVM_lastwarning";
    public const string regNameVM_firstlastwarning = "regNameVM_firstlastwarning";
    public const string regNameVM_country = "regNameVM_country";
    public const string regNameVM_agreeTerms = "regNameVM_agreeTerms";
    public const string regNameVM_agreePolicy = "regNameVM_agreePolicy";
    /// <summary>
    /// The terms and privacy wording is split into separate keys: a pleaseRead lead-in, a terms key
    /// with a suffix key, an and key, and a privacy key with a suffix key. Each is read on its own,
    /// and this class does not join them.
    /// </summary>
    public const string regTypeVM_Title = "regTypeVM_Title";
    public const string regTypeVM_parent = "regTypeVM_parent";
    public const string regTypeVM_family = "regTypeVM_family";
    public const string regTypeVM_teacher = "regTypeVM_teacher";
    public const string regTypeVM_registeras = "regTypeVM_registeras";
    public const string regTypeVM_return = "regTypeVM_return";
    public const string regTypeVM_account = "regTypeVM_account";
    public const string regTypeVM_login = "regTypeVM_login";
    public const string regTypeVM_pleaseRead = "regTypeVM_pleaseRead";
    public const string regTypeVM_termsOfServices = "regTypeVM_termsOfServices";
    public const string regTypeVM_termsOfServicesSuffix = "regTypeVM_termsOfServicesSuffix";
    public const string regTypeVM_and = "regTypeVM_and";
    public const string regTypeVM_privacyPolicy = "regTypeVM_privacyPolicy";
    public const string regTypeVM_privacyPolicySuffix = "regTypeVM_privacyPolicySuffix";
    /// <summary>
    /// The library, help-desk login and help-desk reset keys are separate from the partner login
    /// key, which appears much later in the same regTypeVM set.
    /// </summary>
    public const string regTypeVM_libraryLogin = "regTypeVM_libraryLogin";
    public const string regTypeVM_HDLogin = "regTypeVM_HDLogin";
    public const string regTypeVM_HDResetPassword = "regTypeVM_HDResetPassword";
    /// <summary>
    /// LogoutWarning here has three relatives further down: LogoutWarningText, LogoutWarning2 and
    /// LogoutModal. The unsynced-files warning has its own delete and cancel button keys.
    /// </summary>
    public const string regTypeVM_LogoutWarning = "regTypeVM_LogoutWarning";
    public const string regTypeVM_UnsynchedFilesWarning = "regTypeVM_UnsynchedFilesWarning";
    public const string regTypeVM_UnsynchedFilesWarningBtnDelete = "regTypeVM_UnsynchedFilesWarningBtnDelete";
    public const string regTypeVM_UnsynchedFilesWarningBtnCancel = "regTypeVM_UnsynchedFilesWarningBtnCancel";
    /// <summary>
    /// The child level names run Low, Medium, High and Expert with no underscore. The per-language
    /// regChildLevel_ keys further down have an underscore and are a different set. The four levels
    /// are ordered only by meaning; no number is attached to them here.
    /// </summary>
    public const string regChildTitle = "regChildTitle";
    public const string regChildLevelLow = "regChildLevelLow";
    public const string regChildLevelMedium = "regChildLevelMedium";
    public const string regChildLevelHigh = "regChildLevelHigh";
    public const string regChildLevelExpert = "regChildLevelExpert";
    /// <summary>
    /// The report period keys carry their length only in text: 7days, 28days, 3mo, 6mo and 12mo.
    /// Code that maps a period to a key must map each length by hand; for example, 28 maps to
    /// reportVM_28days, while 14 has no key.
    /// </summary>
    public const string reportVM_taskscompleted = "reportVM_taskscompleted";
    public const string reportVM_questions = "reportVM_questions";
    /// <summary>
    /// daysactiveprefix and daysactive are two separate values. The prefix key and the main key are
    /// read independently.
    /// </summary>
    public const string reportVM_daysactiveprefix = "reportVM_daysactiveprefix";
    public const string reportVM_daysactive = "reportVM_daysactive";
    public const string reportVM_tasks = "reportVM_tasks";
    public const string reportVM_7days = "reportVM_7days";
    public const string reportVM_28days = "reportVM_28days";
    public const string reportVM_3mo = "reportVM_3mo";
    public const string reportVM_6mo = "reportVM_6mo";
    public const string reportVM_12mo = "reportVM_12mo";
    public const string reportVM_minutes = "reportVM_minutes";
    /// <summary>
    /// The class results keys count activity by kind: completed tasks, all completed tasks,
    /// questions, books recorded, read and listened to, and active days, hours and minutes. Each
    /// count label is its own value.
    /// </summary>
    public const string classResultsVM_ClassResults = "classResultsVM_ClassResults";
    public const string classResultsVM_ClassLegend = "classResultsVM_ClassLegend";
    public const string classResultsVM_LegendInfo = "classResultsVM_LegendInfo";
    public const string classResultsVM_CurrentLevel = "classResultsVM_CurrentLevel";
    public const string classResultsVM_CompletedTasks = "classResultsVM_CompletedTasks";
    public const string classResultsVM_AllCompletedTasks = "classResultsVM_AllCompletedTasks";
    public const string classResultsVM_QuestionsAnswered = "classResultsVM_QuestionsAnswered";
    public const string classResultsVM_BooksRecorded = "classResultsVM_BooksRecorded";
    public const string classResultsVM_ActiveDays = "classResultsVM_ActiveDays";
    /// <summary>
    /// ActiveHours and ActiveMins are separate keys, and reportVM_minutes above is a third minutes
    /// value under another prefix.
    /// </summary>
    public const string classResultsVM_ActiveHours = "classResultsVM_ActiveHours";
    public const string classResultsVM_ActiveMins = "classResultsVM_ActiveMins";
    public const string classResultsVM_BooksRead = "classResultsVM_BooksRead";
    public const string classResultsVM_BooksListened = "classResultsVM_BooksListened";
    /// <summary>
    /// The password reset keys cover both stages, request and reset, with separate titles and
    /// buttons for each. A mismatch key and two password error keys are kept apart.
    /// </summary>
    public const string resetPWVM_requestTitle = "resetPWVM_requestTitle";
    public const string resetPWVM_resetTitle = "resetPWVM_resetTitle";
    public const string resetPWVM_checkEmail = "resetPWVM_checkEmail";
    public const string resetPWVM_email = "resetPWVM_email";
    public const string resetPWVM_PW = "resetPWVM_PW";
    public const string resetPWVM_confirmPW = "resetPWVM_confirmPW";
    public const string resetPWVM_resetCode = "resetPWVM_resetCode";
    public const string resetPWVM_reqReset = "resetPWVM_reqReset";
    public const string resetPWVM_resetPW = "resetPWVM_resetPW";
    public const string resetPWVM_emailWarning = "resetPWVM_emailWarning";
    /// <summary>
    /// PWLenError here and regEmailVM_pwLenWarning above are different values under different
    /// prefixes. Neither holds the length itself.
    /// </summary>
    public const string resetPWVM_PWLenError = "resetPWVM_PWLenError";
    public const string resetPWVM_err = "resetPWVM_err";
    public const string resetPWVM_success = "resetPWVM_success";
    public const string resetPWVM_codeEmailed = "resetPWVM_codeEmailed";
    public const string resetPWVM_mismatch = "resetPWVM_mismatch";
    public const string resetPWVM_PWError = "resetPWVM_PWError";
    /// <summary>
    /// The start-screen keys include startHD_title, whose prefix differs from the surrounding
    /// startVM keys, so a startVM_ prefix search skips it.
    /// </summary>
    public const string startVM_title = "startVM_title";
    public const string startVM_scanCodeTitle = "startVM_scanCodeTitle";
    public const string startVM_scanCodePlaceholder = "startVM_scanCodePlaceholder";
    public const string startHD_title = "startHD_title";
    public const string startVM_signin = "startVM_signin";
    public const string startVM_scan = "startVM_scan";
    public const string startVM_reg = "startVM_reg";
    public const string startVM_email = "startVM_email";
    public const string startVM_PW = "startVM_PW";
    public const string startVM_reset = "startVM_reset";
    public const string startVM_forgotPW = "startVM_forgotPW";
    public const string startVM_mismatch = "startVM_mismatch";
    public const string startVM_EmailError = "startVM_EmailError";
    /// <summary>
    /// This key names an existing-user case on the start screen. ForeignSub and privacyPolicy after
    /// it are separate messages.
    /// </summary>
    public const string startVM_ExistingBelvedexUser = "startVM_ExistingBelvedexUser";
    public const string startVM_ForeignSub = "startVM_ForeignSub";
    public const string startVM_privacyPolicy = "startVM_privacyPolicy";
    /// <summary>
    /// These are the remaining bookChooserVM keys; the others sit near the top of the file. They
    /// cover a storage-space warning and a level-up title and message.
    /// </summary>
    public const string bookChooserVM_SpaceWarning = "bookChooserVM_SpaceWarning";
    public const string bookChooserVM_LevelUpTitle = "bookChooserVM_LevelUpTitle";
    public const string bookChooserVM_LevelUpMessage = "bookChooserVM_LevelUpMessage";
    /// <summary>
    /// The user chooser keys have both Mentors (plural) and Mentor (singular) values, so a caller
    /// picks by count itself. VoidedToken is a message key among these list titles.
    /// </summary>
    public const string userChooserVM_Children = "userChooserVM_Children";
    public const string userChooserVM_VoidedToken = "userChooserVM_VoidedToken";
    public const string userChooserVM_Adults = "userChooserVM_Adults";
    public const string userChooserVM_Mentors = "userChooserVM_Mentors";
    public const string userChooserVM_Mentor = "userChooserVM_Mentor";
    public const string userChooserVM_Readers = "userChooserVM_Readers";
    public const string userChooserVM_Title = "userChooserVM_Title";
    /// <summary>
    /// There are separate sign-in error keys for a child, an adult and a general case. The caller
    /// selects one; this class has no rule for it.
    /// </summary>
    public const string userSignInVM_childerr = "userSignInVM_childerr";
    public const string userSignInVM_adulterr = "userSignInVM_adulterr";
    public const string userSignInVM_generalerr = "userSignInVM_generalerr";
    public const string infoVM_Title = "infoVM_Title";
    public const string subsVM_Title = "subsVM_Title";
    /// <summary>
    /// The question instructions are numbered 1 to 3, so "questionsVM_instructions" + n matches
    /// only for n from 1 to 3.
    /// </summary>
    public const string questionsVM_instructions1 = "questionsVM_instructions1";
    public const string questionsVM_instructions2 = "questionsVM_instructions2";
    public const string questionsVM_instructions3 = "questionsVM_instructions3";
    /// <summary>
    /// There are three colour-setting labels: playback highlight, touch highlight and text
    /// background. The last is spelled TextBackgroundtColor in both its identifier and its value.
    /// </summary>
    public const string settingsVM_PlaybackHighlightColor = "settingsVM_PlaybackHighlightColor";
    public const string settingsVM_TouchHighlightColor = "settingsVM_TouchHighlightColor";
    public const string settingsVM_TextBackgroundtColor = "settingsVM_TextBackgroundtColor";
    /// <summary>
    /// The account selection keys cover the private and school list choices, invited and pending
    /// states, passcode entry and the school finder. More accountSelectVM keys appear much further
    /// down.
    /// </summary>
    public const string accountSelectVM_Instruction = "accountSelectVM_Instruction";
    public const string accountSelectVM_Private = "accountSelectVM_Private";
    public const string accountSelectVM_SchoolsList = "accountSelectVM_SchoolsList";
    public const string accountSelectVM_Invited = "accountSelectVM_Invited";
    public const string accountSelectVM_Pending = "accountSelectVM_Pending";
    public const string accountSelectVM_PasscodePrompt = "accountSelectVM_PasscodePrompt";
    public const string accountSelectVM_AskAdmin = "accountSelectVM_AskAdmin";
    public const string accountSelectVM_InvitationCode = "accountSelectVM_InvitationCode";
    public const string accountSelectVM_Passcode = "accountSelectVM_Passcode";
    public const string accountSelectVM_Cancel = "accountSelectVM_Cancel";
    public const string accountSelectVM_SchoolFinderPrompt = "accountSelectVM_SchoolFinderPrompt";
    public const string accountSelectVM_SchoolFinder = "accountSelectVM_SchoolFinder";
    /// <summary>
    /// accountsVM (plural) is a different prefix from accountVM. It holds user-management actions
    /// such as invite, resend, accept, block, reject and uninvite, each with its own key.
    /// </summary>
    public const string accountsVM_AddUser = "accountsVM_AddUser";
    public const string accountsVM_InvalidEmail = "accountsVM_InvalidEmail";
    public const string accountsVM_AdminFlag = "accountsVM_AdminFlag";
    public const string accountsVM_Admin = "accountsVM_Admin";
    public const string accountsVM_Send = "accountsVM_Send";
    public const string accountsVM_Resend = "accountsVM_Resend";
    public const string accountsVM_Accept = "accountsVM_Accept";
    public const string accountsVM_Block = "accountsVM_Block";
    /// <summary>
    /// Reviewblock, BlockEmail and RejectEmail are separate from Block and Reject. The email
    /// variants are distinct values.
    /// </summary>
    public const string accountsVM_Reviewblock = "accountsVM_Reviewblock";
    public const string accountsVM_BlockEmail = "accountsVM_BlockEmail";
    public const string accountsVM_Reject = "accountsVM_Reject";
    public const string accountsVM_RejectEmail = "accountsVM_RejectEmail";
    public const string accountsVM_RequestedAccess = "accountsVM_RequestedAccess";
    public const string accountsVM_Uninvite = "accountsVM_Uninvite";
    public const string accountsVM_Invite = "accountsVM_Invite";
    public const string accountsVM_ShowCode = "accountsVM_ShowCode";
    public const string accountsVM_PasscodePrompt = "accountsVM_PasscodePrompt";
    public const string accountsVM_ConfirmPrivate = "accountsVM_ConfirmPrivate";
    public const string accountsVM_MissingClass = "accountsVM_MissingClass";
    public const string accountsVM_UserManagement = "accountsVM_UserManagement";
    public const string accountsVM_InviteUser = "accountsVM_InviteUser";
    public const string accountsVM_CantRemoveUser = "accountsVM_CantRemoveUser";
    public const string accountsVM_NotAdminWarning = "accountsVM_NotAdminWarning";
    public const string accountsVM_NotClassMemberWarning = "accountsVM_NotClassMemberWarning";
    public const string accountsVM_NotAssignedToThisClass = "accountsVM_NotAssignedToThisClass";
    /// <summary>
    /// Discover and AddSubs close the accountsVM block before an introductionVM key.
    /// accountsVM_PendingMessage then follows it, so the prefix block is split by one key from
    /// another prefix.
    /// </summary>
    public const string accountsVM_Discover = "accountsVM_Discover";
    public const string accountsVM_AddSubs = "accountsVM_AddSubs";
    public const string introductionVM_FreeSchoolTrialActive = "introductionVM_FreeSchoolTrialActive";
    public const string accountsVM_PendingMessage = "accountsVM_PendingMessage";
    /// <summary>
    /// The bookVM warnings come as Title and message pairs: activate tests, record this page only,
    /// listen to the full recording, and the pre-question tasks message. Each half is its own key.
    /// </summary>
    public const string bookVM_unassignedLevelWarning = "bookVM_unassignedLevelWarning";
    public const string bookVM_onlyChildrenCanCecordWarning = "bookVM_onlyChildrenCanCecordWarning";
    public const string bookVM_activateTestsWarningTitle = "bookVM_activateTestsWarningTitle";
    public const string bookVM_activateTestsWarning = "bookVM_activateTestsWarning";
    public const string bookVM_recordThisPageOnlyWarningTitle = "bookVM_recordThisPageOnlyWarningTitle";
    public const string bookVM_recordThisPageOnlyWarning = "bookVM_recordThisPageOnlyWarning";
    public const string bookVM_ListenToTheFullRecordingWarningTitle = "bookVM_ListenToTheFullRecordingWarningTitle";
    public const string bookVM_ListenToTheFullRecordingWarning = "bookVM_ListenToTheFullRecordingWarning";
    public const string bookVM_IsPreQTasksCompletedMessageTitle = "bookVM_IsPreQTasksCompletedMessageTitle";
    public const string bookVM_IsPreQTasksCompletedMessage = "bookVM_IsPreQTasksCompletedMessage";
    /// <summary>
    /// The timeout, are-you-sure and delete-record keys are separate from userVM_deleteRecordTitle
    /// and userVM_deleteRecordConfirmation. Those are different values under another prefix.
    /// </summary>
    public const string bookVM_timeout = "bookVM_timeout";
    public const string bookVM_areYouSure = "bookVM_areYouSure";
    public const string bookVM_deleteRecord = "bookVM_deleteRecord";
    /// <summary>
    /// The four award keys (GreatJob, TopPerformer, SuperSpeed and ExpressionStar) are independent
    /// values. Any rule for granting them lives outside this class.
    /// </summary>
    public const string bookVM_GreatJob = "bookVM_GreatJob";
    public const string bookVM_TopPerformer = "bookVM_TopPerformer";
    public const string bookVM_SuperSpeed = "bookVM_SuperSpeed";
    public const string bookVM_ExpressionStar = "bookVM_ExpressionStar";
    /// <summary>
    /// Assigned and Unassigned label states, while AssignMember and UnassignMember label the
    /// matching actions. They are four distinct keys.
    /// </summary>
    public const string classVM_Assigned = "classVM_Assigned";
    public const string classVM_Unassigned = "classVM_Unassigned";
    public const string classVM_AssignMember = "classVM_AssignMember";
    public const string classVM_UnassignMember = "classVM_UnassignMember";
    /// <summary>
    /// The accept-user keys include an incorrect code-or-email message and a password mismatch key.
    /// acceptUserVM_PWMismatch is separate from resetPWVM_mismatch and startVM_mismatch.
    /// </summary>
    public const string acceptUserVM_Instruction = "acceptUserVM_Instruction";
    public const string acceptUserVM_incorrectcCodeOrEmail = "acceptUserVM_incorrectcCodeOrEmail";
    public const string acceptUserVM_InstructionConfirmed = "acceptUserVM_InstructionConfirmed";
    public const string acceptUserVM_PWMismatch = "acceptUserVM_PWMismatch";
    public const string usersVM_OtherUsers = "usersVM_OtherUsers";
    /// <summary>
    /// The subscription warning keys hold two prompt variants, one for a child and one for an
    /// adult, and two answer pairs: NotNow with Buy, and No with Yes.
    /// </summary>
    public const string subWarningVM_NotNow = "subWarningVM_NotNow";
    public const string subWarningVM_Buy = "subWarningVM_Buy";
    public const string subWarningVM_ChildPrompt = "subWarningVM_ChildPrompt";
    public const string subWarningVM_AdultPrompt = "subWarningVM_AdultPrompt";
    public const string subWarningVM_No = "subWarningVM_No";
    public const string subWarningVM_Yes = "subWarningVM_Yes";
    /// <summary>
    /// The subscription chooser titles are declared in the order Title, Title3, Title2. The order
    /// of declaration has no effect, since each constant is looked up by its own value.
    /// </summary>
    public const string subChooserVM_Title = "subChooserVM_Title";
    public const string subChooserVM_Title3 = "subChooserVM_Title3";
    public const string subChooserVM_Title2 = "subChooserVM_Title2";
    public const string subChooserVM_Spanish = "subChooserVM_Spanish";
    public const string subChooserVM_English = "subChooserVM_English";
    public const string subChooserVM_Caveat1 = "subChooserVM_Caveat1";
    public const string subChooserVM_Caveat2 = "subChooserVM_Caveat2";
    /// <summary>
    /// The period keys are Month, Months3, Months6, Months12 and Monthly. A length n maps by hand:
    /// 1 maps to Month, and 3, 6 or 12 map to "subChooserVM_Months" + n. A length of 2 has no key.
    /// </summary>
    public const string subChooserVM_Month = "subChooserVM_Month";
    public const string subChooserVM_Months3 = "subChooserVM_Months3";
    public const string subChooserVM_Months6 = "subChooserVM_Months6";
    public const string subChooserVM_Months12 = "subChooserVM_Months12";
    public const string subChooserVM_Monthly = "subChooserVM_Monthly";
    public const string subChooserVM_NoOfChildren = "subChooserVM_NoOfChildren";
    public const string subChooserVM_Upgrade = "subChooserVM_Upgrade";
    public const string subChooserVM_BuyNow = "subChooserVM_BuyNow";
    public const string subChooserVM_BillingPeriod = "subChooserVM_BillingPeriod";
    /// <summary>
    /// LegalCompliance here is the base key. Android variants and per-language variants appear much
    /// further down, and all are separate values.
    /// </summary>
    public const string subChooserVM_LegalCompliance = "subChooserVM_LegalCompliance";
    public const string subChooserVM_NoSchoolSubs = "subChooserVM_NoSchoolSubs";
    /// <summary>
    /// There are two school subscription descriptions, one for a single class and one general. A
    /// third, region-specific description is declared far below.
    /// </summary>
    public const string subChooserVM_SchoolSubDescriptionSingleClass = "subChooserVM_SchoolSubDescriptionSingleClass";
    public const string subChooserVM_SchoolSubDescription = "subChooserVM_SchoolSubDescription";
    public const string subChooserVM_ManageSubscriptions = "subChooserVM_ManageSubscriptions";
    /// <summary>
    /// AllocateSubscription, ConfirmAllocation and ConfirmAllocationForNextPeriod here have near
    /// twins under the subAssignmentsVM_ and subs_ prefixes further down. All are distinct values.
    /// </summary>
    public const string subChooserVM_AllocateSubscription = "subChooserVM_AllocateSubscription";
    public const string subChooserVM_ConfirmAllocation = "subChooserVM_ConfirmAllocation";
    public const string subChooserVM_ConfirmAllocationForNextPeriod = "subChooserVM_ConfirmAllocationForNextPeriod";
    /// <summary>
    /// The partner keys include a title, a description and a waiting-list key. The waiting-list key
    /// is separate from the waitingListVM block above.
    /// </summary>
    public const string subChooserVM_PartnerTitle = "subChooserVM_PartnerTitle";
    public const string subChooserVM_PartnerDescription = "subChooserVM_PartnerDescription";
    public const string subChooserVM_PartnerWaitList = "subChooserVM_PartnerWaitList";
    /// <summary>
    /// The parental gate prompt is followed by ten digit-word keys, zero to nine, one per digit.
    /// Only single digits have keys: 7 maps to "seven", while 10 has no constant of its own.
    /// </summary>
    public const string parentalGate_EnterNumbers = "parentalGate_EnterNumbers";
    public const string zero = "zero";
    public const string one = "one";
    public const string two = "two";
    public const string three = "three";
    public const string four = "four";
    public const string five = "five";
    public const string six = "six";
    public const string seven = "seven";
    public const string eight = "eight";
    public const string nine = "nine";
    /// <summary>
    /// day and days, and hour and hours, are singular and plural pairs. russianCoupleHours and
    /// russianCoupleDays are two further keys for the same units. The rule for which form to use
    /// lives with the caller.
    /// </summary>
    public const string day = "day";
    public const string days = "days";
    public const string hour = "hour";
    public const string hours = "hours";
    public const string russianCoupleHours = "russianCoupleHours";
    public const string russianCoupleDays = "russianCoupleDays";
    /// <summary>
    /// The confirmation email keys include a subject, a school body and a numbered first body.
    /// Privacy1 and Privacy2 and a terms key are separate fragments.
    /// </summary>
    public const string emailConfirmVM_Subject = "emailConfirmVM_Subject";
    public const string emailConfirmVM_BodySchool = "emailConfirmVM_BodySchool";
    public const string emailConfirmVM_Body1 = "emailConfirmVM_Body1";
    public const string emailConfirmVM_Privacy1 = "emailConfirmVM_Privacy1";
    public const string emailConfirmVM_Privacy2 = "emailConfirmVM_Privacy2";
    public const string emailConfirmVM_TermsOfService = "emailConfirmVM_TermsOfService";
    /// <summary>
    /// The assignment titles are kept as separate plural (subAssignmentsVM) and singular
    /// (subAssignmentSingleVM) prefixes. They are not one key with a count.
    /// </summary>
    public const string subAssignmentsVM_Title = "subAssignmentsVM_Title";
    public const string subAssignmentSingleVM_Title = "subAssignmentSingleVM_Title";
    public const string subAssignmentsVM_Accept = "subAssignmentsVM_Accept";
    /// <summary>
    /// subs_restore sits between subAssignmentsVM keys. A prefix search on either prefix alone
    /// misses part of this block.
    /// </summary>
    public const string subs_restore = "subs_restore";
    public const string subAssignmentsVM_ActiveFrom = "subAssignmentsVM_ActiveFrom";
    public const string subAssignmentsVM_ActiveUntil = "subAssignmentsVM_ActiveUntil";
    /// <summary>
    /// Success and Fail are separate result keys, and the choice between them lies with the caller.
    /// </summary>
    public const string subAssignmentsVM_Success = "subAssignmentsVM_Success";
    public const string subAssignmentsVM_Fail = "subAssignmentsVM_Fail";
    public const string subAssignmentsVM_AllocateSubscription = "subAssignmentsVM_AllocateSubscription";
    /// <summary>
    /// The subs_ allocation keys (allocate, allocateSubs, confirmAllocation and
    /// confirmAllocationNextPeriod) are distinct from the subChooserVM and subAssignmentsVM keys
    /// with similar suffixes.
    /// </summary>
    public const string subs_allocate = "subs_allocate";
    public const string subs_allocateSubs = "subs_allocateSubs";
    public const string subs_confirmAllocation = "subs_confirmAllocation";
    public const string subs_confirmAllocationNextPeriod = "subs_confirmAllocationNextPeriod";
    /// <summary>
    /// manageAssignments, accountVM_ProfileAccessAlert and accountLanguageLevelNone each stand
    /// outside the surrounding prefix groups, so each must be looked up by its full value.
    /// </summary>
    public const string manageAssignments = "manageAssignments";
    public const string accountVM_ProfileAccessAlert = "accountVM_ProfileAccessAlert";
    public const string accountLanguageLevelNone = "accountLanguageLevelNone";
    /// <summary>
    /// The short month keys are numbered 1 to 12. If a key is built as "shortMon_" + a
    /// DateTime.Month value, which runs from 1 to 12, it matches directly with no offset; for
    /// example, March (3) gives "shortMon_3". A zero-based month index would need +1, since there
    /// is no shortMon_0.
    /// </summary>
    public const string shortMon_1 = "shortMon_1";
    public const string shortMon_2 = "shortMon_2";
    public const string shortMon_3 = "shortMon_3";
    public const string shortMon_4 = "shortMon_4";
    public const string shortMon_5 = "shortMon_5";
    public const string shortMon_6 = "shortMon_6";
    public const string shortMon_7 = "shortMon_7";
    public const string shortMon_8 = "shortMon_8";
    public const string shortMon_9 = "shortMon_9";
    public const string shortMon_10 = "shortMon_10";
    public const string shortMon_11 = "shortMon_11";
    public const string shortMon_12 = "shortMon_12";
    /// <summary>
    /// The SignIn_ prefix starts with a capital S, unlike the other sign-in keys (userSignInVM_).
    /// It must be matched in that case.
    /// </summary>
    public const string SignIn_AskAMentor = "SignIn_AskAMentor";
    /// <summary>
    /// WarningWebAppRegistration is the base key. AndInvite, Question and _DownloadApp variants
    /// follow much later, each a separate value.
    /// </summary>
    public const string startVM_WarningWebAppRegistration = "startVM_WarningWebAppRegistration";
    /// <summary>
    /// The webAppCommon keys here cover warnings, notifications and school switching.
    /// classVM_Warning and classVM_Notification are different values with the same suffixes.
    /// </summary>
    public const string webAppCommon_Warning = "webAppCommon_Warning";
    public const string webAppCommon_Notification = "webAppCommon_Notification";
    public const string webAppCommon_SwitchSchool = "webAppCommon_SwitchSchool";
    public const string webAppCommon_SchoolProfile = "webAppCommon_SchoolProfile";
    public const string webAppCommon_ConfirmationSwitchToAnotherSchool = "webAppCommon_ConfirmationSwitchToAnotherSchool";
    /// <summary>
    /// The group-deletion confirmation has a long form and a form ending in Shot. They are two
    /// separate values, so the caller picks one.
    /// </summary>
    public const string accountVM_ConfirmationDeletionGroupOfStudents = "accountVM_ConfirmationDeletionGroupOfStudents";
    public const string accountVM_ConfirmationDeletionGroupOfStudentsShot = "accountVM_ConfirmationDeletionGroupOfStudentsShot";
    public const string accountVM_WarningIfStudentsCanNotBeDeleted = "accountVM_WarningIfStudentsCanNotBeDeleted";
    public const string accountVM_MultipleDragAndDropStudentsWithDisabledLanguage = "accountVM_MultipleDragAndDropStudentsWithDisabledLanguage";
    /// <summary>
    /// The two no-access messages, for recording and progress, are separate. Each covers one tab.
    /// </summary>
    public const string accountVM_CurrentlyNoAccessToRecording = "accountVM_CurrentlyNoAccessToRecording";
    public const string accountVM_CurrentlyNoAccessToProgress = "accountVM_CurrentlyNoAccessToProgress";
    /// <summary>
    /// These three tooltips cover level up, level and activation questions, one key each.
    /// </summary>
    public const string userVM_LevelUpTooltip = "userVM_LevelUpTooltip";
    public const string userVM_LevelTooltip = "userVM_LevelTooltip";
    public const string userVM_ActivationQuestionsTooltip = "userVM_ActivationQuestionsTooltip";
    /// <summary>
    /// The two download keys differ only by their store suffix, and each is matched as written.
    /// </summary>
    public const string webAppCommon_Download_free_appStore = "webAppCommon_Download_free_appStore";
    public const string webAppCommon_Download_free_googlePlay = "webAppCommon_Download_free_googlePlay";
    public const string webAppCommon_Hello = "webAppCommon_Hello";
    /// <summary>
    /// The webAppSchool and webAppTeacher prefixes are separate from webAppCommon. ClearSearch,
    /// DeleteStudents, SelectAccount and ListSchools belong to the school set.
    /// </summary>
    public const string webAppSchool_ClearSearch = "webAppSchool_ClearSearch";
    public const string webAppTeacher_SelectTitle = "webAppTeacher_SelectTitle";
    public const string webAppSchool_DeleteStudents = "webAppSchool_DeleteStudents";
    public const string webAppSchool_SelectAccount = "webAppSchool_SelectAccount";
    public const string webAppSchool_ListSchools = "webAppSchool_ListSchools";
    /// <summary>
    /// There are two start-screen sign-in failure messages: an unconfirmed user and a user who
    /// belongs to no school.
    /// </summary>
    public const string startVM_UserIsNotConfirmed = "startVM_UserIsNotConfirmed";
    public const string startVM_UserIsNotIncludedToAnySchool = "startVM_UserIsNotIncludedToAnySchool";
    /// <summary>
    /// The web menu keys mirror most sidebarVM suffixes, including the swithchUser spelling. They
    /// remain distinct values from the sidebar set.
    /// </summary>
    public const string webAppMenu_Info = "webAppMenu_Info";
    public const string webAppMenu_Settings = "webAppMenu_Settings";
    public const string webAppMenu_Subs = "webAppMenu_Subs";
    public const string webAppMenu_account = "webAppMenu_account";
    public const string webAppMenu_Profile = "webAppMenu_Profile";
    public const string webAppMenu_swithchUser = "webAppMenu_swithchUser";
    public const string test0504 = "test0504";
    public const string subChooserVM_SchoolSubDescriptionUkraine = "subChooserVM_SchoolSubDescriptionUkraine";
    /// <summary>
    /// shortMon_Stub is not numbered, so no month number appended to "shortMon_" ever reaches it.
    /// </summary>
    public const string shortMon_Stub = "shortMon_Stub";
    /// <summary>
    /// These two language names complete the unprefixed set started with english, spanish, german
    /// and russian near the top.
    /// </summary>
    public const string ukrainian = "ukrainian";
    public const string portuguese = "portuguese";
    /// <summary>
    /// This value ends in two underscores and differs from introduction_schoolsStep1Title at the
    /// top of the file, so the two select different entries.
    /// </summary>
    public const string introduction_schoolsStep1Title__ = "introduction_schoolsStep1Title__";
    public const string test2 = "test2";
    /// <summary>
    /// This is the fifth language code, kept apart from languageCode1 to languageCode4 near the
    /// top.
    /// </summary>
    public const string languageCode5 = "languageCode5";
    /// <summary>
    /// The book-view tooltips have one key per control. Awards and Award are two values, plural and
    /// singular, and StartRecord, Play and Pause are separate keys for the recorder states.
    /// </summary>
    public const string webApp_toolTips_ViewBook_PageMode = "webApp_toolTips_ViewBook_PageMode";
    public const string webApp_toolTips_ViewBook_FontSwitcher = "webApp_toolTips_ViewBook_FontSwitcher";
    public const string webApp_toolTips_ViewBook_Listening = "webApp_toolTips_ViewBook_Listening";
    public const string webApp_toolTips_ViewBook_Recording = "webApp_toolTips_ViewBook_Recording";
    public const string webApp_toolTips_ViewBook_Tests = "webApp_toolTips_ViewBook_Tests";
    public const string webApp_toolTips_ViewBook_CreativeTask = "webApp_toolTips_ViewBook_CreativeTask";
    public const string webApp_toolTips_ViewBook_PreviousPage = "webApp_toolTips_ViewBook_PreviousPage";
    public const string webApp_toolTips_ViewBook_NextPage = "webApp_toolTips_ViewBook_NextPage";
    public const string webApp_toolTips_ViewBook_Awards = "webApp_toolTips_ViewBook_Awards";
    public const string webApp_toolTips_ViewBook_Award = "webApp_toolTips_ViewBook_Award";
    public const string webApp_toolTips_ViewBook_StartRecord = "webApp_toolTips_ViewBook_StartRecord";
    public const string webApp_toolTips_ViewBook_Play = "webApp_toolTips_ViewBook_Play";
    public const string webApp_toolTips_ViewBook_Pause = "webApp_toolTips_ViewBook_Pause";
    public const string webApp_toolTips_ViewBook_DeleteRecord = "webApp_toolTips_ViewBook_DeleteRecord";
    public const string webApp_toolTips_ViewBook_BackToBook = "webApp_toolTips_ViewBook_BackToBook";
    public const string webApp_toolTips_ViewBook_AnswersReview = "webApp_toolTips_ViewBook_AnswersReview";
    /// <summary>
    /// This modal text key is the only one with the modalTexts_ prefix, so it is not grouped with
    /// the bookVM or accountVM messages.
    /// </summary>
    public const string modalTexts_studentNoAccessToBook_AddToTheClass = "modalTexts_studentNoAccessToBook_AddToTheClass";
    public const string signInViaRobot_ConfirmTransitionToChildAccount = "signInViaRobot_ConfirmTransitionToChildAccount";
    public const string webApp_tooltips = "webApp_tooltips";
    /// <summary>
    /// The web-app student login message and the two home-access code messages that follow are
    /// separate from the homeAccessVM keys. They use webApp_ and homeAccess_ prefixes without VM.
    /// </summary>
    public const string webApp_youCannotLogInAsStudent = "webApp_youCannotLogInAsStudent";
    public const string homeAccess_EnterCodeToLogin = "homeAccess_EnterCodeToLogin";
    public const string homeAccess_PleaseEnterValidCode = "homeAccess_PleaseEnterValidCode";
    /// <summary>
    /// Beyond the base LegalCompliance key, this block adds three Android keys (text, title and
    /// modal text) and three language-suffixed keys: _EN, _ES and _DE. Only those three suffixes
    /// exist, so a suffix built for any other language has no constant.
    /// </summary>
    public const string subChooserVM_LegalComplianceAndroid = "subChooserVM_LegalComplianceAndroid";
    public const string subChooserVM_LegalComplianceAndroidTitle = "subChooserVM_LegalComplianceAndroidTitle";
    public const string subChooserVM_LegalComplianceAndroidModalText = "subChooserVM_LegalComplianceAndroidModalText";
    public const string subChooserVM_LegalCompliance_EN = "subChooserVM_LegalCompliance_EN";
    public const string subChooserVM_LegalCompliance_ES = "subChooserVM_LegalCompliance_ES";
    public const string subChooserVM_LegalCompliance_DE = "subChooserVM_LegalCompliance_DE";
    /// <summary>
    /// regTypeVM_library is a separate value from regTypeVM_libraryLogin above.
    /// </summary>
    public const string regTypeVM_library = "regTypeVM_library";
    /// <summary>
    /// These three variants extend startVM_WarningWebAppRegistration above: AndInvite, Question and
    /// _DownloadApp, each its own entry.
    /// </summary>
    public const string startVM_WarningWebAppRegistrationAndInvite = "startVM_WarningWebAppRegistrationAndInvite";
    public const string startVM_WarningWebAppRegistrationQuestion = "startVM_WarningWebAppRegistrationQuestion";
    public const string startVM_WarningWebAppRegistration_DownloadApp = "startVM_WarningWebAppRegistration_DownloadApp";
    /// <summary>
    /// There are three account deletion keys, for the button, the modal title and the modal text,
    /// read separately.
    /// </summary>
    public const string userVM_deleteAccountButton = "userVM_deleteAccountButton";
    public const string userVM_deleteAccount_modalTitle = "userVM_deleteAccount_modalTitle";
    public const string userVM_deleteAccount_modalText = "userVM_deleteAccount_modalText";
    public const string bookVM_GetReadyToRecordAndTest = "bookVM_GetReadyToRecordAndTest";
    /// <summary>
    /// The writing tooltips have one key each for save draft, delete draft, edit and send.
    /// </summary>
    public const string webApp_toolTips_Writing_SaveDraft = "webApp_toolTips_Writing_SaveDraft";
    public const string webApp_toolTips_Writing_DeleteDraft = "webApp_toolTips_Writing_DeleteDraft";
    public const string webApp_toolTips_Writing_Edit = "webApp_toolTips_Writing_Edit";
    public const string webApp_toolTips_Writing_Send = "webApp_toolTips_Writing_Send";
    /// <summary>
    /// The writing keys include DataLose here and DataLoss further down as two different values,
    /// plus SaveChanges and ReadyToSend. Each must be matched exactly.
    /// </summary>
    public const string bookVM_Writing_DraftIsSaved = "bookVM_Writing_DraftIsSaved";
    public const string bookVM_Writing_Button = "bookVM_Writing_Button";
    public const string userVM_Writings = "userVM_Writings";
    public const string bookVM_Writing_DataLose = "bookVM_Writing_DataLose";
    public const string bookVM_Writing_AddText = "bookVM_Writing_AddText";
    /// <summary>
    /// userVM_NoWritings matches userVM_NoRecordings above in form but is a separate value for the
    /// writings list.
    /// </summary>
    public const string userVM_NoWritings = "userVM_NoWritings";
    public const string bookVM_Writing_DeleteDraft = "bookVM_Writing_DeleteDraft";
    public const string bookVM_Writing_SentToTeachers = "bookVM_Writing_SentToTeachers";
    public const string userVM_Writing_Sent = "userVM_Writing_Sent";
    /// <summary>
    /// These homeAccessVM keys (the QR tooltip and the incorrect-QR message) are separate from the
    /// homeAccessVM block near the top.
    /// </summary>
    public const string homeAccessVM_tooltip_ScanYourQR = "homeAccessVM_tooltip_ScanYourQR";
    public const string homeAccessVM_IncorrectQR = "homeAccessVM_IncorrectQR";
    public const string PressAbout_Handelsblatt = "PressAbout_Handelsblatt";
    public const string bookVM_Writing_SaveChanges = "bookVM_Writing_SaveChanges";
    public const string bookVM_Writing_ReadyToSend = "bookVM_Writing_ReadyToSend";
    public const string bookVM_Writing_DataLoss = "bookVM_Writing_DataLoss";
    /// <summary>
    /// This second classResultsVM block adds overview, goals, results and CSV download keys.
    /// classResultsVM_ExportToPdf appears later still.
    /// </summary>
    public const string classResultsVM_ClassOverview = "classResultsVM_ClassOverview";
    public const string classResultsVM_Goals = "classResultsVM_Goals";
    public const string classResultsVM_Results = "classResultsVM_Results";
    public const string classResultsVM_DownloadCSV = "classResultsVM_DownloadCSV";
    /// <summary>
    /// There are separate ready-to-send and send keys for mentor and teacher, so each recipient has
    /// its own pair.
    /// </summary>
    public const string bookVM_Writing_ReadyToSendToMentor = "bookVM_Writing_ReadyToSendToMentor";
    public const string bookVM_Writing_SendToTeacher = "bookVM_Writing_SendToTeacher";
    public const string bookVM_Writing_SendToMentor = "bookVM_Writing_SendToMentor";
    public const string webApp_UnblockPopupWindows = "webApp_UnblockPopupWindows";
    /// <summary>
    /// The display settings keys cover syllables, font, caps and two sample texts. Sample and
    /// Sample1 are distinct values.
    /// </summary>
    public const string settingsVM_syllables = "settingsVM_syllables";
    public const string settingsVM_font = "settingsVM_font";
    public const string settingsVM_caps = "settingsVM_caps";
    public const string settingsVM_Sample = "settingsVM_Sample";
    public const string settingsVM_Sample1 = "settingsVM_Sample1";
    /// <summary>
    /// The reading-test intro keys are a get-ready heading, four preparation tips (quiet place,
    /// headset, microphone, speak loud) and a start-recording key.
    /// </summary>
    public const string testbookintroVM_GetReady = "testbookintroVM_GetReady";
    public const string testbookintroVM_QuietPlace = "testbookintroVM_QuietPlace";
    public const string testbookintroVM_Headset = "testbookintroVM_Headset";
    public const string testbookintroVM_Microphone = "testbookintroVM_Microphone";
    public const string testbookintroVM_SpeakLoud = "testbookintroVM_SpeakLoud";
    public const string testbookintroVM_StartRecording = "testbookintroVM_StartRecording";
    /// <summary>
    /// The reading-test result labels include words per minute, correctly read words per minute and
    /// comprehension. The later Results_ keys add reading proficiency and accuracy.
    /// </summary>
    public const string testbookVM_RecordingHasBeenSaved = "testbookVM_RecordingHasBeenSaved";
    public const string testbookVM_AnswerTheQuestionsNow = "testbookVM_AnswerTheQuestionsNow";
    public const string testbookVM_NoOfWordsPerMin = "testbookVM_NoOfWordsPerMin";
    public const string testbookVM_CorrectReadWordsPerMin = "testbookVM_CorrectReadWordsPerMin";
    public const string testbookVM_Comprehension = "testbookVM_Comprehension";
    public const string testbookVM_NotAllQuestions = "testbookVM_NotAllQuestions";
    public const string testbookVM_RecordMorePages = "testbookVM_RecordMorePages";
    /// <summary>
    /// Omission, Substitutions, Repetitions and Pauses are four separate result category keys.
    /// </summary>
    public const string testbookVM_Omission = "testbookVM_Omission";
    public const string testbookVM_Substitutions = "testbookVM_Substitutions";
    public const string testbookVM_Repetitions = "testbookVM_Repetitions";
    public const string testbookVM_Pauses = "testbookVM_Pauses";
    public const string testbookVM_StartRecordingNow = "testbookVM_StartRecordingNow";
    public const string testbookVM_AnswerTheQuestionsToTheEnd = "testbookVM_AnswerTheQuestionsToTheEnd";
    public const string testbookVM_ResultsAreAlmostReady = "testbookVM_ResultsAreAlmostReady";
    public const string testbookVM_RecordingWasNotWellUnderstood = "testbookVM_RecordingWasNotWellUnderstood";
    public const string testbookVM_StartAgain = "testbookVM_StartAgain";
    public const string testbookVM_NoRecordingsAreDone = "testbookVM_NoRecordingsAreDone";
    /// <summary>
    /// LessThen5Sec and LessThen20Sec carry their durations only in text. No duration is stored in
    /// this class, so changing a time limit elsewhere does not change these keys.
    /// </summary>
    public const string testbookVM_LessThen5Sec = "testbookVM_LessThen5Sec";
    public const string testbookVM_RecordAgain = "testbookVM_RecordAgain";
    public const string testbookVM_ReadingTestResults = "testbookVM_ReadingTestResults";
    public const string testbookVM_OnlyChildrenAreTested = "testbookVM_OnlyChildrenAreTested";
    public const string testbookVM_LessThen20Sec = "testbookVM_LessThen20Sec";
    /// <summary>
    /// The queue, please-wait and could-not-be-analysed keys cover the states of a result that is
    /// not ready. The teacher variant has its own key.
    /// </summary>
    public const string testbookVM_RecordingsInAQueueComeBackLater = "testbookVM_RecordingsInAQueueComeBackLater";
    public const string testbookVM_Results_ReadingProficiency = "testbookVM_Results_ReadingProficiency";
    public const string testbookVM_Results_ReadingAccuracy = "testbookVM_Results_ReadingAccuracy";
    public const string testbookVM_PleaseWaitOrCheckResultsLater = "testbookVM_PleaseWaitOrCheckResultsLater";
    public const string testbookVM_TeacherResults_RecordingCouldNotBeAnalysed = "testbookVM_TeacherResults_RecordingCouldNotBeAnalysed";
    /// <summary>
    /// The HomePage_ keys start with capitals and end in _AI. They must be matched in that exact
    /// form.
    /// </summary>
    public const string HomePage_MainTitle_AI = "HomePage_MainTitle_AI";
    public const string HomePage_SubTitle_AI = "HomePage_SubTitle_AI";
    public const string HomePage_SubTitle_DescriptionText_AI = "HomePage_SubTitle_DescriptionText_AI";
    /// <summary>
    /// staySignedIn belongs to the startVM set even though it is declared far from the other
    /// startVM keys.
    /// </summary>
    public const string startVM_staySignedIn = "startVM_staySignedIn";
    public const string testbookVM_RecordSending = "testbookVM_RecordSending";
    /// <summary>
    /// The AI tooltip and legend keys are separate from classResultsVM_ClassLegend and LegendInfo
    /// above.
    /// </summary>
    public const string classResultsVM_AITooltip = "classResultsVM_AITooltip";
    public const string classResultsVM_AILegend = "classResultsVM_AILegend";
    /// <summary>
    /// The AI feedback groups 01 and 02 each have Text1 to Text3 and a ModalText1 key, while group
    /// 03 has Text1 to Text3 only. Building "feedbackAI_Group03ModalText1" therefore finds no
    /// constant.
    /// </summary>
    public const string feedback_TryAgain = "feedback_TryAgain";
    public const string feedbackAI_Group01Text1 = "feedbackAI_Group01Text1";
    public const string feedbackAI_Group01Text2 = "feedbackAI_Group01Text2";
    public const string feedbackAI_Group01Text3 = "feedbackAI_Group01Text3";
    public const string feedback_ButtonTryFeedback = "feedback_ButtonTryFeedback";
    public const string feedbackAI_Group01ModalText1 = "feedbackAI_Group01ModalText1";
    public const string feedbackAI_Group02Text1 = "feedbackAI_Group02Text1";
    public const string feedbackAI_Group02Text2 = "feedbackAI_Group02Text2";
    public const string feedbackAI_Group02Text3 = "feedbackAI_Group02Text3";
    public const string feedbackAI_Group02ModalText1 = "feedbackAI_Group02ModalText1";
    public const string feedbackAI_Group03Text1 = "feedbackAI_Group03Text1";
    public const string feedbackAI_Group03Text2 = "feedbackAI_Group03Text2";
    public const string feedbackAI_Group03Text3 = "feedbackAI_Group03Text3";
    /// <summary>
    /// Overwriting-start keys exist for groups 01 and 02 only; there is none for 03. The not-ready
    /// and not-recognised keys each come with a separate Citation key.
    /// </summary>
    public const string feedbackAI_TryToAnswerQuestionsAgain = "feedbackAI_TryToAnswerQuestionsAgain";
    public const string feedbackAI_StartOverwritingGroup01 = "feedbackAI_StartOverwritingGroup01";
    public const string feedbackAI_StartOverwritingGroup02 = "feedbackAI_StartOverwritingGroup02";
    public const string feedbackAI_OverwritingNotReady = "feedbackAI_OverwritingNotReady";
    public const string feedbackAI_OverwritingNotRecognise = "feedbackAI_OverwritingNotRecognise";
    public const string feedbackAI_OverwritingNotReadyCitation = "feedbackAI_OverwritingNotReadyCitation";
    public const string feedbackAI_OverwritingNotRecogniseCitation = "feedbackAI_OverwritingNotRecogniseCitation";
    /// <summary>
    /// Category titles exist for groups 01 to 03, but they are declared out of order: 01, then 02
    /// and 03 after the strategy titles. Each is found by its own value regardless of position.
    /// </summary>
    public const string feedbackAI_Group01CategoryTitle = "feedbackAI_Group01CategoryTitle";
    public const string feedbackAI_Group01StrategyTitle = "feedbackAI_Group01StrategyTitle";
    public const string feedbackAI_Group02StrategyTitle = "feedbackAI_Group02StrategyTitle";
    public const string feedbackAI_Group03StrategyTitle = "feedbackAI_Group03StrategyTitle";
    public const string feedbackAI_Group02CategoryTitle = "feedbackAI_Group02CategoryTitle";
    public const string feedbackAI_Group03CategoryTitle = "feedbackAI_Group03CategoryTitle";
    /// <summary>
    /// These keys use the short form Gr01 to Gr03, not Group01. A key built as "feedbackAI_Group" +
    /// n + "YouHaveImproved" matches nothing; only "feedbackAI_Gr" + n + "YouHaveImproved" does.
    /// </summary>
    public const string feedbackAI_Gr01YouHaveImproved = "feedbackAI_Gr01YouHaveImproved";
    public const string feedbackAI_Gr02YouHaveImproved = "feedbackAI_Gr02YouHaveImproved";
    public const string feedbackAI_Gr03YouHaveImproved = "feedbackAI_Gr03YouHaveImproved";
    public const string feedbackAI_Gr01PracticeMakesPerfect = "feedbackAI_Gr01PracticeMakesPerfect";
    public const string feedbackAI_Gr02PracticeMakesPerfect = "feedbackAI_Gr02PracticeMakesPerfect";
    public const string feedbackAI_Gr03PracticeMakesPerfect = "feedbackAI_Gr03PracticeMakesPerfect";
    public const string feedbackAI_ButtonLabel = "feedbackAI_ButtonLabel";
    /// <summary>
    /// There are two bulk-delete confirmations: one for recordings only, and one for recordings and
    /// quiz data. They are separate values.
    /// </summary>
    public const string userVM_deleteAllRecordsConfirmation = "userVM_deleteAllRecordsConfirmation";
    public const string userVM_deleteAllRecordsAndQuizConfirmation = "userVM_deleteAllRecordsAndQuizConfirmation";
    public const string testbookintroVM_FindYourLevel = "testbookintroVM_FindYourLevel";
    public const string testbookVM_IWillWait = "testbookVM_IWillWait";
    /// <summary>
    /// This unfinished-task message uses the feedback_ prefix, not feedbackAI_, like
    /// feedback_TryAgain and feedback_ButtonTryFeedback above.
    /// </summary>
    public const string feedback_YouHaveNotFinishedTask = "feedback_YouHaveNotFinishedTask";
    /// <summary>
    /// The advanced reporting keys start here and run to the legal block. They cover class and
    /// school titles, page counts and averages, level composition and period selection.
    /// </summary>
    public const string advReportingVM_TitleForClass = "advReportingVM_TitleForClass";
    public const string advReportingVM_NoOfStudents = "advReportingVM_NoOfStudents";
    public const string advReportingVM_AverageNumberOfPages = "advReportingVM_AverageNumberOfPages";
    public const string advReportingVM_TotalNumberOfPages = "advReportingVM_TotalNumberOfPages";
    public const string advReportingVM_PagesRead = "advReportingVM_PagesRead";
    public const string advReportingVM_PagesListened = "advReportingVM_PagesListened";
    public const string advReportingVM_PagesRecorded = "advReportingVM_PagesRecorded";
    public const string advReportingVM_Note = "advReportingVM_Note";
    public const string advReportingVM_Note_AveragePagesText = "advReportingVM_Note_AveragePagesText";
    public const string advReportingVM_NumberOfPagesDaily = "advReportingVM_NumberOfPagesDaily";
    public const string advReportingVM_CompositionByReadingLevel = "advReportingVM_CompositionByReadingLevel";
    public const string advReportingVM_LevelAtBeginOfPeriod = "advReportingVM_LevelAtBeginOfPeriod";
    public const string advReportingVM_LevelAtEndOfPeriod = "advReportingVM_LevelAtEndOfPeriod";
    public const string advReportingVM_AILiteracyAssistant = "advReportingVM_AILiteracyAssistant";
    public const string advReportingVM_ReadingSpeed = "advReportingVM_ReadingSpeed";
    public const string advReportingVM_SelectPeriod = "advReportingVM_SelectPeriod";
    /// <summary>
    /// The period picker has From and To keys, plus two separate messages for missing data and for
    /// a date problem.
    /// </summary>
    public const string advReportingVM_SelectPeriodFrom = "advReportingVM_SelectPeriodFrom";
    public const string advReportingVM_SelectPeriodTo = "advReportingVM_SelectPeriodTo";
    public const string advReportingVM_SelectPeriodInfillData = "advReportingVM_SelectPeriodInfillData";
    public const string advReportingVM_SelectPeriodDateIssue = "advReportingVM_SelectPeriodDateIssue";
    public const string advReportingVM_ClassResultsByStudent = "advReportingVM_ClassResultsByStudent";
    /// <summary>
    /// TableHeader_ keys label column groups and tblCol_ keys label single columns. The two naming
    /// styles are separate and cannot be swapped.
    /// </summary>
    public const string advReportingVM_TableHeader_ReadingLevel = "advReportingVM_TableHeader_ReadingLevel";
    public const string advReportingVM_TableHeader_AIReadingFluencyTests = "advReportingVM_TableHeader_AIReadingFluencyTests";
    public const string advReportingVM_TableHeader_ByUserInClass = "advReportingVM_TableHeader_ByUserInClass";
    public const string advReportingVM_tblCol_BeginOfPeriod = "advReportingVM_tblCol_BeginOfPeriod";
    public const string advReportingVM_tblCol_EndOfPeriod = "advReportingVM_tblCol_EndOfPeriod";
    public const string advReportingVM_tblCol_NoOfReadingLevels = "advReportingVM_tblCol_NoOfReadingLevels";
    public const string advReportingVM_tblCol_NoOfDaysLearned = "advReportingVM_tblCol_NoOfDaysLearned";
    public const string advReportingVM_tblCol_PagesAnalysed = "advReportingVM_tblCol_PagesAnalysed";
    public const string advReportingVM_tblCol_TestsCompleted = "advReportingVM_tblCol_TestsCompleted";
    /// <summary>
    /// Average, Total and the Max, Min and MinMax labels are separate keys. The figures they label
    /// are computed elsewhere.
    /// </summary>
    public const string advReportingVM_Average = "advReportingVM_Average";
    public const string advReportingVM_TitleForStudentsTable = "advReportingVM_TitleForStudentsTable";
    public const string advReportingVM_SelectedClasses = "advReportingVM_SelectedClasses";
    public const string advReportingVM_Total = "advReportingVM_Total";
    public const string advReportingVM_AllSchool = "advReportingVM_AllSchool";
    public const string advReportingVM_NoTeachers = "advReportingVM_NoTeachers";
    public const string advReportingVM_LabelMax = "advReportingVM_LabelMax";
    public const string advReportingVM_LabelMin = "advReportingVM_LabelMin";
    public const string advReportingVM_LabelMinMax = "advReportingVM_LabelMinMax";
    public const string advReportingVM_GoToReports = "advReportingVM_GoToReports";
    public const string advReportingVM_TitleForSchool = "advReportingVM_TitleForSchool";
    public const string advReportingVM_PagesReadListenedRecorded = "advReportingVM_PagesReadListenedRecorded";
    public const string advReportingVM_SplitStudentsByReadingLevels = "advReportingVM_SplitStudentsByReadingLevels";
    public const string advReportingVM_PleaseSelectReportingPeriod = "advReportingVM_PleaseSelectReportingPeriod";
    public const string advReportingVM_Activities = "advReportingVM_Activities";
    public const string advReportingVM_AIAnalysis = "advReportingVM_AIAnalysis";
    public const string advReportingVM_Tooltip_Report = "advReportingVM_Tooltip_Report";
    /// <summary>
    /// The filter keys pair an "all" option with a "select" prompt for grades and for classes.
    /// </summary>
    public const string advReportingVM_AllGrades = "advReportingVM_AllGrades";
    public const string advReportingVM_AllClasses = "advReportingVM_AllClasses";
    public const string advReportingVM_SelectGrade = "advReportingVM_SelectGrade";
    public const string advReportingVM_SelectClass = "advReportingVM_SelectClass";
    /// <summary>
    /// infoLegal and the pageLegal_ keys that follow name the fields of a legal information page,
    /// one key per field.
    /// </summary>
    public const string infoLegal = "infoLegal";
    public const string pageLegal_Munich = "pageLegal_Munich";
    public const string pageLegal_belveDex_eu_GmbH = "pageLegal_belveDex_eu_GmbH";
    public const string pageLegal_Represented = "pageLegal_Represented";
    public const string pageLegal_Steinstra = "pageLegal_Steinstra";
    /// <summary>
    /// This constant's value is not the same text as its identifier. Lookups use the value, so
    /// renaming the identifier changes nothing at run time, while editing the value changes which
    /// entry is read.
    /// </summary>
    public const string pageLegal_Mibevio_Velrania = "pageLegal_Jane_Roe";
    public const string pageLegal_Germany = "pageLegal_Germany";
    /// <summary>
    /// As with the entry above, the value differs from the identifier. The string on the right is
    /// what any lookup compares.
    /// </summary>
    public const string pageLegal_Felix_Caldelix = "pageLegal_Max_Sample";
    public const string pageLegal_Phone = "pageLegal_Phone";
    public const string pageLegal_Court_of_registry = "pageLegal_Court_of_registry";
    public const string pageLegal_Fax = "pageLegal_Fax";
    public const string pageLegal_Registration_number = "pageLegal_Registration_number";
    public const string pageLegal_E_Mail = "pageLegal_E_Mail";
    public const string pageLegal_VAT_ID = "pageLegal_VAT_ID";
    public const string pageLegal_Responsible_party = "pageLegal_Responsible_party";
    public const string pageLegal_Copyright_notice = "pageLegal_Copyright_notice";
    public const string pageLegal_The_content_created_by_belveDex_eu = "pageLegal_The_content_created_by_belveDex_eu";
    public const string pageLegal_If_you_become_aware_of_any_copyright = "pageLegal_If_you_become_aware_of_any_copyright";
    /// <summary>
    /// The value of this constant also differs from its identifier. Only the value decides which
    /// entry is selected.
    /// </summary>
    public const string pageLegal_John_ValvoTia = "pageLegal_Alex_Example";
    /// <summary>
    /// testbookVM_pleaseWait has a lower-case p, while homeAccessVM_PleaseWait near the top has an
    /// upper-case P. They are two separate values.
    /// </summary>
    public const string testbookVM_pleaseWait = "testbookVM_pleaseWait";
    public const string baseVM_serverIsNotResponding = "baseVM_serverIsNotResponding";
    /// <summary>
    /// The reporting history, server, microphone permission and table header keys that follow are
    /// independent messages added after the legal block.
    /// </summary>
    public const string advReportingVM_LearningHistoryIsNotAvailable = "advReportingVM_LearningHistoryIsNotAvailable";
    public const string bookVM_microphonePermissionRequired = "bookVM_microphonePermissionRequired";
    public const string advReportingVM_TableHeader_FA = "advReportingVM_TableHeader_FA";
    public const string advReportingVM_TableHeader_SA = "advReportingVM_TableHeader_SA";
    public const string advReportingVM_TableHeader_MagicNumber = "advReportingVM_TableHeader_MagicNumber";
    /// <summary>
    /// tblCol_NoOfLevels is a different value from tblCol_NoOfReadingLevels above.
    /// </summary>
    public const string advReportingVM_tblCol_NoOfLevels = "advReportingVM_tblCol_NoOfLevels";
    public const string advReportingVM_ColReadingSpeed = "advReportingVM_ColReadingSpeed";
    public const string advReportingVM_ColReadingAccuracy = "advReportingVM_ColReadingAccuracy";
    /// <summary>
    /// The target accuracy range and normalized speed range keys label ranges only. The range
    /// bounds are not held in this class.
    /// </summary>
    public const string advReportingVM_TargetAccuracyRange = "advReportingVM_TargetAccuracyRange";
    public const string advReportingVM_NormalizedSpeedRange = "advReportingVM_NormalizedSpeedRange";
    public const string advReportingVM_WCPM = "advReportingVM_WCPM";
    /// <summary>
    /// ExportToPdf belongs to the classResultsVM set and sits apart from the DownloadCSV key. The
    /// download tooltip that follows has its own webApp_ key.
    /// </summary>
    public const string classResultsVM_ExportToPdf = "classResultsVM_ExportToPdf";
    public const string webApp_toolTips_ClassOverview_Download = "webApp_toolTips_ClassOverview_Download";
    /// <summary>
    /// The blocked-password warning uses the regPasswordVM prefix, which no other key shares.
    /// </summary>
    public const string regPasswordVM_pwBlockedWarning = "regPasswordVM_pwBlockedWarning";
    public const string homeAccessVM_AgreeOnPassScrDiagnostics = "homeAccessVM_AgreeOnPassScrDiagnostics";
    public const string switchUser_PreviousTeacherIsNotAdministrator = "switchUser_PreviousTeacherIsNotAdministrator";
    /// <summary>
    /// These startVM and regTypeVM keys extend their earlier blocks: country, partner login,
    /// have-an-account, teacher-parent, register-now and login prompts.
    /// </summary>
    public const string startVM_country = "startVM_country";
    public const string regTypeVM_partnerLogin = "regTypeVM_partnerLogin";
    public const string regTypeVM_haveAnAccount = "regTypeVM_haveAnAccount";
    public const string startVM_teacherParent = "startVM_teacherParent";
    public const string startVM_registerNow = "startVM_registerNow";
    public const string startVM_loginAsTeacherParent = "startVM_loginAsTeacherParent";
    /// <summary>
    /// These three accountSelectVM keys are separate from the accountSelectVM block above:
    /// want-to-use-private, confirm selection and want-to-set-private.
    /// </summary>
    public const string accountSelectVM_wantToUsePrivate = "accountSelectVM_wantToUsePrivate";
    public const string accountSelectVM_confirmSelection = "accountSelectVM_confirmSelection";
    public const string accountSelectVM_wantToSetPrivate = "accountSelectVM_wantToSetPrivate";
    public const string regTypeVM_accountYouWantToCreate = "regTypeVM_accountYouWantToCreate";
    public const string findSchoolVM_isThisYourSchool = "findSchoolVM_isThisYourSchool";
    public const string findLibraryVM_findYourLibrary = "findLibraryVM_findYourLibrary";
    /// <summary>
    /// LogoutWarningText, LogoutWarning2 and LogoutModal join regTypeVM_LogoutWarning above as four
    /// separate values.
    /// </summary>
    public const string regTypeVM_LogoutWarningText = "regTypeVM_LogoutWarningText";
    public const string userChooserVM_chooseAccount = "userChooserVM_chooseAccount";
    public const string regTypeVM_LogoutWarning2 = "regTypeVM_LogoutWarning2";
    public const string regTypeVM_LogoutModal = "regTypeVM_LogoutModal";
    /// <summary>
    /// The per-language child level keys exist for German, English, Spanish and Ukrainian only.
    /// Although a portuguese language name key exists, "regChildLevel_Portuguese" has no constant.
    /// </summary>
    public const string regChildLevel_German = "regChildLevel_German";
    public const string regChildLevel_English = "regChildLevel_English";
    public const string regChildLevel_Spanish = "regChildLevel_Spanish";
    public const string regChildLevel_Ukrainian = "regChildLevel_Ukrainian";
    public const string startVM_cannotFindThisTeacher = "startVM_cannotFindThisTeacher";
    /// <summary>
    /// The goals tooltips pair with the classResultsVM goal keys below. Note the lower-case l in
    /// levelUp here against LevelUp there; each value is matched in its own case.
    /// </summary>
    public const string webApp_toolTips_Goals_levelUp = "webApp_toolTips_Goals_levelUp";
    public const string webApp_toolTips_Goals_CompletedTasks = "webApp_toolTips_Goals_CompletedTasks";
    public const string webApp_toolTips_Goals_QuestionsAnsweredCorrectly = "webApp_toolTips_Goals_QuestionsAnsweredCorrectly";
    public const string webApp_toolTips_Goals_AIActivating = "webApp_toolTips_Goals_AIActivating";
    public const string webApp_toolTips_Goals_ReadingActivating = "webApp_toolTips_Goals_ReadingActivating";
    public const string webApp_toolTips_Goals_ListeningActivating = "webApp_toolTips_Goals_ListeningActivating";
    public const string webApp_toolTips_Goals_RecordingActivating = "webApp_toolTips_Goals_RecordingActivating";
    /// <summary>
    /// The book count tooltips cover read, listened to and recorded, one key each. They are
    /// separate from classResultsVM_BooksRead and its neighbours.
    /// </summary>
    public const string webApp_toolTips_Goals_NoOfBooksRead = "webApp_toolTips_Goals_NoOfBooksRead";
    public const string webApp_toolTips_Goals_NoOfBooksListenedTo = "webApp_toolTips_Goals_NoOfBooksListenedTo";
    public const string webApp_toolTips_Goals_NoOfBooksRecorded = "webApp_toolTips_Goals_NoOfBooksRecorded";
    /// <summary>
    /// Five goal labels cover level up and four activation kinds (AI, reading, listening and
    /// recording). Each has the matching tooltip key above.
    /// </summary>
    public const string classResultsVM_LevelUp = "classResultsVM_LevelUp";
    public const string classResultsVM_AIActivation = "classResultsVM_AIActivation";
    public const string classResultsVM_ReadingActivation = "classResultsVM_ReadingActivation";
    public const string classResultsVM_ListeningActivation = "classResultsVM_ListeningActivation";
    public const string classResultsVM_RecordingActivation = "classResultsVM_RecordingActivation";
    /// <summary>
    /// GoalsLegendInfo is separate from classResultsVM_LegendInfo above, so the goals legend and
    /// the class legend read different entries.
    /// </summary>
    public const string classResultsVM_GoalsLegendInfo = "classResultsVM_GoalsLegendInfo";
}
