/*
 * Shows a full-window level-up dialog: an SVG from the assets drawn in a WebView as a title, the
 * old and new level numbers taken from the intent, and a progress bar animated in four chained
 * phases. OnCreate sizes the window and builds the dp scale, then SetupControls adds the WebView
 * and calls StartAnimation. StartAnimation styles the views and calls ShowAnimation only when a
 * level extra is present. Each phase is a RunnableTimer on the main looper that starts the next
 * phase from its own stop branch. The shared _animationRunned flag keeps taps from closing the
 * dialog until the last phase ends.
 */
using System;
using System.Text;
using Android.App;
using Android.OS;
using ViewModel;
using belveDex.Android.Extensions;
using Android.Widget;
using Android.Webkit;
using Android.Views;
using Android.Graphics;
using Java.IO;

namespace belveDex.Android.Activities.Books.Controls
{
    [Activity(Label = "LevelupDlg", Theme = "@android:style/Theme.Dialog", ExcludeFromRecents = true)]
    public partial class LevelupDlg : BaseActivity
    {
        /// <summary>
        /// Scale for one density-independent pixel, multiplied with dp counts throughout, so it
        /// must be set in OnCreate before SetupControls runs.
        /// </summary>
        protected belveDex.Android.UIHelpers.Dp dp;
        /// <summary>
        /// True from ShowAnimation until the fourth phase stops; while true, a tap on the base
        /// container does not close the dialog.
        /// </summary>
        private bool _animationRunned = false;
        /// <summary>
        /// Handler and timer for the first phase, which grows the current progress bar; _animcount
        /// is its step counter in dp.
        /// </summary>
        private global::Android.OS.Handler _THAnim;
        private RunnableTimer _RTAnim;
        private int _animcount = 0;

        /// <summary>
        /// Second phase grows and spins the stars and enlarges the new level text; _animcount1 runs
        /// from 0 to 50 in steps of 5.
        /// </summary>
        private global::Android.OS.Handler _THAnim1;
        private RunnableTimer _RTAnim1;
        private int _animcount1 = 0;

        /// <summary>
        /// Third phase shrinks the new level text from 80 back to 70; _animcount2 runs from 0 to 10
        /// in steps of 5.
        /// </summary>
        private global::Android.OS.Handler _THAnim2;
        private RunnableTimer _RTAnim2;
        private int _animcount2 = 0;

        /// <summary>
        /// Fourth phase narrows both bars and fades the old level; _animcount3 runs from 0 to 160
        /// in steps of 10.
        /// </summary>
        private global::Android.OS.Handler _THAnim3;
        private RunnableTimer _RTAnim3;
        private int _animcount3 = 0;

        /// <summary>
        /// Intent extra key whose serializable value is the old level as a whole-number string;
        /// without it no animation runs.
        /// </summary>
        public static string PARAM_LEVEL = "level";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            this.RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(belveDex.Android.Resource.Layout.LevelupDlgView);
            this.SetFinishOnTouchOutside(true);
            // The window fills the screen and gets a transparent background, so only the layout's
            // rounded container is drawn.
            int width = ViewGroup.LayoutParams.MatchParent;
            int height = ViewGroup.LayoutParams.MatchParent;
            this.Window.SetLayout(width, height);
            this.Window.SetBackgroundDrawable(new global::Android.Graphics.Drawables.ColorDrawable(global::Android.Graphics.Color.Transparent));
            dp = new belveDex.Android.UIHelpers.Dp(ApplicationContext, 1);

            #region Initialize
            SetupControls();
            #endregion
        }

