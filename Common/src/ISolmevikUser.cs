/*
 * Account record for a partner user; UserID is the only read-only member, and every other field,
 * including status, terms, privacy, handle, email and PartnerID, can be set.
 */
namespace Common {
    public interface ISolmevikUser {
        int UserID { get; }
        int userStatus { get; set; }
        int fsk { get; set; }
        string terms { get; set; }
        string privacy { get; set; }
        string tid { get; set; }
        string UserHandle { get; set; }
        string Email { get; set; }
        int PartnerID { get; set; }

    }
}
