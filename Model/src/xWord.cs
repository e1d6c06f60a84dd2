/*
 * Links a word definition to its dictionary entry, a BWID, a dictionary, a language, a parent, a
 * reading level and a book. Its data-contract form is compact: only the private a, b, c and d
 * properties are DataMembers, mapping to WordDefinitionID, WordDictionaryID, BWID and
 * DictionaryID, so the other IDs and UpdatedDT are not exported.
 */
using System;
using Common;
using System.Runtime.Serialization;

namespace Model
{
    using System;

    [Serializable]
    [DataContract]
    public class xWord : ModelBase
    {
        [DataMember(Name = "a")]
        private int a { get => WordDefinitionID; set => WordDefinitionID = value; }
        [DataMember(Name = "b")]
        private int b { get => WordDictionaryID; set => WordDictionaryID = value; }
        [DataMember(Name = "c")]
        private int c { get => BWID; set => BWID = value; }
        [DataMember(Name = "d")]
        private int d { get => DictionaryID; set => DictionaryID = value; }
        public int WordDefinitionID { get; set; } = int.MinValue;
        public int WordDictionaryID { get; set; } = int.MinValue;
        public int BWID { get; set; } = int.MinValue;
        public int LanguageID { get; set; } = int.MinValue;
        public int ParentID { get; set; } = int.MinValue;
        public int DictionaryID { get; set; } = int.MinValue;
        public int ReadingLevel { get; set; } = int.MinValue;
        public int BookID { get; set; } = int.MinValue;
        public DateTime UpdatedDT { get; set; } = DateTime.MinValue;
    }

}
