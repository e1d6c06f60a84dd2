/*
 * Builds a general confirmation dialog activity entirely from Intent extras. Most extras are read
 * with GetSerializableExtra and compared through ToString, while the hidden, reverse-buttons and
 * reverse-colours flags are read with GetBooleanExtra. OnCreate places the views top to bottom and
 * leaves room for AddExtraViews, which derived dialogs override. It then lays out the buttons and,
 * when buttons are reversed, swaps the two button fields. Handlers are attached in RegisterEvents
 * and removed in UnregisterEvents according to those fields, so the swap decides which visible
 * button finishes with Ok. Each button passes the caller's extra back through ResultData.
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
using ViewModel;

namespace belveDex.Android.Activities.AccountManagement.Controls
{
    /// <summary>
    /// The yes/no/OK dialog of the whole app: an optional picture, title and message, and an OK
    /// and a Cancel button, each of which can be hidden or relabelled. OK returns Result.Ok with
    /// PARAM_ADDITIONAL_BACKOK, Cancel returns Result.Canceled with PARAM_ADDITIONAL_BACKCANCEL,
    /// when the caller passed them.
    /// </summary>
    [Activity(Label = "ConfirmDlg", Theme = "@android:style/Theme.Dialog", ExcludeFromRecents = true)]
    public class ConfirmDlg : BaseActivity
    {
        public static string PARAM_TITLE = "title";
        public static string PARAM_QUESTION = "question";
        public static string PARAM_OK = "BtnOK";
        public static string PARAM_CANCEL = "BtnCancel";
        public static string PARAM_CANCEL_HIDDEN = "BtnCancelHidden";
        public static string PARAM_OK_HIDDEN = "BtnOKHidden";
        /// <summary>
        /// The name of a drawable shown above the title.
        /// </summary>
        public static string PARAM_IMAGE = "image";
        /// <summary>
        /// "true" lets a tap outside the dialog close it as a plain cancel.
        /// </summary>
        public static string PARAM_OUTSIDE_FINISH = "outsideFinish";
        public static string PARAM_ADDITIONAL_BACKOK = "backOk";
        public static string PARAM_ADDITIONAL_BACKCANCEL = "backCancel";
        /// <summary>
        /// Puts OK on the left and Cancel on the right, and swaps their roles: the button that
        /// carries PARAM_CANCEL's text returns Result.Ok, the one that carries PARAM_OK's text
        /// returns Result.Canceled.
        /// </summary>
        public static string PARAM_ADDITIONAL_REVERTBTNS = "revertBtns";
        /// <summary>
        /// Gives OK the cancel colour and Cancel the OK colour.
        /// </summary>
        public static string PARAM_ADDITIONAL_REVERTCOLORS = "revertColors";

        /// <summary>
        /// These are kept as protected fields so that a derived dialog's AddExtraViews can use the
        /// same sizing and reach the container and labels.
        /// </summary>
        protected Dp dp;
        protected LinearLayout ViewContainer;
        protected TextView LblTitle;
        protected TextView LblMessage;
        protected Button BtnOk;
        protected Button BtnCancel;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            dp = new Dp(ApplicationContext, 1f);

            // Because the value is compared as text, both a bool true and the string "true" enable
            // closing the dialog with an outside tap.
            var outside = Intent.GetSerializableExtra(PARAM_OUTSIDE_FINISH);
            SetFinishOnTouchOutside(outside != null && outside.ToString() == "true");
            Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));

            ViewContainer = new LinearLayout(this) { Orientation = Orientation.Vertical };
            ViewContainer.SetGravity(GravityFlags.CenterHorizontal);
            ViewContainer.SetPadding((int)(20 * dp), (int)(20 * dp), (int)(20 * dp), (int)(20 * dp));
            var bg = new GradientDrawable();
            bg.SetColor(Resource.Color.background_color.ToColor(this));
            bg.SetCornerRadius(Resources.GetDimension(Resource.Dimension.dlg_corner_radius));
            ViewContainer.Background = bg;

            var image = Intent.GetSerializableExtra(PARAM_IMAGE);
            // GetIdentifier returns 0 for an unknown name, so a missing or misspelled image name
            // simply leaves the picture out.
            int imageId = image == null ? 0 : Resources.GetIdentifier(image.ToString(), "drawable", PackageName);
            if (imageId > 0)
            {
                var img = new ImageView(this);
                img.SetImageResource(imageId);
                ViewContainer.AddView(img, new LinearLayout.LayoutParams(LP.WW) { Height = (int)(80 * dp), Width = (int)(80 * dp) });
            }

            LblTitle = new TextView(this) { Gravity = GravityFlags.Center, Visibility = ViewStates.Gone };
            LblTitle.SetTextColor(Color.White);
            // The title is drawn at 20 sp and the message at 17 sp, with 10 units of vertical
            // padding around the message.
            LblTitle.SetTextSize(global::Android.Util.ComplexUnitType.Sp, 20);
            ViewContainer.AddView(LblTitle, LP.MW);
            var title = Intent.GetSerializableExtra(PARAM_TITLE);
            // An empty or missing title keeps the label Gone, so no blank space remains above the
            // message.
            if (title != null && !string.IsNullOrEmpty(title.ToString()))
            {
                LblTitle.Text = title.ToString();
                LblTitle.Visibility = ViewStates.Visible;
            }

            LblMessage = new TextView(this) { Gravity = GravityFlags.Center };
            LblMessage.SetTextColor(Color.White);
            LblMessage.SetTextSize(global::Android.Util.ComplexUnitType.Sp, 17);
            LblMessage.SetPadding(0, (int)(10 * dp), 0, (int)(10 * dp));
            var question = Intent.GetSerializableExtra(PARAM_QUESTION);
            LblMessage.Text = question == null ? "" : question.ToString();
            ViewContainer.AddView(LblMessage, LP.MW);
            // Called after the message and before the buttons, so any rows a derived dialog adds
            // appear between them.
            AddExtraViews();

            // The buttons start with localized OK and Cancel labels, which are replaced only by
            // non-empty PARAM_OK or PARAM_CANCEL extras.
            BtnOk = new Button(this) { Text = LocalizedString("baseVM_OKAlert") };
            BtnCancel = new Button(this) { Text = LocalizedString("baseVM_cancelalert") };
            var okText = Intent.GetSerializableExtra(PARAM_OK);
            if (okText != null && !string.IsNullOrEmpty(okText.ToString()))
                BtnOk.Text = okText.ToString();
            var cancelText = Intent.GetSerializableExtra(PARAM_CANCEL);
            if (cancelText != null && !string.IsNullOrEmpty(cancelText.ToString()))
                BtnCancel.Text = cancelText.ToString();
            // Unlike the text extras, the hidden flags are read with GetBooleanExtra, so they must
            // be passed as bool. A string "true" here reads as false.
            BtnOk.Visibility = Intent.GetBooleanExtra(PARAM_OK_HIDDEN, false) ? ViewStates.Gone : ViewStates.Visible;
            BtnCancel.Visibility = Intent.GetBooleanExtra(PARAM_CANCEL_HIDDEN, false) ? ViewStates.Gone : ViewStates.Visible;

            bool revertColors = Intent.GetBooleanExtra(PARAM_ADDITIONAL_REVERTCOLORS, false);
            // By default OK uses belveDexOrange and Cancel uses blue001.
            // PARAM_ADDITIONAL_REVERTCOLORS exchanges the two colours.
            BtnOk.SetBackgroundColor(revertColors ? Resource.Color.blue001.ToColor(this) : Resource.Color.belveDexOrange.ToColor(this));
            BtnCancel.SetBackgroundColor(revertColors ? Resource.Color.belveDexOrange.ToColor(this) : Resource.Color.blue001.ToColor(this));
            BtnOk.SetTextColor(Color.White);
            BtnCancel.SetTextColor(Color.White);

            var llButtons = new LinearLayout(this) { Orientation = Orientation.Horizontal };
            llButtons.SetGravity(GravityFlags.Center);
            // One LayoutParams object, with 10 units of margin on each side, is shared by both
            // buttons.
            var lpButton = new LinearLayout.LayoutParams(LP.WW) { LeftMargin = (int)(10 * dp), RightMargin = (int)(10 * dp) };
            if (Intent.GetBooleanExtra(PARAM_ADDITIONAL_REVERTBTNS, false))
            {
                llButtons.AddView(BtnOk, lpButton);
                llButtons.AddView(BtnCancel, lpButton);
            }
            else
            {
                llButtons.AddView(BtnCancel, lpButton);
                llButtons.AddView(BtnOk, lpButton);
            }
            ViewContainer.AddView(llButtons, LP.MW);
            // The swap comes after both AddView calls, so the on-screen positions set above stay
            // as they are. Only which handler each field receives changes.
            if (Intent.GetBooleanExtra(PARAM_ADDITIONAL_REVERTBTNS, false))
                (BtnOk, BtnCancel) = (BtnCancel, BtnOk);

            SetContentView(ViewContainer);
        }

        /// <summary>
        /// Lets a derived dialog add its own lines under the message.
        /// </summary>
        protected virtual void AddExtraViews()
        {
        }

        protected override void RegisterEvents()
        {
            BtnOk.Click += BtnOk_Click;
            BtnCancel.Click += BtnCancel_Click;
        }

        protected override void UnregisterEvents()
        {
            BtnOk.Click -= BtnOk_Click;
            BtnCancel.Click -= BtnCancel_Click;
        }

        void BtnOk_Click(object sender, EventArgs e)
        {
            // OK returns Result.Ok with PARAM_ADDITIONAL_BACKOK, or with null data when the caller
            // did not pass that extra.
            SetResult(Result.Ok, ResultData(PARAM_ADDITIONAL_BACKOK));
            Finish();
        }

        void BtnCancel_Click(object sender, EventArgs e)
        {
            SetResult(Result.Canceled, ResultData(PARAM_ADDITIONAL_BACKCANCEL));
            Finish();
        }

        /// <summary>
        /// Hands the caller's extra back under the same key, or no data when it passed none.
        /// </summary>
        Intent ResultData(string key)
        {
            var value = Intent.GetSerializableExtra(key);
            if (value == null)
                return null;
            var data = new Intent();
            // The value is returned as text, so a bool passed in as true comes back as the string
            // "true".
            data.PutExtra(key, value.ToString());
            return data;
        }
    }
}
