/*
 * Plain data holder for one App Store subscription plan under IAppStoreSubscriptionPlan:
 * identifier, formatted and numeric prices, and duration in months. It contains no logic.
 */
using Common;

namespace ViewModel
{
    public class AppStorePlan: IAppStoreSubscriptionPlan
    {
        public string Identifier { get; set; }
        public string AppStoreFormattedPrice { get; set; }
        public double AppStorePrice { get; set; }
        public double AppStoreIntroductoryPrice { get; set; }
        public string AppStoreFormattedMonthlyPrice { get; }
        public int DurationInMonths { get; set; }
        public AppStorePlan()
        {

        }
    }
}
