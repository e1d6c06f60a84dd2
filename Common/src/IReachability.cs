/*
 * Declares network status values and a contract for checking whether the device is online, whether
 * a host is reachable, and by which network.
 */
namespace Common
{
    public enum NetworkStatus
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaWiFiNetwork = 2
    }

    public interface IReachability
    {
        bool IsOnline();
        bool IsHostReachable(string host);
        NetworkStatus RemoteHostStatus();
    }
}
