/*
 * Holds a named client ID and secret with a production flag, and renders itself as JSON through
 * Newtonsoft.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Model
{
    [Serializable]
    [DataContract]
    public class ClientSecretPair
    {
        [DataMember(Name = "Name")]
       public string? Name { get; set; }
        [DataMember(Name = "IsProduction")]
        public bool IsProduction { get; set; }
        [DataMember(Name = "ClientID")]
        public string? ClientID { get; set; }
        [DataMember(Name = "Secret")]
        public string? Secret { get; set; }
        /// <summary>
        /// Because the class is a DataContract, only the four DataMember properties are written;
        /// this property itself is left out.
        /// </summary>
        public string JSON { get
            {
                return JsonConvert.SerializeObject(this);
            }
        }
    }
}
