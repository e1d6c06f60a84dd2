using System;
using System.Runtime.Serialization;
using Common;
using Common.AV;

namespace Model
{
    [Serializable]
    [DataContract]
    public class RecordingAward : ModelBase, IRecordingAward
    {

        [DataMember(Name = "IsDeleted")]
        public bool IsDeleted { get; set; }

        [DataMember(Name = "ID64")]
        public Int64 ID64 { get; set; } = -9223372036854775808L;
        [DataMember(Name = "UserID")]
        public int UserID { get; set; } = -2147483648;
        /// <summary>
        /// SchoolID has no DataMember, so it is not part of the data contract and keeps its default
        /// after deserialization.
        /// </summary>
        public int SchoolID { get; set; } = -2147483648;
        [DataMember(Name = "MentorID")]
        public int MentorID { get; set; } = -2147483648;
        [DataMember(Name = "BookID")]
        public int BookID { get; set; } = -2147483648;
        /// <summary>
        /// A 64-bit ID, unlike the int IDs next to it; it defaults to long.MinValue, the unset
        /// marker.
        /// </summary>
        [DataMember(Name = "RecordingID")]
        public Int64 RecordingID { get; set; } = -9223372036854775808L;
        [DataMember(Name = "AwardID")]
        public int AwardID { get; set; } = -2147483648;
        [DataMember(Name = "CreatedDT")]
        public DateTime CreatedDT { get; set; } = DateTime.MinValue;
        [DataMember(Name = "ModifiedDT")]
        public DateTime ModifiedDT { get; set; } = DateTime.MinValue;

    }
}
