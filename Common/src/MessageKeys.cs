/*
 * Holds string constants used as keys for named values, so that code storing a value and code
 * reading it agree on the exact spelling. Every member is a public const string, so its value is
 * compiled into each caller; a changed value reaches another assembly only after that assembly is
 * rebuilt. Many values equal their field names, but several do not, and a lookup matches the
 * value, not the name.
 */
namespace Common
{
    /// <summary>
    /// The class has no instance members; each constant is read through the type name, as in
    /// MessageKeys.bookID.
    /// </summary>
    public class MessageKeys
    {
        /// <summary>
        /// The keys from here to av_TestPlatform keep the av_ prefix in both the field name and the
        /// value, so av_chunk and av_chunkidx are two distinct keys.
        /// </summary>
        public const string av_PauseSynchSeconds = "av_PauseSynchSeconds";
        public const string av_PendingRecords = "av_PendingRecords";
        public const string av_UserRecords = "av_UserRecords";
        public const string av_UserRecord = "av_UserRecord";
        public const string av_DeletedRecords = "av_DeletedRecords";
        public const string av_PilotRecord = "av_PilotRecord";
        public const string av_ChunkRecord = "av_ChunkRecord";
        public const string av_ChunkSize = "av_ChunkSize";
        public const string av_chunk = "av_chunk";
        public const string av_chunkidx = "av_chunkidx";
        public const string av_TestPlatform = "av_TestPlatform";

        public const string bookID = "bookID";
        


        public const string API_Request = "API_Request";
        /// <summary>
        /// base_defaultLanguageID and the languageID key further down are separate strings; a value
        /// stored under one is not found under the other.
        /// </summary>
        public const string base_defaultLanguageID = "base_defaultLanguageID";
        public const string base_RemoteMessage = "base_RemoteMessage";
        public const string PartnerMessage = "PartnerMessage";
        /// <summary>
        /// The stored key is "SecurityToken", without the "Partner" prefix that the field name
        /// carries.
        /// </summary>
        public const string PartnerSecurityToken = "SecurityToken";
        public const string TaltezaUser = "TaltezaUser";
        public const string SubscriptionPlanID = "SubscriptionPlanID";
        public const string ResultCode = "ResultCode";
        public const string SubscriptionRequest = "SubscriptionRequest";
        public const string base_User = "base_User";
        public const string userAwards = "userAwards";

        public const string books_Progress = "books_Progress";
        public const string books = "books";

        /// <summary>
        /// The value spells out "reference_User" and does not repeat the field name "ref_User".
        /// </summary>
        public const string ref_User = "reference_User";

        public const string platformID = "platformID";

        public const string filePath = "filePath";

        public const string fileName = "fileName";

        public const string SVG = "SVG";
        public const string book_Choices = "book_Choices";
        public const string testbook_Choices = "testbook_Choices";
        public const string assessmentTestbook_Choices = "assessmentTestbook_Choices";

        /// <summary>
        /// The value begins with a capital letter, "ChildUser", unlike the field name. String
        /// matching is case-sensitive, so "childUser" would be a different key.
        /// </summary>
        public const string childUser = "ChildUser";
    
        
        /// <summary>
        /// Stored as "RegSchool", without the underscore and lowercase "reg" of the field name.
        /// </summary>
        public const string reg_School = "RegSchool";

        public const string classes = "classes";

        /// <summary>
        /// The value is capitalized as "Users" while the field name is lowercase.
        /// </summary>
        public const string users = "Users";

        /// <summary>
        /// The value drops the "base_" prefix and is just "SurrogateUser".
        /// </summary>
        public const string base_SurrogateUser = "SurrogateUser";

        public const string base_encryptedPassword = "base_encryptedPassword";

        public const string IsFirstSignin = "IsFirstSignin";

        /// <summary>
        /// The value drops the "reports_" prefix and is just "UserActivities".
        /// </summary>
        public const string reports_UserActivities = "UserActivities";

        public const string school = "school";

        public const string currentSchoolSub = "currentSchoolSub";

        public const string AccountCode = "AccountCode";

        public const string classMembers = "classMembers";

        public const string classSetup = "classSetup";

        public const string invitee = "invitee";

        public const string installation = "installation";

        public const string timestamp = "timestamp";

        public const string userAccounts = "userAccounts";

        public const string privateAccountUsers = "privateAccountUsers";

        public const string userAccount = "userAccount";

        public const string tokens = "tokens";

        public const string baseInstallation = "baseInstallation";

        public const string deviceToken = "deviceToken";

        /// <summary>
        /// deviceTokenDefault is its own constant string, not one built from deviceToken, so each
        /// names a separate entry.
        /// </summary>
        public const string deviceTokenDefault = "deviceTokenDefault";

        public const string log = "log";

        public const string schoolclass = "schoolclass";

        public const string acceptInvite_code = "acceptInvite_code";

        public const string classmember = "classmember";

        public const string subscriptionPlans = "subscriptionPlans";

        public const string privateTransactions = "privateTransactions";

        public const string schoolTransactions = "schoolTransactions";

        public const string schoolSubNotice = "schoolSubNotice";

        public const string userAnswers = "userAnswers";

        public const string isLastQuestion = "isLastQuestion";

        public const string email = "email";

        public const string result = "result";

        public const string country = "country";   
        
        public const string hashedKey = "hashedKey";

        public const string privateSubs = "privateSubs";

        public const string subscriptionUsers = "subscriptionUsers";

        public const string subPlan = "subPlan";

        public const string emailContent = "emailContent";

        public const string languageID = "languageID";
        
        public const string partnerList = "partnerList";
        public const string estimatedWaitTime = "estimatedWaitTime";
        public const string waitListPosition = "waitListPosition";
        /// <summary>
        /// The value "PartnerWaitingListEntry" is capitalized, unlike the field name.
        /// </summary>
        public const string partnerWaitingListEntry = "PartnerWaitingListEntry";

        public const string partnerTransaction = "partnerTransaction";
        public const string partnerID = "partnerID";
        public const string partnerUserHandle = "partnerUserHandle";

        public const string password = "password";

        /// <summary>
        /// The partner user keys differ in casing, for example GarradexUser. Lookups are exact
        /// string matches, so the casing must be kept as written.
        /// </summary>
        public const string solmevikUser = "solmevikUser";
          public const string ixnofenUser = "ixnofenUser";

        public const string GarradexUser = "GarradexUser";

        public const string syveviaUser = "syveviaUser";

        public const string obvobexUser = "obvobexUser";

        public const string storeReview_action = "storeReview_action";

        public const string targetConstellation = "targetConstellation";

        public const string creativeBook = "creativeBook";
        
        public const string creativeBooks = "creativeBooks";

        public const string dictionaryJSON = "dictionaryJSON";
        
        public const string av_belveDexASR = "av_belveDexASR";


        public const string languageWidget = "languageWidget";
        
               
        public const string schoolProgressFlagWidget = "schoolProgressFlagWidget";

       
               
        public const string assessmentTestFlagWidget = "assessmentTestFlagWidget";
    }
}
