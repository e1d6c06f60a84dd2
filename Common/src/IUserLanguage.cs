/*
 * Contract for a user's settings in one language: reading level, font and class, which of reading,
 * listening and recording are required, level-up and enabled flags, syllable colours, test book,
 * and the assessed level with its date and an assessment-needed flag.
 */
using System;

namespace Common
{
    public interface IUserLanguage
    {
        int UserID { get; set; }
        int LanguageID { get; set; }
        int ReadingLevel { get; set; }
        int FontID { get; set; }
        int ClassID { get; set; }

        bool IsReadingRequired { get; set; }
        bool IsListeningRequired { get; set; }
        bool IsRecordingRequired { get; set; }
        bool IsLevelUp { get; set; }

        bool IsEnabled { get; set; }
        int SyllablesColorTypeID { get; set; }
        bool IsTestBookEnabled { get; set; }
        int AssessedLevel { get; set; }
        DateTime AssessedDT { get; set; }
        bool IsAssessmentTestNeeded { get; set; }

    }
}
