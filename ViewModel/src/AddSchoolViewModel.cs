/*
 * Backs the add-school form: it lays out the name, address, city, state and country controls and
 * the check-address button, and fills their placeholder and error captions. CheckAddress packs the
 * entered values into a new school, sends it to the server for checking, and keeps the reply in
 * School for the screen to read.
 */
using System.Collections.Generic;
using Common;
namespace ViewModel
{
    public class AddSchoolViewModel : BaseViewModel
    {
        public enum Controls
        {
            btnBack, lblAddSchool, imgSchoolIcon, btnAddSchool, btnCheckAddress, lblCountry,
            tbxName, tbxAddress, tbxCity, tbxState
        }
        public string StrBtnCheckAddress;
        public string StrNamePlaceholder;
        public string StrAddressPlaceholder;
        public string StrCityPlaceholder;
        public string StrStatePlaceholder;
        public string StrTitle;
        public string StrCountry;
        public string StrBadAddress;
        public string StrBadRegistration;
        /// <summary>
        /// Only the six form controls are added; btnBack, lblAddSchool, imgSchoolIcon and
        /// btnAddSchool have no entry, so GetFrame throws for them.
        /// </summary>
        Dictionary<Controls, VMRectangle> _frames;

        public delegate void UserUpdateHandler();
        public static event UserUpdateHandler PublishUser;
        public AddSchoolViewModel(double screenX, double screenY)
        {
            InitFrames(screenX, screenY);
            InitStrings();
        }

        private void InitStrings()
        {
            StrTitle = LocalizedString("addSchoolVM_addSchool");
            // Fixed English text, not a localized lookup.
            StrBtnCheckAddress =  "Check Address";
            StrNamePlaceholder = LocalizedString("addSchoolVM_name");
            StrAddressPlaceholder = LocalizedString("addSchoolVM_address");
            StrCityPlaceholder = LocalizedString("addSchoolVM_city");
            StrStatePlaceholder = LocalizedString("addSchoolVM_state");
            // Read once at construction, so a later country change does not update this caption.
            StrCountry = CurrentCountry.Name2;

            StrBadAddress = LocalizedString("addSchoolVM_notRecognized");
            StrBadRegistration = LocalizedString("addSchoolVM_error");
        }


        public VMRectangle GetFrame(Controls control)
        {
            return _frames[control];
        }

        /// <summary>
        /// Each rectangle is given on a 1024 by 768 reference screen and passed to CalculateFrame
        /// with the real size; the six rows start at y 100 and step 60 apart, each 50 high, leaving
        /// a 10-unit gap.
        /// </summary>
        public void InitFrames(double screenX, double screenY)
        {
            _frames = new Dictionary<Controls, VMRectangle>();
            _frames.Add(Controls.tbxName, CalculateFrame(screenX, screenY, 1024, 768, new VMRectangle(262, 100, 500, 50)));
            _frames.Add(Controls.tbxAddress, CalculateFrame(screenX, screenY, 1024, 768, new VMRectangle(262, 160, 500, 50)));
            _frames.Add(Controls.tbxCity, CalculateFrame(screenX, screenY, 1024, 768, new VMRectangle(262, 220, 500, 50)));
            _frames.Add(Controls.tbxState, CalculateFrame(screenX, screenY, 1024, 768, new VMRectangle(262, 280, 500, 50)));
            _frames.Add(Controls.lblCountry, CalculateFrame(screenX, screenY, 1024, 768, new VMRectangle(262, 340, 500, 50)));
            _frames.Add(Controls.btnCheckAddress, CalculateFrame(screenX, screenY, 1024, 768, new VMRectangle(262, 400, 500, 50)));

        }

        /// <summary>
        /// Holds whatever CheckSchoolAddress last returned, which may differ from what was entered.
        /// </summary>
        public ISchool School;

        public ISchool CheckAddress(string name, string address1, string city, string state, ICountry country)
        {
            // country must not be null because its ID is read here.
            School = new Model.School()
            {
                SchoolName = name,
                Address1 = address1,
                State = state,
                City = city,
                CountryID = country.ID
            };

            MobileDAL.EvdeLixClient client = new MobileDAL.EvdeLixClient();
            School = client.CheckSchoolAddress(School);
            client = null;
            return School;

        }

    }

}
