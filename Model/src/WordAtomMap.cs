/*
 * Ties one word definition to an ordered list of WordAtomMapping entries, identified by a 64-bit
 * ID held in ModelBase.ID64; only ID64, MapOrder and Mappings are DataMembers, so the other fields
 * stay out of data-contract output.
 */
using System;
using System.Collections.Generic;
using Common;
using System.Runtime.Serialization;

namespace Model
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    [DataContract]
    public class WordAtomMap : ModelBase
    {
        [DataMember(Name = "ID64")]
    public new long ID64 { get=> base.ID64; set=> base.ID64 = value; }
        public bool IsDeleted { get; set; } 
        public int DictionaryID { get; set; } = int.MinValue;
        public int WordAtomTypeID { get; set; } = int.MinValue;
        public int WordDefinitionID { get; set; } = int.MinValue;
        [DataMember(Name = "MapOrder")]
        public int MapOrder { get; set; } = int.MinValue;
        public DateTime UpDatedDT { get; set; } = DateTime.MinValue;
        [DataMember(Name = "Mappings")]
        public List<WordAtomMapping> Mappings { get; set; } = new List<WordAtomMapping>();
        /// <summary>
        /// Concatenates the mappings' spellings in list order, e.g. "c" then "at" gives "cat"; an
        /// empty list gives an empty string.
        /// </summary>
        public string MappingString
        {
            get
            {
                string mapString = "";
                foreach (WordAtomMapping mapping in Mappings)
                {
                    mapString+= mapping.Spelling;
                }
                return mapString;
            }
        }
        public void InitMappings()
        {
        }
    }

}
