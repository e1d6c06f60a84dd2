/*
 * Shows a full-screen, dialog-themed result screen whose title, button labels, colors and SVG
 * picture all depend on the static IsImproved flag. OnCreate sets up the window and the Dp helper,
 * then SetPageData styles the lazily looked-up views and loads an SVG from the app assets into a
 * WebView through RunAnimation. The OK label sets Result.Ok and finishes. The cancel label goes
 * through OnBackPressed, so the caller sees the default canceled result. Click handlers are
 * attached and detached in the base class's RegisterEvents and UnregisterEvents overrides.
 */
using System;
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Content.PM;
using Android.Webkit;
using Android.Media;
using Android.Views;
using Java.IO;
using System.Linq;
using Android.Graphics;
using Android.Content.Res;

using Android.Graphics.Drawables;
using System.Text;
using ViewModel;
using Android.Graphics.Drawables.Shapes;
using belveDex.Android.Extensions;
using belveDex.Android.UIHelpers;

using Bitmap = Android.Graphics.Bitmap;

namespace belveDex.Android.Activities.Feedback
{
	[Activity(Label = "FeedbackResultView", Theme = "@android:style/Theme.Dialog",
		ExcludeFromRecents = true)]
	public class FeedbackResultView : BaseActivity
	{
		protected Dp dp;

		/// <summary>
		/// Static and shared by every instance, and only read in SetPageData, so it must be
		/// assigned before this activity's OnCreate runs.
		/// </summary>
		public static bool IsImproved;

		#region Subviews

		RelativeLayout baseContainer;
		/// <summary>
		/// Each view property looks its view up on first use and caches it, so it only works after
		/// SetContentView; a null lookup is not cached and is retried on the next access.
		/// </summary>
		RelativeLayout BaseContainer {
			get {
				if (baseContainer == null)
					baseContainer = FindViewById<RelativeLayout> (Resource.Id.rootContainer);
				return baseContainer;
			}
		}

		RelativeLayout topContainer;
		RelativeLayout TopContainer {
			get {
				if (topContainer == null)
					topContainer = FindViewById<RelativeLayout> (Resource.Id.TopContainer);
				return topContainer;
			}
		}

		TextView lblTopTitle;
		TextView LblTopTitle {
			get {
				if (lblTopTitle == null) {
					// The white color set here is replaced by the dark title color in SetPageData.
					lblTopTitle = FindViewById<TextView> (Resource.Id.lblTopTitle);
					lblTopTitle.SetTextColor (global::Android.Graphics.Color.White);
					lblTopTitle.Gravity = GravityFlags.Center;
					lblTopTitle.Typeface = GetTypeface (Settings.InstructionsFont);
				}
				return lblTopTitle;
			}
		}

		TextView lblOk;
		TextView LblOk {
			get {
				if (lblOk == null) {
					lblOk = FindViewById<TextView> (Resource.Id.lblOK);
					// SetPageData later overrides this color with white.
					lblOk.SetTextColor (global::Android.Graphics.Color.ParseColor ("#29265B"));
					lblOk.Gravity = GravityFlags.Center;
					lblOk.Typeface = GetTypeface (Settings.InstructionsFont);
				}
				return lblOk;
			}
		}

		TextView lblCancel;
		TextView LblCancel {
			get {
				if (lblCancel == null) {
					lblCancel = FindViewById<TextView> (Resource.Id.lblCancel);
					lblCancel.SetTextColor (global::Android.Graphics.Color.ParseColor ("#6ECFF6"));

					lblCancel.Gravity = GravityFlags.Center;
					lblCancel.Typeface = GetTypeface (Settings.InstructionsFont);
				}
				return lblCancel;
			}
		}

		ImageView imgTitle;
		ImageView ImgTitle {
			get {
				if (imgTitle == null)
					imgTitle = FindViewById<ImageView> (Resource.Id.imgTitle);
				return imgTitle;
			}
		}

