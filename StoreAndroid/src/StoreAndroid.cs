/*
 * Implements the app-store contract on Android with the Play Billing client: it loads subscription
 * products and prices, reads the subscriptions the user already holds, and buys or upgrades one.
 * Each public operation builds its own BillingClient and starts a connection with a
 * ConnectionStateListener whose ActionType picks the work. It then polls that listener's IsRunning
 * flag every 10 ms until a callback clears it, and ends the connection. Results are shared through
 * three static dictionaries: _SkuDetails filled by RequestProductData, _Purchased filled by
 * GetPurchased and _CurrentPurchased filled by the purchase-update callback. A purchase can only
 * find its product after RequestProductData has run, and PurchaseProduct wraps the purchase
 * between two GetPurchased calls.
 */
using Common;
using Plugin.CurrentActivity;
using Plugin.InAppBilling;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android.BillingClient.Api;

using Android.App;
using AltApp = ViewModel;
using AltM = Model;
using System.Diagnostics.CodeAnalysis;

namespace StoreAndroid
{

	//https://docs.microsoft.com/en-us/xamarin/android/platform/android-payments
	[SuppressMessage("Interoperability", "CA1416:Validate platform compatibility", Justification = "<Pending>")]
	public class StoreAndroid : IAppStore
	{
		/// <summary>
		/// Context for every BillingClient built below and the activity the billing flow is
		/// launched from; SetActivity replaces it when the host activity changes.
		/// </summary>
		private Activity _currentActivity;
		/// <summary>
		/// Raised after a completed store purchase, but only when SubscriptionsMissingAssignments
		/// is non-empty once the transaction has been handed to the view models.
		/// </summary>
		public event PurchaseHandler SubscriptionPurchased;

		public StoreAndroid(Activity a)
		{
			_currentActivity = a;
			SetActivity(a);
		}

		/// <summary>
		/// Besides storing the activity for the BillingClient builders, this points the
		/// CurrentActivity plugin at it and initialises the plugin with the activity's Application.
		/// </summary>
		public void SetActivity(Activity a)
		{
			_currentActivity = a;
			CrossCurrentActivity.Current.Activity = a;
			CrossCurrentActivity.Current.Init(a.Application);
		}
		
		/// <summary>
		/// Only writes the request code, result code and intent extras to the log at verbose level;
		/// no billing state is changed here.
		/// </summary>
		public void HandleActivityResult(int requestCode, Result resultCode, Android.Content.Intent data)
		{
			LogWriter.LogMessage(string.Format("HandleActivityResult: requestCode [{0}] resultCode[{1}]", requestCode, resultCode), LogVerbosity.Verbose);
            LogWriter.LogMessage(LogData(data), LogVerbosity.Verbose);
        }

        /// <summary>
        /// Returns an empty string when the intent or its extras bundle is null; otherwise one line
        /// per extra in the form "Item: key | value {JavaClassName}", or "No value" for a null
        /// entry, between two marker lines.
        /// </summary>
        private string LogData(Android.Content.Intent data)
        {
            string log = string.Empty;
            if (data == null)
            {
                return log;
            }

            var bundle = data.Extras;
            if (bundle == null)
            {
                return log;
            }

            var sb = new StringBuilder();
            sb.Append("---BILLING RESULT---\r\n");
            foreach (var key in bundle.KeySet())
            {
                var value = bundle.Get(key);
                sb.Append("Item: ").Append(key).Append(" | ");
                if (value != null)
                {
                    sb.Append(value).Append(" {").Append(value.Class.Name).Append("}");
                }
                else
                {
                    sb.Append("No value");
                }
                sb.Append("\r\n");
            }
            sb.Append("--------------------\r\n");
            log = sb.ToString();
            return log;
        }

        public void CompleteTransactions()
        {
		}

        /// <summary>
        /// Receives the purchase-update callback for a BillingClient; PurchaseProduct waits on
        /// IsHandled after launching the billing flow, and then reads the result from
        /// _CurrentPurchased.
        /// </summary>
        private class PurchasesUpdatedListener : Java.Lang.Object, IPurchasesUpdatedListener
        {
			public bool IsHandled = false;
            public void OnPurchasesUpdated(BillingResult billingResult, IList<Purchase>? purchases)
            {
                // A new dictionary on every callback, so only the purchases in this update remain,
                // and a cancelled or failed update leaves it empty.
                StoreAndroid._CurrentPurchased = new Dictionary<string, Purchase>();
                if (billingResult.ResponseCode == BillingResponseCode.Ok && purchases != null)
                {
                    foreach (Purchase p in purchases)
                    {
                        // Purchases are keyed by their first SKU; those with no SKUs are skipped,
                        // and a repeated SKU keeps the last purchase seen.
                        if (p.Skus.Any())
                        {
                            if (!StoreAndroid._CurrentPurchased.ContainsKey(p.Skus[0]))
                            {
                                StoreAndroid._CurrentPurchased.Add(p.Skus[0], p);
                            }
                            else
                            {
                                StoreAndroid._CurrentPurchased[p.Skus[0]] = p;
                            }
                        }
                    }
                }
				// Set whatever the response code is, so the waiting loop in the purchase branch
				// always ends once the store reports back.
				IsHandled = true;
            }
        }

