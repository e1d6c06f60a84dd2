/*
 * Works only with a plan. OnCreate looks the plan up by the PARAM_PLANID extra in
 * SubscriptionChooserVM.Plans, loading the plans first when none are loaded, and finishes at once
 * when no plan is found. With a plan, it builds a title, a scrolling list and an Accept button,
 * then fetches the children on a worker thread and draws their rows on the UI thread. Each tap
 * switches that child in SubscriptionAssignmentVM and redraws the whole list. Accept saves on a
 * worker thread, then opens ConfirmDlg and closes this screen.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using belveDex.Android.Activities.AccountManagement.Controls;
using belveDex.Android.Extensions;
using belveDex.Android.UIHelpers;
using Common;
using ViewModel;

namespace belveDex.Android.Activities.Subscriptions
{
    /// <summary>
    /// Gives the seats of a bought plan (PARAM_PLANID) to the children: a tap on a child assigns or
    /// frees a seat, Accept saves the assignments and says whether that worked.
    /// </summary>
    [Activity(Label = "AssignmentView", ScreenOrientation = ScreenOrientation.Sensor)]
    public class AssignmentView : BaseActivity
    {
        public static string PARAM_PLANID = "PLANID";

        private SubscriptionAssignmentVM _viewModel;
        /// <summary>
        /// Starts empty so that ShowUsers draws no rows, and does not fail, when the fetch throws
        /// or gives null.
        /// </summary>
        private List<IBelvedexUser> _users = new List<IBelvedexUser>();
        private LinearLayout _llUsers;
        private Button _btnAccept;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var dp = new Dp(ApplicationContext, 1f);
            if (SubscriptionChooserVM.Plans == null)
                MainActivity.Self.InitSubscriptions(true);
            var planId = Intent.GetSerializableExtra(PARAM_PLANID);
            ISubscriptionPlan plan = null;
            // Plans is checked again because it can still be null after InitSubscriptions. A
            // missing or non-numeric id also leaves plan null.
            if (planId != null && int.TryParse(planId.ToString(), out int id) && SubscriptionChooserVM.Plans != null)
                plan = SubscriptionChooserVM.GetSubscriptionPlanById(id);
            if (plan == null)
            {
                // Returns before _viewModel and _btnAccept are set, which is why the event methods
                // below test _btnAccept for null.
                Finish();
                return;
            }
            _viewModel = new SubscriptionAssignmentVM(plan);

            var root = new LinearLayout(this) { Orientation = Orientation.Vertical };
            root.SetBackgroundColor(Resource.Color.defaultBlue.ToColor(this));
            root.SetPadding((int)(20 * dp), (int)(10 * dp), (int)(20 * dp), (int)(10 * dp));
            var title = new TextView(this) { Text = _viewModel.StrTitle, Gravity = GravityFlags.Center };
            title.SetTextColor(Color.White);
            title.SetTextSize(global::Android.Util.ComplexUnitType.Sp, 22);
            root.AddView(title, LP.MW);

            var scroll = new ScrollView(this);
            _llUsers = new LinearLayout(this) { Orientation = Orientation.Vertical };
            scroll.AddView(_llUsers, LP.MW);
            // Weight 1 gives the scroll view all the height left over, which keeps Accept below
            // the list however many rows there are.
            root.AddView(scroll, new LinearLayout.LayoutParams(LP.MW) { Weight = 1 });

            _btnAccept = new Button(this) { Text = _viewModel.StrAccept };
            root.AddView(_btnAccept, LP.MW);
            SetContentView(root);

            new Thread(() =>
            {
                try
                {
                    // A null Users keeps the current list.
                    _users = _viewModel.Users ?? _users;
                }
                catch (Exception ex)
                {
                    BaseViewModel.LogMessage("AssignmentView ex: " + ex.Message);
                }
                RunOnUiThread(() => ShowUsers());
            }).Start();
        }

        /// <summary>
        /// One row per child; an assigned child shows its period.
        /// </summary>
        private void ShowUsers()
        {
            // Each tap calls this again, so old rows are removed first; without this the list
            // would grow by a full copy on every tap.
            _llUsers.RemoveAllViews();
            foreach (IBelvedexUser user in _users)
            {
                var row = new Button(this) { Text = user.FullName + "  " + _viewModel.GetActiveLabelText(user.ID) };
                // Each foreach iteration has its own user variable, so every row's handler
                // switches the child it was built for.
                row.Click += (s, e) =>
                {
                    // SwitchUser changes the state in the view model, and the rebuilt rows read
                    // their labels back through GetActiveLabelText.
                    _viewModel.SwitchUser(user.ID);
                    ShowUsers();
                };
                _llUsers.AddView(row, LP.MW);
            }
        }

        protected override void RegisterEvents()
        {
            if (_btnAccept != null)
                _btnAccept.Click += BtnAccept_Click;
        }

        protected override void UnregisterEvents()
        {
            if (_btnAccept != null)
                _btnAccept.Click -= BtnAccept_Click;
        }

        private void BtnAccept_Click(object sender, EventArgs e)
        {
            _btnAccept.Enabled = false;
            new Thread(() =>
            {
                try
                {
                    // A failed save is only logged. The confirmation below opens in either case,
                    // with whatever text StrConfirmLabel holds after the attempt.
                    _viewModel.SaveAssignments();
                }
                catch (Exception ex)
                {
                    BaseViewModel.LogMessage("AssignmentView save ex: " + ex.Message);
                }
                RunOnUiThread(() =>
                {
                    var intent = new Intent(this, typeof(ConfirmDlg));
                    intent.PutExtra(ConfirmDlg.PARAM_QUESTION, _viewModel.StrConfirmLabel);
                    // The cancel button of the confirmation is hidden, so it offers only one
                    // answer.
                    intent.PutExtra(ConfirmDlg.PARAM_CANCEL_HIDDEN, true);
                    StartActivity(intent);
                    // Finishes right after starting the confirmation, so closing the confirmation
                    // does not return to this screen.
                    Finish();
                });
            }).Start();
        }
    }
}
