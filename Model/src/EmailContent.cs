/*
 * Holds one email template, made of a message type and language pair with its subject and HTML
 * body, as a data contract in which unset numbers are int.MinValue and unset text is empty.
 */
using Common;
using System;
using System.Runtime.Serialization;
using Common.Enums;

namespace Model
{
    [Serializable]
    [DataContract]
    public class EmailContent : ModelBase
    {
        [DataMember(Name = "MessageType")]
        public int MessageType { get; set; } = int.MinValue;
        [DataMember(Name = "LanguageID")]
        public int LanguageID { get; set; } = int.MinValue;
        [DataMember(Name = "Subject")]
        public string Subject { get; set; } = "";
        [DataMember(Name = "HTMLContent")]
        public string HTMLContent { get; set; } = "";
    }
}
