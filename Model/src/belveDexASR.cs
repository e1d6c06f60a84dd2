/*
 * Serializable recognition outcome for one recording, holding reading metrics such as speed,
 * insertions, deletions, hesitations and pauses, each with a per-100-words rate. Only members
 * marked DataMember travel in the data contract; search keys, user, language, level, book type,
 * creation time and attempt count are left out. ProcessedState combines RecognizedState,
 * ProcessAttempts and the stored ProcessedStateID into one status.
 */
using Common;
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

namespace  Model
{
    [Serializable]
    [DataContract]
    public class belveDexASR : ModelBase
    {
        public belveDexASR() : base() { }

        /// <summary>
        /// SearchUserID and SearchBookID carry no DataMember and, like the other unmarked members,
        /// are left out of the data contract.
        /// </summary>
        public int SearchUserID { get; set; } = int.MinValue;
        public int SearchBookID { get; set; } = int.MinValue;
        [DataMember(Name = "BestResult")]
        public long BestResult { get; set; } = long.MinValue;
        [DataMember(Name = "SearchLanguageID")]
        public int SearchLanguageID { get; set; } = int.MinValue;
        [DataMember(Name = "BookID")]
        public int BookID { get; set; } = int.MinValue;
        [DataMember(Name = "PageIndex")]
        public int PageIndex { get; set; } = int.MinValue;
        public int LanguageID { get; set; } = int.MinValue;
        public int ReadingLevel { get; set; } = int.MinValue;
        public int UserID { get; set; } = int.MinValue;
        public int BookTypeID { get; set; } = int.MinValue;
        [DataMember(Name = "RecID64")]
        public long RecID64 { get; set; } = long.MinValue;
        /// <summary>
        /// Stored raw state; ProcessedState returns it, cast to ProcessStateType, only when
        /// RecognizedState and ProcessAttempts do not decide first.
        /// </summary>
        [DataMember(Name = "ProcessedStateID")]
        public int ProcessedStateID { get; set; } = -1; //ProcessStateType.Undefined
        public DateTime CreatedDT { get; set; } = DateTime.MinValue;
        [DataMember(Name = "ModelID")]
        public int ModelID { get; set; } = int.MinValue;
        /// <summary>
        /// Compared with 2 in ProcessedState; at its int.MinValue default it never triggers the
        /// attempts-based Failed branch.
        /// </summary>
        public int ProcessAttempts { get; set; } = int.MinValue;
        /// <summary>
        /// Integer metrics default to int.MinValue and per-100-words rates to double.MinValue until
        /// set, so an unset value is distinct from a real zero.
        /// </summary>
        [DataMember(Name = "CorrectWordsReadSpeed")]
        public int CorrectWordsReadSpeed { get; set; } = int.MinValue;
        [DataMember(Name = "Deletions")]
        public int Deletions { get; set; } = int.MinValue;
        [DataMember(Name = "DeletionsPer100Words")]
        public double DeletionsPer100Words { get; set; } = double.MinValue;
        [DataMember(Name = "PercentCorrectReadingWords")]
        public double PercentCorrectReadingWords { get; set; } = double.MinValue;
        [DataMember(Name = "GapMedian")]
        public double GapMedian { get; set; } = double.MinValue;
        [DataMember(Name = "Insertions")]
        public int Insertions { get; set; } = int.MinValue;
        [DataMember(Name = "InsertionsPer100Words")]
        public double InsertionsPer100Words { get; set; } = double.MinValue;
        [DataMember(Name = "IQRGaps")]
        public double IQRGaps { get; set; } = double.MinValue;
        [DataMember(Name = "MagicNumber")]
        public int MagicNumber { get; set; } = int.MinValue;
        [DataMember(Name = "Hesitations")]
        public int Hesitations { get; set; } = int.MinValue;
        [DataMember(Name = "HesitationsPer100Words")]
        public double HesitationsPer100Words { get; set; } = double.MinValue;
        [DataMember(Name = "Pauses")]
        public int Pauses { get; set; } = int.MinValue;
        [DataMember(Name = "PausesPer100Words")]
        public double PausesPer100Words { get; set; } = double.MinValue;
        [DataMember(Name = "RealWords")]
        public int RealWords { get; set; } = int.MinValue;
        [DataMember(Name = "RecognitionWords")]
        public int RecognitionWords { get; set; } = int.MinValue;
        [DataMember(Name = "ReadSpeed")]
        public int ReadSpeed { get; set; } = int.MinValue;
        [DataMember(Name = "RecognizedState")]
        public int RecognizedState { get; set; } = int.MinValue;
        [DataMember(Name = "Repetitions")]
        public int Repetitions { get; set; } = int.MinValue;
        [DataMember(Name = "RepetitionsPer100Words")]
        public double RepetitionsPer100Words { get; set; } = double.MinValue;
        [DataMember(Name = "Similarity")]
        public double Similarity { get; set; } = double.MinValue;
        [DataMember(Name = "Substitutions")]
        public int Substitutions { get; set; } = int.MinValue;
        [DataMember(Name = "SubstitutionsPer100Words")]
        public double SubstitutionsPer100Words { get; set; } = double.MinValue;
        [DataMember(Name = "WronglyrecognizedWords")]
        public string WronglyrecognizedWords { get; set; } = "";

        /// <summary>
        /// True only for a recording with a positive RecID64 equal to BestResult; with both at
        /// their long.MinValue defaults, the positive check keeps it false.
        /// </summary>
        public bool IsBestResult
        {
            get { return RecID64 > 0 && RecID64 == BestResult; }
        }

        /// <summary>
        /// A stored integer outside these four still casts without error and yields an unnamed enum
        /// value.
        /// </summary>
        public enum ProcessStateType : int // -2 = Failed, -1 = Undefined, 1 = Retrying, 2 = Processed
        {
            Failed = -2,
            Undefined = -1,
            Retrying = 1,
            Processed = 2
        }

        /// <summary>
        /// Checks run in order: 3 attempts with RecognizedState -1 gives Failed; RecognizedState -2
        /// or lower gives Failed regardless of attempts; any positive RecognizedState gives
        /// Processed; otherwise the stored ProcessedStateID decides, so -1 maps to Undefined.
        /// RecognizedState at its int.MinValue default falls into the second check, so a fresh
        /// object reports Failed.
        /// </summary>
        public ProcessStateType ProcessedState
        {
            get
            {
                if (ProcessAttempts > 2 && RecognizedState == -1)
                {
                    return ProcessStateType.Failed;
                }
                if (RecognizedState < -1)
                {
                    return ProcessStateType.Failed;
                }
                if (RecognizedState > 0)
                {
                    return ProcessStateType.Processed;
                }
                return (ProcessStateType)(ProcessedStateID);
            }
        }

        /// <summary>
        /// Rounds half away from zero to a whole number: 72.5 gives 73 rather than the 72 of
        /// Math.Round's default to-even rounding. At the double.MinValue default the result stays
        /// double.MinValue.
        /// </summary>
        public double DisplayPercentCorrectReadingWords
        {
            get { return Math.Round(PercentCorrectReadingWords, MidpointRounding.AwayFromZero); }
        }
    }
}
