using System;

namespace Common
{
    /// <summary>
    /// Undefined is int.MinValue. Because that is never a valid positive action ID, an unset value
    /// stays distinct from every real action type.
    /// </summary>
    public enum SubscriptionActionType
    {
        Undefined = int.MinValue,
        /// <summary>
        /// Initiate is 1, so default(SubscriptionActionType), which is 0, is neither Undefined nor
        /// any named action.
        /// </summary>
        Initiate = 1, //create new subscription - dates need to be assigned
        Renew = 2,    //renew canceled or expired subscription
        Cancel = 3,   //teacher requested cancel, no further actions will be taken given plans renews
        Disable = 4,  //school administator disables service
        Enable = 5,   //school administator enables service
        Alter = 6,    //school administrator makes change to start/expiry
        // The action names SchoolSubscription replays; Activate starts a subscription as Initiate
        // does, and Invalid stands for a negative ActionTypeID.
        Activate = Initiate,
        Refund = 7,
        Recover = 8,
        PartnerUpdate = 9,
        Invalid = -1
    }

    /// <summary>
    /// The action type is carried twice: as the raw ActionTypeID and as the ActionType enum.
    /// Implementations must keep the two consistent.
    /// </summary>
    public interface ISchoolSubscriptionAction
    {
        int ID { get; }
        int ActionTypeID { get; set; }
        int CreatedBy { get; set; }

        /// <summary>
        /// Enum view of ActionTypeID. A stored ID that matches no member still casts without error.
        /// </summary>
        SubscriptionActionType ActionType { get; set; }

        /// <summary>
        /// The amount is a decimal, so money math avoids binary rounding. The currency is a
        /// separate ID.
        /// </summary>
        decimal PaymentAmount { get; set; }
        int PaymentCurrencyID { get; set; }
        DateTime PaymentApprovedDT { get; set; }
        DateTime CreatedDT { get; set; }
        DateTime ActionDT { get; set; }
        /// <summary>
        /// Start and End give the period this action sets. ActionDT is when the action takes
        /// effect, and CreatedDT is when it was recorded.
        /// </summary>
        DateTime Start { get; set; }
        DateTime End { get; set; }
        int PaymentApprovedByID { get; set; }
        int NumberOfClasses { get; set; }
        int MaxStudents { get; set; }
        int SubscriptionPeriodID { get; set; }
        string ReferenceID { get; set; }
        string Notes { get; set; }
    }
}
