/*
 * Runs a four-page feedback walkthrough in a dialog-themed activity. Each page shows an SVG
 * drawing in a WebView and a text, with page dots, back and next arrows and a skip control.
 * Swipes, taps on the containers, arrow clicks and skip all change CurrentPage and then call
 * SetPageData, which redraws the whole page and the dots. The static _aiResultsViewModel supplies
 * the SVG asset names and texts, keyed by page number. On the last page only, the title button
 * returns Result.Ok and finishes, and the cancel label goes back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using belveDex.Android.UIHelpers;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.IO;
using Java.Nio;
using Java.Nio.Charset;
using Java.Util;
using Model;
using ViewModel;
using Math = System.Math;
using BaseViewModel = ViewModel.BaseViewModel;
using StringBuilder = System.Text.StringBuilder;
using Uri = Android.Net.Uri;
using Android.Webkit;

namespace belveDex.Android.Activities.Feedback
{
    /// <summary>
    /// The dialog theme works together with OnCreate, which sets a full-size window with a
    /// transparent background.
    /// </summary>
    [Activity(Label = "OnboardingViewF", Theme = "@android:style/Theme.Dialog",
              ExcludeFromRecents = true)]
    public class OnboardingViewF : BaseActivity
    {
        public OnboardingViewF()
        {
        }

        /// <summary>
        /// Set in OnCreate. DrawPager and the last-page cancel border multiply numbers by it for
        /// stroke widths and corner radii, so it must exist before SetPageData first runs.
        /// </summary>
        protected Dp dp;

        /// <summary>
        /// One-based page index. The navigation methods keep it between 1 and TotalPages, and skip
        /// jumps straight to TotalPages.
        /// </summary>
        private int CurrentPage { get; set; } = 1;
        /// <summary>
        /// SetPageData has a separate branch for each of pages 1 to 4, so changing this count also
        /// needs new branches and matching dictionary entries.
        /// </summary>
        private int TotalPages => 4;
        /// <summary>
        /// X positions, in the touched view's coordinates, of the last Down and Up events. The
        /// initial -1 makes SP_Touch ignore an Up with no recorded Down, and so does a Down at
        /// exactly x = 0.
        /// </summary>
        private float _xdown = -1, _xup = -1;

        private RelativeLayout baseContainer; //containes all child views
        private RelativeLayout topContainer; //top popup bar with instructions

        private TextView lblTopTitle;
        private TextView lblTitle;
        private TextView lblCancel;
        private ImageView imgTitle; //title above the popup bar

        /// <summary>
        /// Static, so it is shared by every instance and can be assigned before the activity
        /// starts. SetPageData indexes its SVG names by keys 1 to 3 and its texts by keys 1 to 4,
        /// and a missing key throws KeyNotFoundException.
        /// </summary>
        public static AiResultsViewModel _aiResultsViewModel;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Android requires window features to be requested before SetContentView, or the
            // request throws.
            RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.OnboardingViewF);
            // Touches outside the dialog do not close it, so back and the last-page buttons are
            // the ways out.
            SetFinishOnTouchOutside(false);
            // -1 is the MATCH_PARENT layout value, so the window fills the screen in both
            // directions.
            int width = -1;
            int height = -1;
            Window.SetLayout(width, height);
            // A transparent background removes the theme's dialog frame, so only the layout's own
            // backgrounds show.
            Window.SetBackgroundDrawable(
                new ColorDrawable(Color.Transparent));
            dp = new Dp(ApplicationContext, 1);
            // Without a preassigned model, an empty result list is used, and the names and texts
            // still come from the model's own methods.
            if (_aiResultsViewModel == null)
            {
                _aiResultsViewModel = new AiResultsViewModel(new List<belveDexASR>());
            }
            _svgNames = _aiResultsViewModel?.GetFeedbackSVGNames();
            _feedbackTexts = _aiResultsViewModel?.GetFeedbackTextList();
            // Draws page 1, because CurrentPage starts at 1.
            SetupControls();
        }

        private Dictionary<int, string> _svgNames;
        private Dictionary<int, string> _feedbackTexts;


        /// <summary>
        /// These properties look up their view on first access and cache it. Several getters below
        /// also style the view at that moment, and SetPageData later overrides some of that styling
        /// per page.
        /// </summary>
        private RelativeLayout BaseContainer => baseContainer ?? (baseContainer = FindViewById<RelativeLayout>(Resource.Id.SBaseContainer));
        private RelativeLayout TopContainer => topContainer ?? (topContainer = FindViewById<RelativeLayout>(Resource.Id.STopContainer));
        private TextView LblTopTitle
        {
            get
            {
                if (lblTopTitle == null)
                {
                    lblTopTitle = FindViewById<TextView>(Resource.Id.STitle);
                    lblTopTitle.SetTextColor(Color.White);
                    lblTopTitle.Gravity = GravityFlags.Center;
                    lblTopTitle.Typeface = GetTypeface(Settings.InstructionsFont);
                }
                return lblTopTitle;
            }
        }
        private TextView LblTitle
        {
            get
            {
                if (lblTitle == null)
                {
                    lblTitle = FindViewById<TextView>(Resource.Id.SMessage);
                    lblTitle.SetTextColor(Color.ParseColor("#29265B"));
                    lblTitle.Gravity = GravityFlags.Center;
                    lblTitle.Typeface = GetTypeface(Settings.InstructionsFont);
                }
                return lblTitle;
            }
        }
        private TextView LblCancel
        {
            get
            {
                if (lblCancel == null)
                {
                    lblCancel = FindViewById<TextView>(Resource.Id.SCancel);
                    lblCancel.SetTextColor(Color.ParseColor("#6ECFF6"));
                    lblCancel.Gravity = GravityFlags.Center;
                    lblCancel.Typeface = GetTypeface(Settings.InstructionsFont);
                }
                return lblCancel;
            }
        }

        private ImageView ImgTitle =>
            imgTitle ?? (imgTitle = FindViewById<ImageView>(Resource.Id.STopImage));

        private WebView imv;
        /// <summary>
        /// A WebView is used to display inline SVG markup built by RunAnimation. The settings turn
        /// off JavaScript, caches, storage, zoom and scrollbars, so it acts as a static drawing
        /// surface.
        /// </summary>
        private WebView IvImage
        {
            get
            {
                if (imv == null)
                {
                    imv = FindViewById<WebView>(Resource.Id.SMainImage);
                    imv.DrawingCacheEnabled = false;
                    imv.Settings.SetAppCacheEnabled(false);
                    imv.Settings.CacheMode = CacheModes.NoCache;
                    imv.Settings.JavaScriptEnabled = false;
                    imv.Settings.SetLayoutAlgorithm(WebSettings.LayoutAlgorithm.SingleColumn);
                    imv.Settings.DefaultZoom = WebSettings.ZoomDensity.Far;
                    imv.Settings.DatabaseEnabled = false;
                    imv.Settings.DisplayZoomControls = false;
                    imv.Settings.DomStorageEnabled = false;
                    imv.Settings.LightTouchEnabled = false;
                    imv.Settings.LoadsImagesAutomatically = false;
                    imv.Settings.LoadWithOverviewMode = false;
                    imv.Settings.MediaPlaybackRequiresUserGesture = false;
                    imv.Settings.OffscreenPreRaster = false;
                    imv.Settings.PluginsEnabled = false;
                    imv.Settings.SetEnableSmoothTransition(false);
                    imv.Settings.SetGeolocationEnabled(false);
                    imv.Settings.SetRenderPriority(WebSettings.RenderPriority.High);
                    imv.Settings.SetSupportMultipleWindows (false);
                    imv.Settings.SetSupportZoom (false);
                    // An alpha of 1 out of 255 makes the background almost fully transparent, so
                    // the white container shows through.
                    imv.SetBackgroundColor(Color.Argb(1, 0, 0, 0));
                    imv.SetLayerType(LayerType.Software, null);
                    // A scale of 0 leaves the WebView at its default initial scale.
                    imv.SetInitialScale(0);
                    imv.Settings.UseWideViewPort = false;  // When 'false' the image is centered
                    imv.VerticalScrollBarEnabled = false;
                    imv.HorizontalScrollBarEnabled = false;
                }

                return imv;
            }
        } // Instead of image

        private LinearLayout llPager; //containes pagiging button views
        /// <summary>
        /// Each child of this layout is one page dot, which DrawPager restyles.
        /// </summary>
        private LinearLayout LlPager {
            get {
                if (llPager == null)
                    llPager = FindViewById<LinearLayout>(Resource.Id.SPager);
                return llPager;
            }
        }

        private LinearLayout llSkip;
        private LinearLayout LlSkip {
            get {
                if (llSkip == null)
                    llSkip = FindViewById<LinearLayout>(Resource.Id.SSkip);
                return llSkip;
            }
        }

        private ImageView ivSkip;
        private ImageView IvSkip {
            get {
                if (ivSkip == null)
                    ivSkip = FindViewById<ImageView>(Resource.Id.SImgSkip);
                return ivSkip;
            }
        }

        private TextView tvSkip;
        private TextView TvSkip {
            get {
                if(tvSkip == null)
                {
                    tvSkip = FindViewById<TextView>(Resource.Id.SSkipLable);
                    Color clr = Color.ParseColor("#6ECFF6");
                    tvSkip.SetTextColor(clr);
                    tvSkip.Typeface = GetTypeface(Settings.InstructionsFont);
                }
                return tvSkip;
            }
        }

        private ImageView imgBack;
        private ImageView ImgBack => imgBack ?? (imgBack = FindViewById<ImageView>(Resource.Id.SImgLeft));

        private ImageView imgNext;
        private ImageView ImgNext => imgNext ?? (imgNext = FindViewById<ImageView>(Resource.Id.SImgRight));

        private TextView tvPage;
        private TextView TvPage
        {
            get
            {
                if(tvPage == null)
                {
                    tvPage = FindViewById<TextView>(Resource.Id.lblPage);
                    tvPage.SetTextColor(Color.White);
                    tvPage.Gravity = GravityFlags.Center;
                    tvPage.Typeface = GetTypeface(Settings.InstructionsFont);
                }
                return tvPage;
            }
        }

        private void SetupControls()
        {
            SetPageData();
        }

        /// <summary>
        /// selPos is zero-based. Each child gets a new rounded shape with a 2*dp outline, filled
        /// only for the selected index. Example: on page 3, selPos is 2, and if child 0 is Gone the
        /// filled dot becomes child 3.
        /// </summary>
        public void DrawPager(int selPos)
        {
            bool bHidden = LlPager.GetChildAt(0).Visibility == ViewStates.Gone;
            if(bHidden) { selPos++; } //because hidden views are not considered by the standard GetChildAt() function!

            Color clr = Color.ParseColor("#6ECFF6");
            for (int i = 0; i < LlPager.ChildCount; i++)
            {
                GradientDrawable shape = new GradientDrawable();
                shape.SetStroke((int)(2 * dp), clr);
                shape.SetCornerRadius((float)(30 * dp));

                View v = LlPager.GetChildAt(i);
                if (i == selPos)
                {
                    shape.SetColor(clr);
                }
                else
                {
                    shape.SetColor(Color.Transparent);
                }
                v.Background = shape;
            }
        }

        /// <summary>
        /// The default back behaviour finishes the activity, and OnClose reuses it.
        /// </summary>
        public override void OnBackPressed()
        {
            base.OnBackPressed();
        }

        //provisoric fix; onTouch event propagates to the parent of the sender as well
        protected override void RegisterEvents()
        {
            // Both containers share one touch handler, which tells swipes from taps.
            // UnregisterEvents must remove exactly these handlers so that subscriptions stay
            // paired.
            TopContainer.Touch += SP_Touch;
            BaseContainer.Touch += SP_Touch;

            LlSkip.Click += LlSkip_Click;
            LblTitle.Click += BtnOk_Click;
            LblCancel.Click += OnClose;
            // The arrows use the EventHandler overloads, while SP_Touch calls the parameterless
            // ones. Both forms clamp at the first and last page.
            ImgBack.Click += SPLeft_Click;
            ImgNext.Click += SPRight_Click;
        }

        protected override void UnregisterEvents()
        {
            TopContainer.Touch -= SP_Touch;
            BaseContainer.Touch -= SP_Touch;

            LlSkip.Click -= LlSkip_Click;
            LblTitle.Click -= BtnOk_Click;
            LblCancel.Click -= OnClose;
            ImgBack.Click -= SPLeft_Click;
            ImgNext.Click -= SPRight_Click;
        }

        /// <summary>
        /// A Down records x. On Up, a horizontal move of more than 60 px counts as a swipe, and
        /// anything shorter counts as a tap. Example: Down at 100 and Up at 200 gives 100 &gt; 60
        /// to the right, so the previous page shows. Down at 300 and Up at 280 moves only 20, so it
        /// is treated as a tap.
        /// </summary>
        private void SP_Touch(object sender, View.TouchEventArgs e)
        {
            if(sender == LblTitle && CurrentPage == TotalPages)
            {
                return;
            }

            if (e.Event.Action == MotionEventActions.Down)
            {
                _xdown = e.Event.GetX();
            }
            if (e.Event.Action == MotionEventActions.Up)
            {
                _xup = e.Event.GetX();
                if (_xdown > 0)
                {
                    if (_xdown < _xup && (_xup - _xdown) > 60)
                    {
                        // A swipe to the right goes back a page, and one to the left goes forward.
                        SPLeft_Click();
                    }
                    else if (_xdown > _xup && (_xdown - _xup) > 60)
                    {
                        SPRight_Click();
                    }
                    else if (sender is View view)
                    {
                        if (BaseContainer != sender && TopContainer != sender)
                        {
                            (sender as View).CallOnClick(); // sender is only the title on the top
                        }
                        else
                        {
                            // The tap is compared with half of the touched view's width. A tap
                            // in the left half goes back, and one in the right half goes forward.
                            if (_xup < view.Width / 2)
                            {
                                // Example: on a view 1080 px wide the half is 540, so a tap at x =
                                // 300 goes back.
                                SPLeft_Click();
                            }
                            else
                            {
                                SPRight_Click();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing on page 1, so no redraw happens at the boundary.
        /// </summary>
        private void SPLeft_Click()
        {
            if(CurrentPage > 1)
            {
                CurrentPage--;
                SetPageData();
            }
        }

        /// <summary>
        /// Does nothing on the last page, so extra forward swipes leave it unchanged.
        /// </summary>
        private void SPRight_Click()
        {
            if (CurrentPage < TotalPages)
            {
                CurrentPage++;
                SetPageData();
            }
        }

        private void LlSkip_Click(object sender, EventArgs e)
        {
            // Jumps directly to the last page without passing through the pages in between.
            CurrentPage = TotalPages; //skip to the end
            SetPageData();
        }

        /// <summary>
        /// LblTitle shows text and is clickable on every page, so clicks before the last page are
        /// ignored. On the last page it returns Result.Ok to the caller and closes.
        /// </summary>
        private void BtnOk_Click(object sender, EventArgs e)
        {
            if (CurrentPage != TotalPages) return;
            SetResult(Result.Ok);
            Finish();
        }

        /// <summary>
        /// The cancel label is visible only on the last page, and this guard matches that. Going
        /// back without setting a result leaves Android's default cancelled result.
        /// </summary>
        private void OnClose(object sender, EventArgs e) 
        {
            if (CurrentPage != TotalPages) return;
            OnBackPressed();

        }

        private void SPLeft_Click(object sender, EventArgs e)
        {
            if (CurrentPage > 1)
            {
                CurrentPage--;
                SetPageData();
            }
        }

        private void SPRight_Click(object sender, EventArgs e)
        {
            
            if (CurrentPage < TotalPages)
            {
                CurrentPage++;
                SetPageData();
            }
        }

        //new versioning of quick feedback popups
        private void SetPageData()
        {
            // Rebuilds the full page state on every call. It resets the shared controls, applies
            // the layout for the last page or for another page, fills in the content for the
            // current page, restores the image visibility and finally redraws the dots.
            Color clr = Color.ParseColor("#6ECFF6");

            //init the buttons
            TvPage.Visibility = BookRecordingViewModel.IsRecordingEnabled ? ViewStates.Visible : ViewStates.Gone;
            // The skip label and the cancel button use the same localized text.
            TvSkip.Text = BaseViewModel.LocalizedString("introduction_skip");
            LblCancel.Text = BaseViewModel.LocalizedString("introduction_skip");
            IvSkip.SetColorFilter(clr);
            ImgBack.SetColorFilter(clr);
            ImgNext.SetColorFilter(clr);

            //init the top container
            LblTopTitle.Visibility = ViewStates.Invisible;
            BaseContainer.SetBackgroundColor(Color.White);
            // The image is hidden here and shown again near the end of the method for every page
            // except 4.
            IvImage.Visibility = ViewStates.Invisible;
            ImgTitle.Visibility = ViewStates.Gone;
            LblTopTitle.Visibility = ViewStates.Gone;

            // The last page turns LblTitle into a filled rounded button. Example: on a 1080x1920
            // screen the smaller side is 1080, the image side is 1080/2.3, which truncates to 469,
            // and the margin is 1080/20 = 54. That gives a 54 px text size, padding of 54 and 27,
            // and a corner radius of 108.
            if (CurrentPage == TotalPages)
            {
                ImgNext.Visibility = ViewStates.Invisible;
                ImgBack.Visibility = ViewStates.Visible;
                LblCancel.Visibility = ViewStates.Visible;
                TopContainer.Visibility = ViewStates.Gone;
                var iLayout1 = IvImage.LayoutParameters;
                iLayout1.Height = (int)(Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels) / 2.3f);
                iLayout1.Width = iLayout1.Height;
                IvImage.LayoutParameters = iLayout1;

                int margin = Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels) / 20;
                IvImage.SetPadding(0, 0, 0, margin);

                LblTitle.Text = LocalizedString("feedback_ButtonTryFeedback");
                LblTitle.SetTextSize(ComplexUnitType.Px, margin);
                LblTitle.SetPadding(margin, margin / 2, margin, margin / 2);
                GradientDrawable shapeT = new GradientDrawable();
                shapeT.SetColor(clr);
                shapeT.SetCornerRadius(margin * 2);
                LblTitle.SetTextColor(Color.White);
                LblTitle.Background = shapeT;
                // Measuring with 0 (an unspecified measure spec) gives the label's natural width,
                // including its padding, for the comparison below.
                LblTitle.Measure(0, 0);

                LblCancel.SetTextSize(ComplexUnitType.Px, margin);
                LblCancel.SetPadding(margin, margin / 2, margin, margin / 2);
                GradientDrawable shapeC = new GradientDrawable();
                shapeC.SetColor(Color.White);
                shapeC.SetStroke((int)(2 * dp), clr);
                shapeC.SetCornerRadius(margin * 2);
                LblCancel.Background = shapeC;
                LblCancel.Measure(0, 0);

                //widen btn Cancel if narrower than btn Title
                if (LblCancel.MeasuredWidth < LblTitle.MeasuredWidth)
                {
                    // Example: if the title measures 400 px and the cancel label 300 px, the
                    // cancel width is set to 400 so both buttons match.
                    var lp = LblCancel.LayoutParameters;
                    lp.Width = LblTitle.MeasuredWidth;
                    LblCancel.LayoutParameters = lp;
                }
            }
            else
            {
                ImgNext.Visibility = ViewStates.Visible;
                ImgBack.Visibility = CurrentPage > 1? ViewStates.Visible : ViewStates.Invisible;
                LblCancel.Visibility = ViewStates.Gone;
                TopContainer.Visibility = ViewStates.Visible;
                var iLayout = IvImage.LayoutParameters;
                iLayout.Height = (int)(Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels) / 2.3f);
                iLayout.Width = iLayout.Height;
                IvImage.LayoutParameters = iLayout;

                // Pages before the last use the larger divisor 15. On a 1080-pixel short side that
                // gives 72 px for the margin and the text size.
                int margin = Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels) / 15;
                IvImage.SetPadding(0, 0, 0, margin);

                // This restores the text colour and the transparent background, undoing the white
                // text and rounded button from the last page when the user goes back from it.
                LblTitle.SetTextColor(Color.ParseColor("#29265B"));
                LblTitle.SetTextSize(ComplexUnitType.Px, (Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels) / 15));
                LblTitle.SetBackgroundColor(Color.Transparent);
                LblTitle.SetPadding(margin, margin / 2, margin, margin / 2);
            }

            // Invisible rather than Gone keeps skip's space in the layout on the last page.
            LlSkip.Visibility = CurrentPage < TotalPages ? ViewStates.Visible : ViewStates.Invisible;

            if (CurrentPage == 1)
            {
                // bResize is false, so the SVG is shown as stored and ResizeSVG is not called.
                RunAnimation(IvImage, _svgNames[1], false);
                LblTitle.Visibility = ViewStates.Visible;
                LblTitle.Text = _feedbackTexts[1];
            }
            if (CurrentPage == 2)
            {
                RunAnimation(IvImage, _svgNames[2], false);
                LblTitle.Visibility = ViewStates.Visible;
                LblTitle.Text = _feedbackTexts[2];
            }
            if (CurrentPage == 3)
            {
                RunAnimation(IvImage, _svgNames[3], false);
                LblTitle.Visibility = ViewStates.Visible;
                LblTitle.Text = LocalizedString("testbookintroVM_Headset");
                LblTitle.Visibility = ViewStates.Gone;
                // Page 3 shows its text in the top title instead of the main label.
                LblTopTitle.Visibility = ViewStates.Visible;
                LblTopTitle.SetTextColor(Color.ParseColor("#29265B"));
                LblTopTitle.SetTextSize(ComplexUnitType.Px, (Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels) / 15));
                LblTopTitle.Text = _feedbackTexts[3];
            }
            if (CurrentPage == 4)
            {
                // Page 4 has no drawing, and its text is placed in the padded top title.
                IvImage.Visibility = ViewStates.Gone;
                LblTitle.Visibility = ViewStates.Visible;
                LblTitle.Text = LocalizedString("feedback_ButtonTryFeedback");
                int margin = Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels) / 15;
                LblTopTitle.Visibility = ViewStates.Visible;
                LblTopTitle.SetPadding(margin, margin, margin, margin);
                LblTopTitle.SetTextColor(Color.ParseColor("#29265B"));
                LblTopTitle.SetTextSize(ComplexUnitType.Px, margin);
                LblTopTitle.Text = _feedbackTexts[4];
            }

            // The reset at the start hid the image, so pages 1 to 3 need it shown again here.
            if (CurrentPage != 4)
            {
                IvImage.Visibility = ViewStates.Visible;
            }

            // Converts the one-based page number to the zero-based dot index that DrawPager
            // expects.
            DrawPager(CurrentPage - 1);
        }

        /// <summary>
        /// Reads an SVG asset as UTF-8 text and wraps it in a minimal HTML page. It then loads the
        /// page into the given WebView and makes the WebView visible.
        /// </summary>
        public void RunAnimation(WebView wv, string svgFileName, bool bResize = true)
        {
            // Start animation from SVG file

            StringBuilder svgInnerText = new StringBuilder();
            // The name is a path relative to the app's assets folder. Opening an asset that does
            // not exist throws an IO exception.
            Stream istream = Assets.Open(svgFileName);
            BufferedReader br = new BufferedReader(new InputStreamReader(istream, StandardCharsets.Utf8));
            string line;
            // ReadLine removes line terminators, so the lines are appended with no separator
            // between them.
            while ((line = br.ReadLine()) != null)
            {
                svgInnerText.Append(line);
            }
            // Closing the BufferedReader also closes the wrapped reader and asset stream.
            br.Close();

            string svgText = svgInnerText.ToString();

            if (bResize)
            {
                // Runs only when bResize is true, passing 2048 and 1536 to ResizeSVG.
                svgText = BaseViewModel.CurrentBookVM.BookChoiceViewModel.ResizeSVG(svgInnerText.ToString(), 2048d, 1536d);

                // Preserve the Aspect ratio in case it is set to 'none'
                svgText = svgText.Replace("preserveAspectRatio=\"none\"", "");
            }
            // The body has zero margin and padding, centred text, a transparent background and
            // full size, so the SVG sits centred over the white container.
            string str = "<html><body style='margin:0px;padding:0px;border:0px;text-align:center;background-color:transparent;height:100%;width:100%;'>" + svgText + "</body></html>";

            wv.Visibility = ViewStates.Visible;
            // With a null base URL the page has no origin for relative references, so the markup
            // has to be self-contained.
            wv.LoadDataWithBaseURL(null, str, "text/html", "utf-8", null);
        }
    }
}
