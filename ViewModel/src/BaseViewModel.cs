/*
 * Holds app-wide state as statics that view models share: the signed-in user and a surrogate
 * adult, the current school, languages, subscriptions, list filters and localized strings. It also
 * holds helpers that sync with the server through EvdeLixClient and with the local SQLite store
 * through SQLiteDAC. Most members are lazy caches: a getter fills a private static field on first
 * use, and setters or refresh methods null it so the next read rebuilds it. Sign-in flows go
 * through CheckSchoolStatus or SetSchoolAccount, which lead into SetUser and UpdateFromServer.
 * Subscription checks read ActiveSubscriptionsByLanguage and SubscriptionUsersByLanguage, which
 * RefreshUserSubscriptionsByLanguage resets, and static events announce changes to whoever
 * subscribes.
 */
using Common;
using Common.Enums;
using MobileDAL;
using Model;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;

namespace ViewModel
{
    public class BaseViewModel : IViewModelBase
    {
        /// <summary>
        /// Fallback reading level. The getter returns it unless the signed-in user is a child with
        /// a stored level for the current language.
        /// </summary>
        private static int _currentReadingLevel = 1;
        private static bool isSubsNoConnection = false;
        /// <summary>
        /// Set only on the instance that actually added the handler, so only that instance's
        /// finalizer removes it; the static flag alone cannot tell which instance owns the
        /// subscription.
        /// </summary>
        private bool _ownsNoConnectionSubscription = false;
        /// <summary>
        /// Default starting point for GetSchoolProgress; each successful download replaces it with
        /// the UTC time of that download.
        /// </summary>
        private static DateTime _dtSyncDownload = DateTime.Parse("01/01/2000");
        /// <summary>
        /// int.MinValue marks "not set"; AppStorID reports 1 for any negative value.
        /// </summary>
        private static int _appStoreID = int.MinValue;
        /// <summary>
        /// Casting int.MinValue gives a negative enum value that CurrentLanguage reads as "not
        /// chosen yet" and replaces with the device default on first read.
        /// </summary>
        private static Language _currentLang = (Language)int.MinValue;
        public static bool WarningShownFlag { get; set; } = false;
        public static bool IsSchoolProgressDownloadNeeded { get; set; } = false;
        public static bool IsAssesmentNeeded { get; set; } = false;
        private static BookViewModel _currentBookVM;

        private static IPartnerTransaction _partnerSubscription;

        private static List<PrivateTransaction> _privateTransactions;

        private static Dictionary<Language, List<PrivateTransaction>> _activeSubscriptionsByLanguage;
        /// <summary>
        /// Guards every build and every reset of _activeSubscriptionsByLanguage.
        /// </summary>
        private static readonly object _activeSubscriptionsLock = new object();

        public delegate void FilterSelectionHandler();
        public delegate void FilterStateHandler();
        public delegate void InactiveSignoutHandler();
        public delegate void LanguageChangedUpdateHandler();
        public delegate void NoConnectionHandler();
        public delegate void NoSubscriptionHandler();
        public delegate void SubscriptionUserHandler();
        public delegate void SubscriptionWarningHandler();
        public delegate void SyncActivitiesEndedHandler();
        public delegate void UserUpdateHandler();

        /// <summary>
        /// Cached adult whose credentials are used for server calls; the SurrogateUser getter
        /// refreshes it or searches for it.
        /// </summary>
        private static IBelvedexUser _surrogateUser;

        public static event LanguageChangedUpdateHandler LanguageUpdate;
        public static event UserUpdateHandler PublishUser;
        public static event InactiveSignoutHandler InactiveSignout;
        public static event FilterStateHandler FilterStateChanged;
        public static event SyncActivitiesEndedHandler SyncActivitiesEnded;
        public static event FilterSelectionHandler FilterSelectionChanged;
        public static event NoConnectionHandler NoConnection;
        public static ILocationResult CurrentLocation { get; set; }

        public static DateTime SyncDownloadDateTime
        {
            get
            {
                return _dtSyncDownload;
            }
            set
            {
                _dtSyncDownload = value;
            }
        }

        /// <summary>
        /// Adds at most one handler to the static EvdeLixClient.NoConnection event, however many
        /// view models are created. The handler only raises this class's static NoConnection event,
        /// so one subscription serves all instances.
        /// </summary>
        public BaseViewModel()
        {
            if (!isSubsNoConnection)
            {
                EvdeLixClient.NoConnection += EvdeLixClient_NoConnection;
                isSubsNoConnection = true;
                _ownsNoConnectionSubscription = true;
            }
        }

        /// <summary>
        /// The finalizer of the subscribing instance unsubscribes and clears the shared flag, so
        /// the next instance that is constructed subscribes again.
        /// </summary>
        ~BaseViewModel()
        {
            if (_ownsNoConnectionSubscription)
            {
                EvdeLixClient.NoConnection -= EvdeLixClient_NoConnection;
                isSubsNoConnection = false;
            }
        }

        public void EvdeLixClient_NoConnection()
        {
            ConnectionWarning();
        }

        public static IFile File { get; set; }

        public static int CurrentReadingLevel
        {
            get
            {
                // A child's reading level is kept per language and comes from the enabled user
                // languages in TargetLanguageDict; reading that dictionary also triggers its
                // build. Any other user, and a child without an entry, gets the stored fallback.
                if (CurrentUser != null && CurrentUser.UserEnumType == UserType.Child && TargetLanguageDict.ContainsKey((int)CurrentLanguage))
                {
                    return TargetLanguageDict[(int)CurrentLanguage].ReadingLevel;
                }
                else
                {
                    return _currentReadingLevel;
                }
            }
            set
            {
                _currentReadingLevel = value;
            }
        }

        /// <summary>
        /// Only a signed-in parent can delete; for anyone else, and with no user, the result is
        /// false and no server call is made.
        /// </summary>
        protected bool DeleteAccount()
        {
            var ret = false;
            if (CurrentUser != null && CurrentUser.UserEnumType == UserType.Parent)
            {
                ret = new EvdeLixClient().DeleteAccount(CurrentUser);

            }
            return ret;
        }

        public static IBelvedexUser CurrentUser
        {
            get
            {
                if (CurrentUserViewModel == null)
                {
                    return null;
                }

                // Reading the current user also sets IsReview when the email, lower-cased, equals
                // one fixed value or contains another; this getter only ever sets the flag to
                // true.
                if (CurrentUserViewModel.User != null)
                {
                    if (CurrentUserViewModel.User.Email.ToLower().Trim() == "review@storecheck.example" ||  CurrentUserViewModel.User.Email.ToLower().Contains("777@storecheck.example"))
                    {
                        IsReview = true;
                    }
                }
                return CurrentUserViewModel.User;
            }
            set
            {

                // A reset means signing out (null) or switching to a user with a different ID.
                // Replacing user 12 with an updated copy of user 12 is no reset and keeps
                // recordings; replacing user 12 with user 15 clears them.
                bool didReset = value == null || (CurrentUserViewModel != null
                                         && CurrentUserViewModel.User != null
                                         && CurrentUserViewModel.User.ID != value.ID);

                // Always dropped, so the restricted language list is rebuilt for whichever user is
                // now set.
                _restrictedLanguages = null;

                if (CurrentUserViewModel != null)
                {
                    // The user lives only inside CurrentUserViewModel; no separate field holds it.
                    CurrentUserViewModel.User = value;
                   
                }

                if (didReset)
                {
                   
                    if(Common.Constants.IsRecordingEnabled)
                    {
                        BookRecordingViewModel.Clear();
                    }
                }

            }
        }

        public static int AppStorID
        {
            get
            {
                // A negative value means unset, so callers get 1 until a real ID is assigned.
                if (_appStoreID < 0)
                {
                    return 1;
                }
                return _appStoreID;
            }
            set
            {
                _appStoreID = value;
            }
        }

        public static IBelvedexUser ReferenceUser { get; set; }

        public string GradientStartColor { get; set; }
        public string GradientEndColor { get; set; }

        private static bool Match(IBelvedexUser adult, IBelvedexUser child)
        {
            // An adult whose stored token trims to fewer than five characters is never matched,
            // and the surrogate search moves on to the next adult.
            if (adult.EncryptedLoginPassword.Trim().Length < 5)
            {
                return false;
            }

            if (child.PrivateAccountID > 0)
            {
                //child is private account
                if (adult.PrivateAccountID == child.PrivateAccountID)
                {
                    //adult is the parent - match!
                    return true;
                }
            }
            else if (child.InstitutionID > 0)
            {
                //child is school account
            }


            return true;
        }
        public static bool IsPrivateAccount
        {
            get
            {
                // Only checks for null. A school object with an ID of zero or below makes this
                // false, and IsSchoolAccount is also false for it.
                return CurrentSchool == null;
            }
        }

        public static bool ShowFreeSchoolTrial
        {
            get
            {
                // The trial offer is shown only to an admin of the current school, and then only
                // while EvdeLixClient.IsVirginSchool is true; CurrentUser must be set whenever a
                // school is.
                if (CurrentSchool != null && CurrentUser.IsAdmin)
                {
                    return EvdeLixClient.IsVirginSchool;
                }
                return false;

            }
        }

