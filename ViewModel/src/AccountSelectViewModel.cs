/*
 * Backs the account-selection screen: it lays out control frames as fractions of the screen size,
 * loads localized captions, and fetches the signed-in user's school accounts from the server.
 * ReloadAccounts replaces the cached account list and raises AccountsUpdated, which the screen can
 * use to re-read Accounts and IsPrivateAccountDisplayed. The user then either picks an existing
 * account into SelectedAccount or adds one through SchoolSelected. CheckCode then submits that
 * choice with a code; on success it replaces CurrentUser and CurrentSchool and signs the user in.
 * The session values it reads and writes, such as CurrentUser and CurrentSchool, come from the
 * base view model.
 */
using System;
using System.Collections.Generic;
using Common;
using MobileDAL;
using Model;
namespace ViewModel
{
    public class AccountSelectViewModel : BaseViewModel
    {
        /// <summary>
        /// Keys for GetFrame; only the controls given a rectangle in InitFrames can be looked up.
        /// </summary>
        public enum Controls
        {
            btnBack, lblError, tbxPasscode, frame, viewConfirm, lblConfirm, btnConfirm, btnCancel, lblTitle, tblAccounts, instruction, btnPrivate, schoolFinderPrompt, btnSchoolFinder
        }
        public string StrLblIncorrect;
        public string StrPassCode;
        public string StrTitle;
        public string StrPrompt;
        public string StrPrivateButton;
        public string StrSchoolFinderPrompt;
        public string StrSchoolFinder;
        public string StrCancel;
        public string StrOK;

        Dictionary<Controls, VMRectangle> _frames;

        public delegate void AccountsUpdateHandler();
        public event AccountsUpdateHandler AccountsUpdated;

        public AccountSelectViewModel(double x, double y, double width, double height)
        {
            InitFrames(x, y, width, height);
            InitStrings();
        }

        public override void InitStrings()
        {
            base.InitStrings();
            StrTitle = LocalizedString("accountSelectVM_SchoolsList");
            StrPrompt = LocalizedString("accountSelectVM_Instruction");
            StrPrivateButton = LocalizedString("accountSelectVM_Private");

            StrSchoolFinderPrompt = LocalizedString("accountSelectVM_SchoolFinderPrompt");
            StrSchoolFinder = LocalizedString("accountSelectVM_SchoolFinder");

            StrCancel = LocalizedString("baseVM_cancelalert");
            StrOK = LocalizedString("baseVM_OKAlert");

            StrPassCode = LocalizedString("accountSelectVM_Passcode");
            StrLblIncorrect = LocalizedString("confirmVM_wrongcode");
        }

        /// <summary>
        /// Indexes the dictionary directly, so a control with no entry, such as btnBack, lblTitle
        /// or tblAccounts, throws KeyNotFoundException.
        /// </summary>
        public VMRectangle GetFrame(Controls control)
        {
            return _frames[control];
        }

