using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// The device's app store: product prices, a purchase, and completing the store's pending
    /// transactions.
    /// </summary>
    public interface IAppStore
    {
        void RequestProductData(List<string> productIDs);
        void PurchaseProduct(string productID);
        void CompleteTransactions();
    }

    /// <summary>
    /// A store product's prices, matched to a subscription plan by Identifier.
    /// </summary>
    public interface IAppStoreSubscriptionPlan
    {
        string Identifier { get; }
        double AppStorePrice { get; }
        double AppStoreIntroductoryPrice { get; }
        string AppStoreFormattedPrice { get; }
    }
}
