/*
 * Edits the start and end times of one caption on the current page against its narration audio,
 * and shows every caption of the page as a horizontal timeline whose box widths follow each
 * caption's duration. The constructor loads the timestamps and the chosen word; after that, arrow
 * buttons, long presses and drags on the timeline nudge the static AdminBookViewModel times by
 * 0.01s, can resize or shift neighbouring captions through BookVM, and redraw the timeline after
 * each nudge. Two timers drive the screen: one polls NarrationMgr every 100ms to move the seek bar
 * and stop playback, and the other repeats a held arrow every 50ms. Save, email, normalise and
 * subsequent-adjust actions all go through CheckForManualChange, which copies the text boxes back
 * into the view model before AdminBookViewModel.Reformat is called.
 */
using System;
using System.Timers;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using belveDex.Android.Helpers;
using ViewModel;
using Common;
using static Android.Graphics.Typeface;
using AudioAndroid;
using Android.Graphics;
using belveDex.Android.UIHelpers;
using Android.Media;
using Android.Graphics.Drawables;
using Orientation = Android.Widget.Orientation;
using Color = Android.Graphics.Color;

namespace belveDex.Android.Activities.Books
{
    /// <summary>
    /// Dialog for adjusting one caption's start and end times on the current page. The times being
    /// edited live in the static AdminBookViewModel.StartTime and EndTime; neighbouring captions
    /// are changed directly through BookVM.GetCaptionByID.
    /// </summary>
    public class TimestampView : DialogFragment
    {
        #region Data Members
        /// <summary>
        /// File helper handed to LoadTimeStamps and to every Reformat call.
        /// </summary>
        Helpers.File _fileSystem;        
        string _filePath;        

        /// <summary>
        /// bpv receives EndEditTimestamp or Email after a successful save. bvm is only tested for
        /// null in OnCreateView to spot a dialog that was built without the constructor's data.
        /// </summary>
        ICaptionContainerView bpv;
        ICaptionContainer bvm;
        /// <summary>
        /// Forwards to the shared BaseViewModel.CurrentBookVM, so the order of its WordsAndFormat
        /// list decides which caption counts as previous and which as next.
        /// </summary>
        static BookViewModel BookVM { get => ViewModel.BaseViewModel.CurrentBookVM; set => ViewModel.BaseViewModel.CurrentBookVM = value; }

        /// <summary>
        /// Placeholder only; OnCreateView replaces it with a size worked out from the screen before
        /// any text is sized.
        /// </summary>
        int _fonttSize = 10;
        /// <summary>
        /// Id of the selected caption. Next, Previous, taps on timeline boxes and TraceWord change
        /// it, and each of them calls LoadData right after.
        /// </summary>
        int _wordId = -1;

        /// <summary>
        /// Times of the selected word as LoadData found them. They stay at -1 only until LoadData
        /// first runs.
        /// </summary>
        double origStart = -1;
        double origEnd = -1;
        /// <summary>
        /// How far the end has moved from origEnd, set by CheckForManualChange and reset to zero by
        /// LoadData. For example, an original end of 4.5 edited to 4.8 gives about 0.3.
        /// </summary>
        double endDiff = 0;
              
        TextView _lblInfo;
        CheckBox _cbTrack;
        CheckBox _cbTrackSelect;
        EditText _tbxStart;
        EditText _tbxEnd;
        TextView _lblSpelling;
        HorizontalScrollView _svWords;
        LinearLayout _llWords;
        SeekBar _sbTime;
        Dp dp;
        /// <summary>
        /// _timer polls playback position. _timerIterator repeats a held arrow button.
        /// </summary>
        Timer _timer;
        Timer _timerIterator;
        TextView _btnStartUp;
        TextView _btnStartDown;
        TextView _btnEndUp;
        TextView _btnEndDown;
        /// <summary>
        /// Each flag is set by its arrow's LongClick and cleared when the finger lifts off that
        /// arrow. The repeat timer honours at most one of them per tick.
        /// </summary>
        bool _btnStartUp_LongClick = false;
        bool _btnStartDown_LongClick = false;
        bool _btnEndUp_LongClick = false;
        bool _btnEndDown_LongClick = false;
        /// <summary>
        /// Last screen X, in pixels, seen while dragging the start or end label of the selected
        /// timeline box.
        /// </summary>
        float _touchResizeS = 0;
        float _touchResizeE = 0;
        TextView _tbxСurrentPlay;
        Button _btnPlayPause;
        TextView _tbxBaseTime;
        ImageView _btnBasePlayPause;
        /// <summary>
        /// Static, so it is created once with the book view model current at first use and then
        /// reused by every later dialog.
        /// </summary>
        static INarrationManager _narrationMgr;
        /// <summary>
        /// Set by PlayAudio. The poll timer uses it to choose between the single-word stop rule and
        /// the whole-page stop rule.
        /// </summary>
        bool _isBasePlay = false;
        public INarrationManager NarrationMgr
        {
            get
            {
                // Lazy creation: the first read builds the manager, and every later read returns
                // the same instance.
                if (_narrationMgr == null)
                {
                    _narrationMgr = AudioAndroid.NarrationMgr.GetNarrationMgr(new belveDex.Android.Helpers.File(), BookVM);
                }
                return _narrationMgr;
            }
        }
        #endregion

        #region Construction
        /// <summary>
        /// Stores the caller's view, model, caption id and path, then loads the selected word at
        /// once, so the view model already holds its times before OnCreateView builds the controls.
        /// </summary>
        public TimestampView(ICaptionContainerView view, ICaptionContainer model, int id, string filePath)
        {
            _fileSystem = new belveDex.Android.Helpers.File();
            _filePath = filePath;
            bvm = model;
            bpv = view;
            _wordId = id;
            // The timestamps must be loaded before LoadData reads the word's start and end.
            ViewModel.AdminBookViewModel.LoadTimeStamps(_fileSystem, filePath, true);
            LoadData();
        }

        // A dialog recreated by the system has none of the constructor's data, so it closes.
        public TimestampView()
        {
        }

        /// <summary>
        /// Only the given bundle is stored in Arguments. The view, model, id and path go through
        /// the constructor and are not saved in it.
        /// </summary>
        public static TimestampView NewInstance(Bundle bundle, ICaptionContainerView view,ICaptionContainer model, int id, string filePath)
        {
            TimestampView fragment = new TimestampView(view, model, id, filePath)                
            {
                Arguments = bundle                
            };
            return fragment;
        }
        #endregion

        #region Events
        public override global::Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The base result is discarded; the view returned below comes from the dialog's own
            // layout.
            base.OnCreateView(inflater, container, savedInstanceState);
            if (bvm == null)
            {
                // Returning null leaves the dialog with no view. DismissAllowingStateLoss closes
                // it even if the activity's state has already been saved.
                DismissAllowingStateLoss();
                return null;
            }

            // Starts disabled; PlayAudio enables it and StopAudio disables it again.
            _timer = new Timer();
            _timer.Interval = 100;
            _timer.Enabled = false;
            // Timer callbacks run on a thread-pool thread, so all UI work is marshalled to the UI
            // thread. Enabled is checked again there because a tick may already be queued when
            // StopAudio runs.
            _timer.Elapsed += (object s, ElapsedEventArgs e) =>
            {
                Activity.RunOnUiThread(() =>
                    {
                        if (_timer.Enabled)
                        {
                            if (!_isBasePlay)
                            {
                                // In base play the current-play box is left as it is, and only the
                                // seek bar and base time follow the audio.
                                _tbxСurrentPlay.Text = NarrationMgr.CurrentTime.ToString();
                            }
                            // Moving the seek bar here also raises ProgressChanged, which rewrites
                            // the base time text that TraceWord reads.
                            SetCurrentPlayTime(NarrationMgr.CurrentTime);

                            // Single-word play stops by itself at the word's end and parks the
                            // display on that end time.
                            if (!_isBasePlay)
                                if (NarrationMgr.CurrentTime >= Convert.ToDouble(_tbxEnd.Text))
                                {
                                    StopAudio();
                                    _tbxСurrentPlay.Text = _tbxEnd.Text;
                                    SetCurrentPlayTime(Convert.ToDouble(_tbxEnd.Text));
                                }

                            if (_isBasePlay)
                            {
                                // Word tracing during base play only happens while the track box
                                // is ticked.
                                if(_cbTrack.Checked)
                                    TraceWord();
                                // Base play runs the whole page and stops at the last caption's
                                // end.
                                ICaption c = BookVM.GetCaptionByID(BookVM.WordsAndFormat[BookVM.WordsAndFormat.Count - 1].ID);
                                // The stop point is read on every tick, so an edit to the last
                                // caption's end takes effect during playback.
                                double b_end = c.End;                                
                                if (NarrationMgr.CurrentTime >= b_end)
                                {
                                    StopAudio();
                                    SetCurrentPlayTime(b_end);
                                }
                            }
                        }
                    });
            };