        /// <summary>
        /// Product details keyed by lowercased SKU; RequestProductData resets it and
        /// DetailsResponseListener fills it, and the purchase branch looks the product up here.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, SkuDetails> _SkuDetails = new Dictionary<string, SkuDetails>();
        /// <summary>
        /// Active purchases keyed by first SKU as the store returns it; GetPurchased replaces the
        /// dictionary, and the purchase branch scans it to find a subscription to upgrade.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, Purchase> _Purchased = new Dictionary<string, Purchase>();
        /// <summary>
        /// Purchases from the most recent purchase-update callback only, keyed by first SKU.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, Purchase> _CurrentPurchased = new Dictionary<string, Purchase>();
        /// <summary>
        /// Drives one billing operation per connection: OnBillingSetupFinished runs the work chosen
        /// by AType, and IsRunning is the completion flag the calling method polls.
        /// </summary>
        private class ConnectionStateListener : Java.Lang.Object, IBillingClientStateListener
        {
            public StoreAndroid Store;
            public Activity CurrentActivity { get; set; }
            public PurchasesUpdatedListener PUL { get; set; }
            public enum ActionType { GetProducts, GetPurchased, Purchase };
            public ActionType AType { get; set; }
            /// <summary>
            /// Every path ends by setting this false, either here, in OnBillingServiceDisconnected
            /// or, for GetProducts, in DetailsResponseListener, which is what lets the caller end
            /// the connection.
            /// </summary>
            public bool IsRunning { get; set; }
            public string ProductID { get; set; }
			public List<string> ProductIDs { get; set; }
            public BillingClient BillingClient { get; set; }
            public SkuDetailsParams DetailsParams { get; set; }
            /// <summary>
            /// Clearing IsRunning on disconnect ends the caller's polling loop even when setup
            /// never finishes.
            /// </summary>
            public void OnBillingServiceDisconnected()
            {
                IsRunning = false;
                LogWriter.LogMessage("--- we are offline or can't connect or close connection, don't get products ---", LogVerbosity.Verbose);
            }

