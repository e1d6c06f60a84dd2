/*
 * Holds a partner user's account data: status, partner, language, handle, library, login token,
 * age rating, auth channel, terms and privacy strings, and a linked BelveDexUser flagged as a
 * partner user. Email falls back to an address built from the handle when none is stored.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable]
    [DataContract]
    public class SolmevikUser : Common.ModelBase
    {
        [DataMember(Name = "UserID")]
        public int UserID { get; set; } = int.MinValue;

        [DataMember(Name = "UserStatus")]
        public int UserStatus { get; set; } = int.MinValue;
        private string _privemail = "";

        [DataMember(Name = "PartnerID")]
        public int PartnerID { get; set; } = int.MinValue;

        [DataMember(Name = "InstructionLanguageID")]
        public int InstructionLanguageID { get; set; } = int.MinValue;

        [DataMember(Name = "IsEncryptedLoginUpdated")]
        public bool IsEncryptedLoginUpdated { get; set; }

        [DataMember(Name = "UserHandle")]
        public string UserHandle { get; set; } = "";

        [DataMember(Name = "LibraryID")]
        public string LibraryID { get; set; } = "";

        public string EncryptedLoginPassword { get; set; } = "";
        public DateTime TokenExpiryDT { get; set; } = DateTime.MinValue;
        /// <summary>
        /// fsk and AuthChannelID default to int.MinValue; since that is below 2, no library suffix
        /// is added to Email.
        /// </summary>
        public int fsk { get; set; } = int.MinValue;
        public int AuthChannelID { get; set; } = int.MinValue;
        public string Email
        {
            get
            {
                var suffix = AuthChannelID < 2 ? "" : "_" + this.LibraryID;

                return _privemail.Trim() != "" ? _privemail.Trim() : UserHandle != "" ? "SOLMEVIKUser_" + UserHandle + suffix + "@users.example" : string.Empty;
            }
            // The setter stores the raw value, and trimming happens only on read; setting null
            // makes the getter throw NullReferenceException.
            set { _privemail = value; }
        }

        public string UserIdentifier { get; set; } = "";
        public string terms { get; set; } = "";

        public string privacy { get; set; } = "";

        [DataMember(Name = "tid")]
        public string tid { get; set; } = "";

        public BelveDexUser BelveDexUser { get; set; } = new BelveDexUser() { IsPartnerUser = true };
    }
}
