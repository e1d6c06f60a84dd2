/*
 * Builds an Android settings screen in code where the signed-in user picks reading settings for
 * each language: syllable colouring, font and capitalisation. Non-child users also pick three
 * highlight colours, and a sample text is redrawn after each change. OnCreate assembles the view
 * tree, and two CreateHorizontalTabControl overloads build pill-shaped segmented controls whose
 * tab views come back through a ref list, so OnCreate can attach setting handlers by position. The
 * field _lng holds the language being edited and is shared by GetFontIndex, SetFont, SetSyllables,
 * SetControlsVisibility and DrawExamle, while _dicSyllables caches each language's syllable colour
 * pair. Choosing a language tab re-clicks the matching syllable, font and caps tabs, so the
 * controls and the saved user settings follow the new language. Logout and account deletion go
 * through a confirmation activity whose result is handled in OnActivityResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Common;
using Common.Enums;
using belveDex.Android.Activities.AccountManagement.Controls;
using belveDex.Android.Extensions;
using belveDex.Android.UIHelpers;
using ViewModel;
using Xamarin.Essentials;
using ColorExtensions = belveDex.Android.Extensions.ColorExtensions;
namespace belveDex.Android.Activities.UserSettings
{
    /// <summary>
    /// Because ScreenSize and Orientation are listed in ConfigurationChanges, Android does not
    /// recreate the activity on rotation. The view tree built once in OnCreate, including its sizes
    /// derived from the screen, stays in place when the device turns.
    /// </summary>
    [Activity(Label = "SettingsChildView",
        ScreenOrientation = ScreenOrientation.Sensor,
        WindowSoftInputMode = SoftInput.AdjustPan,
        ConfigurationChanges = global::Android.Content.PM.ConfigChanges.ScreenSize | global::Android.Content.PM.ConfigChanges.Orientation)]
    public class SettingsChildView : BaseActivity
    {
        /// <summary>
        /// Created in OnCreate and used only for Logout and DeleteFamilyAccount after a
        /// confirmation dialog returns Ok.
        /// </summary>
        Settings _viewModel;
        /// <summary>
        /// Integer id of the language whose settings the screen is editing, starting from the app's
        /// current language. The language tabs overwrite it, and every per-language read and write
        /// in this class is keyed on it.
        /// </summary>
        int _lng = (int)ViewModel.BaseViewModel.CurrentLanguage; 
      
        /// <summary>
        /// Pixel sizes throughout are computed by multiplying dp counts with this, e.g. (int)(15 *
        /// dp).
        /// </summary>
        Dp dp;
        ImageView _btnHome;
        TextView _tvExamle;
        /// <summary>
        /// Views returned by CreateHorizontalTabControl for the language, syllable-colour, font and
        /// caps controls. A view's list position equals its tab position, which the index-based
        /// click wiring and the CallOnClick calls rely on.
        /// </summary>
        List<View> btnsLng = new List<View>();
        List<View> btnsFC = new List<View>();
        List<View> btnsF = new List<View>();
        List<View> btnsUC = new List<View>();

        /// <summary>
        /// Rows for syllable colour, font and caps, kept as fields so SetControlsVisibility can
        /// show or hide them per language after OnCreate has built them.
        /// </summary>
        LinearLayout _llFC;
        LinearLayout _llF;
        LinearLayout _llUC;
        /// <summary>
        /// Set as a side effect of GetFont to the font last resolved for the sample text.
        /// </summary>
        public Font _f;
        /// <summary>
        /// Syllable colour pairs for the four syllable tabs, in tab order. In DrawExamle, Item1
        /// colours the even-numbered hyphen pieces of a word and Item2 the odd ones. OnCreate
        /// replaces the first three with Settings.GetSyllablesColors values before any lookup.
        /// </summary>
        Tuple<string, string> t0 = new Tuple<string, string>(Common.Colors.Black, Common.Colors.Black);
        Tuple<string, string> t1 = new Tuple<string, string>(Common.Colors.SyllablesBlue, Common.Colors.SyllablesRed);
        Tuple<string, string> t2 = new Tuple<string, string>(Common.Colors.SyllablesBlue, Common.Colors.SyllablesGreen);
        Tuple<string, string> t3 = new Tuple<string, string>(Common.Colors.SyllablesBlue, Common.Colors.SyllablesDarkBlue);
        /// <summary>
        /// Per-language syllable colour pair keyed by integer language id. GetSyllablesInex and
        /// DrawExamle index it with _lng, so _lng must be one of the keys OnCreate adds, or the
        /// lookup throws KeyNotFoundException.
        /// </summary>
        Dictionary<int, Tuple<string, string>> _dicSyllables = new Dictionary<int, Tuple<string, string>>();
		protected override void OnCreate(Bundle savedInstanceState)
        {            
            base.OnCreate(savedInstanceState);

            dp = new Dp(ApplicationContext);
            _viewModel = new Settings(1, 1, MainActivity.Self.Reachability);

            // These must be set before the dictionary is filled below, because
            // GetSyllablesColorType hands out these tuple instances and GetSyllablesInex later
            // compares against their colour strings.
            t0 = new Tuple<string, string>(Settings.GetSyllablesColors(SyllablesColorType.BlackBlack).Item1, Settings.GetSyllablesColors(SyllablesColorType.BlackBlack).Item2);
            t1 = new Tuple<string, string>(Settings.GetSyllablesColors(SyllablesColorType.BlueRed).Item1, Settings.GetSyllablesColors(SyllablesColorType.BlueRed).Item2);
            t2 = new Tuple<string, string>(Settings.GetSyllablesColors(SyllablesColorType.BlueGreen).Item1, Settings.GetSyllablesColors(SyllablesColorType.BlueGreen).Item2);
            t3 = new Tuple<string, string>(Common.Colors.SyllablesBlue, Common.Colors.SyllablesDarkBlue);
            // Each language's saved syllable colour type is read from the current user view model
            // and turned into one of the tuples t0 to t3.
            SyllablesColorType type1 = BaseViewModel.CurrentUserViewModel.GetSyllablesColorTypeForLanguage(Language.SpanishAR);
            SyllablesColorType type2 = BaseViewModel.CurrentUserViewModel.GetSyllablesColorTypeForLanguage(Language.English);
            SyllablesColorType type3 = BaseViewModel.CurrentUserViewModel.GetSyllablesColorTypeForLanguage(Language.PortugueseBR);
            SyllablesColorType type4 = BaseViewModel.CurrentUserViewModel.GetSyllablesColorTypeForLanguage(Language.SpanishLA);
            // Keys 2, 1, 3 and 5 are paired with SpanishAR, English, PortugueseBR and SpanishLA in
            // that order, and are the same _lng values the language tabs below map to positions 0
            // to 3.
            _dicSyllables.Add(2, GetSyllablesColorType(type1));
            _dicSyllables.Add(1, GetSyllablesColorType(type2));
            _dicSyllables.Add(3, GetSyllablesColorType(type3));
            _dicSyllables.Add(5, GetSyllablesColorType(type4));

            // Theme colours for a top-left to bottom-right gradient that forms the base background
            // behind everything else.
            var startColorTop = global::Android.Graphics.Color.ParseColor(BaseViewModel.GetColor(ThemesKeys.SettingsView_colorTopLeft));
            var endColorTop = global::Android.Graphics.Color.ParseColor(BaseViewModel.GetColor(ThemesKeys.SettingsView_colorBottomRight));
            int startTopArgb = startColorTop.ToArgb();
            int endTopArgb = endColorTop.ToArgb();

            var basegradient = new GradientDrawable(GradientDrawable.Orientation.TlBr, new int[] { startTopArgb, endTopArgb });
            // Text and control sizes scale with the shorter screen side using integer division.
            // For a 1080-pixel side this gives 49 (/22), 36 (/30), 30 (/35), 27 (/40) and 108
            // (/10) pixels.
            int tabTextPadding = (int)(Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels) / 22);
            int tabtext = (int)(Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels) / 30);
            int subtitletext = (int)(Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels) / 35);
            int subtextsize = (int)(Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels) / 40);
            int tabsize = (int)(Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels) / 10);
            RelativeLayout rl = new RelativeLayout(this);
            rl.Background = basegradient;


            // Full-size background image drawn over the gradient; added first so every later child
            // sits on top of it.
            ImageView ll = new ImageView(this);
            ll.SetScaleType(ImageView.ScaleType.CenterCrop);
            ll.SetImageResource(Resource.Drawable.HomeBackgroundV1);
            rl.AddView(ll, LP.MM);

            _btnHome = new ImageView(this);
            _btnHome.SetScaleType(ImageView.ScaleType.CenterInside);
            _btnHome.SetPadding((int)(2 * dp), (int)(2 * dp), (int)(2 * dp), (int)(2 * dp));
            // The home icon is looked up at runtime by the theme's drawable name rather than a
            // compiled resource id, so the theme decides the image. GetIdentifier returns 0 when
            // no drawable has that name.
            var icon = BaseViewModel.GetIcon(ThemesKeys.BookView_booksBTN);
            int resId2 = Resources.GetIdentifier(icon, "drawable", PackageName);
            _btnHome.SetImageResource(resId2);
            // The home button is a square tabsize pixels on each side (108 for a 1080-pixel short
            // side), pinned to the start edge at the top.
            RelativeLayout.LayoutParams _btnHomeParam = new RelativeLayout.LayoutParams(LP.WW) { Width = tabsize, Height = tabsize };
            _btnHomeParam.AddRule(LayoutRules.AlignParentStart);
            rl.AddView(_btnHome, _btnHomeParam);




            // The version label is pinned to the bottom centre. It gets a generated Id because the
            // scroll area's layout below places itself Above it by that Id.
            RelativeLayout.LayoutParams pl1 = new RelativeLayout.LayoutParams(LP.MW) { TopMargin = (int)(3 * dp), BottomMargin = (int)(3 * dp) };
            pl1.AddRule(LayoutRules.AlignParentBottom);
            pl1.AddRule(LayoutRules.CenterHorizontal);

            var versionLabel = new TextView(this)
            {
                Id = View.GenerateViewId(),
                Text = Settings.StrBuildAndVersion,
                Typeface = Typeface.CreateFromAsset(Assets, Settings.InstructionsFont),
                Gravity = GravityFlags.Center
            };
            versionLabel.SetTextColor(global::Android.Graphics.Color.White);
            rl.AddView(versionLabel, pl1);

            // Tapping the version label asks whether to send the log; only OK calls SendLog, and
            // Cancel just closes the dialog.
            versionLabel.Click += delegate
            {
                AlertDialog.Builder builder = new AlertDialog.Builder(this);
                AlertDialog alert1 = builder.Create();
                alert1.SetButton("OK", delegate
                {
                    SendLog();
                });
                alert1.SetButton2("Cancel", (s, a) =>
                {
                });
                alert1.SetTitle("Send log file to developers?");
                alert1.Show();
            };


            TextView settingsLabel = new TextView(this)
            {
                Typeface = Typeface.CreateFromAsset(Assets, Settings.InstructionsFont)
            };
            settingsLabel.SetTextColor(global::Android.Graphics.Color.White);
            settingsLabel.Text = BaseViewModel.LocalizedString("accountVM_Settings");
            // Sized in raw pixels from the screen-derived value rather than sp, so the title grows
            // with screen size.
            settingsLabel.SetTextSize(ComplexUnitType.Px, tabTextPadding);
            RelativeLayout.LayoutParams pl2 = new RelativeLayout.LayoutParams(LP.WW);
            pl2.TopMargin = (int)(tabTextPadding/2);
            pl2.AddRule(LayoutRules.AlignParentTop);
            pl2.AddRule(LayoutRules.CenterHorizontal);
            rl.AddView(settingsLabel, pl2);



            // The scroll area runs from below the title to above the version label and is one
            // seventh narrower than the shorter screen side: 1080 - 1080/7 = 1080 - 154 = 926
            // pixels. The top margin 2.5 × 49 truncates to 122.
            RelativeLayout.LayoutParams pl3 = new RelativeLayout.LayoutParams(LP.MW);
            pl3.TopMargin = (int)(tabTextPadding * 2.5);
            pl3.Width = (int)Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels) - (int)Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels)/7;
            pl3.AddRule(LayoutRules.AlignParentTop);
            pl3.AddRule(LayoutRules.CenterHorizontal);
            pl3.AddRule(LayoutRules.Above, versionLabel.Id);

            // vv1 holds every settings row in order. It sits in vv2 inside the ScrollView, so the
            // rows scroll when they are taller than the space between title and version label.
            LinearLayout vv2 = new LinearLayout(this) { Orientation = Orientation.Vertical };
            LinearLayout vv1 = new LinearLayout(this) { Orientation = Orientation.Vertical };
            vv1.SetPadding(tabTextPadding / 2, tabTextPadding / 2, tabTextPadding / 2, tabTextPadding / 2);
            vv2.AddView(vv1, LP.MW);

            // The 10dp bottom padding keeps the last row clear of the scroll area's lower edge.
            var svv = new ScrollView(this);
            svv.SetPadding(0, 0, 0, (int)(10 * dp));
            svv.AddView(vv2, LP.MW);
            rl.AddView(svv, pl3);
            int textSize = 14;

            int margin = (int)(15 * dp);


            // Alpha 50 of 255 gives a faint white. The shape built from it is the rounded
            // background shared by the syllable, font, caps and highlight-colour rows.
            global::Android.Graphics.Color col = global::Android.Graphics.Color.White;
            col.A = 50;
            global::Android.Graphics.Color colBG = global::Android.Graphics.Color.White;
            colBG.A = 20;
            GradientDrawable shape = new GradientDrawable();
            shape.SetColor(col);
            shape.SetCornerRadius((float)(20 * dp));


            // Tab labels in the order SpanishAR, English, PortugueseBR, SpanishLA. The localized
            // keys carry the same numbers as the _dicSyllables keys, and the btnsLng handlers
            // below depend on this order.
            List<string> lngButtons = new List<string>();
            lngButtons.Add(BaseViewModel.LocalizedString("languageCode2"));
            lngButtons.Add(BaseViewModel.LocalizedString("languageCode1"));
            lngButtons.Add(BaseViewModel.LocalizedString("languageCode3"));
            lngButtons.Add(BaseViewModel.LocalizedString("languageCode5"));

            // Maps the current language id to its tab position, e.g. _lng 3 gives position 2; any
            // other id leaves the first tab selected.
            int lngIndex = 0;
            if(_lng == 2)
            {
                lngIndex = 0;
            }
            if (_lng == 1)
            {
                lngIndex = 1;
            }
            if (_lng == 3)
            {
                lngIndex = 2;
            }
            if (_lng == 5)
            {
                lngIndex = 3;
            }
            btnsLng = new List<View>();
            // Passing btnsLng by ref lets the helper append one view per label. OnCreate then
            // indexes btnsLng[0] to btnsLng[3] directly, so there must stay four labels.
            RelativeLayout lng = CreateHorizontalTabControl(lngButtons, ColorExtensions.ToColor(Resource.Color.colorPrimary, this), global::Android.Graphics.Color.White, (int)(35 * dp), (int)(30 * dp), lngIndex, ref btnsLng, true);

            // An empty TextView with weight 1 takes the free width before the tab control, which
            // pushes the language tabs to the right edge.
            LinearLayout lngLL = new LinearLayout(this) { WeightSum = 1 };
            TextView lngTxt = new TextView(this);
            lngLL.AddView(lngTxt, new LinearLayout.LayoutParams(LP.MW) { Weight = 1 });

            // Every language is offered by default. A child user is limited to languages that are
            // enabled with a reading level of at least 0, and the tabs of the others are hidden.
            // The tab control's WeightSum counts all four tabs until one is clicked, when it is
            // recomputed from the visible tabs.
            var freeLng = new List<int>()
            {
                (int)Language.SpanishAR,
                (int)Language.English,
                (int)Language.PortugueseBR,
                (int)Language.SpanishLA
            };

            if (BaseViewModel.CurrentUser.UserEnumType == UserType.Child)
            {
                freeLng = BaseViewModel.CurrentUser.GetLanguages().Where(x => x.IsEnabled && x.ReadingLevel >= 0).Select(x => x.LanguageID).ToList();

                if (!freeLng.Contains((int)Language.SpanishAR))
                {
                    btnsLng[0].Visibility = ViewStates.Gone;
                }
                else
                {
                    btnsLng[0].Visibility = ViewStates.Visible;
                }
                if (!freeLng.Contains((int)Language.English))
                {
                    btnsLng[1].Visibility = ViewStates.Gone;
                }
                else
                {
                    btnsLng[1].Visibility = ViewStates.Visible;
                }
                if (!freeLng.Contains((int)Language.PortugueseBR))
                {
                    btnsLng[2].Visibility = ViewStates.Gone;
                }
                else
                {
                    btnsLng[2].Visibility = ViewStates.Visible;
                }
                if (!freeLng.Contains((int)Language.SpanishLA))
                {
                    btnsLng[3].Visibility = ViewStates.Gone;
                }
                else
                {
                    btnsLng[3].Visibility = ViewStates.Visible;
                }
            }
            lngLL.AddView(lng, new LinearLayout.LayoutParams(LP.WW) { Height = (int)(35 * dp) });
            vv1.AddView(lngLL, new LinearLayout.LayoutParams(LP.MW) { Weight = 0, Height = (int)(35 * dp), BottomMargin = margin });
            // Each language tab sets _lng, updates row visibility, then clicks the syllable, font
            // and caps tabs matching the new language's stored values. Those clicks restyle the
            // tabs and run their own handlers, which write the values back and redraw the sample.
            // SetControlsVisibility must run first: for English it resets the cached pair to t0,
            // so GetSyllablesInex returns 0.
            btnsLng[0].Click += delegate
            {
                _lng = (int)Language.SpanishAR;
                SetControlsVisibility();
                int sl = GetSyllablesInex();
                int fl = GetFontIndex();

                btnsFC[sl].CallOnClick();
                btnsF[fl].CallOnClick();
                btnsUC[BaseViewModel.CurrentUser.IsCapitalizedText ? 1 : 0].CallOnClick();
            };
            btnsLng[1].Click += delegate
            {
                _lng = (int)Language.English;
                SetControlsVisibility();
                btnsFC[GetSyllablesInex()].CallOnClick();
                btnsF[GetFontIndex()].CallOnClick();
                btnsUC[BaseViewModel.CurrentUser.IsCapitalizedText ? 1 : 0].CallOnClick();
            };
            btnsLng[2].Click += delegate
            {
                _lng = (int)Language.PortugueseBR;
                SetControlsVisibility();
                btnsFC[GetSyllablesInex()].CallOnClick();
                btnsF[GetFontIndex()].CallOnClick();
                btnsUC[BaseViewModel.CurrentUser.IsCapitalizedText ? 1 : 0].CallOnClick();
            };
            btnsLng[3].Click += delegate
            {
                _lng = (int)Language.SpanishLA;
                SetControlsVisibility();
                btnsFC[GetSyllablesInex()].CallOnClick();
                btnsF[GetFontIndex()].CallOnClick();
                btnsUC[BaseViewModel.CurrentUser.IsCapitalizedText ? 1 : 0].CallOnClick();
            };

            // Syllable-colour row: a label on the left and the four colour-pair tabs on the right,
            // over the shared translucent background.
            _llFC = new LinearLayout(this)
            {
                Background = shape
            };
            _llFC.SetGravity(GravityFlags.CenterVertical);
            TextView syl = new TextView(this);
            syl.SetTextColor(global::Android.Graphics.Color.White);
            syl.Text = BaseViewModel.LocalizedString("settingsVM_syllables");
            syl.Typeface = Typeface.CreateFromAsset(Assets, Settings.InstructionsFont);
            syl.SetTextSize(ComplexUnitType.Sp, textSize);
            _llFC.AddView(syl, new LinearLayout.LayoutParams(LP.WW) { LeftMargin = (int)(15 * dp), Gravity = GravityFlags.Left | GravityFlags.CenterVertical });

            // One drawable per pair t0 to t3; the order must match the btnsFC handlers below and
            // the positions GetSyllablesInex returns.
            List<int> fcButtons = new List<int>();
            fcButtons.Add(Resource.Drawable.fc1);
            fcButtons.Add(Resource.Drawable.fc2);
            fcButtons.Add(Resource.Drawable.fc3);
            fcButtons.Add(Resource.Drawable.fc4);

            global::Android.Graphics.Color diaBG = global::Android.Graphics.Color.White;
            diaBG.A = 200;
            btnsFC = new List<View>();
            int syllIndex = GetSyllablesInex();
            // isColorChanged is false, so the icons keep their own colours instead of being tinted
            // with the active or inactive colour.
            RelativeLayout fcControl = CreateHorizontalTabControl(fcButtons, diaBG, false, ColorExtensions.ToColor(Resource.Color.colorPrimary, this), global::Android.Graphics.Color.White, (int)(40*dp), (int)(30 * dp), syllIndex, ref btnsFC, true);

            // The empty view with weight 1 soaks up free width so the tab control is pushed to the
            // right of the row's label.
            LinearLayout vv = new LinearLayout(this);
            _llFC.AddView(vv, new LinearLayout.LayoutParams(LP.WW) { Weight = 1 });
            // The control's width is 40dp per tab, so four tabs get 160dp, matching the 40dp
            // square cells CreateHorizontalTabControl gives each tab.
            _llFC.AddView(fcControl, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Right | GravityFlags.CenterVertical, Width = (int)(40 * fcButtons.Count * dp), Height = (int)(40 * dp) });

            vv1.AddView(_llFC, new LinearLayout.LayoutParams(LP.MW) { Height = (int)(40 * dp), Gravity = GravityFlags.CenterVertical, BottomMargin = margin });

            // The cache is updated first because DrawExamle reads _dicSyllables[_lng].
            // SetSyllables persists the choice only when it differs from the stored type.
            btnsFC[0].Click += delegate
            {
                _dicSyllables[_lng] = t0;
                SetSyllables(SyllablesColorType.BlackBlack);
                DrawExamle();
            };
            btnsFC[1].Click += delegate
            {
                _dicSyllables[_lng] = t1;
                SetSyllables(SyllablesColorType.BlueRed);
                DrawExamle();
            };
            btnsFC[2].Click += delegate
            {
                _dicSyllables[_lng] = t2;
                SetSyllables(SyllablesColorType.BlueGreen);
                DrawExamle();
            };
            btnsFC[3].Click += delegate
            {
                _dicSyllables[_lng] = t3;
                SetSyllables(SyllablesColorType.ThreeColor);
                DrawExamle();
            };

            _llF = new LinearLayout(this)
            {
                Background = shape
            };
            _llF.SetGravity(GravityFlags.CenterVertical);
            TextView fonts = new TextView(this);
            fonts.SetTextColor(global::Android.Graphics.Color.White);
            fonts.Text = BaseViewModel.LocalizedString("settingsVM_font");
            fonts.Typeface = Typeface.CreateFromAsset(Assets, Settings.InstructionsFont);
            fonts.SetTextSize(ComplexUnitType.Sp, textSize);
            _llF.AddView(fonts, new LinearLayout.LayoutParams(LP.WW) { LeftMargin = (int)(15 * dp), Gravity = GravityFlags.Left | GravityFlags.CenterVertical });


            // Three fonts, in the order the btnsF handlers set them: ABeeZee, Memimas,
            // OpenDyslexic. GetFontIndex returns positions in this same order.
            List<int> fButtons = new List<int>();
            fButtons.Add(Resource.Drawable.font1);
            fButtons.Add(Resource.Drawable.font2);
            fButtons.Add(Resource.Drawable.font3);

            global::Android.Graphics.Color fBg = global::Android.Graphics.Color.White;
            fBg.A = 50;
            btnsF = new List<View>();
            int fontIndex = GetFontIndex();
            // Here isColorChanged is true, so each font icon is tinted with the given active
            // colour when selected and white otherwise.
            RelativeLayout fControl = CreateHorizontalTabControl(fButtons, fBg, true, global::Android.Graphics.Color.ParseColor("#007AFF"), global::Android.Graphics.Color.White, (int)(40 * dp), (int)(30 * dp), fontIndex, ref btnsF, true);

            LinearLayout vv12 = new LinearLayout(this);
            _llF.AddView(vv12, new LinearLayout.LayoutParams(LP.WW) { Weight = 1 });
            _llF.AddView(fControl, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Right | GravityFlags.CenterVertical, Width = (int)(40 * fButtons.Count * dp), Height = (int)(40 * dp) });

            vv1.AddView(_llF, new LinearLayout.LayoutParams(LP.MW) { Height = (int)(40 * dp), Gravity = GravityFlags.CenterVertical, BottomMargin = margin });

            // After the font is saved, SetControlsVisibility hides the caps row if the font is
            // Memimas. The caps tab is then re-clicked so its highlight matches IsCapitalizedText,
            // and DrawExamle redraws with the new typeface.
            btnsF[0].Click += delegate
            {
                SetFont(Font.ABeeZee);
                SetControlsVisibility();
                btnsUC[BaseViewModel.CurrentUser.IsCapitalizedText ? 1 : 0].CallOnClick();
                DrawExamle();
            };
            btnsF[1].Click += delegate
            {
                SetFont(Font.Memimas);
                SetControlsVisibility();
                btnsUC[BaseViewModel.CurrentUser.IsCapitalizedText ? 1 : 0].CallOnClick();
                DrawExamle();
            };
            btnsF[2].Click += delegate
            {
                SetFont(Font.OpenDyslexic);
                SetControlsVisibility();
                btnsUC[BaseViewModel.CurrentUser.IsCapitalizedText ? 1 : 0].CallOnClick();
                DrawExamle();
            };

            _llUC = new LinearLayout(this)
            {
                Background = shape
            };
            _llUC.SetGravity(GravityFlags.CenterVertical);
            TextView ucTxt = new TextView(this);
            ucTxt.SetTextColor(global::Android.Graphics.Color.White);
            ucTxt.Text = BaseViewModel.LocalizedString("settingsVM_caps");
            ucTxt.Typeface = Typeface.CreateFromAsset(Assets, Settings.InstructionsFont);
            ucTxt.SetTextSize(ComplexUnitType.Sp, textSize);
            _llUC.AddView(ucTxt, new LinearLayout.LayoutParams(LP.WW) { LeftMargin = (int)(15 * dp), Gravity = GravityFlags.Left | GravityFlags.CenterVertical });

            List<int> ucButtons = new List<int>();
            ucButtons.Add(Resource.Drawable.lower);
            ucButtons.Add(Resource.Drawable.upper);

            global::Android.Graphics.Color ucBg = global::Android.Graphics.Color.White;
            ucBg.A = 50;

            btnsUC = new List<View>();
            // The caps tabs are ordered lower case then upper case, so a capitalized user starts
            // on position 1.
            int capsIndex = 0;
            if (BaseViewModel.CurrentUser.IsCapitalizedText)
            {
                capsIndex = 1;
            }
            RelativeLayout ucControl = CreateHorizontalTabControl(ucButtons, ucBg, true, global::Android.Graphics.Color.ParseColor("#007AFF"), global::Android.Graphics.Color.White, (int)(40 * dp), (int)(30 * dp), capsIndex, ref btnsUC, true);

            LinearLayout vv123 = new LinearLayout(this);
            _llUC.AddView(vv123, new LinearLayout.LayoutParams(LP.WW) { Weight = 1 });
            _llUC.AddView(ucControl, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Right | GravityFlags.CenterVertical, Width = (int)(40 * ucButtons.Count * dp), Height = (int)(40 * dp) });

            vv1.AddView(_llUC, new LinearLayout.LayoutParams(LP.MW) { Height = (int)(40 * dp), Gravity = GravityFlags.CenterVertical, BottomMargin = margin });

            // Each caps tab saves the user-wide flag only if it changes, then redraws the sample.
            btnsUC[0].Click += delegate
            {
                SetCapitalized(false);
                DrawExamle();
            };
            btnsUC[1].Click += delegate
            {
                SetCapitalized(true);
                DrawExamle();
            };


            // White rounded box for the sample text; DrawExamle replaces its typeface, size and
            // content each time a setting changes.
            GradientDrawable exa = new GradientDrawable();
            exa.SetColor(Color.White);
            exa.SetCornerRadius((float)(10 * dp));
            _tvExamle = new TextView(this);
            _tvExamle.SetTextSize(ComplexUnitType.Sp, (float)(textSize * 1.5));
            _tvExamle.Background = exa;
            _tvExamle.SetPadding((int)(5 * dp), (int)(5 * dp), (int)(5 * dp), (int)(5 * dp));
            vv1.AddView(_tvExamle, new LinearLayout.LayoutParams(LP.MW) { Height = (int)(80 * dp), Gravity = GravityFlags.CenterVertical, BottomMargin = margin });


            // Only non-child users get the three highlight-colour rows. Row 0 is the playback
            // highlight, row 1 the touch highlight and row 2 the text background, each backed by a
            // Settings property.
            if (BaseViewModel.CurrentUser.UserEnumType != UserType.Child)
            {
                for (int i = 0; i < 3; i++)
                {
                    LinearLayout colorPanel = new LinearLayout(this)
                    {
                        Background = shape
                    };
                    colorPanel.SetGravity(GravityFlags.CenterVertical);
                    colorPanel.WeightSum = 2;
                    TextView colorLabel = new TextView(this);
                    colorLabel.SetTextColor(global::Android.Graphics.Color.White);

                    if (i == 0)
                    {
                        colorLabel.Text = BaseViewModel.LocalizedString("settingsVM_PlaybackHighlightColor");
                    }
                    else if (i == 1)
                    {
                        colorLabel.Text = BaseViewModel.LocalizedString("settingsVM_TouchHighlightColor");
                    }
                    else if (i == 2)
                    {
                        colorLabel.Text = BaseViewModel.LocalizedString("settingsVM_TextBackgroundtColor");
                    }
                    colorLabel.Typeface = Typeface.CreateFromAsset(Assets, Settings.InstructionsFont);
                    colorLabel.SetTextSize(ComplexUnitType.Sp, textSize);
                    colorLabel.Gravity = GravityFlags.Center;

                    vv1.AddView(colorLabel, new LinearLayout.LayoutParams(LP.MW) { Gravity = GravityFlags.Center, BottomMargin = (int)(7 * dp) });

                    LinearLayout fctColorPanel = new LinearLayout(this) { Orientation = Orientation.Horizontal };
                    // Spaces go only between buttons, so N colours get N - 1 weight-1 spaces and
                    // WeightSum is N - 1. For 6 colours, 5 equal gaps share the width left by the
                    // fixed 35dp buttons.
                    fctColorPanel.WeightSum = ViewModel.Colors.HighLightColors.Count - 1;
                    fctColorPanel.SetGravity(GravityFlags.Left | GravityFlags.CenterVertical);
                    for (int j = 0; j < ViewModel.Colors.HighLightColors.Count; j++)
                    {
                        var d = (int)(35 * dp);
                        var clB = ViewModel.Colors.HighLightColors[j];
                        // The tag packs row index and colour string as "row;colour", e.g.
                        // "1;#FF0000" for the touch row; the click handler splits it on ';' to
                        // find which setting to change.
                        var v1 = new Button(this) { Tag = string.Format("{0};{1}", i, clB) };
                        v1.Gravity = GravityFlags.Center;
                        v1.SetPadding((int)(5 * dp), (int)(5 * dp), (int)(5 * dp), (int)(5 * dp));
                        var v1gr = new GradientDrawable();
                        v1gr.SetColor(Color.ParseColor(clB));
                        v1gr.SetCornerRadius((float)(d / 2));
                        // The colour equal to the row's current setting gets a 2dp black ring;
                        // every other colour gets a 1dp WhiteSmoke ring.
                        if (i == 0)
                        {
                            v1gr.SetStroke((int)((clB == Settings.HighlightWordColor ? 2 : 1) * dp), clB == Settings.HighlightWordColor ? Color.Black : Color.WhiteSmoke);
                        }
                        else if (i == 1)
                        {
                            v1gr.SetStroke((int)((clB == Settings.TouchWordColor ? 2 : 1) * dp), clB == Settings.TouchWordColor ? Color.Black : Color.WhiteSmoke);
                        }
                        else if (i == 2)
                        {
                            v1gr.SetStroke((int)((clB == Settings.TextBGColor ? 2 : 1) * dp), clB == Settings.TextBGColor ? Color.Black : Color.WhiteSmoke);
                        }
                        v1.Background = v1gr;
                        fctColorPanel.AddView(v1, new LinearLayout.LayoutParams(d, d) { TopMargin = d / 2, BottomMargin = d / 2, Gravity = GravityFlags.Center });
                        if (j < ViewModel.Colors.HighLightColors.Count - 1)
                        {
                            Space space = new Space(this);
                            fctColorPanel.AddView(space, new LinearLayout.LayoutParams(LP.MW) { Weight = (float)1.0, Width = 0 });
                        }
                        // On click, the tapped colour is stored in the Settings property chosen by
                        // the tag's row index. Every Button in the same panel then gets a new
                        // background with its ring recomputed against the updated setting, and
                        // Settings.Save is called.
                        v1.Click += delegate (object s, EventArgs e)
                        {
                            if (s is Button)
                            {
                                var ctrl = s as Button;
                                var val = (string)ctrl.Tag;
                                var colorType = int.Parse(val.Split(';')[0]);
                                var color = val.Split(';')[1];
                                if (colorType == 0)
                                {
                                    Settings.HighlightWordColor = color;
                                }
                                else if (colorType == 1)
                                {
                                    Settings.TouchWordColor = color;
                                }
                                else if (colorType == 2)
                                {
                                    Settings.TextBGColor = color;
                                }

                                // Only views inside this row's own fctColorPanel are restyled, so
                                // the other two rows keep their rings; the Space views between
                                // buttons are skipped by the Button type check.
                                int count = (ctrl.Parent as LinearLayout).ChildCount;
                                for (int k = 0; k < count; k++)
                                {
                                    View child = (ctrl.Parent as LinearLayout).GetChildAt(k);
                                    if (child is Button)
                                    {
                                        var c1 = child as Button;
                                        var val1 = (string)c1.Tag;
                                        var colorType1 = int.Parse(val1.Split(';')[0]);
                                        var color1 = val1.Split(';')[1];
                                        var gr = new GradientDrawable();
                                        gr.SetColor(Color.ParseColor(color1));
                                        gr.SetCornerRadius((float)(30 * dp));
                                        if (colorType1 == 0)
                                        {
                                            gr.SetStroke((int)((color1 == Settings.HighlightWordColor ? 2 : 1) * dp), color1 == Settings.HighlightWordColor ? Color.Black : Color.WhiteSmoke);
                                        }
                                        else if (colorType1 == 1)
                                        {
                                            gr.SetStroke((int)((color1 == Settings.TouchWordColor ? 2 : 1) * dp), color1 == Settings.TouchWordColor ? Color.Black : Color.WhiteSmoke);
                                        }
                                        else if (colorType1 == 2)
                                        {
                                            gr.SetStroke((int)((color1 == Settings.TextBGColor ? 2 : 1) * dp), color1 == Settings.TextBGColor ? Color.Black : Color.WhiteSmoke);
                                        }
                                        c1.Background = gr;
                                    }
                                }
                                Settings.Save();
                            }
                        };
                    }
                    colorPanel.AddView(fctColorPanel, new LinearLayout.LayoutParams(LP.MW)
                    {
                        Gravity = GravityFlags.Right,
                        LeftMargin = (int)(20 * dp),
                        RightMargin = (int)(20 * dp),
                        Weight = 1
                    });
                    // The last colour row gets 25dp below it instead of 10dp, separating the
                    // colour block from the account buttons.
                    int bm = (int)(10 * dp);
                    if (i == 2)
                    {
                        bm = (int)(25 * dp);
                    }
                    vv1.AddView(colorPanel, new LinearLayout.LayoutParams(LP.MW) { Height = (int)(40 * dp), BottomMargin = bm });
                }
            }

            // Logout button: a filled rounded shape in the app's primary colour with an icon and a
            // label in raw pixel size tabtext.
            LinearLayout ll12 = new LinearLayout(this);
            ll12.SetPadding((int)(10 * dp), (int)(5 * dp), (int)(5 * dp), (int)(5 * dp));
            GradientDrawable shape2 = new GradientDrawable();
            shape2.SetColor(ColorExtensions.ToColor(Resource.Color.colorPrimary, this));
            shape2.SetCornerRadius((float)(20 * dp));
            ll12.Background = shape2;
            ImageView logoutIcon = new ImageView(this);
            logoutIcon.SetScaleType(ImageView.ScaleType.FitStart);
            logoutIcon.SetAdjustViewBounds(true);
            logoutIcon.SetImageResource(Resource.Drawable.settingsLogoutImage);
            ll12.AddView(logoutIcon, new LinearLayout.LayoutParams(LP.WW) { Height = (int)(30 * dp), Gravity = GravityFlags.CenterVertical });

            TextView label = new TextView(this);
            label.Text = BaseViewModel.LocalizedString("logout");
            label.SetAllCaps(false);
            label.SetTextColor(global::Android.Graphics.Color.White);
            label.Typeface = Typeface.CreateFromAsset(Assets, Settings.InstructionsFont);
            // A negative left padding pulls the label back towards the icon.
            label.SetPadding((int)(-20 * dp), 0, (int)(15 * dp), 0);
            label.SetTextSize(ComplexUnitType.Px, tabtext);
            label.Gravity = GravityFlags.Center;
            ll12.AddView(label, new LinearLayout.LayoutParams(LP.MW) { Gravity = GravityFlags.Center });

            LinearLayout ll13 = new LinearLayout(this);

            // With canDeleteAccount false, as set here, the delete icon is not added and the label
            // gets 5dp of right padding instead of 15dp.
            bool canDeleteAccount = false;
            GradientDrawable shape3 = new GradientDrawable();
            shape3.SetStroke((int)(2 * dp), Color.White);
            shape3.SetColor(Color.Transparent);
            shape3.SetCornerRadius((float)(20 * dp));
            ll13.Background = shape3;
            ImageView deleteIcon = new ImageView(this);
            deleteIcon.SetScaleType(ImageView.ScaleType.FitStart);
            deleteIcon.SetAdjustViewBounds(true);
            deleteIcon.SetImageResource(Resource.Drawable.settingsDeleteImage);
            if (canDeleteAccount)
            {
                ll13.AddView(deleteIcon, new LinearLayout.LayoutParams(LP.WW) { Height = (int)(30 * dp), Gravity = GravityFlags.CenterVertical });
            }
            TextView label1 = new TextView(this);
            label1.Text = BaseViewModel.LocalizedString("userVM_deleteAccountButton");
            label1.SetAllCaps(false);
            label1.SetTextColor(global::Android.Graphics.Color.White);
            label1.Typeface = Typeface.CreateFromAsset(Assets, Settings.InstructionsFont);
            label1.SetPadding((int)(5 * dp), 0, (int)(canDeleteAccount ? 15*dp : 5 * dp), 0);
            label1.SetTextSize(ComplexUnitType.Px, tabtext);
            label1.Gravity = GravityFlags.Center;
            ll13.AddView(label1, new LinearLayout.LayoutParams(LP.MW) { Height = (int)(40 * dp), Gravity = GravityFlags.Center });
            // Measure(0, 0) passes unspecified specs, so each label reports its natural width
            // before layout. Both buttons then get the same width: 1.2 times the wider label plus
            // 35dp. For labels of 200 and 250 pixels at dp 3, that is 300 + 105 = 405 pixels.
            label1.Measure(0, 0);
            label.Measure(0, 0);
            int btn = (int)(Math.Max(label1.MeasuredWidth, label.MeasuredWidth) * 1.2)+ (int)(35 * dp);
            vv1.AddView(ll12, new LinearLayout.LayoutParams(LP.WW) { Width = btn, BottomMargin = margin, Gravity = GravityFlags.CenterHorizontal });
            vv1.AddView(ll13, new LinearLayout.LayoutParams(LP.WW) { Width = btn, BottomMargin = margin, Gravity = GravityFlags.CenterHorizontal });

            // The delete-account button is hidden for child users, when a school is set, or when
            // the user's PartnerID is 1001. The logout button is hidden only for child users.
            bool hideLabels = BaseViewModel.CurrentUser.UserEnumType == UserType.Child || (BaseViewModel.CurrentSchool != null || ((BaseViewModel.CurrentUser as Model.BelveDexUser).PartnerID > 0 && (BaseViewModel.CurrentUser as Model.BelveDexUser).PartnerID == 1001));
            bool isChild = BaseViewModel.CurrentUser.UserEnumType == UserType.Child;
            if(hideLabels)
            {
                ll13.Visibility = ViewStates.Gone;
            }
            if (isChild)
            {
                ll12.Visibility = ViewStates.Gone;
            }

            // Request code 1 marks a logout confirmation, and OnActivityResult logs out only when
            // the dialog returns Result.Ok.
            ll12.Click += delegate
            {
                Intent intent_confirm;
                intent_confirm = new Intent(this, typeof(ConfirmDlg));
                intent_confirm.PutExtra(ConfirmDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("regTypeVM_LogoutWarning"));
                intent_confirm.PutExtra(ConfirmDlg.PARAM_CANCEL, BaseViewModel.LocalizedString("baseVM_OKAlert"));
                intent_confirm.PutExtra(ConfirmDlg.PARAM_OK, BaseViewModel.LocalizedString("baseVM_cancelalert"));
                intent_confirm.PutExtra(ConfirmDlg.PARAM_ADDITIONAL_REVERTBTNS, true);
				intent_confirm.PutExtra(ConfirmDlg.PARAM_ADDITIONAL_REVERTCOLORS, true);
				StartActivityForResult(intent_confirm, 1);
            };
            // Request code 3 marks an account-deletion confirmation; the account is deleted only
            // when the dialog returns Result.Ok.
            ll13.Click += delegate
            {
                Intent intent_confirm;
                intent_confirm = new Intent(this, typeof(ConfirmDlg));
                intent_confirm.PutExtra(ConfirmDlg.PARAM_TITLE, BaseViewModel.LocalizedString("userVM_deleteAccount_modalTitle"));
                intent_confirm.PutExtra(ConfirmDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("userVM_deleteAccount_modalText"));
                intent_confirm.PutExtra(ConfirmDlg.PARAM_CANCEL, BaseViewModel.LocalizedString("baseVM_OKAlert"));
                intent_confirm.PutExtra(ConfirmDlg.PARAM_OK, BaseViewModel.LocalizedString("baseVM_cancelalert"));
                intent_confirm.PutExtra(ConfirmDlg.PARAM_ADDITIONAL_REVERTBTNS, true);
				intent_confirm.PutExtra(ConfirmDlg.PARAM_ADDITIONAL_REVERTCOLORS, true);
                StartActivityForResult(intent_confirm, 3);
            };
            // Applies the initial per-language row visibility and draws the sample only after
            // every row exists, since both use _llFC, _llF, _llUC and _tvExamle. The finished tree
            // is set as content last.
            SetControlsVisibility();
            DrawExamle();
            
            SetContentView(rl, LP.MM);
            
        }
        /// <summary>
        /// Returns the shared tuple instance for a colour type; any type other than the four listed
        /// falls back to t0, the BlackBlack pair.
        /// </summary>
        private Tuple<string,string> GetSyllablesColorType(SyllablesColorType ct)
        {
            var tVal = t0;
            if(ct == SyllablesColorType.BlackBlack)
            {
                tVal = t0;
            }            
            if (ct == SyllablesColorType.BlueRed)
            {
                tVal = t1;
            }            
            if (ct == SyllablesColorType.BlueGreen)
            {
                tVal = t2;
            } 
            if(ct == SyllablesColorType.ThreeColor)
            {
                tVal = t3;
            }
            return tVal;
        }

        /// <summary>
        /// Converts the edited language's stored FontID to a font-tab position: 2 gives 0, 3 gives
        /// 1, 4 gives 2, and anything else 0. It can change the user: a missing language entry is
        /// added with defaults, and for language 3 a FontID outside 2 to 4 is forced to 3 and
        /// Memimas.
        /// </summary>
        private int GetFontIndex()
        {
            int fontIndex = 0;
            var ul = BaseViewModel.CurrentUser.GetLanguages().FirstOrDefault(x => x.LanguageID == _lng);
            if (ul == null)
            {
                // The new entry starts at the lowest level available for the language, with FontID
                // 3 for language 3 and 2 for any other. The entry is then read back from
                // GetLanguages rather than taken from the object passed in.
                BaseViewModel.CurrentUser.AddLanguage(new Model.UserLanguage()
                {
                    LanguageID = _lng,
                    ReadingLevel = BaseViewModel.LevelsForLanguage((Language)_lng).Min(),
                    IsLevelUp = false,
                    IsReadingRequired = false,
                    IsListeningRequired = true,
                    IsRecordingRequired = false,
                    FontID = _lng == 3 ? 3 : 2
                });
                ul = BaseViewModel.CurrentUser.GetLanguages().FirstOrDefault(x => x.LanguageID == _lng);

                if (ul != null && _lng == 3 && ul.FontID != 2 && ul.FontID != 3 && ul.FontID != 4)
                {
                    BaseViewModel.CurrentUser.SetFontForLanguage((Language)_lng, Font.Memimas);
                }
            }
            if (ul != null)
            {
                // This check runs whether the entry is new or old, so for language 3 an unexpected
                // FontID is replaced by 3 on the entry and Memimas in the user's settings before
                // the position is chosen.
                if (ul != null && _lng == 3 && ul.FontID != 2 && ul.FontID != 3 && ul.FontID != 4)
                {
                    ul.FontID = 3;
                    BaseViewModel.CurrentUser.SetFontForLanguage((Language)_lng, Font.Memimas);
                }
                if (ul.FontID == 2)
                {
                    fontIndex = 0;
                }
                if (ul.FontID == 3)
                {
                    fontIndex = 1;
                }
                if (ul.FontID == 4)
                {
                    fontIndex = 2;
                }
            }
            return fontIndex;
        }

        /// <summary>
        /// Saves the font for the edited language only when it differs from the stored FontID,
        /// first adding a language entry if the user lacks one. It writes through a fresh child or
        /// adult view model around the current user and saves that. It then also sets the font on
        /// CurrentUserViewModel, so GetFontForLanguage returns the new font at once.
        /// </summary>
        private void SetFont(Font font)
        {
            var ul = BaseViewModel.CurrentUser.GetLanguages().FirstOrDefault(x => x.LanguageID == _lng);
            if (ul == null)
            {
                BaseViewModel.CurrentUser.AddLanguage(new Model.UserLanguage()
                {
                    LanguageID = _lng,
                    ReadingLevel = BaseViewModel.LevelsForLanguage((Language)_lng).Min(),
                    IsLevelUp = false,
                    IsReadingRequired = false,
                    IsListeningRequired = true,
                    IsRecordingRequired = false,
                    FontID = _lng == 3 ? 3 : 2
                });
                ul = BaseViewModel.CurrentUser.GetLanguages().FirstOrDefault(x => x.LanguageID == _lng);
            }
            if (ul != null && ul.FontID != (int)font)
            {
                // The view model type follows the user type: ChildViewModel for child users,
                // AdultViewModel for every other type.
                IUserViewModel viewModel;
                switch (BaseViewModel.CurrentUser.UserEnumType)
                {
                    case UserType.Child:
                        viewModel = new ChildViewModel(10, 10, BaseViewModel.CurrentUser, true);
                        break;
                    default:
                        viewModel = new AdultViewModel(10, 10, BaseViewModel.CurrentUser);
                        break;
                }
                ul = viewModel.User.GetLanguages().FirstOrDefault(x => x.LanguageID == _lng);
                if (ul != null)
                {
                    viewModel.User.SetFontForLanguage((Language)_lng, font);
                }
                viewModel.Save(false);
                // SetControlsVisibility, GetFont and DrawExamle read the font from
                // CurrentUserViewModel, so this update is what makes the row visibility and the
                // sample follow the new choice.
                BaseViewModel.CurrentUserViewModel.SetFontForLanguage((Language)_lng, font);
            }
        }

        /// <summary>
        /// Same flow as SetFont, but for the syllable colour type. It skips the save when
        /// SyllablesColorTypeID already equals the chosen type, otherwise saves through a child or
        /// adult view model and updates CurrentUserViewModel.
        /// </summary>
        private void SetSyllables(SyllablesColorType sct)
        {
            var ul = BaseViewModel.CurrentUser.GetLanguages().FirstOrDefault(x => x.LanguageID == _lng);
            if (ul == null)
            {
                BaseViewModel.CurrentUser.AddLanguage(new Model.UserLanguage()
                {
                    LanguageID = _lng,
                    ReadingLevel = BaseViewModel.LevelsForLanguage((Language)_lng).Min(),
                    IsLevelUp = false,
                    IsReadingRequired = false,
                    IsListeningRequired = true,
                    IsRecordingRequired = false,
                    FontID = _lng == 3 ? 3 : 2
                });
                ul = BaseViewModel.CurrentUser.GetLanguages().FirstOrDefault(x => x.LanguageID == _lng);
            }
            if (ul != null && ul.SyllablesColorTypeID != (int)sct)
            {
                IUserViewModel viewModel;
                switch (BaseViewModel.CurrentUser.UserEnumType)
                {
                    case UserType.Child:
                        viewModel = new ChildViewModel(10, 10, BaseViewModel.CurrentUser, true);
                        break;
                    default:
                        viewModel = new AdultViewModel(10, 10, BaseViewModel.CurrentUser);
                        break;
                }
                // The entry is looked up again on the new view model's User, and the type is set
                // there before Save(false) writes it.
                ul = viewModel.User.GetLanguages().FirstOrDefault(x => x.LanguageID == _lng);
                if (ul != null)
                {
                    viewModel.User.SetSyllablesColorTypeForLanguage((Language)_lng, sct);
                }
                viewModel.Save(false);
                BaseViewModel.CurrentUserViewModel.SetSyllablesColorTypeForLanguage((Language)_lng, sct);
            }
        }
        /// <summary>
        /// Finds the syllable tab for the edited language by comparing the cached pair's two colour
        /// strings with t0 to t3 in turn. A later match overrides an earlier one, and no match
        /// returns 0. The comparison is by string value, so a pair with t1's colours gives 1 even
        /// if it is a different tuple instance.
        /// </summary>
        private int GetSyllablesInex()
        {
            int fc = 0;
            if (_dicSyllables[_lng].Item1 == t0.Item1 && _dicSyllables[_lng].Item2 == t0.Item2) 
            {
                fc = 0; 
            }            
            if (_dicSyllables[_lng].Item1 == t1.Item1 && _dicSyllables[_lng].Item2 == t1.Item2) 
            {
                fc = 1;
            }            
            if (_dicSyllables[_lng].Item1 == t2.Item1 && _dicSyllables[_lng].Item2 == t2.Item2) 
            {
                fc = 2;
            }
            if (_dicSyllables[_lng].Item1 == t3.Item1 && _dicSyllables[_lng].Item2 == t3.Item2)
            {
                fc = 3;
            }
            return fc;
        }
        /// <summary>
        /// Capitalisation is one user-wide flag rather than a per-language setting. It is set on
        /// CurrentUser and saved through a child or adult view model only when it changes.
        /// </summary>
        private void SetCapitalized(bool bIsCap)
        {
            if(BaseViewModel.CurrentUser.IsCapitalizedText != bIsCap)
            {
                BaseViewModel.CurrentUser.IsCapitalizedText = bIsCap;
                IUserViewModel viewModel;
                switch (BaseViewModel.CurrentUser.UserEnumType)
                {
                    case UserType.Child:
                        viewModel = new ChildViewModel(10, 10, BaseViewModel.CurrentUser, true);
                        break;
                    default:
                        viewModel = new AdultViewModel(10, 10, BaseViewModel.CurrentUser);
                        break;
                }
                viewModel.Save(false);
            }
        }
        /// <summary>
        /// Shows only the rows that apply to the edited language. English hides the syllable row
        /// and resets its cached pair to t0. SpanishLA hides the font row and forces ABeeZee on
        /// CurrentUserViewModel. The caps row is hidden whenever the language's font is Memimas.
        /// </summary>
        private void SetControlsVisibility()
        {
            _llFC.Visibility = _lng != (int)Language.English ? ViewStates.Visible : ViewStates.Gone;
            if (_lng == (int)Language.English)
            {
                _dicSyllables[_lng] = t0;
            }
            _llF.Visibility = _lng != (int)Language.SpanishLA ? ViewStates.Visible : ViewStates.Gone;
            if (_lng == (int)Language.SpanishLA)
            {
                if (BaseViewModel.CurrentUserViewModel.GetFontForLanguage((Language)_lng) != Font.ABeeZee)
                {
                    BaseViewModel.CurrentUserViewModel.SetFontForLanguage((Language)_lng, Font.ABeeZee);
                }
            }
            _llUC.Visibility = BaseViewModel.CurrentUserViewModel.GetFontForLanguage((Language)_lng) == Font.Memimas ? ViewStates.Gone : ViewStates.Visible;
        }
        /// <summary>
        /// Rebuilds the sample text for the edited language from its font, the caps flag and the
        /// cached syllable colours. The text is built as HTML font spans, which Html.FromHtml turns
        /// into coloured text.
        /// </summary>
        private void DrawExamle()
        {
            int lang = _lng;
            Typeface tf = _tvExamle.Typeface;
            GetFont(ref tf, lang);
            _tvExamle.Typeface = tf;


            var font = BaseViewModel.CurrentUserViewModel.GetFontForLanguage((Language)_lng);

            // Memimas gets a larger size: 21 × 1.6 = 33.6, truncated to 33sp. Line spacing adds
            // half the size by integer division, 10 or 16 pixels.
            int tSize = 21;
            if (font == Font.Memimas)
            {
                tSize = (int)(tSize * 1.6);
            }
            _tvExamle.SetTextSize(ComplexUnitType.Sp, tSize);
            _tvExamle.SetLineSpacing((int)(tSize/2), 1);
            _tvExamle.Gravity = GravityFlags.Center;
            _tvExamle.HyphenationFrequency = HyphenationFrequency.None;
            _tvExamle.BreakStrategy = BreakStrategy.Simple;
            string t = BaseViewModel.LocalizedString("settingsVM_Sample1", _lng);
            // Memimas is not shown in upper case even when IsCapitalizedText is set, in line with
            // the caps row being hidden for that font.
            var capText = BaseViewModel.CurrentUser.IsCapitalizedText;
            if(BaseViewModel.CurrentUserViewModel.GetFontForLanguage((Language)_lng) == Font.Memimas && BaseViewModel.CurrentUser.IsCapitalizedText)
            {
                capText = false;
            }
            if(capText)
            {
                t = t.ToUpper();
            }
            // Words are split on whitespace and each word on '-', so hyphens in the localized
            // sample mark syllables. "ca-sa" becomes "ca" in Item1's colour and "sa" in Item2's,
            // alternating by piece index, with the hyphens dropped. A black space follows every
            // word.
            string[] s1 = t.Split();
            // With Memimas the text starts with a black non-breaking space entity; other fonts
            // start with an empty string.
            string fres = BaseViewModel.CurrentUserViewModel.GetFontForLanguage((Language)_lng) == Font.Memimas ? GetColoredSpanned("&#160;", "#000000") : "";
            for (int i = 0; i < s1.Length; i++)
            {
                string o1 = s1[i];
                string[] o2 = o1.Split('-');
                for (int j = 0; j < o2.Length; j++)
                {
                    string o3 = o2[j];
                    if (j % 2 == 0)
                    {
                        fres += GetColoredSpanned(o3, _dicSyllables[_lng].Item1);
                    }
                    else
                    {
                        fres += GetColoredSpanned(o3, _dicSyllables[_lng].Item2);
                    }
                }
                fres += GetColoredSpanned(" ", "#000000");
            }
            _tvExamle.SetText(Html.FromHtml(fres), TextView.BufferType.Normal);
        }
        /// <summary>
        /// Wraps text in an HTML font tag with the given colour, for Html.FromHtml in DrawExamle.
        /// </summary>
        string GetColoredSpanned(string text, string color)
        {
            String a = "<font color=" + color + ">" + text + "</font>";
            return a;
        }
        /// <summary>
        /// Builds an icon segmented control: a rounded strip ll1, aligned to the right edge of the
        /// button row llmain, with one weighted square cell per drawable. Each cell is appended to
        /// lsControls in order. The cell at selIndex gets the white rounded background, one
        /// GradientDrawable shared by whichever cell is selected. When isColorChanged is true,
        /// icons are tinted active or inactive.
        /// </summary>
        RelativeLayout CreateHorizontalTabControl(List<int> buttons, global::Android.Graphics.Color bgColor, bool isColorChanged, global::Android.Graphics.Color activeTextColor, global::Android.Graphics.Color inactiveTextColor, int activeHeight, int inactiveHeight, int selIndex, ref List<View> lsControls, bool bWrapContext = false)
        {
            float cornerRadius = activeHeight / 2;
            int padding = 0;
            int id1 = View.GenerateViewId();
            RelativeLayout relativeLayout = new RelativeLayout(this);

            LinearLayout ll1 = new LinearLayout(this);
            RelativeLayout.LayoutParams trail_hor_param = new RelativeLayout.LayoutParams(LP.MM) { Height = activeHeight };
            trail_hor_param.AddRule(LayoutRules.CenterVertical);
            trail_hor_param.AddRule(LayoutRules.AlignRight, id1);
            relativeLayout.AddView(ll1, trail_hor_param);

            LinearLayout llmain = new LinearLayout(this) { Id = id1, Orientation = Orientation.Horizontal };
            // WeightSum equals the button count, so each weight-1 cell gets an equal share of the
            // row.
            llmain.WeightSum = buttons.Count;
            llmain.SetGravity(GravityFlags.Center);
            relativeLayout.AddView(llmain, new RelativeLayout.LayoutParams(bWrapContext ? LP.WM : LP.MM) { Height = activeHeight });

            GradientDrawable gd = new GradientDrawable();
            gd.SetColor(bgColor);
            gd.SetCornerRadius(cornerRadius);
            ll1.Background = gd;

            GradientDrawable gdBS = new GradientDrawable();
            gdBS.SetColor(Color.White);
            gdBS.SetCornerRadius(cornerRadius);

            for (int i = 0; i < buttons.Count; i++)
            {
                LinearLayout fc1 = new LinearLayout(this);
                fc1.Elevation = (float)(3 * dp);
                fc1.SetGravity(GravityFlags.Center);
                ImageView fc2 = new ImageView(this);
                fc1.AddView(fc2, new LinearLayout.LayoutParams(inactiveHeight, inactiveHeight) { Gravity = GravityFlags.Center });
                fc2.SetScaleType(ImageView.ScaleType.CenterInside);

                lsControls.Add(fc1);
                fc2.SetImageResource(buttons[i]);

                if (i == selIndex)
                {
                    if (isColorChanged)
                    {
                        fc2.SetColorFilter(activeTextColor);
                    }
                    fc1.Background = gdBS;
                }
                else
                {
                    if (isColorChanged)
                    {
                        fc2.SetColorFilter(inactiveTextColor);
                    }
                    fc1.SetBackgroundColor(global::Android.Graphics.Color.Transparent);
                }
                var act1p1 = new LinearLayout.LayoutParams(activeHeight, activeHeight);
                act1p1.Weight = 1;
                if (i == selIndex)
                {
                    act1p1.Height = activeHeight;
                }
                else
                {
                    act1p1.Height = activeHeight;
                }
                llmain.AddView(fc1, act1p1);

                // This restyle handler is subscribed before any handler OnCreate adds, so it runs
                // first on a click or CallOnClick. It finds the clicked cell's position,
                // defaulting to 0, and restyles every cell. The casts hold because llmain only
                // ever receives LinearLayout cells whose first child is the ImageView.
                fc1.Click += delegate (object s, EventArgs e)
                {
                    int ind = 0;
                    for (int k = 0; k < llmain.ChildCount; k++)
                    {
                        View child = llmain.GetChildAt(k);
                        if (child == s)
                        {
                            ind = k;
                            break;
                        }
                    }
                    for (int j = 0; j < llmain.ChildCount; j++)
                    {
                        global::Android.Widget.LinearLayout l1 = (global::Android.Widget.LinearLayout)llmain.GetChildAt(j);
                        ImageView view = (ImageView)l1.GetChildAt(0);
                        if (j == ind)
                        {
                            if (isColorChanged)
                            {
                                view.SetColorFilter(activeTextColor);
                            }
                            l1.Background = gdBS;
                        }
                        else
                        {
                            if (isColorChanged)
                            {
                                view.SetColorFilter(inactiveTextColor);
                            }
                            l1.SetBackgroundColor(global::Android.Graphics.Color.Transparent);
                        }

                        var act1p2 = new LinearLayout.LayoutParams(activeHeight, activeHeight);
                        act1p2.Weight = 1;
                        if (j == ind)
                        {
                            act1p2.Height = activeHeight;
                        }
                        else
                        {
                            act1p2.Height = activeHeight;
                        }
                        l1.LayoutParameters = act1p2;
                    }
                };
            }
            return relativeLayout;
        }
        /// <summary>
        /// Text version of the control, used for the language tabs. The strip is translucent white
        /// (alpha 50) with a fixed 20dp radius, and each tab is a TextView 1.5 times activeHeight
        /// wide. The selected tab is activeHeight tall and the rest inactiveHeight. With
        /// activeHeight 105 pixels, each tab is 157 pixels wide.
        /// </summary>
        RelativeLayout CreateHorizontalTabControl(List<string> buttons, global::Android.Graphics.Color activeTextColor, global::Android.Graphics.Color inactiveTextColor, int activeHeight, int inactiveHeight, int selIndex, ref List<View> lsControls, bool bWrapContext = false)
        {
            float cornerRadius = (float)(20 * dp);
            byte opacity = 50;
            int padding = 0;
            int id1 = View.GenerateViewId();
            RelativeLayout relativeLayout = new RelativeLayout(this);

            LinearLayout ll1 = new LinearLayout(this);
            RelativeLayout.LayoutParams trail_hor_param = new RelativeLayout.LayoutParams(LP.MM) { Height = inactiveHeight };
            trail_hor_param.AddRule(LayoutRules.CenterVertical);
            trail_hor_param.AddRule(LayoutRules.AlignRight, id1);
            relativeLayout.AddView(ll1, trail_hor_param);

            LinearLayout llmain = new LinearLayout(this) { Id = id1, Orientation = Orientation.Horizontal };
            llmain.WeightSum = buttons.Count;
            llmain.SetGravity(GravityFlags.Center);
            relativeLayout.AddView(llmain, new RelativeLayout.LayoutParams(bWrapContext ? LP.WM : LP.MM) { Height = activeHeight });

            GradientDrawable gd = new GradientDrawable();
            global::Android.Graphics.Color llm = global::Android.Graphics.Color.White;
            llm.A = opacity;
            gd.SetColor(llm);
            gd.SetCornerRadius(cornerRadius);
            ll1.Background = gd;

            GradientDrawable gdBS = new GradientDrawable();
            gdBS.SetColor(Color.White);
            gdBS.SetCornerRadius(cornerRadius);

            for (int i = 0; i < buttons.Count; i++)
            {
                TextView fc1 = new TextView(this);
                lsControls.Add(fc1);
                fc1.Text = buttons[i];
                if (i == selIndex)
                {
                    fc1.Background = gdBS;
                }
                else
                {
                    fc1.SetBackgroundColor(Color.Transparent);
                }
                fc1.Typeface = Typeface.CreateFromAsset(Assets, Settings.InstructionsFont);
                fc1.SetAllCaps(false);
                if (i == selIndex)
                {
                    fc1.SetTextColor(activeTextColor.SetAlpha(100));
                }
                else
                {
                    fc1.SetTextColor(inactiveTextColor.SetAlpha(100));
                }
                fc1.SetPadding(0, 0, 0, 0);
                fc1.SetMinHeight(0);
                fc1.SetMinWidth(0);
                fc1.SetTextSize(ComplexUnitType.Sp, 14);
                fc1.Gravity = GravityFlags.Center;
                var act1p1 = new LinearLayout.LayoutParams(LP.WW);
                act1p1.Weight = 1;
                act1p1.Gravity = GravityFlags.Center;
                if (i == selIndex)
                {
                    act1p1.Height = activeHeight;
                }
                else
                {
                    act1p1.Height = inactiveHeight;
                }
                act1p1.Width = (int)(activeHeight * 1.5);
                llmain.AddView(fc1, act1p1);

                fc1.Click += delegate (object s, EventArgs e)
                {
                    int ind = 0;
                    for (int k = 0; k < llmain.ChildCount; k++)
                    {
                        View child = llmain.GetChildAt(k);
                        if (child == s)
                        {
                            ind = k;
                            break;
                        }
                    }

                    // Counts visible tabs so WeightSum equals the number shown. It starts at -1
                    // and adds one per visible tab, so 4 tabs with 2 hidden leave visCounts at 1
                    // and WeightSum at 2.
                    int visCounts = -1;
                    for (int j = 0; j < llmain.ChildCount; j++)
                    {
                        TextView l1 = (TextView)llmain.GetChildAt(j);
                        if (l1.Visibility == ViewStates.Visible)
                        {
                            visCounts++;
                        }
                        if (j == ind)
                        {
                            l1.SetTextColor(activeTextColor);
                        }
                        else
                        {
                            l1.SetTextColor(inactiveTextColor);

                        }
                        if (j == ind)
                        {
                            l1.Background = gdBS;
                        }
                        else
                        {
                            l1.SetBackgroundColor(Color.Transparent);
                        }
                        var act1p2 = new LinearLayout.LayoutParams(LP.WW);
                        act1p2.Weight = 1;
                        if (j == ind)
                        {
                            act1p2.Height = activeHeight;
                        }
                        else
                        {
                            act1p2.Height = inactiveHeight;
                        }
                        act1p2.Width = (int)(activeHeight * 1.5);
                        l1.LayoutParameters = act1p2;
                    }
                    llmain.WeightSum = visCounts + 1;
                };
            }
            return relativeLayout;
        }
        /// <summary>
        /// Resolves the edited language's font to an asset under Fonts/. Memimas uses one face, or
        /// another face when lng is 2; OpenDyslexic uses its own; ABeeZee and any other value use
        /// the ABeeZee face. Only Memimas for language 2 loads a .ttf file; every other case loads
        /// .otf. The font is also stored in _f.
        /// </summary>
        void GetFont(ref Typeface tf, int lng)
        {
            _f = BaseViewModel.CurrentUserViewModel.GetFontForLanguage((Language)lng);
            string tfPath = "ABeeZee-Regular";
            if (_f == Font.Memimas)
            {
                tfPath = "MemimasPro-MediumItalic";
                if (lng == 2)
                {
                    tfPath = "Bienchen_SAS_OpenType";
                }
            }
            else if (_f == Font.ABeeZee)
            {
                tfPath = "ABeeZee-Regular";
            }
            else if (_f == Font.OpenDyslexic)
            {
                tfPath = "OpenDyslexic-Regular";
            }
            else
            {
                tfPath = "ABeeZee-Regular";
            }
            string ext = (_f == Font.Memimas && (int)lng == 2) ? "ttf" : "otf";
            tf = Typeface.CreateFromAsset(Assets, string.Format("Fonts/{0}.{1}", tfPath, ext));
        }
		/// <summary>
		/// Overrides from BaseActivity, kept symmetric with UnregisterEvents so each attach of the
		/// home handler has a matching detach. _btnHome is created in OnCreate, so both need
		/// OnCreate to have run first.
		/// </summary>
		protected override void RegisterEvents()
        {
            _btnHome.Click += BtnHome_Click;
        }

        protected override void UnregisterEvents()
        {
            _btnHome.Click -= BtnHome_Click;
        }

        /// <summary>
        /// The home button behaves like the back button and closes this screen.
        /// </summary>
        void BtnHome_Click(object sender, EventArgs e)
        {
            OnBackPressed();
        }
        /// <summary>
        /// Request code 1 is the logout confirmation and 3 the deletion confirmation. Each action
        /// runs only on Result.Ok and then returns to the login screen; any other result leaves the
        /// user here.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (requestCode == 1 && resultCode == Result.Ok)
            {
                _viewModel.Logout();
                GoToBaseScreen();
            }
            if (requestCode == 3 && resultCode == Result.Ok)
            {
                _viewModel.DeleteFamilyAccount();
                GoToBaseScreen();
            }
        }

        /// <summary>
        /// If a LoginView is already in the task, ClearTop removes the activities above it, this
        /// one included; otherwise a new LoginView is started on top.
        /// </summary>
        void GoToBaseScreen()
        {
            Intent intent_settings = new Intent(this, typeof(SignIn.LoginView));
            intent_settings.SetFlags(ActivityFlags.ClearTop);
            StartActivity(intent_settings);
        }
        /// <summary>
        /// Saves the log, then only when IsCrashLog is set does more work on a background task.
        /// That task records the user's display name and email as a verbose log line, waits for the
        /// log writer's queue to drain, copies the collected log into CrashLog and sends it.
        /// </summary>
        private void SendLog()
        {
            BaseViewModel.SaveLog();

            if (BaseViewModel.IsCrashLog)
            {
                System.Threading.Tasks.Task.Run(() =>
                {
                    BaseViewModel.LogMessage("belveDexUser: " + BaseViewModel.CurrentUser.DisplayName + "  email: " + BaseViewModel.CurrentUser.Email, Common.LogVerbosity.Verbose);
                    // Waits in 100ms steps while messages are still queued, at most 100 steps, so
                    // about 10 seconds. After that the log is read even if the queue is not yet
                    // empty.
                    for (int i = 0; LogWriter.ActiveLog.LogQueue.Count > 0 && i < 100; i++)
                    {
                        System.Threading.Thread.Sleep(100);
                    }
                    BaseViewModel.CrashLog.Text = LogWriter.GetLog();

                    BaseViewModel.SendLog();
                });

            }
        }

        /// <summary>
        /// Opens the platform email composer through Xamarin.Essentials Email.ComposeAsync, with
        /// the current log as a plain-text body. If composing throws, an alert shows the exception
        /// message.
        /// </summary>
        private async void SendEmail()
        {
            try
            {
                EmailMessage message = new EmailMessage
                {
                    Subject = "LogFile",
                    Body = LogWriter.GetLog(),
                    To = new System.Collections.Generic.List<string>() { "developer@mail.example" },
                    BodyFormat = EmailBodyFormat.PlainText
                };
                await Email.ComposeAsync(message);
            }
            catch (Exception fbsEx)
            {
                // The alert is skipped while the activity is finishing, so no dialog is attached
                // to a screen that is closing.
                if (!IsFinishing)
                {
                    AlertDialog alert1 = new AlertDialog.Builder(this).Create();
                    alert1.SetButton("OK", delegate
                    {

                    });
                    alert1.SetTitle("No Email Account Configured.");
                    alert1.SetMessage(fbsEx.Message);
                    alert1.Show();
                }
            }
        }
    }
}