            // Starts disabled; an arrow's LongClick turns it on and lifting the finger turns it
            // off.
            _timerIterator = new Timer();
            _timerIterator.Interval = 50;
            _timerIterator.Enabled = false;
            // While an arrow is long-pressed, this repeats its click every 50ms. At 0.01s per step
            // that is 0.2 seconds of movement per second held. The flag is cleared when the finger
            // lifts.
            _timerIterator.Elapsed += (object s, ElapsedEventArgs e) =>
            {
                Activity.RunOnUiThread(() =>
                {                    
                    if(_timerIterator.Enabled)
                    {
                        // The flags are checked in a fixed order and each branch returns, so a
                        // single tick sends one click at most.
                        if(_btnStartUp_LongClick)
                        {
                            // CallOnClick runs the arrow's Click handler directly, so each repeat
                            // has the same bounds checks as a tap.
                            _btnStartUp.CallOnClick();
                            return;
                        }
                        if (_btnStartDown_LongClick)
                        {
                            _btnStartDown.CallOnClick();
                            return;
                        }
                        if (_btnEndUp_LongClick)
                        {
                            _btnEndUp.CallOnClick();
                            return;
                        }
                        if (_btnEndDown_LongClick)
                        {
                            _btnEndDown.CallOnClick();
                            return;
                        }
                    }
                });
            };

            // dp turns density-independent sizes into pixels for the timeline boxes, gaps, margins
            // and borders.
            dp = new Dp(Context);
            // The text size is 1/48 of the shorter screen side, in pixels.
            _fonttSize = Math.Min(this.Context.Resources.DisplayMetrics.HeightPixels, this.Context.Resources.DisplayMetrics.WidthPixels) / 48;
            var view = inflater.Inflate(Resource.Layout.fragment_captioncontainer_timestamp_adjuster, container, false);

            LinearLayout layout = (LinearLayout)view;
            _lblInfo = (TextView)layout.FindViewById(Resource.Id.label_info);
            // With a 1080 by 1920 screen the shorter side gives 1080 / 48 = 22 px after integer
            // division. That size is used for every text in the dialog.
            _lblInfo.SetTextSize(ComplexUnitType.Px, _fonttSize);

            _cbTrack = (CheckBox)layout.FindViewById(Resource.Id.cb_track);
            _cbTrack.SetTextSize(ComplexUnitType.Px, _fonttSize);

            // Selection tracking can only be ticked or changed while word tracking is on. Before
            // the first toggle, its enabled state is whatever the layout sets.
            _cbTrack.CheckedChange += (s, e) =>
            {
                _cbTrackSelect.Enabled = _cbTrack.Checked;
            };

            _cbTrackSelect = (CheckBox)layout.FindViewById(Resource.Id.cb_track_select);
            _cbTrackSelect.SetTextSize(ComplexUnitType.Px, _fonttSize);

            _tbxBaseTime = (TextView)layout.FindViewById(Resource.Id.baseTime);
            _tbxBaseTime.SetTextSize(ComplexUnitType.Px, _fonttSize);


            #region Base Play/Pause
            // Rounded outline drawn behind the base play button.
            GradientDrawable dPlayPauseBase = new GradientDrawable();
            dPlayPauseBase.SetColor(Color.Transparent);
            dPlayPauseBase.SetStroke(2, Color.ParseColor("#FF00DDFF"));
            dPlayPauseBase.SetCornerRadius(10);

            _btnBasePlayPause = (ImageView)layout.FindViewById(Resource.Id.baseplaypause);
            _btnBasePlayPause.Background = dPlayPauseBase;
            // The Tag string records whether the button currently means play or pause. A null Tag
            // counts as play.
            _btnBasePlayPause.Tag = "ID_Play";
            _btnBasePlayPause.SetImageResource(Resource.Drawable.ic_play_arrow_white_36dp);
            _btnBasePlayPause.Click += (object s, EventArgs e) =>
            {
                if(_btnBasePlayPause.Tag == null || _btnBasePlayPause.Tag.ToString() == "ID_Play")
                {
                    // Any running playback is stopped first so the two play modes never overlap.
                    StopAudio();
                    _btnBasePlayPause.Tag = "ID_Pause";
                    _btnBasePlayPause.SetImageResource(Resource.Drawable.ic_pause_white_36dp);

                    // The first caption's start is the origin of the seek bar's scale.
                    ICaption c = BookVM.GetCaptionByID(BookVM.WordsAndFormat[0].ID);
                    // Progress is in hundredths relative to the first caption's start, so progress
                    // 150 with a first start of 3.2 gives (150 + 320) / 100 = 4.7 seconds.
                    double time = ((_sbTime.Progress + c.Start * 100) / 100);
                    // basePlay true makes the poll timer follow the whole page instead of stopping
                    // at the selected word's end.
                    PlayAudio(time, true);
                }
                else
                {
                    // Pause simply stops, so the next play restarts from the seek bar's position.
                    StopAudio();
                    _btnBasePlayPause.Tag = "ID_Play";
                    _btnBasePlayPause.SetImageResource(Resource.Drawable.ic_play_arrow_white_36dp);
                }
            };
            #endregion

            _svWords = (HorizontalScrollView)layout.FindViewById(Resource.Id.sv_words);
            _llWords = (LinearLayout)layout.FindViewById(Resource.Id.ll_words);

            // The seek bar sits under the timeline. DrawTimeLine sets its width and Max.
            _sbTime = (SeekBar)layout.FindViewById(Resource.Id.sb_time);

            // Only the parent's interception is changed. Handled stays false so the seek bar still
            // gets the touch and moves its thumb.
            _sbTime.Touch += (object s, View.TouchEventArgs e) =>
                {
                    if (e.Event.Action == MotionEventActions.Down)
                    {
                        // Stops the scroll view from taking horizontal drags while the seek bar is
                        // held.
                        _sbTime.Parent.RequestDisallowInterceptTouchEvent(true);
                    }
                    if (e.Event.Action == MotionEventActions.Up)
                    {
                        _sbTime.Parent.RequestDisallowInterceptTouchEvent(false);
                    }
                    e.Handled = false;
                };

            // This fires for drags and also when SetCurrentPlayTime moves the bar during playback,
            // so the base time text always matches the bar.
            _sbTime.ProgressChanged += (object s, SeekBar.ProgressChangedEventArgs e) =>
            {
                ICaption c = BookVM.GetCaptionByID(BookVM.WordsAndFormat[0].ID);
                // This uses the same hundredths-to-seconds mapping as base play. TraceWord parses
                // this text, so the text must stay a plain number.
                _tbxBaseTime.Text = ((_sbTime.Progress + c.Start * 100) / 100).ToString();
            };

            // The timeline is built here, after _sbTime is found, because DrawTimeLine sets the
            // seek bar's width and Max.
            DrawTimeLine(_llWords);

            _tbxСurrentPlay = (TextView)layout.FindViewById(Resource.Id.cuttentplay);
            _tbxСurrentPlay.SetTextSize(ComplexUnitType.Px, _fonttSize);
            // Disabled because it only displays the playback position.
            _tbxСurrentPlay.Enabled = false;

            _btnPlayPause = (Button)layout.FindViewById(Resource.Id.play_pause);
            _btnPlayPause.SetTextSize(ComplexUnitType.Px, _fonttSize);
            // Whether audio is playing is judged from the poll timer's Enabled flag, which
            // PlayAudio and StopAudio keep in step.
            _btnPlayPause.Click += (object s, EventArgs e) =>
            {
                if (_timer.Enabled)
                {
                    StopAudio();
                }
                else
                {
                    // Single-word play starts from the shown start time and the poll timer stops
                    // it at the shown end.
                    PlayAudio(Convert.ToDouble(_tbxStart.Text));
                }
            };

