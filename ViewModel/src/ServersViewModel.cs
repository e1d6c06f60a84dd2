/*
 * Loads the server configuration from a JSON string held in the class into a dictionary of
 * Constellation sets keyed by id, and exposes the chosen set and its endpoints. The static
 * initializer of CurrentConstellation calls InitConfig with Constants.DefaultConstellation, so the
 * first use of the class parses the JSON and selects the default set. The constructor parses it
 * again and selects the set it is given. BaseURL reads the server under key 1 of the current set,
 * and PartnersURL reads the one under key 3.
 */
using System.Collections.Generic;
using System.Linq;
using Model;
using MobileDAL;
using Common;
using Newtonsoft.Json;


namespace ViewModel
{
    public class ServersViewModel : BaseViewModel
    {
        public ServersViewModel(Common.Enums.ConstellationInstance ci)
        {
            // Replaces the whole dictionary and the current set with freshly parsed objects.
            InitConfig(ci);
        }

        #region config parsing from JSON
        public static string BaseURL
        {
            get
            {
                if (!CurrentConstellation.Servers.ContainsKey(1))
                {
                    CurrentConstellation = null;
                }
                return CurrentConstellation.Servers[1].FullEndpoint;
            }
        }

        public static string PartnersURL
        {
            get
            {
                // Only the sets under keys 1 and 3 define a server under key 3; set 2 uses the
                // default set's partners server, as EvdeLixServers does.
                return (CurrentConstellation.Servers.ContainsKey(3) ? CurrentConstellation : ConstellationDict[(int)Constants.DefaultConstellation]).Servers[3].FullEndpoint;
            }
        }

        public static Constellation InitConfig(Common.Enums.ConstellationInstance ci)
        {
            // Each call builds new Constellation objects from sStr; an instance value with no
            // matching key throws KeyNotFoundException at the indexer below.
            ConstellationDict = JsonConvert.DeserializeObject<Dictionary<int, Constellation>>(sStr);
            CurrentConstellation = ConstellationDict[(int)ci];
            return CurrentConstellation;
        }
        #endregion

        #region dev or live config properties
        /// <summary>
        /// It has no initializer, so the dictionary that InitConfig stores while
        /// CurrentConstellation is being initialised is not overwritten.
        /// </summary>
        public static Dictionary<int, Constellation> ConstellationDict {  get; set; }
        public static Constellation CurrentConstellation { get; set; } = InitConfig(Constants.DefaultConstellation);
        #endregion

        /// <summary>
        /// Maps set id to set; inside a set, servers are keyed by server type, the same number as
        /// each entry's ServerTypeID. Sets 1 and 3 have types 1, 2 and 3, and set 2 has only type
        /// 1.
        /// </summary>
        private const string sStr = @"{
""1"": {
""ID"": 1,
""ConstellationName"": ""Germany1"",
""IsMaster"": true,
""IsTest"": false,
""Servers"": {
""1"": {
""ID"": 1,
""ConstellationID"": 1,
""CountryID"": 276,
""Endpoint"": ""https://main-eu.example/"",
""Key1"": """",
""Key2"": """",
""ServerTypeID"": 1,
""IsIsolated"": false
},
""3"": {
""ID"": 2,
""ConstellationID"": 1,
""CountryID"": 276,
""Endpoint"": ""https://partners.example/"",
""Key1"": """",
""Key2"": """",
""ServerTypeID"": 3,
""IsIsolated"": false
},
""2"": {
""ID"": 10,
""ConstellationID"": 1,
""CountryID"": 276,
""Endpoint"": ""https://avmanager-dev.example/"",
""Key1"": """",
""Key2"": """",
""ServerTypeID"": 2,
""IsIsolated"": false
}
}
},
""2"": {
""ID"": 2,
""ConstellationName"": ""USCentral1"",
""IsMaster"": false,
""IsTest"": false,
""Servers"": {
""1"": {
""ID"": 1,
""ConstellationID"": 2,
""CountryID"": 276,
""Endpoint"": ""https://main-eu.example/"",
""Key1"": """",
""Key2"": """",
""ServerTypeID"": 1,
""IsIsolated"": false
}
}
},
""3"": {
""ID"": 3,
""ConstellationName"": ""Germany1_Test"",
""IsMaster"": true,
""IsTest"": true,
""Servers"": {
""1"": {
""ID"": 8,
""ConstellationID"": 3,
""CountryID"": 276,
""Endpoint"": ""https://main-dev.example/"",
""Key1"": """",
""Key2"": """",
""ServerTypeID"": 1,
""IsIsolated"": false
},
""3"": {
""ID"": 9,
""ConstellationID"": 3,
""CountryID"": 276,
""Endpoint"": ""https://partners.example/"",
""Key1"": """",
""Key2"": """",
""ServerTypeID"": 3,
""IsIsolated"": false
},
""2"": {
""ID"": 10,
""ConstellationID"": 3,
""CountryID"": 276,
""Endpoint"": ""https://avmanager-dev.example/"",
""Key1"": """",
""Key2"": """",
""ServerTypeID"": 2,
""IsIsolated"": false
}
}
}
}";
    }
}
