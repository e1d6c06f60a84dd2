/*
 * Holds one award record that links a user, mentor, book, recording and award ID, with creation
 * and modification times. Identifier fields start at their type's MinValue and the dates start at
 * DateTime.MinValue.
 */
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
        public Int64 ID64 { get; set; } = long.MinValue;
        [DataMember(Name = "UserID")]
        public int UserID { get; set; } = int.MinValue;
        /// <summary>
        /// SchoolID has no DataMember attribute, so data contract serialization leaves it out while
        /// the other properties are written.
        /// </summary>
        public int SchoolID { get; set; } = int.MinValue;
        [DataMember(Name = "MentorID")]
        public int MentorID { get; set; } = int.MinValue;
        [DataMember(Name = "BookID")]
        public int BookID { get; set; } = int.MinValue;
        [DataMember(Name = "RecordingID")]
        public Int64 RecordingID { get; set; } = long.MinValue;
        [DataMember(Name = "AwardID")]
        public int AwardID { get; set; } = int.MinValue;
        [DataMember(Name = "CreatedDT")]
        public DateTime CreatedDT { get; set; } = DateTime.MinValue;
        [DataMember(Name = "ModifiedDT")]
        public DateTime ModifiedDT { get; set; } = DateTime.MinValue;

    }
}
