/*
 * A two-step dialog built in code. The upper part sends the e-mail to RequestPasswordReset, and
 * the lower part sends the e-mail, code and new password to ResetPassword. Both go through Run,
 * which calls the view model on a worker thread and reports its (success, message) tuple on the UI
 * thread. Only a successful reset closes the dialog. A sent code, a failure or a password mismatch
 * only shows its text in the label under the form. All labels and hints come from
 * ResetPasswordViewModel.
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

namespace belveDex.Android.Activities.SignIn
{
    /// <summary>
    /// An adult who forgot the password asks for a reset code by e-mail, then enters the code and
    /// a new password twice.
    /// </summary>
    [Activity(Label = "ResetPasswordDlg", Theme = "@android:style/Theme.Dialog", ExcludeFromRecents = true)]
    public class ResetPasswordDlg : BaseActivity
    {
        /// <summary>
        /// Shown under the title; LoginView opens this dialog with only PARAM_EMAIL, so in that
        /// case the name line stays empty.
        /// </summary>
        public static string PARAM_USERFULLNAME = "userFullName";
        public static string PARAM_EMAIL = "email";

        private ResetPasswordViewModel _viewModel;
        private EditText _tbxEmail, _tbxCode, _tbxPassword, _tbxConfirm;
        private TextView _lblMessage;
        private Button _btnRequest, _btnReset;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var dp = new Dp(ApplicationContext, 1f);
            _viewModel = new ResetPasswordViewModel(1920, 1080);
            Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));

            var root = new LinearLayout(this) { Orientation = Orientation.Vertical };
            root.SetPadding((int)(20 * dp), (int)(20 * dp), (int)(20 * dp), (int)(20 * dp));
            var bg = new GradientDrawable();
            bg.SetColor(Resource.Color.background_color.ToColor(this));
            bg.SetCornerRadius(Resources.GetDimension(Resource.Dimension.dlg_corner_radius));
            root.Background = bg;

            var title = new TextView(this) { Text = _viewModel.StrRequestTitle, Gravity = GravityFlags.Center };
            title.SetTextColor(Color.White);
            root.AddView(title, LP.MW);
            var name = new TextView(this) { Text = Intent.GetStringExtra(PARAM_USERFULLNAME), Gravity = GravityFlags.Center };
            name.SetTextColor(Color.White);
            root.AddView(name, LP.MW);

            // The ?? "" gives an empty field when the extra is missing.
            _tbxEmail = new EditText(this) { Hint = _viewModel.StrTbxEmailPlaceholder, Text = Intent.GetStringExtra(PARAM_EMAIL) ?? "" };
            root.AddView(_tbxEmail, LP.MW);
            _btnRequest = new Button(this) { Text = _viewModel.StrBtnRequestReset };
            root.AddView(_btnRequest, LP.MW);

            _tbxCode = new EditText(this) { Hint = _viewModel.StrTbxResetCodePlaceholder };
            root.AddView(_tbxCode, LP.MW);
            _tbxPassword = new EditText(this) { Hint = _viewModel.StrTbxPasswordPlaceholder, InputType = InputTypes.ClassText | InputTypes.TextVariationPassword };
            root.AddView(_tbxPassword, LP.MW);
            _tbxConfirm = new EditText(this) { Hint = _viewModel.StrTbxPasswordConfrimPlaceholder, InputType = InputTypes.ClassText | InputTypes.TextVariationPassword };
            root.AddView(_tbxConfirm, LP.MW);
            _btnReset = new Button(this) { Text = _viewModel.StrBtnResetPassword };
            root.AddView(_btnReset, LP.MW);

            _lblMessage = new TextView(this) { Visibility = ViewStates.Gone };
            _lblMessage.SetTextColor(Color.White);
            root.AddView(_lblMessage, LP.MW);

            SetContentView(root);
        }

        protected override void RegisterEvents()
        {
            _btnRequest.Click += BtnRequest_Click;
            _btnReset.Click += BtnReset_Click;
        }

        protected override void UnregisterEvents()
        {
            _btnRequest.Click -= BtnRequest_Click;
            _btnReset.Click -= BtnReset_Click;
        }

        private void BtnRequest_Click(object sender, EventArgs e)
        {
            var email = _tbxEmail.Text.Trim();
            // Passes false, so a successful request only shows its message and leaves the dialog
            // open for the code to be entered.
            Run(() => _viewModel.RequestPasswordReset(email), false);
        }

        private void BtnReset_Click(object sender, EventArgs e)
        {
            // The raw texts are compared before any trimming, so "abc " and "abc" count as
            // different here. After that, only the new password itself is trimmed.
            if (_tbxPassword.Text != _tbxConfirm.Text)
            {
                ShowMessage(_viewModel.StrPasswordMismatch);
                return;
            }
            string email = _tbxEmail.Text.Trim(), code = _tbxCode.Text.Trim(), password = _tbxPassword.Text.Trim();
            Run(() => _viewModel.ResetPassword(email, code, password), true);
        }

        /// <summary>
        /// Runs a server call on a worker thread and shows its message; a successful reset closes
        /// the dialog.
        /// </summary>
        private void Run(Func<Tuple<bool, string>> call, bool finishOnSuccess)
        {
            HideKeyboard();
            new Thread(() =>
            {
                // Every path gives result a value: a throwing call becomes (false,
                // StrGeneralError). This means the UI callback always has a message to show.
                Tuple<bool, string> result;
                try
                {
                    result = call();
                }
                catch (Exception ex)
                {
                    BaseViewModel.LogMessage("ResetPasswordDlg ex: " + ex.Message);
                    result = new Tuple<bool, string>(false, ResetPasswordViewModel.StrGeneralError);
                }
                RunOnUiThread(() =>
                {
                    // For example, (true, "done") from ResetPassword shows a toast, sets Ok and
                    // closes the dialog. The same tuple from RequestPasswordReset, or any tuple
                    // with false, is written to the label instead.
                    if (result.Item1 && finishOnSuccess)
                    {
                        Toast.MakeText(this, result.Item2, ToastLength.Long).Show();
                        // Sets Ok for a caller that started the dialog for a result.
                        SetResult(Result.Ok);
                        Finish();
                    }
                    else
                    {
                        ShowMessage(result.Item2);
                    }
                });
            }).Start();
        }

        private void ShowMessage(string message)
        {
            _lblMessage.Text = message;
            _lblMessage.Visibility = ViewStates.Visible;
        }
    }
}
