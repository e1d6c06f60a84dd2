/*
 * Builds a vertical font picker for a book view with three round buttons (normal, cursive,
 * dyslexia) and a separate selector disc drawn over the button for the current font. ShowMainView
 * throws away and rebuilds every child view and click handler each time the font or the expanded
 * state changes. When collapsed, only the current font's button shows; when expanded, all three
 * show and the current one is highlighted. Picking a different font runs a timer-driven animation
 * that moves the selector, calls the book view's per-step layout hook, and then commits the font
 * through CurrentFont. While that animation runs, the timer field acts as a lock against starting
 * a second one.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using Common.Enums;
using belveDex.Android.Extensions;
using belveDex.Android.UIHelpers;
using ViewModel;

namespace belveDex.Android.Activities.Books.Controls
{
    /// <summary>
    /// Font state is not stored here: it lives in the BookView passed in, so BV must be set before
    /// any layout or click code runs.
    /// </summary>
    public class FontViewControl : RelativeLayout
    {
        protected Dp dp;

        private LinearLayout _btnNormal;
        private LinearLayout _btnCursive;
        private LinearLayout _btnDis;
        private LinearLayout _selector;

        /// <summary>
        /// These defaults are replaced in Initialize with sizes taken from the screen; _width is
        /// the outer diameter of one round button.
        /// </summary>
        private int _width = 60;
        private int _outselbtn = 5;
        private int _imgPadding = 5;
        /// <summary>
        /// Number of ticks a collapsed-state animation lasts, and the divisor used to turn the
        /// selector's travel distance into a per-tick move.
        /// </summary>
        private int _animationSteps = 4;
        /// <summary>
        /// Evaluates to 1 and is passed to the timer as its tick delay.
        /// </summary>
        private long _timerDelay = 2500 / 2500;

        private Color _activeBtn;
        private Color _btnBg;
        private Color _toolbarBG;

        /// <summary>
        /// Both are non-null only while an animation is running, and RunAnimation refuses to start
        /// while _RTAnimTimer is set.
        /// </summary>
        private Handler _THAnimTimer;
        private RunnableTimer _RTAnimTimer;

        public BookView BV { get; set; }

        /// <summary>
        /// Reads the font straight from the book view, and only calls ChangeFont when the value
        /// really differs, so setting the same font again does nothing.
        /// </summary>
        public Common.Enums.Font CurrentFont
        {
            get
            {
                return BV._f;
            }
            set
            {
                if (BV._f != value)
                {
                    BV.ChangeFont(value);
                }
            }
        }
        public bool IsExpanded { get; set; }

        /// <summary>
        /// The colors are resolved before Initialize because ShowMainView, which Initialize calls,
        /// reads them.
        /// </summary>
        public FontViewControl(Context context, BookView bv) : base(context)
        {
            BV = bv;
            _activeBtn = Resource.Color.gray_color.ToColor(context);
            _btnBg = Color.White;
            _toolbarBG = Resource.Color.toolbar_bg.ToColor(base.Context);
            Initialize();
        }

        private void Initialize()
        {
            dp = new Dp(this.Context, 1);

            // Sizes are a tenth of the shorter screen side, so the control scales with the device;
            // on a 1080-pixel side, iSize is 108, _width is 108 - 9*2 = 90, and _outselbtn and
            // _imgPadding are both 90/12 = 7.
            var iSize = Math.Min(base.Context.Resources.DisplayMetrics.HeightPixels, base.Context.Resources.DisplayMetrics.WidthPixels) / 10;

            _width = iSize - iSize / 12 * 2;
            _outselbtn = _width / 12;
            _imgPadding = _width / 12;

            // IsExpanded is still false at this point, so the control first appears collapsed.
            ShowMainView(IsExpanded);
        }

        /// <summary>
        /// Rebuilds the whole control for the given state; in the expanded state the current font's
        /// button gets a white fill with a toolbar-colored icon, and the other buttons are the
        /// reverse.
        /// </summary>
        public void ShowMainView(bool isExpanded = false)
        {
            IsExpanded = isExpanded;

            // Every call starts from an empty layout, which is why the button fields and their
            // Click handlers are created anew below.
            this.RemoveAllViews();

            var llMain = new LinearLayout(Context);
            llMain.Orientation = Orientation.Vertical;
            llMain.SetPadding(_outselbtn, _outselbtn, _outselbtn, _outselbtn);
            llMain.SetClipToPadding(false);

            var colorBg = _toolbarBG;

            // NORMAL BUTTON
            _btnNormal = new LinearLayout(Context);
            // Collapsed buttons get the toolbar fill with a transparent stroke, so there is no
            // visible highlight ring.
            if (IsExpanded == false)
            {
                GradientDrawable roundBg = new GradientDrawable();
                roundBg.SetColor((int)colorBg);
                roundBg.SetCornerRadius(_width / 2);
                roundBg.SetStroke(_outselbtn, Color.Transparent);
                _btnNormal.Background = roundBg;
            }
            else
            {
                GradientDrawable roundBg = new GradientDrawable();
                roundBg.SetColor((int)((CurrentFont == Common.Enums.Font.Normal && IsExpanded) ? _btnBg : colorBg));
                roundBg.SetCornerRadius(_width / 2);
                roundBg.SetStroke(_outselbtn, IsExpanded ? colorBg : Color.Transparent);
                _btnNormal.Background = roundBg;
            }

            var imgNormal = new ImageView(Context);
            imgNormal.SetScaleType(ImageView.ScaleType.FitStart);
            imgNormal.SetAdjustViewBounds(true);
            imgNormal.SetColorFilter(((CurrentFont == Common.Enums.Font.Normal && IsExpanded) ? colorBg : _btnBg));
            imgNormal.SetImageResource(Resource.Drawable.text_normal);
            imgNormal.SetPadding(_outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding);

            _btnNormal.AddView(imgNormal, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.CenterVertical, Height = _width - _outselbtn * 2, Width = _width - _outselbtn * 2 });

            // Collapsed, only the button for the current font is added to the column; expanded,
            // all three are stacked in order normal, cursive, dyslexia.
            if (IsExpanded || CurrentFont == Common.Enums.Font.Normal)
            {
                llMain.AddView(_btnNormal, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Center });
            }

            // CURSIVE BUTTON
            _btnCursive = new LinearLayout(Context);
            if (IsExpanded == false)
            {
                GradientDrawable roundBg = new GradientDrawable();
                roundBg.SetColor((int)colorBg);
                roundBg.SetCornerRadius(_width / 2);
                roundBg.SetStroke(_outselbtn, Color.Transparent);
                _btnCursive.Background = roundBg;
            }
            else
            {
                GradientDrawable roundBg = new GradientDrawable();
                roundBg.SetColor((int)((CurrentFont == Common.Enums.Font.Cursive && IsExpanded) ? _btnBg : colorBg));
                roundBg.SetCornerRadius(_width / 2);
                roundBg.SetStroke(_outselbtn, IsExpanded ? colorBg : Color.Transparent);
                _btnCursive.Background = roundBg;
            }

            var imgCursive = new ImageView(Context);
            imgCursive.SetScaleType(ImageView.ScaleType.FitStart);
            imgCursive.SetAdjustViewBounds(true);
            imgCursive.SetColorFilter(((CurrentFont == Common.Enums.Font.Cursive && IsExpanded) ? colorBg : _btnBg));
            imgCursive.SetImageResource(Resource.Drawable.curisive_normal);
            imgCursive.SetPadding(_outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding);

            _btnCursive.AddView(imgCursive, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.CenterVertical, Height = _width - _outselbtn * 2, Width = _width - _outselbtn * 2 });

            if (IsExpanded || CurrentFont == Common.Enums.Font.Cursive)
            {
                llMain.AddView(_btnCursive, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Center });
            }

            // DISLECXIA BUTTON
            _btnDis = new LinearLayout(Context);
            if (IsExpanded == false)
            {
                GradientDrawable roundBg = new GradientDrawable();
                roundBg.SetColor((int)colorBg);
                roundBg.SetCornerRadius(_width / 2);
                roundBg.SetStroke(_outselbtn, Color.Transparent);
                _btnDis.Background = roundBg;
            }
            else
            {
                GradientDrawable roundBg = new GradientDrawable();
                roundBg.SetColor((int)((CurrentFont == Common.Enums.Font.Dyslexia && IsExpanded) ? _btnBg : colorBg));
                roundBg.SetCornerRadius(_width / 2);
                roundBg.SetStroke(_outselbtn, IsExpanded ? colorBg : Color.Transparent);
                _btnDis.Background = roundBg;
            }

            var imgDis = new ImageView(Context);
            imgDis.SetScaleType(ImageView.ScaleType.FitStart);
            imgDis.SetAdjustViewBounds(true);
            imgDis.SetColorFilter(((CurrentFont == Common.Enums.Font.Dyslexia && IsExpanded) ? colorBg : _btnBg));
            imgDis.SetImageResource(Resource.Drawable.dyslexia_normal);
            imgDis.SetPadding(_outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding);

            _btnDis.AddView(imgDis, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.CenterVertical, Height = _width - _outselbtn * 2, Width = _width - _outselbtn * 2 });

            if (IsExpanded || CurrentFont == Common.Enums.Font.Dyslexia)
            {
                llMain.AddView(_btnDis, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Center });
            }

            var lpMain = new RelativeLayout.LayoutParams(LP.WW);

            var mainBg = new GradientDrawable();
            mainBg.SetColor((int)(IsExpanded ? colorBg : Color.Transparent));
            // The pill behind the column is rounded to half of a button plus both paddings, so in
            // the expanded state the column of buttons reads as one capsule.
            mainBg.SetCornerRadius((_width + _outselbtn * 2) / 2);
            mainBg.SetStroke((int)(_outselbtn * 2), Color.Transparent);

            llMain.Background = mainBg;

            this.AddView(llMain, lpMain);

            // The selector is 4 * _outselbtn smaller than a button (62 pixels when _width is 90),
            // so it sits inside a button's ring.
            var lp = new RelativeLayout.LayoutParams(_width - _outselbtn * 4, _width - _outselbtn * 4);

            // SELECTOR

            _selector = new LinearLayout(Context);

            var roundBg1 = new GradientDrawable();
            roundBg1.SetColor((int)(IsExpanded ? _btnBg : _toolbarBG));
            roundBg1.SetCornerRadius(_width / 2);

            _selector.Background = roundBg1;
            // Elevation lifts the selector above the button column only when expanded; it is added
            // after llMain, so it is also drawn on top of it.
            _selector.Elevation = IsExpanded ? _outselbtn : 0;

            var imgSel = new ImageView(Context);
            imgSel.SetScaleType(ImageView.ScaleType.FitStart);
            imgSel.SetAdjustViewBounds(true);
            if (CurrentFont == Common.Enums.Font.Normal)
                imgSel.SetImageResource(Resource.Drawable.text_normal);
            if (CurrentFont == Common.Enums.Font.Cursive)
                imgSel.SetImageResource(Resource.Drawable.curisive_normal);
            if (CurrentFont == Common.Enums.Font.Dyslexia)
                imgSel.SetImageResource(Resource.Drawable.dyslexia_normal);

            imgSel.SetColorFilter((IsExpanded ? colorBg : _btnBg));
            imgSel.SetPadding(_imgPadding, _imgPadding, _imgPadding, _imgPadding);

            _selector.AddView(imgSel, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.CenterVertical, Height = _width - _outselbtn * 4, Width = _width - _outselbtn * 4 });

            lp.LeftMargin = _outselbtn * 2;

            this.AddView(_selector, lp);

            // Collapsed, the selector always sits over the single visible button; expanded, it is
            // offset by whole button heights, matching GetOptionY.
            if (!IsExpanded)
            {
                _selector.SetY(_outselbtn * 2);
            }
            else
            {
                // dy is the height of one button's image, and so the spacing between stacked
                // buttons (76 when _width is 90).
                var dy = _width - _outselbtn * 2;

                if (CurrentFont == Common.Enums.Font.Normal)
                    _selector.SetY(_outselbtn * 2);
                if (CurrentFont == Common.Enums.Font.Cursive)
                    _selector.SetY(_outselbtn * 2 + dy);
                if (CurrentFont == Common.Enums.Font.Dyslexia)
                    _selector.SetY(_outselbtn * 2 + dy * 2);
            }

            // EVENTS

            _btnNormal.Click += (s, e) =>
            {
                // Clicks are ignored until the static book view model exists.
                if (BookView.BookVM == null)
                    return;

                // Tapping the current font closes the book view's other panels and toggles
                // expansion; tapping another font animates to it.
                if (CurrentFont == Common.Enums.Font.Normal)
                {
                    if (BV != null)
                    {
                        BV.ColapseFeedbackControl();
                        BV.ColapseAwardControl();
                        BV.ColapseBookViewControl();
                    }
                    // This toggles against the isExpanded argument that this view was built with,
                    // captured by the lambda, not against the property.
                    ShowMainView(!isExpanded);
                }
                else
                {
                    RunAnimation(Common.Enums.Font.Normal);
                }
            };

            _btnCursive.Click += (s, e) =>
            {
                if (BookView.BookVM == null)
                    return;
                if (CurrentFont == Common.Enums.Font.Cursive)
                {
                    if (BV != null)
                    {
                        BV.ColapseFeedbackControl();
                        BV.ColapseAwardControl();
                        BV.ColapseBookViewControl();
                    }

                    ShowMainView(!isExpanded);
                }
                else
                {
                    RunAnimation(Common.Enums.Font.Cursive);
                }
            };

            _btnDis.Click += (s, e) =>
            {
                if (BookView.BookVM == null)
                    return;
                if (CurrentFont == Common.Enums.Font.Dyslexia)
                {
                    if (BV != null)
                    {
                        BV.ColapseFeedbackControl();
                        BV.ColapseAwardControl();
                        BV.ColapseBookViewControl();
                    }

                    ShowMainView(!isExpanded);
                }
                else
                {
                    RunAnimation(Common.Enums.Font.Dyslexia);
                }
            };
        }

        /// <summary>
        /// Lets outside code set the font: a different font animates, while the same font just
        /// redraws in the current state.
        /// </summary>
        public void SetViewType(Common.Enums.Font f)
        {
            if (CurrentFont != f)
            {
                RunAnimation(f);
            }
            else
            {
                ShowMainView(IsExpanded);
            }
        }

        /// <summary>
        /// Animates the selector toward font f, then commits the font and redraws; it returns at
        /// once if there is no book view model or an animation is already running.
        /// </summary>
        void RunAnimation(Common.Enums.Font f)
        {
            if (BookView.BookVM == null)
                return;
            if (_RTAnimTimer != null)
                return;

            _RTAnimTimer = new RunnableTimer();
            _THAnimTimer = new Handler(Looper.MainLooper);
            // Repaints the current font's button as unselected before the selector starts moving
            // away from it.
            SetUnselCurrBtn();

            var isUp = false;
            float dy = 0;
            var dest = GetOptionY(f);
            // The selector's on-screen Y at this moment is the start point; the target comes from
            // the same offset rules ShowMainView uses.
            var curr = _selector.GetY();

            var img = _selector.GetChildAt(0) as ImageView;
            if (f == Common.Enums.Font.Normal)
            {
                img.SetImageResource(Resource.Drawable.text_normal);
            }
            if (f == Common.Enums.Font.Cursive)
            {
                img.SetImageResource(Resource.Drawable.curisive_normal);
            }
            if (f == Common.Enums.Font.Dyslexia)
            {
                img.SetImageResource(Resource.Drawable.dyslexia_normal);
            }

            // The selector icon switches to the target font at once and then fades in through
            // increasing alpha on each tick.
            img.SetColorFilter(_toolbarBG.SetAlpha(20));

            // The distance is split into _animationSteps equal moves; for example, from Normal
            // (14) to Dyslexia (166), dy is 152 / 4 = 38 downward.
            if (curr > dest)
            {
                dy = (curr - dest) / _animationSteps;
                isUp = true;
            }
            else
            {
                dy = (dest - curr) / _animationSteps;
                isUp = false;
            }

            var alphaDy = 0;
            var currStep = 1;

            // The book view's layout control is not collapsed here, unlike the click path, so it
            // can show the per-step font change.
            if (BV != null)
            {
                BV.ColapseFeedbackControl();
                BV.ColapseAwardControl();
            }

            // The tick callback is given a Handler bound to the main looper, which the view calls
            // inside it depend on.
            _RTAnimTimer.Init(_THAnimTimer, _timerDelay, (s3, e3) =>
                {
                    // The book view gets the target font, the total step count and this tick's
                    // index, which runs 1, 2, 3, and so on.
                    BV.BookFontLayoutChangeAnimation(f, _animationSteps, currStep++);

                    // Alpha passed is 20 on the first tick, then 25, 30, and so on.
                    img.SetColorFilter(_toolbarBG.SetAlpha(20 + alphaDy));
                    alphaDy += 5;

                    var stop = false;

                    // Expanded, the loop ends when the next move would reach or pass the target,
                    // including at once when dy is 0; collapsed, it ends after exactly
                    // _animationSteps ticks.
                    if (IsExpanded == true)
                    {
                        var newY = 0f;
                        if (isUp)
                        {
                            newY = _selector.GetY() - dy;
                        }
                        else
                        {
                            newY = _selector.GetY() + dy;
                        }

                        if (isUp && newY > dest)
                        {
                            _selector.SetY(newY);
                        }
                        else if (isUp == false && newY < dest)
                        {
                            _selector.SetY(newY);
                        }
                        else
                        {
                            stop = true;
                        }
                    }
                    else if (currStep - 1 >= _animationSteps)
                    {
                        stop = true;
                    }

                    if (stop)
                    {
                        // Clearing both timer fields releases the lock, so a later RunAnimation
                        // can run.
                        _RTAnimTimer.Stop();
                        _RTAnimTimer = null;
                        _THAnimTimer = null;
                        // Snapping to dest covers the last partial move that the step test above
                        // skipped.
                        _selector.SetY(dest);
                        // Commits the font to the book view only now, after the animation
                        // finishes.
                        CurrentFont = f;
                        ShowMainView(IsExpanded);
                        // Half a second later an expanded picker collapses, so the user sees the
                        // new highlight briefly before the list closes.
                        this.PostDelayed(() =>
                        {
                            if (IsExpanded)
                                ShowMainView();
                        }, 500);
                    }
                });
            _RTAnimTimer.Start();
        }

        /// <summary>
        /// Gives the button of the current font the plain toolbar fill and stroke, with the icon
        /// tinted with the button color, so it no longer looks selected.
        /// </summary>
        void SetUnselCurrBtn()
        {
            LinearLayout cbtn = null;
            if (CurrentFont == Common.Enums.Font.Normal)
            {
                cbtn = _btnNormal;
            }
            if (CurrentFont == Common.Enums.Font.Cursive)
            {
                cbtn = _btnCursive;
            }
            if (CurrentFont == Common.Enums.Font.Dyslexia)
            {
                cbtn = _btnDis;
            }

            var roundBg = new GradientDrawable();
            roundBg.SetColor((int)_toolbarBG);
            roundBg.SetCornerRadius(_width / 2);
            roundBg.SetStroke(_outselbtn, _toolbarBG);

            cbtn.Background = roundBg;

            var img = cbtn.GetChildAt(0) as ImageView;

            img.SetColorFilter(_btnBg);
        }

        /// <summary>
        /// Returns the selector's Y for a font; with _width 90 and _outselbtn 7, Normal is 14,
        /// Cursive 14 + 76 = 90, and Dyslexia 14 + 152 = 166.
        /// </summary>
        private float GetOptionY(Common.Enums.Font f)
        {
            var y = 0f;
            var dy = _width - _outselbtn * 2;
            if (f == Common.Enums.Font.Normal)
            {
                y = _outselbtn * 2;
            }
            if (f == Common.Enums.Font.Cursive)
            {
                y = _outselbtn * 2 + dy;
            }
            if (f == Common.Enums.Font.Dyslexia)
            {
                y = _outselbtn * 2 + dy * 2;
            }

            return y;
        }
    }
}