            /// <summary>
            /// Any response code other than 0 skips all work and only clears IsRunning in the final
            /// else.
            /// </summary>
            public async void OnBillingSetupFinished(BillingResult billingResult)
            {
                if (billingResult.ResponseCode == 0) // Ok
                {
                    if (AType == ActionType.GetProducts)
                    {
                        // For GetProducts the listener is not finished here;
                        // DetailsResponseListener clears IsRunning on this listener once the SKU
                        // details arrive.
                        StoreAndroid.DetailsResponseListener dr = new StoreAndroid.DetailsResponseListener();
                        dr.ConnectionListener = this;
						dr.BillingClient = BillingClient;
                        dr.ProductIDs = ProductIDs;
                        BillingClient.QuerySkuDetails(DetailsParams, dr);
                    }
                    else if (AType == ActionType.GetPurchased)
                    {
						// Queries subscription purchases only ("subs") and waits for the response
						// callback before reading PurchaseList, which stays null if the query did
						// not return Ok.
						StoreAndroid.PurchasesResponseListener prl = new StoreAndroid.PurchasesResponseListener();
						BillingClient.QueryPurchases("subs", prl);

                        await System.Threading.Tasks.Task.Run(() =>
                        {
                            while (!prl.IsHandled)
                            {
                                System.Threading.Thread.Sleep(10);
                            }
                        });

						IList<Purchase>? purchaseList = prl.PurchaseList;
						if (purchaseList != null)
						{
							foreach (Purchase p in purchaseList)
							{
								// Only purchases in the Purchased state are recorded in _Purchased
								// and considered for acknowledgement; pending ones are ignored.
								if (p.PurchaseState == Android.BillingClient.Api.PurchaseState.Purchased)
								{
									if (p.Skus.Any())
									{
										if (!StoreAndroid._Purchased.ContainsKey(p.Skus[0]))
										{
											StoreAndroid._Purchased.Add(p.Skus[0], p);
										}
										else
										{
											StoreAndroid._Purchased[p.Skus[0]] = p;
										}
									}
                                    // Each unacknowledged purchase is acknowledged and awaited in
                                    // turn, so one newly bought by PurchaseProduct is acknowledged
                                    // by the GetPurchased call that follows it.
                                    if (p.IsAcknowledged == false)
                                    {
                                        var a_param2 = AcknowledgePurchaseParams.NewBuilder().SetPurchaseToken(p.PurchaseToken).Build();
                                        StoreAndroid.AcknowledgePurchaseResponseListener apl = new StoreAndroid.AcknowledgePurchaseResponseListener();
                                        BillingClient.AcknowledgePurchase(a_param2, apl);

                                        await System.Threading.Tasks.Task.Run(() =>
                                        {
                                            while (!apl.IsHandled)
                                            {
                                                System.Threading.Thread.Sleep(10);
                                            }
                                        });

                                    }
								}
							}
						}

						// Cleared only after all acknowledgements have been awaited, so
						// GetPurchased returns with _Purchased filled in.
						IsRunning = false;
					}
                    else if (AType == ActionType.Purchase)
                    {
                        // Lowercased because _SkuDetails keys are stored lowercase; an ID that
                        // RequestProductData has not loaded skips the whole purchase.
                        string productID = ProductID.ToLower();
                        if(_SkuDetails.ContainsKey(productID))
                        {
							SkuDetails? product = _SkuDetails[productID];
                            if (product != null)
                            {
								var sku = productID;
								// The second underscore-separated part names the subscription
								// family, so the ID needs at least one underscore. For example,
								// "sub_premium_monthly" gives "premium", and any held purchase
								// whose key contains "_premium_" counts as the same family.
								var skuSplit = sku.Split("_");
								var skuBaseWord = skuSplit[1]; // premium (_basic_ for testing)
								List<Tuple<string, string>> currentPurchases = new List<Tuple<string, string>>();
                                foreach (KeyValuePair<string, Purchase> item in StoreAndroid._Purchased)
								{
									if (item.Key.Contains($"_{skuBaseWord}_"))
									{
										if (item.Value.Skus.Any())
										{
											currentPurchases.Add(new Tuple<string, string>(item.Value.Skus[0], item.Value.PurchaseToken));
										}
									}
								}

								BillingFlowParams? flowParams = null;
								// When a subscription of the same family is held, the first one's
								// token is passed as the old purchase with time proration, so the
								// store replaces it instead of adding a second subscription;
								// otherwise a plain purchase flow is built.
								if (currentPurchases.Any())
								{

                                    var updateParams = BillingFlowParams.SubscriptionUpdateParams.NewBuilder()
                                        .SetOldPurchaseToken(currentPurchases[0].Item2)
                                        .SetSubscriptionReplacementMode(BillingFlowParams.SubscriptionUpdateParams.ReplacementMode.WithTimeProration)
                                        .Build();

                                    flowParams = BillingFlowParams.NewBuilder().SetSubscriptionUpdateParams(updateParams)
									.SetSkuDetails(product).Build();
                                }
								else
								{
									flowParams = BillingFlowParams.NewBuilder().SetSkuDetails(product).Build();
								}
								// Only an Ok launch waits for the purchase-update callback; any
								// other response code goes straight to clearing IsRunning.
								var responseCode = BillingClient.LaunchBillingFlow(CurrentActivity, flowParams).ResponseCode;
								if (responseCode == BillingResponseCode.Ok)
                                {
                                    // Blocks until PurchasesUpdatedListener has run; a cancelled
                                    // flow also ends the wait, but leaves _CurrentPurchased empty,
                                    // so nothing is recorded.
                                    await System.Threading.Tasks.Task.Run(() =>
                                    {
                                        while (!PUL.IsHandled)
                                        {
                                            System.Threading.Thread.Sleep(10);
                                        }
                                    });

                                    // Looked up by the SKU as the store returns it, matching how
                                    // PurchasesUpdatedListener keys _CurrentPurchased.
                                    if (StoreAndroid._CurrentPurchased.ContainsKey(product.Sku))
                                    {
                                        Purchase p = StoreAndroid._CurrentPurchased[product.Sku];

                                        // Transaction (in)
                                        AltM.PrivateTransaction t = new AltM.PrivateTransaction();
                                        t.TransactionID = p.OrderId; // Instead of p.OrderId, in the typical iOS code is used something like: priceAmountMicros; -eg 344320000; but I couldn't find any android equivalent
                                        t.OriginalTransactionID = p.PurchaseToken; 
                                        t.PlanIdentifier = ProductID;
                                        t.AppStoreDT = DateTime.UtcNow;
                                        // UserIdentifier is left unset when no user is signed in.
                                        if (AltApp.BaseViewModel.CurrentUser != null)
                                        {
                                            t.UserIdentifier = AltApp.BaseViewModel.CurrentUser.PrivateAccountID.ToString();
                                        }

                                        t.ActionDT = DateTime.UtcNow;
                                        t.ActionTypeID = (int)AltM.PrivateTransaction.ActionTypes.STORE_PURCHASE;

                                        // Complete transaction (out)
                                        List<AltM.PrivateTransaction> list = new List<AltM.PrivateTransaction> { t };
                                        // Hands the transaction to the view model as a one-item
                                        // list; the event and the book refresh below run only
                                        // after this call returns.
                                        AltApp.SubscriptionsViewModel.CompleteAppStoreTransactions(list);

                                        if (AltApp.BaseViewModel.SubscriptionsMissingAssignments.Count > 0)
                                        {
											Store.SubscriptionPurchased?.Invoke();
										}

                                        AltApp.BookChooserViewModel.InvokeBooksChanged();
                                    }

                                }
                            }
                        }

                        // Reached whether or not a purchase happened, so PurchaseProduct always
                        // ends its wait.
                        IsRunning = false;

                    }
                }
                else
                {
                    // Setup failure ends the operation with no work done and the shared
                    // dictionaries left as they were.
                    IsRunning = false;
                }
            }
        }

