/*
 * Holds one partner subscription transaction as a data-contract model and derives the
 * subscription's end from the action time and whichever duration is set. Integer and date fields
 * default to MinValue to mark them as unset. Only members tagged DataMember take part in
 * data-contract serialization, so EndDT and MonthlyMaxMB are not part of the contract.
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
    public class PartnerTransaction : ModelBase, IPartnerTransaction
    {
        /// <summary>
        /// Hides the inherited ID but reads and writes base.ID, so the value is stored once in
        /// ModelBase while being exposed under the "ID" data member.
        /// </summary>
        [DataMember(Name = "ID")] public new int ID { get { return base.ID; } set { base.ID = value; } }
        [DataMember(Name = "SubscriptionPlanID")] public int SubscriptionPlanID { get; set; } = Int32.MinValue;
        [DataMember(Name = "PartnerUserID")] public int PartnerUserID { get; set; } = Int32.MinValue;
        [DataMember(Name = "PartnerID")] public int PartnerID { get; set; } = Int32.MinValue;
        [DataMember(Name = "LanguageID")] public int LanguageID { get; set; } = Int32.MinValue;
        [DataMember(Name = "SubscriptionGroupID")] public int SubscriptionGroupID { get; set; } = Int32.MinValue;
        [DataMember(Name = "IsDeleted")] public bool IsDeleted { get; set; }
        [DataMember(Name = "NumberOfUsers")] public int NumberOfUsers { get; set; } = Int32.MinValue;
        [DataMember(Name = "NumberOfClasses")] public int NumberOfClasses { get; set; } = Int32.MinValue;
        [DataMember(Name = "DurationInMonths")] public int DurationInMonths { get; set; } = Int32.MinValue;
        [DataMember(Name = "DurationInDays")] public int DurationInDays { get; set; } = Int32.MinValue;
        [DataMember(Name = "ActionTypeID")] public int ActionTypeID { get; set; } = Int32.MinValue;
        [DataMember(Name = "ActionDT")] public DateTime ActionDT { get; set; } = DateTime.MinValue;
        [DataMember(Name = "ModifiedDT")] public DateTime ModifiedDT { get; set; } = DateTime.MinValue;

        /// <summary>
        /// Days win over months. DurationInDays 30 gives ActionDT plus 30 days even if months are
        /// set. With days unset and DurationInMonths 2, the result is ActionDT plus two calendar
        /// months. With neither positive, including the MinValue defaults, it returns
        /// DateTime.MinValue.
        /// </summary>
        public DateTime EndDT 
        {
            get
            {
                if (DurationInDays > 0)
                {
                    return ActionDT.AddDays(DurationInDays);
                }
                else if (DurationInMonths > 0)
                {
                    return ActionDT.AddMonths(DurationInMonths);
                }
                else
                {
                    return DateTime.MinValue;
                }
            }
        }

        public int MonthlyMaxMB { get; set; } = Int32.MinValue;
    }
}
