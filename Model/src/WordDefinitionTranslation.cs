/*
 * Translation of one word definition into a language: the definition's ID, its dictionary entry
 * ID, the LanguageID and the translated Definition text, with ID held in ModelBase.ID.
 */
using System;
using Common;
using System.Runtime.Serialization;

namespace Model
{
    using System;

    [Serializable]
    public class WordDefinitionTranslation : ModelBase
    {
        [DataMember(Name = "ID")]
        public new int ID { get => base.ID; set => base.ID = value; }
        public int WordDictionaryID { get; set; } = int.MinValue;
        [DataMember(Name = "WordDefinitionID")]
        public int WordDefinitionID { get; set; } = int.MinValue;
        [DataMember(Name = "LanguageID")]
        public int LanguageID { get; set; } = int.MinValue;
        [DataMember(Name = "Definition")]
        public string Definition { get; set; } = "";

    }

}