            _lblSpelling = (TextView)layout.FindViewById(Resource.Id.tv_spelling);
            _lblSpelling.SetTextSize(ComplexUnitType.Px, _fonttSize);
            // Spelling is read from the view model that LoadData filled in the constructor.
            _lblSpelling.Text = ViewModel.AdminBookViewModel.Spelling.Trim();
            _lblSpelling.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
            // Tapping the word text has the same effect as the play button.
            _lblSpelling.Click += (s, e) => { _btnPlayPause.PerformClick(); };
            TextView _tvPrevious = (TextView)layout.FindViewById(Resource.Id.tv_previous);
            _tvPrevious.Text = "<";
            _tvPrevious.SetTextSize(ComplexUnitType.Px, _fonttSize);
            // Previous changes the selected word and its texts. The timeline then highlights the
            // new word and centres it.
            _tvPrevious.Click += (s, e) =>
            {
                Previous();
                SelectCurrentWordInTimeLine();
            };
            TextView _tvNext = (TextView)layout.FindViewById(Resource.Id.tv_next);
            _tvNext.Text = ">";
            _tvNext.SetTextSize(ComplexUnitType.Px, _fonttSize);
            // At the last word Next changes nothing, so the call below only re-highlights the same
            // box.
            _tvNext.Click += (s, e) =>
            {
                Next();
                SelectCurrentWordInTimeLine();
            };

            Button _btnRedo = (Button)layout.FindViewById(Resource.Id.btn_redo);
            _btnRedo.SetTextSize(ComplexUnitType.Px, _fonttSize);
            _btnRedo.Click += (s, e) =>
            {
                // Undo and redo replace the captions, so the cached original values and the text
                // boxes are reloaded before the timeline is redrawn.
                StopAudio();
                BookVM.Redo();
                LoadData();
                _tbxStart.Text = AdminBookViewModel.StartTime.ToString();
                _tbxEnd.Text = AdminBookViewModel.EndTime.ToString();
                _tbxСurrentPlay.Text = string.Empty;
                DrawTimeLine(_llWords);
                // Scrolling comes after DrawTimeLine so it uses the box positions that were just
                // set.
                ScrollToWord();
            };

            Button _btnUndo = (Button)layout.FindViewById(Resource.Id.btn_undo);
            _btnUndo.SetTextSize(ComplexUnitType.Px, _fonttSize);
            _btnUndo.Click += (s, e) =>
            {
                StopAudio();
                // Undo reloads and redraws the same way as redo.
                BookVM.Undo();
                LoadData();
                _tbxStart.Text = AdminBookViewModel.StartTime.ToString();
                _tbxEnd.Text = AdminBookViewModel.EndTime.ToString();
                _tbxСurrentPlay.Text = string.Empty;
                DrawTimeLine(_llWords);
                ScrollToWord();                
            };

            // One outline drawable is shared by all four arrow buttons.
            GradientDrawable dAdjustGradient = new GradientDrawable();
            dAdjustGradient.SetCornerRadius(5);
            dAdjustGradient.SetStroke((int)(1f * dp), Color.LightBlue);
            dAdjustGradient.SetColor(Color.Transparent);

            _tbxStart = (EditText)layout.FindViewById(Resource.Id.tbx_start);
            _tbxStart.SetTextSize(ComplexUnitType.Px, _fonttSize);
            _tbxEnd = (EditText)layout.FindViewById(Resource.Id.tbx_end);
            _tbxEnd.SetTextSize(ComplexUnitType.Px, _fonttSize);
            _tbxStart.Text = AdminBookViewModel.StartTime.ToString();
            _tbxEnd.Text = AdminBookViewModel.EndTime.ToString();
            // Both boxes are read-only, so the times change only through the arrows and timeline
            // drags, but CheckForManualChange still parses them when saving.
            _tbxStart.Enabled = false;
            _tbxEnd.Enabled = false;
            

            // One nudge moves a time by one hundredth of a second.
            double step = 0.01;
            // When both previous-word options are ticked, resizing wins, because each handler
            // tests cbResizePrev first.
            CheckBox cbResizePrev = (CheckBox)layout.FindViewById(Resource.Id.cb_resizePrev);
            CheckBox cbMovePrev = (CheckBox)layout.FindViewById(Resource.Id.cb_movePrev);
            cbResizePrev.SetTextSize(ComplexUnitType.Px, _fonttSize);
            cbMovePrev.SetTextSize(ComplexUnitType.Px, _fonttSize);

            _btnStartDown = (TextView)layout.FindViewById(Resource.Id.btn_start_down);

            // Only the release is handled here. Handled stays false so Click and LongClick still
            // fire for this arrow.
            _btnStartDown.Touch += (s, e) =>
            {
                if (e.Event.Action == MotionEventActions.Up)
                {
                    _btnStartDown_LongClick = false;
                    _timerIterator.Enabled = false;
                    _timerIterator.Stop();
                }
                e.Handled = false;
            };
            _btnStartDown.LongClick += (s, e) =>
            {
                _btnStartDown_LongClick = true;
                _timerIterator.Enabled = true;
                _timerIterator.Start();
            };

            // Neighbours are adjusted before the current start is checked against the previous
            // end. So with the previous end and the current start both at 2.00 and resize ticked,
            // the previous end drops to 1.99 first and the start can then follow it.
            _btnStartDown.Click += (s, e) =>
            {  
                // The previous word's end shrinks by one step, but never so far that its end
                // reaches its start.
                if(cbResizePrev.Checked)
                {
                    // Looks up the current word's index so its predecessor can be reached.
                    for (int i = 0; i < BookVM.WordsAndFormat.Count; i++)
                    {
                        IWord w = BookVM.WordsAndFormat[i];
                        if (_wordId == w.ID)
                        {
                            // Previous
                            if (i - 1 < 0)
                                break;
                            IWord wPrev = BookVM.WordsAndFormat[i - 1];
                            ICaption cPrev = BookVM.GetCaptionByID(wPrev.ID);
                            if (cPrev.End - step <= cPrev.Start)
                                break;

                            cPrev.End = cPrev.End - step;
                            cPrev.End = Math.Round(cPrev.End, 2);
                            break;
                        }
                    }

                }
                else if (cbMovePrev.Checked)
                {
                    // Shifts every caption before the current one back by one step. The loop
                    // leaves at the current word, so that word and the ones after it are
                    // untouched.
                    for (int i = 0; i < BookVM.WordsAndFormat.Count; i++)
                    {
                        IWord w = BookVM.WordsAndFormat[i];
                        ICaption c = BookVM.GetCaptionByID(w.ID);

                        if (_wordId == w.ID)
                            break;
                        c.Start = c.Start - step;
                        c.End = c.End - step;

                        // Rounding to two decimals keeps each shifted time on the hundredth-second
                        // grid.
                        c.Start = Math.Round(c.Start, 2);
                        c.End = Math.Round(c.End, 2);
                    }
                }

                // prevEndTime is -1 when this is the first word. Otherwise the start may not move
                // below the previous word's end, and it never goes below zero.
                double prevEndTime = GetPrevEndTime(_wordId);

                // current word
                if (prevEndTime == -1 || AdminBookViewModel.StartTime - step >= prevEndTime)
                {
                    // A start at 0.005 cannot move, because 0.005 - 0.01 would fall below zero.
                    if (AdminBookViewModel.StartTime - step >= 0)
                    {
                        AdminBookViewModel.StartTime = AdminBookViewModel.StartTime - step;
                        // The timeline is redrawn only when the start actually moved.
                        DrawTimeLine(_llWords);
                        ScrollToWord();                        
                    }
                }
                     
                // The box is refreshed even when the start was blocked, so it always shows the
                // view model's value.
                _tbxStart.Text = AdminBookViewModel.StartTime.ToString();
            };

            _btnStartUp = (TextView)layout.FindViewById(Resource.Id.btn_start_up);
            _btnStartUp.Touch += (s, e) =>
            {
                if (e.Event.Action == MotionEventActions.Up)
                {
                    _btnStartUp_LongClick = false;
                    _timerIterator.Enabled = false;
                    _timerIterator.Stop();
                }
                e.Handled = false;
            };
            _btnStartUp.LongClick += (s, e) =>
            {
                _btnStartUp_LongClick = true;
                _timerIterator.Enabled = true;
                _timerIterator.Start();
            };

