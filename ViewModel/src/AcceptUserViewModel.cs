/*
 * Drives the dialog an invited user sees to accept an invitation. It holds the invitee, sizes
 * every control as a fraction of the screen, and supplies localized labels. OKPressed checks the
 * entered passwords, sends the hashed password and code to the server, then reloads the user from
 * local storage and makes them the current user. Cancel and OK raise events for the view to
 * handle. Many values depend on Invitee.IsConfirmed: a confirmed invitee gets no password fields,
 * no password checks, another instruction text and a higher error label.
 */
using System;
using System.Collections.Generic;
using Common;
using Common.Enums;
using MobileDAL;
using Model;

namespace ViewModel
{
	public class AcceptUserViewModel:BaseViewModel, IAcceptUserViewModel
	{
        /// <summary>
        /// Keys for the _frames lookup used by GetFrame.
        /// </summary>
        public enum Controls
        {
            viewConfirm
        }
        public event ResendAcceptUserHandler ResendClicked;
        public event OKAcceptUserHandler OKClicked;
        public event CancelAcceptUserHandler CancelClicked;

        /// <summary>
        /// Must be non-null before any frame or string property that reads it is used, such as
        /// LblErrorFrame or StrEmail.
        /// </summary>
        public IBelvedexUser Invitee { get; set; }

        private IReachability _reachability;         
        private double _screenWidth,_screenHeight;
        private Dictionary<Controls, VMRectangle> _frames;
        /// <summary>
        /// Set by OKPressed; empty after a successful call, a localized message after a rejected
        /// one.
        /// </summary>
        public string StrError { get; set; } = ""; 

        public AcceptUserViewModel(double screenX, double screenY, IReachability reachability, IBelvedexUser invitee)
        {
            Invitee = invitee;
            _reachability = reachability;
            _screenWidth = screenX;
            _screenHeight = screenY;
            // InitFrames runs before InitStrings; neither reads Invitee.
            InitFrames(screenX, screenY);
            InitStrings();

        }

        public void InitFrames(double screenX, double screenY)
        {
            // No entries are added, so GetFrame throws KeyNotFoundException for any key; placement
            // comes from the frame properties below.
            this._frames = new Dictionary<Controls, VMRectangle>();
        }

        public VMRectangle GetFrame(Controls control)
        {
            return _frames[control];
        }

        /// <summary>
        /// Insets the dialog by 5% on each side: on a 1000x800 screen it is (50, 40, 900, 720).
        /// </summary>
        public IVMRectangle ForegroundFrame { get { return new VMRectangle(Math.Round(_screenWidth * 0.05), Math.Round(_screenHeight * 0.05), Math.Round(_screenWidth * 0.9), Math.Round(_screenHeight * 0.9)); } }

        public IVMRectangle BackgroundFrame { get { return new VMRectangle(0,0,_screenWidth, _screenHeight); } }

        public IVMRectangle BtnOKFrame
        {
            get {
                // With Cancel hidden, OK is centred: on a 1000-wide screen x = 390 and width 220,
                // so its middle is at 500. Otherwise it sits at x = 600, to the right of Cancel at
                // x = 180.
                if (CancelHidden)
                {
                    return new VMRectangle(Math.Round(_screenWidth*0.39), Math.Round(_screenHeight*0.55), Math.Round(_screenWidth*0.22), Math.Round(_screenHeight*0.15));                
                }
                return new VMRectangle(Math.Round(_screenWidth*0.6), Math.Round(_screenHeight*0.55), Math.Round(_screenWidth*0.22), Math.Round(_screenHeight*0.15)); 
            }
        }

        public IVMRectangle BtnUninviteFrame { get { return new VMRectangle(Math.Round(_screenWidth*0.18), Math.Round(_screenHeight*0.85), Math.Round(_screenWidth*0.64), Math.Round(_screenHeight*0.15)); } }
        public IVMRectangle BtnCancelFrame { get { return new VMRectangle(Math.Round(_screenWidth*0.18), Math.Round(_screenHeight*0.55), Math.Round(_screenWidth*0.22), Math.Round(_screenHeight*0.15)); } }
        public IVMRectangle LblConfirmFrame { get {return new VMRectangle(Math.Round(_screenWidth*0.25), Math.Round(_screenHeight*0.12), Math.Round(_screenWidth*0.5), Math.Round(_screenHeight*0.1)); } }

