/*
 * Lays out an e-mail and password form in a titled column. Every sign-in goes through one Attempt
 * method, whether it uses the typed credentials or a partner code taken from a deep link. Attempt
 * builds a fresh UserSignInViewModel for the given user, runs the supplied call on a new thread
 * and passes the LoginResponse to SignInResult on the UI thread. SignInResult either moves on to
 * the next screen or shows the view model's error text under the fields. The sign-in button stays
 * disabled from the start of an attempt until its answer arrives.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using belveDex.Android.Activities.Registration;
using belveDex.Android.UIHelpers;
using Common.Enums;
using Model;
using ViewModel;

namespace belveDex.Android.Activities.SignIn
{
    /// <summary>
    /// Sign-in of an adult with e-mail and password, and of a partner user arriving by a link with
    /// a partner code. The answer is routed as UserLoginView routes it. A forgotten password is
    /// reset in ResetPasswordDlg; register starts the registration (RegistrationTypeView).
    /// </summary>
    [Activity(Label = "LoginView", ScreenOrientation = ScreenOrientation.Sensor, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class LoginView : BaseActivity
    {
        /// <summary>
        /// Replaced on every attempt. SignInResult reads StrErrorMessage from whichever view model
        /// Attempt created last.
        /// </summary>
        private UserSignInViewModel _viewModel;
        private EditText _tbxEmail;
        private EditText _tbxPassword;
        private TextView _lblError;
        private Button _btnSignIn;
        private Button _btnResetPassword;
        private Button _btnRegister;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            var root = TitledColumn(LocalizedString("startVM_title"));

            _tbxEmail = new EditText(this) { Hint = LocalizedString("startVM_email"), InputType = InputTypes.ClassText };
            root.AddView(_tbxEmail, LP.MW);

            _tbxPassword = new EditText(this) { Hint = LocalizedString("startVM_PW"), InputType = InputTypes.ClassText | InputTypes.TextVariationPassword };
            root.AddView(_tbxPassword, LP.MW);

            _lblError = new TextView(this) { Visibility = ViewStates.Gone };
            _lblError.SetTextColor(Color.Red);
            root.AddView(_lblError, LP.MW);

            _btnSignIn = new Button(this) { Text = LocalizedString("startVM_signin") };
            root.AddView(_btnSignIn, LP.MW);

            var lblResetPassword = new TextView(this) { Text = LocalizedString("startVM_forgotPW") };
            lblResetPassword.SetTextColor(Color.White);
            root.AddView(lblResetPassword, LP.MW);
            _btnResetPassword = new Button(this) { Text = LocalizedString("startVM_reset") };
            root.AddView(_btnResetPassword, LP.MW);
            _btnRegister = new Button(this) { Text = LocalizedString("startVM_reg") };
            root.AddView(_btnRegister, LP.MW);

            SetContentView(root);

            // A partner link (…/ixnofen/?code=…) signs in with its code at once.
            var code = DeepLinkProcessor.GetUniLinkVar(UniLinkVar.Ixnofen_code);
            // The deep-link value is cleared before the attempt starts. The activity is not
            // declared to handle configuration changes, so a rotation recreates it and runs
            // OnCreate again; without the clear, that rerun would sign in a second time with the
            // same code.
            if (!string.IsNullOrEmpty(code))
            {
                DeepLinkProcessor.ClearValue(UniLinkVar.Ixnofen_code);
                // The partner attempt starts from an empty BelveDexUser; the code passed to
                // IxnoFenAttempt is its only credential.
                Attempt(new BelveDexUser(), vm => vm.IxnoFenAttempt(code));
            }
        }

        protected override void RegisterEvents()
        {
            _btnSignIn.Click += BtnSignIn_Click;
            _btnResetPassword.Click += BtnResetPassword_Click;
            _btnRegister.Click += BtnRegister_Click;
        }

        protected override void UnregisterEvents()
        {
            _btnSignIn.Click -= BtnSignIn_Click;
            _btnResetPassword.Click -= BtnResetPassword_Click;
            _btnRegister.Click -= BtnRegister_Click;
        }

        private void BtnSignIn_Click(object sender, EventArgs e)
        {
            HideKeyboard();
            // Both fields are trimmed, so a password typed as " secret " is sent as "secret". The
            // e-mail is used as both the Email and the Username of the user.
            var email = _tbxEmail.Text.Trim();
            var password = _tbxPassword.Text.Trim();
            Attempt(new BelveDexUser { Email = email, Username = email }, vm => vm.SignInAttempt(password));
        }

        private void BtnResetPassword_Click(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(ResetPasswordDlg));
            // Passes the typed e-mail so that the reset dialog opens with its field already
            // filled; an empty field passes an empty string.
            intent.PutExtra(ResetPasswordDlg.PARAM_EMAIL, _tbxEmail.Text.Trim());
            StartActivity(intent);
        }

        private void BtnRegister_Click(object sender, EventArgs e)
        {
            StartActivity(new Intent(this, typeof(RegistrationTypeView)));
        }

        /// <summary>
        /// The attempt runs on a worker thread, as in UserLoginView; the answer is shown on the UI
        /// thread.
        /// </summary>
        private void Attempt(BelveDexUser user, Func<UserSignInViewModel, LoginResponse> attempt)
        {
            // Disabled until the UI-thread callback in this method enables it again. This also
            // covers the partner attempt started from OnCreate.
            _btnSignIn.Enabled = false;
            _lblError.Visibility = ViewStates.Gone;
            _viewModel = new UserSignInViewModel(1920, 1080, user, MainActivity.Self.Reachability);
            new Thread(() =>
            {
                // Starts as Fail, so a call that throws is logged and still reaches SignInResult
                // as Fail. There it lands in the default branch and shows the view model's error
                // text.
                LoginResponse result = LoginResponse.Fail;
                try
                {
                    result = attempt(_viewModel);
                }
                catch (Exception ex)
                {
                    BaseViewModel.LogMessage("LoginView ex: " + ex.Message);
                }
                // Views may only be changed on the UI thread, so the button and the routing of the
                // result are handed back to it.
                RunOnUiThread(() =>
                {
                    _btnSignIn.Enabled = true;
                    SignInResult(result);
                });
            }).Start();
        }

        private void SignInResult(LoginResponse response)
        {
            switch (response)
            {
                case LoginResponse.OK:
                    // The shared BaseViewModel.CurrentClassViewModel is reset to null before
                    // MainActivity takes over the signed-in session.
                    BaseViewModel.CurrentClassViewModel = null;
                    MainActivity.Self.SignIn(this);
                    break;
                case LoginResponse.AccountNotConfirmed:
                    StartActivity(new Intent(this, typeof(ConfirmationCodeView)));
                    break;
                case LoginResponse.ShowAccountMenu:
                    StartActivity(new Intent(this, typeof(AccountSelectView)));
                    break;
                case LoginResponse.ShowSchoolFinder:
                    MainActivity.Self.SignInSchoolFinder();
                    break;
                case LoginResponse.AccessRequest:
                    // The access request screen is opened with the extra "showback" set to "1".
                    StartFragmentActivity<AccessRequestView>(new Dictionary<string, string> { { "showback", "1" } });
                    break;
                // Any response not listed here, Fail included, shows StrErrorMessage from the view
                // model that ran the attempt.
                default:
                    _lblError.Text = _viewModel.StrErrorMessage;
                    _lblError.Visibility = ViewStates.Visible;
                    break;
            }
        }
    }
}
