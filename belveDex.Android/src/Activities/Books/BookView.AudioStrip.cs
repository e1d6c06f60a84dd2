/*
 * Draws the per-page tab indicators and switches the book's control strip between its main buttons
 * (read, listen, questions) and its audio buttons (cancel, play/pause, volume). DrawPagerItem
 * builds an oval background for each page tab and picks a status icon for the page's companion
 * image. It reads the view model state, the recording status and the AI results, and for the
 * current page it reports sync state to the tool strip. Most UI changes are posted through
 * Activity.RunOnUiThread, and ClearButtons decides which button set is visible.
 * SetPlayPauseStateImage reacts to playback changes: it can auto-advance to the next recorded
 * page, or leave audio mode on the first page. The methods share state through BookVM.IsPageTurn,
 * _clearall and _autoplayedPageIndex.
 */
using System;
using System.Timers;
using System.Linq;

using Android.Widget;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.OS;
using Android.Graphics.Drawables;
using Android.Content.PM;
using Android.Views.Animations;

using Model;

using ViewModel;

using Common;
using Common.Enums;
using belveDex.Android.Activities.Books.Controls;
using Java.Lang;
using Java.Interop;
using belveDex.Android.Extensions;
using Android.Runtime;
using Android.Views.Animations;

namespace belveDex.Android.Activities.Books
{
	public partial class BookView : BaseView, IAudioController, IRecorderController, ICaptionContainerView
	{
		/// <summary>
		/// Draws the indicator for page i. A percent in [0,100) means a download is in progress and
		/// shows a progress ring; the default -1, or 100, selects the status icons instead. The
		/// method returns silently for a negative index or a missing view model, tabs layout or
		/// context.
		/// </summary>
		public void DrawPagerItem(int i, double percent = -1)
		{
			if (i < 0) return;
			if (BookVM == null) return;
			if (_tabsLayout == null) return;
			if (Context == null) return;

			var active = _ControlsColor;

			var d = new GradientDrawable();
			d.SetShape(ShapeType.Oval);

			// Uses the full controls color when the page counts as done for the current mode:
			// listened in Listen, read in Write or Read, recorded in Record. Otherwise it uses the
			// same color at alpha 30, so the dot looks faint.
			if (BookVM.IsPageListened(i) && BookVM.CurrentState == BookViewModel.BookState.Listen)
			{
				d.SetColor(active);
			}
			else if ((BookVM.CurrentState == BookViewModel.BookState.Write ||
					BookVM.CurrentState == BookViewModel.BookState.Read) && BookVM.IsPageRead(i))
			{
				d.SetColor(active);
			}
			else if ((BookVM.CurrentState == BookViewModel.BookState.Record) && IsPageRecorded(i)) 
				d.SetColor(active);
			else
				d.SetColor(active.SetAlpha(30));

			// hasRecords picks the stroke width of non-current tabs further down. recordMissed is
			// passed to the tool strip's SetSync and is set when the recording is not yet
			// available on the device.
			bool hasRecords = false;
			// The status icon sits on a separate view tagged "PageI_" + i, while the oval
			// background goes on the view tagged "Page_" + i.
			var pageView = _tabsLayout.FindViewWithTag("PageI_" + i.ToString());
			bool recordMissed = false;
			if (pageView != null && pageView is ImageView)
			{
				// Outside users see recording status only in Record state; other users see it
				// whenever the page is recorded. IsDownloadingCurrentPage repeats this rule.
				if ((BookVM.BookOwner.UserEnumType == UserType.OutsideUser && IsPageRecorded(i) && BookVM.CurrentState == BookViewModel.BookState.Record) || (BookVM.BookOwner.UserEnumType != UserType.OutsideUser && IsPageRecorded(i)))
				{
					// For example, percent 42.7 becomes CircleProgressP(42). Any running blink
					// animation is cancelled first so it does not keep fading the ring.
					if (percent >= 0 && percent<100)
					{
						var bitmap = CircleProgressP((int)percent);
						if (bitmap != null)
						{
							var pageViewB = pageView as ImageView;
							if (pageViewB.Animation != null)
							{
								pageViewB.Animation.Cancel();
								pageViewB.Animation = null;
							}
							pageViewB.ClearColorFilter();

							pageViewB.SetImageBitmap(bitmap);
							recordMissed = true;
						}
					}
					else
					{
						// Outside assessments, a page with any AI status (problem, checked,
						// queued, uploading, or the checked page id) gets an AI icon instead of
						// the plain recording icon.
						if (!IsAssessment() && _aiResultsViewModel != null && (_aiResultsViewModel.ProblemPages.Contains(i) || _aiResultsViewModel.CheckedPages.Contains(i) || _aiResultsViewModel.RecordInQuery.Contains(i) || _aiResultsViewModel.RecordUploading.Contains(i) || _aiResultsViewModel.CheckedPageId == i))
						{
							var pageViewB = pageView as ImageView;
							if (pageViewB.Animation != null)
							{
								pageViewB.Animation.Cancel();
								pageViewB.Animation = null;
							}
							// During feedback on this page in feedback mode 1 or 2, shows the
							// loader icon until the tool strip is in Recording view, then
							// movingCircle.
							if (_tsc != null && IsFeedBack && _aiResultsViewModel.GetPageInxForFeedback() == i && (_aiResultsViewModel.FeedbackMode == 1 || _aiResultsViewModel.FeedbackMode == 2))
							{
								if (_tsc.CurrentRecordingView != ToolStripControl.RecordingViewType.Recording)
									pageViewB.SetImageResource(Resource.Drawable.miniMicLoader);
								else
									pageViewB.SetImageResource(Resource.Drawable.movingCircle);
							}
							else
							{
								// A problem icon takes priority. Otherwise the later checks
								// overwrite earlier ones, so a queued or uploading icon replaces
								// the green dot when both apply.
								if (_aiResultsViewModel.ProblemPages.Contains(i))
									pageViewB.SetImageResource(Resource.Drawable.dotproblem);
								else
								{
									if (_aiResultsViewModel.CheckedPages.Contains(i))
										pageViewB.SetImageResource(Resource.Drawable.dotgreen);
									if (_aiResultsViewModel.RecordInQuery.Contains(i))
										pageViewB.SetImageResource(Resource.Drawable.miniMicQuery);
									if (_aiResultsViewModel.RecordUploading.Contains(i))
										pageViewB.SetImageResource(Resource.Drawable.miniMicQuery);
									// Reassigning active also turns the current-page ring green,
									// because SetStroke below uses active.
									if (_aiResultsViewModel.CheckedPageId == i)
									{
										d.SetColor(Color.Rgb(75, 217, 100));
										active = Color.Rgb(75, 217, 100);
									}
								}
							}
						}
						else
						{
							// True when both this page and the current page are in _pagesShowen
							// and this page sits at a later position. In an assessment such a page
							// is drawn faint, like an unrecorded one.
							bool isRecordedShowen = false;
							if (_pagesShowen.ContainsValue(i) && _pagesShowen.ContainsValue(BookVM.CurrentPageIndex) && GetPagePosByIndex(i)>GetPagePosByIndex(BookVM.CurrentPageIndex))
							{
								isRecordedShowen = true;
							}
							if (IsAssessment() && (!BookVM.IsPageRecordingLocal(i) || isRecordedShowen))
							{
								d.SetColor(active.SetAlpha(30));
								var pageViewB = pageView as ImageView;
								if (pageViewB.Animation != null)
								{
									pageViewB.Animation.Cancel();
									pageViewB.Animation = null;
								}
								if (_aiResultsViewModel != null)
								{
									if (_aiResultsViewModel.ProblemPages.Contains(i))
										pageViewB.SetImageResource(Resource.Drawable.dotproblem);
									else if (BookVM.IsPageRecordingUploading(i))
									{
										pageViewB.SetImageResource(Resource.Drawable.miniMicFeedback);

									}
									else
										pageViewB.SetImageResource(Resource.Drawable.movingCircle);
								}
								else if (BookVM.IsPageRecordingUploading(i))
								{
									pageViewB.SetImageResource(Resource.Drawable.miniMicFeedback);
								}
								else
								{
									pageViewB.SetImageResource(0);
								}
							}
							else if (BookVM.IsPageRecordingUploading(i))
							{
								var pageViewB = pageView as ImageView;
								pageViewB.SetImageResource(Resource.Drawable.miniMicFeedback);
								// While uploading, the icon blinks from alpha 1 to 0 over 310 ms,
								// reversing and repeating without end. The animation is created
								// only if none is attached, so repeated redraws do not restart it.
								if (pageViewB.Animation == null)
								{
									var anim = new AlphaAnimation(1.0f, 0.0f);
									anim.Duration = 310;
									anim.RepeatCount = -1; //Animation.INFINITE
									anim.RepeatMode = RepeatMode.Reverse;
									pageViewB.Animation = anim;
									pageViewB.StartAnimation(anim);
								}
							}
							else
							{
								var pageViewB = pageView as ImageView;
								if (pageViewB.Animation != null)
								{
									pageViewB.Animation.Cancel();
									pageViewB.Animation = null;
								}
								pageViewB.SetImageResource(Resource.Drawable.movingCircle);
							}
						}
						// A recording that is not downloaded, not local and not at 100 percent
						// gets the lazy-loading tint and sets recordMissed, except in assessments,
						// where the tint is cleared.
						if (!ViewModel.BookRecordingViewModel.IsPageDownloaded(i) && percent!=100 && !BookVM.IsPageRecordingLocal(i))
						{
							if (IsAssessment())
								(pageView as ImageView).ClearColorFilter();
							else
							{
								(pageView as ImageView).SetColorFilter(ColorExtensions.ToColor(Resource.Color.LazyLoadingColor, Context));
								recordMissed = true;
							}
						}
						else
						{
							(pageView as ImageView).ClearColorFilter();
						}
					}
					// Reached for every recorded page, whichever icon branch ran.
					hasRecords = true;
				}
				else
				{

					// For a page with no visible recording, clears the animation and shows the
					// problem, upload or movingCircle icon, or no image (resource 0).
					var pageViewB = pageView as ImageView;
					if (pageViewB.Animation != null)
					{
						pageViewB.Animation.Cancel();
						pageViewB.Animation = null;
					}
					if (IsAssessment() && _aiResultsViewModel!=null)
					{
						if (_aiResultsViewModel.ProblemPages.Contains(i))
							pageViewB.SetImageResource(Resource.Drawable.dotproblem);
						else if (BookVM.IsPageRecordingUploading(i))
						{
							pageViewB.SetImageResource(Resource.Drawable.miniMicFeedback);

						}
						else
							pageViewB.SetImageResource(Resource.Drawable.movingCircle);
					}
					else if (BookVM.IsPageRecordingUploading(i))
					{
						pageViewB.SetImageResource(Resource.Drawable.miniMicFeedback);
					}
					else
					{
						pageViewB.SetImageResource(0);
					}

				}
			}



			var tabView = _tabsLayout.FindViewWithTag("Page_" + i.ToString());

			if (tabView != null)
			{
				// The current page gets a ring of width/8 in the active color; for example, width
				// 40 gives stroke 5. Other tabs get a transparent stroke of 40/3 = 13 with
				// recordings, or 40/2 = 20 without.
				if (BookVM.CurrentPageIndex == i)
				{			
					d.SetStroke(tabView.LayoutParameters.Width /8,active);
				}
				else
				{		
					d.SetStroke(tabView.LayoutParameters.Width /(hasRecords ? 3 : 2), Color.Transparent);
				}
				if (tabView != null && tabView is TextView)
				{
					(tabView as TextView).Background = d;
				}
				// In record view or Record state, redrawing the current page also refreshes the
				// tool strip's sync indicator.
				if (_tsc!= null)
				{
					if (_tsc.CurrentView == ToolStripControl.CurrentViewType.Record || BookVM.CurrentState == BookViewModel.BookState.Record)
					{
						if (i == BookVM.CurrentPageIndex)
						{
							_tsc.SetSync(recordMissed, BookVM.IsPageRecordingUploading(i));
						}
					}
				}
			}
		}
		#region "FeedBack"
		/// <summary>
		/// Does nothing when _fb is null.
		/// </summary>
		public void ColapseFeedbackControl()
		{
			if (_fb != null)
			{
				_fb.ShowMainView(false, false);
			}
		}
		#endregion