        /// <summary>
        /// Reads the SVG asset line by line into one string, dropping the line breaks, and embeds
        /// it in an HTML body shown by a new WebView. It then wires the close tap and starts the
        /// animation.
        /// </summary>
        private void SetupControls()
        {
            StringBuilder text = new StringBuilder();
            System.IO.Stream inputStream = Assets.Open("levelup.svg");
            BufferedReader reader = new BufferedReader(new InputStreamReader(inputStream, Java.Nio.Charset.StandardCharsets.Utf8));
            String line;
            while ((line = reader.ReadLine()) != null)
            {
                text.Append(line);
            }
            reader.Close();
            string svgContent = text.ToString();

            WebView webview = new WebView(this);
            webview.Id = View.GenerateViewId();

            webview.LayoutChange += (s, e) =>
            {
            };

            webview.DrawingCacheEnabled = false;
            webview.Settings.SetAppCacheEnabled(false);
            webview.Settings.CacheMode = CacheModes.NoCache;
            webview.Settings.JavaScriptEnabled = false;
            webview.Settings.SetLayoutAlgorithm(global::Android.Webkit.WebSettings.LayoutAlgorithm.SingleColumn);
            webview.Settings.DefaultZoom = WebSettings.ZoomDensity.Far;
            webview.Settings.DatabaseEnabled = false;
            webview.Settings.DisplayZoomControls = false;
            webview.Settings.DomStorageEnabled = false;
            webview.Settings.LightTouchEnabled = false;
            webview.Settings.LoadsImagesAutomatically = false;
            webview.Settings.LoadWithOverviewMode = false;
            webview.Settings.MediaPlaybackRequiresUserGesture = false;
            webview.Settings.OffscreenPreRaster = false;
            webview.Settings.PluginsEnabled = false;
            webview.Settings.SetEnableSmoothTransition(false);
            webview.Settings.SetGeolocationEnabled(false);
            webview.Settings.SetRenderPriority(WebSettings.RenderPriority.High);
            webview.Settings.SetSupportMultipleWindows(false);
            webview.Settings.SetSupportZoom(false);

            // An alpha of 1 out of 255 leaves the WebView background nearly invisible over the
            // dialog's own color.
            webview.SetBackgroundColor(Color.Argb(1, 0, 0, 0));
            webview.SetLayerType(LayerType.Software, null);
            webview.SetInitialScale(0);
            webview.Settings.UseWideViewPort = false;
            webview.VerticalScrollBarEnabled = false;
            webview.HorizontalScrollBarEnabled = false;
            webview.Clickable = false;

            string htmlData = @"<html><body style='margin:0px;padding:0px;border:0px;text-align:center;background-color:transparent;height:100%;width:100%;'>" + svgContent + "</body></html>";
            // With a null base URL, the page is built only from the HTML string above.
            webview.LoadDataWithBaseURL(null, htmlData, "text/html", "utf-8", null);

            LlImgTitle.AddView(webview, UIHelpers.LP.MM);

            // Taps close the dialog only after the fourth phase has cleared _animationRunned.
            BaseContainer.Click += (s, e) =>
            {
                if (!_animationRunned)
                    Finish();
            };

            StartAnimation();
        }

