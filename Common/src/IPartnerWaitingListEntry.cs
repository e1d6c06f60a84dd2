/*
 * Contract for an entry on a partner plan's waiting list: state, when added and removed, position,
 * active limit, durations and average handling time.
 */
using System;

namespace Common
{
    public interface IPartnerWaitingListEntry
    {
        int PartnerUserID { get; set; }

        int SubscriptionPlanID { get; set; }

        int State { get; set; }

        DateTime AddedDT { get; set; }

        DateTime RemovedDT { get; set; }

        int AvgHandleTimeMinutes { get; set; }

        int WaitListPosition { get; set; }

        int MaxActiveCount { get; set; }

        int DurationInDays { get; set; }

        int DurationInMonths { get; set; }

        /// <summary>
        /// Getter only, so callers read the wait estimate but cannot set it here.
        /// </summary>
        TimeSpan EstimatedWaitTime { get; }
    }
}
