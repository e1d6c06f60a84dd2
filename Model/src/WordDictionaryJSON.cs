/*
 * Stores one language's dictionary JSON text with its creation stamp; IsOnProduction has no
 * DataMember, so data-contract serializers leave it out.
 */
using System;
using Common;
using System.Runtime.Serialization;

namespace Model 
{
    using System;

    [Serializable]
    [DataContract]
    public class WordDictionaryJSON : ModelBase
    {
        public bool IsOnProduction { get; set; } 
        [DataMember(Name = "LanguageID")]
        public int LanguageID { get; set; } = int.MinValue;
        [DataMember(Name = "JSON")]
        public string JSON { get; set; }="";
        [DataMember(Name = "CreatedDT")]
        public DateTime CreatedDT { get; set; } = DateTime.MinValue;
    }

}