		#region "Awards"
		public void ColapseAwardControl()
		{
			if (_ac !=null)
			{
				_ac.ShowMainView(false);
			}
		}
		#endregion
		/// <summary>
		/// Collapses only when the control exists and is expanded; the same rule applies to the
		/// font control below.
		/// </summary>
		public void ColapseBookViewControl()
		{
			if (_bvc != null && _bvc.IsExpanded)
			{
				_bvc.ShowMainView(false);
			}
		}
		public void ColapseFontViewControl()
		{
			if (_fvc != null && _fvc.IsExpanded)
			{
				_fvc.ShowMainView(false);
			}
		}
		#region "AudioView"
		/// <summary>
		/// True when the current page has a visible recording (same rule as DrawPagerItem) that is
		/// neither downloaded nor stored locally, outside assessments. This matches the condition
		/// for the lazy-loading tint.
		/// </summary>
		public bool IsDownloadingCurrentPage()
		{
			bool isDownloading = false;
			if (BookVM != null)
			{
				var index = BookVM.CurrentPageIndex;
				if ((BookVM.BookOwner.UserEnumType == UserType.OutsideUser && IsPageRecorded(index) && BookVM.CurrentState == BookViewModel.BookState.Record) || (BookVM.BookOwner.UserEnumType != UserType.OutsideUser && IsPageRecorded(index)))
				{
					if (!ViewModel.BookRecordingViewModel.IsPageDownloaded(index) && !BookVM.IsPageRecordingLocal(index) && !IsAssessment())
					{
						isDownloading = true;
					}
				}
			}
			return isDownloading;
		}
		/// <summary>
		/// Returns false when there is no view model.
		/// </summary>
		public bool IsUploadingCurrentPage()
		{
			bool isUploading = false;
			if (BookVM != null)
			{
				var index = BookVM.CurrentPageIndex;
				isUploading = BookVM.IsPageRecordingUploading(index);
			}
			return isUploading;
		}
		#endregion