        public IVMRectangle LblEmailFrame { get {return new VMRectangle(Math.Round(_screenWidth*0.25), Math.Round(_screenHeight*0.05), Math.Round(_screenWidth*0.78), Math.Round(_screenHeight*0.05)); } }
        /// <summary>
        /// The password boxes end at 0.4 + 0.07 = 0.47 of the height, so an unconfirmed invitee's
        /// error sits just below them. A confirmed invitee has no password boxes, and the label
        /// moves up to 0.39.
        /// </summary>
        public IVMRectangle LblErrorFrame { get { return new VMRectangle(Math.Round(_screenWidth*0.25), Invitee.IsConfirmed?Math.Round(_screenHeight*0.39):Math.Round(_screenHeight*0.47), Math.Round(_screenWidth*0.5), Math.Round(_screenHeight*0.07)); } }
        public IVMRectangle BtnResendFrame { get { return new VMRectangle(Math.Round(_screenWidth*0.51), Math.Round(_screenHeight*0.22), Math.Round(_screenWidth*0.24), Math.Round(_screenHeight*0.07)); } }
        public IVMRectangle TbxPassword { get { return new VMRectangle(Math.Round(_screenWidth*0.25), Math.Round(_screenHeight *0.31), Math.Round(_screenWidth*0.5), Math.Round(_screenHeight*0.07)); } }
        public IVMRectangle TbxConfirmPassword { get { return new VMRectangle(Math.Round(_screenWidth*0.25), Math.Round(_screenHeight *0.4), Math.Round(_screenWidth*0.5), Math.Round(_screenHeight*0.07)); } }
        public IVMRectangle TbxConfirmationCode { get { return new VMRectangle(Math.Round(_screenWidth*0.25), Math.Round(_screenHeight *0.22), Math.Round(_screenWidth*0.24), Math.Round(_screenHeight*0.07)); } }

        public string StrConfirmationCodePlaceholder { get { return LocalizedString("confirmVM_confirmcode"); } }
                    
        public string StrEmail { get { return this.Invitee.Email;} }
        public string StrConfirmLabel { get {return this.Invitee.IsConfirmed?LocalizedString("acceptUserVM_InstructionConfirmed"):LocalizedString("acceptUserVM_Instruction");} }
        public string StrUninvite{get {return LocalizedString("accountsVM_Uninvite"); }}
        public string StrResend{get {return LocalizedString("confirmVM_resendcode"); } }
        public string StrOK { get { return LocalizedString("baseVM_OKAlert"); }}
        public string StrCancel { get { return LocalizedString("baseVM_cancelalert"); }}
        public string StrPasswordPlaceholder { get { return LocalizedString("userVM_Password"); }}
        public string StrConfirmPasswordPlaceholder { get { return LocalizedString("resetPWVM_confirmPW"); }}
        public bool CancelHidden { get; set; } = false ;
        public bool OKHidden { get { return this.Invitee.IsConfirmed; } }
        public bool PasswordHidden { get { return this.Invitee.IsConfirmed; } }

        public void CancelPressed()
        {
            CancelClicked?.Invoke();
        }

        /// <summary>
        /// Returns true whether or not the server call succeeds. Exceptions from ResendCode are not
        /// caught here.
        /// </summary>
        public bool ResendPressed()
        {
            EvdeLixClient h = new EvdeLixClient();
            h.ResendCode(Invitee);
            return true;        
        }

        /// <summary>
        /// Returns false and sets StrError on any rejection. An exception, including an
        /// InvalidCastException when Invitee is not a BelveDexUser, is logged and also returns
        /// false.
        /// </summary>
        public bool OKPressed(string code, string password, string confirmpassword)
        {
            try
            {
                // The raw password is stored on the invitee before validation, so it stays there
                // even when a check below fails.
                Invitee.EncryptedPassword = password;
                StrError = "";
                // The comparison ignores surrounding spaces, so "abc " and "abc" count as
                // matching.
                if (!this.Invitee.IsConfirmed && password.Trim()!=confirmpassword.Trim())
                {
                    StrError = LocalizedString("acceptUserVM_PWMismatch");
                    return false;
                }
                if (!this.Invitee.IsConfirmed && !UtilityFunctions.IsValidPassword(password))
                {
                    StrError = LocalizedString("resetPWVM_err");
                    return false;                
                }

                ((BelveDexUser)this.Invitee).OneWayPW = HashPassword(Invitee.EncryptedPassword);
                ((BelveDexUser)this.Invitee).OneWayCode = code;
                // Any status other than 1 is treated as a wrong code or email.
                if (new EvdeLixClient().AcceptInvite(Invitee).Status != 1)
                {
                    StrError = LocalizedString("acceptUserVM_incorrectcCodeOrEmail");
                    return false;                
                }

                // The server-accepted user is replaced by the copy read back from SQLite, before
                // it becomes CurrentUser and OKClicked fires.
                this.Invitee = SQLiteDAC.ReadUser(Invitee as BelveDexUser);

                BaseViewModel.CurrentUser = this.Invitee;
                OKClicked?.Invoke();
                return true;
            }
            catch (Exception exc)
            {
                BaseViewModel.LogMessage("AcceptUserVM OKPressed err: " + exc.Message, LogVerbosity.Exception);
                return false;
            }
        }
       

    }
}
