// Stand-in for Firebase Cloud Messaging (Xamarin.Firebase.Messaging, which needs Google Play services) and for
// Android.App's Service as it uses it: the app's messaging service, a FirebaseMessagingService subclass declared for
// com.google.firebase.MESSAGING_EVENT, is handed this device's token when the app starts, as Firebase hands it once it
// has one. The token is made once a device and kept with its preferences; no message arrives.
using System;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;

namespace Android.App
{
	[AttributeUsage (AttributeTargets.Class)]
	public sealed class ServiceAttribute : Attribute
	{
		public bool Exported { get; set; }
	}

	public abstract class Service : Context
	{
	}
}

namespace Firebase.Messaging
{
	public class FirebaseMessagingService : Service
	{
		public virtual void OnNewToken (string token) { }
	}
}

namespace Android.StandIn
{
	public static class Messaging
	{
		// Firebase's part as the app's process starts: once the first work on the UI loop is done, the app's
		// messaging service gets the device's token.
		public static void Start (Application app)
		{
			Type type = app.GetType ().Assembly.GetTypes ().FirstOrDefault (t => typeof (Firebase.Messaging.FirebaseMessagingService).IsAssignableFrom (t)
				&& t.IsDefined (typeof (ServiceAttribute)) && t.GetCustomAttributes<IntentFilterAttribute> ().Any (f => f.Actions.Contains ("com.google.firebase.MESSAGING_EVENT")));
			if (type == null)
				return;
			var preferences = new SharedPreferences ("com.google.firebase.messaging");
			string token = preferences.Get ("token");
			if (token == null)
				preferences.Set ("token", token = "device-" + Guid.NewGuid ().ToString ("N"));
			UiLoop.Post (() => ((Firebase.Messaging.FirebaseMessagingService) Activator.CreateInstance (type)).OnNewToken (token));
		}
	}
}
