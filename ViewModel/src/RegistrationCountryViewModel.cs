/*
 * Backs the country picker during registration: it lays out the label, picker and select button on
 * a 1024 by 768 reference screen. When a country is chosen, it writes the country's ID onto the
 * current user and raises the static UpdateCountry event so listeners can react.
 */
using System.Collections.Generic;
using Common;
using Model;
namespace ViewModel
{
    public class RegistrationCountryViewModel : BaseViewModel
    {
        public enum Controls
        {
            lblPickCountry, pickerCountry, btnSelect
        }

        public string StrLblPickCountry;
        public string StrBtnSelect;

        Dictionary<Controls, VMRectangle> _frames;

        public delegate void CountryChangedUpdateHandler();
        /// <summary>
        /// Static, so subscribers hear changes made through any instance.
        /// </summary>
        public static event CountryChangedUpdateHandler UpdateCountry;

        public RegistrationCountryViewModel(double screenX, double screenY)
        {
            InitFrames(screenX, screenY);
            InitStrings();

        }

        private void InitStrings()
        {
            StrBtnSelect = LocalizedString("regCountryVM_Select");
        }

        public VMRectangle GetFrame(Controls control)
        {
            return _frames[control];
        }

        public void InitFrames(double screenX, double screenY)
        {
            _frames = new Dictionary<Controls, VMRectangle>();
            _frames.Add(Controls.lblPickCountry, CalculateFrame(screenX, screenY, 1024, 768, new VMRectangle(262, 140, 500, 50)));
            _frames.Add(Controls.pickerCountry, CalculateFrame(screenX, screenY, 1024, 768, new VMRectangle(262, 200, 500, 500)));
            _frames.Add(Controls.btnSelect, CalculateFrame(screenX, screenY, 1024, 768, new VMRectangle(0, 700, 1024, 50)));
        }


        /// <summary>
        /// The ID is set before the event so handlers read the new country; with no subscribers
        /// nothing is raised.
        /// </summary>
        public void NewCountry(int cid)
        {
            CurrentUser.CountryID = cid;
            UpdateCountry?.Invoke();
        }
    }
}
