using Common;
using System;
using System.Runtime.Serialization;

/// <summary>
/// UserAnswer class representing the UserAnswer database table model
/// </summary>
namespace Model
{
    /// <summary>
    /// Class UserAnswer represents the database UserAnswer entity
    /// </summary>
    [Serializable]
    [DataContract]
    public class UserAnswer : ModelBase
    {
        /// <summary>
        /// UserAnswer ID
        /// </summary>
        [DataMember(Name = "ID")]
        public Int32 ID { get; set; } = Int32.MinValue;


        /// <summary>
        /// UserAnswer UserID 
        /// </summary>
        [DataMember(Name = "UserID")]
        public Int32 UserID { get; set; } = Int32.MinValue;


        /// <summary>
        /// This property and the two below carry no DataMember attribute, so the DataContract
        /// serializer leaves them out of the serialized form.
        /// </summary>
        public Int32 InstitutionID { get; set; } = Int32.MinValue;


        public Int32 AdultUserID { get; set; } = Int32.MinValue;


        public Int32 AccountID { get; set; } = Int32.MinValue;


        /// <summary>
        /// UserAnswer QuestionID 
        /// </summary>
        [DataMember(Name = "QuestionID")]
        public Int32 QuestionID { get; set; } = Int32.MinValue;


        /// <summary>
        /// UserAnswer AnswerIndex 
        /// </summary>
        [DataMember(Name = "AnswerIndex")]
        public Int32 AnswerIndex { get; set; } = Int32.MinValue;


        /// <summary>
        /// UserAnswer IsCorrect 
        /// </summary>
        [DataMember(Name = "IsCorrect")]
        public Boolean IsCorrect { get; set; }


        /// <summary>
        /// UserAnswer BookID 
        /// </summary>
        [DataMember(Name = "BookID")]
        public Int32 BookID { get; set; } = Int32.MinValue;


        /// <summary>
        /// UserAnswer Set 
        /// </summary>
        [DataMember(Name = "Set")]
        public Int32 Set { get; set; } = Int32.MinValue;


        /// <summary>
        /// The backing field keeps the raw value exactly as it was set. Only the getter clamps it,
        /// so the unclamped value is still what is stored here.
        /// </summary>
        private Int32 _privquestionsstatus = Int32.MinValue;


        [DataMember(Name = "QuestionsStatus")]
        public Int32 QuestionsStatus {
            get
            {
                // Any value below -1, including the Int32.MinValue default for an unset status,
                // reads back as 0, so callers never see the sentinel. The value -1 passes through
                // unchanged.
                return _privquestionsstatus >= -1 ? _privquestionsstatus : 0;
            }
            set { _privquestionsstatus = value; }
        }


        /// <summary>
        /// UserAnswer Tries 
        /// </summary>
        [DataMember(Name = "Tries")]
        public Int32 Tries { get; set; } = Int32.MinValue;


        /// <summary>
        /// UserAnswer AnswerDT 
        /// </summary>
        [DataMember(Name = "AnswerDT")]
        public DateTime AnswerDT { get; set; } = DateTime.MinValue;


        /// <summary>
        /// UserAnswer AnswerProfile 
        /// </summary>
        [DataMember(Name = "AnswerProfile")]
        public string AnswerProfile { get; set; } = "";

        private Int32 _privquestionspercentcorrect = Int32.MinValue;


        [DataMember(Name = "QuestionsPercentCorrect")]
        public Int32 QuestionsPercentCorrect
        {
            get
            {
                // Negative values, including the Int32.MinValue default, read as 0, so a
                // percentage that was never set reports 0 rather than a large negative number.
                return _privquestionspercentcorrect >= 0 ? _privquestionspercentcorrect : 0;
            }
            set { _privquestionspercentcorrect = value; }
        }


    }
}
