/*
 * Sets up local storage at app start and picks the first screen. Start creates the database (a
 * success sets IsNoUserSignedIn to false), rebuilds it when the stored school is named "Holder",
 * forces the mentor notification status, runs the clearing check, and then chooses a screen from
 * the stored users. User lazily loads the stored user from SQLite and caches it statically.
 */
using System;
using Model;
using MobileDAL;
using Common;
using Common.Enums;

using System.IO;
namespace ViewModel
{
    public class DashboardViewModel: BaseViewModel
    {
        #region Static Parameters
        public static Model.BelveDexUser User
        {
            // On first read an empty user is built and handed to ReadUser, whose result is cached
            // in _user for later reads.
            get { if (_user == null) { _user = new Model.BelveDexUser(); _user = SQLiteDAC.ReadUser(_user); }; return _user; }
            set { _user = value; }
        }
        public static event UserUpdateHandler PublishUser;
        public static event LogoutUpdateHandler PublishLogout;
        public delegate void UserUpdateHandler();
        public delegate void LogoutUpdateHandler();
		static Model.BelveDexUser _user;

        #endregion

        #region Constructor
        public DashboardViewModel(){}
        #endregion

		#region static Methods

        public static StartResponse Start(string filepath, bool IsOnline)
        {
            if (SQLiteDAC.CreateDB()) {
                BaseViewModel.IsNoUserSignedIn  = false; }
            Model.School defaultSchool = SQLiteDAC.ReadSchool();
            // A stored school named "Holder" makes the database be cleared and created again
            // before anything else is read.
            if (defaultSchool != null && defaultSchool.SchoolName == "Holder") { SQLiteDAC.ClearDB(); SQLiteDAC.CreateDB(); }
            // Any non-Pending value stops the NotificationStatus getter from evaluating and
            // calling the server until the status is set back to Pending.
            MentorNotificationViewModel.NotificationStatus = Common.Enums.MentorNotificationResult.Logged_In_As_Child;
            // Errors from reading the school or from CheckClearing are logged and startup
            // continues.
            try { if (CurrentSchool == null) { CurrentSchool = SQLiteDAC.ReadSchool(); } AVSynchingProcess.BlockClearing = false; AVSynchingProcess.CheckClearing(File, FilePath); }
            catch( Exception ex) { LogMessage("CheckClearing call err: " + ex.Message , LogVerbosity.Low); }
             
            // A stored user with a token leads to UserList, one without a token to Login, and no
            // stored user to SignUp.
            if (SQLiteDAC.IsExistingUserWithToken())
            {
                return StartResponse.UserList;
            }
            else
            {
                if (SQLiteDAC.IsExistingUser())
                {
                    return StartResponse.Login;
                }
                else
                {
                    return StartResponse.SignUp;
                }
            }
        }
		#endregion
	}
}
