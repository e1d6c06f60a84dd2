// Stand-in for Google Play Billing (the binding Xamarin.Android.Google.BillingClient, namespace Android.BillingClient.Api),
// which no registry serves. There is no Play store here, so billing answers unpaid: setup fails, no product is offered
// and nothing is bought. Only a test's own call to BillingClient.ReportPurchaseForTest makes the store offer that
// subscription and report it bought when the app launches its billing flow. Every listener is called back at once.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Runtime;

namespace Android.BillingClient.Api
{
	public enum BillingResponseCode
	{
		Ok = 0,
		BillingUnavailable = 3,
		ItemUnavailable = 4,
	}

	public enum PurchaseState
	{
		UnspecifiedState = 0,
		Purchased = 1,
		Pending = 2,
	}

	public class BillingResult : Java.Lang.Object
	{
		internal BillingResult (BillingResponseCode responseCode)
		{
			ResponseCode = responseCode;
		}

		public BillingResponseCode ResponseCode { get; }
	}

	public class SkuDetails : Java.Lang.Object
	{
		public string Sku { get; internal set; }
		public string Title { get; internal set; }
		public string Price { get; internal set; }
		public string PriceCurrencyCode { get; internal set; }
		public long PriceAmountMicros { get; internal set; }
	}

	public class Purchase : Java.Lang.Object
	{
		public IList<string> Skus { get; internal set; }
		public PurchaseState PurchaseState { get; internal set; }
		public bool IsAcknowledged { get; internal set; }
		public string PurchaseToken { get; internal set; }
		public string OrderId { get; internal set; }
	}

	public interface IBillingClientStateListener : IJavaObject
	{
		void OnBillingServiceDisconnected ();
		void OnBillingSetupFinished (BillingResult billingResult);
	}

	public interface IPurchasesUpdatedListener : IJavaObject
	{
		void OnPurchasesUpdated (BillingResult billingResult, IList<Purchase> purchases);
	}

	public interface IPurchasesResponseListener : IJavaObject
	{
		void OnQueryPurchasesResponse (BillingResult billingResult, IList<Purchase> purchases);
	}

	public interface IAcknowledgePurchaseResponseListener : IJavaObject
	{
		void OnAcknowledgePurchaseResponse (BillingResult billingResult);
	}

	public interface ISkuDetailsResponseListener : IJavaObject
	{
		void OnSkuDetailsResponse (BillingResult billingResult, IList<SkuDetails> skuDetailsList);
	}

	public class SkuDetailsParams : Java.Lang.Object
	{
		internal IList<string> Skus;

		public static Builder NewBuilder () => new Builder ();

		public class Builder : Java.Lang.Object
		{
			readonly SkuDetailsParams built = new SkuDetailsParams ();

			public Builder SetSkusList (IList<string> skusList) { built.Skus = skusList; return this; }
			/// <summary>
			/// The type is ignored here, so QuerySkuDetails matches offered products by SKU alone,
			/// whereas the real query looks up only products of the type given.
			/// </summary>
			public Builder SetType (string type) => this;
			public SkuDetailsParams Build () => built;
		}
	}

	public class AcknowledgePurchaseParams : Java.Lang.Object
	{
		internal string PurchaseToken;

		public static Builder NewBuilder () => new Builder ();

		public class Builder : Java.Lang.Object
		{
			readonly AcknowledgePurchaseParams built = new AcknowledgePurchaseParams ();

			public Builder SetPurchaseToken (string purchaseToken) { built.PurchaseToken = purchaseToken; return this; }
			public AcknowledgePurchaseParams Build () => built;
		}
	}

	public class BillingFlowParams : Java.Lang.Object
	{
		internal SkuDetails SkuDetails;
		internal SubscriptionUpdateParams UpdateParams;

		public static Builder NewBuilder () => new Builder ();

		public class Builder : Java.Lang.Object
		{
			readonly BillingFlowParams built = new BillingFlowParams ();

			public Builder SetSkuDetails (SkuDetails skuDetails) { built.SkuDetails = skuDetails; return this; }
			public Builder SetSubscriptionUpdateParams (SubscriptionUpdateParams updateParams) { built.UpdateParams = updateParams; return this; }
			public BillingFlowParams Build () => built;
		}

		public class SubscriptionUpdateParams : Java.Lang.Object
		{
			internal string OldPurchaseToken;

			public static Builder NewBuilder () => new Builder ();

			public static class ReplacementMode
			{
				public const int WithTimeProration = 1;
			}

			public class Builder : Java.Lang.Object
			{
				readonly SubscriptionUpdateParams built = new SubscriptionUpdateParams ();

