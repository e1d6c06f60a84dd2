/*
 * Backs the sign-in screen for a preselected user. It holds localized labels and colours, scales a
 * 1024×768 layout to the real screen, and checks credentials. SignInAttempt branches by user type:
 * child users are compared against a locally stored child password, partner users go through
 * FindLibraryViewModel.PartnerLogin, and other adults send a hashed password through
 * EvdeLixClient.Login. IxnoFenAttempt is a code-based variant of the adult path. AcceptInvite
 * validates names and a password before checking a confirmation code. Results come back as
 * LoginResponse values or error strings, and failures also set StrErrorMessage.
 */
using System;
using System.Collections.Generic;

using Common;
using Model;
using MobileDAL;

namespace ViewModel
{
    public class UserSignInViewModel : BaseViewModel
    {
        /// <summary>
        /// Reachability handed to the constructor. A successful child sign-in copies it into the
        /// shared Reachability when none is set yet.
        /// </summary>
        IReachability _reachability;
        /// <summary>
        /// Keys of the frame dictionary. InitFrames adds every value, so GetFrame finds any of
        /// them.
        /// </summary>
        public enum Controls
        {
            btnCancel,
            btnEnter,
            btnShowHide,
            usernameView,
            passwordView,
            lblError,
            mainView,
            imgAvatar,
            lblUsername,
            imgPadlock,
            tbxPassword,
            btnResetPW,lblResetPW
        }
        
        /// <summary>
        /// Text for the last failed attempt. Each failure path sets a localized message, and
        /// successful adult sign-ins reset it to empty.
        /// </summary>
        public string StrErrorMessage { get; set; } = "";
        /// <summary>
        /// The user being signed in. The adult and code paths replace it with the user returned by
        /// the server.
        /// </summary>
        public IBelvedexUser? User { get; set; }

        public new string StrAskAMentor;
        public string StrResetPWLabel;
        public string StrResetPWButton;
        /// <summary>
        /// The colour strings are filled in InitStrings from Common.Colors and ViewModel.Colors.
        /// </summary>
        public string StrColorCancelButton;
        public string StrColorEnterButton;
        public string StrColorCancelText;
        public string StrColorEnterText;
        public string StrCancelText;
        public string StrEnterText;
        public string StrColorUserNameText;
        public string StrColorChildErrorMessage;
        public string StrColorAdultErrorMessage;
        public string StrPassword;
        
        Dictionary<Controls, VMRectangle> _frames;
        
        /// <summary>
        /// Frames are built before strings. The user is also shared with CurrentUserViewModel, and
        /// HasModalBeenShown is reset for the new session.
        /// </summary>
        public UserSignInViewModel(double screenX, double screenY, IBelvedexUser user, IReachability reachability)
        {
            User = user;
            CurrentUserViewModel.User = User;
            _reachability = reachability;
            InitFrames(screenX, screenY);
            InitStrings();
            IntroductionViewModel.HasModalBeenShown = false;
            // Loading the school from the local database and the clearing check are guarded
            // together, so a failure in either is only logged and construction still completes.
            try
            {
                if (CurrentSchool == null)
                    CurrentSchool = SQLiteDAC.ReadSchool();
                // BlockClearing is set false immediately before CheckClearing runs.
                AVSynchingProcess.BlockClearing = false;
                AVSynchingProcess.CheckClearing(File, FilePath);
            }
            catch (Exception ex)
            {
                LogMessage("CheckClearing call err2: " + ex.Message);
            }
        }
        /// <summary>
        /// Either condition is enough: the user's own child-password flag, or an active home access
        /// together with a school that disables its home-access password. CurrentSchool is
        /// null-checked first.
        /// </summary>
        public bool IsChildPWDisabled
        {
            get
            {
                bool retVal = false;
                if (User != null && User.IsChildPWDisabled)
                {
                    retVal = true;
                }
                if (CurrentSchool != null && HomeAccessViewModel.IsHAActive && CurrentSchool.IsHAPasswordDisabled) 
                {
                    retVal = true;
                }
                return retVal;
            }
        }



        /// <summary>
        /// True only for an invited user who has not registered yet: an empty last name after
        /// trimming and Status −1. Lastname must not be null.
        /// </summary>
        public bool IsUserNewAndInvited()
        {
            return (CurrentUser.Lastname.Trim() == "" && CurrentUser.Status == -1);
        }