		WebView imv;
		WebView IvImage {
			get {
				// The WebView settings are applied once, on first access, before any content is
				// loaded into it.
				if (imv == null) {
					imv = FindViewById<WebView> (Resource.Id.imv);

					imv.DrawingCacheEnabled = false;
					imv.Settings.SetAppCacheEnabled (false);
					imv.Settings.CacheMode = CacheModes.NoCache;
					imv.Settings.JavaScriptEnabled = false;
					imv.Settings.SetLayoutAlgorithm (WebSettings.LayoutAlgorithm.SingleColumn);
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
					imv.Settings.SetEnableSmoothTransition (false);
					imv.Settings.SetGeolocationEnabled (false);
					imv.Settings.SetRenderPriority (WebSettings.RenderPriority.High);
					imv.Settings.SetSupportMultipleWindows (false);
					imv.Settings.SetSupportZoom (false);

					// An alpha of 1 out of 255 makes the background almost fully transparent.
					imv.SetBackgroundColor (global::Android.Graphics.Color.Argb (1, 0, 0, 0));
					imv.SetLayerType (LayerType.Software, null);
					imv.SetInitialScale (0);
					imv.Settings.UseWideViewPort = false;
					imv.VerticalScrollBarEnabled = false;
					imv.HorizontalScrollBarEnabled = false;
				}
				return imv;
			}
		}

		#endregion

		#region BaseActivity overrides

		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

			RequestWindowFeature (WindowFeatures.NoTitle);
			SetContentView (Resource.Layout.FeedbackResultView);
			SetFinishOnTouchOutside (false);

			// A value of -1 is MATCH_PARENT, so the dialog-themed window fills the screen.
			var width = -1;
			var height = -1;
			Window.SetLayout (width, height);
			Window.SetBackgroundDrawable (new global::Android.Graphics.Drawables.ColorDrawable (global::Android.Graphics.Color.Transparent));

			// Used in SetPageData to size the cancel button's border stroke.
			dp = new Dp (ApplicationContext, 1.0f);

			SetupControls ();
		}

		void SetupControls ()
		{
			SetPageData ();
		}

		public override void OnBackPressed ()
		{
			base.OnBackPressed ();
		}

		#endregion

		#region Abstract Methods

		protected override void RegisterEvents ()
		{
			LblOk.Click += BtnOk_Click;
			LblCancel.Click += OnClose;
		}

		protected override void UnregisterEvents ()
		{
			LblOk.Click -= BtnOk_Click;
			LblCancel.Click -= OnClose;
		}

		#endregion

		void BtnOk_Click (object sender, EventArgs e)
		{
			// Sets the only non-default result this activity returns.
			SetResult (Result.Ok);
			Finish ();
		}

		void OnClose (object sender, EventArgs e)
		{
			// Routing through OnBackPressed finishes without calling SetResult, so the caller
			// receives the activity's default canceled result.
			OnBackPressed ();
		}