		#region "Audio"

		#region "Update Audio buttons"
		/// <summary>
		/// Passes NarrationMgr the negated playing flag and the current playback time, then
		/// refreshes button enablement even when there is no view model.
		/// </summary>
		void UpdateAudio()
		{
			if (BookVM != null)
			{
				NarrationMgr.InvokeAudio(!BookVM.IsPlaying, BookVM.CurrentPlaybackTime);
			}
			RefreshEnabled();
		}

		void UpdatePlayButton()
		{
			SetPlayPauseStateImage();
		}
		#endregion
		/// <summary>
		/// Needs an Activity and runs on the UI thread. Record and write are always disabled. Audio
		/// and play/pause follow IsAudioAccessible, with alpha 255 when enabled and 100 when
		/// disabled.
		/// </summary>
		public void RefreshEnabled()
		{
			if (Activity == null) return;

			Activity.RunOnUiThread(() =>
			{
				if (BookVM != null)
				{
					_btnRecord.Enabled = false;

					_btnAudio.Enabled = BookVM.IsAudioAccessible;
					_btnAudio.SetAlpha(_btnAudio.Enabled ? 255 : 100);

					// In listen view the listen buttons are re-shown, enabled in task mode or when
					// audio is accessible.
					if (_tsc.CurrentView == ToolStripControl.CurrentViewType.Listen)
					{
						_tsc.ShowListenView(_tsc.IsPlaying, IsTaskMode() || _btnAudio.Enabled);
					}
					else
					{
						_tsc.IsPlayingEnable = _btnAudio.Enabled;
					}

					_btnPlayPause.Enabled = _btnAudio.Enabled;
					_btnPlayPause.SetAlpha(_btnPlayPause.Enabled ? 255 : 100);

					_btnQuestions.Enabled = BookVM.IsQuestionsAccessible;
					_btnWrite.Enabled = false;

					// In base view, calls NullDict on the owner's progress entry for this book. It
					// re-shows the main view only when questions availability has changed.
					if (_tsc.CurrentView == ToolStripControl.CurrentViewType.Base)
					{
						if (_bookOwner != null && ((BelveDexUser)_bookOwner).BooksProgress != null && BookVM != null && ((BelveDexUser)_bookOwner).BooksProgress.ContainsKey(BookVM.ID))
						{
							UserBookProgress userProgress = ((BelveDexUser)_bookOwner).BooksProgress[BookVM.ID];
							userProgress.NullDict();
						}
						var isq = BookVM.IsQuestionsAccessible;
						if (_tsc.IsQuestionsEnabled != isq)
						{
							_tsc.ShowMainView(isq, false);
						}
					}
					if (Context != null)
					{
						// The question icon name comes from the view model and is resolved to a
						// drawable id by name at run time.
						int i = Context.Resources.GetIdentifier(BookVM.StripQuestionIcon,
									 "drawable", Context.PackageName);
						_btnQuestions.SetImageResource(i);
					}
					// Redraws the page tabs with the new state.
					ClearPagesStates();
					SetCurrentPage();
				}
			});
		}
		/// <summary>
		/// Must run on the UI thread, which InitMainStrip arranges. It shows the main buttons with
		/// read selected. When changeState is false, in Record state, for an owner who is the
		/// current outside user, it stops recording and shows the recording view; a test book on
		/// its first page gets the main view instead.
		/// </summary>
		public void InitMainStripCurr(bool changeState = true)
		{
			DeselectButtons();

			_btnWrite.Enabled = false;
			ClearButtons(false);
			bool isq = true;
			if (BookVM != null)
			{
				isq= BookVM.IsQuestionsAccessible;
				_btnQuestions.Enabled = isq;
			}
			if (!changeState && BookVM.CurrentState == BookViewModel.BookState.Record && (_bookOwner.ID == ViewModel.BaseViewModel.CurrentUser.ID && ViewModel.BaseViewModel.CurrentUser.UserEnumType == UserType.OutsideUser))
			{
				AVManager.StopRecording(false);
				StopRecording();
				if (IsTestBook() && BookVM != null && BookVM.CurrentPageIndex == 0)
				{
					_tsc.ShowMainView(isq, false);
				}
				else
				{
					// Play when this page already has a recording, otherwise the empty recording
					// view.
					_tsc.ShowRecordingView(IsPageRecorded() ? ToolStripControl.RecordingViewType.Play : ToolStripControl.RecordingViewType.None, _tsc.IsVideo, false);
				}
			}
			else
			{
				_tsc.ShowMainView(isq, false);
			}
			_btnRecord.Enabled = false;

			_btnRead.Selected = true;
			// The themed icon key is resolved to a drawable id by name.
			var icon = ViewModel.BaseViewModel.GetIcon(ThemesKeys.BookStrip_readActive, "V1");
			int i = Context.Resources.GetIdentifier(icon,
					 "drawable", Context.PackageName);
			_btnRead.SetImageResource(i);

			_controlsLayout.Background = GetGradientForRead();
			_btnAudio.Background = GetGradientForRead();
			_btnQuestions.Background = GetGradientForRead();
		}
		/// <summary>
		/// Posts InitMainStripCurr to the UI thread. The try covers only the posting; the lambda
		/// runs later, outside it.
		/// </summary>
		public void InitMainStrip(bool changeState = true)
		{
			try
			{
				if (Activity != null)
				{
					Activity.RunOnUiThread(() =>
					{
						InitMainStripCurr(changeState);
					});
				}
			}
			catch (System.Exception e)
			{
				LogWriter.LogMessage("Book Control Strip InitMainStrip err: " + e.Message , LogVerbosity.Error);
			}
		}


