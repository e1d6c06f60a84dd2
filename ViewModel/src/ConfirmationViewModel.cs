/*
 * Backs the confirmation-code screen after registration. CheckCode sends a six-character code to
 * the server; on acceptance it swaps in the returned user and decides whether registration is
 * finished or the user must still pick an account or a school. It then raises CodeCracked with
 * that outcome for the screen to navigate. ResendCode asks the server to send the code again and
 * turns its reply into a message. EncryptedLoginPassword is static, so the value stored for a
 * parent outlives this view model.
 */
using System;
using System.Collections.Generic;
using Common;
using MobileDAL;

namespace ViewModel
{
    public class ConfirmationViewModel : BaseViewModel
    {
        public enum Controls
        {
            btnBack, lblAddCode, btnResendCode, tbxCode, lblIncorrect, lblEmail, btnSignIn, controlContainer
        }


        /// <summary>
        /// Outcome passed to CodeCracked: Finalized needs no further step, while SelectAccount and
        /// SelectSchool name the next screen.
        /// </summary>
        public enum RegistrationStatus
        {
            Finalized, SelectAccount, SelectSchool
        }

        public string StrLblNoReach;
        public string StrLblAddConfirmationCode;
        public string StrBtnResendCode;
        public string StrTbxConfirmationCode;
        public string StrLblIncorrect;
        public string StrTitle;
        public string StrResentCode;
        public string StrResendError;

        Dictionary<Controls, VMRectangle> _frames;

        public static string EncryptedLoginPassword { get; set; }


        public delegate void CodeEnteredHandler(RegistrationStatus status);
        public event CodeEnteredHandler CodeCracked;

        public ConfirmationViewModel(double screenX, double screenY)
        {
            InitFrames(screenX, screenY);
            InitStrings();
        }

        public override void InitStrings()
        {
            StrLblAddConfirmationCode = LocalizedString("confirmVM_lookforcode");
            StrBtnResendCode = LocalizedString("confirmVM_resendcode");
            StrTbxConfirmationCode = LocalizedString("confirmVM_confirmcode");
            StrLblIncorrect = LocalizedString("confirmVM_wrongcode");
            StrTitle = LocalizedString("confirmVM_confirmcode");
            StrResentCode = LocalizedString("confirmVM_emailedto") + " ";
            StrResendError = LocalizedString("confirmVM_error");
            StrLblNoReach = LocalizedString("baseVM_reachRegisterwarning");
        }

        public VMRectangle GetFrame(Controls control)
        {
            return _frames[control];
        }

        public void InitFrames(double screenX, double screenY)
        {
            _frames = new Dictionary<Controls, VMRectangle>();
            // Frames are given on a 1024 by 768 reference screen; tbxCode and lblEmail sit side by
            // side on row 150, with the resend button below at 210. Controls not added here make
            // GetFrame throw.
            _frames.Add(Controls.lblAddCode, CalculateFrame(screenX, screenY, 1024, 768, new VMRectangle(312, 100, 700, 50)));
            _frames.Add(Controls.btnResendCode, CalculateFrame(screenX, screenY, 1024, 768, new VMRectangle(312, 210, 300, 50)));
            _frames.Add(Controls.tbxCode, CalculateFrame(screenX, screenY, 1024, 768, new VMRectangle(312, 150, 250, 50)));
            _frames.Add(Controls.lblEmail, CalculateFrame(screenX, screenY, 1024, 768, new VMRectangle(570, 150, 250, 50)));
            _frames.Add(Controls.lblIncorrect, CalculateFrame(screenX, screenY, 1024, 768, new VMRectangle(387, 280, 300, 50)));

        }
        /// <summary>
        /// Returns 0 without a server call when the trimmed code is not six characters; otherwise
        /// returns the server's access value, where only 1 with a returned user changes state and
        /// raises CodeCracked.
        /// </summary>
        public int CheckCode(string code)
        {
            RegistrationStatus status = RegistrationStatus.Finalized;
            // A parent's own (private) account is its institution. Other users with no schools are
            // sent on to pick a school.
            bool institutionIdentified = CurrentUser.UserEnumType == Common.Enums.UserType.Parent;

            // Logs only whether the encrypted password is set, never its value.
            LogMessage("CheckCode currentuser.enPW set: " + !string.IsNullOrEmpty(CurrentUser.EncryptedPassword), Common.LogVerbosity.MANDATORY);

            // The length test uses the trimmed code, but the untrimmed code is what is sent.
            if (code.Trim().Length != 6) return 0;
            EvdeLixClient client = new EvdeLixClient();
            var (retAccess, newUser) = client.CheckCode(CurrentUser, code, null);
            // Only a parent's returned login password is kept in the static property.
            if (retAccess == 1 && newUser != null && newUser.UserEnumType == Common.Enums.UserType.Parent)
            {
                EncryptedLoginPassword = newUser.EncryptedLoginPassword;
            }
            // Any other access value, or a null user, leaves CurrentUser, CurrentSchool and the
            // deep-link value untouched and raises no event.
            if (retAccess == 1 && newUser != null)
            {
                CurrentUser = newUser;

                var schoolCount = newUser.GetSchools().Count;

                if (schoolCount > 0)
                {
                    LogMessage("First school: " + newUser.GetSchools()[0].SchoolName, Common.LogVerbosity.DEBUG);
                    LogMessage("school token set: " + !string.IsNullOrEmpty(newUser.GetSchools()[0].SecurityToken), Common.LogVerbosity.DEBUG);
                }

                if (schoolCount > 0)
                {
                    // With schools, finishing needs both a school already in the session and an
                    // institution on the new user; the stored school then replaces the session
                    // one. Otherwise the user must choose among accounts.
                    if (CurrentSchool != null && CurrentUser.InstitutionID > 0)
                    {
                        CurrentSchool = SQLiteDAC.ReadSchool();
                        status = RegistrationStatus.Finalized;
                        // EncryptedLoginPassword must not be null, since Trim is called on it; a
                        // blank value skips saving the token.
                        if (CurrentUser.EncryptedLoginPassword.Trim() != "")
                        {
                            SQLiteDAC.UpdateToken(CurrentUser as Model.BelveDexUser);
                        }
                    }
                    else
                    {
                        status = RegistrationStatus.SelectAccount;
                    }
                }
                else if (!institutionIdentified)
                {
                    status = RegistrationStatus.SelectSchool;
                }

                // SetUser runs only when no usable school is in the session, which covers the
                // SelectAccount and SelectSchool outcomes.
                if (CurrentSchool == null || CurrentSchool.ID < 1)
                {
                    SetUser();
                }

                // Clears the email-verification link value so it is not used again.
                DeepLinkProcessor.ClearValue(Common.Enums.UniLinkVar.EmailVerificationID);

                // Raised after CurrentUser and CurrentSchool are updated, so handlers see the new
                // state.
                CodeCracked?.Invoke(status);
            }
            return retAccess;
        }


        /// <summary>
        /// An empty reply from the server yields the localized reach warning; anything else is
        /// shown as the reply followed by " - " and the user's email.
        /// </summary>
        public string ResendCode()
        {
            EvdeLixClient client = new EvdeLixClient();
            string status = client.ResendCode(CurrentUser);
            string messageToDisplay = status + " - " + CurrentUser.Email;
            if (status == "")
            {
                return LocalizedString("baseVM_reachRegisterwarning");
            }
            return messageToDisplay;
        }
    }
}
