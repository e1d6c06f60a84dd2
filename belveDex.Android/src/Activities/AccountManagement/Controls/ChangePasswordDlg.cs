/*
 * Shows a small dialog activity with a message and one editable box that is prefilled from the
 * PARAM_RESULT extra. The same key carries the suggested value in and the final value out. Click
 * handlers are attached in the RegisterEvents and UnregisterEvents overrides rather than in
 * OnCreate, so those overrides rely on OnCreate having created both buttons first.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using belveDex.Android.Extensions;
using belveDex.Android.UIHelpers;

namespace belveDex.Android.Activities.AccountManagement.Controls
{
    /// <summary>
    /// Offers a child's new password (PARAM_RESULT) under a message; OK returns the password, as
    /// shown or changed, in PARAM_RESULT with Result.Ok.
    /// </summary>
    [Activity(Label = "ChangePasswordDlg", Theme = "@android:style/Theme.Dialog", ExcludeFromRecents = true)]
    public class ChangePasswordDlg : BaseActivity
    {
        public static string PARAM_RESULT = "result";
        public static string PARAM_MESSAGE = "message";

        private EditText _tbxPassword;
        private Button _btnOk, _btnCancel;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var dp = new Dp(ApplicationContext, 1f);
            Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));

            var root = new LinearLayout(this) { Orientation = Orientation.Vertical };
            root.SetPadding((int)(20 * dp), (int)(20 * dp), (int)(20 * dp), (int)(20 * dp));
            var bg = new GradientDrawable();
            bg.SetColor(Resource.Color.background_color.ToColor(this));
            bg.SetCornerRadius(Resources.GetDimension(Resource.Dimension.dlg_corner_radius));
            root.Background = bg;

            var message = new TextView(this) { Text = Intent.GetStringExtra(PARAM_MESSAGE), Gravity = GravityFlags.Center };
            message.SetTextColor(Color.White);
            root.AddView(message, LP.MW);
            // The ?? "" keeps the box empty, rather than null, when the caller passed no
            // suggestion.
            _tbxPassword = new EditText(this) { Text = Intent.GetStringExtra(PARAM_RESULT) ?? "" };
            root.AddView(_tbxPassword, LP.MW);

            var llButtons = new LinearLayout(this) { Orientation = Orientation.Horizontal };
            llButtons.SetGravity(GravityFlags.Center);
            _btnCancel = new Button(this) { Text = LocalizedString("baseVM_cancelalert") };
            llButtons.AddView(_btnCancel, LP.WW);
            _btnOk = new Button(this) { Text = LocalizedString("baseVM_OKAlert") };
            llButtons.AddView(_btnOk, LP.WW);
            root.AddView(llButtons, LP.MW);

            SetContentView(root);
        }

        protected override void RegisterEvents()
        {
            _btnOk.Click += BtnOk_Click;
            _btnCancel.Click += BtnCancel_Click;
        }

        protected override void UnregisterEvents()
        {
            // This mirrors RegisterEvents handler for handler, so each register-and-unregister
            // pair leaves no handler behind.
            _btnOk.Click -= BtnOk_Click;
            _btnCancel.Click -= BtnCancel_Click;
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            var data = new Intent();
            // The text is trimmed, so surrounding spaces never reach the caller. An emptied box
            // still returns Result.Ok, with an empty string.
            data.PutExtra(PARAM_RESULT, _tbxPassword.Text.Trim());
            SetResult(Result.Ok, data);
            Finish();
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            // Cancel sends no data Intent, so the caller must tell it apart by the result code
            // alone.
            SetResult(Result.Canceled);
            Finish();
        }
    }
}
