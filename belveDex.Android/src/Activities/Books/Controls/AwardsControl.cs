/*
 * Draws a column of five round award buttons over a book page: the open button and four awards. A
 * floating selector shows the award stored for the current page's recording, and a non-child user
 * can change that award on pages past index 0. ShowMainView rebuilds every child view from static
 * view-model state, either collapsed (only the current award) or expanded (all five buttons,
 * labels and counters). A click either toggles expansion or saves the award through
 * ReportViewModel, tells BookView and calls RunAnimation. RunAnimation moves the selector on a
 * main-looper timer and then rebuilds. All sizes come from _width, which Initialize computes from
 * the screen's shorter side.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Common.AV;
using Common.Enums;
using belveDex.Android.Extensions;
using belveDex.Android.UIHelpers;
using Model;
using ViewModel;

namespace belveDex.Android.Activities.Books.Controls;

/// <summary>
/// Children are stacked inside this RelativeLayout and placed by SetX/SetY offsets, so every
/// position below is measured from the control's top-left corner.
/// </summary>
public class AwardsControl : RelativeLayout
{
    /// <summary>
    /// The starting value is replaced in Initialize; every size, radius and offset in the control
    /// is derived from it.
    /// </summary>
    int _width = 60;
    /// <summary>
    /// Used as the ring thickness around buttons and as the unit for padding and slot offsets;
    /// Initialize sets it to _width / 12.
    /// </summary>
    int _outselbtn = 5;
    int _imgPadding = 5;
    /// <summary>
    /// The selector's travel is split into this many ticks, and the same count is passed to
    /// BV.SetAward on each tick.
    /// </summary>
    int _animationSteps = 4;
    protected Dp dp;
    LinearLayout _btnAward_Open;
    LinearLayout _btnAward_GreatJob;
    LinearLayout _btnAward_TopPerformer;
    LinearLayout _btnAward_SuperSpeed;
    LinearLayout _btnAward_ExpressionStar;
    LinearLayout _selector;
    Color _activeBtn;
    Color _btnBg;
    Color _toolbarBG;
    public BookView BV { get; set; }
    /// <summary>
    /// 0 means the open button and 1 to 4 the four award buttons, in the order they are added to
    /// the column; GetOptionY and the drawable choices use the same mapping.
    /// </summary>
    int _awardPos;
    /// <summary>
    /// Passed to RunnableTimer.Init as the delay between animation ticks.
    /// </summary>
    long _timerDelay = 1;
    public int AwardPos
    {
        get { return this._awardPos; }
        set { this._awardPos = value; }
    }

    public bool IsExpanded { get; set; }
    /// <summary>
    /// When true, the selected icon is tinted _activeBtn instead of the toolbar colour; every award
    /// change clears it before animating.
    /// </summary>
    public bool IsLocked { get; set; }

    /// <summary>
    /// The handler and timer are non-null only while an animation runs; RunAnimation checks
    /// _RTAnimTimer to refuse a second, overlapping animation.
    /// </summary>
    Handler _THAnimTimer;
    RunnableTimer _RTAnimTimer;
    /// <summary>
    /// Re-entry guard for ShowMainView: set while a build is in progress and reset both on the
    /// early exit and at the end of the build.
    /// </summary>
    bool _processed = false;

    /// <summary>
    /// The colours are read by ShowMainView, so they must be assigned before Initialize triggers
    /// the first build.
    /// </summary>
    public AwardsControl(Context context, BookView bv) : base(context)
    {
        this.BV = bv;
        _activeBtn = Resource.Color.blueMedium.ToColor(context);
        _btnBg = Color.White;
        _toolbarBG = Resource.Color.toolbarBG.ToColor(this.Context);
        this.Initialize();
    }
    /// <summary>
    /// Worked example on a 1080x1920 screen: the shorter side 1080 / 10 gives 108, and 108 / 12
    /// gives 9, so _width = 108 - 18 = 90. _outselbtn and _imgPadding are then 90 / 12 = 7, all by
    /// integer division.
    /// </summary>
    void Initialize()
    {
        dp = new Dp(Context, 1);
        int side = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels);
        side = side / 10;
        _width = side - (side / 12) * 2;
        _outselbtn = _width / 12;
        _imgPadding = _width / 12;

        // IsExpanded is still false at construction time, so the first build is the collapsed
        // form.
        this.ShowMainView(IsExpanded);
    }

    /// <summary>
    /// Rebuilds the whole control from scratch. It reads the current page index, the recordings
    /// dictionary and the user types from static view-model state, and wires new click handlers
    /// onto freshly created buttons. The button fields are replaced on every call, so
    /// SetUnselCurrBtn always restyles the latest set.
    /// </summary>
    public void ShowMainView(bool isExpanded = false)
    {
        // A call made while a build is already running returns at once instead of clearing views
        // that are being built.
        if (_processed) return;

        _processed = true;

        IsExpanded = isExpanded;

        this.RemoveAllViews();

        // The control stays empty unless a book view-model and BV exist and the book's owner is a
        // child user.
        if (BaseViewModel.CurrentBookVM == null || this.BV == null || BookView._bookOwner.UserEnumType != UserType.Child)
        {
            _processed = false;
            return;
        }

        // The control is made visible only for page indexes up to 900000000 on a book that is not
        // a test book; otherwise the visibility is left as it was.
        if (BaseViewModel.CurrentBookVM.CurrentPageIndex <= 900000000 && !this.BV.IsTestBook())
        {
            Visibility = ViewStates.Visible;
        }
        // The page's award is the first award in its recording metadata with a positive AwardID. A
        // recording with no such award, or no recording at all, gives 0.
        if (BookRecordingViewModel.Recordings != null && BookRecordingViewModel.Recordings.ContainsKey(BaseViewModel.CurrentBookVM.CurrentPageIndex))
        {
            RecMetaData recMetaData = BookRecordingViewModel.Recordings[BaseViewModel.CurrentBookVM.CurrentPageIndex];
            IRecordingAward award = recMetaData.IAwards.FirstOrDefault(a => a.AwardID > 0);
            if (award != null)
            {
                AwardPos = award.AwardID;
            }
            else
            {
                AwardPos = 0;
            }
        }
        else
        {
            AwardPos = 0;
            // A page past index 0 that has no recording hides the control.
            if (BaseViewModel.CurrentBookVM.CurrentPageIndex > 0)
            {
                Visibility = ViewStates.Gone;
            }
        }

        RelativeLayout layout = new RelativeLayout(Context);
        GradientDrawable layoutBg = new GradientDrawable();
        layoutBg.SetColor(Color.Black.SetAlpha(5));
        layoutBg.SetCornerRadius(_width / 2);
        // The transparent stroke only insets the tinted background; it is thicker when collapsed
        // (4 × _outselbtn) than when expanded (2 × _outselbtn).
        layoutBg.SetStroke(this.IsExpanded ? _outselbtn * 2 : _outselbtn * 4, Color.Transparent);
        // The faint rounded backdrop is drawn only on page index 0.
        if (BookView.BookVM != null && BookView.BookVM.CurrentPageIndex == 0)
            layout.Background = layoutBg;


        LinearLayout buttons = new LinearLayout(Context);
        buttons.Orientation = Orientation.Vertical;
        buttons.SetPadding(_outselbtn, _outselbtn, _outselbtn, _outselbtn);
        buttons.SetClipToPadding(false);

        // The column is aligned to the right edge when someone other than the book's owner, who is
        // not a child, is viewing the book.
        bool isInRight = this.BV != null && BookView._bookOwner.ID != BaseViewModel.CurrentUser.ID && BaseViewModel.CurrentUser.UserEnumType != UserType.Child;
        RelativeLayout.LayoutParams buttonsParams = new RelativeLayout.LayoutParams(LP.WW);
        if (isInRight)
            buttonsParams.AddRule(LayoutRules.AlignParentRight);

        layout.AddView(buttons, buttonsParams);

        Color layoutMainColor = _toolbarBG;

        // Every award button is built the same way. Its ring is visible only when expanded, it has
        // a white fill when expanded and selected, and otherwise it is filled with the toolbar
        // colour. Its icon is _width - 2 × _outselbtn square, for example 90 - 14 = 76.
        _btnAward_Open = new LinearLayout(Context);
        GradientDrawable gd_unsel0 = new GradientDrawable();
        gd_unsel0.SetColor(isExpanded && this.AwardPos == 0 ? _btnBg : layoutMainColor);
        gd_unsel0.SetCornerRadius(_width / 2);
        gd_unsel0.SetStroke(_outselbtn, isExpanded ? layoutMainColor : Color.Transparent);
        this._btnAward_Open.Background = gd_unsel0;

        ImageView i0 = new ImageView(Context);
        i0.SetScaleType(ImageView.ScaleType.FitStart);
        i0.SetAdjustViewBounds(true);
        i0.SetColorFilter(isExpanded && this.AwardPos == 0 ? (IsLocked ? _activeBtn : layoutMainColor) : _btnBg);
        i0.SetImageResource(Resource.Drawable.ek_b_award_open);
        i0.SetPadding(_outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding);
        this._btnAward_Open.AddView(i0, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.CenterVertical, Height = _width - _outselbtn * 2, Width = _width - _outselbtn * 2 });

        // Expanded adds all five buttons in order 0 to 4, which fixes the slot each AwardPos
        // occupies. Collapsed adds only the button whose index equals AwardPos, so the column
        // holds a single button.
        if (isExpanded || this.AwardPos == 0)
        {
            buttons.AddView(_btnAward_Open, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Center });
        }


        _btnAward_GreatJob = new LinearLayout(Context);
        GradientDrawable gd_unsel1 = new GradientDrawable();
        gd_unsel1.SetColor(isExpanded && this.AwardPos == 1 ? _btnBg : layoutMainColor);
        gd_unsel1.SetCornerRadius(_width / 2);
        gd_unsel1.SetStroke(_outselbtn, isExpanded ? layoutMainColor : Color.Transparent);
        this._btnAward_GreatJob.Background = gd_unsel1;

        ImageView i1 = new ImageView(Context);
        i1.SetScaleType(ImageView.ScaleType.FitStart);
        i1.SetAdjustViewBounds(true);
        i1.SetColorFilter(isExpanded && this.AwardPos == 1 ? (IsLocked ? _activeBtn : layoutMainColor) : _btnBg);
        i1.SetImageResource(Resource.Drawable.ek_b_award_greatjob);
        i1.SetPadding(_outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding);
        this._btnAward_GreatJob.AddView(i1, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.CenterVertical, Height = _width - _outselbtn * 2, Width = _width - _outselbtn * 2 });

        if (isExpanded || this.AwardPos == 1)
        {
            buttons.AddView(_btnAward_GreatJob, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Center });
        }


        _btnAward_TopPerformer = new LinearLayout(Context);
        GradientDrawable gd_unsel2 = new GradientDrawable();
        gd_unsel2.SetColor(isExpanded && this.AwardPos == 2 ? _btnBg : layoutMainColor);
        gd_unsel2.SetCornerRadius(_width / 2);
        gd_unsel2.SetStroke(_outselbtn, isExpanded ? layoutMainColor : Color.Transparent);
        this._btnAward_TopPerformer.Background = gd_unsel2;

        ImageView i2 = new ImageView(Context);
        i2.SetScaleType(ImageView.ScaleType.FitStart);
        i2.SetAdjustViewBounds(true);
        // The selected icons for awards 2 and 3 take the toolbar colour whatever IsLocked is,
        // unlike buttons 0, 1 and 4.
        i2.SetColorFilter(isExpanded && this.AwardPos == 2 ? layoutMainColor : _btnBg);
        i2.SetImageResource(Resource.Drawable.ek_b_award_topperformer);
        i2.SetPadding(_outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding);
        this._btnAward_TopPerformer.AddView(i2, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.CenterVertical, Height = _width - _outselbtn * 2, Width = _width - _outselbtn * 2 });

        if (isExpanded || this.AwardPos == 2)
        {
            buttons.AddView(_btnAward_TopPerformer, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Center });
        }


        _btnAward_SuperSpeed = new LinearLayout(Context);
        GradientDrawable gd_unsel3 = new GradientDrawable();
        gd_unsel3.SetColor(isExpanded && this.AwardPos == 3 ? _btnBg : layoutMainColor);
        gd_unsel3.SetCornerRadius(_width / 2);
        gd_unsel3.SetStroke(_outselbtn, isExpanded ? layoutMainColor : Color.Transparent);
        this._btnAward_SuperSpeed.Background = gd_unsel3;

        ImageView i3 = new ImageView(Context);
        i3.SetScaleType(ImageView.ScaleType.FitStart);
        i3.SetAdjustViewBounds(true);
        i3.SetColorFilter(isExpanded && this.AwardPos == 3 ? layoutMainColor : _btnBg);
        i3.SetImageResource(Resource.Drawable.ek_b_award_superspeed);
        i3.SetPadding(_outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding);
        this._btnAward_SuperSpeed.AddView(i3, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.CenterVertical, Height = _width - _outselbtn * 2, Width = _width - _outselbtn * 2 });

        if (isExpanded || this.AwardPos == 3)
        {
            buttons.AddView(_btnAward_SuperSpeed, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Center });
        }


        _btnAward_ExpressionStar = new LinearLayout(Context);
        GradientDrawable gd_unsel4 = new GradientDrawable();
        gd_unsel4.SetColor(isExpanded && this.AwardPos == 4 ? _btnBg : layoutMainColor);
        gd_unsel4.SetCornerRadius(_width / 2);
        gd_unsel4.SetStroke(_outselbtn, isExpanded ? layoutMainColor : Color.Transparent);
        this._btnAward_ExpressionStar.Background = gd_unsel4;

        ImageView i4 = new ImageView(Context);
        i4.SetScaleType(ImageView.ScaleType.FitStart);
        i4.SetAdjustViewBounds(true);
        i4.SetColorFilter(isExpanded && this.AwardPos == 4 ? (IsLocked ? _activeBtn : layoutMainColor) : _btnBg);
        i4.SetImageResource(Resource.Drawable.ek_b_award_expressionstar);
        i4.SetPadding(_outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding);
        this._btnAward_ExpressionStar.AddView(i4, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.CenterVertical, Height = _width - _outselbtn * 2, Width = _width - _outselbtn * 2 });

        if (isExpanded || this.AwardPos == 4)
        {
            buttons.AddView(_btnAward_ExpressionStar, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Center });
        }

        RelativeLayout.LayoutParams layoutParams = new RelativeLayout.LayoutParams(LP.WW);

        // The expanded width is _width plus the natural single-line width of a fixed sample string
        // (Measure(0,0) is unspecified) plus _width / 3. For example, with _width 90 and text
        // measuring 200 px, it is 90 + 200 + 30 = 320.
        if (isExpanded)
        {
            TextView tv = new TextView(Context);
            tv.Text = "Gran entonación y ritmo";
            tv.SetTextSize(ComplexUnitType.Px, _width / 4);
            tv.Typeface = Typeface.CreateFromAsset(this.Context.Assets, Settings.InstructionsFont);
            tv.Measure(0, 0);
            var pixel = tv.MeasuredWidth; //Gives size in pixels
            layoutParams.Width = _width + pixel + _width / 3;
        }
        else
        {
            layoutParams.Width = _width;
        }

        GradientDrawable gd_selLayout = new GradientDrawable();
        gd_selLayout.SetColor(isExpanded ? layoutMainColor : Color.Transparent);
        gd_selLayout.SetCornerRadius((_width + _outselbtn * 2) / 2);
        gd_selLayout.SetStroke((int)(_outselbtn * 2), Color.Transparent);
        buttons.Background = gd_selLayout;


        this.AddView(layout, layoutParams);


        // The selector is a separate overlay, smaller than a button by 4 × _outselbtn (for example
        // 90 - 28 = 62). It sits over the column's left slot, or, when the expanded column is
        // right-aligned, is shifted right by the extra width so it covers the buttons again.
        RelativeLayout.LayoutParams selParams = new RelativeLayout.LayoutParams(_width - _outselbtn * 4, _width - _outselbtn * 4);
        if (isExpanded && isInRight)
        {
            selParams.SetMargins(layoutParams.Width - _width + _outselbtn * 2, 0, 0, 0);
        }
        else
        {
            selParams.SetMargins(_outselbtn * 2, 0, 0, 0);
        }
        this._selector = new LinearLayout(Context);
        GradientDrawable gdSel = new GradientDrawable();
        gdSel.SetColor(isExpanded ? _btnBg : _toolbarBG);
        gdSel.SetCornerRadius(_width / 2);
        this._selector.Background = gdSel;
        // When expanded, the elevation lifts the selector above the buttons so it reads as a
        // floating highlight.
        this._selector.Elevation = isExpanded ? _outselbtn : 0;
        ImageView isel = new ImageView(Context);
        isel.SetScaleType(ImageView.ScaleType.FitStart);
        isel.SetAdjustViewBounds(true);
        if (AwardPos == 0)
            isel.SetImageResource(Resource.Drawable.ek_b_award_open);
        if (AwardPos == 1)
            isel.SetImageResource(Resource.Drawable.ek_b_award_greatjob);
        if (AwardPos == 2)
            isel.SetImageResource(Resource.Drawable.ek_b_award_topperformer);
        if (AwardPos == 3)
            isel.SetImageResource(Resource.Drawable.ek_b_award_superspeed);
        if (AwardPos == 4)
            isel.SetImageResource(Resource.Drawable.ek_b_award_expressionstar);
        // The tint is _activeBtn whenever IsLocked is set. Otherwise it is the toolbar colour when
        // expanded and white when collapsed.
        isel.SetColorFilter(isExpanded ? (IsLocked ? _activeBtn : layoutMainColor) : IsLocked ? _activeBtn : _btnBg);
        isel.SetPadding(_imgPadding, _imgPadding, _imgPadding, _imgPadding);
        this._selector.AddView(isel, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.CenterVertical, Height = _width - _outselbtn * 4, Width = _width - _outselbtn * 4 });

        this.AddView(_selector, selParams);

        // Collapsed shows one button, so the selector always sits in the top slot. Expanded uses 2
        // × _outselbtn + AwardPos × sepH, the same formula as GetOptionY; for example, award 2
        // gives 14 + 2 × 76 = 166.
        if (!isExpanded)
        {
            this._selector.SetY(_outselbtn * 2);
        }
        else
        {
            int sepH = _width - _outselbtn * 2;
            if (AwardPos == 0)
            {
                this._selector.SetY(_outselbtn * 2);
            }
            if (AwardPos == 1)
            {
                this._selector.SetY(_outselbtn * 2 + sepH);
            }
            if (AwardPos == 2)
            {
                this._selector.SetY(_outselbtn * 2 + sepH * 2);
            }
            if (AwardPos == 3)
            {
                this._selector.SetY(_outselbtn * 2 + sepH * 3);
            }
            if (AwardPos == 4)
            {
                this._selector.SetY(_outselbtn * 2 + sepH * 4);
            }

        }

        // Flattens the awards of every recording in the book into one list. A null dictionary
        // yields an empty list because the single-element array is filtered before SelectMany. The
        // count covers all pages, not just the current one.
        var recs = new[] { BookRecordingViewModel.Recordings }.Where(d => d != null).SelectMany(d => d).SelectMany(r => r.Value.IAwards).ToList();
        var countAwarded = recs.Where(a => a.AwardID > 0).ToList().Count();

        if (countAwarded > 0)
        {
            // With no award on this page, a child viewer past page 0 sees nothing. Otherwise the
            // collapsed view shows the book's total award count as a badge in the top slot.
            if (AwardPos == 0)
            {
                if (BaseViewModel.CurrentUser.UserEnumType == UserType.Child && BookView.BookVM.CurrentPageIndex > 0)
                {
                    Visibility = ViewStates.Gone;
                }
                if (!isExpanded)
                    DrawAwardCounter(isInRight, layoutParams.Width, 0, countAwarded.ToString());
            }
            else
            {
                // With an award selected, the badge in slot 0 shows how many times this award kind
                // was given across the book.
                var curCount = recs.Where(a => a.AwardID == AwardPos).Count();
                if (curCount > 0)
                    DrawAwardCounter(isInRight, layoutParams.Width, 0, curCount.ToString());
            }
        }
        else
        {
            // A book with no awards at all hides the control from child viewers.
            if (BaseViewModel.CurrentUser.UserEnumType == UserType.Child)
                Visibility = ViewStates.Gone;
        }

        // Expanded draws one count badge per award kind beside its own slot, 1 to 4, skipping
        // kinds with zero. The lambda captures i, but Count runs immediately inside the same
        // iteration, so each count uses the current i.
        if (isExpanded)
        {
            for (int i = 1; i < 5; i++)
            {

                var count = recs.Where(a => a.AwardID == i).Count();
                if (count > 0)
                {
                    DrawAwardCounter(isInRight, layoutParams.Width, i, count.ToString());
                }
            }
        }

        // Text labels are added only for the expanded view on page index 0. Label i is placed at
        // sepH - _width/2 - _outselbtn + i × sepH; for example, i = 1 with _width 90 gives 76 - 45
        // - 7 + 76 = 100.
        if (this.IsExpanded && BookView.BookVM != null && BookView.BookVM.CurrentPageIndex == 0)
            for (int i = 1; i < 5; i++)
            {
                TextView tv = new TextView(Context);
                tv.SetTextSize(ComplexUnitType.Px, _width / 4);
                tv.Typeface = Typeface.CreateFromAsset(this.Context.Assets, Settings.InstructionsFont);
                tv.SetTextColor(Color.Black);
                string tx = "";
                switch (i)
                {
                    case 1:
                        tx = BaseViewModel.LocalizedString("bookVM_GreatJob");
                        break;
                    case 2:
                        tx = BaseViewModel.LocalizedString("bookVM_TopPerformer");
                        break;
                    case 3:
                        tx = BaseViewModel.LocalizedString("bookVM_SuperSpeed");
                        break;
                    case 4:
                        tx = BaseViewModel.LocalizedString("bookVM_ExpressionStar");
                        break;
                    default:
                        break;
                }
                tv.Text = tx;
                tv.Elevation = _outselbtn + 1;
                tv.Gravity = GravityFlags.Center;
                RelativeLayout.LayoutParams tlayoutParams = new RelativeLayout.LayoutParams(LP.WW);
                if (isInRight)
                {
                    // When right-aligned, the label fills the width to the left of the button
                    // column and aligns its text to the right, toward the buttons.
                    tlayoutParams.Width = layoutParams.Width - _width - _outselbtn * 2;
                    tv.Gravity = GravityFlags.Right;
                }

                this.AddView(tv, tlayoutParams);
                if (!isInRight)
                    tv.SetX(_width + _outselbtn);

                int sepH = _width - _outselbtn * 2;

                tv.SetY(sepH - (_width / 2) - _outselbtn + i * sepH);
            }

        // Each handler captures the isExpanded argument of this build, so a toggle flips relative
        // to the state the views were built in. Other BookView panels are collapsed first. A child
        // on a page past 0 gets no effect, and a child or anyone on page 0 only toggles. Clicking
        // the already selected award also only toggles.
        this._btnAward_Open.Click += (s, e) =>
        {
            if (BookView.BookVM == null) return;

            if (this.BV != null)
            {
                this.BV.ColapseFeedbackControl();
                this.BV.ColapseBookViewControl();
                this.BV.ColapseFontViewControl();
            }

            if (BaseViewModel.CurrentUser.UserEnumType == UserType.Child && BaseViewModel.CurrentBookVM.CurrentPageIndex > 0) return;

            if (BaseViewModel.CurrentUser.UserEnumType == UserType.Child || BaseViewModel.CurrentBookVM.CurrentPageIndex == 0)
            {
                ShowMainView(!isExpanded);
                return;
            }

            if (this.AwardPos == 0)
            {
                ShowMainView(!isExpanded);
                return;
            }

            IsLocked = false;
            // This step expects a recording to exist for the current page; the dictionary indexer
            // throws KeyNotFoundException when it does not.
            RecMetaData rec = BookRecordingViewModel.Recordings[BaseViewModel.CurrentBookVM.CurrentPageIndex];
            // Saving award 0 stores the open state against the page's recording for the book's
            // owner.
            ReportViewModel.SaveRecordingAward(BookView._bookOwner.ID, 0, rec.ID64);
            int p = -1;
            if (this.BV != null) this.BV.SetAvard(BaseViewModel.CurrentBookVM.CurrentPageIndex, ref p);
            // AwardPos is not changed here; RunAnimation sets it only when the selector reaches
            // its destination.
            RunAnimation(0);
        };

        // Same flow as the open button, saving and animating to award 1.
        this._btnAward_GreatJob.Click += (s, e) =>
        {
            if (BookView.BookVM == null) return;

            if (this.BV != null)
            {
                this.BV.ColapseFeedbackControl();
                this.BV.ColapseBookViewControl();
                this.BV.ColapseFontViewControl();
            }
            if (BaseViewModel.CurrentUser.UserEnumType == UserType.Child && BaseViewModel.CurrentBookVM.CurrentPageIndex > 0) return;

            if (BaseViewModel.CurrentUser.UserEnumType == UserType.Child || BaseViewModel.CurrentBookVM.CurrentPageIndex == 0)
            {
                ShowMainView(!isExpanded);
                return;
            }

            if (this.AwardPos == 1)
            {
                ShowMainView(!isExpanded);
                return;
            }

            IsLocked = false;
            RecMetaData rec = BookRecordingViewModel.Recordings[BaseViewModel.CurrentBookVM.CurrentPageIndex];
            ReportViewModel.SaveRecordingAward(BookView._bookOwner.ID, 1, rec.ID64);
            int p = -1;
            if (this.BV != null) this.BV.SetAvard(BaseViewModel.CurrentBookVM.CurrentPageIndex, ref p);
            RunAnimation(1);
        };
        // Same flow, for award 2.
        this._btnAward_TopPerformer.Click += (s, e) =>
        {
            if (BookView.BookVM == null) return;

            if (this.BV != null)
            {
                this.BV.ColapseFeedbackControl();
                this.BV.ColapseBookViewControl();
                this.BV.ColapseFontViewControl();
            }
            if (BaseViewModel.CurrentUser.UserEnumType == UserType.Child && BaseViewModel.CurrentBookVM.CurrentPageIndex > 0) return;

            if (BaseViewModel.CurrentUser.UserEnumType == UserType.Child || BaseViewModel.CurrentBookVM.CurrentPageIndex == 0)
            {
                ShowMainView(!isExpanded);
                return;
            }

            if (this.AwardPos == 2)
            {
                ShowMainView(!isExpanded);
                return;
            }

            IsLocked = false;
            RecMetaData rec = BookRecordingViewModel.Recordings[BaseViewModel.CurrentBookVM.CurrentPageIndex];
            ReportViewModel.SaveRecordingAward(BookView._bookOwner.ID, 2, rec.ID64);
            int p = -1;
            if (this.BV != null) this.BV.SetAvard(BaseViewModel.CurrentBookVM.CurrentPageIndex, ref p);
            RunAnimation(2);
        };
        // Same flow, for award 3.
        this._btnAward_SuperSpeed.Click += (s, e) =>
        {
            if (BookView.BookVM == null) return;

            if (this.BV != null)
            {
                this.BV.ColapseFeedbackControl();
                this.BV.ColapseBookViewControl();
                this.BV.ColapseFontViewControl();
            }
            if (BaseViewModel.CurrentUser.UserEnumType == UserType.Child && BaseViewModel.CurrentBookVM.CurrentPageIndex > 0) return;

            if (BaseViewModel.CurrentUser.UserEnumType == UserType.Child || BaseViewModel.CurrentBookVM.CurrentPageIndex == 0)
            {
                ShowMainView(!isExpanded);
                return;
            }

            if (this.AwardPos == 3)
            {
                ShowMainView(!isExpanded);
                return;
            }

            IsLocked = false;
            RecMetaData rec = BookRecordingViewModel.Recordings[BaseViewModel.CurrentBookVM.CurrentPageIndex];
            ReportViewModel.SaveRecordingAward(BookView._bookOwner.ID, 3, rec.ID64);
            int p = -1;
            if (this.BV != null) this.BV.SetAvard(BaseViewModel.CurrentBookVM.CurrentPageIndex, ref p);
            RunAnimation(3);
        };
        // Same flow, for award 4.
        this._btnAward_ExpressionStar.Click += (s, e) =>
        {
            if (BookView.BookVM == null) return;

            if (this.BV != null)
            {
                this.BV.ColapseFeedbackControl();
                this.BV.ColapseBookViewControl();
                this.BV.ColapseFontViewControl();
            }
            if (BaseViewModel.CurrentUser.UserEnumType == UserType.Child && BaseViewModel.CurrentBookVM.CurrentPageIndex > 0) return;

            if (BaseViewModel.CurrentUser.UserEnumType == UserType.Child || BaseViewModel.CurrentBookVM.CurrentPageIndex == 0)
            {
                ShowMainView(!isExpanded);
                return;
            }

            if (this.AwardPos == 4)
            {
                ShowMainView(!isExpanded);
                return;
            }


            IsLocked = false;
            RecMetaData rec = BookRecordingViewModel.Recordings[BaseViewModel.CurrentBookVM.CurrentPageIndex];
            ReportViewModel.SaveRecordingAward(BookView._bookOwner.ID, 4, rec.ID64);
            int p = -1;
            if (this.BV != null) this.BV.SetAvard(BaseViewModel.CurrentBookVM.CurrentPageIndex, ref p);
            RunAnimation(4);
        };

        // The handlers run later, on click, so the guard is released as soon as the views and
        // handlers are in place.
        _processed = false;
    }
    /// <summary>
    /// Adds a small white-ringed badge with sValue beside slot position, drawn only on page index
    /// 0. X places it at the right edge of the button column, or of the full control width when
    /// right-aligned. Y is sepH - _width/4 - _outselbtn + position × sepH; for example, position 0
    /// with _width 90 gives 76 - 22 - 7 = 47.
    /// </summary>
    public void DrawAwardCounter(bool isInRight, int controlWidth, int position, string sValue)
    {
        if (BaseViewModel.CurrentBookVM.CurrentPageIndex != 0) return;

        TextView tv = new TextView(Context);
        tv.SetPadding(_width / 4 / 2, 0, _width / 4 / 2, 0);
        tv.SetTextSize(ComplexUnitType.Px, _width / 4);
        tv.Typeface = Typeface.CreateFromAsset(this.Context.Assets, Settings.InstructionsFont);
        tv.SetTextColor(Color.White);
        tv.Text = sValue;
        tv.Elevation = _outselbtn + 1;
        tv.Gravity = GravityFlags.Center;

        GradientDrawable gd_bg = new GradientDrawable();
        gd_bg.SetCornerRadius(_width / 5);
        gd_bg.SetColor(Resource.Color.blueMedium.ToColor(Context));
        gd_bg.SetStroke((_width / 4) / 6, Color.White);
        tv.Background = gd_bg;

        this.AddView(tv);

        if (isInRight)
            tv.SetX(controlWidth - _width / 3 - _outselbtn * 2);
        else
            tv.SetX(_width - _width / 3 - _outselbtn * 2);

        int sepH = _width - _outselbtn * 2;
        tv.SetY(sepH - (_width / 4) - _outselbtn + position * sepH);
    }
    /// <summary>
    /// Entry point for changing the award from outside. A different award clears IsLocked and
    /// animates to it; the same award just rebuilds in the current expansion state.
    /// </summary>
    public void SetViewType(int awardPos)
    {
        if (this.AwardPos != awardPos)
        {
            IsLocked = false;
            RunAnimation(awardPos);
        }
        else
        {
            ShowMainView(this.IsExpanded);
        }
    }



    /// <summary>
    /// Animates the selector from its current Y to the slot of awardPos, then commits AwardPos and
    /// rebuilds. A call made while another animation is running is dropped, not queued.
    /// </summary>
    void RunAnimation(int awardPos)
    {
        if (BookView.BookVM == null) return;

        if (this._RTAnimTimer != null) return;

        this._RTAnimTimer = new RunnableTimer();
        this._THAnimTimer = new Handler(Looper.MainLooper);

        // This must run before AwardPos changes so that it restyles the previously selected
        // button.
        SetUnselCurrBtn();

        bool isUp = false;
        float dy = 0;
        float dest = GetOptionY(awardPos);
        float val = this._selector.GetY();
        ImageView im = this._selector.GetChildAt(0) as ImageView;
        if (awardPos == 0)
            im.SetImageResource(Resource.Drawable.ek_b_award_open);
        if (awardPos == 1)
            im.SetImageResource(Resource.Drawable.ek_b_award_greatjob);
        if (awardPos == 2)
            im.SetImageResource(Resource.Drawable.ek_b_award_topperformer);
        if (awardPos == 3)
            im.SetImageResource(Resource.Drawable.ek_b_award_superspeed);
        if (awardPos == 4)
            im.SetImageResource(Resource.Drawable.ek_b_award_expressionstar);
        // The icon switches to the new award at once. Its tint starts at alpha 20 and rises by 5
        // each tick.
        im.SetColorFilter(_toolbarBG.SetAlpha(20));

        // Each tick moves the selector by one fixed share of the distance. For example, from 14 to
        // 166 in 4 steps, dy is 152 / 4 = 38.
        if (val > dest)
        {
            dy = (val - dest) / _animationSteps;
            isUp = true;
        }
        else
        {
            dy = (dest - val) / _animationSteps;
            isUp = false;
        }
        int alphaDy = 0;
        int currStep = 1;
        // Expanded: the selector moves until the next step would reach or pass dest; from 14 it
        // visits 52, 90 and 128, then the fourth tick snaps it to 166. With dy 0 the first tick
        // completes. Collapsed: nothing moves, and the animation completes once currStep,
        // incremented after each use, has passed _animationSteps.
        this._RTAnimTimer.Init(this._THAnimTimer, _timerDelay, (object s3, EventArgs e3) =>
        {
            // BV receives the step number, 1, 2, 3 and so on, for each tick.
            BV.SetAward(awardPos, _animationSteps, currStep++);
            im.SetColorFilter(_toolbarBG.SetAlpha(20 + alphaDy));
            alphaDy += 5;
            bool isComplete = false;
            if (this.IsExpanded)
            {
                float newVal = 0;
                if (isUp) newVal = this._selector.GetY() - dy;
                else newVal = this._selector.GetY() + dy;

                if (isUp && newVal > dest)
                    this._selector.SetY(newVal);
                else if (!isUp && newVal < dest)
                    this._selector.SetY(newVal);
                else
                    isComplete = true;
            }
            else if (currStep - 1 >= _animationSteps)
            {
                isComplete = true;
            }
            // The timer fields are cleared before rebuilding so a new animation can start.
            // AwardPos is set before ShowMainView so the rebuild draws the new selection. After
            // 500 ms an expanded control collapses again.
            if (isComplete)
            {
                this._RTAnimTimer.Stop();
                this._RTAnimTimer = null;
                this._THAnimTimer = null;
                this._selector.SetY(dest);
                this.AwardPos = awardPos;
                this.ShowMainView(this.IsExpanded);

                this.PostDelayed(() =>
                {
                    if (this.IsExpanded)
                        this.ShowMainView(false);
                }, 500);
            }
        });
        this._RTAnimTimer.Start();
    }
    /// <summary>
    /// Restyles the button of the current AwardPos as unselected, with a toolbar-colour fill and
    /// ring and a white icon. It expects AwardPos to be 0 to 4 and the buttons to have been built
    /// by ShowMainView; any other value leaves lo null.
    /// </summary>
    void SetUnselCurrBtn()
    {
        LinearLayout lo = null;
        if (this.AwardPos == 0)
        {
            lo = this._btnAward_Open;
        }

        if (this.AwardPos == 1)
        {
            lo = this._btnAward_GreatJob;
        }

        if (this.AwardPos == 2)
        {
            lo = this._btnAward_TopPerformer;
        }

        if (this.AwardPos == 3)
        {
            lo = this._btnAward_SuperSpeed;
        }

        if (this.AwardPos == 4)
        {
            lo = this._btnAward_ExpressionStar;
        }
        GradientDrawable gd_unsel0 = new GradientDrawable();
        gd_unsel0.SetColor((int)_toolbarBG);
        gd_unsel0.SetCornerRadius(_width / 2);
        gd_unsel0.SetStroke(_outselbtn, _toolbarBG);
        lo.Background = gd_unsel0;

        ImageView i0 = lo.GetChildAt(0) as ImageView;
        i0.SetColorFilter(_btnBg);
    }
    /// <summary>
    /// Returns the selector's Y for slot v: 2 × _outselbtn + v × sepH, where sepH is a button's
    /// height. For example, with _width 90, v = 3 gives 14 + 228 = 242. Values outside 0 to 4
    /// return 0.
    /// </summary>
    float GetOptionY(int v)
    {
        float dest = 0;
        int sepH = _width - _outselbtn * 2;
        if (v == 0)
        {
            dest = _outselbtn * 2;
        }
        if (v == 1)
        {
            dest = _outselbtn * 2 + sepH;
        }
        if (v == 2)
        {
            dest = _outselbtn * 2 + sepH * 2;
        }
        if (v == 3)
        {
            dest = _outselbtn * 2 + sepH * 3;
        }
        if (v == 4)
        {
            dest = _outselbtn * 2 + sepH * 4;
        }
        return dest;
    }

}
