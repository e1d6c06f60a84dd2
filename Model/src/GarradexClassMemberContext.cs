/*
 * Ties a class ID to a KTID and an NSRole; no member has DataMember, so the data contract carries
 * none of them.
 */
using System;
using System.Runtime.Serialization;
using Common;

namespace Model
{
    [Serializable]
    [DataContract]
    public class GarradexClassMemberContext : ModelBase
    {
        public int ClassID { get; set; } = int.MinValue;

        public string KTID { get; set; } = "";
        public string NSRole { get; set; } = "";

    }
}
