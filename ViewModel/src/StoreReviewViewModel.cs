/*
 * Decides whether to ask the platform for a store review after a recent qualifying action. The
 * state is shared through static properties: Action, kept in EvdeLixClient.StoreReviewAction, and
 * StoreReview. CheckReviewAction needs both to be set and the action to be no older than 50
 * seconds. It then asks ShouldReview whether an earlier request blocks a new one. A review that
 * the platform accepts is recorded through EvdeLixClient and clears Action, so the same action
 * cannot trigger a second prompt.
 */
using Common;
using Model;
using MobileDAL;
using System;
using System.Collections.Generic;

namespace ViewModel
{
    public class StoreReviewViewModel : BaseViewModel
    {
        public static IWidget Action
        {
            set { EvdeLixClient.StoreReviewAction = value; }
            get { return EvdeLixClient.StoreReviewAction; }
        }
        public static IStoreReview StoreReview { set; get; }
        public static void CheckReviewAction(int millisecondsDelay=0)
        {
            try
            {
                if (Action == null)
                    return;
                if (StoreReview == null)
                    return;
                DateTime now = DateTime.UtcNow;
                var si = Action.DateTimeVal;
                // An action older than 50 seconds is ignored. One stamped 12:00:00 UTC stays
                // eligible until 12:00:50.
                if (Action.DateTimeVal.AddSeconds(50) < now)
                    return;

                ReviewRequest rr = new ReviewRequest()
                {
                    RequestInitiatedDT = DateTime.UtcNow,
                    UserID = CurrentUser.ID,
                    Version = EvdeLixClient.Version
                };
                if (ShouldReview(rr))
                {
                    // Only a true result records the request and clears Action. A false result
                    // leaves Action in place, so a later call inside the 50-second window can try
                    // again.
                    if (StoreReview.RequestReview(millisecondsDelay))
                    {
                        EvdeLixClient.WriteReviewRequest(rr);
                        Action = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is only logged, so callers never see an exception from this method.
                LogMessage("CheckReviewAction error: " + ex.Message);
            }
        }
        /// <summary>
        /// Returns false if any stored request for the same user and app version was started less
        /// than a day ago. A request at 10:00 blocks until 10:00 the next day. An empty list
        /// returns true.
        /// </summary>
        static bool ShouldReview(ReviewRequest rr)
        {
            List<ReviewRequest> list = EvdeLixClient.GetRequests(rr);
            foreach (var r in list)
            {
                if ((r.UserID == CurrentUser.ID))
                {
                    if ((r.Version == rr.Version))
                    {
                        if (r.RequestInitiatedDT.AddDays(1) > DateTime.UtcNow)
                            return false;
                    }
                }
            }
            return true;
        }
    }
}