            _btnStartUp.Click += (s, e) =>
            {
                // The start only moves forward while it stays before the end. The previous word's
                // end is then moved with it so the two stay joined.
                if (AdminBookViewModel.StartTime + step < AdminBookViewModel.EndTime)
                {                    
                    // The previous end grows by the same step as the current start, so a gap
                    // between them keeps its size.
                    if (cbResizePrev.Checked)
                    {
                        for (int i = 0; i < BookVM.WordsAndFormat.Count; i++)
                        {
                            IWord w = BookVM.WordsAndFormat[i];
                            if (_wordId == w.ID)
                            {
                                // Previous
                                if (i - 1 < 0)
                                    break;
                                IWord wPrev = BookVM.WordsAndFormat[i - 1];
                                ICaption cPrev = BookVM.GetCaptionByID(wPrev.ID);
                                // There is no bound check here, because the current start moves
                                // forward by the same step.
                                cPrev.End = cPrev.End + step;
                                cPrev.End = Math.Round(cPrev.End, 2);

                                break;
                            }
                        }
                    }
                    else if (cbMovePrev.Checked)
                    {
                        // Every caption before the current one moves forward by one step. The
                        // current word moves through StartTime below.
                        for (int i = 0; i < BookVM.WordsAndFormat.Count; i++)
                        {
                            IWord w = BookVM.WordsAndFormat[i];
                            ICaption c = BookVM.GetCaptionByID(w.ID);

                            if (_wordId == w.ID)
                                break;
                            c.Start = c.Start + step;
                            c.End = c.End + step;

                            c.Start = Math.Round(c.Start, 2);
                            c.End = Math.Round(c.End, 2);
                        }
                    }

                    // StartTime is not rounded here, unlike the neighbouring captions.
                    AdminBookViewModel.StartTime = AdminBookViewModel.StartTime + step;
                    DrawTimeLine(_llWords);
                    ScrollToWord();
                }
                _tbxStart.Text = AdminBookViewModel.StartTime.ToString();
            };

            // When both next-word options are ticked, resizing wins, because each handler tests
            // cbResizeNext first.
            CheckBox cbResizeNext = (CheckBox)layout.FindViewById(Resource.Id.cb_resizeNext);
            CheckBox cbMoveNext = (CheckBox)layout.FindViewById(Resource.Id.cb_moveNext);
            cbResizeNext.SetTextSize(ComplexUnitType.Px, _fonttSize);
            cbMoveNext.SetTextSize(ComplexUnitType.Px, _fonttSize);

            _btnEndDown = (TextView)layout.FindViewById(Resource.Id.btn_end_down);

            // Release handling matches the start arrows: it clears this arrow's flag and stops the
            // repeat timer.
            _btnEndDown.Touch += (s, e) =>
            {
                if (e.Event.Action == MotionEventActions.Up)
                {
                    _btnEndDown_LongClick = false;
                    _timerIterator.Enabled = false;
                    _timerIterator.Stop();
                }
                e.Handled = false;
            };
            _btnEndDown.LongClick += (s, e) =>
            {
                _btnEndDown_LongClick = true;
                _timerIterator.Enabled = true;
                _timerIterator.Start();
            };

            _btnEndDown.Click += (s, e) =>
            {
                // The end only moves back while it stays after the start. The next word's start is
                // pulled back by the same step.
                if (AdminBookViewModel.EndTime > 0 && AdminBookViewModel.EndTime - step > AdminBookViewModel.StartTime)
                {
                    // The next word's start moves back by a step together with the current end, so
                    // the two stay joined.
                    if (cbResizeNext.Checked)
                    {
                        for (int i = 0; i < BookVM.WordsAndFormat.Count; i++)
                        {
                            IWord w = BookVM.WordsAndFormat[i];
                            if (_wordId == w.ID)
                            {
                                // Next
                                if (i + 1 >= BookVM.WordsAndFormat.Count)
                                    break;
                                IWord wNext = BookVM.WordsAndFormat[i + 1];
                                ICaption cNext = BookVM.GetCaptionByID(wNext.ID);
                                // There is no bound check on the next start, since moving it
                                // earlier only makes that caption longer.
                                cNext.Start = cNext.Start - step;
                                cNext.Start = Math.Round(cNext.Start, 2);
                                break;
                            }
                        }
                    }
                    else if (cbMoveNext.Checked)
                    {
                        // Every word after the current one is shifted. The current word itself is
                        // skipped, because foundCurrent is set only after the check.
                        bool foundCurrent = false;
                        for (int i = 0; i < BookVM.WordsAndFormat.Count; i++)
                        {
                            IWord w = BookVM.WordsAndFormat[i];
                            ICaption c = BookVM.GetCaptionByID(w.ID);

                            if (foundCurrent)
                            {
                                c.Start = c.Start - step;
                                c.End = c.End - step;

                                c.Start = Math.Round(c.Start, 2);
                                c.End = Math.Round(c.End, 2);
                            }

                            if (_wordId == w.ID)
                                foundCurrent = true;
                        }
                    }

                    // For example, an end of 3.00 with a start of 2.99 stays put, because 2.99 is
                    // not above 2.99.
                    AdminBookViewModel.EndTime = AdminBookViewModel.EndTime - step;
                    DrawTimeLine(_llWords);
                    ScrollToWord();
                }
                // Refreshed whether or not the end moved.
                _tbxEnd.Text = AdminBookViewModel.EndTime.ToString();
            };

            _btnEndUp = (TextView)layout.FindViewById(Resource.Id.btn_end_up);
            _btnEndUp.Touch += (s, e) =>
            {
                if (e.Event.Action == MotionEventActions.Up)
                {
                    _btnEndUp_LongClick = false;
                    _timerIterator.Enabled = false;
                    _timerIterator.Stop();
                }
                e.Handled = false;
            };
            _btnEndUp.LongClick += (s, e) =>
           {
               _btnEndUp_LongClick = true;
               _timerIterator.Enabled = true;
               _timerIterator.Start();
           };

            _btnEndUp.Click += (s, e) =>
            {
                // With the end and the next start both at 3.00, resize ticked moves the next start
                // to 3.01 first, and the check below then lets the end reach 3.01. With no option
                // ticked the end stays blocked at 3.00.
                if(cbResizeNext.Checked)
                {
                    for(int i = 0; i < BookVM.WordsAndFormat.Count; i++)
                    {
                        IWord w = BookVM.WordsAndFormat[i];
                        if(_wordId == w.ID)
                        {                            
                            // Next
                            if (i + 1 >= BookVM.WordsAndFormat.Count)
                                break;
                            IWord wNext = BookVM.WordsAndFormat[i + 1];
                            ICaption cNext = BookVM.GetCaptionByID(wNext.ID);
                            // The next word's start may not reach its own end.
                            if (cNext.Start + step >= cNext.End)
                                break;
                            cNext.Start = cNext.Start + step;
                            cNext.Start = Math.Round(cNext.Start, 2);
                            break;
                        }
                    }

                }
                else if (cbMoveNext.Checked)
                {
                    // Every word after the current one moves forward by one step. The current
                    // word's end changes through EndTime below.
                    bool foundCurrent = false;
                    for (int i = 0; i < BookVM.WordsAndFormat.Count; i++)
                    {
                        IWord w = BookVM.WordsAndFormat[i];
                        ICaption c = BookVM.GetCaptionByID(w.ID);

                        if(foundCurrent)
                        {
                            c.Start = c.Start + step;
                            c.End = c.End + step;

                            c.Start = Math.Round(c.Start, 2);
                            c.End = Math.Round(c.End, 2);
                        }

                        if (_wordId == w.ID)
                            foundCurrent = true;
                    }
                }

                // nextStartTime is -1 when this is the last word. Otherwise the end may not move
                // past the next word's start. Any resize or move of the next word is done before
                // this check.
                double nextStartTime = GetNextStartTime(_wordId);

                if (nextStartTime == -1 || AdminBookViewModel.EndTime + step <= nextStartTime)
                {
                    // The end has no upper limit when this is the last word.
                    AdminBookViewModel.EndTime = AdminBookViewModel.EndTime + step;
                    DrawTimeLine(_llWords);
                    ScrollToWord();                   
                }
                _tbxEnd.Text = AdminBookViewModel.EndTime.ToString();
            };


