/*
 * Draws a floating three-option switcher for the book layout modes Image, ImageMiddleText and
 * Text, and animates changes between them. Each call to ShowMainView rebuilds the whole view tree:
 * a vertical column of round buttons, plus a separate `_selector` overlay that is positioned over
 * the row of the current mode. Tapping the current mode toggles between collapsed (only that
 * button shown) and expanded (all three shown). Picking another mode, by tap or through
 * SetViewType, runs a timed animation. The animation slides the selector, drives BV's layout
 * transition step by step, stores the new mode in the view model, and then collapses the switcher
 * after a short delay.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using belveDex.Android.UIHelpers;
using Common.Enums;
using System;
using belveDex.Android.Extensions;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.OS;
using Android.Content.Res;

namespace belveDex.Android.Activities.Books.Controls
{
    /// <summary>
    /// Every visual attribute is derived from three values: `_width`, `_outselbtn` and
    /// `_imgPadding`. A rebuild therefore always replaces the previous child views, button
    /// references and click handlers rather than updating them.
    /// </summary>
    public class BookViewControl : RelativeLayout
    {
        public BookView BV { get; set; }

        protected Dp dp;

        /// <summary>
        /// These are re-created on every ShowMainView call. Handlers and SetUnselCurrBtn always act
        /// on the instances from the latest build.
        /// </summary>
        private LinearLayout _btnImage;
        private LinearLayout _btnMiddleText;
        private LinearLayout _btnTextOnly;
        /// <summary>
        /// This is the highlight overlay. It is added after the button column, so it draws above
        /// it, and its Y offset marks the active option.
        /// </summary>
        private LinearLayout _selector;
        /// <summary>
        /// The defaults are overwritten in Initialize with values scaled to the screen.
        /// </summary>
        private int _width = 60;
        private int _outselbtn = 5;
        private int _imgPadding = 5;
        private global::Android.Graphics.Color _activeBtn;
        private global::Android.Graphics.Color _btnBg;
        private global::Android.Graphics.Color _toolbarBG;
        /// <summary>
        /// The expanded slide moves a fixed fraction, 1/_animationSteps, of the distance per tick.
        /// When collapsed, the animation simply runs this many ticks.
        /// </summary>
        private int _animationSteps = 4;
        private long _timerDelay = 1;
        /// <summary>
        /// Both stay non-null only while an animation runs. RunAnimation uses `_RTAnimTimer` as its
        /// busy flag.
        /// </summary>
        private global::Android.OS.Handler _THAnimTimer;
        private RunnableTimer _RTAnimTimer;

        /// <summary>
        /// The mode lives in ViewModel.BookViewModel.BookViewState, not in this control. The setter
        /// writes only when the value differs.
        /// </summary>
        public BookViewState CurrentView { get { return ViewModel.BookViewModel.BookViewState; } set { if (ViewModel.BookViewModel.BookViewState != value) ViewModel.BookViewModel.BookViewState = value; } }
        public bool IsExpanded { get; set; }
        /// <summary>
        /// When set, the icons for the current mode are tinted with `_activeBtn`. Any mode change
        /// clears it.
        /// </summary>
        public bool IsLocked { get; set; }

        public BookViewControl(Context context, BookView bv) : base(context)
        {
            BV = bv;
            _activeBtn = Resource.Color.Cschoolyellow.ToColor(context);
            _btnBg = global::Android.Graphics.Color.White;
            _toolbarBG = Resource.Color.Cwhite.ToColor(Context);
            Initialize();
        }

        /// <summary>
        /// The control is built collapsed, because IsExpanded is still false at this point.
        /// </summary>
        private void Initialize()
        {
            dp = new Dp(Context, 1);
            // Sizes use a tenth of the shorter screen side, so they do not change with
            // orientation. Example: on a 1080x1920 screen, w = 108.
            var w = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels);
            w /= 10;

            // Integer maths with w = 108 gives 108 - (9 * 2) = 90, and then `_outselbtn` =
            // `_imgPadding` = 90 / 12 = 7.
            _width = w - (w / 12 * 2);
            _outselbtn = _width / 12;
            _imgPadding = _width / 12;

            ShowMainView(IsExpanded);
        }

        /// <summary>
        /// Sets IsExpanded and rebuilds all children from scratch. When collapsed, only the button
        /// of CurrentView is added to the column.
        /// </summary>
        public void ShowMainView(bool isExpanded = false)
        {
            IsExpanded = isExpanded;

            // Removes the previous build, so repeated calls do not stack layers.
            this.RemoveAllViews();

            LinearLayout outerLayout = new LinearLayout(Context) { Orientation = Orientation.Vertical };
            outerLayout.SetPadding(_outselbtn, _outselbtn, _outselbtn, _outselbtn);
            outerLayout.SetClipToPadding(false);

            var bgColor = _toolbarBG;

            //IMAGE
            _btnImage = new LinearLayout(Context);

            var imageBg = new GradientDrawable();
            // The background is white only for the current option while expanded. Otherwise the
            // button blends into the toolbar colour.
            imageBg.SetColor((isExpanded && CurrentView == BookViewState.Image) ? _btnBg : bgColor);
            imageBg.SetCornerRadius(_width / 2);
            imageBg.SetStroke(_outselbtn, isExpanded ? bgColor : global::Android.Graphics.Color.Transparent);
            _btnImage.Background = imageBg;

            ImageView iv = new ImageView(Context);
            iv.SetScaleType(ImageView.ScaleType.FitStart);
            iv.SetAdjustViewBounds(true);
            // Icon tint rule: the current option while expanded gets the locked colour or bgColor.
            // Every other case gets `_btnBg`. The same rule repeats for the other two buttons.
            iv.SetColorFilter((isExpanded && CurrentView == BookViewState.Image) ? IsLocked ? _activeBtn : bgColor : _btnBg);
            iv.SetImageResource(Resource.Drawable.BTN_BookViewImage);
            iv.SetPadding(_outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding);

            // Each button row is `_width` - 2 * `_outselbtn` square (90 - 14 = 76 in the example).
            // That stride is the `end` used for selector positions.
            _btnImage.AddView(iv, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.CenterVertical, Height = _width - (_outselbtn * 2), Width = _width - (_outselbtn * 2) });

            // When collapsed, only the button for the current mode goes into the column.
            if (isExpanded || CurrentView == BookViewState.Image)
                outerLayout.AddView(_btnImage, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Center });

            //IMAGE AND TEXT
            _btnMiddleText = new LinearLayout(Context);

            var imageMTBg = new GradientDrawable();
            imageMTBg.SetColor((isExpanded && CurrentView == BookViewState.ImageMiddleText) ? _btnBg : bgColor);
            imageMTBg.SetCornerRadius(_width / 2);
            imageMTBg.SetStroke(_outselbtn, isExpanded ? bgColor : global::Android.Graphics.Color.Transparent);
            _btnMiddleText.Background = imageMTBg;

            var imageMT = new ImageView(Context);
            imageMT.SetScaleType(ImageView.ScaleType.FitStart);
            imageMT.SetAdjustViewBounds(true);
            imageMT.SetColorFilter((isExpanded && CurrentView == BookViewState.ImageMiddleText) ? IsLocked ? _activeBtn : bgColor : _btnBg);
            imageMT.SetImageResource(Resource.Drawable.BTN_BookViewMiddle);
            imageMT.SetPadding(_outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding);

            _btnMiddleText.AddView(imageMT, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.CenterVertical, Height = _width - (_outselbtn * 2), Width = _width - (_outselbtn * 2) });

            if (isExpanded || CurrentView == BookViewState.ImageMiddleText)
                outerLayout.AddView(_btnMiddleText, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Center });

            //TEXT ONLY
            _btnTextOnly = new LinearLayout(Context);

            var textBg = new GradientDrawable();
            textBg.SetColor((isExpanded && CurrentView == BookViewState.Text) ? _btnBg : bgColor);
            textBg.SetCornerRadius(_width / 2);
            textBg.SetStroke(_outselbtn, isExpanded ? bgColor : global::Android.Graphics.Color.Transparent);
            _btnTextOnly.Background = textBg;

            var imageText = new ImageView(Context);
            imageText.SetScaleType(ImageView.ScaleType.FitStart);
            imageText.SetAdjustViewBounds(true);
            imageText.SetColorFilter((isExpanded && CurrentView == BookViewState.Text) ? IsLocked ? _activeBtn : bgColor : _btnBg);
            imageText.SetImageResource(Resource.Drawable.BTN_BookViewText);
            imageText.SetPadding(_outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding);

            _btnTextOnly.AddView(imageText, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.CenterVertical, Height = _width - (_outselbtn * 2), Width = _width - (_outselbtn * 2) });
            if (isExpanded || CurrentView == BookViewState.Text)
                outerLayout.AddView(_btnTextOnly, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Center });

            var outerLayoutP = new RelativeLayout.LayoutParams(LP.WW);

            var parentBGLayout = new GradientDrawable();
            parentBGLayout.SetColor(isExpanded ? bgColor : global::Android.Graphics.Color.Transparent);
            // The corner radius is half the button plus padding, so the column reads as a pill
            // shape when expanded. When collapsed the background is transparent.
            parentBGLayout.SetCornerRadius((_width + (_outselbtn * 2)) / 2);
            parentBGLayout.SetStroke((int)(_outselbtn * 2f), global::Android.Graphics.Color.Transparent);
            outerLayout.Background = parentBGLayout;

            this.AddView(outerLayout, outerLayoutP);

            // The selector is 4 * `_outselbtn` smaller than `_width` (62 in the example). This
            // leaves a 7px inset inside each 76px row, centred.
            var selectedL = new RelativeLayout.LayoutParams(_width - (_outselbtn * 4), _width - (_outselbtn * 4));

            _selector = new LinearLayout(Context);

            var selectedLayout = new GradientDrawable();
            selectedLayout.SetColor(isExpanded ? _btnBg : _toolbarBG);
            selectedLayout.SetCornerRadius(_width / 2);
            _selector.Background = selectedLayout;
            // Elevation lifts the selector above the buttons only when expanded.
            _selector.Elevation = IsExpanded ? _outselbtn : 0;

            ImageView imageSelectedView = new ImageView(Context);
            imageSelectedView.SetScaleType(ImageView.ScaleType.FitStart);
            imageSelectedView.SetAdjustViewBounds(true);
            // The selector icon follows CurrentView. A value outside these three leaves it without
            // an image.
            if (CurrentView == BookViewState.Image)
                imageSelectedView.SetImageResource(Resource.Drawable.BTN_BookViewImage);
            if (CurrentView == BookViewState.ImageMiddleText)
                imageSelectedView.SetImageResource(Resource.Drawable.BTN_BookViewMiddle);
            if (CurrentView == BookViewState.Text)
                imageSelectedView.SetImageResource(Resource.Drawable.BTN_BookViewText);
            imageSelectedView.SetColorFilter(isExpanded ? IsLocked ? _activeBtn : bgColor : IsLocked ? _activeBtn : _btnBg);
            imageSelectedView.SetPadding(_imgPadding, _imgPadding, _imgPadding, _imgPadding);
            _selector.AddView(imageSelectedView, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.CenterVertical, Height = _width - (_outselbtn * 4), Width = _width - (_outselbtn * 4) });

            // The left margin is the column padding plus the inset: 7 + 7 = 14 in the example.
            selectedL.LeftMargin = _outselbtn * 2;

            this.AddView(_selector, selectedL);

            if (!isExpanded)
            {
                _selector.SetY(_outselbtn * 2);
            }
            else
            {
                // Y offsets are 2 * `_outselbtn` plus one row height per option. Example values
                // are 14, 90 and 166. These match GetOptionY.
                var end = _width - (_outselbtn * 2);
                if (CurrentView == BookViewState.Image)
                    _selector.SetY(_outselbtn * 2);
                if (CurrentView == BookViewState.ImageMiddleText)
                    _selector.SetY(_outselbtn * 2 + end);
                if (CurrentView == BookViewState.Text)
                    _selector.SetY(_outselbtn * 2 + (end * 2));
            }

            // Each handler captures this build's `isExpanded`, which equals IsExpanded because
            // every state change rebuilds and re-attaches handlers.
            _btnImage.Click += (s, e) =>
            {
                // Input is ignored until BookView.BookVM is available.
                if (BookView.BookVM == null)
                    return;

                // Tapping the active mode collapses BV's other panels and toggles between
                // collapsed and expanded. Tapping another mode unlocks and animates to it.
                if (CurrentView == BookViewState.Image)
                {
                    if (BV != null)
                    {
                        BV.ColapseFeedbackControl();
                        BV.ColapseAwardControl();
                        BV.ColapseFontViewControl();
                    }
                    ShowMainView(!isExpanded);
                }
                else
                {
                    IsLocked = false;
                    RunAnimation(BookViewState.Image);
                }
            };
            // A long press always collapses BV's panels. It toggles the lock only while collapsed,
            // then rebuilds to show the new tint.
            _btnImage.LongClick += (s, e) =>
            {
                if (BookView.BookVM == null)
                    return;

                if (BV != null)
                {
                    BV.ColapseFeedbackControl();
                    BV.ColapseAwardControl();
                    BV.ColapseFontViewControl();
                }

                if (!IsExpanded)
                {
                    IsLocked = !IsLocked;
                    ShowMainView(isExpanded);
                }
            };

            // This follows the same tap rules as the image button, for ImageMiddleText.
            _btnMiddleText.Click += (s, e) =>
            {
                if (BookView.BookVM == null)
                    return;
                if (CurrentView == BookViewState.ImageMiddleText)
                {
                    if (BV != null)
                    {
                        BV.ColapseFeedbackControl();
                        BV.ColapseAwardControl();
                        BV.ColapseFontViewControl();
                    }
                    ShowMainView(!isExpanded);
                }
                else
                {
                    IsLocked = false;
                    RunAnimation(BookViewState.ImageMiddleText);
                }
            };
            // This follows the same long-press rules as the image button.
            _btnMiddleText.LongClick += (s, e) =>
            {
                if (BookView.BookVM == null)
                    return;

                if (BV != null)
                {
                    BV.ColapseFeedbackControl();
                    BV.ColapseAwardControl();
                    BV.ColapseFontViewControl();
                }

                if (!IsExpanded)
                {
                    IsLocked = !IsLocked;
                    ShowMainView(isExpanded);
                }
            };

            // This follows the same tap rules as the image button, for Text.
            _btnTextOnly.Click += (s, e) =>
            {
                if (BookView.BookVM == null)
                    return;

                if (CurrentView == BookViewState.Text)
                {
                    if (BV != null)
                    {
                        BV.ColapseFeedbackControl();
                        BV.ColapseAwardControl();
                        BV.ColapseFontViewControl();
                    }
                    ShowMainView(!isExpanded);
                }
                else
                {
                    IsLocked = false;
                    RunAnimation(BookViewState.Text);
                }
            };
            // This follows the same long-press rules as the image button.
            _btnTextOnly.LongClick += (s, e) =>
            {
                if (BookView.BookVM == null)
                    return;

                if (BV != null)
                {
                    BV.ColapseFeedbackControl();
                    BV.ColapseAwardControl();
                    BV.ColapseFontViewControl();
                }

                if (!IsExpanded)
                {
                    IsLocked = !IsLocked;
                    ShowMainView(isExpanded);
                }
            };
        }

        /// <summary>
        /// External entry point. A different mode goes through the full animation. The same mode
        /// only redraws at the current expansion, which also refreshes colours.
        /// </summary>
        public void SetViewType(BookViewState vt)
        {
            if (CurrentView != vt)
            {
                IsLocked = false;
                RunAnimation(vt);
            }
            else
            {
                ShowMainView(IsExpanded);
            }
        }

        /// <summary>
        /// Moves to mode `vt` over several timer ticks and commits CurrentView only when finished.
        /// During the run CurrentView still holds the old mode.
        /// </summary>
        private void RunAnimation(BookViewState vt)
        {
            if (BookView.BookVM == null)
                return;

            // A request that arrives during a running animation is dropped, not queued.
            if (_RTAnimTimer != null)
                return;

            _RTAnimTimer = new RunnableTimer();
            // Ticks are posted to the main looper, so view changes in the callback happen on the
            // UI thread.
            _THAnimTimer = new global::Android.OS.Handler(global::Android.OS.Looper.MainLooper);

            // This must run before CurrentView changes, because it restyles the button of the mode
            // being left.
            SetUnselCurrBtn();

            bool isUp = false;
            float dy = 0;

            var dest = GetOptionY(vt);
            var currY = _selector.GetY();

            var im = _selector.GetChildAt(0) as ImageView;

            // The selector shows the target icon immediately, tinted faintly, while it travels.
            if (vt == BookViewState.Image)
                im.SetImageResource(Resource.Drawable.BTN_BookViewImage);
            if (vt == BookViewState.ImageMiddleText)
                im.SetImageResource(Resource.Drawable.BTN_BookViewMiddle);
            if (vt == BookViewState.Text)
                im.SetImageResource(Resource.Drawable.BTN_BookViewText);

            im.SetColorFilter(_toolbarBG.SetAlpha(20));

            // The step size is the distance divided by _animationSteps. Example: Image(14) to
            // Text(166) gives dy = 152 / 4 = 38, moving down.
            if (currY > dest)
            {
                dy = (currY - dest) / _animationSteps;
                isUp = true;
            }
            else
            {
                dy = (dest - currY) / _animationSteps;
                isUp = false;
            }

            // Both values are captured by the tick closure and advance on each tick. `currStep`
            // counts 1, 2, 3… for BV, and the value passed to SetAlpha rises by 5 per tick.
            int alphaDy = 0;
            int currStep = 1;

            if (BV != null)
            {
                BV.ColapseFeedbackControl();
                BV.ColapseAwardControl();
                BV.ColapseFontViewControl();
            }

            _RTAnimTimer.Init(_THAnimTimer, _timerDelay, (s3, e3) =>
            {
                // BV gets the target mode, the total step count and this tick's step number, so it
                // can stage its own layout transition.
                BV.BookViewLayoutChangeAnimation(vt, _animationSteps, currStep++);
                im.SetColorFilter(_toolbarBG.SetAlpha(20 + alphaDy));
                alphaDy += 5;

                bool isAnimationFinished = false;
                // When expanded, the animation ends when the next step would reach or pass `dest`.
                // In the 14-to-166 example, ticks place the selector at 52, 90 and 128. The 4th
                // tick computes 166, which is not below `dest`, so it finishes. If start equals
                // `dest`, dy is 0 and it finishes on the first tick.
                if (IsExpanded)
                {
                    var nextY = 0f;

                    if (isUp)
                        nextY = _selector.GetY() - dy;
                    else
                        nextY = _selector.GetY() + dy;

                    if (isUp && nextY > dest)
                    {
                        _selector.SetY(nextY);
                    }
                    else if (!isUp && nextY < dest)
                    {
                        _selector.SetY(nextY);
                    }
                    else
                    {
                        isAnimationFinished = true;
                    }
                }
                else if (currStep - 1 >= _animationSteps)
                {
                    // When collapsed, the selector does not move. The animation ends after the 4th
                    // tick, when `currStep` has become 5.
                    isAnimationFinished = true;
                }

                if (isAnimationFinished)
                {
                    // Clearing both fields releases the busy guard, so a later RunAnimation can
                    // start.
                    _RTAnimTimer.Stop();
                    _RTAnimTimer = null;
                    _THAnimTimer = null;

                    // Snapping to `dest` removes any leftover from float stepping. The new mode is
                    // committed only after that, and then the tree is rebuilt.
                    _selector.SetY(dest);
                    CurrentView = vt;
                    ShowMainView(IsExpanded);

                    // After 500 ms an expanded switcher collapses by itself, if it is still
                    // expanded then.
                    this.PostDelayed(new System.Action(() =>
                    {
                        if (IsExpanded)
                            ShowMainView(false);
                    }), 500);
                }
            });
            _RTAnimTimer.Start();
        }

        /// <summary>
        /// Makes the button for the current mode look unselected: toolbar fill and stroke, white
        /// icon. It only works for the three known modes, since `curr` stays null otherwise.
        /// </summary>
        private void SetUnselCurrBtn()
        {
            LinearLayout curr = null;
            if (CurrentView == BookViewState.Image)
                curr = _btnImage;
            if (CurrentView == BookViewState.ImageMiddleText)
                curr = _btnMiddleText;
            if (CurrentView == BookViewState.Text)
                curr = _btnTextOnly;

            var bg = new GradientDrawable();
            bg.SetColor(_toolbarBG);
            bg.SetCornerRadius(_width / 2);
            bg.SetStroke(_outselbtn, _toolbarBG);
            curr.Background = bg;

            var cIm = curr.GetChildAt(0) as ImageView;
            cIm.SetColorFilter(_btnBg);
        }

        /// <summary>
        /// Returns the selector's Y for a mode, using the same offsets as ShowMainView. Any other
        /// value gives 0.
        /// </summary>
        private float GetOptionY(BookViewState v)
        {
            var y = 0f;
            // `end` is one button row height, `_width` minus twice the padding.
            var end = _width - (_outselbtn * 2);
            if (v == BookViewState.Image)
                y = _outselbtn * 2;
            if (v == BookViewState.ImageMiddleText)
                y = _outselbtn * 2 + end;
            if (v == BookViewState.Text)
                y = _outselbtn * 2 + (end * 2);

            return y;
        }
    }
}
