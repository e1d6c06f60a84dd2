/*
 * Builds a quiz results screen entirely in code: a background image, an optional book-owner cell,
 * a title, a white rounded card, an SVG illustration, a verdict message, close and review buttons,
 * and a row of numbered circles, one per question. A single test is repeated throughout: a
 * proportion correct above 0.9, or a mental-health book, counts as a good result. That test picks
 * the champion or training SVG, the good or bad message, the green or orange review button, and
 * whether fireworks play. SVG assets are read from the app's assets and loaded as HTML into
 * WebViews. The click handlers are attached in RegisterEvents and detached in UnregisterEvents, so
 * both rely on OnCreate having created the two buttons first.
 */
using System;
using System.Linq;
using System.Text;
using Android.OS;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;

using Android.Graphics;
using Android.App;
using Android.Webkit;
using belveDex.Android.Extensions;
using Android.Graphics.Drawables;
using belveDex.Android.UIHelpers;
using belveDex.Android.Activities.SignIn;

namespace belveDex.Android.Activities.Questions
{
    /// <summary>
    /// Fragment-style view whose whole tree is built in OnCreate and attached to the inherited
    /// Layout.
    /// </summary>
    public class ResultsView : BaseView
    {
        
        /// <summary>
        /// Full-screen overlay that shows the fireworks SVG. Its elevation of 5 scales puts it
        /// above the card (3) and the message (4) but below the illustration and buttons (6).
        /// </summary>
        WebView _webView;
        /// <summary>
        /// Holds no state of its own: every read goes through CurrentBookVM.CurrentQuestionsVM, so
        /// it reflects whichever book and question set is current at the moment of the call.
        /// </summary>
        private static ViewModel.ResultsViewModel ResultsVM { get => ViewModel.BaseViewModel.CurrentBookVM.CurrentQuestionsVM.ResultsVM; set => ViewModel.BaseViewModel.CurrentBookVM.CurrentQuestionsVM.ResultsVM = value; } 
        /// <summary>
        /// Same forwarding as ResultsVM. Title, ProportionCorrect, QuestionCount and per-question
        /// status are all read through it.
        /// </summary>
        private static ViewModel.QuestionsViewModel _questionsVM { get => ViewModel.BaseViewModel.CurrentBookVM.CurrentQuestionsVM; set => ViewModel.BaseViewModel.CurrentBookVM.CurrentQuestionsVM = value; }
        ImageView _btnClose, _btnReview;
        /// <summary>
        /// Returns lu unchanged and is used below as the multiplier for elevations, corner radii,
        /// strokes and margins.
        /// </summary>
        float DeviceScale => lu;
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
        }

        public override void OnStart()
        {
            base.OnStart();
        }

