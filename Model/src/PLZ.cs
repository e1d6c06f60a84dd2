/*
 * Holds a postal-code record: the code string, place, city, state, country, coordinates, a raw
 * JSON string and a processed flag. The nested classes model a geocoding JSON response as a tree.
 * Root holds a status and Results; each Result holds AddressComponents and a Geometry; a Geometry
 * holds Bounds and a Location. Their lower-case property names match the JSON keys, so a
 * name-based JSON deserializer can fill them.
 */
using System.Collections.Generic;

namespace Model
{
    public class PLZ : Common.ModelBase
    {
        public bool IsProcessed { get; set; }
        public string Ort { get; set; } = "";
        public string plzString { get; set; } = "";
        public string Abbreviation { get; set; } = "";
        public string City { get; set; } = "";
        /// <summary>
        /// Latitude and Longitude are stored as strings here, while the nested Location class uses
        /// doubles.
        /// </summary>
        public string Latitude { get; set; } = "";
        public string Longitude { get; set; } = "";
        public string Bundesland { get; set; } = "";
        public int CountryID { get; set; } = int.MinValue;
        /// <summary>
        /// JSON holds raw text, which can be deserialized into Root.
        /// </summary>
        public string JSON { get; set; } = "";

        /// <summary>
        /// The nested classes have no initializers, so their lists and child objects stay null when
        /// the JSON omits them.
        /// </summary>
        public class AddressComponent
        {
            public string long_name { get; set; }
            public string short_name { get; set; }
            public List<string> types { get; set; }
        }

        public class Bounds
        {
            public Location northeast { get; set; }
            public Location southwest { get; set; }
        }

        public class Location
        {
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
            public string name { get; set; }
            public string formatted_address { get; set; }
            public string place_id { get; set; }
            public string id { get; set; }
            public Geometry geometry { get; set; }
            public List<string> types { get; set; }
        }

        /// <summary>
        /// Root is the top of the response tree.
        /// </summary>
        public class Root
        {
            public List<Result> results { get; set; }
            public string status { get; set; }
        }
    }
}
