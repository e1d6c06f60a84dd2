/*
 * A dialog-themed activity walks through six instruction pages. Each page shows an SVG from the
 * app assets in a WebView, a localized caption, and a row of dots marking the current page.
 * CurrentPage is the only navigation state: swipes, side taps and the skip control change it and
 * then call SetPageData, which restyles every view for that page and ends by repainting the dots
 * through DrawPager. Views are looked up lazily through properties that style them on first
 * access, so they are valid only after SetContentView. On the last page the caption becomes a
 * rounded button whose click runs the back-press path.
 */
using System;
using System.Linq;
using System.Text;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Util;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Webkit;
using Java.IO;
using Java.Nio.Charset;
using belveDex.Android.Extensions;

namespace belveDex.Android.Activities.Onboarding
{
    /// <summary>
    /// The dialog theme is paired in OnCreate with a match-parent window and a transparent
    /// background, so the dialog covers the whole screen.
    /// </summary>
    [Activity(Label = "OnboardingViewBV", Theme = "@android:style/Theme.Dialog", ExcludeFromRecents = true)]
    public class OnboardingViewBV : BaseActivity
    {
        /// <summary>
        /// Assigned in OnCreate before SetupControls runs; DrawPager uses it in its size
        /// arithmetic, so it must be set before the first page is drawn.
        /// </summary>
        protected belveDex.Android.UIHelpers.Dp dp;

        private RelativeLayout baseContainer;
        private RelativeLayout BaseContainer
        {
            get
            {
                // Looks the view up on first access and caches it; if the lookup returns null, it
                // is repeated on every access.
                return baseContainer ?? (this.baseContainer = this.FindViewById<RelativeLayout>(Resource.Id.baseContainer));
            }
        }
        private RelativeLayout topContainer;
        private RelativeLayout TopContainer
        {
            get
            {
                return topContainer ?? (this.topContainer = this.FindViewById<RelativeLayout>(Resource.Id.topContainer));
            }
        }
        private TextView lblTopTitle;
        private TextView LblTopTitle
        {
            get
            {
                // The styling below runs once, when the view is first found; later property reads
                // return the cached, already styled view.
                if (this.lblTopTitle == null)
                {
                    this.lblTopTitle = this.FindViewById<TextView>(Resource.Id.onbLblTopTitle);
                    this.lblTopTitle.SetTextColor(global::Android.Graphics.Color.White);
                    this.lblTopTitle.Gravity = GravityFlags.Center;
                    this.lblTopTitle.Typeface = base.GetTypeface(ViewModel.Settings.InstructionsFont);
                }

                return this.lblTopTitle;
            }
        }
        private TextView lblTitle;
        private TextView LblTitle
        {
            get
            {
                if (this.lblTitle == null)
                {
                    this.lblTitle = this.FindViewById<TextView>(Resource.Id.onbLblTitle);
                    // SetPageData sets this label's color again on every page, so this first value
                    // is always replaced before the user sees it.
                    this.lblTitle.SetTextColor(global::Android.Graphics.Color.ParseColor("#29265B"));
                    this.lblTitle.Gravity = GravityFlags.Center;
                    this.lblTitle.Typeface = base.GetTypeface(ViewModel.Settings.InstructionsFont);
                }

                return this.lblTitle;
            }
        }
        private ImageView imgTitle;
        private ImageView ImgTitle
        {
            get
            {
                return imgTitle ?? (this.imgTitle = this.FindViewById<ImageView>(Resource.Id.onbImgTitle));
            }
        }
        private int TotalPages
        {
            get
            {
                // SetPageData has one branch for each page from 1 to 6, and the last-page logic
                // compares against this value, so changing it needs a matching branch and a
                // matching pager dot.
                return 6;
            }
        }
        /// <summary>
        /// 1-based; SPLeft_Click and SPRight_Click keep it within 1..TotalPages, and LlSkip_Click
        /// sets it straight to TotalPages.
        /// </summary>
        private int CurrentPage { get; set; } = 1;
        private WebView imv;
        private WebView IvImage
        {
            get
            {
                if (this.imv == null)
                {
                    // Configured once on first access: JavaScript, caching, zoom, storage and
                    // scroll bars are turned off, and rendering uses a software layer.
                    this.imv = this.FindViewById<WebView>(Resource.Id.onbIvImage);
                    this.imv.DrawingCacheEnabled = false;
                    this.imv.Settings.SetAppCacheEnabled(false);
                    this.imv.Settings.CacheMode = CacheModes.NoCache;
                    this.imv.Settings.JavaScriptEnabled = false;
                    this.imv.Settings.SetLayoutAlgorithm(WebSettings.LayoutAlgorithm.SingleColumn);
                    this.imv.Settings.DefaultZoom = WebSettings.ZoomDensity.Far;
                    this.imv.Settings.DatabaseEnabled = false;
                    this.imv.Settings.DisplayZoomControls = false;
                    this.imv.Settings.DomStorageEnabled = false;
                    this.imv.Settings.LightTouchEnabled = false;
                    this.imv.Settings.LoadsImagesAutomatically = false;
                    this.imv.Settings.LoadWithOverviewMode = false;
                    this.imv.Settings.MediaPlaybackRequiresUserGesture = false;
                    this.imv.Settings.OffscreenPreRaster = false;
                    this.imv.Settings.PluginsEnabled = false;
                    this.imv.Settings.SetEnableSmoothTransition(false);
                    this.imv.Settings.SetGeolocationEnabled(false);
                    this.imv.Settings.SetRenderPriority(WebSettings.RenderPriority.High);
                    this.imv.Settings.SetSupportMultipleWindows(false);
                    this.imv.Settings.SetSupportZoom(false);
                    // Alpha 1 of 255, so the background is black at almost zero opacity.
                    this.imv.SetBackgroundColor(global::Android.Graphics.Color.Argb(1, 0, 0, 0));
                    this.imv.SetLayerType(LayerType.Software, null);
                    // A scale of 0 leaves the initial zoom to the WebView default.
                    this.imv.SetInitialScale(0);
                    this.imv.Settings.UseWideViewPort = false;
                    this.imv.VerticalScrollBarEnabled = false;
                    this.imv.HorizontalScrollBarEnabled = false;
                }

                return this.imv;
            }
        }
        private LinearLayout llPager;
        private LinearLayout LlPager
        {
            get
            {
                return this.llPager ?? (this.llPager = this.FindViewById<LinearLayout>(Resource.Id.onb_llPages));
            }
        }

