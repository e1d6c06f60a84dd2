/*
 * Links a class ID to a school ID, an NSID and a jahrgangsstufen string; no member has DataMember,
 * so none of them is in the data contract.
 */
using System;
using System.Runtime.Serialization;
using Common;

namespace Model
{
    [Serializable]
    [DataContract]
    public class GarradexClass : ModelBase
    {
        public int ClassID { get; set; } = int.MinValue;

        public int SchoolID { get; set; } = int.MinValue;
        public string NSID { get; set; } = "";
        public string jahrgangsstufen { get; set; } = "";

    }
}
