/*
 * Dictionary entry for a spelled word, holding its definitions and IDs. For compact export it
 * exposes the parent ID, spelling, IDXa and IDXz under the short DataMember names a, b, c and d,
 * while the long-named properties are not DataMembers.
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
    public class WordDictionary : ModelBase
    {
        [DataMember(Name = "ID")]
        public new int ID { get => base.ID; set => base.ID = value; }

        private List<WordDefinition> _definitions; 
        /// <summary>
        /// Orders definitions by ascending DefinitionOrder in place; a null list is left alone.
        /// </summary>
        private void SortDefinitions()
        {
            if (_definitions != null)
            {  
                _definitions.Sort((x,y)=> {
                    return x.DefinitionOrder.CompareTo(y.DefinitionOrder);
                });
                
            }
        }
        /// <summary>
        /// Returns the first definition in list order, or null when there are none.
        /// </summary>
        public WordDefinition? DefaultDefinition
        {
            get
            {
                WordDefinition? reply = null;
                if (Definitions!=null && Definitions.Count > 0)
                {
                    return Definitions[0];
                }
                    return reply;
            }
            
        }
        public List<WordDefinition> Definitions
        {
            get
            {
                // An empty list is also replaced with a fresh one, so an empty list that was
                // assigned is not the instance read back.
                if (_definitions == null || _definitions.Count == 0)
                {
                    _definitions = new List<WordDefinition>();
                }
                return _definitions;
            }
            set
            {
                _definitions = value;
            }
        }
        public int LanguageID { get; set; } = int.MinValue;
        public int DictionaryID { get; set; } = int.MinValue;
        public int ParentID { get; set; } = int.MinValue;
        public string Spelling { get; set; } = "";
        public string SearchPrefix { get; set; } = "";
        [DataMember(Name = "a")]
        public int a
        {
            get
            {
                // Any negative ParentID, including the int.MinValue default, is exported as -1; 0
                // and above pass through.
                if (ParentID >= 0)
                {
                    return ParentID;
                }
                else
                {
                    return -1;
                }
            }
            set { ParentID = value; }
        }
        [DataMember(Name = "b")]
        public string b { get { return Spelling; } set { Spelling = value; } }

        public int Punctuation { get; set; } = int.MinValue;
        /// <summary>
        /// True only for positive Punctuation; the int.MinValue default gives false.
        /// </summary>
        public bool IsPunctuated { get { return Punctuation > 0; } }

        public int IDXa { get; set; } = int.MinValue;
        [DataMember(Name = "c")]
        public int c { get { return IDXa; } set { IDXa = value; } }
        public int IDXz { get; set; } = int.MinValue;
        [DataMember(Name = "d")]
        public int d { get { return IDXz; } set { IDXz = value; } }
    }

}