        private LinearLayout llSkip;
        private LinearLayout LlSkip
        {
            get
            {
                return this.llSkip ?? (this.llSkip = this.FindViewById<LinearLayout>(Resource.Id.onb_llSkip));
            }
        }

        private ImageView ivSkip;
        private ImageView IvSkip
        {
            get
            {
                return this.ivSkip ?? (this.ivSkip = this.FindViewById<ImageView>(Resource.Id.onb_ivSkip));
            }
        }
        private TextView tvSkip;
        private TextView TvSkip
        {
            get
            {
                if (this.tvSkip == null)
                {
                    this.tvSkip = this.FindViewById<TextView>(Resource.Id.onb_tvSkip);
                    // The same hex value is used for the pager dots and for the skip icon filter
                    // in SetPageData.
                    global::Android.Graphics.Color skipColor = global::Android.Graphics.Color.ParseColor("#6ECFF6");
                    this.tvSkip.SetTextColor(skipColor);
                    this.tvSkip.Typeface = GetTypeface(ViewModel.Settings.InstructionsFont);
                }
                return this.tvSkip;
            }
        }
        private TextView tvPage;
        private TextView TvPage
        {
            get
            {
                if (this.tvPage == null)
                {
                    this.tvPage = this.FindViewById<TextView>(Resource.Id.onbTvPage);
                    this.tvPage.SetTextColor(global::Android.Graphics.Color.White);
                    this.tvPage.Gravity = GravityFlags.Center;
                    this.tvPage.Typeface = GetTypeface(ViewModel.Settings.InstructionsFont);
                }
                return this.tvPage;
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Window features must be requested before content is set, so this call has to stay
            // ahead of SetContentView.
            base.RequestWindowFeature(WindowFeatures.NoTitle);

            SetContentView(Resource.Layout.Onboarding);
            // Taps outside the dialog do not close it.
            SetFinishOnTouchOutside(false);
            var height = ViewGroup.LayoutParams.MatchParent;
            var width = ViewGroup.LayoutParams.MatchParent;
            Window.SetLayout(width, height);
            Window.SetBackgroundDrawable(new ColorDrawable(global::Android.Graphics.Color.Transparent));

            dp = new belveDex.Android.UIHelpers.Dp(this.ApplicationContext, 1.0f);
            // SetupControls only calls SetPageData, so the first page is drawn here with
            // CurrentPage still at 1.
            SetupControls();
        }

        private void SetupControls()
        {
            SetPageData();
        }

        /// <summary>
        /// A value of -1 means no Down has been recorded. SP_Touch evaluates a gesture only when
        /// _xdown &gt; 0, so a Down at X 0 is ignored in the same way.
        /// </summary>
        private float _xdown = -1;
        private float _xup = -1;
        /// <summary>
        /// selPos is a 0-based page index. If the first dot is Gone, the index shifts by one so a
        /// visible dot is highlighted. For example, page 3 gives selPos 2, and with the first child
        /// hidden child 3 is filled. Every child gets a ring with a stroke of 2*dp and a corner
        /// radius of 30*dp. The selected dot is filled with the dot color and the rest stay
        /// transparent.
        /// </summary>
        public void DrawPager(int selPos)
        {
            bool isHide = LlPager.GetChildAt(0).Visibility == ViewStates.Gone;
            if(isHide)
            {
                selPos++;
            }
            var dotColor = global::Android.Graphics.Color.ParseColor("#6ECFF6");
            for (int i = 0; i < LlPager.ChildCount; i++)
            {

                // Each dot gets its own drawable so that the selected dot's fill differs from the
                // others.
                GradientDrawable border = new GradientDrawable();
                border.SetStroke(((int)(2 * dp)), dotColor);
                border.SetCornerRadius(((float)(30 * dp)));

                View v = LlPager.GetChildAt(i);
                if (i == selPos)
                {
                    border.SetColor((int)dotColor);
                }
                else
                {
                    border.SetColor((int)global::Android.Graphics.Color.Transparent);
                }

                v.Background = border;
            }


        }

        /// <summary>
        /// Only forwards to the base activity; OnClose reaches the close path through this method.
        /// </summary>
        public override void OnBackPressed()
        {
            base.OnBackPressed();
        }

        /// <summary>
        /// Paired with UnregisterEvents; every handler added here must be removed there with the
        /// same method, or subscriptions stack. Reading these properties also triggers their lazy
        /// lookup and styling.
        /// </summary>
        protected override void RegisterEvents()
        {
            this.TopContainer.Touch += SP_Touch;
            this.BaseContainer.Touch += SP_Touch;
            this.LlSkip.Click += LlSkip_Click;

            this.LblTitle.Click += OnClose;
        }

        /// <summary>
        /// Mirrors RegisterEvents one for one.
        /// </summary>
        protected override void UnregisterEvents()
        {
            this.TopContainer.Touch -= SP_Touch;
            this.BaseContainer.Touch -= SP_Touch;
            this.LlSkip.Click -= LlSkip_Click;

            this.LblTitle.Click -= OnClose;

        }

        private void SP_Touch(object sender, View.TouchEventArgs e)
        {
            // On the last page, touches whose sender is the title label are ignored here.
            if(sender == LblTitle && CurrentPage == this.TotalPages)
            {
                return;
            }
            
            // Down records the start X; Up compares it with the end X to decide between a swipe
            // and a tap.
            if (e.Event.Action == MotionEventActions.Down)
            {
                _xdown = e.Event.GetX();
            }

            if (e.Event.Action == MotionEventActions.Up)
            {
                _xup = e.Event.GetX();
                if (_xdown > 0 )
                {
                    // A horizontal move of more than 60 raw pixels is a swipe. Down 100, Up 200
                    // gives +100, a rightward swipe, so the previous page opens. Down 500, Up 420
                    // gives 80 leftward, so the next page opens. Moves of 60 pixels or less count
                    // as taps.
                    if (_xdown < _xup && ( _xup - _xdown) > 60)
                    {
                        SPLeft_Click();
                    }
                    else if (_xdown > _xup && (_xdown - _xup) > 60)
                    {
                        SPRight_Click();
                    }
                    else
                    {
                        // For a tap, any sender other than the two containers receives a click. On
                        // a container, the side of the screen where the tap ends picks the
                        // direction.
                        if (sender is View)
                        {
                            if(BaseContainer != sender && TopContainer != sender)
                            {
                                (sender as View).CallOnClick();
                            }
                            else
                            {
                                // The midpoint is half of the current screen width. In portrait,
                                // for example, a 1080x1920 screen splits at 540, so taps left of
                                // that X page back.
                                if (_xup < Resources.DisplayMetrics.WidthPixels / 2)
                                {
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
        }

        /// <summary>
        /// A no-op on page 1, so no redraw happens.
        /// </summary>
        private void SPLeft_Click()
        {
            if (CurrentPage > 1)
            {
                CurrentPage--;
                SetPageData();
            }
        }

        /// <summary>
        /// A no-op on the last page, so no redraw happens.
        /// </summary>
        private void SPRight_Click()
        {
            if (CurrentPage < TotalPages)
            {
                CurrentPage++;
                SetPageData();
            }
        }

        /// <summary>
        /// Jumps to the last page, which shows the start button and hides the skip control.
        /// </summary>
        private void LlSkip_Click(object sender, EventArgs e)
        {
            this.CurrentPage = this.TotalPages;
            SetPageData();
        }

        /// <summary>
        /// Clicks on the caption do nothing until the last page, where the caption is styled as a
        /// button.
        /// </summary>
        private void OnClose(object sender, EventArgs e)
        {
            if(this.CurrentPage == TotalPages)
            {
                this.OnBackPressed();
            }
        }

        /// <summary>
        /// Same bounds and redraw as the parameterless overload, but in event-handler form.
        /// </summary>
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

        /// <summary>
        /// Resets the shared view state on every call, applies last-page or regular styling, then
        /// loads the page's SVG and caption, and finally repaints the dots.
        /// </summary>
        private void SetPageData()
        {
            global::Android.Graphics.Color skipColor = global::Android.Graphics.Color.ParseColor("#6ECFF6");
            
            // The page counter is shown only when recording is enabled in the view model, and Gone
            // otherwise.
            TvPage.Visibility = ViewModel.BookRecordingViewModel.IsRecordingEnabled ? ViewStates.Visible: ViewStates.Gone;

            this.TvSkip.Text = ViewModel.BaseViewModel.LocalizedString("introduction_skip");
            this.IvSkip.SetColorFilter(skipColor);

            this.LblTopTitle.Visibility = ViewStates.Invisible;

            BaseContainer.SetBackgroundColor(global::Android.Graphics.Color.White);
            IvImage.Visibility = ViewStates.Invisible;
            ImgTitle.Visibility = ViewStates.Gone;

            //start recording button
            if (CurrentPage == TotalPages)
            {
                // The image is a square with a side of min(height, width)/2.3, and the padding
                // unit is min/15. On a 1080x1920 screen that gives a side of 469 px, a padding
                // unit of 72 px, 72 px caption text, 72/36 padding and a corner radius of 144.
                TopContainer.Visibility = ViewStates.Gone;
                var p = IvImage.LayoutParameters;
                p.Height = (int)(Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels) / 2.3f);
                p.Width = p.Height;
                IvImage.LayoutParameters = p;

                int btnPadding = (int)(Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels) / 15.0f);
                IvImage.SetPadding(0, 0, 0, btnPadding);

                LblTitle.SetTextSize(ComplexUnitType.Px, (float)btnPadding);
                LblTitle.SetPadding(btnPadding, btnPadding / 2, btnPadding, btnPadding / 2);

                GradientDrawable gd = new GradientDrawable();
                // The fill comes from the button_color resource, converted by ToColor from the
                // extensions namespace.
                gd.SetColor((int)Resource.Color.button_color.ToColor(this));
                gd.SetCornerRadius((float)(btnPadding*2));
                
                LblTitle.SetTextColor(global::Android.Graphics.Color.White);
                
                LblTitle.Background = gd;
            }
            else
            {
                // Uses the same image size and padding as the last page, but resets the caption to
                // dark text on a transparent background, which undoes the button look when the
                // user returns from the last page.
                TopContainer.Visibility = ViewStates.Visible;
                var p = IvImage.LayoutParameters;
                p.Height = (int)(Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels) / 2.3f);
                p.Width = p.Height;
                IvImage.LayoutParameters = p;
                int btnPadding = (int)(Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels) / 15.0f);
                IvImage.SetPadding(0, 0, 0, btnPadding);

                LblTitle.SetTextColor(global::Android.Graphics.Color.ParseColor("#29265B"));
                // The integer division gives the same pixel size as btnPadding: 1080/15 is 72.
                LblTitle.SetTextSize(ComplexUnitType.Px, (float)(Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels) / 15));
                LblTitle.SetBackgroundColor(global::Android.Graphics.Color.Transparent);
                LblTitle.SetPadding(btnPadding, btnPadding / 2, btnPadding, btnPadding / 2);
            }

            // Invisible rather than Gone, so the skip area keeps its place in the layout on the
            // last page.
            LlSkip.Visibility = CurrentPage < TotalPages ? ViewStates.Visible : ViewStates.Invisible;
            if (CurrentPage == 1)
            {
                // Each page passes false for bResize, so its SVG is shown exactly as stored in the
                // assets.
                this.RunAnimation(this.IvImage, "testIntro_Coach.svg", false);
                LblTitle.Visibility = ViewStates.Visible;
                LblTitle.Text = LocalizedString("testbookintroVM_GetReady");
            }
            if (CurrentPage == 2)
            {
                this.RunAnimation(this.IvImage, "testIntro_Noise.svg", false);

                LblTitle.Visibility = ViewStates.Visible;
                LblTitle.Text = LocalizedString("testbookintroVM_QuietPlace");
            }
            if (CurrentPage == 3)
            {
                this.RunAnimation(this.IvImage, "testIntro_Headphones.svg", false);
                LblTitle.Visibility = ViewStates.Visible;
                LblTitle.Text = LocalizedString("testbookintroVM_Headset");
            }
            if (CurrentPage == 4)
            {
                this.RunAnimation(this.IvImage, "testIntro_Microphone.svg", false);
                LblTitle.Visibility = ViewStates.Visible;
                LblTitle.Text = LocalizedString("testbookintroVM_Microphone");

            }
            if (CurrentPage == 5)
            {
                this.RunAnimation(this.IvImage, "testIntro_Loud.svg", false);
                LblTitle.Visibility = ViewStates.Visible;
                LblTitle.Text = LocalizedString("testbookintroVM_SpeakLoud");
            }
            if (CurrentPage == 6)
            {
                this.RunAnimation(this.IvImage, "testIntro_Skater.svg", false);
                LblTitle.Visibility = ViewStates.Visible;
                LblTitle.Text = LocalizedString("testbookintroVM_StartRecording");
            }
            IvImage.Visibility = ViewStates.Visible;

            // Converts the 1-based CurrentPage to the 0-based index that DrawPager expects.
            DrawPager(CurrentPage - 1);
        }

        /// <summary>
        /// Reads the asset line by line and appends the lines with no separator, so line breaks are
        /// dropped and adjacent lines join with no space. It optionally resizes the SVG, wraps it
        /// in a bare HTML page and loads that page into the WebView.
        /// </summary>
        public void RunAnimation(WebView wv, string svgFileName, bool bResize = true)
        {
            StringBuilder htmlString = new StringBuilder();
            // Assets.Open throws if no asset has this name. Closing the BufferedReader afterwards
            // also closes the reader and stream it wraps.
            System.IO.Stream stream = this.Assets.Open(svgFileName);
            BufferedReader bufferedReader = new BufferedReader(
                                                                    new InputStreamReader(stream, StandardCharsets.Utf8));
            

            string line;
            while ((line = bufferedReader.ReadLine()) != null)
            {
                htmlString.Append(line);
                
            }
            bufferedReader.Close();

            var svg = htmlString.ToString();
            if (bResize)
            {
                // The resize gets the same text as svg, with target dimensions of 2048 and 1536.
                // The removal of preserveAspectRatio="none" happens only on this path.
                svg = ViewModel.BaseViewModel.CurrentBookVM.BookChoiceViewModel.ResizeSVG(htmlString.ToString(), 2048, 1536);
                svg = svg.Replace("preserveAspectRatio=\"none\"", "");
            }

            // The body has no margin, padding or border, centers its content and has a transparent
            // background, so the SVG sits flush inside the almost transparent WebView.
            string html = $"<html><body style='margin:0px;padding:0px;border:0px;text-align:center;background-color:transparent;height:100%;width:100%;'>{svg}</body></html>";
            wv.Visibility = ViewStates.Visible;
            // The base URL is null and the markup is passed as UTF-8 text/html.
            wv.LoadDataWithBaseURL(null, html, "text/html", "utf-8", null);
        }

    }
}