        /// <summary>
        /// Holds the result of a purchases query for the GetPurchased branch, which polls IsHandled
        /// before reading PurchaseList.
        /// </summary>
        private class PurchasesResponseListener : Java.Lang.Object, IPurchasesResponseListener
        {
            public bool IsHandled = false;
            public IList<Purchase>? PurchaseList { get; set; }
            public void OnQueryPurchasesResponse(BillingResult billingResult, IList<Purchase> purchaseList)
            {
                // A non-Ok result or a null list leaves PurchaseList null; IsHandled is set either
                // way, so the waiter always continues.
                if (billingResult.ResponseCode == BillingResponseCode.Ok && purchaseList != null)
                {
                    PurchaseList = purchaseList;
                }
                IsHandled = true;
            }
        }

        /// <summary>
        /// Signals only that the acknowledgement call returned; the BillingResult is not read.
        /// </summary>
        private class AcknowledgePurchaseResponseListener : Java.Lang.Object, IAcknowledgePurchaseResponseListener
        {
            public bool IsHandled = false;
            public void OnAcknowledgePurchaseResponse(BillingResult br)
            {
                IsHandled = true;
            }
        }

        private class DetailsResponseListener : Java.Lang.Object, ISkuDetailsResponseListener
        {

            public Activity CurrentActivity { get; set; }
            public BillingClient BillingClient { get; set; }
            public ConnectionStateListener ConnectionListener { get; set; }
            /// <summary>
            /// Replaces commas with dots and parses with the invariant culture; for example, "12,5"
            /// becomes "12.5" and gives 12.5. Input with more than one separator after the swap
            /// falls back to a current-culture parse, which can throw; the caller catches that.
            /// </summary>
            public static Double ParseFlexible(String input)
            {
                Double number;

                // Try invariant parse first (dot decimal)
                if (Double.TryParse(input.Replace(',', '.'),
                        System.Globalization.NumberStyles.Any,
                        System.Globalization.CultureInfo.InvariantCulture,
                        out number))
                {
                    return number;
                }
                // Fall back to locale parse (e.g., "," as decimal)
                else
                {
                    return Double.Parse(input);
                }
            }

