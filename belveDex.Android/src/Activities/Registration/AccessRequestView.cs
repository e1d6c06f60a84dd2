/*
 * Builds, in code, the screen for an adult waiting on school access, and turns its three buttons
 * into account changes. OnCreate reads the showback extra and lays out the views. RegisterEvents
 * dereferences the button fields, so it needs OnCreate to have run first. Refresh and Private both
 * hand a function to SetAccount, which runs it behind a loading overlay and signs in only on
 * Success.
 */
using System;
using System.Linq;
using System.Threading;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using belveDex.Android.UIHelpers;
using Common;
using Common.Enums;
using ViewModel;

namespace belveDex.Android.Activities.Registration
{
    /// <summary>
    /// Shown while a school has still to grant the signed-in adult access. Refresh asks the server
    /// for the adult's accounts again and signs in once a school account is operational; the adult
    /// can also go on with a private account. Back is allowed only when the "showback" extra is "1".
    /// </summary>
    public class AccessRequestView : BaseView
    {
        public bool ShowBack { get; set; }

        private Button _btnRefresh;
        private Button _btnPrivate;
        private Button _btnBack;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Any other value, including a missing extra (null), leaves ShowBack false.
            ShowBack = Activity.Intent.GetStringExtra("showback") == "1";

            var root = new LinearLayout(Context) { Orientation = Orientation.Vertical, Background = Gradient(null, null) };
            root.SetGravity(GravityFlags.Center);
            root.SetPadding((int)(40 * lu), (int)(20 * lu), (int)(40 * lu), (int)(20 * lu));

            var title = new TextView(Context) { Text = BaseViewModel.LocalizedString("accessRequestVM_Title"), Gravity = GravityFlags.Center };
            title.SetTextColor(global::Android.Graphics.Color.White);
            title.SetTextSize(global::Android.Util.ComplexUnitType.Sp, 24);
            root.AddView(title, LP.MW);

            var content = new TextView(Context) { Text = BaseViewModel.LocalizedString("accessRequestVM_Content"), Gravity = GravityFlags.Center };
            content.SetTextColor(global::Android.Graphics.Color.White);
            root.AddView(content, LP.MW);

            _btnRefresh = new Button(Context) { Text = BaseViewModel.LocalizedString("accessRequestVM_Refresh") };
            root.AddView(_btnRefresh, LP.MW);
            _btnPrivate = new Button(Context) { Text = BaseViewModel.LocalizedString("accessRequestVM_LoginAsPrivate") };
            root.AddView(_btnPrivate, LP.MW);
            // Gone rather than Invisible, so the hidden button takes no space in the vertical
            // layout.
            _btnBack = new Button(Context) { Text = BaseViewModel.LocalizedString("baseVM_cancelalert"), Visibility = ShowBack ? ViewStates.Visible : ViewStates.Gone };
            root.AddView(_btnBack, LP.MW);

            Layout.AddView(root, LP.MM);
        }

        protected override void RegisterEvents()
        {
            // Every handler added here is removed in UnregisterEvents. Keep the two matched, or a
            // repeated registration would fire a click twice.
            _btnRefresh.Click += BtnRefresh_Click;
            _btnPrivate.Click += BtnPrivate_Click;
            _btnBack.Click += BtnBack_Click;
        }

        protected override void UnregisterEvents()
        {
            _btnRefresh.Click -= BtnRefresh_Click;
            _btnPrivate.Click -= BtnPrivate_Click;
            _btnBack.Click -= BtnBack_Click;
        }

        private void BtnRefresh_Click(object sender, EventArgs e)
        {
            // When CheckReachability returns false, the click stops before any overlay is shown.
            if (!CheckReachability())
                return;
            SetAccount(() =>
            {
                // Takes the first reloaded account with a positive SchoolID and FullyOperational
                // status. An account with SchoolID 0, or a school account at another status, is
                // skipped.
                var account = new AccountSelectViewModel(1920, 1080, 100, 100).ReloadAccounts()
                    .FirstOrDefault(a => a.SchoolID > 0 && a.Status == (int)SchoolUserStatus.FullyOperational);
                // No match maps to NonSpecificFailure, so the overlay closes and the screen stays
                // without signing in.
                return account == null ? SetAccountResult.NonSpecificFailure : BaseViewModel.SetSchoolAccount(account);
            });
        }

        private void BtnPrivate_Click(object sender, EventArgs e)
        {
            // Null in place of an account is the private choice. Its result takes the same overlay
            // and sign-in path as Refresh.
            SetAccount(() => BaseViewModel.SetSchoolAccount(null));
        }

        private void BtnBack_Click(object sender, EventArgs e)
        {
            Activity.OnBackPressed();
        }

        /// <summary>
        /// Runs the account change on a worker thread; success signs in, anything else leaves the
        /// request open.
        /// </summary>
        private void SetAccount(Func<SetAccountResult> setAccount)
        {
            ShowLoadingOverlay();
            new Thread(() =>
            {
                // Defaulting to failure lets a throwing function still reach the UI step, so the
                // overlay is hidden anyway.
                var result = SetAccountResult.NonSpecificFailure;
                try
                {
                    result = setAccount();
                }
                catch (Exception ex)
                {
                    // Only the message is logged; the user sees just the overlay closing.
                    BaseViewModel.LogMessage("AccessRequestView ex: " + ex.Message);
                }
                // Overlay and sign-in changes touch views, so they run back on the UI thread.
                Activity.RunOnUiThread(() =>
                {
                    HideLoadingOverlay();
                    if (result == SetAccountResult.Success)
                        MainActivity.Self.SignIn(Activity);
                });
            }).Start();
        }
    }
}
