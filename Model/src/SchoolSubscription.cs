/*
 * Builds a school's current subscription state by replaying its action history, and defines the
 * report variant and the action record that feed it. SchoolSubscription and
 * SchoolSubscriptionReport each keep an Actions list whose entries ProcessAction applies in list
 * order. Later entries therefore overwrite the enabled flag, limits and end date set by earlier
 * ones. SchoolSubscription can also take its state directly from a PartnerTransaction.
 * SchoolSubscriptionAction maps its stored integer type onto SubscriptionActionType, which decides
 * the fields each action changes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Common;

namespace Model
{
    [Serializable]
    [DataContract]
    public class SchoolSubscription : ModelBase, ISchoolSubscription
    {
        /// <summary>
        /// Forwards to base.ID, so the identity is stored in ModelBase while being serialized under
        /// the "ID" data member.
        /// </summary>
        [DataMember(Name = "ID")] new public int ID { get {return base.ID; } set { base.ID = value; } }

        [DataMember(Name = "IsDeleted")] public bool IsDeleted { get; set; }
        [DataMember(Name = "Is30DayFree")] public bool Is30DayFree { get; set; }
        [DataMember(Name = "IsCancelled")] public bool IsCancelled { get; set; }
        [DataMember(Name = "IsPartnerSub")] public bool IsPartnerSub { get; set; }
        [DataMember(Name = "IsEnabled")] public bool IsEnabled { get; set; }
        [DataMember(Name = "SchoolID")] new public int SchoolID { get; set; } = Int32.MinValue;
        /// <summary>
        /// SchoolName, CreatedDT, CreatedBy and ModifiedBy carry no DataMember and are left out of
        /// the data contract. ProcessPartnerTransaction fills SchoolName.
        /// </summary>
        public string SchoolName { get; set; } = "";
        [DataMember(Name = "DistrictID")] public int DistrictID { get; set; } = Int32.MinValue;
        [DataMember(Name = "CurrentClasses")] public int CurrentClasses { get; set; }
        [DataMember(Name = "CurrentMaxStudents")] public int CurrentMaxStudents { get; set; }
        [DataMember(Name = "CurrentEndDate")] public DateTime CurrentEndDate { get; set; } = DateTime.MinValue;
        [DataMember(Name = "IsRenewalActive")] public bool IsRenewalActive { get; set; }
        [DataMember(Name = "PaymentCurrencyID")] public int PaymentCurrencyID { get; set; }
        [DataMember(Name = "SubscriptionPeriodID")] public int SubscriptionPeriodID { get; set; }
        public DateTime CreatedDT { get; set; } = DateTime.MinValue;
        public int CreatedBy { get; set; } = Int32.MinValue;
        [DataMember(Name = "ModifiedDT")] public DateTime ModifiedDT { get; set; } = DateTime.MinValue;
        public int ModifiedBy { get; set; } = Int32.MinValue;
        [DataMember(Name = "ReferenceID")] public string ReferenceID { get; set; } = "";

        /// <summary>
        /// Stays null until Actions is first read or assigned.
        /// </summary>
        private List<ISchoolSubscriptionAction> _actions;
        /// <summary>
        /// Reading creates an empty list on first use, so the getter never returns null, even after
        /// null is assigned. Assigning a list replays it into the state at once, so the list must
        /// be complete and in the intended order when it is assigned.
        /// </summary>
        public List<ISchoolSubscriptionAction> Actions
        {
            get
            {
                if (_actions is null)
                {
                    _actions = new List<ISchoolSubscriptionAction>();
                }
                return _actions;
            }
            set
            {
                _actions = value;
                // State fields are not reset before the replay, so values set before the
                // assignment survive wherever no action overwrites them.
                ProcessActions();
            }
        }

        /// <summary>
        /// Applies the actions in list order against one shared timestamp, each overwriting what
        /// earlier ones set. For example, an Activate followed by a Cancel leaves IsEnabled false,
        /// while the reverse order leaves it true.
        /// </summary>
        public void ProcessActions()
        {
            var now = DateTime.UtcNow;
            foreach (var action in Actions)
            {
                ProcessAction(action, now);
            }
        }

        /// <summary>
        /// Sets the state straight from a partner transaction instead of from actions. Limits and
        /// the end date are copied, and IsEnabled is true only while EndDT lies after the current
        /// UTC time. A transaction with no positive duration has EndDT of DateTime.MinValue and so
        /// stays disabled. Both arguments are dereferenced, so neither may be null.
        /// </summary>
        public void ProcessPartnerTransaction(PartnerTransaction pt, School school)
        {
            this.CurrentClasses = pt.NumberOfClasses;
            this.CurrentMaxStudents = pt.NumberOfUsers;
            this.CurrentEndDate = pt.EndDT;
            this.IsEnabled = pt.EndDT > DateTime.UtcNow;
            this.ID = Int32.MaxValue;
            this.SchoolName = school.SchoolName;
            this.SchoolID = school.ID;
        }

        /// <summary>
        /// Action types not listed in the switch, Invalid among them, change nothing there. Every
        /// action, matched or not, still copies its payment currency, subscription period and
        /// creation time afterwards.
        /// </summary>
        private void ProcessAction(ISchoolSubscriptionAction action, DateTime now)
        {
            switch (action.ActionType)
            {
                case SubscriptionActionType.Activate:
                    this.IsEnabled = true;
                    this.CurrentClasses = action.NumberOfClasses;
                    this.CurrentMaxStudents = action.MaxStudents;
                    // When Is30DayFree is set and an Activate's End falls in year 1979, the
                    // subscription ends one calendar month after ActionDT instead of at End. Any
                    // other Activate takes End as given.
                    if ((action.End.Year == 1979) && (Is30DayFree))
                    {
                        this.CurrentEndDate = action.ActionDT.AddMonths(1);
                    }
                    else
                    {
                        this.CurrentEndDate = action.End;
                    }
                    break;
                // Cancel marks the subscription cancelled and disabled but keeps its limits and
                // end date, which a later Recover builds on.
                case SubscriptionActionType.Cancel:
                    this.IsCancelled = true;
                    this.IsEnabled = false;
                    break;
                // Refund disables without setting IsCancelled, so a cancelled state is neither
                // added nor cleared.
                case SubscriptionActionType.Refund:
                    this.IsEnabled = false;
                    break;
                // Recover re-enables, clears the cancel flag and takes new limits, but leaves
                // CurrentEndDate as earlier actions set it.
                case SubscriptionActionType.Recover:
                    this.IsEnabled = true;
                    this.IsCancelled = false;
                    this.CurrentClasses = action.NumberOfClasses;
                    this.CurrentMaxStudents = action.MaxStudents;
                    break;
                case SubscriptionActionType.Renew:
                    this.IsEnabled = true;
                    this.CurrentClasses = action.NumberOfClasses;
                    this.CurrentMaxStudents = action.MaxStudents;
                    this.CurrentEndDate = action.End;
                    break;
                // PartnerUpdate changes only limits and end date. IsEnabled and IsCancelled keep
                // their previous values.
                case SubscriptionActionType.PartnerUpdate:
                    this.CurrentClasses = action.NumberOfClasses;
                    this.CurrentMaxStudents = action.MaxStudents;
                    this.CurrentEndDate = action.End;
                    break;
            }
            // Runs for every action, so the last action in the list decides these three fields,
            // even if its values are still the MinValue defaults.
            this.PaymentCurrencyID = action.PaymentCurrencyID;
            this.SubscriptionPeriodID = action.SubscriptionPeriodID;
            this.ModifiedDT = action.CreatedDT;
        }
    }
    /// <summary>
    /// Report form of a school subscription, adding per-language class and student counts. It
    /// replays actions like SchoolSubscription, except that Activate always takes End unchanged.
    /// Actions has no setter, so callers fill the list and then call ProcessActions themselves.
    /// </summary>
    public class SchoolSubscriptionReport : ModelBase, ISchoolSubscriptionReport
    {
        new public int ID { get { return base.ID; } set { base.ID = value; } }
        public bool IsDeleted { get; set; }
        public bool Is30DayFree { get; set; }
        public int SchoolID { get; set; } = Int32.MinValue;
        public string SchoolName { get; set; } = "";
        public string Country { get; set; } = "";
        public int DistrictID { get; set; } = Int32.MinValue;

        /// <summary>
        /// Each count getter reports a negative stored value, including the MinValue default, as 0,
        /// so unset counts contribute 0 to sums.
        /// </summary>
        private int _privgermanstudentscount = Int32.MinValue;
        public int GermanStudentsCount
        {
            get
            {
                if (_privgermanstudentscount >= 0)
                {
                    return _privgermanstudentscount;
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                _privgermanstudentscount = value;
            }
        }

        private int _privenglishstudentscount = Int32.MinValue;
        public int EnglishStudentsCount
        {
            get
            {
                if (_privenglishstudentscount >= 0)
                {
                    return _privenglishstudentscount;
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                _privenglishstudentscount = value;
            }
        }

        private int _privspanishstudentscount = Int32.MinValue;
        public int SpanishStudentsCount
        {
            get
            {
                if (_privspanishstudentscount >= 0)
                {
                    return _privspanishstudentscount;
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                _privspanishstudentscount = value;
            }
        }

        private int _privgermanclasscount = Int32.MinValue;
        public int GermanClassCount
        {
            get
            {
                if (_privgermanclasscount >= 0)
                {
                    return _privgermanclasscount;
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                _privgermanclasscount = value;
            }
        }

        private int _privenglishclasscount = Int32.MinValue;
        public int EnglishClassCount
        {
            get
            {
                if (_privenglishclasscount >= 0)
                {
                    return _privenglishclasscount;
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                _privenglishclasscount = value;
            }
        }

        private int _privspanishclasscount = Int32.MinValue;
        public int SpanishClassCount
        {
            get
            {
                if (_privspanishclasscount >= 0)
                {
                    return _privspanishclasscount;
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                _privspanishclasscount = value;
            }
        }
        public bool IsCancelled { get; set; }
        public bool IsEnabled { get; set; }
        public int CurrentClasses { get; set; }
        public int CurrentMaxStudents { get; set; }
        public DateTime CurrentEndDate { get; set; } = DateTime.MinValue;
        public bool IsRenewalActive { get; set; }
        public int PaymentCurrencyID { get; set; }
        public int SubscriptionPeriodID { get; set; }
        public DateTime CreatedDT { get; set; } = DateTime.MinValue;
        public int CreatedBy { get; set; } = Int32.MinValue;
        public DateTime ModifiedDT { get; set; } = DateTime.MinValue;
        public int ModifiedBy { get; set; } = Int32.MinValue;
        [DataMember(Name = "ReferenceID")] public string ReferenceID { get; set; } = "";

        private List<ISchoolSubscriptionAction> _actions;
        public List<ISchoolSubscriptionAction> Actions
        {
            get
            {
                if (_actions is null)
                {
                    _actions = new List<ISchoolSubscriptionAction>();
                }
                return _actions;
            }
        }

        /// <summary>
        /// Nothing triggers this automatically: call it after the Actions list is filled. Calling
        /// it again reapplies the same list over the current state.
        /// </summary>
        public void ProcessActions()
        {
            var now = DateTime.UtcNow;
            foreach (var action in Actions)
            {
                ProcessAction(action, now);
            }
        }

        private void ProcessAction(ISchoolSubscriptionAction action, DateTime now)
        {
            switch (action.ActionType)
            {
                // Here Activate has no year-1979 case; End is copied as given.
                case SubscriptionActionType.Activate:
                    this.IsEnabled = true;
                    this.CurrentClasses = action.NumberOfClasses;
                    this.CurrentMaxStudents = action.MaxStudents;
                    this.CurrentEndDate = action.End;
                    break;
                case SubscriptionActionType.Cancel:
                    this.IsCancelled = true;
                    this.IsEnabled = false;
                    break;
                case SubscriptionActionType.Refund:
                    this.IsEnabled = false;
                    break;
                case SubscriptionActionType.Recover:
                    this.IsEnabled = true;
                    this.IsCancelled = false;
                    this.CurrentClasses = action.NumberOfClasses;
                    this.CurrentMaxStudents = action.MaxStudents;
                    break;
                case SubscriptionActionType.Renew:
                    this.IsEnabled = true;
                    this.CurrentClasses = action.NumberOfClasses;
                    this.CurrentMaxStudents = action.MaxStudents;
                    this.CurrentEndDate = action.End;
                    break;
                case SubscriptionActionType.PartnerUpdate:
                    this.CurrentClasses = action.NumberOfClasses;
                    this.CurrentMaxStudents = action.MaxStudents;
                    this.CurrentEndDate = action.End;
                    break;
            }
            this.PaymentCurrencyID = action.PaymentCurrencyID;
            this.SubscriptionPeriodID = action.SubscriptionPeriodID;
            this.ModifiedDT = action.CreatedDT;
        }
    }

    [Serializable]
    public class SchoolSubscriptionAction : ModelBase, ISchoolSubscriptionAction
    {
        new public int ID { get { return base.ID; } set { base.ID = value; } }
        /// <summary>
        /// Negative IDs, including the MinValue default, read as Invalid. Any non-negative ID is
        /// cast directly, so a number with no matching enum member passes through and matches no
        /// case in ProcessAction. The setter stores the enum's integer, so ActionType and
        /// ActionTypeID always agree.
        /// </summary>
        public SubscriptionActionType ActionType 
        { 
            get 
            {
                if (ActionTypeID >= 0)
                {
                    return (SubscriptionActionType)ActionTypeID;
                }
                else
                {
                    return SubscriptionActionType.Invalid;
                }
            }
            set
            {
                ActionTypeID = (int)value;
            }
        }
        public int ActionTypeID { get; set; } = Int32.MinValue;

        public int CreatedBy { get; set; } = Int32.MinValue;
        public int SubscriptionID { get; set; } = Int32.MinValue;

        public decimal PaymentAmount { get; set; } = Decimal.MinValue;
        public int PaymentCurrencyID { get; set; } = Int32.MinValue;
        public DateTime PaymentApprovedDT { get; set; } = DateTime.MinValue;
        public DateTime CreatedDT { get; set; } = DateTime.MinValue;
        public DateTime ActionDT { get; set; } = DateTime.MinValue;
        public DateTime Start { get; set; } = DateTime.MinValue;
        public DateTime End { get; set; } = DateTime.MinValue;
        public int PaymentApprovedByID { get; set; } = Int32.MinValue;
        /// <summary>
        /// ProcessAction copies NumberOfClasses, MaxStudents, End, PaymentCurrencyID,
        /// SubscriptionPeriodID and CreatedDT unchanged, so any of them left unset reaches the
        /// subscription as its MinValue default.
        /// </summary>
        public int NumberOfClasses { get; set; } = Int32.MinValue;
        public int MaxStudents { get; set; } = Int32.MinValue;
        public int SubscriptionPeriodID { get; set; } = Int32.MinValue;
        public string ReferenceID { get; set; } = "";
        public string Notes { get; set; } = "";
    }
}
