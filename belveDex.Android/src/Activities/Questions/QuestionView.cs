/*
 * Builds a full-screen quiz page in code for the current book's questions: a header with a close
 * button and title, a rounded question row, a list of lettered answer rows, and a row of numbered
 * page dots between back and next arrows. All question data is read live from the questions view
 * model of the static current book. The page is redrawn by calling RefreshQuestions (answer rows)
 * and then RefreshPages (dots and arrows) whenever the question index changes or the model raises
 * NextQuestionLoad. OnCreate must run first, because it creates every view those two methods touch
 * and attaches the model events that OnDestroy detaches. Taps record selections in _dicAnswers
 * until Next hands them to the model; in review mode Next and Back step through questions instead,
 * and the model's ResultsLoad event routes to a feedback screen, the book view or a results
 * screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using ViewModel;
using Common.Enums;
using belveDex.Android.Activities.Feedback;
using Android.Content;
using Android.Graphics.Drawables;
using belveDex.Android.Extensions;
using belveDex.Android.Activities.Books;
using belveDex.Android.UIHelpers;

using Java.Interop;
using Common;
using belveDex.Android.Activities.SignIn;

namespace belveDex.Android.Activities.Questions
{
    /// <summary>
    /// Registers itself as the book model's audio controller in OnCreate, so the model's playback
    /// calls and events reach this fragment.
    /// </summary>
    public class QuestionView : BaseView, IAudioController
    {
        /// <summary>
        /// Dereferenced without a null check in GoToResults when the feedback branch runs, so it
        /// must hold a live book view by then.
        /// </summary>
        public static Books.BookView BV;
        
        private ImageView _btnBack;
        private ImageView _btnNext;
        private TextView _lblTitle;
        /// <summary>
        /// Vertical container for the answer rows; RefreshQuestions empties and refills it for each
        /// question.
        /// </summary>
        private LinearLayout _gl;
        private WordView _qText;
        /// <summary>
        /// Question-type icon; RefreshQuestions swaps it because the type can change from one
        /// question to the next.
        /// </summary>
        private ImageView _imgQType;
        LinearLayout _tabsLayout;
        LinearLayout _controlsLayout;
        ImageView _btnCancelAudio;
       

        /// <summary>
        /// Read from the model when the fragment is constructed, so a current book with a questions
        /// model must exist at that moment. OnCreate can only switch it off, never on.
        /// </summary>
        public bool IsReviewMode { get; set; } = BaseViewModel.CurrentBookVM.CurrentQuestionsVM.IsCompleted;  
        /// <summary>
        /// Set only in OnCreate from PARAM_ISFEEDBACK; it changes how page dots are coloured and
        /// where GoToResults leads.
        /// </summary>
        public bool IsFeedback { get; set; }
        /// <summary>
        /// Values of both intent extras are compared as strings: "0" means off, and a missing extra
        /// leaves the default.
        /// </summary>
        public const string PARAM_ISREVIEW = "PARAM_ISREVIEW";
        public const string PARAM_ISFEEDBACK = "PARAM_ISFEEDBACK";

        /// <summary>
        /// Every read goes through the current book, so after the book's questions model is
        /// replaced this returns the new one; the setter writes straight back into the book.
        /// </summary>
        static QuestionsViewModel _questionsVM {
            get => BaseViewModel.CurrentBookVM.CurrentQuestionsVM;
            set => BaseViewModel.CurrentBookVM.CurrentQuestionsVM = value;
        }
        /// <summary>
        /// Keys are the answer row layouts, so a click handler can find its own entry from the
        /// sender. Cleared and rebuilt together with the rows on each RefreshQuestions, and read by
        /// Answered.
        /// </summary>
        Dictionary<LinearLayout, AnswerData> _dicAnswers = new Dictionary<LinearLayout, AnswerData>();
        /// <summary>
        /// Language-dependent typeface filled by SetFont and shared by the question text and every
        /// answer text.
        /// </summary>
        Typeface _tf;

        /// <summary>
        /// Static, so it outlives one fragment; OnCreate nulls it so the NarrationMgr getter
        /// rebuilds it for the book that is current then.
        /// </summary>
        static INarrationManager _narrationMgr;
        
        /// <summary>
        /// Lets CloseView skip the confirmation; OnActivityResult sets it just before calling back
        /// again, and every dialog result clears it first.
        /// </summary>
        bool _isAllowClose = false;
        /// <summary>
        /// True only while CloseView is launching the dialog; it is reset before CloseView returns.
        /// </summary>
        public bool _isClosedView = false;
        /// <summary>
        /// Raised when the confirmation dialog starts and cleared when its result arrives.
        /// </summary>
        public bool _isShowModalDLG = false;
        /// <summary>
        /// Font chosen by SetFont for the book's language; the sizing code multiplies text sizes
        /// according to it.
        /// </summary>
        Common.Enums.Font _f;

         /// <summary>
         /// Handler for the host activity's GoToSleep event, attached in OnCreate; it cancels book
         /// audio only when a book is loaded.
         /// </summary>
         void Self_GoToSleep()
        {
            if ((BaseViewModel.CurrentBookVM != null))
            {
                BaseViewModel.CurrentBookVM.AudioCancelled();
            }
        }
        /// <summary>
        /// Detaches the same five handlers OnCreate attaches; the BookViewModel events are static,
        /// so a destroyed fragment left attached would still be called.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            BaseViewModel.CurrentBookVM.CurrentQuestionsVM.NextQuestionLoad -= NewQ;
            BaseViewModel.CurrentBookVM.CurrentQuestionsVM.ResultsLoad -= GoToResults;
            BookViewModel.UpdateAudioState -= UpdateAudio;
            BookViewModel.UpdateQuestionView -= RefreshPage;
            BookViewModel.UpdateVolume -= BookViewModel_UpdateVolume;
        }
        /// <summary>
        /// Pairs one answer of the current question with whether the user has it selected.
        /// </summary>
        class AnswerData
        {
            public QuestionsViewModel.AnswerViewModel AnswerVM { get; set; }
            public bool IsSelected { get; set; }
        }
        /// <summary>
        /// Builds the manager on first use after OnCreate has cleared it, bound to the current
        /// book.
        /// </summary>
        public INarrationManager NarrationMgr
        {
            get
            {
                if (_narrationMgr == null)
                {
                    _narrationMgr = AudioAndroid.NarrationMgr.GetNarrationMgr(new Helpers.File(), BaseViewModel.CurrentBookVM);
                }
                return _narrationMgr;
            }
        }

        /// <summary>
        /// Tells the book model which kind of screen is controlling audio.
        /// </summary>
        public AudioControllerType AudioControllerType => AudioControllerType.QuestionsView;

        /// <summary>
        /// Reading this creates the narration manager if it does not exist yet.
        /// </summary>
        public bool IsPlaying => NarrationMgr.IsPlaying;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
        }
        public override void OnStart()
        {
            base.OnStart();


        }

        public override void OnResume()
        {
            base.OnResume();
        }
        /// <summary>
        /// Returns true when it has shown the "not all questions answered" dialog, meaning the
        /// caller must stop; returns false when closing may go ahead, which is in review mode or
        /// after the user chose to leave.
        /// </summary>
        public bool CloseView()
        {
            _isClosedView = true;
            if (!_isAllowClose && !IsReviewMode) { 
            _isShowModalDLG = true;
             
            var confirmPageDlg = new Intent(Activity, typeof(belveDex.Android.Activities.AccountManagement.Controls.ConfirmDlg));
            confirmPageDlg.PutExtra(belveDex.Android.Activities.AccountManagement.Controls.ConfirmDlg.PARAM_OUTSIDE_FINISH, "true");
            confirmPageDlg.PutExtra(belveDex.Android.Activities.AccountManagement.Controls.ConfirmDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("testbookVM_NotAllQuestions"));
            confirmPageDlg.PutExtra(belveDex.Android.Activities.AccountManagement.Controls.ConfirmDlg.PARAM_CANCEL, BaseViewModel.LocalizedString("introduction_skip"));
            // This extra is echoed back on cancel, and OnActivityResult checks for "1" to tell a
            // leave choice apart from other cancels.
            confirmPageDlg.PutExtra(belveDex.Android.Activities.AccountManagement.Controls.ConfirmDlg.PARAM_ADDITIONAL_BACKCANCEL, "1");
            confirmPageDlg.PutExtra(belveDex.Android.Activities.AccountManagement.Controls.ConfirmDlg.PARAM_OK, BaseViewModel.LocalizedString("baseVM_ContinueAlert"));
            confirmPageDlg.PutExtra(belveDex.Android.Activities.AccountManagement.Controls.ConfirmDlg.PARAM_IMAGE, "icon_questions");
            // Request code 33 must match the check in OnActivityResult.
            StartActivityForResult(confirmPageDlg, 33);
            _isClosedView = false;
            return true; }
            return false;
        
        }
       
        /// <summary>
        /// Only code 33 is handled. OK keeps the user on the question; Canceled with the echoed "1"
        /// extra lets the page close. Any other outcome, or a cancel with no result intent, leaves
        /// _isAllowClose false.
        /// </summary>
        public override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) {
            base.OnActivityResult(requestCode, resultCode, data);

            if (requestCode == 33)
            {
                _isShowModalDLG = false;
                _isAllowClose = false;
                if (resultCode != Result.Ok) { 
                    if (resultCode == Result.Canceled) {
                        if ((object)data != null)
                        {
                            var additionalResult = data.GetSerializableExtra(belveDex.Android.Activities.AccountManagement.Controls.ConfirmDlg.PARAM_ADDITIONAL_BACKCANCEL);
                            if ((additionalResult != null) && (additionalResult.ToString() == "1"))
                            { 
                                _isAllowClose = true;
                                // Goes back again with _isAllowClose set, so this time CloseView
                                // returns false instead of reopening the dialog.
                                Activity.OnBackPressed();
                            }
                        }
                    }
                }
                
            }

        }
         
        /// <summary>
        /// Builds the page in a fixed order: intent flags, sizes, font, header, arrows, question
        /// row, answer rows, page dots, then event subscriptions. Later steps rely on views and
        /// values made by earlier ones.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Only an explicit "0" turns review off; any other value keeps the model's IsCompleted
            // default.
            var reviewResult = Activity.Intent.GetSerializableExtra(PARAM_ISREVIEW);
            if ((object)reviewResult != null)
            {
                if ((reviewResult.ToString().Equals("0")))
                    IsReviewMode = false;
            }
            // Any value other than "0" switches on feedback mode and immediately shows an info
            // dialog with its cancel button hidden; it is started without a request code, so no
            // result comes back.
            var feedbackResult = Activity.Intent.GetSerializableExtra(PARAM_ISFEEDBACK);

            if ((object)feedbackResult != null)
            {
                if ((!feedbackResult.ToString().Equals("0")))
                {

                    IsFeedback = true;
                 
                    var confirmPageDlg = new Intent(Activity, typeof(belveDex.Android.Activities.AccountManagement.Controls.ConfirmDlg));
                    confirmPageDlg.PutExtra(belveDex.Android.Activities.AccountManagement.Controls.ConfirmDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("feedbackAI_TryToAnswerQuestionsAgain"));
                    confirmPageDlg.PutExtra(belveDex.Android.Activities.AccountManagement.Controls.ConfirmDlg.PARAM_CANCEL_HIDDEN, true);
                    StartActivity(confirmPageDlg);
                }
            }

            // All sizes scale with the shorter screen side. For 1080×1920 pixels: pageHPad 27,
            // controlBtnSize 108, headerHeight 43 and headerFontSize 54.
            var pageHPad = Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels) / 40;
            var controlBtnSize = Math.Min(this.Context.Resources.DisplayMetrics.HeightPixels, this.Context.Resources.DisplayMetrics.WidthPixels) / 10;
            var headerHeight = Math.Min(this.Context.Resources.DisplayMetrics.HeightPixels, this.Context.Resources.DisplayMetrics.WidthPixels) / 25;
            var headerFontSize = Math.Min(this.Context.Resources.DisplayMetrics.HeightPixels, this.Context.Resources.DisplayMetrics.WidthPixels) / 20;

            // Subscribes to the host's sleep event so leaving the app cancels book audio.
            var activity = (GenericActivity)this.Context;
            if (activity != null)
                activity.GoToSleep += Self_GoToSleep;

            _narrationMgr = null; // To reset later by GetNarrationMgr()
            // From here on the book model's audio requests are routed to this fragment.
            BookViewModel.AudioController = this;
                      
                       


            // Root of the whole page; every section is positioned in it and it is attached to the
            // fragment's layout at the end.
            var pageRL = new RelativeLayout(Context);
            pageRL.SetGravity(GravityFlags.CenterHorizontal);

            //add background image
            var imgBg = new ImageView(Context);
            imgBg.SetScaleType(ImageView.ScaleType.CenterCrop);
            imgBg.SetImageResource(Resource.Drawable.friends_background);
            pageRL.AddView(imgBg, LP.MM);


            var btnCancel = new ImageView(Context);
            btnCancel.SetScaleType(ImageView.ScaleType.CenterInside);
            btnCancel.SetImageResource(Resource.Drawable.icon_info_close);
            btnCancel.SetPadding((int)(2 * lu), (int)(2 * lu), (int)(2 * lu), (int)(2 * lu));
            // CloseView either shows the confirmation and stops here, or allows the normal back
            // navigation.
            btnCancel.Click += (s, e) => {
               
                 if (CloseView()) return;
               
                Activity.OnBackPressed();
            };
            var btnCancelRL = new RelativeLayout.LayoutParams(IsReviewMode ? controlBtnSize : controlBtnSize, controlBtnSize);
            btnCancelRL.TopMargin = 0;
            btnCancelRL.LeftMargin = 0;
            pageRL.AddView(btnCancel, btnCancelRL);

            // The owner's user cell appears only when the book belongs to someone other than the
            // signed-in user.
            if (BaseViewModel.CurrentBookVM.BookOwner.ID != BaseViewModel.CurrentUser.ID)
            {
                var bookOwner = new UserCell(Context, BaseViewModel.CurrentBookVM.BookOwner);
                // The shorter side over 14 is divided by the integer part of lu, floored at 1 so a
                // value below 1 cannot cause division by zero.
                bookOwner.CellHeight = (Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 14) / Math.Max(1, (int)lu);
                bookOwner.BGColor = Color.Transparent;
                bookOwner.ForBookList = true;
                bookOwner.TxtColor = Resource.Color.white.ToColor(Context);
                bookOwner.AvatarBorderColor = Resource.Color.greenColor.ToColor(Context);
                bookOwner.ShowArrow = false;
                bookOwner.SingleControl = true;
                bookOwner.NewDesign = true;
                bookOwner.Initialize();
                bookOwner.SetGravity(GravityFlags.CenterVertical);
                var userOwnerParams = new RelativeLayout.LayoutParams(LP.WW);
                userOwnerParams.LeftMargin = controlBtnSize;
                userOwnerParams.TopMargin = pageHPad / 2;
                userOwnerParams.AddRule(LayoutRules.AlignParentTop);
                userOwnerParams.AddRule(LayoutRules.AlignParentLeft);

                pageRL.AddView(bookOwner, userOwnerParams);
            }
        
            //Set the font used for the current language to this TypeFace
            SetFont(ref _tf);   // of the question,answers and instructions

            // SetFont has already filled _tf and _f, which the question text below needs; the
            // title deliberately uses the instructions font from Settings instead.
            _lblTitle = new TextView(Context);
            _lblTitle.Typeface = Typeface.CreateFromAsset(Activity.Assets, ViewModel.Settings.InstructionsFont);
            if (BaseViewModel.CurrentBookVM != null)
            {
                _lblTitle.Text = _questionsVM.Title.Normalize();
            }
            
            _lblTitle.SetTextColor(Color.White);
            _lblTitle.Gravity = GravityFlags.Center;
            _lblTitle.SetTextSize(ComplexUnitType.Px, headerFontSize);

            var titleRL = new RelativeLayout.LayoutParams(LP.WW);
            titleRL.AddRule(LayoutRules.CenterHorizontal);
            titleRL.AddRule(LayoutRules.AlignParentTop);
            
            titleRL.TopMargin = pageHPad;
            
            pageRL.AddView(_lblTitle, titleRL);

            // Replaces the earlier value with the real header band height. For 1080×1920 this is
            // 27×3 + 54 = 135, and every margin below uses 135 rather than 43.
            headerHeight = pageHPad * 3 + headerFontSize;


            _btnBack = new ImageView(Context);
            _btnBack.SetScaleType(ImageView.ScaleType.CenterInside);
            _btnBack.SetImageResource(Resource.Drawable.icon_prev_big);
            _btnBack.SetPadding((int)(2 * lu), (int)(2 * lu), (int)(2 * lu), (int)(2 * lu));
            _btnBack.Visibility = ViewStates.Invisible;
            // Moves back only from index 1 or more, clears the current answers, then redraws rows
            // before dots; the button is placed on the page only in review mode.
            _btnBack.Click += (s, e) =>
                {
                    if (_questionsVM.QuestionIndex - 1 >= 0)
                    {
                        _questionsVM.QuestionIndex--;
                        _questionsVM.ResetAnswers();
                        RefreshQuestions();
                        RefreshPages();
                    }
                };

            _btnNext = new ImageView(Context);
            _btnNext.SetScaleType(ImageView.ScaleType.CenterInside);
            _btnNext.SetImageResource(Resource.Drawable.icon_arrow_next);
            _btnNext.SetColorFilter(Color.White);
            // Next either answers the question or, in review mode, steps forward.
            _btnNext.Click += BtnNext_TouchUpInside;

            _btnNext.SetPadding((int)(2 * lu), (int)(2 * lu), (int)(2 * lu), (int)(2 * lu));

            var btnBackRL = new RelativeLayout.LayoutParams(LP.WW);

            btnBackRL.Width = controlBtnSize;
            btnBackRL.Height = controlBtnSize;
            // With headerHeight 135: (135 − 67) / 4 = 17 pixels above the bottom edge.
            btnBackRL.BottomMargin = (headerHeight - headerHeight / 2) / 4;
            btnBackRL.AddRule(LayoutRules.AlignParentBottom);
            btnBackRL.AddRule(LayoutRules.AlignParentLeft);
            // Outside review the back arrow is never added, so it cannot be tapped even though
            // RefreshPages sets its visibility.
            if (IsReviewMode)
            {
                pageRL.AddView(_btnBack, btnBackRL);
            }

            var btnNextRL = new RelativeLayout.LayoutParams(LP.WW);
            btnNextRL.Width = controlBtnSize;
            btnNextRL.Height = controlBtnSize;
            btnNextRL.BottomMargin = (headerHeight - headerHeight / 2) / 4;
            btnNextRL.AddRule(LayoutRules.AlignParentBottom);
            btnNextRL.AddRule(LayoutRules.AlignParentRight);
            pageRL.AddView(_btnNext, btnNextRL);

            //center
            var lCenter = new LinearLayout(Context);
            // The central panel holds the question row and answers; its margins below keep it
            // clear of the header, the dot row and both side arrows.
            lCenter.Orientation = Orientation.Vertical;
            lCenter.Elevation = (3 * lu);
            lCenter.SetGravity(GravityFlags.Center);

            var centerRelativeLayout = new RelativeLayout.LayoutParams(LP.MM);
            centerRelativeLayout.TopMargin = headerHeight;
            centerRelativeLayout.BottomMargin = headerHeight;
            centerRelativeLayout.LeftMargin = controlBtnSize;
            centerRelativeLayout.RightMargin = controlBtnSize;

            pageRL.AddView(lCenter, centerRelativeLayout);

            //question row
            var lQRow = new LinearLayout(Context);
            lQRow.Orientation = Orientation.Horizontal;

            var qRowBackground = new GradientDrawable();
            qRowBackground.SetColor((int)Color.White);
            // Corner radii come as x,y pairs for top-left, top-right, bottom-right and
            // bottom-left, so only the two top corners are rounded and the row sits flat on the
            // answers.
            qRowBackground.SetCornerRadii(new float[] { 20 * lu, 20 * lu, 20 * lu, 20 * lu, 0, 0, 0, 0 });
            lQRow.Background = qRowBackground;
            lQRow.Elevation = (3 * lu);

            // Answer count floored at 3 serves as the divisor for text sizes, so short answer
            // lists do not get oversized text.
            Int32 maxA = 2;
            if (BaseViewModel.CurrentBookVM != null)
                maxA = _questionsVM.AnswersViewModels.Count;
            if (maxA <= 2)
                maxA = 3;
            // With 4 answers on a 1080 side: 1080 / 28 = 38, giving a question row of 190 pixels;
            // with 2 answers maxA becomes 3 and 1080 / 21 = 51.
            var qTextH = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / (int)(7.0f * maxA);
            lCenter.AddView(lQRow, new LinearLayout.LayoutParams(LP.MW) { Height = qTextH * 5});

            _imgQType = new ImageView(Context);
            _imgQType.SetScaleType(ImageView.ScaleType.CenterInside);
            // QuestionState 0 selects the single-triangle icon and any other state the triple one;
            // RefreshQuestions repeats this for later questions.
            _imgQType.SetImageResource(_questionsVM.QuestionState == 0 ? Resource.Drawable.question_warning : Resource.Drawable.question_warning_triple);
            // Icon is 1.5 × headerHeight wide and three text heights tall; the top margin (5q −
            // 3q) / 2 = q centres it in the five-height row.
            lQRow.AddView(_imgQType, new LinearLayout.LayoutParams(headerHeight + headerHeight/2, qTextH * 3) { TopMargin = ((qTextH * 5) - (qTextH * 3)) / 2 });

            _qText = new WordView(Context);
            _qText.Typeface = _tf;
            // Both WordView flags turn on only for the AIBerry font with a non-Hebrew book; the
            // answer texts use the same rule.
            _qText._isCursive = _f == Common.Enums.Font.AIBerry && ViewModel.BaseViewModel.CurrentBookVM.Language != Common.Enums.Language.HE; // Is Hebrew
            _qText._isWidthAdd = (_f == Common.Enums.Font.AIBerry && ViewModel.BaseViewModel.CurrentBookVM.Language != Common.Enums.Language.HE); // Is Hebrew ? false : true;
            // AIBerry text is 1.6 times the base height, so 38 becomes 60.8 pixels.
            _qText.SetTextSize(ComplexUnitType.Px, _f == Common.Enums.Font.AIBerry ? qTextH * (1.6f) : qTextH);
          
            // Adjust level of the question if we need
            var widthQTextView = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / (int)(7.8f * maxA);
            Boolean bToSwitchToSmallFont = false;
            // Estimated answer row height, 27×3 + 34 = 115, capped below by an even share of the
            // space left for answers.
            var questionsHeight = pageHPad * 3 + widthQTextView;
            // For 1080 pixels with 4 answers: 1080 − 190 − 270 = 620 and 620 / 4 = 155, then 155 −
            // (15 × 4) = 95, so the row estimate is capped from 115 to 95.
            var maxQuestionsHeight = Math.Min(base.Resources.DisplayMetrics.HeightPixels, base.Resources.DisplayMetrics.WidthPixels) - (qTextH * 5) - (headerHeight * 2);
            // Needs at least one answer, because the integer division by the count throws on zero.
            var computedQuestionHeightEvenly = maxQuestionsHeight / _questionsVM.AnswersViewModels.Count;
            computedQuestionHeightEvenly -= (computedQuestionHeightEvenly / 10) * 4 ;
            if (questionsHeight > computedQuestionHeightEvenly)
            {
                questionsHeight = computedQuestionHeightEvenly;
            }
           
            // Width left for text on the longer side after both header bands, both arrows, a 40×lu
            // margin and the row height (counted four times for AIBerry). For 1920 with P for that
            // margin: 1920 − (270 + 216 + P) − 95 = 1339 − P.
            var maxQTextWidth = Math.Max(base.Resources.DisplayMetrics.HeightPixels, base.Resources.DisplayMetrics.WidthPixels) - (headerHeight * 2 + controlBtnSize * 2 + (int)(40 * lu)) - questionsHeight * (_f == Common.Enums.Font.AIBerry ? 4 : 1);
            // Only these two wide fonts can trigger the smaller question size; other fonts keep
            // the base height.
            if (_f == Common.Enums.Font.AIBerry || (_f == Common.Enums.Font.OpenDyslexic))
            {
                var qText = new WordView(Context);
                qText.Typeface = _tf;
                qText.SetTextSize(ComplexUnitType.Px, _f == Common.Enums.Font.AIBerry ? qTextH * (1.6f) : qTextH);
                qText.Text = _questionsVM.CurrentQuestionText.Normalize();
                // Measure with zero specs means no constraint, so MeasuredWidth is the width the
                // text wants on a single line.
                qText.Measure(0, 0);
                // Integer ratio of wanted width to available width: OpenDyslexic shrinks at 3 or
                // more, AIBerry at 2 or more. A 2700-pixel text against 1000 gives 2, which
                // shrinks AIBerry only.
                if ((_f == Common.Enums.Font.OpenDyslexic) && (qText.MeasuredWidth > maxQTextWidth) && (qText.MeasuredWidth / maxQTextWidth >= 3))
                    bToSwitchToSmallFont = true;

                if ((_f == Common.Enums.Font.AIBerry) && (qText.MeasuredWidth > maxQTextWidth) && (qText.MeasuredWidth / maxQTextWidth >= 2))
                    bToSwitchToSmallFont = true;
                
            }
                if (bToSwitchToSmallFont)
                {
                    // Smaller sizes are 1.1 times base for AIBerry (down from 1.6) and 0.8 times
                    // for OpenDyslexic (down from 1.0).
                    _qText.SetTextSize(ComplexUnitType.Px, _f == Common.Enums.Font.AIBerry ? qTextH * (1.1f) : qTextH * (0.8f));
                }

            _qText.Gravity = GravityFlags.Left | GravityFlags.CenterVertical;
            _qText.SetTextColor(Color.Black);
            // Weight 1 lets the question text take all the width between the type icon and the
            // microphone.
            lQRow.AddView(_qText, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.CenterVertical, Weight = 1 , LeftMargin = 0} );

            var cmdEQuestion = new ImageView(Context);
            cmdEQuestion.SetScaleType(ImageView.ScaleType.CenterInside);
            cmdEQuestion.SetImageResource(Resource.Drawable.question_micro);
            cmdEQuestion.SetColorFilter(Color.ParseColor("#007CFF"));
            cmdEQuestion.SetPadding(headerHeight/10, headerHeight / 10 , headerHeight / 10, headerHeight / 10);
            lQRow.AddView(cmdEQuestion, new LinearLayout.LayoutParams(headerHeight, qTextH * 3) { TopMargin = ((qTextH * 5) - (qTextH * 3)) / 2 });

            // The microphone button opens the comprehension screen as a separate activity.
            cmdEQuestion.Click += (s, e) =>
            {
                Intent comprehensionPageView = new Intent(Activity, typeof(Questions.ComprehensionView));
                StartActivity(comprehensionPageView);
            };

            //qsts
            var gCenter = new GradientDrawable();
            gCenter.SetColor((int)Color.ParseColor("#E7EEF4"));
            gCenter.SetCornerRadius(20 * lu);
            lCenter.Background = gCenter;


            var lComponentsContainer = new LinearLayout(Context);
            lComponentsContainer.Orientation = Orientation.Vertical;
            lComponentsContainer.SetGravity(GravityFlags.Center);
            int hPad = (int)(Math.Min(this.Context.Resources.DisplayMetrics.HeightPixels, this.Context.Resources.DisplayMetrics.WidthPixels) / 2.5f);
            // Weight 1 makes the answers area fill the panel below the question row.
            lCenter.AddView(lComponentsContainer, new LinearLayout.LayoutParams(LP.MM) { LeftMargin = headerHeight, RightMargin = headerHeight, Gravity = GravityFlags.Center, Weight = 1 });

            _gl = new LinearLayout(Context);
            _gl.Orientation = Orientation.Vertical;
            lComponentsContainer.AddView(_gl, new LinearLayout.LayoutParams(LP.MW) { Gravity = GravityFlags.CenterVertical });
                     
            // First render of the answers; it needs _qText, _imgQType and _gl, which are all
            // created above.
            RefreshQuestions();


            //Tabs

            _tabsLayout = new LinearLayout(Context);
           
            RelativeLayout.LayoutParams tabsRL = new RelativeLayout.LayoutParams(LP.WW);
            tabsRL.AddRule(LayoutRules.AlignParentBottom);
            tabsRL.AddRule(LayoutRules.CenterHorizontal);
            
            tabsRL.BottomMargin = (headerHeight - headerHeight / 2) / 2;
            pageRL.AddView(_tabsLayout, tabsRL);


            if (BaseViewModel.CurrentBookVM != null)
            {
                // Creates one dot per question, numbered from 1. The tags "LPage_i" on the circle
                // and "Page_i" on its label are how RefreshPages finds them later.
                for (int i = 1; i <= _questionsVM.QuestionCount; i++)
                {
                    var oLItem = new LinearLayout(Context);
                    oLItem.Tag = "LPage_" + i.ToString();
                    GradientDrawable backPage = new GradientDrawable();
                    backPage.SetShape(ShapeType.Oval);
                    backPage.SetStroke((int)(4 * lu), Color.Transparent);
                    oLItem.SetPadding((int)(3 * lu), (int)(3 * lu), (int)(3 * lu), (int)(3 * lu));
                    oLItem.Background = backPage;


                    var lblST = new TextView(Context);
                    oLItem.AddView(lblST, LP.MM);
                    lblST.Text = i.ToString();
                    lblST.Typeface = Typeface.CreateFromAsset(Activity.Assets, ViewModel.Settings.InstructionsFont);
                    lblST.SetTextSize(ComplexUnitType.Px , headerHeight/5);
                  
                    lblST.Gravity = GravityFlags.Center;
                    lblST.Tag = "Page_" + i.ToString();
                    // Dots jump only in review mode: tag "Page_3" is stripped to 3 and becomes
                    // zero-based index 2, then answers reset and the page redraws.
                    lblST.Click += (s, e) =>
                            {
                                if (IsReviewMode && s is TextView)
                                {
                                    var pageName = (s as TextView).Tag.ToString();
                                    pageName = pageName.Replace("Page_", "");
                                    int indexPage = int.Parse(pageName);
                                    _questionsVM.QuestionIndex = indexPage - 1;
                                    _questionsVM.ResetAnswers();
                                    RefreshQuestions();
                                    RefreshPages();
                                }
                            };
                    var laParams = new LinearLayout.LayoutParams(headerHeight / 2, headerHeight / 2);
                    laParams.SetMargins(headerHeight / 4, 0, headerHeight / 4, 0);
                    _tabsLayout.AddView(oLItem, laParams);
                }
            }

            // Must follow the dot loop, because RefreshPages finds each dot by tag and uses the
            // result without checking for null.
            RefreshPages();
            Layout.AddView(pageRL, LP.MM);

            // Subscribed only after every view exists, so a model event cannot reach a half-built
            // page; OnDestroy removes the same handlers.
            BaseViewModel.CurrentBookVM.CurrentQuestionsVM.NextQuestionLoad += NewQ;
            BaseViewModel.CurrentBookVM.CurrentQuestionsVM.ResultsLoad += GoToResults;
            BookViewModel.UpdateAudioState += UpdateAudio;
            BookViewModel.UpdateQuestionView += RefreshPage;
            BookViewModel.UpdateVolume += BookViewModel_UpdateVolume;
            // RefreshPage stops narration at the question's end time only while the book is in
            // this state.
            BaseViewModel.CurrentBookVM.CurrentState = BookViewModel.BookState.Question;
            BaseViewModel.CurrentBookVM.CurrentQuestionsVM.KillHighlights();

        }

        /// <summary>
        /// Stores the user's font choice for the book's language in _f and loads the matching asset
        /// into tf. AIBerry has a separate Hebrew face, OpenDyslexic has its own, and System or any
        /// other value uses the default.
        /// </summary>
        void SetFont(ref Typeface tf)
        {
            _f = ViewModel.BaseViewModel.CurrentUserViewModel.GetFontForLanguage(ViewModel.BaseViewModel.CurrentBookVM.Language);
            
            string fontname = "ABeeZee-Regular";
            if (_f == Common.Enums.Font.AIBerry)
            {
                fontname = "MemimasPro-MediumItalic";
                if (ViewModel.BaseViewModel.CurrentBookVM.Language == Common.Enums.Language.HE) // Is Hebrew
                    fontname = "Bienchen_SAS_OpenType";
               
            }
            else if (_f == Common.Enums.Font.System)
            {
                fontname = "ABeeZee-Regular";
            }
            else if (_f == Common.Enums.Font.OpenDyslexic)
            {
                fontname = "OpenDyslexic-Regular";
            }
            else
            {
                fontname = "ABeeZee-Regular";
            }
            // Only the Hebrew AIBerry face is a .ttf asset; every other choice loads an .otf from
            // the Fonts folder.
            var strExt = ((_f == Common.Enums.Font.AIBerry) && (ViewModel.BaseViewModel.CurrentBookVM.Language == Common.Enums.Language.HE)) ? "ttf" : "otf";
            tf = Typeface.CreateFromAsset(Activity.Assets, $"Fonts/{fontname}.{strExt}");
        }
    
        /// <summary>
        /// Sets arrow visibility for the current index, then restyles every page dot. Call it after
        /// RefreshQuestions whenever QuestionIndex changes.
        /// </summary>
        void RefreshPages()
        {
            // Two-pixel ring on a dot's label, and a four-pixel ring on the container that marks
            // the current dot.
            Int32 borderLayout = 2;
            Int32 borderIndicator = borderLayout * 2;
            // On the first question back is hidden and, in review, next is shown. With a single
            // question this shows next on the last page too, and pressing it finishes the
            // activity.
            if (_questionsVM.QuestionIndex == 0)
            {
                _btnBack.Visibility = ViewStates.Invisible;
                if (IsReviewMode)
                {
                    _btnNext.Visibility = ViewStates.Visible;
                }
            }
            else
            {
                if (IsReviewMode)
                {
                    if (_questionsVM.QuestionIndex > 0)
                    {
                        _btnBack.Visibility = ViewStates.Visible;
                    }
                    // In review the next arrow hides on the last question; outside review it is
                    // never hidden, because Next there submits the answer.
                    if (_questionsVM.QuestionIndex == _questionsVM.QuestionCount - 1)
                    {
                        _btnNext.Visibility = ViewStates.Invisible;
                    }
                    else
                    {
                        _btnNext.Visibility = ViewStates.Visible;
                    }
                }
                else
                {
                    _btnBack.Visibility = ViewStates.Invisible;
                }
            }

            // Question status is looked up only in review or feedback mode; otherwise every dot
            // keeps None.
            for (int i = 1; i <= _questionsVM.QuestionCount; i++)
            {
                QuestionStatus qs = QuestionStatus.None;
                if ((IsReviewMode) || (IsFeedback))
                {
                    qs = _questionsVM.GetQuestionStatus(i - 1);
                    if (qs == QuestionStatus.None)
                    {
                        // User entered the page ? = Question status is neutral
                        if ((!IsFeedback) && (!IsReviewMode))
                            qs = QuestionStatus.NEUTRAL;
                        // In review an unanswered question is shown as NEUTRAL rather than None,
                        // so it is coloured like an answered dot.
                        if (IsReviewMode)
                            qs = QuestionStatus.NEUTRAL;
                    }
                    // For the two book IDs that IsMH matches, every dot is shown as correct.
                    if (IsMH())
                        qs = QuestionStatus.CORRECT;
                }
                // Finds the circle and label created in OnCreate through their tags.
                var rlPage = _tabsLayout.FindViewWithTag("LPage_" + i.ToString());
                var lblPage = rlPage.FindViewWithTag("Page_"+i.ToString());
                if ((lblPage != null) && ((lblPage) is TextView))
                {
                    GradientDrawable backPage = new GradientDrawable();
                    backPage.SetShape(ShapeType.Oval);
                    // The current dot's fill is the correct colour, the White.SetAlpha(30) colour
                    // for None, or greenColor otherwise, with a white outer ring on the raised
                    // container.
                    if (_questionsVM.QuestionIndex == i - 1)
                    {
                        backPage.SetColor((((qs == Common.Enums.QuestionStatus.CORRECT)) ? Color.ParseColor(ResultsView.StrCorrectColor) : ((qs == Common.Enums.QuestionStatus.None)) ? Color.White.SetAlpha(30) : Resource.Color.greenColor.ToColor(Context)));
                        backPage.SetStroke(borderLayout, Color.Transparent);
                        ((lblPage) as TextView).SetTextColor(Color.White);
                        lblPage.Elevation = 0;

                        GradientDrawable lPage = new GradientDrawable();
                        lPage.SetShape(ShapeType.Oval);
                        lPage.SetStroke(borderIndicator, Color.White);
                        rlPage.Background = lPage;
                        rlPage.Elevation = 5 * lu;
                    }
                    else
                    {
                        GradientDrawable gpage = new GradientDrawable();
                        gpage.SetShape(ShapeType.Oval);
                        gpage.SetStroke(borderIndicator, Color.Transparent);
                        rlPage.Background = gpage;


                        backPage.SetColor(((qs == Common.Enums.QuestionStatus.CORRECT)) ? Color.ParseColor(ResultsView.StrCorrectColor) :  ((qs == Common.Enums.QuestionStatus.None)) ? Color.White : Resource.Color.greenColor.ToColor(Context));
                        // Dots after the current question get a white ring and raised labels; None
                        // uses the same SetAlpha colour as the current dot.
                        if (_questionsVM.QuestionIndex < i - 1)
                        {
                            ((lblPage) as TextView).SetTextColor(Color.White);
                            backPage.SetStroke(borderLayout, Color.White);
                            backPage.SetColor(((qs == Common.Enums.QuestionStatus.CORRECT)) ? Color.ParseColor(ResultsView.StrCorrectColor) :  ((qs == Common.Enums.QuestionStatus.None)) ? Color.White.SetAlpha(30) : Resource.Color.greenColor.ToColor(Context));
                            lblPage.Elevation = 5 * lu;
                        }
                        else
                        {
                            // Earlier dots keep the fill set above; their number is white in
                            // review or for a correct feedback answer, and the accent colour
                            // otherwise.
                            bool isCorrectFeedbackResult = (IsFeedback) && (qs == Common.Enums.QuestionStatus.CORRECT); 
                            ((lblPage) as TextView).SetTextColor((IsReviewMode || (isCorrectFeedbackResult)) ? Color.White : Color.ParseColor("#007CFF"));
                            backPage.SetStroke(borderLayout, Color.White);
                            lblPage.Elevation = 0;
                        }
                    }

                    lblPage.Background = backPage;

                    // Elevations are applied again after the background: the current dot's label
                    // is flat with its container raised, later labels are raised, and earlier
                    // labels are flat.
                    if (_questionsVM.QuestionIndex == i - 1)
                    {
                        lblPage.Elevation = 0;
                        rlPage.Elevation = 5 * lu;
                    }
                    else if (_questionsVM.QuestionIndex < i - 1)
                    {
                        lblPage.Elevation = 5 * lu;
                    }
                    else
                    {
                        lblPage.Elevation = 0;

                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the question text, type icon and answer rows for the model's current question
        /// and clears every selection. It must run after OnCreate has created _qText, _imgQType and
        /// _gl.
        /// </summary>
        void RefreshQuestions()
        {


            _qText.Text = _questionsVM.CurrentQuestionText.Normalize();
            _imgQType.SetImageResource(_questionsVM.QuestionState == 0 ? Resource.Drawable.question_warning : Resource.Drawable.question_warning_triple);
            // Clearing the map and the rows together keeps every key pointing at a visible row.
            _dicAnswers.Clear();
            _gl.RemoveAllViews();

            Int32 maxA = _questionsVM.AnswersViewModels.Count;
            if (maxA <= 2)
                maxA = 3;
            var hPad = Math.Min(base.Resources.DisplayMetrics.HeightPixels, base.Resources.DisplayMetrics.WidthPixels) / 40;
            // For a 1080 side and 4 answers: qTextH 1080/31 = 34, btnWidth 1080/38 = 28, adjH
            // 1080/28 = 38, and headerH 27×3 + 54 = 135, the same header OnCreate uses.
            var qTextH = Math.Min(this.Context.Resources.DisplayMetrics.HeightPixels, this.Context.Resources.DisplayMetrics.WidthPixels) / (int)(7.8f * maxA);
            var btnWidth = Math.Min(this.Context.Resources.DisplayMetrics.HeightPixels, this.Context.Resources.DisplayMetrics.WidthPixels) / (int)(9.5f * maxA);
            var adjH = Math.Min(this.Context.Resources.DisplayMetrics.HeightPixels, this.Context.Resources.DisplayMetrics.WidthPixels) / (int)(7.0f * maxA);
            var headerHeight = Math.Min(this.Context.Resources.DisplayMetrics.HeightPixels, this.Context.Resources.DisplayMetrics.WidthPixels) / 20;
            var headerH = hPad * 3 + headerHeight;



            // Same budget as in OnCreate: 1080 − 270 − 190 = 620, a share of 155, and 155 − 60 =
            // 95 after the integer-rounded 40 percent cut.
            var maxQuestionsHeight = Math.Min(base.Resources.DisplayMetrics.HeightPixels, base.Resources.DisplayMetrics.WidthPixels) - (headerH * 2) - adjH * 5;
            var computedQuestionHeightEvenly = maxQuestionsHeight / _questionsVM.AnswersViewModels.Count;
            computedQuestionHeightEvenly -= (computedQuestionHeightEvenly / 10) * 4 ;
            Boolean bAdjustTextView = false;
            var controlBtnSize = Math.Min(this.Context.Resources.DisplayMetrics.HeightPixels, this.Context.Resources.DisplayMetrics.WidthPixels) / 10;
            // Row height is 27×3 + 34 = 115 unless the even share is smaller; in the example it
            // becomes 95.
            int maxHeightForAnswer = hPad * 3 + qTextH;
            if (maxHeightForAnswer > computedQuestionHeightEvenly)
            {
                maxHeightForAnswer = computedQuestionHeightEvenly;
            }
            // Text width on the longer side: 1920 − (270 + 216 + P) − 114, where 114 is 95 × 1.2
            // truncated and P is the 40×lu margin. Every answer text gets this fixed width.
            var maxQTextWidth = Math.Max(base.Resources.DisplayMetrics.HeightPixels, base.Resources.DisplayMetrics.WidthPixels) - (headerH * 2 + controlBtnSize * 2 + (int)(40 * lu)) - (int)(maxHeightForAnswer * 1.2f);

            // Measures each answer at its base size and stops at the first one wider than the
            // limit; one long answer shrinks all answers of this question, but only for the two
            // wide fonts.
            foreach (var a in _questionsVM.AnswersViewModels)
            {
                WordView wvA = new WordView(Context);
               
                wvA.Typeface = _tf;
                wvA.SetTextSize(ComplexUnitType.Px, _f == Common.Enums.Font.AIBerry ? btnWidth * (1.5f) : btnWidth);
                wvA.SetPadding(btnWidth, 0, btnWidth, 0);
                wvA.Text = a.AnswerText.Normalize();
                wvA.Measure(0, 0);
                
                if ((wvA.MeasuredWidth) > maxQTextWidth)
                {
                   
                    bAdjustTextView = true;
                    break;
                }
            }
            Int32 borderLayout = 2;
            Int32 borderIndicator = borderLayout * 2;


            // Answers are lettered A to Z by position, so at most 26 answers can be shown before
            // the index goes out of range.
            var letters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToList();

            int currentLetterIndex = 0;

            //answers

            foreach (var a in _questionsVM.AnswersViewModels)
            {
                // For the IsMH books every answer is treated as correct when colouring.
                bool isCorrect = a.IsCorrect;
                if (IsMH())
                    isCorrect = true;

                LinearLayout lMain = new LinearLayout(Context);
                lMain.SetGravity(GravityFlags.CenterVertical);

              
                GradientDrawable lShape = new GradientDrawable();
                lShape.SetCornerRadius(maxHeightForAnswer / 2);
                lShape.SetColor((int)Color.White);
                // In review, an answer the user picked that the model does not reveal as the right
                // one gets a row border: the correct colour if right, greenColor if wrong.
                if (IsReviewMode)
                {
                    if (_questionsVM.IsNeededShowRightAnswer(a) == false)
                    {
                        if (_questionsVM.CurrentQuestionUserAnswer.Contains(a.AnswerID.ToString()))
                            lShape.SetStroke(borderLayout, isCorrect ? Color.ParseColor(ResultsView.StrCorrectColor) : Resource.Color.greenColor.ToColor(Context));
                    }
                }

                lMain.Background = lShape;

                TextView tvIndicator = new TextView(Context);
                //setup color of the letter
                tvIndicator.SetTextColor(_questionsVM.IsNeededShowRightAnswer(a) ? Color.ParseColor(ResultsView.StrCorrectColor) : Color.ParseColor("#007CFF"));
                GradientDrawable gTV = new GradientDrawable();
                gTV.SetShape(ShapeType.Oval);

                // Adjust border color correct / wrong
                if (IsReviewMode)
                {
                    // A picked answer gets a filled letter circle (correct colour) or a white
                    // circle with a greenColor ring (wrong). Other answers get a white circle
                    // ringed in the correct colour when revealed, and in the accent colour
                    // otherwise.
                    if ((_questionsVM.CurrentQuestionUserAnswer.Contains(a.AnswerID.ToString())) && (_questionsVM.IsNeededShowRightAnswer(a) == false))
                    {
                        if (isCorrect)
                        {
                            tvIndicator.SetTextColor(Color.ParseColor(ResultsView.StrCorrectColor));
                            gTV.SetColor(Color.ParseColor(ResultsView.StrCorrectColor));
                            gTV.SetStroke(borderIndicator, Color.ParseColor(ResultsView.StrCorrectColor));
                           
                        }
                        else
                        {
                            tvIndicator.SetTextColor(Color.White);
                            gTV.SetColor(Color.White);
                            gTV.SetStroke(borderIndicator, Resource.Color.greenColor.ToColor(Context));
                           
                        }
                    }
                    else
                    {
                        gTV.SetColor(Color.White);
                        // UnSelected
                        gTV.SetStroke(borderIndicator, (_questionsVM.IsNeededShowRightAnswer(a) ? Color.ParseColor(ResultsView.StrCorrectColor) : Color.ParseColor("#007CFF")));
                    }
                }
                else
                {
                    gTV.SetColor(Color.White);
                    // UnSelected 
                    gTV.SetStroke(borderIndicator, (_questionsVM.IsNeededShowRightAnswer(a) ? Color.ParseColor(ResultsView.StrCorrectColor) : Color.ParseColor("#007CFF")));
                }

                tvIndicator.Background = gTV;
           
                tvIndicator.Text = letters[currentLetterIndex].ToString();
                // Tries Settings.Font as .ttf, or the default .otf when unset. If loading throws,
                // it tries Settings.Font as .otf, then the default .otf.
                try
                {
                    if (!string.IsNullOrEmpty(ViewModel.Settings.Font))
                    {
                        tvIndicator.Typeface = Typeface.CreateFromAsset(Activity.Assets, $"Fonts/{ViewModel.Settings.Font}.ttf");
                    }
                    else
                    {
                        tvIndicator.Typeface = Typeface.CreateFromAsset(Activity.Assets, $"Fonts/{"ABeeZee-Regular"}.otf");
                        
                    }
                }
                catch
                {
                    try
                    {
                        tvIndicator.Typeface = Typeface.CreateFromAsset(Activity.Assets, $"Fonts/{ViewModel.Settings.Font}.otf");
                    }
                    catch
                    {
                        tvIndicator.Typeface = Typeface.CreateFromAsset(Activity.Assets, $"Fonts/{"ABeeZee-Regular"}.otf");

                    }
                }
                tvIndicator.SetTextSize(ComplexUnitType.Px, qTextH);

                tvIndicator.Gravity = GravityFlags.Center;
                // Zero-based tag, so the third answer is "Answer_2".
                tvIndicator.Tag = "Answer_" + currentLetterIndex.ToString();

                AnswerData ad = new AnswerData();
                ad.AnswerVM = a;
                ad.IsSelected = false;
                // Each row is a fresh layout, so Add never meets a duplicate key.
                _dicAnswers.Add(lMain, ad);

                // With a 95-pixel row: pad 95/11 = 8, giving a 79-pixel square letter circle.
                int pad = (int)(maxHeightForAnswer / 11);
                var tvParams = new LinearLayout.LayoutParams(maxHeightForAnswer - (int)(pad * 2), maxHeightForAnswer - (int)(pad * 2));
                tvParams.Gravity = GravityFlags.Center;

                // A relative layout lets the correct or wrong image sit centred on top of the
                // letter.
                var tvIParent = new RelativeLayout(Context);
                var tvParent = new RelativeLayout.LayoutParams(LP.MM);
                tvParent.AddRule(LayoutRules.CenterInParent);
                tvIParent.AddView(tvIndicator, tvParent);

                if ((_questionsVM.IsNeededShowRightAnswer(a) == false) && IsReviewMode)
                {

                    if (_questionsVM.CurrentQuestionUserAnswer.Contains(a.AnswerID.ToString()))
                    {
                        var imgCorrect = new ImageView(Context);
                        imgCorrect.SetScaleType(ImageView.ScaleType.CenterInside);
                        if (isCorrect)
                        {
                            imgCorrect.SetImageResource(Resource.Drawable.radio_correct_right);
                        }
                        else
                        {
                            imgCorrect.SetImageResource(Resource.Drawable.radio_wrong);
                            imgCorrect.SetColorFilter(Resource.Color.greenColor.ToColor(Context));
                        }
                        tvIParent.AddView(imgCorrect,tvParent);
                    }
                }
                lMain.AddView(tvIParent, tvParams);

                
                // The answer text must be the row's second child and the audio icon its third,
                // because the click handler finds them with GetChildAt(1) and GetChildAt(2).
                WordView wvAnswer = new WordView(Context);
                wvAnswer._isCursive = _f == Common.Enums.Font.AIBerry && ViewModel.BaseViewModel.CurrentBookVM.Language != Common.Enums.Language.HE; // Is Hebrew
                wvAnswer._isWidthAdd = (_f == Common.Enums.Font.AIBerry && ViewModel.BaseViewModel.CurrentBookVM.Language != Common.Enums.Language.HE);
                wvAnswer.Text = a.AnswerText.Normalize();
                wvAnswer.Typeface = _tf;
                // AIBerry answers are 1.55 times base, so 28 becomes 43.4; the shrink below
                // overrides this.
                wvAnswer.SetTextSize(ComplexUnitType.Px, _f == Common.Enums.Font.AIBerry ? btnWidth * (1.55f) : btnWidth);
                // When any answer was too wide, AIBerry drops to 1.0 times base and OpenDyslexic
                // to 0.8 times; other fonts keep btnWidth.
                if ( bAdjustTextView)
                {
                    if ((_f == Common.Enums.Font.AIBerry) || (_f == Common.Enums.Font.OpenDyslexic))
                    {
                        if (_f == Common.Enums.Font.AIBerry)
                        {
                            wvAnswer.SetTextSize(ComplexUnitType.Px, btnWidth * 1);
                        }
                        // Adjust size for OpenDyslexic

                        if (_f == Common.Enums.Font.OpenDyslexic)
                        {
                            wvAnswer.SetTextSize(ComplexUnitType.Px, btnWidth * (0.8f));
                        }
                        
                    }
                }
                wvAnswer.Gravity = GravityFlags.Left | GravityFlags.CenterVertical;
                // In review only picked, unrevealed answers are recoloured; other answers keep the
                // WordView's default colour. Outside review all answers are black.
                if (IsReviewMode)
                {
                    if (_questionsVM.IsNeededShowRightAnswer(a) == false)
                    {
                        if (_questionsVM.CurrentQuestionUserAnswer.Contains(a.AnswerID.ToString()))
                            wvAnswer.SetTextColor(isCorrect ? Color.ParseColor(ResultsView.StrCorrectColor) :Resource.Color.greenColor.ToColor(Context));
                    }
                }
                else
                {
                    wvAnswer.SetTextColor(Color.Black);
                }
                wvAnswer.SetPadding(btnWidth / 2,0,btnWidth, 0);
                // A fixed width makes every text start and end at the same place, so the audio
                // icons line up.
                lMain.AddView(wvAnswer,new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Left | GravityFlags.CenterVertical, Width = maxQTextWidth});

                // Audio icon, the row's third child; in multi-answer mode it also shows selection
                // by swapping to the selected image.
                ImageView audioImageView = new ImageView(Context);
                audioImageView.SetImageResource(Resource.Drawable.question_volume);
                audioImageView.SetScaleType(ImageView.ScaleType.CenterInside);
                audioImageView.SetColorFilter(Color.ParseColor("#007CFF"));
                lMain.AddView(audioImageView, new LinearLayout.LayoutParams( maxHeightForAnswer / 2, maxHeightForAnswer / 2) { Gravity = GravityFlags.Right | GravityFlags.CenterVertical });

                // Gone for single-answer questions and in review, but it still occupies child
                // index 2.
                if ((_questionsVM.QuestionState != 0) || (IsReviewMode))
                {
                    audioImageView.Visibility = ViewStates.Gone;
                }

                // Review rows ignore taps. In multi mode (state 0) only the tapped row toggles;
                // otherwise the others are cleared and the tapped row toggles, so tapping the
                // chosen answer leaves none selected.
                lMain.Click += (s, e) =>
                    {
                        if (IsReviewMode)
                            return;
                        if (_questionsVM.QuestionState == 0)
                        {
                            foreach (var ad_ in _dicAnswers)
                            {
                                if (ad_.Key == (s as LinearLayout))
                                {
                                    ad_.Value.IsSelected = !ad_.Value.IsSelected;
                                }
                            }
                        }
                        else
                        {

                            foreach (var ad_ in _dicAnswers)
                            {
                                if (ad_.Key != (s as LinearLayout))
                                {
                                    ad_.Value.IsSelected = false;
                                }
                                else
                                {
                                    ad_.Value.IsSelected = !ad_.Value.IsSelected;
                                }
                            }
                        }

                        // Multi mode marks a selection with a two-pixel accent stroke on white;
                        // single mode fills the row with the accent colour and turns its text
                        // white.
                        GradientDrawable gdNore = new GradientDrawable();
                        gdNore.SetCornerRadius(maxHeightForAnswer / 2);
                        gdNore.SetColor((int)Color.White);
                        GradientDrawable gdSele = new GradientDrawable();
                        gdSele.SetCornerRadius(maxHeightForAnswer / 2);
                        if (_questionsVM.QuestionState == 0)  // multi
                        {
                            gdSele.SetColor((int)Color.White);
                            gdSele.SetStroke(2, Color.ParseColor("#007CFF"));
                        }
                        else
                        {
                            gdSele.SetColor(Color.ParseColor("#007CFF"));
                        }
                        // Every row is restyled, not just the tapped one, so rows cleared in
                        // single mode lose their highlight.
                        foreach (var ad_ in _dicAnswers)
                        {
                            ad_.Key.Background = ad_.Value.IsSelected ? gdSele : gdNore;
                            Boolean b_a = ad_.Value.IsSelected;

                            var lTmp = (ad_.Key.GetChildAt(1) as WordView);

                            lTmp.SetTextColor((b_a && _questionsVM.QuestionState != 0) ? Color.White : Color.Black);
                            if (_questionsVM.QuestionState == 0)
                            {
                                ImageView imgInd = (ad_.Key.GetChildAt(2) as ImageView);
                                if (ad_.Value.IsSelected)
                                {
                                    imgInd.SetImageResource(Resource.Drawable.question_volume_selected);
                                }
                                else
                                {
                                    imgInd.SetImageResource(Resource.Drawable.question_volume);
                                }
                            }
                        }
                    };

                // Rows are maxHeightForAnswer tall with the same pad as margin and inner padding,
                // 8 pixels in the example.
                var lParams = new LinearLayout.LayoutParams(LP.MW);
                lParams.Height = maxHeightForAnswer;

                lParams.SetMargins(pad, pad, pad, pad);
                lMain.SetPadding(pad, pad, pad, pad);
                _gl.AddView(lMain, lParams);
                currentLetterIndex++;

            }
            
        }
        /// <summary>
        /// Removes any existing overlay with the same tag before showing a new one, and adds the
        /// change to the back stack so back dismisses it.
        /// </summary>
        void ShowInstructions()
        {
            InstructionsOverlayView instructionSheet = InstructionsOverlayView.NewInstance(null) ;

            var transaction = FragmentManager.BeginTransaction();
            var prev = FragmentManager.FindFragmentByTag("InstructionsOverlayView");
            if (prev != null)
            {
                transaction.Remove(prev);
            }
            transaction.AddToBackStack(null);

            // Create and show the dialog.
            instructionSheet.Cancelable = true;
            instructionSheet.Show(transaction, "InstructionsOverlayView");
        }

        /// <summary>
        /// Handler for NextQuestionLoad. The redraw is posted with RunOnUiThread so views are
        /// touched on the UI thread, whichever thread raises the event.
        /// </summary>
        void NewQ()
        {
            Activity.RunOnUiThread(() =>
            {
                RefreshQuestions();
                RefreshPages();
            });
            
        }

        /// <summary>
        /// In review the last question finishes the activity after stopping narration. With 5
        /// questions at index 4, 4 + 1 &gt; 4 finishes; earlier indexes advance by one. Outside
        /// review it submits through Answered.
        /// </summary>
        void BtnNext_TouchUpInside(object sender, EventArgs e)
        {
            if (IsReviewMode)
            {
                if (_questionsVM.QuestionIndex + 1 > _questionsVM.QuestionCount - 1)
                {
                    NarrationMgr.Stopnarration();
                    Activity.Finish();
                }
                else
                {
                    _questionsVM.QuestionIndex++;
                    _questionsVM.ResetAnswers();
                    RefreshQuestions();
                    RefreshPages();
                }
            }
            else
            {
                Answered();
            }
        }

        /// <summary>
        /// Collects the IDs of selected answers in map order and passes them to UserAnswer. A
        /// multi-answer question needs at least two selections, and any question needs at least
        /// one, or nothing is submitted.
        /// </summary>
        public void Answered()
        {
            BaseViewModel.LogMessage("AnswersView.Answered");
            List<Int32> answers = new List<Int32>();
            foreach (var ad in _dicAnswers.Values)
            {
                if (ad.IsSelected)
                {
                    answers.Add(ad.AnswerVM.AnswerID);
                }
            }
            if (_questionsVM.QuestionState == 0)
            {
                // With one tick on a multi-answer question the count is 1, so Answered returns
                // silently and the page stays.
                Int32 selectedAnswersCount = _dicAnswers.Where(x => x.Value.IsSelected).ToList().Count;
                if (selectedAnswersCount <= 1)
                {
                    return;
                }
            }
            if (answers.Count > 0)
            {
                _questionsVM.UserAnswer(answers);
            }
        }

        /// <summary>
        /// Handler for UpdateQuestionView. If the questions model is not playing, narration stops.
        /// In Question state, once the playback time passes the current question's end time, the
        /// model is marked not playing and narration stops on the UI thread.
        /// </summary>
        void RefreshPage()
        {
            if (!BaseViewModel.CurrentBookVM.CurrentQuestionsVM.IsPlaying)
            {
                BaseViewModel.CurrentBookVM.CurrentQuestionsVM.KillHighlights();
                Activity.RunOnUiThread(() =>
                {
                    NarrationMgr.Stopnarration();
                });
                return;
            }
            var playbackTime = NarrationMgr.CurrentTime;
            if ((BaseViewModel.CurrentBookVM.CurrentState == BookViewModel.BookState.Question) && (playbackTime > BaseViewModel.CurrentBookVM.CurrentQuestionsVM.CurrentQuestionEndTime))
            { 
                BaseViewModel.CurrentBookVM.CurrentQuestionsVM.IsPlaying = false;
                BaseViewModel.CurrentBookVM.CurrentQuestionsVM.KillHighlights();
                    Activity.RunOnUiThread(() =>
                    {
                        NarrationMgr.Stopnarration();
                    });
            }
            
        

        }
        /// <summary>
        /// Stops book audio before going back, so narration does not keep playing after leaving.
        /// </summary>
        public void QuestionsSwitch()
        {
            BaseViewModel.CurrentBookVM.StopAudio(true, false);
            Activity.OnBackPressed();
        }
        /// <summary>
        /// Both controller calls forward to the book model with the same flag pair.
        /// </summary>
        public void StopAudio() { BaseViewModel.CurrentBookVM.StopAudio(true, false); }
        public void PlayAudio(){BaseViewModel.CurrentBookVM.PlayAudio(true,false);}
        #region "Volume"
        /// <summary>
        /// Handler for UpdateVolume; copies the book's volume onto the narration manager.
        /// </summary>
        void BookViewModel_UpdateVolume()
        {
            NarrationMgr.Volume = ViewModel.BaseViewModel.CurrentBookVM.Volume;
        }
        #endregion

        /// <summary>
        /// Handler for UpdateAudioState; passes the model's playing flag and playback time to the
        /// narration manager on the UI thread.
        /// </summary>
        void UpdateAudio()
        {
            Activity.RunOnUiThread(() =>
                {

                    NarrationMgr.InvokeAudio(BaseViewModel.CurrentBookVM.CurrentQuestionsVM.IsPlaying,
                        BaseViewModel.CurrentBookVM.CurrentPlaybackTime);
                });
        }

        /// <summary>
        /// False for the IsMH books; otherwise true only for English, Hebrew, French and Spanish
        /// books.
        /// </summary>
        public bool IsAI()
        {
            if (IsMH())
                return false;
            return (ViewModel.BaseViewModel.CurrentBookVM.Language == Common.Enums.Language.EN) ||
                (ViewModel.BaseViewModel.CurrentBookVM.Language == Common.Enums.Language.HE) ||
                (ViewModel.BaseViewModel.CurrentBookVM.Language == Common.Enums.Language.FR) ||
                (ViewModel.BaseViewModel.CurrentBookVM.Language == Common.Enums.Language.ES);
        }
        /// <summary>
        /// False when no book is loaded; otherwise true only for two fixed book IDs.
        /// </summary>
        public bool IsMH()
        {
            if (BaseViewModel.CurrentBookVM == null)
                return false;
            return (BaseViewModel.CurrentBookVM.ID == 1036)
                || (BaseViewModel.CurrentBookVM.ID == 1044);
        }

        /// <summary>
        /// Handler for ResultsLoad. The feedback or book-view route applies only to a test book
        /// that passes IsAI, outside review, read by a child who owns it; every other case opens
        /// ResultsView. The activity finishes in all cases.
        /// </summary>
        void GoToResults()
        {

            Activity.RunOnUiThread(() =>
                {
                    NarrationMgr.Stopnarration();
                    if ((BaseViewModel.CurrentBookVM.IsTestBook) && (IsAI()) && (!IsReviewMode) && 
                    (BaseViewModel.CurrentUser.UserEnumType == Common.Enums.UserType.Child) && (BaseViewModel.CurrentBookVM.BookOwner.ID == BaseViewModel.CurrentUser.ID))
                    {
                        if (IsFeedback)
                        {
                            // A QuestionPercentCorrect of 60 or more counts as improved and 59
                            // does not; the result screen is started from BV with request code
                            // 101.
                            FeedbackResultView.IsImproved = BaseViewModel.CurrentBookVM.QuestionPercentCorrect() >= 60;
                            var resultFeedback = new Intent(Activity, typeof(Feedback.FeedbackResultView));
                            resultFeedback.AddFlags(ActivityFlags.NoHistory);
                            resultFeedback.AddFlags(ActivityFlags.NoAnimation);
                            BV.StartActivityForResult(resultFeedback, 101);
                        }
                        else
                        {
                            // Without feedback mode this sets the flag on BookView and opens no
                            // new screen before this activity finishes.
                            BookView.IsQuestionsDone = true;
                        }
                        
                    }
                    else
                    {
                        StartFragmentActivity<ResultsView>(false, BaseView.enViews.None);
                    }
                    Activity.Finish();
                });
        }
    }
}