            // The arrow buttons share the outline and colour, and all use the dialog's font size.
            _btnStartDown.Background = dAdjustGradient;
            _btnStartUp.Background = dAdjustGradient;
            _btnEndDown.Background = dAdjustGradient;
            _btnEndUp.Background = dAdjustGradient;
            
            _btnStartDown.SetTextColor(Color.LightBlue);
            _btnStartDown.SetTextSize(ComplexUnitType.Px, _fonttSize);
            _btnStartUp.SetTextColor(Color.LightBlue);
            _btnStartUp.SetTextSize(ComplexUnitType.Px, _fonttSize);
            _btnEndDown.SetTextColor(Color.LightBlue);
            _btnEndDown.SetTextSize(ComplexUnitType.Px, _fonttSize);
            _btnEndUp.SetTextColor(Color.LightBlue);
            _btnEndUp.SetTextSize(ComplexUnitType.Px, _fonttSize);

            // Asks for confirmation, then normalises with a value of 1.
            Button _btnAdjustEqual = (Button)layout.FindViewById(Resource.Id.btn_adjust_equal);
            _btnAdjustEqual.SetTextSize(ComplexUnitType.Px, _fonttSize);
            _btnAdjustEqual.Click += (s, e) =>
            {
                // The work only runs in the OK handler. Cancel closes the alert and changes
                // nothing.
                global::Android.App.AlertDialog alert = new global::Android.App.AlertDialog.Builder(Activity).Create();
                alert.SetButton("OK", (_e, _a) =>
                {
                    // Normalise changes the captions, so LoadData reloads the selected word and
                    // its originals before the texts and timeline are refreshed.
                    Normalise(1);
                    LoadData();
                    _tbxStart.Text = AdminBookViewModel.StartTime.ToString();
                    _tbxEnd.Text = AdminBookViewModel.EndTime.ToString();
                    DrawTimeLine(_llWords);
                    ScrollToWord();
                });
                alert.SetButton2(BaseViewModel.LocalizedString("baseVM_cancelalert"), (_e, _a) =>
                {
                });
                alert.SetTitle("Normalized one second");
                alert.Show();

            };

            // Same flow as the one-second button, with a value of 2.
            Button _btnAdjustEqual2 = (Button)layout.FindViewById(Resource.Id.btn_adjust_equal2);
            _btnAdjustEqual2.SetTextSize(ComplexUnitType.Px, _fonttSize);
            _btnAdjustEqual2.Click += (s, e) =>
            {
                global::Android.App.AlertDialog alert = new global::Android.App.AlertDialog.Builder(Activity).Create();
                alert.SetButton("OK", (_e, _a) =>
                {
                    Normalise(2);
                    LoadData();
                    _tbxStart.Text = AdminBookViewModel.StartTime.ToString();
                    _tbxEnd.Text = AdminBookViewModel.EndTime.ToString();
                    DrawTimeLine(_llWords);
                    ScrollToWord();
                });
                alert.SetButton2(BaseViewModel.LocalizedString("baseVM_cancelalert"), (_e, _a) =>
                {
                });
                alert.SetTitle("Normalized two second");
                alert.Show();
            };

            // Asks for confirmation, then shifts the captions after this one by endDiff through
            // AdjustSubsequent.
            Button _btnSubsequent = (Button)layout.FindViewById(Resource.Id.btn_subsequent);
            _btnSubsequent.SetTextSize(ComplexUnitType.Px, _fonttSize);
            _btnSubsequent.Click += (s, e) =>
            {
                global::Android.App.AlertDialog alert = new global::Android.App.AlertDialog.Builder(Activity).Create();
                alert.SetButton("OK", (_e, _a) =>
                {
                    // AdjustSubsequent validates and applies the edited times first; reloading
                    // afterwards resets endDiff to zero.
                    AdjustSubsequent();
                    LoadData();
                    _tbxStart.Text = AdminBookViewModel.StartTime.ToString();
                    _tbxEnd.Text = AdminBookViewModel.EndTime.ToString();
                    DrawTimeLine(_llWords);
                    ScrollToWord();
                });
                alert.SetButton2(BaseViewModel.LocalizedString("baseVM_cancelalert"), (_e, _a) =>
                {
                });
                alert.SetTitle("Adjustement subsequent");
                alert.Show();

            };

            // Saves the edit and closes the dialog.
            Button btn1 = view.FindViewById<Button>(Resource.Id.btn1);
            btn1.SetTextSize(ComplexUnitType.Px, _fonttSize);
            btn1.Text = BaseViewModel.LocalizedString("userVM_SaveChangesShort");
            btn1.Click += (s, e) => {
                StopAudio();
                // CheckForManualChange copies the text boxes into the view model and returns false
                // on bad input, so the dialog stays open to be corrected.
                if (CheckForManualChange())
                {
                    try
                    {
                        // Reformat runs before bpv is told the edit ended. If either throws, the
                        // message is shown as a toast and the dialog still closes.
                        AdminBookViewModel.Reformat(_fileSystem);
                        bpv.EndEditTimestamp();
                    }
                    catch (Exception ex)
                    {
                        Toast.MakeText(Activity, ex.Message, ToastLength.Short).Show();
                    }
                    this.Dismiss();
                }
            };

            // Saves the edit like the save button, then asks bpv to send email.
            Button btn2 = view.FindViewById<Button>(Resource.Id.btn2);
            btn2.SetTextSize(ComplexUnitType.Px, _fonttSize);
            btn2.Text = BaseViewModel.LocalizedString("userVM_SendEmail");
            btn2.Click += (s, e) =>
            {
                StopAudio();
                if (CheckForManualChange())
                {
                    try
                    {
                        // The text boxes are copied into the view model once more, and any parse
                        // error here is ignored.
                        AdminBookViewModel.EndTime = Convert.ToDouble(_tbxEnd.Text);
                    }
                    catch
                    {

                    }
                    try
                    {
                        AdminBookViewModel.StartTime = Convert.ToDouble(_tbxStart.Text);
                    }
                    catch
                    {

                    }
                    try
                    {
                        // Reformat runs before Email, and a failure in either is shown as a toast.
                        AdminBookViewModel.Reformat(_fileSystem);
                        bpv.Email();
                    }
                    catch (Exception ex)
                    {
                        Toast.MakeText(Activity, ex.Message, ToastLength.Short).Show();
                    }
                    this.Dismiss();
                }
            };

            // Cancel only stops audio and closes the dialog; it does not call Reformat.
            Button btn4 = view.FindViewById<Button>(Resource.Id.btn4);
            btn4.SetTextSize(ComplexUnitType.Px, _fonttSize);
            btn4.Text = BaseViewModel.LocalizedString("baseVM_cancelalert");
            btn4.Click += (s, e) =>
            {
                StopAudio();
                this.Dismiss();
            };

            // This is posted so it runs after layout, once the child widths and positions needed
            // to centre the selection are known.
            view.Post(new Java.Lang.Runnable(() =>
            {
                SelectCurrentWordInTimeLine();
            }));

            // Returned view is the inflated layout with every handler above attached.
            return view;
        }


        #endregion

