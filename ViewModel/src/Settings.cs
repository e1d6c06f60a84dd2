/*
 * Serves the settings screen and the app-wide display settings. An instance computes the frames of
 * the screen's controls from the screen size in its constructor and hands them out per control
 * through GetFrame. The static part shares one DefaultSettings record, read lazily from SQLite and
 * written back by Save, and one LoginSettings object read lazily from a JSON file; most properties
 * pass straight through to that record. The font properties pick a face from the open book's
 * language or the UI language. Logout2 wipes local user data, caches and the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Model;
using MobileDAL;
using Common;

namespace ViewModel
{
    public class Settings : BaseViewModel
    {
        // Image resource ids of the side menu's buttons, set by the platform layer from the theme's SideBar icons.
        public static int User, MenuSwichtUsers_Icon, MenuManagement_Icon, MenuInfo_Icon, MenuSubs_Icon, MenuSettings_Icon;
        #region Enums
        /// <summary>
        /// Keys for GetFrame; InitFrames gives a frame to all of them except highlightColor,
        /// touchHighlightColor, btnLogout, alertView, scrollView and btnDelete.
        /// </summary>
        public enum Controls
        {
            btnResotrePrivateTransactions,
            lblVersion,
            btnEmail,
            lblTimestamps,
            switchEqualFadeTimes,
            switchTimestamps,
            fontPicker,
            FadeOutStepper,
            FadeInStepper,
            lblFadeInTimeSelection,
            lblFadeOutSelection,
            lblFadeInTime,
            lblFadeOutTime,
            lblFadeSwitch,
            btnBack,
            lblTitle,
            vwColors,
            vwRest,
            highlightColor,
            touchHighlightColor,
            textBGColor,
            btnLogout,
            alertView,
            scrollView,
            btnDelete,
        }
        #endregion

        #region Members
        public static string Version { get; set; } = "";
        public static string Build { get; set; } = "";

        /// <summary>
        /// Shared by every Settings instance and all the static properties; it is loaded from
        /// SQLite on first use and written back by Save.
        /// </summary>
        private static DefaultSettings _defaultSettings = null;
        /// <summary>
        /// Read lazily from the JSON file; Logout2 sets it back to null, so the next access builds
        /// and reads it again.
        /// </summary>
        private static LoginSettings _loginSettings = null;

        private IReachability _reachability;
        private double _screenWidth;
        private double _screenHeight;

        Dictionary<Controls, VMRectangle> _frames = null;

        #endregion

        #region Constructors
        /// <summary>
        /// screenX and screenY are the screen's width and height; frames are built only here, so a
        /// new size needs another InitFrames call.
        /// </summary>
        public Settings(double screenX, double screenY, IReachability reachability)
        {
            _reachability = reachability;
            _screenWidth = screenX;
            _screenHeight = screenY;

            this.InitFrames(screenX, screenY);
            this.InitStrings();
        }
        #endregion

        #region Frame Methods
        public void InitFrames(double screenX, double screenY)
        {
            // A fresh dictionary on each call, so calling InitFrames again does not hit Add's
            // duplicate-key exception.
            _frames = new Dictionary<Controls, VMRectangle>();

            CalculateFrame(screenX, screenY, 1024, 768, new VMRectangle(450, 150, 150, 225));

            // Sizes are fractions of the screen, rounded to whole points. On a 1024 x 768 screen
            // the back button gets 20, 31, 38, 38, since 1024/50 = 20.48, 768/25 = 30.72 and
            // 768/20 = 38.4.
            _frames.Add(Controls.btnBack, new VMRectangle(Math.Round(screenX / 50), Math.Round(screenY / 25), Math.Round(screenY / 20), Math.Round(screenY / 20)));
            // The title starts at 150 and is screenX - 300 wide, which leaves 150 on each side; at
            // 1024 wide that is 724.
            _frames.Add(Controls.lblTitle, new VMRectangle(150, Math.Round(screenY * 0.04), screenX - 300, Math.Round(screenY * 0.075)));
            _frames.Add(Controls.vwColors, new VMRectangle(Math.Round(screenX * 0.15), Math.Round(screenY * 0.125), Math.Round(screenX * 0.7), Math.Round(screenY * 0.3)));
            _frames.Add(Controls.vwRest, new VMRectangle(Math.Round(screenX * 0.15), Math.Round(screenY * 0.45), Math.Round(screenX * 0.7), Math.Round(screenY * 0.55)));

            _frames.Add(Controls.textBGColor, new VMRectangle(20, Math.Round(screenY * 0.2), Math.Round(screenX * 0.35), Math.Round(screenY * 0.1)));

            // Columns of the fade rows: labels at 20, steppers and the switch at 20 plus 20% of
            // the width, and selection labels at 20 plus 30%. At 1024 wide these are 20, 225 and
            // 327.
            double lblx = 20;
            double stepperx = lblx + Math.Round(screenX * 0.2);
            double col3Start = lblx + Math.Round(screenX * 0.3);

            // Row tops sit at 0, 7.5% and 15% of the height, and each row is 7.5% tall; at 768
            // high the tops are 0, 58 and 115.
            double y1 = 0;
            double y2 = Math.Round(screenY * 0.075);
            double y3 = Math.Round(screenY * 0.150);

            _frames.Add(Controls.lblFadeInTime, new VMRectangle(lblx, y1, Math.Round(screenX * 0.3), Math.Round(screenY * 0.075)));
            _frames.Add(Controls.lblFadeOutTime, new VMRectangle(lblx, y2, Math.Round(screenX * 0.3), Math.Round(screenY * 0.075)));
            _frames.Add(Controls.lblFadeSwitch, new VMRectangle(lblx, y3, Math.Round(screenX * 0.3), Math.Round(screenY * 0.075)));

            _frames.Add(Controls.FadeInStepper, new VMRectangle(stepperx, y1, Math.Round(screenX * 0.1), Math.Round(screenY * 0.075)));
            _frames.Add(Controls.FadeOutStepper, new VMRectangle(stepperx, y2, Math.Round(screenX * 0.1), Math.Round(screenY * 0.075)));
            _frames.Add(Controls.switchEqualFadeTimes, new VMRectangle(stepperx, y3, Math.Round(screenX * 0.1), Math.Round(screenY * 0.075)));

            _frames.Add(Controls.lblFadeInTimeSelection, new VMRectangle(col3Start, y1, Math.Round(screenX * 0.2), Math.Round(screenY * 0.075)));
            _frames.Add(Controls.lblFadeOutSelection, new VMRectangle(col3Start, y2, Math.Round(screenX * 0.2), Math.Round(screenY * 0.075)));
            // The timestamps label sits on the third row at 20 plus 40% of the width, which is 430
            // at 1024 wide.
            _frames.Add(Controls.lblTimestamps, new VMRectangle(lblx + Math.Round(screenX * 0.4), y3, Math.Round(screenX * 0.2), Math.Round(screenY * 0.075)));

            double picker = lblx + Math.Round(screenX * 0.5);

            // The font picker is 15% tall, so it covers the first two rows; the timestamps switch
            // takes the same column on the third row.
            _frames.Add(Controls.fontPicker, new VMRectangle(picker, y1, Math.Round(screenX * 0.3), Math.Round(screenY * 0.150)));
            _frames.Add(Controls.switchTimestamps, new VMRectangle(picker, y3, Math.Round(screenX * 0.1), Math.Round(screenY * 0.075)));
            
            _frames.Add(Controls.btnEmail, new VMRectangle(20, Math.Round(screenY * 0.3), Math.Round(screenX * 0.2), Math.Round(screenY * 0.1)));

            // The version label spans the full width 40 points above the bottom edge; the restore
            // button sits 80 above the bottom and is centred by starting at 40% of the width with
            // a 20% width.
            _frames.Add(Controls.lblVersion, new VMRectangle(0, Math.Round(screenY - 40), screenX, 30));

            _frames.Add(Controls.btnResotrePrivateTransactions, new VMRectangle(screenX * 0.4, Math.Round(screenY - 80), screenX * 0.2, 25));
        }

        public VMRectangle GetFrame(Controls control)
        {
            // Throws KeyNotFoundException for a control that has no frame; see Controls.
            VMRectangle frame = _frames[control];
            return frame;
        }
        #endregion

        #region Logout Methods
        public bool DeleteFamilyAccount()
        {
            // The user is logged out only when the deletion reports success; on failure the
            // session and local data stay as they were.
            bool success = DeleteAccount();
            if (success)
            {
                Logout2();
            }            
            return success;
        }

        public void Logout()
        {
            Logout2();
        }

        #endregion

        #region Account Data Properties

        public bool IsUnsynchedFiles
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Passes straight through to UserSettings.CurrentPlatform, so any code reading that value
        /// sees the same platform.
        /// </summary>
        public static Common.Enums.Platform Platform
        {
            get { return UserSettings.CurrentPlatform; }
            set { UserSettings.CurrentPlatform = value; }
        }

        static private DefaultSettings DefaultSettings
        {
            get
            {
                if (_defaultSettings == null)   //read from db if necessary
                {
                    _defaultSettings = new DefaultSettings(); ;
                    // This goes through the property getter, which now returns the new object
                    // because the field is set; the record is always kept under UserID 1.
                    DefaultSettings.UserID = 1;
                    // The object returned by ReadDefaultSettings replaces the one passed in.
                    _defaultSettings = SQLiteDAC.ReadDefaultSettings(_defaultSettings);
                }
                return _defaultSettings;
            }
        }

        static public LoginSettings LoginSettings
        {
            get
            {
                if (_loginSettings == null)
                {
                    _loginSettings = new LoginSettings(FilePath, File);
                    // As with DefaultSettings, this goes through the getter, which returns the
                    // object just created.
                    LoginSettings.UserID = 1;
                    _loginSettings.ReadFromJSON();
                }
                return _loginSettings;
            }
            set
            {
                _loginSettings = value;
            }
        }

        static public double FadeInTime
        {
            get { return DefaultSettings.FadeInTime; }
            set { DefaultSettings.FadeInTime = value; }
        }
        static public double FadeOutTime
        {
            get { return DefaultSettings.FadeOutTime; }
            set { DefaultSettings.FadeOutTime = value; }
        }
        static public bool EqualFadeTimes
        {
            get { return DefaultSettings.EqualFadeTimes; }
            set { DefaultSettings.EqualFadeTimes = value; }
        }
        static public bool EditTimestamps
        {
            get { return DefaultSettings.EditTimestamps; }
            set { DefaultSettings.EditTimestamps = value; }
        }

        static public Dictionary<int, double> PhoneFontSize
        {
            get { return DefaultSettings.PhoneFontSize; }
        }

        static public Dictionary<int, double> PhoneTitleFontSize
        {
            get { return DefaultSettings.PhoneTitleFontSize; }
        }

        static public Dictionary<int, double> TabletFontSize
        {
            get { return DefaultSettings.TabletFontSize; }
        }
        static public Dictionary<int, double> TabletTitleFontSize
        {
            get { return DefaultSettings.TabletTitleFontSize; }
        }

        static public string TouchWordColor
        {
            get { return DefaultSettings.TouchWordColor; }
            set { DefaultSettings.TouchWordColor = value; }
        }
        static public string HighlightWordColor
        {
            get { return DefaultSettings.HighlightWordColor; }
            set { DefaultSettings.HighlightWordColor = value; }
        }

        static public string FontFromEnum(Common.Enums.Font font)
        {
            // This overload always looks the font up for English.
            return UserSettings.GetFont(Common.Enums.Language.English, font);
        }

        static public string FontFromEnum(Common.Enums.Language language, Common.Enums.Font font)
        {
            return UserSettings.GetFont(language, font);
        }

        /// <summary>
        /// The font picked on the settings screen, once one is stored. Else the book's language, if
        /// a book is open, picks the font choice, but the font is then looked up in the current UI
        /// language. With no user set, the default font is used instead.
        /// </summary>
        static public string Font
        {
            get
            {
                if (!string.IsNullOrEmpty(DefaultSettings.Font))
                {
                    return DefaultSettings.Font;
                }
                Common.Enums.Language language = CurrentBookVM == null ? CurrentLanguage : CurrentBookVM.Language;

                //just in case
                if (CurrentUserViewModel == null)
                {
                    return UserSettings.GetFont(language, Common.Enums.Font.Default);
                }
                return UserSettings.GetFont(CurrentLanguage, CurrentUserViewModel.GetFontForLanguage(language));
            }

            set
            {
                DefaultSettings.Font = value;
            }
        }

        static public string ItalicFont
        {
            get
            {
                // Unlike Font, the styled variants ignore any stored DefaultSettings.Font and
                // always work the face out from the language. With no user they look it up by the
                // book's language, and otherwise by CurrentLanguage.
                Common.Enums.Language language = CurrentBookVM == null ? CurrentLanguage : CurrentBookVM.Language;

                //just in case
                if (CurrentUserViewModel == null)
                {
                    return DefaultSettings.GetItalicFont(language, Common.Enums.Font.Default);
                }
                return DefaultSettings.GetItalicFont(CurrentLanguage, CurrentUserViewModel.GetFontForLanguage(language));
            }
        }

        static public string BoldFont
        {
            get
            {
                Common.Enums.Language language = CurrentBookVM == null ? CurrentLanguage : CurrentBookVM.Language;

                //just in case
                if (CurrentUserViewModel == null)
                {
                    return DefaultSettings.GetBoldFont(language, Common.Enums.Font.Default);
                }
                return DefaultSettings.GetBoldFont(CurrentLanguage, CurrentUserViewModel.GetFontForLanguage(language));
            }
        }

        static public string BoldItalicFont
        {
            get
            {
                Common.Enums.Language language = CurrentBookVM == null ? CurrentLanguage : CurrentBookVM.Language;

                //just in case
                if (CurrentUserViewModel == null)
                {
                    return DefaultSettings.GetBoldItalicFont(language, Common.Enums.Font.Default);
                }
                return DefaultSettings.GetBoldItalicFont(CurrentLanguage, CurrentUserViewModel.GetFontForLanguage(language));
            }
        }

        static public string InstructionsFont
        {
            get { return DefaultSettings.InstructionsFont; }
            set { DefaultSettings.InstructionsFont = value; }
        }

        static public string TextBGColor
        {
            get { return DefaultSettings.TextBGColor; }
            set { DefaultSettings.TextBGColor = value; }
        }

        static public DateTime LogStartedDT
        {
            get { return DefaultSettings.LogStartedDT; }
            set { DefaultSettings.LogStartedDT = value; }
        }

        static public string CancelBlueBGColor
        {
            // These colours are fixed values from Colors and do not depend on the stored settings.
            get { return Colors.cancelBlue; }
        }
        static public string EnterRedBGColor
        {
            get { return Colors.enterRed; }
        }

        static public string LightBlueBGColor
        {
            get { return Colors.gradientLightBlue; }
        }

        static public string PurpleSignInBGColor
        {
            get { return Colors.PurpleSignIn; }
        }

        static public string BlueSignInBGColor
        {
            get { return Colors.BlueSignIn; }
        }

        static public string LimeBGColor
        {
            get { return Colors.Lime; }
        }

        static public string TurquoiseBGColor
        {
            get { return Colors.Turquoise; }
        }

        static public string OrangeButtonColor
        {
            get { return Colors.OrangeButton; }
        }

        static public string DarkBlueBGColor
        {
            get { return Colors.gradientDarkBlue; }
        }

        static public double Volume
        {
            get { return DefaultSettings.Volume; }
            set 
            {
                // Unlike the other setters, a volume change is written to the database at once;
                // the other changes stay in memory until Save is called.
                DefaultSettings.Volume = value;
                Save();
            }
        }

        static public string StrBuildAndVersion
        {
            get
            {
                string strStatus = LocalizedString("settingsVM_version") + " " + Version + ", " + LocalizedString("settingslVM_build")
                    + " " + Build;
                // For two fixed test accounts the server endpoints are appended after the version
                // and build.
                if (CurrentUser.Email == "tester.one@mail.example" || CurrentUser.Email == "tester.two@mail.example")
                {
                    strStatus += " " + EvdeLixServers.BaseURL + "," + EvdeLixServers.AVURL + "," + EvdeLixServers.PartnersURL;
                }
                return strStatus;
            }
        }

        #endregion

        #region Public Methods
        static public bool Save()
        {
            // The record is always written under UserID 1, the same id the DefaultSettings getter
            // sets.
            DefaultSettings.UserID = 1;
            return SQLiteDAC.WriteDefaultSettings(DefaultSettings);
        }

        /// <summary>
        /// Clears local state step by step: downloaded AV data, the login JSON and the cached login
        /// settings, home-access state, the database, then the user, school, class and
        /// subscriptions, and last the stored constellation.
        /// </summary>
        static public void Logout2()
        {
            AVManager.DeleteAll("");
            LoginSettings.DeleteJSON();
            LoginSettings.IsHALogin = null;
            // Dropping the cached object makes the next LoginSettings access read the JSON again,
            // and that file has just been deleted.
            LoginSettings = null;
            HomeAccessViewModel.ClearHAState();
            SQLiteDAC.ClearDB();
            // CurrentUser stays non-null after logout; StrBuildAndVersion, for one, reads
            // CurrentUser.Email without a null check.
            CurrentUser = new BelveDexUser();
            CurrentSchool = null;
            CurrentClassViewModel = null;
            ClassesViewModel.Clear();
            // The next user on the device gets none of this one's subscriptions.
            PrivateTransactions = null;
            RefreshUserSubscriptionsByLanguage();
            EvdeLixServers.DeleteConstellation();
        }

        /// <summary>
        /// Returns the primary and secondary syllable colours: RB gives blue then red, Invisible
        /// gives white twice, and BW or any value not listed gives black twice.
        /// </summary>
        static public (string primaryColor, string secondaryColor) GetSyllablesColors(Common.Enums.SyllablesColorType syllablesColorType)
        {
            switch (syllablesColorType)
            {
                case Common.Enums.SyllablesColorType.BW:
                    return (Colors.Black, Colors.Black);
                case Common.Enums.SyllablesColorType.RB:
                    return (Colors.SyllablesBlue, Colors.SyllablesRed);
                case Common.Enums.SyllablesColorType.BG:
                    return (Colors.SyllablesBlue, Colors.SyllablesGreen);
                case Common.Enums.SyllablesColorType.BDB:
                    return (Colors.SyllablesBlue, Colors.SyllablesDarkBlue);
                case Common.Enums.SyllablesColorType.Invisible:
                    return (Colors.highlightWhite, Colors.highlightWhite);
                default:
                    return (Colors.Black, Colors.Black);
            }
        }

        #endregion
    }
}
