/*
 * Contract for a user's activity totals over five windows, seven days, 28 days, and three, six and
 * twelve months: days logged in, minutes active, tasks completed, and read, listen, record and
 * question counts. It adds a BestTestMagicNumber, an analyzed level and a percentage of reading
 * words correct.
 */
namespace Common
{
    public interface IUserProgressTotal
    {
        int ID { get; set; }
        int UserID { get; set; }
        int DaysLoggedInSevenDays { get; set; }
        int DaysLoggedInTwentyEightDays { get; set; }
        int DaysLoggedIn3Months { get; set; }
        int DaysLoggedIn6Months { get; set; }
        int DaysLoggedIn12Months { get; set; }
        int MinutesActiveSevenDays { get; set; }
        int MinutesActiveTwentyEightDays { get; set; }
        int MinutesActive3Months { get; set; }
        int MinutesActive6Months { get; set; }
        int MinutesActive12Months { get; set; }
        /// <summary>
        /// The tasks-completed totals are the only window values without setters, so callers cannot
        /// set them through this interface.
        /// </summary>
        int TasksCompletedSevenDays { get; }
        int TasksCompletedTwentyEightDays { get; }
        int TasksCompleted3Months { get; }
        int TasksCompleted6Months { get; }
        int TasksCompleted12Months { get; }
        int ReadSevenDays { get; set; }
        int ReadTwentyEightDays { get; set; }
        int Read3Months { get; set; }
        int Read6Months { get; set; }
        int Read12Months { get; set; }
        int ListenSevenDays { get; set; }
        int ListenTwentyEightDays { get; set; }
        int Listen3Months { get; set; }
        int Listen6Months { get; set; }
        int Listen12Months { get; set; }
        int RecordSevenDays { get; set; }
        int RecordTwentyEightDays { get; set; }
        int Record3Months { get; set; }
        int Record6Months { get; set; }
        int Record12Months { get; set; }
        /// <summary>
        /// Question totals use the shorter Qs and 28Days names for the same five windows.
        /// </summary>
        int QsSevenDays { get; set; }
        int Qs28Days { get; set; }
        int Qs3Months { get; set; }
        int Qs6Months { get; set; }
        int Qs12Months { get; set; }
        
        int BestTestMagicNumber { get; set; }
        int AnalyzedLevel { get; set; }
        double PercentCorrectReadingWords { get; set; }
    }
}
