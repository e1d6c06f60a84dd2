/*
 * Shared base for the app's activities. On creation each one hands itself to the Android store
 * object and becomes the target for store-review requests, and while in the foreground it listens
 * for the view model's inactivity sign-out event. It reports every touch to the view model and
 * blocks Back on two screens. It also offers helpers for dialogs, the keyboard, fonts, a titled
 * column, a delayed loading indicator, intent-based fragment hosts and a rate-the-app prompt.
 * Subclasses hook their own events through RegisterEvents and UnregisterEvents, which OnResume and
 * OnPause call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using belveDex.Android.Activities.AccountManagement;
using belveDex.Android.Activities.Registration;
using belveDex.Android.Extensions;
using belveDex.Android.UIHelpers;
using Java.Util;
using StoreAndroid;
using ViewModel;
using static Android.Views.ViewTreeObserver;
using Common;


namespace belveDex.Android.Activities
{
    public class BaseActivity : Activity, IStoreReview
    {
        /// <summary>
        /// One instance is shared by every BaseActivity. The Reachability property creates it
        /// lazily with the first activity that reads it, and it is separate from the static one in
        /// BaseView.
        /// </summary>
        static Reachability _reachability = null;
        

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);

                // Android requires RequestFeature before any content is added, so it stays right
                // after base.OnCreate.
                Window.RequestFeature(WindowFeatures.NoTitle);

                // The most recently created activity becomes the one the Android store object and
                // StoreReviewViewModel work with. Any exception in these steps is caught and
                // discarded, so the steps after a failing one don't run.
                if (BaseViewModel.AppStore != null && BaseViewModel.AppStore is StoreAndroid.StoreAndroid)
                {
                    (BaseViewModel.AppStore as StoreAndroid.StoreAndroid).SetActivity(this);
                }

                StoreReviewViewModel.StoreReview = this;
            }
            catch (System.Exception) { }
        }

        public Reachability Reachability
        {
            get
            {
                if (_reachability == null)
                    _reachability = new Reachability(this);

                return _reachability;
            }
        }

        protected void PresentConnectionWarning()
        {
            var _mbox = new AlertDialog.Builder(this).Create();
            _mbox.SetButton("OK", (_e, _a) => { });
            _mbox.SetTitle(BaseViewModel.StrConnectionWarning);
            _mbox.Show();
        }

        public override bool DispatchTouchEvent(MotionEvent ev)
        {
            // Each touch is reported to the view model before normal dispatch, so touches that
            // child views consume are reported too.
            BaseViewModel.Interact();
            return base.DispatchTouchEvent(ev);
        }

       public override void OnBackPressed()
        {
            // Back is ignored on the confirmation-code screen once a school with a positive ID is
            // selected, and always on the private account-management screen. Everywhere else the
            // default back handling runs.
            if (this is ConfirmationCodeView && BaseViewModel.CurrentSchool != null && BaseViewModel.CurrentSchool.ID > 0)
            {
                return;

            }
            if (this is AccountManagementPrivateView)
            {
                return;
            }

            base.OnBackPressed();
        }

        #region lifecycle
        protected override void OnResume()
        {
            base.OnResume();
            // This subscribe and the unsubscribe in OnPause keep only the foreground activity on
            // the static InactiveSignout event. They must stay paired, or the handler is added
            // twice and runs twice.
            RegisterEvents();
            BaseViewModel.InactiveSignout += BaseViewModel_InactiveSignout;
        }

        protected override void OnPause()
        {
            UnregisterEvents();
            BaseViewModel.InactiveSignout -= BaseViewModel_InactiveSignout;
            base.OnPause();
        }

        private void BaseViewModel_InactiveSignout()
        {
            // RunOnUiThread moves the sign-in flow onto the UI thread, whichever thread raised the
            // event.
            RunOnUiThread(() =>
            {
                // If HomeAccess is active and IsKeepInLogin is off, the user is logged out and
                // sent to parent sign-in. If HomeAccess is active and IsKeepInLogin is on, nothing
                // happens. Without HomeAccess, plain sign-in is attempted.
                if (HomeAccessViewModel.IsHAActive && !Settings.LoginSettings.IsKeepInLogin)
                {
                    Settings.Logout2();
                    MainActivity.Self.AttemptSignIn(false, false, false, true, StartResponse.ParentSignIn);
                }
                else if (!HomeAccessViewModel.IsHAActive)
                {
                    MainActivity.Self.AttemptSignIn();
                }
            });
        }
        #endregion

        protected virtual void RegisterEvents()
        {
        }

        protected virtual void UnregisterEvents()
        {
        }


        protected void HideKeyboard()
        {
            // Without a focused view there is no window token to pass, so nothing is hidden.
            if (CurrentFocus == null)
                return;

            var inputManager = (global::Android.Views.InputMethods.InputMethodManager)GetSystemService(InputMethodService);
            inputManager.HideSoftInputFromWindow(CurrentFocus.WindowToken, global::Android.Views.InputMethods.HideSoftInputFlags.None);
        }

        protected Typeface GetTypeface(string typefaceName)
        {
            return Typeface.CreateFromAsset(Assets, typefaceName);
        }

        protected string LocalizedString(string key)
        {
            return BaseViewModel.LocalizedString(key);
        }

        /// <summary>
        /// The blue, centred column of the sign-in and registration screens, headed by its title.
        /// </summary>
        protected global::Android.Widget.LinearLayout TitledColumn(string title)
        {
            var dp = new Dp(ApplicationContext, 1f);
            var root = new global::Android.Widget.LinearLayout(this) { Orientation = global::Android.Widget.Orientation.Vertical };
            root.SetGravity(GravityFlags.Center);
            root.SetBackgroundColor(Resource.Color.BelvedexBlue.ToColor(this));
            // The padding is 40 horizontally and 20 vertically, each multiplied by dp and
            // truncated to int.
            root.SetPadding((int)(40 * dp), (int)(20 * dp), (int)(40 * dp), (int)(20 * dp));
            var titleView = new global::Android.Widget.TextView(this) { Text = title, Gravity = GravityFlags.Center };
            titleView.SetTextColor(Color.White);
            titleView.SetTextSize(global::Android.Util.ComplexUnitType.Sp, 24);
            root.AddView(titleView, LP.MW);
            return root;
        }

        /// <summary>
        /// Loading starts first and then races a delay. A load that finishes within the delay
        /// returns without ever calling the indicator actions; otherwise the indicator shows until
        /// the load ends. Example with the default 800 ms: a 300 ms load never shows it, while a 2
        /// s load shows it from 800 ms to 2 s.
        /// </summary>
        protected async Task<T> RunActionWithLoadingIndicatorAsync<T>(
       Func<Task<T>> loadingAction,
       Action showIndicatorAction,
       Action hideIndicatorAction,
       int delayInMilliseconds = 800)
        {
            var loadingTask = loadingAction.Invoke();
            var delayTask = Task.Delay(delayInMilliseconds);

            var completedTask = await Task.WhenAny(loadingTask, delayTask);

            if (completedTask == delayTask)
            {
                showIndicatorAction();
                // If loadingTask throws here, hideIndicatorAction still runs.
                try
                {
                    return await loadingTask;
                }
                finally
                {
                    hideIndicatorAction();
                }
            }

            // Loading finished first, so its result or exception passes straight through with no
            // indicator calls.
            return await loadingTask;
        }


        public void StartFragmentActivity<TFragment>(bool noHistory = false, BaseView.enViews parrentView=BaseView.enViews.None) where TFragment : Fragment
        {
            // Fragment types whose full name ends in ".UserView" are hosted by GenericActivityP,
            // and all others by GenericActivity. The host gets the fragment's full type name and
            // the parent view's enum name as extras. Unlike the overload below, this one adds no
            // SingleTop flag.
            var intent = new Intent(this, typeof(TFragment).FullName.EndsWith(".UserView") ? typeof(GenericActivityP) : typeof(GenericActivity));
            intent.PutExtra("fragmentName", typeof(TFragment).FullName);
            intent.PutExtra("Parrent", parrentView.ToString());
            if (noHistory)
                intent.AddFlags(ActivityFlags.NoHistory);
            StartActivity(intent);
        }
        public void StartFragmentActivity<TFragment>(Dictionary<string, string> parameters, bool noHistory = false, BaseView.enViews parrentView = BaseView.enViews.None) where TFragment : Fragment
        {
            var intent = new Intent(this, typeof(TFragment).FullName.EndsWith(".UserView") ? typeof(GenericActivityP) : typeof(GenericActivity));
            intent.PutExtra("fragmentName", typeof(TFragment).FullName);
            intent.PutExtra("Parrent", parrentView.ToString());
            // Caller parameters are added after the fixed extras, so a key named "fragmentName" or
            // "Parrent" replaces them.
            if (parameters.Any())
            {
                foreach (var p in parameters)
                    intent.PutExtra(p.Key, p.Value);
            }
            if (noHistory)
                intent.AddFlags(ActivityFlags.NoHistory);
            intent.AddFlags(ActivityFlags.SingleTop);
            StartActivity(intent);
        }



        /// <summary>
        /// Returns true as soon as the background thread starts, before the dialog appears, and
        /// false only if creating or starting the thread throws. The thread sleeps for the given
        /// delay and then posts the dialog to the UI thread.
        /// </summary>
        public bool RequestReview(int milliSecondsDelay = 0)
        {
            try
            {
                var t = new System.Threading.Thread(() =>
                {
                    System.Threading.Thread.Sleep(milliSecondsDelay);

                        this.RunOnUiThread(() =>
                        {
                        // The dialog is skipped if the activity is finishing by the time the delay
                        // ends.
                        if (this != null && !this.IsFinishing)
                        {

                            new global::Android.App.AlertDialog.Builder(this)
                            .SetPositiveButton(LocalizedString("baseVM_OKAlert"), (_s, _e) =>
                            {
                                // OK first tries the Play Store app through the market URI. If no
                                // app resolves it, the store web page is tried, and if neither
                                // resolves, OK does nothing.
                                var market = new Intent(Intent.ActionView, global::Android.Net.Uri.Parse("market://details?id=" + PackageName));
                                market.AddFlags(ActivityFlags.NoHistory | ActivityFlags.MultipleTask | ActivityFlags.NewDocument);
                                if (market.ResolveActivity(PackageManager) != null)
                                {
                                    StartActivity(market);
                                }
                                else
                                {
                                    var browser = new Intent(Intent.ActionView, global::Android.Net.Uri.Parse("https://play.google.com/store/apps/details?id=" + PackageName));
                                    browser.AddFlags(ActivityFlags.NewTask | ActivityFlags.ResetTaskIfNeeded);
                                    if (browser.ResolveActivity(PackageManager) != null)
                                    {
                                        //Google Play browser activity seems to exist, let's try to open it
                                        StartActivity(browser);
                                    }
                                }
                            })
                            .SetNegativeButton(LocalizedString("baseVM_cancelalert"), (_s, _e) => { })
                            .SetTitle(LocalizedString("baseVM_RateDlgTitle"))
                            .SetMessage(LocalizedString("baseVM_RateDlgMessage"))
                            .Show();
                        }
                    });

                });
                t.Start();
                return true;
            }
            catch { }
            return false;
        }

    }
}
