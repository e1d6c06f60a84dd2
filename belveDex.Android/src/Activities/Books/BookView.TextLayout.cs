/*
 * Decides which navigation, task, tab, result and feedback controls the book page shows for the
 * current mode, updates the cover credits, and routes audio, question and subscription-warning
 * events. Most of the code sizes the page text: the Calculate methods start from the shorter
 * screen side, scale it down by the book language's level count and the reading level, and then
 * take the smallest size that DrawTextForCalc reports for any page. The results are written to
 * static BookViewModel properties, and AddText later reads them back to clear the word layers and
 * draw the current page through DrawText. UpdateButtonsUI runs the steps in order: control
 * visibility first, then the page image if requested, then the text. The _IsDrawn flag stops
 * AddText from re-entering while a draw is in progress.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;

using Android.OS;
using Android.Views;
using Android.Widget;
using Android.App;
using Android.Content;
using Android.Util;
using Android.Graphics;
using Android.Content.Res;
using Android.Content.PM;
using Android.Preferences;
using Android.Media;


using Java.Util;
using Common;
using Common.Enums;
using ViewModel;
using Model;
using Android.Graphics.Drawables;
using belveDex.Android.Activities.Subscriptions;
using Android.Hardware;
using belveDex.Android.Activities.Books.Controls;
using Xamarin.Essentials;
using Color = Android.Graphics.Color;
using Plugin.CurrentActivity;
using Android.Text;
using Rect = Android.Graphics.Rect;
using System.Xml.Linq;

namespace belveDex.Android.Activities.Books
{ 
	/// <summary>
	/// Book Page View - will display the passed page number and other navigation controls
	/// </summary> 
    public partial class BookView : BaseView, Common.IAudioController, Common.IRecorderController, ICaptionContainerView
	{
        #region UI Controls member declaration

        /// <summary>
        /// Mehtod to change the visibility of controls on this view based upon conditions
        /// </summary>
        public void SetControlsVisibility(){
			// Returns early until the view model and these controls exist, so callers may invoke
			// it at any time. The assessment and test branches below also use _rlT, _tsc and
			// _rlTestResults directly, so those must already be inflated when such a book reaches
			// this method.
			if ((BookVM == null || _btnBack == null || _btnNext == null || _tabsLayout == null || _awardsLayout == null || _bvc == null)) return;
            //MH
            if (IsTaskMode())
            {
                // The task button shows in task mode unless the page was opened from profile
                // recordings.
                if (_btnTask != null)
                    _btnTask.Visibility = IsFromProfileRecordings ? ViewStates.Gone : ViewStates.Visible;
                _btnBack.Visibility = ViewStates.Invisible;
                _btnNext.Visibility = ViewStates.Invisible;
                _tabsLayout.Visibility = ViewStates.Invisible;
                _awardsLayout.Visibility = ViewStates.Invisible;
                this.SetHomeIcon();
                this.SetTaskVisibility(false);
                _bvc.Visibility = ViewStates.Gone;
                if (_fvc != null && _fvc.Visibility != ViewStates.Gone)
                    _fvc.Visibility = ViewStates.Gone;
                if (_ac != null)
                    _ac.Visibility = ViewStates.Invisible;
                if (_fb != null)
                    _fb.Visibility = ViewStates.Invisible;
                // Returning here skips every later rule, including the full-view, _fb, _ac and
                // _trp adjustments at the end.
                return;
            }
            else
            {
                if (_btnTask != null)
                    _btnTask.Visibility = ViewStates.Gone;
                // Invisible, not Gone, keeps the button's layout space, so the other controls stay
                // where they are when back or next is disabled.
                _btnBack.Visibility = BookVM.IsBackButtonEnabled ? ViewStates.Visible : ViewStates.Invisible;
                _btnNext.Visibility = BookVM.IsNextButtonEnabled ? ViewStates.Visible : ViewStates.Invisible;
                _tabsLayout.Visibility = ViewStates.Visible;
                this.SetHomeIcon(); 
            }
            // Assessment and test-book rules run after the general ones and override them. When AI
            // results are showing, the tabs and _tsc are hidden and the results panel takes their
            // place.
            if (IsAssessment())
            {
                _bvc.Visibility = ViewStates.Gone;
                _awardsLayout.Visibility = ViewStates.Invisible;
                this.SetTaskVisibility(false);
                _btnBack.Visibility = ViewStates.Invisible;
                _btnNext.Visibility = ViewStates.Invisible;
                _rlT.Visibility = ViewStates.Invisible;
                if (_fvc != null)
                    _fvc.Visibility = ViewStates.Gone;
                if (_ac != null)
                    _ac.Visibility = ViewStates.Gone;
                if (_fb != null)
                    _fb.Visibility = ViewStates.Invisible;
                _tsc.Visibility = IsAIResult() ? ViewStates.Invisible : ViewStates.Visible;
                _tabsLayout.Visibility = IsAIResult() ? ViewStates.Invisible : ViewStates.Visible;
                _rlTestResults.Visibility = IsAIResult() ? ViewStates.Visible : ViewStates.Gone;
            }
            else if (IsTestBook())
            {
                _bvc.Visibility = ViewStates.Gone;
                _awardsLayout.Visibility = ViewStates.Invisible;
                SetTaskVisibility(false);
                _rlT.Visibility = IsAIResult() ? ViewStates.Invisible : ViewStates.Visible;
                //changing index for results screen
                var vs = IsAIResult() ? ViewStates.Visible : ViewStates.Gone;
                // ClearPagesStates runs only when the results panel is visible now and is about to
                // be hidden, which resets the page states on the way back from the results screen.
                if (vs != _rlTestResults.Visibility)
                {
                    if (_rlTestResults.Visibility == ViewStates.Visible)
                        ClearPagesStates();
                }
                _rlTestResults.Visibility = vs;
                if (IsAIResult())
                { 
                    _tabsLayout.Visibility = ViewStates.Invisible;
                    _btnBack.Visibility = ViewStates.Invisible;
                    _btnNext.Visibility = ViewStates.Invisible;
                }
            }
            else
            {
                // A normal reading book gets the page controls, awards and the task button, still
                // subject to the rules in SetTaskVisibility.
                _bvc.Visibility = ViewStates.Visible;
                _awardsLayout.Visibility = ViewStates.Visible;
                SetTaskVisibility(true);
            }
            //full view off
            if (_fvc != null && _fvc.Visibility != ViewStates.Gone)
                _fvc.Visibility = ViewStates.Gone;
            // A feedback control that is already Gone stays Gone, and any other state is forced
            // back to Visible. The nested test reduces to "the current user owns the book and is
            // not a teacher": a student viewing their own book loses the control, while a teacher
            // keeps whatever state it has.
            if (_fb != null)
            {
                if (_fb.Visibility != ViewStates.Gone)
                    _fb.Visibility = ViewStates.Visible;
                if (_bookOwner.ID == BaseViewModel.CurrentUser.ID || BaseViewModel.CurrentUser.UserEnumType == UserType.Teacher)
                {
                    if (BaseViewModel.CurrentUser.UserEnumType != UserType.Teacher)
                        _fb.Visibility =  ViewStates.Gone;
                }
            }

			// Same ownership rule as for _fb, except that test books and assessments always hide
			// this control, whatever the user.
			if (_ac != null) {
                if (_ac.Visibility != ViewStates.Gone)
                    _ac.Visibility = ViewStates.Visible;
                if (_bookOwner.ID == BaseViewModel.CurrentUser.ID || BaseViewModel.CurrentUser.UserEnumType == UserType.Teacher)
                {
                    if (BaseViewModel.CurrentUser.UserEnumType != UserType.Teacher)
					    _ac.Visibility = ViewStates.Gone;
				}
                if(IsTestBook() || IsAssessment())
                {
					_ac.Visibility = ViewStates.Gone;
				}
			}
            if (IsTestBook())
            {
                // Reads the _isAIResult field directly rather than calling IsAIResult.
                if(_trp!=null)
                    _trp.Visibility = _isAIResult ? ViewStates.Invisible : ViewStates.Visible;
            }
        }

        /// <summary>
        /// The task button is shown only if visible is true, the page is not in task mode, the
        /// trimmed writing task is non-empty and the state is not WritingTask. In the WritingResult
        /// state of a non-test book, only users other than the owner see it. Every other path sets
        /// it Invisible.
        /// </summary>
        public void SetTaskVisibility(bool visible)
        {
            if (_btTask == null) return;
            if(BookVM == null) { _btTask.Visibility = ViewStates.Invisible; return;}
            if (visible)
            {
                if (!IsTaskMode() && BookVM.WritingTask.Trim().Length > 0 && BookVM.CurrentState != BookViewModel.BookState.WritingTask)
                {
                    if (!IsTestBook() && BookVM.CurrentState == BookViewModel.BookState.WritingResult)
                    {
                        if (BaseViewModel.CurrentUser.ID != _bookOwner.ID) 
                        {
                            _btTask.Visibility = ViewStates.Visible;
                            return;
                        }
                        _btTask.Visibility = ViewStates.Invisible;
                        return;
                    }
                    _btTask.Visibility = ViewStates.Visible;
                }
                else
                    _btTask.Visibility = ViewStates.Invisible;
            }
            else
                _btTask.Visibility = ViewStates.Invisible;
        }
        #endregion

        /// <summary>
        /// Publishes the current page index to the static CurrentDrawnPage before any drawing.
        /// Visibility is set before the text is redrawn, and the text uses full-mode sizing only
        /// when _bvc is in the Full view.
        /// </summary>
        public void UpdateButtonsUI(bool withImage = true)
        {
            if (BookVM != null)
                BookViewModel.CurrentDrawnPage = BookVM.CurrentPageIndex;
            if (BookVM != null)
            {
                SetControlsVisibility();

                if (withImage)
                { 
                    ClearPagesStates();
                    SetCurrentPage();
                    UpdatePageImage();
                }
                if(_bvc != null && _bvc.CurrentView == BookViewState.Full)
                    AddText(true);
                else
                    AddText(false);
            }            
        }

        /// <summary>
        /// Only the cover page (index 0) shows credits. Both names give "Authors &amp;
        /// Illustrators", and if one is empty the other stands alone, so authors "A" with no
        /// illustrators gives "A". With both empty, or in a test book, the label is cleared and
        /// Gone.
        /// </summary>
        public void RefreshCredits(){
			//Update UI - purely for states 0 - that display credits
			if (BookVM != null && BookVM.CurrentPageIndex == 0) {
                var authors = BookVM.Authors + " & " + BookVM.Illustrators;
                if (string.IsNullOrEmpty(BookVM.Illustrators) && !string.IsNullOrEmpty(BookVM.Authors))
                {
                    authors = BookVM.Authors;
                }
                else if (string.IsNullOrEmpty(BookVM.Authors) && !string.IsNullOrEmpty(BookVM.Illustrators))
                {
                    authors = BookVM.Illustrators;
                }
                // With the WeDoOne font, non-Arabic books get one leading space before the
                // credits.
                _lblPage.Text = _f == Font.WeDoOne && _booklanguage!= (int) Language.Arabic? " " + authors : authors;
				_lblPage.Visibility =  ViewStates.Visible;
                if (string.IsNullOrEmpty(BookVM.Authors) && string.IsNullOrEmpty(BookVM.Illustrators))
                {
                    _lblPage.Text = "";
                    _lblPage.Visibility = ViewStates.Gone;
                }
                if (IsTestBook())
                {
                    _lblPage.Text = "";
                    _lblPage.Visibility = ViewStates.Gone;
                }

            } else {
				_lblPage.Text = "";
				_lblPage.Visibility =  ViewStates.Gone;
			} 
		}
          
		#region IAudioController Members

        public void PlayAudio(){
			if (BookVM != null) {
				BookVM.PlayAudio(false, true); 
			}
        }

        /// <summary>
        /// One new rounded drawable is shared by every word layer. It uses Settings.TextBGColor and
        /// a 20 dp radius converted to pixels, which replaces any highlight background.
        /// </summary>
        public void StopAudio()
        {
            //Remove highlight of current word
            if (_layers != null && _layers.Count > 0)
            { 
				GradientDrawable shape = new GradientDrawable();
				shape.SetColor(Color.ParseColor(Settings.TextBGColor));
				shape.SetCornerRadius(20 * MainApplication.ScreenDensity);
                foreach (var layer in _layers)
                    layer.Value.Background = shape;
            }
            //stop audio
			try{
				// Any exception from the view model's stop call is swallowed, so stopping the
				// audio never fails the caller.
				if (BookVM != null)
					BookVM.StopAudio (false, true);
			}catch{
			}
        }

        private void BookViewController_AudioStopped()
        {
            // When audio stops because of a page turn, the play/pause image is left alone.
            if (BookVM != null && !BookVM.IsPageTurn)
            {
				SetPlayPauseStateImage();            
			}
        }

        private void BookViewController_AudioStarted()
        {
            if (BookVM != null)
            {
				// The questions view model is marked as playing before the image refresh, so the
				// refresh sees the new state.
				BookVM.CurrentQuestionsVM.IsPlaying = true;
				SetPlayPauseStateImage();
			}
        }
        #endregion

        #region Handle Button Presses

        public void QuestionsSwitch()
        {
            //crash that fragment is destoyed by the time this code is called they stop the book and bookview of fragment is destoyed by then so better to check if fragment is paused or not.
            if (IsPaused)
            {
                return;
            }
            // A teacher-owned book whose questions are already completed opens the results view
            // instead of the questions.
            if (BookVM != null && _bookOwner.UserEnumType == UserType.Teacher && BookVM.CurrentQuestionsVM.IsCompleted)
            {
                StartFragmentActivity<belveDex.Android.Activities.Questions.ResultsView>(false);
                return;
            }
            var dict = new Dictionary<string, string>();
            // PARAM_ISREVIEW "0" is passed only when neither the book owner nor the current user
            // is a teacher. Otherwise the question view gets no parameters.
            if (_bookOwner.UserEnumType != UserType.Teacher
                && BaseViewModel.CurrentUser.UserEnumType != UserType.Teacher
                )
                dict.Add("PARAM_ISREVIEW", "0");
            StartFragmentActivity<belveDex.Android.Activities.Questions.QuestionView>(dict, false);
        }

        public void BtnQuestions_TouchUpInside(object sender, EventArgs e)
        {
            // Nothing happens if the fragment is detached from its activity. On the UI thread, the
            // questions view model is reset to null and the state moved to Question before
            // switching.
            if (Activity != null)
                Activity.RunOnUiThread(
                new System.Action(() =>
                {
                    if (BookVM != null)
                    {
                        BookVM.CurrentQuestionsVM = null;
                        BookVM.CurrentState = BookViewModel.BookState.Question;
                        BookVM.IsPageTurn = false;
                    }
                    QuestionsSwitch();
                }));
        }

        /// <summary>
        /// view model started subscriptioon popup
        /// </summary>
        public void BaseViewModel_SubscriptionWarning()
        {
            // Audio is quit and cancelled and the page state reset before the dialog opens, so
            // playback does not continue behind it.
            if (Activity != null)
                Activity.RunOnUiThread(new System.Action(() =>
            {
                if (BookVM != null)
                {
                    QuitAudio(true);
					if (BookVM != null)
						BookVM.AudioCancelled();

                    ClearPagesStates();
                    SetCurrentPage();
                }
                SubscriptionWarningView d = SubscriptionWarningView.NewInstance(null);
                // Only non-teachers are sent to the subscription chooser, so a teacher's choice
                // just closes the dialog.
                d.OnSubscription += (object s, EventArgs e) =>
                {
                    //If the user is not a teacher
                    if (BaseViewModel.CurrentUser.UserEnumType != UserType.Teacher)
                    {
                        //Get the set the mode to purchase
                        Intent intent = new Intent(Activity, typeof(SubChooserView));
                        StartActivity(intent);

                    }
                };
                // Cancelling resets the static warning flag, which allows the warning to be raised
                // again later.
                d.OnCancel += (object s, EventArgs e) =>
                {
                    //re-enable
                    BookViewModel.IsSubscriptionWarningFlag = false;
                };
                FragmentTransaction ft = FragmentManager.BeginTransaction();
                // Any dialog already under this tag is removed in the same transaction, so at most
                // one copy is shown. It is also made non-cancelable, so it has to be closed
                // through its own buttons.
                global::Android.App.Fragment prev = FragmentManager.FindFragmentByTag("SubscriptionWarningView");
                if (prev != null)
                {
                    ft.Remove(prev);
                }
                ft.AddToBackStack(null);
                d.Cancelable = false;
                d.Show(ft, "SubscriptionWarningView");
            }));
        }

        #endregion


        #region display book text and word bubbles

        /// <summary>
		/// Clear the word layers
		/// </summary>
        public void ClearLayers ()
		{
            // Each WordView is detached from its parent LinearLayout and disposed before the map
            // is cleared. Any exception is logged and swallowed, so a failed clear never stops the
            // redraw that follows.
            try
            {
                BaseViewModel.LogMessage("clear layers ", LogVerbosity.Debug);
                if (_layers != null)
                {
                    foreach (var key in _layers.Keys) {
                        var val = _layers [key];
                        if (val != null)
                            ((LinearLayout)val.Parent).RemoveView(val);
                        val.Dispose();
                    }
                    _layers.Clear();
                }
            }catch(System.Exception e)
            {
                BaseViewModel.LogMessage("Clear Layers ex: " + e.Message, LogVerbosity.Debug);
            }
        }

        /// <summary>
        /// Returns one list per page index from 0 to CurrentBookNoOfPages inclusive, so a book
        /// reporting 3 pages yields 4 entries, and those entries are added even when empty.
        /// </summary>
        private List<List<IWord>> GetWords(bool andTask = true)
        {
            var words = new List<List<IWord>>();
            if (BookVM != null)
            {
                var no = BookVM.CurrentBookNoOfPages;
                var mainstart = 0;
                for (int i = 0; i <= no; i++)
                { 
                    var wa = BookVM.WordsAndFormatForPage(i);
                    words.Add(wa);
				}
                // When the trimmed writing task has text, task pages are looked up at 900000000 +
                // i for the same index range and appended only if they contain words. For 3 pages
                // these are 900000000 to 900000003.
                if (andTask && !string.IsNullOrEmpty(BookVM.WritingTask.Trim()) && BookVM.WritingTask.Trim().Length > 0)
                {
                    for (int i = mainstart; i <= no; i++) 
                    {
                        var wa = BookVM.WordsAndFormatForPage(900000000 + i);
                        if (wa != null && wa.Any())
                            words.Add(wa);
                    }
                }
            }
            return words;
        }

        public int GetMaxSize()
        {
            // Assessments always cap at 40. Otherwise the cap comes from the displayed level, not
            // the book's reading level: 72 for levels 0 to 3, then 50, 40 and 30 for each
            // following group of three. Any other level keeps 72.
            int size = 72;
            if (IsAssessment())
                return 40;
            switch ((LPLevel)BookChooserViewModel.CurrentDisplayLevel)
            {
                case LPLevel.Level0:
                case LPLevel.Level1:
                case LPLevel.Level2:
                case LPLevel.Level3:
                    size = 72;
                    break;
                case LPLevel.Level4:
                case LPLevel.Level5:
                case LPLevel.Level6:
                    size = 50;
                    break;
                case LPLevel.Level7:
                case LPLevel.Level8:
                case LPLevel.Level9:
                    size = 40;
                    break;
                case LPLevel.Level10:
                case LPLevel.Level11:
                case LPLevel.Level12:
                    size = 30;
                    break;
            }
            return size;

        }
        public void CalculateFontSizeMain(List<List<IWord>> words, Typeface tf)
        {
            var fontSize = 0f; 

            // All sizes derive from the shorter screen side. For example, with 1080 px and density
            // 3, ha = 43 and hf = 54 (integer division), paddingv = 15, heightspace = 1080 - (43 +
            // 30 + 54 + 120) = 833, wd = 833 - 90 = 743, and the base size is 743 / 2 / 3 ≈ 123.8.
            var paddingv = (int)(5 * MainApplication.ScreenDensity);
            //1/25 of the height of the screen
            var ha = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 25;
            var hf = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 20;
            var heightspace = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) - (ha + (paddingv * 2) + hf + (40 * MainApplication.ScreenDensity));
            var bigsize = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 2f;
            var smallsize = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 3f;

            var wd = (heightspace - (10 * MainApplication.ScreenDensity) * 3);
            fontSize = wd / 2 / MainApplication.ScreenDensity;
            // Assessments use a fixed percentage. Other books lose 68 / levelCount percent per
            // reading level: with 12 levels at level 3 that is 17 %, so 123.8 becomes about 102.8
            // before the cap.
            if (IsAssessment())
                fontSize = 79.07692f * fontSize / 100;
            else
                fontSize = (100 - (68f / BaseViewModel.LevelsForLanguage((Common.Enums.Language)_booklanguage).Count * (IsAssessment() ? 4 : BookVM.ReadingLevel))) * fontSize / 100;

            // The value is capped at GetMaxSize and otherwise rounded to a whole number, so in the
            // example a level-0 display gives 72.
            fontSize = fontSize > GetMaxSize() ? GetMaxSize() : (int)(Math.Round(fontSize)); //can not be bigger than the max size
            var fontSize23 = fontSize;
            var fontSizeFull = fontSize;
            var sync = new object();
            // Pages are measured in parallel for three layouts: normal, two-thirds and full. Each
            // candidate only shrinks, under a shared lock, to the smallest size that
            // DrawTextForCalc reports for any page, so the longest page decides the size for the
            // whole book.
            Parallel.ForEach(words, (wordsl) =>
            {
                var fontSizer = DrawTextForCalc(fontSize, wordsl, false, true, false, tf);
                lock (sync) fontSize = Math.Min(fontSize, fontSizer);

                var fontSize1 = DrawTextForCalc(fontSize23, wordsl, false, false, false, tf);//TWO_THIRDS_MODE
                lock (sync) fontSize23 = Math.Min(fontSize23, fontSize1);

                var fontSizeFullp = DrawTextForCalc(fontSizeFull, wordsl, false, true, true, tf);
                lock (sync) fontSizeFull = Math.Min(fontSizeFull, fontSizeFullp);

            });

            _FontSizeFull = fontSizeFull;
            BookViewModel.CurrentFontSizeTextOnly = _FontSizeFull;
            // This stores the big-view flag as it stood before the check below. It is overwritten
            // only if the text is too small.
            BookViewModel.CurrentIsSetBigSize = USE_BigView;
            // If the normal size falls below 7 sp-equivalents per density unit (21 at density 3),
            // the big view is used with the two-thirds size instead. Off the cover, a BigText
            // state also gets a text area half the shorter screen side tall, applied after layout
            // through Post.
            if (fontSize < (7 * MainApplication.ScreenDensity))
            {
                USE_BigView = true;
                BookViewModel.CurrentIsSetBigSize = USE_BigView;
                fontSize = fontSize23;
                if (BookVM.CurrentPageIndex != 0)
                {
                    _textArea.Post(() => {
                        if (BookViewModel.BookViewState == BookViewState.BigText)
                        {
                            var lParamsv = _textArea.LayoutParameters as LinearLayout.LayoutParams;
                            lParamsv.Height = (int)bigsize;
                            _textArea.LayoutParameters = lParamsv;
                            _textLayout.SetGravity(GravityFlags.NoGravity);
                        }
                    });
                }
            }
            // AddText reads this static value for every non-cover page.
            BookViewModel.CurrentFontSizeTextAndImage = fontSize;

            if (Activity != null)
                Activity.RunOnUiThread(
               new System.Action(() =>
               {
                   // The loading overlay is kept only for a test book that is waiting on its state
                   // reload and has no AI results view model. Every other case hides it here.
                   if (BookVM == null || IsTestBook() == false || IsMH() || this._aiResultsViewModel != null || _bSetStateAfterReload == false)
                       HideLoadingOverlay();
                   // After a reload, pages opened from profile writings switch to the task view
                   // once _tsc has laid out. PostProcessView then runs whether or not that switch
                   // happens.
                   if (_bSetStateAfterReload)
                   {
                       //task switch, autoswitch, also after the stats reset
                       if (IsFromProfileWritings && _tsc != null)
                       {
                           _tsc.Post(() =>
                           {
                               IsSwichToWritings = false;
                               OpenTaskView();
                               this.mainLayout.Visibility = ViewStates.Visible;
                               if(!IsAIResult())
                                   this._rlT.Visibility = ViewStates.Visible;
                           });
                       }
                       PostProcessView();
                   }
               }));
        }

        /// <summary>
        /// Uses the same base size and cap as CalculateFontSizeMain but measures only the full
        /// layout. It writes just _FontSizeFull and leaves the BookViewModel statics unchanged.
        /// </summary>
        public void CalculateFontSizeFullSize(List<List<IWord>> words, Typeface tf)
        {
            var fontSize = 0f; 

            var paddingv = (int)(5 * MainApplication.ScreenDensity);
            //1/25 of the height of the screen
            var ha = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 25;
            var hf = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 20;
            var heightspace = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) - (ha + (paddingv * 2) + hf + (40 * MainApplication.ScreenDensity));
            var bigsize = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 2f;
            var smallsize = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 3f;

            var wd = ( heightspace  - (10 * MainApplication.ScreenDensity) * 3);
            fontSize = wd / 2 / MainApplication.ScreenDensity;
            if (IsAssessment())
                fontSize = 79.07692f * fontSize / 100;
            else
                fontSize = (100 - (68f / BaseViewModel.LevelsForLanguage((Common.Enums.Language)_booklanguage).Count * (IsAssessment() ? 4 : BookVM.ReadingLevel))) * fontSize / 100; 

            fontSize = fontSize> GetMaxSize() ? GetMaxSize() : (int)(Math.Round(fontSize)); //can not be bigger than the max size
            var sync = new object();
            Parallel.ForEach(words, (wordsl) =>
            {
                var fontSizer = DrawTextForCalc(fontSize, wordsl, false, true, true, tf);
                lock (sync) fontSize = Math.Min(fontSize, fontSizer);

            });

            _FontSizeFull = fontSize;
        }

        public void CalculateFontSizeTitle(List<IWord> wordsT, Typeface tf)
        {
            var fontSize = 0f; 

            var paddingv = (int)(5 * MainApplication.ScreenDensity);
            //1/25 of the height of the screen
            var ha = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 25;
            var hf = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 20;
            var heightspace = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) - (ha + (paddingv * 2) + hf + (40 * MainApplication.ScreenDensity));
            var smallsize = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 3f;

            // The title starts from one third of the shorter side. At 1080 px and density 3 that
            // is (360 - 90) / 2 / 3 = 45. The level-1 reduction for 12 levels then gives about
            // 42.4, before the fixed cap of 72 and the measured limit.
            var wd = (smallsize - (10 * MainApplication.ScreenDensity) * 3);
            fontSize = wd / 2 / MainApplication.ScreenDensity;
                fontSize = (100 - (68f / BaseViewModel.LevelsForLanguage((Common.Enums.Language)_booklanguage).Count * 1)) * fontSize / 100;

            fontSize = fontSize> 72 ? 72 : fontSize; //can not be bigger than 72 for title
            var fontSizer = DrawTextForCalc(fontSize, wordsT, true, true, false, tf);
            fontSize = Math.Min(fontSize, fontSizer);
            // Takes 0.6 off the measured fit, and the result is stored only while the fragment has
            // an activity.
            fontSize = fontSize- 0.6f;
            if (Activity != null)
                ViewModel.BookViewModel.CurrentTitleFontSize = fontSize;
        }
        /// <summary>
        /// this one is used on background thread- creating "fake" task for calculaiton
        /// </summary>
        /// <param name="tf"></param>
        /// <returns></returns>
        public float CalculateFontSizeTitleTemp(Typeface tf, string sText = null)
        {
            // Measures a single uppercase word, sText or the placeholder "TEMP" when sText is
            // empty. Unlike CalculateFontSizeTitle, it caps at GetMaxSize, subtracts nothing and
            // returns the size instead of storing it.
            List<IWord> wordsT = new List<IWord>();
            Word w = new Word();
            w.ExtraFormat = String.Empty;
            w.Spelling = string.IsNullOrEmpty(sText) ? "TEMP" : sText.ToUpper();
            wordsT.Add(w);

            var fontSize = 0f; 

            var paddingv = (int)(5 * MainApplication.ScreenDensity);
            //1/25 of the height of the screen
            var ha = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 25;
            var hf = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 20;
            var heightspace = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) - (ha + (paddingv * 2) + hf + (40 * MainApplication.ScreenDensity));
            var smallsize = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 3f;

            var wd = (smallsize - (10 * MainApplication.ScreenDensity) * 3);
            fontSize = wd / 2 / MainApplication.ScreenDensity;
            fontSize = (100 - (68f / BaseViewModel.LevelsForLanguage((Common.Enums.Language)_booklanguage).Count * 1)) * fontSize / 100;

            fontSize = fontSize > GetMaxSize() ? GetMaxSize() : fontSize; //can not be bigger than the max size for title
            var fontSizer = DrawTextForCalc(fontSize, wordsT, true, true, false, tf);
            fontSize = Math.Min(fontSize, fontSizer);
            return fontSize;
        }

        public void AddText(bool isFullMode = false)
        {
            
            try
            {
                BaseViewModel.LogMessage("add text ", LogVerbosity.Debug);
                // A second call during an ongoing draw returns at once. Every exit below resets
                // the flag so the next call can draw.
                if (_IsDrawn)
                    return;
                _IsDrawn = true;
                // The old word views are removed first, then a fresh layer map replaces the old
                // reference.
                ClearLayers();
                _layers = new Dictionary<int, WordView>();

                List<IWord> wordsT = null;
                if (BookVM != null)
                    wordsT = BookVM.WordsAndFormatForPage(BookVM.CurrentPageIndex);
                // A page with no words leaves no word layers behind.
                if (BookVM == null || wordsT == null || wordsT.Count == 0)
                {
                    ClearLayers();
                    _IsDrawn = false;
                    return;
                }
                var fontSize = ViewModel.BookViewModel.CurrentTitleFontSize;
                if (BookVM != null && BookVM.CurrentPageIndex == 0)
                {
                    // The title size is computed only while the stored value is not positive, so
                    // the cover measures once and reuses the static afterwards.
                    if (fontSize <= 0)
                    {
                        ClearLayers();
                        _textLayout.RemoveAllViews();
                        //we have to calculate even title size, so it calculates a bit
                        _titleFontSize = CalculateFontSizeTitleTemp(_tf);
                        CalculateFontSizeTitle(wordsT, _tf);
                    }
                    fontSize = ViewModel.BookViewModel.CurrentTitleFontSize;
                }
                else
                {
                    //calculate font size if movement and if user want to increase size and if title is bigger then those words
                    fontSize = ViewModel.BookViewModel.CurrentFontSizeTextAndImage;
                    // Full mode uses the full-layout size only if it is not larger than the
                    // measured title size. For example, with full 40 and title 42 it draws at 40,
                    // while full 50 keeps the text-and-image size.
                    if (isFullMode && _FontSizeFull <= _titleFontSize)
                    {
                        fontSize = _FontSizeFull;
                    }
                }

                // A non-positive size draws nothing, which happens when no size has been
                // calculated yet.
                if (fontSize > 0)
                {
                    ClearLayers();
                    if (BookVM != null)
                    {
                        // In MH mode, pages after the cover always use the text-and-image size,
                        // which overrides the full-mode choice.
                        if (IsMH() && BookVM.CurrentPageIndex != 0)
                            fontSize = ViewModel.BookViewModel.CurrentFontSizeTextAndImage;
                        DrawText(fontSize, wordsT);
                    }
                }
                _IsDrawn = false;
            }
            catch (System.Exception ex)
            {
                _IsDrawn = false;
                BaseViewModel.LogMessage("BookPageView AddText error: " + ex.Message, LogVerbosity.Debug);
                // The flag is reset before rethrowing, so the caller still sees the error but
                // later draws are not blocked.
                throw;
            }

        }
        /// <summary>
        /// Old one - trying to populate textview with normal size, if it does not fit decrease 1 each pixel
        /// </summary>

        private int populateText( WordView w, List<IWord> words, float fontSize, int nMaxHeight)
        {
            // The usable width is the longer side minus one tenth of the shorter side at each edge
            // and four paddings. At 1920 × 1080 and density 3 that is 1920 - 216 - 120 = 1584 px.
            var padding = 10 * MainApplication.ScreenDensity;
            var area = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 10; 
            var width = Math.Max(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) - (area * 2) - (int)(padding * 4);
            var actualwidth = 0;
            var actualheight = 0;
            var reduce = false;
            for (int i = 0; i < words.Count; i++)
            {
                var word = words[i];
                // Both real newlines and the literal sequences "\n" and "\N" are stripped from the
                // spelling and its extra format before measuring, and the combined text is
                // uppercased.
                var text = word.Spelling.Replace("\\n", "").Replace("\n", "");//for some data still generates \n lets clear here as well
                text = text.Replace("\\N", "");
                var textEx = word.ExtraFormat.Replace("\\n", "").Replace("\n", "");//for some data still generates \n lets clear here as well
                textEx = textEx.Replace("\\N", "");
                var shortText = text + textEx;
                shortText = shortText.Normalize();
                w.SetText(shortText.ToUpper(), TextView.BufferType.Normal);
                if (word.IsBold && !word.IsItalic)
                    w.SetTypeface(w.Typeface, TypefaceStyle.Bold);
                else if (!word.IsBold && word.IsItalic)
                    w.SetTypeface(w.Typeface, TypefaceStyle.Italic);
                else if (word.IsBold && word.IsItalic)
                    w.SetTypeface(w.Typeface, TypefaceStyle.BoldItalic);

                if (word.IsUnderlined)
                    w.PaintFlags = w.PaintFlags | global::Android.Graphics.PaintFlags.UnderlineText;

                // Bottom padding of a quarter of the font size is part of each measured height.
                w.SetPadding(0, 0, 0, (int)(fontSize / 4));
                w.SetTextSize(global::Android.Util.ComplexUnitType.Sp, fontSize);
                w.Measure(0, 0);
                actualwidth = actualwidth + w.MeasuredWidth;
                // The first word's height counts as the first line, and each wrap adds another
                // line height.
                if (actualheight == 0)
                    actualheight = actualheight + w.MeasuredHeight;
                // A new line starts when the running width reaches the limit, or when this word's
                // raw spelling starts with a newline, or the previous word's ends with one. The
                // new line's width then begins with this word alone.
                if (actualwidth >= width || StartsWithNewline(word.Spelling) || (i > 0 && EndsWithNewline(words[i - 1].Spelling)))
                {
                    actualheight = actualheight + w.MeasuredHeight;
                    actualwidth = w.MeasuredWidth;
                }
                if (actualheight > nMaxHeight)
                {
                    reduce = true;
                    break;
                }
            }
            // Any overflow retries the whole page one size smaller, recursively, until the words
            // fit within nMaxHeight.
            if (reduce)
            {
                fontSize--;
                return populateText(w, words, fontSize, nMaxHeight);
            }
            // A single word wider than the line also shrinks, because it cannot wrap.
            if (words.Count == 1 && actualwidth >= width)
            {
                fontSize--;
                return populateText(w, words, fontSize, nMaxHeight);
            }
            return (int)fontSize;
        }

        #endregion 

    }
}