        #region Methods
        /// <summary>
        /// Finds the caption that contains the base play position. With selection tracking on, that
        /// word becomes the selected word; otherwise the timeline only scrolls to it. A time shared
        /// by two captions goes to the earlier one.
        /// </summary>
        private void TraceWord()
        {
            // The text comes from a double's ToString in the seek bar handler, so it parses back
            // in the same culture.
            double t = double.Parse(_tbxBaseTime.Text);
            for(int i = 0; i < BookVM.WordsAndFormat.Count; i++)
            {
                IWord w = BookVM.WordsAndFormat[i];
                ICaption c = BookVM.GetCaptionByID(w.ID);
                if(t >= c.Start && t <= c.End)
                {
                    if (_cbTrackSelect.Checked)
                    {
                        // When the word under the play position is already selected nothing is
                        // done, so it is not reloaded on every 100ms tick.
                        if (_wordId == w.ID)
                            break;
                        _wordId = w.ID;

                        // Selecting follows the same LoadData, texts and highlight order as a tap
                        // on a timeline box.
                        LoadData();
                        SetControlsText();
                        SelectCurrentWordInTimeLine();
                    }
                    else
                    {
                        // Animated scroll, so tracking glides along the timeline instead of
                        // jumping.
                        ScrollToWord(w.ID, true);
                    }
                    break;
                }
            }
        }
        /// <summary>
        /// Resets both play buttons and disables the poll timer before stopping narration. It is
        /// called before any action that changes the selection or the captions.
        /// </summary>
        private void StopAudio()
        {
            _btnBasePlayPause.Tag = "ID_Play";
            _btnBasePlayPause.SetImageResource(Resource.Drawable.ic_play_arrow_white_36dp);
            _btnPlayPause.Text = "Play";
            // Clearing Enabled also makes any tick already queued do nothing, because the tick
            // handler checks it again.
            _timer.Enabled = false;
            _timer.Stop();
            NarrationMgr.Stopnarration();
        }

        /// <summary>
        /// Only single-word play relabels the play button; base play changes its image in its own
        /// click handler.
        /// </summary>
        private void PlayAudio(double pos, bool basePlay = false)
        {
            _isBasePlay = basePlay;
            if (!basePlay)
                _btnPlayPause.Text = "Stop";

            _timer.Enabled = true;
            _timer.Start();
            // The timer starts before narration, so polling begins with the audio.
            NarrationMgr.InvokeAudio(true, pos);
        }

        /// <summary>
        /// Loads the selected word into the view model and records its start and end, so that
        /// endDiff can later be measured from the original end.
        /// </summary>
        void LoadData()
        {
            // StartTime and EndTime are read right after InitWord, so at this point they must hold
            // the selected word's times.
            ViewModel.AdminBookViewModel.InitWord(BookVM, _wordId);
            origStart = ViewModel.AdminBookViewModel.StartTime;
            origEnd = ViewModel.AdminBookViewModel.EndTime;
            endDiff = 0.0;

        }

        /// <summary>
        /// Gap views are skipped, both for the id parse and for the alternating colour count, so
        /// the colours alternate per word.
        /// </summary>
        void SelectWordInTimeLine(LinearLayout llp, int wordId)
        {
            // c counts only word boxes and i counts every child, so c picks the colour.
            int bcount = llp.ChildCount;
            int c = 0;
            for (int i = 0; i < bcount; i++)
            {
                View child = llp.GetChildAt(i);
                if (child != null)
                    if (child.Tag != null)
                    {
                        string tag = (string)child.Tag;
                        // Gap views carry "ID_PREV_" tags and are skipped; word boxes carry "ID_"
                        // plus the caption id.
                        if (!tag.Contains("ID_PREV_"))
                        {
                            // A tag of "ID_12" gives id 12.
                            int id = int.Parse(tag.Replace("ID_", ""));
                            if (id == wordId)
                            {
                                // The selected word is painted in the highlight colour. All other
                                // words get back their alternating colours.
                                child.SetBackgroundColor(Color.ParseColor("#FFFFBB33"));

                                if (_svWords.Width > child.Width)
                                {
                                    // The selected box is centred when it fits in the visible
                                    // area. Otherwise its left edge is aligned.
                                    _svWords.ScrollTo(child.Left - (_svWords.Width / 2 - child.Width / 2), 0);
                                }
                                else
                                {
                                    _svWords.ScrollTo(child.Left, 0);
                                }
                            }
                            else
                            {
                                // Matches the i % 2 colouring DrawTimeLine gives new boxes, since
                                // c counts word boxes in the same order.
                                child.SetBackgroundColor(c % 2 == 0 ? Color.LightSkyBlue : Color.LightSteelBlue);
                            }
                            c++;
                        }
                    }
            }
        }

        void ScrollToWord()
        {
            // Jumps without animation, used after nudges and redraws.
            ScrollToWord(_wordId, false);
        }

        /// <summary>
        /// Tag lookup matches the whole string, so "ID_5" finds word 5 and not its gap "ID_PREV_5".
        /// </summary>
        void ScrollToWord(int wordId, bool bAnimated = false)
        {
            View child = _llWords.FindViewWithTag("ID_" + wordId);
            if (child != null)
            {
                // For example, a 1000 px scroll view and a 200 px box at left 3000 scroll to 3000
                // - (500 - 100) = 2600, which centres the box.
                if (_svWords.Width > child.Width)
                {
                    if (bAnimated)
                        _svWords.SmoothScrollTo(child.Left - (_svWords.Width / 2 - child.Width / 2), 0);
                    else
                        _svWords.ScrollTo(child.Left - (_svWords.Width / 2 - child.Width / 2), 0);

                }
                else
                {
                    if (bAnimated)
                        _svWords.SmoothScrollTo(child.Left, 0);
                    else
                        _svWords.ScrollTo(child.Left, 0);
                }
            }
        }

        /// <summary>
        /// Returns the start of the word after wordId, or -1 when it is the last word or wordId is
        /// not found.
        /// </summary>
        double GetNextStartTime(int wordId)
        {
            // Defaults to -1, which the end-up handler treats as no upper limit.
            double nextStartTime = -1;
            for (int i = 0; i < BookVM.WordsAndFormat.Count; i++)
            {
                IWord w = BookVM.WordsAndFormat[i];
                ICaption c = BookVM.GetCaptionByID(w.ID);
                if (wordId == w.ID)
                {
                    // The last word has no next caption, so -1 is kept.
                    if (i >= BookVM.WordsAndFormat.Count - 1)
                        break;
                    IWord wNext = BookVM.WordsAndFormat[i + 1];
                    ICaption cNext = (ICaption)BookVM.GetCaptionByID(wNext.ID);
                    nextStartTime = cNext.Start;
                    break;
                }
            }

            return nextStartTime;
        }

        /// <summary>
        /// Returns the end of the word before wordId, or -1 when it is the first word or wordId is
        /// not found.
        /// </summary>
        double GetPrevEndTime(int wordId)
        {
            // Defaults to -1, which the start-down handler treats as no lower neighbour.
            double prevEndTime = -1;
            for (int i = 0; i < BookVM.WordsAndFormat.Count; i++)
            {
                IWord w = BookVM.WordsAndFormat[i];
                ICaption c = (ICaption)BookVM.GetCaptionByID(w.ID);
                if (wordId == w.ID)
                {
                    // The first word has no previous caption, so -1 is kept.
                    if (i <= 0)
                        break;
                    IWord wPrev = BookVM.WordsAndFormat[i - 1];
                    ICaption cPrev = (ICaption)BookVM.GetCaptionByID(wPrev.ID);
                    prevEndTime = cPrev.End;
                    break;
                }
            }

            return prevEndTime;
        }

        void SelectWordInTimeLine(int wordId)
        {
            // Uses the timeline layout the dialog built.
            SelectWordInTimeLine(_llWords, wordId);
        }

