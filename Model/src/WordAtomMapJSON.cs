/*
 * Stores the JSON text of word atom maps for one atom type and language, with a creation stamp;
 * IsOnProduction is not a DataMember, so data-contract serializers leave it out.
 */
using System;
using Common;
using System.Runtime.Serialization;

namespace Model
{
    using System;

    [Serializable]
    [DataContract]
    public class WordAtomMapJSON : ModelBase
    {

        [DataMember(Name = "AtomTypeID")]
        public int AtomTypeID { get; set; } = int.MinValue;
        [DataMember(Name = "LanguageID")]
        public int LanguageID { get; set; } = int.MinValue;
        [DataMember(Name = "JSON")]
        public string JSON { get; set; } = "";
        [DataMember(Name = "CreatedDT")]
        public DateTime CreatedDT { get; set; } = DateTime.MinValue;
        public bool IsOnProduction { get; set; } 
    }

}
