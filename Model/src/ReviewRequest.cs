/*
 * Carries a review request: its ID, the requesting user's ID, a version string and when it was
 * initiated, each under a data contract name.
 */
using Common;
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class ReviewRequest : ModelBase
    {
        /// <summary>
        /// The ID starts at Int32.MinValue, not 0, so an unset ID can be told apart from an
        /// assigned 0.
        /// </summary>
        [DataMember(Name = "ID")]
        public int ID { get; set; } = Int32.MinValue;

        [DataMember(Name = "UserID")]
        public int UserID { get; set; } = Int32.MinValue;

        [DataMember(Name = "Version")]
        public string Version { get; set; } = "";

        [DataMember(Name = "RequestInitiatedDT")]
        public DateTime RequestInitiatedDT { get; set; } = DateTime.MinValue;

    }
}
