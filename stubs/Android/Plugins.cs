// Stand-ins for the plug-ins Plugin.CurrentActivity and Plugin.InAppBilling, which no registry serves.
// In-app billing is not supported here: it connects to nothing and buys nothing.
using System;
using System.Threading.Tasks;
using Android.App;
using Android.OS;

namespace Plugin.CurrentActivity
{
	public static class CrossCurrentActivity
	{
		public static CurrentActivityImplementation Current { get; } = new CurrentActivityImplementation ();
	}

	// Follows the application's activities: the one last created or resumed is current.
	public class CurrentActivityImplementation : Java.Lang.Object, Application.IActivityLifecycleCallbacks
	{
		public Activity Activity { get; set; }

		public event EventHandler<ActivityEventArgs> ActivityStateChanged;

		public void Init (Application application)
		{
			application.UnregisterActivityLifecycleCallbacks (this);
			application.RegisterActivityLifecycleCallbacks (this);
		}

		void Changed (Activity activity, bool current)
		{
			if (current)
				Activity = activity;
			ActivityStateChanged?.Invoke (this, new ActivityEventArgs (activity));
		}

		public void OnActivityCreated (Activity activity, Bundle savedInstanceState) => Changed (activity, true);
		public void OnActivityResumed (Activity activity) => Changed (activity, true);
		public void OnActivityStarted (Activity activity) => Changed (activity, false);
		public void OnActivityPaused (Activity activity) => Changed (activity, false);
		public void OnActivityStopped (Activity activity) => Changed (activity, false);
		public void OnActivityDestroyed (Activity activity) => Changed (activity, false);
		public void OnActivitySaveInstanceState (Activity activity, Bundle outState) { }
	}

	/// <summary>
	/// Unlike the plug-in's own event arguments, these carry only the activity and no kind of
	/// lifecycle event.
	/// </summary>
	public class ActivityEventArgs : EventArgs
	{
		public ActivityEventArgs (Activity activity)
		{
			Activity = activity;
		}

		public Activity Activity { get; }
	}
}

namespace Plugin.InAppBilling
{
	public enum ItemType
	{
		InAppPurchase,
		Subscription,
	}

	public enum PurchaseState
	{
		Purchased,
		Purchasing,
		Failed,
		Restored,
		Deferred,
	}

	public enum PurchaseError
	{
		BillingUnavailable,
	}

	public class InAppBillingPurchase
	{
		public string Id { get; set; }
		public string PurchaseToken { get; set; }
		public string Payload { get; set; }
		public PurchaseState State { get; set; }
	}

	public class InAppBillingPurchaseException : Exception
	{
		public PurchaseError PurchaseError { get; }
	}

	public interface IInAppBilling
	{
		Task<bool> ConnectAsync ();
		Task<InAppBillingPurchase> PurchaseAsync (string productId, ItemType itemType, string obfuscatedAccountId, string obfuscatedProfileId, string subOfferToken);
		Task DisconnectAsync ();
	}

	public static class CrossInAppBilling
	{
		public static bool IsSupported => false;

		public static IInAppBilling Current { get; } = new Unsupported ();

		class Unsupported : IInAppBilling
		{
			public Task<bool> ConnectAsync () => Task.FromResult (false);
			public Task<InAppBillingPurchase> PurchaseAsync (string productId, ItemType itemType, string obfuscatedAccountId, string obfuscatedProfileId, string subOfferToken) => Task.FromResult<InAppBillingPurchase> (null);
			public Task DisconnectAsync () => Task.CompletedTask;
		}
	}
}
