/*
 * Builds one row of a writings list as a TableRow: a rounded translucent bar showing a book cover,
 * title, language and level, last-record date and hour, completed page count, and a tick for
 * submitted books. The book properties, _rmd and CellHeight must be set before Initialize, which
 * reads them once and builds all child views in a single pass. Most sizes are CellHeight or a
 * fraction of it multiplied by dp. CreateAwardButton separately returns a round icon button with a
 * number badge, and ShowAwards swaps the visibility of two award layouts. Event hooks run on
 * window attach and detach.
 */
using Android.Content;
using Android.Widget;
using Android.Views;
using belveDex.Android.Extensions;
using Android.Graphics;
using Android.Graphics.Drawables;
using belveDex.Android.UIHelpers;
using Common;
using Android.Text;
using Orientation = Android.Widget.Orientation;
using Common.Enums;
using AView = Android.Views.View;
using ViewModel;
using Model;
using System;

namespace belveDex.Android.Activities.AccountManagement.Controls
{
  
    /// <summary>
    /// Extends TableRow, and its only child is the container built in Initialize, whose height and
    /// margins are set through the row's layout parameters.
    /// </summary>
    public sealed class WritingCell : TableRow, IBaseView
    {
        /// <summary>
        /// Created once in the constructor; most pixel sizes below are CellHeight, or a fraction of
        /// it, multiplied by this value.
        /// </summary>
        private belveDex.Android.UIHelpers.Dp dp;
        private LinearLayout _layout;
        public WritingsView _rv;
        public IBelvedexUser _user;
        public BookChoiceViewModel _vm;
        /// <summary>
        /// Initialize reads BookStatus from this record, so it must be assigned before Initialize
        /// runs.
        /// </summary>
        public CreativeBook _rmd;
        private LinearLayout _llAvards;
        private LinearLayout _btnCrowBase;
        /// <summary>
        /// These values are copied into the text views once by Initialize; setting them later does
        /// not update the row.
        /// </summary>
        public string BookTitle { get; set; }
        public int BookLevel { get; set; }
        public string BookLanguage { get; set; }
        public int Percent { get; set; }
        public int PageCount { get; set; }
        public int PagesComplete { get; set; }
        public DateTime LastRecordDateTime { get; set; }
        /// <summary>
        /// Base size unit: with the default 40, CellHeight / 4 is 10 by integer division, so the
        /// cover is 30 square before scaling. It is read whenever Initialize, SetInitialBG or
        /// CreateAwardButton runs.
        /// </summary>
        public int CellHeight = 40;

        public WritingCell(Context context) : base(context)
        {
            dp = new Dp(context, 1);
        }

        public void Initialize()
        {
            //Outer Layout
            RelativeLayout container = new RelativeLayout(Context);
            _layout = new LinearLayout(Context);
            container.AddView(_layout, new RelativeLayout.LayoutParams(LP.MM));

            _layout.SetVerticalGravity(GravityFlags.Center);

            // SetInitialBG sets _layout.Background, so it has to run after _layout is created
            // above.
            SetInitialBG();

            ImageView bookCover = new ImageView(Context);
            bookCover.SetScaleType(ImageView.ScaleType.FitCenter);
            bookCover.SetImageResource(Resource.Drawable.cover_bg);
            // The cover is (CellHeight - CellHeight / 4) multiplied by dp on each side, 30 for the
            // default 40, with a left margin of 10 before scaling.
            _layout.AddView(bookCover, new LinearLayout.LayoutParams(LP.WW) { Width = (int)((CellHeight - (CellHeight / 4)) * dp), Height = (int)((CellHeight - (CellHeight / 4)) * dp), LeftMargin = (int)((CellHeight / 4) * dp), Gravity = GravityFlags.Center });

            //Layout2
            LinearLayout layout2 = new LinearLayout(Context);
            layout2.Orientation = Orientation.Vertical;

            TextView txtBookTitle = new TextView(Context);
            txtBookTitle.Typeface = Typeface.CreateFromAsset(Context.Assets, Settings.InstructionsFont);
            // The title, hour and page count use CellHeight / 2.34, about 17.1 for the default 40,
            // while the smaller captions use CellHeight / 4, that is 10.
            txtBookTitle.SetTextSize(global::Android.Util.ComplexUnitType.Px, CellHeight / 2.34f * dp);
            txtBookTitle.SetTextColor(Color.White);
            txtBookTitle.Text = BookTitle;
            txtBookTitle.SetMaxLines(1);
            txtBookTitle.SetLines(1);
            txtBookTitle.SetSingleLine();
            txtBookTitle.Ellipsize = TextUtils.TruncateAt.End;
            layout2.AddView(txtBookTitle, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Top });