		/// <summary>
		/// Switches to the audio buttons. For the Questions controller type, play/pause and volume
		/// are disabled and the cancel button shows the cancel icon; otherwise the cancel button
		/// shows the back icon.
		/// </summary>
		void InitAudioStripCurr()
		{
			if (_tsc != null && BookVM.CurrentState != BookViewModel.BookState.Record)
			{
				_tsc.ShowListenView(IsPlaying, _tsc.IsPlayingEnable);
			}
			
			ClearButtons(true);
			_btnPlayPause.Enabled = AudioControllerType != AudioControllerType.Questions;
			_btnVolume.Enabled = AudioControllerType != AudioControllerType.Questions;

			if (AudioControllerType != AudioControllerType.Questions)
			{
				var icon = ViewModel.BaseViewModel.GetIcon(ThemesKeys.BookStrip_back_audio, "V1");
				int i = Context.Resources.GetIdentifier(icon,
					 "drawable", Context.PackageName);
				_btnCancelAudio.SetImageResource(i);
			}
			else
			{
				var icon = ViewModel.BaseViewModel.GetIcon(ThemesKeys.BookStrip_cancel, "V1");
				int i = Context.Resources.GetIdentifier(icon,
					 "drawable", Context.PackageName);
				_btnCancelAudio.SetImageResource(i);
			}
			_controlsLayout.Background = GetGradientForAudio();
			_btnCancelAudio.Background = GetGradientForAudio();
			_btnPlayPause.Background = GetGradientForAudio();
			_btnVolume.Background = GetGradientForAudio();

			// In Listen state this toggles playback, which starts it when nothing is playing.
			if (BookVM !=null && BookVM.CurrentState == BookViewModel.BookState.Listen)
			{
				BtnPlayPause_TouchUpInside(false, true);
			}
		}
		void InitAudioStrip()
		{
			if (Activity != null)
			{
				Activity.RunOnUiThread(() =>
				{
					InitAudioStripCurr();
				}); ;
			}
		}

