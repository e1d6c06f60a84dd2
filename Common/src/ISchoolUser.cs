/*
 * Contract for a user's membership in a school: admin and IsVirgin flags, a status code, who
 * invited, accepted or blocked the user and when, a confirmation code, and a security token beside
 * an UpdateToken flag.
 */
using System;

namespace Common
{
    public interface ISchoolUser
    {
        int UserID { get; set; }
        int SchoolID { get; set; }
        string SchoolName { get; set; }
        bool IsAdmin { get; set; }
        bool IsVirgin { get; set; }
        int Status { get; set; }
        int InvitedBy { get; set; }
        DateTime InvitedDT { get; set; }
        DateTime RequestedDT { get; set; }
        int AcceptedBy { get; set; }
        DateTime AcceptedDT { get; set; }
        int BlockedBy { get; set; }
        DateTime BlockedDT { get; set; }
        string ConfirmationCode { get; set; }
        bool UpdateToken { get; set; }
        string SecurityToken { get; set; }
        int SchoolConstellationID { get; set; }
    }
}
