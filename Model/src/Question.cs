/*
 * Holds a quiz question with its text, book, numbering, time range and list of Answer objects.
 * Correctness is worked out from the answers: CorrectAnswerDict caches the IDs of correct answers,
 * CheckAnswer compares a list of chosen IDs with it, and CorrectAnswerID picks a single correct
 * ID. Both caches are filled on first read, so Answers should be filled before any of these is
 * used.
 */
using Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable]
    [DataContract]
    public class Question : ModelBase, ICaption
    {
        [DataMember(Name = "ID")]
        public int ID { get; set; } = int.MinValue;

        [DataMember(Name = "QNumber")]
        public int QNumber { get; set; } = int.MinValue;

        [DataMember(Name = "BookID")]
        public int BookID { get; set; } = int.MinValue;

        private string _privquestiontext = "";

        [DataMember(Name = "QuestionText")]
        public string QuestionText
        {
            get
            {
                return _privquestiontext;
            }

            set
            {
                // Trims on write; a null value throws NullReferenceException.
                _privquestiontext = value.Trim();
            }
        }

        [DataMember(Name = "Start")]
        public double Start { get; set; } = double.MinValue;

        [DataMember(Name = "End")]
        public double End { get; set; } = double.MinValue;
        public string UserAnswer { get; set; } = "";

        /// <summary>
        /// Returns true only if the list has as many items as there are correct answers and every
        /// item is a correct answer ID. Duplicates can pass: with correct IDs {3, 5}, the list [3,
        /// 3] has a count of 2 and both items are found, so the result is true. A null list throws.
        /// </summary>
        public bool CheckAnswer(List<int> answer)
        {
            bool correct = true;
            if (answer.Count != this.CorrectAnswerDict.Keys.Count)
            {
                correct = false;
            }
            else
            {
                foreach (var i in answer)
                {
                    if (!this.CorrectAnswerDict.ContainsKey(i))
                    {
                        correct = false;
                    }
                }
            }
            return correct;
        }

        /// <summary>
        /// Built on first read and never rebuilt, so Answers added or changed later are not
        /// reflected. Two correct answers with the same ID make Add throw ArgumentException.
        /// </summary>
        Dictionary<int, bool> _answerDict = null;
        public Dictionary<int, bool> CorrectAnswerDict
        {
            get
            {
                if (_answerDict == null)
                {
                    _answerDict = new Dictionary<int, bool>();
                    foreach (var a in this.Answers)
                    {
                        if (a.IsCorrect) { _answerDict.Add(a.ID, a.IsCorrect); }
                    }
                }
                return _answerDict;
            }
        }
        public bool UserAnsweredCorrectly { get; set; } = false;

        public bool IsEnabled { get; set; } = false;

        public bool IsCorrect { get; set; } = false;

        int _answerID = -1;
        /// <summary>
        /// When several answers are correct, the last one in the list wins. The scan runs again on
        /// every read while the result is below 1, so with no correct answer it keeps returning -1.
        /// A correct answer whose ID is still int.MinValue also gives a value below 1.
        /// </summary>
        public int CorrectAnswerID
        {
            get
            {
                if (_answerID < 1)
                {
                    foreach (var a in this.Answers)
                    {
                        if (a.IsCorrect)
                        {
                            _answerID = a.ID;
                        }
                    }
                }
                return _answerID;
            }
        }

        /// <summary>
        /// The getter creates an empty list when this field is null, so Answers never returns null,
        /// even after being set to null.
        /// </summary>
        List<Answer> _answers = null;

        [DataMember(Name = "Answers")]
        public List<Answer> Answers
        {
            get
            {
                if (_answers == null)
                {
                    _answers = new List<Answer>();
                }
                return _answers;
            }

            set
            {
                _answers = value;
            }
        }

        /// <summary>
        /// Spelling reads and writes QuestionText, so values set here are trimmed too.
        /// </summary>
        public string Spelling
        {
            get
            {
                return this.QuestionText;
            }

            set
            {
                this.QuestionText = value;
            }
        }

    }
}
