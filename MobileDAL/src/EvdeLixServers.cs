using System;
using System.Collections.Generic;
using Model;

namespace MobileDAL
{
    /// <summary>
    /// The server endpoints by server type (1 main, 2 recordings, 3 partners). BELVEDEX_SERVER
    /// stands for all three where it is set; else the stored constellation names them, else the
    /// default one (GermanyProd1, Constants.DefaultConstellation) does.
    /// </summary>
    public static class EvdeLixServers
    {
        private static readonly Dictionary<int, string> DefaultEndpoints = new Dictionary<int, string>
        {
            { 1, "https://main-eu.example/" }, { 2, "https://avmanager-dev.example/" }, { 3, "https://partners.example/" }
        };

        public static string BaseURL => Endpoint(1);
        public static string AVURL => Endpoint(2);
        public static string PartnersURL => Endpoint(3);

        public static void DeleteConstellation() => SQLiteDAC.DeleteConstellation();

        private static string Endpoint(int serverType)
        {
            string setting = Environment.GetEnvironmentVariable("BELVEDEX_SERVER");
            if (!string.IsNullOrEmpty(setting))
            {
                return setting.TrimEnd('/') + "/";
            }
            Constellation stored = SQLiteDAC.ReadConstellation();
            return stored != null && stored.Servers.ContainsKey(serverType) ? stored.Servers[serverType].FullEndpoint : DefaultEndpoints[serverType];
        }
    }
}
