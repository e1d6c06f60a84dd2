/*
 * Drives the invite-user dialog: it gives frames as fractions of the screen size and localized
 * labels, and checks an email before asking the server to invite it. The invited user is a Teacher
 * when a current school exists and a ParentMentor otherwise. OK and Cancel reach listeners through
 * OKClicked and CancelClicked, and a valid invite also calls UserUpdated.
 */
using System;
using System.Collections.Generic;
using Common;
using MobileDAL;
using Model;
using Newtonsoft.Json;

namespace ViewModel
{
    public class InviteUserViewModel : BaseViewModel, IInviteUserViewModel
    {
        public event OKInviteUserHandler OKClicked;
        public event CancelInviteUserHandler CancelClicked;

        IReachability _reachability;

        double _screenWidth;
        double _screenHeight;

        /// <summary>
        /// InitFrames leaves this empty, so GetFrame throws KeyNotFoundException for every control,
        /// viewConfirm included.
        /// </summary>
        Dictionary<Controls, VMRectangle> _frames;

        public InviteUserViewModel(double screenX, double screenY, IReachability reachability)
        {
            _reachability = reachability;

            _screenWidth = screenX;
            _screenHeight = screenY;

            InitFrames(screenX, screenY);
            InitStrings();
        }
        public void InitFrames(double screenX, double screenY)
        {
            _frames = new Dictionary<InviteUserViewModel.Controls, BaseViewModel.VMRectangle>();
        }
        public VMRectangle GetFrame(Controls control)
        {
            return _frames[control];
        }
        /// <summary>
        /// Frames are recomputed on every read from the stored screen size. For 1000×800 the
        /// foreground is (50, 40, 900, 720).
        /// </summary>
        public IVMRectangle ForegroundFrame
        {
            get
            {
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
        /// <summary>
        /// With Cancel hidden, OK moves to 39% so its 22% width is centred (39 + 11 = 50).
        /// Otherwise it sits at 60%, to the right of Cancel at 18%.
        /// </summary>
        public IVMRectangle BtnOKFrame
        {
            get
            {
                
                if (CancelHidden)
                {
                    return new VMRectangle(Math.Round(_screenWidth * 0.39), Math.Round(_screenHeight * 0.5), Math.Round(_screenWidth * 0.22), Math.Round(_screenHeight * 0.15));
                }
                return new VMRectangle(Math.Round(_screenWidth * 0.6), Math.Round(_screenHeight * 0.5), Math.Round(_screenWidth * 0.22), Math.Round(_screenHeight * 0.15));
            }
        }
        public IVMRectangle BtnCancelFrame
        {
            get
            {
                return new VMRectangle(Math.Round(_screenWidth * 0.18), Math.Round(_screenHeight * 0.5), Math.Round(_screenWidth * 0.22), Math.Round(_screenHeight * 0.15));
            }
        }

        public IVMRectangle LblConfirmFrame
        {
            get
            {
                return new VMRectangle(Math.Round(_screenWidth * 0.11), Math.Round(_screenHeight * 0.05), Math.Round(_screenWidth * 0.78), Math.Round(_screenHeight * 0.25));
            }
        }

        public IVMRectangle TbxEmail
        {
            get
            {
                return new VMRectangle(Math.Round(_screenWidth * 0.25), Math.Round(_screenHeight * 0.27), Math.Round(_screenWidth * 0.5), Math.Round(_screenHeight * 0.07));
            }
        }

        public IVMRectangle LblErrorFrame
        {
            get
            {
                return new VMRectangle(Math.Round(_screenWidth * 0.25), Math.Round(_screenHeight * 0.35), Math.Round(_screenWidth * 0.5), Math.Round(_screenHeight * 0.07));
            }
        }

        public string StrConfirmLabel
        {
            get
            {
                return LocalizedString("accountsVM_InviteUser");
            }
        }

        public string StrOK
        {
            get
            {
                return LocalizedString("baseVM_OKAlert");
            }
        }

        /// <summary>
        /// OKPressed clears it at the start of each attempt and fills it for an invalid email or an
        /// exception.
        /// </summary>
        public string StrError { get; set; }

        public string StrCancel
        {
            get
            {
                return LocalizedString("baseVM_cancelalert");
            }
        }

        public string StrEmailPlaceholder
        {
            get
            {
                return LocalizedString("regEmailVM_email");
            }
        }

        public bool CancelHidden
        {
            get;
            set;
        }

        /// <summary>
        /// It has no setter or initializer, so it reads false.
        /// </summary>
        public bool OKHidden { get; }

        public void CancelPressed()
        {
            if (CancelClicked != null)
            {
                CancelClicked();
            }
        }

        /// <summary>
        /// An invalid email sets StrError and returns null with no server call. A valid one builds
        /// a user with the given admin flag and the role from CurrentSchool, then sends the invite.
        /// OKClicked and UserUpdated then run, and whatever the server returned is passed back. Any
        /// exception is logged, gets a generic localized error and returns null.
        /// </summary>
        public Tuple<IBelvedexUser, string> OKPressed(string email, bool isAdmin = false)
        {
            try
            {
                StrError = "";

                if (UtilityFunctions.IsValidEmail(email))
                {
                    BelveDexUser invitedUser = new Model.BelveDexUser();
                    invitedUser.Email = email;
                    invitedUser.IsAdmin = isAdmin;
                    if (BaseViewModel.CurrentSchool != null)
                    {
                        invitedUser.UserEnumType = Common.Enums.UserType.Teacher;
                    }
                    else
                    {
                        invitedUser.UserEnumType = Common.Enums.UserType.ParentMentor;
                    }


                    EvdeLixClient amc = new EvdeLixClient();
                    var user =  amc.InviteUser(CurrentUser, invitedUser);

                    if (OKClicked != null)
                    {
                        OKClicked();
                    }
                    UserUpdated();
                    return user;
                }
                else
                {
                    StrError = LocalizedString("accountsVM_InvalidEmail");
                }
                return null;
            }
            catch(Exception e)
            {
                LogWriter.LogMessage("InviteUserViewModel.OKPressed ERROR: " + e.Message, LogVerbosity.Error);
                StrError = LocalizedString("confirmVM_error");
                return null;
            }
        }
        //============================== Enums =========================
        public enum Controls
        {
            viewConfirm
        };
    }
}