		/// <summary>
		/// Click handler; calls the overload with both flags false.
		/// </summary>
		void BtnPlayPause_TouchUpInside(object sender, EventArgs e)
		{
			BtnPlayPause_TouchUpInside(false, false);
		}
		/// <summary>
		/// Enters Listen state, hides the task view, selects the listen button and redraws the tabs
		/// before switching to the audio strip.
		/// </summary>
		public void BtnAudio_TouchUpInside1(object sender, EventArgs e)
		{
			DeselectButtons();
			if (BookVM != null)
			{
					BookVM.IsPageTurn = false;
				BookVM.CurrentState = BookViewModel.BookState.Listen;
				SetTaskVisibility(false);
			}

			_btnAudio.Selected = true;
			ClearPagesStates();
			SetCurrentPage();
			InitAudioStrip();
		}

		/// <summary>
		/// Leaves audio mode and notifies the view model. For the Questions controller type it also
		/// switches questions, then restores the read selection and redraws the tabs.
		/// </summary>
		public void BtnCancelAudio_TouchUpInside(object sender, EventArgs e)
		{
			QuitAudio();
			if (BookVM != null)
			{
				BookVM.AudioCancelled();
			}
			if (AudioControllerType == AudioControllerType.Questions)
			{
				QuestionsSwitch();
			}
			_btnRead.Selected = true;
			var icon = ViewModel.BaseViewModel.GetIcon(ThemesKeys.BookStrip_readActive, "V1");
			int i = Context.Resources.GetIdentifier(icon,
					 "drawable", Context.PackageName);
			_btnRead.SetImageResource(i);
			SetPlayPauseStateImage();
			ClearPagesStates(); 
			SetCurrentPage();
		}
		#region Recording
		/// <summary>
		/// A user who is not an outside user and views their own book always gets false. Otherwise
		/// the answer comes from the view model, or false without one.
		/// </summary>
		public bool IsPageRecorded(int index)
		{
			if (ViewModel.BaseViewModel.CurrentUser.UserEnumType != UserType.OutsideUser &&
				_bookOwner.ID == ViewModel.BaseViewModel.CurrentUser.ID)
			{
				return false;
			}
			return BookVM != null && BookVM.IsPageRecorded(index);
		}