            public List<string> ProductIDs { get; set; }
            /// <summary>
            /// Any response code other than 0, or a null list, publishes no plans, but the final
            /// line still clears IsRunning.
            /// </summary>
            public void OnSkuDetailsResponse(BillingResult billingResult, IList<SkuDetails>? skuDetailsList)
            {
                if (billingResult.ResponseCode == 0 && skuDetailsList != null) // Ok
                {
                    List<IAppStoreSubscriptionPlan> plans = new List<IAppStoreSubscriptionPlan>();
                    
                    foreach (string spId in ProductIDs)
                    { 
                        // SKUs are matched case-insensitively, and the plans are built in the
                        // order of ProductIDs; requested IDs missing from the response are
                        // skipped.
                        SkuDetails? product = skuDetailsList.FirstOrDefault(x => x.Sku.ToLower().Equals(spId.ToLower()));
                        if (product != null)
                        {
                            // Keys are lowercased so the purchase branch can find the product from
                            // a lowercased product ID.
                            if(!_SkuDetails.ContainsKey(product.Sku.ToLower()))
                            {
                                _SkuDetails.Add(product.Sku.ToLower(), product);
                            }
                            else
                            {
                                _SkuDetails[product.Sku.ToLower()] = product;
                            }

							ViewModel.BaseViewModel.LogMessage($"product: ID({product.Sku}) Name({product.Title}) CurrencyCode({product.PriceCurrencyCode}) LocalizedPrice({product.Price})", LogVerbosity.Verbose);
                            ViewModel.AppStorePlan plan = new ViewModel.AppStorePlan();
                            // The identifier keeps the caller's original casing, not the
                            // lowercased key.
                            plan.Identifier = spId;

                            string _initialPrice = product.Price;

                            // Strips the currency code, then leading and trailing separators, then
                            // every character except digits, commas and dots. For example, "€4,99"
                            // with code "EUR" becomes "4,99".
                            string parsedTextPrice = RemoveNonNumberDigitsAndCharacters(_initialPrice.ToLower().Replace(product.PriceCurrencyCode.ToLower(), "").Trim().Trim(',').Trim('.').Trim(','));
                            
                            // Doubled separators are collapsed to one.
                            if(parsedTextPrice.Contains(".."))
                            {
                                parsedTextPrice = parsedTextPrice.Replace("..", ".");
                            }
                            if (parsedTextPrice.Contains(",,"))
                            {
                                parsedTextPrice = parsedTextPrice.Replace(",,", ",");
                            }

                            //3.792,00 TRY
                            
                            if(parsedTextPrice.Contains(".") && parsedTextPrice.Contains(","))
                            {
                                // With both separators present, the text is tried in the current
                                // culture, then en-US, then invariant; the first success is
                                // rewritten as that number's current-culture string, and if all
                                // three fail the commas are dropped.
                                double tryNumber = 0;
                                if(!double.TryParse(parsedTextPrice, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture, out tryNumber) 
                                    && !double.TryParse(parsedTextPrice, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.GetCultureInfo("en-US"), out tryNumber)
                                    && !double.TryParse(parsedTextPrice, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out tryNumber))
                                {
                                    parsedTextPrice = parsedTextPrice.Replace(",", "");
                                    
                                }
                                else
                                {
                                    parsedTextPrice = tryNumber.ToString();
                                }

                            }

                            if (!string.IsNullOrEmpty(parsedTextPrice))
                            {
                                parsedTextPrice = parsedTextPrice.Trim();
                            }
                            
                            try
                            {
                                // Separators left at either end are trimmed once more before
                                // parsing; "4,99" parses to 4.99.
                                parsedTextPrice = parsedTextPrice.Trim().Trim(',').Trim('.').Trim(',');
                                plan.AppStorePrice = ParseFlexible(parsedTextPrice);
                            }
                            catch
                            {
                                try
                                {
                                    // Second attempt swaps the separator kind and parses in the
                                    // current culture; text with neither separator leaves
                                    // AppStorePrice unchanged.
                                    if (parsedTextPrice.Contains(","))
                                    {
                                        plan.AppStorePrice = double.Parse(parsedTextPrice.Replace(",", "."));
                                    }
                                    else if (parsedTextPrice.Contains("."))
                                    {
                                        plan.AppStorePrice = double.Parse(parsedTextPrice.Replace(".", ","));
                                    }
                                }
                                catch
                                {
                                    // Last resort uses the store's micro-unit amount, for example
                                    // 4990000 / 1000000.00 = 4.99.
                                    plan.AppStorePrice = product.PriceAmountMicros / 1000000.00;
                                }
                            }

                            // Whatever is not a digit, comma, dot or space is taken as the
                            // currency symbol; for "€4,99" that is "€".
                            string _currencySymbol = RemoveNumberDigitsAndCharacters(_initialPrice);

                            // A trailing dot belongs to the symbol and was removed above, so it is
                            // put back; for example, "5,00 kr." gives "kr.".
                            if(_initialPrice.Substring(_initialPrice.Length - 1, 1).Equals("."))
                            {
                                _currencySymbol += ".";
                            }

							// A symbol found after the first position is written after the price
							// with a space, so "5,00 kr." is shown as the parsed number followed
							// by " kr.".
							if (_initialPrice.IndexOf(_currencySymbol) > 0) //the currency symbol is at the end of the price string
                            {
                                plan.AppStoreFormattedPrice = string.Format("{0} {1}", plan.AppStorePrice.ToString(), _currencySymbol);
                            }
                            else if(_currencySymbol.Equals(product.PriceCurrencyCode))
                            {
                                // A symbol at the front that is exactly the ISO code, such as
                                // "USD" in "USD4.99", is written before the price with a space:
                                // "USD 4.99".
                                plan.AppStoreFormattedPrice = string.Format("{0} {1}", _currencySymbol, plan.AppStorePrice.ToString());
                            }
                            else //the currency symbol is at the front of the price string. or its not standard
                            {
                                // Any other leading symbol is joined directly: "€4,99" gives "€"
                                // followed by 4.99 in current-culture form.
                                plan.AppStoreFormattedPrice = string.Format("{0}{1}", _currencySymbol, plan.AppStorePrice.ToString());
                            }
                            plans.Add(plan);
                        }
                    }
                    // Publishes all plans built so far, even an empty list.
                    ViewModel.SubscriptionChooserVM.SetAppStorePlans(plans);
                }

                // Runs on every response, so RequestProductData's wait ends even when no details
                // were returned.
                ConnectionListener.IsRunning = false;

            }
        }