        void SelectCurrentWordInTimeLine()
        {
            // Highlights and scrolls to the selected word, then refreshes the labels and text
            // boxes for it.
            SelectWordInTimeLine(_llWords, _wordId);
            SetControlsText();
        }
        /// <summary>
        /// Lays out one tagged box per caption ("ID_" + id) and a grey gap box before every caption
        /// but the first ("ID_PREV_" + id). The shortest caption maps to 100dp and every other
        /// width scales with it. For example, with a shortest caption of 0.2s, a 0.5s caption is
        /// 250dp wide. Existing views are resized rather than re-added, so this can be called after
        /// every nudge.
        /// </summary>
        void DrawTimeLine(LinearLayout llp)
        {
            // rsum is the running right edge, in pixels, of everything laid out so far.
            double rsum = 0;
            // Pixel width given to the shortest caption. Every width is a duration times max /
            // min.
            double max = 100f * dp;
            // First pass: finds the shortest caption and the page's first start and last end.
            double min = double.MaxValue;

            double min_time = 0, max_time = 0;
             
            for (int i = 0; i < BookVM.WordsAndFormat.Count; i++)
            {
                IWord w = BookVM.WordsAndFormat[i];
                ICaption c = BookVM.GetCaptionByID(w.ID);
                double r = c.End - c.Start;
                // A single caption with End equal to Start makes min zero and stops the drawing
                // pass.
                min = Math.Min(min, r);

                if(i == 0)
                    min_time = c.Start;

                if(i == BookVM.WordsAndFormat.Count - 1)
                    max_time = c.End;
                    
            }

            // A zero-length or inverted caption makes min zero or less. Nothing is drawn or
            // resized in that case, which also avoids dividing by zero.
            if (min > 0)
            {
                // End of the previous caption, used to size the gap before the next one.
                double prevEnd = 0;
                for (int i = 0; i < BookVM.WordsAndFormat.Count; i++)
                {
                    IWord w = BookVM.WordsAndFormat[i];
                    ICaption c = BookVM.GetCaptionByID(w.ID);
                    if(i > 0)
                    {
                        double prevW = (c.Start - prevEnd);
                        // Overlapping captions give a negative gap, which is clamped so the gap
                        // view never gets a negative width.
                        if (prevW < 0)
                            prevW = 0;
                        // Gaps use the same scale as words. With a shortest caption of 0.2s and
                        // 100dp for it, a 0.1s gap is 50dp.
                        double r = prevW * max / min;
                        rsum += r;

                        // The gap view is looked up by its own tag so it can be resized in place.
                        View prev = llp.FindViewWithTag("ID_PREV_" + w.ID);

                        if (llp.ChildCount > 0 && prev != null)
                        {
                            ViewGroup.LayoutParams lp = prev.LayoutParameters;
                            lp.Width = (int)(r);
                            prev.LayoutParameters = lp;
                        }
                        else
                        {
                            // Gap views are created on the first draw with a fixed 40dp height and
                            // light grey colour.
                            LinearLayout child = new LinearLayout(Context);
                            child.Tag = "ID_PREV_" + w.ID;
                            child.SetBackgroundColor(Color.LightGray);
                            llp.AddView(child, new LinearLayout.LayoutParams((int)(r), (int)(40f * dp)));
                        }
                    }
                    // Set after the gap is drawn, so the next caption's gap is measured from this
                    // caption's end.
                    prevEnd = c.End;

                    double rw = (c.End - c.Start);
                    // For example, with a shortest caption of 0.2s, a 1.0s caption is five times
                    // the base width.
                    double rc = rw * max / min;
                    rsum += rc;

                    string tag = "ID_" + w.ID;
                    View child2 = llp.FindViewWithTag(tag);

                    // Existing box: only its width, edges and time labels change, so its handlers
                    // and colour stay.
                    if (llp.ChildCount > 0 && child2 != null)
                    {
                        ViewGroup.LayoutParams lp = child2.LayoutParameters;
                        lp.Width = (int)(rc);
                        child2.LayoutParameters = lp;
                        // The left and right edges are set directly so the box moves at once,
                        // without waiting for the next layout pass.
                        child2.Left = (int)(rsum - rc);
                        child2.Right = (int)rsum;

                        // The start and end labels inside the box are refreshed so they match the
                        // caption after a nudge.
                        View dataf = child2.FindViewWithTag("Data");
                        if (dataf != null)
                        {
                            TextView tvS = (TextView)dataf.FindViewWithTag("Start");
                            tvS.Text = c.Start.ToString();

                            TextView tvE = (TextView)dataf.FindViewWithTag("End");
                            tvE.Text = c.End.ToString();
                        }
                    }
                    else
                    {
                        // New box: a vertical layout with the spelling on top and a row holding
                        // the start and end times below it.
                        LinearLayout child = new LinearLayout(Context)
                        {
                            Orientation = Orientation.Vertical
                        };
                        child.Tag = tag;
                        TextView tvSpelling = new TextView(Context);
                        tvSpelling.SetTextSize(ComplexUnitType.Px, _fonttSize);
                        tvSpelling.Gravity = GravityFlags.Center;
                        tvSpelling.Text = c.Spelling.Trim();
                        tvSpelling.SetTextColor(Color.Black);
                        child.AddView(tvSpelling, new LinearLayout.LayoutParams(LP.MW));


                        // WeightSum 2 with two children of weight 1 splits the row into halves for
                        // start and end.
                        LinearLayout data = new LinearLayout(Context)
                        {
                            Orientation = Orientation.Horizontal,
                            WeightSum = 2
                        };
                        data.Tag = "Data";
                        Color dataBackColor = Color.White;
                        // Alpha 100 out of 255 makes the white strip partly see-through over the
                        // box colour.
                        dataBackColor.A = 100;
                        data.SetBackgroundColor(dataBackColor);

                        TextView tvS = new TextView(Context);
                        tvS.SetTextSize(ComplexUnitType.Px, _fonttSize);
                        tvS.Tag = "Start";
                        tvS.Text = c.Start.ToString();
                        tvS.Gravity = GravityFlags.Left;
                        tvS.Touch += (s, e) =>
                        {
                            // Dragging only resizes the selected word. A horizontal move of more
                            // than 1px past the last position triggers one 0.01s nudge through the
                            // arrow button's click handler.
                            if (_wordId == w.ID)
                            {
                                int[] location = new int[2];
                                tvS.GetLocationOnScreen(location);
                                if (e.Event.Action == MotionEventActions.Down)
                                {
                                    // Screen X is the label's screen left plus the touch X. The
                                    // first historical sample is used when the event has any.
                                    _touchResizeS = location[0] + (e.Event.HistorySize > 0 ? e.Event.GetHistoricalX(0) : e.Event.GetX());
                                    tvS.Parent.RequestDisallowInterceptTouchEvent(true);
                                }
                                if (e.Event.Action == MotionEventActions.Up)
                                {
                                    // Releasing resets the reference point to the view's screen
                                    // left edge. The next Down sets it again before any Move uses
                                    // it.
                                    _touchResizeS = location[0];
                                    tvS.Parent.RequestDisallowInterceptTouchEvent(false);
                                }

                                if (e.Event.Action == MotionEventActions.Move)
                                {
                                    float nxt = location[0] + (e.Event.HistorySize > 0 ? e.Event.GetHistoricalX(0) : e.Event.GetX());
                                    // Each move event gives one nudge at most, however far the
                                    // finger went, and the reference point then moves to the new
                                    // position.
                                    if (nxt > _touchResizeS && Math.Abs(nxt - _touchResizeS) > 1)
                                    {
                                        // PerformClick runs the same handler as the arrow, so drag
                                        // nudges keep every bound and neighbour option.
                                        _btnStartUp.PerformClick();
                                    }
                                    else if (nxt < _touchResizeS && Math.Abs(nxt - _touchResizeS) > 1)
                                    {
                                        _btnStartDown.PerformClick();
                                    }

                                    _touchResizeS = nxt;
                                }

                                // The drag on the selected word's label is consumed here.
                                e.Handled = true;
                            }
                        };

                        TextView tvE = new TextView(Context);
                        tvE.SetTextSize(ComplexUnitType.Px, _fonttSize);
                        tvE.Tag = "End";
                        tvE.Text = c.End.ToString();
                        tvE.Gravity = GravityFlags.Right;
                        // Mirrors the start label, but drives the end arrows and uses
                        // _touchResizeE.
                        tvE.Touch += (s, e) =>
                        {
                            if (_wordId == w.ID)
                            {
                                int[] location = new int[2];
                                tvE.GetLocationOnScreen(location);
                                if (e.Event.Action == MotionEventActions.Down)
                                {
                                    _touchResizeE = location[0] + (e.Event.HistorySize > 0 ? e.Event.GetHistoricalX(0) : e.Event.GetX());
                                    tvS.Parent.RequestDisallowInterceptTouchEvent(true);
                                }
                                if (e.Event.Action == MotionEventActions.Up)
                                {
                                    _touchResizeE = location[0];
                                    tvS.Parent.RequestDisallowInterceptTouchEvent(false);
                                }

                                if (e.Event.Action == MotionEventActions.Move)
                                {
                                    // Rightward motion lengthens the caption's end and leftward
                                    // motion shortens it, through the end arrows.
                                    float actE = location[0] + (e.Event.HistorySize > 0 ? e.Event.GetHistoricalX(0) : e.Event.GetX());
                                    if (actE > _touchResizeE && Math.Abs(actE - _touchResizeE) > 1)
                                    {
                                        _btnEndUp.PerformClick();
                                    }
                                    else if (actE < _touchResizeE && Math.Abs(actE - _touchResizeE) > 1)
                                    {
                                        _btnEndDown.PerformClick();
                                    }

                                    _touchResizeE = actE;
                                }
                                e.Handled = true;
                            }
                        };

                        LinearLayout layS = new LinearLayout(Context);
                        layS.SetGravity(GravityFlags.Left);
                        // Start text is pushed to the left half of the row.
                        layS.AddView(tvS, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Left });

                        LinearLayout layE = new LinearLayout(Context);
                        layE.SetGravity(GravityFlags.Right);
                        // End text is pushed to the right half of the row.
                        layE.AddView(tvE, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Right });

                        // Each half has weight 1, with a 5dp margin on its outer edge.
                        data.AddView(layS, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Left, LeftMargin = (int)(5f * dp), Weight = 1 });
                        data.AddView(layE, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Right, RightMargin = (int)(5f * dp), Weight = 1 });

