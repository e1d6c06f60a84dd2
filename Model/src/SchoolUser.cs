/*
 * Links one user to one school. It records membership status, invitation, request, acceptance and
 * block details, a confirmation code, a security token, and optionally the full School object.
 * Members marked DataMember go into data contract output, and the rest stay local.
 */
using Common;
using Common.Enums;
using System;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Web;

namespace Model
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class SchoolUser : ModelBase, ISchoolUser
    {
        /// <summary>
        /// Has no initializer, so it starts false; IsAdmin does the same.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "IsVirgin")]
        public bool IsVirgin { get; set; }
        // schooluser table custom properties:
        [DataMember(Name = "UserID")]
        public int UserID { get; set; } = Int32.MinValue;
        [DataMember(Name = "SchoolID")]
        public int SchoolID { get; set; } = Int32.MinValue;
        /// <summary>
        /// UserConstellationID, SchoolConstellationID, BlockedBy, TokenExpiryDT and UpdateToken
        /// have no DataMember. They are therefore left out of data contract output and come back as
        /// defaults after such deserialization.
        /// </summary>
        public int UserConstellationID { get; set; } = Int32.MinValue;
        public int SchoolConstellationID { get; set; } = Int32.MinValue;
        [DataMember(Name = "SchoolName")]
        public string SchoolName { get; set; } = string.Empty;
        [DataMember(Name = "FormattedAddress")]
        public string FormattedAddress { get; set; } = string.Empty;

        [DataMember(Name = "Status")]
        public int Status { get; set; } = Int32.MinValue;
        [DataMember(Name = "InvitedBy")]
        public int InvitedBy { get; set; } = Int32.MinValue;
        [DataMember(Name = "InvitedDT")]
        public DateTime InvitedDT { get; set; } = DateTime.MinValue;
        [DataMember(Name = "RequestedDT")]
        public DateTime RequestedDT { get; set; } = DateTime.MinValue;
        [DataMember(Name = "CreatedBy")]
        public int CreatedBy { get; set; } = Int32.MinValue;
        [DataMember(Name = "AcceptedBy")]
        public int AcceptedBy { get; set; } = Int32.MinValue;
        [DataMember(Name = "AcceptedDT")]
        public DateTime AcceptedDT { get; set; } = DateTime.MinValue;
        public int BlockedBy { get; set; } = Int32.MinValue;
        [DataMember(Name = "BlockedDT")]
        public DateTime BlockedDT { get; set; } = DateTime.MinValue;

        [DataMember(Name = "IsAdmin")]
        public bool IsAdmin { get; set; }
        [DataMember(Name = "ConfirmationCode")]
        public string ConfirmationCode { get; set; } = string.Empty;

        /// <summary>
        /// Serialized, while TokenExpiryDT below is not, so a serialized copy carries the token
        /// without its expiry.
        /// </summary>
        [DataMember(Name = "SecurityToken")]
        public string SecurityToken { get; set; } = string.Empty;
        public DateTime TokenExpiryDT { get; set; } = DateTime.MinValue;
        public bool UpdateToken { get; set; } = false;
        /// <summary>
        /// Null unless assigned. When present, it is serialized through School's own data contract,
        /// including its subscriptions.
        /// </summary>
        [DataMember(Name = "School")]
        public School School { get; set; }
    }
}
