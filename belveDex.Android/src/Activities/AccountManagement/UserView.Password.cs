/*
 * Builds the child-password section of the user view inside a given layout: a rounded,
 * non-editable field showing the stored child password, a button that toggles masking, and a
 * button that generates a new password. Generating fetches a password from the view model and
 * shows it as a dialog title. Only OK on that dialog writes it to the field and hands it to
 * SelectNewPassword, which stores it on the user and saves. The generate handler shares the class
 * field lastClickTime to ignore rapid repeat clicks.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Common;
using Common.Enums;
using ViewModel;
using belveDex.Android.Activities.AccountManagement.Controls;
using belveDex.Android.Activities.Reports;
using System.ComponentModel.Design;
using Android.Text;
using Android.Graphics.Drawables;
using Android.Graphics;
using belveDex.Android.UIHelpers;

namespace belveDex.Android.Activities.AccountManagement
{
    public partial class UserView : BaseView
    {
        void SetPasswordLayout(LinearLayout layout)
        {                              
            // Clearing first means calling this again rebuilds the section instead of stacking
            // duplicate controls.
            layout.RemoveAllViews();
            layout.SetGravity(GravityFlags.Center);
            EditText tvPassword = new EditText(Context);
            // Horizontal padding is scaled by lu, so with lu = 2 each side gets 40 pixels.
            tvPassword.SetPadding((int)(20f*lu), 0, (int)(20f*lu),0);

            // Disabled so the user cannot type; the text only changes through the generate dialog.
            tvPassword.Enabled = false;
            tvPassword.Gravity = GravityFlags.Center;
            GradientDrawable gradient = new GradientDrawable();
            gradient.SetColor(Color.ParseColor("#00000000"));
            gradient.SetCornerRadius(40f * lu);
            gradient.SetStroke((int)(3f * lu), Color.ParseColor("#FF000000"));
            tvPassword.Background = gradient;
            tvPassword.SetTextColor(Color.Black);
            tvPassword.Text = _viewModel.User.ChildPassword;
            tvPassword.Typeface = Typeface.CreateFromAsset(Activity.Assets, "Fonts/arial.ttf");
            tvPassword.SetTextSize(global::Android.Util.ComplexUnitType.Sp, (float)60);
            // Starts unmasked, which matches the button's initial hide label set below.
            tvPassword.InputType = InputTypes.ClassText | InputTypes.TextVariationVisiblePassword;
            tvPassword.SetAllCaps(true);

            var btnShowHide = new Button(Context);
            btnShowHide.SetAllCaps(false);
            btnShowHide.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
            btnShowHide.Text = _viewModel.StrHidePassword;
            btnShowHide.SetTextSize(global::Android.Util.ComplexUnitType.Px, _fontSizeBig);
            btnShowHide.SetTextColor(Color.Black);
            btnShowHide.SetBackgroundColor(Color.Transparent);
            btnShowHide.Gravity = GravityFlags.Center;
            btnShowHide.Click += (s, e) =>
            {
                // The current mode is read from the button's own label rather than a separate
                // flag, so label and input type switch together.
                if (btnShowHide.Text == _viewModel.StrHidePassword)
                {
                    btnShowHide.Text = _viewModel.StrShowPassword;
                    tvPassword.InputType = InputTypes.ClassText | InputTypes.TextVariationPassword;
                }
                else
                {
                    btnShowHide.Text = _viewModel.StrHidePassword;
                    tvPassword.InputType = InputTypes.ClassText | InputTypes.TextVariationVisiblePassword;
                }
            };

            var btnGenerate = new Button(Context);
            btnGenerate.SetAllCaps(false);
            btnGenerate.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
            btnGenerate.Text = _viewModel.StrGeneratePassword;
            btnGenerate.SetTextSize(global::Android.Util.ComplexUnitType.Px, _fontSizeBig);
            btnGenerate.SetTextColor(Color.Black);
            btnGenerate.SetBackgroundColor(Color.Transparent);
            btnGenerate.Gravity = GravityFlags.Center;
            btnGenerate.Click += (s, e) =>
            {
                // Clicks less than 500 ms after the last accepted one are dropped; with the last
                // at 10000 and this at 10300, the gap of 300 returns early.
                if (global::Android.OS.SystemClock.ElapsedRealtime() - lastClickTime < 500)
                    return;
                lastClickTime = global::Android.OS.SystemClock.ElapsedRealtime();

                btnGenerate.Enabled = false;
                // Generated before the dialog but applied only on OK, so cancelling leaves the
                // stored password unchanged.
                string newPassword = _viewModel.GetChildPassword();

                // With no live activity no dialog is shown and the generated value is discarded.
                if (Activity != null && !Activity.IsFinishing)
                {
                    var alert = new AlertDialog.Builder(Activity).Create();

                    alert.SetButton("OK", (x, y) =>
                    {
                        tvPassword.Text = newPassword; 
                        SelectNewPassword(newPassword);
                    });
                    alert.SetButton2(BaseViewModel.LocalizedString("baseVM_cancelalert"), (x, y) => { });
                    // The dialog title shows the candidate password itself.
                    alert.SetTitle(newPassword);
                    alert.Show();
                }

                // AlertDialog.Show does not block, so the button is re-enabled right away; the
                // disable covers only the synchronous generation.
                btnGenerate.Enabled = true;
            };

            // Controls are added in the order field, show/hide, generate, with each button getting
            // a top margin scaled by lu.
            layout.AddView(tvPassword, LP.WW);
            layout.AddView(btnShowHide, new LinearLayout.LayoutParams(LP.WW) { TopMargin = (int)(20f * lu) });
            layout.AddView(btnGenerate, new LinearLayout.LayoutParams(LP.WW) { TopMargin = (int)(20f * lu) });
        }

        void SelectNewPassword(string newPassword)
        {
            // A null or empty value returns early, so the model is not changed, logged or saved.
            if (newPassword == null || newPassword.Length < 1)
                return;
                
            _viewModel.User.ChildPassword = newPassword;

            BaseViewModel.LogMessage("Child password changed");

            // Saving follows the model change so the new password is persisted.
            SaveVievModel();
        }

        /// <summary>
        /// Uppercases only the first character, so "abc" becomes "Abc"; null or empty input returns
        /// an empty string.
        /// </summary>
        static String UppercaseFirst(String s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return string.Empty;
            }
            var first = char.ToUpper(s[0]);
            return first + s.Substring(1);
        }
        /// <summary>
        /// These flags all start true.
        /// </summary>
        bool IsStudentExistInTeacherClasses = true;
        bool _byLevel = true;
        bool _byDate = true;
        bool _byDateActive = true;
        bool _byLevelW = true;
        bool _byDateW = true;
        bool _byDateActiveW = true;

        public UserView() {}

        /// <summary>
        /// These start at -1.
        /// </summary>
        int _curLng = -1;
        int _curLngRec = -1;
        int _curLngW = -1;
    }
}
