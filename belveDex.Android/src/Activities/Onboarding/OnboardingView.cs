/*
 * Runs a full-screen, dialog-themed onboarding carousel whose 1-based page number, CurrentPage,
 * runs from 1 to TotalPages (7 when book recording is enabled, 6 otherwise). OnCreate sizes the
 * window and calls SetupControls, which renders page 1 through SetPageData. Every later move
 * changes CurrentPage and calls SetPageData again: swipes and half-taps on the two containers step
 * back or forward, and the skip control jumps to the last page. SetPageData rebuilds the page from
 * CurrentPage alone (background, per-language title image, picture size, label text and styling),
 * then DrawPager fills the matching dot. On the last page the label is styled as a rounded button,
 * and its click calls OnBackPressed. View lookups are cached in lazily filled fields.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Widget;
using belveDex.Android.Extensions;
using belveDex.Android.UIHelpers;
using Common.Enums;
using ViewModel;

namespace belveDex.Android.Activities.Onboarding
{
    /// <summary>
    /// The dialog theme combined with the window settings in OnCreate gives a full-screen overlay
    /// with a transparent background, and ExcludeFromRecents keeps this screen out of the
    /// recent-tasks list.
    /// </summary>
    [Activity(
        Label = "OnboardingView",
        Theme = "@android:style/Theme.Dialog",
        ExcludeFromRecents = true
    )]
    public class OnboardingView : BaseActivity
    {
        /// <summary>
        /// DrawPager multiplies the dot outline width and corner radius by this value, so it must
        /// be set before the first SetPageData call, which ends in DrawPager.
        /// </summary>
        protected Dp dp;
        private int TotalPages
        {
            get
            {
                // The seventh page is the book-recording page. SetPageData tests the same flag for
                // its page-6 and last-page branches, so both agree on which page is last.
                return BookRecordingViewModel.IsRecordingEnabled ? 7 : 6;
            }
        }
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Window features must be requested before SetContentView adds content, otherwise
            // Android throws.
            RequestWindowFeature(WindowFeatures.NoTitle);

            SetContentView(Resource.Layout.Onboarding_View);

            // Dialog-themed activities can finish when touched outside their window; turning that
            // off keeps stray touches from dismissing the onboarding.
            SetFinishOnTouchOutside(false);
            
            // Filling the whole screen and clearing the dialog background lets the layout's own
            // containers paint the full display.
            int width = WindowManagerLayoutParams.MatchParent, height = WindowManagerLayoutParams.MatchParent;
            Window.SetLayout(width, height);

            Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));

            // Created before SetupControls because the first SetPageData ends in DrawPager, which
            // reads dp; creating it later would fail on the first draw.
            dp = new Dp(ApplicationContext);

            SetupControls();
        }

        private void SetupControls()
        {
            SetPageData();
        }

        public void DrawPager(int selPos)
        {

            // When the first dot is hidden, the visible dots start at child 1, so the index is
            // shifted by one. Example: CurrentPage 3 gives selPos 2, which becomes 3, so the
            // fourth child is filled.
            bool isFirstDotHidden = LlPager.GetChildAt(0).Visibility == ViewStates.Gone;

            if (isFirstDotHidden) selPos++;
            
            for (int childIdx = 0; childIdx < LlPager.ChildCount; childIdx++)
            {
                // Each dot gets a fresh drawable on every redraw: a white rounded outline, filled
                // white only for the selected index and transparent otherwise.
                GradientDrawable gd = new GradientDrawable();
                gd.SetStroke((int)(2 * dp), Color.White);
                gd.SetCornerRadius((float)(30 * dp));
                View v = LlPager.GetChildAt(childIdx);
                if (childIdx == selPos)
                {
                    gd.SetColor(Color.White);
                }
                else
                {
                    gd.SetColor(Color.Transparent);
                }
                v.Background = gd;
            }
        }
        
        public override void OnBackPressed()
        {
            // Only defers to the base behavior; OnClose calls it to leave the onboarding from the
            // last page.
            base.OnBackPressed();
        }

        #region variables

        /// <summary>
        /// Starts at 1. SPLeft_Click and SPRight_Click keep it within 1..TotalPages, and
        /// SetPageData hands DrawPager this value minus one.
        /// </summary>
        private int CurrentPage { get; set; } = 1;
        
        private RelativeLayout baseContainer;
        private RelativeLayout BaseContainer
        {
            get
            {
                // Each view property looks its view up once and caches it in the backing field, so
                // repeated SetPageData calls don't search the layout again.
                return baseContainer ?? (baseContainer = FindViewById<RelativeLayout>(Resource.Id.BaseContainer));
            }
        }

        private RelativeLayout topContainer;
        private RelativeLayout TopContainer
        {
            get
            {
                return topContainer ?? (topContainer = FindViewById<RelativeLayout>(Resource.Id.TopContainer));
            }
        }

        private TextView lblTopTitle;
        private TextView LblTopTitle
        {
            get
            {
                // Color, centering and font are applied only on the first access, when the view is
                // looked up; later calls return the already-styled view.
                if (lblTopTitle == null)
                {
                    lblTopTitle = FindViewById<TextView>(Resource.Id.LblTopTitle);
                    lblTopTitle.SetTextColor(Color.White);
                    lblTopTitle.Gravity = GravityFlags.Center;
                    lblTopTitle.Typeface = GetTypeface(Settings.InstructionsFont);
                }

                return lblTopTitle;
            }
        }

        private TextView lblTitle;
        private TextView LblTitle
        {
            get
            {
                if (lblTitle == null)
                {
                    lblTitle = FindViewById<TextView>(Resource.Id.LblTitle);
                    lblTitle.SetTextColor(Color.White);
                    lblTitle.Gravity = GravityFlags.Center;
                    lblTitle.Typeface = GetTypeface(Settings.InstructionsFont);
                }

                return lblTitle;
            }
        }

        private ImageView imgTitle;
        private ImageView ImgTitle
        {
            get
            {
                if (imgTitle == null)
                {
                    imgTitle = FindViewById<ImageView>(Resource.Id.ImgTitle);

                }

                return imgTitle;
            }
        }

        private ImageView ivImage;
        private ImageView IvImage
        {
            get
            {
                if (ivImage == null)
                {
                    ivImage = FindViewById<ImageView>(Resource.Id.IvImage);
                    ivImage.SetScaleType(ImageView.ScaleType.FitCenter);

                }

                return ivImage;
            }
        }

        private LinearLayout llPager;
        private LinearLayout LlPager
        {
            get
            {
                // Holds the page-indicator dots, and DrawPager restyles every child on each page
                // change.
                return llPager ?? (llPager = FindViewById<LinearLayout>(Resource.Id.LlPager));
            }
        }

        private LinearLayout llSkip;
        private LinearLayout LlSkip
        {
            get
            {
                return llSkip ?? (llSkip = FindViewById<LinearLayout>(Resource.Id.llSkip));
            }
        }

        private TextView tvSkip;
        private TextView TvSkip
        {
            get
            {
                if (tvSkip == null)
                {

                    tvSkip = FindViewById<TextView>(Resource.Id.TvSkip);
                    tvSkip.SetTextColor(Color.White);
                    tvSkip.Typeface = GetTypeface(Settings.InstructionsFont);

                }

                return tvSkip;
            }
        }

        private TextView tvPage;
        private TextView TvPage
        {
            get
            {
                if (tvPage == null)
                {

                    tvPage = FindViewById<TextView>(Resource.Id.TvPage);
                    tvPage.SetTextColor(Color.White);
                    tvPage.Gravity = GravityFlags.Center;
                    tvPage.Typeface = GetTypeface(Settings.InstructionsFont);
                }

                return tvPage;
            }
        }

        

        /// <summary>
        /// A value of -1 means no touch-down has been recorded. SP_Touch acts on an Up only when
        /// _xdown is above zero, so a press starting exactly at x = 0 is ignored as well.
        /// </summary>
        private float _xdown = -1;
        private float _xup = -1;

        #endregion

        protected override void RegisterEvents()
        {
           
            // Both containers share SP_Touch, so swipe and tap handling is identical for either
            // one.
            TopContainer.Touch += SP_Touch;
            BaseContainer.Touch += SP_Touch;

            LlSkip.Click += LlSkip_Click;

            // The label is always wired to OnClose, but OnClose does nothing before the last page.
            LblTitle.Click += OnClose;
        }

        protected override void UnregisterEvents()
        {

           

            // Removes the same method groups RegisterEvents adds, so each -= matches its +=.
            TopContainer.Touch -= SP_Touch;
            BaseContainer.Touch -= SP_Touch;

            LlSkip.Click -= LlSkip_Click;

            LblTitle.Click -= OnClose;
        }

         /// <summary>
         /// Turns a down/up pair into navigation. A horizontal move of more than 60 px is a swipe;
         /// anything shorter counts as a tap.
         /// </summary>
         private void SP_Touch(object sender, View.TouchEventArgs e)
        {

            if (sender == LblTitle && CurrentPage == TotalPages)
            {
                return;
            }

            // Down only records the start position; the decision is made on Up.
            if (e.Event.Action == MotionEventActions.Down)
            {
                _xdown = e.Event.GetX();
            }

            if (e.Event.Action == MotionEventActions.Up)
            {

                _xup = e.Event.GetX();

                if (_xdown > 0)
                {
                    // Example: a down at 100 and up at 200 is a 100 px rightward swipe, over the
                    // 60 px threshold, so it shows the previous page. A down at 200 and up at 100
                    // shows the next page. A move of exactly 60 px falls through to tap handling.
                    if (_xdown < _xup && _xup - _xdown > 60)
                    {
                        SPLeft_Click();
                    }
                    else if (_xdown > _xup && _xdown - _xup > 60)
                    {
                        SPRight_Click();
                    }
                    else if (sender is View)
                    {
                        // Taps on the containers go back or forward by which half of the container
                        // was touched; any other view gets its own click instead.
                        if (BaseContainer != sender && TopContainer != sender)
                        {
                            (sender as View).CallOnClick();
                        }
                        else if (_xup < (sender as View).Width / 2)
                        {

                            // Example: on a container 1080 px wide, an up at x = 400 is left of
                            // 540 and goes back, while an up at 600 goes forward.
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

        private void SPLeft_Click()
        {

            // Page 1 has nothing before it, so the press is ignored and nothing is redrawn.
            if (CurrentPage > 1)
            {

                CurrentPage--;
                SetPageData();
            }
        }

        private void SPRight_Click()
        {
            // TotalPages is re-read on each call, so the upper limit follows the recording flag.
            if (CurrentPage < TotalPages)
            {

                CurrentPage++;
                SetPageData();
            }
        }

        private void LlSkip_Click(object sender, EventArgs e)
        {
            // Jumping straight to the last page also hides the skip control, because SetPageData
            // shows it only while CurrentPage is below TotalPages.
            CurrentPage = TotalPages;
            SetPageData();

        }

        private void OnClose(object sender, EventArgs e)
        {
            // Only on the last page, where SetPageData styles the label as a rounded button, does
            // a click leave the screen.
            if (CurrentPage == TotalPages)
                OnBackPressed();
        }

        /// <summary>
        /// Has the event-handler signature but the same bounds check and redraw as the
        /// parameterless SPLeft_Click.
        /// </summary>
        private void SPLeft_Click(object sender, EventArgs e)
        {

            if (CurrentPage > 1)
            {

                CurrentPage--;
                SetPageData();

            }
        }

        /// <summary>
        /// Has the event-handler signature but the same bounds check and redraw as the
        /// parameterless SPRight_Click.
        /// </summary>
        private void SPRight_Click(object sender, EventArgs e)
        {

            if (CurrentPage < TotalPages)
            {

                CurrentPage++;
                SetPageData();

            }
        }

        /// <summary>
        /// Rebuilds every element from CurrentPage, so the result doesn't depend on the previous
        /// page. Anything one page changes, such as padding, label background or visibility, has to
        /// be set again by the other branches.
        /// </summary>
        private void SetPageData()
        {

            // The page counter is shown only when recording is on, the same flag that adds the
            // extra page.
            TvPage.Visibility = BookRecordingViewModel.IsRecordingEnabled ? ViewStates.Visible : ViewStates.Gone;
            
            TvSkip.Text = BaseViewModel.LocalizedString("introduction_skip");

            // The top title label is hidden on every page.
            LblTopTitle.Visibility = ViewStates.Invisible;

            // First and last pages share one background color, and the middle pages share another.
            if (CurrentPage == TotalPages || CurrentPage == 1)
            {

                BaseContainer.SetBackgroundColor(Color.ParseColor("#172260"));

            }
            else
            {

                BaseContainer.SetBackgroundColor(Color.ParseColor("#263462"));

            }

            // Example on a 1080x1920 screen: page 1 gets right padding 1920/5 = 384 and bottom
            // padding 540 - 108 = 432; page 2 gets right 0 and bottom (int)(1080/2.2) = 490.
            if (CurrentPage == 2 || CurrentPage == 1)
            {

                LblTitle.SetPadding(
                    0,
                    0,
                    CurrentPage == 1 ? (int)(Math.Max(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels) / 5.0f) : 0,
                    CurrentPage == 1 ? (int)(Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels) / 2.0f) - (Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels) / 10) : (int)(Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels) / 2.2f)
                );

            }
            else
            {

                // Pages 3 onward clear the padding here, and the last page then replaces it with
                // its own padding further down.
                LblTitle.SetPadding(0, 0, 0, 0);

            }

            // The last page hides the top container and enlarges the picture, and it turns the
            // label into a rounded blue button that OnClose reacts to.
            if (CurrentPage == TotalPages)
            {

                TopContainer.Visibility = ViewStates.Gone;

                ViewGroup.LayoutParams PagerlayoutParams = IvImage.LayoutParameters;
                // The picture is sized from the shorter screen side with a 3:1 width. Example:
                // with a shorter side of 1080, the height is (int)(1080/2.3) = 469 and the width
                // is 1407.
                PagerlayoutParams.Height = (int)(Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels) / 2.3f);
                PagerlayoutParams.Width = PagerlayoutParams.Height * 3;
                IvImage.LayoutParameters = PagerlayoutParams;

                // Example: a shorter side of 1080 gives 72 with integer division. That value
                // becomes the picture's bottom padding and the text size in pixels, and the label
                // gets 72/36 px padding with a corner radius of 144.
                int padding = (int)(Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels) / 15);

                IvImage.SetPadding(0, 0, 0, padding);

                LblTitle.SetTextSize(ComplexUnitType.Px, padding);

                LblTitle.SetPadding(padding, padding / 2, padding, padding / 2);

                GradientDrawable gd = new GradientDrawable();

                // The extension turns the color resource id into a Color using this activity as
                // context.
                gd.SetColor(Resource.Color.BelvedexBlue.ToColor(this));

                gd.SetCornerRadius(padding * 2);

                LblTitle.Background = gd;

            }
            else
            {

                // Pages before the last restore the top container and a smaller picture.
                TopContainer.Visibility = ViewStates.Visible;

                ViewGroup.LayoutParams PagerlayoutParams = IvImage.LayoutParameters;
                // Example: with a shorter side of 1080, the height is (int)(1080/3.5) = 308 and
                // the width is 924.
                PagerlayoutParams.Height = (int)(Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels) / 3.5f);
                PagerlayoutParams.Width = PagerlayoutParams.Height * 3;
                IvImage.LayoutParameters = PagerlayoutParams;

                IvImage.SetPadding(0, 0, 0, 0);

                // Example: with a shorter side of 1080, the text size is 108 px.
                LblTitle.SetTextSize(ComplexUnitType.Px, (int)(Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels) / 10));

                // Replaces the rounded drawable left by the last page when the user steps back
                // from it.
                LblTitle.SetBackgroundColor(Color.Transparent);

            }

            // Invisible rather than Gone, so the skip area still takes up its layout space on the
            // last page.
            LlSkip.Visibility = CurrentPage < TotalPages ? ViewStates.Visible : ViewStates.Invisible;

            if (CurrentPage == 1)
            {

                // Only these four languages set an image. Under any other language ImgTitle keeps
                // the image from the previous page, and the same holds for every page below.
                if (BaseViewModel.CurrentLanguage == Language.Xhosa)
                {

                    ImgTitle.SetImageResource(Resource.Drawable.welcome_belvedex_story_time_xho);

                }
                if (BaseViewModel.CurrentLanguage == Language.Afrikaans)
                {

                    ImgTitle.SetImageResource(Resource.Drawable.welcome_belvedex_story_time_afr);

                }
                if (BaseViewModel.CurrentLanguage == Language.English)
                {

                    ImgTitle.SetImageResource(Resource.Drawable.welcome_belvedex_story_time_eng);

                }
                if (BaseViewModel.CurrentLanguage == Language.Zulu)
                {

                    ImgTitle.SetImageResource(Resource.Drawable.welcome_belvedex_story_time_zul);

                }

                // Page 1 shows no picture, only the title image and label text.
                IvImage.Visibility = ViewStates.Invisible;
                LblTitle.Visibility = ViewStates.Visible;

                LblTitle.Text = LocalizedString("onboardingChildPage1");

            }

            if (CurrentPage == 2)
            {

                if (BaseViewModel.CurrentLanguage == Language.Xhosa)
                {

                    ImgTitle.SetImageResource(Resource.Drawable.our_promises_short_title_xho);

                }
                if (BaseViewModel.CurrentLanguage == Language.Afrikaans)
                {

                    ImgTitle.SetImageResource(Resource.Drawable.our_promises_short_title_afr);

                }
                if (BaseViewModel.CurrentLanguage == Language.English)
                {

                    ImgTitle.SetImageResource(Resource.Drawable.our_promises_short_title_eng);

                }
                if (BaseViewModel.CurrentLanguage == Language.Zulu)
                {

                    ImgTitle.SetImageResource(Resource.Drawable.our_promises_short_title_zul);

                }

                IvImage.Visibility = ViewStates.Visible;
                // Page 2 sets its picture and makes the image view visible again after page 1 hid
                // it.
                IvImage.SetImageResource(Resource.Drawable.Onboarding_1_n);

                LblTitle.Visibility = ViewStates.Visible;

                LblTitle.Text = LocalizedString("onboardingChildPage11");

            }

            if (CurrentPage == 3)
            {

                if (BaseViewModel.CurrentLanguage == Language.Xhosa)
                {

                    ImgTitle.SetImageResource(Resource.Drawable.our_promises_essentials_title_xho);

                }
                if (BaseViewModel.CurrentLanguage == Language.Afrikaans)
                {

                    ImgTitle.SetImageResource(Resource.Drawable.our_promises_essentials_title_afr);

                }
                if (BaseViewModel.CurrentLanguage == Language.English)
                {

                    ImgTitle.SetImageResource(Resource.Drawable.our_promises_essentials_title_eng);

                }
                if (BaseViewModel.CurrentLanguage == Language.Zulu)
                {

                    ImgTitle.SetImageResource(Resource.Drawable.our_promises_essentials_title_zul);

                }

                IvImage.Visibility = ViewStates.Visible;
                IvImage.SetImageResource(Resource.Drawable.Celebrate_Good_Times_n);

                LblTitle.Visibility = ViewStates.Visible;

                LblTitle.Text = LocalizedString("onboardingChildPage2");

            }

            if (CurrentPage == 4)
            {

                if (BaseViewModel.CurrentLanguage == Language.Xhosa)
                {

                    ImgTitle.SetImageResource(Resource.Drawable.our_promises_value_statements_xho);

                }
                if (BaseViewModel.CurrentLanguage == Language.Afrikaans)
                {

                    ImgTitle.SetImageResource(Resource.Drawable.our_promises_value_statements_afr);

                }
                if (BaseViewModel.CurrentLanguage == Language.English)
                {

                    ImgTitle.SetImageResource(Resource.Drawable.our_promises_value_statements_eng);

                }
                if (BaseViewModel.CurrentLanguage == Language.Zulu)
                {

                    ImgTitle.SetImageResource(Resource.Drawable.our_promises_value_statements_zul);

                }

                IvImage.SetImageResource(Resource.Drawable.Onboarding_3);

                IvImage.Visibility = ViewStates.Visible;
                LblTitle.Visibility = ViewStates.Visible;

                LblTitle.Text = LocalizedString("onboardingChildPage4");

            }

            if (CurrentPage == 5)
            {

                if (BaseViewModel.CurrentLanguage == Language.Xhosa)
                {

                    ImgTitle.SetImageResource(Resource.Drawable.our_promises_character_capital_xho);

                }
                if (BaseViewModel.CurrentLanguage == Language.Afrikaans)
                {

                    ImgTitle.SetImageResource(Resource.Drawable.our_promises_character_capital_afr);

                }
                if (BaseViewModel.CurrentLanguage == Language.English)
                {

                    ImgTitle.SetImageResource(Resource.Drawable.our_promises_character_capital_eng);

                }
                if (BaseViewModel.CurrentLanguage == Language.Zulu)
                {

                    ImgTitle.SetImageResource(Resource.Drawable.our_promises_character_capital_zul);

                }

                IvImage.SetImageResource(Resource.Drawable.Onboarding_4);

                IvImage.Visibility = ViewStates.Visible;
                LblTitle.Visibility = ViewStates.Visible;

                LblTitle.Text = LocalizedString("onboardingChildPage5");

            }

            // -1 never equals a page number, so without recording this page is skipped and page 6
            // is handled by the last-page block below.
            if (CurrentPage == (BookRecordingViewModel.IsRecordingEnabled ? 6 : -1))
            {

                if (BaseViewModel.CurrentLanguage == Language.Xhosa)
                {

                    ImgTitle.SetImageResource(Resource.Drawable.big_book_recording_title_xho);

                }
                if (BaseViewModel.CurrentLanguage == Language.Afrikaans)
                {

                    ImgTitle.SetImageResource(Resource.Drawable.big_book_recording_title_afr);

                }
                if (BaseViewModel.CurrentLanguage == Language.English)
                {

                    ImgTitle.SetImageResource(Resource.Drawable.big_book_recording_title_eng);

                }
                if (BaseViewModel.CurrentLanguage == Language.Zulu)
                {

                    ImgTitle.SetImageResource(Resource.Drawable.big_book_recording_title_zul);

                }

                IvImage.SetImageResource(Resource.Drawable.new_feature_BBR);

                IvImage.Visibility = ViewStates.Visible;
                LblTitle.Visibility = ViewStates.Visible;

                LblTitle.Text = LocalizedString("onboardingChildPage3");

            }

            // Matches TotalPages in both modes, so this block always renders the last page, whose
            // label text is the closing button.
            if (CurrentPage == (BookRecordingViewModel.IsRecordingEnabled ? 7 : 6))
            {

                if (BaseViewModel.CurrentLanguage == Language.Xhosa)
                {

                    ImgTitle.SetImageResource(Resource.Drawable.countrywide_hunt_title_xho);

                }
                if (BaseViewModel.CurrentLanguage == Language.Afrikaans)
                {

                    ImgTitle.SetImageResource(Resource.Drawable.countrywide_hunt_title_afr);

                }
                if (BaseViewModel.CurrentLanguage == Language.English)
                {

                    ImgTitle.SetImageResource(Resource.Drawable.countrywide_hunt_title_eng);

                }
                if (BaseViewModel.CurrentLanguage == Language.Zulu)
                {

                    ImgTitle.SetImageResource(Resource.Drawable.countrywide_hunt_title_zul);

                }

                IvImage.SetImageResource(Resource.Drawable.new_feature_Hunt);

                IvImage.Visibility = ViewStates.Visible;
                LblTitle.Visibility = ViewStates.Visible;

                LblTitle.Text = LocalizedString("onboardingChildPage6Button");

            }

            // Converts the 1-based page to the zero-based dot index DrawPager expects.
            DrawPager(CurrentPage - 1);

        }
    };
};
