/*
 * Describes a centred warning dialog about subscriptions. Its layout rectangles come from the
 * screen size given to the constructor, and its prompt and button texts come from the current user
 * and language. Every frame is computed again on each read. The button and label frames are
 * offsets from ForegroundFrame, so the whole dialog moves together. Child users get different
 * wording from other users. The view calls OKPressed or CancelPressed, which raise the matching
 * event only when a handler is attached.
 */
using Common;
using Common.Enums;

namespace ViewModel
{
    public class SubscriptionWarningViewModel : BaseViewModel, IGenericNotifcationViewModel
    {
        private readonly double _screenWidth;
        private readonly double _screenHeight;

        public SubscriptionWarningViewModel(double width, double height)
        {
            _screenWidth = width;
            _screenHeight = height;
        }

        public event OKGenericNotificationHandler OKClicked;
        public event CancelGenericNotificationHandler CancelClicked;

        public IVMRectangle ForegroundFrame
        {
            // Places a 377 by 264 box around the screen centre; on a 1024 by 768 screen this gives
            // X = 512 - 188 = 324 and Y = 384 - 132 = 252.
            get { return new VMRectangle((_screenWidth / 2) - 188, (_screenHeight / 2) - 132, 377, 264); }
        }

        public IVMRectangle BackgroundFrame
        {
            get { return new VMRectangle(0, 0, _screenWidth, _screenHeight); }
        }

        public IVMRectangle BtnOKFrame
        {
            get
            {
                // When Cancel is hidden, OK spans X+125 to X+253, roughly the middle of the
                // 377-wide box. Otherwise OK sits on the right from X+205 to X+333, and Cancel
                // sits on the left from X+45 to X+173.
                if(CancelHidden)
                    return new VMRectangle(ForegroundFrame.X + 125, ForegroundFrame.Y + 190, 128, 52);

                return new VMRectangle(ForegroundFrame.X + 205, ForegroundFrame.Y + 190, 128, 52);

            }
        }

        public IVMRectangle BtnCancelFrame
        {
            get { return new VMRectangle(ForegroundFrame.X + 45, ForegroundFrame.Y + 190, 128, 52); }
        }

        public IVMRectangle LblConfirmFrame
        {
            get
            {
                return new VMRectangle(ForegroundFrame.X + 22, ForegroundFrame.Y + 22, 333, 100);
            }
        }

        public string StrConfirmLabel
        {
            get
            {
                // Any language not listed below keeps the "german" key. The key is then localized
                // and inserted into the prompt.
                var language = "german";
                switch (CurrentLanguage)
                {
                    case Language.German:
                        language = "german"; break;
                    case Language.Russian:
                        language = "russian"; break;
                    case Language.Spanish:
                        language = "spanish"; break;
                    case Language.Ukrainian:
                        language = "ukrainian"; break;
                    case Language.English:
                        language = "english"; break;
                }

                // Both prompt formats receive the localized language name as their first argument;
                // only the prompt key depends on whether the user is a child.
                return CurrentUser.UserEnumType == UserType.Child ? string.Format(LocalizedString("subWarningVM_ChildPrompt"), LocalizedString(language)) : string.Format(LocalizedString("subWarningVM_AdultPrompt"), LocalizedString(language));
            }
        }
        public string StrOK
        {
            // Child users see a plain OK, while other users see a buy label.
            get { return CurrentUser.UserEnumType == UserType.Child ? LocalizedString("baseVM_OKAlert") : LocalizedString("subWarningVM_Buy"); }
        }
        public string StrCancel
        {
            get { return CurrentUser.UserEnumType == UserType.Child ? LocalizedString("subWarningVM_No") : LocalizedString("introduction_skip"); }
        }

        /// <summary>
        /// Set by the caller; besides hiding Cancel, it moves the OK button to the middle.
        /// </summary>
        public bool CancelHidden { get; set; }
        public bool OKHidden 
        {
            get
            {
                return false;
            }
        }
     

        /// <summary>
        /// Raise this on cancel event
        /// </summary>
        public void CancelPressed()
        {
            CancelClicked?.Invoke();
        }

        /// <summary>
        /// Raise this on OK event
        /// </summary>
        public void OKPressed()
        {
            OKClicked?.Invoke();
        }
    }
}
