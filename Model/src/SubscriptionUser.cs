/*
 * Data-contract model that links a user and private account to a subscription group and language,
 * with a start and end date and an auto-renewal opt-out flag. ID is declared without new and has
 * its own storage, so it hides the base class ID instead of forwarding to it. Dates start at
 * DateTime(0), which equals DateTime.MinValue.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{     /// <summary>
      /// Common.ISubscriptionUser
      /// </summary>
    [DataContract, Serializable]
    public class SubscriptionUser : Common.ModelBase, Common.ISubscriptionUser
    { 
        [DataMember(Name = "ID")]
        public int ID { get; set; } = Int32.MinValue;
        [DataMember(Name = "UserID")]
        public int UserID { get; set; } = Int32.MinValue;
        [DataMember(Name = "PrivateAccountID")]
        public int PrivateAccountID { get; set; } = Int32.MinValue;
        [DataMember(Name = "SubscriptionGroupID")]
        public int SubscriptionGroupID { get; set; } = Int32.MinValue;
        [DataMember(Name = "LanguageID")]
        public int LanguageID { get; set; } = Int32.MinValue;
        [DataMember(Name = "StartDT")]
        public DateTime StartDT { get; set; } = new DateTime(0);
        [DataMember(Name = "EndDT")]
        public DateTime EndDT { get; set; } = new DateTime(0);
        /// <summary>
        /// No DataMember attribute, so this timestamp is left out of data-contract serialization.
        /// </summary>
        public DateTime UpdateDBReferenceDT { get; set; } = new DateTime(0);
        [DataMember(Name = "RemoveFromAutoRenewal")]
        public bool RemoveFromAutoRenewal { get; set; }
    }
}
