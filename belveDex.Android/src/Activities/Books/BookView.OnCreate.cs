/*
 * Builds the whole reading screen for one book when the fragment is created, and sets the shared
 * state that the rest of the partial class reads later. The book model comes either from a view
 * model already held in _bvm or from intent extras, through a lookup by language, reading level
 * and id. A BookViewModel is created only for downloaded books; when BookVM is null, most of the
 * UI is built as a placeholder with hidden navigation, a download-progress image and the title.
 * The layout is a RelativeLayout with overlays, side columns, tab rows and splash screens, all
 * sized from the shorter screen side. Startup dialogs are posted so they run after the view tree
 * is attached, and PostProcessView runs last unless layout is deferred through
 * _bSetStateAfterReload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Media;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Common;
using Common.Enums;
using belveDex.Android.Activities.AccountManagement.Controls;
using belveDex.Android.Activities.Books.Controls;
using belveDex.Android.Activities.Books.CreativeTask;
using belveDex.Android.Activities.Onboarding;
using belveDex.Android.Activities.SignIn;
using belveDex.Android.Extensions;
using Model;
using ViewModel;
using static ViewModel.BookChooserViewModel;

using Color = Android.Graphics.Color;
using Font = Common.Enums.Font;
using Colors = Common.Colors;

namespace belveDex.Android.Activities.Books
{
    public partial class BookView : BaseView, IAudioController, IRecorderController, ICaptionContainerView
    {
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Cleared on every open, so a warning shown during an earlier book session is not
            // treated as already shown in this one.
            BaseViewModel.WarningShownFlag = false;


            // Both question flags start false on each creation; other handlers in the class set
            // them as questions are opened or finished.
            IsQuestionsOpenFromTestResult = false;
            IsQuestionsDone = false;

            int iId, iReadingLevel;

            IAudioController audioPlayer = null;

            // A caller may set _bookOwner before creation to show someone else's book; otherwise
            // the signed-in user is the owner.
            if (_bookOwner == null)
            {
                _bookOwner = BaseViewModel.CurrentUser;
            }

            // -1 means no open mode was given. When the "OpenBookMode" extra is missing,
            // GetSerializableExtra returns null, ToString throws, the empty catch swallows it and
            // the value stays -1. Later checks such as "_nOpenBookMode < 0" depend on this.
            _nOpenBookMode = -1;
            try
            {
                _nOpenBookMode = int.Parse(Activity.Intent.GetSerializableExtra("OpenBookMode").ToString());

            }
            catch
            { }

            if (_bvm == null)
            {
                // No try block surrounds these three parses, so when _bvm is null the "id",
                // "readinglevel" and "booklanguage" extras must all be present and numeric, or
                // creation throws.
                iId = int.Parse(Activity.Intent.GetSerializableExtra("id").ToString());
                iReadingLevel = int.Parse(Activity.Intent.GetSerializableExtra("readinglevel").ToString());
                _booklanguage = int.Parse(Activity.Intent.GetSerializableExtra("booklanguage").ToString());

                // The model is indexed first by language, then by reading level, then by book id.
                // For example, booklanguage 1, readinglevel 3 and id 42 read
                // BookChoiceViewModelDictionary[(Language)1][3][42].
                model = BookChoiceViewModelDictionary[((Language)_booklanguage)][iReadingLevel][iId];
            }
            else
            {
                model = _bvm;
                // The model is always taken from the shared dictionary by the language, level and
                // id of _bvm, so the screen works on the same model instance as the rest of the
                // app.
                model = BookChoiceViewModelDictionary[_bvm.BookLanguage][_bvm.ReadingLevel][_bvm.ID];
                _booklanguage = (int)_bvm.BookLanguage;
            }

            // Only a downloaded book gets a BookViewModel. The owner argument reuses the
            // CurrentUser instance when the IDs match, so that user's own book is bound to the
            // live current-user object rather than a separate copy. audioPlayer is always null
            // here.
            if (model.IsDownloaded)
                BookVM = new BookViewModel(false,
                                           new belveDex.Android.Helpers.File(),
                                           model,
                                           audioPlayer,
                                           (IReachability)MainActivity.Self.Reachability,
                                           _bookOwner.ID == BaseViewModel.CurrentUser.ID ? BaseViewModel.CurrentUser : _bookOwner);
            else
                BookVM = null;


            // Runs here with BookVM already set or cleared; it runs again below once this view has
            // been registered as the audio and recorder controller.
            ReInitRecorderMgr();

            // BookViewState lives on the BookViewModel type, so it carries over between books. It
            // is reset to Both here, and the test-book and assessment rules below may then
            // override it.
            if (BookViewModel.BookViewState != BookViewState.Both)
                BookViewModel.BookViewState = BookViewState.Both;


            // In a test book, only MH books and the first page (index 0) show text with
            // illustrations. Any later page shows illustrations only, so page 0 gives Both and
            // page 2 gives Illustrations. Without a BookVM the index is taken as 0.
            if (IsTestBook())
            {
                int CurrentPageIndex = 0;
                if (BookVM != null)
                    CurrentPageIndex = BookVM.CurrentPageIndex;

                if (IsMH())
                {
                    BookViewModel.BookViewState = BookViewState.Both;
                }
                else
                {
                    if (CurrentPageIndex > 0)
                    {
                        BookViewModel.BookViewState = BookViewState.Illustrations;
                    }

                    if (CurrentPageIndex == 0)
                    {
                        BookViewModel.BookViewState = BookViewState.Both;
                    }
                }
            }
            else if (IsAssessment())
            {
                // Assessments always start in illustrations-only view, whatever the page.
                BookViewModel.BookViewState = BookViewState.Illustrations;
            }

            // _tf must be set before the labels and title texts below use it as their Typeface.
            SetFont(ref _tf);

            _bSetStateAfterReload = false;
            if (BookVM != null)
            {
                // A font size of zero or less means sizes have not been worked out for this layout
                // yet. The flag then defers PostProcessView at the end of OnCreate.
                if (BookViewModel.CurrentFontSizeTextAndImage <= 0.0f)
                {
                    _bSetStateAfterReload = true;
                }

                CalculateFontSizes(false);
            }

            _ControlsColor = ColorExtensions.ToColor(Resource.Color.colorBlack, Context);
            // Keeps the display awake for as long as this activity window is shown, so reading or
            // recording is not cut off by screen timeout.
            Activity.Window.SetFlags(WindowManagerFlags.KeepScreenOn, WindowManagerFlags.KeepScreenOn);

            // Three reusable word backgrounds: normal and highlighted are rounded by 20 * lu,
            // while the touched one has no corner radius. All colours come from Settings hex
            // strings.
            _gdWord = new GradientDrawable();
            _gdWord.SetColor((int)Color.ParseColor(Settings.TextBGColor));
            _gdWord.SetCornerRadius(20.0f * lu);

            _gdWordActive = new GradientDrawable();
            _gdWordActive.SetColor((int)Color.ParseColor(Settings.HighlightWordColor));
            _gdWordActive.SetCornerRadius(20.0f * lu);

            _gdWordTouched = new GradientDrawable();
            _gdWordTouched.SetColor((int)Color.ParseColor(Settings.TouchWordColor));

            // Every size below is a fraction of the shorter screen side, so portrait and landscape
            // give the same values. On a 1080 x 1920 screen: bottom spacing 21, text height 72,
            // button height 54, award height 203, avatar 360, side spacing 108 and controls height
            // 43 pixels.
            int SPACE_BUTTONS_BOTTOM = Math.Min(Context.Resources.DisplayMetrics.HeightPixels,
                                                Context.Resources.DisplayMetrics.WidthPixels) / 50;

            int BUTTONS_TEXT_HEIGHT = Math.Min(Context.Resources.DisplayMetrics.HeightPixels,
                                               Context.Resources.DisplayMetrics.WidthPixels) / 15;

            int BUTTONS_HEIGTH = Math.Min(Context.Resources.DisplayMetrics.HeightPixels,
                                          Context.Resources.DisplayMetrics.WidthPixels) / 20;

            // The only size here that scales with lu instead of the screen side; it is used as the
            // gap around the tab and award rows.
            int PROGRES_BUTTONS = (int)(5f * lu);

            int AWARD_BUTTONS_HEIGTH = (int)(Math.Min(Context.Resources.DisplayMetrics.HeightPixels,
                                        Context.Resources.DisplayMetrics.WidthPixels) / 5.3f);

            int AVATAR_HEIGTH = (int)(Math.Min(Context.Resources.DisplayMetrics.HeightPixels,
                                     Context.Resources.DisplayMetrics.WidthPixels) / 3f);

            int SPACE_BUTTONS_SIDE = Math.Min(Context.Resources.DisplayMetrics.HeightPixels,
                                              Context.Resources.DisplayMetrics.WidthPixels) / 10;

            int CONTROLS_HEIGHT = Math.Min(Context.Resources.DisplayMetrics.HeightPixels,
                                           Context.Resources.DisplayMetrics.WidthPixels) / 25;

            // Theme icon names are turned into drawable ids with GetIdentifier, which returns 0
            // when no drawable of that name exists in the package. The pause icon becomes the
            // selected play/pause image and the play icon the normal one.
            string sIcon = BaseViewModel.GetIcon(ThemesKeys.BookStrip_pause, "V1");

            _iconIdPlayPauseSel = Context.Resources.GetIdentifier(sIcon, "drawable", Context.PackageName);

            sIcon = BaseViewModel.GetIcon(ThemesKeys.BookStrip_play, "V1");

            _iconIdPlayPauseNormal = Context.Resources.GetIdentifier(sIcon, "drawable", Context.PackageName);



            _audioMgr = (AudioManager)((Context)Activity).GetSystemService(Context.AudioService);

            // Both activity types raise GoToSleep; this screen subscribes through whichever one it
            // is hosted in. Any other host type gets no subscription.
            if (Context is GenericActivity)
            {
                GenericActivity v = (GenericActivity)Context;
                if (v != null)
                {
                    v.GoToSleep += Self_GoToSleep;
                }
            }
            else if (Context is GenericActivityP)
            {
                GenericActivityP v = (GenericActivityP)Context;
                if (v != null)
                {
                    v.GoToSleep += Self_GoToSleep;
                }
            }

            // Cleared so that no narration manager from an earlier session stays attached to this
            // view.
            _narrationMgr = null;

            // Both assignments go through static members, so the BookView created most recently
            // becomes the audio and recorder controller that the view model and AVManager call.
            BookViewModel.AudioController = this;

            AVManager.RecorderController = this;

            ReInitRecorderMgr();

            // BookView is the root RelativeLayout. Children added later are drawn over earlier
            // ones unless their Z value differs, so the order of the AddView calls below sets the
            // stacking.
            RelativeLayout BookView = new RelativeLayout(Context);
            {
                // _llV is the volume panel: a white rounded box with a seek bar, invisible until
                // the volume button toggles it.
                _llV = new LinearLayout(Context);
                _llV.Visibility = ViewStates.Invisible;
                _llV.SetGravity(GravityFlags.Center);
                GradientDrawable gdLLV = new GradientDrawable();
                gdLLV.SetCornerRadius(20f * lu);
                gdLLV.SetColor((int)global::Android.Graphics.Color.White);
                gdLLV.SetStroke((int)(2f * lu), Color.ParseColor(Colors.AudioStripColor));
                _llV.Background = gdLLV;

                var sb = new SeekBar(Context);

                // Multiply tints the track and SrcAtop recolours the thumb, both with the audio
                // strip colour.
                sb.ProgressDrawable.SetColorFilter(Color.ParseColor(Colors.AudioStripColor), PorterDuff.Mode.Multiply);
                sb.Thumb.SetColorFilter(Color.ParseColor(Colors.AudioStripColor), PorterDuff.Mode.SrcAtop);
                sb.SetBackgroundColor(Color.Transparent);
                _llV.AddView(sb, new LinearLayout.LayoutParams(UIHelpers.LP.MM) { Gravity = GravityFlags.Center });

                initBar(sb);

                // The observer gets the audio manager and the seek bar, and it is registered for
                // the system settings URI with descendants included (true), so changes under any
                // child URI of system settings reach it as well.
                _mSettingsContentObserver = new SettingsContentObserver(_audioMgr, sb, new Handler());
                Context.ContentResolver.RegisterContentObserver(global::Android.Provider.Settings.System.ContentUri, true, _mSettingsContentObserver);


                BookView.SetGravity(GravityFlags.CenterHorizontal);

                // Theme colours for the top-left and bottom-right corners are parsed into ARGB
                // ints for a diagonal (top-left to bottom-right) gradient; the root background
                // itself is set to plain white.
                int c0 = Color.ParseColor(BaseViewModel.GetColor(ThemesKeys.BooksView_colorTopLeft, "V1")).ToArgb();
                int c1 = Color.ParseColor(BaseViewModel.GetColor(ThemesKeys.BooksView_colorBottomRight, "V1")).ToArgb();

                var gradient = new GradientDrawable(GradientDrawable.Orientation.TlBr, new int[] { c0, c1 });
                BookView.SetBackgroundColor(Color.White);

                _btnHome = new ImageView(Context);
                SetHomeIcon();
                _btnHome.SetScaleType(ImageView.ScaleType.CenterInside);
                // The home button calls the same BtnHomeOnClick handler that the skip panel also
                // uses in assessments.
                _btnHome.Click += (s, e) => { BtnHomeOnClick(s, e); };

                _btnBack = new ImageView(Context);
                _btnBack.SetScaleType(ImageView.ScaleType.CenterInside);
                _btnBack.SetImageResource(Resource.Drawable.btn_back);
                _btnBack.SetColorFilter(_ControlsColor);
                // Back and next use the same padding: 2 * lu on three sides, and 14 pixels less at
                // the bottom.
                _btnBack.SetPadding((int)(2f * lu), (int)(2f * lu), (int)(2f * lu), (int)(2f * lu) - 14);
                _btnBack.Click += _btnBack_Click;

                _btnNext = new ImageView(Context);
                _btnNext.SetScaleType(ImageView.ScaleType.CenterInside);
                _btnNext.SetImageResource(Resource.Drawable.btn_next);
                _btnNext.SetColorFilter(_ControlsColor);
                _btnNext.SetPadding((int)(2f * lu), (int)(2f * lu), (int)(2f * lu), (int)(2f * lu) - 14);
                _btnNext.Click += _btnNext_Click;

                // Without a BookViewModel there are no pages to move through, so both page-turn
                // buttons are hidden but still take up their space.
                if (BookVM == null)
                {
                    _btnBack.Visibility = ViewStates.Invisible;
                    _btnNext.Visibility = ViewStates.Invisible;
                }

                // Back sits in the bottom-left corner and next in the bottom-right, each a square
                // of SPACE_BUTTONS_SIDE (108 px on a 1080-wide screen), inset 5 * lu from its
                // side.
                var paramsButton = new RelativeLayout.LayoutParams(UIHelpers.LP.WW);
                paramsButton.LeftMargin = (int)(5f * lu);
                paramsButton.Width = SPACE_BUTTONS_SIDE;
                paramsButton.Height = SPACE_BUTTONS_SIDE;
                paramsButton.AddRule(LayoutRules.AlignParentBottom);
                paramsButton.AddRule(LayoutRules.AlignParentLeft);
                BookView.AddView(_btnBack, paramsButton);

                paramsButton = new RelativeLayout.LayoutParams(UIHelpers.LP.WW);
                paramsButton.RightMargin = (int)(5f * lu);
                paramsButton.Width = SPACE_BUTTONS_SIDE;
                paramsButton.Height = SPACE_BUTTONS_SIDE;
                paramsButton.AddRule(LayoutRules.AlignParentBottom);
                paramsButton.AddRule(LayoutRules.AlignParentRight);
                BookView.AddView(_btnNext, paramsButton);

                // Top spacing is 1/40 of the shorter side, which is 27 px at 1080.
                var SPACE_BUTTONS_TOP = Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels) / 40;

                // When the book belongs to someone else or is opened from profile recordings or
                // writings, home becomes a fixed 29 x 44 lu icon with a top and left margin.
                // Otherwise it is a square of SPACE_BUTTONS_SIDE in the top-left corner with no
                // margin.
                var paramsHome = new RelativeLayout.LayoutParams(UIHelpers.LP.WW)
                {
                    Width = (_bookOwner.ID != BaseViewModel.CurrentUser.ID || IsFromProfileRecordings || IsFromProfileWritings) ? (int)(29f * lu) : SPACE_BUTTONS_SIDE,
                    Height = (_bookOwner.ID != BaseViewModel.CurrentUser.ID || IsFromProfileRecordings || IsFromProfileWritings) ? (int)(44f * lu) : SPACE_BUTTONS_SIDE
                };

                // The skip panel is half a side button tall, which is 54 px at 1080. Its icon is
                // then 54 x 54 and its text 27 px, half that height.
                var paramsInstr = new RelativeLayout.LayoutParams(UIHelpers.LP.WW)
                {
                    Width = UIHelpers.LP.WC,
                    Height = SPACE_BUTTONS_SIDE / 2
                };

                paramsInstr.TopMargin = SPACE_BUTTONS_TOP;
                paramsInstr.LeftMargin = SPACE_BUTTONS_TOP;

                paramsHome.AddRule(LayoutRules.AlignParentStart);
                paramsInstr.AddRule(LayoutRules.AlignParentStart);

                if (_bookOwner.ID != BaseViewModel.CurrentUser.ID || IsFromProfileRecordings || IsFromProfileWritings)
                {
                    paramsHome.TopMargin = SPACE_BUTTONS_TOP;
                    paramsHome.LeftMargin = SPACE_BUTTONS_TOP;
                }
                BookView.AddView(_btnHome, paramsHome);

                // Fixed hex tint shared by the skip icon and its text.
                var PlayColor = Color.ParseColor("#6ECFF6");

                _llSkipAi = new LinearLayout(Context);
                _llSkipAi.Visibility = ViewStates.Invisible;
                _llSkipAi.SetGravity(GravityFlags.CenterVertical);

                ImageView imgSkip = new ImageView(Context);
                imgSkip.SetScaleType(ImageView.ScaleType.CenterInside);
                imgSkip.SetImageResource(Resource.Drawable.introductionplay);

                imgSkip.SetColorFilter(PlayColor);

                TextView txtSkip = new TextView(Context);
                txtSkip.SetTextColor(PlayColor);
                txtSkip.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
                txtSkip.Text = BaseViewModel.LocalizedString("introduction_skip");
                txtSkip.SetTextSize(ComplexUnitType.Px, paramsInstr.Height / 2);

                _llSkipAi.AddView(imgSkip, new LinearLayout.LayoutParams(paramsInstr.Height, paramsInstr.Height));
                _llSkipAi.AddView(txtSkip, new LinearLayout.LayoutParams(UIHelpers.LP.WW) { LeftMargin = (int)(5f * lu) });

                // Skipping cancels the pending operation behind _cts, leaves the AI-result state
                // and refreshes the controls. In an assessment it then behaves as a home press,
                // sent with null sender and event arguments.
                _llSkipAi.Click += (s, e) =>
                {
                    if (_cts != null)
                        _cts.Cancel();

                    _isAIResult = false;
                    SetControlsVisibility();

                    if (IsAssessment())
                    {
                        BtnHomeOnClick(null, null);
                    }
                };

                // A WeightSum of 1 lets the web view take all height the fixed-height text area
                // below it leaves free.
                mainLayout = new LinearLayout(Context)
                {
                    Orientation = global::Android.Widget.Orientation.Vertical,
                    WeightSum = 1.0f
                };
                mainLayout.SetGravity(GravityFlags.Center);

                // The same TouchListener type is attached to the root, the web view, mainLayout
                // and _textArea, so touches on any of them are handled by this view.
                BookView.SetOnTouchListener(new TouchListener(this));
                {
                    // The page area sits between the side buttons, below the controls height and
                    // above the tab row. For example, at 1080 px the bottom margin is 54 + 2 *
                    // PROGRES_BUTTONS.
                    BookView.AddView(mainLayout, new RelativeLayout.LayoutParams(UIHelpers.LP.MM)
                    {
                        LeftMargin = SPACE_BUTTONS_SIDE,
                        RightMargin = SPACE_BUTTONS_SIDE,
                        TopMargin = CONTROLS_HEIGHT,
                        BottomMargin = BUTTONS_HEIGTH + PROGRES_BUTTONS * 2,
                    });

                    // The test-results panel covers exactly the same rectangle as the page area
                    // and is shown only when IsAIResult is true.
                    _rlTestResults = new RelativeLayout(Context);
                    _rlTestResults.SetBackgroundColor(Color.White);
                    BookView.AddView(_rlTestResults, new RelativeLayout.LayoutParams(UIHelpers.LP.MM)
                    {
                        LeftMargin = SPACE_BUTTONS_SIDE,
                        RightMargin = SPACE_BUTTONS_SIDE,
                        TopMargin = CONTROLS_HEIGHT,
                        BottomMargin = BUTTONS_HEIGTH + PROGRES_BUTTONS * 2,
                    });

                    _rlTestResults.Visibility = IsAIResult() ? ViewStates.Visible : ViewStates.Gone;

                    // _rlTestBook is a dark, rounded overlay over the same rectangle, holding a
                    // centred "get ready to record" prompt. Its text is 1/20 of the shorter side,
                    // which is 54 px at 1080.
                    _rlTestBook = new RelativeLayout(Context);

                    GradientDrawable gdB = new GradientDrawable();
                    gdB.SetColor((int)global::Android.Graphics.Color.Black.SetAlpha(85));
                    gdB.SetCornerRadius(Resources.GetDimension(Resource.Dimension.basic_dim));
                    _rlTestBook.Background = gdB;

                    TextView txt = new TextView(Context);
                    txt.SetTextColor(Color.White);
                    txt.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
                    txt.SetTextSize(ComplexUnitType.Px, Math.Min(Context.Resources.DisplayMetrics.HeightPixels,
                                           Context.Resources.DisplayMetrics.WidthPixels) / 20);
                    txt.Text = BaseViewModel.LocalizedString("bookVM_GetReadyToRecordAndTest");
                    txt.Gravity = GravityFlags.Center;
                    var lp = new RelativeLayout.LayoutParams(UIHelpers.LP.WW);
                    lp.AddRule(LayoutRules.CenterInParent);

                    _rlTestBook.AddView(txt, lp);

                    BookView.AddView(_rlTestBook, new RelativeLayout.LayoutParams(UIHelpers.LP.MM)
                    {
                        LeftMargin = SPACE_BUTTONS_SIDE,
                        RightMargin = SPACE_BUTTONS_SIDE,
                        TopMargin = CONTROLS_HEIGHT,
                        BottomMargin = BUTTONS_HEIGTH + PROGRES_BUTTONS * 2,
                    });

                    // The owner's user cell is shown only in the same case that shrinks the home
                    // button, to the right of it at the top.
                    if (_bookOwner.ID != BaseViewModel.CurrentUser.ID || IsFromProfileRecordings || IsFromProfileWritings)
                    {
                        _userView = new UserCell(Context, _bookOwner);
                        // Cell height is 1/14 of the shorter side divided by lu truncated to an
                        // int. Math.Max keeps the divisor at least 1, so an lu below 2 divides by
                        // 1 instead of 0.
                        _userView.CellHeight = Math.Min(Context.Resources.DisplayMetrics.HeightPixels,
                                                        Context.Resources.DisplayMetrics.WidthPixels) / 14 / Math.Max(1, (int)lu);
                        _userView.BGColor = Color.Transparent;
                        _userView.ForBookList = true;
                        _userView.TxtColor = ColorExtensions.ToColor(Resource.Color.colorBlack, Context);
                        _userView.AvatarBorderColor = ColorExtensions.ToColor(Resource.Color.avatar_border, Context);
                        _userView.ShowArrow = false;
                        _userView.SingleControl = true;
                        _userView.NewDesign = true;
                        _userView.Initialize();

                        _userView.SetGravity(GravityFlags.CenterVertical);

                        var kls = new RelativeLayout.LayoutParams(UIHelpers.LP.WW);
                        kls.LeftMargin = SPACE_BUTTONS_SIDE;
                        kls.TopMargin = SPACE_BUTTONS_TOP / 2;
                        kls.AddRule(LayoutRules.AlignParentTop);
                        kls.AddRule(LayoutRules.AlignParentLeft);
                        BookView.AddView(_userView, kls);
                    }

                    // The page is drawn in a WebView with JavaScript, caching, storage, zoom and
                    // automatic image loading all off, and software rendering. A generated id lets
                    // other views refer to it.
                    _webView = new WebView(Context);

                    _webView.Id = View.GenerateViewId();

                    _webView.LayoutChange += (s, e) =>
                    {

                    };

                    _webView.DrawingCacheEnabled = false;
                    _webView.Settings.SetAppCacheEnabled(false);
                    _webView.Settings.CacheMode = CacheModes.NoCache;
                    _webView.Settings.JavaScriptEnabled = false;
                    _webView.Settings.SetLayoutAlgorithm(WebSettings.LayoutAlgorithm.SingleColumn);
                    _webView.Settings.DefaultZoom = WebSettings.ZoomDensity.Far;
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

                    // Alpha 1 out of 255 makes the background almost fully transparent, so what
                    // lies behind the web view shows through.
                    _webView.SetBackgroundColor(Color.Argb(1, 0, 0, 0));

                    _webView.SetLayerType(LayerType.Software, null);

                    _webView.SetInitialScale(0);

                    _webView.Settings.UseWideViewPort = false;
                    _webView.VerticalScrollBarEnabled = false;
                    _webView.HorizontalScrollBarEnabled = false;
                    _webView.Clickable = true;
                    _webView.SetOnTouchListener(new TouchListener(this));
                    // A tap on the page picture calls UpdatePageImage.
                    _webView.Click += (s, e) => { UpdatePageImage(); };

                    // Weight 1 inside mainLayout makes the web view fill the height above the
                    // fixed-height text area.
                    mainLayout.AddView(_webView, new LinearLayout.LayoutParams(UIHelpers.LP.MM)
                    {
                        Weight = 1.0f,
                        LeftMargin = (int)(10f * lu),
                        RightMargin = (int)(10f * lu),
                        TopMargin = (int)(5f * lu)
                    });

                    GradientDrawable gd = new GradientDrawable();
                    gd.SetColor((int)Color.White);
                    gd.SetCornerRadius(20f * lu);
                    mainLayout.Background = gd;
                    mainLayout.SetOnTouchListener(new TouchListener(this));

                    _textArea = new LinearLayout(Context)
                    {
                        Orientation = global::Android.Widget.Orientation.Vertical,
                        WeightSum = 1.0f
                    };
                    _textArea.SetOnTouchListener(new TouchListener(this));

                    GradientDrawable gdTextArea = new GradientDrawable();

                    gdTextArea.SetColor((int)Color.ParseColor(Settings.TextBGColor));
                    gdTextArea.SetCornerRadius(20f * lu);
                    _textArea.Background = gdTextArea;
                    _textArea.SetPadding((int)(10f * lu), (int)(10f * lu), (int)(10f * lu), (int)(10f * lu));
                    // The text area has a fixed height of AVATAR_HEIGTH, a third of the shorter
                    // side, which is 360 px at 1080.
                    mainLayout.AddView(_textArea, new LinearLayout.LayoutParams(UIHelpers.LP.MW)
                    {
                        Height = AVATAR_HEIGTH,
                        LeftMargin = (int)(10f * lu),
                        RightMargin = (int)(10f * lu),
                        BottomMargin = (int)(10f * lu)
                    });

                    _textLayout = new LinearLayout(Context) { Orientation = global::Android.Widget.Orientation.Vertical };

                    // Post queues UpdateButtonsUI(true) on the UI thread, so it runs after
                    // OnCreate returns and the layout exists.
                    _textLayout.Post(() =>
                    {
                        UpdateButtonsUI(true);
                    });



                    // A vertical swipe must travel more than a fifth of the shorter side, which is
                    // 216 px at 1080.
                    float SwipeLenght = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 5.0f;
                    _textLayout.Touch += (s, e) =>
                    {
                        if (BookVM == null)
                            return;

                        // Word touch processing runs for every touch event, before the swipe
                        // check, so a word tap still registers when the same gesture turns out to
                        // be a swipe.
                        ProcessTouchedWord(_textLayout, e);

                        if (e.Event.Action == MotionEventActions.Down)
                        {
                            DownY = e.Event.GetY();
                            DownX = e.Event.GetX();
                            UpY = e.Event.GetY();

                            // Ticks are 100-nanosecond units, so the later limit of 1000 * 1000 *
                            // 4 ticks means a swipe must finish within 0.4 seconds.
                            ClickTime = System.DateTime.UtcNow.Ticks;
                        }
                        else if (e.Event.Action == MotionEventActions.Up)
                        {
                            long Now = System.DateTime.UtcNow.Ticks;

                            UpY = e.Event.GetY();
                            // View switching by swipe is off in task, test-book and assessment
                            // modes, where the view layout is fixed.
                            if ((IsTaskMode() || IsTestBook() || IsAssessment()) == false)
                            {
                                // Swiping up moves one step from Words to Both, or from Both to
                                // Illustrations; swiping down goes the other way. For example,
                                // DownY 900 and UpY 600 within 0.3 s travel 300 px, more than 216,
                                // so Both becomes Illustrations.
                                if (DownY > UpY && DownY - UpY > SwipeLenght && (Now - ClickTime) < 1000 * 1000 * 4)
                                {
                                    if (_bvc.CurrentView == BookViewState.Words)
                                    {
                                        _bvc.SetViewType(BookViewState.Both);
                                    }
                                    else if (_bvc.CurrentView == BookViewState.Both)
                                    {
                                        _bvc.SetViewType(BookViewState.Illustrations);
                                    }
                                }
                                else if (DownY < UpY && UpY - DownY > SwipeLenght && (Now - ClickTime) < 1000 * 1000 * 4)
                                {
                                    if (_bvc.CurrentView == BookViewState.Illustrations)
                                    {
                                        _bvc.SetViewType(BookViewState.Both);
                                    }
                                    else if (_bvc.CurrentView == BookViewState.Both)
                                    {
                                        _bvc.SetViewType(BookViewState.Words);
                                    }
                                }
                            }
                            // The start point is reset to the lift point, so a later Up without a
                            // fresh Down measures no stale distance.
                            DownY = UpY;
                        }
                    };

                    if (IsAssessment())
                    {
                        // In assessments the bottom padding keeps text clear of the tool strip,
                        // which sits at the same offset above the bottom.
                        _textLayout.SetPadding(0, 0, 0, (PROGRES_BUTTONS + BUTTONS_HEIGTH) * 3);  //one tab space
                    }

                    _textArea.AddView(_textLayout, new LinearLayout.LayoutParams(UIHelpers.LP.MM) { Weight = 1.0f });

                    _lblPage = new TextView(Context);
                    _lblPage.SetTextColor(global::Android.Graphics.Color.Black);
                    _lblPage.Typeface = _tf;
                    _lblPage.SetMaxLines(1);
                    _lblPage.SetLines(1);
                    // The dyslexia-friendly font gets 1.6 times the normal 16 sp page-label size
                    // (25.6 sp).
                    _lblPage.SetTextSize(ComplexUnitType.Sp, _f == Font.DyslexicFriendly ? 25.6f : 16.0f);

                    _textArea.AddView(_lblPage, new LinearLayout.LayoutParams(UIHelpers.LP.MW) { Weight = 1.0f });

                    _tabsLayout = new LinearLayout(Context);
                    // The weight sum equals the page count, so each tab created by CreateTabs can
                    // take an equal share of the row.
                    if (BookVM != null)
                        _tabsLayout.WeightSum = BookVM.PageNumbers.Count;
                    _tabsLayout.SetGravity(GravityFlags.Center);

                    var ptl = new RelativeLayout.LayoutParams(UIHelpers.LP.WW);
                    ptl.AddRule(LayoutRules.AlignParentBottom);
                    ptl.AddRule(LayoutRules.CenterHorizontal);
                    // Tabs sit PROGRES_BUTTONS above the bottom. The awards row below uses
                    // PROGRES_BUTTONS + BUTTONS_HEIGTH, which puts it directly above the tab row.
                    ptl.BottomMargin = PROGRES_BUTTONS;
                    ptl.LeftMargin = SPACE_BUTTONS_SIDE;
                    ptl.RightMargin = SPACE_BUTTONS_SIDE;
                    BookView.AddView(_tabsLayout, ptl);

                    if (BookVM != null)
                        CreateTabs(BUTTONS_HEIGTH);

                    _awardsLayout = new LinearLayout(Context);
                    if (BookVM != null)
                        _awardsLayout.WeightSum = BookVM.PageNumbers.Count;
                    _awardsLayout.SetGravity(GravityFlags.Center);

                    var ral = new RelativeLayout.LayoutParams(UIHelpers.LP.WW);
                    ral.AddRule(LayoutRules.AlignParentBottom);
                    ral.AddRule(LayoutRules.CenterHorizontal);
                    ral.BottomMargin = PROGRES_BUTTONS + BUTTONS_HEIGTH;
                    ral.LeftMargin = SPACE_BUTTONS_SIDE;
                    ral.RightMargin = SPACE_BUTTONS_SIDE;
                    BookView.AddView(_awardsLayout, ral);

                    if (BookVM != null)
                        CreateTabsA(BUTTONS_HEIGTH);

                    // The strip stacks the 190 x 64 lu controls row, a 2 lu gap and the 190 x 50
                    // lu volume panel, which adds up to the 116 lu height given to
                    // paramsMainStrip.
                    LinearLayout mainStripLayout = new LinearLayout(Context) { Orientation = global::Android.Widget.Orientation.Vertical };
                    mainStripLayout.SetMinimumWidth((int)(190f * lu));
                    mainStripLayout.SetGravity(GravityFlags.Center);

                    _controlsLayout = new LinearLayout(Context)
                    {
                        Orientation = global::Android.Widget.Orientation.Horizontal
                    };
                    _controlsLayout.SetMinimumWidth((int)(190f * lu));
                    _controlsLayout.SetMinimumHeight((int)(64f * lu));

                    mainStripLayout.AddView(_controlsLayout, new LinearLayout.LayoutParams((int)(190f * lu), (int)(64f * lu)));

                    mainStripLayout.AddView(_llV, new LinearLayout.LayoutParams(UIHelpers.LP.WW)
                    {
                        Width = (int)(190f * lu),
                        Height = (int)(50f * lu),
                        TopMargin = (int)(2f * lu),
                    });

                    _controlsLayout.Click += (s, e) =>
                    {

                    };


                    // All strip buttons get their icons from theme keys through GetIdentifier.
                    // Only read, record, write, cancel-record and play-recording get no click
                    // handler here.
                    _btnRead = new ImageView(Context);
                    string str = BaseViewModel.GetIcon(ThemesKeys.BookStrip_read, "V1");
                    int id = Context.Resources.GetIdentifier(str, "drawable", Context.PackageName);
                    _btnRead.SetImageResource(id);

                    _btnAudio = new ImageView(Context);
                    _btnAudio.Background = GetGradientForRead();

                    str = BaseViewModel.GetIcon(ThemesKeys.BookStrip_listen, "V1");
                    id = Context.Resources.GetIdentifier(str, "drawable", Context.PackageName);
                    _btnAudio.SetImageResource(id);
                    _btnAudio.Click += BtnAudio_TouchUpInside1;

                    _btnQuestions = new ImageView(Context);
                    _btnQuestions.Background = GetGradientForRead();
                    if (BookVM != null)
                    {
                        // The questions icon name comes from the book view model, so it can only
                        // be set when BookVM exists.
                        int questionId = Context.Resources.GetIdentifier(@BookVM.StripQuestionIcon, "drawable", Context.PackageName);
                        _btnQuestions.SetImageResource(questionId);
                    }
                    _btnQuestions.Click += BtnQuestions_TouchUpInside;

                    _btnCancelAudio = new ImageView(Context);
                    str = BaseViewModel.GetIcon(ThemesKeys.BookStrip_back_audio, "V1");
                    id = Context.Resources.GetIdentifier(str, "drawable", Context.PackageName);
                    _btnCancelAudio.SetImageResource(id);
                    _btnCancelAudio.Click += BtnCancelAudio_TouchUpInside;

                    _btnPlayPause = new ImageView(Context);
                    str = BaseViewModel.GetIcon(ThemesKeys.BookStrip_play, "V1");
                    id = Context.Resources.GetIdentifier(str, "drawable", Context.PackageName);
                    _btnPlayPause.SetImageResource(id);
                    _btnPlayPause.Click += BtnPlayPause_TouchUpInside;

                    _btnVolume = new ImageView(Context);
                    str = BaseViewModel.GetIcon(ThemesKeys.BookStrip_volumeActive, "V1");
                    id = Context.Resources.GetIdentifier(str, "drawable", Context.PackageName);
                    _btnVolume.SetImageResource(id);
                    // The volume button only toggles the volume panel between visible and
                    // invisible.
                    _btnVolume.Click += (s, e) =>
                    {
                        _llV.Visibility = (_llV.Visibility == ViewStates.Visible) ? ViewStates.Invisible : ViewStates.Visible;
                    };

                    _btnRecord = new ImageView(Context);
                    str = BaseViewModel.GetIcon(ThemesKeys.BookStrip_recordActive, "V1");
                    id = Context.Resources.GetIdentifier(str, "drawable", Context.PackageName);
                    _btnRecord.SetImageResource(id);

                    _btnWrite = new ImageView(Context);
                    str = BaseViewModel.GetIcon(ThemesKeys.BookStrip_writeActive, "V1");
                    id = Context.Resources.GetIdentifier(str, "drawable", Context.PackageName);
                    _btnWrite.SetImageResource(id);

                    _btnCancelRecord = new ImageView(Context);
                    str = BaseViewModel.GetIcon(ThemesKeys.BookStrip_back, "V1");
                    id = Context.Resources.GetIdentifier(str, "drawable", Context.PackageName);
                    _btnCancelRecord.SetImageResource(id);


                    _btnPlayRecording = new ImageView(Context);
                    str = BaseViewModel.GetIcon(ThemesKeys.BookStrip_play, "V1");
                    id = Context.Resources.GetIdentifier(str, "drawable", Context.PackageName);
                    _btnPlayRecording.SetImageResource(id);

                    // One LayoutParams instance is shared by all ten strip buttons, so they all
                    // get the same 5 * lu margin on every side.
                    LinearLayout.LayoutParams reducedSize = new LinearLayout.LayoutParams(UIHelpers.LP.WW);
                    reducedSize.SetMargins((int)(5f * lu), (int)(5f * lu), (int)(5f * lu), (int)(5f * lu));
                    _controlsLayout.AddView(_btnRead, reducedSize);
                    _controlsLayout.AddView(_btnAudio, reducedSize);
                    _controlsLayout.AddView(_btnQuestions, reducedSize);
                    _controlsLayout.AddView(_btnCancelAudio, reducedSize);
                    _controlsLayout.AddView(_btnPlayPause, reducedSize);
                    _controlsLayout.AddView(_btnVolume, reducedSize);
                    _controlsLayout.AddView(_btnRecord, reducedSize);
                    _controlsLayout.AddView(_btnWrite, reducedSize);
                    _controlsLayout.AddView(_btnCancelRecord, reducedSize);
                    _controlsLayout.AddView(_btnPlayRecording, reducedSize);

                    var paramsMainStrip = new RelativeLayout.LayoutParams((int)(190f * lu), (int)(116f * lu))
                    {
                        RightMargin = SPACE_BUTTONS_BOTTOM,
                        TopMargin = BUTTONS_TEXT_HEIGHT,
                        Width = (int)(190f * lu),
                        Height = (int)(116f * lu)
                    };
                    paramsMainStrip.AddRule(LayoutRules.AlignParentTop);
                    paramsMainStrip.AddRule(LayoutRules.AlignParentRight);

                    // A transparent button, 3 x 4 strip sizes (270 x 360 px at 1080), sits in the
                    // top-right corner at Z 0. Because it is clickable, taps in that area go to
                    // its empty handler and not to the views beneath it.
                    Button mainstrip2 = new Button(Context);
                    mainstrip2.SetBackgroundColor(Color.Transparent);

                    // Strip size is the side spacing minus two twelfths of itself in integer
                    // steps: at 1080, 108 - 9 * 2 = 90 px.
                    var mainstripsize = SPACE_BUTTONS_SIDE - SPACE_BUTTONS_SIDE / 12 * 2;

                    var paramsmainstrip2 = new RelativeLayout.LayoutParams(UIHelpers.LP.WW)
                    {
                        Width = mainstripsize * 3,
                        Height = mainstripsize * 4
                    };
                    paramsmainstrip2.AddRule(LayoutRules.AlignParentTop);
                    paramsmainstrip2.AddRule(LayoutRules.AlignParentRight);
                    mainstrip2.SetZ(0f);
                    BookView.AddView(mainstrip2, paramsmainstrip2);
                    mainstrip2.Click += (s, e) =>
                    {

                    };

                    // The flag is fixed to true, so the main strip is always Gone, and the tool
                    // strip below is hidden only when there is no BookVM.
                    bool isToHideMaiStrip = true;
                    if (isToHideMaiStrip)
                    {
                        mainStripLayout.Visibility = ViewStates.Gone;
                    }
                    BookView.AddView(mainStripLayout, paramsMainStrip);
                    mainStripLayout.SetZ(10f);

                    //TEST MARKS

                    var paramTMarks = new RelativeLayout.LayoutParams(UIHelpers.LP.WW);
                    paramTMarks.TopMargin = (int)(3f * lu);

                    var paramPackDesc = new RelativeLayout.LayoutParams(UIHelpers.LP.WW);
                    // The left panel starts just below the home button: its height, plus its top
                    // margin, plus 10 * lu.
                    paramPackDesc.TopMargin = paramsHome.Height + paramsHome.TopMargin
                                              + (int)(10f * lu);

                    var paramLeft = new RelativeLayout.LayoutParams(UIHelpers.LP.WW);
                    paramLeft.AddRule(LayoutRules.AlignParentLeft);

                    paramTMarks.AddRule(LayoutRules.AlignParentRight);
                    paramTMarks.AddRule(LayoutRules.AlignParentTop);
                    paramPackDesc.AddRule(LayoutRules.AlignParentLeft);
                    paramPackDesc.AddRule(LayoutRules.AlignParentTop);

                    _rlT = new RelativeLayout(Context);

                    // The tool strip receives this view and the assessment flag. In assessments it
                    // is wrapped in a bottom-centre container and starts invisible; otherwise it
                    // goes into the right-hand column.
                    _tsc = new ToolStripControl(Context, this, IsAssessment(), false);

                    if (isToHideMaiStrip == false || BookVM == null)
                    {
                        _tsc.Visibility = ViewStates.Gone;
                    }

                    if (IsAssessment())
                    {
                        RelativeLayout relGoal = new RelativeLayout(Context);
                        LinearLayout linGoal = new LinearLayout(Context);

                        relGoal.AddView(linGoal);
                        linGoal.AddView(_tsc);

                        _tsc.Visibility = ViewStates.Invisible;

                        var paramGoal = new RelativeLayout.LayoutParams(UIHelpers.LP.WW);
                        paramGoal.AddRule(LayoutRules.AlignParentBottom);
                        paramGoal.AddRule(LayoutRules.CenterHorizontal);
                        paramGoal.BottomMargin = (PROGRES_BUTTONS + BUTTONS_HEIGTH) * 3;  //one tab space
                        paramGoal.LeftMargin = SPACE_BUTTONS_SIDE;
                        paramGoal.RightMargin = SPACE_BUTTONS_SIDE;
                        BookView.AddView(relGoal, paramGoal);
                    }

                    // Right-column sizes: button 90 px and margin 90 / 12 = 7 px on a 1080 screen.
                    var sideButtonSize = SPACE_BUTTONS_SIDE - SPACE_BUTTONS_SIDE / 12 * 2;
                    var sideButtonMargin = sideButtonSize / 12;
                    var paramRepport = new RelativeLayout.LayoutParams(UIHelpers.LP.WW);
                    paramRepport.RightMargin = sideButtonMargin;

                    LinearLayout llDirection = new LinearLayout(Context);
                    llDirection.Orientation = global::Android.Widget.Orientation.Vertical;
                    llDirection.SetGravity(GravityFlags.Right);

                    if (IsAssessment() == false)
                    {
                        llDirection.AddView(_tsc, new LinearLayout.LayoutParams(UIHelpers.LP.WW) { Gravity = GravityFlags.Right, Width = SPACE_BUTTONS_SIDE });
                    }
                    _rlT.AddView(llDirection, paramRepport);

                    _rlT.SetZ(10f);

                    if (IsAIResult())
                    {
                        _rlT.Visibility = ViewStates.Invisible;
                    }

                    RelativeLayout leftPanelLayout = new RelativeLayout(Context);
                    _bvc = new BookViewControl(Context, this);
                    _ac = new AwardsControl(Context, this);

                    _fvc = new FontViewControl(Context, this);

                    LinearLayout leftControlsLayout = new LinearLayout(Context);
                    leftControlsLayout.Orientation = global::Android.Widget.Orientation.Vertical;

                    leftControlsLayout.AddView(_bvc);
                    {

                        // Test books and assessments lock the view-type control and pick the view
                        // themselves: MH uses Both, assessment uses Illustrations, and other test
                        // books use Both on page 0 and Illustrations after it. The same state is
                        // then applied through BookViewLayoutChangeAnimation.
                        if (IsTestBook() || IsAssessment())
                        {
                            int CurrentPageIndex = 0;
                            if (BookVM != null)
                                CurrentPageIndex = BookVM.CurrentPageIndex;

                            _bvc.IsLocked = true;
                            if (IsMH())
                            {
                                _bvc.CurrentView = BookViewState.Both;
                                BookViewModel.BookViewState = BookViewState.Both;
                            }
                            else
                            if (IsAssessment())
                            {
                                _bvc.CurrentView = BookViewState.Illustrations;
                            }
                            else
                            {
                                _bvc.CurrentView = CurrentPageIndex == 0 ? BookViewState.Both : BookViewState.Illustrations;
                            }
                            
                            BookViewLayoutChangeAnimation(_bvc.CurrentView, 1, 1);

                            // Only non-MH test books get the test-result progress view, placed
                            // under the view-type control.
                            if (IsMH() == false && IsAssessment() == false)
                            {
                                _trp = DrawTestResultProgress(false, CurrentPageIndex);
                                leftControlsLayout.AddView(_trp);
                            }
                        }

                    }

                    leftPanelLayout.AddView(leftControlsLayout, paramLeft);
                    leftControlsLayout.SetPadding(sideButtonMargin, 0, 0, 0);


                    // A student or other non-teacher viewing someone else's book gets the awards
                    // control in the right column. Otherwise it goes in the left column and is
                    // hidden unless the current user is a teacher.
                    if (_bookOwner.ID != BaseViewModel.CurrentUser.ID && BaseViewModel.CurrentUser.UserEnumType != UserType.Teacher)
                    {
                        _ac.SetPadding(0, 0, sideButtonMargin, 0);
                        llDirection.AddView(_ac, new LinearLayout.LayoutParams(UIHelpers.LP.WW));
                    }
                    else
                    {
                        leftControlsLayout.AddView(_ac);
                        if (BaseViewModel.CurrentUser.UserEnumType != UserType.Teacher)
                            _ac.Visibility = ViewStates.Gone;
                    }

                    Color color;

                    // The write-task button exists only outside test books and starts Gone. For a
                    // non-teacher owner its background gets alpha 30 and its image alpha 100. Its
                    // click only opens CreativeTaskView when the owner is a teacher.
                    if (IsTestBook() == false)
                    {
                        int testSize = SPACE_BUTTONS_SIDE - SPACE_BUTTONS_SIDE / 12 * 2;
                        int reducedsize = testSize / 12;

                        int margin = testSize / 12;

                        color = ColorExtensions.ToColor(Resource.Color.avatar_border, Context);

                        _btnTask = new LinearLayout(Context);
                        {
                            GradientDrawable gd12 = new GradientDrawable();
                            var c = color;
                            if (_bookOwner.UserEnumType != UserType.Teacher)
                                c = c.SetAlpha(30);

                            gd12.SetColor((int)c);
                            gd12.SetCornerRadius(testSize / 2);
                            _btnTask.Background = gd12;



                            var img_BtnTask = new ImageView(Context);
                            img_BtnTask.SetScaleType(ImageView.ScaleType.CenterInside);
                            img_BtnTask.SetAdjustViewBounds(true);

                            img_BtnTask.SetImageResource(Resource.Drawable.btnWriteTask);

                            img_BtnTask.SetPadding(reducedsize + margin, reducedsize + margin, reducedsize + margin, reducedsize + margin);

                            if (_bookOwner.UserEnumType != UserType.Teacher)
                                img_BtnTask.SetAlpha(100);

                            RelativeLayout rl = new RelativeLayout(Context);
                            rl.AddView(img_BtnTask);

                            _btnTask.AddView(rl, new LinearLayout.LayoutParams
                            (UIHelpers.LP.WW)
                            {
                                Gravity = GravityFlags.Top | GravityFlags.CenterHorizontal,
                                Height = testSize - reducedsize * 2,
                                Width = testSize - reducedsize * 2,
                            });
                            llDirection.AddView(_btnTask, new LinearLayout.LayoutParams(UIHelpers.LP.WW)
                            {
                                Gravity = GravityFlags.Right,
                                TopMargin = reducedsize,
                                BottomMargin = reducedsize,
                                RightMargin = reducedsize * 2
                            });
                            _btnTask.Visibility = ViewStates.Gone;
                            _btnTask.Click += (s, e) =>
                            {

                                if (_bookOwner.UserEnumType == UserType.Teacher)
                                {
                                    Dictionary<string, string> param = new Dictionary<string, string>();
                                    StartFragmentActivity<CreativeTaskView>(param, false, enViews.None);
                                }

                            };
                        }
                    }

                    color = ColorExtensions.ToColor(Resource.Color.avatar_border, Context);

                    // Second task button sizes at 1080: 108 side, 90 button, 7 stroke, margin and
                    // elevation, an image of 90 - 14 = 76 px and a corner radius of 45, which
                    // makes the button round.
                    int testSize2 = Math.Min(Context.Resources.DisplayMetrics.HeightPixels,
                        Context.Resources.DisplayMetrics.WidthPixels) / 10;

                    int testSize21 = testSize2 - testSize2 / 12 * 2;

                    int testSize212 = testSize21 / 12;

                    int margin22 = testSize21 / 12;
                    {
                        _btTask = new LinearLayout(Context);
                        GradientDrawable gd1222 = new GradientDrawable();
                        var c = color;


                        gd1222.SetColor((int)c);
                        gd1222.SetCornerRadius(testSize21 / 2);
                        gd1222.SetStroke(testSize212, c);

                        _btTask.Background = gd1222;



                        var img_BtnTask = new ImageView(Context);
                        img_BtnTask.SetScaleType(ImageView.ScaleType.CenterInside);
                        img_BtnTask.SetAdjustViewBounds(true);

                        img_BtnTask.SetImageResource(Resource.Drawable.btnTask);

                        img_BtnTask.SetPadding(testSize212 + margin22, testSize212 + margin22, testSize212 + margin22, testSize212 + margin22);


                        _btTask.AddView(img_BtnTask, new LinearLayout.LayoutParams
                        (UIHelpers.LP.WW)
                        {
                            Gravity = GravityFlags.Top | GravityFlags.CenterHorizontal,
                            Height = testSize21 - testSize212 * 2,
                            Width = testSize21 - testSize212 * 2,

                        });

                        _btTask.Elevation = testSize212;

                        LinearLayout ll0022 = new LinearLayout(Context);
                        ll0022.Orientation = global::Android.Widget.Orientation.Vertical;
                        // Clipping to padding is off so the 7 px elevation shadow can draw into
                        // the padding instead of being cut off.
                        ll0022.SetPadding(testSize212, 0, sideButtonMargin * 2 + 1, testSize212);
                        ll0022.SetClipToPadding(false);
                        ll0022.AddView(_btTask, new LinearLayout.LayoutParams(UIHelpers.LP.WW) { Gravity = GravityFlags.Center, BottomMargin = testSize212 });

                        llDirection.AddView(ll0022, new LinearLayout.LayoutParams(UIHelpers.LP.WW));
                        _btTask.Click += (s, e) =>
                        {
                            // Page indexes at or above the threshold here belong to the task
                            // state, so a second tap returns to the pages. Otherwise the overlays
                            // are hidden, any teacher playback or recording view is closed, and
                            // the view model switches to the task. The page is redrawn in both
                            // cases.
                            if (BookVM != null && BookVM.CurrentPageIndex >= 900000000)
                            {
                                BookVM.BackToPages();
                            }
                            else
                            {
                                if (_fb != null && _fb.Visibility != ViewStates.Gone)
                                {
                                    _fb.Visibility = ViewStates.Invisible;
                                }

                                if (_ac != null && _ac.Visibility != ViewStates.Gone)
                                {
                                    _ac.Visibility = ViewStates.Invisible;
                                }

                                if (_fvc != null && _fvc.Visibility != ViewStates.Gone)
                                {
                                    _fvc.Visibility = ViewStates.Gone;
                                }

                                if (_tsc != null)
                                {
                                    _tsc.CancelTeacherPlaying();
                                    _tsc.BackFromRecording(_tsc.CurrentRecordingView);
                                }

                                if (BookVM != null)
                                {
                                    BookVM.ChangeToTask();
                                }

                            }


                            RedrawPage(model, false);
                        };
                        // The task button stays invisible, but still takes up its space, when
                        // there is no view model or the writing task is empty or only whitespace.
                        SetTaskIsReaded();

                        if (BookVM == null)
                        {
                            _btTask.Visibility = ViewStates.Invisible;
                        }

                        else if (BookVM != null && BookVM.WritingTask.Trim().Length == 0)
                        {
                            _btTask.Visibility = ViewStates.Invisible;
                        }

                    }

                    // The font control is added last, so the left column reads, top to bottom:
                    // view type, optional test progress, optional awards, font.
                    leftControlsLayout.AddView(_fvc);

                    SetChangeFontVisibility();


                    // Books that are not downloaded show a circular progress image at 0, added
                    // inside the view-type control; CircleProgress may return null, in which case
                    // no image is set.
                    if (BookVM == null)
                    {
                        _imgDownload = new ImageView(Context);

                        _imgDownload.Click += (s, e) => { };

                        var bmp = CircleProgress(0);
                        if (bmp != null)
                            _imgDownload.SetImageBitmap(bmp);

                        var paramsImgDown = new RelativeLayout.LayoutParams(mainstripsize, mainstripsize);
                        _bvc.AddView(_imgDownload, paramsImgDown);


                    }

                    BookView.AddView(_llSkipAi, paramsInstr);

                    // The record splash is a translucent full-screen overlay at Z 1 with a large
                    // centred counter whose text starts at "3". Both views carry tags so they can
                    // be found by tag.
                    rlRecordSplash = new RelativeLayout(Context);
                    rlRecordSplash.SetZ(1f);
                    rlRecordSplash.Visibility = ViewStates.Invisible;
                    rlRecordSplash.Tag = "RecordSplash";
                    rlRecordSplash.SetBackgroundColor(global::Android.Graphics.Color.Black.SetAlpha(50));
                    BookView.AddView(rlRecordSplash, UIHelpers.LP.MM);

                    TextView txtCounter = new TextView(Context);
                    txtCounter.Tag = "Counter";
                    txtCounter.Text = "3";
                    txtCounter.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
                    txtCounter.SetTextSize(ComplexUnitType.Sp, 100);
                    txtCounter.SetTextColor(Color.White);
                    txtCounter.Gravity = GravityFlags.Center;
                    var lp2 = new RelativeLayout.LayoutParams(UIHelpers.LP.WW);
                    lp2.AddRule(LayoutRules.CenterInParent);
                    rlRecordSplash.AddView(txtCounter, lp2);


                    rlTaskSplash = new RelativeLayout(Context);
                    rlTaskSplash.SetZ(1f);
                    rlTaskSplash.Visibility = ViewStates.Invisible;
                    rlTaskSplash.Tag = "TaskSplash";
                    rlTaskSplash.SetBackgroundColor(global::Android.Graphics.Color.Black.SetAlpha(50));
                    BookView.AddView(rlTaskSplash, UIHelpers.LP.MM);

                    LinearLayout llTaskSplash = new LinearLayout(Context);
                    llTaskSplash.Orientation = global::Android.Widget.Orientation.Vertical;
                    llTaskSplash.SetGravity(GravityFlags.Left);
                    llTaskSplash.SetBackgroundColor(Color.White);

                    ImageView imgTaskInstruction = new ImageView(Context);
                    imgTaskInstruction.SetScaleType(ImageView.ScaleType.CenterInside);
                    imgTaskInstruction.SetAdjustViewBounds(true);
                    imgTaskInstruction.SetImageResource(Resource.Drawable.taskinstruction);
                    imgTaskInstruction.SetColorFilter(ColorExtensions.ToColor(Resource.Color.colorBlack, Context));

                    // The splash icon reuses the task-button formula: 90 px at 1080, with half of
                    // that as the bottom margin and as most of the padding.
                    int size = Math.Min(Context.Resources.DisplayMetrics.HeightPixels,
                                               Context.Resources.DisplayMetrics.WidthPixels) / 10;

                    testSize21 = size - size / 12 * 2;

                    llTaskSplash.AddView(imgTaskInstruction, new LinearLayout.LayoutParams(testSize21, testSize21) { BottomMargin = testSize21 / 2 });

                    llTaskSplash.SetPadding(testSize21 / 2, testSize21 / 2, testSize21 + testSize21 / 12 * 2, testSize21 / 2);

                    TextView txtCounter2 = new TextView(Context);
                    txtCounter2.Typeface = _tf;
                    txtCounter2.SetTextColor(global::Android.Graphics.Color.Black);

                    llTaskSplash.AddView(txtCounter2, new LinearLayout.LayoutParams(UIHelpers.LP.MM));

                    // The task panel is three quarters of the longer screen side wide (1440 px on
                    // a 1920-long screen), fills the height and is aligned right.
                    int maxsize = Math.Max(Context.Resources.DisplayMetrics.HeightPixels,
                               Context.Resources.DisplayMetrics.WidthPixels) / 4 * 3;
                    var lp4 = new RelativeLayout.LayoutParams(maxsize, UIHelpers.LP.MP);
                    lp4.AddRule(LayoutRules.AlignParentRight);
                    rlTaskSplash.AddView(llTaskSplash, lp4);

                    // A tap anywhere on the task splash, not only outside the panel, cancels the
                    // task.
                    rlTaskSplash.Click += (s, e) =>
                    {
                        CancelTask();
                    };


                    // The right column and the left panel are added after the splash overlays. The
                    // right column is raised to Z 10, but the left panel keeps the default Z, so
                    // the splashes at Z 1 draw over it.
                    BookView.AddView(_rlT, paramTMarks);
                    BookView.AddView(leftPanelLayout, paramPackDesc);

                    // Outside assessments, tapping the record splash cancels the pending start of
                    // recording and shows the task controls again.
                    rlRecordSplash.Click += (s, e) =>
                    {
                        if (IsAssessment() == false)
                        {
                            _tsc.CancelStartRecording();
                            SetTaskVisibility(true);
                        }
                    };

                    if (BookVM != null)
                    {
                        // Books that are ready to record, or playing an AI recording, open with
                        // the record strip; all others open with the audio strip. Enabled states
                        // and the current page are refreshed after that.
                        if (BookVM.CurrentState == BookViewModel.BookState.BStateReadyToRecord || BookVM.CurrentState == BookViewModel.BookState.BStatePlayingRecordAI)
                            InitMainStripCurr(true);
                        else
                            InitAudioStripCurr();

                        RefreshEnabled();
                        SetCurrentPage();
                    }

                    // Only at this point is the built tree attached to the fragment's Layout, so
                    // code that needs the views on screen uses Post.
                    Layout.AddView(BookView, UIHelpers.LP.MM);

                    if (BookVM == null)
                    {
                        // The placeholder for a book that is not downloaded shows its image
                        // through RefreshSVG and its title, sized by CalculateFontSizeTitleTemp,
                        // in the text area.
                        model.LoadImage(true);
                        RefreshSVG(model.SVGContent, false, true);

                        float fontsizetitle = CalculateFontSizeTitleTemp(_tf, model.Title);

                        TextView imageText = new TextView(Context);
                        imageText.Gravity = GravityFlags.Center;
                        imageText.Text = model.Title;
                        imageText.SetTextColor(global::Android.Graphics.Color.Black);
                        imageText.Typeface = _tf;
                        imageText.SetTextSize(ComplexUnitType.Sp, fontsizetitle);

                        _textLayout.AddView(imageText, UIHelpers.LP.MW);
                    }

                    // The prompts run only for a teacher who owns the test book and has a tool
                    // strip. Posting them on _tsc delays them until the layout is attached.
                    if (IsTestBook() &&
                        BaseViewModel.CurrentUser.UserEnumType == UserType.Teacher &&                        
                        _bookOwner.ID == BaseViewModel.CurrentUser.ID &&
                        _tsc != null)
                    {
                        _tsc.Post(() =>
                        {
                            if (IsMH() == false)
                            {
                                // Outside MH books, a teacher with no recordings gets the
                                // onboarding screen (request code 4). Opening from an in-progress
                                // dashboard entry with recordings jumps to the next page by
                                // simulating a tap on next.
                                if (!ViewModel.BookRecordingViewModel.Recordings.Any())
                                {
                                    _isShowModalDLG = true;
                                    var intent = new Intent(Activity, typeof(OnboardingViewBV));
                                    StartActivityForResult(intent, 4);
                                }


                                if (_nOpenBookMode == (int)OpenBookMode.FromDashboardInProgress &&
                                    ViewModel.BookRecordingViewModel.Recordings.Any())
                                {
                                    _btnNext.CallOnClick();
                                }
                            }

                            // With recordings but an unfinished book, outside MH and the
                            // completed-dashboard mode, the teacher is asked to record more pages
                            // (request code 33) and the questions prompt is skipped. The else
                            // below is tried only when that outer condition is false.
                            if (ViewModel.BookRecordingViewModel.Recordings.Any() && BookVM != null && !BookVM.IsBookRecorded)
                            {
                                if (IsMH() == false && _nOpenBookMode != (int)OpenBookMode.FromDashboardCompleted)
                                {
                                    _isShowModalDLG = true;
                                    var intent = new Intent(Activity, typeof(ConfirmDlg));
                                    intent.PutExtra(ConfirmDlg.PARAM_OUTSIDE_FINISH, "true");
                                    intent.PutExtra(ConfirmDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("testbookVM_RecordMorePages"));
                                    intent.PutExtra(ConfirmDlg.PARAM_CANCEL, BaseViewModel.LocalizedString("introduction_skip"));
                                    intent.PutExtra(ConfirmDlg.PARAM_OK, BaseViewModel.LocalizedString("baseVM_OKAlert"));
                                    intent.PutExtra(ConfirmDlg.PARAM_IMAGE, "icon_microphone");
                                    StartActivityForResult(intent, 33);

                                    return;
                                }
                            }
                            else
                            
                            if (BookVM != null && BookVM.IsQuestionsAccessible && !BookVM.IsQuestionsCompleted)
                            {
                                // The questions prompt (request code 34) is not shown when the
                                // book was opened to describe or from a completed dashboard entry.
                                // Partially answered test-book questions switch its text to the
                                // answer-to-the-end wording.
                                if (_nOpenBookMode != (int)OpenBookMode.FromDashboardToDescribe
                                 && _nOpenBookMode != (int)OpenBookMode.FromDashboardCompleted
                                    )
                                {
                                    _isShowModalDLG = true;
                                    var intent = new Intent(Activity, typeof(ConfirmDlg));
                                    intent.PutExtra(ConfirmDlg.PARAM_OUTSIDE_FINISH, "true");

                                    var warningtext = BaseViewModel.LocalizedString("testbookVM_AnswerTheQuestionsNow");

                                    if (IsTestBook() && BookVM.CurrentQuestionsVM != null && BookVM.CurrentQuestionsVM.IsQuestionsAnsweredPartially())
                                    {
                                        warningtext = BaseViewModel.LocalizedString("testbookVM_AnswerTheQuestionsToTheEnd");
                                    }

                                    intent.PutExtra(ConfirmDlg.PARAM_QUESTION, warningtext);

                                    intent.PutExtra(ConfirmDlg.PARAM_CANCEL, BaseViewModel.LocalizedString("introduction_skip"));
                                    intent.PutExtra(ConfirmDlg.PARAM_OK, BaseViewModel.LocalizedString("baseVM_OKAlert"));
                                    intent.PutExtra(ConfirmDlg.PARAM_IMAGE, "icon_questions");
                                    StartActivityForResult(intent, 34);
                                }
                            }
                        });
                    }

                    if (!IsFromProfileWritings)
                    {

                        // Shown only when no open mode was passed, a non-teacher is viewing a
                        // teacher's book, and the listen-entire-recording flag is set. Only the
                        // cancel button is visible, and it carries the OK text.
                        if (_nOpenBookMode < 0 && BaseViewModel.CurrentUser.UserEnumType != UserType.Teacher
                                            && _bookOwner.UserEnumType == UserType.Teacher
                                            && ViewModel.BookRecordingViewModel.IsListenEntireRecordingDisplayed)
                        {
                            var intDlgPop = new Intent(Context, typeof(ConfirmChildDlg));
                            intDlgPop.PutExtra(ConfirmChildDlg.PARAM_IMAGE, "2");
                            intDlgPop.PutExtra(ConfirmChildDlg.PARAM_IMAGE_BG, "2");
                            intDlgPop.PutExtra(ConfirmChildDlg.PARAM_TITLE, BaseViewModel.LocalizedString("bookVM_ListenToTheFullRecordingWarningTitle"));
                            intDlgPop.PutExtra(ConfirmChildDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("bookVM_ListenToTheFullRecordingWarning"));
                            intDlgPop.PutExtra(ConfirmChildDlg.PARAM_ADDITIONAL_REVERTBTNS, true);

                            intDlgPop.PutExtra(ConfirmChildDlg.PARAM_OK_HIDDEN, true);
                            intDlgPop.PutExtra(ConfirmChildDlg.PARAM_CANCEL, BaseViewModel.LocalizedString("baseVM_OKAlert"));
                            intDlgPop.PutExtra(ConfirmChildDlg.PARAM_OK, BaseViewModel.LocalizedString("baseVM_cancelalert"));

                            StartActivityForResult(intDlgPop, 77);
                        }
                    }
                    else
                    {
                        // Opening from profile writings hides the page area and the right column
                        // until the posted call opens the task view. The posted lambda runs after
                        // OnCreate returns, so setting _bSetStateAfterReload there does not affect
                        // the PostProcessView check below in this pass.
                        if (!_bSetStateAfterReload && _tsc != null)
                        {
                            mainLayout.Visibility = ViewStates.Invisible;
                            _rlT.Visibility = ViewStates.Invisible;

                            _tsc.Post(() =>
                            {
                                if (BookVM != null)
                                {
                                    IsSwichToWritings = false;
                                    OpenTaskView();

                                    mainLayout.Visibility = ViewStates.Visible;
                                    if (IsAIResult() == false)
                                    {
                                        _rlT.Visibility = ViewStates.Visible;
                                    }
                                }
                                else
                                {
                                    _bSetStateAfterReload = true;
                                }
                            });
                        }
                    }

                    // PostProcessView is skipped when font sizes were not yet worked out, leaving
                    // that step deferred.
                    if (!_bSetStateAfterReload)
                    {
                        PostProcessView();
                    }
                }
            }
        }
    }
}