        /// <summary>
        /// Resets all four counters, sets both bars to 220 dp and paints the container. It then
        /// fills and styles the texts from the level extra before starting the animation. With a
        /// missing or empty extra, only the bars and background are set and nothing moves.
        /// </summary>
        public void StartAnimation()
        {
            _animcount = 0;
            _animcount1 = 0;
            _animcount2 = 0;
            _animcount3 = 0;

            var lp = LlProgressCurr.LayoutParameters;
            lp.Width = (int)(220 * dp);
            LlProgressCurr.LayoutParameters = lp;

            var lp1 = LlProgressAll.LayoutParameters;
            lp1.Width = (int)(220 * dp);
            LlProgressAll.LayoutParameters = lp1;

            var bBack = new global::Android.Graphics.Drawables.GradientDrawable();
            bBack.SetColor((int)Resource.Color.Teal.ToColor(this));
            bBack.SetCornerRadius(Resources.GetDimension(Resource.Dimension.dialog_corner_radius));
            ViewContainer.Background = bBack;

            Java.IO.ISerializable extras = this.Intent.GetSerializableExtra(PARAM_LEVEL);
            if (extras != null && !string.IsNullOrEmpty(extras.ToString()))
            {
                TvOld.Typeface = global::Android.Graphics.Typeface.CreateFromAsset(Assets, Settings.InstructionsFont);
                TvOld.SetTextColor(Resource.Color.White.ToColor(this));
                TvNew.Typeface = global::Android.Graphics.Typeface.CreateFromAsset(Assets, Settings.InstructionsFont);
                TvNew.SetTextColor(Resource.Color.White.ToColor(this));

                TvOldLevel.Typeface = global::Android.Graphics.Typeface.CreateFromAsset(Assets, Settings.InstructionsFont);
                TvOldLevel.Text = BaseViewModel.LocalizedString("level");
                TvOldLevel.SetTextColor(Resource.Color.White.ToColor(this));
                TvNewLevel.Typeface = global::Android.Graphics.Typeface.CreateFromAsset(Assets, Settings.InstructionsFont);
                TvNewLevel.Text = BaseViewModel.LocalizedString("level");
                TvNewLevel.SetTextColor(Resource.Color.White.ToColor(this));

                // Old level 0 is shown as an asterisk. The new level is the old plus one, so an
                // extra of "3" shows 3 and 4.
                TvOld.Text = extras.ToString() == "0" ? "*" : extras.ToString();
                TvNew.Text = (int.Parse(extras.ToString()) + 1).ToString();

                // The new level stays hidden until the first phase ends.
                LlNew.Visibility = ViewStates.Invisible;

                var bShare = new global::Android.Graphics.Drawables.GradientDrawable();
                // The full-width bar uses the same color with an alpha of 25 and sits behind the
                // current bar, which uses it at full strength.
                bShare.SetColor((int)Resource.Color.Sun.ToColor(this).SetAlpha(25));
                bShare.SetCornerRadius(20 * dp);

                var bNotes = new global::Android.Graphics.Drawables.GradientDrawable();
                bNotes.SetColor((int)Resource.Color.Sun.ToColor(this));
                bNotes.SetCornerRadius(20 * dp);

                LlProgressAll.Background = bShare;
                LlProgressCurr.Background = bNotes;

                ShowAnimation(80);
            }
        }

