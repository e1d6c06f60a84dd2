/*
 * Hosts one page fragment, named by the launching intent's "fragmentName" extra, in a FrameLayout
 * whose random id is saved for recreation, and lets the device sensor choose the orientation.
 * OnCreate hands this activity to the app store object and StoreReviewViewModel.StoreReview and
 * registers a screen-off receiver. Screen-off broadcasts and UI-hidden memory trims both lead to
 * FireSleepEvent and the GoToSleep event. Back presses are routed by the hosted fragment's type
 * and paused state, and closing a BookView does not end the handling. RequestReview shows a
 * delayed rating dialog.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Common;
using ViewModel;
using Xamarin.Essentials;

namespace belveDex.Android.Activities
{
    /// <summary>
    /// Sensor allows any orientation the sensor reports; rotation is still handled in place because
    /// of ConfigurationChanges, so it does not recreate the activity.
    /// </summary>
    [ Activity (ConfigurationChanges = global::Android.Content.PM.ConfigChanges.ScreenSize | global::Android.Content.PM.ConfigChanges.Orientation, Exported = false, 
        ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Sensor, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class GenericActivityP : Activity, IStoreReview
    {
		/// <summary>
		/// A static generator shared by all instances of this class; it only supplies container
		/// ids.
		/// </summary>
		private static Random _rnd = new Random();

		ScreenOffReceiver _sr;
		/// <summary>
		/// The page built from the intent or restored by the FragmentManager; back handling
		/// branches on its type.
		/// </summary>
		Fragment _fragment = null;
		int _containerId;
		
		/// <summary>
		/// Forwards ACTION_SCREEN_OFF to the owning GenericActivityP, and only once GA has been
		/// set.
		/// </summary>
		public class ScreenOffReceiver : BroadcastReceiver
		{
			public GenericActivityP GA { get; set; }
			public override void OnReceive(Context context, Intent intent)
			{
				if (intent.Action.Equals(Intent.ActionScreenOff) && GA != null)
				{
					GA.FireSleepEvent();
				}
			}
		}

		public delegate void SleepHandler();
		/// <summary>
		/// Raised by FireSleepEvent on the caller's thread.
		/// </summary>
		public event SleepHandler GoToSleep;

		protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
				base.OnCreate(savedInstanceState);
				// Must come before SetContentView, since Android rejects feature requests after
				// content is added.
				Window.RequestFeature(WindowFeatures.NoTitle);
				
				if (BaseViewModel.AppStore != null && BaseViewModel.AppStore is StoreAndroid.StoreAndroid)
				{
					(BaseViewModel.AppStore as StoreAndroid.StoreAndroid).SetActivity(this);
				}

				_sr = new ScreenOffReceiver();
				_sr.GA = this;
				IntentFilter filter = new IntentFilter(global::Android.Content.Intent.ActionScreenOff);
				// Paired with UnregisterReceiver in OnDestroy.
				RegisterReceiver(_sr, filter);

				string fragmentName = Intent.GetStringExtra("fragmentName");
				// An unresolvable name yields null, CreateInstance then throws, and the catch only
				// logs it, leaving the activity without content.
				Type type = Type.GetType(fragmentName);
				_fragment = (Fragment)Activator.CreateInstance(type);
				// The random id only needs to be unique among the views in this window.
				// On recreation the saved id is reused so restored fragments find their container.
				_containerId = savedInstanceState != null && savedInstanceState.ContainsKey("containerId") ? savedInstanceState.GetInt("containerId") : _rnd.Next(0, int.MaxValue);
				FrameLayout layout = new FrameLayout(this) { Id = _containerId };
				SetContentView(layout);
				// Reuses the fragment Android restored into the same container id instead of
				// adding a duplicate.
				Fragment restored = savedInstanceState != null ? FragmentManager.FindFragmentById(layout.Id) : null;
				if (restored != null)
				{
					_fragment = restored;
				}
				else
				{
					var ft = FragmentManager.BeginTransaction();
					ft.Add(layout.Id, _fragment);
					ft.Commit();
				}

				// The page activity created last, of either kind, becomes the review target.
				StoreReviewViewModel.StoreReview = this;
			}
			catch (Exception ex)
            {
				BaseViewModel.LogMessage("GenericActivity ex: " + ex.Message, LogVerbosity.ERROR);
			}
        }

        public override void OnBackPressed()
        {
            // Back is swallowed for the same four cases as in GenericActivity: the chooser, login,
            // access-request and busy account-management pages.
            if (_fragment is Activities.SignIn.UserChooserView && (!(_fragment as Activities.SignIn.UserChooserView).IsLoginViewVisible || (_fragment as Activities.SignIn.UserChooserView).IsHA) ||
                _fragment is Activities.Books.BookChooser && !(_fragment as BaseView).IsPaused ||
                _fragment is Activities.Registration.AccessRequestView && !(_fragment as Activities.Registration.AccessRequestView).ShowBack && !(_fragment as BaseView).IsPaused ||
                _fragment is Activities.AccountManagement.AccountManagementViewClass && ((_fragment as Activities.AccountManagement.AccountManagementViewClass).IsGenerationInProcess || (_fragment as Activities.AccountManagement.AccountManagementViewClass)._inProcess))
                return;

            try
            {
                // When the host is paused, UserView and ClassViewEdit take the press through their
                // back buttons, guarded by _isBackInProcess against re-entry during the click.
                if (_fragment is Activities.AccountManagement.AccountManagementViewClass && (_fragment as Activities.AccountManagement.AccountManagementViewClass).IsPaused)
                {
                    foreach (Fragment f in _fragment.FragmentManager.Fragments)
                    {
                        if (f is Activities.AccountManagement.UserView)
                        {
                            if (!(f as Activities.AccountManagement.UserView).IsPaused && !(f as Activities.AccountManagement.UserView)._isBackInProcess)
                            {
                                (f as Activities.AccountManagement.UserView)._isBackInProcess = true;
                                (f as Activities.AccountManagement.UserView).BtnBack_Click(null, null);
                                (f as Activities.AccountManagement.UserView)._isBackInProcess = false;
                                return;
                            }
                        }
                        else if (f is Activities.AccountManagement.ClassViewEdit && !(f as Activities.AccountManagement.ClassViewEdit).IsPaused && !(f as Activities.AccountManagement.ClassViewEdit)._isBackInProcess)
                        {
                            (f as Activities.AccountManagement.ClassViewEdit)._isBackInProcess = true;
                            (f as Activities.AccountManagement.ClassViewEdit).BtnBack_Click(null, null);
                            (f as Activities.AccountManagement.ClassViewEdit)._isBackInProcess = false;
                            return;
                        }
                        else if (f is Activities.Books.BookView && !(f as Activities.Books.BookView).IsPaused) (f as Activities.Books.BookView).CloseView();
                    }
                }
                if (_fragment is Activities.Books.BookChooser && (_fragment as Activities.Books.BookChooser).IsPaused)
                {
                    foreach (Fragment f in _fragment.FragmentManager.Fragments)
                    {
                        if (f is Activities.Books.BookView && !(f as Activities.Books.BookView).IsPaused) (f as Activities.Books.BookView).CloseView();
                    }
                }
                if (_fragment is Activities.AccountManagement.AccountManagementView && (_fragment as Activities.AccountManagement.AccountManagementView).IsPaused)
                {
                    foreach (Fragment f in _fragment.FragmentManager.Fragments)
                    {
                        if (f is Activities.Books.BookView && !(f as Activities.Books.BookView).IsPaused) (f as Activities.Books.BookView).CloseView();
                    }
                }
                // As the page itself, an unpaused UserView handles back through its own button; a
                // paused one instead closes any unpaused BookView shown over it.
                if (_fragment is Activities.AccountManagement.UserView)
                {
                    if (!(_fragment as Activities.AccountManagement.UserView).IsPaused && !(_fragment as Activities.AccountManagement.UserView)._isBackInProcess)
                    {
                        (_fragment as Activities.AccountManagement.UserView)._isBackInProcess = true;
                        (_fragment as Activities.AccountManagement.UserView).BtnBack_Click(null, null);
                        (_fragment as Activities.AccountManagement.UserView)._isBackInProcess = false;
                        return;
                    }
                    else if ((_fragment as Activities.AccountManagement.UserView).IsPaused)
                    {
                        foreach (Fragment f in _fragment.FragmentManager.Fragments)
                        {
                            if (f is Activities.Books.BookView && !(f as Activities.Books.BookView).IsPaused) (f as Activities.Books.BookView).CloseView();
                        }
                    }
                }
                // A hosted BookView is closed and then base.OnBackPressed still runs.
                if (_fragment is Activities.Books.BookView)
                    (_fragment as Activities.Books.BookView).CloseView();
            }
            catch
            {
            }

            // Reached on every path except the swallowed cases and the back-button handoffs.
            base.OnBackPressed();
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // A zero id is not saved, so recreation would draw a fresh id and not find the
            // restored fragment.
            if (_containerId != 0)
                outState.PutInt("containerId", _containerId);
        }

        protected override void OnDestroy()
        {
            UnregisterReceiver(_sr);
            base.OnDestroy();
        }

        public override bool DispatchTouchEvent(MotionEvent ev)
        {
            // Runs for every touch before normal dispatch.
            BaseViewModel.Interact();
            return base.DispatchTouchEvent(ev);
        }

        public void FireSleepEvent()
        {
            LogWriter.LogMessage("App entering background state. GAP");

            try
            {
                // Skipped only when a school is set, home access is active and its home-access
                // password is disabled.
                if (BaseViewModel.CurrentSchool == null || !HomeAccessViewModel.IsHAActive || !BaseViewModel.CurrentSchool.IsHAPasswordDisabled)
                    GoToSleep?.Invoke();
            }
            catch (Exception ex)
            {
                LogWriter.LogMessage("FireSleepEvent err: " + ex.Message);
            }
        }

        public override void OnTrimMemory([GeneratedEnum] TrimMemory level)
		{
			base.OnTrimMemory(level);
			// UiHidden and the higher trim levels mean the UI is no longer visible; the Running
			// levels are ignored.
			if (level >= TrimMemory.UiHidden)
			{
				FireSleepEvent();
			}
		}

		/// <summary>
		/// Returns true once the worker thread starts; the delay runs there so the UI thread stays
		/// free.
		/// </summary>
		public bool RequestReview( int milliSecondsDelay = 0)
        {
			try
			{
				new System.Threading.Thread(new System.Threading.ThreadStart(() =>
				{
					System.Threading.Thread.Sleep(milliSecondsDelay);
					RunOnUiThread(() =>
					{
						// A finishing activity cannot show a new dialog, so the prompt is dropped
						// then.
						if (this != null && !this.IsFinishing)
						{
							new AlertDialog.Builder(this)
															.SetPositiveButton(BaseViewModel.LocalizedString("baseVM_OKAlert"), (_s, _e) =>
															{
																// Tries the market: scheme first, then the web
																// listing; if neither resolves, nothing opens.
																Intent intent = new Intent(Intent.ActionView, global::Android.Net.Uri.Parse("market://details?id=" + PackageName)); 
																intent.AddFlags(ActivityFlags.NoHistory | ActivityFlags.NewDocument | ActivityFlags.MultipleTask);
																if (intent.ResolveActivity(PackageManager) != null)
																{
																	StartActivity(intent);
																}
																else
																{
																	intent = new Intent(Intent.ActionView, global::Android.Net.Uri.Parse("https://play.google.com/store/apps/details?id=" + PackageName));
																	intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ResetTaskIfNeeded);
																	if (intent.ResolveActivity(PackageManager) != null)
																	{
																		StartActivity(intent);
																	}
																}

															})
															.SetNegativeButton(BaseViewModel.LocalizedString("baseVM_cancelalert"), (_s, _e) =>
															{

															})
															.SetTitle(BaseViewModel.LocalizedString("baseVM_RateDlgTitle"))
															.SetMessage(BaseViewModel.LocalizedString("baseVM_RateDlgMessage"))
															.Show();
						}
					});
				})).Start();
				return true;
			}
			catch
			{
			}
			return false;
        }


		
	}
}
