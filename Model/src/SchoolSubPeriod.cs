/*
 * Describes a dated period with a description. Formatted joins Start and End as current-culture
 * short dates with " - " between them, and ID forwards to ModelBase.
 */
using Common;
using System;

namespace Model
{
    public class SchoolSubPeriod : ModelBase, ISchoolSubPeriod
    {
        public new int ID { get { return base.ID; } set { base.ID = value; } }
        public string Formatted { get { return this.Start.ToShortDateString() + " - " + this.End.ToShortDateString(); } }
        public DateTime Start { get; set; } = DateTime.MinValue;
        public DateTime End { get; set; } = DateTime.MinValue;
        public string Description { get; set; } = string.Empty;
    }
}
