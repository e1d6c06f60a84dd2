/*
 * Holds one user's context: user ID, KTID, school, status and role.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable]
    [DataContract]
    public class GarradexUserContext : Common.ModelBase
    {
        [DataMember(Name = "UserID")]
        public int UserID { get; set; } = int.MinValue;

        [DataMember(Name = "KTID")]
        public string KTID { get; set; } = "";

        /// <summary>
        /// SchoolID and NSRole have no DataMember, so data-contract serialization leaves them out.
        /// </summary>
        public int SchoolID { get; set; } = int.MinValue;

        [DataMember(Name = "NSStatus")]
        public string NSStatus { get; set; } = "";

        public string NSRole { get; set; } = "";
    }
}
