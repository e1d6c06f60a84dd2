/*
 * Aggregates one user's activity counts over five windows (seven days, twenty-eight days, three,
 * six and twelve months), plus UserProgress entries per language and level. The counters start at
 * int.MinValue through their initializers, but the constructor sets every windowed count to zero.
 * The minutes-active getters also report any negative stored value as 0. The TasksCompleted totals
 * add a window's read, listen, record and Qs counts on each read. ProgressByLevel is a two-level
 * map, language ID then level, which GetProgressByLanguageLevel fills on demand and
 * AddProgressByLevel overwrites.
 */
using System;
using System.Collections.Generic;
using Common;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable]
    [DataContract]
    public class UserProgressTotal : ModelBase, IUserProgressTotal
    {
        [DataMember(Name = "UserID")]
        public int UserID { get; set; } = int.MinValue;
        [DataMember(Name = "LanguageID")]
        public int LanguageID { get; set; } = int.MinValue;
        /// <summary>
        /// ClassID, like UpdatedFlag, carries no DataMember and is left out of data contract
        /// output.
        /// </summary>
        public int ClassID { get; set; } = int.MinValue;

        [DataMember(Name = "DaysLoggedInSevenDays")]
        public int DaysLoggedInSevenDays { get; set; } = int.MinValue;
        [DataMember(Name = "DaysLoggedInTwentyEightDays")]
        public int DaysLoggedInTwentyEightDays { get; set; } = int.MinValue;
        [DataMember(Name = "DaysLoggedIn3Months")]
        public int DaysLoggedIn3Months { get; set; } = int.MinValue;
        [DataMember(Name = "DaysLoggedIn6Months")]
        public int DaysLoggedIn6Months { get; set; } = int.MinValue;
        [DataMember(Name = "DaysLoggedIn12Months")]
        public int DaysLoggedIn12Months { get; set; } = int.MinValue;

        /// <summary>
        /// Backing fields for the MinutesActive properties. Their getters report any negative
        /// value, including this initial int.MinValue, as 0.
        /// </summary>
        private int _privminutesactivesevendays = int.MinValue;
        private int _privminutesactivetwentyeightdays = int.MinValue;
        private int _privminutesactive3months = int.MinValue;
        private int _privminutesactive6months = int.MinValue;
        private int _privminutesactive12months = int.MinValue;

        [DataMember(Name = "ReadSevenDays")]
        public int ReadSevenDays { get; set; } = int.MinValue;
        [DataMember(Name = "ReadTwentyEightDays")]
        public int ReadTwentyEightDays { get; set; } = int.MinValue;
        [DataMember(Name = "Read3Months")]
        public int Read3Months { get; set; } = int.MinValue;
        [DataMember(Name = "Read6Months")]
        public int Read6Months { get; set; } = int.MinValue;
        [DataMember(Name = "Read12Months")]
        public int Read12Months { get; set; } = int.MinValue;
        [DataMember(Name = "ListenSevenDays")]
        public int ListenSevenDays { get; set; } = int.MinValue;
        [DataMember(Name = "ListenTwentyEightDays")]
        public int ListenTwentyEightDays { get; set; } = int.MinValue;
        [DataMember(Name = "Listen3Months")]
        public int Listen3Months { get; set; } = int.MinValue;
        [DataMember(Name = "Listen6Months")]
        public int Listen6Months { get; set; } = int.MinValue;
        [DataMember(Name = "Listen12Months")]
        public int Listen12Months { get; set; } = int.MinValue;
        [DataMember(Name = "RecordSevenDays")]
        public int RecordSevenDays { get; set; } = int.MinValue;
        [DataMember(Name = "RecordTwentyEightDays")]
        public int RecordTwentyEightDays { get; set; } = int.MinValue;
        [DataMember(Name = "Record3Months")]
        public int Record3Months { get; set; } = int.MinValue;
        [DataMember(Name = "Record6Months")]
        public int Record6Months { get; set; } = int.MinValue;
        [DataMember(Name = "Record12Months")]
        public int Record12Months { get; set; } = int.MinValue;
        [DataMember(Name = "QsSevenDays")]
        public int QsSevenDays { get; set; } = int.MinValue;
        [DataMember(Name = "Qs28Days")]
        public int Qs28Days { get; set; } = int.MinValue;
        [DataMember(Name = "Qs3Months")]
        public int Qs3Months { get; set; } = int.MinValue;
        [DataMember(Name = "Qs6Months")]
        public int Qs6Months { get; set; } = int.MinValue;
        [DataMember(Name = "Qs12Months")]
        public int Qs12Months { get; set; } = int.MinValue;
        /// <summary>
        /// BestTestMagicNumber, AnalyzedLevel, UserID and LanguageID are not reset by the
        /// constructor, so they keep int.MinValue until assigned.
        /// </summary>
        [DataMember(Name = "BestTestMagicNumber")]
        public int BestTestMagicNumber { get; set; } = int.MinValue;
        [DataMember(Name = "AnalyzedLevel")]
        public int AnalyzedLevel { get; set; } = int.MinValue;
        /// <summary>
        /// double.MinValue is the most negative double, not the smallest positive one, and the
        /// constructor leaves it in place.
        /// </summary>
        [DataMember(Name = "PercentCorrectReadingWords")]
        public double PercentCorrectReadingWords { get; set; } = double.MinValue;

        /// <summary>
        /// Sets every windowed counter to 0, overriding the int.MinValue initializers so the
        /// TasksCompleted sums start at 0. Data contract deserialization runs neither this
        /// constructor nor the initializers, so counters absent from the payload come back as 0 and
        /// ProgressByLevel as null.
        /// </summary>
        public UserProgressTotal()
        {
            DaysLoggedInSevenDays = 0;
            DaysLoggedInTwentyEightDays = 0;
            DaysLoggedIn3Months = 0;
            DaysLoggedIn6Months = 0;
            DaysLoggedIn12Months = 0;

            // These go through the property setters into the _priv fields.
            MinutesActiveSevenDays = 0;
            MinutesActiveTwentyEightDays = 0;
            MinutesActive3Months = 0;
            MinutesActive6Months = 0;
            MinutesActive12Months = 0;

            ReadSevenDays = 0;
            ReadTwentyEightDays = 0;
            Read3Months = 0;
            Read6Months = 0;
            Read12Months = 0;

            ListenSevenDays = 0;
            ListenTwentyEightDays = 0;
            Listen3Months = 0;
            Listen6Months = 0;
            Listen12Months = 0;

            RecordSevenDays = 0;
            RecordTwentyEightDays = 0;
            Record3Months = 0;
            Record6Months = 0;
            Record12Months = 0;

            QsSevenDays = 0;
            Qs28Days = 0;
            Qs3Months = 0;
            Qs6Months = 0;
            Qs12Months = 0;
        }
        public bool UpdatedFlag { get; set; }

        [DataMember(Name = "MinutesActiveSevenDays")]
        public int MinutesActiveSevenDays
        {
            // Returns the stored value only when it is 0 or more: after setting 45 it reads 45,
            // and after setting -7 it reads 0.
            get
            {
                if (_privminutesactivesevendays >= 0)
                {
                    return _privminutesactivesevendays;
                }
                return 0;
            }
            // Stores the value as given; the clamp to 0 happens only on read.
            set
            {
                _privminutesactivesevendays = value;
            }
        }
        [DataMember(Name = "MinutesActiveTwentyEightDays")]
        public int MinutesActiveTwentyEightDays
        {
            get
            {
                if (_privminutesactivetwentyeightdays >= 0)
                {
                    return _privminutesactivetwentyeightdays;
                }
                return 0;
            }
            set
            {
                _privminutesactivetwentyeightdays = value;
            }
        }
        [DataMember(Name = "MinutesActive3Months")]
        public int MinutesActive3Months
        {
            get
            {
                if (_privminutesactive3months >= 0)
                {
                    return _privminutesactive3months;
                }
                return 0;
            }
            set
            {
                _privminutesactive3months = value;
            }
        }
        [DataMember(Name = "MinutesActive6Months")]
        public int MinutesActive6Months
        {
            get
            {
                if (_privminutesactive6months >= 0)
                {
                    return _privminutesactive6months;
                }
                return 0;
            }
            set
            {
                _privminutesactive6months = value;
            }
        }
        [DataMember(Name = "MinutesActive12Months")]
        public int MinutesActive12Months
        {
            get
            {
                if (_privminutesactive12months >= 0)
                {
                    return _privminutesactive12months;
                }
                return 0;
            }
            set
            {
                _privminutesactive12months = value;
            }
        }

        /// <summary>
        /// Recomputed on every read as read + listen + record + Qs for the window, so counts of 3,
        /// 2, 1 and 4 give 10.
        /// </summary>
        public int TasksCompletedSevenDays
        {
            get
            {
                return ReadSevenDays + ListenSevenDays + RecordSevenDays + QsSevenDays;
            }
        }
        /// <summary>
        /// Same sum over the twenty-eight-day counts, with Qs28Days as the Qs term.
        /// </summary>
        public int TasksCompletedTwentyEightDays
        {
            get
            {
                return ReadTwentyEightDays + ListenTwentyEightDays + RecordTwentyEightDays + Qs28Days;
            }
        }
        public int TasksCompleted3Months
        {
            get
            {
                return Read3Months + Listen3Months + Record3Months + Qs3Months;
            }
        }
        public int TasksCompleted6Months
        {
            get
            {
                return Read6Months + Listen6Months + Record6Months + Qs6Months;
            }
        }
        /// <summary>
        /// Same four-way sum, for the twelve-month window.
        /// </summary>
        public int TasksCompleted12Months
        {
            get
            {
                return Read12Months + Listen12Months + Record12Months + Qs12Months;
            }
        }

        /// <summary>
        /// Walks language then level, creating the outer map, the language's inner map and a
        /// UserProgress with LanguageID and LevelID set wherever one is missing. Repeated calls
        /// with the same pair, say (2, 5), return the same instance, so changes the caller makes to
        /// it stay in the map.
        /// </summary>
        public UserProgress GetProgressByLanguageLevel(int languageID, int level)
        {
            if (ProgressByLevel == null)
            {
                ProgressByLevel = new Dictionary<int, Dictionary<int, UserProgress>>();
            }
            if (!ProgressByLevel.ContainsKey(languageID))
            {
                ProgressByLevel.Add(languageID, new Dictionary<int, UserProgress>());
            }
            if (!ProgressByLevel[languageID].ContainsKey(level))
            {
                ProgressByLevel[languageID].Add(level, new UserProgress() { LanguageID = languageID, LevelID = level });
            }
            return ProgressByLevel[languageID][level];
        }

        /// <summary>
        /// The outer key is the language ID and the inner key is the level ID. The property exposes
        /// the live map, which can be null until a method below or the setter fills it.
        /// </summary>
        [DataMember(Name = "ProgressByLevel")]
        public Dictionary<int, Dictionary<int, UserProgress>> ProgressByLevel
        {
            get
            {
                return _progressByLevel;
            }
            set
            {
                _progressByLevel = value;
            }
        }
        /// <summary>
        /// Replaces the map with an empty one, dropping every entry. UserProgress objects already
        /// handed out are not affected.
        /// </summary>
        public void RefreshProgressByLevel()
        {
            _progressByLevel = new Dictionary<int, Dictionary<int, UserProgress>>();
        }
        /// <summary>
        /// Stores up at [up.LanguageID][up.LevelID], creating maps as needed and replacing any
        /// entry already there. It returns false in every case, and a null up throws when its
        /// LanguageID is read.
        /// </summary>
        public bool AddProgressByLevel(UserProgress up)
        {
            if (_progressByLevel == null)
            {
                _progressByLevel = new Dictionary<int, Dictionary<int, UserProgress>>();
            }
            if (!ProgressByLevel.ContainsKey(up.LanguageID))
            {
                ProgressByLevel.Add(up.LanguageID, new Dictionary<int, UserProgress>());
            }
            if (!ProgressByLevel[up.LanguageID].ContainsKey(up.LevelID))
            {
                ProgressByLevel[up.LanguageID].Add(up.LevelID, up);
            }
            else
            {
                ProgressByLevel[up.LanguageID][up.LevelID] = up;
            }

            return false;
        }
        private Dictionary<int, Dictionary<int, UserProgress>> _progressByLevel;
    }
}
