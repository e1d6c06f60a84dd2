/*
 * Holds a partner user's IDs, role, encrypted login and token expiry, plus a linked BelveDexUser.
 * Only the members with DataMember are serialized.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable]
    [DataContract]
    public class NBPUser : Common.ModelBase
    {
        [DataMember(Name = "UserID")]
        public int UserID { get; set; } = int.MinValue;

        [DataMember(Name = "PID")]
        public string PID { get; set; } = "";

        [DataMember(Name = "Sex")]
        public string Sex { get; set; } = "";

        [DataMember(Name = "PartnerID")]
        public int PartnerID { get; set; } = int.MinValue;

        [DataMember(Name = "IsEncryptedLoginUpdated")]
        public bool IsEncryptedLoginUpdated { get; set; }

        public string Role { get; set; } = "";
        public string EncryptedLoginPassword { get; set; } = "";

        public DateTime TokenExpiryDT { get; set; } = DateTime.MinValue;
        /// <summary>
        /// Each instance creates its own BelveDexUser, already flagged as a partner user and given
        /// PartnerID 100004.
        /// </summary>
        public BelveDexUser BelveDexUser { get; set; } = new BelveDexUser() { IsPartnerUser = true, PartnerID = 100004 };
    }
}
