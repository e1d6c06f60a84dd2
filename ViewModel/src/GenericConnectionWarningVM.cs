/*
 * Supplies geometry and text for a full-screen "server is not responding" dialog. Every frame is a
 * fraction of ScreenWidth and ScreenHeight, recomputed on each read, and OKPressed and
 * CancelPressed forward to their events.
 */
using System;
using Common;


namespace ViewModel
{
    public class GenericConnectionWarningVM : BaseViewModel, IGenericNotifcationViewModel
    {
        #region Constructor(s)
        public GenericConnectionWarningVM()
        {
        }
        #endregion

        public bool CancelHidden { get; set; } = true;
        /// <summary>
        /// Inset by 5% on every side; on a 1000 by 800 screen this gives (50, 40, 900, 720).
        /// </summary>
        public IVMRectangle ForegroundFrame { get { return new VMRectangle(Math.Round(ScreenWidth * .05), Math.Round(ScreenHeight * .05), Math.Round(ScreenWidth * .9), Math.Round(ScreenHeight * 0.9)); } }
        public IVMRectangle BackgroundFrame { get { return new VMRectangle(0, 0, ScreenWidth, ScreenHeight); } }
        public IVMRectangle BtnOKFrame
        {
            get
            {
                // With Cancel hidden, OK is centred (0.39 + 0.22 / 2 = 0.5); otherwise it moves
                // right to 0.6, with Cancel at 0.18.
                if (CancelHidden)
                { 
                    return new VMRectangle(Math.Round(ScreenWidth * .39), Math.Round(ScreenHeight * .7), Math.Round(ScreenWidth * .22), Math.Round(ScreenHeight * 0.15)); 
                }
                else 
                { 
                    return new VMRectangle(Math.Round(ScreenWidth * .6), Math.Round(ScreenHeight * .7), Math.Round(ScreenWidth * .22), Math.Round(ScreenHeight * 0.15)); 
                }
            }
        }
        public IVMRectangle BtnCancelFrame { get { return new VMRectangle(Math.Round(ScreenWidth * .18), Math.Round(ScreenHeight * .7), Math.Round(ScreenWidth * .22), Math.Round(ScreenHeight * 0.15)); } }
        public IVMRectangle LblConfirmFrame { get { return new VMRectangle(Math.Round(ScreenWidth * .11), Math.Round(ScreenHeight * .07), Math.Round(ScreenWidth * .78), Math.Round(ScreenHeight * 0.62)); } }
        //Labels
        public string StrConfirmLabel { get { return BaseViewModel.LocalizedString("baseVM_serverIsNotResponding"); } }
        public string StrOK { get { return BaseViewModel.LocalizedString("baseVM_OKAlert"); } }
        public string StrCancel { get { return BaseViewModel.LocalizedString("baseVM_cancelalert"); } }
        public event OKGenericNotificationHandler OKClicked;
        public event CancelGenericNotificationHandler CancelClicked;

        /// <summary>
        /// There is no setter or initializer, so this reads false.
        /// </summary>
        public bool OKHidden { get; }

        public void CancelPressed()
        {
            // With no subscribers nothing happens.
            CancelClicked?.Invoke();
        }

        public void OKPressed()
        {
            OKClicked?.Invoke();
        }
    }
}
