/*
 * Reads the e-mail and password and passes them to the static
 * RegistrationEmailViewModel.ValidateEmailRegister on a background thread. A result of "0" opens
 * ConfirmationCodeView; any other result is shown as the error text. An exception is logged and
 * replaced with the localized "regEmailVM_err" message.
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
    /// The last step of registration: e-mail, password and the age and privacy confirmations.
    /// Next checks them and registers the account (RegistrationEmailViewModel.ValidateEmailRegister
    /// ends in FinalizeRegistration); the code mailed to the address is then entered in
    /// ConfirmationCodeView.
    /// </summary>
    [Activity(Label = "RegistrationEmailView", ScreenOrientation = ScreenOrientation.Sensor, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class RegistrationEmailView : BaseActivity
    {
        private RegistrationEmailViewModel _viewModel;
        private EditText _tbxEmail, _tbxPassword;
        private TextView _lblError;
        private Button _btnNext;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            _viewModel = new RegistrationEmailViewModel(1920, 1080);

            var root = TitledColumn(_viewModel.StrTitle);
            _tbxEmail = new EditText(this) { Hint = _viewModel.StrEmailPlaceholder, InputType = InputTypes.ClassText };
            root.AddView(_tbxEmail, LP.MW);
            // The password variation masks the typed characters.
            _tbxPassword = new EditText(this) { Hint = _viewModel.StrPasswordPlaceholder, InputType = InputTypes.ClassText | InputTypes.TextVariationPassword };
            root.AddView(_tbxPassword, LP.MW);
            root.AddView(new CheckBox(this) { Text = _viewModel.StrAgeConfirm }, LP.MW);
            root.AddView(new CheckBox(this) { Text = _viewModel.StrPrivacyConfirm }, LP.MW);
            _lblError = new TextView(this) { Visibility = ViewStates.Gone };
            _lblError.SetTextColor(Color.Red);
            root.AddView(_lblError, LP.MW);
            _btnNext = new Button(this) { Text = _viewModel.StrBtnNext };
            root.AddView(_btnNext, LP.MW);

            SetContentView(root);
        }

        protected override void RegisterEvents()
        {
            _btnNext.Click += BtnNext_Click;
        }

        protected override void UnregisterEvents()
        {
            _btnNext.Click -= BtnNext_Click;
        }

        private void BtnNext_Click(object sender, EventArgs e)
        {
            HideKeyboard();
            // Disabled until the worker posts back, so the registration cannot be sent twice at
            // once.
            _btnNext.Enabled = false;
            _lblError.Visibility = ViewStates.Gone;
            // Both values are trimmed and read on the UI thread before the worker starts.
            string email = _tbxEmail.Text.Trim(), password = _tbxPassword.Text.Trim();
            new Thread(() =>
            {
                string result;
                try
                {
                    // The method returns "0" on success, or else the message to display.
                    result = RegistrationEmailViewModel.ValidateEmailRegister(email, password);
                }
                catch (Exception ex)
                {
                    BaseViewModel.LogMessage("RegistrationEmailView ex: " + ex.Message);
                    result = BaseViewModel.LocalizedString("regEmailVM_err");
                }
                RunOnUiThread(() =>
                {
                    _btnNext.Enabled = true;
                    // Only the exact string "0" counts as success; any other text, including the
                    // fallback message, is shown as an error.
                    if (result == "0")
                    {
                        StartActivity(new Intent(this, typeof(ConfirmationCodeView)));
                    }
                    else
                    {
                        _lblError.Text = result;
                        _lblError.Visibility = ViewStates.Visible;
                    }
                });
            }).Start();
        }
    }
}
