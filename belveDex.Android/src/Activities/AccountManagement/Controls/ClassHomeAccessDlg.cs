/*
 * Shows a dialog activity titled with the class name from PARAM_CLASSNAME and offering two answers
 * plus Cancel. AddAnswer builds each answer button, and every button finishes the activity with
 * its own result.
 */
using Android.App;
using Android.Content;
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
    /// Asks how a class's home-access codes are handed out: printed or sent by e-mail. The answer
    /// comes back with Result.Ok in the "result" extra: "print" or "email".
    /// </summary>
    [Activity(Label = "ClassHomeAccessDlg", Theme = "@android:style/Theme.Dialog", ExcludeFromRecents = true)]
    public class ClassHomeAccessDlg : BaseActivity
    {
        public static string PARAM_CLASSNAME = "className";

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

            // A missing class name concatenates as an empty string, which leaves the localized
            // prefix followed by a trailing space.
            var title = new TextView(this) { Text = BaseViewModel.LocalizedString("homeAccessVM_ClassAccessWithCode") + " " + Intent.GetStringExtra(PARAM_CLASSNAME), Gravity = GravityFlags.Center };
            title.SetTextColor(Color.White);
            root.AddView(title, LP.MW);

            AddAnswer(root, "homeAccessVM_PrintTable", "print");
            AddAnswer(root, "homeAccessVM_SendByEmail", "email");
            // Cancel returns Result.Canceled without data, while both answers return Result.Ok.
            var cancel = new Button(this) { Text = LocalizedString("baseVM_cancelalert") };
            cancel.Click += (s, e) =>
            {
                SetResult(Result.Canceled);
                Finish();
            };
            root.AddView(cancel, LP.MW);

            SetContentView(root);
        }

        /// <summary>
        /// Adds a full-width button labelled with the localized text for key. Tapping it finishes
        /// the activity with answer as the result.
        /// </summary>
        private void AddAnswer(LinearLayout root, string key, string answer)
        {
            var btn = new Button(this) { Text = LocalizedString(key) };
            btn.Click += (s, e) =>
            {
                var data = new Intent();
                // The extra key is the literal "result", not a PARAM constant, so callers must
                // read exactly that string.
                data.PutExtra("result", answer);
                SetResult(Result.Ok, data);
                Finish();
            };
            root.AddView(btn, LP.MW);
        }
    }
}
