/*
 * Data-contract model of a subscription plan; only members marked DataMember are written by
 * data-contract serialization. Numeric fields start at Int32.MinValue or Double.MinValue, and
 * strings start empty. Identifier falls back to the ID text when no nonblank identifier has been
 * set. AppStoreFormattedMonthlyPrice builds a per-month price string from AppStorePrice,
 * DurationInMonths and the store's formatted price text, and keeps that text's decimal separator
 * and currency decoration where it can.
 */
using System;
using System.Runtime.Serialization;
using Common;

namespace Model
{
    /// <summary>
    /// Common.ISubscriptionPlan
    /// </summary>
    [DataContract, Serializable]
    public class SubscriptionPlan : Common.ModelBase, Common.ISubscriptionPlan, Common.IAppStoreSubscriptionPlan
    {
        /// <summary>
        /// Backing store for Identifier; the setter trims it before storing.
        /// </summary>
        string _prividentifier = "";
        [DataMember(Name = "ID")]
        new public int ID
        {
            get
            {
                return base.ID;
            }
            set
            {
                base.ID = value;
            }
        }
        [DataMember(Name = "Identifier")]
        public string Identifier 
        { 
            // Returns the stored identifier, or the ID as text when it is blank; for example, ID
            // 42 with no identifier gives "42".
            get
            {
                if (this._prividentifier.Trim() != "")
                    return this._prividentifier.Trim();
                else
                    return this.ID.ToString();
            }
            set
            {
                // Trim is called on the incoming value, so assigning null throws
                // NullReferenceException.
                this._prividentifier = value.Trim();
            }
        }
        [DataMember(Name = "PricingID")]
        public int PricingID { get; set; } = Int32.MinValue;
        [DataMember(Name = "DurationInMonths")]
        public int DurationInMonths { get; set; } = Int32.MinValue;
        [DataMember(Name = "DurationInDays")]
        public int DurationInDays { get; set; } = Int32.MinValue;
        [DataMember(Name = "NumberOfUsers")]
        public int NumberOfUsers { get; set; } = Int32.MinValue;
        [DataMember(Name = "NumberOfClasses")]
        public int NumberOfClasses { get; set; } = Int32.MinValue;
        /// <summary>
        /// This property has no DataMember attribute, so data-contract serialization skips it, as
        /// it does the later properties that have none.
        /// </summary>
        public int StateID { get; set; } = Int32.MinValue;
        [DataMember(Name = "SubscriptionGroupID")]
        public int SubscriptionGroupID { get; set; } = Int32.MinValue;
        [DataMember(Name = "RefName")]
        public string RefName { get; set; } = "";
        [DataMember(Name = "StoreName")]
        public string StoreName { get; set; } = "";
        [DataMember(Name = "AppStoreID")]
        public int AppStoreID { get; set; } = Int32.MinValue;
        [DataMember(Name = "LanguageID")]
        public int LanguageID { get; set; } = Int32.MinValue;
        public int PartnerID { get; set; } = Int32.MinValue;
        public int SubscriptionTypeID { get; set; } = Int32.MinValue;
        public string AppStoreFormattedPrice { get; set; } = "";
        public bool IsDeleted { get; set; }
        public double AppStorePrice { get; set; } = Double.MinValue;
        public double AppStoreIntroductoryPrice { get; set; } = Double.MinValue;
        public string AppStoreFormattedMonthlyPrice
        {
            get
            {
                // An empty formatted price, or a negative raw price (including the Double.MinValue
                // default), gives an empty string.
                if (this.AppStoreFormattedPrice.Trim() == "")
                    return "";
                if (this.AppStorePrice < 0)
                    return "";

                // A duration of zero or less divides by 1. "0.00" formats with the current
                // culture, so the separator may be a comma; for example, 59.99 over 12 months
                // gives "5.00".
                string tempPrice = (this.AppStorePrice/((this.DurationInMonths > 0) ? this.DurationInMonths : 1)).ToString("0.00");
                string originalPrice = this.AppStorePrice.ToString().Trim();

                // The decimal separator is aligned with the formatted store text so that the raw
                // price can be found inside it: both strings use commas when that text has one,
                // and dots otherwise.
                if (this.AppStoreFormattedPrice.Contains(","))
                {
                    tempPrice = tempPrice.Replace(".", ",");
                    originalPrice = originalPrice.Replace(".", ",");
                }
                else if (tempPrice.Contains(","))
                {
                    tempPrice = tempPrice.Replace(",", ".");
                    originalPrice = originalPrice.Replace(",", ".");
                }

                // When the raw price text does not appear in the formatted string, only the bare
                // monthly number is returned, with no currency.
                if (!this.AppStoreFormattedPrice.Contains(originalPrice))
                    return tempPrice;

                // The number is swapped in place so the currency symbols stay; for example,
                // "$59.99" with 12 months becomes "$5.00".
                return this.AppStoreFormattedPrice.Replace(originalPrice, tempPrice);
            }
        }
        public bool IsCurrentlySubscribed { get; set; } = false;

    }
}
