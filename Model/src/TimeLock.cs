/*
 * Model pairing an allowed flag with a user-activity update timestamp.
 */
using System;

namespace Model
{
    public class TimeLock : Common.ModelBase
    {
        public bool IsAllowed { get; set; }
        public DateTime UserActivityUpdateDT { get; set; } = new DateTime(0);
    }
}
