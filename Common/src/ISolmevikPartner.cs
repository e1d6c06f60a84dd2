/*
 * Pairs an int PartnerID with a string LibraryID.
 */
namespace Common {
    public interface ISolmevikPartner {
        int PartnerID { get; set; }
        string LibraryID { get; set; }
       
    }
}
