/*
 * Holds one book a user creates, with its pages keyed by int, as a data-contract record. Status,
 * permission and context are stored as ints, and enum-typed wrapper properties cast them in both
 * directions, with no range check. ContextID reads back 1 whenever the stored value is negative,
 * and that includes its int.MinValue default. Pages is created on first read and is never null.
 * InstitutionID has no DataMember, so it is not carried by data-contract serialization.
 */
using Common;
using Common.Enums;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable]
    [DataContract]
    public class CreativeBook : ModelBase, IBook
    {
        [DataMember(Name = "ID64")]
        public long ID64 { get; set; } = long.MinValue;

        public int InstitutionID { get; set; } = int.MinValue;
        [DataMember(Name = "UserID")] 
        public int UserID { get; set; } = int.MinValue;
        [DataMember(Name = "BookID")] 
        public int BookID { get; set; } = int.MinValue;
        [DataMember(Name = "Title")] 
        public string Title { get; set; } = "";     
        [DataMember(Name = "ReadingLevel")] 
        public int ReadingLevel { get; set; } = int.MinValue;

        [DataMember(Name = "LanguageID")] 
        public int LanguageID { get; set; } = int.MinValue;

        [DataMember(Name = "ModifiedDT")] public DateTime ModifiedDT { get; set; } = DateTime.MinValue;
       
        [DataMember(Name = "StatusID")] 
        public int StatusID { get; set; } = int.MinValue;
        public Common.Enums.BookStatus BookStatus { get { return ((Common.Enums.BookStatus)this.StatusID); } set { this.StatusID = (int)value; } }
       
        [DataMember(Name = "PermissionID")]
        public int PermissionID { get; set; } = int.MinValue;
        public Common.Enums.CreativePermission Permission { get { return ((Common.Enums.CreativePermission)this.PermissionID); } set { this.PermissionID = (int)value; } }
      
        [DataMember(Name = "IsDeleted")]
        public bool IsDeleted { get; set; }

        private int _privcontextid = int.MinValue;
        [DataMember(Name = "ContextID")]
        public int ContextID { 
            get  
            { 
                // Any negative value, including the int.MinValue default, reads back as 1, while 0
                // and any positive value are returned unchanged. For example, after ContextID = -5
                // the getter returns 1.
                return (_privcontextid >= 0 ? _privcontextid : 1); 
            } 
            set  
            { 
                _privcontextid = value; 
            } 
        }
        /// <summary>
        /// Goes through ContextID, so the fallback to 1 for negative values also applies to the
        /// enum value.
        /// </summary>
        public CreativeContext CreativeContext { get { return (CreativeContext)ContextID; } set { ContextID = (int)value; } }

        private Dictionary<int, CreativePage> _pages = null;
        [DataMember(Name = "Pages")]
        public Dictionary<int, CreativePage> Pages
        {
            // Creates an empty dictionary on first read and keeps it. After Pages is set to null,
            // the next read creates a new empty dictionary instead of returning null.
            get { if (_pages == null) { _pages = new Dictionary<int, CreativePage>(); } return _pages; }
            set { _pages = value; }
        }

        public event PageListenedHandler PageListened;
    }
}