        public override void OnResume()
        {
            base.OnResume();
        }
        /// <summary>
        /// The green used both for correctly answered circles and for the review button after a
        /// good result.
        /// </summary>
        public static string StrCorrectColor = "#4CD964";

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Every size is derived from the shorter screen side. For a 1080x1920 screen, min is
            // 1080, giving borderWidth 27, imageHeight 108, size 43 (replaced later) and fontSize
            // 54.
            var borderWidth = System.Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels)/40;
            var imageHeight = System.Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 10;
            var size = System.Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 25;
            var fontSize = System.Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 20;

            var rootLayout = new RelativeLayout(Context)
            {
                
            };
             rootLayout.SetGravity(GravityFlags.CenterHorizontal);

            var image = new ImageView(Context)
            {
                
                
            };
             image.SetScaleType(ImageView.ScaleType.CenterCrop);
             image.SetImageResource(Resource.Drawable.background);
             rootLayout.AddView(image, UIHelpers.LP.MM);

            
            // The owner cell is shown only when the current user is viewing someone else's book.
            if (ViewModel.BaseViewModel.CurrentBookVM.BookOwner.ID != ViewModel.BaseViewModel.CurrentUser.ID)
            {

                var userCell = new UserCell(Context, ViewModel.BaseViewModel.CurrentBookVM.BookOwner)
                {
                    CellHeight = System.Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) /14/ (int)DeviceScale,
                    BGColor = Color.Transparent,
                    ForBookList = true,
                    TxtColor = Resource.Color.ek_blue.ToColor(Context),
                    AvatarBorderColor = Resource.Color.ek_orange.ToColor(Context),
                    ShowArrow = false,
                    SingleControl = true,
                    NewDesign = true,
                    
                };
                // Called after the initializer so that every property above is already set when
                // the cell builds itself.
                userCell.Initialize();
                
                

                userCell.SetGravity(GravityFlags.CenterVertical);
                // Anchored top-left, indented by imageHeight (108 in the example) and dropped by
                // half a borderWidth (13).
                var lp22 = new RelativeLayout.LayoutParams(UIHelpers.LP.WW)
                {
                    LeftMargin = imageHeight,
                    TopMargin = borderWidth/2,
                    
                };
                lp22.AddRule(LayoutRules.AlignParentTop);
                 lp22.AddRule(LayoutRules.AlignParentLeft);
                rootLayout.AddView(userCell, lp22);
            }

            _webView = new WebView(Context)
            {
                Id = View.GenerateViewId(),
                DrawingCacheEnabled = false
            };
            
            // The cache, script, storage and zoom settings leave the view as a passive renderer of
            // the static HTML that RunAnimation builds.
            _webView.Settings.SetAppCacheEnabled(false);
            _webView.Settings.CacheMode = CacheModes.NoCache;
            _webView.Settings.JavaScriptEnabled = false;
            _webView.Settings.SetLayoutAlgorithm(WebSettings.LayoutAlgorithm.SingleColumn);
            _webView.Settings.DefaultZoom = WebSettings.ZoomDensity.Far;

            /********* PERFORMANCE OPTIMIZATION (API24 and below) ********/
            _webView.Settings.DatabaseEnabled = false;
            _webView.Settings.DisplayZoomControls = false;
            _webView.Settings.DomStorageEnabled = false;
            _webView.Settings.LightTouchEnabled = false;
            _webView.Settings.LoadsImagesAutomatically = false;
            _webView.Settings.LoadWithOverviewMode = false;
            _webView.Settings.MediaPlaybackRequiresUserGesture = false;
            _webView.Settings.OffscreenPreRaster = false;
            _webView.Settings.PluginsEnabled = false;
            _webView.Settings.SetEnableSmoothTransition(false);
            
            _webView.Settings.SetGeolocationEnabled(false);
            _webView.Settings.SetRenderPriority(WebSettings.RenderPriority.High);
            _webView.Settings.SetSupportMultipleWindows(false);
            _webView.Settings.SetSupportZoom(false);
            // Alpha 1 out of 255 makes the background practically transparent, so the screen
            // beneath shows through the overlay.
            _webView.SetBackgroundColor(Color.Argb(1, 0, 0, 0));
            _webView.SetLayerType(LayerType.Software, null);
            _webView.SetInitialScale(0);
            _webView.Settings.UseWideViewPort = false;
            _webView.VerticalScrollBarEnabled = false;
            _webView.HorizontalScrollBarEnabled = false;
            _webView.Clickable = false;

            // Stays invisible until RunAnimation sets it Visible, so the overlay never appears
            // when Fire decides against fireworks.
            _webView.Visibility = ViewStates.Invisible;

            _webView.Elevation = 5*DeviceScale;
            // Queued on Layout rather than run inline, so Fire executes after OnCreate has
            // finished building and attaching the tree.
            Layout.Post(() =>
            {
                Fire();
            });
            
            var tvTitle = new TextView(Context)
            {
                Typeface = Typeface.CreateFromAsset(Activity.Assets, ViewModel.Settings.InstructionsFont),
                Text = _questionsVM.Title,
                
                
            };
             tvTitle.SetTextColor(Color.White);
             tvTitle.Gravity = GravityFlags.Center;
             tvTitle.SetTextSize(ComplexUnitType.Px, fontSize);

            

            var llTitle = new RelativeLayout.LayoutParams(UIHelpers.LP.WW);
            llTitle.AddRule(LayoutRules.CenterHorizontal);
            llTitle.AddRule(LayoutRules.AlignParentTop);
            llTitle.TopMargin = borderWidth;
            rootLayout.AddView(tvTitle, llTitle);

            // size is recomputed from the border and font: 27*3 + 54 = 135 in the example. Every
            // later measurement uses this value.
            size = borderWidth * 3 + fontSize;

            var snakebar = new LinearLayout(Context)
            {
                Orientation = Orientation.Vertical,
            };
             snakebar.Elevation = 3*DeviceScale;
            
                snakebar.SetGravity(GravityFlags.Center);

            // The card fills the root minus margins: 270 left, right and top, and 202 at the
            // bottom (135*1.5 = 202.5, truncated).
            var lp11 = new RelativeLayout.LayoutParams(UIHelpers.LP.MM);
                lp11.LeftMargin = size*2;
                lp11.RightMargin = size*2;
                lp11.TopMargin = (int)(size * 2 );
                lp11.BottomMargin = (int)(size*1.5);
                rootLayout.AddView(snakebar, lp11);

            

            var border1 = new GradientDrawable();
            border1.SetColor((int)Color.White);
            border1.SetCornerRadius(20*DeviceScale);

            snakebar.Background = border1;

            // Second WebView with the same settings, used for the illustration. It gets the higher
            // elevation of 6.
            WebView _imageView = new WebView(Context)
            {
                Id = View.GenerateViewId(),
                DrawingCacheEnabled = false
            };
            
            _imageView.Settings.SetAppCacheEnabled(false);
            _imageView.Settings.CacheMode = CacheModes.NoCache;
            _imageView.Settings.JavaScriptEnabled = false;
            _imageView.Settings.SetLayoutAlgorithm(WebSettings.LayoutAlgorithm.SingleColumn);
            _imageView.Settings.DefaultZoom = WebSettings.ZoomDensity.Far;

            /********* PERFORMANCE OPTIMIZATION (API24 and below) ********/
            _imageView.Settings.DatabaseEnabled = false;
            _imageView.Settings.DisplayZoomControls = false;
            _imageView.Settings.DomStorageEnabled = false;
            _imageView.Settings.LightTouchEnabled = false;
            _imageView.Settings.LoadsImagesAutomatically = false;
            _imageView.Settings.LoadWithOverviewMode = false;
            _imageView.Settings.MediaPlaybackRequiresUserGesture = false;
            _imageView.Settings.OffscreenPreRaster = false;
            _imageView.Settings.PluginsEnabled = false;
            _imageView.Settings.SetEnableSmoothTransition(false);
            
            _imageView.Settings.SetGeolocationEnabled(false);
            _imageView.Settings.SetRenderPriority(WebSettings.RenderPriority.High);
            _imageView.Settings.SetSupportMultipleWindows(false);
            _imageView.Settings.SetSupportZoom(false);
            _imageView.SetBackgroundColor(Color.Argb(1, 0, 0, 0));
            _imageView.SetLayerType(LayerType.Software, null);
            _imageView.SetInitialScale(0);
            _imageView.Settings.UseWideViewPort = false;
            _imageView.VerticalScrollBarEnabled = false;
            _imageView.HorizontalScrollBarEnabled = false;
            _imageView.Clickable = false;

            _imageView.Elevation = 6 * DeviceScale;


            Layout.Post(() =>
            {
                // The comparison is strict: 0.95 shows champion.svg, while exactly 0.9 shows
                // training.svg unless the book is a mental-health book. bResize is false, so the
                // SVG markup is used as read.
                RunAnimation(_imageView, _questionsVM.ProportionCorrect > 0.9 || ViewModel.BookViewModel.IsMentalHealthBook ? "champion.svg" : "training.svg", false);



            });

            // A square of 2*size (270 px in the example), centred horizontally and placed size
            // (135 px) below the top.
            llTitle = new RelativeLayout.LayoutParams(size * 2, size * 2)
            {
                TopMargin = size
            };
            
            
                llTitle.AddRule(LayoutRules.CenterHorizontal);
                llTitle.AddRule(LayoutRules.AlignParentTop);

                rootLayout.AddView(_imageView, llTitle);

            

            llTitle = new RelativeLayout.LayoutParams(UIHelpers.LP.WW);
            llTitle.AddRule(LayoutRules.CenterInParent);

            var lblText = new TextView(Context)
            {
                
            };
             lblText.SetPadding(0, 0, 0, size/3);
             lblText.Elevation = 4*DeviceScale;
            lblText.Typeface = Typeface.CreateFromAsset(Activity.Assets, ViewModel.Settings.InstructionsFont);
             lblText.SetTextSize(ComplexUnitType.Px, fontSize);
             lblText.SetTextColor(Resource.Color.ek_orange.ToColor(Context));
             // Uses the same good/bad test as the illustration, so the message always matches the
             // picture.
             lblText.Text = _questionsVM.ProportionCorrect > 0.9 || ViewModel.BookViewModel.IsMentalHealthBook ? ResultsVM.StrGoodResult : ResultsVM.StrBadResult;

            rootLayout.AddView(lblText, llTitle);



            var lp1 = new RelativeLayout.LayoutParams(UIHelpers.LP.WW);
            // 202 + 67 = 269 px from the bottom in the example, which keeps the button row just
            // above the circle row.
            lp1.BottomMargin = (int)(size * 1.5) + size/2;
            lp1.AddRule(LayoutRules.AlignParentBottom);
            lp1.AddRule(LayoutRules.CenterHorizontal);
            
            var buttonRow = new LinearLayout(Context)
            {
                Orientation = Orientation.Horizontal
            };
             
            buttonRow.Elevation = 6 * DeviceScale;
            rootLayout.AddView(buttonRow, lp1);
            
            var lblclose = new LinearLayout(Context)
            {
                Orientation = Orientation.Horizontal
            };

            var border = new GradientDrawable();
            border.SetColor((int)Resource.Color.ek_blue.ToColor(Context));
            // A corner radius of size on a shape whose icon is size square, plus small margins,
            // gives a pill or near-circle outline.
            border.SetCornerRadius(size);

            lblclose.Background = border;

            // WeightSum 1 with a single child of weight 1 lets the icon take the container's full
            // length.
            lblclose.WeightSum = 1;
            lblclose.Elevation = 6 * DeviceScale;

            _btnClose = new ImageView(Context);
            _btnClose.SetScaleType(ImageView.ScaleType.CenterInside);
            _btnClose.SetAdjustViewBounds(true);
            _btnClose.SetImageResource(Resource.Drawable.cross);

            var llEllipseClose = new LinearLayout.LayoutParams(size, size) { Weight = 1 };
            llEllipseClose.SetMargins((int)(5 * DeviceScale), (int)(5 * DeviceScale), (int)(5 * DeviceScale), (int)(5 * DeviceScale));
            lblclose.AddView(_btnClose, llEllipseClose);

            var lblreview = new LinearLayout(Context)
            {
                Orientation = Orientation.Horizontal
            };

            var border2 = new GradientDrawable();
            // The review button is green for a good result and orange otherwise, matching the
            // verdict.
            border2.SetColor((int)(_questionsVM.ProportionCorrect > 0.9 || ViewModel.BookViewModel.IsMentalHealthBook ? Color.ParseColor(StrCorrectColor) : Resource.Color.ek_orange.ToColor( Context)));
            border2.SetCornerRadius(size);

            lblreview.Background = border2;

            lblreview.WeightSum = 1;
            lblreview.Elevation = 6 * DeviceScale;

            _btnReview = new ImageView(Context);
            _btnReview.SetScaleType(ImageView.ScaleType.CenterInside);
            _btnReview.SetAdjustViewBounds(true);
            _btnReview.SetImageResource(Resource.Drawable.book);

            var llEllipseReview = new LinearLayout.LayoutParams(size, size) { Weight = 1 };
            llEllipseReview.SetMargins((int)(5 * DeviceScale), (int)(5 * DeviceScale), (int)(5 * DeviceScale), (int)(5 * DeviceScale));
            lblreview.AddView(_btnReview, llEllipseReview);
            
            // Close sits on the left; review follows 15 scales to its right.
            buttonRow.AddView(lblclose);
            
            var ques = new LinearLayout.LayoutParams(UIHelpers.LP.WW);
            ques.LeftMargin = (int)(15 * DeviceScale);

            buttonRow.AddView(lblreview, ques);
            LinearLayout qsns = new LinearLayout(Context);
            var lp2 = new RelativeLayout.LayoutParams(UIHelpers.LP.WW);
                lp2.AddRule(LayoutRules.CenterHorizontal);
            lp2.AddRule(LayoutRules.AlignParentBottom);
                // (135 - 67) / 2 = 34 px in the example, so the circles sit near the bottom edge,
                // below the buttons.
                lp2.BottomMargin = (size-(size/2))/2;
                rootLayout.AddView(qsns, lp2);
            // Labels run from 1 to QuestionCount while the view model is queried by 0-based index.
            // A count of 0 produces an empty row.
            for (int i = 1; i <= _questionsVM.QuestionCount; i++)
            {
                var s = _questionsVM.QuestionCorrectlyAnsweredbyIndex(i-1);
                // For mental-health books every circle is forced to Correct, whatever was
                // answered.
                if (ViewModel.BookViewModel.IsMentalHealthBook)
                    s = Common.Enums.QuestionStatus.Correct;
                var text = new TextView(Context);
                
                var border3 = new GradientDrawable();
                
                border3.SetShape(ShapeType.Oval);
                // Correct gets a green fill; -1 or None gets orange. Both get a white stroke and
                // white text, while any other status leaves the oval with no colour set here.
                if (s == Common.Enums.QuestionStatus.Correct)
                {
                    border3.SetColor((int)Color.ParseColor(StrCorrectColor));
                    border3.SetStroke((int)(2 * DeviceScale), Color.White);
                    text.SetTextColor(Color.White);
                }
                else if((int)s == -1 || s == Common.Enums.QuestionStatus.None)
                {
                    border3.SetColor((int)Resource.Color.ek_orange.ToColor(Context));
                    border3.SetStroke((int)(2 * DeviceScale), Color.White);
                    text.SetTextColor(Color.White);
                }


                text.Background = border3;
                text.Text = i.ToString();
                text.Typeface = Typeface.CreateFromAsset(Activity.Assets, ViewModel.Settings.InstructionsFont);
                // The circle is size/2 (67 px) square, with text at size/5 (27 px), centred.
                text.SetTextSize(ComplexUnitType.Px, size/5);
                text.Gravity = GravityFlags.Center;
                // The tag takes the form "Page_3" for the third circle.
                text.Tag = "Page_"+i.ToString();
                
                text.Click += (sender, args) =>
                {
                    
                };

                LinearLayout.LayoutParams lp = new LinearLayout.LayoutParams((size/2), size/2);
                lp.SetMargins(size/4, 0, size/4, 0);
                qsns.AddView(text, lp);
            }

            // Added after every other child of the root, on top of the layout that the elevations
            // then reorder.
            rootLayout.AddView(_webView, UIHelpers.LP.MM);
            // The root fills the inherited Layout; nothing is visible until this line runs.
            Layout.AddView(rootLayout, UIHelpers.LP.MM);
        }

        /// <summary>
        /// Plays fireworks over the whole screen, with resizing, only for a good result. Otherwise
        /// _webView stays invisible.
        /// </summary>
        public void Fire()
        {
            if (ViewModel.BookViewModel.IsMentalHealthBook || _questionsVM.ProportionCorrect > 0.9)
                RunAnimation(_webView, "firework.svg", true);
        }
        /// <summary>
        /// Touch handler that replays Fire when a finger lifts.
        /// </summary>
        public class TouchListener : Java.Lang.Object, View.IOnTouchListener
        {
            private ResultsView BV { get; set; }
            public TouchListener(ResultsView bv)
            {
                BV = bv;
            }

            public bool OnTouch(View v, MotionEvent e)
            {
                if (e.Action == MotionEventActions.Up)
                {
                    BV.Fire();
                }
                // Returning true consumes every event of the gesture, including the down event, so
                // the Up event reaches this listener.
                return true;
            }
        }
        
        /// <summary>
        /// Reads an SVG asset and shows it in the given WebView as a full-size, transparent HTML
        /// page, making the view visible first.
        /// </summary>
        public void RunAnimation(WebView wv, string svgFileName, bool bResize = true)
        {
            //Get image
            StringBuilder sb = new StringBuilder();
            var assets = Activity.Assets;
            var stream = assets.Open(svgFileName);
            using (var streamReader = new Java.IO.BufferedReader(new Java.IO.InputStreamReader(stream, Java.Nio.Charset.StandardCharsets.Utf8)))
            {
                string line;
                // ReadLine drops the line terminators and Append adds none, so the lines are
                // joined end to end into a single string.
                while ((line = streamReader.ReadLine()) != null)
                {
                    sb.Append(line);
                }
            }
            string content = sb.ToString();
            if (bResize)
            {
                // Passes the full SVG text to ResizeSVG with 2048 by 1536 as the target.
                content = ViewModel.BaseViewModel.CurrentBookVM.BookChoiceViewModel.ResizeSVG(sb.ToString(), 2048d, 1536d);
                content = content.Replace("preserveAspectRatio=\"none\"", ""); //For some reason this causes the picture to disappear from view
            }
            // The zero margins and the 100% body size let the SVG fill the WebView edge to edge
            // over the transparent background.
            string html = "<html><body style='margin:0px;padding:0px;border:0px;text-align:center;background-color:transparent;height:100%;width:100%;'>" + content + "</body></html>";

            wv.Visibility = ViewStates.Visible;
            // The base URL is null, so the markup has no base against which to resolve relative
            // references.
            wv.LoadDataWithBaseURL(null, html, "text/html", "utf-8", null);
        }

        private void BtnClose_Click(object sender, EventArgs e)
        {
            // Closing delegates to the activity's back handling rather than finishing this view
            // directly.
            Activity.OnBackPressed();
        }

        private void _btnReview_Click(object sender, EventArgs e)
        {
            // The index and answers are reset before QuestionView starts, so the new screen opens
            // on the first question with no previous answers.
            ViewModel.BaseViewModel.CurrentBookVM.CurrentQuestionsVM.QuestionIndex = 0;
            ViewModel.BaseViewModel.CurrentBookVM.CurrentQuestionsVM.ResetAnswers();
            StartFragmentActivity<QuestionView>(false, BaseView.enViews.None);
        }

        protected override void RegisterEvents()
        {
            // Relies on OnCreate having already created both buttons. UnregisterEvents removes
            // exactly these two handlers.
            _btnClose.Click += BtnClose_Click;
            _btnReview.Click += _btnReview_Click;
        }

        protected override void UnregisterEvents()
        {
            _btnClose.Click -= BtnClose_Click;
            _btnReview.Click -= _btnReview_Click;
        }
    }
}
