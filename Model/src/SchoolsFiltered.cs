/*
 * Carries a school's identity, location, address and contact fields under the same data member
 * names that School uses, without subscriptions or classes. ID forwards to ModelBase so the
 * inherited value is serialized as "ID", and Latitude and Longitude normalise their text on set.
 */
using Common;
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class SchoolsFiltered : ModelBase
    {
        [DataMember(Name = "ID")]
        public new int ID
        {
            get { return base.ID; }
            set { base.ID = value; }
        }
        /// <summary>
        /// IsDeleted, IsApproved, CreatedDT, CreatedBy and JSON have no DataMember and stay out of
        /// data contract output.
        /// </summary>
        public bool IsDeleted { get; set; } = false;
        public bool IsApproved { get; set; } = false;

        [DataMember(Name = "Latitude")]
        public string Latitude
        {
            get
            {
                return _privlatitude;
            }
            // Removes spaces and turns commas into dots, so "48, 8566" becomes "48.8566". A null
            // value throws from Replace.
            set
            {
                _privlatitude = value.Replace(" ", "").Replace(",", ".");
            }
        }
        [DataMember(Name = "Longitude")]
        public string Longitude
        {
            get
            {
                return _privlongitude;
            }
            // Same normalisation as Latitude.
            set
            {
                _privlongitude = value.Replace(" ", "").Replace(",", ".");
            }
        }
        [DataMember(Name = "CountryID")]
        public int CountryID { get; set; } = Int32.MinValue;

        [DataMember(Name = "Url")]
        public string Url { get; set; } = string.Empty;

        [DataMember(Name = "Email")]
        public string Email { get; set; } = string.Empty;

        [DataMember(Name = "GoogleID")]
        public string GoogleID { get; set; } = string.Empty;

        public DateTime CreatedDT { get; set; } = DateTime.MinValue;
        public int CreatedBy { get; set; } = Int32.MinValue;

        [DataMember(Name = "FormattedAddress")]
        public string FormattedAddress { get; set; } = string.Empty;

        [DataMember(Name = "SchoolName")]
        public string SchoolName { get; set; } = string.Empty;

        [DataMember(Name = "Address1")]
        public string Address1 { get; set; } = string.Empty;

        [DataMember(Name = "City")]
        public string City { get; set; } = string.Empty;

        [DataMember(Name = "State")]
        public string State { get; set; } = string.Empty;
        /// <summary>
        /// Backing fields that start empty; the getters return them unchanged.
        /// </summary>
        private string _privlatitude = string.Empty;
        private string _privlongitude = string.Empty;

        [DataMember(Name = "CountryISO")]
        public string CountryISO { get; set; } = string.Empty;
        public string JSON { get; set; } = string.Empty;
    }
}