        /// <summary>
        /// Every rectangle is a fixed fraction of the passed width and height, rounded with
        /// Math.Round; on a 1000 by 800 screen, frame becomes 350, 176, 400, 504 (0.35 of 1000,
        /// 0.22 of 800, 0.40 of 1000, 0.63 of 800). Calling it again discards the previous layout.
        /// </summary>
        public void InitFrames(double x, double y, double screenX, double screenY)
        {
            _frames = new Dictionary<Controls, VMRectangle>();

            _frames.Add(Controls.frame, new VMRectangle(System.Math.Round(screenX * 0.35), System.Math.Round(screenY * 0.22), System.Math.Round(screenX * 0.40), System.Math.Round(screenY * 0.63)));
            _frames.Add(Controls.instruction, new VMRectangle(System.Math.Round(screenX * 0.05), System.Math.Round(screenY * 0.05), System.Math.Round(screenX * 0.9), System.Math.Round(screenY * 0.15)));
            _frames.Add(Controls.btnPrivate, new VMRectangle(System.Math.Round(screenX * 0.1), System.Math.Round(screenY * 0.22), System.Math.Round(screenX * 0.2), System.Math.Round(screenX * 0.15)));

            _frames.Add(Controls.btnSchoolFinder, new VMRectangle(System.Math.Round(screenX * 0.75), System.Math.Round(screenY * 0.90), System.Math.Round(screenX * 0.2), System.Math.Round(screenY * 0.1)));
            _frames.Add(Controls.schoolFinderPrompt, new VMRectangle(System.Math.Round(screenX * 0.05), System.Math.Round(screenY * 0.90), System.Math.Round(screenX * 0.7), System.Math.Round(screenY * 0.1)));

            // The confirm view and the controls below it are also sized as fractions of the whole
            // screen, not of viewConfirm.
            _frames.Add(Controls.viewConfirm, new VMRectangle(System.Math.Round(screenX * 0.05), System.Math.Round(screenY * 0.05), System.Math.Round(screenX * 0.90), System.Math.Round(screenY * 0.9)));

            _frames.Add(Controls.lblConfirm, new VMRectangle(System.Math.Round(screenX * 0.11), System.Math.Round(screenY * 0.07), System.Math.Round(screenX * 0.78), System.Math.Round(screenY * 0.22)));

            _frames.Add(Controls.btnConfirm, new VMRectangle(System.Math.Round(screenX * 0.6), System.Math.Round(screenY * 0.4), System.Math.Round(screenX * 0.22), System.Math.Round(screenY * 0.15)));
            _frames.Add(Controls.btnCancel, new VMRectangle(System.Math.Round(screenX * 0.18), System.Math.Round(screenY * 0.4), System.Math.Round(screenX * 0.22), System.Math.Round(screenY * 0.15)));
            _frames.Add(Controls.tbxPasscode, new VMRectangle(System.Math.Round(screenX * 0.4), System.Math.Round(screenY * 0.28), System.Math.Round(screenX * 0.2), System.Math.Round(screenY * 0.10)));
            _frames.Add(Controls.lblError, new VMRectangle(System.Math.Round(screenX * 0.61), System.Math.Round(screenY * 0.28), System.Math.Round(screenX * 0.35), System.Math.Round(screenY * 0.1)));
        }


        /// <summary>
        /// Stays null until Accounts is read or ReloadAccounts gets a list from the server.
        /// </summary>
        List<ISchoolUser> _accounts;
        /// <summary>
        /// Never returns null: an empty list is created on first read, so callers can enumerate
        /// before any reload.
        /// </summary>
        public List<ISchoolUser> Accounts
        {
            get
            {
                if (_accounts == null)
                {
                    _accounts = new List<ISchoolUser>();
                }
                return _accounts;
            }
        }

        /// <summary>
        /// Nothing is fetched when there is no current user or its ID is not positive; the current
        /// list is returned unchanged.
        /// </summary>
        public List<ISchoolUser> ReloadAccounts(string encLoginPassword = null)
        {
            Common.LogWriter.LogMessage("Start ReloadAccounts", Common.LogVerbosity.DEBUG);

            IBelvedexUser user = CurrentUser;
            if (user != null && user.ID > 0)
            {
                // A null or empty password leaves the user's stored encrypted login password as it
                // was.
                if (encLoginPassword != null && encLoginPassword != "")
                {
                    user.EncryptedLoginPassword = encLoginPassword;
                }
                EvdeLixClient client = new EvdeLixClient();
                List<ISchoolUser> accounts = client.GetUserAccounts(user);
                // A null reply keeps the previous list and raises no event, so subscribers hear
                // only of an actual replacement.
                if (accounts != null)
                {
                    Common.LogWriter.LogMessage("ReloadAccounts cnt: " + accounts.Count, Common.LogVerbosity.DEBUG);
                    _accounts = accounts;
                    if (AccountsUpdated != null)
                    {
                        AccountsUpdated();
                    }
                }
            }
            // Returns through the property so the result is never null.
            return Accounts;
        }



