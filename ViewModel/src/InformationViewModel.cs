/*
 * Supplies the information screen with its localized title and button labels, and picks the
 * privacy and terms HTML files from the current user's instruction language. It also lays out the
 * screen's controls as rectangles derived from the screen size. The file paths and labels are
 * static, so every instance shares them and each InitStrings call overwrites them. The constructor
 * fills both the strings and the frames, so GetFrame can be used as soon as an instance exists.
 */
using System;
using System.Collections.Generic;

namespace ViewModel
{
    public class InformationViewModel: BaseViewModel
    {
        /// <summary>
        /// Keys of the frame dictionary. InitFrames adds every value, so GetFrame finds any of
        /// them.
        /// </summary>
        public enum Controls
        {
            btnBack,
            lblTitle,
            tvwText,
            tvwTextPortrait,
            btnTnC,
            btnPrivacy,
            btnContainer
        }
        public static string StrTitle;
        Dictionary<Controls, VMRectangle> _frames;
        public InformationViewModel(double screenX, double screenY)
        {
            InitStrings();
            InitFrames(screenX,screenY);
        }
        public override void InitStrings()
        {
            base.InitStrings();
            StrTitle = LocalizedString("infoVM_Title");
            StrTerms = LocalizedString("infoTerms");
            StrPrivacy = LocalizedString("infoPrivacy");
            // The English defaults are reassigned on every call so that a later call for a
            // different language starts from a known state rather than from the previous user's
            // files.
            strPrivacyFile = "Stores/Texts/privacy_en.htm";
            strTnCFile = "Stores/Texts/TnC_EN.htm";
            // Language IDs 2 to 5 each replace the defaults, and any other ID keeps English. ID 5
            // pairs its own privacy file with the English terms file.
            if (CurrentUser.InstructionLanguageID == 2)
            {
                strPrivacyFile = "Stores/Texts/privacy_de.htm";
                strTnCFile = "Stores/Texts/TnC_DE.htm";
            }
            if (CurrentUser.InstructionLanguageID == 3)
            {
                strPrivacyFile = "Stores/Texts/privacy_es.htm";
                strTnCFile = "Stores/Texts/TnC_ES.htm";
            }
            if (CurrentUser.InstructionLanguageID == 4)
            {
                strPrivacyFile = "Stores/Texts/privacy_ru.htm";
                strTnCFile = "Stores/Texts/TnC_RU.htm";
            }
            if (CurrentUser.InstructionLanguageID == 5)
            {
                strPrivacyFile = "Stores/Texts/privacy_ua.htm";
                strTnCFile = "Stores/Texts/TnC_EN.htm";
            }
            // Runs after the language choice so the prefix is stripped from whichever path was
            // picked. For example, "Stores/Texts/TnC_DE.htm" becomes "Texts/TnC_DE.htm" on
            // desktop.
            if (Settings.Platform == Common.Enums.Platform.Desktop)
            {
                strPrivacyFile = strPrivacyFile.Replace("Stores/", "");
                strTnCFile = strTnCFile.Replace("Stores/", "");
            }
        }
        public static string strPrivacyFile = "Stores/Texts/privacy_en.htm";
        public static string strTnCFile = "Stores/Texts/TnC_EN.htm";
        public static string StrTerms;
        public static string StrPrivacy;
        public void InitFrames(double screenX, double screenY)
        {
            _frames = new Dictionary<Controls, VMRectangle>();

            _frames.Add(Controls.btnBack, new VMRectangle(44, 44, 44, 44));
            // The title spans the full width, and its top is 3% of the height, rounded. With
            // screenY 768 that is 23.04, which rounds to 23.
            _frames.Add(Controls.lblTitle, new VMRectangle(0, Math.Round(screenY * 0.03), screenX, 80));
            _frames.Add(Controls.tvwText, new VMRectangle(screenX * 0.2, screenY * 0.16, screenX * 0.8, screenY * 0.8));
            // The portrait text view starts at a fixed y of 138, just under the button row, which
            // runs from y 100 to 134.
            _frames.Add(Controls.tvwTextPortrait, new VMRectangle(screenX * 0.02, 138, screenX * 0.96, screenY*0.8));
            _frames.Add(Controls.btnContainer, new VMRectangle(screenX * 0.02, 100, screenX * 0.96, 34));
            // Privacy and terms buttons each take 46% of the width and sit inside the 96%
            // container with a 4% gap between them. On a 1000-wide screen privacy spans 20–480 and
            // terms spans 520–980.
            _frames.Add(Controls.btnPrivacy, new VMRectangle(screenX * 0.02, 100, screenX * 0.46, 34));
            _frames.Add(Controls.btnTnC, new VMRectangle(screenX * 0.52, 100, screenX * 0.46, 34));
            
        }

        public VMRectangle GetFrame(Controls control)
        {
            return _frames[control];
        }
    }
}
