/*
 * Contract for a school record: identity and district, address with latitude and longitude kept as
 * strings, language, partner and constellation IDs, display and feature flags, its classes keyed
 * by int, and its subscriptions.
 */
using System;
using System.Collections.Generic;

namespace Common
{
    public interface ISchool

    {
        int ID { get; set; }
        int DistrictID { get; set; }
        string SchoolName { get; set; }
        string FormattedAddress { get; set; }
        string Address1 { get; set; }
        string City { get; set; }
        string State { get; set; }
        int CountryID { get; set; }
        int ConstellationID { get; set; }
        int LanguageID { get; set; }
        int PartnerID { get; set; }
        string Latitude { get; set; }
        string Longitude { get; set; }
        bool IsVirgin { get; set; }
        bool IsHidden { get; set; }
        bool IsRecordingDisabled { get; set; }
        bool IsHAPasswordDisabled { get; set; }
        DateTime ModifiedDT { get; set; }
        /// <summary>
        /// Getter only, so the dictionary cannot be replaced through this interface, though its
        /// entries can still be changed.
        /// </summary>
        Dictionary<int, ISchoolClass> Classes { get; }
        
        /// <summary>
        /// Read-only, beside the settable Subscriptions list; which subscription counts as current
        /// is up to the implementation.
        /// </summary>
        ISchoolSubscription CurrentSubscription { get; }
        List<ISchoolSubscription> Subscriptions { get; set; }
    }

    
}