        /// <summary>
        /// Called again after each sign-in step changes CurrentUser, so labels and error texts are
        /// reloaded after the change.
        /// </summary>
        void InitStrings()
        {
            base.InitStrings();
            StrColorChildErrorMessage = Common.Colors.ChildSignInErrorMessage;
            StrColorAdultErrorMessage = Common.Colors.highlightWhite;
            StrColorUserNameText = Common.Colors.UsernameGreen;
            StrColorCancelButton = ViewModel.Colors.CancelBlue;
            StrColorEnterButton = ViewModel.Colors.EnterRed;
            StrColorCancelText = ViewModel.Colors.White;
            StrColorEnterText = ViewModel.Colors.White;
            StrCancelText = LocalizedString("baseVM_cancelalert");
            StrEnterText = LocalizedString("startVM_signin");
            StrResetPWButton = LocalizedString("startVM_reset");
            StrResetPWLabel= LocalizedString("startVM_forgotPW");
            StrPassword = LocalizedString("startVM_PW");
            StrAskAMentor = LocalizedString("SignIn_AskAMentor");
        }

        /// <summary>
        /// Looks up a precomputed frame. InitFrames must have run, which the constructor
        /// guarantees.
        /// </summary>
        public VMRectangle GetFrame(Controls control)
        {
            return _frames[control];
        }
        public void InitFrames(double screenX, double screenY)
        {
            //These values were all calculated for a screen of 1024 wide and 768 high. 
            //CalculateFrame will calculate what the actual frames should be
            _frames = new Dictionary<Controls, VMRectangle>();
            _frames.Add(Controls.mainView, CalculateFrame(screenX, screenY, 1024.0, 768.0, new VMRectangle(247.0, 0.0, 655.0, 600.0)));
            _frames.Add(Controls.usernameView, CalculateFrame(screenX, screenY, 1024.0, 768.0, new VMRectangle(50d, 50d, 400.0, 90.0)));
            _frames.Add(Controls.imgAvatar, CalculateFrame(screenX, screenY, 1024.0, 768.0, new VMRectangle(55.0, 55.0, 80.0, 80.0)));
            _frames.Add(Controls.lblUsername, CalculateFrame(screenX, screenY, 1024.0, 768.0, new VMRectangle(140.0, 55.0, 255.0, 80.0)));
            _frames.Add(Controls.passwordView, CalculateFrame(screenX, screenY, 1024.0, 768.0, new VMRectangle(50.0, 160.0, 400.0, 90.0)));
            _frames.Add(Controls.imgPadlock, CalculateFrame(screenX, screenY, 1024.0, 768.0, new VMRectangle(75.0, 185.0, 40.0, 40.0)));
            _frames.Add(Controls.tbxPassword, CalculateFrame(screenX, screenY, 1024.0, 768.0, new VMRectangle(140.0, 165.0, 400.0, 90.0)));
            _frames.Add(Controls.lblError, CalculateFrame(screenX, screenY, 1024.0, 768.0, new VMRectangle(50d, 250.0, 400.0, 50.0)));
            // In design coordinates Cancel spans x 50–240 and Enter spans x 260–450. Together they
            // line up with the 400-wide username and password views at x 50.
            _frames.Add(Controls.btnCancel, CalculateFrame(screenX, screenY, 1024.0, 768.0, new VMRectangle(50.0, 290.0, 190.0, 80.0)));
            _frames.Add(Controls.btnEnter, CalculateFrame(screenX, screenY, 1024.0, 768.0, new VMRectangle(260.0, 290.0, 190.0, 80.0)));
            _frames.Add(Controls.btnShowHide, CalculateFrame(screenX, screenY, 1024.0, 768.0, new VMRectangle(455, 155, 200.0, 120.0)));
            _frames.Add(Controls.btnResetPW, CalculateFrame(screenX, screenY, 1024.0, 768.0, new VMRectangle(300, 370, 200.0, 50.0)));
            // The reset label (x 50–300) and the reset button (x 300–500) share the row at y 370.
            _frames.Add(Controls.lblResetPW, CalculateFrame(screenX, screenY, 1024.0, 768.0, new VMRectangle(50, 370, 250, 50.0)));
        }
        /// <summary>
        /// Signs in an adult with a code instead of a password. PartnerSubscription is cleared
        /// first so no partner state carries over.
        /// </summary>
        public Enums.LoginResponse IxnoFenAttempt(string code)
        {
            try
            {
                PartnerSubscription = null;
                LogMessage("ixnofen signin");
                EvdeLixClient client = new EvdeLixClient();
                IBelvedexUser user = client.IxnoFenLogin(code);
                // Reads the state for the preselected User before the login result is checked.
                // User must be non-null here, otherwise the catch below returns Denied.
                User.State = SQLiteDAC.GetUserState(User.ID);
                WarningShownFlag = false;
                InitStrings();
                var curLang = CurrentLanguage;
                int userLangId = CurrentUser.CurrentLanguageID;
                foreach (var lang in TargetLanguages)
                {
                    if (lang.ID == userLangId && lang.ID != (int)CurrentLanguage)
                    {
                        CurrentLanguage = curLang;
                    }
                }
                // A null result from the code login means rejection: the adult error text is shown
                // and the session is marked as signed out.
                if (user == null)
                {
                    InitStrings();
                    StrErrorMessage = LocalizedString("userSignInVM_adulterr");
                    IsNoUserSignedIn = true;
                    return Enums.LoginResponse.Denied;
                }
                else
                {
                    LogMessage("adult login attempt correct");
                    StrErrorMessage = "";
                    User = user;
                    CurrentUser = User;
                    InitStrings();
                    // An unconfirmed account returns Pending before anything is written locally or
                    // monitoring starts.
                    if (!User.IsConfirmed)
                    {
                        return Enums.LoginResponse.Pending;
                    }
                    else
                    {
                        // The cast requires a Model.BelveDexUser. Any other implementation throws
                        // here and ends in the catch as Denied.
                        SQLiteDAC.WriteUser((Model.BelveDexUser)CurrentUser);
                        IsNoUserSignedIn = false;
                        MentorNotificationViewModel.NotificationStatus = Enums.MentorNotificationResult.NoCheck;
                        StartInteractionMonitoring();
                        LogMessage("CheckSchoolStatus");
                        // The response is whatever CheckSchoolStatus returns, so a valid user can
                        // still get a non-Granted result. Subscriptions and store transactions are
                        // refreshed after the school check in every case.
                        Enums.LoginResponse result = CheckSchoolStatus(false);
                        LogMessage("RefreshUserSubscriptionsByLanguage");
                        RefreshUserSubscriptionsByLanguage(false);
                        LogMessage("RefreshAppStoreTransactions");
                        RefreshAppStoreTransactions();
                        return result;
                    }
                }
            }
            catch (Exception ex)
            {
                // Every exception in the attempt becomes Denied with the general error text.
                Console.WriteLine("SignInAttempt: " + ex.Message);
                StrErrorMessage = LocalizedString("userSignInVM_generalerr");
                return Enums.LoginResponse.Denied;
            }
        }
        /// <summary>
        /// Signs in the preselected User with a password. Child, partner and ordinary adult
        /// accounts each take their own branch. Partner state is cleared first, and User.State is
        /// reloaded from the local database before the branch runs.
        /// </summary>
        public Enums.LoginResponse SignInAttempt(string password)
        {
            try
            {
                PartnerSubscription = null;
                LogMessage("sia: " + User.ID);
                User.State = SQLiteDAC.GetUserState(User.ID);
                if (User.UserEnumType == Enums.UserType.Child)
                {
                    // The child password is compared ignoring case and surrounding spaces, so a
                    // stored " Tiger" matches "tiger ". An empty stored child password always
                    // denies.
                    if (User.ChildPassword.Trim() != "" && User.ChildPassword.Trim().ToLower() == password.Trim().ToLower())
                    {
                        StrErrorMessage = "";
                        // Tokens are reset before any server calls are made for this child.
                        EvdeLixClient.ResetTokens();
                        IsNoUserSignedIn = false;
                        InitStrings();
                        if (Reachability == null && _reachability != null)
                            Reachability = _reachability;
                        // Sign-in activity is saved only for positive user IDs. Any failure,
                        // including a missing Reachability, is logged inside the inner try and
                        // does not stop the sign-in.
                        if(User.ID>0)
                        {
                            try
                            {
                                UserActivity ua = new Model.UserActivity() { ID = 0, UserID = User.ID, StartTime = DateTime.UtcNow, IsSignIn = true, InstallationID = InstallationVM.InstallationID };
                                EvdeLixClient client = new EvdeLixClient();
                                client.SaveActivity(CurrentUser, ua, Reachability.IsOnline(), InstallationVM.InstallationID);
                            }
                            catch (Exception ex) 
                            { 
                                LogMessage("sia2: "+ex.Message);
                            }
                        }
                        // Subscriptions are refreshed online only when reachability is known and
                        // reports online.
                        RefreshUserSubscriptionsByLanguage(Reachability != null && Reachability.IsOnline());
                        RefreshAppStoreTransactions();
                        // With home access active and the device online, the server copy of the
                        // user is fetched. It is written locally only when its ID matches and it
                        // is more than one second newer. For example, a local 10:00:00.5 against a
                        // server 10:00:01.2 is not written (0.7 s), but a server 10:00:02 is.
                        if (HomeAccessViewModel.IsHAActive && Reachability.IsOnline())
                        {
                            EvdeLixClient client = new EvdeLixClient();
                            var u = client.GetUserFromServer(User,null);//childpassword is not transfered therefore we will use the one from local cache
                            if ((User.ID == u.ID))
                            {
                                var dt = u.LastUpdatedDT;
                                if (dt > User.LastUpdatedDT.AddSeconds(1))
                                {
                                    SQLiteDAC.WriteUser((BelveDexUser)u);
                                }
                            }
                            // CurrentUser takes the server copy whether or not it was written to
                            // the local database.
                            CurrentUser = u;
                        }
                        StartInteractionMonitoring();
                        WarningShownFlag = false;
                        IsNoUserSignedIn = false;  
                        return Enums.LoginResponse.Granted;
                    }
                    else
                    {
                        // A wrong or empty child password leaves the session signed out and shows
                        // the child error text.
                        StrErrorMessage = LocalizedString("userSignInVM_childerr");
                        IsNoUserSignedIn = true;
                        return Enums.LoginResponse.Denied;
                    }
                }
                else
                {
                    // Partner IDs above zero use the partner login, except 1001, which goes
                    // through the SSO handling in the adult branch below.
                    if (User.PartnerID > 0 && User.PartnerID != 1001)
                    {
                        // An empty partner password is denied without setting an error message.
                        if (string.IsNullOrEmpty(password))
                        {
                            return Enums.LoginResponse.Denied;
                        }
                        FindLibraryViewModel findLibrary = new FindLibraryViewModel();
                        IBelvedexUser user = findLibrary.PartnerLogin(User.PartnerID, User.Username, password);
                        // A positive ID means the partner accepted. A null result throws, which
                        // the catch turns into Denied. On success CurrentUser becomes the partner
                        // user while User keeps the preselected one.
                        if (user.ID > 0)
                        {    //ready to move on
                            CurrentUser = user;
                            IsNoUserSignedIn = false;
                            MentorNotificationViewModel.NotificationStatus = Enums.MentorNotificationResult.NoCheck;
                            StartInteractionMonitoring();
                            WarningShownFlag = false;
                            InitStrings();
                            var curLang = CurrentLanguage;
                            int userLangId = CurrentUser.CurrentLanguageID;
                            foreach (var lang in TargetLanguages)
                            {
                                if (lang.ID == userLangId && lang.ID != (int)CurrentLanguage)
                                {
                                    CurrentLanguage = curLang;
                                }
                            }
                            IsNoUserSignedIn = false;
                            return Enums.LoginResponse.Granted;
                        }
                        else
                        {
                            return Enums.LoginResponse.Denied;
                        }
                    }
                    else if (string.IsNullOrEmpty(password))
                    {
                        InitStrings();
                        StrErrorMessage = LocalizedString("userSignInVM_adulterr");
                        IsNoUserSignedIn = true;
                        return Enums.LoginResponse.Denied;
                    }
                    else
                    {
                        LogMessage("adult login attempt ");
                        // The trimmed password is hashed into EncryptedPassword.
                        // EncryptedLoginPassword is emptied so that only the hash goes out, unless
                        // the SSO case below refills it.
                        password = password.Trim();
                        User.EncryptedPassword = HashPassword(password);
                        User.EncryptedLoginPassword = "";
                        EvdeLixClient client = new EvdeLixClient();
                        var pr = Enums.PartnerRegistration.None;
                        // For partner 1001 the login is marked as SSO and the trimmed plain
                        // password is carried in EncryptedLoginPassword.
                        if (User.PartnerID == 1001)
                        {
                            pr = Enums.PartnerRegistration.SSO;
                            User.EncryptedLoginPassword = password;
                        }
                        string errorStr = "";
                        bool isSchProgressNeeded = false;
                        bool isAssessmentNeeded = false;
                        // The two flags from the login are stored in shared properties before the
                        // result is inspected, so they are set even when the login fails.
                        var user = client.Login(User, false, pr, out errorStr, out isSchProgressNeeded, out isAssessmentNeeded);
                        IsSchoolProgressDownloadNeeded = isSchProgressNeeded;
                        IsAssesmentNeeded = isAssessmentNeeded;
                        WarningShownFlag = false;
                        InitStrings();
                        var curLang = CurrentLanguage;
                        int userLangId = CurrentUser.CurrentLanguageID;
                        foreach (var lang in TargetLanguages)
                        {
                            if (lang.ID == userLangId && lang.ID != (int)CurrentLanguage)
                            {
                                CurrentLanguage = curLang;
                            }
                        }
                        // A "locked_" error takes precedence over any returned user and is
                        // reported with the password-blocked warning.
                        if (errorStr.StartsWith("locked_"))
                        {
                            InitStrings();
                            StrErrorMessage = LocalizedString("regPasswordVM_pwBlockedWarning");
                            IsNoUserSignedIn = true;
                            return Enums.LoginResponse.Denied;
                        }
                        if (user == null)
                        {
                            InitStrings();
                            StrErrorMessage = LocalizedString("userSignInVM_adulterr");
                            LogMessage("lastname: "+User.Lastname);
                            IsNoUserSignedIn = true;
                            return Enums.LoginResponse.Denied;
                        }
                        else
                        {
                            LogMessage("adult login attempt correct");
                            StrErrorMessage = "";
                            // The server's user replaces both User and CurrentUser before the
                            // confirmation check.
                            User = user;
                            CurrentUser = User;
                            InitStrings();
                            if (!User.IsConfirmed)
                            {
                                // For an unconfirmed account the hash of the trimmed password is
                                // set again on the returned user, and Pending is returned without
                                // a local save.
                                CurrentUser.EncryptedPassword = HashPassword(password);
                                return Enums.LoginResponse.Pending;
                            }
                            else
                            {
                                // A confirmed adult is persisted and follows the same sequence as
                                // the code login: school status, then subscriptions, then store
                                // transactions.
                                SQLiteDAC.WriteUser((Model.BelveDexUser)CurrentUser);
                                IsNoUserSignedIn = false;
                                MentorNotificationViewModel.NotificationStatus = Enums.MentorNotificationResult.NoCheck;
                                StartInteractionMonitoring();
                                LogMessage("CheckSchoolStatus");
                                Enums.LoginResponse result = CheckSchoolStatus(false);
                                LogMessage("RefreshUserSubscriptionsByLanguage");
                                RefreshUserSubscriptionsByLanguage(false);
                                LogMessage("RefreshAppStoreTransactions");
                                RefreshAppStoreTransactions();
                                return result;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("SignInAttempt: " + ex.Message);
                StrErrorMessage = LocalizedString("userSignInVM_generalerr");
                return Enums.LoginResponse.Denied;
            }
        }
        /// <summary>
        /// Returns an empty string on success or a localized error text. Checks run in order: first
        /// name, last name, password, then the server code check. A first name of "A " trims to
        /// length 1 and fails. The password "abcdefg1" passes (8 characters with a digit), while
        /// "abcdefgh" fails.
        /// </summary>
        public string AcceptInvite(string firstname, string lastname, string password, string confirmationCode)
        {
            string errorStr = LocalizedString("schoolsWebRegVM_error");
            bool containsNumber = false;
            // Any single digit 0–9 anywhere in the password is enough. The length check below uses
            // the untrimmed password.
            if (password.Contains("1")) { containsNumber = true; }
            else if (password.Contains("2")) { containsNumber = true; }
            else if (password.Contains("3")) { containsNumber = true; }
            else if (password.Contains("4")) { containsNumber = true; }
            else if (password.Contains("5")) { containsNumber = true; }
            else if (password.Contains("6")) { containsNumber = true; }
            else if (password.Contains("7")) { containsNumber = true; }
            else if (password.Contains("8")) { containsNumber = true; }
            else if (password.Contains("9")) { containsNumber = true; }
            else if (password.Contains("0")) { containsNumber = true; }
            if (firstname.Trim().Length < 2)
            {
                errorStr = LocalizedString("regNameVM_firstwarning");
                return errorStr;
            }
            else if(lastname.Trim().Length<2)
            {
                errorStr = LocalizedString("regNameVM_lastwarning");
                return errorStr;
            }else if(containsNumber==false || password.Length<8) {
                errorStr = LocalizedString("regEmailVM_PWWarning");
                return errorStr;
            }
            EvdeLixClient ac = new EvdeLixClient();
            // Success needs Item1 equal to 1 and a non-null Item2. The returned user then replaces
            // CurrentUser.
            var retVal = ac.CheckCode(CurrentUser, confirmationCode, CurrentSchool);
            if (retVal.Item1 == 1 && retVal.Item2 != null)
            {
                CurrentUser = retVal.Item2;
                errorStr = "";
            }
            else
            {
                // Any other result from the code check returns the confirmation error text.
                errorStr = LocalizedString("confirmVM_error");
            }

            return errorStr;
        }
    }
}
