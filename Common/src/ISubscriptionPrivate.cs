/*
 * Contract for a private account's subscription: settable account, ID, plan and language, and
 * read-only start time, months, auto-renewal flag, identifier, a price paired with an int, and
 * users.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace Common
{
    
    

    public interface ISubscriptionPrivate
    {
        int PrivateAccountID { get; set; }
        int ID { get; set; }
        int PlanID { get; set; }
        int LanguageID { get; set; }

        DateTime InstantiatedDT { get; }
        int MonthsDuration { get; }
        bool IsAutoRenewal { get; }
        string Identifier { get; }
        Tuple<double, int> PriceCurrency { get; }
        List<IBelvedexUser> Users { get; }
    }
}