		public bool IsPageRecorded()
		{
			if (ViewModel.BaseViewModel.CurrentUser.UserEnumType != UserType.OutsideUser &&
				_bookOwner.ID == ViewModel.BaseViewModel.CurrentUser.ID)
			{
				return false;
			}
			return BookVM != null && BookVM.IsPageRecorded();
		}
		/// <summary>
		/// Scans forward from the page after the current one and returns -1 when none is recorded.
		/// For example, current 2 with recordings on pages 5 and 7 returns 5.
		/// </summary>
		int GetNextRecordedPageIndex()
		{
			int index = -1;
			for (int i = BookVM.CurrentPageIndex + 1; i < BookVM.PageNumbers.Count; i++)
			{
				if (IsPageRecorded(i))
				{
					index = i;
					break;
				}
			}
			return index;
		}
		#endregion
		/// <summary>
		/// Runs on the UI thread; errors are logged, not thrown. It syncs the play/pause button and
		/// the tool strip with BookVM.IsPlaying, then handles the record view and the stopped
		/// state.
		/// </summary>
		public void SetPlayPauseStateImage()
		{
			if (Activity != null)
			{
				Activity.RunOnUiThread(() =>
				{
					try
					{
						if (BookVM == null || _tsc == null || ViewModel.BaseViewModel.CurrentUser == null)
							return;
						bool isPlaying = BookVM.IsPlaying;
						_btnPlayPause.Selected = isPlaying;
						_btnPlayPause.SetImageResource(isPlaying ? _iconIdPlayPauseSel : _iconIdPlayPauseNormal);
						_tsc.IsPlaying = isPlaying;
						ColapseAwardControl();

						if (_tsc.CurrentView == ToolStripControl.CurrentViewType.Record)
						{
							// Viewing another user's book stops recording and shows the main view,
							// then may auto-advance to the next recorded page once playback has
							// stopped.
							if (_bookOwner.ID != ViewModel.BaseViewModel.CurrentUser.ID)
							{
								StopRecording();
								_tsc.ShowMainView(true, false);

								if (!_tsc.IsPlaying && _tsc.PlayRecordsToTheEnd && _autoplayedPageIndex != BookVM.CurrentPageIndex)
								{
									// For example, on page 3 with the next recording on page 6,
									// this changes to page 6, plays it and stores 7. When page 6
									// finishes, 7 differs from 6, so the scan continues.
									_autoplayedPageIndex = GetNextRecordedPageIndex();
									if (_autoplayedPageIndex != -1)
									{
										// If the view is hidden or paused, autoplay is turned off
										// instead.
										if (Context != null && Activity != null && IsVisible && !IsPaused)
										{
											BookVM.ChangePage(_autoplayedPageIndex, true, true);
											_tsc.PlayForAutoPlay();
											_autoplayedPageIndex++;
										}
										else
										{
											if (_tsc != null)
											{
												_tsc.PlayRecordsToTheEnd = false;
												_autoplayedPageIndex = -1;
											}

										}
										// Returning here skips the background reset and
										// UpdateButtonStrip while the next page plays.
										return;
									}
									else
									{
										// No further recorded page, so autoplay ends.
										_tsc.PlayRecordsToTheEnd = false;
										_autoplayedPageIndex = -1;
									}
								}
							}
							else if (IsPageRecorded())
							{
								AVManager.StopRecording(false);
								StopRecording();
								_tsc.ShowRecordingView(_tsc.IsPlaying ? ToolStripControl.RecordingViewType.Pause : ToolStripControl.RecordingViewType.Play, _tsc.IsVideo, (NarrationMgr as AudioAndroid.NarrationMgr).IsPlayingComplette);
							}
							else
							{
								_tsc.ShowRecordingView(ToolStripControl.RecordingViewType.None, _tsc.IsVideo, false);
							}
						}

						// Once playback stops, the text layers get the plain text background again
						// with rounded corners of 20 * lu.
						if (!isPlaying)
						{
							var d = new GradientDrawable();
							d.SetColor(Color.ParseColor(ViewModel.Settings.TextBGColor));
							d.SetCornerRadius((float)(20 * lu));
							foreach (var layer in _layers)
								layer.Value.Background = d;
							// Playback that stops in listen view on the first page leaves audio
							// mode and returns to the main strip.
							if (_tsc.CurrentView == ToolStripControl.CurrentViewType.Listen && BookVM.CurrentPageIndex == 0)
							{
								_tsc.CurrentView = ToolStripControl.CurrentViewType.Base;
								QuitAudio();
								if (BookVM != null)
								{
									BookVM.AudioCancelled();
								}
								ClearPagesStates();
								SetCurrentPage();
								bool isq = true;
								if (BookVM != null)
								{
									isq = BookVM.IsQuestionsAccessible;
									_btnQuestions.Enabled = isq;
								}
								_tsc.ShowMainView(isq, false);
							}


						}
						UpdateButtonStrip();
					}
					catch (System.Exception e)
					{
						BaseViewModel.LogMessage("SetPlayPauseStateImage: " + e.Message, LogVerbosity.Error);
					}
				});
			}
			else
			{
				// Without an Activity, autoplay is cancelled.
				if (_tsc != null)
				{
					_tsc.PlayRecordsToTheEnd = false;
					_autoplayedPageIndex = -1;
				}
			}
		}

