/*
 * Contract for a subscription period with start, end, description and a read-only formatted text.
 */
using System;

namespace Common
{
    public interface ISchoolSubPeriod
    {
        int ID { get; set; }
        string Formatted { get; }
        string Description { get; set; }
        DateTime Start { get; set; }
        DateTime End { get; set; }
    }
}
