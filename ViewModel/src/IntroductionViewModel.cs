/*
 * Keeps static state for the introduction screens: whether the user has children, the title of
 * intro step four, and the user's login history. Init works out the children flag from the mentor
 * notification status and picks the step-four title from the account type and the free school
 * trial. HasChildren and CreateChildText run Init again on every read. The login-window properties
 * compare UserLastLoggedInDT with the current UTC time, and HasChildIntroBeenShown combines them
 * with UserLoggedInCount for child users.
 */
using System;
using Model;
using Common;
using MobileDAL;

namespace ViewModel
{
    public class IntroductionViewModel : BaseViewModel
    {
        #region Members
        public static int UserLastLoggedIn { get; set; } = -1;
        public static int UserLoggedInCount { get; set; } = 0;
        public static DateTime UserLastLoggedInDT { get; set; } = DateTime.MinValue;
        /// <summary>
        /// Cached result of the last Init; it starts true, so HasChildrenOrIsNotAdmin reads true
        /// before Init has ever run.
        /// </summary>
        public static bool _hasChildren = true;
        /// <summary>
        /// Step-four title chosen by Init; it stays empty until Init or the CreateChildText setter
        /// runs.
        /// </summary>
        static string _intro4Txt = "";
        public static bool HasModalBeenShown = false;
        public static bool IsChildIntroShown = false;
        #endregion

        #region Constructor
        public IntroductionViewModel()
        {
        }
        #endregion

        #region Methods
        public static void Init()
        {
            // Any notification status other than No_Child counts as having children.
            _hasChildren = ((MentorNotificationViewModel.NotificationStatus) != Enums.MentorNotificationResult.No_Child);
            string intro4Txt = "";
            if (IsPrivateAccount)
            {
                // Example: a private account whose admin user has no children gets the private
                // title, while a non-admin gets the with-children title either way.
                intro4Txt = _hasChildren || !CurrentUser.IsAdmin ? LocalizedString("introduction_withChildrenStep4Title") : LocalizedString("introduction_privateStep4Title");
            }
            else if (ShowFreeSchoolTrial)
            {
                intro4Txt = LocalizedString("introduction_schoolsStep4bTitle");
            }
            else
            {
                intro4Txt = LocalizedString("introduction_schoolsStep4cTitle");
            }
            _intro4Txt = intro4Txt;
        }

        public static string FreeSchoolTrialSuccess
        {
            get
            {
                string message = LocalizedString("introductionVM_FreeSchoolTrialActive");
                return message;               
            }
        }

        public static bool HasChildren
        {
            get 
            {
                // Because Init runs on every read, a value passed to the setter lasts only until
                // the next get.
                Init();
                return _hasChildren;
            }
            set
            {
                _hasChildren = value;
            }
        }

        public static bool ShouldDisplayFreeSchoolTrial
        {
            get { return ShowFreeSchoolTrial; }
        }

        public static bool HasChildrenOrIsNotAdmin
        {
            // Unlike HasChildren, this reads the cached flag without running Init, so it reflects
            // the last Init or setter call.
            get { return _hasChildren || !CurrentUser.IsAdmin; }
            set { _hasChildren = value; }
        }

        public static string CreateChildText
        {
            get 
            {
                // As with HasChildren, each read recomputes the text and replaces any value that
                // was set.
                Init();
                return _intro4Txt;
            }
            set
            {
                _intro4Txt = value;
            }
        }

        /// <summary>
        /// Initiate the free trial for 30 days and check whether access code is active.
        /// </summary>
        public static bool Init30DayFreeSchoolTrial()
        {
            new EvdeLixClient().Init30DayFreeSchoolTrial(CurrentUser, CurrentSchool);

            // The school's subscriptions are reloaded from the local database after the server
            // call, before the level and the active check use them.
            CurrentSchool.Subscriptions = SQLiteDAC.ReadSchoolSubscriptions(CurrentSchool.ID);
            BookChooserViewModel.InitLevel();
            return IsSchoolSubscriptionActive();
        }
        #endregion

        #region User Login History Properties
        public static bool UserLoggedInEver
        { 
            get
            {
                // The default MinValue, or anything up to a year after it, counts as never logged
                // in.
                return UserLastLoggedInDT > DateTime.MinValue.AddYears(1);
            }
        }

        public static bool UserLoggedInLast3Days
        {
            get
            {
                // DateTime comparison ignores Kind, so UserLastLoggedInDT must hold a UTC time for
                // this window to be three days; a local time would shift it by the UTC offset.
                return UserLastLoggedInDT > DateTime.UtcNow.AddDays(-3);
            }
        }

        public static bool UserLoggedInLast7Days
        {
            get
            {
                return UserLastLoggedInDT > DateTime.UtcNow.AddDays(-7);
            }
        }

        public static bool UserLoggedInLast2Weeks
        {
            get
            {
                return UserLastLoggedInDT > DateTime.UtcNow.AddDays(-14);
            }
        }

        public static bool UserLoggedInLast2Months
        {
            get
            {
                // 56 days is eight weeks.
                return UserLastLoggedInDT > DateTime.UtcNow.AddDays(-56);
            }
        }

        public static bool UserLoggedInLast4Weeks
        {
            get
            {
                return UserLastLoggedInDT > DateTime.UtcNow.AddDays(-28);
            }
        }

        public static bool HasChildIntroBeenShown
        {
            get
            {
                bool hasChildOrAdmin = false;
                if (CurrentUser != null && CurrentUser.UserEnumType == Common.Enums.UserType.Child)
                {
                    // Example: a child with one login five days ago gets true (outside 3 days);
                    // with three logins, the last ten days ago, gets false (inside 14 days); with
                    // the default MinValue gets true.
                    if (!UserLoggedInEver || ((UserLoggedInCount == 1) && !UserLoggedInLast3Days) || ((UserLoggedInCount > 1) && !UserLoggedInLast2Weeks))
                    {
                        hasChildOrAdmin = true;
                    }
                }
                return hasChildOrAdmin;
            }
        }
        #endregion
    }
}
