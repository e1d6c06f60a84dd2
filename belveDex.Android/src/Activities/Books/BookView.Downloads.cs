/*
 * Shows a book's download state as a circular progress icon, and rebuilds the reading page once
 * the download has finished. CheckEnd and SetDownloadImage decide whether the icon is shown, and
 * CircleProgress draws it. The shared fields percent and _dravedProgress carry progress between
 * calls. When the book is downloaded, RedrawPage rebuilds the view model, tabs and strips, and
 * CalculateFontSizes measures title and body text on background tasks and marshals UI work back
 * with RunOnUiThread or Post. OnActivityResult sends the results of child screens (feedback,
 * questions, confirmations, recordings) to the page-navigation helpers lower down, which click a
 * page tab by its "Page_" tag.
 */
using System;
using System.Threading.Tasks;
using Common;
using Common.Enums;
using Android.OS;
using Android.Media;
using Android.Widget;
using Android.App;
using ViewModel;
using Android.Content;
using Android.Graphics;
using Android.Content.PM;
using Android.Util;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Text;
using Android.Runtime;
using AudioAndroid;
using belveDex.Android.Activities.Books.Controls;
using belveDex.Android.Helpers;
using belveDex.Android.Activities.Assessment;
using System.Linq;
using belveDex.Android.Activities.Reports;
using belveDex.Android.Activities.AccountManagement.Controls;
using belveDex.Android.Activities.Questions;
using System.Collections.Generic;
using System.Security.Cryptography;
using Font = Android.Graphics.Typeface;
using Java.Util;
using MobileDAL;
using Android.Net;
using Java.Lang;

namespace belveDex.Android.Activities.Books
{
    public partial class BookView : BaseView, IAudioController, IRecorderController, ICaptionContainerView
    {
        /// <summary>
        /// Updates the download icon for a book. A downloaded book always hides the icon, whether
        /// or not it is accessible. A book that is not downloaded but is accessible gets its icon
        /// shown only when it is hidden now and the stored progress is exactly 0. A book that is
        /// neither downloaded nor accessible is left unchanged.
        /// </summary>
        private void SetImageState(BookChoiceViewModel bcVM, ImageView imgDownload)
        {
            global::Android.Graphics.Color color = global::Android.Graphics.Color.Black;
            if (bcVM.IsDownloaded && IsAccessible(bcVM))
            {
                if (imgDownload != null && imgDownload.Visibility == ViewStates.Visible)
                {
                    imgDownload.Visibility = ViewStates.Gone;
                }
            }
            else if (bcVM.IsDownloaded)
            {
                if (imgDownload != null && imgDownload.Visibility == ViewStates.Visible)
                {
                    imgDownload.Visibility = ViewStates.Gone;
                }
            }
            else if (IsAccessible(bcVM))
            {
                if (imgDownload != null && imgDownload.Visibility != ViewStates.Visible)
                {
                    // Writes into the shared percent field, which SetDownloadImage also reads and
                    // advances.
                    percent = (int)BookChoiceViewModel.GetDownloadProgress(bcVM.ID);
                    if (percent == 0)
                    {
                        imgDownload.Visibility = ViewStates.Visible;
                        Bitmap bm1 = CircleProgress(percent);
                        if (bm1 != null)
                            imgDownload.SetImageBitmap(bm1);
                    }
                }
            }
        }

