/*
 * Plain record for an atom: an ID forwarded to ModelBase.ID, language and atom-type IDs defaulting
 * to int.MinValue, a spelling and a description.
 */
using System;
using Common;
namespace Model
{
    using System;

    [Serializable]
    public class Atom : ModelBase
    {


        public new int ID { get => base.ID; set => base.ID = value; }
        public int LanguageID { get; set; } = int.MinValue;
        public int AtomTypeID { get; set; } = int.MinValue;
        public string Spelling { get; set; } = "";
        public string Description1 { get; set; } = "";
    }

}