        /// <summary>
        /// Keeps only the digits 0–9, commas and dots, in their original order.
        /// </summary>
        private static string RemoveNonNumberDigitsAndCharacters(string text)
        {
            //https://developer.xamarin.com/guides/ios/application_fundamentals/working_with_strings_and_resources/
            char[] numericChars = ("0123456789,.").ToCharArray();
            return new String(text.Where(c => numericChars.Any(n => n == c)).ToArray());
        }

        /// <summary>
        /// Inverse of the method above: removes digits, commas, dots, ordinary spaces and the
        /// character built from 0xA0, leaving the currency text.
        /// </summary>
        private static string RemoveNumberDigitsAndCharacters(string text)
        {
            //https://developer.xamarin.com/guides/ios/application_fundamentals/working_with_strings_and_resources/
            //https://stackoverflow.com/questions/6613474/c-sharp-unusual-nonbreaking-space-is-it-char-160
            
            char space = (char)0xA0;

            char[] numericChars = ("0123456789,. " + space).ToCharArray();
            
            return new String(text.Where(c => !numericChars.Any(n => n == c)).ToArray());
		}

        public void RestoreTransactions()
        {
        }

        /// <summary>
        /// Reports the InAppBilling plugin's IsSupported value, not the BillingClient used by the
        /// other methods.
        /// </summary>
        public bool CanMakePayments()
        {
            return Plugin.InAppBilling.CrossInAppBilling.IsSupported;
        }

        /// <summary>
        /// Purchases go through the BillingClient path; PurchaseProductOld is the plugin-based
        /// path.
        /// </summary>
        public async void PurchaseProduct(string productID)
        {
            // Refreshes _Purchased first, so the purchase branch can see a held subscription of
            // the same family and build an upgrade.
            await GetPurchased();
            PurchasesUpdatedListener pul = new PurchasesUpdatedListener();

            // The client's listener is the same PurchasesUpdatedListener that the connection
            // listener waits on through PUL.
            using (BillingClient billingClient = BillingClient.NewBuilder(_currentActivity).SetListener(pul).EnablePendingPurchases().Build())
            {
                ConnectionStateListener purchaseListener = new ConnectionStateListener();
                purchaseListener.AType = ConnectionStateListener.ActionType.Purchase;
                purchaseListener.ProductID = productID;
                purchaseListener.IsRunning = true;
                purchaseListener.BillingClient = billingClient;
                purchaseListener.CurrentActivity = _currentActivity;
                purchaseListener.Store = this;
                purchaseListener.PUL = pul;

                // The work starts from OnBillingSetupFinished; this call returns before it runs.
                billingClient.StartConnection(purchaseListener);

                // Polls on a thread-pool task so this method resumes only after the listener
                // clears IsRunning.
                await System.Threading.Tasks.Task.Run(() =>
                {
                    while(purchaseListener.IsRunning)
                    {
                        System.Threading.Thread.Sleep(10);
                    }
                });
                // StopPurchasing is called once the connection has ended, whatever the outcome.
                billingClient.EndConnection();
                ViewModel.SubscriptionChooserVM.StopPurchasing();

                LogWriter.LogMessage("---end get purchased products---", LogVerbosity.Verbose);
            }
            // A second refresh puts the new subscription into _Purchased and acknowledges it if it
            // is not yet acknowledged.
            await GetPurchased();
        }

