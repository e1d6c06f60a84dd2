/*
 * Maps a school ID to an NBPID; only SchoolID is marked for data-contract serialization.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable]
    [DataContract]
    public class NBPSchool : Common.ModelBase
    {
        [DataMember(Name = "SchoolID")]
        public int SchoolID { get; set; } = int.MinValue;
        public string NBPID { get; set; } = "";

    }
}
