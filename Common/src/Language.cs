/*
 * Serializable language record pairing an integer ID with a display title, using the data-contract
 * names "ID" and "Title".
 */
using Common;
using System;
using System.Runtime.Serialization;

namespace Common
{
    [DataContract]
    [Serializable]
    public class Language : ILanguage
    {
        string _title;

        [DataMember(Name = "ID")]
        public int ID { get; set; }

        [DataMember(Name = "Title")]
        public string Title { get { return _title; } set { _title = value; } }
    }
}
