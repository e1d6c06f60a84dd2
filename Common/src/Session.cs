/*
 * Declares parameterless callbacks for OK, cancel and resend actions on invites, accepts and
 * generic notifications, a key-value session contract, and a contract pairing a mentor and a
 * student with the current user, including a bool check of a given child against the pair.
 */
namespace Common
{
    public delegate void OKInviteUserHandler();
    public delegate void OKGenericNotificationHandler();
    public delegate void OKAcceptUserHandler();
    public delegate void ResendAcceptUserHandler();
    public delegate void CancelInviteUserHandler();
    public delegate void CancelGenericNotificationHandler();
    public delegate void CancelAcceptUserHandler();
    public interface ISession
    {
        object GetFromSession(string key);
        void PutInSession(string key, object value);
    }
    public interface ISessionUserPair
    {
        IBelvedexUser Mentor { get; set; }

        IBelvedexUser Student { get; set; }

        bool IsStudentValidWithMentor(IBelvedexUser child);

        IBelvedexUser CurrentUser { get; set; }
    }
}