        /// <summary>
        /// Same drawing as CircleProgress but with an orange-red wedge and its own cached base
        /// bitmap. It shares _dravedProgress with CircleProgress, so drawing a value with one makes
        /// the other return null for that same value.
        /// </summary>
        private Bitmap CircleProgressP(int progress)
        {
            // Returns null when this progress value is already on screen; callers treat null as
            // "keep the current image".
            if (_dravedProgress == progress)
                return null;
            // 256 - 100 - 3 = 153 pixels, the square size the base icon is decoded to.
            int dim = 256 - 100 - 3;
            if (_bitmapImmitableP == null)
            {
                int paintix = Context.Resources.GetIdentifier("iconbluedownload", "drawable", Context.PackageName);
                _bitmapImmitableP = ImageHelper.BitmapFromResource(Context.Resources, paintix, dim, dim);
            }

            Bitmap bitmap = null;
            try
            {
                // The cached bitmap is only the template: each frame draws on a fresh mutable
                // ARGB_8888 copy, because drawing on a Canvas needs a mutable bitmap and the
                // template must stay clean for later frames.
                bitmap = _bitmapImmitableP.Copy(Bitmap.Config.Argb8888, true);
            }
            catch
            {
                bitmap = null;
            }
            // At progress 0 the plain icon copy is returned with no wedge.
            if (bitmap != null && progress > 0)
            {
                Canvas canvas = new Canvas(bitmap);
                Paint paint = new Paint();
                paint.AntiAlias = true;
                paint.Color = global::Android.Graphics.Color.ParseColor("#EB3D00");
                paint.StrokeWidth = 1;
                paint.SetStyle(Paint.Style.Stroke);

                var oval = new RectF();

                paint.SetStyle(Paint.Style.Fill);

                // dim / 2 is 76 by integer division, so the box runs from 11 to 86 in units of lu
                // on both axes.
                oval.Set(11 * lu, 11 * lu, dim / 2 * lu + 10 * lu, dim / 2 * lu + 10 * lu);
                // Android arc angles start at 3 o'clock and run clockwise, so 270 starts the wedge
                // at 12 o'clock. The sweep uses integer math: 25 gives 90 degrees, and 33 gives
                // 11880/100 = 118 degrees.
                canvas.DrawArc(oval, 270, progress*360/100, true, paint);

            }
            // _dravedProgress is recorded only after a bitmap was made, so a failed copy is
            // retried on the next call with the same value.
            if (bitmap != null)
                _dravedProgress = progress;

            return bitmap;
        }

        /// <summary>
        /// Builds the blue download-progress icon for a 0–100 value. The base drawable is decoded
        /// once, and a pie wedge filled from 12 o'clock shows the percentage.
        /// </summary>
        private Bitmap CircleProgress(int progress)
        {
            if (_dravedProgress == progress)
                return null;

            int dim = 256 - 100 - 3;
            if (_bitmapImmitable == null)
            {
                int paintix = Context.Resources.GetIdentifier("iconbluedownload", "drawable", Context.PackageName);
                _bitmapImmitable = ImageHelper.BitmapFromResource(Context.Resources, paintix, dim, dim);
            }

            Bitmap bitmap = null;
            try
            {
                bitmap = _bitmapImmitable.Copy(Bitmap.Config.Argb8888, true);
            }
            catch
            {
                bitmap = null;
            }
            if (bitmap != null && progress > 0)
            {
                Canvas canvas = new Canvas(bitmap);
                Paint paint = new Paint();
                paint.AntiAlias = true;
                paint.Color = global::Android.Graphics.Color.ParseColor("#00ADEE");
                paint.StrokeWidth = 1;
                // The stroke style is replaced by Fill below; with useCenter true in DrawArc the
                // result is a solid pie slice.
                paint.SetStyle(Paint.Style.Stroke);

                var oval = new RectF();

                paint.SetStyle(Paint.Style.Fill);

                oval.Set(11 * lu, 11 * lu, dim / 2 * lu + 10 * lu, dim / 2 * lu + 10 * lu);
                canvas.DrawArc(oval, 270, progress * 360 / 100, true, paint);
            }
            if (bitmap != null)
                _dravedProgress = progress;

            return bitmap;
        }