        public static void ConnectionWarning()
        {
            // Raised by the client event handler and callable directly; nothing happens when no
            // screen is subscribed.
            NoConnection?.Invoke();
        }

        /// <summary>
        /// Keyed by language ID, then by user ID. IsUserSubscribedByLanguage treats a language key
        /// as an adult's subscription and a user ID under it as a child's seat.
        /// </summary>
        public static Dictionary<int, Dictionary<int, SubscriptionUser>> SubscriptionUsersByLanguage { get; set; }

        public static Language GetDefaultLanguage()
        {
            // The device country decides; with no country known the result is GB.
            if (DeviceUserCountry == null)
            {
                return Language.GB;
            }
            return GetLanguageByCountryCode(DeviceUserCountry);

        }

        public static Language GetLanguageByCountryCode(string countryCode)
        {
            // Input is normalised first, so " AT " becomes "at" and maps to DE, and any code not
            // listed maps to GB. A null code throws here, which is why GetDefaultLanguage checks
            // for null first.
            countryCode = countryCode.Trim().ToLowerInvariant();
            switch (countryCode)
            {
                case "es":
                    return Language.ES;

                case "de":
                case "at":
                case "ch":
                case "lu":
                    return Language.DE;
                // Only the exact text "ukr" selects UA; "ua" falls through to the default.
                case "ukr":
                    return Language.UA;
                default:
                    return Language.GB;
            }
        }
        public static Language CurrentLanguage
        {
            get
            {
                // On first read, the unset value is replaced from the device country and kept.
                if (_currentLang < 0)
                {
                    _currentLang = GetDefaultLanguage();
                }
                if (_currentLang < 0)
                {
                    return Language.DE;
                }
                return _currentLang;
            }
            set
            {
                // Writes the language into the current user, so a user must be signed in before
                // assigning. Then it forces the child language lists to rebuild and refreshes the
                // subscription plans.
                _currentLang = value;
                CurrentUser.CurrentLanguageID = (int)value;
                ResetTargetLanguages();
                SubscriptionChooserVM.RefreshCurrentPlans();
            }
        }
        public static IPartnerTransaction PartnerSubscription
        {
            get
            {
                // Fetched from the server on first use. A null answer is not remembered, so each
                // read asks again until one arrives or the setter supplies a value.
                if (_partnerSubscription == null)
                {
                    _partnerSubscription = new EvdeLixClient().GetPartnerSubscription();
                }
                return _partnerSubscription;
            }
            set
            {
                _partnerSubscription = value;
            }
        }

        public static IPartnerWaitingListEntry PartnerWaitingList
        {
            get
            {
                return EvdeLixClient.PartnerWaitingListEntry;
            }
        }

        public static bool IsPartnerAccount
        {
            get
            {
                return EvdeLixClient.IsPartnerAccount;
            }
        }

        public static bool IsTwoChildLimit
        {
            get
            {
                // Every partner account except partner 1001 has the limit; CurrentUser must be set
                // when the account is a partner.
                return EvdeLixClient.IsPartnerAccount && CurrentUser.PartnerID != 1001;
            }
        }

        public static bool IsUserSubscribed
        {
            get
            {
                return IsUserSubscribedByLanguage(CurrentLanguage);
            }
        }

        public static bool IsSchoolSubscriptionActive()
        {
            // Active means enabled, not cancelled and within 36 hours after CurrentEndDate,
            // compared in UTC. An end date of 10:00 UTC stays active until 22:00 UTC the next day.
            if (CurrentSchool != null && CurrentSchool.CurrentSubscription != null && CurrentSchool.CurrentSubscription.IsEnabled)
            {
                if (CurrentSchool.CurrentSubscription.CurrentEndDate.AddHours(36) > DateTime.UtcNow)
                {
                    return !CurrentSchool.CurrentSubscription.IsCancelled;
                }
            }
            return false;
        }
        public static bool IsUserSubscribedByLanguage(Language lang)
        {
            // School accounts are decided only by the school subscription; the private checks
            // below are never reached for them.
            if (CurrentSchool != null && CurrentSchool.ID > 0)
            {
                var schoolSub = CurrentSchool.CurrentSubscription;

                // A child counts only when in a class of the requested language; other users get
                // the school subscription for every language.
                if (CurrentUser.UserEnumType != UserType.Child || ClassesViewModel.IsUserInLanguageClass(CurrentUser.ID, lang))
                {

                    if (schoolSub != null)
                    {
                        // Same test as IsSchoolSubscriptionActive, including the 36-hour grace
                        // period.
                        if (schoolSub.CurrentEndDate.AddHours(36) > DateTime.UtcNow && schoolSub.IsEnabled)
                        {
                            return !schoolSub.IsCancelled;
                        }
                    }
                }
                return false;
            }
            else
            {
                // A live partner subscription covers every language; EndDT is compared with local
                // time, unlike the UTC checks used for schools.
                if (IsPartnerAccount && PartnerSubscription != null && PartnerSubscription.EndDT > DateTime.Now)
                {
                    return true;
                }
                if (CurrentUser.UserEnumType == UserType.Child)
                {
                    // A private child is subscribed only when a seat in that language is assigned
                    // to the child's ID.
                    return SubscriptionUsersByLanguage != null && SubscriptionUsersByLanguage.ContainsKey((int)lang) && SubscriptionUsersByLanguage[(int)lang].ContainsKey(CurrentUser.ID);
                }
                // An adult is subscribed by any unexpired own purchase in the language, or by any
                // seat assignment recorded for it.
                return ActiveSubscriptionsByLanguage.ContainsKey(lang) || (SubscriptionUsersByLanguage != null && SubscriptionUsersByLanguage.ContainsKey((int)lang));
            }
        }

        public static void RecheckSubsAfterLogin()
        {

            try
            {
                // Nothing happens when the user is already subscribed. Otherwise the cached
                // purchases and partner subscription are dropped, so the refresh and later reads
                // go back to the store and the server.
                if (!IsUserSubscribed)
                {
                    _privateTransactions = null;
                    _partnerSubscription = null;
                    // The refresh runs on its own thread so sign-in is not held up. The
                    // surrounding try covers only creating and starting the thread, not the work
                    // inside it.
                    var t = new Thread(async () =>
                        {

                            RefreshUserSubscriptionsByLanguage(Reachability != null && Reachability.IsOnline());
                        // After the refresh the result gets up to two more chances, 500 ms apart,
                        // before the final check; only a positive result refreshes the book lists.
                        if (!IsUserSubscribed)
                        {
                            Thread.Sleep(500);
                            if (!IsUserSubscribed)
                            {
                                Thread.Sleep(500);

                            }
                        }
                        if (IsUserSubscribed)
                        {
                            BookChooserViewModel.InvokeBooksChanged();
                        }
                    });
                    t.Start();
                }
            }
            catch (Exception ex)
            {
                LogWriter.LogMessage("RecheckSubsAfterLogin exc: " + ex.Message, LogVerbosity.Production);
            }
        }

        public static IAppStore AppStore { get; set; }
        public static event SubscriptionWarningHandler SubscriptionWarning;


        public static bool SubscriptionWarningCheck()
        {
            BelveDexUser me = CurrentUser as BelveDexUser;
            // Users of any partner other than 1001 never get the warning.
            if (me != null && me.PartnerID > 0 && me.PartnerID != 1001)
            {
                return false;
            }
            // Raised at most once while WarningShownFlag stays set; the return value tells the
            // caller whether the warning was raised by this call.
            if (!IsUserSubscribed && !WarningShownFlag)
            {

                WarningShownFlag = true;
                SubscriptionWarning?.Invoke();
                return true;
            }
            return false;
        }

        public static string tstmsg
        {
            get
            {
                return CurrentUser.EncryptedLoginPassword + " -x- " + EvdeLixServers.BaseURL + "-z- " + EvdeLixClient.lastcupdate;
            }

        }

        public static List<PrivateTransaction> PrivateTransactions
        {
            get
            {
                // An empty list counts as not loaded, so a user with no purchases causes a SQLite
                // read on every access. Without a user, a new empty list is returned and nothing
                // is cached.
                if (_privateTransactions == null || _privateTransactions.Count == 0)
                {
                    if (CurrentUser != null)
                    {
                        _privateTransactions = SQLiteDAC.ReadPrivateTransactions(CurrentUser.PrivateAccountID);
                    }
                    else
                    {
                        return new List<PrivateTransaction>();
                    }
                }
                return _privateTransactions;
            }
            set
            {
                _privateTransactions = value;
            }
        }



