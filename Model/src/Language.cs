/*
 * Language lookup row implementing Common.ILanguage, exposing ID and Title under those DataMember
 * names; ID is stored in ModelBase.ID.
 */
using System;
using Common;
using System.Runtime.Serialization;
namespace Model
{
    [Serializable]
    [DataContract]
    public class Language : ModelBase, Common.ILanguage
    {
        [DataMember(Name = "ID")]
        public new int ID { get => base.ID; set => base.ID = value; }
        [DataMember(Name = "Title")]
        public string Title { get; set; } = "";

    }
}
