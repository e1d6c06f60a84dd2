/*
 * Contract for a user's progress at one language level between start and end times, with recorded,
 * read and listened percentages, an adult ID, and a read-only percentage of questions answered
 * correctly.
 */
using System;

namespace Common
{
    public interface IUserProgress
    {
        int ID { get; set; }
        int UserID { get; set; }
        int LanguageID { get; set; }
        int LevelID { get; set; }
        int PercentRecorded { get; set; }
        int PercentRead { get; set; }
        int PercentListened { get; set; }
        int AdultID { get; set; }
        DateTime StartedDT { get; set; }
        DateTime EndedDT { get; set; }
        int PercentQuestionsCorrectlyAnswered { get; }
    }
}
