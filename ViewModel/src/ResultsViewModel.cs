/*
 * Results screen view model for a book: the constructor lays out frames scaled from a 1024 by 768
 * design, loads the localized good and bad result messages, and calls
 * StoreReviewViewModel.CheckReviewAction. QuestionsViewModel builds it lazily through its
 * ResultsVM property.
 */
using System.Collections.Generic;
using Common;
using Model;

namespace ViewModel
{
    public class ResultsViewModel : BaseViewModel
    {
        Book _book;
        public string StrGoodResult;
        public string StrBadResult;
        public enum Controls
        {
            background,
            bookTitle,
            btnQuit,
            btnReview,
            progressView,
            lblMessage
        }
        Dictionary<Controls, VMRectangle> _frames;

        public event NextQuestionHandler NextQuestionLoad;
        /// <summary>
        /// These fields are declared with new, hiding same-named members of BaseViewModel; code
        /// typed as BaseViewModel reads the base members instead.
        /// </summary>
        public new string StrBackColor = Colors.belveDexGreen;
        public new string StrBlackColor = Colors.Black;
        public new string StrWhiteColor = Colors.highlightWhite;
        public new string StrCorrectColor = Colors.belveDexGreen;
        public new string StrIncorrectColor = Colors.belveDexRed;
        public new string StrClickedColor = Colors.Gray;

        #region Initers

        public ResultsViewModel(Book currentBook, double screenX, double screenY)
        {
            _book = currentBook;
            InitFrames(screenX, screenY);
            InitStrings();
            StoreReviewViewModel.CheckReviewAction(1000);
        }

        /// <summary>
        /// The base strings are loaded first, then the two result messages.
        /// </summary>
        private void InitStrings()
        {
            base.InitStrings();
            StrGoodResult = LocalizedString("resultsVM_wellDone");
            StrBadResult = LocalizedString("resultsVM_keepGoing");
        }

        #endregion

        #region FrameSetup


        /// <summary>
        /// Only progressView, btnQuit and lblMessage are added; other controls make the Dictionary
        /// indexer throw KeyNotFoundException.
        /// </summary>
        public VMRectangle GetFrame(Controls control)
        {
            return _frames[control];
        }


        #endregion

        public void InitFrames(double screenX, double screenY)
        {
            _frames = new Dictionary<Controls, VMRectangle>();
            _frames.Add(Controls.progressView, CalculateFrame(screenX, screenY, 1024, 768, new VMRectangle(0d, 80d, 1024d, 320d)));
            _frames.Add(Controls.btnQuit, CalculateFrame(screenX, screenY, 1024, 768, new VMRectangle(944d, 60d, 60d, 60d)));
            _frames.Add(Controls.lblMessage, CalculateFrame(screenX, screenY, 1024, 768, new VMRectangle(430, 410, 300, 200)));

        }

        public delegate void NextQuestionHandler();
    }

}
