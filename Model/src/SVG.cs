/*
 * Serializable data-contract model that holds an SVG's file path and text content; ID is
 * re-declared so it serializes under "ID" while its value is stored in the base class.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [DataContract, Serializable]
    public class SVG : Common.ModelBase
    {
        [DataMember(Name = "ID")]
        new public int ID
        {
            get
            {
                return base.ID;
            }
            set
            {
                base.ID = value;
            }
        }
        [DataMember(Name = "FilePath")]
        public string FilePath { get; set; } = "";
        [DataMember(Name = "Content")]
        public string Content { get; set; } = "";
    }
}
