/*
 * Holds one app-store purchase or restore record as a data-contract model, with plan, account,
 * store and receipt details. Unset numeric fields default to Int32.MinValue, strings to empty and
 * dates to DateTime.MinValue. EndDT is not stored but worked out on each read from ActionDT,
 * DurationInMonths and IsSandbox.
 */
using System;
using System.Runtime.Serialization;
using System.Text.Json.Nodes;
using Newtonsoft.Json;
using Common;

namespace Model
{
    [Serializable]
    [DataContract]
    public class PrivateTransaction : ModelBase
    {
        /// <summary>
        /// ActionTypeID is a plain int, and nothing here checks it against these values.
        /// </summary>
        public enum ActionTypes { STORE_PURCHASE = 1, STORE_RESTORE = 2 }
        /// <summary>
        /// Hides the base ID so it can carry its own DataMember name, while the value still lives
        /// in the base class.
        /// </summary>
        [DataMember(Name = "ID")] public new int ID { get { return base.ID; } set { base.ID = value; } }
        [DataMember(Name = "PlanID")] public int PlanID { get; set; } = Int32.MinValue;
        string _privplanidentifier = "";
        /// <summary>
        /// Trims on both set and get, so " plan1 " is stored and returned as "plan1". Assigning
        /// null throws, because value.Trim() is called on it.
        /// </summary>
        [DataMember(Name = "PlanIdentifier")] public string PlanIdentifier { get { return _privplanidentifier.Trim(); } set { _privplanidentifier = value.Trim(); } }
        /// <summary>
        /// UserIdentifier and other string fields are not trimmed, unlike PlanIdentifier.
        /// </summary>
        [DataMember(Name = "UserIdentifier")] public string UserIdentifier { get; set; } = "";
        [DataMember(Name = "PrivateAccountID")] public int PrivateAccountID { get; set; } = Int32.MinValue;
        [DataMember(Name = "SubscriptionGroupID")] public int SubscriptionGroupID { get; set; } = Int32.MinValue;
        [DataMember(Name = "LanguageID")] public int LanguageID { get; set; } = Int32.MinValue;
        [DataMember(Name = "NumberOfUsers")] public int NumberOfUsers { get; set; } = Int32.MinValue;
        [DataMember(Name = "NumberOfClasses")] public int NumberOfClasses { get; set; } = Int32.MinValue;
        [DataMember(Name = "DurationInMonths")] public int DurationInMonths { get; set; } = Int32.MinValue;
        [DataMember(Name = "ActionTypeID")] public int ActionTypeID { get; set; } = Int32.MinValue;
        [DataMember(Name = "AppStoreID")] public int AppStoreID { get; set; } = Int32.MinValue;
        [DataMember(Name = "TransactionID")] public string TransactionID { get; set; } = "";
        [DataMember(Name = "OriginalTransactionID")] public string OriginalTransactionID { get; set; } = "";
        [DataMember(Name = "StoreName")] public string StoreName { get; set; } = "";
        [DataMember(Name = "Receipt")] public string Receipt { get; set; } = "";
        [DataMember(Name = "TransactionDT")] public DateTime TransactionDT { get; set; } = DateTime.MinValue;
        /// <summary>
        /// EndDT counts from ActionDT, not from TransactionDT or AppStoreDT, so ActionDT must be
        /// set for the end date to mean anything.
        /// </summary>
        [DataMember(Name = "ActionDT")] public DateTime ActionDT { get; set; } = DateTime.MinValue;
        /// <summary>
        /// Defaults to false, which sends EndDT down the AddMonths path.
        /// </summary>
        [DataMember(Name = "IsSandbox")] public bool IsSandbox { get; set; }
        [DataMember(Name = "AppStoreDT")] public DateTime AppStoreDT { get; set; } = DateTime.MinValue;
        /// <summary>
        /// Sandbox purchases run five minutes per month so renewals can be tested quickly; example
        /// 12 months gives 60 minutes.
        /// </summary>
        public DateTime EndDT
        {
            get
            {
                // Unset DurationInMonths (Int32.MinValue) gives huge negative offsets; AddMonths
                // throws outside its ±120000 range.
                return IsSandbox ? ActionDT.AddMinutes(5*DurationInMonths) : ActionDT.AddMonths(DurationInMonths);
            }
        }
        /// <summary>
        /// Has no DataMember attribute, so like VerifiedFromServer it is not carried through
        /// contract serialization.
        /// </summary>
        public int MonthlyMaxMB { get; set; } = Int32.MinValue;
        /// <summary>
        /// Not a DataMember, so it is not carried through contract serialization.
        /// </summary>
        public bool VerifiedFromServer { get; set; }
    }
}
