/*
 * Declares an award linking a user, mentor, book and recording by ID, with a deletion flag and
 * timestamps.
 */
using System;

namespace Common.AV
{
    public interface IRecordingAward
    {
        Int64 ID64 { get; set; }

        int UserID { get; set; }

        int MentorID { get; set; }

        int BookID { get; set; }

        System.Int64 RecordingID { get; set; }

        int AwardID { get; set; }

        bool IsDeleted { get; set; }

        DateTime CreatedDT { get; set; }
        DateTime ModifiedDT { get; set; }
    }
}
