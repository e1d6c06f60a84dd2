/*
 * Holds one school's record: identifiers, address and location text, flags, its subscriptions and
 * its classes, plus nested types shaped like a Google geocoding JSON reply. Only members marked
 * DataMember take part in data contract serialization. The subscription list is written through
 * the private _subs field, while classes and the unmarked flags stay local. Subscriptions hands
 * out copies of a lazily created internal list, and CurrentSubscription picks from such a copy.
 * Latitude and Longitude normalise their text on every set.
 */
using Common;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Web;

namespace Model
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class School : ModelBase, ISchool
    {
        #region Private Properties

        /// <summary>
        /// _subs is the only subscription storage and is serialized as "_subs". A null here, as
        /// after deserialization without that member, is replaced by an empty list on the first
        /// read through _subscriptions.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "_subs")]
        private List<SchoolSubscription> _subs = null;
        /// <summary>
        /// Not serialized, so it stays null until Classes creates it.
        /// </summary>
        private Dictionary<int, ISchoolClass> _classes = null;

        [DataMember(Name = "IsVirgin")]
        public bool IsVirgin { get; set; } = false;
        /// <summary>
        /// IsHidden, IsAdminSearch, IsRegistered, IsDeleted, IsApproved, MigratedID, CreatedDT,
        /// CreatedBy and JSON carry no DataMember, so they are left out of data contract output.
        /// </summary>
        public bool IsHidden { get; set; } = false;

        [DataMember(Name = "IsRecordingDisabled")]
        public bool IsRecordingDisabled { get; set; } = false;

        public bool IsAdminSearch { get; set; } = false;
        public bool IsRegistered { get; set; } = false;

        [DataMember(Name = "Latitude")]
        public string Latitude
        {
            get
            {
                return _privlatitude;
            }
            // Strips every space and turns each comma into a dot, so "-33,8688" is stored as
            // "-33.8688" and "51, 5" as "51.5". No numeric check is made, and a null value throws
            // from Replace.
            set
            {
                _privlatitude = value.Replace(" ", "").Replace(",", ".");
            }
        }
        [DataMember(Name = "Longitude")]
        public string Longitude
        {
            get
            {
                return _privlongitude;
            }
            // Same normalisation as Latitude: spaces removed, commas turned into dots.
            set
            {
                _privlongitude = value.Replace(" ", "").Replace(",", ".");
            }
        }
        public bool IsDeleted { get; set; } = false;
        public bool IsApproved { get; set; } = false;
        /// <summary>
        /// Scans a fresh copy from Subscriptions and keeps the entry with the largest ID. With IDs
        /// 3, 7 and 5 it returns 7. On equal IDs the first one stays, and with no subscriptions the
        /// result is null.
        /// </summary>
        public ISchoolSubscription CurrentSubscription
        {
            get
            {
                ISchoolSubscription ret = null;
                foreach (var obj in this.Subscriptions)
                {
                    if(ret == null || obj.ID > ret.ID)
                    {
                        ret = obj;
                    }
                }
                return ret;
            }
        }

        #endregion
        public void TransformSubscriptionPlan (SubscriptionPlan sp)
        {
        }
        /// <summary>
        /// Replaces the stored list with an empty one, dropping any subscriptions it held. The
        /// private _subscriptions getter also calls it when the list is null.
        /// </summary>
        public void InitSubs()
        {
            _subs = new List<SchoolSubscription>();
        }
        /// <summary>
        /// The getter builds a new list on each call, so adding to or removing from the returned
        /// list leaves the stored subscriptions unchanged. Only assignment replaces them.
        /// </summary>
        public List<ISchoolSubscription> Subscriptions
        {
            get
            {
                List<ISchoolSubscription> li = new List<ISchoolSubscription>();
                foreach (SchoolSubscription item in _subscriptions)
                {
                    li.Add(item);
                }

                return li;
            }
            // Builds a new list from value, and null gives an empty list. Because of the as cast,
            // an item that is not a SchoolSubscription is stored as a null entry.
            set
            {
                List<SchoolSubscription> li = new List<SchoolSubscription>();
                if (value != null)
                {
                    foreach (ISchoolSubscription item in value)
                    {
                        li.Add(item as SchoolSubscription);
                    }
                }
                _subscriptions = li;
            }
        }
        /// <summary>
        /// Wraps _subs so that every read sees a non-null list.
        /// </summary>
        private List<SchoolSubscription> _subscriptions
        {
            get
            {
                if (_subs == null)
                {
                    InitSubs();
                }
                return _subs;
            }
            set
            {
                _subs = value;
            }
        }

        /// <summary>
        /// Created on first read and handed out by reference, so callers add classes to it
        /// directly. It has no setter and is not serialized.
        /// </summary>
        public Dictionary<int, ISchoolClass> Classes
        {
            get
            {
                if (_classes == null)
                {
                    _classes = new Dictionary<int, ISchoolClass>();
                }

                return _classes;
            }
        }
        public int MigratedID { get; set; } = Int32.MinValue;

        /// <summary>
        /// Hides ModelBase's ID and forwards both ways to it, which lets the inherited value be
        /// written as data member "ID".
        /// </summary>
        [DataMember(Name = "ID")]
        public new int ID { get { return base.ID; } set { base.ID = value; } }

        [DataMember(Name = "ConstellationID")]
        public int ConstellationID { get; set; } = Int32.MinValue;

        [DataMember(Name = "CountryID")]
        public int CountryID { get; set; } = Int32.MinValue;
        [DataMember(Name = "DistrictID")]
        public int DistrictID { get; set; } = Int32.MinValue;

        /// <summary>
        /// Unlike the other flags in this class, this one starts as true.
        /// </summary>
        [DataMember(Name = "IsHAPasswordDisabled")]
        public bool IsHAPasswordDisabled { get; set; } = true;

        [DataMember(Name = "LanguageID")]
        public int LanguageID { get; set; } = Int32.MinValue;

        [DataMember(Name = "PartnerID")]
        public int PartnerID { get; set; } = Int32.MinValue;

        [DataMember(Name = "Url")]
        public string Url { get; set; } = string.Empty;

        [DataMember(Name = "Email")]
        public string Email { get; set; } = string.Empty;

        [DataMember(Name = "GoogleID")]
        public string GoogleID { get; set; } = string.Empty;

        [DataMember(Name = "FormattedAddress")]
        public string FormattedAddress { get; set; } = string.Empty;

        [DataMember(Name = "SchoolName")]
        public string SchoolName { get; set; } = string.Empty;

        [DataMember(Name = "Address1")]
        public string Address1 { get; set; } = string.Empty;

        [DataMember(Name = "City")]
        public string City { get; set; } = string.Empty;

        [DataMember(Name = "State")]
        public string State { get; set; } = string.Empty;
        /// <summary>
        /// Backing fields for Latitude and Longitude. They start empty, and a null is never stored
        /// because Replace runs first.
        /// </summary>
        private string _privlatitude = string.Empty;
        private string _privlongitude = string.Empty;

        [DataMember(Name = "CountryISO")]
        public string CountryISO { get; set; } = string.Empty;

        public DateTime CreatedDT { get; set; } = DateTime.MinValue;

        [DataMember(Name = "ModifiedDT")]
        public DateTime ModifiedDT { get; set; } = DateTime.MinValue;

        public int CreatedBy { get; set; } = Int32.MinValue;
        public string JSON { get; set; } = string.Empty;

        #region Google Address parsing

        // the following classes are for parsing the google json address information
        public class AddressComponent
        {
            /// <summary>
            /// The lower-case member names match the keys of a Google geocoding reply, so a
            /// name-based JSON deserializer fills them without attributes.
            /// </summary>
            public string long_name { get; set; }
            public string short_name { get; set; }
            public List<string> types { get; set; }
        }

        public class Bounds
        {
            /// <summary>
            /// northeast and southwest are the two opposite corners of the box.
            /// </summary>
            public Location northeast { get; set; }
            public Location southwest { get; set; }
        }

        public class Location
        {
            /// <summary>
            /// Coordinates arrive here as doubles, whereas School keeps Latitude and Longitude as
            /// strings.
            /// </summary>
            public double lat { get; set; }
            public double lng { get; set; }
        }

        public class Geometry
        {
            public Bounds bounds { get; set; }
            public Location location { get; set; }
            public string location_type { get; set; }
            public Bounds viewport { get; set; }
        }

        public class Result
        {
            public List<AddressComponent> address_components { get; set; }
            public string formatted_address { get; set; }
            public string place_id { get; set; }
            public string id { get; set; }
            public Geometry geometry { get; set; }
            public bool partial_match { get; set; }
            public List<string> types { get; set; }
        }

        public class RootObject
        {
            /// <summary>
            /// Top level of the reply: results lists the matches, and status holds the reply's text
            /// status code.
            /// </summary>
            public List<Result> results { get; set; }
            public string status { get; set; }
        }
        #endregion
    }
}
