/*
 * Declares a purchase callback and a contract for a subscription plan: duration, identifier,
 * pricing, user and class counts, group, store ID, language, partner, and store prices.
 */
namespace Common
{
    public delegate void PurchaseHandler();

    public interface ISubscriptionPlan
    {
        int ID { get; set; }
        int DurationInMonths { get; set; }
        string Identifier { get; set; }
        int PricingID { get; set; }
        int NumberOfUsers { get; set; }
        int NumberOfClasses { get; set; }
        int SubscriptionGroupID { get; set; }
        string RefName { get; set; }
        int AppStoreID { get; set; }
        int LanguageID { get; set; }
        int PartnerID { get; set; }
        bool IsDeleted { get; set; }
        string AppStoreFormattedPrice { get; set; }
        /// <summary>
        /// Read-only, beside the settable formatted price, price and introductory price.
        /// </summary>
        string AppStoreFormattedMonthlyPrice { get; }
        double AppStorePrice { get; set; }
        double AppStoreIntroductoryPrice { get; set; }
        bool IsCurrentlySubscribed { get; set; }

    }
}
