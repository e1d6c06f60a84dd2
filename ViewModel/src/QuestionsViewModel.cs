/*
 * View model behind a book's question-and-answer screen: it walks a book's questions by index,
 * records each answer, reports progress, and tells the view when question and answer captions
 * should highlight during audio playback. A student's past answers are loaded once (UpdateData,
 * run by one constructor or by InitDataAsync), which also moves the index to where the student
 * left off. UserAnswer stores a choice, then calls NextQuestion, which either raises
 * NextQuestionLoad or finishes through FinishQuestionTask and ResultsLoad. Most per-question
 * members read the question at QuestionIndex, and AnswersViewModels and CurrentQuestionEndTime are
 * caches tied to that index. Audio, playback time and volume are passed straight through to
 * CurrentBookVM.
 */
using System.Collections.Generic;
using Common;
using Model;
using MobileDAL;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ViewModel
{
    public class QuestionsViewModel : BaseViewModel, ICaptionContainer, IPostInitViewModel
    {
        private Book _book;
        private IBelvedexUser _bookOwner;
        /// <summary>
        /// Turns on re-answer mode: GetNextQuestionIndex then skips questions already answered
        /// correctly.
        /// </summary>
        public bool IsReAnswerEnable;
        public bool IsInited;
        int _qIndex;
        /// <summary>
        /// Set by UpdateData when saved answers reach the last question; read through IsCompleted.
        /// </summary>
        bool _isCompleted;
        bool _firstStrike;
        /// <summary>
        /// Cached latest answer end time for the current question; 0 means not yet computed, and
        /// the QuestionIndex setter resets it.
        /// </summary>
        double _currentQuestionEndTime;
        ResultsViewModel _currentResultsVM;
        public event NextQuestionHandler NextQuestionLoad;
        public event ResultsHandler ResultsLoad;
        /// <summary>
        /// Tracks whether the question caption is highlighted, so HiglightQuestionChange reports
        /// only transitions.
        /// </summary>
        bool IsQHighlighted;
        /// <summary>
        /// Lazily built answer models for the current question; null forces a rebuild from the
        /// question at QuestionIndex.
        /// </summary>
        List<AnswerViewModel> _answersViewModels;

        public new event StopAudioHandler StopAudioEvent;

        public enum Controls
        {
            lblQuestionText,
            btnNext,
            btnAudio,
            btnBook,
            answersView,
            progressView,
            btnControlStrip,
            imgInstruction,
            tvwInstruction,
            btnBack,
            bookTitle,
            btnPrev,
            alertViewWithImg,
            alertView,
            btnAvatar
        }

        public enum HighlightChange
        {
            Start,
            Stop,
            None
        }

        public delegate void NextQuestionHandler();
        public delegate void ResultsHandler();

        /// <summary>
        /// Layout rectangles per control, filled once by InitFrames and read by GetFrame.
        /// </summary>
        Dictionary<Controls, VMRectangle> _frames;
        double _screenX;
        double _screenY;

        public string StrBackColor = Colors.belveDexGreen;
        public string StrBlackColor = Colors.Black;
        public string StrWhiteColor = Colors.highlightWhite;
        public string StrCorrectColor = Colors.belveDexGreen;
        public string StrIncorrectColor = Colors.belveDexRed;
        public string StrClickedColor = Colors.Gray;

        #region Initers
        /// <summary>
        /// For students this constructor loads saved answers synchronously; other users start at
        /// question 0.
        /// </summary>
        public QuestionsViewModel(Book currentBook, IBelvedexUser user, double screenX, double screenY, bool isOnline)
        {
            QuestionIndex = 0;
            _book = currentBook;
            _bookOwner = user;
            InitFrames(screenX, screenY);

            if (_bookOwner.UserEnumType == Common.Enums.UserType.Student)
            {
                UpdateData();
            }
        }

        /// <summary>
        /// Loads no answers; call InitDataAsync afterwards to load them and set IsInited.
        /// </summary>
        public QuestionsViewModel(Book currentBook, IBelvedexUser user, double screenX, double screenY)
        {
            QuestionIndex = 0;
            _book = currentBook;
            _bookOwner = user;
            InitFrames(screenX, screenY);
        }



        #endregion

        #region Audio

        /// <summary>
        /// Setting the index clears the cached end time but not _answersViewModels; NextQuestion
        /// and ResetAnswers clear that cache.
        /// </summary>
        public int QuestionIndex
        {
            get
            {
                return _qIndex;
            }
            set
            {
                _currentQuestionEndTime = 0;
                _qIndex = value;
            }
        }

        public int QuestionCount => _book.Questions.Count;

        public string AudioPath { get { return CurrentBookVM.AudioPath; } set { return; } }

        public double CurrentPlaybackTime
        {
            get { return CurrentBookVM.CurrentPlaybackTime; }
        }

        public double Volume {
            get { return CurrentBookVM.Volume; }
            set { CurrentBookVM.Volume = value; }
        }

        /// <summary>
        /// Reads the question status and index from CurrentBookVM.CurrentQuestionsModel, not from
        /// this instance's QuestionIndex.
        /// </summary>
        public bool IsReAnswerCurrentPageEnable
        {
            get { return IsReAnswerEnable && !(CurrentBookVM.CurrentQuestionsModel.QuestionCorrectlyAnsweredbyIndex(CurrentBookVM.CurrentQuestionsModel.QuestionIndex) == Common.Enums.QuestionStatus.WellDone); }

        }

        public bool GetIsReAnswerEnable(int index)
        {
            return IsReAnswerEnable && !(CurrentBookVM.CurrentQuestionsModel.GetQuestionStatus(index) == Common.Enums.QuestionStatus.WellDone);
        }

        #endregion

        #region Model Interactions



        /// <summary>
        /// Loads the owner's saved answers for the current book and copies correctness and answer
        /// text onto the matching questions. When online, answers come from the server and are
        /// written to SQLite; offline, they come from SQLite only. Any exception returns false with
        /// no question changed, and a null list returns true with the index untouched. The index
        /// then moves to one past the highest answered question.
        /// </summary>
        public bool UpdateData()
        {
            var client = new EvdeLixClient();
            List<UserAnswer> uaList;
            int lastIndex;
            int qListCount;

            try
            {
                // With no current book view model the lookup uses ID -1.
                int CurrentBookID = CurrentBookVM == null ? -1 : CurrentBookVM.ID;
                if (Reachability.IsOnline())
                {
                    uaList = client.GetUserAnswers(_bookOwner, CurrentBookID);
                    SQLiteDAC.UpdateUserAnswers(uaList, _bookOwner.ID, CurrentBookID);
                }
                else
                {
                    uaList = SQLiteDAC.GetUserAnswers(_bookOwner.ID, CurrentBookID);
                }
            }
            catch (Exception)
            {
                return false;
            }

            if (uaList == null)
                return true;

            lastIndex = 0;

            // Each saved answer is matched against every question by ID; lastIndex ends one past
            // the highest matched position. Example: with 5 questions and answers at positions 0,
            // 1 and 3, lastIndex becomes 4.
            foreach (UserAnswer ua in uaList)
            {

                {
                    foreach (Question q in _book.Questions)
                    {
                        if (ua.QuestionID == q.ID)
                        {
                            q.UserAnsweredCorrectly = ua.IsCorrect;
                            q.UserAnswer = ua.AnswerProfile;
                            var currentIndex = _book.Questions.IndexOf(q);
                            if (currentIndex >= lastIndex)
                            {
                                lastIndex = currentIndex + 1;
                            }
                        }
                    }
                }

            }

            qListCount = _book.Questions.Count;

            // If the last question has an answer, the book counts as completed and the index stays
            // on the last question: 5 questions with position 4 answered gives lastIndex 5,
            // clamped to 4. An empty question list gives 0 >= 0, so it is marked completed with
            // index -1.
            if (lastIndex >= qListCount)
            {
                _isCompleted = true;
                lastIndex = qListCount - 1;
            }

            QuestionIndex = lastIndex;

            LogMessage("ANSWER CNT: " + uaList.Count.ToString());
            return true;
        }

        /// <summary>
        /// True when either this view model or CurrentBookVM marks the questions as completed.
        /// </summary>
        public bool IsCompleted
        {
            get
            {
                return _isCompleted || CurrentBookVM.IsQuestionsCompleted;
            }
        }

        public void PlayAudio(bool IsQController = false, bool isForcePly = false)
        {
            CurrentBookVM.PlayAudio(true, false);
        }

        public bool IsPageTurn
        {
            get { return false; }
            set { return; }
        }


        /// <summary>
        /// Moves to the next question index; a result past the end finishes the task instead of
        /// loading a question.
        /// </summary>
        public void NextQuestion()
        {
            var index = QuestionIndex;
            var count = QuestionCount;
            int setIndex = GetNextQuestionIndex();
            if (setIndex < QuestionCount) //# of questions in book
            {
                // The answer cache must be cleared before the index changes so AnswersViewModels
                // rebuilds for the new question.
                _answersViewModels = null;
                QuestionIndex = setIndex;

                NextQuestionLoad?.Invoke();
            }
            else
            {

                FinishQuestionTask();
            }
        }

        /// <summary>
        /// In re-answer mode, returns the first question after the current one not answered
        /// correctly, or QuestionCount if none remains; otherwise returns the next index. Example:
        /// current 1, correctness [true, false, true, false] gives 3 in re-answer mode and 2
        /// otherwise.
        /// </summary>
        public int GetNextQuestionIndex()
        {
            if (IsReAnswerEnable)
            {
                for (int i = 0; i < _book.Questions.Count; i++)
                {

                    if (!_book.Questions[i].UserAnsweredCorrectly && i > QuestionIndex)
                    {
                        return i;
                    }

                }
                return QuestionCount;
            }
            else
            {
                return QuestionIndex + 1;
            }
        }

        /// <summary>
        /// Index of the first question not answered correctly, or 0 when all are correct or the
        /// list is empty.
        /// </summary>
        public int GetFirstWrongAnswer()
        {

            for (int i = 0; i < _book.Questions.Count; i++)
            {

                if (!_book.Questions[i].UserAnsweredCorrectly)
                {
                    return i;
                }

            }
            return 0;


        }

        /// <summary>
        /// Status is pushed to CurrentBookVM before ResultsLoad so handlers see the updated status.
        /// </summary>
        public void FinishQuestionTask()
        {
            CurrentBookVM.UpdateQuestionStatus(this);
            ResultsLoad?.Invoke();
        }



        /// <summary>
        /// Records the chosen answer IDs for the current question, updates the in-memory question,
        /// saves it for students in the background, then advances. The answer profile is the IDs
        /// joined by commas, so [3, 7] becomes "3,7".
        /// </summary>
        public void UserAnswer(List<int> answerList)
        {
            var client = new EvdeLixClient();
            var ua = new UserAnswer();

            ua.QuestionID = _book.Questions[QuestionIndex].ID;
            ua.BookID = _book.ID;
            var answer = "";
            foreach (var aID in answerList)
            {

                if (answer == "")
                {
                    answer = aID.ToString();
                }
                else
                {
                    answer += "," + aID.ToString();
                }

            }

            ua.IsCorrect = _book.Questions[QuestionIndex].CheckAnswer(answerList);
            ua.UserID = _bookOwner.ID;
            ua.AnswerProfile = answer;
            // Manually set UserAnswer as setting ua.IsCorrect doesn't seem to cast it to Question List
            _book.Questions[QuestionIndex].UserAnswer = answer;
            _book.Questions[QuestionIndex].UserAnsweredCorrectly = ua.IsCorrect;
            // Both values are computed after the current question was updated above, so they
            // include this answer.
            ua.QuestionsStatus = (int)AllQuestionsStatus;
            ua.QuestionsPercentCorrect = Convert.ToInt32(PercentageCorrect);

            // New way with the multi call
            var uaList = new List<UserAnswer> { ua };
            // Pass in a flag to identify if this is the last question in the book.
            var isLastQuestion = (QuestionIndex == (QuestionCount - 1));
            // The save runs on a background task and is not awaited, so NextQuestion runs right
            // away. The local SQLite write comes first; the server call is made only when online.
            // isLastQuestion was captured before NextQuestion changes the index.
            if (_bookOwner.UserEnumType == Common.Enums.UserType.Student)
            {
                Task.Run(() =>
                {

                    SQLiteDAC.WriteUserAnswer(ua);

                    if (Reachability.IsOnline())
                    {
                        client.SaveUserAnswer(_bookOwner, uaList, isLastQuestion);

                    }

                });
            }

            LogMessage("UserAnswer2");
            NextQuestion();
        }

        /// <summary>
        /// Whole-number percentage of questions answered correctly; integer division truncates,
        /// so 2 of 3 gives 66. Returns 0 for a book without questions.
        /// </summary>
        public double PercentageCorrect
        {
            get
            {
                var max = 0;
                foreach (var q in _book.Questions)
                {
                    if (q.UserAnsweredCorrectly)
                    {
                        max += 1;
                    }
                }

                if (_book.Questions.Count == 0 || max == 0)
                {
                    return 0;
                }

                return max * 100 / _book.Questions.Count;
            }
        }

        /// <summary>
        /// True when the book has at least one question with a stored answer and at least one
        /// without.
        /// </summary>
        public bool IsQuestionsAnsweredPartially()
        {
            var firstAnswered =
                _book.Questions.FirstOrDefault(q => string.IsNullOrEmpty(q.UserAnswer));
            var notAnswered =
                _book.Questions.FirstOrDefault(q => !string.IsNullOrEmpty(q.UserAnswer));

            return firstAnswered != null && notAnswered != null;
        }


        //Check if all the answers are correct
        public Common.Enums.QuestionStatus AllQuestionsStatus
        {
            get
            {
                int incorrect = 0;
                foreach (var q in _book.Questions)
                {
                    if (q.UserAnswer == null || q.UserAnswer == "")
                    {
                        return Common.Enums.QuestionStatus.Unknown;
                    }

                    if (!q.UserAnsweredCorrectly)
                    {
                        incorrect++;
                    }
                }
                if (incorrect > _book.Questions.Count * (1 - (Common.Constants.BookQuestionsPassPercentage * 0.01)))
                {
                    return Common.Enums.QuestionStatus.NotWellDone;
                }
                return Common.Enums.QuestionStatus.WellDone;
            }
        }

        /// <summary>
        /// Questions after QuestionIndex always report Unknown. A question not answered correctly
        /// is NotWellDone only when its stored answer is exactly empty; a null answer gives
        /// Unknown.
        /// </summary>
        public Common.Enums.QuestionStatus QuestionCorrectlyAnsweredbyIndex(int i)
        {
            if (QuestionIndex >= i && _book.Questions.Count > i && i >= 0)
            {
                var q = _book.Questions[i];
                if (q.UserAnsweredCorrectly)
                {
                    return Common.Enums.QuestionStatus.WellDone;
                }
                else
                {
                    if (q.UserAnswer == "")
                    {
                        return Common.Enums.QuestionStatus.NotWellDone;
                    }
                }
            }
            return Common.Enums.QuestionStatus.Unknown;

        }

        /// <summary>
        /// Same rules as QuestionCorrectlyAnsweredbyIndex, but without limiting the index to
        /// questions up to QuestionIndex.
        /// </summary>
        public Common.Enums.QuestionStatus GetQuestionStatus(int i)
        {
            if (_book.Questions.Count > i && i >= 0)
            {
                var q = _book.Questions[i];
                if (q.UserAnsweredCorrectly)
                {
                    return Common.Enums.QuestionStatus.WellDone;
                }
                else
                {
                    if (q.UserAnswer == "")
                    {
                        return Common.Enums.QuestionStatus.NotWellDone;
                    }
                }
            }
            return Common.Enums.QuestionStatus.Unknown;
        }

        /// <summary>
        /// Returns -1 for an index outside the question list.
        /// </summary>
        public int QuestionIDByIndex(int i)
        {
            if (_book.Questions.Count > i && i >= 0)
            {
                return _book.Questions[i].ID;
            }
            else
            {
                return -1;
            }
        }

        public int CurrentQuestionID
        {

            get { return _book.Questions[QuestionIndex].ID; }

        }

        public string CurrentQuestionUserAnswer
        {

            get { return _book.Questions[QuestionIndex].UserAnswer; }
        }

        public double CurrentQuestionStartTime
        {

            get { return _book.Questions[QuestionIndex].Start; }

        }

        /// <summary>
        /// The end time is the latest End among the current question's answers, computed once per
        /// index. If no answer ends after 0, the result is 0 and it is recomputed on each read.
        /// </summary>
        public double CurrentQuestionEndTime
        {

            get
            {
                if (_currentQuestionEndTime == 0)
                {
                    foreach (var a in _book.Questions[QuestionIndex].Answers)
                    {
                        if (a.End > _currentQuestionEndTime)
                        {
                            _currentQuestionEndTime = a.End;
                        }
                    }
                }
                return _currentQuestionEndTime;

            }

        }

        /// <summary>
        /// Built on first read with the screen size stored by InitFrames; setting null makes the
        /// next read build a new one.
        /// </summary>
        public ResultsViewModel ResultsVM

        {

            get
            {
                if (_currentResultsVM == null)
                {
                    _currentResultsVM = new ResultsViewModel(_book, _screenX, _screenY);
                }
                return _currentResultsVM;
            }
            set => _currentResultsVM = value;
        }

        /// <summary>
        /// Clears the question flag and every answer flag for the current question, so the next
        /// highlight checks can report Start again.
        /// </summary>
        public void KillHighlights()
        {
            IsQHighlighted = false;
            foreach (var answer in _book.Questions[QuestionIndex].Answers)
            {
                answer.IsHighlighted = false;
            }
        }

        public bool IsPlaying
        {
            get;
            set;
        }

        /// <summary>
        /// Reports Start when the time enters the question's open interval (Start, End) while
        /// unhighlighted, and Stop when it leaves the interval while highlighted; otherwise None. A
        /// time exactly equal to Start or End never changes state.
        /// </summary>
        public HighlightChange HiglightQuestionChange(double currenttime)
        {
            LogMessage(IsQHighlighted.ToString());

            var currentqust = _book.Questions[QuestionIndex];
            if (currentqust.Start < currenttime && currentqust.End > currenttime && !IsQHighlighted)
            {
                IsQHighlighted = true;
                return HighlightChange.Start;
            }
            else if (currenttime > currentqust.End || currenttime < currentqust.Start)
            {
                if (IsQHighlighted)
                {

                    IsQHighlighted = false;
                    return HighlightChange.Stop;
                }
            }
            return HighlightChange.None;
        }

        /// <summary>
        /// Applies the same interval rules as HiglightQuestionChange to the answer with ID aID,
        /// keeping state in the answer's own IsHighlighted flag. An unknown ID gives None.
        /// </summary>
        public HighlightChange HighlightAnswerChange(double currenttime, int aID)
        {
            foreach (var a in _book.Questions[QuestionIndex].Answers)
            {
                if (a.ID == aID)
                {
                    if (a.Start < currenttime && a.End > currenttime && !a.IsHighlighted)
                    {
                        a.IsHighlighted = true;
                        return HighlightChange.Start;
                    }
                    else if (currenttime > a.End || currenttime < a.Start)
                    {
                        if (a.IsHighlighted)
                        {
                            a.IsHighlighted = false;
                            return HighlightChange.Stop;
                        }
                    }
                }
            }
            return HighlightChange.None;
        }

        /// <summary>
        /// True only when the questions are completed, this answer is correct, the current question
        /// is not WellDone, the question has several correct answers, the stored answer contains
        /// this answer's ID, and it contains no wrong answer's ID.
        /// </summary>
        public bool IsNeededShowRightAnswer(AnswerViewModel aVM)
        {

            var isNeededShowRightAnswer = false;
            if (IsCompleted && aVM.IsCorrect && GetQuestionStatus(QuestionIndex) != Common.Enums.QuestionStatus.WellDone)
            {
                var condition1 = (QuestionState == 0);
                var condition2 = CurrentQuestionUserAnswer.Contains((aVM.AnswerID).ToString());
                if (condition1 && condition2)
                {
                    var wrongAnswers = AnswersViewModels.Where(x => !x.IsCorrect).ToList();
                    var IsRightAnswerAlreadyAnswered = false;
                    foreach (var wrongA in wrongAnswers)
                    {

                        if (CurrentQuestionUserAnswer.Contains((wrongA.AnswerID).ToString()))
                        {
                            IsRightAnswerAlreadyAnswered = true;
                            break;
                        }
                    }
                    if (!IsRightAnswerAlreadyAnswered)
                    {
                        isNeededShowRightAnswer = true;
                    }


                }
            }

            return isNeededShowRightAnswer;
        }


        /// <summary>
        /// 0 when the current question has more than one correct answer, otherwise 1.
        /// </summary>
        public int QuestionState
        {
            get
            {
                var state = 1;
                if (AnswersViewModels.Where(x => x.IsCorrect).ToList().Count > 1)
                {
                    state = 0;

                }
                return state;
            }
        }

        public int CorrectAnswerID
        {
            get
            {
                return _book.Questions[QuestionIndex].CorrectAnswerID;
            }
        }


        public string CurrentQuestionText
        {
            get
            {
                return _book.Questions[QuestionIndex].QuestionText;
            }
        }

        public List<AnswerViewModel> AnswersViewModels
        {
            get
            {

                if (_answersViewModels == null)
                {
                    _answersViewModels = new List<AnswerViewModel>();
                    foreach (Answer a in _book.Questions[QuestionIndex].Answers)
                    {
                        var answer = new AnswerViewModel(a);
                        _answersViewModels.Add(answer);
                    }
                }
                return _answersViewModels;
            }
        }

        public void ResetAnswers()
        {
            _answersViewModels = null;
        }

        public double ProportionCorrect
        {
            get
            {
                int corrects = 0;
                foreach (Question q in _book.Questions)
                {
                    // Because QuestionCorrectlyAnsweredbyIndex returns Unknown past QuestionIndex,
                    // only questions up to the current one can count. Example: index 4, three
                    // correct among the first five, 10 questions gives 0.3.
                    if (QuestionCorrectlyAnsweredbyIndex(_book.Questions.IndexOf(q)) == Common.Enums.QuestionStatus.WellDone) { corrects += 1; }
                }

                LogMessage("CorrectCnt: " + corrects.ToString());
                LogMessage("QuestionCount: " + QuestionCount.ToString());

                return (double)corrects / (double)QuestionCount;
            }

        }

        /// <summary>
        /// Built from the lower-cased language enum name and the book ID; a book 42 whose language
        /// name were English would give "/books/english42/42.txt".
        /// </summary>
        public string MetadataRelativeFile
        {
            get
            {
                return "/books/" + ((Common.Enums.Language)_book.LanguageID).ToString().ToLower() + _book.ID.ToString() + "/" + _book.ID.ToString() + ".txt";
            }
        }

        public string Title
        {
            get { return _book.Title.Trim(); }
        }


        #endregion

        #region FrameSetup

        /// <summary>
        /// The Dictionary indexer throws KeyNotFoundException for controls InitFrames does not add,
        /// such as btnBack or btnPrev.
        /// </summary>
        public VMRectangle GetFrame(Controls control)
        {
            return _frames[control];
        }


        #endregion

        /// <summary>
        /// Stores the screen size for ResultsVM and fills _frames. Most rectangles are laid out for
        /// a 1024 by 768 design and passed to CalculateFrame; btnBook and the two instruction
        /// frames are computed directly from the screen size.
        /// </summary>
        public void InitFrames(double screenX, double screenY)
        {
            _screenX = screenX;
            _screenY = screenY;

            _frames = new Dictionary<Controls, VMRectangle>();

            _frames.Add(Controls.btnControlStrip, CalculateFrame(screenX, screenY, 1024, 768, new VMRectangle(624, 0, 400, 200)));
            _frames.Add(Controls.btnBook, new VMRectangle(Math.Round(screenX / 40), Math.Round(screenY / 40), 40, 40));
            _frames.Add(Controls.progressView, CalculateFrame(screenX, screenY, 1024, 768, new VMRectangle(0, 80, 1024, 320)));
            _frames.Add(Controls.lblQuestionText, CalculateFrame(screenX, screenY, 1024, 768, new VMRectangle(200, 400, 624, 100)));
            _frames.Add(Controls.btnAudio, CalculateFrame(screenX, screenY, 1024, 768, new VMRectangle(824, 430, 40, 40)));
            _frames.Add(Controls.answersView, CalculateFrame(screenX, screenY, 1024, 768, new VMRectangle(0, 500, 1024, 400)));
            _frames.Add(Controls.btnNext, CalculateFrame(screenX, screenY, 1024, 768, new VMRectangle(943, 359, 61, 61)));
            // All four values derive from screenX: a width of 1000 gives position (350, 100) and
            // size 300 by 300. The text view below starts at 450 and takes the remaining screenY -
            // 450 of height.
            _frames.Add(Controls.imgInstruction, new VMRectangle(Math.Round(screenX * 0.35), Math.Round(screenX * .10), Math.Round(screenX * 0.3), Math.Round(screenX * .3)));
            _frames.Add(Controls.tvwInstruction, new VMRectangle(0, Math.Round(screenX * .45), screenX, Math.Round(screenY - screenX * .45)));

        }


        #region Instructions
        /// <summary>
        /// Selects the instruction image and text: 0 and 1 each have their own entries, any other
        /// value gives empty strings.
        /// </summary>
        public int InstructionState { get; set; } = 0;
        public enum InstructionsState { AnswerGesture, QuestionGesture }
        public string InstructionImagePath
        {
            get
            {

                switch (InstructionState)
                {
                    case 0:
                        return "Stores/Images/Questions/questionsPopupImage2.png";
                    case 1:
                        return "Stores/Images/Questions/questionsPopupImage1.png";
                    default:
                        return "";

                }

            }
        }
        public string InstructionsText
        {
            get
            {
                switch (InstructionState)
                {
                    case 0:
                        return LocalizedString("questionsVM_instructions2");
                    case 1:
                        return LocalizedString("questionsVM_instructions3");
                    default:
                        return "";

                }

            }
        }
        public string InstructionsTextColor
        {
            get
            {
                return Colors.instructionsGreen;

            }
        }

        /// <summary>
        /// Only state 0 shows instructions, so one DismissInstructions call from 0 returns false.
        /// </summary>
        public bool ShouldDisplayInstructions
        {
            get { return InstructionState < 1; }
        }

        public bool DismissInstructions()
        {
            InstructionState++;
            return ShouldDisplayInstructions;

        }
        #endregion

        #region CaptionContainer
        /// <summary>
        /// Returns null for any caption that is not a Question; for a question it returns
        /// CurrentBookVM.CurrentBookJSON whatever the caption's content.
        /// </summary>
        public string ChangeCaption(ICaption caption, bool ModifySubsequent = false)
        {
            if (!(caption is Question))
            {
                return null;
            }
            return CurrentBookVM.CurrentBookJSON;
        }

        /// <summary>
        /// Linear search over the book's questions by ID; null when none matches.
        /// </summary>
        public ICaption GetCaptionByID(int id)
        {
            foreach (var question in _book.Questions)
            {
                if (question.ID == id)
                {
                    return question;
                }
            }
            return null;
        }

        public ICaption GetNextCaption(int id)
        {
            return null;
        }

        public ICaption GetPreviousCaption(int id)
        {
            return null;
        }
        #endregion

        #region AnswerViewModel
        /// <summary>
        /// Wraps one Answer for the answer list, copying its ID, text and correctness at
        /// construction, and serves it as a caption.
        /// </summary>
        public class AnswerViewModel : ICaptionContainer
        {
            private Answer _answer;
            public int AnswerID { get; set; }
            public string AnswerText { get; set; }
            public bool IsCorrect { get; set; }

            public event StopAudioHandler StopAudioEvent;

            public AnswerViewModel(Answer a)
            {
                _answer = a;
                AnswerID = a.ID;
                AnswerText = a.AnswerText;
                IsCorrect = a.IsCorrect;
            }

            public string Title { get { return CurrentBookVM.Title; } }

            /// <summary>
            /// Serializes the wrapped Answer to JSON with Newtonsoft, whatever caption is passed.
            /// </summary>
            public string ChangeCaption(ICaption caption, bool ModifySubsequent = false)
            {


                return Newtonsoft.Json.JsonConvert.SerializeObject(_answer);
            }

            /// <summary>
            /// Always returns the wrapped answer, whatever the ID.
            /// </summary>
            public ICaption GetCaptionByID(int id)
            {
                return _answer;
            }

            public ICaption GetNextCaption(int id)
            {
                return null;
            }

            public ICaption GetPreviousCaption(int id)
            {
                return null;
            }

            public string AudioPath { get { return CurrentBookVM.AudioPath; } set { return; } }

            public double CurrentPlaybackTime
            {
                get { return CurrentBookVM.CurrentPlaybackTime; }

            }

            public double Volume
            {
                get { return CurrentBookVM.Volume; }
                set { CurrentBookVM.Volume = value; }
            }
            public bool IsPageTurn
            {
                get { return false; }
                set { return; }
            }

            public void PlayAudio(bool IsQController = false, bool isForcePlay = false)
            {
                CurrentBookVM.PlayAudio(true, false);


                return;
            }
        }
        #endregion

        /// <summary>
        /// Runs UpdateData on a thread-pool task for students, sets IsInited to its result, and
        /// returns it; other users succeed at once without loading answers.
        /// </summary>
        public async Task<bool> InitDataAsync()
        {
            bool result = false;
            await Task.Run(async () =>
            {
                if (_bookOwner.UserEnumType == Common.Enums.UserType.Student)
                {
                    result = UpdateData();
                }
                else
                {
                    result = true;
                }
            });
            IsInited = result;
            return result;
        }
    }
}
