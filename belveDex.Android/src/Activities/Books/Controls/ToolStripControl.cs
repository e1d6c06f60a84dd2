/*
 * Builds and rebuilds a floating toolbar for a book page. It is a RelativeLayout whose children
 * are cleared and rebuilt by one of several builders: the base button set (listen, record, test
 * results, questions), a listen view with play or pause, and a recording view whose layout follows
 * a RecordingViewType. Button handlers pass actions to the BookView in BV, read and update static
 * state on BookView and BaseViewModel, and then usually switch to another builder. A one-second
 * main-looper timer writes the shared TimeSpan _ts. While recording it counts up; otherwise it
 * follows the player's seek position and drives the time label and the ring progress drawables.
 * Short handler timers run the button-morph animations and a countdown splash before recording
 * starts, and _isAnimation guards them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Permission = Android.Content.PM.Permission;
using AudioAndroid;
using ViewModel;
using VM = ViewModel;
using belveDex.Android.Activities.AccountManagement.Controls;
using Common;
using Common.AV;
using Android.Graphics.Drawables;
using Common.Enums;
using belveDex.Android.Extensions;
using belveDex.Android.UIHelpers;
using Android.Graphics;
using Android.Views.Animations;

namespace belveDex.Android.Activities.Books.Controls
{
	/// <summary>
	/// Sizes every child from the screen's short side, computed once in Initialize. The builders
	/// throw away and recreate the button fields on each rebuild, so a field only refers to the
	/// view currently on screen.
	/// </summary>
	public class ToolStripControl : RelativeLayout
	{

		#region Properties

		public BookView BV { get; set; }

		/// <summary>
		/// Recording limit in seconds: 299 for test books and 119 for other books. StartTiming
		/// starts the warning ring once elapsed time passes this limit minus _LastWarningTimeSec.
		/// For example, 119 - 15 = 104 seconds.
		/// </summary>
		private int _MaxRecordTimeSec
		{
			get
			{
				return (BV != null && BV.IsTestBook()) ? 300 - 1 : 120 - 1;
			}
		}
		/// <summary>
		/// Length of the closing warning window. SetRecordWarningTimeProgress divides the seconds
		/// spent inside the window by this value to get a percentage, and ends the recording at
		/// 100.
		/// </summary>
		private int _LastWarningTimeSec = 15;

		public enum CurrentViewType
		{
			Base,
			Listen,
			Record
		}
		/// <summary>
		/// Set by each Show* builder. SetSync does nothing while it is Base, because the base view
		/// has no play or delete button to update.
		/// </summary>
		public CurrentViewType CurrentView { get; set; }

		public enum RecordingViewType
		{
			None,
			Recording,
			Play,
			Pause
		}


		/// <summary>
		/// Tells the shared timer whether to count recording time up or to mirror the player, and
		/// tells SetTimeProgress which ring (Play or Pause) to paint.
		/// </summary>
		public RecordingViewType CurrentRecordingView { get; set; }


		/// <summary>
		/// Placeholder sizes; Initialize replaces all three from the display metrics before any
		/// view is built.
		/// </summary>
		int _width = 60;
		int _outselbtn = 5;
		int _imgPadding = 5;

		/// <summary>
		/// Set by a long press from an adult viewing someone else's book. PlayForAutoPlay reposts
		/// the click runnable only while this is true, and CancelTeacherPlaying clears it.
		/// </summary>
		public bool PlayRecordsToTheEnd { get; set; } = false;
		public bool IsPlayingEnable { get; set; } = true;

		public bool IsPlaying { get; set; }
		public bool IsQuestionsEnabled { get; set; }
		public bool IsVideo { get; set; }
		public bool IsVideoAllow { get; set; }
		/// <summary>
		/// Gate for drag-to-seek on the play button. PlayRecording sets it after starting playback;
		/// ShowMainView and ShowListenView clear it.
		/// </summary>
		public bool IsMediaFileInited { get; set; }

		public bool IsFeedback { get; set; }
		public bool IsHorisontal { get; set; } = false;

		#region UI Elements

		protected belveDex.Android.UIHelpers.Dp dp;
		LinearLayout _btnListen;
		LinearLayout _btnListenOff;
		LinearLayout _btnPlay;
		LinearLayout _btnPause;
		LinearLayout _btnRecord;
		LinearLayout _btnStop;
		LinearLayout _btnRecordOff;
		LinearLayout _btnRecordType;
		LinearLayout _btnDelete;
		LinearLayout _btnQuestions;
		LinearLayout _btnTestResults;
		RelativeLayout _rlFPlay;
		LinearLayout _rlPlayProgress;
		LinearLayout _rlPauseProgress;
		LinearLayout _rlRecordWarningProgress;
		TextView _tvTime;
		LinearLayout _btnTask;

		/// <summary>
		/// Accent colour for active buttons, the warning ring and the warning-time text; resolved
		/// from resources in the constructor.
		/// </summary>
		Color _activeBtn;
		Color _btnBg;

		Color _toolbarBG;

		#endregion

		#region Timers

		Handler _THAnim1;
		RunnableTimer _RTAnim1;
		Handler _THAnim3;
		RunnableTimer _RTAnim3;
		/// <summary>
		/// True while a morph animation or the recording countdown runs. Click handlers check it
		/// either to ignore the tap or to cancel the countdown through CancelStartRecording.
		/// </summary>
		bool _isAnimation;
		Handler _THAnimTimer;
		RunnableTimer _RTAnimTimer;
		/// <summary>
		/// Shared clock. The timer tick, the drag-seek handler, StopTiming and CancelTeacherPlaying
		/// all write it. Each rebuilt time label starts from its current value, so the shown time
		/// carries across view rebuilds.
		/// </summary>
		TimeSpan _ts;
		/// <summary>
		/// Tap counter read by the _RT runnable, which is posted 500 ms after taps. PlayRecording
		/// holds it at -1 while it switches playback and sets it to 0 afterwards. Most handlers and
		/// StopRecording paths reset it to 0.
		/// </summary>
		public long _lastClickCount;
		Handler _handlerTouch;
		RunnablecallbackTouch _RT;
		/// <summary>
		/// Y position at touch-down, and the player position at that moment; a vertical drag on the
		/// play button is measured from these.
		/// </summary>
		float _yForScroll;
		int _currSeekPos;
		/// <summary>
		/// Set once the warning ring reaches 100 percent; from then on the recording branch of the
		/// tick stops advancing _ts.
		/// </summary>
		bool _isEnd;

		#endregion

		#endregion

		#region Ctor

		/// <summary>
		/// Colours, the touch handler and the _RT runnable must exist before Initialize, because
		/// Initialize builds the base view right away and that view reads them.
		/// </summary>
		public ToolStripControl(Context context, BookView bv, bool isHorisontal = false, bool isFeedback = false) : base(context)
		{
			BV = bv;
			IsFeedback = isFeedback;
			_activeBtn = ColorExtensions.ToColor(Resource.Color.quanicolor, context);
			_btnBg = Color.White;
			_toolbarBG = ColorExtensions.ToColor(Resource.Color.toolbarbg, Context);
			_handlerTouch = new Handler(Looper.MainLooper);
			_RT = new RunnablecallbackTouch() { MO = this, H = _handlerTouch };
			IsHorisontal = isHorisontal;
			// Must stay last: ShowMainView, reached through Initialize, reads BV, IsFeedback,
			// IsHorisontal and the colours set above.
			Initialize();
		}

		#endregion

		#region Allocators
		void Initialize()
		{
			dp = new belveDex.Android.UIHelpers.Dp(Context);
			// Worked example: on a 1080 x 1920 screen, min = 1080 / 10 = 108. Then _width = 108 -
			// (9 * 2) = 90, and _outselbtn and _imgPadding are both 90 / 12 = 7 px.
			int min = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 10;

			_width = min - ((min / 12) * 2);
			_outselbtn = _width / 12;
			_imgPadding = _width / 12;

			// IsQuestionsEnabled is still false here. fromInitialize = true stops this first build
			// from clearing the BookView switch flags.
			ShowMainView(IsQuestionsEnabled, true);
		}

		/// <summary>
		/// Each call builds a new main-looper handler and RunnableTimer ticking every 1000 ms, and
		/// clears _isEnd. The tick either counts recording time or copies the player position into
		/// _ts and the label.
		/// </summary>
		public void StartTiming()
		{
			_RTAnimTimer = new RunnableTimer();
			_THAnimTimer = new Handler(Looper.MainLooper);

			_isEnd = false;
			_RTAnimTimer.Init(_THAnimTimer, 1000, (s3, e3) =>
			{
				// The label is written before _ts is incremented, so the first tick after a reset
				// shows 0:00 and the label trails the clock by one tick.
				if (CurrentRecordingView == RecordingViewType.Recording)
				{
					if (_tvTime != null)
					{
						_tvTime.Text = _ts.Minutes + ":" + _ts.Seconds.ToString("00");
						// Example with the 119-second limit: when _ts reaches 105 seconds, 105 >
						// 104, so the text turns accent-coloured and 105 - 104 = 1 is passed to
						// the warning ring.
						if (_ts.TotalSeconds > _MaxRecordTimeSec - _LastWarningTimeSec) // for the last 15 seconds
						{
							_tvTime.SetTextColor(_activeBtn);

							if (!_isEnd)
							{
								// At 119 elapsed seconds the argument is 15, which is 100 percent
								// of the window. SetRecordWarningTimeProgress then stops the
								// recording itself and returns true.
								_isEnd = SetRecordWarningTimeProgress((int)_ts.TotalSeconds - (_MaxRecordTimeSec - _LastWarningTimeSec));
								if (_isEnd)
								{
									// Clearing the clock here, together with _isEnd, keeps the
									// time at zero for the rest of this timer's life.
									_ts = new TimeSpan(0, 0, 0);

									// Assessments end silently. Other books get a timeout
									// ConfirmDlg whose only visible button is the localized OK
									// placed in the cancel slot.
									if (BV == null || !BV.IsAssessment())
									{
										// The posted action reads the _tvTime field when it runs,
										// so it writes to the label of whichever recording view
										// StopRecording has rebuilt by then.
										Post(() =>
										{
											_tvTime.Text = 0 + ":" + 0.ToString("00");
											var intent = new Intent(Context, typeof(ConfirmDlg));
											intent.PutExtra(ConfirmDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("bookVM_timeout"));
											intent.PutExtra(ConfirmDlg.PARAM_CANCEL, BaseViewModel.LocalizedString("baseVM_OKAlert"));
											intent.PutExtra(ConfirmDlg.PARAM_OK_HIDDEN, true);
											Context.StartActivity(intent);
										});
									}
								}
							}

						}
					}
					// After the limit is hit, _ts is no longer incremented, so later ticks keep
					// showing 0:00.
					if(!_isEnd)
						_ts = new TimeSpan(0, 0, 0, (int)_ts.TotalSeconds + 1);
				}
				else
				{
					// Playback branch: the player position is rounded up and clamped at 0, then
					// shown and used to fill the ring. For example, -40 ms becomes 0:00 with an
					// empty ring.
					var ms = (int)Math.Ceiling((float)BV.GetSeekInMilisec());
					if (ms < 0)
					{
						ms = 0;
					}
					_ts = new TimeSpan(0, 0, 0, 0, ms);
					
					if (_tvTime != null)
					{
						_tvTime.Text = _ts.Minutes + ":" + _ts.Seconds.ToString("00");
						SetTimeProgress(ms);
					}
				}
			});
			_RTAnimTimer.Start();
		}

		/// <summary>
		/// With bSetZero, both the clock and the player seek are reset to 0. Without it, the
		/// current _ts is kept and written back to the player as its seek position, but only when a
		/// time label exists. The timer is stopped in both cases.
		/// </summary>
		public void StopTiming(bool bSetZero)
		{
			if (bSetZero)
			{
				_ts = new TimeSpan(0, 0, 0, 0);
				if (BV != null)
					BV.SetSeekInMilisec(0);
			}
			if (_tvTime != null)
			{
				_tvTime.Text = _ts.Minutes + ":" + _ts.Seconds.ToString("00");
				SetTimeProgress((int)_ts.TotalMilliseconds);
				if (BV != null)
					BV.SetSeekInMilisec((int)_ts.TotalMilliseconds);
			}

			if (_RTAnimTimer != null)
				_RTAnimTimer.Stop();
		}

		#endregion

		#region Views

		/// <summary>
		/// Only Questions checks visibility before simulating a click; ClickOnRecords and
		/// ClickOnListen fire even on hidden buttons.
		/// </summary>
		public void ClickOnQuestions()
		{
			if(_btnQuestions != null)
			{
				if(_btnQuestions.Visibility == ViewStates.Visible)
					_btnQuestions.CallOnClick();
			}
		}

		public void ClickOnRecords()
		{
			if (_btnRecord != null)
			{
				_btnRecord.CallOnClick();
			}
		}

		public void ClickOnListen()
		{
			if (_btnListen != null)
			{
				_btnListen.CallOnClick();
			}
		}

		/// <summary>
		/// Clears the toolbar, then either hands off to a recording view or the task view, or
		/// builds the base button set. Several branches update the static BookView switch flags and
		/// the BookVM state as they go.
		/// </summary>
		public void ShowMainView(bool isQuestionEnable = true, bool fromInitialize = false)
		{
			this.RemoveAllViews();

			if (!IsFeedback)
			{
				// For a test book, a pending switch to record mode is dropped together with the
				// writings flag, so the ownership check below decides on its own.
				if (BV != null && BV.IsTestBook() && BookView.IsSwichToRecordMode)
				{
					BookView.IsSwichToRecordMode = false;
					BookView.IsSwichToWritings = false;
				}

				// Record branch: taken when the viewer is not the book owner and no switch to
				// writings is pending, or when record mode was requested.
				if ((BV != null && BookView._bookOwner.ID != BaseViewModel.CurrentUser.ID && (!BookView.IsSwichToWritings)) || (BV != null && BookView.IsSwichToRecordMode))
				{
					CurrentView = CurrentViewType.Record;
					// For a recorded page, a Play or Pause recording view is built from IsPlaying,
					// passing the narration's completion flag as afterComplette. For an unrecorded
					// page, an empty recording view is shown only in record-switch mode; otherwise
					// the book state is just moved to Taskbar.
					if (BV.IsPageRecorded())
						ShowRecordingView(IsPlaying ? RecordingViewType.Pause : RecordingViewType.Play, IsVideo, ((NarrationMgr)BV.NarrationMgr).IsPlayingComplette);
					else
						if (BookView.IsSwichToRecordMode)
							ShowRecordingView(RecordingViewType.None, false, false);
						else
							if (BookView.BookVM != null && BookView.BookVM.CurrentState != VM.BookViewModel.BookState.Taskbar)
								BookView.BookVM.CurrentState = VM.BookViewModel.BookState.Taskbar; // helps belveDex.Localized Instructions tone load
					// The switch flags are consumed here, except on the construction-time build.
					if(!fromInitialize)
					{
						BookView.IsSwichToRecordMode = false;
						BookView.IsSwichToWritings = false;
					}
					BV.SetTestPageVisibility();
					var showRecordView = false;

					// The base view is still wanted for a test book on its first page or earlier.
					// It is also wanted for an adult viewing another user's book when questions
					// are accessible and the page has no recording.
					if ((BV != null && BV.IsTestBook() && BookView.BookVM != null && BookView.BookVM.CurrentPageIndex <= 0) ||
						( BookView.BookVM != null && BookView.BookVM.BookOwner.ID != BaseViewModel.CurrentUser.ID && BaseViewModel.CurrentUser.UserEnumType != UserType.Child
						  && BookView.BookVM.IsQuestionsAccessible && !BV.IsPageRecorded()))
					{
						if (BookView.BookVM.CurrentState != VM.BookViewModel.BookState.Taskbar)
							BookView.BookVM.CurrentState = VM.BookViewModel.BookState.Taskbar; // helps belveDex.Localized Instructions tone load
						showRecordView = true;
					}

					if (BV != null && !BV.IsTestBook() && BookView.BookVM != null && BookView.BookVM.BookOwner.ID != BaseViewModel.CurrentUser.ID && BaseViewModel.CurrentUser.UserEnumType != UserType.Child
						&& BaseViewModel.CurrentBookVM != null && BaseViewModel.CurrentBookVM.IsQuestionsCompleted && !BV.IsPageRecorded())
					{
						showRecordView = true;
					}

					// When neither condition holds, the method stops here. The toolbar then holds
					// whatever ShowRecordingView built, or nothing if that was not called.
					if (!showRecordView)
					{
						return;
					}
				}

				if (BV != null && BookView.BookVM != null)
				{
					// A pending switch to writings is consumed by opening the task view on a later
					// UI-thread pass. The toolbar is left empty.
					if (BookView.IsSwichToWritings)
					{
						BookView.IsSwichToWritings = false;
						Post(() =>
						{
							BV.OpenTaskView();
						});
						return;
					}
				}

			}

			CurrentView = CurrentViewType.Base;
			if (BookView.BookVM != null)
			{
				// Assessments always go straight to the empty recording view.
				if (BV != null && BV.IsAssessment())
				{
					ShowRecordingView(RecordingViewType.None); // assessment automate flows
					return;
				}

				CurrentView = CurrentViewType.Base;
				// On the first page of a test book the state is forced to Taskbar. Otherwise the
				// state becomes Book and the task is shown, unless the adult-viewer,
				// questions-completed, unrecorded-page case applies; that case leaves the state
				// alone.
				if (BV != null && BV.IsTestBook() && BookView.BookVM.CurrentPageIndex == 0)
				{
					if (BookView.BookVM.CurrentState != VM.BookViewModel.BookState.Taskbar)
						BookView.BookVM.CurrentState = VM.BookViewModel.BookState.Taskbar; // helps belveDex.Localized Instructions tone load
				}
				else
				{
					if (BV != null && !BV.IsTestBook() && BookView.BookVM.BookOwner.ID != BaseViewModel.CurrentUser.ID && BaseViewModel.CurrentUser.UserEnumType != UserType.Child
						&& BaseViewModel.CurrentBookVM != null && BaseViewModel.CurrentBookVM.IsQuestionsCompleted && !BV.IsPageRecorded())
					{
					}
					else
						if (!BV.IsTestBook() && BookView.BookVM.CurrentState != VM.BookViewModel.BookState.Book)
						{
							BookView.BookVM.CurrentState = VM.BookViewModel.BookState.Book; // helps belveDex.Localized Instructions tone load
							BV.SetTaskVisibility(true);
						}
				}
			}


			// Stored before the buttons are built. The adult-viewing-child block below may
			// overwrite both this property and the local parameter.
			IsQuestionsEnabled = isQuestionEnable;

			IsMediaFileInited = false;

			_lastClickCount = 0;

			// Resets the clock and the player seek to 0 whenever the base view is shown.
			StopTiming(true);

			LinearLayout ll = new LinearLayout(Context)
			{
				Orientation =
				IsHorisontal ? Orientation.Horizontal : Orientation.Vertical,
			};
			ll.SetPadding(_outselbtn, _outselbtn, _outselbtn, _outselbtn);
			ll.SetClipToPadding(false);

			// The container background starts at alpha 0. The listen and record animations raise
			// it step by step to reveal the toolbar colour behind the morphing button.
			GradientDrawable gdBg = new GradientDrawable();
			var bgColor = _toolbarBG;
			gdBg.SetColor(bgColor.SetAlpha(0));
			gdBg.SetCornerRadius((_width) / 2);
			gdBg.SetStroke(_outselbtn * 3, Color.Transparent);
			ll.Background = gdBg;

			// Holds an on image and an off image stacked in a RelativeLayout. The off image starts
			// fully transparent, and the animation cross-fades the two by alpha.
			_btnListen = new LinearLayout(Context);

			GradientDrawable grdListen = new GradientDrawable();
			grdListen.SetColor(_activeBtn);
			grdListen.SetCornerRadius((_width) / 2);
			grdListen.SetStroke(_outselbtn, _activeBtn);
			_btnListen.Background = grdListen;

			RelativeLayout rlListen = new RelativeLayout(Context);

			ImageView ivListen = new ImageView(Context);
			ivListen.SetScaleType(ImageView.ScaleType.CenterInside);
			ivListen.SetAdjustViewBounds(true);
			ivListen.SetImageResource(Resource.Drawable.quani_bottomtoolbar_speaker1found_on_outd_child_nm);
			ivListen.SetPadding(_outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding);

			ImageView ivListenOff = new ImageView(Context);
			ivListenOff.SetScaleType(ImageView.ScaleType.FitStart);
			ivListenOff.SetAdjustViewBounds(true);
			ivListenOff.SetImageResource(IsFeedback ? Resource.Drawable.quani_bluetoolbar_speaker1off_b : Resource.Drawable.quani_bottomtoolbar_speaker1found_on_off_child_nm);
			ivListenOff.SetPadding(_outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding);
			ivListenOff.SetAlpha(0);

			rlListen.AddView(ivListen);
			rlListen.AddView(ivListenOff);
			_btnListen.AddView(rlListen, new LinearLayout.LayoutParams(LP.WW)
			{
				Gravity = GravityFlags.Top | GravityFlags.CenterHorizontal,
				Height = _width - (_outselbtn * 2),
				Width = _width - (_outselbtn * 2)
			});

			_btnListen.Elevation = _outselbtn;
			// Listening is not offered for test books or assessments.
			if(BV != null && (BV.IsTestBook() || BV.IsAssessment()))
			{
				_btnListen.Visibility = ViewStates.Gone;
			}

			// For books owned by an adult, the record button is drawn faded: colour alpha 30, no
			// stroke, icon alpha 100. Its click then only shows the children-only warning.
			_btnRecord = new LinearLayout(Context);

			GradientDrawable grdRecord = new GradientDrawable();
			var ccolor = _activeBtn;
			if (BookView._bookOwner.UserEnumType != UserType.Child)
				ccolor = ccolor.SetAlpha(30);
			grdRecord.SetColor((IsFeedback) ? Color.White : ccolor);
			grdRecord.SetCornerRadius((_width) / 2);
			if(BookView._bookOwner.UserEnumType == UserType.Child)
				grdRecord.SetStroke(_outselbtn, (IsFeedback) ? Color.White : ccolor);
			_btnRecord.Background = grdRecord;

			ImageView ivRecord = new ImageView(Context);
			ivRecord.SetScaleType(ImageView.ScaleType.CenterInside);
			ivRecord.SetAdjustViewBounds(true);
			ivRecord.SetImageResource((IsFeedback) ? Resource.Drawable.quani_bluetoolbar_speaker1off_b : Resource.Drawable.quani_bottomtoolbar_recordas1start_on_outd_child_nm);
			if (!IsFeedback)
				ivRecord.SetPadding(_outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding);
			if (BookView._bookOwner.UserEnumType != UserType.Child)
				ivRecord.SetAlpha(100);

			ImageView ivRecordOff = new ImageView(Context);
			ivRecordOff.SetScaleType(ImageView.ScaleType.FitStart);
			ivRecordOff.SetAdjustViewBounds(true);
			ivRecordOff.SetImageResource((IsFeedback) ? Resource.Drawable.quani_bluetoolbar_speaker1off_b : Resource.Drawable.quani_bottomtoolbar_speaker1found_on_off_child_nm);
			ivRecordOff.SetPadding(_outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding);
			ivRecordOff.SetAlpha(0);

			RelativeLayout rlRecord = new RelativeLayout(Context);
			rlRecord.AddView(ivRecord);
			rlRecord.AddView(ivRecordOff);

			_btnRecord.AddView(rlRecord, new LinearLayout.LayoutParams(LP.WW)
			{
				Gravity = GravityFlags.Top | GravityFlags.CenterHorizontal,
				Height = _width - (_outselbtn * 2),
				Width = _width - (_outselbtn * 2)
			});

			if (!IsFeedback && BookView._bookOwner.UserEnumType == UserType.Child)
				_btnRecord.Elevation = _outselbtn;
		
			// Hidden when recording is disabled globally, or when an adult views another user's
			// book.
			if (!BookRecordingViewModel.IsRecordingEnabled || (BookView.BookVM != null && BookView.BookVM.BookOwner.ID != BaseViewModel.CurrentUser.ID && BaseViewModel.CurrentUser.UserEnumType != UserType.Child))
			{
				_btnRecord.Visibility = ViewStates.Gone;
			}

			// Test books do not record on their first page.
			if (BV != null && BV.IsTestBook() && BaseViewModel.CurrentBookVM != null && BaseViewModel.CurrentBookVM.CurrentPageIndex == 0)
			{
				_btnRecord.Visibility = ViewStates.Gone;
			}

			// The results button is visible only on the first page of an AI test book that is not
			// MH. It is enabled only when BookRecordingViewModel already holds recordings.
			_btnTestResults = new LinearLayout(Context);
			if(BaseViewModel.CurrentBookVM != null && BaseViewModel.CurrentBookVM.CurrentPageIndex == 0 && BV != null && BV.IsTestBook() && BV.IsAI() && !BV.IsMH())
            {
				_btnTestResults.Visibility = ViewStates.Visible;
            }
            else
            {
				_btnTestResults.Visibility = ViewStates.Gone;
			}

			bool isTestResultEnable = BookRecordingViewModel.Recordings.Any();

			var grdTestResults = new GradientDrawable();
			var resultsBtnColor = _activeBtn;
			if (!isTestResultEnable)
				resultsBtnColor = resultsBtnColor.SetAlpha(30);
			grdTestResults.SetColor(resultsBtnColor);
			grdTestResults.SetCornerRadius((_width) / 2);
			if (isTestResultEnable)
				grdTestResults.SetStroke(_outselbtn, resultsBtnColor);
			_btnTestResults.Background = grdTestResults;

			var ivTestResults = new ImageView(Context);
			ivTestResults.SetScaleType(ImageView.ScaleType.CenterInside);
			ivTestResults.SetAdjustViewBounds(true);
			ivTestResults.SetImageResource(Resource.Drawable.quani_bluetoolbar_activelistentest1_blue);
			ivTestResults.SetPadding(_outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding);
			if (!isTestResultEnable)
				ivTestResults.SetAlpha(100);

			_btnTestResults.AddView(ivTestResults, new LinearLayout.LayoutParams(LP.WW)
			{
				Gravity = GravityFlags.Top | GravityFlags.CenterHorizontal,
				Height = _width - (_outselbtn * 2),
				Width = _width - (_outselbtn * 2)
			});

			if (isTestResultEnable)
				_btnTestResults.Elevation = _outselbtn;

			// Enabled: opens the AI results outside feedback mode. Disabled: shows the
			// children-only notice to adults viewing an adult-owned book; children get no
			// response.
			_btnTestResults.Click += (s, e) =>
			{
				if(isTestResultEnable)
				{
					BV.IsFeedBack = false;
					BV.ShowAIResults();
				}
				else
				{
					if (BaseViewModel.CurrentUser.UserEnumType != UserType.Child && BookView._bookOwner.UserEnumType != UserType.Child)
					{
						var intent = new Intent(Context, typeof(ConfirmDlg));
						intent.PutExtra(ConfirmDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("testbookVM_OnlyChildrenAreTested"));
						intent.PutExtra(ConfirmDlg.PARAM_CANCEL, BaseViewModel.LocalizedString("baseVM_OKAlert"));
						intent.PutExtra(ConfirmDlg.PARAM_OK_HIDDEN, true);
						Context.StartActivity(intent);
					}
				}

			};

			_btnQuestions = new LinearLayout(Context);
			if (BookView.BookVM != null && BookView._bookOwner.UserEnumType == UserType.Child && !BookView.BookVM.IsQuestionsAccessible && (BV != null && BV.IsTestBook() && (!BV.IsMH())))
				_btnQuestions.Visibility = ViewStates.Gone;

			// For an adult viewing a child's book, both visibility and the enabled look follow
			// whether the questions are completed, whatever was passed in.
			if (BookView._bookOwner.UserEnumType == UserType.Child
					&& BaseViewModel.CurrentUser.UserEnumType != UserType.Child
					&& (BaseViewModel.CurrentUser.ID != BookView._bookOwner.ID)
					&& BaseViewModel.CurrentBookVM != null)
			{
				if (BaseViewModel.CurrentBookVM != null)
					_btnQuestions.Visibility = BaseViewModel.CurrentBookVM.IsQuestionsCompleted ? ViewStates.Visible : ViewStates.Gone;
				// The local is reassigned as well, because the colour, stroke and elevation below
				// read the local and not the property.
				isQuestionEnable = BaseViewModel.CurrentBookVM.IsQuestionsCompleted;
				IsQuestionsEnabled = isQuestionEnable;
			}

			if (BV != null && BV.IsAssessment())
			{
				_btnQuestions.Visibility = ViewStates.Gone;
			}

			GradientDrawable grdQuestions = new GradientDrawable();
			var tcolor = _activeBtn;
			if(!isQuestionEnable)
				tcolor = tcolor.SetAlpha(30);

			grdQuestions.SetColor(tcolor);
			grdQuestions.SetCornerRadius((_width) / 2);
			if (isQuestionEnable)
				grdQuestions.SetStroke(_outselbtn, tcolor);
			_btnQuestions.Background = grdQuestions;

			ImageView ivQuestions = new ImageView(Context);
			ivQuestions.SetScaleType(ImageView.ScaleType.CenterInside);
			ivQuestions.SetAdjustViewBounds(true);
			ivQuestions.SetImageResource(Resource.Drawable.quani_bottomtoolbar_activetests_on_nm);
			ivQuestions.SetPadding(_outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding);
			if (!isQuestionEnable)
				ivQuestions.SetAlpha(100);

			_btnQuestions.AddView(ivQuestions, new LinearLayout.LayoutParams(LP.WW)
			{
				Gravity = GravityFlags.Top | GravityFlags.CenterHorizontal,
				Height = _width - (_outselbtn * 2),
				Width = _width - (_outselbtn * 2)
			});

			if (isQuestionEnable)
				_btnQuestions.Elevation = _outselbtn;


			// Listen is added only for the owner, outside feedback and task mode. When it is not
			// added, the record click animation resizes a detached button.
			if (!IsFeedback && !BV.IsTaskMode() && BookView.BookVM != null && BookView.BookVM.BookOwner.ID == BaseViewModel.CurrentUser.ID)
				ll.AddView(_btnListen,
					new LinearLayout.LayoutParams(LP.WW)
					{
						Gravity = GravityFlags.Center,
						BottomMargin = _outselbtn
					});

			// Record is always added and stays Gone when hidden above. In feedback mode a small
			// right margin separates it.
			ll.AddView(_btnRecord,
				new LinearLayout.LayoutParams(LP.WW)
				{
					Gravity = GravityFlags.Center,
					BottomMargin = _outselbtn,
					RightMargin = IsFeedback ? (int)(_outselbtn / 1.5f) : 0
				});

			// Added only for AI test books; the visibility set above decides whether it takes up
			// space.
			if (BV.IsTestBook() && BV.IsAI() && _btnTestResults != null)
			{
				ll.AddView(_btnTestResults,
					new LinearLayout.LayoutParams(LP.WW)
					{
						Gravity = GravityFlags.Center,
						BottomMargin = _outselbtn
					});
			}

			if (!IsFeedback && BV != null && !BV.IsTaskMode())
				ll.AddView(_btnQuestions,
					new LinearLayout.LayoutParams(LP.WW)
					{
						Gravity = GravityFlags.Center,
					});

			RelativeLayout.LayoutParams lp = new RelativeLayout.LayoutParams(LP.WW);
			lp.AddRule(LayoutRules.CenterInParent);
			this.AddView(ll, lp);

			BV.SetTestPageVisibility();

			// The handlers are attached after the views are placed. They capture the local
			// drawables and image views so the animations can recolour and resize them in place.
			_btnQuestions.Click += (s, e) =>
			{
				QuestionClick();
			};

			// Ignored while another animation runs or while BV is already playing.
			_btnListen.Click += (s, e) =>
			{
				if (_isAnimation)
					return;
				if (BV.IsPlaying)
					return;

				_isAnimation = true;

				// Measuring with 0 (unspecified) gives each view's natural size, which becomes the
				// starting height for the resize steps.
				ll.Measure(0, 0);
				int llheight = ll.MeasuredHeight;
				_btnListen.Measure(0, 0);
				int lheight = _btnListen.MeasuredHeight;
				_btnQuestions.Measure(0, 0);
				int qheight = _btnQuestions.MeasuredHeight;
				_btnRecord.Measure(0, 0);
				int rheight = _btnRecord.MeasuredHeight;
				int aplha = 100;
				int aplhai = 255;

				_RTAnim3 = new RunnableTimer();
				_THAnim3 = new Handler(Looper.MainLooper);
				var bstop = false;
				// Each step lowers both alphas by 10. The accent fills move toward transparent and
				// the toolbar background toward opaque; the listen button grows 5 dp and the
				// others shrink 5 dp.
				_RTAnim3.Init(_THAnim3, 10, (s3, e3) =>
				{
					ViewGroup.LayoutParams _l = _btnListen.LayoutParameters;

					if (!bstop)
					{
						if (aplha - 10 >= 0)
							aplha = aplha - 10;
						if (aplhai - 10 >= 0)
							aplhai = aplhai - 10;

						var clr = _activeBtn.SetAlpha(aplha >= 0 ? aplha : 0);
						grdListen.SetColor(clr);
						grdListen.SetStroke(0, Color.Transparent);
						_btnListen.Background = grdListen;

						grdQuestions.SetColor(clr);
						grdQuestions.SetStroke(0, Color.Transparent);
						_btnQuestions.Background = grdQuestions;

						grdRecord.SetColor(clr);
						grdRecord.SetStroke(0, Color.Transparent);
						_btnRecord.Background = grdRecord;

						// Background alpha rises as the button fill fades: after the first step,
						// aplha = 90, so ci = 10.
						var ci = 100 - aplha <= 100 ? 100 - aplha : 100;

						gdBg.SetColor(bgColor.SetAlpha(ci));
						gdBg.SetStroke(_outselbtn * 2, Color.Transparent);
						ll.Background = gdBg;

						// Icon alpha for the other buttons: 255 - (100 - 90) = 245 after the first
						// step. It never goes below 155 because aplha stops at 0.
						var qi = 255 - (100 - aplha) > 0 ? 255 - (100 - aplha) : 0;
						if (qi > 255)
							qi = 255;
						ivQuestions.SetAlpha(qi);
						ivRecord.SetAlpha(qi);

						ivListen.SetAlpha(aplhai);
						ivListenOff.SetAlpha(255 - aplhai);

						lheight = lheight + (int)(5 * dp);
						_l.Height = lheight;
						_btnListen.LayoutParameters = _l;

						ViewGroup.LayoutParams l_ivQuestions = ivQuestions.LayoutParameters;
						l_ivQuestions.Width = l_ivQuestions.Width - (int)(5 * dp);
						l_ivQuestions.Height = l_ivQuestions.Height - (int)(5 * dp);
						ivQuestions.LayoutParameters = l_ivQuestions;

						ViewGroup.LayoutParams l_ivRecord = ivRecord.LayoutParameters;
						l_ivRecord.Width = l_ivRecord.Width - (int)(5 * dp);
						l_ivRecord.Height = l_ivRecord.Height - (int)(5 * dp);

						ViewGroup.LayoutParams l_ivRecordOff = ivRecordOff.LayoutParameters;
						l_ivRecordOff.Width = l_ivRecordOff.Width - (int)(5 * dp);
						l_ivRecordOff.Height = l_ivRecordOff.Height - (int)(5 * dp);
						ivRecordOff.LayoutParameters = l_ivRecordOff;

						ivRecord.LayoutParameters = l_ivRecord;

						ViewGroup.LayoutParams l_rlRecord = rlRecord.LayoutParameters;
						l_rlRecord.Width = l_rlRecord.Width - (int)(5 * dp);
						l_rlRecord.Height = l_rlRecord.Height - (int)(5 * dp);
						rlRecord.LayoutParameters = l_rlRecord;

						ViewGroup.LayoutParams l_btnQuestions = _btnQuestions.LayoutParameters;
						qheight = qheight - (int)(5 * dp);
						l_btnQuestions.Height = qheight > 0 ? qheight : 0;
						l_btnQuestions.Width = l_btnQuestions.Height;
						_btnQuestions.LayoutParameters = l_btnQuestions;

						ViewGroup.LayoutParams l_btnMain = _btnRecord.LayoutParameters;
						rheight = rheight - (int)(5 * dp);
						l_btnMain.Height = rheight > 0 ? rheight : 0;
						l_btnMain.Width = l_btnMain.Height;
						_btnRecord.LayoutParameters = l_btnMain;

						ViewGroup.LayoutParams l_ll = ll.LayoutParameters;
						l_ll.Height = l_ll.Height - (int)(5 * dp);
						ll.LayoutParameters = l_ll;
					}


					// Runs on every tick with no condition, so the timer stops after its first
					// step and listening starts through BV straight away.
					bstop = true;
					_RTAnim3.Stop();
					BV.BtnAudio_TouchUpInside1(null, null);

					_isAnimation = false;
				});
				_RTAnim3.Start();

			};

			// In feedback mode the font and book controls are collapsed first. Books owned by an
			// adult only get the children-only warning, so recording from here needs a child-owned
			// book.
			_btnRecord.Click += (s, e) =>
			{
				if (IsFeedback && BV != null)
				{
					BV.ColapseFontViewControl();
					BV.ColapseBookViewControl();
				}

				if (BookView._bookOwner.UserEnumType != UserType.Child)
				{
					var intent = new Intent(Context, typeof(ConfirmDlg));
					intent.PutExtra(ConfirmDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("bookVM_onlyChildrenCanCecordWarning"));
					intent.PutExtra(ConfirmDlg.PARAM_CANCEL, BaseViewModel.LocalizedString("baseVM_OKAlert"));
					intent.PutExtra(ConfirmDlg.PARAM_OK_HIDDEN, true);
					Context.StartActivity(intent);
					return;
				}

				if (_isAnimation)
					return;

				_isAnimation = true;

				ll.Measure(0, 0);
				int llheight = ll.MeasuredHeight;
				_btnListen.Measure(0, 0);
				int lheight = _btnListen.MeasuredHeight;
				_btnQuestions.Measure(0, 0);
				int qheight = _btnQuestions.MeasuredHeight;
				_btnRecord.Measure(0, 0);
				int rheight = _btnRecord.MeasuredHeight;
				int aplha = 100;
				int aplhai = 255;

				_RTAnim3 = new RunnableTimer();
				_THAnim3 = new Handler(Looper.MainLooper);
				var bstop = false;
				// Ticks every 5 ms. The record button's height starts from the listen button's
				// measured height and grows 5 dp per tick. The listen button takes the shrinking
				// record height, and its bottom margin drops 1 px per tick.
				_RTAnim3.Init(_THAnim3, 5, (s3, e3) =>
				{
					ViewGroup.LayoutParams _l = _btnRecord.LayoutParameters;

					if (!bstop)
					{
						if (aplha - 10 >= 0)
							aplha = aplha - 10;
						if (aplhai - 10 >= 0)
							aplhai = aplhai - 10;

						var clr = _activeBtn.SetAlpha(aplha >= 0 ? aplha : 0);
						grdListen.SetColor(clr);
						grdListen.SetStroke(0, Color.Transparent);
						_btnRecord.Background = (grdListen);

						grdQuestions.SetColor(clr);
						grdQuestions.SetStroke(0, Color.Transparent);
						_btnQuestions.Background = (grdQuestions);

						grdRecord.SetColor(clr);
						grdRecord.SetStroke(0, Color.Transparent);
						_btnRecord.Background = (grdRecord);

						// Clamped at 0 as well, since ci is a colour alpha.
						var ci = 100 - aplha <= 100 ? 100 - aplha : 100;
						if (ci < 0)
							ci = 0;
						gdBg.SetColor(bgColor.SetAlpha(ci));
						gdBg.SetStroke(_outselbtn * 2, Color.Transparent);
						ll.Background = (gdBg);

						var qi = 255 - (100 - aplha) > 0 ? 255 - (100 - aplha) : 0;
						if (qi > 255)
							qi = 255;
						ivQuestions.SetAlpha(qi);
						ivListen.SetAlpha(qi);


						ivRecord.SetAlpha(aplhai);
						ivRecordOff.SetAlpha(255 - aplhai);

						lheight = lheight + (int)(5 * dp);
						_l.Height = lheight;
						_btnRecord.LayoutParameters = _l;

						ViewGroup.LayoutParams l_ivQuestions = ivQuestions.LayoutParameters;
						l_ivQuestions.Width = l_ivQuestions.Width - (int)(5 * dp);
						l_ivQuestions.Height = l_ivQuestions.Height - (int)(5 * dp);
						ivQuestions.LayoutParameters = l_ivQuestions;

						ViewGroup.LayoutParams l_ivListen = ivListen.LayoutParameters;
						l_ivListen.Width = l_ivListen.Width - (int)(5 * dp);
						l_ivListen.Height = l_ivListen.Height - (int)(5 * dp);

						ViewGroup.LayoutParams l_ivListenOff = ivListenOff.LayoutParameters;
						l_ivListenOff.Width = l_ivListenOff.Width - (int)(5 * dp);
						l_ivListenOff.Height = l_ivListenOff.Height - (int)(5 * dp);
						ivListenOff.LayoutParameters = l_ivListenOff;
						ivListen.LayoutParameters = l_ivListen;

						ViewGroup.LayoutParams l_rlListen = rlListen.LayoutParameters;
						l_rlListen.Width = l_rlListen.Width - (int)(5 * dp);
						l_rlListen.Height = l_rlListen.Height - (int)(5 * dp);
						rlListen.LayoutParameters = l_rlListen;

						ViewGroup.LayoutParams l_btnQuestions = _btnQuestions.LayoutParameters;
						qheight = qheight - (int)(5 * dp);
						// Null checks cover buttons that were never added to the container and so
						// have no layout parameters.
						if (l_btnQuestions != null)
						{
							l_btnQuestions.Height = qheight > 0 ? qheight : 0;
							l_btnQuestions.Width = l_btnQuestions.Height;
							_btnQuestions.LayoutParameters = l_btnQuestions;
						}

						ViewGroup.LayoutParams l_btnMain = _btnListen.LayoutParameters;
						rheight = rheight - (int)(5 * dp);
						if (l_btnMain != null)
						{
							l_btnMain.Height = rheight > 0 ? rheight : 0;
							l_btnMain.Width = l_btnMain.Height;

							if (((LinearLayout.LayoutParams)l_btnMain).BottomMargin > 0)
								((LinearLayout.LayoutParams)l_btnMain).BottomMargin = ((LinearLayout.LayoutParams)l_btnMain).BottomMargin - 1;

							_btnListen.LayoutParameters = l_btnMain;
						}
					}


					// Ends when the growing button reaches the container's measured height.
					// Example: start 90 px, 5 dp = 15 px, container 300 px; the 14th tick reaches
					// 300. The view then changes to Play for a recorded page, or to the empty
					// recording view (always in feedback mode).
					if (_l.Height >= llheight)
					{
						bstop = true;
						_RTAnim3.Stop();
						if (IsFeedback)
						{
							ShowRecordingView(RecordingViewType.None, IsVideo);
						}
						else
						{
							ShowRecordingView(BV.IsPageRecorded() ? RecordingViewType.Play : RecordingViewType.None, IsVideo);
						}

						_isAnimation = false;
					}

				});
				_RTAnim3.Start();


			};

		}

		/// <summary>
		/// Cancels a running countdown first and leaves feedback mode. It then either opens the
		/// questions through BV or, when questions are disabled on a child-owned book, explains
		/// why. Adults get no dialog in the disabled case.
		/// </summary>
		public void QuestionClick()
		{
			if (_isAnimation)
				CancelStartRecording();

			if (BV != null)
				BV.IsFeedBack = false;

			if (IsQuestionsEnabled && BV != null)
			{
				BV.BtnQuestions_TouchUpInside(null, null);
			}
			else
			{
				if (BookView._bookOwner.UserEnumType == UserType.Child)
				{
					var intent = new Intent(Context, typeof(ConfirmChildDlg));
					intent.PutExtra(ConfirmChildDlg.PARAM_IMAGE, "4");
					intent.PutExtra(ConfirmChildDlg.PARAM_IMAGE_BG, "4");
					intent.PutExtra(ConfirmChildDlg.PARAM_TITLE, BaseViewModel.LocalizedString("bookVM_activateTestsWarningTitle"));
					intent.PutExtra(ConfirmChildDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("bookVM_activateTestsWarning"));
					intent.PutExtra(ConfirmChildDlg.PARAM_ADDITIONAL_REVERTBTNS, true);
					intent.PutExtra(ConfirmChildDlg.PARAM_OK_HIDDEN, true);
					intent.PutExtra(ConfirmChildDlg.PARAM_CANCEL, BaseViewModel.LocalizedString("baseVM_OKAlert")); // ok
					intent.PutExtra(ConfirmChildDlg.PARAM_OK,BaseViewModel.LocalizedString("baseVM_cancelalert")); // cancel

					intent.PutExtra(ConfirmChildDlg.PARAM_BOOKLANGUAGE, BV._booklanguage.ToString());
					// The dialog's progress ticks come from the owner's progress entry for the
					// current book. Test books report listening and reading as done regardless of
					// that entry.
					var _bookProgress = ((Model.BelveDexUser)BookView._bookOwner).BooksProgress[BaseViewModel.CurrentBookVM.ID];
					intent.PutExtra(ConfirmChildDlg.PARAM_isListenDone, BV.IsTestBook() || _bookProgress.IsBookListened);
					intent.PutExtra(ConfirmChildDlg.PARAM_isReadDone, BV.IsTestBook() || _bookProgress.IsBookRead);
					intent.PutExtra(ConfirmChildDlg.PARAM_isRecDone, _bookProgress.IsBookRecorded);
					intent.PutExtra(ConfirmChildDlg.PARAM_isTestBook, BV.IsTestBook());
					Context.StartActivity(intent);
				}
			}
		}


		#endregion

		#region Listen Views

		/// <summary>
		/// Guards against a nested rebuild: if this method is re-entered while it is still
		/// building, the inner call returns at once.
		/// </summary>
		private bool _redrawInProgress;
		/// <summary>
		/// Shows either a pause button (playing) or a play button (not playing), plus a hidden
		/// listen-off button. All three cancel audio through BV and return to the base view.
		/// </summary>
		public void ShowListenView(bool isPlaing = true, bool isPlaingEnable = true)
		{
			if (_redrawInProgress)
				return;
			_redrawInProgress = true;
			StopTiming(true);

			CurrentView = CurrentViewType.Listen;
			IsPlayingEnable = isPlaingEnable;
			IsPlaying = isPlaing;
			this.RemoveAllViews();

			IsMediaFileInited = false;

			LinearLayout ll = new LinearLayout(Context)
			{
				Orientation = Orientation.Vertical,
			};
			ll.SetPadding(_outselbtn, _outselbtn, _outselbtn, _outselbtn);
			ll.SetClipToPadding(false);

			GradientDrawable gdBg = new GradientDrawable();
			var bgColor = _toolbarBG;
			gdBg.SetColor(bgColor);
			gdBg.SetCornerRadius(((_width) + _outselbtn * 2) / 2);
			gdBg.SetStroke(_outselbtn * 4, Color.Transparent);
			ll.Background = gdBg;

			_btnListenOff = new LinearLayout(Context);
			GradientDrawable grdListenoff = new GradientDrawable();
			grdListenoff.SetColor(bgColor);
			grdListenoff.SetCornerRadius(_width / 2);
			grdListenoff.SetStroke(_outselbtn, bgColor);
			_btnListenOff.Background = grdListenoff;

			ImageView ivListenOff = new ImageView(Context);
			ivListenOff.SetScaleType(ImageView.ScaleType.FitStart);
			ivListenOff.SetAdjustViewBounds(true);
			ivListenOff.SetImageResource(IsFeedback ? Resource.Drawable.quani_bluetoolbar_speaker1off_b : Resource.Drawable.quani_bottomtoolbar_speaker1found_on_off_child_nm);
			ivListenOff.SetPadding(_outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding);


			_btnListenOff.AddView(ivListenOff, new LinearLayout.LayoutParams(LP.WW)
			{
				Gravity = GravityFlags.CenterVertical,
				Height = _width - (_outselbtn * 2),
				Width = _width - (_outselbtn * 2)
			});

			_btnListenOff.Visibility = ViewStates.Gone;


			_btnPause = new LinearLayout(Context);
			_btnPause.SetPadding(_outselbtn, _outselbtn, _outselbtn, _outselbtn);
			GradientDrawable grdMain1 = new GradientDrawable();
			grdMain1.SetColor(_btnBg);
			grdMain1.SetCornerRadius((_width) / 2);
			grdMain1.SetStroke(_outselbtn, _btnBg);
			_btnPause.Background = grdMain1;
			ImageView iv2 = new ImageView(Context);
			iv2.SetScaleType(ImageView.ScaleType.FitStart);
			iv2.SetAdjustViewBounds(true);
			iv2.SetImageResource(Resource.Drawable.quani_bottomtoolbar_replayas1found_on_outd_child_nm);
			iv2.SetPadding(_outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding);
			iv2.SetColorFilter(bgColor);
			_btnPause.AddView(iv2, new LinearLayout.LayoutParams(LP.WW)
			{
				Gravity = GravityFlags.CenterVertical,
				Height = _width - (_outselbtn * 2),
				Width = _width - (_outselbtn * 2)
			});

			_btnPause.Elevation = _outselbtn;


			_btnPlay = new LinearLayout(Context);
			_btnPlay.SetPadding(_outselbtn, _outselbtn, _outselbtn, _outselbtn);
			GradientDrawable grdMain2 = new GradientDrawable();
			// A disabled play button is greyed by blending the toolbar colour 30 percent toward
			// black; its icon is faded to alpha 100.
			grdMain2.SetColor(isPlaingEnable ? _activeBtn : _toolbarBG.Lerp(Color.Black, 0.3f));
			grdMain2.SetCornerRadius((_width) / 2);
			grdMain2.SetStroke(_outselbtn, isPlaingEnable ? _activeBtn : _toolbarBG.Lerp(Color.Black, 0.3f));
			_btnPlay.Background = grdMain2;

			ImageView iv = new ImageView(Context);
			iv.SetScaleType(ImageView.ScaleType.FitStart);
			iv.SetAdjustViewBounds(true);
			iv.SetImageResource(Resource.Drawable.quani_bottomtoolbar_replayas1found_on_on_child_nm);
			iv.SetPadding(_outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding);
			if (!isPlaingEnable)
				iv.SetAlpha(100);
			_btnPlay.AddView(iv, new LinearLayout.LayoutParams(LP.WW)
			{
				Gravity = GravityFlags.CenterVertical,
				Height = _width - (_outselbtn * 2),
				Width = _width - (_outselbtn * 2)
			});

			_btnPlay.Elevation = _outselbtn;
			_btnPlay.Enabled = isPlaingEnable;

			ll.AddView(_btnListenOff,
				new LinearLayout.LayoutParams(LP.WW)
				{
					Gravity = GravityFlags.Center,
					BottomMargin = _outselbtn
				});

			if (isPlaing)
				ll.AddView(_btnPause,
					new LinearLayout.LayoutParams(LP.WW)
					{
						Gravity = GravityFlags.Center
					});
			else
				ll.AddView(_btnPlay,
				new LinearLayout.LayoutParams(LP.WW)
				{
					Gravity = GravityFlags.Center
				});

			RelativeLayout.LayoutParams lp = new RelativeLayout.LayoutParams(LP.WW);
			lp.AddRule(LayoutRules.CenterInParent);
			this.AddView(ll, lp);

			BV.SetTestPageVisibility();

			_btnPause.Click += (s, e) =>
			{
				BV.BtnCancelAudio_TouchUpInside(null, null);
				ShowMainView(IsQuestionsEnabled);
			};

			_btnPlay.Click += (s, e) =>
			{
				BV.BtnCancelAudio_TouchUpInside(null, null);
				ShowMainView(IsQuestionsEnabled);
			};

			_btnListenOff.Click += (s, e) =>
			{
				BV.BtnCancelAudio_TouchUpInside(null, null);
				ShowMainView(IsQuestionsEnabled);
			};

			_redrawInProgress = false;
		}
		#endregion

		#region Record Views

		/// <summary>
		/// Builds every possible widget on each call, then adds only the ones that recording state
		/// rt needs. The button fields are replaced, so the previous view's buttons are no longer
		/// reachable.
		/// </summary>
		public void ShowRecordingView(RecordingViewType rt, bool isVideo = false, bool afterComplette = false)
		{
			if (BookView.BookVM != null)
			{
				// Any recording view puts the book state in Taskbar. The owner of a non-test book
				// also has the task hidden.
				BookView.BookVM.CurrentState = VM.BookViewModel.BookState.Taskbar; // belveDex.Localized Instructions load tone helper
				if (BV != null && !BV.IsTestBook() && BaseViewModel.CurrentUser.ID == BookView._bookOwner.ID)
				{
					BV.SetTaskVisibility(false);
				}
			}

			// In feedback mode, on the page the AI results point to, a Play request is turned into
			// the empty record view.
			if (rt == RecordingViewType.Play && BookView.BookVM != null && BV != null && BV.IsFeedBack && BV._aiResultsViewModel != null && BV._aiResultsViewModel.GetPageInxForFeedback() == BookView.BookVM.CurrentPageIndex)
			{
				rt = RecordingViewType.None;
			}

			CurrentView = CurrentViewType.Record;
			CurrentRecordingView = rt;

			IsVideo = isVideo;

			this.RemoveAllViews();

			_lastClickCount = 0;

			LinearLayout ll = new LinearLayout(Context)
				{
					Orientation = IsHorisontal ? Orientation.Horizontal : Orientation.Vertical,
				};
			ll.SetPadding(_outselbtn, _outselbtn, _outselbtn, _outselbtn);
			ll.SetClipToPadding(false);

			GradientDrawable gdBg = new GradientDrawable();
			var bgColor = _toolbarBG;
			gdBg.SetColor(bgColor);
			gdBg.SetCornerRadius(((_width) + _outselbtn*2) / 2);
			gdBg.SetStroke(_outselbtn * 4, Color.Transparent);
			ll.Background = gdBg;

			_btnRecordOff = new LinearLayout(Context);
			GradientDrawable grdListenoff = new GradientDrawable();
			grdListenoff.SetColor(bgColor);
			grdListenoff.SetCornerRadius(_width / 2);
			grdListenoff.SetStroke(_outselbtn, bgColor);
			_btnRecordOff.Background = grdListenoff;

			ImageView ivListenOff = new ImageView(Context);
			ivListenOff.SetScaleType(ImageView.ScaleType.FitStart);
			ivListenOff.SetAdjustViewBounds(true);
			ivListenOff.SetImageResource(IsFeedback ? Resource.Drawable.quani_bluetoolbar_speaker1off_b : Resource.Drawable.quani_bottomtoolbar_speaker1found_on_off_child_nm);
			ivListenOff.SetPadding(_outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding);

			_btnRecordOff.AddView(ivListenOff, new LinearLayout.LayoutParams(LP.WW)
			{
				Gravity = GravityFlags.CenterVertical,
				Height = _width - (_outselbtn * 2),
				Width = _width - (_outselbtn * 2)
			});

			// The back button is hidden for test books and for non-owners outside feedback mode.
			if ((!IsFeedback && BV!=null && BookView._bookOwner.ID != BaseViewModel.CurrentUser.ID) || BV.IsTestBook())
			{
				_btnRecordOff.Visibility = ViewStates.Gone;
			}

			_btnRecord = new LinearLayout(Context);
			if (!IsHorisontal)
				_btnRecord.SetPadding(_outselbtn, _outselbtn, _outselbtn, _outselbtn);

			GradientDrawable grdMain1 = new GradientDrawable();
			grdMain1.SetColor(_activeBtn);
			grdMain1.SetCornerRadius((_width) / 2);
			grdMain1.SetStroke(_outselbtn, _activeBtn);
			_btnRecord.Background = (grdMain1);

			ImageView iv2 = new ImageView(Context);
			iv2.SetScaleType(ImageView.ScaleType.FitStart);
			iv2.SetAdjustViewBounds(true);
			iv2.SetImageResource(Resource.Drawable.quani_bottomtoolbar_stopas1after_on_on_child_nm);
			iv2.SetPadding(_outselbtn+_imgPadding, _outselbtn+_imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding);

			_btnRecord.AddView(iv2, new LinearLayout.LayoutParams(LP.WW)
			{
				Gravity = GravityFlags.CenterVertical,
				Height = _width - (_outselbtn * 2),
				Width = _width - (_outselbtn * 2)
			});

			_btnRecord.Elevation = _outselbtn;

			// The warning ring layer is rotated by -90 degrees, so its level-driven sweep starts
			// at the top instead of the right.
			_rlRecordWarningProgress = new LinearLayout(Context);
			_rlRecordWarningProgress.Elevation = _outselbtn+0.1f;
			_rlRecordWarningProgress.Rotation = -90;

			RelativeLayout rlRecord = new RelativeLayout(Context);
			GradientDrawable grdRecord = new GradientDrawable();
			grdRecord.SetColor(_btnBg);
			grdRecord.SetCornerRadius((_width) / 2);
			grdRecord.SetStroke(_outselbtn, _activeBtn);
			rlRecord.Background = (grdRecord);
			rlRecord.Elevation = _outselbtn;

			_btnStop = new LinearLayout(Context);
			_btnStop.OutlineProvider = null;
			if (!IsHorisontal)
				_btnStop.SetPadding(_outselbtn, _outselbtn, _outselbtn, _outselbtn);
			GradientDrawable grdStop = new GradientDrawable();
			grdStop.SetColor(_btnBg);
			grdStop.SetCornerRadius((_width) / 2);
			grdStop.SetStroke(_outselbtn, _btnBg);
			_btnStop.Background = (grdStop);
			ImageView ivStop = new ImageView(Context);
			ivStop.SetScaleType(ImageView.ScaleType.FitStart);
			ivStop.SetAdjustViewBounds(true);
			ivStop.SetImageResource(Resource.Drawable.quani_bottomtoolbar_nextas1a_nm);
			ivStop.SetPadding(_outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding);
			ivStop.SetColorFilter(_activeBtn);
			_btnStop.AddView(ivStop, new LinearLayout.LayoutParams(LP.WW)
			{
				Gravity = GravityFlags.CenterVertical,
				Height = _width - (_outselbtn * 2),
				Width = _width - (_outselbtn * 2),
			});

			_btnStop.Elevation = _outselbtn;
			rlRecord.AddView(_btnStop);
			RelativeLayout.LayoutParams lp_rlPlayProgress = new RelativeLayout.LayoutParams(IsHorisontal ? _width - (_outselbtn * 2) : _width, IsHorisontal ? _width - (_outselbtn * 2) : _width);
			lp_rlPlayProgress.AddRule(LayoutRules.CenterInParent);
			rlRecord.AddView(_rlRecordWarningProgress, lp_rlPlayProgress);

			// A full white ring (level 10000 of 10000) sits 0.2 above the base elevation. The
			// progress layer sits 0.1 above, and the button below.
			GradientDrawable gdb = new GradientDrawable();
			gdb.SetColor(_btnBg);
			gdb.SetShape(ShapeType.Ring);
			gdb.SetUseLevel(true);
			gdb.SetLevel(10000);
			gdb.SetGradientType(GradientType.SweepGradient);
			RelativeLayout btnCancelProgress = new RelativeLayout(Context);
			btnCancelProgress.Background = gdb;
			btnCancelProgress.Elevation = _outselbtn+0.2f;
			btnCancelProgress.OutlineProvider = null;
			RelativeLayout.LayoutParams lp_cancelBG = new RelativeLayout.LayoutParams(IsHorisontal ? _width - _outselbtn*3: _width-_outselbtn, IsHorisontal ? _width - _outselbtn * 3 : _width - _outselbtn);
			lp_cancelBG.AddRule(LayoutRules.CenterInParent);
			rlRecord.AddView(btnCancelProgress, lp_cancelBG);

			RelativeLayout rlPlay = new RelativeLayout(Context);
			GradientDrawable grdPlayBg = new GradientDrawable();
			grdPlayBg.SetColor(_activeBtn);
			grdPlayBg.SetCornerRadius((_width) / 2);
			grdPlayBg.SetStroke(_outselbtn, _activeBtn);
			rlPlay.Background = (grdPlayBg);
			rlPlay.Elevation = _outselbtn;

			_rlPlayProgress = new LinearLayout(Context);
			_rlPlayProgress.OutlineProvider = null;
			_rlPlayProgress.Elevation = _outselbtn+0.1f;
			_rlPlayProgress.Rotation = -90;

			_btnPlay = new LinearLayout(Context) { };
			_btnPlay.OutlineProvider = null;
			if (!IsHorisontal)
				_btnPlay.SetPadding(_outselbtn, _outselbtn, _outselbtn, _outselbtn);

			GradientDrawable grdPlay = new GradientDrawable();
			grdPlay.SetColor(_activeBtn);
			grdPlay.SetCornerRadius((_width) / 2);
			grdPlay.SetStroke(_outselbtn, _activeBtn);
			_btnPlay.Background = (grdPlay);

			ImageView ivPlay = new ImageView(Context);
			ivPlay.SetScaleType(ImageView.ScaleType.FitStart);
			ivPlay.SetAdjustViewBounds(true);
			ivPlay.SetImageResource(Resource.Drawable.quani_bottomtoolbar_replayas1found_on_on_child_nm);
			ivPlay.SetPadding(_outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding);

			_btnPlay.AddView(ivPlay, new LinearLayout.LayoutParams(LP.WW)
			{
				Gravity = GravityFlags.CenterVertical,
				Height = _width - (_outselbtn * 2),
				Width = _width - (_outselbtn * 2)
			});

			_btnPlay.Elevation = _outselbtn;

			rlPlay.AddView(_btnPlay);



			RelativeLayout.LayoutParams lp_rlPlayProgress2 = new RelativeLayout.LayoutParams(IsHorisontal ? _width - (_outselbtn * 2) : _width, IsHorisontal ? _width - (_outselbtn * 2) : _width);
			lp_rlPlayProgress2.AddRule(LayoutRules.CenterInParent);
			rlPlay.AddView(_rlPlayProgress, lp_rlPlayProgress2);

			GradientDrawable gdb2 = new GradientDrawable();
			gdb2.SetColor(_activeBtn);
			gdb2.SetShape(ShapeType.Ring);
			gdb2.SetUseLevel(true);
			gdb2.SetLevel(10000);
			gdb2.SetGradientType(GradientType.SweepGradient);

			_rlFPlay = new RelativeLayout(Context);
			_rlFPlay.Background = gdb2;
			_rlFPlay.Elevation = _outselbtn + 0.2f;
			_rlFPlay.OutlineProvider = null;
			RelativeLayout.LayoutParams lp_cancelBG2 = new RelativeLayout.LayoutParams(IsHorisontal ? _width - _outselbtn * 3 : _width, IsHorisontal ? _width - _outselbtn * 3 : _width);
			lp_cancelBG2.AddRule(LayoutRules.CenterInParent);
			rlPlay.AddView(_rlFPlay, lp_cancelBG2);

			_rlPauseProgress = new LinearLayout(Context) { };
			_rlPauseProgress.Elevation = _outselbtn+0.1f;
			_rlPauseProgress.Rotation = -90;

			RelativeLayout rlPause = new RelativeLayout(Context);
			GradientDrawable grdRecord2 = new GradientDrawable();
			grdRecord2.SetColor(_btnBg);
			grdRecord2.SetCornerRadius((_width) / 2);
			grdRecord2.SetStroke(_outselbtn, _activeBtn);
			rlPause.Background = (grdRecord2);
			rlPause.Elevation = _outselbtn;

			_btnPause = new LinearLayout(Context) { };
			_btnPause.OutlineProvider = null;
			if(!IsHorisontal)
			_btnPause.SetPadding(_outselbtn, _outselbtn, _outselbtn, _outselbtn);

			GradientDrawable grdPause = new GradientDrawable();
			grdPause.SetColor(_btnBg);
			grdPause.SetCornerRadius((_width) / 2);
			grdPause.SetStroke(_outselbtn, _btnBg);
			_btnPause.Background = (grdPause);

			ImageView ivPause = new ImageView(Context);
			ivPause.SetScaleType(ImageView.ScaleType.FitStart);
			ivPause.SetAdjustViewBounds(true);
			ivPause.SetImageResource(Resource.Drawable.quani_bottomtoolbar_replayas1found_on_outd_child_nm);
			ivPause.SetPadding(_outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding);
			ivPause.SetColorFilter(bgColor);
			_btnPause.AddView(ivPause, new LinearLayout.LayoutParams(LP.WW)
			{
				Gravity = GravityFlags.CenterVertical,
				Height = _width - (_outselbtn * 2),
				Width = _width - (_outselbtn * 2)
			});

			_btnPause.Elevation = _outselbtn;

			rlPause.AddView(_btnPause);

			RelativeLayout.LayoutParams lp_rlPauseProgress = new RelativeLayout.LayoutParams(IsHorisontal ? _width - (_outselbtn * 2) : _width, IsHorisontal ? _width - (_outselbtn * 2) : _width);
			lp_rlPauseProgress.AddRule(LayoutRules.CenterInParent);
			rlPause.AddView(_rlPauseProgress, lp_rlPauseProgress);
			GradientDrawable gdbp = new GradientDrawable();
			gdbp.SetColor(_btnBg);
			gdbp.SetShape(ShapeType.Ring);
			gdbp.SetUseLevel(true);
			gdbp.SetLevel(10000);
			gdbp.SetGradientType(GradientType.SweepGradient);

			RelativeLayout btnCancelProgressP = new RelativeLayout(Context);
			btnCancelProgressP.OutlineProvider = null;
			btnCancelProgressP.Background = gdbp;
			btnCancelProgressP.Elevation = _outselbtn+0.2f;
			RelativeLayout.LayoutParams lp_cancelBG3 = new RelativeLayout.LayoutParams(IsHorisontal ? _width - _outselbtn*3 : _width, IsHorisontal ?  _width - _outselbtn * 3 : _width);
			lp_cancelBG3.AddRule(LayoutRules.CenterInParent);
			rlPause.AddView(btnCancelProgressP, lp_cancelBG3);

			// Starts from the current _ts, so a rebuild in the middle of recording or playback
			// keeps the shown time.
			_tvTime = new TextView(Context);
			_tvTime.Typeface = Typeface.CreateFromAsset(Context.Assets, Settings.InstructionsFont);
			_tvTime.SetTextColor(_btnBg);
			_tvTime.SetTextSize(ComplexUnitType.Px, (float)(IsHorisontal ? _width / 3 : _width / 4));
			_tvTime.Text = "" + _ts.Minutes + ":" + _ts.Seconds.ToString("00");
			_tvTime.Gravity = GravityFlags.Center;

			// Paints the Play or Pause ring of the new view straight away from the current clock
			// value.
			SetTimeProgress((int)_ts.TotalMilliseconds);

			_btnRecordType = new LinearLayout(Context)
			{
			};
			GradientDrawable grdSpeaker = new GradientDrawable();
			// During recording, the audio/video switch is faded and disabled.
			grdSpeaker.SetColor((CurrentRecordingView == RecordingViewType.Recording) ? _btnBg.SetAlpha(50) : _btnBg);
			grdSpeaker.SetCornerRadius(_width / 2);
			grdSpeaker.SetStroke(_outselbtn, bgColor);
			_btnRecordType.Background = grdSpeaker;

			ImageView iv6 = new ImageView(Context);
			// When video is not allowed, the local isVideo is forced to false. This changes the
			// icon below and every handler that captures isVideo.
			if (!IsVideoAllow)
			{
				isVideo = false;
				iv6.SetAlpha(100);
				_btnRecordType.Enabled = false;
			}
			iv6.SetScaleType(ImageView.ScaleType.FitStart);
			iv6.SetAdjustViewBounds(true);
			iv6.SetColorFilter(bgColor);
			if (isVideo)
				iv6.SetImageResource(Resource.Drawable.quani_translator_splash5_on);
			else
				iv6.SetImageResource(Resource.Drawable.quani_bottomtoolbar_audiooffvpack_a_off_child_nm);
			iv6.SetPadding(_outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding);
			_btnRecordType.AddView(iv6, new LinearLayout.LayoutParams(LP.WW)
			{
				Gravity = GravityFlags.CenterVertical,
				Height = _width - (_outselbtn * 2),
				Width = _width - (_outselbtn * 2)
			});
			if (CurrentRecordingView == RecordingViewType.Recording)
			{
				iv6.SetAlpha(100);
				_btnRecordType.Enabled = false;
			}

			_btnDelete = new LinearLayout(Context)
			{
			};
			GradientDrawable grdBin = new GradientDrawable();
			grdBin.SetColor(_btnBg);
			grdBin.SetCornerRadius(_width / 2);
			grdBin.SetStroke(_outselbtn, bgColor);
			_btnDelete.Background = grdBin;
			ImageView iv7 = new ImageView(Context);
			iv7.SetScaleType(ImageView.ScaleType.FitStart);
			iv7.SetAdjustViewBounds(true);
			iv7.SetImageResource(Resource.Drawable.quani_bottomtoolbar_delete_off_child_nm);
			iv7.SetColorFilter(bgColor);
			iv7.SetPadding(_outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding);
			_btnDelete.AddView(iv7, new LinearLayout.LayoutParams(LP.WW)
			{
				Gravity = GravityFlags.CenterVertical,
				Height = _width - (_outselbtn * 2),
				Width = _width - (_outselbtn * 2)
			});

			// Empty state: the clock and seek are reset. Horizontal shows the time and a record
			// button. Vertical shows back, record, and either the type switch or, for test books,
			// a thin spacer.
			if (rt == RecordingViewType.None)
			{
				StopTiming(true);
				if (IsHorisontal)
				{
					ll.AddView(_tvTime,
						new LinearLayout.LayoutParams(LP.WW)
						{
							Gravity = GravityFlags.Center,
							Width = _width*3,
							RightMargin = _outselbtn,
							LeftMargin = _outselbtn*2,
						});

					ll.AddView(_btnRecord,
													new LinearLayout.LayoutParams(LP.WW)
													{
														Gravity = GravityFlags.Center,
														RightMargin = _outselbtn,
													});

				}
				else
				{
					ll.AddView(_btnRecordOff,
						new LinearLayout.LayoutParams(LP.WW)
						{
							Gravity = GravityFlags.Center,
							BottomMargin = _outselbtn
						});
					ll.AddView(_btnRecord,
													new LinearLayout.LayoutParams(LP.WW)
													{
														Gravity = GravityFlags.Center,
														BottomMargin = _outselbtn,
													});

					if (!BV.IsTestBook())
						ll.AddView(_btnRecordType,
						new LinearLayout.LayoutParams(LP.WW)
						{
							Gravity = GravityFlags.Center,
						});
					else
						ll.AddView(new LinearLayout(Context),
						new LinearLayout.LayoutParams(1, _width/2+_outselbtn*3)
						{
							Gravity = GravityFlags.Center,
						});
				}
			}

			if (rt == RecordingViewType.Pause)
			{
				if (IsHorisontal)
				{
					ll.AddView(_tvTime,
						new LinearLayout.LayoutParams(LP.WW)
						{
							Gravity = GravityFlags.Center,
							Width = _width*3,
							RightMargin = _outselbtn,
							LeftMargin = _outselbtn * 2,
						});
					ll.AddView(rlPause,
						new LinearLayout.LayoutParams(LP.WW)
						{
							Gravity = GravityFlags.Center,
							RightMargin = _outselbtn
						});
				}
				else
				{
					ll.AddView(_btnRecordOff,
						new LinearLayout.LayoutParams(LP.WW)
						{
							Gravity = GravityFlags.Center,
							BottomMargin = _outselbtn
						});
					ll.AddView(rlPause,
						new LinearLayout.LayoutParams(LP.WW)
						{
							Gravity = GravityFlags.Center,
							BottomMargin = _outselbtn
						});
					ll.AddView(_tvTime,
					 new LinearLayout.LayoutParams(LP.WW)
					 {
						 Gravity = GravityFlags.Center,
						 BottomMargin = _outselbtn
					 });

					ll.AddView(_btnDelete,
						new LinearLayout.LayoutParams(LP.WW)
						{
							Gravity = GravityFlags.Center,
						});
				}

			}

			if (rt == RecordingViewType.Play)
			{
				// With afterComplette the clock and seek go back to 0. Otherwise the current _ts
				// is kept and written back to the player.
				StopTiming(afterComplette ? true : false);
				if (IsHorisontal)
				{
					ll.AddView(_tvTime,
						new LinearLayout.LayoutParams(LP.WW)
						{
							Gravity = GravityFlags.Center,
							Width = _width*3,
							RightMargin = _outselbtn,
							LeftMargin = _outselbtn * 2,
						});
					ll.AddView(rlPlay,
						new LinearLayout.LayoutParams(LP.WW)
						{
							Gravity = GravityFlags.Center,
							RightMargin = _outselbtn
						});
				}
				else
				{
					ll.AddView(_btnRecordOff,
						new LinearLayout.LayoutParams(LP.WW)
						{
							Gravity = GravityFlags.Center,
							BottomMargin = _outselbtn
						});
					ll.AddView(rlPlay,
						new LinearLayout.LayoutParams(LP.WW)
						{
							Gravity = GravityFlags.Center,
							BottomMargin = _outselbtn
						});
					ll.AddView(_tvTime,
					   new LinearLayout.LayoutParams(LP.WW)
					   {
						   Gravity = GravityFlags.Center,
						   BottomMargin = _outselbtn
					   });

					ll.AddView(_btnDelete,
						new LinearLayout.LayoutParams(LP.WW)
						{
							Gravity = GravityFlags.Center,
						});
				}

			}

			if (rt == RecordingViewType.Recording)
			{
				if (IsHorisontal)
				{
					ll.AddView(_tvTime,
						new LinearLayout.LayoutParams(LP.WW)
						{
							Gravity = GravityFlags.Center,
							Width = _width * 3,
							RightMargin = _outselbtn,
							LeftMargin = _outselbtn * 2,
						});
					ll.AddView(rlRecord,
									new LinearLayout.LayoutParams(LP.WW)
									{
										Gravity = GravityFlags.Center,
										RightMargin = _outselbtn,
									});
				}
				else
				{
					ll.AddView(_btnRecordOff,
						new LinearLayout.LayoutParams(LP.WW)
						{
							Gravity = GravityFlags.Center,
							BottomMargin = _outselbtn
						});
					ll.AddView(rlRecord,
							new LinearLayout.LayoutParams(LP.WW)
							{
								Gravity = GravityFlags.Center,
								BottomMargin = _outselbtn,
							});
					ll.AddView(_tvTime,
									new LinearLayout.LayoutParams(LP.WW)
									{
										Gravity = GravityFlags.Center,
										BottomMargin = _outselbtn
									});


					if (!BV.IsTestBook())
						ll.AddView(_btnRecordType,
						new LinearLayout.LayoutParams(LP.WW)
						{
							Gravity = GravityFlags.Center,
						});
					else
						ll.AddView(new LinearLayout(Context),
						new LinearLayout.LayoutParams(1, _outselbtn * 2)
						{
							Gravity = GravityFlags.Center,
						});


				}

				// Makes the stop icon blink: a 310 ms fade that reverses and repeats without end
				// while recording.
				AlphaAnimation iv6Anim = new AlphaAnimation(1.0f, 0.0f);
				iv6Anim.Duration = 310;
				iv6Anim.RepeatCount = -1; // loop
				iv6Anim.RepeatMode = RepeatMode.Reverse;
				ivStop.StartAnimation(iv6Anim);
			}

			LinearLayout main = new LinearLayout(Context)
			{
				Orientation = IsHorisontal ? Orientation.Horizontal : Orientation.Vertical,
			};
			main.SetGravity(GravityFlags.Center);


			// In horizontal mode the row gets a fixed height. A "next" pill is added next to it,
			// and clicking the pill simulates a click on the stop button.
			if (IsHorisontal)
			{
				main.AddView(ll, new LinearLayout.LayoutParams(LP.WW)
				{
					Height = _width + (_outselbtn * 2)
				});
			}
			else
			{
				main.AddView(ll, LP.WW);
			}

			if (IsHorisontal)
			{
				LinearLayout tv = new LinearLayout(Context)
				{
					Orientation = Orientation.Horizontal
				};
				tv.SetPadding(_outselbtn, _outselbtn, _outselbtn, _outselbtn);
				tv.SetClipToPadding(false);

				GradientDrawable hbg = new GradientDrawable();
				hbg.SetColor(_activeBtn);
				hbg.SetCornerRadius(((_width) + _outselbtn * 2) / 2);
				hbg.SetStroke(_outselbtn * 4, Color.Transparent);
				tv.Background = hbg;

				TextView tvx = new TextView(Context);
				tvx.Typeface = Typeface.CreateFromAsset(Context.Assets, Settings.InstructionsFont);
				tvx.SetTextColor(_btnBg);
				tvx.SetTextSize(ComplexUnitType.Px, (float)(_width / 3));
				tvx.Text = BaseViewModel.LocalizedString("next"); 
				tvx.Gravity = GravityFlags.Center;

				tv.AddView(tvx,
					new LinearLayout.LayoutParams(LP.WW)
					{
						Gravity = GravityFlags.Center,
						Width = _width*3,
						RightMargin = 0,
						LeftMargin=_outselbtn*3,
					});

				ImageView ivx = new ImageView(Context);
				ivx.SetScaleType(ImageView.ScaleType.FitStart);
				ivx.SetAdjustViewBounds(true);
				ivx.SetImageResource(Resource.Drawable.quani_bottomtoolbar_joystick_a);
				ivx.SetColorFilter(Color.White);
				ivx.SetPadding(_outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding);
				tv.AddView(ivx, new LinearLayout.LayoutParams(LP.WW)
				{
					Gravity = GravityFlags.Center,
					RightMargin= _outselbtn
				});

				main.AddView(tv,
					new LinearLayout.LayoutParams(LP.WW)
					{
						Height= _width + (_outselbtn * 2),
						LeftMargin= _outselbtn*5
					});


				tv.Click += (s, e) =>
				{
					_btnStop.CallOnClick();
				};
			}

			// On AI non-MH test books, a results button is added when the best ASR result belongs
			// to the current page. It is visible only off the first page, for a viewer who is not
			// the owner.
			if (BV != null && !BV.IsMH() && BV.IsTestBook() && BV.IsAI() && BV._aiResultsViewModel != null && BV._aiResultsViewModel.BestAsrModel != null && BV._aiResultsViewModel.BestAsrModel.PageIndex == BookView.BookVM.CurrentPageIndex)
			{
				_btnTestResults = new LinearLayout(Context);

				if (BaseViewModel.CurrentBookVM != null && BaseViewModel.CurrentBookVM.CurrentPageIndex != 0 && BookView._bookOwner.ID != BaseViewModel.CurrentUser.ID)
				{
					_btnTestResults.Visibility = ViewStates.Visible;
				}
				else
				{
					_btnTestResults.Visibility = ViewStates.Gone;
				}

				bool isTestResultEnable = BookRecordingViewModel.Recordings.Any();

				var grdTestResults = new GradientDrawable();
				var resultsBtnColor = _activeBtn;
				if (!isTestResultEnable)
					resultsBtnColor = resultsBtnColor.SetAlpha(30);
				grdTestResults.SetColor(resultsBtnColor);
				grdTestResults.SetCornerRadius((_width) / 2);
				if (isTestResultEnable)
					grdTestResults.SetStroke(_outselbtn, resultsBtnColor);
				_btnTestResults.Background = grdTestResults;

				var ivTestResults = new ImageView(Context);
				ivTestResults.SetScaleType(ImageView.ScaleType.CenterInside);
				ivTestResults.SetAdjustViewBounds(true);
				ivTestResults.SetImageResource(Resource.Drawable.quani_bluetoolbar_activelistentest1_blue);
				ivTestResults.SetPadding(_outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding);
				if (!isTestResultEnable)
					ivTestResults.SetAlpha(100);

				_btnTestResults.AddView(ivTestResults, new LinearLayout.LayoutParams(LP.WW)
				{
					Gravity = GravityFlags.Top | GravityFlags.CenterHorizontal,
					Height = _width - (_outselbtn * 2),
					Width = _width - (_outselbtn * 2)
				});

				if (isTestResultEnable)
					_btnTestResults.Elevation = _outselbtn;

				_btnTestResults.Click += (s, e) =>
				{
					if (isTestResultEnable)
					{
						BV.IsFeedBack = false;
						BV.ShowAIResults();
					}
					else
					{
						if (BaseViewModel.CurrentUser.UserEnumType != UserType.Child && BookView._bookOwner.UserEnumType != UserType.Child)
						{
							var intent = new Intent(Context, typeof(ConfirmDlg));
							intent.PutExtra(ConfirmDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("testbookVM_OnlyChildrenAreTested"));
							intent.PutExtra(ConfirmDlg.PARAM_CANCEL, BaseViewModel.LocalizedString("baseVM_OKAlert"));
							intent.PutExtra(ConfirmDlg.PARAM_OK_HIDDEN, true);
							Context.StartActivity(intent);
						}
					}

				};

				main.AddView(_btnTestResults,
				new LinearLayout.LayoutParams(LP.WW)
				{
					TopMargin = (int)(10 * dp),
					BottomMargin = (int)(10 * dp),
				});
			}

			// A questions button is rebuilt for every state except Recording. For non-test books
			// it stays Gone unless the adult-viewing-child case sets it from IsQuestionsCompleted.
			if (BookView.BookVM != null && rt != RecordingViewType.Recording)
			{
				bool isQuestionsAccessible = (BV != null && BV.IsTestBook()) ? BookView.BookVM.IsQuestionsAccessible : false;
				var isQuestionEnable = BookView.BookVM.IsQuestionsAccessible;
				if (BookView._bookOwner.UserEnumType == UserType.Child
					&& BaseViewModel.CurrentUser.UserEnumType != UserType.Child
					&& (BaseViewModel.CurrentUser.ID != BookView._bookOwner.ID)
					&& BaseViewModel.CurrentBookVM != null)
				{
					if (BaseViewModel.CurrentBookVM != null)
						isQuestionsAccessible = BaseViewModel.CurrentBookVM.IsQuestionsCompleted;
					isQuestionEnable = BaseViewModel.CurrentBookVM.IsQuestionsCompleted;
					IsQuestionsEnabled = isQuestionEnable;
				}
				IsQuestionsEnabled = isQuestionEnable;

				_btnQuestions = new LinearLayout(Context);
				_btnQuestions.Visibility = isQuestionsAccessible ? ViewStates.Visible : ViewStates.Gone;

				GradientDrawable grdQuestions = new GradientDrawable();
				var ssColor = _activeBtn;
				if (!isQuestionEnable)
					ssColor = ssColor.SetAlpha(30);

				grdQuestions.SetColor(ssColor);
				grdQuestions.SetCornerRadius((_width) / 2);
				if(isQuestionEnable)
					grdQuestions.SetStroke(_outselbtn, ssColor);
				_btnQuestions.Background = grdQuestions;

				ImageView ivQuestions = new ImageView(Context);
				ivQuestions.SetScaleType(ImageView.ScaleType.CenterInside);
				ivQuestions.SetAdjustViewBounds(true);
				ivQuestions.SetImageResource(Resource.Drawable.quani_bottomtoolbar_activetests_on_nm);
				ivQuestions.SetPadding(_outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding);
				if (!isQuestionEnable)
					ivQuestions.SetAlpha(100);

				_btnQuestions.AddView(ivQuestions, new LinearLayout.LayoutParams(LP.WW)
				{
					Gravity = GravityFlags.Top | GravityFlags.CenterHorizontal,
					Height = _width - (_outselbtn * 2),
					Width = _width - (_outselbtn * 2)
				});

				if (isQuestionEnable)
					_btnQuestions.Elevation = _outselbtn;

				main.AddView(_btnQuestions,
					new LinearLayout.LayoutParams(LP.WW)
					{
						TopMargin = (int)(10 * dp),
						BottomMargin = (int)(10 * dp),
					});

				_btnQuestions.Click += (s, e) =>
				{
					QuestionClick();
				};
			}

			RelativeLayout.LayoutParams lp = new RelativeLayout.LayoutParams(LP.WW);
			lp.AddRule(LayoutRules.CenterInParent);
			this.AddView(main, lp);



			BV.SetTestPageVisibility();
			// Rebuilds the same state with the opposite isVideo value. A running countdown is
			// cancelled first.
			_btnRecordType.Click += (s, e) =>
			{
				if (_isAnimation)
					CancelStartRecording();

				ShowRecordingView(rt, !isVideo);
			};

			_btnRecordOff.Click += (s, e) =>
			{
				BackFromRecording(rt);
			};

			// A tap during the countdown cancels it. Otherwise the countdown splash starts only
			// when CheckPermissionFromDevice returns true. When that call asks for permissions, it
			// returns false and nothing more happens here.
			_btnRecord.Click += (s, e) =>
			{
				_lastClickCount = 0;
				if (_isAnimation)
				{
					CancelStartRecording();
					return;
				}

				var go = CheckPermissionFromDevice(BaseView.REQ_REC_PLAY);
				if (go)
				{
					ShowRecordingSplash(isVideo);
				}
			};

			_btnStop.Click += (s, e) =>
			{
				_lastClickCount = 0;
				StopRecording();
			};



			_btnPlay.Click += (s, e) => 
			{
				PlayRecord();
			};

			// In task mode nothing happens. For an adult viewing someone else's book, it turns on
			// play-to-the-end and posts the click runnable with a count of 1.
			_btnPlay.LongClick += (s, e) =>
			{
				if (BV.IsTaskMode())
					return;

				if (BV != null && BookView._bookOwner.ID != BaseViewModel.CurrentUser.ID && BaseViewModel.CurrentUser.UserEnumType != UserType.Child)
				{
					PlayRecordsToTheEnd = true;
					_lastClickCount = 1;
					_handlerTouch.PostDelayed(_RT, 500);
				}
			};

			// Handled starts as false so that click and long-click still fire. Dragging to seek
			// works only after PlayRecording has marked the media as ready.
			_btnPlay.Touch += (s, e) =>
			 {
				 e.Handled = false;
				 if (!IsMediaFileInited)
					 return;

				 if (e.Event.Action == MotionEventActions.Down)
				 {
					 _yForScroll = e.Event.GetY();
					 _currSeekPos = BV.GetSeekInMilisec(); // current
					 return;
				 }

				 if (e.Event.Action == MotionEventActions.Up)
				 {
					 // A vertical move of more than 3 dp counts as a drag: the Up event is
					 // consumed, so the button's own touch handling does not see it and no click
					 // follows.
					 if (Math.Abs(_yForScroll - e.Event.GetY()) > 3 * dp)
					 {
						 _lastClickCount = 0;
						 e.Handled = true;
					 }
					 _yForScroll = 0;
					 _currSeekPos = 0;
					 return;
				 }

				 if (e.Event.Action == MotionEventActions.Move)
				 {
					 // A drag of _width * 3 px covers the whole duration. Example: _width 90 gives
					 // 270 px; 60000 ms / 270 = 222 ms per px (integer division); dragging 45 px
					 // down adds 9990 ms.
					 var hit = _width * 3;
					 var maxSec = BV.GetDuration();
					 var touchY = e.Event.GetY();
					 var col = maxSec / hit;
					 var currSec = (int)_ts.TotalMilliseconds >= 0 ? (int)_ts.TotalMilliseconds : 0;
					 if (currSec > maxSec)
						 currSec = maxSec;

					 if (touchY > _yForScroll)
					 {
						 var mm = touchY - _yForScroll;
						 currSec = _currSeekPos + (int)((mm) * col);
					 }
					 else
						 if (touchY < _yForScroll)
					 {
						 var mm = _yForScroll - touchY;
						 currSec = _currSeekPos - (int)((mm) * col);
					 }

					 _ts = new TimeSpan(0, 0, 0, 0, currSec);
					 // Positions outside 0..duration still change _ts, but they do not reach the
					 // player, the label or the ring.
					 if (currSec >= 0 && currSec <= maxSec)
					 {
						 BV.SetSeekInMilisec(currSec);
						 _tvTime.Text = _ts.Minutes + ":" + _ts.Seconds.ToString("00");
						 SetTimeProgress(currSec);
					 }
				 }
			 };

			// Stops teacher playback and moves _ts to the player position. It then toggles
			// playback through BV and shows the Play state.
			_btnPause.Click += (s, e) =>
			{
				CancelTeacherPlaying();
				BV.RecordSwitch();
				ShowRecordingView(RecordingViewType.Play,isVideo);
			};


			// Test books never offer deleting a recording. The delete button is also hidden for
			// non-owners outside feedback mode.
			if (BV.IsTestBook())
			{
				if (rt == RecordingViewType.Pause || rt == RecordingViewType.Play)
				{
					_btnDelete.Visibility = ViewStates.Gone; // remove possibility to delete recordings for test books.
				}
			}

			if (!IsFeedback && BV != null && BookView._bookOwner.ID != BaseViewModel.CurrentUser.ID)
			{
				_btnDelete.Visibility = ViewStates.Gone;
			}

			// A third-width spacer takes the hidden delete button's place at the end of the row.
			if (_btnDelete.Visibility == ViewStates.Gone)
			{
				LinearLayout t1 = new LinearLayout(Context);
				ll.AddView(t1, _width / 3, _width / 3);
			}
			// Resets the clock and the seek, changes the record type through BV, then asks for
			// confirmation with request code 1.
			_btnDelete.Click += (s, e) =>
			{
				_lastClickCount = 0;
				StopTiming(true);
				BV.ChangeRecordType();
				var intent = new Intent(Context, typeof(ConfirmChildDlg));
				intent.PutExtra(ConfirmChildDlg.PARAM_IMAGE, "11");
				intent.PutExtra(ConfirmChildDlg.PARAM_IMAGE_BG, "11");
				intent.PutExtra(ConfirmChildDlg.PARAM_TITLE, BaseViewModel.LocalizedString("bookVM_areYouSure"));
				intent.PutExtra(ConfirmChildDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("bookVM_deleteRecord"));
				BV.StartActivityForResult(intent, 1);
			};

			// Applied at the end of the build, so a download or upload already in progress shows
			// at once on the new buttons.
			SetSync(BV.IsDownloadingCurrentPage(), BV.IsUploadingCurrentPage());

			_btnRecord.Post(() => // when ContentView is shown on main thread then only show permission request dialogs
			{
				// Skipped when a modal dialog is open, on the first page of a test book, when the
				// page is already recorded, and for assessments. The result is not used here.
				if(!BV._isShowModalDLG)
				{
					if (BV.IsTestBook() && BookView.BookVM != null && BookView.BookVM.CurrentPageIndex == 0)
					{

					}
					else
					{
						if (BookView.BookVM == null || !BV.IsPageRecorded())
						{
							if (!BV.IsAssessment())
							{
								var go = CheckPermissionFromDevice(BaseView.REQ_REC_UPDATE);
							}
						}
					}
				}
			});
		}

		/// <summary>
		/// Each tap adds one to _lastClickCount and schedules _RT 500 ms later; the runnable sees
		/// the total count at that time.
		/// </summary>
		public void PlayRecord()
		{
			_lastClickCount++;
			_handlerTouch.PostDelayed(_RT, 500);
		}

		/// <summary>
		/// Continues play-to-the-end mode: each call schedules one more click-count-1 run. Nothing
		/// happens once the mode is cleared.
		/// </summary>
		public void PlayForAutoPlay()
		{
			if (PlayRecordsToTheEnd)
			{
				_lastClickCount = 1;
				_handlerTouch.PostDelayed(_RT, 500);
			}

		}

		/// <summary>
		/// The order matters. StopTiming(false) first writes the last shown position to the player;
		/// then _ts is re-read from the player, rounded down.
		/// </summary>
		public void CancelTeacherPlaying()
		{
			PlayRecordsToTheEnd = false;
			_lastClickCount = 0;

			StopTiming(false);
			_ts =
			new TimeSpan(0, 0, 0, 0, (int)Math.Floor((float)BV.GetSeekInMilisec()));
		}

		public void SetSync(bool isRecordDownloading, bool isRecordUploading)
		{
			if (CurrentView == CurrentViewType.Base)
				return;

			if (_btnPlay != null)
			{
				// The play button's first child is its icon in every builder that creates
				// _btnPlay, so the cast matches.
				ImageView iv6 = (ImageView)((LinearLayout)_btnPlay).GetChildAt(0);

				// While the recording downloads, the play icon becomes a busy image at full
				// _width. Its ring parent turns transparent and both progress layers are hidden.
				if (isRecordDownloading)
				{
					iv6.LayoutParameters = new LinearLayout.LayoutParams(_width, _width);
					iv6.SetImageResource(Resource.Drawable.Start_Progress_busy);
					_btnPlay.LayoutParameters = new RelativeLayout.LayoutParams(_width, _width);
					_btnPlay.SetPadding(0, 0, 0, 0);
					iv6.SetPadding(0, 0, 0, 0);

					GradientDrawable grdRecord4 = new GradientDrawable();
					grdRecord4.SetColor(Color.White);
					grdRecord4.SetCornerRadius((_width) / 2);
					grdRecord4.SetStroke(Color.White, Color.White);
					_btnPlay.Background = (grdRecord4);

					GradientDrawable grdRecord5 = new GradientDrawable();
					grdRecord5.SetColor(Color.Transparent);
					grdRecord5.SetCornerRadius((_width) / 2);
					grdRecord5.SetStroke(_outselbtn, Color.Transparent);

					if (_btnPlay.Parent != null && _btnPlay.Parent is View)
					{  // play bgcolor
						((View)_btnPlay.Parent).Background = grdRecord5;
					}

					_rlPlayProgress.Visibility = ViewStates.Invisible;
					_rlFPlay.Visibility = ViewStates.Invisible;

				}
				else
				{
					iv6.LayoutParameters = new LinearLayout.LayoutParams(LP.WW)
					{
						Gravity = GravityFlags.CenterVertical,
						Height = _width - (_outselbtn * 2),
						Width = _width - (_outselbtn * 2)
					};
					iv6.SetImageResource(Resource.Drawable.quani_bottomtoolbar_replayas1found_on_on_child_nm);
					_btnPlay.LayoutParameters = new RelativeLayout.LayoutParams(LP.WW);
					if (!IsHorisontal)
						_btnPlay.SetPadding(_outselbtn, _outselbtn, _outselbtn, _outselbtn);
					iv6.SetPadding(_outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding);

					GradientDrawable grdRecord4 = new GradientDrawable();
					grdRecord4.SetColor(_activeBtn);
					grdRecord4.SetCornerRadius((_width) / 2);
					grdRecord4.SetStroke(_outselbtn, _activeBtn);
					_btnPlay.Background = grdRecord4;

					GradientDrawable grdRecord5 = new GradientDrawable();
					grdRecord5.SetColor(_activeBtn);
					grdRecord5.SetCornerRadius((_width) / 2);
					grdRecord5.SetStroke(_outselbtn, _activeBtn);

					if (_btnPlay.Parent != null && _btnPlay.Parent is View)
					{  // play bgcolor
						((View)_btnPlay.Parent).Background = grdRecord5;
					}

					if (_rlPlayProgress != null)
						_rlPlayProgress.Visibility = ViewStates.Visible;
					if (_rlFPlay != null)
						_rlFPlay.Visibility = ViewStates.Visible;
				}// else
				
				if (_btnDelete != null)
				{
					ImageView iv7 = (ImageView)((LinearLayout)_btnDelete).GetChildAt(0);
					// The delete button is dimmed and disabled while the page's recording uploads.
					if (isRecordUploading)
					{
						iv7.SetAlpha(100);
					}
					else
					{
						iv7.SetAlpha(255);
					}
					_btnDelete.Enabled = !isRecordUploading;
				} // _btnDelete

				_btnPlay.Enabled = !isRecordDownloading;
			}  // _btnPlay

		}
		/// <summary>
		/// The argument is a position in milliseconds. Level = percent * 100 out of 10000. Example:
		/// 15000 of 60000 ms is 25 percent, level 2500, a quarter ring. A zero duration gives an
		/// empty ring.
		/// </summary>
		public void SetTimeProgress(int currSeconds)
		{
			var ms = currSeconds;
			var maxSec = (BV != null) ? BV.GetDuration() : 0;

			var powerOff = (CurrentRecordingView == RecordingViewType.Pause);

			var procent = maxSec == 0 ? 0 : (ms * 100) / maxSec;


			GradientDrawable gdbp = new GradientDrawable();
			// The Pause ring is drawn in the toolbar colour and the Play ring in white. No other
			// state paints a ring.
			gdbp.SetColor(powerOff ? _toolbarBG : _btnBg);
			gdbp.SetShape(ShapeType.Ring);
			gdbp.SetUseLevel(true);
			gdbp.SetLevel((procent) * 100);
			gdbp.SetGradientType(GradientType.SweepGradient);

			if (CurrentRecordingView == RecordingViewType.Play)
			{
				if(_rlPlayProgress != null)
					_rlPlayProgress.Background = gdbp;
			}
			if (CurrentRecordingView == RecordingViewType.Pause)
			{
				if(_rlPauseProgress != null)
					_rlPauseProgress.Background = gdbp;
			}
		}

		/// <summary>
		/// The ring shrinks as the window passes: level = (100 - percent) * 100. Example: 5 of 15
		/// seconds is 33 percent, level 6700. At 100 percent, or more, recording stops and true is
		/// returned.
		/// </summary>
		public bool SetRecordWarningTimeProgress(int currSeconds)
		{
			bool isEnd = false;
			var ms = currSeconds;
			var maxSec = (BV != null) ? _LastWarningTimeSec : 0;

			var procent = maxSec == 0 ? 0 : (ms * 100) / maxSec;


			GradientDrawable gdbp = new GradientDrawable();
			gdbp.SetColor(_activeBtn);
			gdbp.SetShape(ShapeType.Ring);
			gdbp.SetUseLevel(true);
			gdbp.SetLevel((100 - procent) * 100);
			gdbp.SetGradientType(GradientType.SweepGradient);

			if (CurrentRecordingView == RecordingViewType.Recording)
			{
				if (_rlRecordWarningProgress != null)
					_rlRecordWarningProgress.Background = gdbp;
			}

			if (procent >= 100)
			{
				isEnd = true;
				_lastClickCount = 0;
				// Passes false so BV.RecordSwitch is not called for the recording that the limit
				// stopped.
				StopRecording(false);
			}

			return isEnd;
		}

		#endregion

		#region Record Methods

		/// <summary>
		/// Both branches seek the player to _ts, start the timer, toggle playback and show Pause.
		/// Only fromStart first resets _ts and the seek to 0.
		/// </summary>
		public void PlayRecording(bool fromStart)
		{
			_lastClickCount = -1;
			if (fromStart)
			{
				StopTiming(true);

				BV.SetSeekInMilisec((int)_ts.TotalMilliseconds);
				StartTiming();

				BV.RecordSwitch();

				IsMediaFileInited = true;

				ShowRecordingView(RecordingViewType.Pause,IsVideo);

			}
			else
			{
				BV.SetSeekInMilisec((int)_ts.TotalMilliseconds);
				StartTiming();

				BV.RecordSwitch();

				IsMediaFileInited = true;

				ShowRecordingView(RecordingViewType.Pause,IsVideo);
			}
			_lastClickCount = 0;
		}
		public void StopRecording(bool callSwitch = true)
		{
			if(_tvTime == null)
				return;
			_tvTime.SetTextColor(_btnBg);


			// Recordings of 0:05 or less count as too short. The value is read back from the label
			// text, and a label that cannot be parsed leaves the flag false.
			var IsNotHit = false;

			try
			{
				string _textOnTimer;

				_textOnTimer = _tvTime.Text;
				if (!string.IsNullOrEmpty(_textOnTimer) && _textOnTimer.Contains(":"))
				{
					var timeParts = _textOnTimer.Split(':');
					if(timeParts.Length==2)
					{
						var minutesText = timeParts[0];
						var secondsText = timeParts[1];
						var minutes = int.Parse(minutesText);
						var seconds = int.Parse(secondsText);
						if(minutes == 0 && seconds <= 5)
						{
							IsNotHit = true;
						}
					}
				}
			}
			catch
			{
			}

			// The clock and seek are reset before the recorder is switched, so the Play view built
			// below starts at 0:00.
			StopTiming(true);
			if (callSwitch)
				BV.RecordSwitch();

			// A too-short recording on a test book is deleted. The empty record view and a
			// record-again dialog are then shown instead of Play.
			if (IsNotHit && BV.IsTestBook())
			{
				IRecMetaData recMetaData = BookRecordingViewModel.GetCurrentPageRecMetaData;
				if (recMetaData != null)
				{
					BV.RecorderMgr.DeletePageRecording(recMetaData);

					ShowRecordingView(RecordingViewType.None, IsVideo);
					var intent = new Intent(Context, typeof(ConfirmDlg));
					intent.PutExtra(ConfirmDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("testbookVM_LessThen5Sec"));
					intent.PutExtra(ConfirmDlg.PARAM_OK, BaseViewModel.LocalizedString("testbookVM_RecordAgain"));
					intent.PutExtra(ConfirmDlg.PARAM_CANCEL_HIDDEN, true);
					Context.StartActivity(intent);
					return;
				}
			}

			// Normal end: the Play view is shown, then an assessment moves to its next page, or in
			// feedback mode the AI results are shown.
			ShowRecordingView(RecordingViewType.Play, IsVideo);
			if (BV.IsAssessment())
			{
				BV.NextAssessmentPage();
			}
			else
			{
				if (BV.IsFeedBack)
				{
					BV.ShowFeedbackAiResults();
				}
			}
		}

		/// <summary>
		/// Stops an active recording, or else changes the record type through BV. It then returns
		/// to the base view when BookVM exists.
		/// </summary>
		public void BackFromRecording(RecordingViewType rt)
		{
			_lastClickCount = 0;
			StopTiming(true);
			if (_isAnimation)
				CancelStartRecording();

			if (rt == RecordingViewType.Recording)
			{
				VM.AVManager.StopRecording(false);
				BV.StopRecording();
			}
			else
			{
				BV.ChangeRecordType();
			}
			if (BookView.BookVM != null)
				ShowMainView(BookView.BookVM.IsQuestionsAccessible);

		}
		#endregion

		#region Animation

		public void ShowRecordingSplash(bool isVideo)
		{
			if(BV != null)
				BV.SetTaskVisibility(false);
			// When the record-this-page-only warning flag is set, outside task, MH, assessment and
			// feedback modes, that warning is shown with request code 2 instead of the countdown.
			if(BV != null && !BV.IsTaskMode() && !BV.IsMH() && !BV.IsAssessment() && BookRecordingViewModel.IsRecordThisPageOnlyWarningDisplayed && !BV.IsFeedBack)
			{
				var intent = new Intent(Context, typeof(ConfirmChildDlg));
				intent.PutExtra(ConfirmChildDlg.PARAM_IMAGE, "3");
				intent.PutExtra(ConfirmChildDlg.PARAM_IMAGE_BG, "3");
				intent.PutExtra(ConfirmChildDlg.PARAM_TITLE, BaseViewModel.LocalizedString("bookVM_recordThisPageOnlyWarningTitle"));
				intent.PutExtra(ConfirmChildDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("bookVM_recordThisPageOnlyWarning"));
				intent.PutExtra(ConfirmChildDlg.PARAM_ADDITIONAL_REVERTBTNS, true);
				intent.PutExtra(ConfirmChildDlg.PARAM_OK_HIDDEN, true);
				intent.PutExtra(ConfirmChildDlg.PARAM_CANCEL, BaseViewModel.LocalizedString("baseVM_OKAlert")); // cancel/OkClick
				intent.PutExtra(ConfirmChildDlg.PARAM_OK, BaseViewModel.LocalizedString("baseVM_cancelalert")); // ok/Cancel
				BV.StartActivityForResult(intent, 2);
			}
			else
			{
				ShowRecSplash(isVideo);
			}

			BV.SetTestPageVisibility();
		}

		/// <summary>
		/// An assessment first deletes any recording already on the page. A 1000 ms timer then
		/// shows 3, 2, 1, 0 on the splash, and on the tick after showing 0 it hides the splash and
		/// starts timing and recording.
		/// </summary>
		public void ShowRecSplash(bool isVideo)
		{
			if(BV != null)
			{
				if (BV.IsAssessment())
				{
					IRecMetaData recMetaData = BookRecordingViewModel.GetCurrentPageRecMetaData;
					if (recMetaData != null)
					{
						BV.RecorderMgr.DeletePageRecording(recMetaData);
					}
				}
			}
		

			_isAnimation = true;
			_RTAnim1 = new RunnableTimer();
			_THAnim1 = new Handler(Looper.MainLooper);

			var _sec = 3;

			_RTAnim1.Init(_THAnim1, 1000, (s3, e3) =>
			{
				// The splash is found by tag on the grandparent's parent. This control must sit
				// two levels below a RelativeLayout whose parent is a RelativeLayout containing a
				// "RecordSplash" view with a "Counter" text child.
				RelativeLayout g1 = (RelativeLayout)Parent.Parent;
	
				View b1 = ((RelativeLayout)(g1.Parent)).FindViewWithTag("RecordSplash");
				b1.Visibility = ViewStates.Visible;
				TextView t1 = (TextView)b1.FindViewWithTag("Counter");
				t1.Text = _sec.ToString();
				if (_sec == 3)
				{
					BV.SetTestPageVisibility();
				}
				_sec--;
				if (_sec < 0)
				{
					_RTAnim1.Stop();
					b1.Visibility = ViewStates.Invisible;

					if(BV != null)
						BV.SetTaskVisibility(true);

					StartTiming();
					// If StartRecording throws, the timer started above is stopped and the view is
					// not changed; _isAnimation is cleared in both cases.
					try
					{
						BV.StartRecording();
						ShowRecordingView(RecordingViewType.Recording, isVideo);
					}
					catch
					{
						StopTiming(true);
					}
					_isAnimation = false;
				}
			});
			_RTAnim1.Start();
		}

		/// <summary>
		/// Checks microphone permission, and storage permission below API 33. A request is made
		/// only while BV._recordRightsReqIndex is -1, and that index is then set to reqCode. Once
		/// the index is no longer -1, the else branch returns true.
		/// </summary>
		private bool CheckPermissionFromDevice(int reqCode)
		{
			Permission haspeerm = Context.CheckSelfPermission(global::Android.Manifest.Permission.RecordAudio);
			Permission haspeerm1 = (int)Build.VERSION.SdkInt < 33 ? Context.CheckSelfPermission(global::Android.Manifest.Permission.WriteExternalStorage) : Permission.Granted;
			// Check if the permission is already available.
			if (BV._recordRightsReqIndex == -1 && (haspeerm != Permission.Granted || haspeerm1 != Permission.Granted))
			{
				// No explanation needed; request the permission
				List<string> per = new List<string>();
				if (haspeerm != Permission.Granted)
					per.Add(global::Android.Manifest.Permission.RecordAudio);
				if (haspeerm1 != Permission.Granted)
					per.Add(global::Android.Manifest.Permission.WriteExternalStorage);

				((Activity)Context).RequestPermissions(per.ToArray(), reqCode);
				BV._recordRightsReqIndex = reqCode;
			}
			else
			{
				// Permission has already been granted
				return true;
			}
			return false;
		}
		#endregion

		#region Cancel Animation
		/// <summary>
		/// Uses the same view-tree lookup as ShowRecSplash. It stops the countdown timer, hides the
		/// splash, resets the counter text to "3" and clears _isAnimation.
		/// </summary>
		public void CancelStartRecording()
		{
			RelativeLayout g1 = (RelativeLayout)Parent.Parent;
			View b1 = ((RelativeLayout)(g1.Parent)).FindViewWithTag("RecordSplash");
			_RTAnim1.Stop();
			b1.Visibility = ViewStates.Invisible;
			TextView t1 = (TextView)b1.FindViewWithTag("Counter");
			t1.Text = "3";
			_isAnimation = false;
			BV.SetTestPageVisibility();
		}

		#endregion

		/// <summary>
		/// Builds a vertical pair: a pause or play button over a fixed "0:00" label. Each click
		/// only rebuilds the view with the opposite state; no BV playback method is called.
		/// </summary>
		void ShowAdminView(bool isPlaing = true)
		{
			this.RemoveAllViews();

			LinearLayout ll = new LinearLayout(Context)
				{
					Orientation = Orientation.Vertical,
				};
			ll.SetPadding(_outselbtn, _outselbtn, _outselbtn, _outselbtn);
			ll.SetClipToPadding(false);

			GradientDrawable gdBg = new GradientDrawable();
			var bgColor = _toolbarBG;
			gdBg.SetColor(bgColor);
			gdBg.SetCornerRadius(((_width) + _outselbtn * 2) / 2);
			gdBg.SetStroke(_outselbtn * 4, Color.Transparent);
			ll.Background = gdBg;


			_btnPause = new LinearLayout(Context);
			_btnPause.SetPadding(_outselbtn, _outselbtn, _outselbtn, _outselbtn);
			GradientDrawable grdMain1 = new GradientDrawable();
			grdMain1.SetColor(_btnBg);
			grdMain1.SetCornerRadius((_width) / 2);
			grdMain1.SetStroke(_outselbtn, _btnBg);
			_btnPause.Background = grdMain1;
			ImageView iv2 = new ImageView(Context);
			iv2.SetScaleType(ImageView.ScaleType.FitStart);
			iv2.SetAdjustViewBounds(true);
			iv2.SetImageResource(Resource.Drawable.quani_bottomtoolbar_replayas1found_on_outd_child_nm);
			iv2.SetPadding(_outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding);
			iv2.SetColorFilter(bgColor);
			_btnPause.AddView(iv2, new LinearLayout.LayoutParams(LP.WW)
			{
				Gravity = GravityFlags.CenterVertical,
				Height = _width - (_outselbtn * 2),
				Width = _width - (_outselbtn * 2)
			});

			_btnPause.Elevation = _outselbtn;


			_btnPlay = new LinearLayout(Context);
			_btnPlay.SetPadding(_outselbtn, _outselbtn, _outselbtn, _outselbtn);
			GradientDrawable grdMain2 = new GradientDrawable();
			grdMain2.SetColor(_activeBtn);
			grdMain2.SetCornerRadius((_width) / 2);
			grdMain2.SetStroke(_outselbtn, _activeBtn);
			_btnPlay.Background = grdMain2;

			ImageView iv = new ImageView(Context);
			iv.SetScaleType(ImageView.ScaleType.FitStart);
			iv.SetAdjustViewBounds(true);
			iv.SetImageResource(Resource.Drawable.quani_bottomtoolbar_replayas1found_on_on_child_nm);
			iv.SetPadding(_outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding, _outselbtn + _imgPadding);
			_btnPlay.AddView(iv, new LinearLayout.LayoutParams(LP.WW)
			{
				Gravity = GravityFlags.CenterVertical,
				Height = _width - (_outselbtn * 2),
				Width = _width - (_outselbtn * 2)
			});

			_btnPlay.Elevation = _outselbtn;

			_tvTime = new TextView(Context);
			_tvTime.Typeface = Typeface.CreateFromAsset(Context.Assets, Settings.InstructionsFont);
			_tvTime.SetTextColor(_btnBg);
			_tvTime.SetTextSize(ComplexUnitType.Px, (float)(_width / 4));
			_tvTime.Text = "0:00";
			_tvTime.SetPadding(0, _outselbtn * 2, 0, (int)(_width / 2.5f));
			_tvTime.Gravity = GravityFlags.Center;

			if (isPlaing)
				ll.AddView(_btnPause,
					new LinearLayout.LayoutParams(LP.WW)
					{
						Gravity = GravityFlags.Center
					});
			else
				ll.AddView(_btnPlay,
					new LinearLayout.LayoutParams(LP.WW)
					{
						Gravity = GravityFlags.Center
					});

			ll.AddView(_tvTime,
				new LinearLayout.LayoutParams(LP.WW)
				{
					Gravity = GravityFlags.Center
				});

			RelativeLayout.LayoutParams lp = new RelativeLayout.LayoutParams(LP.WW);
			lp.AddRule(LayoutRules.CenterInParent);
			this.AddView(ll, lp);

			BV.SetTestPageVisibility();
			_btnPause.Click += (s, e) =>
			{
				ShowAdminView(false);
			};

			_btnPlay.Click += (s, e) =>
			{
				ShowAdminView(true);
			};
		}


	}
}
