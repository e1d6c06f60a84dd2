/*
 * Backs the name and country step of registration: it computes control frames, loads localized
 * texts and, once validation passes, writes the names into the shared CurrentUser.
 */
using System.Collections.Generic;

namespace ViewModel
{
    public class RegistrationNamesViewModel : BaseViewModel
    {
        public enum Controls
        {
            btnCountry,
            btnNext,
            tbxFirstname,
            tbxLastname
        }

        public string StrBtnNext;
        public string StrFirstnamePlaceholder;        
        public string StrLastnamePlaceholder;         
        public string StrFamilyRegTitle;
        public string StrSchoolRegTitle;
        
        private Dictionary<Controls, VMRectangle> _frames;

        public RegistrationNamesViewModel(double screenX, double screenY)
        {
            InitFrames(screenX, screenY);
            InitStrings();
        }

        private void InitStrings()
        {
            StrFirstnamePlaceholder = LocalizedString("regNameVM_first");
            StrLastnamePlaceholder = LocalizedString("regNameVM_last");            
            StrBtnNext = LocalizedString("regNameVM_next");
            StrFamilyRegTitle = LocalizedString("regInfoTitle_private");
            StrSchoolRegTitle = LocalizedString("regInfoTitle_school");
        }

        /// <summary>
        /// The first name needs at least 2 characters and the last name at least 1, counted as
        /// given without trimming. When both fail, one combined message is returned. For example,
        /// "A" and "" yield the first/last warning, while "Al" and "" yield only the last-name
        /// warning. CurrentUser is changed only when "0" is returned.
        /// </summary>
        public string ValidateNameRegister(string fn, string ln)
        {
            if (fn.Length < 2 && ln.Length < 1) {
                return LocalizedString("regNameVM_firstlastwarning");
            }

            if (fn.Length < 2) {
                return LocalizedString("regNameVM_firstwarning");
            }

            if (ln.Length < 1)
            {
                return LocalizedString("regNameVM_lastwarning");
            }

            CurrentUser.Firstname = fn;
            CurrentUser.Lastname = ln;
            return "0";
        }

        /// <summary>
        /// Reading this property also copies the selected country's ID into CurrentUser.CountryID.
        /// With no country chosen, it returns a prompt and leaves CountryID untouched.
        /// </summary>
        public string StrBtnCountry
        {
            get
            {
                if (CurrentCountry != null)
                {
                    CurrentUser.CountryID = CurrentCountry.ID;
                    return CurrentCountry.Name2;
                }
                return LocalizedString("regNameVM_country");
            }
        }

        public VMRectangle GetFrame(Controls control)
        {
            return _frames[control];
        }

        /// <summary>
        /// All four controls are 300 wide at x 362, which centres them in the 1024-wide reference
        /// layout (362 + 150 = 512). Rows are spaced 70 and then 60 units apart.
        /// </summary>
        public void InitFrames(double screenX, double screenY)
        {
            _frames = new Dictionary<Controls, VMRectangle>();
            _frames.Add(Controls.btnCountry, CalculateFrame(screenX, screenY, 1024, 768, new VMRectangle(362, 100, 300, 50)));
            _frames.Add(Controls.tbxFirstname, CalculateFrame(screenX, screenY, 1024, 768, new VMRectangle(362, 170, 300, 50)));
            _frames.Add(Controls.tbxLastname, CalculateFrame(screenX, screenY, 1024, 768, new VMRectangle(362, 230, 300, 50)));
            _frames.Add(Controls.btnNext, CalculateFrame(screenX, screenY, 1024, 768, new VMRectangle(362, 290, 300, 50)));
        }
    }
}
