/*
 * Handles page changes, word highlighting, page images, the home button and closing for a partial
 * book view. NewPage and RefreshPage read the narration clock, ask BookVM which word is current,
 * and pass it to NewPlayWord. NewPlayWord and HighlightWord share _currPlayW, _prevPlayW,
 * _wordProcessed and _clearall, so only one highlight update is pending at a time. UpdateButtons
 * redraws the page; through UpdatePageImage it rewrites the page SVG with ResizeSVG and loads it
 * into the web view via RefreshSVG. View changes are marshalled through RunOnUiThread or Post,
 * while BookVM page moves and CloseView's confirmation dialogs run on the calling thread.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Common;
using Common.Enums;
using belveDex.Android.Activities.AccountManagement.Controls;
using belveDex.Android.Activities.Books.Controls;
using belveDex.Android.Extensions;
using belveDex.Android.UIHelpers;
using Java.Util;
using Model;
using Plugin.CurrentActivity;
using ViewModel;
using Xamarin.Essentials;
using Rect = Android.Graphics.Rect;
using RectF = Android.Graphics.RectF;
using String = System.String;
using Android.Runtime;

namespace belveDex.Android.Activities.Books;
public partial class BookView : BaseView, IAudioController, IRecorderController, ICaptionContainerView
{
    /// <summary>
    /// Runs when the view model moves to another page: it ends any timing and recording, syncs the
    /// highlighted word to the narration clock, then adjusts the panels and layout animation on the
    /// UI thread.
    /// </summary>
    private void NewPage()
    {
        if (BookVM == null)
            return;
       
        // Timing is stopped before the recording check so that an active recording is ended for
        // the page being left.
        _tsc.StopTiming(true);

        if (_tsc.CurrentView == ToolStripControl.CurrentViewType.Record)
        {
            StopRecording();
            // Clearing IsMediaFileInited after StopRecording means the next recording sets up its
            // media file again for the new page.
            _tsc.IsMediaFileInited = false;
        }
        LogWriter.LogMessage("New Page", LogVerbosity.Critical);

        var currentTime = NarrationMgr.CurrentTime;
        // CheckIfNewWord returns a tuple of word id, spelling and play time, and an id of 0 or
        // less means no word change. Only a positive id reaches the highlighter.
        var it = BookVM.CheckIfNewWord(currentTime);                       
        if (it.Item1 > 0)                                         
            RefreshCurrentWord(it.Item1, it.Item2, it.Item3);     
        
        // The panel and layout changes touch views, so they are posted to the UI thread. If
        // Activity is null, none of this block runs.
        Activity?.RunOnUiThread(() =>
        {
            ColapseFeedbackControl();
            ColapseAwardControl();
            ColapseFontViewControl();
            
            //check if bvc is not locked
            if (_bvc.IsLocked == false)
            {
                _bvc.IsExpanded = false;
                // The view type becomes Image only when both the current and the previous page
                // index are below 900000000. For example, current 3 and previous 2 give Image,
                // while a current or previous index of 900000000 or more keeps the current view
                // type.
                _bvc.SetViewType(BookVM.CurrentPageIndex < 900000000
                    ? (BookVM.PreviousPageIndex < 900000000
                        ? BookViewState.Image
                        : _bvc.CurrentView)
                    : _bvc.CurrentView);
            }
            else
            {
                // A locked panel keeps its current view type, but it is still collapsed.
                _bvc.IsExpanded = false;
                _bvc.SetViewType(_bvc.CurrentView);
            }

            // Task mode always animates at full scale and returns here, so the test-book and other
            // layout branches below are skipped.
            if (IsTaskMode())
            {
                BookViewLayoutChangeAnimation(_bvc.CurrentView, 1, 1);
                return;
            }

            if (IsTestBook() && !IsMH())
            {
                // In a test book, the layout animation runs only when leaving or entering an index
                // of 0 or below.
                if (BookVM.PreviousPageIndex <= 0 || BookVM.CurrentPageIndex <= 0)
                    BookViewLayoutChangeAnimation(_bvc.CurrentView, 1, 1);

                if (_trp != null)
                {
                    // The progress control is rebuilt for the new page index and put back into the
                    // same parent, so it keeps its place among the siblings.
                    LinearLayout parent = _trp.Parent as LinearLayout;
                    parent.RemoveView(_trp);
                    _trp = DrawTestResultProgress(false,BookVM.CurrentPageIndex);
                    parent.AddView(_trp);
                }

                //If question is, ask to re-record page
                if (_aiResultsViewModel != null && IsFeedBack && _aiResultsViewModel.GetPageInxForFeedback() == BookVM.CurrentPageIndex && (_aiResultsViewModel.FeedbackMode == 1 || _aiResultsViewModel.FeedbackMode == 2))
                {                     
                    // Shown only when feedback is active, the feedback page is the page just
                    // reached, and the feedback mode is 1 or 2. The mode picks which localized
                    // prompt is shown, and the dialog hides its cancel button.
                    var confirmBackMsg = new Intent(Activity, typeof(ConfirmDlg));                    
                    confirmBackMsg.PutExtra(ConfirmDlg.PARAM_QUESTION, ViewModel.BaseViewModel.LocalizedString(_aiResultsViewModel.FeedbackMode == 1 ? "feedbackAI_StartOverwritingGroup01" : "feedbackAI_StartOverwritingGroup02"));
                    confirmBackMsg.PutExtra(ConfirmDlg.PARAM_CANCEL_HIDDEN, true);
                    StartActivity(confirmBackMsg);
                }                
            }
            else if (BookVM.PreviousPageIndex < 900000000)
            {
                // When the previous index is below 900000000, the animation runs only with
                // USE_BigView. From a higher previous index, the else branch always animates.
                if (USE_BigView)
                    BookViewLayoutChangeAnimation(_bvc.CurrentView, 1, 1);
            }
            else 
                BookViewLayoutChangeAnimation(_bvc.CurrentView, 1, 1);
        });
    }

    /// <summary>
    /// Called to resync the view with the narration clock. In the Reading and Tasks states it
    /// updates the highlighted word, and in the Questions state it stops narration once the clock
    /// passes the current question's end time.
    /// </summary>
    private void RefreshPage()
    {
        var ct = NarrationMgr.CurrentTime;
        if (BookVM != null && (BookVM.CurrentState == BookViewModel.BookState.Reading ||
                               BookVM.CurrentState == BookViewModel.BookState.Tasks))
        {
            // If no new word is reported, the word the view model already holds is highlighted
            // again with play time 0. NewPlayWord ignores a repeat of the current id unless a full
            // clear is pending.
            var it = BookVM.CheckIfNewWord(ct);
            if (it.Item1 > 0)
                RefreshCurrentWord(it.Item1, it.Item2, it.Item3);
            else if (BookVM?.CurrentWord is var (spok, spe) && spok > 0)
                NewPlayWord(spok, spe, 0);
        }
        else
            if (BookVM != null &&
                BookVM.CurrentState == BookViewModel.BookState.Questions &&
                ct > BookVM.CurrentQuestionsVM.CurrentQuestionEndTime)
            {
                NarrationMgr.Stopnarration();   
            }
    }

    /// <summary>
    /// Forwards to NewPlayWord unchanged.
    /// </summary>
    private void RefreshCurrentWord(int id, string spelling, double playtime)
    {
        NewPlayWord(id, spelling, playtime);
        
    }

    /// <summary>
    /// Records the new word id and schedules HighlightWord on the text area's queue. _wordProcessed
    /// stays true until HighlightWord has run, so calls made in the meantime return without
    /// scheduling another update.
    /// </summary>
    public void NewPlayWord(int id, string spelling, double playtime)
	{
        try
        {
            if (_wordProcessed) return;
            // Repeating the current id does nothing unless _clearall asks for every highlight to
            // be reset.
            if (_currPlayW == id)
            {
                if (!_clearall)
                    return;
            }
            else
            {
                // The old id is kept in _prevPlayW so HighlightWord can restore that word's
                // background.
                _prevPlayW = _currPlayW;
                _currPlayW = id;
            }

            _wordProcessed = true;

            if (Activity != null)
                _textArea.Post(() => HighlightWord(id, IsPlaying));
            else
                _wordProcessed = false;
        }
        catch (System.Exception e)
        {
            // On failure all highlight state is reset so the next word starts cleanly. The
            // exception is logged and rethrown to the caller.
            _clearall = false;
            _currPlayW = -1;
            _prevPlayW = -1;
            _wordProcessed = false;
            BaseViewModel.LogMessage("BookPageView NewPlayWord error: " + e.Message, LogVerbosity.Critical);
            throw;
        }
	}

    /// <summary>
    /// Runs on the text area's UI queue. It gives the word layer matching id the active background
    /// while playing, or its touched or plain background otherwise, and restores the background of
    /// the previous word. When _clearall is set, it instead resets every layer and the tracking
    /// ids. Either way it ends by releasing _wordProcessed.
    /// </summary>
    private void HighlightWord(int id, bool isPlaying)
    {
        if (!_clearall)
        {
            var frameLayout = _layers.Values.FirstOrDefault(x => x.Word.ID == id);
            if (frameLayout != null)
            {
                // Any fade animation still running on the layer is cancelled first, so it cannot
                // overwrite the background set next.
                if (frameLayout._fadeIn != null)
                    frameLayout._fadeIn.Cancel();
                if (frameLayout._fadeOut != null)
                    frameLayout._fadeOut.Cancel();    
                
                frameLayout.Background = isPlaying ? _gdWordActive 
                                                   : frameLayout.IsHighlighted ? _gdWordTouched : _gdWord;
            } 

            //Remove the highlight of the previous word
            if (_prevPlayW >= 0)
            {
                // A negative _prevPlayW means there is no earlier word to restore. -1 is the value
                // set after a reset.
                var previousframeLayout = _layers.Values.FirstOrDefault(x => x.Word.ID == _prevPlayW);
                if (previousframeLayout != null)
                {
                    previousframeLayout.Background = previousframeLayout.IsHighlighted ? _gdWordTouched : _gdWord;
                }
            }
        }
        else
        {
            foreach (var l in _layers)
            {
                if (l.Value._fadeIn != null)
                    l.Value._fadeIn.Cancel();
                if (l.Value._fadeOut != null)
                    l.Value._fadeOut.Cancel();
                
                // The full reset keeps each word's touched state, giving touched words
                // _gdWordTouched and all others _gdWord.
                l.Value.Background = l.Value.IsHighlighted ? _gdWordTouched : _gdWord;
            }
            _clearall = false;
            _currPlayW = -1;
            _prevPlayW = -1;
        }

        _wordProcessed = false;
    }

    /// <summary>
    /// Moves one page back. It cancels playback-to-the-end, is ignored while a feedback recording
    /// is in progress, and stops audio and clears page states before BookVM.BackPage.
    /// </summary>
    private void _btnBack_Click(object sender, EventArgs e)
    {
        if (BookVM == null)
            return;
        if ((BookVM != null))
        {
            if (_tsc != null && _tsc.PlayRecordsToTheEnd)
            {
                _tsc.PlayRecordsToTheEnd = false;
                _autoplayedPageIndex = -1;
            }
            else if (_tsc != null && IsFeedBack && _tsc.CurrentRecordingView == ToolStripControl.RecordingViewType.Recording)
            {
                // In feedback mode, an active recording blocks page navigation completely: no
                // audio is stopped and the page stays.
                return;
            }

            // Audio is quit and reported as cancelled before the page change, so narration does
            // not carry over to the new page.
            QuitAudio(false);
            BookVM?.AudioCancelled();

            ClearPagesStates();
            SetCurrentPage();
        }
       
        BookVM.BackPage(true);
        RedrawTestBookToolStrip();
    }

    /// <summary>
    /// Moves one page forward under the same rules as the back button, then calls BookVM.NextPage
    /// and refreshes the test-book tool strip.
    /// </summary>
    private void _btnNext_Click(object sender, EventArgs e)
    {
        if (BookVM == null)
            return;
        if ((BookVM != null))
        {
            if (_tsc != null && _tsc.PlayRecordsToTheEnd)
            {
                _tsc.PlayRecordsToTheEnd = false;
                _autoplayedPageIndex = -1;
            }
            else if (_tsc != null && IsFeedBack && _tsc.CurrentRecordingView == ToolStripControl.RecordingViewType.Recording)
            {
                return;
            }

            QuitAudio(false);
            BookVM?.AudioCancelled();

            ClearPagesStates();
            SetCurrentPage();
        }

        BookVM.NextPage(true);
        RedrawTestBookToolStrip();
    }

    /// <summary>
    /// After a page move, test books and assessments are put back into the Question state. Test
    /// books also redraw the main tool strip.
    /// </summary>
    private void RedrawTestBookToolStrip()
    {
        if (IsTestBook() && _tsc != null)
        {
            if (BookVM.CurrentState != ViewModel.BookViewModel.BookState.Question)
                BookVM.CurrentState = ViewModel.BookViewModel.BookState.Question;

            InitMainStripCurr(false);
        }

        if (IsAssessment() && BookVM.CurrentState != ViewModel.BookViewModel.BookState.Question)
            BookVM.CurrentState = ViewModel.BookViewModel.BookState.Question;
    }

    /// <summary>
    /// Redraws the pager for the current index, passing -1 as the second argument, and collapses
    /// the award panel. It returns only when BookVM is null.
    /// </summary>
    public void SetCurrentPage()
    {
        if (BookVM?.CurrentPageIndex == null)
            return;

        DrawPagerItem(BookVM.CurrentPageIndex, -1);
        ColapseAwardControl();
    }

    /// <summary>
    /// Rewrites the first svg element so it fills its container at the given size and returns the
    /// new markup. Content that is null or has no "svg" text comes back unchanged; content that
    /// fails to parse returns null.
    /// </summary>
    public string ResizeSVG(string SVGContent, double width, double height)
    {
        ViewModel.BaseViewModel.LogMessage("Width: "+width, LogVerbosity.Verbose);
        ViewModel.BaseViewModel.LogMessage("Height: "+height, LogVerbosity.Verbose);

        if (SVGContent == null || !SVGContent.ToLower().Contains("svg"))
            return SVGContent;

        bool attrNotFound = false;

        try
        {
            var doc = new System.Xml.XmlDocument();
            doc.LoadXml(SVGContent);

            System.Xml.XmlNodeList svgList = doc.GetElementsByTagName("svg");
            if (svgList != null && svgList.Count > 0)
            {
                var svgElement = svgList[0];
                // The image-rendering attribute is removed before the other attributes are
                // rewritten.
                svgElement.Attributes.RemoveNamedItem("image-rendering");


                foreach (System.Xml.XmlAttribute attr in svgElement.Attributes)
                {
                    if (attr.Name == "x")
                        attr.Value = "0px";
                    if (attr.Name == "y")
                        attr.Value = "0px";

                    if (attr.Name == "width")
                        attr.Value = "100%";
                    if (attr.Name == "height")
                        attr.Value = "100%";

                    // Names are compared in lower case, so "viewBox" matches here. For width 2048
                    // and height 1536, the value becomes "0 0 2048 1536", and Math.Round drops any
                    // fractional size.
                    if (attr.Name.ToLower() == "viewbox")
                    {
                        attr.Value = "0 0 " + Math.Round(width) + " " + Math.Round(height);
                        // attrNotFound is set when a viewBox or viewport attribute exists, so a
                        // new viewbox attribute is appended only when neither is present.
                        attrNotFound = true;
                    }

                    if (attr.Name.ToLower() == "viewport")
                    {
                        attr.Value = "0 0 " + Math.Round(width) + " " + Math.Round(height);
                        attrNotFound = true;
                    }

                    if (attr.Name.ToLower() == "enable-background")
                    {
                        // An enable-background attribute gets the same size, for example "new 0 0
                        // 2048 1536". A style attribute that mentions enable-background is
                        // replaced entirely by that one declaration.
                        attr.Value = "new 0 0 " + Math.Round(width) + " " + Math.Round(height);
                    }
                    if (attr.Name.ToLower() == "style" && attr.Value.ToLower().Contains("enable-background"))
                    {
                        attr.Value = "enable-background:new 0 0 " + Math.Round(width) + " " + Math.Round(height);
                    }
                }

                if (!attrNotFound)
                {
                    //Attribut hinzufügen
                    var viewbox = doc.CreateAttribute("viewbox");
                    viewbox.Value = "0 0 " + Math.Round(width) + " " + Math.Round(height);
                    svgElement.Attributes.Append(viewbox);
                }
            }

            // A second pass over the same element sets width and height to 100% again.
            if (svgList != null && svgList.Count > 0)
            {
                var svgElement = svgList[0];

                foreach (System.Xml.XmlAttribute attr in svgElement.Attributes)
                {
                    if (attr.Name == "width")
                        attr.Value = "100%";
                    if (attr.Name == "height")
                        attr.Value = "100%";
                }
            }

            SVGContent = doc.InnerXml;

            return SVGContent;
        }
        catch (System.Exception ex)
        {
            ViewModel.BaseViewModel.LogMessage("ResizeSVG Error: " + ex.Message, LogVerbosity.Critical);
            // Returning null lets callers tell a parse failure apart from unchanged input, as
            // RefreshSVG does with its ?? fallback.
            return null;
        }
    }

    /// <summary>
    /// Wraps the page SVG in a minimal transparent HTML body and loads it into _webView. With
    /// ignoreBookVM, the BookVM check is skipped and the SVG is resized to 2048 by 1536 unless it
    /// already declares a 600 by 600 viewBox. With force, it loads immediately on the calling
    /// thread; otherwise it posts to the UI thread.
    /// </summary>
    private void RefreshSVG(string sb, bool force = false, bool ignoreBookVM = false)
    {
        if (!ignoreBookVM)
        {
            if (BookVM == null)
                return;
        }
        else
        {
            if (!sb.Contains(@"viewBox=""0 0 600 600"""))
            {
                // If ResizeSVG fails and returns null, the original markup is used.
                sb = ResizeSVG(sb, 2048, 1536) ?? sb;
            }
        }

        string before = "<html><head><meta name=\"viewport\" content=\"width = device - width,minimum - scale = 1, maximum - scale = 1\" /></head><body>   ";
        string after = "</body></html>";

        // An HTML wrapper matching these exact strings is stripped, so the SVG is not nested
        // inside a second html document.
        sb = sb.Replace(before, "");
        sb = sb.Replace(after, "");

		string svg = sb;

		string sHtml = "<html><body style='margin:0px;padding:0px;border:0px;text-align:center;background-color:transparent;height:100%;width:100%;'>" + svg + "</body></html>";
		
		if(force)
		{
			// With force, an empty document is loaded first and the page content right after it.
			_webView.LoadDataWithBaseURL(null, "<html><body></body></html><img></img>", "text/html", "utf-8", null);
			_webView.LoadDataWithBaseURL(null, sHtml, "text/html", "utf-8", null); 
		}
		else 
        {
            Activity?.RunOnUiThread(() =>
            {
                _webView.LoadDataWithBaseURL(null, sHtml, "text/html", "utf-8", null);
            });            
        }
    }

	/// <summary>
	/// fCurr ends up equal to fNew in both branches, so the font switched to is always fNew. The
	/// page label is then sized and the page redrawn.
	/// </summary>
	public void ChangeFont(Enums.Font fNew)
	{
        Enums.Font fCurr = Enums.Font.Fibel;
        fCurr = ViewModel.BaseViewModel.CurrentUserViewModel.GetFontForLanguage((Enums.Language)_booklanguage);
        if (fCurr != fNew)
            fCurr = fNew;

        BookVM.SwitchFont(fCurr);
        SetFont(ref _tf);

        if (_lblPage != null)
        {
            // OpenDyslexic gets 25.6 sp, which is 1.6 times the 16 sp used for every other font.
            _lblPage.SetTextSize(ComplexUnitType.Sp, _f == Enums.Font.OpenDyslexic ? 25.6f : 16);
            _lblPage.Typeface = _tf;
        }

        RedrawPage(model, true);
    }

    /// <summary>
    /// Sizes the home button to a tenth of the shorter screen side, for example 108 px on a 1080 by
    /// 1920 screen. It picks an arrow icon when viewing another user's book, profile recordings or
    /// writings, or an assessment; the themed books icon otherwise; and a cancel icon in task mode
    /// unless coming from profile writings.
    /// </summary>
    private void SetHomeIcon()
    {
        string homeIcon = ViewModel.BaseViewModel.GetIcon(Common.ThemesKeys.BookView_booksBTN, "V1"); ;
        int homeIconID = Context.Resources.GetIdentifier(homeIcon, "drawable", Context.PackageName);

        var minScreenSize = Math.Min(Context.Resources.DisplayMetrics.HeightPixels,
            Context.Resources.DisplayMetrics.WidthPixels);
        var iconWidthHeight = minScreenSize / 10;

        var lay = new RelativeLayout.LayoutParams(LP.WW);
        lay.Width = (_bookOwner.ID != BaseViewModel.CurrentUser.ID || IsFromProfileRecordings || IsFromProfileWritings)
            ? (int)(29 * lu) : iconWidthHeight;
        lay.Height = (_bookOwner.ID != BaseViewModel.CurrentUser.ID || IsFromProfileRecordings || IsFromProfileWritings)
            ? (int)(44 * lu) : iconWidthHeight;

        // For example, 1080 / 40 gives a margin of 27 px. The later branches all reset the size to
        // iconWidthHeight and the margins to 0, so these first values do not survive.
        var marginPx = (int)Math.Min(Resources.DisplayMetrics.HeightPixels,
            Resources.DisplayMetrics.WidthPixels) / 40;

        lay.AddRule(LayoutRules.AlignParentStart);
        if (_bookOwner.ID != BaseViewModel.CurrentUser.ID || IsFromProfileRecordings || IsFromProfileWritings)
        {
            lay.TopMargin = marginPx;
            lay.LeftMargin = marginPx;
        }
        else
        {
            lay.TopMargin = 0;
            lay.LeftMargin = 0;
        }

        if (_bookOwner.ID != BaseViewModel.CurrentUser.ID ||IsFromProfileRecordings || IsFromProfileWritings || IsAssessment())
        {
            lay.Width = iconWidthHeight;
            lay.Height = iconWidthHeight;
            lay.TopMargin = 0;
            lay.LeftMargin = 0;
            _btnHome.SetImageResource(Resource.Drawable.icon_arrow);
            // The arrow is tinted white, while the themed icon in the else branch uses
            // _ControlsColor.
            _btnHome.SetColorFilter(Resource.Color.white.ToColor(Context));
            _btnHome.SetPadding((int)(2 * lu), (int)(2 * lu), (int)(2 * lu), (int)(2 * lu));
            _btnHome.LayoutParameters = lay;
        }
        else
        {
            lay.Width = iconWidthHeight;
            lay.Height = iconWidthHeight;
            lay.TopMargin = 0;
            lay.LeftMargin = 0;
            _btnHome.LayoutParameters = lay;
            _btnHome.LayoutParameters = lay;
            _btnHome.SetImageResource(homeIconID);
            _btnHome.SetColorFilter(_ControlsColor);
            _btnHome.SetPadding((int)(2 * lu), (int)(2 * lu), (int)(2 * lu), (int)(2 * lu));
        }
        
        if (IsTaskMode() && !IsFromProfileWritings)
        {
            lay.Width = iconWidthHeight;
            lay.Height = iconWidthHeight;
            lay.TopMargin = 0;
            lay.LeftMargin = 0;
            _btnHome.LayoutParameters = lay;
            _btnHome.SetImageResource(Resource.Drawable.cancel);
            _btnHome.SetPadding((int)(2 * lu), (int)(2 * lu), (int)(2 * lu), (int)(2 * lu));
        }
    }

    /// <summary>
    /// In task mode it leaves recording if a question is active, then either finishes the activity
    /// or returns to the page list. Otherwise it stops playback-to-the-end, clears the chooser's
    /// opening flag, records an assessment result when due, and goes back.
    /// </summary>
    private void BtnHomeOnClick(object sender, EventArgs e)
    {
        if (IsTaskMode())
        {
            if (BookVM.CurrentState == ViewModel.BookViewModel.BookState.Question)
                _tsc?.BackFromRecording(_tsc.CurrentRecordingView);

            // Another user's writings opened from a profile close the whole activity instead of
            // returning to the page list.
            if (_bookOwner.ID != BaseViewModel.CurrentUser.ID && IsFromProfileWritings)
            {
                Activity.Finish();
                return;
            }
 
            BookVM.BackToPages();
            RedrawPage(model, false);
        }
        else
        {
            if (_tsc != null)
            {
                _tsc.PlayRecordsToTheEnd = false;
                _autoplayedPageIndex = -1;
            }
            
            BookChooser._isBookViewOpening = false;

            if (IsAssessment())
            {
                // The chooser flag is set on every exit from an assessment, whether or not the
                // level below gets stored.
                BookChooser._AfterAssessmentTest = true;
                // Once each of its chosen pages is recorded, the test book's level is the level
                // assessed, and the test is no longer needed.
                if (_pagesShowen.Values.All(p => BookVM.IsPageRecorded(p)))
                    BaseViewModel.CurrentUserViewModel.SetAssesmentTestForLanguage(BookVM.Language, BookVM.ReadingLevel, DateTime.UtcNow);
            }
            
            Activity.OnBackPressed();
        }
    }

    /// <summary>
    /// Returns true when closing is taken over here, either in task mode or by showing a
    /// confirmation dialog, and false when the caller may go on closing. The cleanup above those
    /// checks runs in every case.
    /// </summary>
    public bool CloseView()
    {
        _isClosedView = true;

        if (_tsc != null)
        {
            _tsc.PlayRecordsToTheEnd = false;
            _autoplayedPageIndex = -1;
        }
        
        var mainActivity = Context;
        // An open recording splash is cancelled and the task view shown again before the dialog
        // checks.
        if (mainActivity != null && rlRecordSplash != null && rlRecordSplash.Visibility == ViewStates.Visible)
        {
            if (_tsc != null)
            {
                _tsc.CancelStartRecording();
            }
            SetTaskVisibility(true);
        }
        
        if (mainActivity != null && rlTaskSplash != null && rlTaskSplash.Visibility == ViewStates.Visible)
        {
            CancelTask();
        }

        if (_RTAnim != null)
        {
            _RTAnim.Stop();
            _RTAnim = null;
        }
        
        // Audio is cancelled only while BookVM reports it is playing.
        if (BookVM != null && BookVM.IsPlaying)
        {
            BookVM?.AudioCancelled();
        }
        
        if (_tsc != null && _tsc.CurrentView == ToolStripControl.CurrentViewType.Record)
        {
            _tsc.StopTiming(true);
            // Both the shared AVManager recording and this view's recording are stopped.
            ViewModel.AVManager.StopRecording(false);
            StopRecording();
        }
        if (IsTaskMode())
        {
            // Task mode is not a real close: the flag is cleared and the home button logic returns
            // to the page list.
            _isClosedView = false;
            BtnHomeOnClick(null, null);
            return true;
        }

        // Only a child user in a test book whose questions are not completed, and without
        // _isAllowClose, is held back. The three dialogs are tried in order, and only the first
        // one that applies is shown.
        if (!_isAllowClose && IsTestBook() && BaseViewModel.CurrentUser.UserEnumType == UserType.Child && !BookVM.IsQuestionsCompleted)
        {
            // Some recordings exist but the book is not fully recorded, so the child is asked to
            // record more pages.
            if (BookRecordingViewModel.Recordings.Any() && !BookVM.IsBookRecorded)
            {
                _isShowModalDLG = true;
                Intent confirmBackMsg = new Intent(Activity, typeof(ConfirmDlg));
                confirmBackMsg.PutExtra(ConfirmDlg.PARAM_OUTSIDE_FINISH, "true");
                confirmBackMsg.PutExtra(ConfirmDlg.PARAM_QUESTION,
                    ViewModel.BaseViewModel.LocalizedString("testbookVM_RecordMorePages"));
                confirmBackMsg.PutExtra(ConfirmDlg.PARAM_CANCEL,
                    ViewModel.BaseViewModel.LocalizedString("introduction_skip"));
                confirmBackMsg.PutExtra(ConfirmDlg.PARAM_ADDITIONAL_BACKCANCEL, "1");
                confirmBackMsg.PutExtra(ConfirmDlg.PARAM_OK,
                ViewModel.BaseViewModel.LocalizedString("baseVM_OKAlert"));
                confirmBackMsg.PutExtra(ConfirmDlg.PARAM_IMAGE, "icon_microphone");

                // Request code 33 is shared by both recording prompts, and code 34 is used for the
                // questions prompt below.
                StartActivityForResult(confirmBackMsg, 33);
                _isClosedView = false;
                return true;
            }

            if (!BookVM.IsBookRecorded)
            {
                _isShowModalDLG = true;
                Intent confirmBackMsg = new Intent(Activity, typeof(ConfirmDlg));
                confirmBackMsg.PutExtra(ConfirmDlg.PARAM_OUTSIDE_FINISH, "true");
                confirmBackMsg.PutExtra(ConfirmDlg.PARAM_QUESTION,
                    ViewModel.BaseViewModel.LocalizedString("testbookVM_NoRecordingsAreDone"));
                confirmBackMsg.PutExtra(ConfirmDlg.PARAM_CANCEL,
                    ViewModel.BaseViewModel.LocalizedString("baseVM_OKAlert"));
                confirmBackMsg.PutExtra(ConfirmDlg.PARAM_ADDITIONAL_BACKCANCEL, "1");
                confirmBackMsg.PutExtra(ConfirmDlg.PARAM_OK,
                    ViewModel.BaseViewModel.LocalizedString("onboardingChildPage3"));
                confirmBackMsg.PutExtra(ConfirmDlg.PARAM_IMAGE, "icon_norecords");

                StartActivityForResult(confirmBackMsg, 33);
                _isClosedView = false;
                return true;
            }

            if (BookVM.IsQuestionsAccessible && !BookVM.IsQuestionsCompleted)
            {
                _isShowModalDLG = true;
                Intent confirmBackMsg = new Intent(Activity, typeof(ConfirmDlg));
                confirmBackMsg.PutExtra(ConfirmDlg.PARAM_OUTSIDE_FINISH, "true");
                string strQuestBackMsg =
                    ViewModel.BaseViewModel.LocalizedString("testbookVM_AnswerTheQuestionsNow");
                // A partially answered question set gets a different message from an untouched
                // one.
                if (BookVM.CurrentQuestionsVM != null && BookVM.CurrentQuestionsVM.IsQuestionsAnsweredPartially())
                    strQuestBackMsg = ViewModel.BaseViewModel.LocalizedString("testbookVM_NotAllQuestions");
                confirmBackMsg.PutExtra(ConfirmDlg.PARAM_QUESTION, strQuestBackMsg);
                confirmBackMsg.PutExtra(ConfirmDlg.PARAM_CANCEL,
                    ViewModel.BaseViewModel.LocalizedString("introduction_skip"));
                confirmBackMsg.PutExtra(ConfirmDlg.PARAM_ADDITIONAL_BACKCANCEL, "1");
                confirmBackMsg.PutExtra(ConfirmDlg.PARAM_OK,
                    ViewModel.BaseViewModel.LocalizedString("baseVM_OKAlert"));
                confirmBackMsg.PutExtra(ConfirmDlg.PARAM_IMAGE, "icon_questions");

                StartActivityForResult(confirmBackMsg, 34);
                _isClosedView = false;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Rebuilds the page image on a worker thread and refreshes the credits on the calling thread.
    /// The catch here covers only scheduling and RefreshCredits, because the task is not awaited.
    /// </summary>
    public void UpdatePageImage()
	{
        try
        {
            Task.Run(() =>
            {
                if (BookVM != null)
                {
                    // The non-forced RefreshSVG posts its web view load back to the UI thread, so
                    // calling it from a worker thread reaches the view safely.
                    RefreshSVG(BookVM.CurrentPageImageHTML);
                }
            });
            RefreshCredits();
        }
        catch (System.Exception ex)
        {
            ViewModel.BaseViewModel.LogMessage("UpdatePageImage: " + ex.Message, LogVerbosity.Critical);
        }             
	}

    /// <summary>
    /// Publishes the current page index to the shared static CurrentDrawnPage right away, then
    /// refreshes controls, page state, image and text on the UI thread.
    /// </summary>
    public void UpdateButtons()
    {
        if (BookVM != null)
            ViewModel.BookViewModel.CurrentDrawnPage = BookVM.CurrentPageIndex;

        Activity?.RunOnUiThread(() =>
        {
            if (BookVM != null)
            {
                SetControlsVisibility();
                SetTaskIsReaded();
                try
                {
                    ClearPagesStates();
                    SetCurrentPage();
                    UpdatePageImage();

                    // The text is added in its reduced form only when the full font size is no
                    // larger than the title size and the book view state is active. Any exception
                    // from these steps is discarded.
                    AddText((_FontSizeFull <= _titleFontSize && _bvc.CurrentView == BookViewState.BookView));
                }
                catch 
                {

                }
            }
        });
    }
}
