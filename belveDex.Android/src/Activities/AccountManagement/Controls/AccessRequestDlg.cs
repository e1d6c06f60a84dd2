/*
 * Shows a three-choice dialog activity whose title, message and button labels all come from string
 * extras on the starting Intent. Each button hands back, as the result, the same key that carried
 * its label. The caller therefore identifies the answer by comparing PARAM_RESULT with the
 * constants it used to set the labels.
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

namespace belveDex.Android.Activities.AccountManagement.Controls
{
    /// <summary>
    /// A question with three answers, labelled by PARAM_BLOCK, PARAM_REJECT and PARAM_ACCEPT. The
    /// chosen one comes back with Result.Ok as PARAM_RESULT: "block", "reject" or "accept".
    /// </summary>
    [Activity(Label = "AccessRequestDlg", Theme = "@android:style/Theme.Dialog", ExcludeFromRecents = true)]
    public class AccessRequestDlg : BaseActivity
    {
        public static string PARAM_RESULT = "result";
        public static string PARAM_TITLE = "title";
        public static string PARAM_MESSAGE = "message";
        public static string PARAM_BLOCK = "block";
        public static string PARAM_REJECT = "reject";
        public static string PARAM_ACCEPT = "accept";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var dp = new Dp(ApplicationContext, 1f);
            // Turning off finish-on-outside-touch means a stray tap cannot close the dialog, so
            // leaving it needs one of the three answers or Back, and Back carries no answer.
            SetFinishOnTouchOutside(false);
            Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));

            var root = new LinearLayout(this) { Orientation = Orientation.Vertical };
            root.SetPadding((int)(20 * dp), (int)(20 * dp), (int)(20 * dp), (int)(20 * dp));
            var bg = new GradientDrawable();
            bg.SetColor(Resource.Color.background_color.ToColor(this));
            bg.SetCornerRadius(Resources.GetDimension(Resource.Dimension.dlg_corner_radius));
            root.Background = bg;

            foreach (var param in new[] { PARAM_TITLE, PARAM_MESSAGE })
            {
                var text = Intent.GetStringExtra(param);
                // A missing or empty title or message is skipped, so no blank line takes up space.
                if (string.IsNullOrEmpty(text))
                    continue;
                var tv = new TextView(this) { Text = text, Gravity = GravityFlags.Center };
                tv.SetTextColor(Color.White);
                root.AddView(tv, LP.MW);
            }

            var llButtons = new LinearLayout(this) { Orientation = Orientation.Horizontal };
            llButtons.SetGravity(GravityFlags.Center);
            // The keys are also the answers.
            foreach (var answer in new[] { PARAM_BLOCK, PARAM_REJECT, PARAM_ACCEPT })
            {
                // Each button is added even when its label extra is missing.
                var btn = new Button(this) { Text = Intent.GetStringExtra(answer) };
                // Each iteration of a C# foreach gets a fresh loop variable, so every lambda
                // returns its own key rather than the last one.
                btn.Click += (s, e) =>
                {
                    var data = new Intent();
                    data.PutExtra(PARAM_RESULT, answer);
                    SetResult(Result.Ok, data);
                    Finish();
                };
                llButtons.AddView(btn, LP.WW);
            }
            root.AddView(llButtons, LP.MW);

            SetContentView(root);
        }
    }
}
