/*
 * Supplies the text and layout for an alert shown when the server does not respond. Its rectangles
 * are fractions of the screen size passed to the constructor. The message defaults to a localized
 * server-not-responding string, and the button captions are looked up again on every read.
 * CancelHidden moves OK between a centred spot and a spot to the right of Cancel. OKPressed raises
 * OKClicked, while CancelPressed raises nothing.
 */
using Common;
using System;

namespace ViewModel
{
    public class NoConnectionAlertViewModel : BaseViewModel, IGenericNotifcationViewModel
    {
        double _screenWidth = 0;
        double _screenHeight = 0;
        string msg = "";

        public NoConnectionAlertViewModel(double screenX, double screenY, string message = "")
        {
            // Only an empty string selects the default; a null message stays null as the label
            // text.
            msg = message == "" ? LocalizedString("baseVM_serverIsNotResponding") : message;
            _screenWidth = screenX;
            _screenHeight = screenY;
        }

        public event OKGenericNotificationHandler OKClicked;
        public event CancelGenericNotificationHandler CancelClicked;

        public IVMRectangle ForegroundFrame
        {
            get
            {
                // Leaves a 5% margin on each side and covers 90% of the screen, so 1000 by 600
                // gives (50, 30, 900, 540).
                return new VMRectangle(Math.Round(_screenWidth * 0.05), Math.Round(_screenHeight * 0.05), Math.Round(_screenWidth * 0.9), Math.Round(_screenHeight * 0.9));
            }
        }

        public IVMRectangle BackgroundFrame
        {
            get
            {
                return new VMRectangle(0, 0, _screenWidth, _screenHeight);
            }
        }

        public IVMRectangle BtnOKFrame
        {
            get
            {
                // With Cancel hidden, OK is centred, because 0.39 + 0.22 / 2 = 0.5 of the width.
                // Otherwise OK sits at 0.6, to the right of Cancel, which spans 0.18 to 0.40.
                if (CancelHidden)
                {
                    return new VMRectangle(Math.Round(_screenWidth * 0.39), Math.Round(_screenHeight * 0.7), Math.Round(_screenWidth * 0.22), Math.Round(_screenHeight * 0.15));
                }
                else
                {
                    return new VMRectangle(Math.Round(_screenWidth * 0.6), Math.Round(_screenHeight * 0.7), Math.Round(_screenWidth * 0.22), Math.Round(_screenHeight * 0.15));
                }
            }
        }

        public IVMRectangle BtnCancelFrame
        {
            get
            {
                return new VMRectangle(Math.Round(_screenWidth * 0.18), Math.Round(_screenHeight * 0.7), Math.Round(_screenWidth * 0.22), Math.Round(_screenHeight * 0.15));
            }
        }

        public IVMRectangle LblConfirmFrame
        {
            get
            {
                return new VMRectangle(Math.Round(_screenWidth * 0.11), Math.Round(_screenHeight * 0.07), Math.Round(_screenWidth * 0.78), Math.Round(_screenHeight * 0.62));
            }
        }

        public string StrConfirmLabel
        {
            get
            {
                return msg;
            }
        }

        public string StrOK
        {
            get
            {
                return LocalizedString("baseVM_OKAlert");
            }
        }

        public string StrCancel
        {
            get
            {
                return LocalizedString("baseVM_cancelalert");
            }
        }

        /// <summary>
        /// Never assigned in this class, so it stays false.
        /// </summary>
        public bool OKHidden
        {
            get; private set;
        }

        /// <summary>
        /// Defaults to true, so the layout has a single centred OK button unless a caller sets this
        /// to false.
        /// </summary>
        public bool CancelHidden { get; set; } = true;

        public void CancelPressed()
        {

        }


        public void OKPressed()
        {
            // Nothing happens when no handler is attached.
            this.OKClicked?.Invoke();
        }
    }
}
