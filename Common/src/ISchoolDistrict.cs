/*
 * Contract for a school district with a name and country ID.
 */
namespace Common
{
    public interface ISchoolDistrict
    {
        int ID { get; set; }
        int CountryID { get; set; }
        string DistrictName { get; set; }
    }
}