				public Builder SetOldPurchaseToken (string purchaseToken) { built.OldPurchaseToken = purchaseToken; return this; }
				public Builder SetSubscriptionReplacementMode (int replacementMode) => this;
				public SubscriptionUpdateParams Build () => built;
			}
		}
	}

	public class BillingClient : Java.Lang.Object
	{
		// What the store offers and what has been bought; both stay empty unless a test reports a purchase.
		static readonly Dictionary<string, SkuDetails> Offered = new Dictionary<string, SkuDetails> ();
		static readonly List<Purchase> Bought = new List<Purchase> ();
		static int orders;

		IPurchasesUpdatedListener purchasesUpdated;

		// For tests only: the store offers this subscription, and a billing flow the app launches for it is bought.
		public static void ReportPurchaseForTest (string sku, string price, string priceCurrencyCode, long priceAmountMicros)
		{
			lock (Offered)
				Offered [sku] = new SkuDetails { Sku = sku, Title = sku, Price = price, PriceCurrencyCode = priceCurrencyCode, PriceAmountMicros = priceAmountMicros };
		}

		public static Builder NewBuilder (Context context) => new Builder ();

		public static class SkuType
		{
			public const string Subs = "subs";
		}

		public class Builder : Java.Lang.Object
		{
			readonly BillingClient built = new BillingClient ();

			public Builder SetListener (IPurchasesUpdatedListener listener) { built.purchasesUpdated = listener; return this; }
			public Builder EnablePendingPurchases () => this;
			public BillingClient Build () => built;
		}

		public void StartConnection (IBillingClientStateListener listener)
		{
			bool open;
			lock (Offered)
				open = Offered.Count > 0;
			listener.OnBillingSetupFinished (new BillingResult (open ? BillingResponseCode.Ok : BillingResponseCode.BillingUnavailable));
		}

		/// <summary>
		/// The empty body leaves this client working after the call, whereas the real client ends
		/// its connection to the Play service here.
		/// </summary>
		public void EndConnection ()
		{
		}

		public void QuerySkuDetails (SkuDetailsParams skuParams, ISkuDetailsResponseListener listener)
		{
			List<SkuDetails> found;
			lock (Offered)
				found = Offered.Values.Where (d => skuParams.Skus.Contains (d.Sku)).ToList ();
			listener.OnSkuDetailsResponse (new BillingResult (BillingResponseCode.Ok), found);
		}

		/// <summary>
		/// skuType is ignored and every purchase bought so far is returned, while the real query
		/// returns only purchases of the type asked for.
		/// </summary>
		public void QueryPurchases (string skuType, IPurchasesResponseListener listener)
		{
			List<Purchase> found;
			lock (Offered)
				found = Bought.ToList ();
			listener.OnQueryPurchasesResponse (new BillingResult (BillingResponseCode.Ok), found);
		}

		public void AcknowledgePurchase (AcknowledgePurchaseParams ackParams, IAcknowledgePurchaseResponseListener listener)
		{
			lock (Offered)
				foreach (Purchase p in Bought.Where (p => p.PurchaseToken == ackParams.PurchaseToken))
					p.IsAcknowledged = true;
			listener.OnAcknowledgePurchaseResponse (new BillingResult (BillingResponseCode.Ok));
		}

		/// <summary>
		/// The activity is ignored and no purchase screen appears: the purchase is made and
		/// reported before this returns, whereas the real flow waits for the user to act in the
		/// store.
		/// </summary>
		public BillingResult LaunchBillingFlow (Activity activity, BillingFlowParams flowParams)
		{
			Purchase purchase;
			lock (Offered) {
				if (flowParams.SkuDetails == null || !Offered.ContainsKey (flowParams.SkuDetails.Sku))
					return new BillingResult (BillingResponseCode.ItemUnavailable);
				// An upgrade replaces the subscription it names.
				if (flowParams.UpdateParams != null)
					Bought.RemoveAll (p => p.PurchaseToken == flowParams.UpdateParams.OldPurchaseToken);
				purchase = new Purchase {
					Skus = new List<string> { flowParams.SkuDetails.Sku },
					PurchaseState = PurchaseState.Purchased,
					PurchaseToken = Guid.NewGuid ().ToString ("N"),
					OrderId = "GPA.TEST-" + (++orders),
				};
				Bought.Add (purchase);
			}
			purchasesUpdated?.OnPurchasesUpdated (new BillingResult (BillingResponseCode.Ok), new List<Purchase> { purchase });
			return new BillingResult (BillingResponseCode.Ok);
		}
	}
}