		/// <summary>
		/// Hides _llV, resets _currPlayW to -1 and stops audio. In Read, Listen or Record state the
		/// main strip is rebuilt, posted when changeState is true and directly otherwise. In any
		/// other state it switches questions and sets the state to Record for test books and
		/// assessments, or Read otherwise.
		/// </summary>
		public void QuitAudio(bool changeState = true)
		{
			_llV.Visibility = ViewStates.Invisible;
			if (BookVM != null)
			{
				BookVM.IsPageTurn = false;
			}
			_currPlayW = -1;
			StopAudio();
			DeselectButtons();
			if (BookVM != null && (BookVM.CurrentState == BookViewModel.BookState.Read || BookVM.CurrentState == BookViewModel.BookState.Listen || BookVM.CurrentState == BookViewModel.BookState.Record))
			{
				if (changeState)
					InitMainStrip(changeState);
				else
					InitMainStripCurr(changeState);
			}
			else
			{
				QuestionsSwitch();
				if (BookVM != null)
				{
					if (IsTestBook() || IsAssessment())
						BookVM.CurrentState = BookViewModel.BookState.Record;
					else
						BookVM.CurrentState = BookViewModel.BookState.Read;
				}
				InitMainStrip(true);
			}
		}

		/// <summary>
		/// Like QuitAudio, but sets _clearall before stopping, leaves BookVM.CurrentState unchanged
		/// and does not reset _currPlayW.
		/// </summary>
		public void QuitAudioInSleep(bool changeState = true)
		{
			_llV.Visibility = ViewStates.Invisible;
			if (BookVM != null)
			{
				BookVM.IsPageTurn = false;
			}
			_clearall = true;
			StopAudio();
			DeselectButtons();
			if (changeState)
				InitMainStrip(changeState);
			else
				InitMainStripCurr(changeState);
		}

