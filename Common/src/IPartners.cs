/*
 * Contract for a partner record with a name and a parent partner ID.
 */
namespace Common
{
    public interface IPartners
    {
        int ID { get; set; }
        int ParentID { get; set; }
        string PartnerName { get; set; }
    }
}
