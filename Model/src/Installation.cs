/*
 * Serializable description of one installation: device, OS, platform, app version, location
 * settings and the account it belongs to. GenericMessage reads its Version to decide which
 * instruction languages the remote side can handle.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;
using Common;

namespace  Model
{
    [Serializable]
    [DataContract]
    public class Installation : ModelBase
    {
        public Installation() : base() { }

        [DataMember(Name = "ID")]
        public int ID { get; set; } = int.MinValue;
        [DataMember(Name = "LanguageID")]
        public int LanguageID { get; set; } = int.MinValue;
        [DataMember(Name = "CountryID")]
        public int CountryID { get; set; } = int.MinValue;
        [DataMember(Name = "PlatformID")]
        public int PlatformID { get; set; } = int.MinValue;
        [DataMember(Name = "DeviceID")]
        public string DeviceID { get; set; } = "";
        [DataMember(Name = "OSVersion")]
        public string OSVersion { get; set; } = "";
        [DataMember(Name = "DeviceCountry")]
        public string DeviceCountry { get; set; } = "";
        [DataMember(Name = "Model")]
        public string Model { get; set; } = "";
        /// <summary>
        /// GenericMessage trims this and strips the dots before reading it as an integer, so it is
        /// expected to hold dot-separated digits only.
        /// </summary>
        [DataMember(Name = "Version")]
        public string Version { get; set; } = "";
        [DataMember(Name = "CreatedDT")]
        public DateTime CreatedDT { get; set; } = DateTime.MinValue;
        [DataMember(Name = "PrivateAccountID")]
        public int PrivateAccountID { get; set; } = int.MinValue;
        [DataMember(Name = "SchoolID")]
        public int SchoolID { get; set; } = int.MinValue;
        [DataMember(Name = "PartnerID")]
        public int PartnerID { get; set; } = int.MinValue;
        [DataMember(Name = "AvailableSpace")]
        public long AvailableSpace { get; set; } = long.MinValue;
        [DataMember(Name = "UDID")]
        public string UDID { get; set; } = "";

        /// <summary>
        /// Prefers the private account: PrivateAccountID 12 with SchoolID 40 gives 12;
        /// PrivateAccountID at its int.MinValue default with SchoolID 40 gives 40; neither positive
        /// gives int.MinValue. It is computed and carries no DataMember, so it is not part of the
        /// data contract.
        /// </summary>
        public int AccountID
        {
            get
            {
                if (PrivateAccountID > 0)
                    return PrivateAccountID;
                if (SchoolID > 0)
                    return SchoolID;
                return int.MinValue;
            }
        }
    }
}
