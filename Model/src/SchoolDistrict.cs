/*
 * Holds a district's name and country ID. It is marked Serializable but has no data contract
 * attributes.
 */
using Common;
using System;

namespace Model
{
    [Serializable]
    public class SchoolDistrict : ModelBase, ISchoolDistrict
    {
        public string DistrictName { get; set; } = string.Empty;
        public int CountryID { get; set; } = Int32.MinValue;
    }
}
