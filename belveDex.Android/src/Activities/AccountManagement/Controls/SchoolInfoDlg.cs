/*
 * Dialog-styled activity that shows one message passed in the PARAM_TITLE extra, with an OK button
 * that closes it with Result.Ok. OnCreate inflates the layout, gives the container a rounded
 * background on a transparent window, then SetupControls shows the button and the message. Each
 * view is found and styled once on first use through its property, and the OK click handler is
 * attached and detached in RegisterEvents and UnregisterEvents.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using static ViewModel.UserViewModel;
using ViewModel;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Graphics;
using belveDex.Android.Extensions;
using Common.Enums;
using Android.Views.InputMethods;
using Plugin.CurrentActivity;
using Android.Content.PM;

namespace belveDex.Android.Activities.AccountManagement.Controls
{
    [Activity(Label = "SchoolInfoDlg", Theme = "@android:style/Theme.Dialog", ExcludeFromRecents = true)]
    public class SchoolInfoDlg : BaseActivity
    {
        /// <summary>
        /// Intent extra key for the message text.
        /// </summary>
        public static string PARAM_TITLE = "title";

        LinearLayout viewContainer;
        ImageView imgAvatar;
        TextView lblMessage;
        Button btnOk;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.school_info_layout);

            // Container background uses the app background color with the shared dialog corner
            // radius.
            GradientDrawable gdExternalViewContainer = new GradientDrawable();
            gdExternalViewContainer.SetColor((int)Resource.Color.background_color.ToColor(this));
            gdExternalViewContainer.SetCornerRadius(Resources.GetDimension(Resource.Dimension.dlg_corner_radius));

            ViewContainer.Background = gdExternalViewContainer;

            // A transparent window background lets the rounded container corners show.
            Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
            SetupControls();
        }

        private void SetupControls()
        {
            BtnOk.Visibility = ViewStates.Visible;

            // Read as a serializable extra and turned into text with ToString, so any serializable
            // value is accepted.
            var title = Intent.GetSerializableExtra(PARAM_TITLE);
            // With no extra or an empty value, the message keeps the visibility set in the layout.
            if (title != null && !string.IsNullOrEmpty(title.ToString()))
            {
                LblMessage.Visibility = ViewStates.Visible;


                LblMessage.Text = "" + title.ToString();
                // Text size is given in sp, so it follows the user's font scale.
                LblMessage.SetTextSize(global::Android.Util.ComplexUnitType.Sp, 17);
            }
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
        }

        protected override void RegisterEvents()
        {
            // Reading BtnOk here also performs its one-time lookup and styling.
            BtnOk.Click += BtnOk_Click;
        }

        protected override void UnregisterEvents()
        {
            BtnOk.Click -= BtnOk_Click;
        }

        /// <summary>
        /// Only the OK button returns Result.Ok; leaving with back returns Android's default
        /// cancelled result.
        /// </summary>
        void BtnOk_Click(object sender, EventArgs e)
        {
            SetResult(Result.Ok);
            Finish();
        }

        LinearLayout ViewContainer
        {
            get
            {
                // Finds the container on first use and keeps it for later reads.
                return viewContainer ?? (viewContainer = FindViewById<LinearLayout>(Resource.Id.viewContainer));
            }
        }

        ImageView ImgAvatar
        {
            get
            {
                if (imgAvatar == null)
                {
                    imgAvatar = FindViewById<ImageView>(Resource.Id.imgAvatar);
                }
                return imgAvatar;
            }
        }

        TextView LblMessage
        {
            get
            {
                // Color and typeface are applied only on the first lookup; later reads return the
                // cached view.
                if (lblMessage == null)
                {
                    lblMessage = FindViewById<TextView>(Resource.Id.lblMessage);
                    lblMessage.SetTextColor(Resource.Color.mid_gray.ToColor(this));
                    lblMessage.Typeface = GetTypeface(ViewModel.Settings.InstructionsFont);

                }
                return lblMessage;
            }
        }

        Button BtnOk
        {
            get
            {
                // Text color, typeface and the localized OK label are applied once, when the
                // button is first found.
                if (btnOk == null)
                {
                    btnOk = FindViewById<Button>(Resource.Id.btnOk);
                    btnOk.SetTextColor(Color.White);
                    btnOk.Typeface = GetTypeface(ViewModel.Settings.InstructionsFont);
                    btnOk.Text = LocalizedString("baseVM_OKAlert");                }
                return btnOk;
            }
        }

    }
}
