using Android.App;
using Firebase.Messaging;
using ViewModel;

namespace belveDex.Android.Activities
{
    /// <summary>
    /// Receives the device's push token from Firebase Cloud Messaging; PushNotificationsVM keeps it
    /// and sends it to the server for the signed-in account.
    /// </summary>
    [Service(Exported = false)]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class MessagingService : FirebaseMessagingService
    {
        public override void OnNewToken(string token)
        {
            PushNotificationsVM.SetToken(token);
        }
    }
}
