// Stand-ins for the smaller parts of Mono.Android the app names: Android.Animation, Android.Database, Android.Provider,
// Android.Manifest and Android.Resource (the platform's own ids); and Google Play Services (Android.Gms.Common), which
// this machine has none of. An animator does nothing: there is no screen to animate on.
using System;
using Android.OS;

namespace Android.Animation
{
	public class ObjectAnimator : Java.Lang.Object
	{
		public static ObjectAnimator OfArgb (Java.Lang.Object target, string propertyName, params int[] values) => new ObjectAnimator ();

		public bool IsRunning { get; private set; }
		public long Duration { get; private set; }
		public long StartDelay { get; set; }
		public void SetAutoCancel (bool cancel) { }

		public ObjectAnimator SetDuration (long duration)
		{
			Duration = duration;
			return this;
		}

		public void Start () { }
		public void Cancel () { }
	}
}

namespace Android.Gms.Common
{
	public static class ConnectionResult
	{
		public const int Success = 0;
		public const int ServiceMissing = 1;
	}

	public class GoogleApiAvailability : Java.Lang.Object
	{
		public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability ();

		public int IsGooglePlayServicesAvailable (Android.Content.Context context) => ConnectionResult.ServiceMissing;
		public bool IsUserResolvableError (int errorCode) => false;
		public string GetErrorString (int errorCode) => errorCode == ConnectionResult.Success ? "SUCCESS" : "SERVICE_MISSING";
	}
}

namespace Android.Database
{
	public abstract class ContentObserver : Java.Lang.Object
	{
		protected ContentObserver (Handler handler)
		{
		}

		public virtual void OnChange (bool selfChange) { }
	}
}

namespace Android.Provider
{
	public static class Settings
	{
		public static class System
		{
			public static Android.Net.Uri ContentUri { get; } = Android.Net.Uri.Parse ("content://settings/system");
		}
	}
}

namespace Android
{
	public static class Manifest
	{
		public static class Permission
		{
			public const string RecordAudio = "android.permission.RECORD_AUDIO";
			public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
		}
	}

	public static class Resource
	{
		public static class Attribute
		{
			public const int ProgressBarStyleHorizontal = 0x01010078;
		}
	}
}
