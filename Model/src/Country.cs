using Common;
using Common.Enums;
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable]
    [DataContract]
    public class Country : ModelBase, ICountry
    {
        [DataMember(Name = "ID")]
        new public int ID { get { return base.ID; } set { base.ID = value; } }

        // This is deliberately not set - to be set courtesy of the school record's data
        private int _privcountryid = int.MinValue;
        /// <summary>
        /// Has only a private setter, so its value comes only from the field initialiser or from
        /// deserialization writing it through that setter.
        /// </summary>
        [DataMember(Name = "CountryID")]
        public int CountryID { get { return _privcountryid; } private set { _privcountryid = value; } }

        private int _privschoolcount = int.MinValue;
        public int SchoolCount { get { return _privschoolcount; } }

        [DataMember(Name = "LanguageID")]
        public int LanguageID { get; set; } = int.MinValue;
        [DataMember(Name = "Name")]
        public string Name { get; set; } = "";

        private string _privname2 = "";
        [DataMember(Name = "Name2")]
        public string Name2 { get { return (_privname2.Trim() != "" ? _privname2.Trim() : Name); } set { _privname2 = value; } 
        }
        [DataMember(Name = "ISO2")]
        public string ISO2 { get; set; } = "";

        [DataMember(Name = "ISO3")]
        public string ISO3 { get; set; } = "";

        [DataMember(Name = "ConstellationID")]
        public int ConstellationID { get; set; } = int.MinValue;
        [DataMember(Name = "PrivateAccountConstellationID")]
        public int PrivateAccountConstellationID { get; set; } = int.MinValue;

        /// <summary>
        /// A null user gets the shared constellation.
        /// </summary>
        public int GetContstallationIDForUser(BelveDexUser cUser)
        {
            if (cUser != null)
            {
                return GetContstallationIDForUser((UserType)cUser.UserType, cUser.InstitutionID);
            }
            else
            {
                return ConstellationID;
            }
        }
        public int GetContstallationIDForUser(UserType userType, int schoolID)
        {
            // The private-account constellation is used only for a non-teacher with no school
            // (schoolID zero or less) and only when it has been set (zero or more); every other
            // case returns the shared one.
            if (userType == UserType.Teacher || schoolID > 0 || PrivateAccountConstellationID < 0)
            {
                // A teacher, a school member, or no private account constellation set, so use the shared one
                return this.ConstellationID;
            }
            else
            {
                return this.PrivateAccountConstellationID;
            }
        }
    }
}