            TextView txtLevelAndLanguage = new TextView(Context);
            txtLevelAndLanguage.Typeface = Typeface.CreateFromAsset(Context.Assets, Settings.InstructionsFont);
            txtLevelAndLanguage.SetTextSize(global::Android.Util.ComplexUnitType.Px, CellHeight / 4 * dp);
            txtLevelAndLanguage.SetTextColor(Color.White);
            // The localized level word is joined into the format string itself; for "english" and
            // level 3 this gives "English, " then the level word then " 3". A null or empty
            // language gives an empty first part.
            txtLevelAndLanguage.Text = string.Format("{0}, " + BaseViewModel.LocalizedString("level") + " {1}", UppercaseFirst(BookLanguage), BookLevel);
            layout2.AddView(txtLevelAndLanguage, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Bottom });

            // Weight 1 gives this column the leftover width, pushing the date, pages and icon
            // columns to the right end; a long title is cut with an ellipsis.
            _layout.AddView(layout2, new LinearLayout.LayoutParams(LP.WW) { LeftMargin = (int)((CellHeight / 4) * dp), Weight = 1 });

            LinearLayout layout3 = new LinearLayout(Context);
            layout3.Orientation = Orientation.Vertical;

            TextView txtDate = new TextView(Context);
            txtDate.Typeface = Typeface.CreateFromAsset(Context.Assets, Settings.InstructionsFont);
            txtDate.SetTextSize(global::Android.Util.ComplexUnitType.Px, CellHeight / 4 * dp);
            txtDate.SetTextColor(Color.White);
            // Compares formatted day strings, so time of day is ignored. The stored time is taken
            // as UTC and compared by local day, like the hour below.
            string dateStr = DateTime.SpecifyKind(LastRecordDateTime, DateTimeKind.Utc).ToLocalTime().ToString("dd MMM, yyyy", BaseViewModel.CurrentCulture);
            // Today and yesterday are replaced by localized words; any other day, future days
            // included, shows the formatted dd MMM, yyyy string itself.
            txtDate.Text = dateStr.Equals(DateTime.Now.ToString("dd MMM, yyyy", BaseViewModel.CurrentCulture)) ? BaseViewModel.LocalizedString("userVM_Today") : dateStr.Equals(DateTime.Now.AddDays(-1).ToString("dd MMM, yyyy", BaseViewModel.CurrentCulture)) ? BaseViewModel.LocalizedString("userVM_Yesterday") : dateStr;
            layout3.AddView(txtDate, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Right | GravityFlags.Top });

            TextView txtHour = new TextView(Context);
            txtHour.Typeface = Typeface.CreateFromAsset(Context.Assets, Settings.InstructionsFont);
            txtHour.SetTextSize(global::Android.Util.ComplexUnitType.Px, CellHeight / 2.34f * dp);
            txtHour.SetTextColor(Color.White);
            var utcTime = DateTime.SpecifyKind(LastRecordDateTime, DateTimeKind.Utc);
            var localTime = utcTime.ToLocalTime();
            // HH gives 24-hour time, and with no culture passed the thread's current culture
            // formats it.
            txtHour.Text = localTime.ToString("HH:mm");
            layout3.AddView(txtHour, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Right | GravityFlags.Bottom });

            _layout.AddView(layout3, new LinearLayout.LayoutParams(LP.WW) { LeftMargin = CellHeight / 4, RightMargin = CellHeight / 4 });

            LinearLayout layout4 = new LinearLayout(Context);
            layout4.Orientation = Orientation.Vertical;

            TextView txtPages = new TextView(Context);
            txtPages.Typeface = Typeface.CreateFromAsset(Context.Assets, Settings.InstructionsFont);
            txtPages.SetTextSize(global::Android.Util.ComplexUnitType.Px, (CellHeight / 4) * dp);
            txtPages.SetTextColor(Color.White);
            txtPages.Text = BaseViewModel.LocalizedString("userVM_Pages");
            layout4.AddView(txtPages, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Right | GravityFlags.Top });

            TextView txtPagesProgress = new TextView(Context);
            txtPagesProgress.Typeface = Typeface.CreateFromAsset(Context.Assets, Settings.InstructionsFont);
            txtPagesProgress.SetTextSize(global::Android.Util.ComplexUnitType.Px, CellHeight / 2.34f * dp);
            txtPagesProgress.SetTextColor(Color.White);
            // Only the completed page count is shown; the caption above supplies the label.
            txtPagesProgress.Text = $"{PagesComplete}";
            layout4.AddView(txtPagesProgress, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Right | GravityFlags.Bottom });

            _layout.AddView(layout4, new LinearLayout.LayoutParams(LP.WW) { LeftMargin = CellHeight / 4, RightMargin = CellHeight / 4 });

            ImageView imgAwards = new ImageView(Context);
            // Invisible, unlike Gone, keeps the view's width in the layout, so this empty slot
            // still reserves space and the columns keep their place.
            imgAwards.Visibility = ViewStates.Invisible;
            _layout.AddView(imgAwards, new LinearLayout.LayoutParams(LP.WW) { Width = (int)((CellHeight - (CellHeight / 4)) * dp), RightMargin = (int)((CellHeight / 4) * dp), Gravity = GravityFlags.Center });

            ImageView _imgSubmit = new ImageView(Context);
            _imgSubmit.SetScaleType(ImageView.ScaleType.CenterInside);
            // The tick is drawn only for submitted books; other books get an empty view of the
            // same width so the row does not shift.
            if ((_rmd.BookStatus == BookStatus.Submitted))
            {
                _imgSubmit.SetImageResource(Resource.Drawable.ic_tick);
            }
            _layout.AddView(_imgSubmit, new LinearLayout.LayoutParams(LP.WW) { Width = (int)((CellHeight - (CellHeight / 4)) * dp), RightMargin = (int)((CellHeight / 4) * dp), Gravity = GravityFlags.Center });

            // Users other than parents never see the tick, but the slot stays Invisible rather
            // than Gone and still takes its space.
            if (BaseViewModel.CurrentUser.UserEnumType != UserType.Parent)
            {
                _imgSubmit.Visibility = ViewStates.Invisible;

            }
            AddView(container);

            // AddView without parameters gives the container the row's default layout parameters,
            // so they can be read and adjusted only after that call; the cast uses TableRow's
            // nested LayoutParams.
            var layoutParam = (LayoutParams)container.LayoutParameters;
            // The bar height is CellHeight multiplied by dp, with a margin of 3 before scaling on
            // every side.
            layoutParam.Height = (int)(CellHeight * dp);
            layoutParam.LeftMargin = (int)(3 * dp);
            layoutParam.RightMargin = (int)(3 * dp);
            layoutParam.TopMargin = (int)(3 * dp);
            layoutParam.BottomMargin = (int)(3 * dp);
            container.LayoutParameters = layoutParam;


        }

        /// <summary>
        /// Passing true sets _llAvards to Visible and _btnCrowBase to Invisible, and false does the
        /// reverse; both keep their space in the layout.
        /// </summary>
        public void ShowAwards(bool isShow)
        {
            _llAvards.Visibility = isShow ? ViewStates.Visible : ViewStates.Invisible;
            _btnCrowBase.Visibility = isShow ? ViewStates.Invisible : ViewStates.Visible;
        }

        /// <summary>
        /// Returns a standalone icon button that is not added to the row. isSelected picks one of
        /// two backgrounds, isCollapsed and isDisabled change only their strokes and fill, and
        /// showNumber only hides the badge, which is always created.
        /// </summary>
        public LinearLayout CreateAwardButton(bool isSelected, bool showNumber, int number, int iconResource, bool isCollapsed = false, bool isDisabled = false)
        {
            var brandColor = global::Android.Graphics.Color.ParseColor("#7C98FF");

            LinearLayout layout = new LinearLayout(Context);
            layout.SetGravity(GravityFlags.Center);

            GradientDrawable backgroundDrawable = new GradientDrawable();
            // Disabled buttons get white passed through SetAlpha with 50 instead of plain white.
            backgroundDrawable.SetColor(isDisabled ? Color.White.SetAlpha(50) : Color.White);
            backgroundDrawable.SetCornerRadius(CellHeight * dp / 2);
            if (isCollapsed)
            {
                // Collapsed buttons get a transparent stroke CellHeight / 4 wide before scaling,
                // so no ring is drawn.
                backgroundDrawable.SetStroke((int)(CellHeight * dp / 4), Color.Transparent);
            }

            GradientDrawable selectedBackgroundDrawable = new GradientDrawable();
            selectedBackgroundDrawable.SetColor(brandColor);
            selectedBackgroundDrawable.SetCornerRadius(CellHeight * dp / 2);
            // Selected buttons have a brand-colored fill with a white ring half as wide as the
            // collapsed stroke, or a transparent ring when collapsed.
            selectedBackgroundDrawable.SetStroke((int)(CellHeight * dp / 4 / 2), isCollapsed ? Color.Transparent : Color.White);

            layout.Background = isSelected ? selectedBackgroundDrawable : backgroundDrawable;

            ImageView image = new ImageView(Context);
            image.SetScaleType(ImageView.ScaleType.FitStart);
            image.SetAdjustViewBounds(true);
            // The icon tint is the reverse of the background: white on the brand fill, brand color
            // on the white fill.
            image.SetColorFilter(isSelected ? Color.White : brandColor);
            image.SetImageResource(iconResource);

            RelativeLayout parent = new RelativeLayout(Context);
            // CellHeight / 2.5f is float division, so the default 40 gives an icon width of (40 -
            // 16) multiplied by dp.
            RelativeLayout.LayoutParams imageParams = new RelativeLayout.LayoutParams(LP.WW) { Width = (int)((CellHeight - (CellHeight / 2.5f)) * dp) };
            imageParams.AddRule(LayoutRules.CenterInParent);

            RelativeLayout.LayoutParams textParams = new RelativeLayout.LayoutParams(LP.WW);
            // Aligning right and bottom puts the badge in the lower-right corner, drawn over the
            // centered icon because it is added after it.
            textParams.AddRule(LayoutRules.AlignParentRight);
            textParams.AddRule(LayoutRules.AlignParentBottom);

            // bs is CellHeight multiplied by dp; the badge's padding, corner radius and stroke are
            // fractions of it.
            Dp bs = CellHeight * dp;
            TextView number_t = new TextView(Context);
            number_t.SetPadding((int)(bs / 4 / 2), 0, (int)(bs / 4 / 2), 0);
            number_t.SetTextSize(global::Android.Util.ComplexUnitType.Px, (CellHeight / 4) * dp);
            number_t.Typeface = Typeface.CreateFromAsset(Context.Assets, Settings.InstructionsFont);
            number_t.SetTextColor(Color.White);
            number_t.Text = number.ToString();
            number_t.Gravity = GravityFlags.Center;

            GradientDrawable textBackground = new GradientDrawable();
            textBackground.SetCornerRadius((float)(bs / 5));
            textBackground.SetColor(ColorExtensions.ToColor(Resource.Color.appViolet, Context));
            textBackground.SetStroke((int)(bs / 4 / 6), Color.White);
            number_t.Background = textBackground;

            parent.AddView(image, imageParams);
            parent.AddView(number_t, textParams);
            // Hidden badges are Invisible rather than Gone, so buttons with and without a badge
            // take the same space.
            number_t.Visibility = showNumber ? ViewStates.Visible : ViewStates.Invisible;

            // CellHeight / 4f is float division, making this column 30 wide for the default 40
            // before scaling.
            layout.AddView(parent, new LinearLayout.LayoutParams(LP.WW) { Width = (int)((CellHeight - (CellHeight / 4f)) * dp), Gravity = GravityFlags.Center });

            return layout;
        }

        /// <summary>
        /// Sets white with alpha 30 of 255 and a corner radius of half the scaled CellHeight. Color
        /// is a struct, so setting x.A changes only the local copy. _layout must already exist,
        /// which Initialize arranges just before calling this.
        /// </summary>
        public void SetInitialBG()
        {
            GradientDrawable background = new GradientDrawable();
            var x = Color.White;
            x.A = 30;
            background.SetColor(x);

            Dp bs = (float)CellHeight * dp;
            background.SetCornerRadius(bs / 2);

            _layout.Background = background;
        }



        public void UnregisterEvents()
        {
        }

        public void RegisterEvents()
        {
        }

        /// <summary>
        /// Registration follows window attachment and is paired with the unregister on detach, so a
        /// cell that is detached and reattached registers again each time.
        /// </summary>
        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();
            RegisterEvents();
        }

        protected override void OnDetachedFromWindow()
        {
            base.OnDetachedFromWindow();
            UnregisterEvents();
        }
        /// <summary>
        /// Returns an empty string for null or empty input; otherwise uppercases only the first
        /// character with the current culture, so "english" becomes "English" and "eNGLISH" becomes
        /// "ENGLISH".
        /// </summary>
        static string UppercaseFirst(string s)
        {
            // Check for empty string.
            if (string.IsNullOrEmpty(s))
            {
                return string.Empty;
            }
            // Return char and concat substring.
            return char.ToUpper(s[0]) + s.Substring(1);
        }
    }
}
