/*
 * Record naming a lexical dictionary and its language, with ID stored in ModelBase.ID;
 * DictionaryName defaults to empty and LanguageID to int.MinValue.
 */
using System;
using Common;
using System.Runtime.Serialization;

namespace Model
{
    using System;

    [Serializable]
    public class LexicalDictionary : ModelBase
    {
        [DataMember(Name = "ID")]
        public new int ID { get => base.ID; set => base.ID = value; }
        [DataMember(Name = "LanguageID")]
        public int LanguageID { get; set; } = int.MinValue;
        [DataMember(Name = "DictionaryName")]
        public string DictionaryName { get; set; } = "";

    }

}
