using Common;
using System;
using System.Runtime.Serialization;

/// <summary>
/// UserActivity class representing the UserActivity database table model
/// </summary>
namespace Model
{
    /// <summary>
    /// Class UserActivity represents the database UserActivity entity
    /// </summary>
    [Serializable]
    [DataContract]
    public class UserActivity : ModelBase
    {
        /// <summary>
        /// UserActivity BigID
        /// </summary>
        [DataMember(Name = "BigID")]
        public long BigID { get; set; } = Int64.MinValue;

        /// <summary>
        /// UserActivity UserID 
        /// </summary>
        [DataMember(Name = "UserID")]
        public Int32 UserID { get; set; } = Int32.MinValue;


        /// <summary>
        /// PlatformID and IsSignIn are not DataMember properties, so they stay out of the
        /// DataContract form. The same is true of the other unattributed properties in this class.
        /// </summary>
        public Int32 PlatformID { get; set; } = Int32.MinValue;


        public Boolean IsSignIn { get; set; }


        /// <summary>
        /// UserActivity InstallationID 
        /// </summary>
        [DataMember(Name = "InstallationID")]
        public Int32 InstallationID { get; set; } = Int32.MinValue;


        /// <summary>
        /// UserActivity DeviceID 
        /// </summary>
        public Int32 DeviceID { get; set; } = Int32.MinValue;


        /// <summary>
        /// UserActivity AvailableSpace 
        /// </summary>
        [DataMember(Name = "AvailableSpace")]
        public long AvailableSpace { get; set; } = Int64.MinValue;


        /// <summary>
        /// UserActivity BookID 
        /// </summary>
        [DataMember(Name = "BookID")]
        public Int32 BookID { get; set; } = Int32.MinValue;


        /// <summary>
        /// UserActivity BookIDTaskViewed 
        /// </summary>
        [DataMember(Name = "BookIDTaskViewed")]
        public Int32 BookIDTaskViewed { get; set; } = Int32.MinValue;


        /// <summary>
        /// UserActivity BookIDTaskListened 
        /// </summary>
        [DataMember(Name = "BookIDTaskListened")]
        public Int32 BookIDTaskListened { get; set; } = Int32.MinValue;


        /// <summary>
        /// UserActivity LanguageID 
        /// </summary>
        [DataMember(Name = "LanguageID")]
        public Int32 LanguageID { get; set; } = Int32.MinValue;


        /// <summary>
        /// UserActivity ReadPageNumber 
        /// </summary>
        [DataMember(Name = "ReadPageNumber")]
        public Int32 ReadPageNumber { get; set; } = Int32.MinValue;


        /// <summary>
        /// UserActivity ListenedPageNumber 
        /// </summary>
        [DataMember(Name = "ListenedPageNumber")]
        public Int32 ListenedPageNumber { get; set; } = Int32.MinValue;


        /// <summary>
        /// UserActivity RecordedPageNumber 
        /// </summary>
        [DataMember(Name = "RecordedPageNumber")]
        public Int32 RecordedPageNumber { get; set; } = Int32.MinValue;


        /// <summary>
        /// UserActivity StartTime 
        /// </summary>
        [DataMember(Name = "StartTime")]
        public DateTime StartTime { get; set; } = DateTime.MinValue;


        /// <summary>
        /// UserActivity EndTime 
        /// </summary>
        [DataMember(Name = "EndTime")]
        public DateTime EndTime { get; set; } = DateTime.MinValue;


        /// <summary>
        /// UserActivity CurrentDeviceDateTime
        /// </summary>
        [DataMember(Name = "CurrentDeviceDateTime")]
        public DateTime CurrentDeviceDateTime { get; set; } = DateTime.MinValue;


        /// <summary>
        /// Like the other Int32 properties here, these default to Int32.MinValue, which marks them
        /// as not set. Any code that sums or compares them has to test for that sentinel first, or
        /// the result will be hugely negative.
        /// </summary>
        public Int32 MinutesActive { get; set; } = Int32.MinValue;


        public Int32 DaysWindow { get; set; } = Int32.MinValue;

        public Int32 MonthsWindow { get; set; } = Int32.MinValue;

        public Int32 AdultID { get; set; } = Int32.MinValue;

        /// <summary>
        /// Of the members near here, only TaskCompleted and IsLevelCompleted are DataMember
        /// properties. QuestionsCompleted, IsTaskCompleted, UpdateQuota, Version and the rest are
        /// left out of the contract.
        /// </summary>
        [DataMember(Name = "TaskCompleted")]
        public Int32 TaskCompleted { get; set; } = Int32.MinValue;

        public Boolean QuestionsCompleted { get; set; }


        public Int32 ApplicationID { get; set; } = Int32.MinValue;


        public Boolean IsTaskCompleted { get; set; }


        /// <summary>
        /// UserActivity PageOpened 
        /// </summary>
        [DataMember(Name = "PageOpened")]
        public Int32 PageOpened { get; set; } = Int32.MinValue;


        public Int32 UpdateQuota { get; set; } = Int32.MinValue;


        public Int32 UpdateDaysWindow { get; set; } = Int32.MinValue;


        /// <summary>
        /// Version defaults to an empty string rather than null.
        /// </summary>
        public String Version { get; set; } = "";


        public Int32 ProcessID { get; set; } = Int32.MinValue;


        [DataMember(Name = "IsLevelCompleted")]
        public Boolean IsLevelCompleted { get; set; } = false;

        /// <summary>
        /// UserActivity ClassID 
        /// </summary>
        [DataMember(Name = "ClassID")]
        public Int32 ClassID { get; set; } = Int32.MinValue;

        public UserActivity()
        {
        }
    }
}
