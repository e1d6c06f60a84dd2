using System;
using Common;

namespace Model
{
    /// <summary>
    /// Used when a user tries to upload a file to the user's recoridngs folder on the server
    /// </summary>
    [Serializable()]
    public class BandwidthUsage : Common.ModelBase
    {
        /// <summary>
        /// The UserID that this information is related to
        /// </summary>
        public int UserID { get; set; } = int.MinValue;

        /// <summary>
        /// This stores the amount of storage that has been used.  This could get out of sync if the user download/uploads from multiple locations so there is a function in the DAO or control file to rebuild this function (in teh control file is should be RebuildBWUsage)
        /// </summary>
        public Int64 AmountInBytes { get; set; } = long.MinValue;

        /// <summary>
        /// Holds the amount of BW used over the period between NextBWRefreshDT and PreviousMonthEnding (which is the previous course month)
        /// This is the amount of BW to display to the teacher or user when do a function which uses BW or just want to display how much BW has been used
        /// </summary>
        public Int64 PreviousAmountInBytes { get; set; } = long.MinValue;

        /// <summary>
        /// Stores the next date to refresh the usage number (previous details will be stored in a summary table for the period between nextBWRefreshDT and previousMonthEnding
        /// </summary>
        public DateTime NextBWRefreshDT { get; set; } = DateTime.MinValue;

        /// <summary>
        /// This date is set to the previous month ending when we rebuild BW from our soruce data or both when we summarize the BW information
        /// </summary>
        public DateTime PreviousMonthEnding { get; set; } = DateTime.MinValue;

    }
}
