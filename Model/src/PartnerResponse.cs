/*
 * Holds one partner response record: the partner it came from, its response type, its processing
 * state, the raw text and when it was created.
 */
using Common;
using System;

namespace Model
{
    public class PartnerResponse : ModelBase, IPartnerResponse
    {
        public override int ID { get => base.ID; set => base.ID = value; }
        /// <summary>
        /// Numeric fields start at int.MinValue and the time at DateTime.MinValue until they are
        /// assigned.
        /// </summary>
        public int PartnerID { get; set; } = int.MinValue;
        public int ProcessedState { get; set; } = int.MinValue;
        public int ResponseType { get; set; } = int.MinValue;
        public string RawResponse { get; set; } = "";
        public DateTime CreatedDT { get; set; } = DateTime.MinValue;

        public PartnerResponse()
        {
        }
    }
}
