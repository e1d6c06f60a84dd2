// Stand-in for Xamarin.Essentials (the served package's build for this target has no implementation): the app's
// version from the installed package, and e-mail, which goes to another app: Android.StandIn.Screen records the request.
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.StandIn;

namespace Xamarin.Essentials
{
	public static class AppInfo
	{
		public static string VersionString => Application.Current.PackageManager.GetPackageInfo (Application.Current.PackageName, 0).VersionName;
		public static string BuildString => Application.Current.PackageManager.GetPackageInfo (Application.Current.PackageName, 0).VersionCode.ToString ();
	}

	public enum EmailBodyFormat
	{
		PlainText = 0,
		Html = 1,
	}

	public class EmailMessage
	{
		public string Subject { get; set; }
		public string Body { get; set; }
		public List<string> To { get; set; }
		public EmailBodyFormat BodyFormat { get; set; }
	}

	public static class Email
	{
		public static Task ComposeAsync (EmailMessage message)
		{
			var intent = new Intent (Intent.ActionSend).PutExtra (Intent.ExtraEmail, message.To?.ToArray ()).PutExtra (Intent.ExtraSubject, message.Subject).PutExtra (Intent.ExtraText, message.Body);
			Screen.Request (intent);
			return Task.CompletedTask;
		}
	}
}
