/*
 * Stores one book's words JSON for a dictionary with a creation stamp; DictionaryJSON.BooksJSON
 * holds a list of these, and IsOnProduction is not a DataMember.
 */
using System;
using Common;
using System.Runtime.Serialization;

namespace Model
{
    using System;

    [Serializable]
    [DataContract]
    public class xWordsJSON : ModelBase
    {
        [DataMember(Name = "BookID")]
        public int BookID { get; set; } = int.MinValue;
        [DataMember(Name = "DictionaryID")]
        public int DictionaryID { get; set; } = int.MinValue;
        public bool IsOnProduction { get; set; }
        [DataMember(Name = "JSON")]
        public string JSON { get; set; } = "";
        [DataMember(Name = "CreatedDT")]
        public DateTime CreatedDT { get; set; } = DateTime.MinValue;
    }

}
