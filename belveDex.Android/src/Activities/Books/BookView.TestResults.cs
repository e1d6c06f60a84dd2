/*
 * Builds the card that shows a test book's AI reading results over the page, and decides when it
 * appears. PostProcessView starts a silent first load into _aiResultsViewModel. ShowAIResults and
 * InitAIResults later show a Waiting card, reload the same view model on a background task, and
 * return to the UI thread, where InitResultView picks one ResultViewState and CreateTestResultView
 * rebuilds _rlTestResults for it. _isAIResult records whether the card is meant to be up: the
 * buttons clear it and call SetControlsVisibility to leave, and a reload that finishes after that
 * draws nothing. Two further methods move through the assessment pages by clicking page tabs found
 * by tag.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.SwipeRefreshLayout.Widget;
using Com.Callenia.Androidsvg;
using Common;
using Common.Enums;
using belveDex.Android.Activities.Feedback;
using belveDex.Android.Extensions;
using belveDex.Android.Helpers;
using belveDex.Android.UIHelpers;
using Java.Util;
using System.Timers;
using ViewModel;
using ZXing.Common;
using static ViewModel.BaseViewModel;
using static ViewModel.Settings;
using AUri = Android.Net.Uri;
using AView = Android.Views.View;
using Timer = System.Timers.Timer;
using Color = Android.Graphics.Color;
using GravityFlags = Android.Views.GravityFlags;
using static belveDex.Android.Activities.Books.BookView;

namespace belveDex.Android.Activities.Books
{
    public partial class BookView : BaseView, IAudioController, IRecorderController, ICaptionContainerView
    {
        /// <summary>
        /// Clears rlBase and rebuilds the whole card for one state. The card is a rounded, outlined
        /// panel with a state image centered across its top edge. The waiting, queued, not
        /// understood and error states show a message with up to two buttons. Results instead shows
        /// a back-to-book row, four stat tiles and a progress graph. Every size is derived from the
        /// shorter screen side, so the card scales with the device. sMessage is read only in the
        /// Error state.
        /// </summary>
        void CreateTestResultView(RelativeLayout rlBase, ResultViewState rs, string? sMessage = null)
        {
            // Sizes come from the shorter screen side, using integer division. On a 1080 x 1920
            // screen: maxSize is 1080, pagePadding 108, paddingValue 90 for Results or 180
            // otherwise, imageWidth (1080 - 216) / 4 = 216, fontSize 54, and buttonsWidth 225 or
            // 450.
            var maxSize = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels);
            
            var pagePadding = maxSize / 10;
            // Results uses divisor 12 instead of 6, so every margin, image and tile built from
            // paddingValue is half as large there.
            var paddingValue = maxSize / (rs == ResultViewState.Results ? 12 : 6);
            var imageWidth = (maxSize - pagePadding * 2) / 4;
            var fontSize = Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels) / 20;
            var buttonsWidth = (int)(paddingValue * 2.5f);

            // The card is rebuilt from scratch on every state change; without this the new panel
            // and image would stack on top of the previous ones.
            rlBase.RemoveAllViews();
            var coreLayout = new LinearLayout(Context)
            {
                Orientation = global::Android.Widget.Orientation.Vertical,
            };
            var backgroundDrawable = new GradientDrawable();
            // Only Results gets the tinted fill; every other state is white.
            backgroundDrawable.SetColor((int)(rs == ResultViewState.Results ? global::Android.Graphics.Color.ParseColor("#EBF4FF") : global::Android.Graphics.Color.White));
            backgroundDrawable.SetCornerRadius(30 * lu);
            // The states are exclusive, so exactly one of these three strokes is applied: one
            // color for Waiting, one for the three problem states and one for Results.
            if (rs == ResultViewState.Waiting)
            {
                backgroundDrawable.SetStroke((int)(4 * lu), global::Android.Graphics.Color.ParseColor("#00ADEE"));
            }
            if (rs == ResultViewState.InQueue || rs == ResultViewState.NotUnderstood || rs == ResultViewState.Error)
            {
                backgroundDrawable.SetStroke((int)(4 * lu), global::Android.Graphics.Color.ParseColor("#FFCC00"));
            }
            if (rs == ResultViewState.Results)
            {
                backgroundDrawable.SetStroke((int)(4 * lu), global::Android.Graphics.Color.ParseColor("#007AFF"));
            }
            coreLayout.Background = backgroundDrawable;
            // The top and bottom margins of 0.7 x paddingValue push the panel down, so the state
            // image, which is anchored to the top of rlBase, sits over the panel's upper edge.
            rlBase.AddView(coreLayout, new RelativeLayout.LayoutParams(LP.MM) { TopMargin = (int)(paddingValue * 0.7f), BottomMargin = (int)(paddingValue * 0.7f), });

            var topLayout = new LinearLayout(Context)
            {
                Orientation = global::Android.Widget.Orientation.Vertical,
            };
            var messageLayout = new LinearLayout(Context)
            {
                Orientation = global::Android.Widget.Orientation.Vertical,
            };

            // Results gives the lower part more of the height (0.8 to 1.2); the other states split
            // it evenly.
            coreLayout.AddView(topLayout, new LinearLayout.LayoutParams(LP.MW) { TopMargin = (rs == ResultViewState.Results ? (int)(paddingValue * 0.7f) : (int)(paddingValue * 0.7f)), Weight = rs == ResultViewState.Results ? 0.8f : 1.0f, Gravity = GravityFlags.Center });
            coreLayout.AddView(messageLayout, new LinearLayout.LayoutParams(LP.MW) { Gravity = GravityFlags.Center, BottomMargin = (int)(4 * lu), LeftMargin = (int)(4 * lu), RightMargin = (int)(4 * lu), Weight = rs == ResultViewState.Results ? 1.2f : 1.0f});

            // The image follows the same grouping as the strokes: one for Waiting, one shared by
            // InQueue, NotUnderstood and Error, and one for Results.
            var techImage = new ImageView(Context);
            techImage.SetScaleType(ImageView.ScaleType.CenterInside);
            if (rs == ResultViewState.Waiting)
            {
                techImage.SetImageResource(Resource.Drawable.techImage);
            }
            if (rs == ResultViewState.InQueue || rs == ResultViewState.NotUnderstood || rs == ResultViewState.Error)
            {
                techImage.SetImageResource(Resource.Drawable.techImageSad);
            }
            if (rs == ResultViewState.Results)
            {
                techImage.SetImageResource(Resource.Drawable.techImageReady);
            }

            // A square of 2 x paddingValue, centered and aligned to the top of rlBase. It is added
            // after coreLayout, and a RelativeLayout draws later children on top, so it covers the
            // panel edge. With paddingValue 180 the image is 360 px tall and the panel starts 126
            // px down.
            var imageLP = new RelativeLayout.LayoutParams((paddingValue * 2), (paddingValue * 2));
            imageLP.AddRule(LayoutRules.CenterHorizontal);
            imageLP.AddRule(LayoutRules.AlignParentTop);
            rlBase.AddView(techImage, imageLP);

            // The _tvMessage field is replaced on each call, so it always points to the text view
            // of the card drawn last. That includes Results, where the view is created but never
            // added.
            _tvMessage = new TextView(Context)
            {
                Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont),
            };
            // Error text is 70% of fontSize, which is 37.8 px for a fontSize of 54; all other
            // states use the full size.
            if (rs == ResultViewState.Error)
            {
                _tvMessage.SetTextSize(ComplexUnitType.Px, fontSize * 0.7f);
            }
            else
            {
                _tvMessage.SetTextSize(ComplexUnitType.Px, fontSize);
            }
            _tvMessage.Gravity = GravityFlags.Center;
            _tvMessage.SetTextColor(global::Android.Graphics.Color.ParseColor("#002850"));
            // Waiting, InQueue and NotUnderstood pick their text by whether the current user is a
            // student, and Error takes the passed message. Results sets no text.
            if (rs == ResultViewState.Waiting)
            {
                if (BaseViewModel.CurrentUser.UserEnumType == UserType.Student)
                {
                    _tvMessage.Text = BaseViewModel.LocalizedString("testbookVM_ResultsAreAlmostReady");
                }
                else
                {
                    _tvMessage.Text = BaseViewModel.LocalizedString("homeAccessVM_PleaseWait");
                }
            }
            else if (rs == ResultViewState.InQueue)
            {
                if (BaseViewModel.CurrentUser.UserEnumType == UserType.Student)
                {
                    _tvMessage.Text = BaseViewModel.LocalizedString("testbookVM_RecordingsInAQueueComeBackLater");
                }
                else
                {
                    _tvMessage.Text = BaseViewModel.LocalizedString("testbookVM_PleaseWaitOrCheckResultsLater");
                }
            }
            else if (rs == ResultViewState.NotUnderstood)
            {
                if (BaseViewModel.CurrentUser.UserEnumType == UserType.Student)
                {
                    _tvMessage.Text = BaseViewModel.LocalizedString("testbookVM_RecordingWasNotWellUnderstood");
                }
                else
                {
                    _tvMessage.Text = BaseViewModel.LocalizedString("testbookVM_TeacherResults_RecordingCouldNotBeAnalysed");
                }
            }
            else if (rs == ResultViewState.Error)
            {
                // With no sMessage, the default not-uploaded text from AiResultsViewModel is
                // shown.
                _tvMessage.Text = sMessage == null ? AiResultsViewModel.StrRecordingWasNotUploaded : sMessage;
            }

            // Results leaves the message out and fills the lower area with its own rows, added
            // further below.
            if (rs != ResultViewState.Results)
            {
                messageLayout.AddView(_tvMessage, new LinearLayout.LayoutParams(LP.MW) { Gravity = GravityFlags.Center });
            }

            var buttonsLayout = new LinearLayout(Context)
            {
                Orientation = global::Android.Widget.Orientation.Horizontal,
            };

            // Two button fills. The first serves the right button and, in Error, the lone left
            // button; the second serves the left button in every other state.
            var showResultsButtonDrawable = new GradientDrawable();
            showResultsButtonDrawable.SetColor((int)Color.ParseColor("#00ADEE"));
            showResultsButtonDrawable.SetCornerRadius(30 * lu);
            var sendAgainButtonDrawable = new GradientDrawable();
            sendAgainButtonDrawable.SetColor((int)Color.ParseColor("#EB3D00"));
            sendAgainButtonDrawable.SetCornerRadius(30 * lu);

            var buttonLayoutVeryLeft = new LinearLayout(Context);
            buttonLayoutVeryLeft.SetGravity(GravityFlags.Center);
            if (rs == ResultViewState.Error)
            {
                buttonLayoutVeryLeft.Background = showResultsButtonDrawable;
            }
            else
            {
                buttonLayoutVeryLeft.Background = sendAgainButtonDrawable;
            }

            var btnLeft = new TextView(Context);
            btnLeft.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
            btnLeft.SetTextSize(ComplexUnitType.Px, fontSize);
            btnLeft.Gravity = GravityFlags.Center;
            btnLeft.SetTextColor(Color.White);
            // Each left-button label comes with a handler that only leaves the card. Waiting and
            // Results get no label or handler, and their button row is never added.
            if (rs == ResultViewState.InQueue)
            {
                btnLeft.Text = BaseViewModel.LocalizedString("baseVM_OKAlert");
                btnLeft.Click += (object? s, EventArgs e) =>
                {
                    _isAIResult = false;
                    SetControlsVisibility();
                };
            }
            else if (rs == ResultViewState.NotUnderstood)
            {
                btnLeft.Text = BaseViewModel.LocalizedString("introduction_skip");
                btnLeft.Click += (object? s, EventArgs e) =>
                {
                    _isAIResult = false;
                    SetControlsVisibility();
                };
            }
            else if (rs == ResultViewState.Error)
            {
                btnLeft.Text = BaseViewModel.LocalizedString("baseVM_OKAlert");
                btnLeft.Click += (object? s, EventArgs e) =>
                {
                    _isAIResult = false;
                    SetControlsVisibility();
                };
            }

            // Both buttons get the same fixed width, so paired buttons line up whatever the length
            // of their labels.
            buttonLayoutVeryLeft.AddView(btnLeft, new LinearLayout.LayoutParams(LP.WW) { Width = buttonsWidth });

            var buttonLayoutVeryRight = new LinearLayout(Context);
            buttonLayoutVeryRight.SetGravity(GravityFlags.Center);
            buttonLayoutVeryRight.Background = showResultsButtonDrawable;

            var btnRight = new TextView(Context);
            btnRight.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
            btnRight.SetTextSize(ComplexUnitType.Px, fontSize);
            btnRight.Gravity = GravityFlags.Center;
            btnRight.SetTextColor(Color.White);

            if (rs == ResultViewState.InQueue)
            {
                if (BaseViewModel.CurrentUser.UserEnumType == UserType.Student)
                {
                    btnRight.Text = BaseViewModel.LocalizedString("baseVM_OKAlert");
                    // Here the handler sits on the rounded container, so the whole button area
                    // responds; the left button's handlers sit on its text view only.
                    buttonLayoutVeryRight.Click += (object? s, EventArgs e) =>
                    {
                        _isAIResult = false;
                        SetControlsVisibility();
                    };
                }
                else
                {
                    // A non-student can refresh a queued result. InitAIResults redraws the Waiting
                    // card and loads the results again, and the reload may then show a different
                    // state.
                    btnRight.Text = BaseViewModel.LocalizedString("accessRequestVM_Refresh");
                    buttonLayoutVeryRight.Click += (object? s, EventArgs e) =>
                    {
                        _isAIResult = false;
                        InitAIResults();
                    };
                }
            }
            else if (rs == ResultViewState.NotUnderstood)
            {
                if (BaseViewModel.CurrentUser.UserEnumType == UserType.Student)
                {
                    btnRight.Text = BaseViewModel.LocalizedString("testbookVM_RecordAgain");
                    buttonLayoutVeryRight.Click += (object? s, EventArgs e) =>
                    {
                        // Record again first deletes the book's recordings. It then redraws the
                        // current page from the refreshed BookChoiceViewModel and updates the
                        // buttons before leaving the card, so the page is redrawn after the
                        // recordings are gone.
                        DeleteBookRecordings();
                        var updatedBookChoiceVM = BaseViewModel.CurrentBookVM.BookChoiceViewModel;
                        RedrawPage(updatedBookChoiceVM, false);
                        UpdateButtonsUI(true);
                        _isAIResult = false;
                        SetControlsVisibility();
                    };
                }
                else
                {
                    btnRight.Text = BaseViewModel.LocalizedString("baseVM_OKAlert");
                    buttonLayoutVeryRight.Click += (object? s, EventArgs e) =>
                    {
                        _isAIResult = false;
                        SetControlsVisibility();
                    };
                }
            }

            buttonLayoutVeryRight.AddView(btnRight, new LinearLayout.LayoutParams(LP.WW) { Width = buttonsWidth});

            var buttonsLayoutLP = new LinearLayout.LayoutParams(LP.WW);
            // The left button is shown in three cases only: a non-student with a queued result (OK
            // plus Refresh), a student whose recording was not understood (Skip plus Record
            // again), and Error, where it stands alone. A student in the queue and a non-student
            // with a not-understood result see only the right OK button.
            if ((BaseViewModel.CurrentUser.UserEnumType != UserType.Student && rs == ResultViewState.InQueue) || (BaseViewModel.CurrentUser.UserEnumType == UserType.Student && rs == ResultViewState.NotUnderstood) || rs == ResultViewState.Error)
            {
                buttonsLayout.AddView(buttonLayoutVeryLeft);
                // The gap goes on the right button's params, so it appears only when a left button
                // precedes it.
                buttonsLayoutLP.LeftMargin = (int)(30 * lu);
            }
            // Error shows just the left OK button.
            if (rs != ResultViewState.Error)
            {
                buttonsLayout.AddView(buttonLayoutVeryRight, buttonsLayoutLP);
            }

            // Layouts underneath Techosaurus
            switch (rs)
            {
                // Waiting shows only the message, and Results builds its own rows below; every
                // other state gets the button row under the message.
                case ResultViewState.Waiting:
                case ResultViewState.Results:
                    break;
                default:
                    messageLayout.AddView(buttonsLayout, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Center, TopMargin = fontSize, });
                    break;
            }

            if (rs == ResultViewState.Results)
            {
                // Four tiles of weight 1 each share the row equally: accuracy, words per minute,
                // comprehension and feedback.
                var resultsStatsLayout = new LinearLayout(Context)
                {
                    Orientation = global::Android.Widget.Orientation.Horizontal,
                    WeightSum = 4.0f
                };
                resultsStatsLayout.SetGravity(GravityFlags.CenterHorizontal);
                // In Results paddingValue is maxSize / 12, for example 90 on a 1080 px wide
                // screen. It sizes every tile value and the feedback icon.
                var technosaurusSize = paddingValue;
                var sendForFeedbackButtonLayout = new LinearLayout(Context)
                {
                    Orientation = global::Android.Widget.Orientation.Vertical,
                };
                sendForFeedbackButtonLayout.SetGravity(GravityFlags.Center);

                var sendForFeedbackButtonLayoutV = new LinearLayout(Context)
                {
                    Orientation = global::Android.Widget.Orientation.Horizontal,
                };

                BookVM.CurrentQuestionsVM = null;

                var resultsViewModel = BaseViewModel.CurrentBookVM.CurrentQuestionsVM.ResultsVM;
                var questionsViewModel = BaseViewModel.CurrentBookVM.CurrentQuestionsVM;

                // Feedback is offered only when the viewer owns the book and the results allow it.
                // The same test is repeated when the tile is tapped.
                bool isFeedBackAvalible = BaseViewModel.CurrentUser.ID == _bookOwner.ID && BookVM != null && _aiResultsViewModel.IsFeedBackAvalible;

                var sendForFeedbackButtonIV = new ImageView(Context);
                sendForFeedbackButtonIV.SetScaleType(ImageView.ScaleType.CenterInside);
                sendForFeedbackButtonIV.SetAdjustViewBounds(true);
                // A different icon is shown when the feedback task is complete and the feedback
                // mode is Different.
                if (_aiResultsViewModel is not null && _aiResultsViewModel.IsTaskForFeedbackComplited && _aiResultsViewModel.FeedbackMode == (int)Common.Enums.FeedbackMode.Different)
                {
                    sendForFeedbackButtonIV.SetImageResource(Resource.Drawable.sendfeedback3);
                }
                else
                {
                    sendForFeedbackButtonIV.SetImageResource(Resource.Drawable.sendfeedback2);
                }
                // When feedback is not available, the image itself gets a second fading as well.
                // ImageView.SetAlpha(int) takes 0 to 255, so 100 is under half opacity.
                sendForFeedbackButtonIV.SetColorFilter(isFeedBackAvalible ? Color.White : Color.White.SetAlpha(50));
                if (!isFeedBackAvalible)
                {
                    sendForFeedbackButtonIV.SetAlpha(100);
                }
                // The icon is 0.8 of the tile value size, which is 72 px when technosaurusSize is
                // 90.
                var sendForFeedbackButtonIVLP = new LinearLayout.LayoutParams((int)(technosaurusSize * 0.8f), (int)(technosaurusSize * 0.8f));
                sendForFeedbackButtonLayoutV.AddView(sendForFeedbackButtonIV, sendForFeedbackButtonIVLP);

                var sendForFeedbackButtonTV = new TextView(Context);
                sendForFeedbackButtonTV.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
                sendForFeedbackButtonTV.SetTextSize(ComplexUnitType.Px, fontSize / 2);
                sendForFeedbackButtonTV.Gravity = GravityFlags.Center;
                sendForFeedbackButtonTV.SetTextColor(isFeedBackAvalible ? Color.White : Color.White.SetAlpha(50));
                sendForFeedbackButtonTV.Text = BaseViewModel.LocalizedString("feedbackAI_ButtonLabel");
                // SetLines(2) fixes the label at two lines tall, as for the other tile labels, so
                // tiles with short and long labels keep the same height.
                sendForFeedbackButtonTV.SetLines(2);

                sendForFeedbackButtonLayout.AddView(sendForFeedbackButtonLayoutV, new LinearLayout.LayoutParams((int)(technosaurusSize * 0.8f), (int)(technosaurusSize * (0.8f))));
                sendForFeedbackButtonLayout.AddView(sendForFeedbackButtonTV, new LinearLayout.LayoutParams(imageWidth, LP.WC) { TopMargin = (int)(0 * lu), Gravity = GravityFlags.Center });

                var accuracyLayout = new LinearLayout(Context)
                {
                    Orientation = global::Android.Widget.Orientation.Vertical,
                };
                accuracyLayout.SetGravity(GravityFlags.Center);
                var accuracyTV = new TextView(Context);
                var accuracyTVBackground = new GradientDrawable();
                accuracyTVBackground.SetColor((int)Color.White);
                accuracyTVBackground.SetStroke((int)(3 * lu), Color.ParseColor("#002850"));
                accuracyTVBackground.SetCornerRadius(technosaurusSize);
                accuracyTV.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
                // Rounds half away from zero, so 84.5 shows as 85%, where Math.Round's default
                // banker's rounding would give 84%.
                var numRounded = Math.Round(_aiResultsViewModel.PercentCorrectReadingWords, MidpointRounding.AwayFromZero);
                accuracyTV.Text = numRounded.ToString() + "%";
                accuracyTV.SetTextSize(ComplexUnitType.Px, fontSize * 0.7f);
                accuracyTV.Gravity = GravityFlags.Center;
                accuracyTV.SetTextColor(Color.ParseColor("#002850"));
                var accuracyTitleTV = new TextView(Context);
                accuracyTitleTV.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
                accuracyTitleTV.SetTextSize(ComplexUnitType.Px, fontSize / 2);
                accuracyTitleTV.Gravity = GravityFlags.Center;
                accuracyTitleTV.SetTextColor(Color.ParseColor("#002850"));
                accuracyTitleTV.Text = BaseViewModel.LocalizedString("testbookVM_Results_ReadingAccuracy");
                accuracyTitleTV.SetPadding(0, 0, 0, 0);
                accuracyTitleTV.SetLines(2);

                accuracyLayout.AddView(accuracyTV, new LinearLayout.LayoutParams(technosaurusSize, (int)(technosaurusSize * 0.8f)) { Gravity = GravityFlags.Center });
                accuracyLayout.AddView(accuracyTitleTV, new LinearLayout.LayoutParams(imageWidth, LP.WC) { TopMargin = (int)(0 * lu), Gravity = GravityFlags.Center });

                var wordsPerMinuteLayout = new LinearLayout(Context)
                {
                    Orientation = global::Android.Widget.Orientation.Vertical,
                };
                wordsPerMinuteLayout.SetGravity(GravityFlags.Center);
                var wordsPerMinuteTV = new TextView(Context);
                var wordsPerMinuteTVBackground = new GradientDrawable();
                wordsPerMinuteTVBackground.SetColor((int)Color.White);
                wordsPerMinuteTVBackground.SetStroke((int)(3 * lu), Color.ParseColor("#002850"));
                wordsPerMinuteTVBackground.SetCornerRadius(technosaurusSize);
                wordsPerMinuteTV.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);


                // The words-per-minute value is shown as the text it comes in, with no unit added.
                wordsPerMinuteTV.Text = _aiResultsViewModel.WordsPerMinuteNum;



                wordsPerMinuteTV.SetTextSize(ComplexUnitType.Px, fontSize * 0.7f);
                wordsPerMinuteTV.Gravity = GravityFlags.Center;
                wordsPerMinuteTV.SetTextColor(Color.ParseColor("#002850"));
                var wordsPerMinuteTitleTV = new TextView(Context);
                wordsPerMinuteTitleTV.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
                wordsPerMinuteTitleTV.SetTextSize(ComplexUnitType.Px, fontSize / 2);
                wordsPerMinuteTitleTV.Gravity = GravityFlags.Center;
                wordsPerMinuteTitleTV.SetTextColor(Color.ParseColor("#002850"));
                wordsPerMinuteTitleTV.Text = BaseViewModel.LocalizedString("testbookVM_NoOfWordsPerMin");
                wordsPerMinuteTitleTV.SetPadding(0, 0, 0, 0);
                wordsPerMinuteTitleTV.SetLines(2);

                wordsPerMinuteLayout.AddView(wordsPerMinuteTV, new LinearLayout.LayoutParams(technosaurusSize, (int)(technosaurusSize * 0.8f)) { Gravity = GravityFlags.Center });
                wordsPerMinuteLayout.AddView(wordsPerMinuteTitleTV, new LinearLayout.LayoutParams(imageWidth, LP.WC) { TopMargin = (int)(0 * lu), Gravity = GravityFlags.Center });

                var comprehensionLayout = new LinearLayout(Context)
                {
                    Orientation = global::Android.Widget.Orientation.Vertical,
                };
                comprehensionLayout.SetGravity(GravityFlags.Center);
                var comprehensionTV = new TextView(Context);
                var comprehensionTVBackground = new GradientDrawable();
                comprehensionTVBackground.SetColor((int)Color.White);
                comprehensionTVBackground.SetStroke((int)(3 * lu), Color.ParseColor("#6DCFF6"));
                comprehensionTVBackground.SetCornerRadius(technosaurusSize);
                comprehensionTV.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
                comprehensionTV.SetTextSize(ComplexUnitType.Px, fontSize * 0.7f);
                comprehensionTV.Gravity = GravityFlags.Center;
                comprehensionTV.SetTextColor(Color.White);

                // The loop counts from 1 while the view model is asked by zero-based index, so it
                // covers indexes 0 to QuestionCount - 1.
                int questionsCorrect = 0;
                for (int i = 1; i <= questionsViewModel.QuestionCount; i++)
                {
                    QuestionStatus questionStatus = questionsViewModel.QuestionCorrectlyAnsweredbyIndex(i-1);
                    if (questionStatus == QuestionStatus.Correct)
                    {
                        questionsCorrect++;
                    }
                }

                // The percentage is truncated by the int cast: 2 correct out of 3 gives 66, not
                // 67. With no questions the guard skips the division, and 0% is shown.
                if (questionsViewModel.QuestionCount > 0)
                {
                    questionsCorrect = questionsCorrect > 0 ? (int)((double)questionsCorrect / questionsViewModel.QuestionCount * 100) : 0;
                }
                comprehensionTV.Text = questionsCorrect.ToString() + "%";

                var comprehensionTitleTV = new TextView(Context);
                comprehensionTitleTV.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
                comprehensionTitleTV.SetTextSize(ComplexUnitType.Px, fontSize / 2);
                comprehensionTitleTV.Gravity = GravityFlags.Center;
                comprehensionTitleTV.SetTextColor(Color.White);
                comprehensionTitleTV.Text = BaseViewModel.LocalizedString("testbookVM_Comprehension");
                comprehensionTitleTV.SetPadding(0, 0, 0, 0);
                comprehensionTitleTV.SetLines(2);

                comprehensionLayout.AddView(comprehensionTV, new LinearLayout.LayoutParams(technosaurusSize, (int)(technosaurusSize * 0.8f)) { Gravity = GravityFlags.Center });
                comprehensionLayout.AddView(comprehensionTitleTV, new LinearLayout.LayoutParams(imageWidth, LP.WC) { TopMargin = (int)(0 * lu), Gravity = GravityFlags.Center });

                // The row shares the panel's tint and is inset by paddingValue on both sides.
                resultsStatsLayout.SetBackgroundColor(Color.ParseColor("#EBF4FF"));
                resultsStatsLayout.SetPadding(paddingValue, 0, paddingValue, 0);

                var sendForFeedbackBackground = new GradientDrawable();
                sendForFeedbackBackground.SetColor((int)global::Android.Graphics.Color.White);
                sendForFeedbackBackground.SetCornerRadius(10 * lu);

                // F is the solid fill of the comprehension tile and of an available feedback tile.
                // FD is the same dark_blue color passed through SetAlpha with 50, and is used when
                // feedback is not available.
                var sendForFeedbackBackgroundF = new GradientDrawable();
                sendForFeedbackBackgroundF.SetColor((int)ColorExtensions.ToColor(Resource.Color.dark_blue, Context));
                sendForFeedbackBackgroundF.SetCornerRadius(10 * lu);

                var sendForFeedbackBackgroundFD = new GradientDrawable();
                sendForFeedbackBackgroundFD.SetColor((int)ColorExtensions.SetAlpha(ColorExtensions.ToColor(Resource.Color.dark_blue, Context), 50));
                sendForFeedbackBackgroundFD.SetCornerRadius(10 * lu);

                // One drawable instance backs both white tiles, so any later change to it shows on
                // both.
                accuracyLayout.Background = sendForFeedbackBackground;
                wordsPerMinuteLayout.Background = sendForFeedbackBackground;
                comprehensionLayout.Background = sendForFeedbackBackgroundF;
                sendForFeedbackButtonLayout.Background = isFeedBackAvalible ? sendForFeedbackBackgroundF : sendForFeedbackBackgroundFD;


                accuracyLayout.SetPadding((int)(5 * lu), (int)(5 * lu), (int)(5 * lu), (int)(5 * lu));
                wordsPerMinuteLayout.SetPadding((int)(5 * lu), (int)(5 * lu), (int)(5 * lu), (int)(5 * lu));
                comprehensionLayout.SetPadding((int)(5 * lu), (int)(5 * lu), (int)(5 * lu), (int)(5 * lu));

                resultsStatsLayout.AddView(accuracyLayout, new LinearLayout.LayoutParams(LP.WM) { Weight = 1.0f, LeftMargin = (int)(15 * lu), RightMargin = (int)(15 * lu), TopMargin = (int)(15 * lu), BottomMargin = (int)(15 * lu), });
                resultsStatsLayout.AddView(wordsPerMinuteLayout, new LinearLayout.LayoutParams(LP.WM) { Weight = 1.0f, LeftMargin = (int)(15 * lu), RightMargin = (int)(15 * lu), TopMargin = (int)(15 * lu), BottomMargin = (int)(15 * lu), });
                resultsStatsLayout.AddView(comprehensionLayout, new LinearLayout.LayoutParams(LP.WM) { Weight = 1.0f, LeftMargin = (int)(15 * lu), RightMargin = (int)(15 * lu), TopMargin = (int)(15 * lu), BottomMargin = (int)(15 * lu), });
                resultsStatsLayout.AddView(sendForFeedbackButtonLayout, new LinearLayout.LayoutParams(LP.WM) { Weight = 1.0f, LeftMargin = (int)(15 * lu), RightMargin = (int)(15 * lu), TopMargin = (int)(15 * lu), BottomMargin = (int)(15 * lu), });


                var resultsDrawable = new GradientDrawable();
                resultsDrawable.SetColor((int)global::Android.Graphics.Color.White);
                // The eight radii are corner pairs in the order top-left, top-right, bottom-right,
                // bottom-left, so only the bottom corners of the message area are rounded.
                resultsDrawable.SetCornerRadii(new float[] { 0, 0, 0, 0, 30 * lu, 30 * lu, 30 * lu, 30 * lu });
                messageLayout.Background = resultsDrawable;
                var toBookLayout = new LinearLayout(Context);
                toBookLayout.SetBackgroundColor(Color.ParseColor("#EBF4FF"));
                // The extra 15 x lu on the left matches the stats row padding plus the first
                // tile's left margin, so the logo lines up with the accuracy tile.
                toBookLayout.SetPadding(paddingValue + (int)(15 * lu), 0, paddingValue, 0);
                toBookLayout.SetGravity(GravityFlags.CenterVertical);

                var toBookTech = new ImageView(Context);
                toBookTech.SetScaleType(ImageView.ScaleType.CenterInside);
                toBookTech.SetAdjustViewBounds(true);
                toBookTech.SetImageResource(Resource.Drawable.logo);
                toBookTech.SetColorFilter(ColorExtensions.ToColor(Resource.Color.dark_blue, Context));

                toBookLayout.AddView(toBookTech, new LinearLayout.LayoutParams(paddingValue, (int)paddingValue));

                var toBookTech2 = new TextView(Context);
                toBookTech2.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
                toBookTech2.SetTextSize(ComplexUnitType.Px, fontSize / 2);
                toBookTech2.Gravity = GravityFlags.Center;
                toBookTech2.SetTextColor(Color.ParseColor("#002850"));
                toBookTech2.Text = _aiResultsViewModel.StrBackToBook;

                toBookLayout.AddView(toBookTech2, new LinearLayout.LayoutParams(LP.WW) { LeftMargin = (int)(10 * lu) });

                // Rows are stacked in this order: back-to-book, stats, a spacer, the label and the
                // graph.
                messageLayout.AddView(toBookLayout, new LinearLayout.LayoutParams(LP.MW) { Height = paddingValue });
                messageLayout.AddView(resultsStatsLayout);

                // An empty layout serves as a fontSize-high gap between the tiles and the label.
                messageLayout.AddView(new LinearLayout(Context), new LinearLayout.LayoutParams(LP.WW) { Height = fontSize });

                var magicTV = new TextView(Context);
                magicTV.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
                magicTV.SetTextSize(ComplexUnitType.Px, fontSize / 2);
                magicTV.Gravity = GravityFlags.Left;
                magicTV.SetTextColor(global::Android.Graphics.Color.ParseColor("#002850"));
                magicTV.Text = _aiResultsViewModel.StrLblMagicNumber;
                // The label width is a fixed formula of paddingValue and lu. Taking lu as 1 and
                // paddingValue as 90: (90 + 5) x 3 + (63 + 4) x 10 = 285 + 670 = 955 px.
                var magicTVWid = (paddingValue + (int)(5 * lu)) * 3 + ((int)(paddingValue * 0.7f) + (int)(4 * lu)) * 10;
                magicTV.SetPadding(paddingValue + (int)(5 * lu), 0, 0, 0);
                messageLayout.AddView(magicTV, new LinearLayout.LayoutParams(LP.WW) { Width = magicTVWid, Gravity = GravityFlags.Center, TopMargin = (int)(10 * lu) });

                // The graph here is drawn with true and -1, while the back-to-book handler redraws
                // _trp with false and the current page index.
                var dotGraph = DrawTestResultProgress(true, -1);
                messageLayout.AddView(dotGraph);

                // Back to book leaves the card. If a page-level graph exists, it also replaces
                // _trp in its parent with one drawn for the current page.
                toBookLayout.Click += (object? s, EventArgs e) =>
                {
                    _isAIResult = false;
                    SetControlsVisibility();
                    if (_trp != null)
                    {
                        // The parent of _trp is cast to LinearLayout, and the cast throws if it is
                        // anything else. The new view is appended, so it ends up last in that
                        // parent.
                        LinearLayout parent = (LinearLayout)_trp.Parent;
                        parent.RemoveView(_trp);
                        _trp = DrawTestResultProgress(false, BookVM.CurrentPageIndex);
                        parent.AddView(_trp);
                    }
                };

                // Tapping the comprehension tile opens the questions through _tsc, and does
                // nothing when _tsc is null.
                comprehensionLayout.Click += (object? s, EventArgs e) =>
                {
                    if (_tsc != null)
                    {
                        // No action is taken when a non-student views another user's student book
                        // whose questions are not completed.
                        if (_bookOwner.UserEnumType == UserType.Student && 
                            BaseViewModel.CurrentUser.UserEnumType != UserType.Student && 
                            BaseViewModel.CurrentUser.ID != _bookOwner.ID && 
                            BookVM != null &&
                            !BookVM.IsQuestionsCompleted) 
                        { 
                        }
                        else
                        {
                            // The flag is set only when questions are enabled, and always before
                            // QuestionClick runs.
                            if (_tsc.IsQuestionsEnabled)
                            {
                                IsQuestionsOpenFromTestResult = true;
                            }
                            _tsc.QuestionClick();
                        }
                    }
                };


                // Tapping the feedback tile opens OnboardingViewF, but only if the owner and
                // availability test still holds at tap time and _tsc exists.
                sendForFeedbackButtonLayout.Click += (object? s, EventArgs e) =>
                {
                    if (_tsc != null)
                    {
                        if (BaseViewModel.CurrentUser.ID == _bookOwner.ID && BookVM != null && _aiResultsViewModel.IsFeedBackAvalible)
                        {
                            // The view model is handed over through a static field on
                            // OnboardingViewF, set before the activity is started.
                            OnboardingViewF._aiResultsViewModel = _aiResultsViewModel;
                            Intent intent = new Intent(this.Activity, typeof(OnboardingViewF));
                            // NoHistory keeps the activity out of the back stack once the user
                            // leaves it; NoAnimation skips the transition.
                            intent.AddFlags(ActivityFlags.NoHistory);
                            intent.AddFlags(ActivityFlags.NoAnimation);
                            this.StartActivityForResult(intent, 99);
                        }
                    }
                };
            }
        }

        /// <summary>
        /// Runs once the page is laid out and its font sizes are known. A test book then loads its
        /// AI results, which also takes down the loading overlay kept up for it.
        /// </summary>
        void PostProcessView()
        {
            // Runs only for a test book where IsMH() is false and whose results were never loaded.
            // Since InitAIResults1 sets _aiResultsViewModel at once, a second call does not start
            // another load.
            if (BookVM != null && IsTestBook() && !IsMH() && _aiResultsViewModel == null)
                InitAIResults1();
        }

        /// <summary>
        /// First load of the AI results, without showing them: the pager marks and the results
        /// button read _aiResultsViewModel once it is filled.
        /// </summary>
        void InitAIResults1()
        {
            // The field is set before the load runs, which is what stops PostProcessView from
            // starting a second one.
            var vm = new AiResultsViewModel(BookVM);
            _aiResultsViewModel = vm;
            Task.Run(async () =>
            {
                await vm.InitDataAsync();
                // Views may only be touched on the UI thread. If the host Activity is gone by
                // then, the ?. skips the callback and the overlay is left as is.
                Activity?.RunOnUiThread(() =>
                {
                    HideLoadingOverlay();
                    ClearPagesStates();
                });
            });
        }

        /// <summary>
        /// Shows the results card: Waiting while the results are fetched again, then the state they
        /// come back in. Skip (_llSkipAi) cancels _cts and leaves the card.
        /// </summary>
        void InitAIResults()
        {
            // Without a book or a results container there is nothing to draw, and _isAIResult
            // stays unchanged.
            if (BookVM == null || _rlTestResults == null)
                return;

            // _isAIResult is set first because SetControlsVisibility runs right after it, and the
            // completion check below requires it to still be true.
            _isAIResult = true;
            SetControlsVisibility();
            CreateTestResultView(_rlTestResults, ResultViewState.Waiting);
            // The skip control is shown only for the duration of the load.
            _llSkipAi.Visibility = ViewStates.Visible;

            // Each call makes a fresh token source. A skip during this load cancels it, and the
            // callback below checks its token.
            _cts = new System.Threading.CancellationTokenSource();
            var token = _cts.Token;
            // An already loaded view model is reused and its data fetched again; a new one is made
            // only when none exists.
            var vm = _aiResultsViewModel ?? new AiResultsViewModel(BookVM);
            _aiResultsViewModel = vm;
            Task.Run(async () =>
            {
                await vm.InitDataAsync();
                Activity?.RunOnUiThread(() =>
                {
                    // The skip control is hidden whether or not the load was cancelled.
                    _llSkipAi.Visibility = ViewStates.Invisible;
                    // The card is drawn only if the load was not skipped and the user has not left
                    // the results in the meantime, for example with an OK button.
                    if (!token.IsCancellationRequested && _isAIResult)
                        InitResultView();
                });
            });
        }

        /// <summary>
        /// Draws the results card for the state the loaded results are in: still queued or
        /// uploading, not understood, the results, or not uploaded at all.
        /// </summary>
        void InitResultView()
        {
            var vm = _aiResultsViewModel;
            if (vm == null || _rlTestResults == null)
                return;

            // The order of checks decides the state. Anything still queued, incomplete, or
            // recorded without an ASR result means InQueue, even if a best result exists. For
            // example, RecordsCount 3 and AsrCount 2 give InQueue, while 0 recordings and no best
            // result fall through to Error.
            if (vm.RecordInQuery.Any() || vm.RecordsNotComplite.Any() || vm.RecordsCount > vm.AsrCount)
                CreateTestResultView(_rlTestResults, ResultViewState.InQueue);
            else if (vm.BestAsrModel != null)
                CreateTestResultView(_rlTestResults, ResultViewState.Results);
            else if (vm.RecordsCount > 0 && vm.CannotRecognizedBook)
                CreateTestResultView(_rlTestResults, ResultViewState.NotUnderstood);
            else
                CreateTestResultView(_rlTestResults, ResultViewState.Error);
        }

        /// <summary>
        /// Public entry point that shows the card and reloads the results.
        /// </summary>
        public void ShowAIResults()
        {
            InitAIResults();
        }

        /// <summary>
        /// After a recording in an assessment: opens the next of the chosen pages (_pagesShowen),
        /// when there is one after the current page.
        /// </summary>
        public void NextAssessmentPage()
        {
            if (BookVM == null || _tabsLayout == null || _tsc == null)
                return;

            // GetPagePosByIndex returns int.MaxValue when the page has no position. That check
            // comes first, so pos + 1 is never computed on it.
            var pos = GetPagePosByIndex(BookVM.CurrentPageIndex);
            if (pos == int.MaxValue || !_pagesShowen.ContainsKey(pos + 1))
                return;

            // Page tabs are found by the tag Page_ followed by the value stored in _pagesShowen.
            var page = _tabsLayout.FindViewWithTag("Page_" + _pagesShowen[pos + 1]);
            // The click is posted to _tsc's queue, so it runs after the current UI work rather
            // than inside it.
            if (page != null)
                _tsc.Post(() => page.CallOnClick());
        }

        /// <summary>
        /// Opens the first assessment page whose recording was not recognized and starts recording it.
        /// </summary>
        void RecordFirstNotRecognizedAssessmentPage()
        {
            // Nothing happens without loaded results, problem pages, tabs or _tsc.
            if (_aiResultsViewModel == null || !_aiResultsViewModel.ProblemPages.Any() || _tabsLayout == null || _tsc == null)
                return;

            // Only the first problem page is opened.
            var page = _tabsLayout.FindViewWithTag("Page_" + _aiResultsViewModel.ProblemPages.First());
            if (page != null)
            {
                // Both steps run in one posted action, so recording is started only after the page
                // tab has been clicked.
                _tsc.Post(() =>
                {
                    page.CallOnClick();
                    _tsc.ClickOnRecords();
                });
            }
        }
    }
}
