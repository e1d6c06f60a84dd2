/*
 * Builds one book tile for a book chooser: an SVG cover shown in a WebView inside a circular
 * progress ring, four round button slots set on the right half of a circle, a lock overlay for
 * locked books, a pie-style download indicator and a two-line title. OnCreate lays the tile out
 * once. OnViewCreated starts loading the cover on a worker task and starts a 100 ms poll timer
 * that runs SetDownloadImage and then CheckEnd. CheckEnd, SetDownloadImage, SetImageState and
 * ClickOnBook each reload the view model from BookChooserViewModel.BookChoiceViewModelDictionary
 * first, so they follow the shared model. Once the book is downloaded and accessible,
 * StartAnimation slides the buttons out, and Refresh recolors the tile; every tap goes through
 * ClickOnBook, which opens the book activity with a mode number.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Webkit;
using Common;
using Common.Enums;
using belveDex.Android.Activities.Books.Controls;
using belveDex.Android.Extensions;
using belveDex.Android.Helpers;
using belveDex.Android.UIHelpers;
using ViewModel;
using Common.AV;
using System.IO;
using AndroidMenu;
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using Java.Interop;
using Model;
using ImageView = Android.Widget.ImageView;
using Java.IO;
using Java.Nio.Charset;
using LinearLayout = Android.Widget.LinearLayout;
using Orientation = Android.Widget.Orientation;
using System.Threading.Tasks;
using System.Linq;
using ColorExtensions = belveDex.Android.Extensions.ColorExtensions;
using Color = Android.Graphics.Color;
using Android.Views.Animations;

namespace belveDex.Android.Activities.Books
{
    /// <summary>
    /// Holds one book's view model, the BookChooser that owns the tile and the shared flyout menu,
    /// which ClickOnBook closes before it opens anything.
    /// </summary>
    public class BookChoiceView : BaseView
    {
        /// <summary>
        /// Replaced by the dictionary entry with the same language, reading level and ID whenever
        /// the tile checks its state, so fields read from the constructor's copy can be stale until
        /// then.
        /// </summary>
        private BookChoiceViewModel _viewModel;

        LinearLayout _root;
        WebView _svgView;
        FlyOutContainer _leftMenu;
        TextView _bookName = null;
        ProgressBar _bookProgress = null;
        RelativeLayout _rlProgressProgress = null;
        ImageView _imgListen = null, _imgRead = null, _imgQuestions = null, _imgRecord = null, _imgTestResults = null;
        RelativeLayout _rootImg;
        ImageView _imgDownload = null;
        public int GetBookID => _viewModel.ID;
        /// <summary>
        /// _lstBtns and _lstImgs run in parallel: DrawItems appends one circle and one icon per
        /// drawn slot in the same order, so list index j belongs to the slot DrawItems numbers j +
        /// 1. MoveItems and RefreshImages index both lists by that rule.
        /// </summary>
        List<LinearLayout> _lstBtns = new List<LinearLayout>();
        List<ImageView> _lstImgs = new List<ImageView>();
        /// <summary>
        /// Last percent that CircleProgress drew. It starts at -1 so that the first call always
        /// produces a bitmap, even for 0.
        /// </summary>
        int _dravedProgress = -1;
        private BookChooser _bc;
        Handler _THAnimFlower;
        RunnableTimer _RTAnimFlower;
        /// <summary>
        /// Slide position of the buttons, from 0 (pulled in) to the maxPoints given to
        /// StartAnimation. OnCreate sets it to 10 for a ready book and to 0 otherwise.
        /// </summary>
        int _n;
        /// <summary>
        /// True while the expand timer is ticking; StartAnimation and SetImageState check it so
        /// that a second timer is not started.
        /// </summary>
        bool _animationRunned;
        Handler _THAnim;
        RunnableTimer _RTAnim;
        long lastClickTime;
        /// <summary>
        /// Blocks a second open while a book or subscription screen is starting. Refresh,
        /// RegisterEvents, OnCreateView, OnViewCreated and both failure paths of ClickOnBook clear
        /// it.
        /// </summary>
        bool _clicked;
        /// <summary>
        /// Turns true once the real cover has been loaded into the WebView, so SetImage loads it
        /// only once.
        /// </summary>
        bool _imageSetted;
        /// <summary>
        /// Only stores references; no view exists until OnCreate runs, so Refresh and the state
        /// methods depend on OnCreate having built the tile.
        /// </summary>
        public BookChoiceView(BookChoiceViewModel bcvm,BookChooser bc, FlyOutContainer menu)
        {
            _bc = bc;
            _viewModel = bcvm;
            _leftMenu = menu;
        }

        /// <summary>
        /// False when no view model is set; otherwise the book's own test flag. Combined with IsAI,
        /// it shifts the slot numbers used throughout the layout code.
        /// </summary>
        public bool IsTestBook()
        {
            return _viewModel != null && _viewModel.BookChoice.IsTestBook;
        }

        /// <summary>
        /// True only for two fixed book IDs. For test books with these IDs, the progress ring stays
        /// empty for any user who is not a student.
        /// </summary>
        public bool IsMH()
        {
            return _viewModel != null && (_viewModel.ID == 1036 || _viewModel.ID == 1044);
        }

        /// <summary>
        /// A book that is IsMH is never IsAI, whatever its language; otherwise IsAI holds for
        /// language IDs 1, 2, 3 and 5. A test book that is IsAI uses the shifted slot layout in
        /// DrawItems, DrawItemsClicable, MoveItems and RefreshImages.
        /// </summary>
        public bool IsAI()
        {
            if (IsMH())
            {
                return false;
            }
            return _viewModel != null && (_viewModel.BookChoice.LanguageID == 1 ||
                _viewModel.BookChoice.LanguageID == 2 ||
                _viewModel.BookChoice.LanguageID == 3 ||
                _viewModel.BookChoice.LanguageID == 5);
        }
        /// <summary>
        /// Moves the side buttons from the collapsed position (_n = 0) out to the resting ring (_n
        /// = maxPoints), one step per 20 ms tick. With maxPoints 10 the move takes about 200 ms.
        /// All work is posted to the UI thread of _imgDownload, or of _rootImg when there is no
        /// download image, so nothing runs before the tile exists.
        /// </summary>
        void StartAnimation(int maxPoints)
        {
            View postView = (View)_imgDownload ?? _rootImg;
            if (postView == null)
            {
                return;
            }
            postView.Post(() =>
            {
                if (_animationRunned)
                {
                    return;
                }

                // A slide that is already part way (0 < _n < maxPoints) is left alone. When _n
                // already equals maxPoints the timer runs for one tick: _n becomes maxPoints + 1,
                // is clamped back, MoveItems redraws the resting position and the timer stops.
                if (_n > 0 && _n < maxPoints)
                {
                    return;
                }

                _animationRunned = true;
                bool bIsExpand = true;
                _RTAnimFlower = new RunnableTimer();
                _THAnimFlower = new Handler(Looper.MainLooper);
                // bIsExpand is set true just above, so each tick adds one to _n. The clamps keep
                // _n inside 0..maxPoints before MoveItems uses it as a fraction of maxPoints.
                _RTAnimFlower.Init(_THAnimFlower, 20, (s3, e3) =>
                {
                    if (bIsExpand)
                    {
                        _n = _n + 1;
                    }
                    else
                    {
                        _n = _n - 1;
                    }
                    if (_n > maxPoints)
                    {
                        _n = maxPoints;
                    }

                    if (_n < 0)
                    {
                        _n = 0;
                    }

                    MoveItems(_n, maxPoints);
                    // Reaching either end stops the timer and clears _animationRunned, so a later
                    // StartAnimation call can run again.
                    if (_n <= 0 || _n >= maxPoints)
                    {
                        _RTAnimFlower.Stop();
                        if (_n < 0)
                        {
                            _n = 0;
                        }

                        if (_n > maxPoints)
                        {
                            _n = maxPoints;
                        }

                        _animationRunned = false;
                    }
                });
                _RTAnimFlower.Start();
            });
        }

        /// <summary>
        /// Guards MoveItems against re-entry while it rewrites the layout parameters.
        /// </summary>
        private bool isMoving = false;
        TextView _tvrecCount = null;
        /// <summary>
        /// Blank bitmap created by the first CircleProgress call at that call's width; later calls
        /// copy it, so the first call fixes its size (153 at every call site).
        /// </summary>
        Bitmap _bitmapImmitable;
        /// <summary>
        /// Download percentage last shown. When the zip size is unknown, SetDownloadImage also uses
        /// it as a looping counter.
        /// </summary>
        int percent = 0;
        /// <summary>
        /// Places the existing buttons and icons at one step of the slide. The geometry is
        /// recomputed from the screen exactly as OnCreate sizes DrawItems, so both must keep the
        /// same formula. Each element's distance from the centre shrinks by nOffset, which falls
        /// linearly from bWidth at nPos 0 to 0 at nPos = nTotalPos. Example: a shorter screen side
        /// of 1080 px gives nWidth 514, bWidth 146 and r 184; at step 5 of 10 nOffset is 73, so the
        /// buttons sit at radius 111.
        /// </summary>
        void MoveItems(int nPos, int nTotalPos)
        {
            // Without a Context the screen size can't be read, so nothing moves.
            if (Context == null)
                return;

            if (isMoving == true)
                return;

            isMoving = true;

            int nWidth = (int)(Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 2.1f);
            int nItems = 8;

            // alpha points straight up in screen coordinates, where y grows downward; nItems 8
            // puts neighbouring slots 45 degrees apart.
            double alpha = -Math.PI / 2;
            int cx = nWidth / 2;
            int cy = nWidth / 2;
            int bWidth = (int)(nWidth / 3.5f);
            int r = cx - bWidth / 2;
            int bWidthMini = (int)(bWidth / 2f);
            int rMini = cx - bWidth / 2 + bWidthMini / 4;

            for (int i = 0; i < _lstBtns.Count; i++)
            {
                LinearLayout bt = _lstBtns[i];
                ImageView imgView = _lstImgs[i];
                double itemAngle = 0;
                if ((i + 1) == 0)
                {
                    itemAngle = alpha;
                }
                else
                {
                    // List index i is slot i + 1 of DrawItems, so index 1 sits at alpha + 2·2π/8 =
                    // 0 radians, the right edge. With the numbers above at rest, x = 257 + 184 =
                    // 441 and y = 257, giving a top-left of 368, 184. At step 0 the radius is 184
                    // − 146 = 38, so x is 295.
                    itemAngle = alpha + ((i + 1) * 2 * Math.PI / nItems);
                }

                // The float cast makes the step fractional: 146 / 10 gives 14.6 per step. Every
                // caller passes 10 as nTotalPos.
                int nOffset = (int)(bWidth - (float)((float)bWidth / (float)nTotalPos * nPos));
                int x = (int)(cx + Math.Cos(itemAngle) * (r - nOffset));
                int y = (int)(cy + Math.Sin(itemAngle) * (r - nOffset));
                // Icons travel on their own radius rMini, a quarter of a mini width further out
                // than r, but they shift by the same nOffset, so each icon keeps its place
                // relative to its button.
                int xm = (int)(cx + Math.Cos(itemAngle) * (rMini - nOffset));
                int ym = (int)(cy + Math.Sin(itemAngle) * (rMini - nOffset));

                int xFinal = x - bWidth / 2;
                int yFinal = y - bWidth / 2;
                int xmFinal = xm - bWidthMini / 2;
                int ymFinal = ym - bWidthMini / 2;
                // These casts rely on both views sitting in a RelativeLayout; DrawItems adds them
                // to _rootImg, which is one.
                RelativeLayout.LayoutParams btPam = (RelativeLayout.LayoutParams)bt.LayoutParameters;
                RelativeLayout.LayoutParams imgPam = (RelativeLayout.LayoutParams)imgView.LayoutParameters;
                // The recording button is list index 2, or 1 for test books in an IsAI language.
                // The recording-count badge is placed against that slot in DrawItems, so it has to
                // move with this button, using the same offsets: right edge minus wr/1.5, and a
                // third of the way down.
                if (i == ((IsTestBook() && IsAI()) ? 1 : 2))
                {
                    int nWidthRecordNumber = bWidth / 4;
                    int xp = xFinal + bWidth - (int)(nWidthRecordNumber / 1.5f);
                    int yp = yFinal + (bWidth / 3);
                    RelativeLayout.LayoutParams tvrecPam = (RelativeLayout.LayoutParams)_tvrecCount.LayoutParameters;
                    tvrecPam.LeftMargin = xp;
                    tvrecPam.TopMargin = yp;
                    _tvrecCount.LayoutParameters = tvrecPam;
                }
                // Assigning LayoutParameters again makes each view apply its changed margins.
                btPam.LeftMargin = xFinal;
                btPam.TopMargin = yFinal;
                bt.LayoutParameters = btPam;
                imgPam.LeftMargin = xmFinal;
                imgPam.TopMargin = ymFinal;
                imgView.LayoutParameters = imgPam;
            }

            isMoving = false;
        }

        /// <summary>
        /// Creates the circles and icons for slots 1 to 4 (the loop skips slot 0 and slots 5 to 7),
        /// plus the recording-count badge, and appends them to _lstBtns and _lstImgs. Each slot's
        /// role comes from comparing i with an index that is one lower for test books in an IsAI
        /// language. The fill shows what the current student must do: transparent when the activity
        /// is not required, #78A7FF when it is required with no result yet, #4BC400 when done and
        /// #EB3D00 when not done.
        /// </summary>
        private void DrawItems(RelativeLayout rl,int width, int height)
        {
                int nItems = 8;

                double alpha = -Math.PI / 2;
                int cx = width / 2;
                int cy = height / 2;
                int bWidth = (int)(width / 3.5f);
                int r = cx - bWidth / 2;
                int bWidthMini = (int)(bWidth / 2f);
                int rMini = cx - bWidth / 2 + bWidthMini / 4;

                // These flags start false, so for teachers and other non-students every circle
                // gets a transparent fill. Only a student's entry for this book's language can set
                // them.
                bool readRequired = false;
                bool listenRequired = false;
                bool recordRequired = false;

                if (BaseViewModel.CurrentUser.UserEnumType == Common.Enums.UserType.Student)
                {
                    foreach (UserLanguage ul in ((BelveDexUser)BaseViewModel.CurrentUser).Languages)
                    {
                        if (ul.LanguageID == _viewModel.BookChoice.LanguageID)
                        {
                            readRequired = ul.IsReadingRequired;
                            listenRequired = ul.IsListeningRequired;
                            recordRequired = ul.IsRecordingRequired;
                            break;
                        }
                    }
                }

            
                // A student always has to record a test book, whatever the language settings say.
                if (IsTestBook() && BaseViewModel.CurrentUser.UserEnumType == Common.Enums.UserType.Student)
                {
                    recordRequired = true;
                }

                for (int i = 0; i < nItems; i++)
                {
                    if (i != 0 && i <= 4)
                    {
                        double itemAngle = 0;
                        if (i == 0)
                        {
                            itemAngle = alpha;
                        }
                        else
                        {
                            // i · 2π/8 places slot 1 up and to the right, slot 2 on the right,
                            // slot 3 down and to the right and slot 4 straight down.
                            itemAngle = alpha + i * 2 * Math.PI / nItems;
                        }

                        int x = (int)(cx + Math.Cos(itemAngle) * r);
                        int y = (int)(cy + Math.Sin(itemAngle) * r);
                        int xm = (int)(cx + Math.Cos(itemAngle) * rMini);
                        int ym = (int)(cy + Math.Sin(itemAngle) * rMini);

                        LinearLayout bt = new LinearLayout(Context);
                        GradientDrawable shape = new GradientDrawable();
                        Color bColor = Color.Transparent;
                        // The extra slot 4 exists only for test books in an IsAI language. For a
                        // student it always gets the required color and has no done state.
                        if (IsTestBook() && IsAI() && i == 4 && BaseViewModel.CurrentUser.UserEnumType == Common.Enums.UserType.Student)
                        {
                            bColor = Color.ParseColor("#78A7FF");
                        }
                        // Questions slot: slot 4, or slot 3 in the shifted layout. IsQuestionsDone
                        // returns null, true or false, which map to the required, done and
                        // not-done colors; non-students keep a transparent fill.
                        if (i == ((IsTestBook() && IsAI()) ? 3 : 4) && BaseViewModel.CurrentUser.UserEnumType == Common.Enums.UserType.Student)
                        {
                            bColor = Color.ParseColor("#78A7FF");
                            bool? isQuestionDone = IsQuestionsDone(IsTestBook());
                            if (isQuestionDone != null)
                            {
                                bColor = (bool)isQuestionDone ? Color.ParseColor("#4BC400") : Color.ParseColor("#EB3D00");
                            }
                        }

                        // Recording slot. GetRecordingColor may return a progress color, but when
                        // recording isn't required the fill is forced back to transparent, so
                        // recorded pages only show for students who must record.
                        if (i == ((IsTestBook() && IsAI()) ? 2 : 3))
                        {
                            bColor = GetRecordingColor(recordRequired);
                            if (!recordRequired)
                            {
                                bColor = Color.Transparent;
                            }
                        }

                        // Slot 2 (slot 1 in the shifted layout) takes its color from the listening
                        // requirement and IsListenDone. For test books the circle is hidden, but
                        // it is still added and MoveItems still moves it.
                        if (i == ((IsTestBook() && IsAI()) ? 1 : 2))
                        {
                            if (IsTestBook())
                            {
                                bt.Visibility = ViewStates.Invisible;
                            }
                            if (listenRequired)
                            {
                                bColor = Color.ParseColor("#78A7FF");
                                bool? isCorrectmp3 = _viewModel.IsListenDone();
                                if (isCorrectmp3 != null)
                                {
                                    bColor = (bool)isCorrectmp3 ? Color.ParseColor("#4BC400") : Color.ParseColor("#EB3D00");
                                }
                            }
                            else
                            {
                                bColor = Color.Transparent;
                            }
                        }

                        // Slot 1 (index 0 in the shifted layout) takes its color from the reading
                        // requirement and IsReadDone, and is hidden for test books.
                        if (i == ((IsTestBook() && IsAI()) ? 0 : 1))
                        {
                            if (IsTestBook())
                            {
                                bt.Visibility = ViewStates.Invisible;
                            }
                            if (readRequired)
                            {
                                bColor = Color.ParseColor("#78A7FF");
                                bool? isCorrectrbl = _viewModel.IsReadDone();
                                if (isCorrectrbl != null)
                                {
                                    bColor = (bool)isCorrectrbl ? Color.ParseColor("#4BC400") : Color.ParseColor("#EB3D00");
                                }
                            }
                            else
                            {
                                bColor = Color.Transparent;
                            }
                        }
                        shape.SetColor(bColor);
                        // A corner radius of half the width turns the square LinearLayout into a
                        // circle, outlined in white at 3 * lu.
                        shape.SetCornerRadius(bWidth / 2);
                        shape.SetStroke((int)(3 * lu), Color.White);
                        bt.Background = shape;
                        // The position passed is half a width up and left of (x, y), so the circle
                        // is centred on the slot point.
                        rl.AddView(bt, bWidth, bWidth,
                            x - bWidth / 2,
                            y - bWidth / 2);

                        _lstBtns.Add(bt);

                        ImageView img = new ImageView(Context);
                        img.SetScaleType(ImageView.ScaleType.CenterInside);
                        // The white color filter tints every icon white, whatever its source
                        // colors.
                        img.SetColorFilter(Color.White);
                        if (IsTestBook() && IsAI() && i == 4)
                        {
                            img.SetImageResource(Resource.Drawable.svgBicon);
                        }
                        if (i == ((IsTestBook() && IsAI()) ? 3 : 4))
                        {
                            img.SetImageResource(Resource.Drawable.svgRTicon);
                        }
                        if (i == ((IsTestBook() && IsAI()) ? 2 : 3))
                        {
                            img.SetImageResource(Resource.Drawable.svgRecord);
                        }
                        if (i == ((IsTestBook() && IsAI()) ? 1 : 2))
                        {
                            img.SetImageResource(Resource.Drawable.svgRblIcon);
                            if (IsTestBook())
                            {
                                img.Visibility = ViewStates.Invisible;
                            }
                        }
                        if (i == ((IsTestBook() && IsAI()) ? 0 : 1))
                        {
                            img.SetImageResource(Resource.Drawable.svgMp3Icon);
                            if (IsTestBook())
                            {
                                img.Visibility = ViewStates.Invisible;
                            }
                        }
                        rl.AddView(img, bWidthMini, bWidthMini,
                            xm - bWidthMini / 2,
                            ym - bWidthMini / 2);

                        _lstImgs.Add(img);

                        // The badge is created once, beside the recording slot. Its side wr is a
                        // quarter of a button, its left edge sits wr/1.5 short of the button's
                        // right edge and its top a third of the way down. Example with bWidth 146:
                        // wr is 36, so the badge sits 146 − 24 = 122 px right of the button's left
                        // edge and 48 px down.
                        if (i == ((IsTestBook() && IsAI()) ? 2 : 3))
                        {
                            int wr = bWidth / 4;
                            int xp = x - bWidth / 2 + bWidth - (int)(wr / 1.5f);
                            int yp = y - bWidth / 2 + bWidth / 3;
                            _tvrecCount = new TextView(Context);
                            _tvrecCount.Gravity = GravityFlags.Center;
                            _tvrecCount.SetTextColor(Color.White);
                            _tvrecCount.Typeface = Typeface.CreateFromAsset(Context.Assets, Settings.InstructionsFont);
                            _tvrecCount.SetTextSize(ComplexUnitType.Px, wr / 2);
                            GradientDrawable orangebg = new GradientDrawable();
                            orangebg.SetCornerRadius(wr / 2);
                            orangebg.SetColor(Color.ParseColor("#EB3D00"));
                            orangebg.SetStroke((int)(2 * lu), Color.White);
                            _tvrecCount.Background = orangebg;
                            rl.AddView(_tvrecCount, wr, wr, xp, yp);
                            // The badge shows AwardsCount and is hidden when the count is null or
                            // zero; for null its text is still set to "0".
                            int? nAwardsCount = AwardsCount();
                            _tvrecCount.Text = nAwardsCount == null ? "0" : ((int)nAwardsCount).ToString();
                            if (nAwardsCount != null && ((int)nAwardsCount) > 0)
                            {
                                _tvrecCount.Visibility = ViewStates.Visible;
                            }
                            else
                            {
                                _tvrecCount.Visibility = ViewStates.Invisible;
                            }
                        }
                    }
                }
        }

        /// <summary>
        /// Lays transparent click targets over the same slot points as DrawItems. OnCreate calls it
        /// after the circles, ring, cover and lock are in place, so these later children sit on top
        /// and receive the taps. They are not added to _lstBtns, so MoveItems never moves them and
        /// they stay at the resting positions while the visible buttons are pulled in. Each target
        /// passes its own mode to ClickOnBook, and for test books the reading and listening
        /// positions are hidden and get no handler.
        /// </summary>
        private void DrawItemsClicable(RelativeLayout rl, int width, int height)
        {
            int nItems = 8;

            double alpha = -Math.PI / 2;
            int cx = width / 2;
            int cy = height / 2;
            int bWidth = (int)(width / 3.5f);
            int r = cx - bWidth / 2;
            int bWidthMini = (int)(bWidth / 2f);
            int rMini = cx - bWidth / 2 + bWidthMini / 4;
            bool readRequired = false;
            bool listenRequired = false;
            bool recordRequired = false;

            if (BaseViewModel.CurrentUser.UserEnumType == Common.Enums.UserType.Student)
            {
                foreach (UserLanguage ul in ((BelveDexUser)BaseViewModel.CurrentUser).Languages)
                {
                    if (ul.LanguageID == _viewModel.BookChoice.LanguageID)
                    {
                        readRequired = ul.IsReadingRequired;
                        listenRequired = ul.IsListeningRequired;
                        recordRequired = ul.IsRecordingRequired;
                        break;
                    }
                }
            }


            if (IsTestBook() && BaseViewModel.CurrentUser.UserEnumType == Common.Enums.UserType.Student)
            {
                recordRequired = true;
            }


            for (int i = 0; i < nItems; i++)
            {
                if (i != 0 && i <= 4)
                {
                    double itemAngle = 0;
                    if (i == 0)
                    {
                        itemAngle = alpha;
                    }
                    else
                    {
                        itemAngle = alpha + i * 2 * Math.PI / nItems;
                    }

                    int x = (int)(cx + Math.Cos(itemAngle) * r);
                    int y = (int)(cy + Math.Sin(itemAngle) * r);
                    int xm = (int)(cx + Math.Cos(itemAngle) * rMini);
                    int ym = (int)(cy + Math.Sin(itemAngle) * rMini);

                    var btCl = new LinearLayout(Context);
                    rl.AddView(btCl, bWidth, bWidth,
                        x - bWidth / 2,
                        y - bWidth / 2);
                    if (IsTestBook() && IsAI() && i == 4)
                    {
                        btCl.Click += (s, e) => { ClickOnBook(3); };
                    }
                    if (i == ((IsTestBook() && IsAI()) ? 3 : 4))
                    {
                        btCl.Click += (s, e) => { ClickOnBook(0); };
                    }
                    if (i == ((IsTestBook() && IsAI()) ? 2 : 3))
                    {
                        btCl.Click += (s, e) => { ClickOnBook(1); };
                    }
                    if (i == ((IsTestBook() && IsAI()) ? 1 : 2))
                    {
                        if (IsTestBook())
                        {
                            btCl.Visibility = ViewStates.Invisible;
                        }
                        else
                        {
                            btCl.Click += (s, e) => { ClickOnBook(2); };
                        }
                    }

                    if (i == ((IsTestBook() && IsAI()) ? 0 : 1))
                    {
                        if (IsTestBook())
                        {
                            btCl.Visibility = ViewStates.Invisible;
                        }
                        else
                        {
                            btCl.Click += (s, e) => { ClickOnBook(-1); };
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Recolors the existing circles and refreshes the badge in place, without adding views. It
        /// uses list indices, which are one lower than DrawItems' slot numbers, and runs only when
        /// four buttons exist, which holds once DrawItems has run.
        /// </summary>
        private void RefreshImages()
        {
            int nWidth = (int)(Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 2.1f);
            int bWidth = (int)(nWidth / 3.5f);
            if (_lstBtns != null)
            {
                if (_lstBtns.Count == (IsTestBook() && IsAI() ? 4 : 4))
                {
                    bool readRequired = false;
                    bool listenRequired = false;
                    bool recordRequired = false;

                    // Same requirement rules as DrawItems: non-students keep false flags and
                    // transparent fills, and a student must always record a test book.
                    if (BaseViewModel.CurrentUser.UserEnumType == Common.Enums.UserType.Student)
                    {
                        foreach (UserLanguage ul in ((BelveDexUser)BaseViewModel.CurrentUser).Languages)
                        {
                            if (ul.LanguageID == _viewModel.BookChoice.LanguageID)
                            {
                                readRequired = ul.IsReadingRequired;
                                listenRequired = ul.IsListeningRequired;
                                recordRequired = ul.IsRecordingRequired;
                                break;
                            }
                        }
                    }

                    if(IsTestBook() && BaseViewModel.CurrentUser.UserEnumType == Common.Enums.UserType.Student)
                    {
                        recordRequired = true;
                    }

                    for (int i = 0; i < _lstBtns.Count; i++)
                    {
                        GradientDrawable shape = new GradientDrawable();
                        Color bColor = Color.Transparent;
                        LinearLayout bt = _lstBtns[i];
                        // Index 3 here is slot 4 of DrawItems, the extra test-book button.
                        if (IsTestBook() && IsAI() && i == 3 && BaseViewModel.CurrentUser.UserEnumType == Common.Enums.UserType.Student)
                        {
                            bColor = Color.ParseColor("#78A7FF");
                        }
                        if (i == ((IsTestBook() && IsAI()) ? 2 : 3) && BaseViewModel.CurrentUser.UserEnumType == Common.Enums.UserType.Student)
                        {
                            bColor = Color.ParseColor("#78A7FF");
                            bool? isQuestionDone = IsQuestionsDone(IsTestBook());
                            if (isQuestionDone != null)
                            {
                                bColor = (bool)isQuestionDone ? Color.ParseColor("#4BC400") : Color.ParseColor("#EB3D00");
                            }
                        }

                        // The recording circle (index 2, or 1 in the shifted layout) also
                        // refreshes the badge's background, count and visibility. _tvrecCount must
                        // already exist, which holds once DrawItems has created the recording
                        // slot.
                        if (i == ((IsTestBook() && IsAI()) ? 1 : 2))
                        {
                        bColor = GetRecordingColor(recordRequired);
                        if (!recordRequired)
                        {
                            bColor = Color.Transparent;
                        }

                        int nWidthNr = bWidth / 4;
                        GradientDrawable orangebg = new GradientDrawable();
                            orangebg.SetCornerRadius(nWidthNr / 2);
                            orangebg.SetColor(Color.ParseColor("#EB3D00"));
                            orangebg.SetStroke((int)(2 * lu), Color.White);
                            _tvrecCount.Background = orangebg;
                            int? nAwardsCount = AwardsCount();
                            _tvrecCount.Text = nAwardsCount == null ? "0" : ((int)nAwardsCount).ToString();
                            if (nAwardsCount != null && ((int)nAwardsCount) > 0)
                            {
                                _tvrecCount.Visibility = ViewStates.Visible;
                            }
                            else
                            {
                                _tvrecCount.Visibility = ViewStates.Invisible;
                            }
                        }

                        // Listening (index 1) and reading (index 0) are recolored only for books
                        // that are not test books; for test books they keep a transparent fill.
                        if (!IsTestBook() && i == 1)
                        {
                            if (IsTestBook())
                            {
                                bt.Visibility = ViewStates.Invisible;
                            }
                            if (listenRequired)
                            {
                                bColor = Color.ParseColor("#78A7FF");
                                bool? isCorrectmp3 = _viewModel.IsListenDone();
                                if (isCorrectmp3 != null)
                                {
                                    bColor = (bool)isCorrectmp3 ? Color.ParseColor("#4BC400") : Color.ParseColor("#EB3D00");
                                }
                            }
                            else
                            {
                                bColor = Color.Transparent;
                            }
                        }

                        if (!IsTestBook() && i == 0)
                        {
                            if (IsTestBook())
                            {
                                bt.Visibility = ViewStates.Invisible;
                            }
                            if (readRequired)
                            {
                                bColor = Color.ParseColor("#78A7FF");
                                bool? isCorrectrbl = _viewModel.IsReadDone();
                                if (isCorrectrbl != null)
                                {
                                    bColor = (bool)isCorrectrbl ? Color.ParseColor("#4BC400") : Color.ParseColor("#EB3D00");
                                }
                            }
                            else
                            {
                                bColor = Color.Transparent;
                            }
                        }
                        shape.SetColor(bColor);
                        shape.SetCornerRadius(bWidth / 2);
                        shape.SetStroke((int)(3 * lu), Color.White);
                        bt.Background = shape;
                    }
                }
            }
            
            
        }

        /// <summary>
        /// Draws the download pie: a square bitmap of side width, where the part not yet downloaded
        /// is covered by a white wedge with SetAlpha(50), starting at 12 o'clock and running
        /// clockwise. The wedge starts at 270 + progress·3.6 degrees and sweeps (100 −
        /// progress)·3.6 degrees. For 25 it starts at 360 and sweeps 270, leaving the top-right
        /// quarter clear; for 100 nothing is drawn. It returns null when progress equals the last
        /// drawn value or the copy fails, and callers then keep the bitmap they already show.
        /// </summary>
        Bitmap CircleProgress(int progress, int width, Color bgColor)
        {
            if(_dravedProgress == progress)
            {
                return null;
            }

            if(_bitmapImmitable == null)
            {
                _bitmapImmitable = Bitmap.CreateBitmap(width, width, Bitmap.Config.Argb8888);
            }

            Bitmap result = null;
            try
            {
                // Copy gives a fresh mutable bitmap on every call, so the blank template itself is
                // never drawn on. Any exception from Copy yields null.
                result = _bitmapImmitable.Copy(Bitmap.Config.Argb8888, true);
            }
            catch
            {
                result = null;
            }

            if (result != null)
            {
                // A negative progress returns the blank copy, and that value is still recorded as
                // drawn.
                if (progress >= 0)
                {
                    Canvas canvas = new Canvas(result);
                    Paint paint1 = new Paint();
                    paint1.AntiAlias = true;
                    paint1.Color = Color.Transparent;
                    paint1.SetStyle(global::Android.Graphics.Paint.Style.Fill);
                    Paint paint2 = new Paint();
                    paint2.AntiAlias = true;
                    paint2.Color = Color.White.SetAlpha(50);
                    paint2.SetStyle(global::Android.Graphics.Paint.Style.Fill);
                    RectF oval = new RectF();
                    oval.Set(0, 0, width, width);
                    canvas.DrawArc(oval, 270f + (progress * 360f / 100f), (100f - progress) * 360f / 100f, true, paint2);
                }
            }
            // Only successful results are recorded, so a failed copy is tried again on the next
            // call with the same value.
            if(result != null)
            {
                _dravedProgress = progress;
            }

            return result;
        }

        /// <summary>
        /// Runs right after SetDownloadImage on each poll tick. While the book isn't downloaded, it
        /// restarts the poll timer whenever IsEnable reports it stopped. Once the book is
        /// downloaded, it hides the download indicator, starts the slide-out the first time it
        /// finds the indicator still showing, and then applies SetImageState.
        /// </summary>
        public new void CheckEnd()
        {
            _viewModel = BookChooserViewModel.BookChoiceViewModelDictionary[_viewModel.BookLanguage][_viewModel.ReadingLevel][_viewModel.ID];
            if (!_viewModel.IsDownloaded)
            {
               if(_RTAnim != null)
                {
                    if (!_RTAnim.IsEnable)
                    {
                        _RTAnim.Start();
                    }
                }
               
            }
            else
            {
                if (_imgDownload != null)
                {
                    if (_imgDownload.Visibility != ViewStates.Invisible)
                    {
                        
                        _imgDownload.Visibility = ViewStates.Invisible;

                        StartAnimation(10);
                    }
                }
                SetImageState();
            }
        }
        
        /// <summary>
        /// Updates the download indicator. A locked book hides it. For an accessible book listed in
        /// BookChooserViewModel.DownloadingBooks, it shows the indicator while the tile is visible
        /// and redraws the pie from GetDownloadProgress; when the zip size is below 1 byte, the
        /// real progress is not read and percent counts from 0 to 99 and wraps instead. A
        /// downloaded book ends the timer, hides the indicator and starts the slide-out.
        /// </summary>
        public void SetDownloadImage()
        {
            _viewModel = BookChooserViewModel.BookChoiceViewModelDictionary[_viewModel.BookLanguage][_viewModel.ReadingLevel][_viewModel.ID];
            if (!_viewModel.IsDownloaded)
            {
                if (!_viewModel.IsAccessible)
                {
                    if (_imgDownload != null)
                    {
                        if (_imgDownload.Visibility != ViewStates.Invisible)
                        {
                            _imgDownload.Visibility = ViewStates.Invisible;
                        }
                    }
                }
                else
                {
                    // An accessible book that is neither downloaded nor in the downloading list
                    // leaves the indicator as it is.
                    if (BookChooserViewModel.DownloadingBooks.Any())
                    {
                        // FirstOrDefault yields this ID when the list holds it and 0 otherwise, so
                        // the next test checks whether the book is in the list.
                        int book = BookChooserViewModel.DownloadingBooks.FirstOrDefault(x=> x == _viewModel.ID);

                        if (book == _viewModel.ID)
                        {
                            if (_imgDownload != null)
                            {
                                // Nothing is shown or drawn while IsVisible is false; the next
                                // tick tries again.
                                if (_imgDownload.Visibility != ViewStates.Visible && IsVisible)
                                {
                                    _imgDownload.Visibility = ViewStates.Visible;
                                }
                                if (Activity != null)
                                {
                                    if (IsVisible)
                                    {
                                        if (_viewModel.BookChoice.ZipFileSizeInBytes >= 1)
                                        {
                                            percent = (int)BookChoiceViewModel.GetDownloadProgress(GetBookID);
                                        }
                                        Bitmap result = CircleProgress(percent, 153, Color.ParseColor("#00adee"));
                                        if (result != null)
                                        {
                                            _imgDownload.SetImageBitmap(result);
                                        }
                                    }
                                }
                            }

                            // With an unknown size, successive ticks draw 0, 1, …, 99 and then 0
                            // again, one step per 100 ms tick, so one full turn takes about ten
                            // seconds.
                            if (_viewModel.BookChoice.ZipFileSizeInBytes < 1)
                            {
                                percent++;
                                if (percent == 100)
                                {
                                    percent = 0;
                                }
                            }

                            // CheckEnd, called next in the same tick, starts the timer again if
                            // IsEnable reports it stopped and the book is still not downloaded.
                            if (_RTAnim != null)
                                _RTAnim.End();

                            return;
                        }
                    }
                }
            }
            else
            {
                if (_RTAnim != null)
                    _RTAnim.End();
                if (_imgDownload != null)
                {
                    if (_imgDownload.Visibility != ViewStates.Invisible)
                    {
                        _imgDownload.Visibility = ViewStates.Invisible;

                        StartAnimation(10);
                    }
                }
            }
        }

        /// <summary>
        /// Turns recorded pages into a rounded whole percent by dividing PagesComplete by one
        /// hundredth of the page count. Test books leave one page out of the count, so 9 of 10
        /// pages gives 90 for a normal book and 100 for a test book. Null metadata or a page count
        /// below 1 yields 0.
        /// </summary>
        public int RecordsPercentComplete(IRecMetaData rmd)
        {
            if (rmd == null || rmd.PageCount < 1)
            {
                return 0;
            }
            return Convert.ToInt32(Math.Round(rmd.PagesComplete / (((IsTestBook()) ? rmd.PageCount - 1 : rmd.PageCount) * 0.01)));
        }

   
        /// <summary>
        /// A null from IsRecordDone counts as not recorded.
        /// </summary>
        private bool IsBookRecorded()
        {
            bool? isRecordDone = _viewModel.IsRecordDone();
            return (isRecordDone != null && isRecordDone.HasValue && isRecordDone.Value) ? true : false;

        }

        private int? AwardsCount()
        {
            return _viewModel.AwardsCount();
        }

        /// <summary>
        /// Returns true whenever the progress record has a nonzero QuestionsStatus. It returns
        /// false when the status is 0 but every required activity (reading, listening, recording)
        /// is done, and null in every other case, including non-students and books with no progress
        /// record. Example: a student who must read and record, has read but not recorded, with
        /// status 0, gets null; callers show that with the required color.
        /// </summary>
        public bool? IsQuestionsDone(bool isTestBook = false)
        {
            // Unlike the drawing methods, these flags default to true, so a student with no entry
            // for this book's language must finish all three activities before the result can
            // become false.
            bool readRequired = true;
            bool listenRequired = true;
            bool recordRequired = true;
            if (BaseViewModel.CurrentUser.UserEnumType == Common.Enums.UserType.Student)
            {
                foreach (UserLanguage ul in ((BelveDexUser)BaseViewModel.CurrentUser).Languages)
                {
                    if (ul.LanguageID == _viewModel.BookChoice.LanguageID)
                    {
                        readRequired = ul.IsReadingRequired;
                        listenRequired = ul.IsListeningRequired;
                        recordRequired = ul.IsRecordingRequired;
                        break;
                    }
                }
            }
            // For a student's test book that has a progress record, only recording counts.
            if (isTestBook && BaseViewModel.CurrentUser.UserEnumType == Common.Enums.UserType.Student)
            {
                if(_viewModel.Progress != null)
                {
                    readRequired = false;
                    listenRequired = false;
                    recordRequired = true;
                }
            }
            bool? isDone = null;
            if (BaseViewModel.CurrentUser.UserEnumType == Common.Enums.UserType.Student && _viewModel.Progress != null)
            {
                if ((_viewModel.Progress.IsBookRead == true || readRequired == false)
                    && (_viewModel.Progress.IsBookListened == true || listenRequired == false)
                    && (IsBookRecorded() == true || recordRequired == false))
                {
                    if (_viewModel.Progress.QuestionsStatus != 0)
                    {
                        isDone = true;
                    }
                    else if ((_viewModel.Progress.IsBookRead == true || readRequired == false)
                    && (_viewModel.Progress.IsBookListened == true || listenRequired == false)
                    && (IsBookRecorded() == true || recordRequired == false))
                    {
                        isDone = false;
                    }
                }
            }
            if (isDone == null && BaseViewModel.CurrentUser.UserEnumType == Common.Enums.UserType.Student && _viewModel.Progress != null)
            {
                if (_viewModel.Progress.QuestionsStatus == 0)
                {
                    return null;
                }
                else
                {
                    isDone = true;
                    return isDone;
                }
            }
            else if (BaseViewModel.CurrentUser.UserEnumType == Common.Enums.UserType.Student && _viewModel.Progress != null && _viewModel.Progress.QuestionsStatus != 0)
            {
                isDone = true;
                return isDone;
            }
            else
            {
                return isDone;
            }
        }

        /// <summary>
        /// Builds the views in a fixed order, because later children of _rootImg draw above earlier
        /// ones: circles and icons, ring, cover WebView, lock, click targets, then the download
        /// indicator. The asset robotwaiting.svg is read first and shown when the view model has no
        /// SVG yet. Any exception is logged as fatal and leaves the tile partly built.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
           
            base.OnCreate(savedInstanceState);

            try
            {
                string initialSVGContent = string.Empty;
                if (Activity != null)
                {
                    using (System.IO.Stream stream = Activity.Assets.Open("robotwaiting.svg"))
                    {
                        StringBuilder sb = new StringBuilder();
                        // Line breaks are dropped as each line is appended, so the placeholder
                        // becomes a single string.
                        using (var streamReader = new InputStreamReader(stream, StandardCharsets.Utf8))
                        {
                            using (var reader = new BufferedReader(streamReader))
                            {
                                string line;
                                while ((line = reader.ReadLine()) != null)
                                {
                                    sb.Append(line);
                                }

                                reader.Close();
                                initialSVGContent = sb.ToString();
                            }
                        }
                        stream.Close();
                    }
                }
                _clicked = false;
                _root = new LinearLayout(Context) { Orientation = Orientation.Vertical };
                _root.Tag = "BookChoiceView_" + _viewModel.ID;
                _root.SetGravity(GravityFlags.CenterHorizontal);

                // The WebView only renders the cover: scripts, storage, caching, zoom, scrolling
                // and its own clicks are turned off, and it draws on a software layer.
                _svgView = new WebView(Context);
                _svgView.Id = View.GenerateViewId();
                _svgView.LayoutChange += (s, e) =>
                {
                   
                };
                _svgView.DrawingCacheEnabled = false;
                _svgView.Settings.SetAppCacheEnabled(false);
                _svgView.Settings.CacheMode = CacheModes.NoCache;
                _svgView.Settings.JavaScriptEnabled = false;

                _svgView.Settings.SetLayoutAlgorithm(WebSettings.LayoutAlgorithm.SingleColumn);
                _svgView.Settings.DefaultZoom = WebSettings.ZoomDensity.Far;
                _svgView.Settings.DatabaseEnabled = false;
                _svgView.Settings.DisplayZoomControls = false;
                _svgView.Settings.DomStorageEnabled = false;
                _svgView.Settings.LightTouchEnabled = false;
                _svgView.Settings.LoadsImagesAutomatically = false;
                _svgView.Settings.LoadWithOverviewMode = false;
                _svgView.Settings.MediaPlaybackRequiresUserGesture = false;
                _svgView.Settings.OffscreenPreRaster = false;
                _svgView.Settings.PluginsEnabled = false;
                _svgView.Settings.SetEnableSmoothTransition(false);
                _svgView.Settings.SetGeolocationEnabled(false);
                _svgView.Settings.SetRenderPriority(WebSettings.RenderPriority.High);
                _svgView.Settings.SetSupportMultipleWindows(false);
                _svgView.Settings.SetSupportZoom(false);
                // Argb(1, 0, 0, 0) is black with alpha 1 of 255, so the page background is nearly
                // transparent.
                _svgView.SetBackgroundColor(Color.Argb(1, 0, 0, 0));
                _svgView.SetLayerType(LayerType.Software, null);

                _svgView.SetInitialScale(0);
                _svgView.Settings.UseWideViewPort = false;

                _svgView.VerticalScrollBarEnabled = false;
                _svgView.HorizontalScrollBarEnabled = false;
                _svgView.Clickable = false;
                // TouchListener consumes every touch and opens the book on release, so taps on the
                // cover act like taps on the tile.
                _svgView.SetOnTouchListener(new TouchListener(this));
                
                if (string.IsNullOrEmpty(_viewModel.SVGContent) && !string.IsNullOrEmpty(initialSVGContent))
                {
                    RefreshSVG(initialSVGContent);
                }

                int nWidth = (int)(Math.Min(Context.Resources.DisplayMetrics.HeightPixels,Context.Resources.DisplayMetrics.WidthPixels) / 2.1f);
                _rootImg = new RelativeLayout(Context);
                DrawItems(_rootImg, nWidth, nWidth);
                // 10 is the resting step every StartAnimation call uses. A locked or undownloaded
                // book starts with its buttons pulled in (_n = 0), and StartAnimation slides them
                // out later.
                _n = 10;
                if (!_viewModel.IsAccessible || !_viewModel.IsDownloaded)
                {
                    _n = 0;
                    MoveItems(0, 10);
                }

                GradientDrawable border = new GradientDrawable();
                border.SetColor(Color.Transparent);
                border.SetCornerRadius(nWidth / 2);
                _svgView.Background = border;

                RelativeLayout rl = new RelativeLayout(Context);

                // The ring is made of three stacked layers: rl, a full white ring;
                // _rlProgressProgress, the colored progress ring filling rl; and rlb, a white
                // circle inset further to cover the centre, leaving a band of ring visible.
                GradientDrawable circularBgLayerList = new GradientDrawable();
                circularBgLayerList.SetColor(Color.White);
                circularBgLayerList.SetShape(ShapeType.Ring);
                circularBgLayerList.SetUseLevel(true);
                circularBgLayerList.SetLevel(10000);
                circularBgLayerList.SetGradientType(GradientType.SweepGradient);
                rl.Background = circularBgLayerList;
                _rlProgressProgress = new RelativeLayout(Context);
                // Rotating by −90 degrees moves the start of the ring's sweep from 3 o'clock to 12
                // o'clock.
                _rlProgressProgress.Rotation = -90;
                GradientDrawable circularPrBgLayerList = new GradientDrawable();
                // A normal book's ring shows ProgressPercent. A test book shows 100 once answered,
                // 50 once recorded and 0 otherwise, and IsMH test books show 0 to anyone but a
                // student. The ring color switches only at exactly 100.
                var pr = IsTestBook()? 0 : (int)_viewModel.ProgressPercent;
                if(IsTestBook())
                {
                    if(_viewModel.Progress != null && _viewModel.Progress.IsAnswered)
                    {
                        pr = 100;
                    }
                    else if (IsBookRecorded())
                    {
                        pr = 50;
                    }
                    if (IsMH() && BaseViewModel.CurrentUser.UserEnumType != UserType.Student)
                    {
                        pr = 0;
                    }
                }
                circularPrBgLayerList.SetColor(pr == 100 ? Color.ParseColor("#4BC301") : Color.ParseColor("#FF1F00"));
                circularPrBgLayerList.SetShape(ShapeType.Ring);
                circularPrBgLayerList.SetUseLevel(true);
                // Drawable levels run from 0 to 10000, so percent × 100 maps 50 to 5000, a half
                // ring.
                circularPrBgLayerList.SetLevel(pr * 100);
                circularPrBgLayerList.SetGradientType(GradientType.SweepGradient);
                _rlProgressProgress.Background = circularPrBgLayerList;

                int bWidth = (int)(nWidth / 3.5f);
                // Example with nWidth 514: bWidth is 146 and i is 71, so rl is 372 px wide, rlb is
                // inset 35 inside it leaving a 35 px band, and the cover's inset of 106 lines it
                // up with rlb.
                int i = bWidth / 2 - 2;
                RelativeLayout.LayoutParams rlPam = new RelativeLayout.LayoutParams(LP.MM);
                rlPam.SetMargins(i, i, i, i);
                _rootImg.AddView(rl, rlPam);
                rl.AddView(_rlProgressProgress,LP.MM);

                RelativeLayout rlb = new RelativeLayout(Context);
                GradientDrawable brBgLayerList = new GradientDrawable();
                brBgLayerList.SetColor(Color.White);
                brBgLayerList.SetCornerRadius(nWidth / 2);
                rlb.Background = brBgLayerList;
                RelativeLayout.LayoutParams rlbPam = new RelativeLayout.LayoutParams(LP.MM);
                rlbPam.SetMargins(i / 2, i / 2, i / 2, i / 2);
                rl.AddView(rlb, rlbPam);
                RelativeLayout.LayoutParams svgPam = new RelativeLayout.LayoutParams(LP.MM);
                svgPam.SetMargins(i + i / 2, i + i / 2, i + i / 2, i + i / 2);
                _rootImg.AddView(_svgView, svgPam);

                int l = nWidth;
                // The lock is tagged NotAccessible so that SetLockState can find it later and hide
                // or show it.
                if (!_viewModel.IsAccessible)
                {
                    ImageView imgLock = new ImageView(Context);
                    imgLock.Tag = "NotAccessible";
                    imgLock.SetScaleType(ImageView.ScaleType.Center);
                    imgLock.SetImageResource(Resource.Drawable.svgLock);
                    imgLock.SetColorFilter(Color.ParseColor("#FF1F00"));
                    _rootImg.AddView(imgLock, nWidth, l);
                }

                _root.AddView(_rootImg, nWidth, l);
                DrawItemsClicable(_rootImg, nWidth, nWidth);
                // Reloads the view model from the shared dictionary before download state is read;
                // if the lookup fails, the copy already held stays in use.
                try
                {
                    _viewModel = BookChooserViewModel.BookChoiceViewModelDictionary[_viewModel.BookLanguage][_viewModel.ReadingLevel][_viewModel.ID];
                }
                catch(Exception ex)
                {
                    BaseViewModel.LogMessage("BookChoiceView OnCreate BookChoiceViewModelDictionary Error: " + ex.Message, LogVerbosity.Fatal);
                }
                // The download indicator uses the same inset as the cover and is added last, so it
                // draws above the other layers. It starts with the pie for the current percent,
                // and a locked book hides it.
                if (!_viewModel.IsDownloaded && _imgDownload == null)
                {
                    RelativeLayout.LayoutParams rlp = new RelativeLayout.LayoutParams(nWidth / 4, nWidth / 4);
                    rlp.AddRule(LayoutRules.AlignParentRight);
                    rlp.AddRule(LayoutRules.AlignParentBottom);
                    _imgDownload = new ImageView(Context);
                    _imgDownload.SetScaleType(ImageView.ScaleType.FitCenter);
                    RelativeLayout.LayoutParams imgDownloadPam = new RelativeLayout.LayoutParams(LP.MM);
                    imgDownloadPam.SetMargins(i + i / 2, i + i / 2, i + i / 2, i + i / 2);
                    _rootImg.AddView(_imgDownload, imgDownloadPam);
                    Bitmap result = CircleProgress(percent, 153, Color.ParseColor("#00adee"));
                    if(result != null)
                    {
                        _imgDownload.SetImageBitmap(result);
                    }
                    if (!_viewModel.IsAccessible)
                    {
                        _imgDownload.Visibility = ViewStates.Invisible;
                    }
                }

                // Focus draws a DarkOrange outline at alpha 60 over a Bisque fill at alpha 30;
                // losing focus sets both alphas to 0.
                _root.FocusChange += (s, e) =>
                {
                    GradientDrawable gd = new GradientDrawable();
                    Color mColorPalegreen = Color.DarkOrange;
                    mColorPalegreen.A = (byte)(e.HasFocus ? 60 : 0);
                    gd.SetCornerRadius(5 * lu);
                    gd.SetStroke((int)(2 * lu), mColorPalegreen);
                    Color mColorTest = Color.Bisque;
                    mColorTest.A = (byte)(e.HasFocus ? 30 : 0);
                    gd.SetColor(mColorTest);
                    _root.Background = gd;
                };

                /* Book name */

                _bookName = new TextView(Context)
                {
                    Text = _viewModel.Title,
                    Gravity = GravityFlags.CenterHorizontal,
                    Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont)
                };
                // A tile that can't be opened dims its title with SetAlpha(20); SetImageState
                // applies the same rule later.
                if (_viewModel.IsDownloaded && _viewModel.IsAccessible)
                    _bookName.SetTextColor(Color.White);
                else
                    _bookName.SetTextColor(Color.White.SetAlpha(20));
                // Text size and top padding scale with the shorter screen side; for example, 1080
                // px gives 30 px text.
                _bookName.SetPadding(0, (int)(3 * lu) + (Math.Min(Context.Resources.DisplayMetrics.HeightPixels,Context.Resources.DisplayMetrics.WidthPixels) / 35), (int)(5 * lu), 0);
                _bookName.SetTextSize(ComplexUnitType.Px, (Math.Min(Context.Resources.DisplayMetrics.HeightPixels,Context.Resources.DisplayMetrics.WidthPixels) / 35));
                _bookName.SetMaxLines(2);
                _bookName.SetLines(2);
                _bookName.Ellipsize = TextUtils.TruncateAt.End;
                _root.AddView(_bookName, new LinearLayout.LayoutParams(LP.MW) { BottomMargin = (int)(5 * lu) });


                /* Progress Book */
                GradientDrawable btBgLayerList = new GradientDrawable();
                btBgLayerList.SetColor(Color.Transparent);
                // Test books take 100 once answered and 50 once recorded; otherwise the bar keeps
                // ProgressPercent.
                int p = (int)_viewModel.ProgressPercent;
                if (IsTestBook())
                {
                    if (_viewModel.Progress != null && _viewModel.Progress.IsAnswered)
                    {
                        p = 100;
                    }
                    else if (IsBookRecorded())
                    {
                        p = 50;
                    }
                }
                _bookProgress = new ProgressBar(Context, null, global::Android.Resource.Attribute.ProgressBarStyleHorizontal)
                { Progress = p, Background = btBgLayerList };
                _bookProgress.ScaleY = 2f;
                _bookProgress.ProgressTintList = global::Android.Content.Res.ColorStateList.ValueOf(Color.Green);
                _bookProgress.SetPadding(20, (int)(-3 * lu), 20, (int)(-3 * lu));
                /* Icons */
                LinearLayout ll = new LinearLayout(Context)
                {
                    Orientation = Orientation.Horizontal,
                    WeightSum = 4
                };
                ll.SetPadding(0, 10, 0, 0);
                ll.SetGravity(GravityFlags.Center);


                // GetIcon resolves each drawable by a name taken from the view model.
                _imgRead = GetIcon(_viewModel.ReadIconPath);
                _imgRead.SetScaleType(ImageView.ScaleType.FitCenter);
                _imgListen = GetIcon(_viewModel.ListenIconPath);
                _imgListen.SetScaleType(ImageView.ScaleType.FitCenter);
                _imgQuestions = GetIcon(_viewModel.QuestionsIconPath);
                _imgQuestions.SetScaleType(ImageView.ScaleType.FitCenter);
                LinearLayout.LayoutParams lpIc = new LinearLayout.LayoutParams(LP.WW)
                {
                    Weight = 1,
                    Height = (int)(nWidth / 4f)
                };
                ll.AddView(_imgRead, lpIc);
                ll.AddView(_imgListen, lpIc);
                ll.AddView(_imgQuestions, lpIc);
                Layout.AddView(_root);
            }
            catch (Exception e)
            {
                BaseViewModel.LogMessage("BookChoiceView OnCreate Error: " + e.Message, LogVerbosity.Fatal);
            }
        }

        /// <summary>
        /// Later checks override earlier ones: required gives #78A7FF, any recorded page gives
        /// #EB3D00, and a finished recording gives #4BC400. Non-students only get the first step.
        /// Example: required, 3 pages recorded and not finished gives #EB3D00; once IsRecordDone is
        /// true the result is #4BC400.
        /// </summary>
        private Color GetRecordingColor(bool isRecordingRequired)
        {

            Color bColor = Color.Transparent;
            if (isRecordingRequired)
            {
                bColor = Color.ParseColor("#78A7FF");
            }
            if (BaseViewModel.CurrentUser.UserEnumType == Common.Enums.UserType.Student)
            {
                if (_viewModel.RecordedPages() != null)
                {
                    if (((int)_viewModel.RecordedPages()) > 0)
                    {
                        bColor = Color.ParseColor("#EB3D00");
                    }
                }
                if (_viewModel.IsRecordDone() != null)
                {
                    if (((bool)_viewModel.IsRecordDone()))
                    {
                        bColor = Color.ParseColor("#4BC400");
                    }
                }
            }
            return bColor;
        }

        /// <summary>
        /// Rewrites the root svg element so the drawing scales to its container: x and y become
        /// 0px, width and height become 100%, and viewBox or viewport (in any case) becomes 0 0
        /// followed by the rounded width and height. enable-background values, whether an attribute
        /// or inside style, are set to the same box, and image-rendering is removed. Null input, or
        /// input with no svg text, is returned unchanged; a parse failure is logged and returns
        /// null, which RefreshSVG replaces with the unmodified text.
        /// </summary>
        public string ResizeSVG(string SVGContent, double width, double height)
        {
            BaseViewModel.LogMessage("Width: " + width.ToString(), LogVerbosity.Debug);
            BaseViewModel.LogMessage("Height: " + height.ToString(), LogVerbosity.Debug);
            if (SVGContent == null)
            {
                return SVGContent;
            }
            if (!SVGContent.ToLower().Contains("svg"))
            {
                return SVGContent;
            }
            bool isviewbox = false;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(SVGContent);
                XmlNodeList elemList = doc.GetElementsByTagName("svg");
                if (elemList != null)
                {
                    if (elemList.Count > 0)
                    {
                        XmlNode svgNode = elemList[0];
                        svgNode.Attributes.RemoveNamedItem("image-rendering");

                        foreach (XmlAttribute x in svgNode.Attributes)
                        {
                            if (x.Name == "x")
                            {
                                x.Value = "0px";
                            }
                            if (x.Name == "y")
                            {
                                x.Value = "0px";
                            }
                            if (x.Name == "width")
                            {
                                x.Value = "100%";
                            }
                            if (x.Name == "height")
                            {
                                x.Value = "100%";
                            }
                            if (x.Name.ToLower() == "viewbox")
                            {
                                // Example: width 2048 and height 1536 give 0 0 2048 1536.
                                x.Value = "0 0 " + (Math.Round(width)).ToString() + " " + (Math.Round(height)).ToString();
                                isviewbox = true;
                            }
                            if (x.Name.ToLower() == "viewport")
                            {
                                x.Value = "0 0 " + (Math.Round(width)).ToString() + " " + (Math.Round(height)).ToString();
                                isviewbox = true;
                            }
                           
                            if (x.Name.ToLower() == "enable-background")
                            {
                                x.Value = "new 0 0 " + (Math.Round(width)).ToString() + " " + (Math.Round(height)).ToString();
                            }
                            if (x.Name.ToLower() == "style" && x.Value.ToLower().Contains("enable-background"))
                            {
                                x.Value = "enable-background:new 0 0 " + (Math.Round(width)).ToString() + " " + (Math.Round(height)).ToString();
                            }
                        }
                        // When there is neither a viewBox nor a viewport, one is added under the
                        // lower-case name viewbox.
                        if (!isviewbox)
                        {
                            XmlAttribute xa = doc.CreateAttribute("viewbox");
                            xa.Value = "0 0 " + (Math.Round(width)).ToString() + " " + (Math.Round(height)).ToString();

                            svgNode.Attributes.Append(xa);

                        }
                    }
                }
                XmlNodeList elemListrect = doc.GetElementsByTagName("rect");
                if (elemList != null)
                {
                    if (elemList.Count > 0)
                    {
                        XmlNode svgNode = elemList[0];

                        foreach (XmlAttribute x in svgNode.Attributes)
                        {
                            if (x.Name == "width")
                            {
                                x.Value = "100%";
                            }
                            if (x.Name == "height")
                            {
                                x.Value = "100%";
                            }
                        }
                    }
                }

                // InnerXml turns the edited document back into a string.
                SVGContent = doc.InnerXml;
                return SVGContent;
            }
            catch (Exception e)
            {
                BaseViewModel.LogMessage("ResizeSVG Error: " + e.Message, LogVerbosity.Fatal);
                return null;
            }
        }

        /// <summary>
        /// Wraps SVG text in a minimal zero-margin HTML page and loads it into the cover WebView.
        /// Content that already declares the exact viewBox 0 0 600 600 or 0 0 1000 1000 is used as
        /// it is; anything else is unwrapped, resized to a 2048 by 1536 box and given width and
        /// height of 100%. sb must not be null, because the first Contains call needs a string.
        /// </summary>
        void RefreshSVG(string sb,bool force=false)
        {
            string tmpContent = sb;
            if (!tmpContent.Contains("viewBox=\"0 0 600 600\"") && !tmpContent.Contains("viewBox=\"0 0 1000 1000\""))
            {
                // Replace removes this wrapper only when the text matches exactly, spaces
                // included.
                string start = @"<html><head><meta name=""viewport"" content=""width = device - width,minimum - scale = 1, maximum - scale = 1"" /></head><body>   ";
                string end = @"</body></html>";
                sb = sb.Replace(start, "");
                sb = sb.Replace(end, "");
                tmpContent = ResizeSVG(sb, 2048, 1536) ?? sb;

                tmpContent = tmpContent.Replace(@"preserveAspectRatio=""none""", "");
                // These replacements insert width and height of 100% after two exact attribute
                // sequences; text written any other way is left unchanged.
                tmpContent = tmpContent.Replace(@"x=""0px"" y=""0px"" viewBox=", @"x=""0px"" y=""0px"" width=""100%"" height=""100%"" viewBox=");
                tmpContent = tmpContent.Replace(@"xmlns=""http://www.w3.org/2000/svg"" viewBox=", @"xmlns=""http://www.w3.org/2000/svg"" x=""0px"" y=""0px"" width=""100%"" height=""100%"" viewBox=");
            }

            string html = @"<html><body style='margin:0px;padding:0px;border:0px;text-align:center;background-color:transparent;height:100%;width:100%;'>" + tmpContent + "</body></html>";
            // With force, the WebView first loads an empty page and then the new one, replacing
            // the cover it showed before. SetImage uses this for the real cover.
            if (force)
            {
                _svgView.LoadDataWithBaseURL(null, "<html><body></body></html><img></img>", "text/html", "utf-8", null);
                _svgView.LoadDataWithBaseURL(null, html, "text/html", "utf-8", null);
            }
            else
            {
                _svgView.LoadDataWithBaseURL(null, html, "text/html", "utf-8", null);
            }
        }

        /// <summary>
        /// Starts the tile's two background jobs. The cover loads on a thread-pool task, and the
        /// ImageLoaded handler brings the result to the UI thread. The poll timer runs
        /// SetDownloadImage and then CheckEnd every 100 ms on the main looper, but only while
        /// BaseViewModel.CurrentUser is set.
        /// </summary>
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            _clicked = false;
            // Subscribing before Task.Run means an ImageLoaded raised early is not missed;
            // OnDestroyView removes this handler.
            _viewModel.ImageLoaded += BcvmOnImageLoaded;
            Task.Run(() =>
            {
                _viewModel.LoadImage(true);
            });
            _RTAnim = new RunnableTimer();
            _THAnim = new Handler(Looper.MainLooper);
            _RTAnim.Init(_THAnim, 100, (s1, e1) =>
            {
                if (BaseViewModel.CurrentUser != null)
                {
                    SetDownloadImage();
                    CheckEnd();
                }
            });
            _RTAnim.Start();
        }

        /// <summary>
        /// Removing the handler keeps the view model, which stays in the shared dictionary, from
        /// calling SetImage on a destroyed view.
        /// </summary>
        public override void OnDestroyView()
        {
            _viewModel.ImageLoaded -= BcvmOnImageLoaded;
            base.OnDestroyView();
        }

        /// <summary>
        /// Gives the tile margins of 10 lu at the sides and 2 lu at top and bottom.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View v = base.OnCreateView(inflater, container, savedInstanceState);
            _clicked = false;
            ///* Add to container */
            LinearLayout.LayoutParams p = new LinearLayout.LayoutParams(LP.WW);
            p.SetMargins((int)(10 * lu), (int)(2 * lu), (int)(10 * lu), (int)(2 * lu));
            v.LayoutParameters = p;

            return v;
        }
        
        /// <summary>
        /// Whole-tile clicks open the book in mode −1; UnregisterEvents removes the same handler.
        /// </summary>
        protected override void RegisterEvents()
        {
            _clicked = false;
            _root.Click += ChooseBook;
        }

        protected override void UnregisterEvents()
        {
            _root.Click -= ChooseBook;
        }

        public void ChooseBook(object sender, EventArgs e)
        {
            ClickOnBook(-1);
        }

        /// <summary>
        /// Opens the book activity and passes type as OpenBookMode: −1 comes from the tile, the
        /// cover or the first button, and the other buttons pass the numbers DrawItemsClicable
        /// gives them. It does nothing when a click is already in progress, when the book is not
        /// downloaded or accessible, or when any tile has set BookChooser._isBookViewOpening. A
        /// signed-in user with no school whose book should show subscriptions gets the subscription
        /// chooser instead.
        /// </summary>
        void ClickOnBook(int type)
        {
            if(_clicked)
            {
                return;
            }

            // The flyout menu closes first, even when the click is then ignored.
            _leftMenu.Opened = false;

            if(BaseViewModel.CurrentSchool == null && BaseViewModel.CurrentUser != null && _viewModel.ShouldShowSubs)
            {
                _clicked = true;
                Intent subChooser = new Intent(Activity, typeof(Activities.Subscriptions.SubChooserView));
                StartActivity(subChooser);
                return;
            }

            _viewModel = BookChooserViewModel.BookChoiceViewModelDictionary[_viewModel.BookLanguage][_viewModel.ReadingLevel][_viewModel.ID];
            if (!(_viewModel.IsDownloaded))
            {
                return;
            }
            if (!(_viewModel.IsAccessible))
            {
                return;
            }
            if (BookChooser._isBookViewOpening)
            {
                return;
            }

            // The previous book view model's handlers are cleared and the shared reference is
            // nulled before the new book starts.
            if (BaseViewModel.CurrentBookVM != null)
            {
                BaseViewModel.CurrentBookVM.ClearHandlers();
            }
            BaseViewModel.CurrentBookVM = null;

            try
            {
                BaseViewModel.LogMessage("Open Book: " + _viewModel.Title, LogVerbosity.Fatal);
                try
                {
                    _clicked = true;
                    var args = new Dictionary<string, string>();
                    args.Add("id", _viewModel.ID.ToString());
                    args.Add("readinglevel", _viewModel.ReadingLevel.ToString());
                    args.Add("booklanguage", ((int)_viewModel.BookLanguage).ToString());
                    args.Add("OpenBookMode", type.ToString());

                    // _isBookViewOpening is set just before the activity starts; both catch blocks
                    // clear it and _clicked, so the tile can be tapped again.
                    _bc._bBookOpened = true;
                    BookView.SetBookView(null,
                    null,
                    false,
                    false);
                    BookChooser._isBookViewOpening = true;
                    StartFragmentActivity<BookView>(args);
                }
                catch (Exception e)
                {
                    BookChooser._isBookViewOpening = false;
                    _clicked = false;
                    BaseViewModel.LogMessage("ChooseBook error: " + e.Message, LogVerbosity.Fatal);
                    // Rethrowing hands control to the outer catch, which runs for any failure
                    // while opening.
                    throw;
                }
            }
            catch (Exception e)
            {
                BookChooser._isBookViewOpening = false;
                _clicked = false;
                BaseViewModel.LogMessage("error: " + e.Message, LogVerbosity.Fatal);
                BaseViewModel.LogMessage("Delete Book", LogVerbosity.Fatal);
                // The book is deleted through BookViewModel.DeleteBook using its ID and
                // CurrentPath, and the cover is then reloaded.
                BookViewModel.DeleteBook(_viewModel.ID, _viewModel.CurrentPath, new Android.Helpers.File());
                _viewModel.LoadImage(true);
            }
        }
      
        /// <summary>
        /// ImageLoaded can be raised from the worker task started in OnViewCreated, so SetImage is
        /// sent to the UI thread.
        /// </summary>
        void BcvmOnImageLoaded()
        {
            Activity.RunOnUiThread(() =>
            {
                SetImage();
            });
        }
        
        /// <summary>
        /// Loads the real cover into the WebView once, forcing a reload over the placeholder, and
        /// then updates the tile through SetImageState. Content that is empty or lacks svg keeps
        /// the placeholder, and the next call tries again because _imageSetted stays false.
        /// </summary>
        private void SetImage()
        {
            try
            {
                if (_imageSetted == false)
                {
                    if(string.IsNullOrEmpty(_viewModel.SVGContent) || !_viewModel.SVGContent.ToLower().Contains("svg"))
                    {
                        SetImageState();
                        return;
                    }
                    RefreshSVG(_viewModel.SVGContent, true);
                    _imageSetted = true;
                }
                SetImageState();

            }
            catch (Exception e)
            {
                BaseViewModel.LogMessage("BookChoiceView.ImageLoaded error:  " + e.Message, LogVerbosity.Fatal);
            }
        }

        /// <summary>
        /// Sets the cover alpha, the download indicator, the slide-out and the title color from the
        /// reloaded view model. A book that is downloaded and accessible gets full alpha, a hidden
        /// indicator, a slide-out unless one is running, and a white title. A locked book's cover
        /// drops to alpha 0.15, and an accessible book still waiting to download shows the
        /// indicator only when it is hidden and the reported progress is exactly 0.
        /// </summary>
        private void SetImageState()
        {
            Color col = Color.Black;

            _viewModel = BookChooserViewModel.BookChoiceViewModelDictionary[_viewModel.BookLanguage][_viewModel.ReadingLevel][_viewModel.ID];

            if ((_viewModel.IsDownloaded) && (_viewModel.IsAccessible))
            {
                _svgView.Alpha = 1;
                if (_imgDownload != null)
                {
                    if (_imgDownload.Visibility == ViewStates.Visible)
                    {
                        _imgDownload.Visibility = ViewStates.Invisible;
                    }
                }
            }
            else
            {
                if (!(_viewModel.IsAccessible))
                {
                    _svgView.Alpha = 0.15F;
                }
                else
                {
                    _svgView.Alpha = 1;
                }
                if (_viewModel.IsDownloaded)
                {
                    if (_imgDownload != null)
                    {
                        if (_imgDownload.Visibility == ViewStates.Visible)
                        {
                            _imgDownload.Visibility = ViewStates.Invisible;
                        }
                    }
                }
                else
                {
                    if (_viewModel.IsAccessible)
                    {
                        if (_imgDownload != null)
                        {
                            if (_imgDownload.Visibility != ViewStates.Visible)
                            {
                                percent = (int)BookChoiceViewModel.GetDownloadProgress(GetBookID);
                                if (percent == 0)
                                {
                                    _imgDownload.Visibility = ViewStates.Visible;
                                    Bitmap result = CircleProgress(percent, 153, Color.ParseColor("#00adee"));
                                    if(result != null)
                                    {
                                        _imgDownload.SetImageBitmap(result);
                                    }
                                }
                            }
                        }
                    }
                }
                col.A = (byte)(col.A * _svgView.Alpha);
            }

            if (_viewModel.IsDownloaded && _viewModel.IsAccessible)
            {
                if (!_animationRunned)
                {

                    StartAnimation(10);
                }
                
                _bookName.SetTextColor(Color.White);
            }
            else
            {
                _bookName.SetTextColor(Color.White.SetAlpha(20));
            }
        }
        
        /// <summary>
        /// Matches the lock overlay to accessibility. An accessible book hides the lock with Gone;
        /// a locked one shows it, creating and tagging a full-tile lock when none is found.
        /// </summary>
        private void SetLockState()
        {
            if (_viewModel.IsAccessible)
            {
                if (_rootImg != null)
                {
                    View iLock = _rootImg.FindViewWithTag("NotAccessible");
                    if (iLock != null)
                    {
                        if(iLock.Visibility == ViewStates.Visible)
                        {
                            iLock.Visibility = ViewStates.Gone;
                        }
                    }
                }
            }
            else
            {
                if (_rootImg != null)
                {
                    View iLock = _rootImg.FindViewWithTag("NotAccessible");
                    if (iLock == null)
                    {
                        int nWidth = (int)(Math.Min(Context.Resources.DisplayMetrics.HeightPixels,
                            Context.Resources.DisplayMetrics.WidthPixels) / 2.1f);
                        int l = nWidth;
                        iLock = new ImageView(Context);
                        iLock.Tag = "NotAccessible";
                        (iLock as ImageView).SetScaleType(ImageView.ScaleType.Center);
                        (iLock as ImageView).SetImageResource(Resource.Drawable.svgLock);
                        (iLock as ImageView).SetColorFilter(Color.ParseColor("#FF1F00"));
                        _rootImg.AddView(iLock, nWidth, l);
                    }
                    else
                    {
                        if(iLock.Visibility == ViewStates.Gone)
                        {
                            iLock.Visibility = ViewStates.Visible;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Looks up a drawable by resource name at run time; GetIdentifier gives 0 when no drawable
        /// has that name.
        /// </summary>
        ImageView GetIcon(string resourceName)
        {
            int resource = Context.Resources.GetIdentifier(resourceName, "drawable", Context.PackageName);
            ImageView img = new ImageView(Context);
            img.SetImageResource(resource);
            img.SetScaleType(ImageView.ScaleType.FitCenter);
            return img;
        }
        
        public override void OnStart()
        {
            base.OnStart();
        }
        
        /// <summary>
        /// Re-applies progress, button colors, title, cover and lock, and makes the tile clickable
        /// again. Progress, colors and title come from _viewModel as it stands; SetImage then
        /// reloads it from the dictionary through SetImageState, and SetLockState uses the reloaded
        /// copy.
        /// </summary>
        public void Refresh(bool bReload = false)
        {
            _clicked = false;
            _bookProgress.Progress = IsTestBook() ? 0 : (int)_viewModel.ProgressPercent;
            if (IsTestBook())
            {
                if (_viewModel.Progress != null && _viewModel.Progress.IsAnswered)
                {
                    _bookProgress.Progress = 100;
                }
                else if (IsBookRecorded())
                {
                    _bookProgress.Progress = 50;
                }
            }
            // The ring follows the same rules as in OnCreate, with a new drawable on each call.
            GradientDrawable circularPrBgLayerList = new GradientDrawable();
            var pr = IsTestBook() ? 0 : (int)_viewModel.ProgressPercent;
            if (IsTestBook())
            {
                if (_viewModel.Progress != null && _viewModel.Progress.IsAnswered)
                {
                    pr = 100;
                }
                else if (IsBookRecorded())
                {
                    pr = 50;
                }
                if (IsMH() && BaseViewModel.CurrentUser.UserEnumType != UserType.Student)
                {
                    pr = 0;
                }
            }
            circularPrBgLayerList.SetColor(pr == 100 ? Color.ParseColor("#4BC301") : Color.ParseColor("#FF1F00"));
            circularPrBgLayerList.SetShape(ShapeType.Ring);
            circularPrBgLayerList.SetUseLevel(true);
            circularPrBgLayerList.SetLevel(pr * 100);
            circularPrBgLayerList.SetGradientType(GradientType.SweepGradient);
            _rlProgressProgress.Background = circularPrBgLayerList;
            RefreshImages();
            _bookName.Text = _viewModel.Title;
            SetImage();
            SetLockState();
        }

        /// <summary>
        /// A managed class needs Java.Lang.Object as its base to implement a Java listener
        /// interface such as View.IOnTouchListener.
        /// </summary>
        public class TouchListener : Java.Lang.Object, View.IOnTouchListener
        {
            private BookChoiceView BV { get;set; }
            public TouchListener(BookChoiceView bv)
            {
                BV = bv;
            }
            /// <summary>
            /// Returns true for every event, so the WebView never handles touches itself. Only the
            /// release opens the book, so a drag that ends on the cover still opens it.
            /// </summary>
            public bool OnTouch(View v, MotionEvent e)
            {
                if(e.Action == MotionEventActions.Up)
                {
                    BV.ChooseBook(null, null);
                }
                return true;
            }
        }
    }
}
