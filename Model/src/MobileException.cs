/*
 * Serializable error payload carrying a display code, title, message and cancel message under
 * matching DataMember names; the KnownType attributes let data-contract serializers accept the
 * base types.
 */
using System;
using System.Runtime.Serialization;
using Common;

namespace Model
{
    [Serializable]
    [DataContract]
    [KnownType(typeof(ModelBase))]
    [KnownType(typeof(Common.IModel))]
    public class MobileException:ModelBase
    {
        [DataMember(Name = "DisplayCode")]
        public int DisplayCode { get; set; } = int.MinValue;
        [DataMember(Name = "DisplayTitle")]
        public string DisplayTitle { get; set; } = "";
        [DataMember(Name = "DisplayMessage")]
        public string DisplayMessage { get; set; } = "";
        [DataMember(Name = "CancelMessage")]
        public string CancelMessage { get; set; } = "";
    }
}
