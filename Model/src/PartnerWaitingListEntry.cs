/*
 * Models a partner user's place in a subscription waiting list and estimates how long the entry
 * will wait. Duration fields fall back on each other: days derive from months, the handle time
 * from days, and the wait estimate from the duration, the queue position and MaxActiveCount. At
 * the first position the estimate instead uses the time left since OldestActionDT. The estimate is
 * computed lazily and then cached in _estimatedWaitTime.
 */
using System;
using System.Runtime.Serialization;
using System.Text.Json.Nodes;
using Newtonsoft.Json;
using Common;

namespace Model
{
    [Serializable]
    [DataContract]
    public class PartnerWaitingListEntry : ModelBase, IPartnerWaitingListEntry
    {
        [DataMember(Name = "ID")] public new int ID { get { return base.ID; } set { base.ID = value; } }
        [DataMember(Name = "PartnerUserID")] public int PartnerUserID { get; set; } = Int32.MinValue;
        [DataMember(Name = "SubscriptionPlanID")] public int SubscriptionPlanID { get; set; } = Int32.MinValue;
        [DataMember(Name = "State")] public int State { get; set; } = Int32.MinValue;
        [DataMember(Name = "AddedDT")] public DateTime AddedDT { get; set; } = DateTime.MinValue;
        /// <summary>
        /// RemovedDT, OldestActionDT and the two duration properties carry no DataMember, so
        /// data-contract serialization leaves them out.
        /// </summary>
        public DateTime RemovedDT { get; set; } = DateTime.MinValue;
        public DateTime OldestActionDT { get; set; } = DateTime.MinValue;
        [DataMember(Name = "ExpectedHandleTime")] public DateTime ExpectedHandleTime { get; set; } = DateTime.MinValue;
        int _privavghandletimeminutes = Int32.MinValue;
        [DataMember(Name = "WaitListPosition")] public int WaitListPosition { get; set; } = Int32.MinValue;
        [DataMember(Name = "MaxActiveCount")] public int MaxActiveCount { get; set; } = Int32.MinValue;

        private TimeSpan _estimatedWaitTime;

        /// <summary>
        /// A non-positive stored value, including the MinValue default, falls back to
        /// DurationInDays converted to minutes, or to 1440 when no days are known. For example,
        /// DurationInMonths 2 alone gives 56 days, which is 80640 minutes.
        /// </summary>
        [DataMember(Name = "AvgHandleTimeMinutes")] public int AvgHandleTimeMinutes { get { if (_privavghandletimeminutes <= 0) { if (DurationInDays <= 0) { return 1440; } else { return DurationInDays * 1440; } } else { return _privavghandletimeminutes; } } set { _privavghandletimeminutes = value; } }

        int _privdurationindays = Int32.MinValue;
        public int DurationInMonths { get; set; } = Int32.MinValue;
        /// <summary>
        /// Uses the stored days when they are positive, else DurationInMonths times 28, else 0.
        /// Months count as 28 days here, whereas DurationInMinutes counts them as 30.
        /// </summary>
        public int DurationInDays { get { if (_privdurationindays <= 0) { if (DurationInMonths <= 0) { return 0; } else { return DurationInMonths * 28; } } else { return _privdurationindays; } } set { _privdurationindays = value; } }

        [DataMember(Name = "EstimatedWaitTime")]
        public TimeSpan EstimatedWaitTime { 
            get
            {
                // A stored value under one minute, such as the default zero, triggers a recompute.
                // Once a result of a minute or more is stored, it is returned unchanged until the
                // setter replaces it.
                if (_estimatedWaitTime.TotalMinutes < 1)
                {
                    // Spreads the full duration over the active slots. For example, 7 days (10080
                    // minutes) at position 3 with MaxActiveCount 2 gives 30240 / 2 = 15120
                    // minutes.
                    int est = (int)Math.Round((double)(DurationInMinutes * WaitListPosition)/(double)MaxActiveCount);
                    // The head of the queue waits only for the next slot to free up, so the
                    // proportional estimate is replaced.
                    if (WaitListPosition == 1)
                    {
                        est = MinutesToNextHandle;
                    }
                    _estimatedWaitTime = new TimeSpan(0, 0, est, 0);
                }
                return _estimatedWaitTime;
            }
            set 
            { 
                _estimatedWaitTime = value; 
            } 
        }

        private int DurationInMinutes
        {
            get
            {
                // A month counts as 30 days here, so 2 months give 2 * 30 * 1440 = 86400 minutes.
                if (DurationInMonths >= 1)
                {
                    return DurationInMonths * 30 * 1440;
                }
                else
                {
                    return DurationInDays * 1440;
                }
            }
        }

        private int MinutesToNextHandle
        {
            get
            {
                // A year before 1950 covers the DateTime.MinValue default, meaning no action time
                // is known, so a full duration is assumed.
                if (OldestActionDT.Year < 1950)
                {
                    return DurationInMinutes;
                }
                else
                {
                    // Measures the remaining part of the current duration from OldestActionDT in
                    // UTC. With 1440 minutes of duration and 600 elapsed, 840 are left. A duration
                    // already used up restarts at its full length.
                    int minutesLeft = DurationInMinutes - (int)(DateTime.UtcNow - OldestActionDT).TotalMinutes;
                    if (minutesLeft <= 0)
                    {
                        return DurationInMinutes;
                    }
                    else
                    {
                        return minutesLeft;
                    }
                }
            }
        }
    }
}
