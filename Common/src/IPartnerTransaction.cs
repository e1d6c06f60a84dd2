/*
 * Contract for a partner subscription transaction: plan, user, language and group, user and class
 * counts, duration in months and days, and action type and dates.
 */
using System;


namespace Common
{
    public interface IPartnerTransaction
    {
        int SubscriptionPlanID { get; set; }
        int PartnerUserID { get; set; }
        int LanguageID { get; set; }
        int SubscriptionGroupID { get; set; }
        int NumberOfUsers { get; set; }
        int NumberOfClasses { get; set; }
        int DurationInMonths { get; set; }
        int DurationInDays { get; set; }
        int ActionTypeID { get; set; }

        DateTime ActionDT { get; set; }

        DateTime ModifiedDT { get; set; }

        /// <summary>
        /// Read-only here, unlike most values, so callers cannot set it through this interface.
        /// </summary>
        DateTime EndDT { get; }

        int MonthlyMaxMB { get; }

        bool IsDeleted { get; set; }
    }
}
