/*
 * Carries a dictionary export: timestamps for its book, dictionary and mapping JSON, its language,
 * book, dictionary and atom type, and the nested word-dictionary, book-words and word-atom-map
 * JSON records. Each timestamp has a Ticks twin that reads and writes the same DateTime as a long,
 * and each enum has an int twin. Only the DateTime, int and list properties carry DataMember
 * names, so those are what data-contract serializers exchange.
 */
using System;
using System.Collections.Generic;
using Common;
using System.Runtime.Serialization;
namespace Model
{
    [Serializable]
    [DataContract]
    public class DictionaryJSON : ModelBase
    {
        [DataMember(Name = "BookJSONDT")]
        public DateTime BookJSONDT { get; set; } = DateTime.MinValue;
        public long BookJSONDTTicks
        {

            get => BookJSONDT.Ticks;
            // Ticks outside DateTime's range give DateTime.MinValue instead of throwing; for
            // example, -1 leaves BookJSONDT at DateTime.MinValue.
            set => BookJSONDT = TicksToDT(value);

        }
        [DataMember(Name = "DictionaryJSONDT")]
        public DateTime DictionaryJSONDT { get; set; } = DateTime.MinValue;
        public long DictionaryJSONDTTicks
        {

            get => DictionaryJSONDT.Ticks;
            set => DictionaryJSONDT = TicksToDT(value);

        }
        [DataMember(Name = "MappingsJSONDT")]
        public DateTime MappingsJSONDT { get; set; } = DateTime.MinValue;
        public long MappingsJSONDTTicks
        {

            get => MappingsJSONDT.Ticks;
            set => MappingsJSONDT = TicksToDT(value);
        }
        /// <summary>
        /// The unchecked cast of int.MinValue makes LanguageID read int.MinValue by default,
        /// matching the other ID defaults.
        /// </summary>
        public Common.Enums.Language Language { get; set; } = unchecked((Common.Enums.Language)int.MinValue);
        /// <summary>
        /// Wraps the DateTime(long) constructor, which throws for ticks below zero or above
        /// DateTime.MaxValue.Ticks; any exception yields DateTime.MinValue.
        /// </summary>
        private DateTime TicksToDT(long value)
        { DateTime dateTime = DateTime.MinValue;
            try
            {
                dateTime = new DateTime(value);
            }
            catch (Exception)
            {
                dateTime = DateTime.MinValue;
            }
            return dateTime;
        }
        [DataMember(Name = "LanguageID")]
        public int LanguageID
        {
            // Casts both ways with no range check, so any int round-trips unchanged, whether or
            // not the enum names it.
            get => (int)Language;
            set => Language = (Common.Enums.Language)value;
        }
        [DataMember(Name = "BookID")]
        public int BookID { get; set; } = int.MinValue;

        [DataMember(Name = "DictionaryID")]
        public int DictionaryID { get; set; } = int.MinValue;

        /// <summary>
        /// Same unchecked int.MinValue default as Language, so AtomTypeID reads int.MinValue until
        /// set.
        /// </summary>
        public Common.Enums.WordAtomType AtomType { get; set; } = unchecked((Common.Enums.WordAtomType)int.MinValue);
        [DataMember(Name = "AtomTypeID")]
        public int AtomTypeID
        { get => (int)AtomType;
            set => AtomType = (Common.Enums.WordAtomType)value;
        }


        [DataMember(Name = "WordDictionaryJSON")]
        public WordDictionaryJSON? WordDictionaryJSON { get; set; }
        [DataMember(Name = "BooksJSON")]
        public List<xWordsJSON>? BooksJSON { get; set; }
        [DataMember(Name = "WordAtomMapJSONs")]
        public List<WordAtomMapJSON>? WordAtomMapJSONs { get; set; }

    }

}
