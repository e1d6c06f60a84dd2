/*
 * Links a user ID to a partner, with the partner's customer ID, a security token and its expiry, a
 * creation time and a deleted flag.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable]
    [DataContract]
    public class GenericPartnerUser : Common.ModelBase
    {
        [DataMember(Name = "UserID")]
        public int UserID { get; set; } = int.MinValue;

        [DataMember(Name = "PartnerID")]
        public int PartnerID { get; set; } = int.MinValue;

        /// <summary>
        /// IsDeleted, TokenExpiryDT and CreatedDT carry no DataMember and are not in the data
        /// contract; the dates start at DateTime.MinValue, meaning unset.
        /// </summary>
        public bool IsDeleted { get; set; } = false;

        [DataMember(Name = "SecurityToken")]
        public string SecurityToken { get; set; } = "";
        public DateTime TokenExpiryDT { get; set; } = DateTime.MinValue;

        [DataMember(Name = "PartnerCustomerID")]
        public string PartnerCustomerID { get; set; } = "";
        public DateTime CreatedDT { get; set; } = DateTime.MinValue;
        /// <summary>
        /// Each instance gets its own BelveDexUser already flagged as a partner user.
        /// </summary>
        public BelveDexUser BelveDexUser { get; set; } = new BelveDexUser() { IsPartnerUser = true };
    }
}
