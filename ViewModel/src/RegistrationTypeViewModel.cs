/*
 * The first sign-up screen's view model. It exposes localized strings, colours and fixed control
 * frames to the view, and on construction replaces the shared CurrentUser with a new user and
 * calls HomeAccessViewModel.ClearHAState. Later calls write the country and the chosen user type
 * onto that same user. Built with isAsyncLoad true, the country is filled in by InitDataAsync
 * rather than the constructor. IxnoFenLogin only reports whether the server accepted a code and
 * does not keep the returned user.
 */
using Common;
using Model;
using MobileDAL;
using System.Collections.Generic;
using System.Threading.Tasks;
using Common.Enums;

namespace ViewModel
{
    /// <summary>
    /// First sign-up screen; it starts a fresh user for the whole registration flow.
    /// </summary>
    public class RegistrationTypeViewModel : BaseViewModel, IPostInitViewModel
    {
        /// <summary>
        /// Keys for GetFrame; only seven members get a frame in InitFrames, so GetFrame on any
        /// other member, such as btnBack, throws KeyNotFoundException.
        /// </summary>
        public enum Controls
        {
            lblTitle,
            btnBack,
            lblRegister,
            btnParent,
            btnTeacher,
            btnHaveAccount,
            btnReturnToSignIn,
            lblLogIn,
            btnLogIn,
            btnLibraryLogin,
            lblHDLogin,
            controlsContainer,
            btnCountryPicker,
            libraryContainer,
            btnIxnofenLogin,
            btnScanCode,
            signInContainer
        }

        public string StrBtnFamily;
        public string StrBtnTeacher;
        public string StrLblTitle;
        public string StrLblRegister;
        public string StrBtnReturnToSignIn;
        public string StrButtonBGColor;
        public string StrButtonTextColor;
        public string StrLblLogIn;
        public string StrBtnLogIn;
        public string StrTextColor;
        public string StrNoConnection;
        public string StrPleaseRead ;
        public string StrTermsOfServices;
        public string StrPrivacyPolicy ;
        public string StrAnd;
        
        private Dictionary<Controls, VMRectangle> _frames;

        public RegistrationTypeViewModel(double screenX, double screenY, bool isAsyncLoad = false) : base()
        {
            InitFrames(screenX, screenY);
            InitStrings();

            // Text and button background share highlightWhite, so button text is set to Black to
            // stay readable.
            StrButtonBGColor = Colors.highlightWhite;
            StrTextColor = Colors.highlightWhite;
            StrButtonTextColor = Colors.Black;

            // Every later registration step writes into this new user, so opening this screen
            // drops any earlier data.
            CurrentUser = new BelveDexUser();

            HomeAccessViewModel.ClearHAState();

            // With async loading the country is set in InitDataAsync instead, once the countries
            // are available.
            if (!isAsyncLoad)
            {
                // int.MinValue marks "no country chosen".
                CurrentUser.CountryID = CurrentCountry == null ? int.MinValue : CurrentCountry.ID;
            }

            // Set whatever the load mode; FinalizeRegistration sets it again from the same device
            // language before contacting the server.
            CurrentUser.InstructionLanguageID = (int)DeviceUserLanguage;            
        }

        public string StrBtnCountry
        {
            get
            {
                // Reading this label also copies the current country's ID onto CurrentUser, so a
                // country picked after construction reaches the user when the view reads the text;
                // with no country the placeholder is returned and CountryID is left as it was.
                if (CurrentCountry != null)
                {
                    CurrentUser.CountryID = CurrentCountry.ID;
                    return CurrentCountry.Name2;
                }
                return LocalizedString("regNameVM_country");
            }
        }

        public async Task<bool> InitDataAsync()
        {
            // The same rule as the constructor's non-async branch, applied once countries may have
            // been loaded.
            CurrentUser.CountryID = CurrentCountry == null ? int.MinValue : CurrentCountry.ID;
            // False when no countries are loaded, so the caller can report that loading failed.
            return Countries.Count > 0;
        }

        /// <summary>
        /// A new client is created on every read.
        /// </summary>
        public string IxnoFenAuthURL => new EvdeLixClient().IxnoFenAuthURL;

        /// <summary>
        /// Succes only when the server returns a user with a positive ID; throws if it returns
        /// null.
        /// </summary>
        public LoginResponse IxnoFenLogin(string code)
        {
            var response = LoginResponse.OtherError;
            var dbUser = new EvdeLixClient().IxnoFenLogin(code);
            // Any ID of zero or below, including a default 0, leaves the result at OtherError.
            var serverNum = dbUser.ID;
            if (serverNum > 0)
            {
                response = LoginResponse.Succes;
            }

            return response;
        }

        /// <summary>
        /// StrNoConnection uses the same key that ValidateEmailRegister returns when the server
        /// cannot be reached.
        /// </summary>
        public override void InitStrings()
        {
            StrLblTitle = LocalizedString("regTypeVM_Title");
            StrBtnFamily = LocalizedString("regTypeVM_family");
            StrBtnTeacher = LocalizedString("regTypeVM_teacher");
            StrLblRegister = LocalizedString("regTypeVM_registeras");
            StrBtnReturnToSignIn = LocalizedString("regTypeVM_return");
            
            StrLblLogIn = LocalizedString("regTypeVM_account");
            StrBtnLogIn = LocalizedString("regTypeVM_login");
            StrPleaseRead = LocalizedString("regTypeVM_pleaseRead");
            StrTermsOfServices = LocalizedString("regTypeVM_termsOfServices");
            StrAnd = LocalizedString("regTypeVM_and");
            StrPrivacyPolicy = LocalizedString("regTypeVM_privacyPolicy");
            StrNoConnection = LocalizedString("baseVM_reachRegisterwarning");
        }

        public VMRectangle GetFrame(Controls control)
        {
            return _frames[control];
        }

        /// <summary>
        /// Unlike the other steps these frames are not scaled, and the screen size is not used.
        /// </summary>
        public void InitFrames(double screenX, double screenY)
        {
            _frames = new Dictionary<Controls, VMRectangle>();
            _frames.Add(Controls.lblTitle, new VMRectangle(362, 70, 300, 50));
            // lblTitle and lblLogIn share one rectangle; btnLogIn starts at x=662, which is
            // 362+300, right where that label ends.
            _frames.Add(Controls.lblLogIn, new VMRectangle(362, 70, 300, 50));
            _frames.Add(Controls.btnLogIn, new VMRectangle(662, 70, 200, 50));
            _frames.Add(Controls.btnReturnToSignIn, new VMRectangle(20, 20, 300, 50));
            _frames.Add(Controls.btnParent, new VMRectangle(362, 220, 300, 50));
            _frames.Add(Controls.btnTeacher, new VMRectangle(362, 320, 300, 50));
            _frames.Add(Controls.lblRegister, new VMRectangle(362, 140, 300, 50));
        }

        /// <summary>
        /// Static, so every instance and every other screen sees the same value.
        /// </summary>
        public static PartnerRegistration PartnerLogin { get; set; }

        public void SelectUserType(UserType type)
        {
            // FinalizeRegistration later reads this type: Teacher writes a school locally, while
            // any other type deletes the stored school.
            CurrentUser.UserEnumType = type;
        }
    }
}
