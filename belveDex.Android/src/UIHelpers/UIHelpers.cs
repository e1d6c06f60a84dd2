using System;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.Views;
using Java.Net;
using Common;

namespace belveDex.Android.UIHelpers
{
    /// <summary>
    /// Dimension Pixels
    /// </summary>
    public class Dp
    {
        public float Density { get; }
        public float Value { get; }

        /// <summary>
        /// Pairs a dp value with the density it was measured at.
        /// </summary>
        public Dp(float density, float value = 1f)
        {
            this.Density = density;
            this.Value = value;
        }

        public Dp(Context context, float value = 1f) : this(context.Resources.DisplayMetrics.Density, value) { }

        /// <summary>
        /// For example, 16 dp at density 3 gives 48 px.
        /// </summary>
        public float ToPixels() { return this.Value * this.Density; }

        // Adds to Value. Both Dp objects need to have identical densities, result will have the same density.
        private static void CheckDensity(Dp dp1, Dp dp2)
        {
            // Densities within 0.00001 of each other count as equal. Otherwise an
            // ArgumentException is thrown.
            if (Math.Abs(dp1.Density - dp2.Density) > 0.00001)
            {
                throw new ArgumentException("Dp units dimensions must match.");
            }
        }

        public static Dp operator +(Dp dp1, Dp dp2)
        {
            CheckDensity(dp1, dp2);
            return new Dp(dp1.Density, dp1.Value + dp2.Value);
        }

        // Subtracts from Value. Both Dp objects need to have identical densities, result will have the same density.
        public static Dp operator -(Dp dp1, Dp dp2)
        {
            CheckDensity(dp1, dp2);
            return new Dp(dp1.Density, dp1.Value - dp2.Value);
        }

        // Converts to pixels and rounds
        public static implicit operator int(Dp dp) { return (int)(dp.ToPixels() + 0.5f); }

        // Converts to pixels
        public static implicit operator float(Dp dp) { return dp.ToPixels(); }

        // Multiplies Value. Result will have the same density.            
        public static Dp operator *(float factor, Dp dp) { return new Dp(dp.Density, dp.Value * factor); }

        // Multiplies Value. Result will have the same density.
        public static Dp operator *(Dp dp, float factor) { return new Dp(dp.Density, dp.Value * factor); }

        // Divides Value. Result will have the same density.
        public static Dp operator /(Dp dp, float factor) { return new Dp(dp.Density, dp.Value / factor); }
    }

    /// <summary>
    /// Layout Parameters
    /// </summary>
    public static class LP
    {
        /// <summary>
        /// These are shared instances, so changing one affects every view using it.
        /// </summary>
        public static ViewGroup.LayoutParams MM = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
        public static ViewGroup.LayoutParams WW = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
        public static ViewGroup.LayoutParams MW = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
        public static ViewGroup.LayoutParams WM = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.MatchParent);
        public static int MP = ViewGroup.LayoutParams.MatchParent;
        public static int WC = ViewGroup.LayoutParams.WrapContent;
    }

    /// <summary>
    /// Reachability (Tests for Internet Connectivity)
    /// </summary>
    public class Reachability : IReachability
    {
        /// <summary>
        /// Holds the last online result and when it was taken, in UTC.
        /// </summary>
        private Tuple<bool, DateTime> _reachableCheck;

        //Depricated
        public static string HostName = "www.google.com";

        private Context _context;
        public Reachability(Context context)
        {
            _context = context;
        }

        public bool IsHostReachable(string host)
        {
            try
            {
                // A host counts as reachable if a TCP connection to port 80 opens within 2
                // seconds. Only IO exceptions map to false.
                SocketAddress sockaddr = new InetSocketAddress(host, 80);
                using (Socket sock = new Socket())
                {
                    int timeoutMs = 2000;   // 2 seconds

                    sock.Connect(sockaddr, timeoutMs);
                }
                return true;
            }
            catch (System.IO.IOException)
            {
                return false;
            }
            catch (Java.IO.IOException)
            {
                return false;
            }
        }

        public bool IsOnline()
        {
            // Only a positive result is reused, and only for 5 seconds. A negative result is
            // rechecked on every call.
            if (_reachableCheck != null && _reachableCheck.Item1 && _reachableCheck.Item2 > DateTime.UtcNow.AddSeconds(-5))
                return true;

            // Checks only for an active network, not whether any host answers.
            if (RemoteHostStatus() == NetworkStatus.NotReachable)
            {
                _reachableCheck = new Tuple<bool, DateTime>(false, DateTime.UtcNow);
                return false;
            }
            _reachableCheck = new Tuple<bool, DateTime>(true, DateTime.UtcNow);
            return true;
        }

        /// <summary>
        /// Determine the nature of the network access.
        /// </summary>
        /// <returns>NetworkStatus as ReachableViaCarrierDataNetwork, ReachableViaWiFiNetwork, or NotReachable.</returns>
        public NetworkStatus RemoteHostStatus()
        {
            ConnectivityManager connectivityManager = (ConnectivityManager)_context.GetSystemService(Context.ConnectivityService);
            NetworkInfo activeNetworkInfo = connectivityManager.ActiveNetworkInfo;


            if (activeNetworkInfo == null)
            {
                return NetworkStatus.NotReachable;
            }
            else
            {
                // Every active network that is not mobile, such as ethernet, is reported as WiFi.
                if (activeNetworkInfo.Type != ConnectivityType.Mobile)
                {
                    return NetworkStatus.ReachableViaWiFiNetwork;
                }
                return NetworkStatus.ReachableViaCarrierDataNetwork;
            }
        }
    }
}
