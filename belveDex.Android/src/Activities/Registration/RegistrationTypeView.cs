/*
 * Offers the first choice of registration and routes each one. Parent and teacher both go through
 * Next, which records the user type on the view model before opening RegistrationNameView. That
 * screen reads the user type for its title. The partner button fetches the sign-in URL on a
 * background thread and opens it in the browser. Returning to sign-in just finishes this activity.
 */
using System;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using belveDex.Android.UIHelpers;
using Common.Enums;
using ViewModel;

namespace belveDex.Android.Activities.Registration
{
    /// <summary>
    /// The first step of registration: a parent or a teacher registers (RegistrationNameView
    /// next), a user of the partner IxnoFen signs in on IxnoFen's page, which sends the app back a
    /// code (LoginView), or the user returns to the sign-in.
    /// </summary>
    [Activity(Label = "RegistrationTypeView", ScreenOrientation = ScreenOrientation.Sensor, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class RegistrationTypeView : BaseActivity
    {
        private RegistrationTypeViewModel _viewModel;
        private Button _btnParent, _btnTeacher, _btnIxnofenLogin, _btnReturnToSignIn;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            _viewModel = new RegistrationTypeViewModel(1920, 1080);

            var root = TitledColumn(_viewModel.StrLblTitle);
            var register = new TextView(this) { Text = _viewModel.StrLblRegister };
            register.SetTextColor(Color.White);
            root.AddView(register, LP.MW);
            _btnParent = new Button(this) { Text = _viewModel.StrBtnFamily };
            root.AddView(_btnParent, LP.MW);
            _btnTeacher = new Button(this) { Text = _viewModel.StrBtnTeacher };
            root.AddView(_btnTeacher, LP.MW);
            _btnIxnofenLogin = new Button(this) { Text = "IxnoFen" };
            root.AddView(_btnIxnofenLogin, LP.MW);
            _btnReturnToSignIn = new Button(this) { Text = _viewModel.StrBtnReturnToSignIn };
            root.AddView(_btnReturnToSignIn, LP.MW);

            SetContentView(root);
        }

        protected override void RegisterEvents()
        {
            _btnParent.Click += BtnParent_Click;
            _btnTeacher.Click += BtnTeacher_Click;
            _btnIxnofenLogin.Click += BtnIxnofenLogin_Click;
            _btnReturnToSignIn.Click += BtnReturnToSignIn_Click;
        }

        protected override void UnregisterEvents()
        {
            _btnParent.Click -= BtnParent_Click;
            _btnTeacher.Click -= BtnTeacher_Click;
            _btnIxnofenLogin.Click -= BtnIxnofenLogin_Click;
            _btnReturnToSignIn.Click -= BtnReturnToSignIn_Click;
        }

        private void BtnParent_Click(object sender, EventArgs e)
        {
            Next(UserType.Parent);
        }

        private void BtnTeacher_Click(object sender, EventArgs e)
        {
            Next(UserType.Teacher);
        }

        private void Next(UserType type)
        {
            // Must run before the names screen starts, because that screen reads the user type
            // when it is created.
            _viewModel.SelectUserType(type);
            StartActivity(new Intent(this, typeof(RegistrationNameView)));
        }

        /// <summary>
        /// The server names IxnoFen's sign-in page, which the browser opens.
        /// </summary>
        private void BtnIxnofenLogin_Click(object sender, EventArgs e)
        {
            // The URL comes from the view model's property, so it is read off the UI thread.
            new Thread(() =>
            {
                // Stays empty if the lookup throws, which leads to the connection warning below.
                string url = "";
                try
                {
                    url = _viewModel.IxnoFenAuthURL;
                }
                catch (Exception ex)
                {
                    BaseViewModel.LogMessage("RegistrationTypeView ex: " + ex.Message);
                }
                RunOnUiThread(() =>
                {
                    // Both a null and an empty URL are treated as a failed lookup.
                    if (string.IsNullOrEmpty(url))
                        PresentConnectionWarning();
                    else
                        StartActivity(new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(url)));
                });
            }).Start();
        }

        private void BtnReturnToSignIn_Click(object sender, EventArgs e)
        {
            // Closing this activity returns to whichever activity opened it.
            Finish();
        }
    }
}
