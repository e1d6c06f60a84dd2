/*
 * Contract for a stored partner response: its raw text, response type, processing state and
 * creation time, keyed by ID and partner.
 */
using System;

namespace Common
{
    public interface IPartnerResponse
    {
        int ID { get; set; }
        int PartnerID { get; set; }
        int ProcessedState { get; set; }
        int ResponseType { get; set; }
        string RawResponse { get; set; }
        DateTime CreatedDT { get; set; }
    }
}
