/*
 * Holds a customer's identity: ID, email, first and last name, and gender. Every member is a
 * DataMember and defaults to "".
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable]
    [DataContract]
    public class TaltezaUser : Common.ModelBase
    {
        [DataMember(Name = "TaltezaCustomerId")]
        public string TaltezaCustomerId { get; set; } = "";

        [DataMember(Name = "Email")]
        public string Email { get; set; } = "";

        [DataMember(Name = "Firstname")]
        public string Firstname { get; set; } = "";

        [DataMember(Name = "Lastname")]
        public string Lastname { get; set; } = "";

        [DataMember(Name = "Gender")]
        public string Gender { get; set; } = "";


    }
}
