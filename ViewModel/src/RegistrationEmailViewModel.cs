/*
 * Drives an email-and-password registration screen. The constructor computes frames for its
 * controls and loads localized texts. ValidateEmailRegister checks the input locally and against
 * the server, and FinalizeRegistration sends the registration and stores the returned user
 * locally. Validation results follow one convention: "0" means success and any other string is a
 * localized message for the user. FinalizeRegistration works on the shared CurrentUser and
 * CurrentSchool, so ValidateEmailRegister copies the email and password into CurrentUser before
 * calling it.
 */
using System;
using System.Collections.Generic;
using Common;
using MobileDAL;
using static MobileDAL.SQLiteDAC;

namespace ViewModel
{
    public class RegistrationEmailViewModel : BaseViewModel
    {
        public enum Controls
        {
            switchPrivacy,
            lblRegister,
            btnNext,
            tbxEmail,
            tbxPassword,
            btnAge,
            lblAge
        }

        public string StrPrivacyConfirm;
        public string StrAgeConfirm;
        public string StrLblRegister;
        public string StrBtnNext;
        public string StrEmailPlaceholder;
        public string StrPasswordPlaceholder;
        public string StrMaxLengthExceeded;        
        public string StrTitle;
    

        private Dictionary<Controls, VMRectangle> _frames;

        public RegistrationEmailViewModel(double screenX, double screenY) : base()
        {
            InitFrames(screenX, screenY);
            InitStrings();
        }

        private void InitStrings()
        {                        
            StrEmailPlaceholder = LocalizedString("regEmailVM_email");
            StrPasswordPlaceholder = LocalizedString("regEmailVM_password");
            StrBtnNext = LocalizedString("regEmailVM_next");
            StrMaxLengthExceeded = LocalizedString("regEmailVM_pwLenWarning");            
            StrTitle = LocalizedString("regEmailVM_title");
            StrAgeConfirm = LocalizedString("regEmailVM_AgeConfirm");
            StrPrivacyConfirm = LocalizedString("regEmailVM_PrivacyConfirm");
        }

        public VMRectangle GetFrame(Controls control)
        {
            return _frames[control];
        }

        /// <summary>
        /// Each rectangle is given in a 1024×768 reference layout and converted by CalculateFrame
        /// for the actual screen size. Every Controls value gets one entry, so GetFrame finds all
        /// of them. Labels sit 57 units to the right of their 50-wide square controls (419 − 362).
        /// </summary>
        public void InitFrames(double screenX, double screenY)
        {
            _frames = new Dictionary<Controls, VMRectangle>();
            _frames.Add(Controls.tbxEmail, CalculateFrame(screenX, screenY, 1024, 768, new VMRectangle(362, 130, 300, 50)));
            _frames.Add(Controls.tbxPassword, CalculateFrame(screenX, screenY, 1024, 768, new VMRectangle(362, 190, 300, 50)));
            _frames.Add(Controls.btnAge, CalculateFrame(screenX, screenY, 1024, 768, new VMRectangle(362, 245, 50, 50)));
            _frames.Add(Controls.lblAge, CalculateFrame(screenX, screenY, 1024, 768, new VMRectangle(419, 245, 500, 35)));
            _frames.Add(Controls.switchPrivacy, CalculateFrame(screenX, screenY, 1024, 768, new VMRectangle(362, 298, 50, 50)));
            _frames.Add(Controls.lblRegister, CalculateFrame(screenX, screenY, 1024, 768, new VMRectangle(419, 298, 500, 35)));
            _frames.Add(Controls.btnNext, CalculateFrame(screenX, screenY, 1024, 768, new VMRectangle(362, 350, 300, 50)));
        }

        public string EmailText => CurrentUser.Email.Trim();
        public string PasswordText => CurrentUser.EncryptedPassword.Trim();

