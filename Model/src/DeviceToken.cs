/*
 * Holds the record for one push-notification device token: the token and the previous token, the
 * platform, account, device ID, languages and timezone offset. Serialized members use DataMember
 * names. The usage flags and the three user-ID slots are not serialized. The three string
 * properties trim on write and read from private fields that start as "".
 */
using System;
using System.Runtime.Serialization;
using Common;

namespace Model
{
    [Serializable]
    [DataContract]
    public class DeviceToken : Common.ModelBase
    {
        [DataMember(Name = "ID")]
        public override int ID { get => base.ID; set => base.ID = value; }

        [DataMember(Name = "Token")]
        public string Token
        {
            get
            {
                return _privtoken;
            }

            set
            {
                // Trims on write, as do OldToken and DeviceID; passing null to any of the three
                // setters throws NullReferenceException.
                _privtoken = value.Trim();
            }
        }

        [DataMember(Name = "OldToken")]
        public string OldToken
        {
            get
            {
                return _privoldtoken;
            }

            set
            {
                _privoldtoken = value.Trim();
            }
        }

        [DataMember(Name = "PlatformID")]
        public int PlatformID { get; set; } = int.MinValue;

        [DataMember(Name = "IsDeleted")]
        public bool IsDeleted { get; set; }

        /// <summary>
        /// Static, so one value is shared by every DeviceToken; it is not part of the data
        /// contract.
        /// </summary>
        public static string Instance { get; set; }

        [DataMember(Name = "IsSchool")]
        public bool IsSchool { get; set; }

        [DataMember(Name = "IsEnabled")]
        public bool IsEnabled { get; set; }

        /// <summary>
        /// The serialized member name is "AccountD", not "AccountID", so payloads must use that
        /// key.
        /// </summary>
        [DataMember(Name = "AccountD")]
        public int AccountID { get; set; } = int.MinValue;
        /// <summary>
        /// This property and the three user-ID slots below carry no DataMember attribute, so they
        /// are left out of data-contract serialization.
        /// </summary>
        public bool IsProcessed { get; set; }
        public int LastUserID { get; set; } = int.MinValue;
        public int PenultimateUserID { get; set; } = int.MinValue;
        public int AntepenultimateUserID { get; set; } = int.MinValue;

        [DataMember(Name = "DeviceID")]
        public string DeviceID
        {
            get
            {
                return _privdeviceid;
            }

            set
            {
                _privdeviceid = value.Trim();
            }
        }

        [DataMember(Name = "DeviceLanguageID")]
        public int DeviceLanguageID { get; set; } = int.MinValue;

        [DataMember(Name = "InstallationID")]
        public int InstallationID { get; set; } = int.MinValue;

        [DataMember(Name = "InstructionLanguageID")]
        public int InstructionLanguageID { get; set; } = int.MinValue;

        [DataMember(Name = "TimezoneOffsetMinutes")]
        public int TimezoneOffsetMinutes { get; set; } = int.MinValue;

        /// <summary>
        /// These fields start as "", so Token, OldToken and DeviceID return "" until they are set.
        /// </summary>
        private string _privtoken = "";
        private string _privoldtoken = "";
        private string _privdeviceid = "";

    }
}