        /// <summary>
        /// Buys through the InAppBilling plugin, with the signed-in user's account ID as the
        /// payload, and records the result as one transaction; every exit calls StopPurchasing.
        /// </summary>
        public async void PurchaseProductOld(string productID)
        {
            
                // Without a signed-in user there is no payload to send, so the method stops before
                // connecting.
                if (ViewModel.BaseViewModel.CurrentUser == null)
				{
					LogWriter.LogMessage("--- BaseViewModel.CurrentUser == null ---", LogVerbosity.Verbose);
                    ViewModel.SubscriptionChooserVM.StopPurchasing();
                    return;
				}

                var billing = CrossInAppBilling.Current;
				try
				{
					// A failed connection returns early, but the finally block still runs
					// DisconnectAsync and StopPurchasing.
					var connected = await billing.ConnectAsync();
                    
					if (!connected)
					{
						//Couldn't connect to billing, could be offline, alert user
						LogWriter.LogMessage("--- we are offline or can't connect, don't try to purchase ---", LogVerbosity.Verbose);
                        ViewModel.SubscriptionChooserVM.StopPurchasing();
                        return;
					}

					int userID = ViewModel.BaseViewModel.CurrentUser.PrivateAccountID;
					// The payload is the numeric account ID as text; lowercasing leaves digits
					// unchanged.
					string payload = userID.ToString();
					// payload is case sensitive and not much data will fit in it, so we lowercase the users hex id.

					payload = payload.ToLower();

					//try to purchase item, note:
					//product id's cannot be reused or reactivated, they are
					//tied to receipts on your account even after they are canceled
                    InAppBillingPurchase? purchase = await billing.PurchaseAsync(productID.ToLower(), ItemType.Subscription, payload, null, null);


					// A null result means no purchase was made, and nothing is recorded.
					if (purchase == null)
					{
						//Not purchased, alert the user
						ViewModel.BaseViewModel.LogMessage($"Did not purchase [{productID}]", LogVerbosity.Verbose);
						ViewModel.SubscriptionChooserVM.StopPurchasing();
                        return;
					}

					//purchased!
					if (purchase.Payload != payload)
					{
						//security risk, payloads not identical, should do further authentication ?
						ViewModel.BaseViewModel.LogMessage($"WARNING !!! Payloads not Equals. TransactionID = {purchase.Id} Payload = ", LogVerbosity.Verbose);
                        // A returned payload that differs from the one sent stops the method
                        // before any transaction is created.
                        ViewModel.SubscriptionChooserVM.StopPurchasing();
                        return;
					}

					//Transaction (in)
                    AltM.PrivateTransaction t = new AltM.PrivateTransaction();
                    t.TransactionID = purchase.Id;
                    t.OriginalTransactionID = purchase.PurchaseToken;
                    t.PlanIdentifier = productID;
                    t.AppStoreDT = DateTime.UtcNow;
                    if (AltApp.BaseViewModel.CurrentUser != null)
                    {
                        t.UserIdentifier = AltApp.BaseViewModel.CurrentUser.PrivateAccountID.ToString();
                    }

                    // Only Purchased sets both ActionDT and the purchase action type; Purchasing
                    // sets only ActionDT and Restored only the restore type, while Deferred and
                    // Failed just log. In every case the transaction is still passed on below.
                    switch (purchase.State)
					{
						case Plugin.InAppBilling.PurchaseState.Deferred:
							LogWriter.LogMessage("Deferred", LogVerbosity.Verbose);
                            // Don't do anything right now, awaiting user action, for example: parental approval
                            break;
						case Plugin.InAppBilling.PurchaseState.Purchased:
							LogWriter.LogMessage("Purchased", LogVerbosity.Verbose);
                            t.ActionDT = DateTime.UtcNow;
                            t.ActionTypeID = (int)AltM.PrivateTransaction.ActionTypes.STORE_PURCHASE;
                            break;
						case Plugin.InAppBilling.PurchaseState.Purchasing:
							LogWriter.LogMessage("Purchasing", LogVerbosity.Verbose);
                            t.ActionDT = DateTime.UtcNow;
                            break;
						case Plugin.InAppBilling.PurchaseState.Failed:

							LogWriter.LogMessage("Failed", LogVerbosity.Verbose);

							break;
						case Plugin.InAppBilling.PurchaseState.Restored:
							LogWriter.LogMessage("Restored", LogVerbosity.Verbose);
                            t.ActionTypeID = (int)AltM.PrivateTransaction.ActionTypes.STORE_RESTORE;
							break;
					}

					// Complete transaction (out)
                    List<AltM.PrivateTransaction> list = new List<AltM.PrivateTransaction> { t };
                    // The same hand-off as the BillingClient path: complete the transaction, raise
                    // SubscriptionPurchased if assignments are missing, then refresh books.
                    AltApp.SubscriptionsViewModel.CompleteAppStoreTransactions(list);

                    if (ViewModel.BaseViewModel.SubscriptionsMissingAssignments.Count > 0)
                    {
						SubscriptionPurchased?.Invoke();
					}

                    AltApp.BookChooserViewModel.InvokeBooksChanged();

                }
                catch (InAppBillingPurchaseException purchaseEx)
				{
					LogWriter.LogMessage("Error: " + purchaseEx.PurchaseError.ToString() + " " + purchaseEx, LogVerbosity.Verbose);
				}
				catch (Exception e)
				{
					LogWriter.LogMessage("Issue connecting: " + e, LogVerbosity.Verbose);
				}
				finally
				{
					//Disconnect, it is okay if we never connected
					await billing.DisconnectAsync();
                    ViewModel.SubscriptionChooserVM.StopPurchasing();
                }
            
        }

