/*
 * Copies property values between model objects and the row classes below by matching public
 * property names. The row classes are plain property bags, and the SQLite library's PrimaryKey
 * attribute marks the key column on some of them. ReadRow copies from a row into a model, and
 * SyncRow copies from a model into a row. Both get their property pairs from GetObjrowProperties,
 * which builds the pairing once per model-type/row-type combination and keeps it in a static cache
 * shared by every caller. Only values that are null are skipped; every other matched value
 * overwrites the target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Common;
using Model;
using SQLite;

namespace MobileDAL
{
    public static class SQLiteTable
    {

        #region ReadRow
        /// <summary>
        /// Cache of matched property pairs, keyed by "ModelTypeName_RowTypeName". Each value maps a
        /// model property to the row property with the same name. Entries are added on first use
        /// and never removed.
        /// </summary>
        private static Dictionary<string, Dictionary<System.Reflection.PropertyInfo, System.Reflection.PropertyInfo>> ModelRowPropertyNames { get; } = new Dictionary<string, Dictionary<System.Reflection.PropertyInfo, System.Reflection.PropertyInfo>>();
        

        /// <summary>
        /// Fills obj from row and returns the same obj instance, not a copy. Any exception is
        /// caught and logged, so the caller always gets obj back. If the failure happens partway
        /// through, the properties copied before it stay set.
        /// </summary>
        public static IModel ReadRow(IModel obj, object row)
        {
            try
            {
                // A null row throws here, inside the try, so it is only logged and obj comes back
                // unchanged.
                var propertytDict = GetObjrowProperties(obj, row);
                if (propertytDict != null)
                {
                    foreach (var propertyKeyvalue in propertytDict)
                    {
                        // Value-type properties such as int, bool, DateTime or float box to a
                        // non-null value, so they are always copied, even when zero or default.
                        // Only null strings and other null references are left alone.
                        var objValue = propertyKeyvalue.Value.GetValue(row);
                        if (objValue != null)
                        {
                            // Pairs match by name only. If the two properties have different
                            // types, or the model property has no setter, SetValue throws here and
                            // the catch below handles it.
                            propertyKeyvalue.Key.SetValue(obj, objValue);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The type is logged twice, by short name and by full name, followed by the
                // exception message. All three use Details verbosity.
                LogWriter.LogMessage("ReadRow error: " + obj.GetType().Name, LogVerbosity.Details);
                LogWriter.LogMessage("ReadRow error: " + obj.GetType().ToString(), LogVerbosity.Details);
                LogWriter.LogMessage("ReadRow error: " + ex.Message, LogVerbosity.Details);
            }

            return obj;
        }
        #endregion


        #region SyncRow

        /// <summary>
        /// The mirror of ReadRow: it writes obj's values into row and returns the same row
        /// instance. It has no try/catch, so a type mismatch, a missing setter on the row or a null
        /// argument throws to the caller.
        /// </summary>
        public static object SyncRow(IModel obj, object row)
        {
            var propertytDict = GetObjrowProperties(obj, row);
            if (propertytDict != null)
            {
                foreach (var propertyKeyvalue in propertytDict)
                {
                    // Reads from the model side, the key of each pair. A null model value keeps
                    // whatever the row already holds, so a null string never clears a stored
                    // column.
                    var val = propertyKeyvalue.Key.GetValue(obj);
                    if (val != null)
                    {
                        propertyKeyvalue.Value.SetValue(row, val);
                    }
                }
            }

            return row;
        }

        /// <summary>
        /// Returns the name-matched property pairs for this model/row type combination. It builds
        /// them on the first call and returns the cached dictionary afterwards. The result is never
        /// null. If the two types share no property names, an empty dictionary is cached and
        /// callers copy nothing.
        /// </summary>
        private static Dictionary<System.Reflection.PropertyInfo, System.Reflection.PropertyInfo> GetObjrowProperties(IModel obj, object row)
        {
            // Only short type names go into the key. For example, a model type Foo and a row type
            // FooSQLite give "Foo_FooSQLite", and the two argument orders can never collide
            // because the model name always comes first.
            var typeName = obj.GetType().Name + "_" + row.GetType().Name;
            if (!ModelRowPropertyNames.ContainsKey(typeName))
            {
                var objFields = obj.GetType().GetProperties();
                var rowFields = row.GetType().GetProperties();
                
                Dictionary<String, System.Reflection.PropertyInfo> rowFieldsDict = new Dictionary<string, System.Reflection.PropertyInfo>();
                Dictionary<System.Reflection.PropertyInfo, System.Reflection.PropertyInfo> objrowCommonFields = new Dictionary<System.Reflection.PropertyInfo, System.Reflection.PropertyInfo>();
                // Indexes the row's public properties by name, so each model property is looked up
                // once instead of scanning the row's properties every time.
                foreach (var p in rowFields)
                {
                    rowFieldsDict.Add(p.Name, p);
                }

                foreach (var p in objFields)
                {
                    // Name comparison is case-sensitive and ignores types. A model property
                    // "Grade" pairs with the row's "Grade", while "grade" would not match. Model
                    // properties with no counterpart on the row are dropped.
                    if(rowFieldsDict.ContainsKey(p.Name))
                    {
                        objrowCommonFields.Add(p, rowFieldsDict[p.Name]);
                    }
                }
                // Stored with the indexer rather than Add, so a second build of the same key
                // replaces the entry instead of throwing.
                ModelRowPropertyNames[typeName] = objrowCommonFields;
            }

            return ModelRowPropertyNames[typeName];
        }
        #endregion
    }

    #region SQLite tables
    /// <summary>
    /// Row classes follow. Their public property names must equal the model's property names for
    /// ReadRow and SyncRow to move a value. Renaming one side silently stops that value from being
    /// copied.
    /// </summary>
    public class ClassSQLite
    {
        /// <summary>
        /// The PrimaryKey attribute makes ID the table's key, so it must be unique within this
        /// table.
        /// </summary>
        [PrimaryKey]
        public int ID { get; set; }
        public int SchoolID { get; set; }
        public int LanguageID { get; set; }
        public int FontID { get; set; }
        public DateTime ModifiedDate { get; set; }
        public string ClassName { get; set; }
        public int Grade { get; set; }
        public bool IsCapitalizedText { get; set; }
        public int SyllablesColorTypeID { get; set; }
    }
    public class ClassMemberSQLite
    {
        [PrimaryKey]
        public int ID { get; set; }
        public int UserID { get; set; }
        public int SchoolClassID { get; set; }
        public int UserType { get; set; }
    }
    /// <summary>
    /// Columns for a user. Only properties whose names also exist on the paired model take part in
    /// copying.
    /// </summary>
    public class UserSQLite
    {
        [PrimaryKey]
        public int ID { get; set; }
        public int xID { get; set; }
        public int DeviceID { get; set; }
        public int ConstellationID { get; set; }
        public int UserType { get; set; }
        public string Email { get; set; }
        public string InvitationCode { get; set; }
        public string EncryptedPassword { get; set; }
        public string EncryptedLoginPassword { get; set; }
        public string PhotoName { get; set; }
        public DateTime TokenExpiryDT { get; set; }
        public DateTime SubscriptionEndDT { get; set; }
        public int CountryID { get; set; }
        public Int64 FBID { get; set; }
        public bool IsConfirmed { get; set; }
        public bool IsAdmin { get; set; }
        public DateTime LastUpdatedDT { get; set; }
        public int GenderID { get; set; }
        public bool IsFacebookReg { get; set; }
        public int InstitutionID { get; set; }
        public int PartnerID { get; set; }
        public int PrivateAccountID { get; set; }
        public int CurrentLanguageID { get; set; }
        public int InstructionLanguageID { get; set; }
        public int AvatarID { get; set; }
        public int YearOfBirth { get; set; }
        public string Firstname { get; set; }
        public string Lastname { get; set; }
        public bool IsUsingPhoto { get; set; }
        public bool IsCapitalizedText { get; set; }
        public bool IsChildPWDisabled { get; set; }
        public string ChildPassword { get; set; }
        public int NameDisplayOption { get; set; }
        public string InstitutionName { get; set; }
        public string Username { get; set; }
        public int Status { get; set; }
    }
    public class UserMediaSQLite
    {
        [PrimaryKey]
        public int ID { get; set; }
        public int MediaType { get; set; }
        public double AspectRatio { get; set; }
        public bool IsPortrait { get; set; }
        public string UserFilename { get; set; }
        public DateTime UploadedDT { get; set; }
    }
    public class CountrySQLite
    {
        [PrimaryKey]
        public int ID { get; set; }
        public string ISO2 { get; set; }
        public string ISO3 { get; set; }
        public string Name { get; set; }
        public string ImageName { get; set; }
    }
    /// <summary>
    /// The key here is UserID rather than ID, which allows one settings row per user.
    /// </summary>
    public class DefaultSettingsSQLite
    {
        [PrimaryKey]
        public int UserID { get; set; }
        public DateTime LogStartedDT { get; set; }
        public string TouchWordColor { get; set; }
        public string HighlightWordColor { get; set; }
        public string Font { get; set; }
        public string TextBGColor { get; set; }
        public  double FadeInTime { get; set; }
        public double FadeOutTime { get; set; }
        public bool EqualFadeTimes { get; set; }
        public bool EditTimestamps { get; set; }
        public double Volume { get; set; }
    }
    /// <summary>
    /// Book metadata and per-orientation font sizes.
    /// </summary>
    public class BooksSQLite
    {
        [PrimaryKey]
        public int ID { get; set; }
        public int BookOrder { get; set; }
        public int ReadingLevel { get; set; }
        public int LanguageID { get; set; }
        public int BookTypeID { get; set; }
        public int TimestamperID { get; set; }
        public string DirectoryName { get; set; } //Books_00001
        public string Title { get; set; }
        public int IsDownloadedSQLite { get; set; }
        public DateTime ModifiedDate { get; set; }
        public DateTime ModifiedRecordDate { get; set; }
        /// <summary>
        /// The six font-size properties start at float.MinValue, not zero. Because floats are never
        /// null, SyncRow and ReadRow copy that starting value like any other.
        /// </summary>
        public float LandscapeFontSize { get; set; } = float.MinValue;
        public float PortraitFontSize { get; set; } = float.MinValue;

        public float TitleLandscapeFontSize { get; set; } = float.MinValue;
        public float TitlePortraitFontSize { get; set; } = float.MinValue;

        public float LandscapeFontSizeTextOnly { get; set; } = float.MinValue;
        public float PortraitFontSizeTextOnly { get; set; } = float.MinValue;

        public bool LandscapeIsSetBigSize { get; set; }
        public bool PortraitIsSetBigSize { get; set; }

        public string WritingTask { get; set; }
        public Double WritingTaskStart { get; set; }
        public Double WritingTaskEnd { get; set; }
        public int ZipFileSizeInBytes { get; set; }
    }
    public class AvatarsSQLite
    {
        [PrimaryKey]
        public int ID { get; set; }
        public int UserType { get; set; }
        public string TitleCircle { get; set; }
        public string TitleSquare { get; set; }
        public string TitleSleep { get; set; }
        public string TitleRunning { get; set; }
        public string TitleEx1 { get; set; }

        public bool IsDownloaded { get; set; }
    }
    /// <summary>
    /// No property carries PrimaryKey. Six of the booleans start true, so a newly constructed row
    /// differs from default(bool) for those flags.
    /// </summary>
    public class UserLanguageSQLite
    {
        public int UserID { get; set; }
        public int LanguageID { get; set; }
        public int FontID { get; set; }
        public int ReadingLevel { get; set; }
        public int SyllablesColorTypeID { get; set; }
        public int AssessedLevel { get; set; }
        public DateTime AssessedDT { get; set; }
        public bool IsAssessmentTestNeeded { get; set; }
        public bool IsReadingRequired { get; set; } = true;
        public bool IsListeningRequired { get; set; } = true;
        public bool IsLevelUp { get; set; } = true;
        public bool IsRecordingRequired { get; set; } = true;
        public bool IsEnabled { get; set; } = true;
        public bool IsTestBookEnabled { get; set; } = true;
    }
    public class UserAnswerSQLite
    {
        public int ID { get; set; }
        public int UserID { get; set; }
        public int QuestionID { get; set; }
        public int AnswerIndex { get; set; }
        public int BookID { get; set; }
        public int Tries { get; set; }
        public bool IsCorrect { get; set; }
        public DateTime AnswerDT { get; set; }
        public string AnswerProfile { get; set; }
        public int QuestionsStatus { get; set; }
        public int QuestionsPercentCorrect { get; set; }

    }
    public class UserActivitySQLite
    {
        /// <summary>
        /// Starts at -1 rather than 0, and the value is carried through copies like any other long.
        /// </summary>
        public long AvailableSpace { get; set; } = -1;
        public long BigID { get; set; }
        public int UserID { get; set; }
        public int BookID { get; set; }
        public int ReadPageNumber { get; set; }
        public int ListenedPageNumber { get; set; }
        public int RecordedPageNumber { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public DateTime CurrentDeviceDateTime { get; set; }
        public int PageOpened { get; set; }
        public bool IsLevelCompleted { get; set; }
        public int BookIDTaskViewed { get; set; }
        public int BookIDTaskListened { get; set; }
    }
    public class SchoolSQLite
    {
        public int ID { get; set; }
        public int CountryID { get; set; }
        public int ConstellationID { get; set; }
        public string SchoolName { get; set; }
        public string FormattedAddress { get; set; }
        public DateTime ModifiedDT { get; set; }
        public bool IsRecordingDisabled { get; set; } = false;
        public bool IsHAPasswordRequired { get; set; } = true;
    }
    public class DeviceLogSQLite
    {
        public int ID { get; set; }
        public DateTime CrashDT { get; set; }
    }
    public class SubscriptionUsersSQLite
    {
        public int ID { get; set; }
        public int UserID { get; set; }
        public int SubscriptionGroupID { get; set; }
        public int LanguageID { get; set; }
        public DateTime StartDT { get; set; }
        public DateTime EndDT { get; set; }
        public bool RemoveFromAutoRenewal  { get; set; }
    }
    public class PrivateTransactionsSQLite
    {
        public int ID { get; set; }
        public int PlanID { get; set; }
        public int LanguageID { get; set; }
        public int NumberOfUsers { get; set; }
        public int NumberOfClasses { get; set; }
        public int DurationInMonths { get; set; }
        public int PrivateAccountID { get; set; }
        public int SubscriptionGroupID { get; set; }
        public bool IsSandbox { get; set; }
        public int ActionTypeID { get; set; }
        public int AppStoreID { get; set; }
        public string TransactionID { get; set; }
        public string StoreName { get; set; }
        public string OriginalTransactionID { get; set; }
        public DateTime ActionDT { get; set; }
        public DateTime AppStoreDT { get; set; }
        public int MonthlyMaxMB { get; set; }
    }
    public class PartnerTransactionsSQLite
    {
        public int ID { get; set; }
        public int SubscriptionPlanID { get; set; }
        public int PartnerUserID { get; set; }
        public int LanguageID { get; set; }
        public int SubscriptionGroupID { get; set; }
        public int NumberOfUsers { get; set; }
        public int NumberOfClasses { get; set; }
        public int DurationInMonths { get; set; }
        public int DurationInDays { get; set; }
        public DateTime ActionDT { get; set; }
    }
    public class SchoolSubscriptionsSQLite
    {
        public int ID { get; set; }
        public int SchoolID { get; set; }
        public string ReferenceID { get; set; }
        public bool Is30DayFree { get; set; }
        public DateTime ModifiedDT { get; set; }
        public bool IsEnabled { get; set; }
        public bool IsCancelled { get; set; }
        public int CurrentClasses { get; set; }
        public int CurrentMaxStudents { get; set; }
        public DateTime CurrentEndDate { get; set; }
        public bool IsRenewalActive { get; set; }
    }
    /// <summary>
    /// Mixed starting values: the German and Ukrainian level IDs start at 0, the English, Spanish
    /// and Russian level IDs at 1, and the remaining ints and dates at their MinValue. Because none
    /// of them can be null, a newly constructed row written with SyncRow overwrites all of the
    /// model's matching fields.
    /// </summary>
    public class UserStateSQLite
    {
        public int UserID { get; set; }
        public int GermanLevelID { get; set; }
        public int UkrainianLevelID { get; set; }
        public int ClassID { get; set; } = Int32.MinValue;
        public int LanguageID { get; set; } = Int32.MinValue;
        public int EnglishLevelID { get; set; } = 1;
        public int SpanishLevelID { get; set; } = 1;
        public int RussianLevelID { get; set; } = 1;
        public int BookID { get; set; } = Int32.MinValue;
        public int PageNum { get; set; } = Int32.MinValue;
        public int RecordingCount { get; set; } = Int32.MinValue;
        public DateTime LastListenedDT { get; set; } = DateTime.MinValue;
        public DateTime NewListenedDT { get; set; } = DateTime.MinValue;
        public DateTime LastRecordingDT { get; set; } = DateTime.MinValue;
        public DateTime NewRecordingDT { get; set; } = DateTime.MinValue;
        public DateTime LastButOneLoggedIn { get; set; } = DateTime.MinValue;
        public DateTime LastLoggedIn { get; set; } = DateTime.MinValue;
        public DateTime NewLoggedIn { get; set; } = DateTime.MinValue;
        public DateTime ModifiedDT { get; set; } = DateTime.MinValue;
    }
    /// <summary>
    /// Every property has an initializer, so a new instance holds no null values. Even Version
    /// starts as String.Empty.
    /// </summary>
    public class ReviewRequestSQLite
    {
        public int ID { get; set; } = Int32.MinValue;
        public int UserID { get; set; } = Int32.MinValue;
        public string Version { get; set; } = String.Empty;
        public DateTime RequestInitiatedDT { get; set; } = DateTime.MinValue;
    }
    /// <summary>
    /// The numbers are set explicitly from 1 to 5, so a stored int maps back to the same member
    /// only while these numbers stay unchanged.
    /// </summary>
    public enum JSONTypes
    {
        Installation = 1,
        LastLogins = 2,
        DeletedUserRecordings = 3,
        FontSizes = 4,
        Constellations = 5,
    }
    /// <summary>
    /// IsEnabled starts true. Token, DeviceID and OldToken start null, so SyncRow leaves the
    /// matching model fields unchanged until they are assigned.
    /// </summary>
    public class DeviceTokenSQLite
    {
        public int ID { get; set; } = Int32.MinValue;
        public int AccountID { get; set; } = Int32.MinValue;
        public string Token { get; set; }
        public string DeviceID { get; set; }
        public bool IsEnabled { get; set; } = true;
        public string OldToken { get; set; }
        public int TimezoneOffsetMinutes { get; set; }
    }
    /// <summary>
    /// FileContextID and Grade take their starting values from members of the Model enums cast to
    /// int, so the stored number follows those enums' numbering.
    /// </summary>
    public class RecMetaDataSQLite
    {
        public long ID64 { get; set; } = Int64.MinValue;
        public long GroupID { get; set; } = Int64.MinValue;
        public int PageIndex { get; set; }
        public string Title { get; set; }
        public int UserID { get; set; }
        public int BookID { get; set; }
        public double SampleRate { get; set; }
        public int BitDepth { get; set; }
        public int BitRatekps { get; set; }
        public int Channels { get; set; }
        public int FileType { get; set; }
        /// <summary>
        /// Holds the int value of NAContexts.DeviceInderect as the column default. Changing that
        /// enum member's number changes what new rows store.
        /// </summary>
        public int FileContextID { get; set; } = (int)NAContexts.DeviceInderect;
        public int CompressionType { get; set; }
        public int ChunkCount { get; set; }
        public int ChunkSize { get; set; }
        public string UpChunks { get; set; }
        public DateTime StartedDT { get; set; }
        public DateTime EndDT { get; set; }
        public bool IsComplete { get; set; }
        public int ProcessedState { get; set; }
        public long ByteSize { get; set; }
        public int Grade { get; set; } = (int)NAGrade.Unknown;
        public long UploadedFilePosition { get; set; }
        public string TargetText { get; set; }
        public long LastAccessedTicks { get; set; }
    }
    public class RecordingAwardSQLite
    {
        public long ID64 { get; set; } = Int64.MinValue;
        public int UserID { get; set; } = Int32.MinValue;
        public int MentorID { get; set; } = Int32.MinValue;
        public int BookID { get; set; } = Int32.MinValue;
        public long RecordingID { get; set; } = Int64.MinValue;
        public int AwardID { get; set; } = Int32.MinValue;
        public DateTime CreatedDT { get; set; } = DateTime.MinValue;
        public DateTime ModifiedDT { get; set; } = DateTime.MinValue;
        public bool IsDeleted { get; set; }
    }
    /// <summary>
    /// A generic JSON holder keyed by TypeID and InstanceID. No property is marked as PrimaryKey.
    /// </summary>
    public class JSONObjectsSQLite
    {
        public int TypeID { get; set; }
        public int InstanceID { get; set; }
        public string JSON { get; set; }
    }
    /// <summary>
    /// Both ID and ID64 exist, each starting at its type's MinValue. StatusID starts from
    /// NAWriteStatus.EverythingDeleted cast to int.
    /// </summary>
    public class CreativeBookSQLite
    {
        public int ID { get; set; } = Int32.MinValue;
        public long ID64 { get; set; } = Int64.MinValue;
        public int UserID { get; set; } = Int32.MinValue;
        public int BookID { get; set; }
        public DateTime CreatedDT { get; set; } = DateTime.MinValue;
        public DateTime ModifiedDT { get; set; } = DateTime.MinValue;
        public int CreatedBy { get; set; } = Int32.MinValue;
        public int ModifiedBy { get; set; } = Int32.MinValue;
        public int ContextID { get; set; } = Int32.MinValue;
        public bool IsDeleted { get; set; }
        public bool IsUpdatedOnServer { get; set; } = false;
        public int StatusID { get; set; } = (int)NAWriteStatus.EverythingDeleted;
    }
    /// <summary>
    /// Pages link to a creative book through CreativeGroupID, a long that starts at Int64.MinValue
    /// like ID64.
    /// </summary>
    public class CreativePageSQLite
    {
        public int ID { get; set; } = Int32.MinValue;
        public long ID64 { get; set; } = Int64.MinValue;
        public long CreativeGroupID { get; set; } = Int64.MinValue;
        public int PageIndex { get; set; } = Int32.MinValue;
        public string FormattedText { get; set; }
        public DateTime CreatedDT { get; set; } = DateTime.MinValue;
        public int CreatedBy { get; set; } = Int32.MinValue;
        public bool IsDeleted { get; set; }
    }
    /// <summary>
    /// The three timestamps are stored as long tick counts rather than DateTime.
    /// </summary>
    public class DictionaryJSONSQLite
    {
        public int LanguageID { get; set; }
        public long BookJSONDTTicks { get; set; }
        public long DictionaryJSONDTTicks { get; set; }
        public long MappingsJSONDTTicks { get; set; }
    }
    /// <summary>
    /// ReadPages, ListenedPages and RecordedPages are strings, not lists, so the model properties
    /// with those names must also be strings for the name-based copy to succeed.
    /// </summary>
    public class UserBookProgressSQLite
    {
        public int ID { get; set; }
        public int UserID { get; set; }
        public int BookID { get; set; }
        public int BookTypeID { get; set; }
        public string ReadPages { get; set; }
        public string ListenedPages { get; set; }
        public string RecordedPages { get; set; }
        public DateTime RecordingCompletedDT { get; set; }
        public int ReadCurrentPage { get; set; }
        public int ListenedCurrentPage { get; set; }
        public int RecordedCurrentPage { get; set; }
        public DateTime TaskLastViewdDT { get; set; }
        public DateTime TaskLastListendDT { get; set; }
        public int NumberOfPages { get; set; }
        public int QuestionsStatus { get; set; }
        public bool IsDeleted { get; set; }
        public DateTime LastModifiedDT { get; set; }
    }
    #endregion



}