        /// <summary>
        /// True when no account has status 1 with a positive school ID; an empty list gives true,
        /// while a single account with status 1 and school ID 7 gives false.
        /// </summary>
        public bool IsPrivateAccountDisplayed
        {
            get
            {
                foreach (ISchoolUser account in Accounts)
                {
                    if (account.Status == 1 && account.SchoolID > 0)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public ISchoolUser SelectedAccount { get; set; }

        /// <summary>
        /// Statuses -2, 1 and -1 show the selected account's school name; any other status, or no
        /// selection, shows the localized private-account prompt.
        /// </summary>
        public string StrConfirmPrivatePrompt
        {
            get
            {
                if (SelectedAccount == null)
                {
                    return LocalizedString("accountsVM_ConfirmPrivate");
                }

                switch (SelectedAccount.Status)
                {
                    case -2:
                        return SelectedAccount.SchoolName;
                    case 1:
                        return SelectedAccount.SchoolName;
                    case -1:
                        return SelectedAccount.SchoolName;
                    default:
                        return LocalizedString("accountsVM_ConfirmPrivate");
                }
            }
        }

        /// <summary>
        /// Builds an account with status 1 for the chosen school, adds it to the user's schools,
        /// and makes it the selected account and current school. CurrentUser must be a
        /// Model.BelveDexUser, or the cast throws.
        /// </summary>
        public void SchoolSelected(ISchool school)
        {
            Model.SchoolUser newAccount = new Model.SchoolUser();
            newAccount.UserID = CurrentUser.ID;
            newAccount.SchoolID = school.ID;
            newAccount.SchoolName = school.SchoolName;
            newAccount.SchoolConstellationID = school.ConstellationID;
            // FormattedAddress must not be null since Trim is called on it; a non-blank address is
            // appended, so name N with address A is shown as "N, A".
            if (school.FormattedAddress.Trim() != "")
            {
                newAccount.SchoolName = newAccount.SchoolName + ", " + school.FormattedAddress;
            }
            newAccount.Status = 1;
            ((Model.BelveDexUser)CurrentUser).Schools.Add(newAccount);
            SelectedAccount = newAccount;
            CurrentSchool = school;
            CurrentSchool.SchoolName = school.SchoolName;
        }


        public bool CheckCode(string code)
        {
            EvdeLixClient client = new EvdeLixClient();

            // Sends the user, the code, the current school and the chosen account in one call; a
            // null reply means the code or selection was refused and nothing is changed.
            Tuple<IBelvedexUser, ISchool> results = client.SelectAccount(CurrentUser, code, CurrentSchool, SelectedAccount, "");

            if (results == null)
            {
                return false;
            }
            else
            {
                CurrentUser = results.Item1;
                CurrentSchool = results.Item2;

                // The school list is taken from the user the server returned, before any fallback
                // school is loaded.
                List<ISchoolUser> schools = CurrentUser.GetSchools();
                // The ID is read after the null check below, so a null school from the server
                // falls back to the stored school.
                if (CurrentSchool == null)
                {
                    CurrentSchool = SQLiteDAC.ReadSchool();
                }

                // With no school at all the ID is 0, so only an account with school ID 0 and
                // status 1 could match below.
                int selectedSchoolId = CurrentSchool != null ? CurrentSchool.ID : 0;

                // Subscriptions and book lists are refreshed only for a real school, and before
                // the account check, so they run even if the method then returns false.
                if (CurrentSchool != null && CurrentSchool.ID > 0)
                {
                    RefreshUserSubscriptionsByLanguage(false);
                    BookChooserViewModel.InvokeBooksChanged();
                }

                // Sign-in completes only when the user holds an active (status 1) account at the
                // chosen school; otherwise the new user and school stay set but false is returned.
                foreach (ISchoolUser account in schools)
                {
                    if (account.SchoolID == selectedSchoolId && account.Status == 1)
                    {
                        SetUser();
                        CurrentReadingLevel = CurrentUserViewModel.TargetLanguage.ReadingLevel;
                        IsNoUserSignedIn = false;
                        return true;
                    }
                }

                return false;
            }

        }// END CheckCode()


        /// <summary>
        /// PassCodeHidden is fixed at true, so OKHidden is always false and the OK button shows
        /// alongside Cancel.
        /// </summary>
        public bool CancelHidden { get { return false; } }
        public bool OKHidden { get { return !PassCodeHidden; } }
        public bool PassCodeHidden { get { return true; } }




    }

}