		/// <summary>
		/// Uses the audio gradient on the audio buttons in Listen state, and the read gradient on
		/// the main buttons otherwise.
		/// </summary>
		public void UpdateButtonStrip()
		{
			if (BookVM != null && BookVM.CurrentState == BookViewModel.BookState.Listen)
			{
				_controlsLayout.Background = GetGradientForAudio();
				_btnCancelAudio.Background = GetGradientForAudio();
				_btnPlayPause.Background = GetGradientForAudio();
				_btnVolume.Background = GetGradientForAudio();
			}
			else
			{
				_controlsLayout.Background = GetGradientForRead();
				_btnAudio.Background = GetGradientForRead();
				_btnQuestions.Background = GetGradientForRead();
			}
		}

		/// <summary>
		/// Toggles playback. IsPageTurn is cleared first because PlayPause refreshes the button
		/// images only while it is false.
		/// </summary>
		public void BtnPlayPause_TouchUpInside(bool IsFromWordTap = false, bool isForcePLay = false)
		{
			if (BookVM != null)
			{
				BookVM.IsPageTurn = false;
			}
			if (!IsPlaying)
				PlayAudio();
			else
			{
				// _clearall is set before StopAudio, as in QuitAudioInSleep.
				_clearall = true;
				StopAudio();
			}
			PlayPause();
		}

		void PlayPause()
		{
			if (BookVM != null && !BookVM.IsPageTurn)
			{
				SetPlayPauseStateImage();
			}
		}

		/// <summary>
		/// Resets the read and listen icons to their inactive themed versions; does nothing without
		/// a context.
		/// </summary>
		void DeselectButtons()
		{
			if (Context != null)
			{
				var i = ViewModel.BaseViewModel.GetIcon(ThemesKeys.BookStrip_read, "V1");
				int r = Context.Resources.GetIdentifier(i,
					 "drawable", Context.PackageName);
				_btnRead.SetImageResource(r);
				var l = ViewModel.BaseViewModel.GetIcon(ThemesKeys.BookStrip_listen, "V1");
				int idResourceListen = Context.Resources.GetIdentifier(l,
					 "drawable", Context.PackageName);
					_btnAudio.SetImageResource(idResourceListen);
			}
		}

		/// <summary>
		/// With isAudio true, shows cancel, and also play/pause and volume unless the controller
		/// type is Questions. With isAudio false, shows read, audio and questions. Record, write,
		/// cancel-record and play-recording are always hidden.
		/// </summary>
		protected void ClearButtons(bool isAudio)
		{
			_btnRead.Visibility = (!isAudio) ? ViewStates.Visible : ViewStates.Gone;
			_btnAudio.Visibility = (!isAudio) ? ViewStates.Visible : ViewStates.Gone;
			_btnQuestions.Visibility = (!isAudio) ? ViewStates.Visible : ViewStates.Gone;

			_btnCancelAudio.Visibility = (isAudio) ? ViewStates.Visible : ViewStates.Gone;
			_btnPlayPause.Visibility = (AudioControllerType != AudioControllerType.Questions) && (isAudio) ? ViewStates.Visible : ViewStates.Gone;
			_btnVolume.Visibility = (AudioControllerType != AudioControllerType.Questions) && (isAudio) ? ViewStates.Visible : ViewStates.Gone;

			_btnRecord.Visibility = ViewStates.Gone;
			_btnWrite.Visibility = ViewStates.Gone;

			_btnCancelRecord.Visibility = ViewStates.Gone;
			_btnPlayRecording.Visibility = ViewStates.Gone;
		}
		#endregion
	}
}
