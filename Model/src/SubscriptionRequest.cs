/*
 * Records one subscription action: subscription ID, transaction ID, original transaction ID and
 * the action time, which is DateTime.MinValue when unset.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable]
    [DataContract]
    public class SubscriptionRequest : Common.ModelBase
    {
        [DataMember(Name = "SubscriptionID")]
        public int SubscriptionID { get; set; } = int.MinValue;

        [DataMember(Name = "TransactionID")]
        public string TransactionID { get; set; } = "";

        [DataMember(Name = "OriginalTransactionID")]
        public string OriginalTransactionID { get; set; } = "";

        [DataMember(Name = "ActionDT")]
        public DateTime ActionDT { get; set; } = DateTime.MinValue;
    }
}
