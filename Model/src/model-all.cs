/*
 * Holds the data models for server constellations, their servers and cross-constellation records,
 * plus currency, license and partner-state values. Most fields default to MinValue or an empty
 * string to mark them as unset. String properties are trimmed when stored and again when read.
 * EKServer builds its full endpoint by substituting its two keys into the endpoint text, and
 * caches the result until Endpoint is reassigned.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Common;

namespace Model
{
    [Serializable]
    [DataContract]
    public class Constellation : ModelBase
    {
        /// <summary>
        /// Unlike the forwarding ID of other models, this auto-property has its own storage,
        /// separate from base.ID.
        /// </summary>
        [DataMember(Name = "ID")] new public int ID { get; set; } = Int32.MinValue;

        string _privconstellationname = "";
        /// <summary>
        /// Trimmed on both set and get. Assigning null throws a NullReferenceException from Trim.
        /// </summary>
        [DataMember(Name = "ConstellationName")] public string ConstellationName { get { return _privconstellationname.Trim(); } set { _privconstellationname = value.Trim(); } }
        /// <summary>
        /// Starts as an empty dictionary, so servers can be added without a null check.
        /// </summary>
        [DataMember(Name = "Servers")] public Dictionary<int, EKServer> Servers { get; set; } = new Dictionary<int, EKServer>();

        [DataMember(Name = "IsMaster")] public bool IsMaster { get; set; }
        [DataMember(Name = "IsTest")] public bool IsTest { get; set; }
    }

    [Serializable]
    [DataContract]
    public class EKServer : ModelBase
    {
        [DataMember(Name = "ID")] new public int ID { get; set; } = Int32.MinValue;
        [DataMember(Name = "ConstellationID")] public int ConstellationID { get; set; } = Int32.MinValue;
        [DataMember(Name = "CountryID")] public int CountryID { get; set; } = Int32.MinValue;

        string _privendpoint = "";
        string _fullendpoint = "";

        /// <summary>
        /// Assigning a new endpoint clears the cached FullEndpoint so it is rebuilt on the next
        /// read.
        /// </summary>
        [DataMember(Name = "Endpoint")] public string Endpoint { get { return _privendpoint.Trim(); } set { _fullendpoint = ""; _privendpoint = value.Trim(); } }
        public string FullEndpoint
        {
            get
            {
                // An empty string marks the cache as not yet built. If the substituted result is
                // itself empty, it is rebuilt on every read.
                if (_fullendpoint == "")
                {
                    // Replaces the literal tokens keyph1 and keyph2 with Key1 and Key2, so an
                    // Endpoint of "a/keyph1/b" with Key1 "x" gives "a/x/b". Keys changed after the
                    // first read do not reach the cache until Endpoint is reassigned, so set both
                    // keys before reading FullEndpoint.
                    _fullendpoint = Endpoint.Replace("keyph1", Key1).Replace("keyph2", Key2);
                }

                return _fullendpoint;
            }
        }

        string _privkey1 = "";
        string _privkey2 = "";

        /// <summary>
        /// Both keys are trimmed on set and get, and assigning null throws from Trim.
        /// </summary>
        [DataMember(Name = "Key1")] public string Key1 { get { return _privkey1.Trim(); } set { _privkey1 = value.Trim(); } }
        [DataMember(Name = "Key2")] public string Key2 { get { return _privkey2.Trim(); } set { _privkey2 = value.Trim(); } }

        [DataMember(Name = "ServerTypeID")] public int ServerTypeID { get; set; } = Int32.MinValue;

        [DataMember(Name = "IsIsolated")] public bool IsIsolated { get; set; }
        public bool IsServer {  get; set; }
    }

    [Serializable]
    [DataContract]
    public class ForeignSchool : ModelBase
    {
        public int SchoolID { get; set; } = Int32.MinValue;
        public string SchoolName { get; set; } = "";
        public string FormattedAddress { get; set; } = "";
        public int ConstellationID { get; set; } = Int32.MinValue;
        public DateTime ModifiedDT { get; set; } = DateTime.MinValue;
    }

    [Serializable]
    [DataContract]
    public class ForeignUser : ModelBase
    {
        public int UserID { get; set; } = Int32.MinValue;
        public string FirstName { get; set; } = "";
        public string LastName { get; set; } = "";
        public string Email { get; set; } = "";
        public int AvatarID { get; set; } = Int32.MinValue;
        public int ConstellationID { get; set; } = Int32.MinValue;
        public DateTime ModifiedDT { get; set; } = DateTime.MinValue;
    }

    [Serializable]
    [DataContract]
    public class IDAllocation : ModelBase
    {
        /// <summary>
        /// Declared without new, so it hides the inherited ID with its own storage instead of
        /// forwarding to base.ID.
        /// </summary>
        public int ID { get; set; } = Int32.MinValue;
        public int TableID { get; set; } = Int32.MinValue;
        public int ConstellationID { get; set; } = Int32.MinValue;
        public long StartID { get; set; } = Int64.MinValue;
        public long Interval { get; set; } = Int64.MinValue;
        public DateTime CreatedDT { get; set; } = DateTime.MinValue;
    }
    [Serializable]
    public class Currency : ModelBase, ICurrency
    {
        public new int ID { get { return base.ID; } set { base.ID = value; } }

        string _privcurrencyname = "";
        string _privcode = "";

        /// <summary>
        /// No setters: both getters only return the backing strings trimmed.
        /// </summary>
        public string CurrencyName { get { return _privcurrencyname.Trim(); } }
        public string Code { get { return _privcode.Trim(); } }
    }
    
    [Serializable]
    public class FreeWorkLicense : ModelBase
    {
        public new int ID { get { return base.ID; } set { base.ID = value; } }

        string _privemaildomain = "";
        /// <summary>
        /// Stored trimmed and lower-cased with the current culture, so reads always see the
        /// normalised form. Assigning null throws from Trim.
        /// </summary>
        public string EmailDomain { get { return _privemaildomain.Trim(); } set { _privemaildomain = value.Trim().ToLower(); } }

        public int Months { get; set; } = Int32.MinValue;
        public DateTime EndDT { get; set; } = DateTime.MinValue;
    }

    public class PartnerSubsState : ModelBase
    {
        public int PartnerID { get; set; } = Int32.MinValue;
        /// <summary>
        /// PartnerSubsState exposes these values read-only over private fields that default to
        /// MinValue or an empty name.
        /// </summary>
        int _privsubscriptionplanid = Int32.MinValue;
        public int SubscriptionPlanID { get { return _privsubscriptionplanid; } }
        int _privmaxactivecount = Int32.MinValue;
        public int MaxActiveCount { get { return _privmaxactivecount; } }
        int _privactivecount = Int32.MinValue;
        public int ActiveCount { get { return _privactivecount; } }
        string _privpartnername = "";
        public string PartnerName { get { return _privpartnername; } }
    }
}
