 using System;
using System.Runtime.Serialization;
using Common;

/// <summary>
/// UserProgress class representing the UserProgress database table model
/// </summary>
namespace Model
{
    /// <summary>
    /// Class UserProgress represents the database UserProgress entity
    /// </summary>
    [Serializable]
    [DataContract]
    public class UserProgress : ModelBase, IUserProgress
    {
        /// <summary>
        /// UserProgress ID
        /// </summary>
        [DataMember(Name = "ID")]
        public Int32 ID { get; set; } = Int32.MinValue;

        /// <summary>
        /// UserProgress UserID 
        /// </summary>
        [DataMember(Name = "UserID")]
        public Int32 UserID { get; set; } = Int32.MinValue;


        /// <summary>
        /// UserProgress LanguageID 
        /// </summary>
        [DataMember(Name = "LanguageID")]
        public Int32 LanguageID { get; set; } = Int32.MinValue;
        /// <summary>
        /// UserProgress ClassID 
        /// </summary>
        public Int32 ClassID { get; set; } = Int32.MinValue;


        /// <summary>
        /// UserProgress LevelID 
        /// </summary>
        [DataMember(Name = "LevelID")]
        public Int32 LevelID { get; set; } = Int32.MinValue;


        /// <summary>
        /// UserProgress StartedDT 
        /// </summary>
        [DataMember(Name = "StartedDT")]
        public DateTime StartedDT { get; set; } = DateTime.MinValue;


        /// <summary>
        /// UserProgress EndedDT 
        /// </summary>
        [DataMember(Name = "EndedDT")]
        public DateTime EndedDT { get; set; } = DateTime.MinValue;

        /// <summary>
        /// These fields are nullable but start at Int32.MinValue. Null and negative values both
        /// read back as 0 through the getters.
        /// </summary>
        private Int32? _privpercentrecorded = Int32.MinValue;

        private Int32? _privpercentread = Int32.MinValue;

        private Int32? _privpercentlistened = Int32.MinValue;

        private Int32? _privpercentanswered = Int32.MinValue;


        public Int32 AdultID { get; set; } = Int32.MinValue;



        /// <summary>
        /// Empty constructor.
        /// </summary>
        public UserProgress()
        {
        }

        /// <summary>
        /// Percent of Books recorded for this level
        /// </summary>
        public int PercentRecorded
        {
            get
            {
                // A null value or any negative one, including the unset sentinel, is reported as
                // 0.
                int ret = this._privpercentrecorded ?? 0;
                if (ret < 0)
                    ret = 0;
                return ret;
            }
            set { this._privpercentrecorded = value; }
        }

        /// <summary>
        /// Percent of Books read for this UserProgress.
        /// </summary>
        public int PercentRead
        {
            get
            {
                int ret = this._privpercentread ?? 0;
                if (ret < 0)
                    ret = 0;
                return ret;
            }
            set { this._privpercentread = value; }
        }

        /// <summary>
        /// Percent of Books listened to for this UserProgress.
        /// </summary>
        public int PercentListened
        {
            get
            {
                int ret = this._privpercentlistened ?? 0;
                if (ret < 0)
                    ret = 0;
                return ret;
            }
            set { this._privpercentlistened = value; }
        }

        /// <summary>
        /// Percent of Books quesionts anwsered for this UserProgress.
        /// </summary>
        public int PercentAnswered
        {
            get
            {
                int ret = this._privpercentanswered ?? 0;
                if (ret < 0)
                    ret = 0;
                return ret;
            }
            set { this._privpercentanswered = value; }
        }

        /// <summary>
        /// Percent of questions correctly answered for this UserProgress.
        /// </summary>
        [DataMember(Name = "PercentQuestionsCorrectlyAnswered")]
        public int PercentQuestionsCorrectlyAnswered
        {
            get
            {
                int ret = 0;
                // This is the ratio of correct answers to answered questions. For example, 7
                // correct of 8 answered is 87.5, which Convert rounds to 88. When nothing has been
                // answered it reads 0, avoiding division by zero.
                if (QuestionsAnswered > 0)
                    ret = Convert.ToInt32( (QuestionsAnsweredCorrectly / (QuestionsAnswered * 0.01d)));

                
                    

                // The result is clamped to the range 0 to 100, so a correct count larger than the
                // answered count still reads 100.
                return ret >= 0 ? ret <= 100 ? ret : 100 : 0;
            }
        }

        private Int32? _privquestionsanswered = Int32.MinValue;


        [DataMember(Name = "QuestionsAnswered")]
        public Int32 QuestionsAnswered
        {
            get
            {
                // Null and negative values, including the Int32.MinValue default, read as 0.
                int ret = this._privquestionsanswered ?? 0;
                if (ret < 0)
                    ret = 0;
                return ret;
            }
            set { _privquestionsanswered = value; }
        }

        private Int32 _privquestionsansweredcorrectly = Int32.MinValue;

 
        [DataMember(Name = "QuestionsAnsweredCorrectly")]
        public Int32 QuestionsAnsweredCorrectly
        {
            get
            {
                // Any negative value, including the unset default, reads as 0.
                return _privquestionsansweredcorrectly >= 0 ? _privquestionsansweredcorrectly : 0;
            }
            set { _privquestionsansweredcorrectly = value; }
        }


        public void Recalculate()
        {
            
        }


    }
}
