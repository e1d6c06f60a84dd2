/*
 * Builds the invite dialog in code and connects it to whichever screen opened it. NewInstance
 * creates the view model and subscribes each listener it is given to OKClicked. BtnOk_Click reads
 * the e-mail address on the UI thread and calls OKPressed on a worker thread with the admin flag.
 * It then returns to the UI thread to dismiss the dialog, or to show StrError when OKPressed
 * returns null.
 */
using System;
using System.Threading;
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using belveDex.Android.Extensions;
using belveDex.Android.UIHelpers;
using ViewModel;

namespace belveDex.Android.Activities.AccountManagement.Controls
{
    /// <summary>
    /// Invites an adult by e-mail: a teacher in a school, a parent or mentor otherwise. The screen
    /// that opened it reloads its list once the invitation is sent.
    /// </summary>
    public class InviteUserView : DialogFragment
    {
        private InviteUserViewModel _viewModel;
        /// <summary>
        /// This is set only by NewInstance and is passed unchanged to OKPressed with every invite.
        /// </summary>
        private bool _isAdmin;
        private EditText _tbxEmail;
        private TextView _lblError;

        public static InviteUserView NewInstance(Bundle bundle, AccountManagementView accountView, BaseView classView, bool isAdmin = false)
        {
            var fragment = new InviteUserView { Arguments = bundle, _isAdmin = isAdmin };
            // The view model is built with the fixed arguments 1 and 1 and with the Reachability
            // of MainActivity.Self, so the main activity must already exist.
            fragment._viewModel = new InviteUserViewModel(1, 1, MainActivity.Self.Reachability);
            // Each listener is subscribed to OKClicked on its own. A null accountView, or a
            // classView that is neither ClassView nor ClassViewEdit, adds no handler.
            if (accountView != null)
                fragment._viewModel.OKClicked += accountView.Avm_OKClicked;
            if (classView is ClassView view)
                fragment._viewModel.OKClicked += view.Avm_OKClicked;
            if (classView is ClassViewEdit edit)
                fragment._viewModel.OKClicked += edit.Avm_OKClicked;
            return fragment;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            var dp = new Dp(Context, 1);
            Dialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));

            var root = new LinearLayout(Context) { Orientation = Orientation.Vertical };
            root.SetPadding((int)(20 * dp), (int)(20 * dp), (int)(20 * dp), (int)(20 * dp));
            var bg = new GradientDrawable();
            bg.SetColor(Resource.Color.background_color.ToColor(Activity));
            bg.SetCornerRadius(Resources.GetDimension(Resource.Dimension.dialog_corner_radius));
            root.Background = bg;

            var label = new TextView(Context) { Text = _viewModel.StrConfirmLabel, Gravity = GravityFlags.Center };
            label.SetTextColor(Color.White);
            root.AddView(label, LP.MW);
            _tbxEmail = new EditText(Context) { Hint = _viewModel.StrEmailPlaceholder };
            root.AddView(_tbxEmail, LP.MW);
            _lblError = new TextView(Context) { Visibility = ViewStates.Gone };
            _lblError.SetTextColor(Color.Red);
            root.AddView(_lblError, LP.MW);

            var llButtons = new LinearLayout(Context) { Orientation = Orientation.Horizontal };
            llButtons.SetGravity(GravityFlags.Center);
            var btnCancel = new Button(Context) { Text = _viewModel.StrCancel };
            btnCancel.Click += (s, e) =>
            {
                // CancelPressed runs before Dismiss, so the view model hears of the cancel while
                // the dialog still exists.
                _viewModel.CancelPressed();
                Dismiss();
            };
            llButtons.AddView(btnCancel, LP.WW);
            var btnOk = new Button(Context) { Text = _viewModel.StrOK };
            btnOk.Click += BtnOk_Click;
            llButtons.AddView(btnOk, LP.WW);
            root.AddView(llButtons, LP.MW);

            return root;
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            // The address is trimmed and read on the UI thread before the worker starts, because
            // the worker must not touch the views.
            var email = _tbxEmail.Text.Trim();
            new Thread(() =>
            {
                // Any non-null return counts as success and dismisses the dialog. Null shows
                // StrError and leaves the dialog open for another try.
                var invited = _viewModel.OKPressed(email, _isAdmin);
                Activity.RunOnUiThread(() =>
                {
                    if (invited != null)
                    {
                        Dismiss();
                    }
                    else
                    {
                        _lblError.Text = _viewModel.StrError;
                        _lblError.Visibility = ViewStates.Visible;
                    }
                });
            }).Start();
        }
    }
}
