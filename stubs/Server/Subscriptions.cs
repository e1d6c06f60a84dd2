// The belveDex server stand-in: subscription plans, school and private subscriptions, seat
// assignments by language and the school's 30-day trial. It takes no payment: a private
// subscription comes only from a transaction that the app store reported to the app.
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Model;

namespace Server
{
    public static class Subscriptions
    {
        private const int TrialDays = 30, TrialClasses = 3, TrialStudents = 90;

        public static List<SchoolSubscription> GetSchoolSubscriptions(int schoolID, bool includeEnded)
        {
            if (!Store.Schools.TryGetValue(schoolID, out var school) || !Store.InScope(Store.Caller, schoolID))
            {
                return Store.Fail<List<SchoolSubscription>>("not your school");
            }
            return school.Subscriptions.Cast<SchoolSubscription>().Where(s => includeEnded || (s.CurrentEndDate > DateTime.UtcNow && !s.IsCancelled && !s.IsDeleted)).ToList();
        }

        public static List<SubscriptionPlan> GetSubscriptionPlans(SubscriptionPlan filter, BelveDexUser user, School school, bool activeOnly)
        {
            return Store.Reference.Plans.Where(p => (filter == null || ((filter.AppStoreID <= 0 || p.AppStoreID == filter.AppStoreID) && (filter.LanguageID <= 0 || p.LanguageID == filter.LanguageID)))
                && !(activeOnly && p.IsDeleted)).ToList();
        }

        /// <summary>
        /// Keeps the private account's app-store transactions of known plans (each once) under
        /// server IDs, with what their plan buys.
        /// </summary>
        public static List<PrivateTransaction> SavePrivateTransactions(List<PrivateTransaction> transactions, BelveDexUser user)
        {
            var saved = new List<PrivateTransaction>();
            foreach (var transaction in transactions)
            {
                var stored = Store.Transactions.FirstOrDefault(t => t.TransactionID == transaction.TransactionID && t.StoreName == transaction.StoreName);
                var plan = Store.Reference.Plans.FirstOrDefault(p => Store.Same(p.Identifier, transaction.PlanIdentifier));
                if (stored == null && plan != null)
                {
                    (transaction.PlanID, transaction.LanguageID, transaction.SubscriptionGroupID) = (plan.ID, plan.LanguageID, plan.SubscriptionGroupID);
                    (transaction.NumberOfUsers, transaction.DurationInMonths, transaction.AppStoreID) = (plan.NumberOfUsers, plan.DurationInMonths, plan.AppStoreID);
                    transaction.ID = Store.NewID();
                    transaction.PrivateAccountID = Store.Caller.PrivateAccountID;
                    transaction.ActionDT = DateTime.UtcNow;
                    Store.Transactions.Add(stored = transaction);
                }
                if (stored != null)
                {
                    saved.Add(stored);
                }
            }
            return saved;
        }

        /// <summary>
        /// The private account's seats: language -> user -> seat.
        /// </summary>
        public static Dictionary<int, Dictionary<int, SubscriptionUser>> GetSubscriptionUsersByLanguage(BelveDexUser user)
        {
            return Store.SubscriptionUsers.Where(s => s.PrivateAccountID > 0 && s.PrivateAccountID == Store.Caller.PrivateAccountID).GroupBy(s => s.LanguageID)
                .ToDictionary(l => l.Key, l => l.GroupBy(s => s.UserID).ToDictionary(u => u.Key, u => u.OrderBy(s => s.EndDT).Last()));
        }

        /// <summary>
        /// Gives the seats of one of the account's transactions to the chosen users, no more than it
        /// bought, for its duration.
        /// </summary>
        public static bool WriteAssignments(BelveDexUser user, PrivateTransaction transaction, Dictionary<int, SubscriptionUser> users)
        {
            var caller = Store.Caller;
            var stored = Store.Transactions.FirstOrDefault(t => t.ID == transaction.ID && t.PrivateAccountID == caller.PrivateAccountID && caller.PrivateAccountID > 0);
            if (stored == null || users.Count > stored.NumberOfUsers || users.Keys.Any(id => Store.User(id)?.PrivateAccountID != caller.PrivateAccountID))
            {
                return false;
            }
            Store.SubscriptionUsers.RemoveAll(s => s.PrivateAccountID == caller.PrivateAccountID && s.SubscriptionGroupID == stored.SubscriptionGroupID && s.LanguageID == stored.LanguageID);
            DateTime start = stored.TransactionDT > DateTime.MinValue ? stored.TransactionDT : stored.ActionDT;
            Store.SubscriptionUsers.AddRange(users.Keys.Select(id => new SubscriptionUser { ID = Store.NewID(), UserID = id, PrivateAccountID = caller.PrivateAccountID,
                SubscriptionGroupID = stored.SubscriptionGroupID, LanguageID = stored.LanguageID, StartDT = start, EndDT = start.AddMonths(Math.Max(stored.DurationInMonths, 0)) }));
            return true;
        }

        /// <summary>
        /// Starts the school's 30-day trial, once.
        /// </summary>
        public static SchoolSubscription Init30DayFreeSchoolTrial(BelveDexUser user, School school)
        {
            int schoolID = Store.SchoolID(school);
            if (!Store.Schools.TryGetValue(schoolID, out var stored) || !Store.InScope(Store.Caller, schoolID) || stored.Subscriptions.Any(s => ((SchoolSubscription)s).Is30DayFree))
            {
                return Store.Fail<SchoolSubscription>("no trial for this school");
            }
            var trial = new SchoolSubscription { ID = Store.NewID(), SchoolID = schoolID, Is30DayFree = true, IsEnabled = true, CurrentClasses = TrialClasses, CurrentMaxStudents = TrialStudents,
                CurrentEndDate = DateTime.UtcNow.AddDays(TrialDays), ModifiedDT = DateTime.UtcNow };
            stored.Subscriptions = stored.Subscriptions.Append(trial).ToList();
            return trial;
        }
    }
}
