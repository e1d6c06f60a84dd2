/*
 * GetLocationResult returns a location snapshot: latitude and longitude as strings, a country ISO
 * code and when it was updated.
 */
using System;

namespace Common
{
    public interface ILocationHelper
    {
        ILocationResult GetLocationResult();
    }
    public interface ILocationResult
    {
        DateTime UpdatedTime { get; }
        string Latitude { get; }
        string Longitude { get; }
        string CountryISO { get; }
    }
}
