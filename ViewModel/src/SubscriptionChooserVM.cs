/*
 * Builds the state for a subscription-choosing screen: localized status and title texts, layout
 * rectangles, and up to three SubscriptionOptionVM panels for the current language. Plans fetched
 * into the static _plans list are grouped by language and identifier in _dictPlans by
 * RefreshSubscriptionPlans. That method then narrows them to CurrentSubscriptions and rebuilds
 * SubscriptionOptions through SetSubscriptionVMs. SetAppStorePlans later copies store prices onto
 * those plans, rebuilds the panels and raises PlansUpdated, while StopPurchasing clears purchase
 * flags and raises PurchaseEnded. Plans, panels and screen size are static, so every instance
 * shares them. Static helpers also resolve plans from transactions and pick which onboarding
 * message to show.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using MobileDAL;
using Model;
using Common.Enums;

namespace ViewModel
{
    public class SubscriptionChooserVM : BaseViewModel
    {
        #region Fields
        public string StrSchoolName;

        public string StrSchoolSubsTitle; 
        /// <summary>
        /// Set by InitStrings from the school's subscription or, for partner users, from the
        /// partner subscription or the waiting-list position.
        /// </summary>
        public string StrSchoolStatus; 

        public string StrTitle;
        public string StrCaveat1;
        public string StrCaveat2;
        public string StrLegalCompliance;
        public string StrTerms;
        public string StrPrivacy;
        /// <summary>
        /// Layout rectangles keyed by control, filled by InitFrames and read by GetFrame.
        /// </summary>
        Dictionary<Controls, VMRectangle> _frames;
        /// <summary>
        /// Raw plans from the last fetch, shared by all instances and regrouped into _dictPlans by
        /// RefreshSubscriptionPlans.
        /// </summary>
        static List<SubscriptionPlan> _plans;
        /// <summary>
        /// Screen size saved by InitFrames and read by SetSubscriptionVMs for orientation and panel
        /// sizes; both stay 0 until an instance is constructed.
        /// </summary>
        static double _width = 0;
        static double _height = 0;
        #endregion
        #region Business Logic
        /// <summary>
        /// Plans grouped by language, then by store identifier; rebuilt by RefreshSubscriptionPlans
        /// and patched with store prices by SetAppStorePlans.
        /// </summary>
        static Dictionary<Language, Dictionary<string, SubscriptionPlan>> _dictPlans;


        #region Parent HP Azure Ops
        /// <summary>
        /// Cache for CurrentTransactionForCurrentLanguage; once set it is returned as is.
        /// </summary>
        public Model.PrivateTransaction _CurrentTransactionForCurrentLanguage;
#endregion
        #endregion

        #region Constructor
        /// <summary>
        /// InitFrames runs first so the static screen size is in place before any plan refresh lays
        /// out panels; strings are built last.
        /// </summary>
        public SubscriptionChooserVM(double screenX, double screenY) : base()
        {
            InitFrames(screenX, screenY);
           
            if (CurrentSchool != null)
                GetSubscriptionPlans();
 
            InitStrings();
        }
        #endregion
        
        #region Lifecycle
        public override void InitStrings()
        {
            IsNoUserSignedIn = false;
            base.InitStrings();

            // Status fields are reset so a user with neither a school nor a partner ends with
            // empty texts rather than stale ones.
            StrSchoolName = "";
            StrSchoolSubsTitle = "";
            StrSchoolStatus = "";

            if (CurrentSchool != null)
            {
                StrSchoolName = CurrentSchool.SchoolName;
                StrSchoolSubsTitle = LocalizedString("sidebarVM_Subs");

                StrSchoolStatus = "o";
                // A missing subscription and one whose end date is already past in UTC both show
                // the no-subscription text.
                if (CurrentSchool.CurrentSubscription == null || CurrentSchool.CurrentSubscription.CurrentEndDate < DateTime.UtcNow)
                {
                    StrSchoolStatus = LocalizedString("subChooserVM_NoSchoolSubs");
                }
                else
                {
                    // The date is day, then the localized short month from key shortMon_<month>,
                    // then year; day 5 of month 3 gives "5 " + text of shortMon_3 + ", " + year.
                    string strDate = CurrentSchool.CurrentSubscription.CurrentEndDate.Day.ToString();
                    string key = "shortMon_" + CurrentSchool.CurrentSubscription.CurrentEndDate.Month.ToString();
                    strDate += " " + LocalizedString(key) + ", " + CurrentSchool.CurrentSubscription.CurrentEndDate.Year.ToString();

                    try
                    {
                        // A single class uses a two-argument template (max students, date);
                        // otherwise the template takes classes, max students and date.
                        if (CurrentSchool.CurrentSubscription.CurrentClasses == 1)
                            StrSchoolStatus = string.Format(LocalizedString("subChooserVM_SchoolSubDescriptionSingleClass"),
                                                            CurrentSchool.CurrentSubscription.CurrentMaxStudents.ToString(),
                                                            strDate);
                        else
                            StrSchoolStatus = string.Format(LocalizedString("subChooserVM_SchoolSubDescription"),
                                                            CurrentSchool.CurrentSubscription.CurrentClasses.ToString(),
                                                            CurrentSchool.CurrentSubscription.CurrentMaxStudents.ToString(),
                                                            strDate);

                    }
                    catch (System.FormatException fEx)
                    {
                        // If the localized template asks for more arguments than supplied,
                        // string.Format throws FormatException and a fixed English text with the
                        // date is used instead.
                        BaseViewModel.LogMessage("Format error in InitStrings: " + fEx.Message);
                        StrSchoolStatus = "Subscription until " + strDate;
                    }
                }
            }else if ((CurrentUser as BelveDexUser).PartnerID > 0)
            {
                // Partner users (positive PartnerID) without a school see their institution name
                // as the title.
                StrSchoolSubsTitle = (CurrentUser as BelveDexUser).InstitutionName;

                if (PartnerSubscription == null)
                {
                    StrSchoolStatus = LocalizedString("subChooserVM_NoSchoolSubs");

                    // Waiting-list status shows the queue position and an estimated wait text.
                    if (PartnerWaitingList != null)
                    {

                        // tls no decimal, round up days and hours
                        var days = PartnerWaitingList.EstimatedWaitTime.Duration().Days;
                        var hours = PartnerWaitingList.EstimatedWaitTime.Duration().Hours;
                        var mins = PartnerWaitingList.EstimatedWaitTime.Duration().Minutes;

                        // Duration() makes the span non-negative; 30 minutes or more adds an hour,
                        // and 18 hours or more becomes one extra day with hours dropped. Example:
                        // 2 days 17 hours 40 minutes becomes 2 days 18 hours, then 3 days 0 hours.
                        if (mins >= 30)
                        {
                            hours++;
                        }
                        if (hours >= 18)
                        {
                            days++;
                            hours = 0;
                        }

                        // if one day we use (n days)
                        var daysStr = (days == 1) ? days + " " + LocalizedString("day") : (days == 0) ? string.Empty : days + " " + LocalizedString("days");
                        // When CurrentInstructionLanguageID is 4, counts from 2 to 4 use the
                        // russianCoupleDays key instead of days.
                        if (days > 1 && days < 5 && CurrentInstructionLanguageID == 4)
                        {
                            daysStr = days + " " + LocalizedString("russianCoupleDays");
                        }

                        // if more than an hour, add the hour and (n hours)
                        if (hours > 0)
                        {
                            // Hours are appended after a space only when a day part exists,
                            // singular for exactly one hour.
                            daysStr +=  (string.IsNullOrEmpty(daysStr) ? string.Empty :  " ") + ((hours == 1) ? hours + " " + LocalizedString("hour") : hours + " " + LocalizedString("hours"));
                            if (hours > 1 && hours < 5 && CurrentInstructionLanguageID == 4)
                            {
                                daysStr = daysStr += (string.IsNullOrEmpty(daysStr) ? string.Empty : " ") + hours + " " + LocalizedString("russianCoupleHours");
                            }
                        }

                        // if less than an hour. hour
                        if (days == 0 && hours == 0)
                        {
                            // After rounding, a wait under 30 minutes, zero included, is shown as
                            // one hour.
                            daysStr = "1 " + LocalizedString("hour");
                        }

                        // The template takes the queue position as argument 0 and the wait text as
                        // argument 1.
                        string key = LocalizedString("subChooserVM_PartnerWaitList");
                        StrSchoolStatus = string.Format(key,
                                                        PartnerWaitingList.WaitListPosition,
                                                        daysStr);
                    }
                }
                else
                {
                    // The partner end date uses the same day, short month, year format as the
                    // school branch.
                    string strDate = PartnerSubscription.EndDT.Day.ToString();
                    string key = "shortMon_" + PartnerSubscription.EndDT.Month.ToString();
                    strDate += " " + LocalizedString(key) + ", " + PartnerSubscription.EndDT.Year.ToString();
                    key = LocalizedString("subChooserVM_PartnerDescription");
                    StrSchoolStatus = string.Format(key, strDate);
                }
            }

            StrTitle = LocalizedString("subChooserVM_Title2");
            // English and Spanish replace the generic title; the third line is appended for every
            // language.
            if (CurrentLanguage == Language.English) StrTitle = LocalizedString("subChooserVM_English");
            else if (CurrentLanguage == Language.Spanish) StrTitle = LocalizedString("subChooserVM_Spanish");
            StrTitle += Environment.NewLine + LocalizedString("subChooserVM_Title3");
            
            StrCaveat1 = LocalizedString("subChooserVM_Caveat1");
            StrCaveat2 = LocalizedString("subChooserVM_Caveat2");
            StrLegalCompliance = LocalizedString("subChooserVM_LegalCompliance");
            StrTerms = LocalizedString("faqsVM_TandC");
            StrPrivacy = LocalizedString("regTypeVM_privacyPolicy");

        }

        /// <summary>
        /// Stores the screen size in the static fields shared with SetSubscriptionVMs, then builds
        /// fresh frames for five controls. The title spans the width minus 100 on each side, so
        /// 1024 wide gives x 100 and width 824, and takes 27% of the height; the other labels use
        /// fractions of the screen size.
        /// </summary>
        public void InitFrames(double screenX, double screenY)
        {
            _width = screenX;
            _height = screenY;
            _frames = new Dictionary<Controls, VMRectangle>();

            _frames.Add(Controls.btnBack, new VMRectangle(44, 44, 64, 64));
            _frames.Add(Controls.lblTitle, new VMRectangle(100, 0, screenX - 200, _height * 0.27));
            _frames.Add(Controls.lblCaveat1, new VMRectangle(_width * 0.1, _height * 0.83, _width * 0.8, _height * 0.08));

            _frames.Add(Controls.lblSchoolStatus, new VMRectangle(_width * 0.1, _height * 0.25, _width * 0.8, _height * 0.13));
            _frames.Add(Controls.lblSchoolName, new VMRectangle(_width * 0.1, _height * 0.40, _width * 0.8, _height * 0.2));

        }

        /// <summary>
        /// Throws KeyNotFoundException for controls not added in InitFrames, such as btnStartNow.
        /// </summary>
        public VMRectangle GetFrame(Controls control)
        {
            return _frames[control];
        }


        /// <summary>
        /// Marks only the given option as purchasing and clears the flag on every other option in
        /// the shared list, comparing by reference.
        /// </summary>
        public static void StartPurchasing(SubscriptionOptionVM optionVM)
        {
            foreach (SubscriptionOptionVM option in SubscriptionOptions)
            {
                option.IsPurchasing = (option == optionVM);
            }
        }

        /// <summary>
        /// Clears all purchasing flags, tolerating a null list, then notifies PurchaseEnded
        /// subscribers.
        /// </summary>
        public static void StopPurchasing()
        {
            if (SubscriptionOptions != null)
            {
                foreach (SubscriptionOptionVM option in SubscriptionOptions)
                {
                    option.IsPurchasing = false;
                }
            }

            if (PurchaseEnded != null) PurchaseEnded();
        }
        #endregion

        #region Business logic
        /// <summary>
        /// Panels built by SetSubscriptionVMs, at most three, replaced on every rebuild.
        /// </summary>
        public static List<SubscriptionOptionVM> SubscriptionOptions { get; set; }


        /// <summary>
        /// Each read makes a new client call for the current school's subscriptions; nothing is
        /// cached.
        /// </summary>
        public static List<ISchoolSubscription> SchoolSubs
        {
            get
            {
                return (new EvdeLixClient()).GetSchoolSubscriptions(CurrentSchool.ID, false);
            }
        }


        #region Plans block
        public static Dictionary<Language, Dictionary<string, SubscriptionPlan>> Plans
        {
            get { return _dictPlans; }
        }

        /// <summary>
        /// Store identifiers in _plans order; an identifier used in several languages appears once
        /// per plan, and an empty list is returned before any fetch.
        /// </summary>
        public static List<string> Identifiers
        {
            get
            {
                List<string> lst = new List<string>();
                if (_plans != null)
                {
                    foreach (SubscriptionPlan plan in _plans)
                    {
                        lst.Add(plan.Identifier);
                    }
                }
                return lst;
            }
        }
      

        /// <summary>
        /// Rebuilds _dictPlans from _plans from scratch. For an identifier repeated within one
        /// language, the later plan replaces the earlier one but keeps the earlier plan's store
        /// prices. It then selects the current language's plans and rebuilds the panels; any
        /// exception is swallowed, leaving whatever state was reached.
        /// </summary>
        public static void RefreshSubscriptionPlans()
        {
            try
            {
                if (_plans != null)
                {
                    _dictPlans = new Dictionary<Language, Dictionary<string, SubscriptionPlan>>();
                    foreach (SubscriptionPlan plan in _plans)
                    {
                        if (!_dictPlans.ContainsKey((Language)plan.LanguageID))
                        {
                            _dictPlans.Add((Language)plan.LanguageID, new Dictionary<string, SubscriptionPlan>());
                        }

                        if (!_dictPlans[(Language)plan.LanguageID].ContainsKey(plan.Identifier))
                        {
                            _dictPlans[(Language)plan.LanguageID].Add(plan.Identifier, plan);
                        }
                        else
                        {

                            SubscriptionPlan oldPlan = _dictPlans[(Language)plan.LanguageID][plan.Identifier];

                            plan.AppStorePrice = oldPlan.AppStorePrice;
                            plan.AppStoreIntroductoryPrice = oldPlan.AppStoreIntroductoryPrice;
                            plan.AppStoreFormattedPrice = oldPlan.AppStoreFormattedPrice;

                            _dictPlans[(Language)plan.LanguageID][plan.Identifier] = plan;
                        }
                    }
                }
                RefreshCurrentPlans();
                SetSubscriptionVMs();
            }
            catch { }
        }


        /// <summary>
        /// Points CurrentSubscriptions at the current language's dictionary itself, so flags set
        /// through it land on the shared plan objects; a language without plans gets an empty
        /// dictionary, and nothing changes while _dictPlans is null.
        /// </summary>
        public static void RefreshCurrentPlans()
        {
            if (_dictPlans != null)
            {
                if (_dictPlans.ContainsKey(CurrentLanguage))
                {
                    CurrentSubscriptions = _dictPlans[CurrentLanguage];
                }
                else
                {
                    CurrentSubscriptions = new Dictionary<string, SubscriptionPlan>();
                }
            }
        }

        public static void GetSubscriptionPlans()
        {
            try
            {
                if (CurrentSchool != null || (_plans != null && _plans.Count > 0)) return;

                // The request carries a template plan holding only the store ID, together with the
                // current user and school; if the call throws, _plans keeps its previous value.
                _plans = (new EvdeLixClient()).GetSubscriptionPlans(
                    new SubscriptionPlan() { AppStoreID = AppStorID },
                           CurrentUser,
                          CurrentSchool,
                    true
                );
                 

                RefreshSubscriptionPlans();
            }
            catch { }
        }

        public static List<Common.IAppStoreSubscriptionPlan> AppStorePlans { get; set; }
        public delegate void PlansUpdatedHandler(int id = -1);
        /// <summary>
        /// Raised with the default id of -1 after store prices are applied or UpdatePlans is
        /// called.
        /// </summary>
        public static event PlansUpdatedHandler PlansUpdated;
        public delegate void PurchaseEndedHandler();

        public static event PurchaseEndedHandler PurchaseEnded;
        /// <summary>
        /// Copies store prices onto every language's plan whose identifier matches a store plan.
        /// With a null list or no plans loaded nothing is copied, but the panels are still rebuilt
        /// and PlansUpdated still fires; exceptions are swallowed.
        /// </summary>
        public static void SetAppStorePlans(List<Common.IAppStoreSubscriptionPlan> plans = null)
        {
            try
            {

                if (plans != null && _dictPlans !=null)
                {
                    AppStorePlans = plans;
                    foreach (Language lang in _dictPlans.Keys)
                    {
                        foreach (Common.IAppStoreSubscriptionPlan idPlan in AppStorePlans)
                        {
                            string dictKey = idPlan.Identifier;
                            if (_dictPlans[lang].ContainsKey(dictKey))
                            {
                                _dictPlans[lang][dictKey].AppStorePrice = idPlan.AppStorePrice;
                                _dictPlans[lang][dictKey].AppStoreIntroductoryPrice = idPlan.AppStoreIntroductoryPrice;
                                _dictPlans[lang][dictKey].AppStoreFormattedPrice = idPlan.AppStoreFormattedPrice;
                                _dictPlans[lang][dictKey].Identifier = dictKey;

                                  BaseViewModel.LogMessage("Monthly price: " + _dictPlans[lang][dictKey].AppStoreFormattedMonthlyPrice);
                            }
                            
                        }
                    }
     
                }
                SetSubscriptionVMs();
                if (PlansUpdated != null) PlansUpdated();
            }
            catch { }
        }

        /// <summary>
        /// Rebuilds panels from the current CurrentSubscriptions and notifies listeners, without
        /// refetching or reapplying prices.
        /// </summary>
        public static void UpdatePlans()
        {
            SetSubscriptionVMs();
            if (PlansUpdated != null) PlansUpdated();
        }

        /// <summary>
        /// Finds the store identifier of a plan ID across all languages, first match wins; returns
        /// an empty string when no plan has that ID.
        /// </summary>
        static string GetIdentifierByID(int id)
        {
            foreach (Language lang in _dictPlans.Keys)
            {
                foreach (string key in _dictPlans[lang].Keys)
                {
                    if (_dictPlans[lang][key].ID == id)
                    {
                        return key;
                    }
                }
            }

            return "";
        }



        /// <summary>
        /// Plans offered for the current language; SetSubscriptionVMs may replace it with a
        /// filtered copy.
        /// </summary>
        public static Dictionary<String, SubscriptionPlan> CurrentSubscriptions { get; set; } = new Dictionary<String, SubscriptionPlan>();

        /// <summary>
        /// Flags the plan of the latest current-language transaction as subscribed if its term is
        /// still running and drops cheaper plans, then lays out at most three panels in a row.
        /// </summary>
        static void SetSubscriptionVMs()
        {
            #region select available subs

            // previous subscription
            double currentSubPrice = -1;
            bool isPortrait = _width < _height;

            PrivateTransaction ct = null;

            // Keeps the transaction with the latest AppStoreDT among those in the current
            // language.
            foreach (PrivateTransaction t in PrivateTransactions)
            {
                if (t.LanguageID == (int)CurrentLanguage)
                {
                   if (ct == null || ct.AppStoreDT < t.AppStoreDT)
                    {
                        ct = t;
                    }
                }
            }
           

            if (ct != null)
            {
                // Transactions hold the plan's numeric ID, so it is mapped back to the identifier
                // key used by CurrentSubscriptions.
                string planID = GetIdentifierByID(ct.PlanID);

                if (CurrentSubscriptions.ContainsKey(planID))
                {
                  // Real purchases run DurationInMonths months from AppStoreDT; sandbox ones run
                  // five minutes per month, so a 12-month sandbox plan counts as valid for 60
                  // minutes.
                  bool isValidSub =  ct.IsSandbox == false ? ct.AppStoreDT.AddMonths(CurrentSubscriptions[planID].DurationInMonths) > DateTime.UtcNow :
                        ct.AppStoreDT.AddMinutes(CurrentSubscriptions[planID].DurationInMonths * 5) > DateTime.UtcNow;
                     
                    if (isValidSub)
                    {
                        CurrentSubscriptions[planID].IsCurrentlySubscribed = true;
                        currentSubPrice = CurrentSubscriptions[planID].AppStorePrice;
                        // Only plans priced at or above the subscribed plan stay, so no cheaper
                        // plan is offered and the subscribed plan itself remains. The filtered
                        // copy replaces CurrentSubscriptions, detaching it from _dictPlans until
                        // RefreshCurrentPlans runs again.
                        Dictionary<string, SubscriptionPlan> tmp = new Dictionary<string, SubscriptionPlan>();

                        foreach (string key in CurrentSubscriptions.Keys)
                        {
                            if(CurrentSubscriptions[key].LanguageID == (int)CurrentLanguage
                                && CurrentSubscriptions[key].AppStorePrice >= currentSubPrice)
                            {
                                tmp.Add(key, CurrentSubscriptions[key]);
                            }
                        }
                        CurrentSubscriptions = tmp;
                    }
                    else
                    {
                        // An expired subscription clears the flag but keeps all plans on offer.
                        CurrentSubscriptions[planID].IsCurrentlySubscribed = false;
                    }
                }
            }
            
            int count = 0;
            foreach (string key in CurrentSubscriptions.Keys)
            {
                if (CurrentSubscriptions[key].LanguageID == (int)CurrentLanguage)
                    count++;
            }


            // Portrait panels take 70% of the width and 35% of the height; landscape ones take
            // 27.5% and 47%, so three fit in a row.
            double panelRatio = isPortrait ? .7 : .275;

            double panelHeight = isPortrait ? .35 : .47;
            double panelWidth = _width * panelRatio ;

            double padding = 20;

            // left padding is a special case
             double x = 0;

            int i = 0;

          

            SubscriptionOptions = new List<SubscriptionOptionVM>();
            foreach (string key in CurrentSubscriptions.Keys)
            {
                // After three panels the method returns, so at most three plans are shown, taken
                // in dictionary enumeration order.
                if (i > 2)
                {
                    return;
                }
                if (CurrentSubscriptions[key].LanguageID == (int)CurrentLanguage)
                {
                    i++;
                    VMRectangle rect = new VMRectangle(x, 0, panelWidth, _height * panelHeight);
                    SubscriptionOptions.Add(new SubscriptionOptionVM(rect, CurrentSubscriptions[key]));
                    // Panels go left to right with 20 units between them; landscape 1024 by 768
                    // gives width 281.6, height about 361, and x at 0, 301.6 and 603.2.
                    x = (x + padding + panelWidth);
                }
            }
            #endregion

        }
        #endregion

    /// <summary>
    /// The latest transaction by ActionDT among the active subscriptions for the current language,
    /// computed on first read and kept for the instance's lifetime even if the language changes;
    /// null when there is none.
    /// </summary>
    public Model.PrivateTransaction CurrentTransactionForCurrentLanguage
        {
            get
            {
                if (_CurrentTransactionForCurrentLanguage == null)
                {
                    if (ActiveSubscriptionsByLanguage.ContainsKey(CurrentLanguage))
                    {
                        foreach (Model.PrivateTransaction pt in ActiveSubscriptionsByLanguage[CurrentLanguage])
                        {
                            if (_CurrentTransactionForCurrentLanguage == null || pt.ActionDT > _CurrentTransactionForCurrentLanguage.ActionDT)
                                _CurrentTransactionForCurrentLanguage = pt;
                        }
 
                    }
                }

                return _CurrentTransactionForCurrentLanguage;
            }
        }
    
        /// <summary>
        /// True when that transaction has a positive AppStoreID that differs from
        /// EvdeLixClient.Platform.
        /// </summary>
        public bool IsCurrentSubForCurrentLanguageForeign
        {
            get
            {
                if (CurrentTransactionForCurrentLanguage != null)
                {
                    if (CurrentTransactionForCurrentLanguage.AppStoreID > 0
                        && CurrentTransactionForCurrentLanguage.AppStoreID != (int)MobileDAL.EvdeLixClient.Platform)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Store name of the current-language transaction, or an empty string when there is none.
        /// </summary>
        public string AppStoreName
        {
            get
            {
                Model.PrivateTransaction ct = CurrentTransactionForCurrentLanguage;

                if (ct != null)
                {
                    return ct.StoreName;
                }
                return "";
            }
        }

        /// <summary>
        /// Formats the startVM_ForeignSub template with the transaction's end date as day, short
        /// month text and year; an empty string when there is no transaction.
        /// </summary>
        public string ForeignSubscriptionMessage
        {

            get
            {
                Model.PrivateTransaction ct = CurrentTransactionForCurrentLanguage;

                if (ct == null)
                    return "";

                string strDate = ct.EndDT.Day.ToString();
                string key = "shortMon_Stub" + ct.EndDT.Month.ToString();
                strDate += " " + LocalizedString(key) + ", " + ct.EndDT.Year.ToString();

                return string.Format(LocalizedString("startVM_ForeignSub"), strDate);
            }
        }

    
        /// <summary>
        /// Same latest-by-ActionDT search as the instance property, but for any language and
        /// without caching; null when the language has no active subscriptions.
        /// </summary>
        public static PrivateTransaction GetCurrentTransactionForLanguage(Language lng)
        {
            Model.PrivateTransaction ct = null;

            if (ct == null)
            {
                if (ActiveSubscriptionsByLanguage.ContainsKey(lng))
                {
                    foreach (Model.PrivateTransaction pt in ActiveSubscriptionsByLanguage[lng])
                    {
                        if (ct == null || pt.ActionDT > ct.ActionDT)
                            ct = pt;
                    }
                }
            }
            return ct;
        }



        /// <summary>
        /// Searches every language's plans for the ID first. If none matches, it falls back to the
        /// latest active transaction of each language that has plans and builds a minimal plan
        /// carrying only ID, user count, group and language; returns null when neither source
        /// matches.
        /// </summary>
        public static SubscriptionPlan GetSubscriptionPlanById(int planId)
        {
            SubscriptionPlan plan = null;

            foreach (var dict in Plans.Values)
            {
                foreach (var innerDict in dict)
                {
                    SubscriptionPlan entry = innerDict.Value;

                    if (entry.ID == planId)
                    {
                        plan = entry;
                        break;
                    }
                }

                if (plan != null)
                    break;
            }

            if (plan == null)
            {
                foreach (Language lng in Plans.Keys)
                {
                    PrivateTransaction ct = GetCurrentTransactionForLanguage(lng);
                    if (ct != null)
                    {
                        if (ct.PlanID == planId)
                        {
                            plan = new Model.SubscriptionPlan();
                            plan.ID = ct.PlanID;
                            plan.NumberOfUsers = ct.NumberOfUsers;
                            plan.SubscriptionGroupID = ct.SubscriptionGroupID;
                            plan.LanguageID = (int)lng;
                            break;
                        }
                    }
                }
            }

            return plan;
        }

        /// <summary>
        /// Prefers a loaded plan flagged IsCurrentlySubscribed; otherwise, if the user is
        /// subscribed in that language, builds a minimal plan from the latest transaction. Plans
        /// must contain lng, or the indexer throws.
        /// </summary>
        public static SubscriptionPlan GetSubscribedPlanForLanguage(Language lng)
        {
            SubscriptionPlan plan = Plans[lng].Values.FirstOrDefault(x => x.IsCurrentlySubscribed);

            if (plan == null)
            {
                if (IsUserSubscribedByLanguage(lng))
                {
                    PrivateTransaction ct = GetCurrentTransactionForLanguage(lng);
                    if (ct != null)
                    {
                        plan = new Model.SubscriptionPlan();
                        plan.ID = ct.PlanID;
                        plan.NumberOfUsers = ct.NumberOfUsers;
                        plan.SubscriptionGroupID = ct.SubscriptionGroupID;
                        plan.LanguageID = (int)lng;
                    }
                }
            }

            return plan;
        }

       
        /// <summary>
        /// A single user is treated as a newly added user, which also enables the
        /// allocate-for-next-period message.
        /// </summary>
        public static OnBoardingShowMessage GetOnBoardingMessage(Common.IBelvedexUser user)
        {
            return GetOnBoardingMessage(new List<Common.IBelvedexUser>() { user }, true);
        }

        /// <summary>
        /// For a list of users, allocation is only reported when fewer seats are taken than users
        /// with the language enabled.
        /// </summary>
        public static OnBoardingShowMessage GetOnBoardingMessage(List<Common.IBelvedexUser> lstUsers)
        {
            return GetOnBoardingMessage(lstUsers, false);
        }


        /// <summary>
        /// GetOnBoardingMessage returns the needed OnBoarding message depends on list of users properties.
        /// It can show one or tho message and also create a message whith parameter like a product id.
        /// </summary>
        /// <param name="users">list of the users that should be check</param>
        /// <param name="forOneNewUser">show message for one or more users. Helps to show splitted message for new user.</param>
        /// <returns>returns parameterising message for user</returns>
        /// 
        private static OnBoardingShowMessage GetOnBoardingMessage(List<Common.IBelvedexUser> users, bool forOneNewUser)
        {
            // Enabled languages with loaded plans but no subscription, each recorded once in the
            // order met.
            List<int> lstLanguagesIDs = new List<int>();
            // Plan IDs stay -1 until found; only the first plan needing allocation and the first
            // needing a next period are kept.
            int ID_NeedAllocateSubscriptions = -1;
            int ID_NeedNextPeriodSubscriptions = -1;

            foreach (var user in users)
            {
                foreach (var lng in user.GetLanguages())
                {
                    if (lng.IsEnabled && Plans.Keys.Contains((Language)lng.LanguageID))
                    {
                        if (!IsUserSubscribedByLanguage((Language)lng.LanguageID))
                        {
                            if (!lstLanguagesIDs.Contains(lng.LanguageID)) lstLanguagesIDs.Add(lng.LanguageID);
                        }
                        else
                        {
                            //check that subscription for this user is mine
                            SubscriptionPlan plan = GetSubscribedPlanForLanguage((Language)lng.LanguageID);
                            // Without a resolvable plan, the loop over this user's remaining
                            // languages stops; the other users are still checked.
                            if (plan == null) break;

                            SubscriptionAssignmentVM subAssVM = new SubscriptionAssignmentVM(plan);
                            int subscribedUsersCount = subAssVM.GetSubscribedUsersCount();

                            // A full plan, with assigned users at or above NumberOfUsers, needs
                            // seats for the next period rather than allocation.
                            if (subscribedUsersCount >= plan.NumberOfUsers)
                            {
                                if (ID_NeedNextPeriodSubscriptions == -1) ID_NeedNextPeriodSubscriptions = plan.ID;
                            }
                            else if (ID_NeedAllocateSubscriptions == -1)
                            {
                                if (forOneNewUser)
                                {
                                    ID_NeedAllocateSubscriptions = plan.ID;
                                }
                                else
                                {
                                    // Counts users in the list with this language enabled; a
                                    // 5-seat plan with 3 assigned and 4 such users needs
                                    // allocation, while 4 assigned would not.
                                    int selectedUsersCount = 0;
                                    foreach (IBelvedexUser u in users)
                                    {
                                        if (u.GetLanguages().FirstOrDefault(x => x.IsEnabled && x.LanguageID == lng.LanguageID) != null)
                                            selectedUsersCount++;
                                    }

                                    if (subscribedUsersCount < selectedUsersCount)
                                    {
                                        ID_NeedAllocateSubscriptions = plan.ID;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            OnBoardingShowMessage showMessage = new OnBoardingShowMessage();

            // Priority: an unsubscribed language wins with its ID as the parameter, then a plan
            // needing allocation, then, only for a single new user, a plan needing a next period;
            // otherwise all flags stay false and Parameter stays null.
            if (lstLanguagesIDs.Any())
            {
                // return need allocate language parameter
                showMessage.IsShow_BuyLanguageSubs = true;
                showMessage.Parameter = lstLanguagesIDs[0].ToString();
            }
            else if (ID_NeedAllocateSubscriptions > 0)
            {
                // return need allocate parameter
                showMessage.IsShow_AllocateSubs = true;
                showMessage.Parameter = ID_NeedAllocateSubscriptions.ToString();
            }
            else if (ID_NeedNextPeriodSubscriptions > 0 & forOneNewUser)
            {
                // need create second message 
                showMessage.IsShow_AllocateForNextPeriodSubs = true;
                showMessage.Parameter = ID_NeedNextPeriodSubscriptions.ToString();
            }

            return showMessage;
        }

        /// <summary>
        /// True only for a signed-in non-child user without a school, whose PartnerID is at most 0
        /// or equals 1001, when the notification status check passes and the user is subscribed in
        /// at least one language with loaded plans.
        /// </summary>
        public static bool IsNeededShowCreateChildMessage
        {
            get
            {
                bool isNeeded = false;

                // check for create child message
                if (CurrentSchool == null && CurrentUser != null && CurrentUser.UserEnumType != Common.Enums.UserType.Child)
                {
                    if ((CurrentUser as Model.BelveDexUser).PartnerID <= 0 || (CurrentUser as Model.BelveDexUser).PartnerID == 1001)
                    {
                        MentorNotificationViewModel.NotificationStatus = MentorNotificationResult.Unknown;
                        //Parent School Notification has not been checked yet
                        if (MentorNotificationViewModel.NotificationStatus == MentorNotificationResult.NotChecked)
                        {
                            //User has an active license
                            if (SubscriptionChooserVM.Plans != null)
                            {
                                foreach (var lng in SubscriptionChooserVM.Plans.Keys)
                                {
                                    if (IsUserSubscribedByLanguage(lng))
                                    {
                                        isNeeded = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                return isNeeded;
            }
        }
        #endregion
        #region Enums
        /// <summary>
        /// Keys for GetFrame; only the controls added in InitFrames have rectangles.
        /// </summary>
        public enum Controls
        {
            btnBack, btnStartNow, lblTitle, lblSubTitle, languageSegmented, lblCaveat1,
            lblCaveat2, btnTnC, btnPrivacy, btnManage, lblSchoolStatus, lblSchoolName,
            alertView, scrollView, subOption, lblParentName, deFirstLoginAlert
        }
        #endregion
    }

    /// <summary>
    /// Result of GetOnBoardingMessage; at most one flag is set, and Parameter holds a language ID
    /// or plan ID as text to match it.
    /// </summary>
    public class OnBoardingShowMessage
    {
        public bool IsShow_BuyLanguageSubs { get; set; }
        public bool IsShow_AllocateSubs { get; set; }
        public bool IsShow_AllocateForNextPeriodSubs { get; set; }
        /// <summary>
        /// Universal parameter that can contain ISubscriptionPlan ID, ILanguage ID or some string description.
        /// This should be checked by first two boolean variables.
        /// </summary>
        public string Parameter { get; set; }
    }
}
