/*
 * Backs the salutation step of registration: it lays out frames for its controls, loads localized
 * texts, and reads or checks the GenderID held on the shared CurrentUser.
 */
using System.Collections.Generic;

namespace ViewModel
{
    public class RegistrationGenderViewModel : BaseViewModel
    {
        public enum Controls
        {
            btnGender,
            lblGender,
            lblDescription,
            btnNext
        }

        public string StrBtnGender;
        public string StrLblDescription;
        public string StrBtnNext;
        public string StrError;
        

        private Dictionary<Controls, VMRectangle> _frames;

        public RegistrationGenderViewModel(double screenX, double screenY)
        {
            InitFrames(screenX, screenY);
            InitStrings();
        }

        private void InitStrings()
        {
            StrLblDescription = LocalizedString("regGenderVM_clickSalutation");
            StrBtnNext = LocalizedString("regGenderVM_next");
            StrError = LocalizedString("regGenderVM_PleaseSelectSalutation");
        }

        /// <summary>
        /// GenderID 0 maps to the "mrs" text and 1 to the "mr" text; any other value gives an empty
        /// label.
        /// </summary>
        public string StrLblGender
        {
            get
            {
                if (CurrentUser.GenderID == 0)
                {
                    return LocalizedString("regGenderVM_mrs");
                }
                else if (CurrentUser.GenderID == 1)
                {
                    return LocalizedString("regGenderVM_mr");
                }
                return "";
            }
        }

        public VMRectangle GetFrame(Controls control)
        {
            return _frames[control];
        }

        /// <summary>
        /// Only three of the four Controls values get a frame, so GetFrame(Controls.lblDescription)
        /// throws KeyNotFoundException.
        /// </summary>
        public void InitFrames(double screenX, double screenY)
        {
            _frames = new Dictionary<Controls, VMRectangle>();
            _frames.Add(Controls.lblGender, CalculateFrame(screenX, screenY, 1024, 768, new VMRectangle(312, 170, 400, 50)));
            _frames.Add(Controls.btnGender, CalculateFrame(screenX, screenY, 1024, 768, new VMRectangle(362, 230, 300, 50)));
            _frames.Add(Controls.btnNext, CalculateFrame(screenX, screenY, 1024, 768, new VMRectangle(362, 290, 300, 50)));
        }

        /// <summary>
        /// Accepts only GenderID 0 or 1. The returned "0" is the shared success marker, not a
        /// gender value. A failure returns the same message that StrError holds.
        /// </summary>
        public string ValidateGenderRegister()
        {
            if (CurrentUser.GenderID == 1 || CurrentUser.GenderID == 0)
            {
                return "0";
            }
            else
            {
                return LocalizedString("regGenderVM_PleaseSelectSalutation");
            }
        }
    }
}
