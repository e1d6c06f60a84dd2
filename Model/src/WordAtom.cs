/*
 * Word atom row: ID in ModelBase.ID, language and atom-type IDs, spelling, two descriptions, an
 * update stamp and a deletion flag, with IDs at int.MinValue until set.
 */
using System;
using Common;
namespace Model
{
    using System;

    [Serializable]
    public class WordAtom : ModelBase
    {
        public new int ID { get => base.ID; set => base.ID = value; }
        
        public int LanguageID { get; set; } = int.MinValue;
        public int AtomTypeID { get; set; } = int.MinValue;
        public string Spelling { get; set; } = "";
        public string Description1 { get; set; } = "";
        public string Description2 { get; set; } = "";
        public DateTime UpdatedDT { get; set; } = DateTime.MinValue;
        public bool IsDeleted { get; set; } 
    }

}