        /// <summary>
        /// Rebuilds _Purchased from the store's active subscriptions and acknowledges
        /// unacknowledged ones; it is awaited by PurchaseProduct before and after a purchase.
        /// </summary>
        public async Task GetPurchased()
        {
            // Replaced before the query, so the dictionary is empty until the listener finishes,
            // and stays empty if setup fails.
            _Purchased = new Dictionary<string, Purchase>();
            PurchasesUpdatedListener pul = new PurchasesUpdatedListener();

            using (BillingClient billingClient = BillingClient.NewBuilder(_currentActivity).SetListener(pul).EnablePendingPurchases().Build())
            {
                ConnectionStateListener getPurchasedListener = new ConnectionStateListener();
                getPurchasedListener.AType = ConnectionStateListener.ActionType.GetPurchased;
                getPurchasedListener.IsRunning = true;
                getPurchasedListener.CurrentActivity = _currentActivity;
                getPurchasedListener.BillingClient = billingClient;
                // Built from the lowercased keys already in _SkuDetails; the GetPurchased branch
                // queries purchases by type and does not read these parameters.
                getPurchasedListener.DetailsParams = SkuDetailsParams.NewBuilder().SetSkusList(_SkuDetails.Keys.ToList()).SetType(BillingClient.SkuType.Subs).Build();

                billingClient.StartConnection(getPurchasedListener);

                await System.Threading.Tasks.Task.Run(() =>
                {
                    while(getPurchasedListener.IsRunning)
                    {
                        System.Threading.Thread.Sleep(10);
                    }
                });
                billingClient.EndConnection();

                LogWriter.LogMessage("---end get purchased products---", LogVerbosity.Verbose);
            }
        }

        /// <summary>
        /// Loads details for the given subscription IDs into _SkuDetails and publishes the priced
        /// plans through SubscriptionChooserVM; this must run before PurchaseProduct can find a
        /// product.
        /// </summary>
        public async void RequestProductData(List<string> productIDs)
        {
            // The cache is cleared up front, so until the response arrives, a purchase finds no
            // product and ends without launching a flow.
            _SkuDetails = new Dictionary<string, SkuDetails>();
            PurchasesUpdatedListener pul = new PurchasesUpdatedListener();

            using (BillingClient billingClient = BillingClient.NewBuilder(_currentActivity).SetListener(pul).EnablePendingPurchases().Build())
            {
                ConnectionStateListener getProductsListener = new ConnectionStateListener();
				getProductsListener.AType = ConnectionStateListener.ActionType.GetProducts;
                getProductsListener.IsRunning = true;
                getProductsListener.BillingClient = billingClient;
				getProductsListener.CurrentActivity = _currentActivity;
				// IDs are sent to the store lowercased and queried as subscriptions.
				getProductsListener.DetailsParams = SkuDetailsParams.NewBuilder().SetSkusList(productIDs.Select(x => x.ToLower()).ToList()).SetType(BillingClient.SkuType.Subs).Build();

                // The original-case IDs are kept for matching the response and for the plan
                // identifiers.
                getProductsListener.ProductIDs = productIDs;

                billingClient.StartConnection(getProductsListener);

                await System.Threading.Tasks.Task.Run(() =>
                {
                    while(getProductsListener.IsRunning)
                    {
                        System.Threading.Thread.Sleep(10);
                    }
                });
                billingClient.EndConnection();

                LogWriter.LogMessage("---end get products ---", LogVerbosity.Verbose);
            }
        }
    }
}