        /// <summary>
        /// Runs the four phases in sequence. timeout is the tick interval in ms for phases two and
        /// three; phase one ticks at half of it and phase four at a fifth, so 80 gives 40, 80, 80
        /// and 16 ms. The setup is queued on AnimContainer's UI thread.
        /// </summary>
        public void ShowAnimation(int timeout)
        {
            _animationRunned = true;
            AnimContainer.Post(() =>
            {
                _RTAnim = new RunnableTimer();
                _THAnim = new global::Android.OS.Handler(global::Android.OS.Looper.MainLooper);
                _RTAnim.Init(_THAnim, timeout / 2, (s, e) =>
                {
                    // Ticks at counts 0 to 220 widen the current bar from 0 to 220 dp, after
                    // StartAnimation set it to 220. The tick at 240 stops this timer and starts
                    // phase two; calling Stop inside the callback keeps RunnableTimer from
                    // reposting.
                    if (_animcount > 220)
                    {
                        _RTAnim.Stop();

                        // The stars and the new level start phase two at 50 dp wide and text size
                        // 30.
                        var lp = ImgStars.LayoutParameters;
                        lp.Width = (int)(50 * dp);
                        ImgStars.LayoutParameters = lp;

                        TvNew.TextSize = 30;
                        LlNew.Visibility = ViewStates.Visible;

                        _RTAnim1 = new RunnableTimer();
                        _THAnim1 = new global::Android.OS.Handler(global::Android.OS.Looper.MainLooper);
                        _RTAnim1.Init(_THAnim1, timeout, (s1, e1) =>
                        {
                            // Eleven ticks, counts 0 to 50, take the text size from 30 to 80 and
                            // the stars from 50 to 100 dp wide. Each tick adds count plus 10
                            // degrees of rotation. The tick at 55 resets the rotation and starts
                            // phase three.
                            if (_animcount1 > 50)
                            {
                                _RTAnim1.Stop();

                                ImgStars.Rotation = 0;

                                _RTAnim2 = new RunnableTimer();
                                _THAnim2 = new global::Android.OS.Handler(global::Android.OS.Looper.MainLooper);
                                _RTAnim2.Init(_THAnim2, timeout, (s2, e2) =>
                                {
                                    // Counts 0, 5 and 10 set text sizes 80, 75 and 70; the tick at
                                    // 15 starts phase four.
                                    if (_animcount2 > 10)
                                    {
                                        _RTAnim2.Stop();

                                        ImgStars.Rotation = 0;

                                        _RTAnim3 = new RunnableTimer();
                                        _THAnim3 = new global::Android.OS.Handler(global::Android.OS.Looper.MainLooper);
                                        _RTAnim3.Init(_THAnim3, timeout / 5, (s3, e3) =>
                                        {
                                            // Counts 0 to 160 narrow both bars from 220 to 60 dp.
                                            // The tick at 170 stops the timer and lets a tap close
                                            // the dialog.
                                            if (_animcount3 > 160)
                                            {
                                                _RTAnim3.Stop();
                                                _animationRunned = false;
                                            }
                                            else
                                            {
                                                var lp1 = LlProgressCurr.LayoutParameters;
                                                lp1.Width = (int)((220 - _animcount3) * dp);
                                                LlProgressCurr.LayoutParameters = lp1;

                                                var lp11 = LlProgressAll.LayoutParameters;
                                                lp11.Width = (int)((220 - _animcount3) * dp);
                                                LlProgressAll.LayoutParameters = lp11;

                                                // Fading stops once the count passes 100, so the
                                                // alpha argument falls from 100 to 0 in steps of 10
                                                // and never goes negative.
                                                if ((100 - _animcount3) >= 0)
                                                {
                                                    // One drawable is shared by both bars, so they fade
                                                    // together.
                                                    var bNotes = new global::Android.Graphics.Drawables.GradientDrawable();
                                                    bNotes.SetColor((int)Resource.Color.Sun.ToColor(this).SetAlpha(100 - _animcount3));
                                                    bNotes.SetCornerRadius(20 * dp);
                                                    LlProgressCurr.Background = bNotes;
                                                    LlProgressAll.Background = bNotes;

                                                    TvOld.SetTextColor(Resource.Color.White.ToColor(this).SetAlpha(100 - _animcount3));
                                                    TvOldLevel.SetTextColor(Resource.Color.White.ToColor(this).SetAlpha(100 - _animcount3));
                                                }
                                            }

                                            _animcount3 += 10;
                                        });
                                        _RTAnim3.Start();
                                    }
                                    else
                                    {
                                        TvNew.TextSize = 80 - _animcount2;
                                    }

                                    _animcount2 += 5;
                                });
                                _RTAnim2.Start();
                            }
                            else
                            {
                                TvNew.TextSize = 30 + _animcount1;

                                var lpStars = ImgStars.LayoutParameters;
                                lpStars.Width = (int)((50 + _animcount1) * dp);
                                ImgStars.LayoutParameters = lpStars;

                                ImgStars.Rotation = ImgStars.Rotation + _animcount1 + 10;
                            }

                            _animcount1 += 5;
                        });
                        _RTAnim1.Start();
                    }
                    else
                    {
                        var lp = LlProgressCurr.LayoutParameters;
                        lp.Width = (int)(_animcount * dp);
                        LlProgressCurr.LayoutParameters = lp;
                    }

                    _animcount += 20;
                });
                _RTAnim.Start();
            });
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
        }

        protected override void RegisterEvents()
        {
        }

        protected override void UnregisterEvents()
        {
        }

    }
}
