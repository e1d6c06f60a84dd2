/*
 * Data-contract model of one user's settings for one language: reading level, class, required
 * activities, font, syllable coloring and assessment results. The constructor turns on the
 * reading, listening, recording, enabled and test-book flags. ReadingLevel reports 1 for any
 * stored value of -2 or lower.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    /// <summary>
    /// Common.IUserLanguage
    /// </summary>
    [DataContract, Serializable]
    public class UserLanguage : 
        Common.ModelBase, Common.IUserLanguage
    {
        [DataMember(Name = "UserID")]
        public int UserID { get; set; } = Int32.MinValue;
        [DataMember(Name = "LanguageID")]
        public int LanguageID { get; set; } = Int32.MinValue;
        [DataMember(Name = "ReadingLevel")]
        public int ReadingLevel
        {
            get
            {
                // Any stored level of -2 or lower, including the Int32.MinValue default, reads as
                // 1; -1 and higher pass through unchanged. For example, storing -5 reads back as
                // 1, and storing -1 reads back as -1.
                if (_privreadinglevel <= -2)
                    return 1;
                return 
                    _privreadinglevel;
            }
            set
            {
                // The raw value is stored as given, so the clamp is applied on every read.
                _privreadinglevel = value;
            }
        }
        int _privreadinglevel = Int32.MinValue;

        [DataMember(Name = "ClassID")]
        public int ClassID { get; set; } = Int32.MinValue;
        [DataMember(Name = "IsReadingRequired")]
        public bool IsReadingRequired { get; set; }
        [DataMember(Name = "IsListeningRequired")]
        public bool IsListeningRequired { get; set; }
        [DataMember(Name = "IsRecordingRequired")]
        public bool IsRecordingRequired { get; set; }
        [DataMember(Name = "IsLevelUp")]
        public bool IsLevelUp { get; set; }
        [DataMember(Name = "IsEnabled")]
        public bool IsEnabled { get; set; }
        /// <summary>
        /// IsBlocked has no DataMember attribute, so it is not serialized as a data contract.
        /// </summary>
        public bool IsBlocked { get; set; }
        [DataMember(Name = "FontID")]
        public int FontID { get; set; } = Int32.MinValue;
        [DataMember(Name = "IsTestBookEnabled")]
        public bool IsTestBookEnabled { get; set; }

        //multitenancy filtering
        public int SchoolID { get; set; } = Int32.MinValue;
        public int PrivateAccountID { get; set; } = Int32.MinValue;
        [DataMember(Name = "SyllablesColorTypeID")]
        public int SyllablesColorTypeID { get; set; } = Int32.MinValue;
        [DataMember(Name = "IsAssessmentTestNeeded")]
        public bool IsAssessmentTestNeeded { get; set; } = false;
        [DataMember(Name = "AssessedLevel")]
        public int AssessedLevel { get; set; } = Int32.MinValue;
        [DataMember(Name = "AssessedDT")]
        public System.DateTime AssessedDT { get; set; } = System.DateTime.MinValue;

        /// <summary>
        /// DataContractSerializer does not run constructors or field initializers, so these true
        /// defaults apply only to instances created with new.
        /// </summary>
        public UserLanguage() : base()
        {
            this.IsReadingRequired = true;
            this.IsListeningRequired = true;
            this.IsRecordingRequired = true;
            this.IsEnabled = true;
            this.IsTestBookEnabled = true;
            this.AssessedDT = DateTime.MinValue;
        }
    }
}
