/*
 * Record of a lexical book: its ID, book, state and language IDs, creation and modification
 * stamps, and the user IDs behind them.
 */
using System;
using Common;
using System.Runtime.Serialization;

namespace Model
{
    using System;

    [Serializable]
    public class LexicalBook : ModelBase
    {
        [DataMember(Name = "ID")]
        public new int ID { get => base.ID; set => base.ID = value; }
        [DataMember(Name = "BookID")]
        public int BookID { get; set; } = int.MinValue;
        [DataMember(Name = "StateID")]
        public int StateID { get; set; } = int.MinValue;
        [DataMember(Name = "LanguageID")]
        public int LanguageID { get; set; } = int.MinValue;
        [DataMember(Name = "CreatedDT")]
        public DateTime CreatedDT { get; set; } = DateTime.MinValue;
        [DataMember(Name = "ModifiedDT")]
        public DateTime ModifiedDT { get; set; } = DateTime.MinValue;

        public int CreatedBy { get; set; } = int.MinValue;
        public int ModifiedBy { get; set; } = int.MinValue;
        /// <summary>
        /// Casts StateID to and from Common.Enums.LexicalBookState; the int.MinValue default casts
        /// to a value the enum need not name.
        /// </summary>
        public Common.Enums.LexicalBookState State { get => (Common.Enums.LexicalBookState)StateID; set => StateID = (int)value; }
    }

}
