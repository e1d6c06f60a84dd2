/*
 * Flattened view joining a word, its spelling and definition text, language and user-language IDs,
 * dictionary, definition and atom-type IDs, a map ID and orders, with WordAtomMap objects under
 * long keys. Maps starts as an empty dictionary, so it is not null unless null is assigned.
 */
using System;
using System.Collections.Generic;
using Common;
namespace Model
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class WordMappingView : ModelBase
    {

        public int LanguageID { get; set; } = int.MinValue;
        public int UserLanguageID { get; set; } = int.MinValue;
        public int DictionaryID { get; set; } = int.MinValue;
        public int WordDefinitionID { get; set; } = int.MinValue;
        public int WordID { get; set; } = int.MinValue;
        public string Spelling { get; set; } = "";
        public string Definition { get; set; } = "";
        public int WordAtomTypeID { get; set; } = int.MinValue;
        public long MapID64 { get; set; } = long.MinValue;
        public int MapOrder { get; set; } = int.MinValue;
        public int DefinitionOrder { get; set; } = int.MinValue;
        public Dictionary<long, WordAtomMap> Maps { get; set; } = new Dictionary<long, WordAtomMap>();
    }

}
