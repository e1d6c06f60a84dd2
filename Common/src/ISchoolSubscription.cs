/*
 * Contract for a school's subscription: who created and changed it, payment currency and period
 * IDs, state flags, current class and student limits and end date, and the actions recorded
 * against it.
 */
using System;
using System.Collections.Generic;

namespace Common
{
    public interface ISchoolSubscription
    {
        int ID { get; }
        int SchoolID { get; set; }
        DateTime CreatedDT { get; set; }
        int CreatedBy { get; set; }
        DateTime ModifiedDT { get; set; }
        int ModifiedBy { get; set; }
        string ReferenceID { get; set; }
        string SchoolName { get; set; }
        bool IsDeleted { get; set; }
        bool Is30DayFree { get; set; }
        /// <summary>
        /// Getter only, so the list cannot be replaced through this interface; entries carry action
        /// type, start, end and payment details.
        /// </summary>
        List<ISchoolSubscriptionAction> Actions { get; }
        void ProcessActions();
        bool IsEnabled { get; set; }
        bool IsCancelled { get; set; }
        int CurrentClasses { get; set; }
        int CurrentMaxStudents { get; set; }
        int PaymentCurrencyID { get; set; }
        int SubscriptionPeriodID { get; set; }
        bool IsRenewalActive { get; set; }
        DateTime CurrentEndDate { get; set; }
    }
}