		void SetPageData ()
		{
			var colorWithAlpha = global::Android.Graphics.Color.ParseColor ("#6ECFF6");
			LblCancel.Text = BaseViewModel.LocalizedString (IsImproved ? "baseVM_OKAlert" : "introduction_skip");

			BaseContainer.SetBackgroundColor (global::Android.Graphics.Color.White);

			// Base size is one twentieth of the shorter screen side; on a 1080×1920 screen that is
			// 54 px, used for the text size, padding, margins and, doubled to 108, the corner
			// radius.
			var dimension = Math.Min (Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels) / 20;

			{
				LinearLayout.LayoutParams lstParams;
				// The cast needs the WebView's parent to be a LinearLayout; any other parent
				// throws InvalidCastException here.
				lstParams = (LinearLayout.LayoutParams)IvImage.LayoutParameters;
				// Square picture area: 1080 / 2.3 ≈ 469 px on a 1080-wide screen.
				lstParams.Height = (int)(Math.Min (Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels) / 2.3f);
				lstParams.Width = lstParams.Height;
				lstParams.BottomMargin = dimension;
				lstParams.TopMargin = dimension;
				IvImage.LayoutParameters = lstParams;
			}

			LblOk.Text = LocalizedString ("feedback_TryAgain");
			LblOk.SetTextSize (global::Android.Util.ComplexUnitType.Px, dimension);
			LblOk.SetPadding (dimension, dimension / 2, dimension, dimension / 2);
			GradientDrawable shape1 = new GradientDrawable ();
			shape1.SetColor (Resource.Color.buttonBgColor.ToColor (this));
			shape1.SetCornerRadius (dimension * 2);
			LblOk.SetTextColor (global::Android.Graphics.Color.White);
			LblOk.Background = shape1;
			// Measure(0, 0) passes UNSPECIFIED specs, so MeasuredWidth is the label's natural
			// width, which the width comparison below uses.
			LblOk.Measure (0, 0);
			LblOk.Visibility = IsImproved ? ViewStates.Gone : ViewStates.Visible;

			LblCancel.SetTextSize (global::Android.Util.ComplexUnitType.Px, dimension);
			LblCancel.SetPadding (dimension, dimension / 2, dimension, dimension / 2);
			// Improved result: an outlined white button with blue text. Otherwise a filled blue
			// button with white text. Both get the same blue stroke.
			LblCancel.SetTextColor (IsImproved ? colorWithAlpha : global::Android.Graphics.Color.White);
			GradientDrawable shape2 = new GradientDrawable ();
			shape2.SetColor (IsImproved ? global::Android.Graphics.Color.White : colorWithAlpha);
			shape2.SetStroke ((int)(2.0f * dp), colorWithAlpha);
			shape2.SetCornerRadius (dimension * 2);
			LblCancel.Background = shape2;
			LblCancel.Measure (0, 0);
			// Widens cancel to at least the OK label's width. OK was measured before being hidden,
			// so this applies even when it is Gone.
			if (LblCancel.MeasuredWidth < LblOk.MeasuredWidth) {
				ViewGroup.LayoutParams lstParams;
				lstParams = LblCancel.LayoutParameters;
				lstParams.Width = LblOk.MeasuredWidth;
				LblCancel.LayoutParameters = lstParams;
			}

			LblTopTitle.SetTextColor (global::Android.Graphics.Color.ParseColor ("#29265B"));
			// Title size is one fifteenth of the shorter side, for example 72 px on a 1080-wide
			// screen.
			LblTopTitle.SetTextSize (global::Android.Util.ComplexUnitType.Px, Math.Min (Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels) / 15);
			LblTopTitle.Text = LocalizedString (IsImproved ? "feedbackAI_Gr01YouHaveImproved" : "feedbackAI_Gr02PracticeMakesPerfect");
			// bResize is false, so the SVG is shown as stored in the asset without going through
			// ResizeSVG.
			RunAnimation (IvImage, IsImproved ? "champion.svg" : "PracticeMakesPerfect.svg",false);
		}

		public void RunAnimation(global::Android.Webkit.WebView wv, string svgFileName,bool bResize=true)
		{
			
			// Reads the named asset as UTF-8, wraps it in a minimal HTML page and loads it into
			// the given WebView, which is also made visible.
			string strSVG = "";
			{
				StringBuilder sb = new StringBuilder();
				var istr = Assets.Open(svgFileName);
				BufferedReader bufferedReader = new BufferedReader(new Java.IO.InputStreamReader(istr, Java.Nio.Charset.StandardCharsets.Utf8));
				String str="";
				// ReadLine strips line terminators, so the lines are joined with no separators
				// between them.
				while((str=bufferedReader.ReadLine())!=null)
				{
					sb.Append(str);
				}
				bufferedReader.Close();
				strSVG = sb.ToString();
				if(bResize)
				{
					// When resizing, the markup is passed to the current book's view model with a
					// 2048×1536 target, and any preserveAspectRatio="none" attribute is removed
					// from the result.
					strSVG=BaseViewModel.CurrentBookVM.BookChoiceViewModel.ResizeSVG(sb.ToString(), 2048.0f, 1536.0f);
					strSVG = strSVG.Replace("preserveAspectRatio=\"none\"", "");
				}
				// Body with no margin, padding or border, centered, transparent and filling the
				// view, so only the SVG shows over the near-transparent WebView background.
				var data = "<html><body style=\'" +"margin:0px;padding:0px;border:0px;" + "text-align:" + "center" + ";"+ "background-color:" + "transparent;" + "height:100%;width:100%;"+ "\'>" + strSVG + "</body></html>";

				wv.Visibility=ViewStates.Visible;
				// A null base URL means the page has no origin from which to resolve relative
				// references.
				wv.LoadDataWithBaseURL(null,data, "text/html", "utf-8",null);
			}
		}
	}
}
