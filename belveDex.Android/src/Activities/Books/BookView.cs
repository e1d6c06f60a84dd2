/*
 * Hosts the Android book reader screen: it holds the widget and state fields that its other parts
 * fill, static book-selection state prepared by SetBookView before the view opens, and the
 * narration and recorder managers, which are created lazily and shared statically between
 * instances. AddHandlers and RemoveHandlers attach and detach the view to static view-model,
 * narration and recording events. They are called from RegisterEvents/UnregisterEvents, OnDestroy
 * and the background path Self_GoToSleep. OnStart forces the book into Read or Record state
 * depending on the book kind and owner, then clears page states. When no book is loaded,
 * OnCreateView instead starts a main-looper timer that refreshes a download image.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Common.AV;
using Android.App;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Common;
using Common.Enums;
using belveDex.Android.Activities.Books.Controls;
using belveDex.Android.Helpers;
using ViewModel;
using Log = Android.Util.Log;
using LinearLayout = Android.Widget.LinearLayout;
using Android.Content.Res;
using Android.Media;
using File = System.IO.File;
using Colors = Common.Colors;
using belveDex.Android.Activities.SignIn;

namespace belveDex.Android.Activities.Books
{
    public partial class BookView : BaseView, IAudioController, IRecorderController, ICaptionContainerView
    {
        private UserCell _userView;

        LinearLayout mainLayout;
        RelativeLayout _rlT = null;
        WebView _webView;
        ImageView _btnHome;
        ImageView _btnBack;
        ImageView _btnNext;
        LinearLayout _llSkipAi;

        TextView _lblPage;

        LinearLayout _textArea;
        LinearLayout _textLayout = null;

        RelativeLayout _rlTestBook;
        RelativeLayout _rlTestResults;

        LinearLayout _tabsLayout;
        LinearLayout _awardsLayout;
        TextView _tvMessage;

        LinearLayout _controlsLayout;
        public LinearLayout _btTask;
        private LinearLayout _btnTask;

        ImageView _btnRead;
        ImageView _btnAudio;
        ImageView _btnQuestions;
        ImageView _btnCancelAudio;
        ImageView _btnPlayPause;
        ImageView _btnVolume;

        ImageView _btnRecord;
        ImageView _btnWrite;
        ImageView _btnCancelRecord;
        ImageView _btnPlayRecording;

        LinearLayout _trp; //Test Result Progress bar
        ToolStripControl _tsc;
        ToolStripControl _fb;
        BookViewControl _bvc;
        FontViewControl _fvc;
        AwardsControl _ac;

        AudioManager _audioMgr = null;
        SettingsContentObserver _mSettingsContentObserver;

        LinearLayout _llV;
        RelativeLayout rlRecordSplash = null;
        RelativeLayout rlTaskSplash = null;

        GradientDrawable _gdWord;
        GradientDrawable _gdWordActive;
        GradientDrawable _gdWordTouched;

        /// <summary>
        /// Resolved once per instance, at field initialization, from the theme colour lookup with
        /// the "V1" key.
        /// </summary>
        private global::Android.Graphics.Color _ControlsColor = global::Android.Graphics.Color.ParseColor(BaseViewModel.GetColor(ThemesKeys.UserLoginView_cancelButton, "V1"));

        public int _booklanguage = 2;
        public int _nOpenBookMode = -1;
        private int _iconIdPlayPauseSel;
        private int _iconIdPlayPauseNormal;

        RecordingStatus _status;
        public int _recordRightsReqIndex = -1;
        Typeface _tf;
        private bool _IsBlure = false;
        private float _FontSizeFull;
        private float _titleFontSize;

        bool _startProcessedSleep = false;

        /// <summary>
        /// These managers are static, so every BookView instance shares them. Setting BookVM clears
        /// only _avMgr; _narrationMgr survives a book change and is dropped only in OnDestroy.
        /// </summary>
        private static INarrationManager _narrationMgr;
        private static IAVRecorderManager _avMgr;

        /// <summary>
        /// _bookOwner and _bvm are written only by SetBookView, which resets both to null before
        /// assigning them.
        /// </summary>
        public static IBelvedexUser _bookOwner = null;
        private static BookChoiceViewModel _bvm = null;
        private bool _isFB = false;
        /// <summary>
        /// Set elsewhere and consumed in OnStart for test books, where each is reset to false
        /// before its follow-up work runs.
        /// </summary>
        public static bool IsQuestionsOpenFromTestResult = false;
        public static bool IsQuestionsDone = false;

        private global::Android.OS.Handler _THAnim;
        private RunnableTimer _RTAnim;
        bool _isHandlersAdded;
        ImageView _imgDownload;

        private BookChoiceViewModel model;
        private bool _bSetStateAfterReload = false;
        private bool _isFeedbackGreater = false;

        // get assestment results in order to cahnge UI
        public AiResultsViewModel _aiResultsViewModel;
        public AiResultsViewModel _oldAiResultsViewModel;
        public ChildViewModel _childViewModel;
        public ReportViewModel _reportViewModel;
        AssesmentTestViewModel _assesmentTestViewModel;
        List<BookChoiceViewModel> _assementsTestBooks;

        private bool _runOnceAiCalc = false;
        private int _tryCount = 0;
        private int _currentReadingLevel = 0;
        private bool _isAIResult = false;

        public Common.Enums.Font _f;

        Bitmap _bitmapImmitableP;
        Bitmap _bitmapImmitable;
        int percent = 0;
        bool _clearall = false;
        bool _wordProcessed = false;
        private bool _isNotification_TaskComplette_Showed = false;
        bool _isAllowClose = false;
        public bool _isClosedView;
        public bool _isShowModalDLG;

        Dictionary<int, WordView> _layers;
        public bool _IsDrawn;
        long lastClickTime;
        private static IAVRecorder _recorder;
        int dy;
        float DownY;
        float DownX;
        float UpY;

        private bool USE_BigView
        {
            get;
            set;
        }

        /// <summary>
        /// Reads and writes the shared BaseViewModel.CurrentBookVM. Assigning a book also discards
        /// the cached recorder manager, so the next RecorderMgr access builds one bound to the new
        /// book.
        /// </summary>
        public static BookViewModel BookVM
        {
            get
            {
                return BaseViewModel.CurrentBookVM;
            }
            set
            {
                BaseViewModel.CurrentBookVM = value;
                _avMgr = null;
            }
        }

        /// <summary>
        /// The _startProcessedSleep flag makes a nested call during teardown return at once.
        /// Handlers are attached for the duration of the steps below and detached again at the end,
        /// whatever their state was on entry. Any exception is swallowed.
        /// </summary>
        private void Self_GoToSleep() //App goes to background
        {
            try
            {
                if (_startProcessedSleep)
                    return;

                _startProcessedSleep = true;
                AddHandlers();

                //cancel start recording
                if (Context != null
                    && rlRecordSplash != null && rlRecordSplash.Visibility == ViewStates.Visible
                    && _tsc != null)
                {
                    _tsc.CancelStartRecording();
                }

                if (Context != null
                    && rlTaskSplash != null && rlTaskSplash.Visibility == ViewStates.Visible)
                {
                    CancelTask();
                }

                // Stops recordings from playing on to the end; -1 marks that no page has been
                // autoplayed.
                if (_tsc != null)
                {
                    _tsc.PlayRecordsToTheEnd = false;
                    _autoplayedPageIndex = -1;
                }

                if (BookVM != null)
                {
                    // A failure while cancelling audio is ignored, so the recording stop and
                    // button update below still run.
                    try
                    {
                        BookVM.AudioCancelled();
                    }
                    catch { }
                }
                
                // A stop is issued only while the tool strip is in Record view and actively
                // recording. The click counter is reset before StopRecording.
                if (_tsc != null && _tsc.CurrentView == ToolStripControl.CurrentViewType.Record &&
                    _tsc.CurrentRecordingView == ToolStripControl.RecordingViewType.Recording)
                {
                    _tsc._lastClickCount = 0;
                    _tsc.StopRecording(true);
                }

                // Quitting audio and refreshing buttons both need a signed-in user.
                if (BaseViewModel.CurrentUser != null)
                {
                    QuitAudioInSleep(true);

                    UpdateButtons();
                }

                RemoveHandlers();
                _startProcessedSleep = false;
            }
            catch { }
        }

        /// <summary>
        /// Stays null while no book is loaded. Once created, it is reused even if BookVM is later
        /// replaced, because only OnDestroy nulls the static field.
        /// </summary>
        public INarrationManager NarrationMgr
        {
            get
            {
                if (_narrationMgr == null && BookVM != null)
                    _narrationMgr = AudioAndroid.NarrationMgr.GetNarrationMgr(new Helpers.File(), BookVM);

                return _narrationMgr;
            }

        }

        /// <summary>
        /// Built on first access from the documents path, the recorder, reachability, the current
        /// user and the current BookVM. It is rebuilt after the BookVM setter or ReInitRecorderMgr
        /// clears _avMgr.
        /// </summary>
        public IAVRecorderManager RecorderMgr
        {
            get
            {
                if (_avMgr == null)
                    _avMgr = AVManager.GetAVMgr(MainActivity.Self.DocumentsFilePath,
                        Recorder, MainActivity.Self.Reachability, BaseViewModel.CurrentUser, new belveDex.Android.Helpers.File(), BookVM);
                return _avMgr;
            }
        }

        /// <summary>
        /// Reading the property into a discarded local forces the manager to be rebuilt now rather
        /// than on next use.
        /// </summary>
        protected void ReInitRecorderMgr()
        {
            _avMgr = null;
            var mgr = RecorderMgr;
        }

        #region AUdio

        public AudioControllerType AudioControllerType { get { return AudioControllerType.Book; } }

        /// <summary>
        /// Reports false when no narration manager could be created, for example while BookVM is
        /// null.
        /// </summary>
        public bool IsPlaying
        {
            get { return NarrationMgr != null && NarrationMgr.IsPlaying; }
        }
        #endregion

        CancellationTokenSource _cts = new CancellationTokenSource();

        Dictionary<int, int>
            _pagesShowen = new Dictionary<int, int>();

        public Dictionary<int, bool> Pages4Check
        {
            get;
            set;
        } = new Dictionary<int, bool>();

        /// <summary>
        /// -1 is the "none" value for the drawn progress, the autoplayed page and the word indices.
        /// </summary>
        int _dravedProgress = -1;
        int _autoplayedPageIndex = -1;
        Int32 _currPlayW = -1, _prevPlayW = -1, _currentClickedWordId = -1;
        /// <summary>
        /// Initialised to the instance creation time in UTC ticks.
        /// </summary>
        private long ClickTime = DateTime.UtcNow.Ticks;

        /// <summary>
        /// Switching feedback mode off empties the book's list of pages allowed for rewriting.
        /// Switching it on leaves that list untouched.
        /// </summary>
        public bool IsFeedBack
        {
            get
            {
                return _isFB;
            }
            set
            {
                _isFB = value;
                if (!_isFB && BookVM != null && BookVM.PagesAlowedForRewriting.Any())
                    BookVM.PagesAlowedForRewriting.Clear();
            }
        }

        private static bool IsFromProfileRecordings
        {
            get;
            set;
        }

        private static bool IsFromProfileWritings
        {
            get;
            set;
        }

        public static bool IsSwichToRecordMode
        {
            get;
            set;
        }

        public static bool IsSwichToWritings
        {
            get;
            set;
        }

        /// <summary>
        /// Every static flag is reset first, so values from an earlier call never carry over. If
        /// nothing is supplied, the method returns with everything cleared. For a child user, the
        /// profile flags are turned into switch flags: isFromProfileRecordings=true ends with
        /// IsFromProfileRecordings=false and IsSwichToRecordMode=true. A null owner defaults to the
        /// current user. CurrentUser is dereferenced past the early return, so it must be set.
        /// </summary>
        public static void SetBookView(IBelvedexUser bookOwner, BookChoiceViewModel bvm, bool isFromProfileRecordings, bool isFromProfileWritings)
        {
            _bookOwner = null;
            _bvm = null;
            IsFromProfileRecordings = false;
            IsFromProfileWritings = false;
            IsSwichToRecordMode = false;
            IsSwichToWritings = false;

            if (bookOwner == null && bvm == null && !isFromProfileRecordings && !isFromProfileWritings)
                return;

            IsFromProfileRecordings = isFromProfileRecordings;
            IsFromProfileWritings = isFromProfileWritings;

            if (BaseViewModel.CurrentUser.UserEnumType == UserType.Child)
            {
                if (IsFromProfileRecordings)
                {
                    IsFromProfileRecordings = false;
                    IsSwichToRecordMode = true;
                }
                if (IsFromProfileWritings)
                {
                    IsFromProfileWritings = false;
                    IsSwichToWritings = true;
                }
            }

            _bvm = bvm;
            _bookOwner = bookOwner == null ? BaseViewModel.CurrentUser : bookOwner;
        }

        /// <summary>
        /// Unregisters the volume observer, stops audio, drops the shared narration manager so the
        /// next access recreates it, and detaches every event handler.
        /// </summary>
        public override void OnDestroy()
        {
            if (_mSettingsContentObserver != null)
                Context.ContentResolver.UnregisterContentObserver(_mSettingsContentObserver);

            base.OnDestroy();
            StopAudio();

            if (_narrationMgr != null)
                _narrationMgr = null;

            RemoveHandlers();
        }

        /// <summary>
        /// Mirrors AddHandlers. The per-instance events are removed from whatever BookVM is current
        /// now, so this only detaches correctly if BookVM is the same instance that AddHandlers
        /// subscribed to.
        /// </summary>
        private void RemoveHandlers()
        {
            if (_tsc != null)
            {
                _tsc.PlayRecordsToTheEnd = false;
                _autoplayedPageIndex = -1;
            }

            BookViewModel.NewPageView -= NewPage;
            BookViewModel.UpdatePageView -= RefreshPage;
            BookViewModel.UpdateButtonState -= UpdateButtons;
            BookViewModel.UpdateAudioState -= UpdateAudio;
            BookViewModel.UpdatePlayButtonState -= UpdatePlayButton;
            BaseViewModel.SubscriptionWarning -= BaseViewModel_SubscriptionWarning;
            if (BookVM != null)
            {
                BookVM.UpdatePageState -= CurrentBookVM_UpdatePageState;
                BookVM.UnassignedWarning -= BookVM_UnassignedWarning;
            }
            BookViewModel.AudioAccessChanged -= RefreshEnabled;
            AudioAndroid.NarrationMgr.AudioStarted -= BookViewController_AudioStarted;
            AudioAndroid.NarrationMgr.AudioStopped -= BookViewController_AudioStopped;
            AVManager.RecordStateChanged -= AudioVisualViewModel_RecordStateChanged;
            BookRecordingViewModel.RecordingStateUpdate -= BookRecordingViewModel_RecordingStateUpdate;
            BookRecordingViewModel.RecordingDownloadStarted -= BookRecordingViewModel_RecordingDownloadStarted;
            BookRecordingViewModel.RecordingDownloading -= BookRecordingViewModel_RecordingDownloading;
            _isHandlersAdded = false;
        }

        /// <summary>
        /// Nothing checks _isHandlersAdded here, so each call adds another subscription. Calls must
        /// be paired with RemoveHandlers to avoid duplicate callbacks. The BookVM instance events
        /// are attached only if a book is loaded at call time.
        /// </summary>
        private void AddHandlers()
        {
            BookViewModel.NewPageView += NewPage;
            BookViewModel.UpdatePageView += RefreshPage;
            BookViewModel.UpdateButtonState += UpdateButtons;
            BookViewModel.UpdateAudioState += UpdateAudio;
            BookViewModel.UpdatePlayButtonState += UpdatePlayButton;
            BaseViewModel.SubscriptionWarning += BaseViewModel_SubscriptionWarning;
            if (BookVM != null)
            {
                BookVM.UpdatePageState += CurrentBookVM_UpdatePageState;
                BookVM.UnassignedWarning += BookVM_UnassignedWarning;
            }
            BookViewModel.AudioAccessChanged += RefreshEnabled;
            AudioAndroid.NarrationMgr.AudioStarted += BookViewController_AudioStarted;
            AudioAndroid.NarrationMgr.AudioStopped += BookViewController_AudioStopped;
            AVManager.RecordStateChanged += AudioVisualViewModel_RecordStateChanged;
            BookRecordingViewModel.RecordingStateUpdate += BookRecordingViewModel_RecordingStateUpdate;
            BookRecordingViewModel.RecordingDownloadStarted += BookRecordingViewModel_RecordingDownloadStarted;
            BookRecordingViewModel.RecordingDownloading += BookRecordingViewModel_RecordingDownloading;
            _isHandlersAdded = true;
        }

        /// <summary>
        /// Events for other books are ignored. A page index above -1 redraws only that pager item,
        /// with -1 passed as the progress. Any other index clears all page states. The UI work is
        /// posted through RunOnUiThread and skipped when the fragment has no Activity.
        /// </summary>
        private void BookRecordingViewModel_RecordingStateUpdate(int userID, int bookID, int pageID, UserAVRecordingState rs)
        {
            if (BookVM != null && bookID == BookVM.ID)
            {
                if (pageID > -1)
                {
                    if (Activity != null)
                    {
                        Activity.RunOnUiThread(() =>
                        {
                            DrawPagerItem(pageID, -1);
                            ColapseAwardControl();
                        });
                    }
                }
                else if (Activity != null)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        ClearPagesStates();
                    });
                }
            }
        }

        private void BookRecordingViewModel_RecordingDownloadStarted(int bookID, int pageIndex)
        {
        }

        /// <summary>
        /// Redraws the pager item of the downloading page with the reported percent. The event is
        /// ignored for other books, negative pages or a detached fragment.
        /// </summary>
        private void BookRecordingViewModel_RecordingDownloading(int bookID, int pageIndex, double percent)
        {
            if (BookVM != null && bookID == BookVM.ID && pageIndex > -1 && Activity != null)
            {
                Activity.RunOnUiThread(() =>
                {
                    DrawPagerItem(pageIndex, percent);
                    ColapseAwardControl();
                });
            }
        }

        /// <summary>
        /// The last seen status is cached in _status, so repeated notifications of the same status
        /// return early. Only a real change dispatches to Kill or Go.
        /// </summary>
        private void AudioVisualViewModel_RecordStateChanged()
        {
            if (_status != RecorderMgr.RecordingStatus)
                _status = RecorderMgr.RecordingStatus;
            else
                return;

            switch (RecorderMgr.RecordingStatus)
            {
                case RecordingStatus.Ready:
                    Kill();
                    break;
                case RecordingStatus.Recording:
                    Go();
                    break;
                case RecordingStatus.Paused:
                    Kill();
                    break;
                case RecordingStatus.Stopped:
                    Kill();
                    break;
                case RecordingStatus.Playing:
                    break;
            }
        }

        public void Kill()
        {
        }

        public void Go()
        {
        }

        /// <summary>
        /// Assessment and test books are forced into Record state. A test book also consumes the
        /// two static question flags and rebuilds its result progress bar for the current page.
        /// Otherwise, when the tool strip shows its Base view, the state is forced to Read. A book
        /// owned by another user is forced to Record. Page states are cleared in every case.
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();

            if (IsAssessment() && BookVM != null)
            {
                if (BookVM.CurrentState != BookViewModel.BookState.Record)
                    BookVM.CurrentState = BookViewModel.BookState.Record;
            }
            else if (IsTestBook() && BookVM != null)
            {
                if (BookVM.CurrentState != BookViewModel.BookState.Record)
                    BookVM.CurrentState = BookViewModel.BookState.Record;

                if (IsQuestionsOpenFromTestResult)
                {
                    IsQuestionsOpenFromTestResult = false;
                    _isAIResult = false;
                    SetControlsVisibility();
                }

                if (IsQuestionsDone)
                {
                    IsQuestionsDone = false;
                    SetTitlePage();
                    ShowAIResults();
                }

                // The rebuilt bar is appended as the parent's last child, since AddView without an
                // index adds at the end.
                if (_trp != null)
                {
                    var parent = _trp.Parent as LinearLayout;
                    parent.RemoveView(_trp);
                    _trp = DrawTestResultProgress(false, BookVM.CurrentPageIndex);
                    parent.AddView(_trp);
                }
            }
            else if (_tsc != null && _tsc.CurrentView == ToolStripControl.CurrentViewType.Base)
            {
                if (BookVM != null && BookVM.CurrentState != BookViewModel.BookState.Read)
                {
                    if (BookVM.BookOwner.ID != BaseViewModel.CurrentUser.ID)
                        BookVM.CurrentState = BookViewModel.BookState.Read;
                    else
                        BookVM.CurrentState = BookViewModel.BookState.Read;
                }
            }
            else if (_tsc != null && BookVM != null && BookVM.BookOwner.ID != BaseViewModel.CurrentUser.ID)
            {
                BookVM.CurrentState = BookViewModel.BookState.Record;
            }

            ClearPagesStates();
        }

        /// <summary>
        /// Stopping audio before detaching lets the stop-related callbacks still reach this view.
        /// </summary>
        protected override void UnregisterEvents()
        {
            StopAudio();
            RemoveHandlers();
        }

        protected override void RegisterEvents()
        {
            AddHandlers();
        }

        /// <summary>
        /// Both gradients are white with a 30-unit corner radius and a 1-unit stroke, scaled by lu.
        /// Only the stroke colour differs between read and audio.
        /// </summary>
        public GradientDrawable GetGradientForRead()
        {
            GradientDrawable gd = new GradientDrawable();
            gd.SetColor(global::Android.Graphics.Color.White);
            gd.SetCornerRadius(30f * lu);
            gd.SetStroke((int)(1f * lu), global::Android.Graphics.Color.ParseColor(Colors.ControlStripColor));
            return gd;
        }

        public GradientDrawable GetGradientForAudio()
        {
            GradientDrawable gd = new GradientDrawable();
            gd.SetColor(global::Android.Graphics.Color.White);
            gd.SetCornerRadius(30f * lu);
            gd.SetStroke((int)(1f * lu), global::Android.Graphics.Color.ParseColor(Colors.AudioStripColor));
            return gd;
        }

        /// <summary>
        /// The test overlay is shown only to a child, on a page index strictly between 0 and
        /// 900000000, when the book is an unrecorded test book, not MH, and the page is unrecorded.
        /// The record splash must also be hidden and no recording in progress. Text is re-rendered
        /// through AddText only when the visibility actually changes, with _IsBlure set to match.
        /// </summary>
        public void SetTestPageVisibility()
        {
            if (_rlTestBook == null)
                return;

            if (BaseViewModel.CurrentUser.UserEnumType == UserType.Child
                && BookVM != null && BookVM.CurrentPageIndex > 0 && BookVM.CurrentPageIndex < 900000000
                && Context != null
                && rlRecordSplash != null && rlRecordSplash.Visibility != ViewStates.Visible
                && !BookVM.IsBookRecorded && IsTestBook() && !IsMH() && !IsPageRecorded()
                && _tsc != null
                && !(_tsc.CurrentView == ToolStripControl.CurrentViewType.Record &&
                     _tsc.CurrentRecordingView == ToolStripControl.RecordingViewType.Recording))
            {
                bool wasHidden = _rlTestBook.Visibility != ViewStates.Visible;
                _rlTestBook.Visibility = ViewStates.Visible;

                if (wasHidden && BookVM != null && _bvc != null)
                {
                    _IsBlure = true;
                    // The argument is true only when the full font size does not exceed the title
                    // font size and the view shows text and image together.
                    AddText(_FontSizeFull <= _titleFontSize && _bvc.CurrentView == BookViewState.TextAndImage);
                }
            }
            else
            {
                bool wasShown = _rlTestBook.Visibility != ViewStates.Gone;
                _rlTestBook.Visibility = ViewStates.Gone;

                if (wasShown && BookVM != null && _bvc != null)
                {
                    _IsBlure = false;
                    AddText(_FontSizeFull <= _titleFontSize && _bvc.CurrentView == BookViewState.TextAndImage);
                }
            }
        }

        /// <summary>
        /// Clears BookChooser's opening flag so another open can begin. The loading overlay is
        /// shown only before the child intro has been seen, with a book loaded and no stored
        /// text-and-image font size yet.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = base.OnCreateView(inflater, container, savedInstanceState);
            BookChooser._isBookViewOpening = false;

            if (!IntroductionViewModel.HasChildIntroBeenShown && BookVM != null && BookViewModel.CurrentFontSizeTextAndImage <= 0f)
                ShowLoadingOverlay();

            // With no book loaded, a timer on a main-looper handler fires with a 100 interval. On
            // each tick it updates the download image from model and checks for completion, but
            // only while a user is signed in.
            if (BookVM == null)
            {
                _RTAnim = new RunnableTimer();
                _THAnim = new global::Android.OS.Handler(Looper.MainLooper);
                _RTAnim.Init(_THAnim, 100, (s1, e1) =>
                {
                    if (BaseViewModel.CurrentUser != null)
                    {
                        SetDownloadImage(model, _imgDownload);
                        CheckEnd(model, _imgDownload);
                    }
                });
                _RTAnim.Start();
            }

            return view;
        }
    }
}
