/*
 * Partner record linking a PartnerID to an IxnoFenID, with Land, Standort, name and formatted
 * address strings. All six properties are DataMembers under their own names, IDs default to
 * int.MinValue and strings to empty.
 */
using System;
using Common;
using System.Runtime.Serialization;
namespace Model
{
    /// <summary>
    /// Partner data for an IxnoFen entry.
    /// </summary>
    [Serializable]
    [DataContract]
    public class IxnoFenPartner : ModelBase
    {
        [DataMember(Name = "PartnerID")]
        public int PartnerID { get; set; } = int.MinValue;
        [DataMember(Name = "IxnoFenID")]
        public int IxnoFenID { get; set; } = int.MinValue;
        [DataMember(Name = "Land")]
        public string Land { get; set; } = "";
        [DataMember(Name = "Standort")]
        public string Standort { get; set; } = "";
        [DataMember(Name = "IxnoFenName")]
        public string IxnoFenName { get; set; } = "";
        [DataMember(Name = "FormattedAddress")]
        public string FormattedAddress { get; set; } = "";

    }

}
