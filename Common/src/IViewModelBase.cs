/*
 * Contract for a view model that takes a new location result.
 */
using System.Net.Http;
using System.Timers;
using Newtonsoft.Json;

namespace Common
{
    public interface IViewModelBase
    {

        void UpdateLocation(ILocationResult newLocation);
    }
}
