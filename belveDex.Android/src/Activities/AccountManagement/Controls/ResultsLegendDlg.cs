/*
 * Dialog-styled activity that shows a legend for class results. OnCreate inflates the layout,
 * gives its container a rounded background on a transparent window, then SetupControls fills each
 * label with localized text in the instructions font. Tapping outside the dialog or on its
 * container closes it through the back action. The container view is looked up once and cached by
 * the ViewContainer property.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using static ViewModel.UserViewModel;
using ViewModel;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Graphics;
using belveDex.Android.Extensions;
using Common.Enums;
using Android.Views.InputMethods;
using Plugin.CurrentActivity;
using belveDex.Android.Activities.AccountManagement.Controls;

namespace belveDex.Android.Activities.AccountManagement.Controls
{
    /// <summary>
    /// Theme.Dialog shows the activity floating over its caller, and ExcludeFromRecents keeps it
    /// out of the recent-tasks list.
    /// </summary>
    [Activity(Label = "ResultsLegendDlg", Theme = "@android:style/Theme.Dialog", ExcludeFromRecents = true)]
    public class ResultsLegendDlg : BaseActivity
    {
        
        /// <summary>
        /// Cache behind the ViewContainer property; null until first accessed.
        /// </summary>
        LinearLayout viewContainer;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Must come before SetContentView, since Android rejects window feature requests once
            // content has been set.
            RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.results_legend_layout);

            // A touch outside the dialog area finishes the activity.
            SetFinishOnTouchOutside(true);

            // Container background uses the app background color with the shared dialog corner
            // radius.
            GradientDrawable gdExternalViewContainer = new GradientDrawable();
            gdExternalViewContainer.SetColor((int)Resource.Color.background_color.ToColor(this));
            gdExternalViewContainer.SetCornerRadius(Resources.GetDimension(Resource.Dimension.dlg_corner_radius));

            ViewContainer.Background = gdExternalViewContainer;

            // A transparent window background lets the container's rounded corners show instead of
            // the default dialog frame.
            Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
            SetupControls();


        }
        /// <summary>
        /// Each label is looked up by ID in results_legend_layout; an ID missing from that layout
        /// would make FindViewById return null and the following line throw.
        /// </summary>
        private void SetupControls()
        { 
            // Tapping anywhere on the container closes the dialog just like the back button.
            ViewContainer.Click += delegate { OnBackPressed(); };

            TextView lblResultsLegend = FindViewById<TextView>(Resource.Id.lblMessage);
            lblResultsLegend.Typeface = GetTypeface(ViewModel.Settings.InstructionsFont);
            lblResultsLegend.Text = BaseViewModel.LocalizedString("classResultsVM_ClassLegend");

            TextView lblCurrentLevel = FindViewById<TextView>(Resource.Id.lblCurrentLevel);
            lblCurrentLevel.Typeface = GetTypeface(ViewModel.Settings.InstructionsFont);
            lblCurrentLevel.Text = BaseViewModel.LocalizedString("classResultsVM_CurrentLevel");

            TextView lblCompletedTask = FindViewById<TextView>(Resource.Id.lblCompletedTask);
            lblCompletedTask.Typeface = GetTypeface(ViewModel.Settings.InstructionsFont);
            lblCompletedTask.Text = BaseViewModel.LocalizedString("classResultsVM_CompletedTasks");

            TextView lblQuestionAnswered = FindViewById<TextView>(Resource.Id.lblQuestionAnswered);
            lblQuestionAnswered.Typeface = GetTypeface(ViewModel.Settings.InstructionsFont);
            lblQuestionAnswered.Text = BaseViewModel.LocalizedString("classResultsVM_QuestionsAnswered");

            TextView lblAiResults = FindViewById<TextView>(Resource.Id.lblAiResults);
            lblAiResults.Typeface = GetTypeface(ViewModel.Settings.InstructionsFont);
            lblAiResults.Text = BaseViewModel.LocalizedString("classResultsVM_AILegend");

            TextView lblDaysActive = FindViewById<TextView>(Resource.Id.lblDaysActive);
            lblDaysActive.Typeface = GetTypeface(ViewModel.Settings.InstructionsFont);
            lblDaysActive.Text = BaseViewModel.LocalizedString("classResultsVM_ActiveDays");

            TextView lblMinutesActive = FindViewById<TextView>(Resource.Id.lblMinutesActive);
            lblMinutesActive.Typeface = GetTypeface(ViewModel.Settings.InstructionsFont);
            lblMinutesActive.Text = BaseViewModel.LocalizedString("classResultsVM_ActiveMins");

            TextView lblNumBooksCompleted = FindViewById<TextView>(Resource.Id.lblNumBooksCompleted);
            lblNumBooksCompleted.Typeface = GetTypeface(ViewModel.Settings.InstructionsFont);
            lblNumBooksCompleted.Text = BaseViewModel.LocalizedString("classResultsVM_BooksRead");

            TextView lblNumBooksStarted = FindViewById<TextView>(Resource.Id.lblNumBooksStarted);
            lblNumBooksStarted.Typeface = GetTypeface(ViewModel.Settings.InstructionsFont);
            lblNumBooksStarted.Text = BaseViewModel.LocalizedString("classResultsVM_BooksListened");

            TextView lblLegendInfo = FindViewById<TextView>(Resource.Id.lblLegendInfo);
            lblLegendInfo.Typeface = GetTypeface(ViewModel.Settings.InstructionsFont);
            lblLegendInfo.Text = BaseViewModel.LocalizedString("classResultsVM_LegendInfo");

            TextView lblAggregateCompletedTask = FindViewById<TextView>(Resource.Id.lblAggregateCompletedTask);
            lblAggregateCompletedTask.Typeface = GetTypeface(ViewModel.Settings.InstructionsFont);
            lblAggregateCompletedTask.Text = BaseViewModel.LocalizedString("classResultsVM_AllCompletedTasks");
        }

        /// <summary>
        /// Delegates to the base behaviour, which finishes the dialog without setting a result.
        /// </summary>
        public override void OnBackPressed()
        {
            base.OnBackPressed();
        }

        /// <summary>
        /// No listeners are attached here; the container click handler is added once in
        /// SetupControls.
        /// </summary>
        protected override void RegisterEvents()
        {
        }

        protected override void UnregisterEvents()
        {
        }

        void BtnOk_Click(object sender, EventArgs e)
        {
            SetResult(Result.Ok);
            Finish();
        }

        /// <summary>
        /// Finds the container on first use and keeps it, so later reads skip the view lookup.
        /// </summary>
        LinearLayout ViewContainer
        {
            get
            {
                return viewContainer ?? (viewContainer = FindViewById<LinearLayout>(Resource.Id.viewContainer));
            }
        }

    }
}
