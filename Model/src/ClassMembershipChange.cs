using Common;
using System;
using System.Runtime.Serialization;

/// <summary>
/// ClassMembership class representing the ClassMembership database table model
/// </summary>
namespace Model
{
    /// <summary>
    /// Class ClassMembershipChange represents the database ClassMembership entity
    /// </summary>
    [Serializable]
    [DataContract]
    public  class ClassMembershipChange : ModelBase
    {
 
        /// <summary>
        /// SchoolID, ClassID and UserID carry no DataMember attribute, and neither do the
        /// properties below. Under the class's DataContract attribute, this means none of them is
        /// written by the DataContract serializer.
        /// </summary>
        public Int32 SchoolID { get; set; } = Int32.MinValue;

        public Int32 ClassID { get; set; } = Int32.MinValue;

        public Int32 UserID { get; set; } = Int32.MinValue;

        /// <summary>
        /// ClassMembershipChange ISMember 
        /// </summary>
        public Boolean ISMember { get; set; }

        /// <summary>
        /// ClassMembershipChange ChangeDT 
        /// </summary>
        public DateTime ChangeDT { get; set; } = DateTime.MinValue;


    }
}
