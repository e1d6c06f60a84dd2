/*
 * One entry of a WordAtomMap's Mappings list. IDXa, IDXz, MappingOrder and Spelling are its
 * DataMembers, while ID64, the atom, map, definition and dictionary links, the orders and the
 * update stamp stay out of data-contract output. Long IDs default to long.MinValue and ints to
 * int.MinValue.
 */
using System;
using Common;
using System.Runtime.Serialization;

namespace Model
{
    using Common.Enums;
    using System;

    [Serializable]
    [DataContract]
    public class WordAtomMapping : ModelBase
    {

        public new long ID64 { get => base.ID64; set => base.ID64 = value; }
        public int WordAtomTypeID { get; set; } = int.MinValue;
        public int DictionaryID { get; set; } = int.MinValue;
        public int WordDefinitionID { get; set; } = int.MinValue;
        public int LanguageID { get; set; } = int.MinValue;
        [DataMember(Name = "IDXa")]
        public int IDXa { get; set; } = int.MinValue;
        [DataMember(Name = "IDXz")]
        public int IDXz { get; set; } = int.MinValue;
        [DataMember(Name = "MappingOrder")]
        public int MappingOrder { get; set; } = int.MinValue;
        public long WordAtomID { get; set; } = long.MinValue;
        [DataMember(Name = "Spelling")]
        public string Spelling { get; set; } = "";
        public long WordAtomMapID64 { get; set; } = long.MinValue;
        public int DefinitionOrder { get; set; } = int.MinValue;
        public DateTime UpdatedDT { get; set; } = DateTime.MinValue;
    

    }

}
