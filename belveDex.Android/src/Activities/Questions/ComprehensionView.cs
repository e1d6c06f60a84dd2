/*
 * Builds a landscape screen that shows the whole text of the current book for comprehension
 * questions: a back button, the book owner's cell when someone else owns the book, the questions
 * title, and a scrollable panel of text. OnCreate sizes everything from the shorter screen side
 * and picks the typeface through SetFont before asking GetBookText for the text. GetBookText pulls
 * every page through GetWords, flattens the words into one string, and uses StartsWithNewline and
 * EndsWithNewline to turn newline markers into line breaks. All book data comes from the shared
 * BaseViewModel.CurrentBookVM.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Common;
using Common.Enums;
using belveDex.Android.Extensions;
using belveDex.Android.UIHelpers;
using belveDex.Android.Activities.SignIn;
using ViewModel;
using Android.Text.Method;

namespace belveDex.Android.Activities.Questions
{
    [Activity(Label = "ComprehensionView", ScreenOrientation = ScreenOrientation.SensorLandscape)]
    public class ComprehensionView : BaseActivity
    {
        TextView _lblTitle;
        Typeface _tf;
        Dp dp;
        Font _f;
        /// <summary>
        /// Reads and writes the questions view model held by the current book. The getter
        /// dereferences CurrentBookVM, so callers check it for null first, as OnCreate does before
        /// it reads the title.
        /// </summary>
        static ViewModel.QuestionsViewModel _questionsVM
        {
            get
            {
                return BaseViewModel.CurrentBookVM.CurrentQuestionsVM;
            }
            set
            {
                BaseViewModel.CurrentBookVM.CurrentQuestionsVM = value;
            }
        }
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            dp = new Dp(this.ApplicationContext, 1.0f);
            // Every size below is a fraction of the shorter screen side. On a 1080 by 1920 screen
            // this gives a margin of 27, a header height of 108 and a vertical margin of 54
            // pixels.
            var _margin = Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels) / 40;

            var _headerHeight = Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels) / 10;
            var _vMargin = Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels) / 20;

            var mainLayout = new RelativeLayout(this);
            mainLayout.SetGravity(GravityFlags.CenterHorizontal);

            ImageView imgBG = new ImageView(this);
            imgBG.SetScaleType(ImageView.ScaleType.CenterCrop);
            imgBG.SetImageResource(Resource.Mipmap.splash_background);
            mainLayout.AddView(imgBG, LP.MM);

            ImageView imgBack = new ImageView(this);
            imgBack.SetScaleType(ImageView.ScaleType.CenterInside);
            imgBack.SetImageResource(Resource.Mipmap.nav_previous_white);
            imgBack.SetPadding((int)(2 * dp), (int)(2 * dp), (int)(2 * dp), (int)(2 * dp));
            imgBack.Click += (s, e) =>
            {
                OnBackPressed();
            };
            var imgBackWidth = Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels) / 10;
            RelativeLayout.LayoutParams laybackbtnLayout = new RelativeLayout.LayoutParams(imgBackWidth, imgBackWidth);
            laybackbtnLayout.TopMargin = 0;
            laybackbtnLayout.LeftMargin = 0;
            mainLayout.AddView(imgBack, laybackbtnLayout);

            // The owner's cell is shown only when the book belongs to someone other than the
            // signed-in user, and only when a current book view model is set.
            if (BaseViewModel.CurrentBookVM != null && BaseViewModel.CurrentBookVM.BookOwner.ID != BaseViewModel.CurrentUser.ID)
            {
                var cell = new UserCell(this, BaseViewModel.CurrentBookVM.BookOwner);
                // The height is a fourteenth of the shorter side, divided by dp cast to int.
                // Math.Max keeps the divisor at least 1, so a dp below 1 cannot cause a division
                // by zero.
                cell.CellHeight = Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels) / 14 / Math.Max(1, (int)dp);
                cell.BGColor = Color.Transparent;
                cell.ForBookList = true;
                cell.TxtColor = Resource.Color.user_cell_text.ToColor(this);
                cell.AvatarBorderColor = Resource.Color.user_cell_accent.ToColor(this);
                cell.ShowArrow = false;
                cell.SingleControl = true;
                cell.NewDesign = true;
                cell.Initialize();
                cell.SetGravity(GravityFlags.CenterVertical);
                RelativeLayout.LayoutParams lpU = new RelativeLayout.LayoutParams(LP.WW);
                // The left margin equals the header height, which is also the back button's width,
                // so the cell starts just right of the back button.
                lpU.LeftMargin = _headerHeight;
                lpU.TopMargin = _margin / 2;
                lpU.AddRule(LayoutRules.AlignParentTop);
                lpU.AddRule(LayoutRules.AlignParentLeft);
                mainLayout.AddView(cell, lpU);
            }
            // SetFont must run before the text size is chosen, because it sets _f, which the size
            // choice reads.
            SetFont(ref _tf);
            _lblTitle = new TextView(this);
            _lblTitle.Typeface = Typeface.CreateFromAsset(Assets, Settings.InstructionsFont);
            if (BaseViewModel.CurrentBookVM != null)
            {
                _lblTitle.Text = _questionsVM.Title.Normalize();
            }
            _lblTitle.SetTextColor(Color.White);
            _lblTitle.Gravity = GravityFlags.CenterHorizontal | GravityFlags.CenterVertical;
            _lblTitle.SetTextSize(ComplexUnitType.Px, _vMargin);
            RelativeLayout.LayoutParams titleLayout = new RelativeLayout.LayoutParams(LP.WW);
            titleLayout.AddRule(LayoutRules.CenterHorizontal);
            titleLayout.AddRule(LayoutRules.AlignParentTop);
            titleLayout.TopMargin = _margin;
            mainLayout.AddView(_lblTitle, titleLayout);


            // This is the top and bottom inset of the text panel: 27 * 3 + 54 = 135 pixels on a
            // 1080-pixel short side, which keeps the panel below the title.
            var _bookMargin = _margin * 3 + _vMargin;

            var layoutbase = new LinearLayout(this);
            layoutbase.Orientation = Orientation.Vertical;
            layoutbase.Elevation = 3 * dp;
            layoutbase.SetGravity(GravityFlags.Center);


            mainLayout.AddView(layoutbase, new RelativeLayout.LayoutParams(LP.MM)
            {
                LeftMargin = _headerHeight,
                RightMargin = _headerHeight,
                TopMargin = _bookMargin,
                BottomMargin = _bookMargin,
            });

            ScrollView wordsScroller = new ScrollView(this);
            TextView txtWord = new TextView(this);

            // The font size is a twentieth of the height left between the panel insets: (1080 -
            // 270) / 20 = 40 pixels with integer division. The next check raises small results to
            // 14 * dp.
            int _fsize = (Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels) - (_bookMargin * 2)) / 20;
            if (_fsize < (int)(14 * dp)) _fsize = (int)(14 * dp);

            txtWord.SetTextSize(ComplexUnitType.Px, (float)(_f == Font.GDL_Verwoerd_UB_Font__includes_math_symbols_ ? _fsize * 2 : _fsize));
            // Adds half the font size as extra space between lines, which is 20 pixels for a
            // 40-pixel font.
            txtWord.SetLineSpacing(_fsize / 2, 1.0f);

            var normal = false;
            // Through the ref flag, GetBookText reports whether any page holds more than 100
            // characters. Only then is the text left with default gravity; otherwise the short
            // pages are centred in the panel.
            txtWord.Text = GetBookText(ref normal);

            if (!normal) txtWord.Gravity = GravityFlags.CenterHorizontal | GravityFlags.CenterVertical;
            wordsScroller.AddView(txtWord);
            layoutbase.AddView(wordsScroller, LP.MM);
            txtWord.Typeface = _tf;
            txtWord.SetTextColor(Color.White);
            SetContentView(mainLayout, LP.MM);
        }
        /// <summary>
        /// Returns one inner list of words and formats per page, for pages numbered from 1 up to
        /// CurrentBookNoOfPages. With no current book it returns an empty list, and GetBookText
        /// then yields an empty string.
        /// </summary>
        List<List<IWord>> GetWords()
        {
            List<List<IWord>> words = new List<List<IWord>>();
            if (BaseViewModel.CurrentBookVM != null)
            {
                var pageMax = BaseViewModel.CurrentBookVM.CurrentBookNoOfPages;
                for (var p = 1; p <= pageMax; p++)
                {
                    words.Add(BaseViewModel.CurrentBookVM.WordsAndFormatForPage(p));
                }
            }
            return words;
        }
        /// <summary>
        /// Returns true when a spelling opens with a real newline character or with the
        /// two-character text backslash-n; ToLower lets backslash-N count as well. Each check needs
        /// at least one character after the marker, so "\nHello" returns true but a spelling made
        /// of nothing but the marker returns false.
        /// </summary>
        bool StartsWithNewline(string word)
        {
            if (word.Length > 1)
            {
                var sub = word.Substring(0, 1).ToLower();
                if (sub == "\n")
                {
                    return true;
                }
            }
            if (word.Length > 2)
            {
                var sub2 = word.Substring(0, 2).ToLower();
                if (sub2 == "\\n")
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Does the same checks at the end of a spelling: "Hello" followed by backslash-n returns
        /// true, while a spelling that is only the marker returns false.
        /// </summary>
        bool EndsWithNewline(string word)
        {

            if ((word.Length > 1) && (word.Substring(word.Length - 1, 1).ToLower() == "\n"))
            {
                return true;
            }
            if ((word.Length > 2) && (word.Substring(word.Length - 2, 2).ToLower() == "\\n"))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// For each word, removes the newline markers from both the spelling and its extra format,
        /// joins and normalizes the two, and adds a CRLF before or after the word when the original
        /// spelling started or ended with a marker. Words are joined with no separator, so any
        /// spacing must already be in the spelling or extra format. Each page ends with two CRLFs,
        /// which leaves a blank line between pages.
        /// </summary>
        string GetBookText(ref bool bBigPages)
        {
            var allWords = GetWords();
            var bookText = "";
            bBigPages = false;
            for (var i = 0; i < allWords.Count; i++)
            {
                var words = allWords[i];
                var pageText = "";
                for (var w = 0; w < words.Count; w++)
                {
                    var word = words[w] as IWord;
                    var txt = word.Spelling.Replace("\\n", "").Replace("\n", "");
                    txt = txt.Replace("\\N", "");
                    var extra = word.ExtraFormat.Replace("\\n", "").Replace("\n", "");
                    extra = extra.Replace("\\N", "");
                    var fword = txt + extra;
                    fword = fword.Normalize();
                    if (StartsWithNewline(word.Spelling))
                    {
                        bookText += "\r\n";
                    }
                    bookText += (fword);
                    pageText += (fword);
                    if (EndsWithNewline(word.Spelling))
                    {
                        bookText += "\r\n";
                    }

                }
                bookText += "\r\n";
                bookText += "\r\n";
                // Any single page longer than 100 characters, counted after the markers are
                // removed, sets the flag. Nothing in the loop clears it again.
                if (pageText.Length > 100)
                {
                    bBigPages = true;
                }
            }
            return bookText;
        }
        /// <summary>
        /// Sets _f to ABeeZee, maps _f to a font family name, and loads that font from the Fonts
        /// asset folder into tf.
        /// </summary>
        void SetFont(ref Typeface tf)
        {
            _f = Font.ABeeZee;
            var fontFamilyName = "ABeeZee-Regular";
            if (_f == Font.GDL_Verwoerd_UB_Font__includes_math_symbols_)
            {
                fontFamilyName = "MemimasPro-MediumItalic";
                if (BaseViewModel.CurrentBookVM.Language == Language.Afrikaans)
                {
                    fontFamilyName = "Bienchen_SAS_OpenType";
                }
            }
            else if (_f == Font.ABeeZee)
            {
            
                fontFamilyName = "ABeeZee-Regular";
              
                
            }
            else if (_f == Font.OpenDyslexic)
            {

                fontFamilyName = "OpenDyslexic-Regular";
              

            }
            else
            {
                fontFamilyName = "ABeeZee-Regular";
            }
            // Only the Afrikaans variant of that font is loaded as a .ttf asset. Every other name
            // is loaded as .otf, so ABeeZee resolves to Fonts/ABeeZee-Regular.otf.
            string extention = (_f == Font.GDL_Verwoerd_UB_Font__includes_math_symbols_ && BaseViewModel.CurrentBookVM.Language == Language.Afrikaans) ? "ttf" : "otf";
            tf = Typeface.CreateFromAsset(Assets, @"Fonts/" + fontFamilyName + "." + extention);
        }
    }
}
