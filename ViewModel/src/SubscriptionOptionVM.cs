/*
 * Holds one plan's panel: localized texts built from the plan's duration, user count and store
 * prices, plus child-control rectangles laid out as fractions of the panel's size.
 * SubscriptionChooserVM creates one per offered plan with its panel rectangle. The constructor
 * sets Plan before InitStrings reads it, then lays out the frames. IsPurchasing is toggled by the
 * chooser's StartPurchasing and StopPurchasing.
 */
using System;
using System.Collections.Generic;
using Model;

namespace ViewModel
{
    public class SubscriptionOptionVM : BaseViewModel
    {
        #region Fields
        public string StrDuration;
        public string StrNoOfChildren;
        public string StrMonthly;
        public string StrBillingPeriod;
        public string StrUpgrade;
        public string StrMonthlyPrice;
        public string StrPrice;

        Dictionary<Controls, VMRectangle> _frames;
        double _width;
        double _height;
        #endregion

        #region Business Logic
        public Common.ISubscriptionPlan Plan { get; set; } = new SubscriptionPlan();
        #endregion

        #region Constructor
        /// <summary>
        /// Plan is assigned first because InitStrings reads it; the frames then follow from the
        /// given panel rectangle.
        /// </summary>
        public SubscriptionOptionVM(VMRectangle rect, Common.ISubscriptionPlan plan = null) : base()
        {
            Plan = plan;
            InitStrings();
            InitFrames(rect);
        }
        #endregion

        #region Business logic

        /// <summary>
        /// Store identifier of the plan, or an empty string without a plan.
        /// </summary>
        public string PlanID
        {
            get
            {
                return (Plan != null) ? Plan.Identifier : "";
            }
        }

        public bool IsSubscribed
        {
            get { return (Plan != null && Plan.IsCurrentlySubscribed); }
        }

        public bool IsPurchasing { get; set; }

        #endregion
        #region Lifecycle
        public override void InitStrings()
        {
            base.InitStrings();

            // Only 3, 6 and 12 months have duration texts; any other length shows nothing.
            switch (Plan.DurationInMonths)
            {
                case 3: StrDuration = LocalizedString("subChooserVM_Months3"); break;
                case 6: StrDuration = LocalizedString("subChooserVM_Months6"); break;
                case 12: StrDuration = LocalizedString("subChooserVM_Months12"); break;
                default: StrDuration = ""; break;
            }
          

            StrNoOfChildren = String.Format(LocalizedString("subChooserVM_NoOfChildren"), Plan.NumberOfUsers);

            StrMonthly = LocalizedString("subChooserVM_Monthly");
            // The billing-period template receives the duration in months.
            StrBillingPeriod = String.Format(LocalizedString("subChooserVM_BillingPeriod"), Plan.DurationInMonths);
            StrUpgrade = LocalizedString("subChooserVM_BuyNow");

            // Prices are read once here; SetAppStorePlans rebuilds the panels, so new prices
            // appear only in new instances.
            StrMonthlyPrice = Plan.AppStoreFormattedMonthlyPrice;

            StrPrice = Plan.AppStoreFormattedPrice;

        }

        /// <summary>
        /// The frame entry keeps the panel's own rectangle in parent coordinates, while child
        /// rectangles are relative to the panel; a 300 by 400 panel puts btnUpgrade at x 45, y 352,
        /// size 210 by 40.
        /// </summary>
        public void InitFrames(VMRectangle rect)
        {
            _width = rect.Width;
            _height = rect.Height;

            _frames = new Dictionary<Controls, VMRectangle>();
            _frames.Add(Controls.frame, rect);
            _frames.Add(Controls.lblMonthlyPrice, new VMRectangle(_width * 0.1, _height * 0.05, _width * 0.8, _height * 0.2)); 

            _frames.Add(Controls.lblDuration, new VMRectangle(_width * 0.1, _height * 0.25, _width * 0.8, _height * 0.15));
            _frames.Add(Controls.lblNumberChildren, new VMRectangle(_width * 0.1, _height * 0.42, _width * 0.8, _height * 0.10)); ;

            _frames.Add(Controls.lblMonthly, new VMRectangle(_width * 0.1, _height * 0.74, _width * 0.8, _height * 0.1));
            _frames.Add(Controls.lblPrice, new VMRectangle(_width * 0.1, _height * 0.7, _width * 0.8, _height * 0.1));

            _frames.Add(Controls.lblBillingPeriod, new VMRectangle(
                _width * 0.1, 
                _height * 0.8,
                _width * 0.8, 
                _height * 0.05)); 

            _frames.Add(Controls.btnUpgrade, new VMRectangle(
                _width * 0.15,
                _height * 0.88,
                _width * 0.7, 
                _height * 0.1));

            // lblSubscribed sits in the same vertical band as btnUpgrade, centred between 40% and
            // 60% of the width.
            _frames.Add(Controls.lblSubscribed, new VMRectangle(
                _width * 0.4,
                _height * 0.88,
                _width * 0.2,
                _height * 0.1)); 
        }

        /// <summary>
        /// Throws KeyNotFoundException for controls without a frame, such as btnSubscribe or
        /// lblLanguage.
        /// </summary>
        public VMRectangle GetFrame(Controls control)
        {
            return _frames[control];
        }

        #endregion

        #region Enums
        public enum Controls
        {
            frame, lblLanguage, lblNumberChildren, lblDuration, lblMonthlyPrice,
            lblPrice, lblMonthly, lblSubscribed, btnSubscribe, lblBillingPeriod,
            btnUpgrade, lblLegalCompliance
        }
        #endregion
    }
}
