/*
 * Serializable global user record with a long UserID, an email hash and a constellation ID;
 * CreatedDT lacks a DataMember and so is left out of the data contract.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;
using Common;

namespace  Model
{
    [Serializable]
    [DataContract]
    public class GlobalUser : ModelBase
    {
        public GlobalUser() : base() { }

        [DataMember(Name = "UserID")]
        public long UserID { get; set; } = long.MinValue;
        [DataMember(Name = "EmailHash")]
        public string EmailHash { get; set; } = "";
        [DataMember(Name = "ConstellationID")]
        public int ConstellationID { get; set; } = int.MinValue;
        public DateTime CreatedDT { get; set; } = DateTime.MinValue;
    }
}
