/*
 * Contract for asking about push notification permission, answered as a bool.
 */
using Common;

namespace Common
{
    public interface IPushNotifications
    {
        bool PushPermission();
    }
}