        /// <summary>
        /// Checks run in order and stop at the first failure: email format, then password rules,
        /// where any returned entry counts as a failure, then the server lookup. In that lookup, -1
        /// means the server could not be reached and 1 means the email is already taken. Only after
        /// every check passes are the values written to CurrentUser.
        /// </summary>
        public static string ValidateEmailRegister(string email, string password)
        {            
            if (!UtilityFunctions.IsValidEmail(email))
            {
                return LocalizedString("regEmailVM_emailWarning");
            }                

            if (UtilityFunctions.IsValidPassword(password, new HashSet<int> { 2, 1 }).Count > 0)
            {
                return LocalizedString("regEmailVM_PWWarning");
            }

            var i = new EvdeLixClient().DoesEmailExist(email);
            if (i == -1)
            {
                return  LocalizedString("baseVM_reachRegisterwarning");
            }
            
            if (i == 1)
            {
                return  LocalizedString("regEmailVM_existsWarning");
            }

            CurrentUser.Email = email;
            CurrentUser.EncryptedPassword = password;

            return FinalizeRegistration() == RegisterResponse.Succes
                ? "0"
                : LocalizedString("regEmailVM_err");
        }

        private static readonly Object Ec2Object = new Object();
        private static DateTime _finalizeTimeStamp = DateTime.MinValue;

        /// <summary>
        /// Returns Succes without contacting the server if a call within the last 10 seconds got
        /// past this check and did not fail. For example, after a success at 0 s, a call at 7 s
        /// returns at once and a call at 11 s runs again.
        /// </summary>
        public static RegisterResponse FinalizeRegistration()
        {
            if (_finalizeTimeStamp.AddSeconds(10) > DateTime.UtcNow)
            {
                return RegisterResponse.Succes;
            }

            lock (Ec2Object)
            {
                // The timestamp is set before the server call and cleared again when the attempt
                // fails, so only a successful attempt blocks a retry for 10 seconds.
                _finalizeTimeStamp = DateTime.UtcNow;

                if (CurrentUser == null)
                {
                    CurrentUser = new Model.BelveDexUser();
                }

                CurrentUser.InstructionLanguageID = (int)DeviceUserLanguage;

                var tmpClient = new EvdeLixClient();

                // The same hash is sent to the server and later stored in the returned user's
                // EncryptedPassword.
                var password = HashPassword(CurrentUser.EncryptedPassword);

                var dbUser = tmpClient.FinalizeRegistration(CurrentUser, password, CurrentSchool);

                if (dbUser == null)
                {
                    _finalizeTimeStamp = DateTime.MinValue;
                    return RegisterResponse.OtherError;
                }

                if (dbUser.Email.Trim() == "") // error register mail
                {
                    _finalizeTimeStamp = DateTime.MinValue;
                    return RegisterResponse.Exists;
                }
                else
                {
                    dbUser.EncryptedPassword = password;
                }

                CurrentUser = dbUser;
                // A teacher keeps the locally stored school only when its ID matches the user's
                // InstitutionID; otherwise a placeholder school is written. Users of any other
                // type have the local school removed.
                if (CurrentUser.UserEnumType == Enums.UserType.Teacher)
                {
                    var dbSchool = ReadSchool();
                    if (dbSchool != null && dbSchool.ID == CurrentUser.InstitutionID)
                    {
                        CurrentSchool = dbSchool;
                    }
                    else
                    {
                        CurrentSchool = new Model.School { SchoolName = "Holder" };
                    }

                    WriteSchool(CurrentSchool as Model.School);
                }
                else
                {
                    DeleteSchool();
                }

                LogMessage("USER PW: ***", LogVerbosity.Official);

                // The login token and the languages are written only when storing the user
                // succeeds, yet the method returns Succes either way.
                if (WriteUser(CurrentUser as Model.BelveDexUser))
                {
                    if (CurrentUser.EncryptedLoginPassword.Trim() != "")
                    {
                        UpdateToken(CurrentUser as Model.BelveDexUser);
                    }

                    LogMessage("userid sync 2: " + CurrentUser.ID, LogVerbosity.Logistical);

                    foreach (var item in CurrentUser.GetLanguages())
                    {
                        WriteUserLanguage(item as Model.UserLanguage);
                    }
                }

                return RegisterResponse.Succes;
            }
        }
    }

    /// <summary>
    /// OtherError comes from a null server reply and Exists from a reply with an empty email.
    /// </summary>
    public enum RegisterResponse { Succes, Exists, OtherError }
}
