/*
 * Runs a six-page onboarding sequence in a full-screen dialog. Each page loads an SVG asset into a
 * WebView, shows a localized caption and highlights one pager dot. CurrentPage is the shared
 * state: swipes, taps, arrow buttons and Skip all change it, and SetPageData then redraws the
 * screen from it. On the last page the title label acts as a start button. It checks for
 * microphone permission, and for storage permission below API 33, and requests any that are
 * missing. Once they are granted, OpenTest picks an assessment book, queues it for download and
 * opens BookView.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using belveDex.Android.Extensions;
using belveDex.Android.UIHelpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using static belveDex.Android.Activities.Books.BookView;

namespace belveDex.Android.Activities.Assessment
{
    /// <summary>
    /// OnCreate stretches the dialog-themed window to fill the screen, and it is kept out of the
    /// recents list.
    /// </summary>
    [Activity(Label = "OnboardingViewA", Theme = "@android:style/Theme.Dialog", ExcludeFromRecents = true)]
	public class OnboardingViewA : BaseActivity
    {
		#region Properties

		/// <summary>
		/// Created in OnCreate; DrawPager and SetPageData multiply it to get stroke widths and
		/// corner radii.
		/// </summary>
		protected Dp dp;

		/// <summary>
		/// Pages are numbered 1 through TotalPages, and SetPageData has one content block for each
		/// of the six numbers.
		/// </summary>
		private int TotalPages => 6;

		/// <summary>
		/// One-based and kept within [1, TotalPages] by the navigation handlers; DrawPager receives
		/// it minus one.
		/// </summary>
		private int CurrentPage { get; set; } = 1;

		/// <summary>
		/// -1 means no Down event has been recorded yet, so an Up without a Down does not count as
		/// a swipe or tap.
		/// </summary>
		private float _xdown = -1f;

		private float _xup = -1f;
		private bool _isNextStep;

		#endregion Properties

		#region Implemented abstract members of BaseActivity

		protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Window features must be requested before SetContentView adds content, so this order
            // is required.
            RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.OnboardingViewA);

            // A tap outside the dialog area does not finish the activity; it closes through Back
            // or the last page's cancel label.
            SetFinishOnTouchOutside(false);

            int width = ViewGroup.LayoutParams.MatchParent;
            int height = ViewGroup.LayoutParams.MatchParent;
            Window.SetLayout(width, height);
            // The transparent window background lets the layout's own containers define what is
            // visible.
            Window.SetBackgroundDrawable(new ColorDrawable(global::Android.Graphics.Color.Transparent));

            dp = new Dp(ApplicationContext, 1f);

            // The lazy control properties below first look up their views here, after
            // SetContentView has inflated the layout.
            SetupControls();
        }

        #region Controls

        /// <summary>
        /// Each control property looks its view up once and caches it in the field below;
        /// properties with a body also apply a fixed color, gravity and font at that moment, so
        /// that styling happens once.
        /// </summary>
        private RelativeLayout BaseContainer => baseContainer ?? (baseContainer = FindViewById<RelativeLayout>(Resource.Id.baseContainer));
        private RelativeLayout baseContainer;

        private RelativeLayout TopContainer => topContainer ?? (topContainer = FindViewById<RelativeLayout>(Resource.Id.topContainer));
        private RelativeLayout topContainer;


        private TextView LblTopTitle
        {
            get
            {
                if (lblTopTitle == null)
                {
                    lblTopTitle = FindViewById<TextView>(Resource.Id.lblTopTitle);
                    lblTopTitle.SetTextColor(Color.White);
                    lblTopTitle.Gravity = GravityFlags.Center;
                    lblTopTitle.Typeface = GetTypeface(ViewModel.Settings.InstructionsFont);
                }
                return lblTopTitle;
            }
        }
        private TextView lblTopTitle;

        private TextView LblTitle
        {
            get
            {
                if (lblTitle == null)
                {
                    lblTitle = FindViewById<TextView>(Resource.Id.lblTitle);
                    lblTitle.SetTextColor(Color.ParseColor("#29265B"));
                    lblTitle.Gravity = GravityFlags.Center;
                    lblTitle.Typeface = GetTypeface(ViewModel.Settings.InstructionsFont);
                }
                return lblTitle;
            }
        }
        private TextView lblTitle;

        private TextView LblCancel
        {
            get
            {
                if (lblCancel == null)
                {
                    lblCancel = FindViewById<TextView>(Resource.Id.lblCancel);
                    lblCancel.SetTextColor(Color.ParseColor("#6ECFF6"));
                    lblCancel.Gravity = GravityFlags.Center;
                    lblCancel.Typeface = GetTypeface(ViewModel.Settings.InstructionsFont);
                }
                return lblCancel;
            }
        }
		private TextView lblCancel;

		private ImageView ImgTitle => imgTitle ?? (imgTitle = FindViewById<ImageView>(Resource.Id.imgTitle));
        private ImageView imgTitle;

        /// <summary>
        /// The WebView only shows inline SVG markup built by RunAnimation, so scripting, storage,
        /// caching, zoom and scrollbars are switched off on first access.
        /// </summary>
        private WebView IvImage
        {
            get
            {
                if (imv == null)
                {
                    imv = FindViewById<WebView>(Resource.Id.ivImage);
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
                    imv.Settings.SetSupportMultipleWindows(false);
                    imv.Settings.SetSupportZoom(false);
                    // An alpha of 1 out of 255 makes the view's own background almost fully
                    // transparent.
                    imv.SetBackgroundColor(Color.Argb(1, 0, 0, 0));
                    imv.SetLayerType(LayerType.Software, null);
                    imv.SetInitialScale(0);
                    imv.Settings.UseWideViewPort = false;
                    imv.VerticalScrollBarEnabled = false;
                    imv.HorizontalScrollBarEnabled = false;
                }
                return imv;
            }
        }
		private WebView imv;

		private LinearLayout LlPager => llPager ?? (llPager = FindViewById<LinearLayout>(Resource.Id.llPager));
        private LinearLayout llPager;

        private LinearLayout LlSkip => llSkip ?? (llSkip = FindViewById<LinearLayout>(Resource.Id.llSkip));
        private LinearLayout llSkip;

		private ImageView IvSkip => ivSkip ?? (ivSkip = FindViewById<ImageView>(Resource.Id.ivSkip));
		private ImageView ivSkip;

		private TextView TvSkip
		{
			get
			{
				if (tvSkip == null)
				{
					tvSkip = FindViewById<TextView>(Resource.Id.tvSkip);
					var skipColor = Color.ParseColor("#6ECFF6");
					tvSkip.SetTextColor(skipColor);
					tvSkip.Typeface = GetTypeface(ViewModel.Settings.InstructionsFont);
				}
				return tvSkip;
			}
		}
		private TextView tvSkip;

		private ImageView ImgBack => imgBack ?? (imgBack = FindViewById<ImageView>(Resource.Id.imgBack));
		private ImageView imgBack;

		private ImageView ImgNext => imgNext ?? (imgNext = FindViewById<ImageView>(Resource.Id.imgNext));
		private ImageView imgNext;

		private TextView TvPage
		{
			get
			{
				if (tvPage == null)
				{
					tvPage = FindViewById<TextView>(Resource.Id.tvPage);
					tvPage.SetTextColor(Color.White);
					tvPage.Gravity = GravityFlags.Center;
					tvPage.Typeface = GetTypeface(ViewModel.Settings.InstructionsFont);
				}
				return tvPage;
			}
		}
		private TextView tvPage;


		#endregion Controls

		#region Events
		/// <summary>
		/// Renders page 1 right away, because CurrentPage starts at 1.
		/// </summary>
		private void SetupControls()
        {
            SetPageData();
        }


		#endregion Events

		#region Methods


		/// <summary>
		/// Rebuilds a rounded GradientDrawable for every child of LlPager, with a 2*dp accent
		/// stroke and a 30*dp radius, and fills only the child at selPos.
		/// </summary>
		public void DrawPager(int selPos)
        {
            // When the first dot is hidden, the index shifts by one onto the remaining dots; for
            // example CurrentPage 3 gives selPos 2, which becomes 3.
            var enLastPageOnboarding = LlPager.GetChildAt(0).Visibility == ViewStates.Gone;
            if (enLastPageOnboarding)
                selPos += 1;

            var wColor = Color.ParseColor("#6ECFF6");
            for (int i = 0; i < LlPager.ChildCount; i++)
            {
                var d = new GradientDrawable();
                d.SetStroke((int)(2 * dp), wColor);
                d.SetCornerRadius((float)(30 * dp));
                var v = LlPager.GetChildAt(i);
                if (i == selPos)
                {
                    d.SetColor((int)wColor);
                }
                else
                {
                    d.SetColor((int)Color.Transparent);
                }

                v.Background = d;
            }
        }

        public override void OnBackPressed()
        {
			base.OnBackPressed();
		}

		#endregion Methods

		#region Overrides

		/// <summary>
		/// Every handler added here has a matching removal in UnregisterEvents, so the two lists
		/// must change together.
		/// </summary>
		protected override void RegisterEvents()
		{
			// Both containers share one touch handler, which turns swipes and tap positions into
			// page changes.
			TopContainer.Touch += SP_Touch;
			BaseContainer.Touch += SP_Touch;
			LlSkip.Click += LlSkip_Click;
			// The title label doubles as the start button, but BtnOk_Click ignores it except on
			// the last page.
			LblTitle.Click += BtnOk_Click;
			LblCancel.Click += OnClose;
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
        /// Records X on Down and compares it with X on Up. A move of more than 60 pixels counts as
        /// a swipe; anything shorter counts as a tap.
        /// </summary>
        private void SP_Touch(object sender, View.TouchEventArgs e)
        {
			// Disallow scrolling in instructions screen
			if (sender == LblTitle && CurrentPage == TotalPages)
				return;

			if (e.Event.Action == MotionEventActions.Down)
            {
                _xdown = e.Event.GetX();
            }

            if (e.Event.Action == MotionEventActions.Up)
            {
                _xup = e.Event.GetX();
                // This also ignores a Down at exactly x = 0, not just the -1 sentinel.
                if (_xdown > 0)
                {
                    // A finger moving right goes back and one moving left goes forward; for
                    // example, Down at 100 and Up at 200 is a 100-pixel move, so the previous page
                    // opens.
                    if (_xdown < _xup && (_xup - _xdown) > 60f)
                    {
                        SPLeft_Click();
                    }
                    else if (_xdown > _xup && (_xdown - _xup) > 60f)
                    {
                        SPRight_Click();
                    }
                    else
                    {
                        // A short tap on any other view is forwarded as that view's click, while a
                        // tap on either container picks a direction from the tap side.
                        if (sender is View)
                        {
                            if (BaseContainer != sender && TopContainer != sender)
                                (sender as View).CallOnClick();
                            else
                            {
                                // The tap side is judged against half of the touched container's
                                // width.
                                if (_xup < (sender as View).Width / 2)
                                    SPLeft_Click();
                                else
                                    SPRight_Click();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gesture versions of the arrow handlers, with the same bounds check, so that SP_Touch can
        /// call them without event arguments.
        /// </summary>
        private void SPLeft_Click()
        {
            if (CurrentPage > 1)
            {
                CurrentPage--;
                SetPageData();
            }
        }

        private void SPRight_Click()
        {
            if (CurrentPage < TotalPages)
            {
                CurrentPage++;
                SetPageData();
            }
        }

        #endregion Overrides

        /// <summary>
        /// Skip jumps straight to the last page, where the start and cancel labels appear.
        /// </summary>
        private void LlSkip_Click(object sender, EventArgs e)
        {
            CurrentPage = TotalPages;
            SetPageData();
        }

        /// <summary>
        /// On the last page it starts the test at once if permissions are already granted;
        /// otherwise it waits for OnRequestPermissionsResult, which may start it later.
        /// </summary>
        private void BtnOk_Click(object sender, EventArgs e)
        {
            if (CurrentPage == TotalPages)
            {
                _isNextStep = true;
                var accessGranted = CheckPermissionFromDevice();
                if (accessGranted)
                {
                    OpenTest();
                }
                else
                    _isNextStep = false;
            }
        }

        /// <summary>
        /// Returns true only when every needed permission is already granted. Otherwise it requests
        /// only the missing ones and returns false, and the answer arrives asynchronously.
        /// </summary>
        private bool CheckPermissionFromDevice()
        {
            var recordAudioPermission = CheckSelfPermission(global::Android.Manifest.Permission.RecordAudio);

#pragma warning disable CA1422 // Validate platform compatibility
            // From API 33 (Tiramisu) onward, storage is counted as granted, so only audio
            // recording is checked there.
            var writeExternalStoragePermission = Build.VERSION.SdkInt < BuildVersionCodes.Tiramisu
                ? CheckSelfPermission(global::Android.Manifest.Permission.WriteExternalStorage)
                : Permission.Granted;
#pragma warning restore CA1422 // Validate platform compatibility 

            if (recordAudioPermission != Permission.Granted || writeExternalStoragePermission != Permission.Granted)
            {
                var requestList = new List<string>();

                if (recordAudioPermission != Permission.Granted)
                    requestList.Add(global::Android.Manifest.Permission.RecordAudio);

                if (writeExternalStoragePermission != Permission.Granted)
                    requestList.Add(global::Android.Manifest.Permission.WriteExternalStorage);

                // The request code 1007 must match the check in OnRequestPermissionsResult, or the
                // answer is ignored.
                RequestPermissions(requestList.ToArray(), 1007);
            }
            else
            {
                return true;
            }

            return false;
        }

        public override async void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            if (requestCode == 1007)
            {
                // A null or empty result array, as after an interrupted request, counts as a
                // denial.
                var allPermissions = grantResults != null && grantResults.Length > 0;
                foreach (var item in grantResults ?? new Permission[0])
                {
                    if (item != Permission.Granted)
                    {
                        allPermissions = false;
                        break;
                    }
                }

                if (allPermissions)
                {
                    _isNextStep = true;
                    OpenTest();
                }
                else
                    _isNextStep = false;
            }
        }

		/// <summary>
		/// The cancel label is only visible on the last page, and this check keeps closing limited
		/// to that page.
		/// </summary>
		private void OnClose(object sender, EventArgs e)
		{
			if (CurrentPage == TotalPages)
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

		#region setpage

		/// <summary>
		/// Resets shared visuals first, then styles the last page or the other pages, then sets the
		/// page's SVG and caption and redraws the pager. Because every value is reassigned on each
		/// call, moving back from the last page undoes its button styling.
		/// </summary>
		private void SetPageData()
        {
            var wColor = Color.ParseColor("#6ECFF6");

            // The page indicator text only shows when recording is enabled in the view model.
            TvPage.Visibility = !ViewModel.BookRecordingViewModel.IsRecordingEnabled ? ViewStates.Gone : ViewStates.Visible;
            TvSkip.Text = ViewModel.BaseViewModel.LocalizedString("introduction_skip");
			LblCancel.Text = ViewModel.BaseViewModel.LocalizedString("introduction_skip");



			IvSkip.SetColorFilter(wColor);
            ImgBack.SetColorFilter(wColor);
            ImgNext.SetColorFilter(wColor);
            LblTopTitle.Visibility = ViewStates.Invisible;
            this.BaseContainer.SetBackgroundColor(Color.White);
            // The image stays hidden until the page block below loads new SVG, and it is made
            // visible again at the end.
            this.IvImage.Visibility = ViewStates.Invisible;
            this.ImgTitle.Visibility = ViewStates.Gone;
            // On the last page, next and the top container are hidden, and the title becomes an
            // orange rounded button beside a white outlined cancel button.
            if (CurrentPage == TotalPages)
            {
                this.ImgNext.Visibility = ViewStates.Invisible;
                this.ImgBack.Visibility = ViewStates.Visible;
				this.LblCancel.Visibility = ViewStates.Visible;
				this.TopContainer.Visibility = ViewStates.Gone;


				var layoutParams = this.IvImage.LayoutParameters;
                // The image is square, sized from the screen's shorter side; for a 1080 x 1920
                // display that side is 1080, and 1080 / 2.3 gives 469 pixels.
                layoutParams.Height = (int)((System.Math.Min(this.Resources.DisplayMetrics.HeightPixels, this.Resources.DisplayMetrics.WidthPixels) / 2.3f));
                layoutParams.Width = layoutParams.Height;
                this.IvImage.LayoutParameters = layoutParams;
                // Integer division on the shorter side; for 1080 pixels it gives 54. This value is
                // reused as the text size, the inset and half of the corner radius.
                var padding = System.Math.Min(this.Resources.DisplayMetrics.HeightPixels, this.Resources.DisplayMetrics.WidthPixels) / 20;
                this.IvImage.SetPadding(0, 0, 0, padding);

				
                // The text is set before Measure so that the measured width reflects the button's
                // real caption.
                this.LblTitle.Text = LocalizedString("testbookintroVM_StartRecording");
                this.LblTitle.SetTextSize(ComplexUnitType.Px, padding);
                this.LblTitle.SetPadding(padding, padding / 2, padding, padding / 2);
                var gradientDrawable = new GradientDrawable();
                gradientDrawable.SetColor(Resource.Color.belveDexOrange.ToColor(this));
                gradientDrawable.SetCornerRadius(2 * padding);
                this.LblTitle.SetTextColor(Color.White);
                this.LblTitle.Background = gradientDrawable;
                // Measure(0, 0) passes unspecified specs, which yields the label's natural size
                // for the width comparison below.
                this.LblTitle.Measure(0, 0);


                this.LblCancel.SetTextSize(ComplexUnitType.Px, padding);
                this.LblCancel.SetPadding(padding, padding / 2, padding, padding / 2);
                var gradientDrawable0 = new GradientDrawable();
                gradientDrawable0.SetColor(Color.White);
                gradientDrawable0.SetStroke((int)(2 * dp), wColor);
                gradientDrawable0.SetCornerRadius(2 * padding);
                this.LblCancel.Background = gradientDrawable0;
                this.LblCancel.Measure(0, 0);
                // The cancel label is widened to match the start label when it is narrower, so
                // both buttons line up at the same width.
                if (LblCancel.MeasuredWidth < LblTitle.MeasuredWidth)
                {
                    var layoutParams0 = this.LblCancel.LayoutParameters;
                    layoutParams0.Width = LblTitle.MeasuredWidth;
                    this.LblCancel.LayoutParameters = layoutParams0;
                }
            }
            else
            {
                this.ImgNext.Visibility = ViewStates.Visible;
                // Invisible rather than Gone keeps the back arrow's space on page 1, so the layout
                // does not shift.
                this.ImgBack.Visibility = (CurrentPage <= 1) ? ViewStates.Invisible : ViewStates.Visible;
                this.LblCancel.Visibility = ViewStates.Gone;
				this.TopContainer.Visibility = ViewStates.Visible;

				var layoutParams = this.IvImage.LayoutParameters;
                layoutParams.Height = (int)((System.Math.Min(this.Resources.DisplayMetrics.HeightPixels, this.Resources.DisplayMetrics.WidthPixels) / 2.3f));
                layoutParams.Width = layoutParams.Height;
                this.IvImage.LayoutParameters = layoutParams;
                // Other pages use a larger divisor of 15; for 1080 pixels that gives 72 for the
                // padding and the text size.
                var padding = System.Math.Min(this.Resources.DisplayMetrics.HeightPixels, this.Resources.DisplayMetrics.WidthPixels) / 15;
                this.IvImage.SetPadding(0, 0, 0, padding);
                // Restores the plain title look in case the last page had turned the label into a
                // button.
                this.LblTitle.SetTextColor(Color.ParseColor("#29265B"));
                this.LblTitle.SetTextSize(ComplexUnitType.Px, System.Math.Min(this.Resources.DisplayMetrics.HeightPixels, this.Resources.DisplayMetrics.WidthPixels) / 15);
                this.LblTitle.SetBackgroundColor(Color.Transparent);
                this.LblTitle.SetPadding(padding, padding / 2, padding, padding / 2);
            }
            // Skip disappears on the last page, since there is nothing further to skip to.
            this.LlSkip.Visibility = CurrentPage < TotalPages ? ViewStates.Visible : ViewStates.Invisible;

            // Each page number maps to one asset and one localization key, and a CurrentPage
            // outside 1–6 would match no block.
            if (CurrentPage == 1)
            {
                this.RunAnimation(this.IvImage, "testIntro_Coach.svg", false);
                this.LblTitle.Visibility = ViewStates.Visible;
                this.LblTitle.Text = LocalizedString("testbookintroVM_FindYourLevel");
            }
            if (CurrentPage == 2)
            {
                this.RunAnimation(this.IvImage, "testIntro_Noise.svg", false);
                this.LblTitle.Visibility = ViewStates.Visible;
                this.LblTitle.Text = LocalizedString("testbookintroVM_QuietPlace");
            }
            if (CurrentPage == 3)
            {
                this.RunAnimation(this.IvImage, "testIntro_Headphones.svg", false);
                this.LblTitle.Visibility = ViewStates.Visible;
                this.LblTitle.Text = LocalizedString("testbookintroVM_Headset");
            }
            if (CurrentPage == 4)
            {
                this.RunAnimation(this.IvImage, "testIntro_Microphone.svg", false);
                this.LblTitle.Visibility = ViewStates.Visible;
                this.LblTitle.Text = LocalizedString("testbookintroVM_Microphone");
            }
            if (CurrentPage == 5)
            {
                this.RunAnimation(this.IvImage, "testIntro_Loud.svg", false);
                this.LblTitle.Visibility = ViewStates.Visible;
                this.LblTitle.Text = LocalizedString("testbookintroVM_SpeakLoud");
            }
            if (CurrentPage == 6)
            {
                this.RunAnimation(this.IvImage, "testIntro_Skater.svg", false);
                this.LblTitle.Visibility = ViewStates.Visible;
                this.LblTitle.Text = LocalizedString("testbookintroVM_StartRecording");
            }
            this.IvImage.Visibility = ViewStates.Visible;

            // DrawPager expects a zero-based dot index.
            DrawPager(CurrentPage - 1);
        }

        /// <summary>
        /// Reads the asset line by line and appends each line without a separator, then embeds the
        /// SVG in a margin-free HTML body with a transparent background.
        /// </summary>
        public void RunAnimation(WebView wv, string svgFileName, bool bResize = true)
        {
            var builder = new StringBuilder();
            var stream = this.Assets.Open(svgFileName);
            var reader = new Java.IO.BufferedReader(new Java.IO.InputStreamReader(stream, Java.Nio.Charset.StandardCharsets.Utf8));
            string line;

            while ((line = reader.ReadLine()) != null)
            {
                builder.Append(line);
            }

            reader.Close();
            var svg = builder.ToString();

            // When resizing is requested, the SVG is scaled to 2048 x 1536 and the "none" aspect
            // setting is removed; every call in this class passes false.
            if (bResize)
            {
                svg = ViewModel.BaseViewModel.CurrentBookVM.BookChoiceViewModel.ResizeSVG(builder.ToString(), 2048, 1536);
                svg = svg.Replace("preserveAspectRatio=\"none\"", "");
            }
            var html = "<html><body style='margin:0px;padding:0px;border:0px;text-align:center;background-color:transparent;height:100%;width:100%;'>" + svg + "</body></html>";

            wv.Visibility = ViewStates.Visible;
            // The page is built from a string with a null base URL, so only the inline markup is
            // rendered.
            wv.LoadDataWithBaseURL(null, html, "text/html", "utf-8", null);
        }
        #endregion setpage

        /// <summary>
        /// Picks the book with the lowest reading level of at least 0. Ties go to the last matching
        /// entry in list order; for levels [3, 1, 1, 5] it picks the second book with level 1. If
        /// no book qualifies, nothing happens.
        /// </summary>
        private void OpenTest()
        {
            var viewModel = new ViewModel.ChildViewModel(0, 0, ViewModel.BaseViewModel.CurrentUser, true);
            var reportVM = new ViewModel.ReportViewModel(0, 0, ViewModel.BaseViewModel.Reachability, viewModel);


            ViewModel.AssesmentTestViewModel _assesmentTestVM = new ViewModel.AssesmentTestViewModel();
            // The static flag is set before the book list is fetched.
            ViewModel.AssesmentTestViewModel.IsAssesmentTestShown = true;

            List<ViewModel.BookChoiceViewModel> books = _assesmentTestVM.GetAssementsTestBooks();

            var lvl = 0;
            int? nextLevel = books.OrderBy(s => s.ReadingLevel)!.FirstOrDefault(s => s.ReadingLevel >= lvl)?.ReadingLevel;

            if (nextLevel != null)
            {
                var book = books.LastOrDefault(s => s.ReadingLevel == nextLevel);
                if (book != null)
                {
                    // lets download this book.
                    var isBookDownloaded = reportVM.AddBookForImmediateDownload(book.ID);
                    // Handlers are cleared before the reference is dropped, so that the old view
                    // model is detached from its listeners.
                    if (ViewModel.BaseViewModel.CurrentBookVM != null)
                        ViewModel.BaseViewModel.CurrentBookVM.ClearHandlers();

                    ViewModel.BaseViewModel.CurrentBookVM = null;

                    // BookView receives the book ID, its reading level, its language as an integer
                    // and OpenBookMode "1".
                    var data = new Dictionary<string, string>();
                    data.Add("id", book.ID.ToString());
                    data.Add("readinglevel", book.ReadingLevel.ToString());
                    data.Add("booklanguage", ((int)book.BookLanguage).ToString());
                    data.Add("OpenBookMode", "1");

                    SetBookView(null, null, false, false);
                    // The static opening flag is raised immediately before BookView is started.
                    Books.BookChooser._isBookViewOpening = true;
                    StartFragmentActivity<Books.BookView>(data);
                }
            }
        }

        #endregion Methods
    }
}