        /// <summary>
        /// Called while a download runs and when it may have finished. It re-reads the book entry
        /// from the shared chooser dictionary (language, then reading level, then ID) so it sees
        /// the current IsDownloaded flag rather than the state of the bcVM passed in.
        /// </summary>
        public void CheckEnd(BookChoiceViewModel bcVM, ImageView imgDownload)
        {
            ViewModel.BookChoiceViewModel bcVM2 = ViewModel.BookChooserViewModel.BookChoiceViewModelDictionary[bcVM.BookLanguage][bcVM.ReadingLevel][bcVM.ID];
            if (!bcVM2.IsDownloaded)
            {
                if (_RTAnim != null)
                {
                    // IsEnable guards against restarting an animation that is already running.
                    if (!_RTAnim.IsEnable)
                    {
                        _RTAnim.Start();
                    }
                }
            }
            else
            {
                if (imgDownload != null && imgDownload.Visibility != ViewStates.Gone)
                {
                    imgDownload.Visibility = ViewStates.Gone;
                }
                // Passes the original bcVM, so this icon update uses the caller's flags, not the
                // refreshed entry.
                SetImageState(bcVM, imgDownload);
                if (bcVM2.IsDownloaded)
                {
                    if (this.Activity != null)
                    {
                        RedrawPage(bcVM);
                        SetChangeFontVisibility();
                        UpdateButtons();

                        // Test books and assessments get a locked layout with a fixed start view.
                        if (IsTestBook() || IsAssessment())
                        {
                            int curI = 0;
                            if (BookVM != null)
                            {
                                if (IsAssessment())
                                {
                                    // _pagesShowen is indexed by key 0 here, so an assessment
                                    // always restarts at that entry's page.
                                    BookVM.CurrentPageIndex = _pagesShowen[0];
                                    BookVM.ChangePage(_pagesShowen[0], true, true);
                                }
                                curI = BookVM.CurrentPageIndex;
                            }
                            _bvc.IsLocked = true;
                            if (IsMH())
                            {
                                _bvc.CurrentView = BookViewState.Cover;
                                ViewModel.BookViewModel.BookViewState = BookViewState.Cover;
                            }
                            else if (IsAssessment())
                            {
                                _bvc.CurrentView = BookViewState.ImagePanelOnly;
                            }
                            else
                            {
                                // Page index 0 is the cover. For example, resuming at index 3
                                // opens the image panel and index 0 opens the cover.
                                _bvc.CurrentView = curI == 0 ? BookViewState.Cover : BookViewState.ImagePanelOnly;
                            }
                            BookViewLayoutChangeAnimation(_bvc.CurrentView, 1, 1);
                            if (BookVM != null && _tsc != null)
                            {
                                _tsc.ShowMainView(BookVM.IsQuestionsAccessible);
                                if (IsAssessment())
                                {
                                    _tsc.ClickOnRecords();
                                }
                            }
                            // AI results are set up once, only for non-MH test books that have
                            // none yet.
                            if (_aiResultsViewModel == null && !IsMH() && !IsAssessment())
                            {
                                InitAIResults1(); 
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the page display. With isForRedrawOnly set, it only reattaches handlers,
        /// recomputes font sizes and refreshes buttons, keeping the current view model, tabs and
        /// strips.
        /// </summary>
        public void RedrawPage(BookChoiceViewModel bcVM, bool isForRedrawOnly = false)
        {
            // The overlay is shown whenever a cached font size is still unknown (0 or less);
            // CalculateFontSizes hides it after measuring.
            if (ViewModel.BookViewModel.CurrentTitleFontSize <= 0 || ViewModel.BookViewModel.CurrentFontSizeTextAndImage <= 0)
                ShowLoadingOverlay();

            // Handlers are detached first so that AddHandlers below does not leave them attached
            // twice.
            if (_isHandlersAdded)
                RemoveHandlers();

            if (!isForRedrawOnly)
            {
                // A new BookViewModel is built only when there is none, or when both the current
                // and previous page indices are below 900000000. Otherwise the existing model is
                // kept.
                if (BookVM == null || (BookVM.CurrentPageIndex < 900000000 && BookVM.PreviousPageIndex < 900000000))
                {
                    // The current user object is passed when the book owner is the current user;
                    // otherwise the stored owner is used.
                    BookViewModel _BVM = new BookViewModel(false, new File(), bcVM, this, MainActivity.Self.Reachability, _bookOwner.ID == ViewModel.BaseViewModel.CurrentUser.ID ? ViewModel.BaseViewModel.CurrentUser : _bookOwner);
                    BookVM = _BVM;
                    // The recorder manager is reinitialised because the view model it works with
                    // was just replaced.
                    ReInitRecorderMgr();
                }
            }

            AddHandlers();
            CalculateFontSizes(isForRedrawOnly);
            if (!isForRedrawOnly)
            {
                UpdatePageImage();
                _tsc.Visibility = ViewStates.Visible;
                // Setting the weight sum to the page count lets each tab, presumably at weight 1,
                // take an equal share of the strip.
                _tabsLayout.WeightSum = BookVM.PageNumbers.Count;
                // Tab size is one twentieth of the shorter screen side; on a 1080×1920 screen that
                // is 54 pixels.
                int tab_size = System.Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 20;
                CreateTabs(tab_size);
                CreateTabsA(tab_size);
                if (BookVM.CurrentState == ViewModel.BookViewModel.BookState.MainPanel)
                {
                    InitMainStripCurr(true);
                }
                else
                {
                    InitAudioStripCurr();
                }
                RefreshEnabled();
                SetCurrentPage();
            }
            // Posted to the layout's queue so the buttons update after the views built above have
            // been laid out.
            _textLayout.Post(() => { UpdateButtonsUI(!isForRedrawOnly); });
        }

        /// <summary>
        /// Periodic download indicator update for one book. It shows and redraws the progress
        /// circle while the book is in the downloading list, and hides the icon and stops _RTAnim
        /// once the book is downloaded.
        /// </summary>
        public void SetDownloadImage(BookChoiceViewModel bcVM, ImageView imgDownload)
        {
            if (!bcVM.IsDownloaded)
            {
                if (!IsAccessible(bcVM))
                {
                    if (imgDownload != null && imgDownload.Visibility != ViewStates.Gone)
                    {
                        imgDownload.Visibility = ViewStates.Gone;
                    }
                }
                else
                {
                    if (ViewModel.BookChooserViewModel.DownloadingBooks.Any())
                    {
                        // FirstOrDefault yields 0 when the ID is absent, so the match below is
                        // what decides whether this book is downloading.
                        int bid = ViewModel.BookChooserViewModel.DownloadingBooks.FirstOrDefault(x => x == bcVM.ID);
                        if (bid == bcVM.ID)
                        {
                            if (imgDownload != null)
                            {
                                if (imgDownload.Visibility != ViewStates.Visible && this.IsVisible)
                                {
                                    imgDownload.Visibility = ViewStates.Visible;
                                }
                                if (this.Activity != null)
                                {
                                    if (this.IsVisible)
                                    {
                                        // Real progress is read only when the archive size is
                                        // known (at least 1 byte); otherwise the percent left by
                                        // the previous call is drawn.
                                        if (bcVM.BookChoice.ZipFileSizeInBytes >= 1)
                                            percent = (int)BookChoiceViewModel.GetDownloadProgress(bcVM.ID);

                                        Bitmap bm1 = CircleProgress(percent);
                                        if (bm1 != null)
                                            imgDownload.SetImageBitmap(bm1);
                                    }
                                }
                            }
                            // With an unknown size the percent is advanced after each draw and
                            // wraps from 100 back to 0, so the circle cycles through 0–99 as an
                            // indeterminate indicator.
                            if (bcVM.BookChoice.ZipFileSizeInBytes < 1)
                            {
                                percent++;
                                if (percent == 100)
                                    percent = 0;
                            }
                            if (_RTAnim != null)
                            {
                                _RTAnim.End();
                            }
                        }
                    }
                }
            }
            else
            {
                if (_RTAnim != null)
                {
                    _RTAnim.End();
                }
                if (imgDownload != null && imgDownload.Visibility != ViewStates.Gone)
                {
                    imgDownload.Visibility = ViewStates.Gone;
                }
            }
        }

        /// <summary>
        /// Resolves the title and body font sizes. Cached values in BookViewModel are used when
        /// positive. Otherwise each size is measured on its own thread-pool task, so the two can
        /// run at the same time and this method returns before they finish.
        /// </summary>
        private void CalculateFontSizes(bool isRedraw=false)
        {
            if (ViewModel.BookViewModel.CurrentTitleFontSize <= 0)
            {
                Task.Run(() =>
                {
                    // Both tasks call GetWords(true); element 0 holds the title words.
                    var words = GetWords(true);
                    var titleWords = words[0];
                    /// Render Title first
                    _titleFontSize = CalculateFontSizeTitleTemp(_tf);
                    CalculateFontSizeTitle(titleWords, _tf);
                    // During a redraw-only pass the buttons are refreshed once the title size is
                    // known, on the UI thread since this runs on a worker.
                    if (isRedraw)
                    {
                        this.Activity.RunOnUiThread(() =>
                        {
                            UpdateButtonsUI(!isRedraw);
                        });
                    }

                    // Only the title task hides the overlay, and only if the body size is already
                    // positive when it finishes. It is also skipped for test books still awaiting
                    // their post-reload state, unless BookVM is null, the book is MH, or AI
                    // results exist.
                    if (ViewModel.BookViewModel.CurrentFontSizeTextAndImage>0 && this.Activity != null)
                    {                        
                        this.Activity.RunOnUiThread(() =>
                        {
                            /// Hide Loading after Title
                            if (BookVM == null || !IsTestBook() || IsMH() || _aiResultsViewModel != null || !_bSetStateAfterReload)
                            {
                                HideLoadingOverlay();
                            }
                        });
                    }
                });
            }
            else
            {
                _titleFontSize = CalculateFontSizeTitleTemp(_tf);
            }

            if (ViewModel.BookViewModel.CurrentFontSizeTextAndImage <= 0)
            {
                Task.Run(() =>
                {
                    var words = GetWords(true);

                    var mainWords = words.ToList();
                    // Drops the title entry so only body words are measured.
                    mainWords.RemoveAt(0);

                    CalculateFontSizeMain(mainWords, _tf);
                    if (isRedraw)
                    {
                        this.Activity.RunOnUiThread(() =>
                        {
                            UpdateButtonsUI(!isRedraw);
                        });
                    }

                });
            }
            else
            {
                // With cached sizes, the full-text size and big-view flag are restored from the
                // view model instead of being measured.
                _FontSizeFull = ViewModel.BookViewModel.CurrentFontSizeTextOnly;
                USE_BigView = ViewModel.BookViewModel.CurrentIsSetBigSize;
            }
        }

        /// <summary>
        /// Opens the page chosen for feedback re-recording. It limits rewriting to that one page
        /// under the current feedback mode, then clicks its tab. If the tab does not exist it
        /// returns with IsFeedBack still set.
        /// </summary>
        private void FeedbackRec()
        {
            IsFeedBack = true;
            if (_tabsLayout != null && _aiResultsViewModel != null && BookVM != null)
            {
                int pInx = _aiResultsViewModel.GetPageInxForFeedback();
                var page = _tabsLayout.FindViewWithTag("Page_" + pInx);
                if (page == null)
                    return;

                // Clearing first makes this the only page that can be rewritten.
                BookVM.PagesAlowedForRewriting.Clear();
                BookVM.PagesAlowedForRewriting.Add((_aiResultsViewModel.FeedbackMode, pInx));
                if (_tsc != null)
                {
                    // The click is posted so it runs after the current callback instead of inside
                    // it.
                    _tsc.Post(() =>
                    {
                        page.CallOnClick();
                    });
                }
            }
        }

        /// <summary>
        /// Opens the question screen in feedback mode at the first question not yet correctly
        /// accepted. For example, statuses accepted, wrong, wrong start at index 1; if every
        /// question is accepted it starts at 0.
        /// </summary>
        private void FeedbackQuestions()
        {
            int qin = 0;
            BookVM.CurrentQuestionsVM.IsReAnswerEnable = true;
            for (int i = 0; i < BookVM.CurrentQuestionsVM.QuestionCount; i++)
            {
                var qst = BookVM.CurrentQuestionsVM.QuestionCorrectlyAnsweredbyIndex(i);
                if (qst != QuestionStatus.CorrectlyAccepted)
                {
                    qin = i;
                    break;
                }
            }
            BookVM.CurrentQuestionsVM.QuestionIndex = qin;

            // The static BV field gives the question screen a reference back to this view.
            belveDex.Android.Activities.Questions.QuestionView.BV = this;
            Dictionary<string, string> prms = new Dictionary<string, string>();
            prms.Add("PARAM_ISREVIEW", "0");
            prms.Add("PARAM_ISFEEDBACK", "1");
            StartFragmentActivity<belveDex.Android.Activities.Questions.QuestionView>(prms, false, enViews.None);
        }

        /// <summary>
        /// Routes the results of child screens by request code. Codes 102, 101, 99, 88, 1, 2 and 3
        /// form one else-if chain; codes 4, 77, 33 and 34 are checked separately after it.
        /// </summary>
        public override void OnActivityResult(int requestCode, [GeneratedEnum] global::Android.App.Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (requestCode == 102)
            {
                _isAIResult = false;
                SetControlsVisibility();
                if (resultCode == global::Android.App.Result.Ok)
                {
                    // Feedback modes 1 and 2 go to page re-recording; mode 3 is handled only under
                    // code 99.
                    if (_aiResultsViewModel.FeedbackMode == 1 || _aiResultsViewModel.FeedbackMode == 2)
                    {
                        FeedbackRec();
                    }
                }
                else
                {
                    IsFeedBack = false;
                    // When _isFeedbackGreater is set, a cancelled feedback screen goes back to the
                    // results view and returns early, skipping the reset below.
                    if (_isFeedbackGreater)
                    {
                        _isAIResult = true;
                        SetControlsVisibility();
                        InitResultView();
                        return;
                    }
                }
                _isAIResult = false;
                SetControlsVisibility();
            }
            else if (requestCode == 101)
            {
                // The question view model is cleared before choosing between question feedback
                // (OK) and the results screen (other results).
                BookVM.CurrentQuestionsVM = null;
                if (resultCode == global::Android.App.Result.Ok)
                {
                    FeedbackQuestions();
                }
                else
                {
                    StartFragmentActivity<ResultsView>(false, enViews.None);
                }
            }
            else if (requestCode == 99) // Delete page record
            {
                _isAIResult = false;
                SetControlsVisibility();
                if (resultCode == global::Android.App.Result.Ok && BookVM != null)
                {
                    if (_aiResultsViewModel.FeedbackMode == 1 || _aiResultsViewModel.FeedbackMode == 2)
                    {
                        FeedbackRec();
                    }
                    else
                    if (_aiResultsViewModel.FeedbackMode == 3)
                    {
                        FeedbackQuestions();
                    }
                }
            }
            else if (requestCode == 88)
            {
                _isAIResult = false;
                SetControlsVisibility();
                if (BookVM != null)
                {
                    // Switches to assessment state before recording the first unrecognised
                    // assessment page.
                    BookVM.CurrentState = ViewModel.BookViewModel.BookState.Assess;
                    RecordFirstNotRecognizedAssessmentPage();
                }
            }
            else if (requestCode == 1 && resultCode == global::Android.App.Result.Ok)
            {
                DeletePageRecording();
                if (_tsc != null)
                    _tsc.ShowRecordingView(ToolStripControl.RecordingViewType.None, _tsc.IsVideo);
            }
            else if (requestCode == 2)
            {
                if (_tsc != null)
                    _tsc.ShowRecSplash(_tsc.IsVideo);
            }
            else if (requestCode == 3)
            {
                if (_tsc != null)
                    _tsc.PlayRecord();
            }
            if (requestCode == 4)
            {
                // Each modal-dialog code clears _isShowModalDLG first so later dialogs can open.
                _isShowModalDLG = false;
                if (_tsc != null)
                {
                    _tsc.Post(() =>
                    {
                        // The click is posted so navigation to the next page happens after this
                        // callback returns.
                        _btnNext.CallOnClick();
                    });
                }
            }
            if (requestCode == 77)
            {
                _isShowModalDLG = false;
                if (_tsc != null)
                {
                    _tsc.Post(() =>
                    {
                        RefreshEnabled();
                        SetControlsVisibility();
                        _tsc.ShowMainView(BookVM != null ? BookVM.IsQuestionsAccessible : false);
                    });
                }
            }

            if (requestCode == 33)
            {
                _isShowModalDLG = false;

                // Closing is blocked by default; only a cancel that carries the back-cancel extra
                // "1" unblocks it and performs the back press.
                _isAllowClose = false;

                if (resultCode == global::Android.App.Result.Ok)
                {
                    if (_tsc != null)
                    {
                        _tsc.Post(() =>
                        {
                            _isAIResult = false;
                            SetControlsVisibility();

                            // On confirmation, moves to the first page without a recording.
                            SetNotRecordedPage();
                        });
                    }
                }
                else if (resultCode == global::Android.App.Result.Canceled && data != null)
                {
                    var isB = data.GetSerializableExtra(ConfirmDlg.PARAM_ADDITIONAL_BACKCANCEL);
                    if (isB != null && isB.ToString() == "1")
                    {
                        _isAllowClose = true;
                        Activity.OnBackPressed();
                    }
                }
            }
            if (requestCode == 34)
            {
                _isShowModalDLG = false;

                _isAllowClose = false;

                if (resultCode == global::Android.App.Result.Ok)
                {
                    if (_tsc != null)
                    {
                        _tsc.Post(() =>
                        {
                            _isAIResult = false;
                            SetControlsVisibility();

                            // On confirmation, opens the questions panel instead of a page.
                            _tsc.ClickOnQuestions();
                        });
                    }
                }
                else if (resultCode == global::Android.App.Result.Canceled && data != null)
                {
                    var isB = data.GetSerializableExtra(ConfirmDlg.PARAM_ADDITIONAL_BACKCANCEL);
                    if (isB != null && isB.ToString() == "1")
                    {
                        _isAllowClose = true;
                        Activity.OnBackPressed();
                    }
                }
            }
        }

        /// <summary>
        /// Opens the title page by clicking the tab tagged "Page_0" on the next message loop pass.
        /// </summary>
        private void SetTitlePage()
        {
            if (_tabsLayout != null)
            {
                var page = _tabsLayout.FindViewWithTag(
               "Page_" + 0);
                if (page != null && _tsc != null)
                {
                    _tsc.Post(() =>
                    {
                        page.CallOnClick();
                    });
                }
            }
        }

        private void SetNotRecordedPage()
        {
            int cp = GetNotRecordedPage();
            // Only positive page numbers are used, so the -1 "none found" result and the title
            // page 0 are ignored.
            if (cp > 0 && _tabsLayout != null)
            {
                var page = _tabsLayout.FindViewWithTag(
               "Page_" + cp);
                if (page != null && _tsc != null)
                {
                    _tsc.Post(() =>
                    {
                        page.CallOnClick();
                    });
                }
            }
        }

        /// <summary>
        /// Returns the first page number, in PageNumbers order, that has no recording, skipping
        /// title page 0. It returns -1 when there is no view model or every page is recorded. For
        /// pages 0, 1, 2, 3 with only page 1 recorded, it returns 2.
        /// </summary>
        private int GetNotRecordedPage()
        {
            if (BookVM == null)
                return -1;
            foreach (int pi in BookVM.PageNumbers)
            {
                if (pi != 0 && !BookVM.IsPageRecorded(pi))
                {
                    return pi;
                }
            }
            return -1;
        }

        /// <summary>
        /// Binds a seek bar to the music stream volume. Its range and position come from the
        /// AudioManager, and the listener writes changes back to that stream.
        /// </summary>
        private void initBar(SeekBar bar)
        {
            var stream = global::Android.Media.Stream.Music;
            bar.Max = _audioMgr.GetStreamMaxVolume(stream);
            bar.Progress = _audioMgr.GetStreamVolume(stream);
            bar.SetOnSeekBarChangeListener(new VolumeListener(_audioMgr, stream));
        }

        private void CurrentBookVM_UpdatePageState()
        {
            RefreshEnabled();
        }

        /// <summary>
        /// Shows a one-button alert titled with the confirm label, only while the activity exists
        /// and is not finishing. The OK handler does nothing beyond the dialog's default dismissal.
        /// </summary>
        private void BookVM_UnassignedWarning()
        {
            if (BookVM != null && this.Activity != null && !Activity.IsFinishing)
            {
                var dialog = new AlertDialog.Builder(Activity).Create();
                dialog.SetButton(BookVM.StrOK, (_e, _a) => { });

                dialog.SetTitle(BookVM.StrConfirmLabel);
                dialog.Show();
            }
        }

        /// <summary>
        /// Calls DrawPagerItem with -1 for every page number, then collapses the award control;
        /// with no view model it does nothing.
        /// </summary>
        public void ClearPagesStates()
        {
            if (BookVM == null)
                return;

            foreach (int pi in BookVM.PageNumbers)
            {
                DrawPagerItem(pi, -1);
            }

            ColapseAwardControl();
        }

        /// <summary>
        /// Returns the zero-based position, in enumeration order, of the first _pagesShowen entry
        /// whose value equals pi, or int.MaxValue when no entry has it. For example, entries 0→5,
        /// 1→7, 2→9 with pi 7 give 1.
        /// </summary>
        public int GetPagePosByIndex(int pi)
        {
            int pp = int.MaxValue;
            if (_pagesShowen.ContainsValue(pi))
            {
                int pp1 = 0;
                foreach (var p in _pagesShowen)
                {
                    if (p.Value == pi)
                        break;
                    pp1++;
                }
                pp = pp1;
            }
            return pp;
        }
    }
}
