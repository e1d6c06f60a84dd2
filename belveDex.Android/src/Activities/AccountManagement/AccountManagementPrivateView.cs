/*
 * Builds a parent's account screen in code: a header, a button with the parent's name, a children
 * heading with an add button, and a scrolling list of children. OnCreate only lays out views.
 * OnResume refreshes the name, reloads the children on a worker thread, and offers a subscription
 * for a child just created. Adding a child and opening any profile both go through UserView's
 * static SetUserView, and then a fragment activity is started. A subscription offer runs through
 * ConfirmDlg, and its request code (1 buy, 2 allocate) tells OnActivityResult which screen to open
 * with the parameter the dialog hands back.
 */
using System;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using belveDex.Android.Activities.AccountManagement.Controls;
using belveDex.Android.Activities.Books;
using belveDex.Android.Activities.SignIn;
using belveDex.Android.Extensions;
using belveDex.Android.UIHelpers;
using Common;
using Common.Enums;
using Model;
using ViewModel;

namespace belveDex.Android.Activities.AccountManagement
{
    /// <summary>
    /// A parent's (private) account: the parent's own profile and the children, each opened in
    /// UserView, and a child added. The books button goes back to the book chooser, or opens it
    /// after a sign-in; the settings button opens SettingsView. Back does nothing here (BaseActivity).
    /// </summary>
    [Activity(Label = "AccountManagementPrivateView", ScreenOrientation = ScreenOrientation.Sensor, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class AccountManagementPrivateView : BaseActivity
    {
        /// <summary>
        /// Intent extra keys. Each is read by comparing the extra with the string "1", so any other
        /// value or a missing extra counts as off.
        /// </summary>
        public static string PARAM_CREATECHILD = "CREATECHILD";
        public static string PARAM_ISFIRST_SIGN = "ISFIRST_SIGN";
        public static string PARAM_IS_BACK = "IS_BACK";
        public static string PARAM_ISFIRST_RUN = "ISFIRST_RUN";

        /// <summary>
        /// The child just created in UserView; its subscription is offered when this screen shows
        /// again.
        /// </summary>
        public IBelvedexUser SelectedUser { get; set; }

        /// <summary>
        /// Created in OnCreate with fixed figures, where AccountManagementViewClass passes the
        /// measured screen size; it is reused by every reload.
        /// </summary>
        private ChildrenViewModel _childrenViewModel;
        private LinearLayout _llChildren;
        private ImageView _btnBooks;
        private ImageView _btnAddChild;
        private Button _btnAccount;
        private Button _btnSettings;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Scale factor for density-independent sizes: 20 * dp is the pixel count of 20 dp on
            // this device.
            var dp = new Dp(ApplicationContext, 1f);
            _childrenViewModel = new ChildrenViewModel(0, 0, 1920, 1080, 1920, 1080, Reachability);

            var root = new LinearLayout(this) { Orientation = Orientation.Vertical };
            root.SetBackgroundColor(Resource.Color.BelvedexBlue.ToColor(this));
            root.SetPadding((int)(20 * dp), (int)(10 * dp), (int)(20 * dp), (int)(10 * dp));

            var header = new LinearLayout(this) { Orientation = Orientation.Horizontal };
            header.SetGravity(GravityFlags.CenterVertical);
            _btnBooks = new ImageView(this);
            _btnBooks.SetScaleType(ImageView.ScaleType.CenterInside);
            _btnBooks.SetImageResource(Resources.GetIdentifier(BaseViewModel.GetIcon(ThemesKeys.BookView_booksBTN, "V1"), "drawable", PackageName));
            header.AddView(_btnBooks, new LinearLayout.LayoutParams((int)(50 * dp), (int)(50 * dp)));
            var title = new TextView(this) { Text = LocalizedString("accountsVM_UserManagement"), Gravity = GravityFlags.Center };
            title.SetTextColor(Color.White);
            title.SetTextSize(global::Android.Util.ComplexUnitType.Sp, 22);
            // Weight 1 lets the title take all the width the books icon and settings button leave,
            // which pushes the settings button to the right edge.
            header.AddView(title, new LinearLayout.LayoutParams(LP.WW) { Weight = 1 });
            _btnSettings = new Button(this) { Text = LocalizedString("sidebarVM_Settings") };
            header.AddView(_btnSettings, LP.WW);
            root.AddView(header, LP.MW);

            _btnAccount = new Button(this);
            root.AddView(_btnAccount, LP.MW);

            var childrenHeader = new LinearLayout(this) { Orientation = Orientation.Horizontal };
            childrenHeader.SetGravity(GravityFlags.CenterVertical);
            var childrenTitle = new TextView(this) { Text = _childrenViewModel.StrTitle };
            childrenTitle.SetTextColor(Color.White);
            childrenHeader.AddView(childrenTitle, new LinearLayout.LayoutParams(LP.WW) { Weight = 1 });
            _btnAddChild = new ImageView(this);
            _btnAddChild.SetImageResource(Resource.Drawable.ic_plus_circle);
            childrenHeader.AddView(_btnAddChild, new LinearLayout.LayoutParams((int)(30 * dp), (int)(30 * dp)));
            root.AddView(childrenHeader, LP.MW);

            var scroll = new ScrollView(this);
            _llChildren = new LinearLayout(this) { Orientation = Orientation.Vertical };
            scroll.AddView(_llChildren, LP.MW);
            // Weight 1 makes the scrolling list fill the height left under the header, account
            // button and children heading.
            root.AddView(scroll, new LinearLayout.LayoutParams(LP.MW) { Weight = 1 });

            SetContentView(root);

            // A caller can ask for the add-child flow straight away. It starts before OnResume has
            // loaded the list.
            if (Intent.GetStringExtra(PARAM_CREATECHILD) == "1")
                AddChild();
        }

        protected override void OnResume()
        {
            base.OnResume();
            // The parent's name as the profile left it.
            _btnAccount.Text = BaseViewModel.CurrentUser.FullName;
            // Runs on every resume, so a child added or edited in UserView appears when this
            // screen shows again.
            ReloadChildren();
            // Only a child recorded in SelectedUser triggers the offer; OfferSubscription clears
            // it, so each child is offered once.
            if (SelectedUser != null)
                OfferSubscription();
        }

        protected override void RegisterEvents()
        {
            // Mirrors UnregisterEvents. A handler added here but not removed there would run twice
            // after a second registration.
            _btnBooks.Click += BtnBooks_Click;
            _btnAddChild.Click += BtnAddChild_Click;
            _btnAccount.Click += BtnAccount_Click;
            _btnSettings.Click += BtnSettings_Click;
        }

        protected override void UnregisterEvents()
        {
            _btnBooks.Click -= BtnBooks_Click;
            _btnAddChild.Click -= BtnAddChild_Click;
            _btnAccount.Click -= BtnAccount_Click;
            _btnSettings.Click -= BtnSettings_Click;
        }

        private void BtnBooks_Click(object sender, EventArgs e)
        {
            // When the caller marked this screen as reached by going back, closing it returns to
            // the screen below instead of stacking a new book chooser.
            if (Intent.GetStringExtra(PARAM_IS_BACK) == "1")
            {
                Finish();
                return;
            }
            var intent = new Intent(this, typeof(GenericActivity));
            intent.PutExtra("fragmentName", typeof(BookChooser).FullName);
            // The first-sign-in flag is passed on to the chooser as its first-run flag, with "0"
            // when the extra is absent.
            intent.PutExtra(BookChooser.PARAM_ISFIRSTRUN, Intent.GetStringExtra(PARAM_ISFIRST_SIGN) ?? "0");
            intent.AddFlags(ActivityFlags.NoAnimation);
            StartActivity(intent);
        }

        private void BtnAddChild_Click(object sender, EventArgs e)
        {
            AddChild();
        }

        private void BtnAccount_Click(object sender, EventArgs e)
        {
            // Opens the parent's own profile, typed by the current user's own UserEnumType.
            UserView.SetUserView(BaseViewModel.CurrentUser.UserEnumType, BaseViewModel.CurrentUser);
            StartFragmentActivity<UserView>();
        }

        private void BtnSettings_Click(object sender, EventArgs e)
        {
            StartActivity(new Intent(this, typeof(UserSettings.SettingsView)));
        }

        private void AddChild()
        {
            // The screen is set up as an empty child profile, and this activity is stored in a
            // static field of UserView before the start, as the row click below also does.
            UserView.SetUserView(UserType.Child);
            UserView._bvSingleF = this;
            StartFragmentActivity<UserView>();
        }

        private void ReloadChildren()
        {
            // ReloadUsers runs off the UI thread. A failure is only logged, and the rows are still
            // rebuilt from whatever Users then holds, possibly the earlier list.
            new Thread(() =>
            {
                try
                {
                    _childrenViewModel.ReloadUsers(Reachability.IsOnline());
                }
                catch (Exception ex)
                {
                    BaseViewModel.LogMessage("AccountManagementPrivateView ex: " + ex.Message);
                }
                // View changes must happen on the UI thread, so the rebuild is posted there after
                // the reload ends.
                RunOnUiThread(() =>
                {
                    // Old rows are cleared first; without this every resume would append a second
                    // copy of each child.
                    _llChildren.RemoveAllViews();
                    foreach (var user in _childrenViewModel.Users)
                    {
                        var row = new UserCell(this, user) { ShowArrow = false, NewDesign = true };
                        // Each row's handler captures its own user, since a C# foreach gives every
                        // iteration a fresh variable.
                        row.Click += (s, e) =>
                        {
                            UserView.SetUserView(user.UserEnumType, user);
                            UserView._bvSingleF = this;
                            StartFragmentActivity<UserView>();
                        };
                        // Initialize is called after ShowArrow and NewDesign are set, so the row
                        // is built with those options.
                        row.Initialize();
                        _llChildren.AddView(row, LP.MW);
                    }
                });
            }).Start();
        }

        /// <summary>
        /// As AccountManagementView does: a new child is offered a plan to buy (request 1) or a
        /// seat to allocate (request 2).
        /// </summary>
        private void OfferSubscription()
        {
            // The plans are loaded first when none are present, so the onboarding check has
            // something to test.
            if (SubscriptionChooserVM.Plans == null)
                MainActivity.Self.InitSubscriptions(true);
            OnBoardingShowMessage onboard = SubscriptionChooserVM.GetOnBoardingMessage(SelectedUser);
            // Cleared before the decision, so the child is not offered again even when no dialog
            // is shown.
            SelectedUser = null;
            string question = null, ok = null;
            // Defaults to 2, the allocate request. Only the buy branch changes it to 1, and buying
            // wins when several flags are set: a child with IsShow_BuyLanguageSubs and
            // IsShow_AllocateSubs both true gets the buy prompt with request 1.
            int requestCode = 2;
            if (onboard.IsShow_BuyLanguageSubs)
            {
                question = "subWarningVM_AdultPrompt";
                ok = "subWarningVM_Buy";
                requestCode = 1;
            }
            else if (onboard.IsShow_AllocateSubs)
            {
                question = "subs_confirmAllocation";
                ok = "subs_allocate";
            }
            else if (onboard.IsShow_AllocateForNextPeriodSubs)
            {
                question = "subs_confirmAllocationNextPeriod";
                ok = "subs_allocate";
            }
            // None of the three cases applies, so nothing is shown.
            if (question == null)
                return;
            var intent = new Intent(this, typeof(ConfirmDlg));
            intent.PutExtra(ConfirmDlg.PARAM_QUESTION, LocalizedString(question));
            intent.PutExtra(ConfirmDlg.PARAM_CANCEL, LocalizedString("introduction_skip"));
            intent.PutExtra(ConfirmDlg.PARAM_OK, LocalizedString(ok));
            // onboard.Parameter travels through the dialog and comes back under the same key, for
            // OnActivityResult to forward.
            intent.PutExtra(ConfirmDlg.PARAM_ADDITIONAL_BACKOK, onboard.Parameter);
            StartActivityForResult(intent, requestCode);
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // data is null when the dialog returns no intent. A missing parameter or any result
            // other than OK ends here without opening anything.
            var parameter = data?.GetSerializableExtra(ConfirmDlg.PARAM_ADDITIONAL_BACKOK);
            if (resultCode != Result.Ok || parameter == null)
                return;
            // Request 1 opens SubChooserView with the parameter as its language; request 2 opens
            // AssignmentView with it as the plan id.
            if (requestCode == 1)
            {
                var intent = new Intent(this, typeof(Subscriptions.SubChooserView));
                intent.PutExtra(Subscriptions.SubChooserView.PARAM_SELLNG, parameter.ToString());
                StartActivity(intent);
            }
            else if (requestCode == 2)
            {
                var intent = new Intent(this, typeof(Subscriptions.AssignmentView));
                intent.PutExtra(Subscriptions.AssignmentView.PARAM_PLANID, parameter.ToString());
                StartActivity(intent);
            }
        }
    }
}
