/*
 * Builds a side menu in code when the view is created, choosing its entries from the current
 * user's type, and sends each entry's taps to a handler that closes the flyout and opens another
 * screen. Labels come from localized strings, are uppercased, and are set again on each start
 * through UpdateLocalization. Icon buttons get their click handlers in RegisterEvents and lose
 * them in UnregisterEvents. Each entry's container layout gets its own click lambda at creation,
 * so a tap on the icon and a tap elsewhere in the entry reach the same handler. Every handler acts
 * only while Menu reports it is animated open, so Menu must be set before any tap arrives.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ViewModel;
using Common;
using Model;
using AndroidMenu;
using belveDex.Android.UIHelpers;
using Java.Util;
using Android.Net;
using Android.Graphics;
using Common.Enums;
using System.Diagnostics;
using Android.Graphics.Drawables;

namespace belveDex.Android.Activities.Menu
{
	/// <summary>
	/// Side menu fragment whose entries depend on the current user's type. A child gets profile and
	/// switch user; anyone else gets account, help, subscription or access, settings, progress and
	/// switch user.
	/// </summary>
	public class MenuView : BaseView
	{
		/// <summary>
		/// Icon buttons for each entry; only the ones for the branch taken in OnCreateView are
		/// created there, and the others keep whatever value they already held, which is null on a
		/// first build.
		/// </summary>
		ImageButton _btnProfile, _btnSwithUsers, _btnManage, _btnInfo, _btnSubs, _btnSettings;

		/// <summary>
		/// Labels paired with the icon buttons; UpdateLocalization rewrites each one that is not
		/// null.
		/// </summary>
		TextView tvProfile, tvSwithUsers, tvManage, tvInfo, tvSubs, tvSettings;

		/// <summary>
		/// Read by every click handler: AnimatedOpened gates the action, and setting Opened to
		/// false closes the flyout before the next screen starts.
		/// </summary>
		public FlyOutContainer Menu
		{
			get;
			set;
		}

		public BaseView BV
		{
			get;
			set;
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var v = base.OnCreateView(inflater, container, savedInstanceState);

			// Inflated with a null root, so layout params on the XML root are not applied; the
			// result is added to Layout at the end of this method.
			var menu = (LinearLayout)inflater.Inflate(Resource.Layout.menu_layout, null);
			var menuLayout = menu.FindViewById<LinearLayout>(Resource.Id.menuLayout);
			// Background comes from the theme; Color.ParseColor throws if the stored string is not
			// a colour it can parse.
			menuLayout.SetBackgroundColor(Color.ParseColor(BaseViewModel.GetColor(ThemesKeys.Sidebar_BGColor)));

			// One params object is shared by every entry container; weight 1 makes the entries
			// split the menu layout's free space equally.
			LinearLayout.LayoutParams lpTextView = new LinearLayout.LayoutParams(UIHelpers.LP.MW);
			lpTextView.Gravity = GravityFlags.Center;
			lpTextView.Weight = 1;
            
			// Icons are square, 53 times lu on each side, truncated to int.
			var lp = new LinearLayout.LayoutParams((int)(53 * lu),(int)(53 * lu));

			// Despite its name, this value is used as bottom padding on each icon: -10 times lu,
			// truncated to int.
			int paddingTop = -10;
			int textSize = 9;

            // A child gets two entries (profile, switch user); every other user type gets six
            // (account, help, subscription or access, settings, progress, switch user).
            if (BaseViewModel.CurrentUser.UserEnumType == UserType.Child)
            {
                var ll2 = new LinearLayout(Context);
                ll2.Orientation = Orientation.Vertical;
                ll2.SetGravity(GravityFlags.Center);

                tvProfile = new TextView(Context);
                tvProfile.SetTextColor(Color.White);
                tvProfile.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
                tvProfile.SetTextSize(global::Android.Util.ComplexUnitType.Sp, textSize);
                tvProfile.Gravity = GravityFlags.Top | GravityFlags.CenterHorizontal;
                tvProfile.Text = BaseViewModel.LocalizedString("sidebarVM_Profile").ToUpper();

                // CenterInside with adjusted bounds keeps the icon's aspect ratio; the transparent
                // background is later replaced by the focus highlight drawable.
                _btnProfile = new ImageButton(Context);
                _btnProfile.SetScaleType(ImageView.ScaleType.CenterInside);
                _btnProfile.SetAdjustViewBounds(true);
                _btnProfile.SetImageResource(Settings.User);
                _btnProfile.SetPadding(0, 0, 0, (int)(paddingTop * lu));
                _btnProfile.SetBackgroundColor(Color.Transparent);

                ll2.AddView(_btnProfile, lp);
                ll2.AddView(tvProfile);

                menuLayout.AddView(ll2, lpTextView);

                var ll3 = new LinearLayout(Context);
                ll3.Orientation = Orientation.Vertical;
                ll3.SetGravity(GravityFlags.Center);

                tvSwithUsers = new TextView(Context);
                tvSwithUsers.SetTextColor(Color.White);
                tvSwithUsers.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
                tvSwithUsers.SetTextSize(global::Android.Util.ComplexUnitType.Sp, textSize);
                tvSwithUsers.Gravity = GravityFlags.Top | GravityFlags.CenterHorizontal;
                tvSwithUsers.Text = BaseViewModel.LocalizedString("sidebarVM_swithchUser").ToUpper();

                _btnSwithUsers = new ImageButton(Context);
                _btnSwithUsers.SetScaleType(ImageView.ScaleType.CenterInside);
                _btnSwithUsers.SetAdjustViewBounds(true);
                _btnSwithUsers.SetImageResource(Settings.MenuSwichtUsers_Icon);
                _btnSwithUsers.SetPadding(0, 0, 0, (int)(paddingTop * lu));
                _btnSwithUsers.SetBackgroundColor(Color.Transparent);

                ll3.AddView(_btnSwithUsers, lp);
                ll3.AddView(tvSwithUsers);

                menuLayout.AddView(ll3, lpTextView);

                // The container lambdas pass null sender and args; the handlers ignore both.
                ll2.Click += (object s, EventArgs e) => UserSettings_Click(null, null);
                ll3.Click += (object s, EventArgs e) => SwitchAccount_Click(null, null);
            }
            else
            {
                var ll = new LinearLayout(Context);
                ll.Orientation = Orientation.Vertical;
                ll.SetGravity(GravityFlags.Center);

                tvManage = new TextView(Context);
                tvManage.SetTextColor(Color.White);
                tvManage.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
                tvManage.SetTextSize(global::Android.Util.ComplexUnitType.Sp, textSize);
                tvManage.Gravity = GravityFlags.Top | GravityFlags.CenterHorizontal;
                tvManage.Text = BaseViewModel.LocalizedString("sidebarVM_account").ToUpper();

                _btnManage = new ImageButton(Context);
                _btnManage.SetScaleType(ImageView.ScaleType.CenterInside);
                _btnManage.SetAdjustViewBounds(true);
                _btnManage.SetImageResource(Settings.MenuManagement_Icon);
                _btnManage.SetPadding(0, 0, 0, (int)(paddingTop * lu));
                _btnManage.SetBackgroundColor(Color.Transparent);

                ll.AddView(_btnManage, lp);
                ll.AddView(tvManage);

                menuLayout.AddView(ll, lpTextView);

                var ll4 = new LinearLayout(Context);
                ll4.Orientation = Orientation.Vertical;
                ll4.SetGravity(GravityFlags.Center);

                tvInfo = new TextView(Context);
                tvInfo.SetTextColor(Color.White);
                tvInfo.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
                tvInfo.SetTextSize(global::Android.Util.ComplexUnitType.Sp, textSize);
                tvInfo.Gravity = GravityFlags.Top | GravityFlags.CenterHorizontal;
                tvInfo.Text = BaseViewModel.LocalizedString("sidebarVM_Faqs").ToUpper();

                _btnInfo = new ImageButton(Context);
                _btnInfo.SetScaleType(ImageView.ScaleType.CenterInside);
                _btnInfo.SetAdjustViewBounds(true);
                _btnInfo.SetImageResource(Settings.MenuInfo_Icon);
                _btnInfo.SetPadding(0, 0, 0, (int)(paddingTop * lu));
                _btnInfo.SetBackgroundColor(Color.Transparent);

                ll4.AddView(_btnInfo, lp);
                ll4.AddView(tvInfo);

                menuLayout.AddView(ll4, lpTextView);

                var ll5 = new LinearLayout(Context);
                ll5.Orientation = Orientation.Vertical;
                ll5.SetGravity(GravityFlags.Center);

                tvSubs = new TextView(Context);
                tvSubs.SetTextColor(Color.White);
                tvSubs.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
                tvSubs.SetTextSize(global::Android.Util.ComplexUnitType.Sp, textSize);
                tvSubs.Gravity = GravityFlags.Top | GravityFlags.CenterHorizontal;
                // The label depends on the user's partner ID. For example, PartnerID 5 shows the
                // access label, while 0 or 1001 shows the subscription label. UpdateLocalization
                // applies the same rule.
                tvSubs.Text = BaseViewModel.CurrentUser != null && (BaseViewModel.CurrentUser as BelveDexUser).PartnerID > 0 && (BaseViewModel.CurrentUser as BelveDexUser).PartnerID != 1001 ? BaseViewModel.LocalizedString("sidebarVM_Access").ToUpper() : BaseViewModel.LocalizedString("sidebarVM_Subs").ToUpper();

                _btnSubs = new ImageButton(Context);
                _btnSubs.SetScaleType(ImageView.ScaleType.CenterInside);
                _btnSubs.SetAdjustViewBounds(true);
                _btnSubs.SetImageResource(Settings.MenuSubs_Icon);
                _btnSubs.SetPadding(0, 0, 0, (int)(paddingTop * lu));
                _btnSubs.SetBackgroundColor(Color.Transparent);

                ll5.AddView(_btnSubs, lp);
                // Unlike the other labels, this one is added with explicit layout params.
                ll5.AddView(tvSubs, UIHelpers.LP.MW);

                menuLayout.AddView(ll5, lpTextView);

                var ll6 = new LinearLayout(Context);
                ll6.Orientation = Orientation.Vertical;
                ll6.SetGravity(GravityFlags.Center);

                tvSettings = new TextView(Context);
                tvSettings.SetTextColor(Color.White);
                tvSettings.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
                tvSettings.SetTextSize(global::Android.Util.ComplexUnitType.Sp, textSize);
                tvSettings.Gravity = GravityFlags.Top | GravityFlags.CenterHorizontal;
                tvSettings.Text = BaseViewModel.LocalizedString("sidebarVM_Settings").ToUpper();

                _btnSettings = new ImageButton(Context);
                _btnSettings.SetScaleType(ImageView.ScaleType.CenterInside);
                _btnSettings.SetAdjustViewBounds(true);
                _btnSettings.SetImageResource(Settings.MenuSettings_Icon);
                _btnSettings.SetPadding(0, 0, 0, (int)(paddingTop * lu));
                _btnSettings.SetBackgroundColor(Color.Transparent);

                ll6.AddView(_btnSettings, lp);
                ll6.AddView(tvSettings);

                menuLayout.AddView(ll6, lpTextView);

                // The signed-in user's progress report (children sign out with the menu button).
                var llProgress = new LinearLayout(Context) { Orientation = Orientation.Vertical };
                // The progress entry has no icon and keeps the default typeface. Its label is
                // local, so UpdateLocalization does not rewrite it.
                llProgress.SetGravity(GravityFlags.Center);
                var tvProgress = new TextView(Context) { Text = BaseViewModel.LocalizedString("userVM_Progress").ToUpper(), Gravity = GravityFlags.Top | GravityFlags.CenterHorizontal };
                tvProgress.SetTextColor(Color.White);
                tvProgress.SetTextSize(global::Android.Util.ComplexUnitType.Sp, textSize);
                llProgress.AddView(tvProgress);
                // Bound directly rather than through a lambda, and never touched by RegisterEvents
                // or UnregisterEvents.
                llProgress.Click += ChildProgress_Click;
                menuLayout.AddView(llProgress, lpTextView);

                var llSW = new LinearLayout(Context);
                llSW.Orientation = Orientation.Vertical;
                llSW.SetGravity(GravityFlags.Center);

                // This reassigns the same field as the child branch, so UpdateLocalization
                // refreshes whichever switch-user label was built last.
                tvSwithUsers = new TextView(Context);
                tvSwithUsers.SetTextColor(Color.White);
                tvSwithUsers.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
                tvSwithUsers.SetTextSize(global::Android.Util.ComplexUnitType.Sp, textSize);
                tvSwithUsers.Gravity = GravityFlags.Top | GravityFlags.CenterHorizontal;
                tvSwithUsers.Text = BaseViewModel.LocalizedString("sidebarVM_swithchUser").ToUpper();

                _btnSwithUsers = new ImageButton(Context);
                _btnSwithUsers.SetScaleType(ImageView.ScaleType.CenterInside);
                _btnSwithUsers.SetAdjustViewBounds(true);
                _btnSwithUsers.SetImageResource(Settings.MenuSwichtUsers_Icon);
                _btnSwithUsers.SetPadding(0, 0, 0, (int)(paddingTop * lu));
                _btnSwithUsers.SetBackgroundColor(Color.Transparent);

                llSW.AddView(_btnSwithUsers, lp);
                llSW.AddView(tvSwithUsers);

                menuLayout.AddView(llSW, lpTextView);

                // These container clicks stay attached for the life of the views; only the icon
                // button handlers are added and removed by the register pair.
                ll.Click += (object s, EventArgs e) => AccountManagement_Click(null, null);
                ll4.Click += (object s, EventArgs e) => Information_Click(null, null);
                ll5.Click += (object s, EventArgs e) => SubscriptionChooser_Click(null, null);
                ll6.Click += (object s, EventArgs e) => Settings_Click(null, null);

                llSW.Click += (object s, EventArgs e) => SwitchAccount_Click(null, null);
            }

            // Null checks skip buttons that the chosen branch did not build. Each check subscribes
            // a fresh lambda, so building the view again adds more.
            if (_btnManage != null)
                _btnManage.FocusChange += (s, e) => OnFocusChange(_btnManage, e.HasFocus);
            if (_btnProfile != null)
                _btnProfile.FocusChange += (s, e) => OnFocusChange(_btnProfile, e.HasFocus);
            if (_btnSwithUsers != null)
                _btnSwithUsers.FocusChange += (s, e) => OnFocusChange(_btnSwithUsers, e.HasFocus);
            if (_btnManage != null)
                _btnManage.FocusChange += (s, e) => OnFocusChange(_btnManage, e.HasFocus);
            if (_btnInfo != null)
                _btnInfo.FocusChange += (s, e) => OnFocusChange(_btnInfo, e.HasFocus);
            if (_btnSubs != null)
                _btnSubs.FocusChange += (s, e) => OnFocusChange(_btnSubs, e.HasFocus);
            if (_btnSettings != null)
                _btnSettings.FocusChange += (s, e) => OnFocusChange(_btnSettings, e.HasFocus);

            // The built menu goes into Layout, while the method returns the view produced by the
            // base call.
            Layout.AddView(menu);
			
			return v;
		}

        // highlight btn on focus change
        private void OnFocusChange(ImageView btn, bool bHasFocus)
        {
            // A new drawable is made on every focus change and replaces the button's background.
            var sd = new GradientDrawable();

            var colorBorder = Color.DarkOrange;
            // With focus, the border alpha is 60 of 255 and the fill alpha is 30, giving a faint
            // orange outline on a pale fill. Without focus, both alphas are 0, so the button looks
            // as it did before any highlight.
            colorBorder.A = (byte)(bHasFocus ? 60 : 0);
            sd.SetCornerRadius(5 * lu);
            sd.SetStroke((int)(2 * lu), colorBorder);
            var colorBG = Color.Bisque;
            colorBG.A = (byte)(bHasFocus ? 30 : 0);
            sd.SetColor(colorBG);

            btn.Background = sd;
        }

        /// <summary>
        /// Uses the same user-type test as OnCreateView to decide which buttons get handlers, but
        /// also checks that CurrentUser is not null first. Any exception during wiring is caught
        /// and ignored.
        /// </summary>
        protected override void RegisterEvents()
		{
			try
			{
                if(BaseViewModel.CurrentUser != null && BaseViewModel.CurrentUser.UserEnumType == UserType.Child)
                {
                    if (_btnProfile != null)
                        _btnProfile.Click += UserSettings_Click;
                    if (_btnSwithUsers != null)
                        _btnSwithUsers.Click += SwitchAccount_Click;
                }
                else
                {
                    if (_btnManage != null)
                        _btnManage.Click += AccountManagement_Click;
                    if (_btnInfo != null)
                        _btnInfo.Click += Information_Click;
                    if (_btnSubs != null)
                        _btnSubs.Click += SubscriptionChooser_Click;
                    if (_btnSettings != null)
                        _btnSettings.Click += Settings_Click;
                    if (_btnSwithUsers != null)
                        _btnSwithUsers.Click += SwitchAccount_Click;
                }
            }
			catch (Exception)
			{

			}
		}

		/// <summary>
		/// Must take the same branch that RegisterEvents took so that the handlers removed are the
		/// ones that were added. The branch is decided from the current user at the time of the
		/// call.
		/// </summary>
		protected override void UnregisterEvents()
		{
			try
			{
				if (BaseViewModel.CurrentUser != null && BaseViewModel.CurrentUser.UserEnumType == UserType.Child)
				{
					if (_btnProfile != null)
						_btnProfile.Click -= UserSettings_Click;
					if (_btnSwithUsers != null)
						_btnSwithUsers.Click -= SwitchAccount_Click;
				}
				else
				{
                    if (_btnManage != null)
                        _btnManage.Click -= AccountManagement_Click;
					if (_btnInfo != null)
						_btnInfo.Click -= Information_Click;
					if (_btnSubs != null)
						_btnSubs.Click -= SubscriptionChooser_Click;
                    if (_btnSettings != null)
                        _btnSettings.Click -= Settings_Click;
                    if (_btnSwithUsers != null)
                        _btnSwithUsers.Click -= SwitchAccount_Click;
                }
			}
			catch (Exception)
			{

			}
		}

        public override void OnStart()
        {
            base.OnStart();
            // Labels are rewritten on every start, so text picks up a language change made while
            // the menu was not visible.
            UpdateLocalization();
        }

        /// <summary>
        /// Only fields that were built are touched; the subscription label is recomputed with the
        /// partner-ID rule used at creation.
        /// </summary>
        public void UpdateLocalization()
		{
            if (tvProfile != null)
                tvProfile.Text = BaseViewModel.LocalizedString("sidebarVM_Profile").ToUpper();
            if (tvSwithUsers != null)
                tvSwithUsers.Text = BaseViewModel.LocalizedString("sidebarVM_swithchUser").ToUpper();
            if (tvManage != null)
                tvManage.Text = BaseViewModel.LocalizedString("sidebarVM_account").ToUpper();
            if (tvInfo != null)
                tvInfo.Text = BaseViewModel.LocalizedString("sidebarVM_Faqs").ToUpper();
            if (tvSubs != null)
                tvSubs.Text = BaseViewModel.CurrentUser != null && (BaseViewModel.CurrentUser as BelveDexUser).PartnerID > 0 && (BaseViewModel.CurrentUser as BelveDexUser).PartnerID != 1001 ? BaseViewModel.LocalizedString("sidebarVM_Access").ToUpper() : BaseViewModel.LocalizedString("sidebarVM_Subs").ToUpper();
            if (tvSettings != null)
                tvSettings.Text = BaseViewModel.LocalizedString("sidebarVM_Settings").ToUpper();
		}

		/// <summary>
		/// All handlers share this pattern: if the menu is not animated open, the tap does nothing;
		/// otherwise the menu closes first and then the screen starts.
		/// </summary>
		void SubscriptionChooser_Click(object sender, EventArgs e)
		{
			if (Menu.AnimatedOpened)
			{
				Menu.Opened = false;

				var intent = new Intent(Activity, typeof(belveDex.Android.Activities.Subscriptions.SubChooserView));
				StartActivity(intent);
			}

		}

		void Information_Click(object sender, EventArgs e)
		{
			if (Menu.AnimatedOpened)
			{
				Menu.Opened = false;

				var intent = new Intent(Activity, typeof(belveDex.Android.Activities.Subscriptions.InformationView));
                // Passes "1" under the info-home key to the information screen.
                intent.PutExtra(belveDex.Android.Activities.Subscriptions.InformationView.PARAM_INFO_HOME, "1");
                intent.AddFlags(ActivityFlags.NoAnimation);
				StartActivity(intent);
			}
		}

		void AccountManagement_Click(object sender, EventArgs e)
		{
			if (Menu.AnimatedOpened)
			{
				Menu.Opened = false;

                // Chooses one of three account screens. A current school wins; otherwise a
                // positive partner ID opens the partner view; otherwise the private view opens.
                // For example, no school and PartnerID 0 leads to the private view without
                // animation.
                if (BaseViewModel.CurrentSchool != null)
                {
                    StartFragmentActivity<belveDex.Android.Activities.AccountManagement.AccountManagementViewClass>();
                }
                else
                {
                    // Casts CurrentUser to BelveDexUser to read the partner ID.
                    if ((BaseViewModel.CurrentUser as BelveDexUser).PartnerID > 0)
                    {
                        StartFragmentActivity<AccountManagement.AccountManagementView>();
                    }
                    else
                    {
                        var intent = new Intent(Activity, typeof(belveDex.Android.Activities.AccountManagement.AccountManagementPrivateView));
                        intent.AddFlags(ActivityFlags.NoAnimation);
                        StartActivity(intent);
                    }
                }
			}
		}

		void SwitchAccount_Click(object sender, EventArgs e)
		{
			if (Menu.AnimatedOpened)
			{
				Menu.Opened = false;

				// Hands sign-in to the main activity with four false flags and the switch
				// response.
				MainActivity.Self.AttemptSignIn(false, false, false, false, StartResponse.Switch);
			}
		}

		void UserSettings_Click(object sender, EventArgs e)
		{
			if (Menu.AnimatedOpened)
			{
				Menu.Opened = false;

				// The user view is configured with the child type and the current user before its
				// activity is started.
				AccountManagement.UserView.SetUserView(UserType.Child, BaseViewModel.CurrentUser);
				StartFragmentActivity<AccountManagement.UserView>();
			}
		}

        void Settings_Click(object sender, EventArgs e)
        {
            if (Menu.AnimatedOpened)
            {
                Menu.Opened = false;
                var intent = new Intent(Activity, typeof(belveDex.Android.Activities.UserSettings.SettingsView));
                intent.AddFlags(ActivityFlags.NoAnimation);
                StartActivity(intent);
            }
        }

        /// <summary>
        /// Despite the name, only the non-child branch wires this handler; it reports on the
        /// signed-in user.
        /// </summary>
        void ChildProgress_Click(object sender, EventArgs e)
		{
			if (Menu.AnimatedOpened)
			{
				Menu.Opened = false;
				// Sets the shared selected view model before the report view starts, so the report
				// opens on the current user's view model.
				BaseView.SelectedUserVM = BaseViewModel.CurrentUserViewModel;
				StartFragmentActivity<belveDex.Android.Activities.Reports.ReportView>();
			}
		}
	}
}
