/*
 * Links a user to a school class and a school as a serializable data-contract record. Each id and
 * the user type is a plain int that starts at int.MinValue.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable]
    [DataContract]
    public class ClassMember : Common.ModelBase
    {
        [DataMember(Name = "ID")]
        public int ID { get; set; } = int.MinValue;

        [DataMember(Name = "UserID")]
        public int UserID { get; set; } = int.MinValue;

        [DataMember(Name = "SchoolClassID")]
        public int SchoolClassID { get; set; } = int.MinValue;

        [DataMember(Name = "SchoolID")]
        public int SchoolID { get; set; } = int.MinValue;

        /// <summary>
        /// The user type is kept as a raw int, with no enum wrapper in this class.
        /// </summary>
        [DataMember(Name = "UserType")]
        public int UserType { get; set; } = int.MinValue;

    }
}
