/*
 * Contract for a web login session: 64-bit ID and session string, user, language, account,
 * institution and internal user IDs, encrypted password, start and expiry times, IP and browser,
 * confirmation flag, login status and error, the active user pair, and redirect URL and token.
 */
using System;


namespace Common
{
    public interface IWebSession
    {
        long ID64 { get; set; }
        string SessionID { get; set; }
        int UserID { get; set; }
        int CurrentLanguageID { get; set; }
        int PrivateAccountID { get; set; }
        int InstitutionID { get; set; }
        int InternalUserID { get; set; }
        string EncryptedLoginPassword { get; set; }
        DateTime StartTime { get; set; }
        DateTime ExpiryTime { get; set; }
        string IPAddress { get; set; }
        string Browser { get; set; }
        string ErrorMessage { get; set; }
        bool IsUserConfirmed { get; set; }
        Enums.LoginResponse LoginStatus { get; set; }
        ISessionUserPair CurrentSessionUserPair { get; set; }
        string RedirectURL { get; set; }
        string RedirectToken { get; set; }
    }
}