                        child.AddView(data, new LinearLayout.LayoutParams(LP.MW));
                        // The height holds two text rows plus some padding, both sized from the
                        // font size.
                        llp.AddView(child, new LinearLayout.LayoutParams((int)(rc), _fonttSize + _fonttSize + (int)(_fonttSize / 1.5)));                        
                        // New boxes alternate colour by word index. SelectWordInTimeLine later
                        // repaints them in the same pattern.
                        child.SetBackgroundColor(i % 2 == 0 ? Color.LightSkyBlue : Color.LightSteelBlue);
                        child.Click +=
                            (s, e) =>
                            {
                                // A tap on another word selects it. A tap on the word already
                                // selected plays it.
                                if(_wordId != w.ID)
                                {
                                    // Playback is stopped before the selection changes, so the
                                    // poll timer never runs against the old word.
                                    StopAudio();
                                    _wordId = w.ID;
                                    LoadData();
                                    SetControlsText();
                                    SelectCurrentWordInTimeLine();
                                }
                                else
                                {
                                    // Playing goes through the play button, so a second tap on the
                                    // word stops it again.
                                    _btnPlayPause.PerformClick();
                                }
                            };
                    }
                }
                // The seek bar width is set after the loop, once rsum holds the full width.
                ViewGroup.LayoutParams lp2 = _sbTime.LayoutParameters;
                // rsum is the total drawn width of gaps and words, so the seek bar spans exactly
                // the timeline above it.
                lp2.Width = (int)rsum;
                _sbTime.LayoutParameters = lp2;

                // The seek bar counts hundredths of a second from the first caption's start. For
                // example, captions from 3.20 to 9.75 give a Max of 655.
                _sbTime.Max = (int)((max_time - min_time) * 100);
            }
        }

        private void SetCurrentPlayTime(double time)
        {
            // The first caption's start is the seek bar's zero point, the same origin the
            // base-play and base-time conversions use.
            IWord w = BookVM.WordsAndFormat[0];
            ICaption c = BookVM.GetCaptionByID(w.ID);
            // Progress is hundredths of a second past the first caption's start. A time of 0 or
            // less leaves the bar unchanged.
            if (time > 0)
                _sbTime.Progress = (int)((time - c.Start) * 100);
        }
        /// <summary>
        /// Selects the word after the current one and reloads it. At the last word nothing changes,
        /// but audio is still stopped.
        /// </summary>
        void Next()
        {
            StopAudio();
            for (int i = 0; i < BookVM.WordsAndFormat.Count; i++)
            {
                IWord w = BookVM.WordsAndFormat[i];
                if (w.ID == _wordId)
                    if (i < BookVM.WordsAndFormat.Count - 1)
                    {
                        // LoadData and SetControlsText follow at once, so the view model and the
                        // texts describe the new word before returning.
                        _wordId = BookVM.WordsAndFormat[i + 1].ID;
                        LoadData();
                        SetControlsText();
                        return;
                    }
            }
        }

        /// <summary>
        /// Selects the word before the current one. At the first word nothing changes, but audio is
        /// still stopped.
        /// </summary>
        void Previous()
        {
            StopAudio();
            for (int i = 0; i < BookVM.WordsAndFormat.Count; i++)
            {
                IWord w = BookVM.WordsAndFormat[i];
                if (w.ID == _wordId)
                    if (i > 0)
                    {
                        _wordId = BookVM.WordsAndFormat[i - 1].ID;
                        LoadData();
                        SetControlsText();
                        return;
                    }
            }
        }

        /// <summary>
        /// Fills the texts from the static view model, so LoadData must have run for the selected
        /// word first.
        /// </summary>
        void SetControlsText()
        {
            // Clears the playback position left over from the previous word.
            _tbxСurrentPlay.Text = string.Empty;
            _lblSpelling.Text = ViewModel.AdminBookViewModel.Spelling.Trim();
            _tbxStart.Text = ViewModel.AdminBookViewModel.StartTime.ToString();
            _tbxEnd.Text = ViewModel.AdminBookViewModel.EndTime.ToString();

            // If the id is not found, rw stays 0 and the label shows caption 1.
            int rw = 0;
            for (int i = 0; i < BookVM.WordsAndFormat.Count; i++)
            {
                if (BookVM.WordsAndFormat[i].ID == _wordId)
                {
                    rw = i;
                    break;
                }
            }
            // The page count is shown with 1 added, in the same way as the zero-based index.
            _lblInfo.Text = string.Format("Book ID:{0} Page:{1}/{2} Caption:{3}/{4} Caption ID:{5}", BookVM.ID, BookVM.CurrentPageIndex + 1, BookVM.CurrentBookNoOfPages + 1, rw + 1, BookVM.WordsAndFormat.Count, _wordId);
        }

        /// <summary>
        /// The start must be above 0 and below the current end. The end must be above 0.1 and above
        /// the new start. endDiff records how far the end moved from its original value, for
        /// AdjustSubsequent.
        /// </summary>
        private bool CheckForManualChange()
        {
            // Both values come from the read-only boxes, which hold the view model's current times
            // as text.
            string v1 = _tbxStart.Text;
            string v2 = _tbxEnd.Text;

            try
            {
                // Any parse failure or range failure throws. The catch below turns it into an
                // alert and a false result.
                double dv1 = Convert.ToDouble(v1);
                // The start is written before the end is checked, so a bad end still leaves a new
                // start in place.
                if (dv1 > 0 && dv1 < ViewModel.AdminBookViewModel.EndTime)
                    ViewModel.AdminBookViewModel.StartTime = dv1;
                else
                    throw new Exception();

                double dv2 = Convert.ToDouble(v2);
                if (dv2 > 0.1 && dv2 > ViewModel.AdminBookViewModel.StartTime)
                {
                    ViewModel.AdminBookViewModel.EndTime = dv2;
                    // For example, an original end of 5.0 saved as 5.25 gives an endDiff of 0.25.
                    endDiff = dv2 - origEnd;
                }
                else
                    throw new Exception();

                return true;
            }
            catch
            {
                // The alert gives no detail on which value failed.
                string s = "Invalid Values Entered";

                global::Android.App.AlertDialog alert = new global::Android.App.AlertDialog.Builder(Activity).Create();
                alert.SetButton("OK", (_e, _a) => { });
                alert.SetTitle(s);
                alert.Show();

                // False keeps the caller from saving or closing, so the user can correct the
                // values.
                return false;
            }
        }

        /// <summary>
        /// The edited times are applied with Reformat before the later words are shifted by
        /// endDiff.
        /// </summary>
        private void AdjustSubsequent()
        {
            // Nothing is changed when validation fails; the alert has already been shown.
            if (CheckForManualChange())
            {
                ViewModel.AdminBookViewModel.Reformat(_fileSystem);
                // endDiff was just set by the validation call above.
                ViewModel.AdminBookViewModel.AdjustSubsequent(endDiff);
            }
        }

        /// <summary>
        /// change is the value passed from the buttons, 1 or 2. The edited word is applied first.
        /// </summary>
        private void Normalise(double change)
        {
            // Validation failure leaves every caption as it was.
            if (CheckForManualChange())
            {
                ViewModel.AdminBookViewModel.Reformat(_fileSystem);
                // The value is passed through to the view model unchanged.
                ViewModel.AdminBookViewModel.Normalise(change);
            }
        }

        #endregion
    }
}