        public static Dictionary<Language, List<PrivateTransaction>> ActiveSubscriptionsByLanguage
        {
            get
            {
                // Built and reset under one lock: the screens and a purchase's thread read it at
                // the same time, and none may see it half built.
                lock (_activeSubscriptionsLock)
                {
                    if (_activeSubscriptionsByLanguage == null)
                    {
                        _activeSubscriptionsByLanguage = new Dictionary<Language, List<PrivateTransaction>>();
                        foreach (PrivateTransaction trans in PrivateTransactions)
                        {
                            // A negative duration counts as zero, which makes that purchase
                            // inactive. Sandbox purchases shrink each month to five minutes: a
                            // 12-month sandbox purchase made at 10:00 UTC stays active until 11:00
                            // UTC, while a live one lasts 12 calendar months.
                            int duration = trans.DurationInMonths > 0 ? trans.DurationInMonths : 0;
                            if (trans.IsSandbox ? trans.ActionDT.AddMinutes(duration * 5) > DateTime.UtcNow : trans.ActionDT.AddMonths(duration) > DateTime.UtcNow)
                            {
                                // Purchases are grouped by language ID, so several live purchases
                                // in one language all land in the same list.
                                Language lang = (Language)trans.LanguageID;
                                if (!_activeSubscriptionsByLanguage.ContainsKey(lang))
                                {
                                    _activeSubscriptionsByLanguage.Add(lang, new List<PrivateTransaction>());
                                }
                                _activeSubscriptionsByLanguage[lang].Add(trans);
                            }
                        }
                    }
                    return _activeSubscriptionsByLanguage;
                }
            }
        }
        public static event SubscriptionUserHandler SubscriptionUsersChanged;

        public static void RefreshUserSubscriptionsByLanguage(bool isOnline = false)
        {
            // School accounts reload the school's subscriptions from SQLite and announce the
            // change, including new book lists, but leave the private caches as they are.
            if (CurrentSchool != null)
            {
                ((School)CurrentSchool).Subscriptions = SQLiteDAC.ReadSchoolSubscriptions(CurrentSchool.ID);

                SubscriptionUsersChanged?.Invoke();
                BookChooserViewModel.InvokeBooksChanged();
                return;
            }
            else
            {
                // Dropping the cache under the lock makes the next ActiveSubscriptionsByLanguage
                // read rebuild it from PrivateTransactions. Seat assignments are then fetched
                // through the client, with isOnline passed on.
                lock (_activeSubscriptionsLock) _activeSubscriptionsByLanguage = null;
                SubscriptionUsersByLanguage = new EvdeLixClient().GetSubscriptionUsersByLanguage(CurrentUser,isOnline);
            }
            SubscriptionUsersChanged?.Invoke();
        }
        public static List<PrivateTransaction> SubscriptionsMissingAssignments
        {
            get
            {
                List<PrivateTransaction> ret = new List<PrivateTransaction>();

                foreach (var key in ActiveSubscriptionsByLanguage.Keys)
                {
                    foreach (var trans in ActiveSubscriptionsByLanguage[key])
                    {
                        // Purchases without seats are never reported.
                        if (trans.NumberOfUsers > 0)
                        {
                            // Seats are compared with all users assigned in that language, not per
                            // purchase. A 3-seat purchase with 2 users assigned in its language is
                            // listed; with 2 users assigned in a language holding two 2-seat
                            // purchases, neither is listed.
                            if (SubscriptionUsersByLanguage == null || !SubscriptionUsersByLanguage.ContainsKey(trans.LanguageID) || SubscriptionUsersByLanguage[trans.LanguageID].Keys.Count < trans.NumberOfUsers)
                            {
                                ret.Add(trans);
                            }
                        }
                    }
                }
                return ret;
            }
        }

        public static void RefreshAppStoreTransactions()
        {
            // Only private accounts complete pending store transactions. The work runs on a
            // background thread and is skipped when offline or when AppStore or Reachability is
            // not set.
            if (CurrentSchool == null || CurrentSchool.ID < 1)
            {
                var t = new Thread(async () =>
                {
                    LogWriter.LogMessage("RefreshAppStoreTransactions", LogVerbosity.Production);

                    if (AppStore != null && Reachability != null && Reachability.IsOnline())
                    {
                        AppStore.CompleteTransactions();
                    }
                });
                t.Start();
            }
        }


