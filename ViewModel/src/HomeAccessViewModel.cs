/*
 * Handles home-access codes for students. It reuses or fetches a child's access code, builds a
 * deep link for a code, asks the server to send codes, and signs a device in with a code. Sign-in
 * and the IsHAActive check are static and share BaseViewModel state (CurrentUser, CurrentSchool)
 * and the saved login settings. IsHAActive caches its answer in _isHAActive until ClearHAState
 * clears it.
 */
using System;
using System.Collections.Generic;
using Common;
using MobileDAL;
using Model;
using Newtonsoft.Json;

namespace ViewModel
{
    public class HomeAccessViewModel : BaseViewModel
    {
        /// <summary>
        /// Reuses a non-blank stored code after trimming it; otherwise it asks the server and
        /// returns an empty string when no user comes back.
        /// </summary>
        public string GetAccessCodeForChild(IBelvedexUser child)
        {
            if (child.EncryptedLoginPassword.Trim() != "")
            {
                return child.EncryptedLoginPassword.Trim();
            }
            else
            {
                EvdeLixClient amc = new EvdeLixClient();
                BelveDexUser user = amc.GetAccessCodeForChild(CurrentUser, (BelveDexUser)child);
                if (user != null)
                {
                    return user.EncryptedLoginPassword;
                }
                return "";
            }
        }
        public string GetAccessCodeDeepLinkForCode(string code)
        {
            // The code is appended as it is, without URL encoding.
            return "https://www.learning.example//mobile/?" + Common.Enums.UniLinkVar.homeaccess.ToString().ToLower()  + "=" + code;
        }
        public bool SendAccessCodeForChild(BelveDexUser child)
        {
            EvdeLixClient amc = new EvdeLixClient();
            return amc.SendAccessCodeForChild(CurrentUser, child);
        }

        static bool? _isHAActive;

        public delegate void SuccessfullHASignInHandler();
        public static event SuccessfullHASignInHandler HASignedIn;

        /// <summary>
        /// Returns (0, null) with no server call when SQLiteDAC.ReadAllUsers(1) returns anyone.
        /// After a sign-in that yields a positive user ID, it sets CurrentUser and raises
        /// HASignedIn; the server's result code is passed back either way.
        /// </summary>
        public static (int, BelveDexUser) SignIn(string accessCode, out string error)
        {
            error = "";
            EvdeLixClient amc = new EvdeLixClient();
            var users = SQLiteDAC.ReadAllUsers(1);
            if (users.Count > 0)
            {
                return (0, null);
            }
            bool isAssesmentNeeded = false;
            var (result, user) = amc.SignInWithHomeAccess(accessCode, ref error, ref isAssesmentNeeded);
            IsAssesmentNeeded = isAssesmentNeeded;
            if (user != null && user.ID > 0)
            {
                CurrentUser = user;
                // Copying the event to a local means a handler removed between the check and the
                // call cannot leave it null.
                SuccessfullHASignInHandler del = HASignedIn;
                if (del != null)
                {
                    del();
                }
            }
            return (result, user);
        }
        public static bool IsPasswordDisabled
        {
            get
            {
                return IsHAActive && CurrentSchool != null && CurrentSchool.IsHAPasswordDisabled;
            }
        }
        /// <summary>
        /// A cached true returns at once. Otherwise a saved true setting wins, while a saved false
        /// is recomputed. HA counts as active when the stored school has a positive ID and
        /// ReadAllUsers(2) returns exactly one user, a student of that school with a non-blank
        /// code. The result is saved to the login settings.
        /// </summary>
        public static bool IsHAActive
        {
            get
            {
                if (_isHAActive == null || _isHAActive == false)
                {
                    if (Settings.LoginSettings.IsHALogin != null)
                    {
                        if (Settings.LoginSettings.IsHALogin == true)
                        {
                            return (bool)Settings.LoginSettings.IsHALogin;
                        }
                    }
                    var school = SQLiteDAC.ReadSchool();
                    if (school != null)
                    {
                        CurrentSchool = school;
                    }
                    if (CurrentSchool != null && CurrentSchool.ID > 0)
                    {
                        var users = SQLiteDAC.ReadAllUsers(2);
                        if (users.Count == 1 && users[0].InstitutionID == CurrentSchool.ID && users[0].UserEnumType == Common.Enums.UserType.Student && users[0].EncryptedLoginPassword.Trim() != "")
                        {
                            _isHAActive = true;
                        }
                    }
                    // Turns anything not proven true into false, so the cast below never meets
                    // null.
                    if (_isHAActive != true)
                    {
                        _isHAActive = false;
                    }

                    if (_isHAActive != null)
                    {
                        Settings.LoginSettings.IsHALogin = _isHAActive;
                        Settings.LoginSettings.SaveToJSON();
                    }
                }
                return (bool)_isHAActive;
            }
        }
        /// <summary>
        /// Makes the next IsHAActive read recompute from settings and local data.
        /// </summary>
        public static void ClearHAState()
        {
            _isHAActive = null;
        }
        public static List<BelveDexUser> GetCodesForClass(int classID, bool sendEmail = false)
        {
            EvdeLixClient amc = new EvdeLixClient();
            return amc.GetHACodesForClass(CurrentUser, (School)CurrentSchool, classID, sendEmail);
        }
    }
}
