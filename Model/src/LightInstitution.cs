/*
 * Light institution record: ID, country, a trimmed name and an address, with a search string and a
 * match score kept alongside.
 */
using System;
using Common;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Model
{ 
    [Serializable]
    [DataContract]
    
    public class LightInstitution : ModelBase
    {
        [DataMember(Name = "ID")]
        public new int ID { get => base.ID; set => base.ID = value; }
        public int CountryID { get; set; } = int.MinValue;
        private string _privuniname = "";
        [DataMember(Name = "UniName")]
        public string UniName { get => _privuniname.Trim(); set => _privuniname = value.Trim(); }
        [DataMember(Name = "Address")]
        public string Address { get; set; } = "";
        /// <summary>
        /// Read-only alias of UniName, exported under the name Name.
        /// </summary>
        [DataMember(Name = "Name")]
        public string Name { get => UniName; }
        public string searchStr { get; set; } = "";
        public double MatchScore { get; set; } = double.MinValue;
    }

}
