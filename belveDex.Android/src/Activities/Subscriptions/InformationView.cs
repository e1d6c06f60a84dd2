/*
 * Shows HTML files from the app's assets in a WebView. It starts with the terms file, two buttons
 * switch between that and the privacy file, and the back icon finishes the activity. An
 * InformationViewModel is built with the screen size and then discarded; after that, the layout
 * reads only static members of InformationViewModel (the title, button labels and file names). A
 * file that cannot be read is logged and leaves the WebView showing whatever it showed before.
 */
using System;
using System.IO;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using belveDex.Android.Extensions;
using belveDex.Android.UIHelpers;
using Common;
using ViewModel;

namespace belveDex.Android.Activities.Subscriptions
{
    /// <summary>
    /// The terms and the privacy policy, in the user's instruction language, read from the app's
    /// assets (InformationViewModel names the files).
    /// </summary>
    [Activity(Label = "InformationView", ScreenOrientation = ScreenOrientation.Sensor)]
    public class InformationView : BaseActivity
    {
        /// <summary>
        /// "1" when opened from the home menu.
        /// </summary>
        public static string PARAM_INFO_HOME = "INFO_HOME";

        private WebView _webView;
        private ImageView _btnBack;
        private Button _btnTerms, _btnPrivacy;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var dp = new Dp(ApplicationContext, 1f);
            // Constructed before any of the static members below are read; the instance itself is
            // not kept.
            new InformationViewModel(Resources.DisplayMetrics.WidthPixels, Resources.DisplayMetrics.HeightPixels);

            var root = new LinearLayout(this) { Orientation = Orientation.Vertical };
            root.SetBackgroundColor(Resource.Color.BelvedexBlue.ToColor(this));
            var header = new LinearLayout(this) { Orientation = Orientation.Horizontal };
            header.SetGravity(GravityFlags.CenterVertical);
            _btnBack = new ImageView(this);
            // The icon's drawable name comes from BaseViewModel.GetIcon for the books button key
            // with "V1", and is resolved by name through GetIdentifier.
            _btnBack.SetImageResource(Resources.GetIdentifier(BaseViewModel.GetIcon(ThemesKeys.BookView_booksBTN, "V1"), "drawable", PackageName));
            header.AddView(_btnBack, new LinearLayout.LayoutParams((int)(50 * dp), (int)(50 * dp)));
            var title = new TextView(this) { Text = InformationViewModel.StrTitle, Gravity = GravityFlags.Center };
            title.SetTextColor(Color.White);
            title.SetTextSize(global::Android.Util.ComplexUnitType.Sp, 22);
            // Weight 1 lets the title take all the width the back icon leaves.
            header.AddView(title, new LinearLayout.LayoutParams(LP.WW) { Weight = 1 });
            root.AddView(header, LP.MW);

            var buttons = new LinearLayout(this) { Orientation = Orientation.Horizontal };
            _btnTerms = new Button(this) { Text = InformationViewModel.StrTerms };
            buttons.AddView(_btnTerms, new LinearLayout.LayoutParams(LP.WW) { Weight = 1 });
            _btnPrivacy = new Button(this) { Text = InformationViewModel.StrPrivacy };
            buttons.AddView(_btnPrivacy, new LinearLayout.LayoutParams(LP.WW) { Weight = 1 });
            root.AddView(buttons, LP.MW);

            _webView = new WebView(this);
            // Weight 1 gives the WebView the height left under the header and the buttons.
            root.AddView(_webView, new LinearLayout.LayoutParams(LP.MW) { Weight = 1 });
            SetContentView(root);

            // The terms are shown first on every creation.
            ShowFile(InformationViewModel.strTnCFile);
        }

        protected override void RegisterEvents()
        {
            _btnBack.Click += BtnBack_Click;
            _btnTerms.Click += BtnTerms_Click;
            _btnPrivacy.Click += BtnPrivacy_Click;
        }

        protected override void UnregisterEvents()
        {
            _btnBack.Click -= BtnBack_Click;
            _btnTerms.Click -= BtnTerms_Click;
            _btnPrivacy.Click -= BtnPrivacy_Click;
        }

        private void BtnBack_Click(object sender, EventArgs e)
        {
            Finish();
        }

        private void BtnTerms_Click(object sender, EventArgs e)
        {
            ShowFile(InformationViewModel.strTnCFile);
        }

        private void BtnPrivacy_Click(object sender, EventArgs e)
        {
            ShowFile(InformationViewModel.strPrivacyFile);
        }

        private void ShowFile(string fileName)
        {
            try
            {
                // Assets.Open throws when the file does not exist. The exception is logged, and
                // the WebView keeps its previous page, or stays blank on the first load. The using
                // block closes the reader and its asset stream.
                using (var reader = new StreamReader(Assets.Open(fileName)))
                {
                    // The whole file is read into one string. With a null base URL the page has no
                    // asset base, so relative links or images inside the HTML do not resolve to
                    // asset files.
                    _webView.LoadDataWithBaseURL(null, reader.ReadToEnd(), "text/html", "utf-8", null);
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.LogMessage("InformationView: " + fileName + " " + ex.Message);
            }
        }
    }
}
