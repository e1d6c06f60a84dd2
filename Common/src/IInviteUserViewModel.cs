/*
 * View model for an invite dialog: frames for layout, label, error and placeholder strings, and an
 * email box frame for the view to arrange. CancelPressed dismisses nothing by itself here, and
 * OKPressed takes the typed email. Listeners subscribe to OKClicked and CancelClicked.
 */
using System;

namespace Common {
    public interface IInviteUserViewModel {
        event OKInviteUserHandler OKClicked;
        event CancelInviteUserHandler CancelClicked;

        IVMRectangle ForegroundFrame { get; }
        IVMRectangle BackgroundFrame { get; }
        IVMRectangle BtnOKFrame { get; }
        IVMRectangle BtnCancelFrame { get; }
        IVMRectangle LblConfirmFrame { get; }
        IVMRectangle LblErrorFrame { get; }
        IVMRectangle TbxEmail { get; }
        string StrConfirmLabel { get; }
        string StrOK { get; }
        string StrCancel { get; }
        string StrError { get; }
        string StrEmailPlaceholder { get; }

        bool CancelHidden { get; set; }
        bool OKHidden { get; }

        void CancelPressed();
        /// <summary>
        /// Takes the email and an admin flag that defaults to false, and returns a pair of an
        /// IBelvedexUser and a string.
        /// </summary>
        Tuple<IBelvedexUser, string> OKPressed(string email, bool isAdmin = false);
    }
}
