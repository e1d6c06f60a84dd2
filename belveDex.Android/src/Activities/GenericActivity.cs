/*
 * Hosts one page fragment, whose type name comes from the launching intent's "fragmentName" extra,
 * inside a FrameLayout built in code. The layout's random id is saved so the page can be restored
 * after recreation. OnCreate hands this activity to static hooks (the app store object and
 * StoreReviewViewModel.StoreReview) and registers a screen-off receiver. Both screen-off
 * broadcasts and memory trims at UI-hidden level or above lead into FireSleepEvent, which raises
 * GoToSleep. Back presses and permission results are routed by the hosted fragment's type and
 * paused state, reaching into sibling fragments when the host is paused. RequestReview shows a
 * delayed rating dialog that opens the store listing.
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
    /// Handling ScreenSize and Orientation changes means rotation does not recreate the activity,
    /// so OnCreate's restore path runs only on other recreations. SensorLandscape keeps the page in
    /// landscape but lets either landscape direction be used.
    /// </summary>
    [ Activity (ConfigurationChanges = global::Android.Content.PM.ConfigChanges.ScreenSize | global::Android.Content.PM.ConfigChanges.Orientation, Exported = false, 
        ScreenOrientation = global::Android.Content.PM.ScreenOrientation.SensorLandscape, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class GenericActivity : Activity, IStoreReview
    {
		/// <summary>
		/// Static, so every instance draws from one generator; it only supplies container ids.
		/// </summary>
		private static Random _rnd = new Random();

		/// <summary>
		/// Created and registered in OnCreate and unregistered in OnDestroy; it points back to this
		/// activity through GA.
		/// </summary>
		ScreenOffReceiver _sr;
		/// <summary>
		/// The page shown here: either the instance built from the intent or the one the
		/// FragmentManager restored. OnBackPressed and OnRequestPermissionsResult branch on its
		/// runtime type.
		/// </summary>
		public Fragment _fragment = null;
		/// <summary>
		/// Id of the FrameLayout that holds _fragment; it stays zero until OnCreate assigns it.
		/// </summary>
		int _containerId;
		

		/// <summary>
		/// Registered at run time and forwards ACTION_SCREEN_OFF to the owning activity's
		/// FireSleepEvent.
		/// </summary>
		public class ScreenOffReceiver : BroadcastReceiver
		{
			public GenericActivity GA { get; set; }
			public override void OnReceive(Context context, Intent intent)
			{
				// GA is set right after construction in OnCreate; without an owner the broadcast
				// is ignored.
				if (intent.Action.Equals(Intent.ActionScreenOff) && GA != null)
				{
					GA.FireSleepEvent();
				}
			}
		}

		public delegate void SleepHandler();
		/// <summary>
		/// Raised by FireSleepEvent; handlers run synchronously on the caller's thread, which is
		/// the main thread for the receiver and for OnTrimMemory.
		/// </summary>
		public event SleepHandler GoToSleep;

		protected override void OnCreate(Bundle savedInstanceState)
        {
            // Every step sits inside the try, so a failure such as a missing or unresolvable
            // fragmentName is only logged, and the steps after it, such as SetContentView or the
            // StoreReview assignment, are skipped.
            try
            {
				base.OnCreate(savedInstanceState);
				// Has to come before SetContentView below, because Android throws when a window
				// feature is requested after content is added.
				Window.RequestFeature(WindowFeatures.NoTitle);

				// Gives the store object this activity, so it works with the most recently created
				// page activity.
				if (BaseViewModel.AppStore != null && BaseViewModel.AppStore is StoreAndroid.StoreAndroid)
				{
					(BaseViewModel.AppStore as StoreAndroid.StoreAndroid).SetActivity(this);
				}

				// Paired with UnregisterReceiver in OnDestroy.
				_sr = new ScreenOffReceiver();
				_sr.GA = this;
				IntentFilter filter = new IntentFilter(global::Android.Content.Intent.ActionScreenOff);
				RegisterReceiver(_sr, filter);

				string fragmentName = Intent.GetStringExtra("fragmentName");
				// Type.GetType needs an assembly-qualified name unless the type is in the calling
				// assembly or mscorlib; a null result makes CreateInstance throw, and the catch
				// logs it.
				Type type = Type.GetType(fragmentName);
				// A fresh instance is made even on recreation; it is dropped below when the
				// FragmentManager has already restored one.
				_fragment = (Fragment)Activator.CreateInstance(type);
				// The random id only has to differ from other view ids in this window. It can be
				// any value from 0 to int.MaxValue - 1. On recreation the saved id is reused so
				// restored fragments find their container.
				_containerId = savedInstanceState != null && savedInstanceState.ContainsKey("containerId") ? savedInstanceState.GetInt("containerId") : _rnd.Next(0, int.MaxValue);
				// The container exists only in code, so its id is the sole link to the fragment.
				// For example, a saved id of 12345 gives the new layout id 12345, and
				// FindFragmentById(12345) then returns the restored page.
				FrameLayout layout = new FrameLayout(this) { Id = _containerId };
				SetContentView(layout);
				// On recreation Android has already rebuilt the fragments from saved state;
				// looking one up by container id avoids adding a second copy over the restored
				// page.
				Fragment restored = savedInstanceState != null ? FragmentManager.FindFragmentById(layout.Id) : null;
				if (restored != null)
				{
					_fragment = restored;
				}
				else
				{
					// Commit is asynchronous, so the page is attached after OnCreate returns.
					var ft = FragmentManager.BeginTransaction();
					ft.Add(layout.Id, _fragment);
					ft.Commit();
				}

				// Static hook; the page activity created last becomes the target of review
				// requests.
				StoreReviewViewModel.StoreReview = this;
			}
			catch (Exception ex)
            {
				// Only the message is logged; the activity stays open with whatever was set up
				// before the failure.
				BaseViewModel.LogMessage("GenericActivity ex: " + ex.Message, LogVerbosity.ERROR);
			}
        }

        /// <summary>
        /// Pages are started with SingleTop, so a page asked for from this page arrives here; it
        /// opens in its own activity over this one, and back returns to this page.
        /// </summary>
        protected override void OnNewIntent(Intent intent)
        {
            // Intent still returns the intent that started this activity, because base.OnNewIntent
            // does not replace it.
            base.OnNewIntent(intent);
            // A request for a different page is relaunched without SingleTop so it gets its own
            // activity; a request for the same page is dropped.
            if (intent.GetStringExtra("fragmentName") != Intent.GetStringExtra("fragmentName"))
                StartActivity(intent.SetFlags(intent.Flags & ~ActivityFlags.SingleTop));
        }

        public override void OnBackPressed()
        {
            // The press is swallowed in four cases: UserChooserView while its login view is hidden
            // or IsHA is set; BookChooser while in front; AccessRequestView without a back button
            // while in front; AccountManagementViewClass while generation or another operation
            // runs.
            if (_fragment is Activities.SignIn.UserChooserView && (!(_fragment as Activities.SignIn.UserChooserView).IsLoginViewVisible || (_fragment as Activities.SignIn.UserChooserView).IsHA) ||
                _fragment is Activities.Books.BookChooser && !(_fragment as BaseView).IsPaused ||
                _fragment is Activities.Registration.AccessRequestView && !(_fragment as Activities.Registration.AccessRequestView).ShowBack && !(_fragment as BaseView).IsPaused ||
                _fragment is Activities.AccountManagement.AccountManagementViewClass && ((_fragment as Activities.AccountManagement.AccountManagementViewClass).IsGenerationInProcess || (_fragment as Activities.AccountManagement.AccountManagementViewClass)._inProcess))
                return;

            // The rest lets whichever fragment is in front handle back; any exception is swallowed
            // and falls through to the default handling at the end.
            try
            {
                // A paused host means another fragment is showing over it; the loop visits the
                // FragmentManager's fragments in order, and the first unpaused one that takes the
                // press ends the method.
                if (_fragment is Activities.AccountManagement.AccountManagementViewClass && (_fragment as Activities.AccountManagement.AccountManagementViewClass).IsPaused)
                {
                    foreach (Fragment f in _fragment.FragmentManager.Fragments)
                    {
                        if (f is Activities.AccountManagement.UserView)
                        {
                            // _isBackInProcess is raised around BtnBack_Click, so a nested back
                            // press that reaches the same view during the click is skipped; it is
                            // cleared once the call returns.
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
                        else if (f is Activities.Books.BookView && !(f as Activities.Books.BookView).IsPaused && (f as Activities.Books.BookView).CloseView()) return;
                        else if (f is Activities.Questions.QuestionView && !(f as Activities.Questions.QuestionView).IsPaused && (f as Activities.Questions.QuestionView).CloseView()) return;
                        else if (f is Activities.Books.CreativeTask.CreativeTaskView && !(f as Activities.Books.CreativeTask.CreativeTaskView).IsPaused && (f as Activities.Books.CreativeTask.CreativeTaskView).CloseView()) return;
                    }
                }
                // Same pattern for a paused BookChooser, but only BookView, QuestionView and
                // CreativeTaskView are offered the press.
                if (_fragment is Activities.Books.BookChooser && (_fragment as Activities.Books.BookChooser).IsPaused)
                {
                    foreach (Fragment f in _fragment.FragmentManager.Fragments)
                    {
                        if (f is Activities.Books.BookView && !(f as Activities.Books.BookView).IsPaused && (f as Activities.Books.BookView).CloseView()) return;
                        else if (f is Activities.Questions.QuestionView && !(f as Activities.Questions.QuestionView).IsPaused && (f as Activities.Questions.QuestionView).CloseView()) return;
                        else if (f is Activities.Books.CreativeTask.CreativeTaskView && !(f as Activities.Books.CreativeTask.CreativeTaskView).IsPaused && (f as Activities.Books.CreativeTask.CreativeTaskView).CloseView()) return;
                    }
                }
                // The same three view types are checked when AccountManagementView is the paused
                // host.
                if (_fragment is Activities.AccountManagement.AccountManagementView && (_fragment as Activities.AccountManagement.AccountManagementView).IsPaused)
                {
                    foreach (Fragment f in _fragment.FragmentManager.Fragments)
                    {
                        if (f is Activities.Books.BookView && !(f as Activities.Books.BookView).IsPaused && (f as Activities.Books.BookView).CloseView()) return;
                        else if (f is Activities.Questions.QuestionView && !(f as Activities.Questions.QuestionView).IsPaused && (f as Activities.Questions.QuestionView).CloseView()) return;
                        else if (f is Activities.Books.CreativeTask.CreativeTaskView && !(f as Activities.Books.CreativeTask.CreativeTaskView).IsPaused && (f as Activities.Books.CreativeTask.CreativeTaskView).CloseView()) return;
                    }
                }
                // The same again when UserView is the paused host.
                if (_fragment is Activities.AccountManagement.UserView && (_fragment as Activities.AccountManagement.UserView).IsPaused)
                {
                    foreach (Fragment f in _fragment.FragmentManager.Fragments)
                    {
                        if (f is Activities.Books.BookView && !(f as Activities.Books.BookView).IsPaused && (f as Activities.Books.BookView).CloseView()) return;
                        else if (f is Activities.Questions.QuestionView && !(f as Activities.Questions.QuestionView).IsPaused && (f as Activities.Questions.QuestionView).CloseView()) return;
                        else if (f is Activities.Books.CreativeTask.CreativeTaskView && !(f as Activities.Books.CreativeTask.CreativeTaskView).IsPaused && (f as Activities.Books.CreativeTask.CreativeTaskView).CloseView()) return;
                    }
                }
                // When the page itself is a closable view and CloseView returns true, back stops
                // here.
                if (_fragment is Activities.Books.BookView && (_fragment as Activities.Books.BookView).CloseView())
                    return;
                if (_fragment is Activities.Questions.QuestionView && (_fragment as Activities.Questions.QuestionView).CloseView())
                    return;
                if (_fragment is Activities.Books.CreativeTask.CreativeTaskView && (_fragment as Activities.Books.CreativeTask.CreativeTaskView).CloseView())
                    return;
            }
            catch
            {
            }

            // Reached when nothing took the press; in a single-page activity this normally
            // finishes it and returns to the previous activity.
            base.OnBackPressed();
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // A zero id, which the generator can produce, is not saved, so recreation draws a new
            // id and finds no restored fragment under it.
            if (_containerId != 0)
                outState.PutInt("containerId", _containerId);
        }

        protected override void OnDestroy()
        {
            // Paired with RegisterReceiver in OnCreate.
            UnregisterReceiver(_sr);
            base.OnDestroy();
        }

        public override bool DispatchTouchEvent(MotionEvent ev)
        {
            // Runs for every touch before dispatch, including touches that a child view consumes.
            BaseViewModel.Interact();
            return base.DispatchTouchEvent(ev);
        }

        public void FireSleepEvent()
        {
            LogWriter.LogMessage("App entering background state. GA");
            try
            {
                // Sleep is skipped only when a school is set, home access is active and that
                // school has its home-access password disabled; any other combination raises
                // GoToSleep.
                if (BaseViewModel.CurrentSchool == null || !HomeAccessViewModel.IsHAActive || !BaseViewModel.CurrentSchool.IsHAPasswordDisabled)
                    GoToSleep?.Invoke();
            }
            catch (Exception ex)
            {
                // Exceptions thrown by handlers are logged and not rethrown, so the receiver and
                // OnTrimMemory never see them.
                LogWriter.LogMessage("FireSleepEvent err: " + ex.Message);
            }
        }

		public override void OnTrimMemory([GeneratedEnum] TrimMemory level)
		{
			base.OnTrimMemory(level);
			// Levels from UiHidden upward (UiHidden, Background, Moderate, Complete) mean the UI
			// is no longer visible; the lower Running levels are ignored.
			if (level >= TrimMemory.UiHidden)
			{
				FireSleepEvent();
			}
		}

		public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
		{
			// Finds the BookView that may have asked for permissions, using the same host checks
			// as OnBackPressed; a later matching check overwrites bkView.
			Activities.Books.BookView bkView = null;
            if (_fragment is Activities.AccountManagement.AccountManagementViewClass && (_fragment as Activities.AccountManagement.AccountManagementViewClass).IsPaused)
            {
                // Takes the first BookView in the FragmentManager's list, paused or not.
                foreach (Fragment f in _fragment.FragmentManager.Fragments)
                {
                    if (f is Activities.Books.BookView)
                    {
						bkView = f as Activities.Books.BookView;
						break;
                    }
                }
            }
            if (_fragment is Activities.Books.BookChooser && (_fragment as Activities.Books.BookChooser).IsPaused)
            {
                foreach (Fragment f in _fragment.FragmentManager.Fragments)
                {
                    if (f is Activities.Books.BookView)
                    {
						bkView = f as Activities.Books.BookView;
						break;
                    }
                }
            }
            if (_fragment is Activities.AccountManagement.AccountManagementView && (_fragment as Activities.AccountManagement.AccountManagementView).IsPaused)
            {
                foreach (Fragment f in _fragment.FragmentManager.Fragments)
                {
                    if (f is Activities.Books.BookView)
                    {
						bkView = f as Activities.Books.BookView;
						break;
                    }
                }
            }
            if (_fragment is Activities.AccountManagement.UserView && (_fragment as Activities.AccountManagement.UserView).IsPaused)
            {
                foreach (Fragment f in _fragment.FragmentManager.Fragments)
                {
                    if (f is Activities.Books.BookView)
                    {
						bkView = f as Activities.Books.BookView;
						break;
                    }
                }
            }
            if (_fragment is Activities.Books.BookView)
            {
				bkView = _fragment as Activities.Books.BookView;
            }

			if(bkView != null)
            {
				// Only the two recording request kinds are handled; any other index leaves the
				// result unused and does not pass it to base.
				if(bkView._recordRightsReqIndex == BaseView.REQ_REC_PLAY || bkView._recordRightsReqIndex == BaseView.REQ_REC_UPDATE)
                {
					int recType = bkView._recordRightsReqIndex;
					// Cleared before acting, so a later permission result is not handled as the
					// same request again.
					bkView._recordRightsReqIndex = -1;

					// Every entry must be Granted; an empty grantResults array leaves result true.
					bool result = true;
					foreach (Permission p in grantResults)
					{
						if (p != Permission.Granted)
						{
							result = false;
							break;
						}
					}
					if (result)
					{
						// A play request starts recording; an update request clears the page
						// states instead.
						if (recType == BaseView.REQ_REC_PLAY)
							bkView.Recording(true);
						if (recType == BaseView.REQ_REC_UPDATE)
						{
							bkView.ClearPagesStates();
						}
					}
				}
            }
			else
				base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
		}


		/// <summary>
		/// Returns true as soon as the worker thread starts, not when the dialog is shown or
		/// answered; false only if creating or starting the thread throws.
		/// </summary>
		public bool RequestReview( int milliSecondsDelay = 0)
        {
			try
			{
				new System.Threading.Thread(new System.Threading.ThreadStart(() =>
				{
					// The delay runs on the worker thread, so the UI thread is not blocked while
					// waiting.
					System.Threading.Thread.Sleep(milliSecondsDelay);
					// Dialogs have to be built on the UI thread, so the dialog is posted back
					// after the wait.
					RunOnUiThread(() =>
					{
						// A finishing activity cannot host a new dialog window, so the prompt is
						// dropped if the activity is closing by then.
						if (this != null && !this.IsFinishing)
						{
							new AlertDialog.Builder(this)
															.SetPositiveButton(BaseViewModel.LocalizedString("baseVM_OKAlert"), (_s, _e) =>
															{
																// The market: scheme is tried first. If no app
																// resolves it, the web listing is tried; if neither
																// resolves, the button does nothing.
																Intent intent = new Intent(Intent.ActionView, global::Android.Net.Uri.Parse("market://details?id=" + PackageName)); 
																// NewDocument with MultipleTask opens the store in a
																// task of its own, and NoHistory keeps it off the
																// back stack once the user leaves it.
																intent.AddFlags(ActivityFlags.NoHistory | ActivityFlags.NewDocument | ActivityFlags.MultipleTask);
																if (intent.ResolveActivity(PackageManager) != null)
																{
																	StartActivity(intent);
																}
																else
																{
																	intent = new Intent(Intent.ActionView, global::Android.Net.Uri.Parse("https://play.google.com/store/apps/details?id=" + PackageName));
																	// The browser fallback uses NewTask and
																	// ResetTaskIfNeeded instead of the document flags.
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
