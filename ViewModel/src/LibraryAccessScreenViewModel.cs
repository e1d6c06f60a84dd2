/*
 * Builds the display strings and button color for a screen showing the user's institution and its
 * subscription state. The constructor runs Init, which reads CurrentUser, PartnerSubscription,
 * PartnerWaitingList and the instruction language from the base class and fills the public fields.
 * With a subscription, the status shows its end date. Without one, the status says there is none,
 * and a waiting list replaces it with the queue position and a rounded wait time.
 */
using System;
using Common;
using Model;

namespace ViewModel
{
    public class LibraryAccessScreenViewModel : BaseViewModel
    {
        /// <summary>
        /// Instruction language ID that switches to the separate keys for counts of 2 to 4 days or
        /// hours.
        /// </summary>
        private const int RussianLanguageID = 4;

        public LibraryAccessScreenViewModel()
            : base()
        {
            Init();        
        }


        #region local properties

        /// <summary>
        /// Screen title
        /// </summary>
        public string StrTitle;

        /// <summary>
        /// Name of the user's institution
        /// </summary>
        public string StrLibraryName;

        /// <summary>
        /// Subscription or waiting list status
        /// </summary>
        public string StrLibraryStatus;

        /// <summary>
        /// String on Continue button.
        /// </summary>
        public string StrBtnContinue;

        /// <summary>
        /// Gets the blue or red constant from Colors; like StrBtnContinue it stays null when there
        /// is neither a subscription nor a waiting list.
        /// </summary>
        public string ColorContinueButton;

        #endregion

        public void Init()
        {
            StrTitle = LocalizedString("subChooserVM_PartnerTitle");

            // Throws InvalidCastException if the current user is not a BelveDexUser.
            var user = (BelveDexUser)CurrentUser;
            StrLibraryName = user.InstitutionName;

            if (PartnerSubscription == null)
            {
                StrLibraryStatus = LocalizedString("subChooserVM_NoSchoolSubs");

                if (PartnerWaitingList != null)
                {
                    int days, hrs;
                    string time, localizedTemplate;
                    // Duration() makes the wait absolute, so a negative span still gives
                    // nonnegative parts. Minutes of 30 or more round up an hour, and 18 or more
                    // hours round up a day: 2 days 17 h 40 min gives hrs 18, then 3 days and 0
                    // hours.
                    days = PartnerWaitingList.EstimatedWaitTime.Duration().Days;
                    hrs = PartnerWaitingList.EstimatedWaitTime.Duration().Hours;

                    if (PartnerWaitingList.EstimatedWaitTime.Duration().Minutes >= 30)
                    {
                        hrs++;
                    }

                    if (hrs >= 18)
                    {
                        days++;
                        hrs = 0;
                    }

                    // Zero days gives an empty string so that an hours part can stand alone.
                    time = days == 1 ? days + " " + LocalizedString("day") : days == 0 ? string.Empty : days + " " + LocalizedString("days");
                    if (days > 1 && days < 5 && CurrentInstructionLanguageID == RussianLanguageID)
                    {
                        time = days + " " + LocalizedString("russianCoupleDays");
                    }

                    if (hrs > 0)
                    {
                        string hoursText = hrs == 1 ? hrs + " " + LocalizedString("hour") : hrs + " " + LocalizedString("hours");

                        if (hrs > 1 && hrs < 5 && CurrentInstructionLanguageID == RussianLanguageID)
                        {
                            hoursText = hrs + " " + LocalizedString("russianCoupleHours");
                        }

                        // A space is added only when there is a day part, giving text like "3 days
                        // 2 hours".
                        time = (string.IsNullOrEmpty(time) ? string.Empty : time + " ") + hoursText;
                    }

                    // A wait under 30 minutes rounds to zero days and zero hours, so it is shown
                    // as one hour instead of an empty time.
                    if (days == 0 && hrs == 0)
                    {
                        time = 1 + " " + LocalizedString("hour");
                    }

                    localizedTemplate = LocalizedString("subChooserVM_PartnerWaitList");
                    // The template receives the queue position as {0} and the time text as {1}.
                    StrLibraryStatus = string.Format(localizedTemplate, PartnerWaitingList.WaitListPosition, time);
                    StrBtnContinue = LocalizedString("accountsVM_Discover");
                    ColorContinueButton = Colors.ColorContinueButtonRed;
                }

                // Returning here keeps the code below from reading the null PartnerSubscription.
                return;
            }

            // The end date is built as day, localized short month name from key shortMon_1 to
            // shortMon_12, a comma, then the year.
            string endDT = PartnerSubscription.EndDT.Day.ToString();
            string shortMon = string.Format("shortMon_{0}", PartnerSubscription.EndDT.Month);
            endDT = endDT + " " + LocalizedString(shortMon) + ", " + PartnerSubscription.EndDT.Year.ToString();

            var localizedFormat = LocalizedString("subChooserVM_PartnerDescription");
            StrLibraryStatus = string.Format(localizedFormat, endDT);
            StrBtnContinue = LocalizedString("bookChooserVM_btnStartNow");
            ColorContinueButton = Colors.ColorContinueButtonBlue;
        }
    }
}
