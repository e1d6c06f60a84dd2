/*
 * Holds one answer option for a quiz question: its own ID, the ID of the question it belongs to,
 * its text, whether it is correct, and how the user responded. Members marked DataMember are
 * serialized; IsHighlighted, IsEnabled and Spelling are not.
 */
using Common;
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable]
    [DataContract]
    public class Answer : ModelBase, ICaption
    {
        [DataMember(Name = "ID")]
        public int ID { get; set; } = int.MinValue;

        [DataMember(Name = "QuestionID")]
        public int QuestionID { get; set; } = int.MinValue;

        private string _privanswertext = "";

        [DataMember(Name = "AnswerText")]
        public string AnswerText
        {
            get
            {
                return _privanswertext;
            }

            set
            {
                // Text is trimmed on every write, so stored text never has surrounding whitespace;
                // a null value throws NullReferenceException.
                _privanswertext = value.Trim();
            }
        }

        [DataMember(Name = "IsCorrect")]
        public bool IsCorrect { get; set; }

        [DataMember(Name = "IsUserResponseCorrect")]
        public bool IsUserResponseCorrect { get; set; }

        [DataMember(Name = "UserRespondedDT")]
        public DateTime UserRespondedDT { get; set; } = DateTime.MinValue;

        [DataMember(Name = "AnswerOrder")]
        public int AnswerOrder { get; set; } = int.MinValue;

        [DataMember(Name = "Start")]
        public double Start { get; set; } = double.MinValue;

        [DataMember(Name = "End")]
        public double End { get; set; } = double.MinValue;

        public bool IsHighlighted { get; set; } = false;

        public bool IsEnabled { get; set; } = false;
        /// <summary>
        /// Spelling reads and writes AnswerText, so values set here are trimmed too.
        /// </summary>
        public string Spelling
        {
            get
            {
                return this.AnswerText;
            }

            set
            {
                this.AnswerText = value;
            }
        }

    }
}
