/*
 * Builds the invitation-acceptance dialog in code and sends both of its submit paths into Accept.
 * The view model is set by NewInstance before the fragment is shown, and it supplies every label
 * and decides which controls appear. When OKHidden is set, the OK button is hidden and typing a
 * six-character code submits on its own. When PasswordHidden is set, both password boxes are
 * dropped. Accept reads the boxes on the UI thread and calls OKPressed on a worker thread. It then
 * returns to the UI thread to dismiss the dialog on success or to show StrError on failure.
 */
using System;
using System.Threading;
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using belveDex.Android.Extensions;
using belveDex.Android.UIHelpers;
using ViewModel;

namespace belveDex.Android.Activities.AccountManagement.Controls
{
    /// <summary>
    /// An invited adult accepts the invitation with the e-mailed code, and sets a password unless
    /// the account is confirmed already; a confirmed invitee's code is checked once it is typed.
    /// </summary>
    public class AcceptUserView : DialogFragment
    {
        public event EventHandler OnUninvite;

        /// <summary>
        /// Only NewInstance sets this. OnCreateView reads it without a null check, so creating the
        /// fragment through NewInstance is a precondition.
        /// </summary>
        private AcceptUserViewModel _viewModel;
        private EditText _tbxCode, _tbxPassword, _tbxConfirm;
        private TextView _lblError;

        public static AcceptUserView NewInstance(Bundle bundle, AccountManagementView accountView, AcceptUserViewModel viewModel)
        {
            // The bundle becomes the fragment's Arguments, while the view model is held only in
            // the field.
            return new AcceptUserView { Arguments = bundle, _viewModel = viewModel };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            var dp = new Dp(Context, 1);
            // The transparent window lets the rounded GradientDrawable on root be the only visible
            // dialog shape.
            Dialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));

            var root = new LinearLayout(Context) { Orientation = Orientation.Vertical };
            root.SetPadding((int)(20 * dp), (int)(20 * dp), (int)(20 * dp), (int)(20 * dp));
            var bg = new GradientDrawable();
            bg.SetColor(Resource.Color.background_color.ToColor(Activity));
            bg.SetCornerRadius(Resources.GetDimension(Resource.Dimension.dialog_corner_radius));
            root.Background = bg;

            foreach (var text in new[] { _viewModel.StrEmail, _viewModel.StrConfirmLabel })
            {
                var tv = new TextView(Context) { Text = text, Gravity = GravityFlags.Center };
                tv.SetTextColor(Color.White);
                root.AddView(tv, LP.MW);
            }

            // The code box capitalises letters as they are typed, and the trimmed text is what
            // Accept sends.
            _tbxCode = new EditText(Context) { Hint = _viewModel.StrConfirmationCodePlaceholder, InputType = InputTypes.TextFlagCapCharacters | InputTypes.ClassText };
            _tbxCode.TextChanged += (s, e) =>
            {
                // This runs on every text change, so each time the trimmed text reaches exactly
                // six characters, Accept runs again. For example, " AB12C3 " trims to 6 characters
                // and submits.
                if (_viewModel.OKHidden && _tbxCode.Text.Trim().Length == 6)
                    Accept();
            };
            root.AddView(_tbxCode, LP.MW);
            var resend = new Button(Context) { Text = _viewModel.StrResend };
            // The resend call runs on its own thread, and its outcome is never shown in the
            // dialog.
            resend.Click += (s, e) => new Thread(() => _viewModel.ResendPressed()).Start();
            root.AddView(resend, LP.WW);

            // One visibility value is shared by both password boxes, so they are always shown or
            // hidden together.
            var passwordState = _viewModel.PasswordHidden ? ViewStates.Gone : ViewStates.Visible;
            _tbxPassword = new EditText(Context) { Hint = _viewModel.StrPasswordPlaceholder, InputType = InputTypes.ClassText | InputTypes.TextVariationPassword, Visibility = passwordState };
            root.AddView(_tbxPassword, LP.MW);
            _tbxConfirm = new EditText(Context) { Hint = _viewModel.StrConfirmPasswordPlaceholder, InputType = InputTypes.ClassText | InputTypes.TextVariationPassword, Visibility = passwordState };
            root.AddView(_tbxConfirm, LP.MW);

            _lblError = new TextView(Context) { Visibility = ViewStates.Gone };
            _lblError.SetTextColor(Color.Red);
            root.AddView(_lblError, LP.MW);

            var llButtons = new LinearLayout(Context) { Orientation = Orientation.Horizontal };
            llButtons.SetGravity(GravityFlags.Center);
            var btnCancel = new Button(Context) { Text = _viewModel.StrCancel, Visibility = _viewModel.CancelHidden ? ViewStates.Gone : ViewStates.Visible };
            btnCancel.Click += (s, e) =>
            {
                _viewModel.CancelPressed();
                Dismiss();
            };
            llButtons.AddView(btnCancel, LP.WW);
            var btnOk = new Button(Context) { Text = _viewModel.StrOK, Visibility = _viewModel.OKHidden ? ViewStates.Gone : ViewStates.Visible };
            btnOk.Click += (s, e) => Accept();
            llButtons.AddView(btnOk, LP.WW);
            root.AddView(llButtons, LP.MW);

            return root;
        }

        private void Accept()
        {
            // All three texts are read here on the UI thread before the worker starts, because the
            // worker must not touch the views.
            string code = _tbxCode.Text.Trim(), password = _tbxPassword.Text, confirm = _tbxConfirm.Text;
            new Thread(() =>
            {
                bool accepted = _viewModel.OKPressed(code, password, confirm);
                // The result comes back through RunOnUiThread because Dismiss and the error label
                // must be changed on the UI thread.
                Activity.RunOnUiThread(() =>
                {
                    if (accepted)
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