        public static IBelvedexUser SurrogateUser
        {
            get
            {
                // A signed-in adult with a positive ID and Status 1 is its own surrogate; this
                // replaces any surrogate cached earlier.
                if (CurrentUser != null && CurrentUser.ID > 0 && CurrentUser.UserEnumType != UserType.Child && CurrentUser.Status == 1)
                {
                    _surrogateUser = CurrentUser;
                    
                }
                else if (_surrogateUser == null || _surrogateUser.ID < 0 || _surrogateUser.EncryptedLoginPassword.Trim() == "")
               {
                    // A cached surrogate is reused unless it is missing, has a negative ID or has
                    // a blank token. Otherwise the adults of the current class and school are
                    // searched, and the first fit wins.
                    _surrogateUser = null;
                    foreach (var adult in new EvdeLixClient().GetAdults(CurrentClassViewModel == null ? null : CurrentClassViewModel.Class, CurrentSchool, null))
                    {
                        // With a user set, only adults with Status 1 that pass Match are taken.
                        if (CurrentUser != null)
                        {
                            if (adult.Status == 1)
                            {
                                if (Match(adult, CurrentUser))
                                {
                                    _surrogateUser = adult;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // With no user, an adult from the same institution as ReferenceUser is
                            // taken if its token has at least five characters; Status is not
                            // checked on this path.
                            if (adult.InstitutionID > 0)
                            {
                                //child is in a school
                                if (ReferenceUser != null && ReferenceUser.InstitutionID == adult.InstitutionID && adult.EncryptedLoginPassword.Trim().Length >= 5)
                                {
                                    //adult is in the same school - a teacher probably
                                    _surrogateUser = adult;
                                    break;
                                }
                            }
                            else if (adult.PrivateAccountID > 0)
                            {
                                // An adult of a private account is taken when its token has at
                                // least five characters, whatever child is involved.
                                if (adult.EncryptedLoginPassword.Trim().Length >= 5)
                                {
                                    //child is not in a school, so it's a private child
                                    _surrogateUser = adult;
                                    break;
                                }
                            }
                        }

                    }
                }

                if (_surrogateUser != null)
                {
                    // The chosen surrogate sets IsReview on the same email test as the CurrentUser
                    // getter.
                    if (_surrogateUser.Email.ToLower().Trim() == "review@storecheck.example" || _surrogateUser.Email.ToLower().Contains("777@storecheck.example"))
                    {
                        IsReview = true;
                    }
                }
                return _surrogateUser;
            }
            set
            {
                _surrogateUser = value;

            }
        }

        public static IReachability Reachability { get; set; }

        public static string DeviceUserCountry { get; set; } = "";
        public static string Model { get; set; } = "";
        public static string OSVersion { get; set; } = "";
        public static Language DeviceUserLanguage { get; set; } = Language.GB;

        static public List<int> CurrentBookIDs { get; set; }

        static public void SetDeviceLanguage(string lang)
        {
            // Tags are tested in this order on the lower-cased text, so "de-AT" gives DE and
            // "uk-UA" gives UA. A tag without a region, such as "de", has no dash and falls to GB.
            lang = lang.ToLower().Trim();
            if (lang.Contains("ru-"))
            {
                DeviceUserLanguage = Language.RU;
            }
            else if (lang.Contains("es-"))
            {
                DeviceUserLanguage = Language.ES;
            }
            else if (lang.Contains("de-"))
            {
                DeviceUserLanguage = Language.DE;
            }
            else if (lang.Contains("uk-"))
            {
                DeviceUserLanguage = Language.UA;
            }
            else
            {
                DeviceUserLanguage = Language.GB;
            }
        }

        public static ICountry CurrentCountry
        {
            get
            {
                // A stored CountryID wins, and only a user without one falls back to the device
                // country, matched case-insensitively against ISO2. A user whose CountryID is
                // missing from Countries gets null rather than the device country.
                if (CurrentUserViewModel?.User?.CountryID > 0)
                {
                    foreach (var country in Countries)
                    {
                        if (country.ID == CurrentUserViewModel.User.CountryID)
                        {
                            return country;
                        }
                    }
                }
                else if (DeviceUserCountry != null && DeviceUserCountry != "")
                {
                    foreach (var country in Countries)
                    {
                        if (country.ISO2.ToLower().Trim() == DeviceUserCountry.ToLower().Trim())
                        {
                            return country;
                        }
                    }
                }
                return null;
            }
        }

        public static ISchool CurrentSchool { get; set; }

        public static bool IsSchoolAccount
        {
            get
            {
                // Unlike IsPrivateAccount, this requires a positive school ID, not just a school
                // object.
                return (CurrentSchool != null && CurrentSchool.ID > 0);
            }
        }

        public static ClassViewModel CurrentClassViewModel { get; set; }

        public static int StackedClassViewCount { get; set; } = 0;

        public static int StackedUserViewCount { get; set; } = 0;

        public static BookViewModel CurrentBookVM { get => _currentBookVM; set => _currentBookVM = value; }

        /// <summary>
        /// Frame in screen units; CalculateFrame produces it and ChangeSVGRect reads its size.
        /// </summary>
        public class VMRectangle : IVMRectangle
        {
            public VMRectangle(Double x, Double y, Double width, Double height)
            {
                this.X = x;
                this.Y = y;
                this.Width = width;
                this.Height = height;
            }
            public Double X { get; set; }
            public Double Y { get; set; }
            public Double Width { get; set; }
            public Double Height { get; set; }
        }
        public static BookChooserViewModel CurrentBookChooserVM
        {
            get;
            set;
        }

        private static Dictionary<int, BookViewModel> BookViewModelsDict
        {
            get;
            set;
        }

        public static UserViewModel CurrentUserViewModel { get; set; } = new UserViewModel(1, 1);

        public static double ScreenWidth { get; set; } = 0;
        public static double ScreenHeight { get; set; } = 0;

        public static double DeviceWidth { get; set; }
        public static double DeviceHeight { get; set; }

        public static VMRectangle CalculateFrame(double screenX, double screenY, double origScreenX, double origScreenY, VMRectangle origRect)
        {
            // X and width are scaled by the horizontal ratio, Y and height by the vertical one,
            // and each is rounded. A (10, 20, 100, 50) frame laid out for 320×480 becomes (20, 40,
            // 200, 100) on 640×960. Math.Round sends halves to the even number, so 2.5 becomes 2,
            // and a zero original size gives infinity or NaN instead of an exception.
            double scaleX = screenX / origScreenX;
            double scaleY = screenY / origScreenY;
            double x = Math.Round(origRect.X * scaleX);
            double y = Math.Round(origRect.Y * scaleY);
            double width = Math.Round(origRect.Width * scaleX);
            double height = Math.Round(origRect.Height * scaleY);
            return new VMRectangle(x, y, width, height);
        }

        public string ChangeSVGRect(string svgContent, VMRectangle rect)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, LoadXml does not fetch external DTDs or entities that the SVG
            // refers to.
            doc.XmlResolver = null;
            // Malformed content throws an XmlException to the caller.
            doc.LoadXml(svgContent);
            XmlNodeList svgNodes = doc.GetElementsByTagName("svg");
            // Only the first svg element is rewritten, and only attributes that already exist are
            // changed; none are added.
            if (svgNodes != null && svgNodes.Count > 0 && svgNodes[0].Attributes != null)
            {
                foreach (XmlAttribute attr in svgNodes[0].Attributes)
                {
                    // Attribute names are compared exactly as written, including case.
                    if (attr.Name == "x")
                    {
                        attr.Value = "0px";
                    }
                    if (attr.Name == "y")
                    {
                        attr.Value = "0px";
                    }
                    if (attr.Name == "width")
                    {
                        // Rounds with the same half-to-even rule as CalculateFrame and appends a
                        // px suffix.
                        attr.Value = Math.Round(rect.Width).ToString() + "px";
                    }
                    if (attr.Name == "height")
                    {
                        attr.Value = Math.Round(rect.Height).ToString() + "px";
                    }
                    if (attr.Name == "viewbox")
                    {
                        attr.Value = "0 0 " + Math.Round(rect.Width).ToString() + " " + Math.Round(rect.Height).ToString();
                    }
                }
            }
            return doc.OuterXml;
        }

        public virtual void InitStrings()
        {
            // Reloads the shared strings in the signed-in user's instruction language, then
            // publishes the app version and platform to EvdeLixClient.
            StrRestoreSubscriptions = LocalizedString("subs_restore");
            StrSearchPlaceholder = LocalizedString("baseVM_Search");
            StrBack = LocalizedString("baseVM_back");
            StrConnectionWarning = LocalizedString("baseVM_serverIsNotResponding");
            StrWiFiWarning = LocalizedString("baseVM_wifiWarning");
           
            InitVersion();
        }

        public static string StrSearchPlaceholder;
        public static string StrConnectionWarning;
        public static string StrWiFiWarning;
        public static string StrRestoreSubscriptions;
        /// <summary>
        /// Computed during type initialization in the device language, which still holds its GB
        /// default at that point. The localization dictionary loaded then stays cached for later
        /// lookups, and InitStrings later replaces this string.
        /// </summary>
        public static string StrBack = LocalizedString("baseVM_back", (int)DeviceUserLanguage);

        private static List<ILanguage> _languages;
        private static List<ILanguage> _restrictedLanguages;
        private static List<ILanguage> _target_Languages;
        private static Dictionary<int, UserLanguage> _targetLanguageDict;
        /// <summary>
        /// Country lists keyed by instruction language ID.
        /// </summary>
        private static Dictionary<int, List<ICountry>> _countries;

        /// <summary>
        /// Sorted reading levels per language, built from the loaded book sets.
        /// </summary>
        private static Dictionary<Language, List<int>> _languageLevels;

        /// <summary>
        /// Key, then language ID, then the localized text.
        /// </summary>
        private static Dictionary<string, Dictionary<int, string>> _localDict;

        public static string LocalBooksPath { get; set; } = "";

        public static int MaxEmailLength { get; } = 99;

        public static int MaxPasswordLength { get; } = 99;

        /// <summary>
        /// User ID mapped to the UTC time that user's question instructions were first recorded.
        /// </summary>
        static private Dictionary<int, DateTime> _userQInstructions;

        public static List<ILanguage> Languages
        {
            get
            {
                if (_languages == null)
                {
                    _languages = new List<ILanguage>();
                    // Distinct drops enum names that share a value, so each numeric ID appears
                    // once. Titles are the enum names, not localized text.
                    foreach (Language lang in Enum.GetValues(typeof(Language)).Cast<Language>().Distinct())
                    {
                        _languages.Add(new global::Model.Language() { ID = (int)lang, Title = lang.ToString() });
                    }
                }
                return _languages;
            }
        }

        static private List<ILanguage> _targetLanguages
        {
            get
            {
                // An empty list counts as unbuilt, so it is rebuilt on every read until some book
                // set is loaded. The order is fixed (DE, GB, ES, UA), and titles are localized
                // once at build time.
                if (_target_Languages == null || _target_Languages.Count == 0)
                {
                    _target_Languages = new List<ILanguage>();

                    if (BookChooserViewModel.BookChoiceViewModelDictionary.ContainsKey(Language.DE))
                    {
                        _target_Languages.Add(new global::Model.Language() { ID = (int)Language.DE, Title = LocalizedString("german") });
                    }

                    if (BookChooserViewModel.BookChoiceViewModelDictionary.ContainsKey(Language.GB))
                    {
                        _target_Languages.Add(new global::Model.Language() { ID = (int)Language.GB, Title = LocalizedString("english") });
                    }

                    if (BookChooserViewModel.BookChoiceViewModelDictionary.ContainsKey(Language.ES))
                    {
                        _target_Languages.Add(new global::Model.Language() { ID = (int)Language.ES, Title = LocalizedString("spanish") });
                    }

                    if (BookChooserViewModel.BookChoiceViewModelDictionary.ContainsKey(Language.UA))
                    {
                        _target_Languages.Add(new global::Model.Language() { ID = (int)Language.UA, Title = LocalizedString("ukrainian") });
                    }
                }
                return _target_Languages;
            }
        }
        static public List<ILanguage> TargetLanguages
        {
            get
            {
                // Children see only their enabled languages; everyone else sees every language
                // that has books.
                if (CurrentUser != null && CurrentUser.UserEnumType == UserType.Child)
                {
                    return RestrictedTargetLanguages;
                }
                else
                {
                    return _targetLanguages;
                }
            }
        }

        static private List<ILanguage> RestrictedTargetLanguages
        {
            get
            {
                BuildRestrictedTargetLanguages();
                return _restrictedLanguages;
            }
        }

        static private void BuildRestrictedTargetLanguages(bool force = false)
        {
            // Without force, a non-empty list is reused and an empty one is rebuilt on each call.
            // With no user, nothing is built.
            if (force || _restrictedLanguages == null || _restrictedLanguages.Count == 0)
            {
                if (CurrentUser != null)
                {
                    // Clearing the unrestricted list first makes it rebuild, so its titles follow
                    // the current instruction language and newly loaded books count.
                    _target_Languages = null;
                    _restrictedLanguages = new List<ILanguage>();
                    _targetLanguageDict = new Dictionary<int, UserLanguage>();
                    UserLanguageList languages = SQLiteDAC.ReadUserLanguages(CurrentUser as BelveDexUser).Languages;
                    // The outer loop keeps the fixed target order. Disabled user entries are
                    // passed over, and the first enabled entry for each language is used, so a
                    // language enabled twice appears once.
                    foreach (var targetLang in _targetLanguages)
                    {
                        foreach (var userLang in languages)
                        {
                            if (userLang.LanguageID == targetLang.ID)
                            {
                                if (userLang.IsEnabled)
                                {
                                    if (!_targetLanguageDict.ContainsKey(targetLang.ID))
                                    {
                                        var curLang = CurrentLanguage;
                                        _restrictedLanguages.Add(targetLang);
                                        _targetLanguageDict.Add(targetLang.ID, userLang);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        static public void ResetTargetLanguages()
        {
            // Forces a rebuild even when a list exists; the CurrentLanguage setter calls it.
            BuildRestrictedTargetLanguages(true);
        }

        static public Dictionary<int, UserLanguage> TargetLanguageDict
        {
            get
            {
                // Reading TargetLanguages builds the child's dictionary as a side effect. For
                // adults it keeps whatever the last build left, or stays empty.
                if (TargetLanguages != null)
                {
                    //just here to fire BuildRestrictedTargetLanguages()
                }
                if (_targetLanguageDict == null)
                {
                    _targetLanguageDict = new Dictionary<int, UserLanguage>();
                }
                return _targetLanguageDict;
            }
        }

        public void UpdateLocation(ILocationResult newLocation)
        {
            CurrentLocation = newLocation;
        }

        static public List<ICountry> Countries
        {
            get
            {
                // The cache key is the view model's instruction language, so switching language
                // fetches that language's list once.
                var lang = (int)CurrentUserViewModel.InstructionLanguage;
                if (_countries == null)
                {
                    _countries = new Dictionary<int, List<ICountry>>();
                }
                if (!_countries.ContainsKey(lang))
                {
                    LogMessage("_countries doesn't contain key: " + lang, LogVerbosity.Production);
                    LogMessage("get Countries", LogVerbosity.Production);
                    List<ICountry> countries = new EvdeLixClient().GetCountriesByLanguage(lang);
                    // A failed fetch returns an empty list without caching it, so the next read
                    // asks the server again.
                    if (countries == null)
                    {
                        if (_countries == null || !_countries.ContainsKey(lang))
                        {
                            return new List<ICountry>();
                        }
                        else
                        {
                            return _countries[lang];
                        }
                    }
                    if (countries != null && !_countries.ContainsKey(lang))
                    {
                        _countries.Add(lang, countries);
                    }
                }
                if (!_countries.ContainsKey(lang))
                {
                    return (new List<ICountry>());
                }
                else
                {
                    return _countries[lang];
                }

            }
            set
            {
                // The assigned value is ignored; any assignment empties the cache for all
                // languages.
                _countries = null;
            }
        }

        static public string DatabasePath
        {
            get
            {
                return SQLiteDAC.DatabasePath;
            }
        }

        static public string FilePath
        {
            get
            {
                return SQLiteDAC.Filepath;
            }
            set
            {
                SQLiteDAC.Filepath = value;
            }
        }

        static public long AvailableSpace
        {
            get
            {
                // File must be set before this is read.
                return File.AvailableSpace("");
            }
        }


        protected static string HashPassword(string pw)
        {
            return UtilityFunctions.HashPassword(pw);
        }

        static public void SetUser()
        {
            // The stored school is removed first and written back only when the user's memberships
            // include the current school.
            SQLiteDAC.DeleteSchool();
            bool isSchoolFound = false;
            // Children skip the membership search, so isSchoolFound stays false and CurrentSchool
            // is always cleared for them.
            if (CurrentUser.UserEnumType != UserType.Child)
            {
                // CurrentSchool must be set whenever the user has memberships, since the loop
                // reads its ID.
                List<ISchoolUser> schools = CurrentUser.GetSchools();
                if (schools == null || schools.Count == 0)
                {
                    CurrentSchool = null;
                    SQLiteDAC.WriteUser(CurrentUser as BelveDexUser);
                    SQLiteDAC.DeleteSchool();
                }
                else
                {
                    foreach (var schoolUser in schools)
                    {
                        if (schoolUser.SchoolID == CurrentSchool.ID)
                        {
                            isSchoolFound = true;
                            // The membership's token replaces the login token, and the private
                            // account ID becomes int.MinValue, so checks such as PrivateAccountID
                            // > 0 fail for this user.
                            CurrentUser.EncryptedLoginPassword = schoolUser.SecurityToken;
                            CurrentUser.InstitutionID = schoolUser.SchoolID;
                            CurrentUser.PrivateAccountID = int.MinValue;
                            CurrentUser.IsAdmin = schoolUser.IsAdmin;
                            SQLiteDAC.WriteSchool(CurrentSchool as global::Model.School);
                            SQLiteDAC.InsertSchoolSubscription(CurrentSchool.CurrentSubscription as global::Model.SchoolSubscription);
                            SQLiteDAC.WriteUser(CurrentUser as BelveDexUser);
                            break;
                        }
                    }
                }
            }

            if (!isSchoolFound)
            {
                CurrentSchool = null;
            }
            // Written again on every path so the database holds the final token and IDs; the view
            // model and reading level then follow the user.
            SQLiteDAC.WriteUser(CurrentUser as BelveDexUser);
            CurrentUserViewModel.User = CurrentUser;
            CurrentReadingLevel = CurrentUserViewModel.TargetLanguage.ReadingLevel;

            IsNoUserSignedIn = false;

        }

        static public void UserUpdated()
        {
            PublishUser?.Invoke();
        }

        static public void ChangeFilterState()
        {
            FilterStateChanged?.Invoke();
        }

        static public void SyncData(bool isSyncActivity = true)
        {
            // Steps run in a fixed order: recordings, activities, creative books, then answers. An
            // exception in any step skips the rest and is only logged, and Reachability must be
            // set because it is called directly.
            try
            {
                if (Common.Constants.IsRecordingEnabled)
                {
                    if (Reachability.IsOnline())
                    {
                        // Profile recordings are fetched only when the local list of deleted
                        // recordings is not empty.
                        if (SQLiteDAC.DeletedUserRecordings.HashList.Count > 0)
                        {
                            new EvdeLixRecordingClient().GetProfileRecordings(SurrogateUser);
                        }
                    }

                    AVManager.GetAVMgr(FilePath, null, Reachability, null, File);
                }
                if (isSyncActivity)
                {
                    // The acting user falls back from CurrentUser to SurrogateUser to
                    // ReferenceUser; the surrogate argument skips CurrentUser.
                    SyncActivities(Reachability, CurrentUser ?? SurrogateUser ?? ReferenceUser, SurrogateUser ?? ReferenceUser);
                }
                CreativeBookViewModel.SyncCreativeBooks();

                if (Reachability.IsOnline())
                {
                    var list = SQLiteDAC.GetUserAnswersForSync();
                    new EvdeLixClient().SaveUserAnswer(SurrogateUser, list);
                }
            }
            catch (Exception ex)
            {
                LogWriter.LogMessage("SyncData error: " + ex.Message, LogVerbosity.Production);
            }
        }

        static public void SyncActivities(Common.IReachability reachability, IBelvedexUser user = null, IBelvedexUser surrogateUser = null)
        {
            // Runs on the thread pool and returns at once. SyncActivitiesEnded is raised from that
            // thread even when offline, so handlers run off the calling thread.
            Task.Run(() =>
            {
                if (reachability.IsOnline())
                {
                    EvdeLixClient client = new EvdeLixClient();
                    client.SaveActivity(user ?? CurrentUser, null, true, InstallationVM.InstallationID, surrogateUser);
                }

                SyncActivitiesEnded?.Invoke();
            });
        }

        static public void GetSchoolProgress()
        {
            // Both shorter overloads need CurrentSchool set; this one resumes from the last
            // successful download time.
            GetSchoolProgress(SurrogateUser, Reachability, CurrentSchool.ID,_dtSyncDownload);
        }

        public static void GetSchoolProgress(DateTime lastSyncDt)
        {
            GetSchoolProgress(SurrogateUser, Reachability, CurrentSchool.ID, lastSyncDt);
        }
        static public void GetSchoolProgress(IBelvedexUser surrogateUser, Common.IReachability reachability, int schoolId,DateTime lastSyncDt)
        {
            if (reachability.IsOnline())
            {
                var mobClient = new EvdeLixClient();
                var tpl = mobClient.GetSchoolProgress(surrogateUser, schoolId, lastSyncDt);
                // Item1 marks success. Only then is the sync time advanced, to the moment before
                // the rows are applied, and each later item is applied when it is not null.
                if (tpl != null && tpl.Item1)
                {
                    _dtSyncDownload = DateTime.UtcNow;
                    if (tpl.Item4 != null) //recmetadata
                    {
                        foreach (var recD in tpl.Item4)
                        {
                            // Recording metadata is kept for negative page indexes, or for
                            // completed pages above zero. Page 0 entries, incomplete pages and
                            // rows without positive IDs or a title are skipped.
                            if (recD.PageIndex < 0 || (recD.PageIndex > 0 && recD.IsComplete))
                            {
                                if (recD.ID64 > 0 && recD.UserID > 0 && (!String.IsNullOrEmpty(recD.Title)))
                                {
                                    // Deletions from the server remove the local row; any other
                                    // row is inserted or updated.
                                    if (recD.IsDeleted)
                                    {
                                        SQLiteDAC.DeleteRecMetaData(recD);
                                    }
                                    else
                                    {
                                        SQLiteDAC.UpsertRecMetaData(recD);
                                    }
                                }
                            }
                        }
                    }
                    if (tpl.Item5 != null) //userbookprogress
                    {
                        foreach (var up in tpl.Item5) //userbookprogress
                        {
                            SQLiteDAC.UpsertUserBookProgress(up);
                        }
                    }
                    if (tpl.Item6 != null) //creativebooks
                    {

                        foreach (var cr in tpl.Item6)
                        {
                            // Books without a positive 64-bit ID are ignored; the others are
                            // flagged IsUpdatedOnServer before being written.
                            if (cr.ID64 > 0)
                            {
                                if (cr.IsDeleted)
                                {
                                    SQLiteDAC.DeleteCreativeBook(cr);
                                }
                                else
                                {
                                    ((ModelRoot)cr).IsUpdatedOnServer = true;
                                    SQLiteDAC.WriteCreativeBook(cr);
                                }
                            }
                        }
                    }
                    if (tpl.Item7 != null) //user answer
                    {
                        foreach (var ua in tpl.Item7)
                        {
                            SQLiteDAC.WriteUserAnswer(ua);

                        }
                    }
                }
            }
        }

        static public IBelvedexUser UpdateFromServer(BelveDexUser localUser, BelveDexUser remoteUser)
        {
            LogMessage("token in DB: " + (localUser?.EncryptedLoginPassword != null ? "present" : "none"), LogVerbosity.Verbose);
            // The server copy replaces the stored user when there is none, when the stored one has
            // a negative ID, or when the server's LastUpdatedDT is more than 3 seconds newer;
            // otherwise only the token is updated. With local 12:00:00 and remote 12:00:02 only
            // the token changes, while remote 12:00:04 overwrites the row.
            if (localUser == null || localUser.ID < 0 || remoteUser.LastUpdatedDT > localUser.LastUpdatedDT.AddSeconds(3))
            {
                LogMessage("writing user ", LogVerbosity.Production);
                SQLiteDAC.WriteUser(remoteUser);
            }
            else
            {
                LogMessage("writing token ", LogVerbosity.Production);

                SQLiteDAC.UpdateToken(remoteUser);
            }

            // The user is read back from the database so both paths yield the stored record, and
            // the server's languages are then copied onto it; remoteUser must not be null.
            CurrentUserViewModel.User = SQLiteDAC.ReadUser(remoteUser);

            ((BelveDexUser)CurrentUserViewModel.User).Languages = remoteUser.Languages;


            return CurrentUserViewModel.User;
        }


        static public Dictionary<Language, List<int>> LanguageLevels
        {
            get
            {

                // Rebuilt on each read while fewer than three languages are cached, so the map
                // keeps refreshing until books for at least three languages have loaded.
                if (_languageLevels == null || _languageLevels.Count < 3)
                {
                    Dictionary<Language, List<int>> languageLevels = new Dictionary<Language, List<int>>();

                    ConcurrentDictionary<Language, ConcurrentDictionary<int, ConcurrentDictionary<int, BookChoiceViewModel>>> dict = BookChooserViewModel.BookChoiceViewModelDictionary;
                    foreach (Language lang in Enum.GetValues(typeof(Language)).Cast<Language>().Distinct())
                    {
                        if (dict.ContainsKey(lang))
                        {
                            List<int> levels = new List<int>();
                            foreach (int level in dict[lang].Keys.ToList())
                            {
                                // Only levels 0 to 99 count, and they are sorted: book keys {3,
                                // 150, 0, -1, 1} give [0, 1, 3].
                                if (level < 100 && level > -1)
                                {
                                    levels.Add(level);
                                }
                            }
                            levels.Sort();
                            languageLevels.Add(lang, levels);
                        }
                    }
                    _languageLevels = languageLevels;
                }
                return _languageLevels;
            }
        }

        static public List<int> LevelsForLanguage(Language lang)
        {
            // A language whose list is empty gets [0]. A language without books gets [0] for DE
            // and UA and [1] for any other. CurrentLanguageLevels applies the same defaults but
            // returns an empty list as it is.
            if (LanguageLevels.ContainsKey(lang))
            {
                List<int> sortedLevels = LanguageLevels[lang];
                if (sortedLevels.Count > 0)
                {
                    return sortedLevels;
                }
                else
                {
                    return new List<int>() { 0 };
                }
            }
            else
            {
                switch (lang)
                {
                    case Language.DE:
                    case Language.UA:
                        return new List<int>() { 0 };

                    default:
                        return new List<int>() { 1 };
                }
            }
        }

        public static Common.IUserViewModel NewStudent { get; set; }

        static public List<int> CurrentLanguageLevels
        {
            get
            {
                if (LanguageLevels.ContainsKey(CurrentLanguage))
                {
                    return LanguageLevels[CurrentLanguage];
                }
                else
                {
                    switch (CurrentLanguage)
                    {
                        case Language.DE:
                        case Language.UA:
                            return new List<int>() { 0 };

                        default:
                            return new List<int>() { 1 };

                    }
                }


            }
        }

        static private Dictionary<string, Dictionary<int, string>> LocalDict
        {
            get
            {
                if (_localDict == null)
                {
                    // Loaded once, in the instruction language of whoever is set at first use, and
                    // never reset here; LocalizedString then picks the text by language ID within
                    // it.
                    _localDict = LocalizationHelper.GetDictionary(CurrentUser != null ? (Language)CurrentUser.InstructionLanguageID : DeviceUserLanguage);
                }
                return _localDict;
            }
        }

        static private Dictionary<string, Dictionary<string, Dictionary<string, string>>> ThemesDict
        {
            get; set;
        } = ThemeHelper.GetDictionary();

        /// <summary>
        /// Android names the drawable by the file's name without its folder and extension, in lower
        /// case as Android's resource names are. iOS strips the extension and prefixes V1 icons.
        /// Any other platform throws, and an unknown key or theme throws as well.
        /// </summary>
        static public string GetIcon(string key, string theme = "V1")
        {
            if (Settings.Platform == Platform.Android)
            {
                return Path.GetFileNameWithoutExtension(ThemesDict[ThemeHelper.icons][key][theme]).ToLower();
            }
            else if (Settings.Platform == Platform.iOS)
            {
                string name = Path.GetFileNameWithoutExtension(ThemesDict[ThemeHelper.icons][key][theme]);
                if (theme == "V1")
                {
                    name = "iconsfirst_" + name;
                }
                return name;
            }
            else
            {
                throw new Exception("Invalid platform");
            }
        }

        static public string GetColor(string key, string theme = "V1")
        {
            // An unknown key or theme throws KeyNotFoundException.
            return ThemesDict[ThemeHelper.colors][key][theme];
        }
        static private string _lang = "en-US";

        static public System.Globalization.CultureInfo CurrentCulture
        {
            get
            {
                // Instruction languages not listed here leave _lang unchanged, so the culture is
                // the one from the previous call or en-US. CurrentUser must be set.
                if (CurrentUser.InstructionLanguageID == (int)Language.RU)
                {
                    _lang = "ru";
                }
                else if (CurrentUser.InstructionLanguageID == (int)Language.ES)
                {
                    _lang = "es-ES";
                }
                else if (CurrentUser.InstructionLanguageID == (int)Language.DE)
                {
                    _lang = "de-DE";
                }
                else if (CurrentUser.InstructionLanguageID == (int)Language.GB)
                {
                    _lang = "en-US";
                }
                else if (CurrentUser.InstructionLanguageID == (int)Language.UA)
                {
                    _lang = "uk-UA";
                }

                return new System.Globalization.CultureInfo(_lang);
            }
        }

        static public void ChangeInstructionsLang()
        {
            // Steps through en-US, ru, es-ES, de-DE, uk-UA and back to en-US, starting from the
            // culture CurrentCulture last computed. Any other _lang changes nothing, but the user
            // is still saved.
            if (_lang == "en-US")
            {
                _lang = "ru";
                CurrentUser.InstructionLanguageID = (int)Language.RU;
            }
            else if (_lang == "ru")
            {
                _lang = "es-ES";
                CurrentUser.InstructionLanguageID = (int)Language.ES;
            }
            else if (_lang == "es-ES")
            {
                _lang = "de-DE";
                CurrentUser.InstructionLanguageID = (int)Language.DE;
            }
            else if (_lang == "de-DE")
            {
                _lang = "uk-UA";
                CurrentUser.InstructionLanguageID = (int)Language.UA;

            }
            else if (_lang == "uk-UA")
            {
                _lang = "en-US";
                CurrentUser.InstructionLanguageID = (int)Language.GB;

            }

            CurrentUserViewModel.Save(true);
        }

        static private bool _isNoUserSignedIn = false;

        static public bool IsNoUserSignedIn
        {
            get
            {
                return _isNoUserSignedIn;
            }
            set
            {
                _isNoUserSignedIn = value;
            }
        }

        static public string LocalizedString(string key)
        {
            // Falls back to the device language when no user is set or signed in, when the user's
            // ID is not positive, or when no instruction language is set.
            if (CurrentUser == null || IsNoUserSignedIn || CurrentUser.ID < 1 || CurrentUser.InstructionLanguageID < 1)
            {
                return LocalizedString(key, (int)DeviceUserLanguage);
            }
            return LocalizedString(key, CurrentUser.InstructionLanguageID);
        }
        static public int CurrentInstructionLanguageID
        {
            get
            {
                // Same fallbacks as LocalizedString(key); a CurrentUser must exist unless
                // IsNoUserSignedIn is true.
                if (IsNoUserSignedIn || CurrentUser.ID < 1 || CurrentUser.InstructionLanguageID < 1)
                {
                    return (int)DeviceUserLanguage;
                }
                return CurrentUser.InstructionLanguageID;
            }
        }
        static public string LocalizedString(string key, int lang)
        {
            try
            {
                // Negative IDs become 1. A missing key, language or text returns the key itself,
                // so a missing translation shows the key; lookup errors are logged with the key
                // and language and rethrown.
                if (lang < 0)
                {
                    lang = 1;
                }
                if (LocalDict.ContainsKey(key) && LocalDict[key] != null)
                {
                    if (LocalDict[key].ContainsKey(lang))
                    {
                        if (LocalDict[key][lang] != null)
                        {
                            return LocalDict[key][lang];
                        }
                    }
                }
                return key;
            }
            catch
            {
                LogMessage("LocalizedString error " + "key: " + key + ", lang: " + lang, LogVerbosity.Production);

                throw;
            }
        }

        public static void LogMessage(string message, LogVerbosity verbosity = LogVerbosity.Production)
        {
            LogWriter.LogMessage(message, verbosity);
        }


        static private Common.Enums.SetAccountResult SetPrivate()
        {
            // Switching to private drops the stored school, rewrites the user and the client's
            // private users, clears CurrentSchool and reports Success.
            SQLiteDAC.DeleteSchool();
            SQLiteDAC.WriteUser(CurrentUser as BelveDexUser);
            EvdeLixClient.WritePrivateUsers();
            CurrentSchool = null;
            return SetAccountResult.Success;
        }

        static public Common.Enums.SetAccountResult SetSchoolAccount(Common.ISchoolUser account, string code = "", string encLoginPW="")
        {
            // Starts as -1 cast to the enum and stays so when no membership matches the school or
            // the matching one has status NotAcceptedTC.
            SetAccountResult result = (SetAccountResult)(-1);
            ((BelveDexUser)CurrentUser).Schools.Clear();
            if (account == null)
            {
                return SetPrivate();
            }
            else
            {
                // The server selects the account. The school it stored is then read back from
                // SQLite, and subscriptions and book lists refresh before the reply is examined.
                var tpl = new EvdeLixClient().SelectAccount(CurrentUser, code, CurrentSchool, account, encLoginPW);

                CurrentSchool = SQLiteDAC.ReadSchool();
                RefreshUserSubscriptionsByLanguage();
                BookChooserViewModel.InvokeBooksChanged();
                var user = tpl?.Item1;
                if (tpl?.Item2 != null)
                {
                    CurrentSchool = tpl.Item2;
                    // A returned user with a positive ID becomes the current user. A negative
                    // InstitutionID makes the account private; otherwise the membership for that
                    // institution supplies CurrentSchool when the ID differs.
                    if (user != null && user.ID > 0)
                    {
                        CurrentUser = user;
                        if (user.InstitutionID < 0)
                        {
                            CurrentSchool = null;
                        }
                        else
                        {
                            user.PrivateAccountID = -1;
                            foreach (SchoolUser schUser in user.GetSchools())
                            {
                                if (schUser.SchoolID == user.InstitutionID)
                                {
                                    if (CurrentSchool == null || CurrentSchool.ID != schUser.School.ID)
                                    {
                                        CurrentSchool = schUser.School;
                                    }
                                }
                            }
                        }

                        // SetUser checks the membership against CurrentSchool and persists the
                        // user and school.
                        SetUser();
                        CurrentUserViewModel.User = CurrentUser;
                        CurrentReadingLevel = CurrentUserViewModel.TargetLanguage.ReadingLevel;
                        IsNoUserSignedIn = false;
                    }

                    if (((BelveDexUser)CurrentUser).Schools != null && ((BelveDexUser)CurrentUser).Schools.Count > 0)
                    {
                        foreach (SchoolUser schUser in ((BelveDexUser)CurrentUser).Schools)
                        {
                            if (schUser.SchoolID == CurrentSchool.ID)
                            {
                                Common.LogWriter.LogMessage("Set school status: " + schUser.Status, LogVerbosity.Production);
                                // FullyOperational gives Success, NotAcceptedTC leaves -1, and any
                                // other status gives NonSpecificFailure.
                                if (schUser.Status == (int)Common.Enums.SchoolUserStatus.FullyOperational)
                                {
                                    result = SetAccountResult.Success;
                                }
                                else if (schUser.Status != (int)Common.Enums.SchoolUserStatus.NotAcceptedTC)
                                {
                                    result = SetAccountResult.NonSpecificFailure;
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        static public Common.Enums.LoginResponse CheckSchoolStatusStatic(bool IsFirstSignIn = false)
        {
            // The stored school drives the answer. A negative ID means no school has been chosen
            // yet, and the user is asked to create or select one depending on whether memberships
            // exist.
            CurrentSchool = SQLiteDAC.ReadSchool();
            List<ISchoolUser> schoolUsers = CurrentUser.GetSchools();
            if (CurrentSchool != null && CurrentSchool.ID < 0)
            {
                if (schoolUsers.Count == 0)
                {
                    return Common.Enums.LoginResponse.CreateSchoolOrSelectPrivate;
                }
                else
                {
                    return Common.Enums.LoginResponse.SelectSchoolOrPrivate;
                }
            }
            else if (IsFirstSignIn && schoolUsers.Count > 0)
            {
                // On first sign-in with memberships, a school named "Holder" is stored and the
                // user must select one.
                CurrentSchool = new global::Model.School() { SchoolName = "Holder" };
                SQLiteDAC.WriteSchool(CurrentSchool as global::Model.School);
                return Common.Enums.LoginResponse.SelectSchoolOrPrivate;
            }
            else if (CurrentSchool != null && CurrentSchool.ID > 0)
            {
                // A stored school with a positive ID needs a matching membership, whose token
                // becomes the login token; without one, the user must select again.
                bool bFound = false;
                foreach (ISchoolUser schoolUser in schoolUsers)
                {
                    if (schoolUser.SchoolID == CurrentSchool.ID)
                    {
                        CurrentUser.EncryptedLoginPassword = schoolUser.SecurityToken;
                        bFound = true;
                        break;
                    }
                }
                if (!bFound)
                {
                    return Common.Enums.LoginResponse.SelectSchoolOrPrivate;
                }
            }

            else if (CurrentUser.IsAmbiguous)
            {
                // With no stored school and no first sign-in, an ambiguous user must choose.
                return Common.Enums.LoginResponse.SelectSchoolOrPrivate;
            }

            // The re-enrolment status is checked only after the school checks pass, and the user
            // is saved before returning it.
            if (CurrentUser.Status == (int)Common.Enums.UserStatus.MustReenroll)
            {
                SQLiteDAC.WriteUser((BelveDexUser)CurrentUser);
                return Common.Enums.LoginResponse.MustReenroll;
            }
            return Common.Enums.LoginResponse.Success;
        }

        public Common.Enums.LoginResponse CheckSchoolStatus(bool IsFirstSignIn = false)
        {

            // Same decisions as CheckSchoolStatusStatic, except that the server user is merged
            // through UpdateFromServer before the re-enrolment check.
            CurrentSchool = SQLiteDAC.ReadSchool();
            List<ISchoolUser> schoolUsers = CurrentUser.GetSchools();
            if (CurrentSchool != null && CurrentSchool.ID < 0)
            {
                if (schoolUsers.Count == 0)
                {
                    return Common.Enums.LoginResponse.CreateSchoolOrSelectPrivate;
                }
                else
                {
                    return Common.Enums.LoginResponse.SelectSchoolOrPrivate;
                }
            }
            else if (IsFirstSignIn && schoolUsers.Count > 0)
            {
                CurrentSchool = new global::Model.School() { SchoolName = "Holder" };
                SQLiteDAC.WriteSchool(CurrentSchool as global::Model.School);
                return Common.Enums.LoginResponse.SelectSchoolOrPrivate;
            }
            else if (CurrentSchool != null && CurrentSchool.ID > 0)
            {
                bool bFound = false;
                foreach (ISchoolUser schoolUser in schoolUsers)
                {
                    if (schoolUser.SchoolID == CurrentSchool.ID)
                    {
                        CurrentUser.EncryptedLoginPassword = schoolUser.SecurityToken;
                        bFound = true;
                        break;
                    }
                }
                if (!bFound)
                {
                    return Common.Enums.LoginResponse.SelectSchoolOrPrivate;
                }
            }

            else if (CurrentUser.IsAmbiguous)
            {
                return Common.Enums.LoginResponse.SelectSchoolOrPrivate;
            }

            UpdateFromServer();
            if (CurrentUser.Status == (int)Common.Enums.UserStatus.MustReenroll)
            {
                SQLiteDAC.WriteUser((BelveDexUser)CurrentUser);
                return Common.Enums.LoginResponse.MustReenroll;
            }
            return Common.Enums.LoginResponse.Success;
        }

        public void UpdateFromServer()
        {
            // The local row is found by email and merged with the in-memory server copy;
            // CurrentUser and the view model then hold the merged record.
            CurrentUser = UpdateFromServer(SQLiteDAC.ReadUser(CurrentUser.Email), CurrentUser as BelveDexUser);
            CurrentUserViewModel.User = CurrentUser;
            CurrentReadingLevel = CurrentUserViewModel.TargetLanguage.ReadingLevel;
        }

        public static void SaveLog()
        {
            // Stores a crash record holding only the UTC time; IsCrashLog reads it back.
            SQLiteDAC.WriteLog(new DeviceLog() { CrashDT = DateTime.UtcNow });
        }

        public static void SendLog()
        {
            try
            {
                InitVersion();
                // Sends the log that IsCrashLog last loaded, so IsCrashLog must be read first. On
                // success the stored log is deleted and CrashLog cleared; on any exception nothing
                // is deleted and the error is dropped.
                new EvdeLixClient().SendLog(CurrentUser, CrashLog as DeviceLog,int.MinValue);
                SQLiteDAC.DeleteDeviceLog();
                CrashLog = null;
            }
            catch (Exception)
            {
            }
        }

        public static void SendLogAsync()
        {
            // Runs SendLog on a new thread and returns at once.
            var t = new Thread(async () => {


                SendLog();

            });
            t.Start();
        }

        public static void SendLog(DeviceLog log)
        {
            try
            {
                InitVersion();
                // Sends the given log without deleting anything; the sender falls back from
                // CurrentUser to SurrogateUser.
                new EvdeLixClient().SendLog(CurrentUser  ?? SurrogateUser, log, int.MinValue);
            }
            catch (Exception)
            {
            }
        }

        public static IDeviceLog CrashLog { get; set; }

        public static bool IsCrashLog
        {
            get
            {
                // Reading this property reloads CrashLog from the database as a side effect.
                CrashLog = SQLiteDAC.ReadDeviceLog();
                return CrashLog != null;
            }
        }

        public static List<AccountLanguage> AccountLanguages { get; set; }

        static public void InitVersion()
        {

            // Copies the app version and platform from Settings into the client's static fields;
            // the log senders call it first.
            EvdeLixClient.Version = Settings.Version;
            EvdeLixClient.Platform = Settings.Platform;
        }


        /// <summary>
        /// Updated by Interact; the monitoring loop compares it with the current time.
        /// </summary>
        static private DateTime _lastInteractionTime = DateTime.Now;

        static public void Interact()
        {
            _lastInteractionTime = DateTime.Now;
        }

        static private bool _isInteractionMonitored = false;

        static public void StartInteractionMonitoring()
        {
            LogWriter.LogMessage("StartInteractionMonitoring", LogVerbosity.System);
            Task.Run(() =>
            {
                // A start while a loop is already running ends at once, so only one loop checks
                // for inactivity.
                if (_isInteractionMonitored)
                {
                    return;
                }
                Interact();
                _isInteractionMonitored = true;
                while (_isInteractionMonitored)
                {
                    // After 480 seconds (8 minutes) without Interact, InactiveSignout fires. It
                    // keeps firing on each 10-second check until Interact is called or monitoring
                    // stops.
                    if (DateTime.Now > _lastInteractionTime.AddSeconds(480))
                    {
                        LogWriter.LogMessage("InactiveSignout " + _lastInteractionTime.ToLongTimeString(), LogVerbosity.System);
                        InactiveSignout?.Invoke();
                    }
                    Thread.Sleep(10000);
                }

            });
        }

        static public void StopInteractionMonitoring()
        {
            LogWriter.LogMessage("STOP InteractionMonitoring", LogVerbosity.System);
            // The loop sees the cleared flag on its next pass, up to 10 seconds later.
            _isInteractionMonitored = false;
        }

        static private bool _classesFilterState = false;

        static public bool ClassesFilterState
        {
            get
            {
                return _classesFilterState;
            }
            set
            {
                // Turning the classes filter on turns the teachers filter off; every assignment
                // raises FilterStateChanged.
                _classesFilterState = value;
                if (_classesFilterState)
                {
                    _teachersFilterState = false;
                }
                ChangeFilterState();
            }
        }

        static private bool _teachersFilterState = false;

        static public bool TeachersFilterState
        {
            get
            {
                return _teachersFilterState;
            }
            set
            {
                _teachersFilterState = value;
                // Mirrors ClassesFilterState: turning teachers on turns classes off.
                if (_teachersFilterState)
                {
                    _classesFilterState = false;
                }
                ChangeFilterState();
            }
        }

        /// <summary>
        /// A set of selected IDs for each filter type; the int value is always -1 and only the keys
        /// matter.
        /// </summary>
        static private Dictionary<Filters, Dictionary<int, int>> Filters { get; set; } = new Dictionary<Filters, Dictionary<int, int>>();

        static public void AddFilter(Filters filterType, int iD)
        {
            // Adding an ID that is already present changes nothing but still raises
            // FilterStateChanged. RemoveFilter likewise raises it even when nothing was removed.
            if (!Filters.ContainsKey(filterType))
            {
                Filters.Add(filterType, new Dictionary<int, int>());
            }
            if (!Filters[filterType].ContainsKey(iD))
            {
                Filters[filterType].Add(iD, -1);
            }
            ChangeFilterState();
        }
        static public void RemoveFilter(Filters filterType, int iD)
        {
            if (Filters.ContainsKey(filterType) && Filters[filterType].ContainsKey(iD))
            {
                Filters[filterType].Remove(iD);
            }
            ChangeFilterState();
        }

        static public bool DoesFilterExist(Filters filterType, int iD)
        {
            if (Filters.ContainsKey(filterType) && Filters[filterType].ContainsKey(iD))
            {
                return true;
            }
            return false;
        }

        static public void ClearFilters()
        {

            // Clears the selections and both states without raising FilterStateChanged.
            Filters.Clear();

            _teachersFilterState = false;
            _classesFilterState = false;
        }

        static public void FilterToggledOn(Filters filterType, int iD)
        {

            if (!Filters.ContainsKey(filterType))
            {
                Filters.Add(filterType, new Dictionary<int, int>());
            }
            // The ID is added only when the type has no selections, so turning a filter on keeps
            // an existing selection. For Teachers or Classes the matching state is then set, which
            // turns the other off and raises the event; other types only get an entry.
            if (!Filters[filterType].ContainsKey(iD) && Filters[filterType].Count == 0)
            {
                Filters[filterType].Add(iD, -1);
            }

            if (filterType == Common.Enums.Filters.Teachers)
            {
                TeachersFilterState = true;
            }
            else if (filterType == Common.Enums.Filters.Classes)
            {
                ClassesFilterState = true;
            }
        }

        static public Dictionary<int, int> GetClassesFilters()
        {
            // Null unless the classes filter is on and has an entry.
            if (ClassesFilterState && Filters.ContainsKey(Common.Enums.Filters.Classes))
            {
                return Filters[Common.Enums.Filters.Classes];
            }
            return null;
        }

        static public Dictionary<int, int> GetTeachersFilters()
        {
            if (TeachersFilterState && Filters.ContainsKey(Common.Enums.Filters.Teachers))
            {
                return Filters[Common.Enums.Filters.Teachers];
            }
            return null;
        }

        static public Dictionary<int, int> GetClassesFiltersForChildren()
        {
            // Class selections win. Otherwise an active teacher filter is turned into classes by
            // the server; with neither, the result is null.
            if (GetClassesFilters() != null)
            {
                return GetClassesFilters();
            }
            if (_teachersFilterState)
            {
                return new EvdeLixClient().GetTeacherClassesFilters(GetTeachersFilters());
            }
            return null;
        }

        public int NumberOfClassStudents
        {
            get
            {
                int iCount = 0;
                // Counts children among the stored class members, only for school accounts;
                // private accounts get 0.
                if (CurrentSchool != null && CurrentSchool.ID > 0)
                {
                    foreach (var ch in SQLiteDAC.ReadClassMembers())
                    {

                        if (ch.UserType == (int)UserType.Child)
                        {
                            iCount = iCount + 1;
                        }
                    }
                }
                return iCount;
            }
        }
        public int NumberOfClassTeachers
        {
            get
            {
                int iCount = 0;
                if (CurrentSchool != null && CurrentSchool.ID > 0)
                {
                    foreach (var ch in SQLiteDAC.ReadClassMembers())
                    {

                        if (ch.UserType == (int)UserType.Teacher)
                        {
                            iCount = iCount + 1;
                        }
                    }
                }
                return iCount;
            }
        }
   
        public int ChildrenCount
        {
            get
            {
                // Asks the client on every read; nothing is cached.
                return new EvdeLixClient().GetChildrenCount();
            }
        }
        public static void CloseDB()
        {
            new EvdeLixClient().CloseDB();
        }

        public static bool HasCurrentUserSeenQuestionInstructions()
        {
            if (_userQInstructions == null)
            {
                _userQInstructions = new Dictionary<int, DateTime>();
            }
            // Returns false on the first call for a user ID and records the time, so the
            // instructions show once per user for the life of the process. CurrentUser must be
            // set.
            var seesInstructions = _userQInstructions.ContainsKey(CurrentUser.ID);
            if (!seesInstructions)
            {
                _userQInstructions.Add(CurrentUser.ID, DateTime.UtcNow);
            }
            return seesInstructions;
        }

        public static bool IsReview { get; set; } = false;
    }
}
