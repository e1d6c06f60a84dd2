/*
 * Lets the adult enter a confirmation code or ask for a new one; both calls run on background
 * threads and post their messages back to the UI thread. A wrong code, or a failure to check it,
 * is reported here. A correct code does not move on from BtnSignIn_Click. The view model instead
 * raises CodeCracked, and ViewModel_CodeCracked picks the next screen from the status it carries.
 * That handler is attached only between RegisterEvents and UnregisterEvents.
 */
using System;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using belveDex.Android.UIHelpers;
using ViewModel;

namespace belveDex.Android.Activities.Registration
{
    /// <summary>
    /// An adult whose account is not confirmed yet enters the code that was e-mailed, or asks for
    /// it again. A correct code goes on as its status says: sign in, choose an account or find a
    /// school.
    /// </summary>
    [Activity(Label = "ConfirmationCodeView", ScreenOrientation = ScreenOrientation.Sensor, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class ConfirmationCodeView : BaseActivity
    {
        private ConfirmationViewModel _viewModel;
        private EditText _tbxCode;
        private TextView _lblMessage;
        private Button _btnSignIn;
        private Button _btnResend;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            _viewModel = new ConfirmationViewModel(1920, 1080);

            var root = TitledColumn(_viewModel.StrTitle);

            var prompt = new TextView(this) { Text = _viewModel.StrLblAddConfirmationCode };
            prompt.SetTextColor(Color.White);
            root.AddView(prompt, LP.MW);

            // The keyboard offers capitals, and BtnSignIn_Click also upper-cases the text, so a
            // code typed in lower case is still sent in capitals.
            _tbxCode = new EditText(this) { Hint = _viewModel.StrTbxConfirmationCode, InputType = InputTypes.TextFlagCapCharacters | InputTypes.ClassText };
            root.AddView(_tbxCode, LP.MW);

            _lblMessage = new TextView(this) { Visibility = ViewStates.Gone };
            _lblMessage.SetTextColor(Color.White);
            root.AddView(_lblMessage, LP.MW);

            _btnSignIn = new Button(this) { Text = LocalizedString("confirmVM_signin") };
            root.AddView(_btnSignIn, LP.MW);
            _btnResend = new Button(this) { Text = _viewModel.StrBtnResendCode };
            root.AddView(_btnResend, LP.MW);

            SetContentView(root);
        }

        protected override void RegisterEvents()
        {
            _btnSignIn.Click += BtnSignIn_Click;
            _btnResend.Click += BtnResend_Click;
            _viewModel.CodeCracked += ViewModel_CodeCracked;
        }

        protected override void UnregisterEvents()
        {
            _btnSignIn.Click -= BtnSignIn_Click;
            _btnResend.Click -= BtnResend_Click;
            _viewModel.CodeCracked -= ViewModel_CodeCracked;
        }

        private void BtnSignIn_Click(object sender, EventArgs e)
        {
            HideKeyboard();
            var code = _tbxCode.Text.Trim().ToUpper();
            _btnSignIn.Enabled = false;
            new Thread(() =>
            {
                // Starts at 0, so an exception counts as a failed check; only 1 is treated as
                // accepted.
                int result = 0;
                try
                {
                    result = _viewModel.CheckCode(code);
                }
                catch (Exception ex)
                {
                    BaseViewModel.LogMessage("ConfirmationCodeView ex: " + ex.Message);
                }
                RunOnUiThread(() =>
                {
                    _btnSignIn.Enabled = true;
                    // On success nothing happens here, because navigation comes through
                    // CodeCracked.
                    if (result != 1)
                        ShowMessage(Reachability.IsOnline() ? _viewModel.StrLblIncorrect : _viewModel.StrLblNoReach);
                });
            }).Start();
        }

        private void BtnResend_Click(object sender, EventArgs e)
        {
            new Thread(() =>
            {
                string message;
                try
                {
                    // ResendCode returns the text to show; an exception replaces it with
                    // StrResendError.
                    message = _viewModel.ResendCode();
                }
                catch (Exception)
                {
                    message = _viewModel.StrResendError;
                }
                RunOnUiThread(() => ShowMessage(message));
            }).Start();
        }

        /// <summary>
        /// One label serves both check errors and resend notices, and it stays visible until the
        /// next message replaces it.
        /// </summary>
        private void ShowMessage(string message)
        {
            _lblMessage.Text = message;
            _lblMessage.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Raised on the checking thread once the code is accepted.
        /// </summary>
        private void ViewModel_CodeCracked(ConfirmationViewModel.RegistrationStatus status)
        {
            RunOnUiThread(() =>
            {
                // SelectAccount opens the account list, SelectSchool opens the school finder, and
                // any other status signs in directly.
                switch (status)
                {
                    case ConfirmationViewModel.RegistrationStatus.SelectAccount:
                        StartActivity(new Intent(this, typeof(AccountSelectView)));
                        break;
                    case ConfirmationViewModel.RegistrationStatus.SelectSchool:
                        MainActivity.Self.SignInSchoolFinder();
                        break;
                    default:
                        MainActivity.Self.SignIn(this);
                        break;
                }
            });
        }
    }
}
