/*
 * Contract linking a user to a private account, subscription group and language for a start-to-end
 * period, with a flag to remove it from auto-renewal.
 */
using System;

namespace Common
{
    public interface ISubscriptionUser
    {

        int ID { get; set; }
        int UserID { get; set; }
        int PrivateAccountID { get; set; }
        int SubscriptionGroupID { get; set; }
        int LanguageID { get; set; }
        DateTime StartDT { get; set; }
        DateTime EndDT { get; set; }
        bool RemoveFromAutoRenewal { get; set; }

    }
}
