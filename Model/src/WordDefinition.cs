/*
 * Definition row belonging to a word dictionary entry, carrying its order, parent, dictionary and
 * user IDs and its JSON text. WordDictionary.DefaultDefinition returns the first of these in its
 * list, and SortDefinitions orders them by DefinitionOrder.
 */
using System;
using Common;
using System.Runtime.Serialization;

namespace Model
{
    using System;

    [Serializable]
    public class WordDefinition : ModelBase
    {

        [DataMember(Name = "ID")]
        public new int ID { get => base.ID; set => base.ID = value; }
        [DataMember(Name = "WordDictionaryID")]
        public int WordDictionaryID { get; set; } = int.MinValue;
        [DataMember(Name = "IsDeleted")]
        public bool IsDeleted { get; set; }
        [DataMember(Name = "DefinitionOrder")]
        public int DefinitionOrder { get; set; } = int.MinValue;
        [DataMember(Name = "ParentID")]
        public int ParentID { get; set; } = int.MinValue;
        [DataMember(Name = "DictionaryID")]
        public int DictionaryID { get; set; } = int.MinValue;
        public int InternalUserID { get; set; } = int.MinValue;
        public string JSON { get; set; } = "";

    }

}
