/*
 * View model for a confirm dialog: it supplies frames and label strings for layout, hidden flags
 * for both buttons, and CancelPressed and OKPressed for the view to call, plus OKClicked and
 * CancelClicked events for listeners.
 */
namespace Common {
    public interface IGenericNotifcationViewModel {
        event OKGenericNotificationHandler OKClicked;
        event CancelGenericNotificationHandler CancelClicked;

        IVMRectangle ForegroundFrame { get; }
        IVMRectangle BackgroundFrame { get; }
        IVMRectangle BtnOKFrame { get; }
        IVMRectangle BtnCancelFrame { get; }
        IVMRectangle LblConfirmFrame { get; }
        string StrConfirmLabel { get; }
        string StrOK { get; }
        string StrCancel { get; }
        /// <summary>
        /// Only CancelHidden can be set; OKHidden is read-only.
        /// </summary>
        bool CancelHidden { get; set; }
        bool OKHidden { get; }


        void CancelPressed();
        void OKPressed();



    }
}
