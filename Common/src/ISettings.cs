using System;

namespace Common
{
    public interface ISettings
    {
        /// <summary>
        /// Date and time the current log was started.
        /// </summary>
        DateTime LogStartedDT { get; set; }
    }
}
