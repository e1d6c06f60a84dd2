/*
 * Runs a four-page introduction slider in a dialog-themed activity whose window fills the screen.
 * OnCreate sets up the window and then calls SetupControls. SetupControls reads view-model state
 * and Intent extras to set IsHasChildren, SchoolHasSubscription, the button texts and which
 * buttons are visible, and then renders page 1 with SetPageData. Swipes and taps on the background
 * and side views go through SP_Touch, which fires the SPLeft or SPRight click; those handlers keep
 * CurrentPage within 1 to 4 and render the page again. Page 4 shows the buttons, and BtnOk_Click
 * picks the activity result from the same two flags. Views are found lazily and styled on first
 * access through the accessors at the end, so none may be touched before SetContentView.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using belveDex.Android.Extensions;
using belveDex.Android.UIHelpers;

namespace belveDex.Android.Activities.Introduction
{
    /// <summary>
    /// The window is stretched to match its parent and given a transparent background in OnCreate,
    /// so the rounded container drawn in SetupControls is the visible card.
    /// </summary>
    [Activity(Label = "IntroductionDlg", Theme = "@android:style/Theme.Dialog", ExcludeFromRecents = true)]
    public class IntroductionDlg : BaseActivity
    {
        #region Constants

        /// <summary>
        /// Intent extra keys read in SetupControls. Text values are read with GetSerializableExtra
        /// and ToString, and a missing or empty value keeps the default text. The two hidden flags
        /// are booleans that default to false.
        /// </summary>
        public static string PARAM_TITLE = "title";
        public static string PARAM_QUESTION = "question";
        public static string PARAM_OK = "BtnOK";
        public static string PARAM_CANCEL = "BtnCancel";
        public static string PARAM_CANCEL_HIDDEN = "BtnCancelHidden";
        public static string PARAM_OK_HIDDEN = "BtnOKHidden";

        #endregion

        #region Protected Fields

        /// <summary>
        /// Scale factor multiplied by raw sizes, as in 2 * dp for the pager stroke and 130 * dp for
        /// the page 4 margin. It stays null until OnCreate creates it.
        /// </summary>
        protected Dp dp;

        #endregion

        #region Private Fields

        /// <summary>
        /// Backing caches for the lazy accessors in the Filed Accesors region; each stays null
        /// until its accessor is first read.
        /// </summary>
        private RelativeLayout _viewContainer;

        private RelativeLayout _baseContainer;

        private TextView _lblTitle;

        private TextView _lblMessage;

        private Button _btnOk;

        private Button _btnCancel;

        private ImageView _imgTitle;

        private LinearLayout _llButtons;

        private LinearLayout _llPager;

        private LinearLayout _llSkip;

        private TextView _tvSkip;

        private RelativeLayout _rlClicable;

        private TextView _spaceLeft;

        private TextView _spaceRight;

        private TextView _spLeft;

        private TextView _spRight;

        private TextView _spLeft1;

        private TextView _spRight1;

        #endregion

        #region Private properties (public)

        /// <summary>
        /// One-based page index, kept within 1..4 by SPLeft_Click and SPRight_Click; LlSkip_Click
        /// jumps straight to 4.
        /// </summary>
        private int CurrentPage { get; set; } = 1;

        /// <summary>
        /// Starts as true. It ends up false only when there is no current school, the notification
        /// status was PinConfirmed and the current user is an admin.
        /// </summary>
        private bool IsHasChildren { get; set; } = true;

        /// <summary>
        /// Set only when a current school exists, as the inverse of ShowFreeSchoolTrial; otherwise
        /// it stays false.
        /// </summary>
        private bool SchoolHasSubscription { get; set; }

        #endregion

        #region Events

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The title feature must be requested before SetContentView adds content, so these two
            // calls cannot be swapped.
            RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.activity_introduction);

            // Touches outside the content do not finish the dialog; it closes only through the
            // buttons, back, or a result.
            SetFinishOnTouchOutside(false);
            int width = WindowManagerLayoutParams.MatchParent;
            int height = WindowManagerLayoutParams.MatchParent;
            Window.SetLayout(width, height);

            Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
            // Must be created before SetupControls, because SetPageData and DrawPager multiply by
            // dp.
            dp = new Dp(ApplicationContext, 1f);

            SetupControls();
        }

        private void SetupControls()
        {
            // Works out the two flags. Without a school, PinConfirmed clears IsHasChildren, but a
            // non-admin user sets it back to true. With a school, IsHasChildren is always true and
            // only the subscription flag varies.
            if (ViewModel.BaseViewModel.CurrentSchool == null)
            {
                if (ViewModel.MentorNotificationViewModel.NotificationStatus == Common.Enums.MentorNotificationResult.PinConfirmed)
                {
                    IsHasChildren = false;
                }
                // The status is reset to None after being read, so the next opening of this dialog
                // does not see PinConfirmed again.
                ViewModel.MentorNotificationViewModel.NotificationStatus = Common.Enums.MentorNotificationResult.None;

                if (!ViewModel.BaseViewModel.CurrentUser.IsAdmin)
                {
                    IsHasChildren = true;
                }
            }
            else
            {
                IsHasChildren = true;
                SchoolHasSubscription = !ViewModel.BaseViewModel.ShowFreeSchoolTrial;
            }

            if (ViewModel.BaseViewModel.CurrentSchool == null)
            {
                // Reading BtnOk here triggers its lazy setup, which first sets the OK-alert text.
                // This line then picks the start label when the case flag is true, so a non-admin
                // without a school sees the start label.
                BtnOk.Text = IsHasChildren ? LocalizedString("introduction_start") : LocalizedString("baseVM_OKAlert");
            }
            else
            {
                BtnOk.Text = SchoolHasSubscription ? LocalizedString("introduction_start") : LocalizedString("baseVM_OKAlert");
            }


            // Builds the rounded card background from a color resource and the corner-radius
            // dimension.
            var shape = new GradientDrawable();
            shape.SetColor((int)Resource.Color.introduction_base_background.ToColor(this));
            shape.SetCornerRadius(Resources.GetDimension(Resource.Dimension.dlb_rounder_radius));

            ViewContainer.Background = shape;

            // Both buttons are made visible first, so the checks below decide alone which of them
            // are hidden.
            BtnOk.Visibility = ViewStates.Visible;
            BtnCancel.Visibility = ViewStates.Visible;

            var title = Intent.GetSerializableExtra(PARAM_TITLE);
            if (title != null && !string.IsNullOrEmpty(title.ToString()))
            {
                LblTitle.Visibility = ViewStates.Visible;
                LblTitle.Text = title.ToString();

                // When a title extra is present, the message text is set to 17 sp.
                LblMessage.SetTextSize(global::Android.Util.ComplexUnitType.Sp, 17);
            }

            var question = Intent.GetSerializableExtra(PARAM_QUESTION);
            if (question != null && !string.IsNullOrEmpty(question.ToString()))
            {
                LblMessage.Text = question.ToString();
            }

            // A passed OK text replaces the label chosen above; SetPageData does not touch button
            // texts, so this override lasts.
            var okText = Intent.GetSerializableExtra(PARAM_OK);
            if (okText != null && !string.IsNullOrEmpty(okText.ToString()))
            {
                BtnOk.Text = okText.ToString();
            }

            var cancelText = Intent.GetSerializableExtra(PARAM_CANCEL);
            if (cancelText != null && !string.IsNullOrEmpty(cancelText.ToString()))
            {
                BtnCancel.Text = cancelText.ToString();
            }

            var isCancelHidden = Intent.GetBooleanExtra(PARAM_CANCEL_HIDDEN, false);

            // Cancel and the separator view are hidden when the caller asks for it, or in the same
            // cases where OK reads as the start label. For example, a school with a subscription
            // shows only the start button.
            if (isCancelHidden || ((ViewModel.BaseViewModel.CurrentSchool == null && IsHasChildren) || (ViewModel.BaseViewModel.CurrentSchool != null && SchoolHasSubscription)))
            {
                var sgn = FindViewById(Resource.Id.sign);
                sgn.Visibility = ViewStates.Gone;

                BtnCancel.Visibility = ViewStates.Gone;
            }

            // Hiding OK also hides the separator view, so with both flags set neither button
            // shows.
            var isOkHidden = Intent.GetBooleanExtra(PARAM_OK_HIDDEN, false);
            if (isOkHidden)
            {
                var sgn = FindViewById(Resource.Id.sign);
                sgn.Visibility = ViewStates.Gone;

                BtnOk.Visibility = ViewStates.Gone;
            }

            // CurrentPage is still 1 here, so the first page is rendered.
            SetPageData();
        }

        #region Draw pager

        /// <summary>
        /// Redraws every pager indicator as a rounded outline. selPos is zero-based, so on page 3
        /// the child at index 2 is filled with the stroke color and the others are filled white. A
        /// new drawable is built for each child, so no two indicators share one background.
        /// </summary>
        public void DrawPager(int selPos)
        {
            for (int i = 0; i < LlPager.ChildCount; i++)
            {
                var shape = new GradientDrawable();
                shape.SetStroke((int) (2 * dp), Resource.Color.instructions_pager_stroke_white.ToColor(this));
                shape.SetCornerRadius(30 * dp);

                var item = LlPager.GetChildAt(i);

                if (i == selPos)
                {
                    shape.SetColor((int) Resource.Color.instructions_pager_stroke_white.ToColor(this));
                }
                else
                {
                    shape.SetColor((int) Color.White);
                }

                item.Background = shape;
            }
        }

        #endregion

        public override void OnBackPressed()
        {
            base.OnBackPressed();
        }

        #endregion

        /// <summary>
        /// UnregisterEvents removes exactly this set of handlers, so any handler added here must
        /// also be removed there. SPLeft1 and SPRight1 get only Click, so swipes that start on them
        /// are not seen by SP_Touch.
        /// </summary>
        protected override void RegisterEvents()
        {
            BtnOk.Click += BtnOk_Click;
            BtnCancel.Click += BtnCancel_Click;
            BaseContainer.Touch += SP_Touch;
            
            SpaceLeft.Click += SPLeft_Click;
            SpaceLeft.Touch += SP_Touch;
            
            SpaceRight.Click += SPRight_Click;
            SpaceRight.Touch += SP_Touch;
            
            SPLeft.Click += SPLeft_Click;
            SPLeft.Touch += SP_Touch;
            
            SPLeft1.Click += SPLeft_Click;
            
            SPRight.Click += SPRight_Click;
            SPRight.Touch += SP_Touch;
            
            SPRight1.Click += SPRight_Click;
            
            LlSkip.Click += LlSkip_Click;
        }

        protected override void UnregisterEvents()
        {
            BtnOk.Click -= BtnOk_Click;
            BtnCancel.Click -= BtnCancel_Click;
            BaseContainer.Touch -= SP_Touch;
            
            SpaceLeft.Click -= SPLeft_Click;
            SpaceLeft.Touch -= SP_Touch;
            
            SpaceRight.Click -= SPRight_Click;
            SpaceRight.Touch -= SP_Touch;
            
            SPLeft.Click -= SPLeft_Click;
            SPLeft.Touch -= SP_Touch;
            
            SPLeft1.Click -= SPLeft_Click;
            
            SPRight.Click -= SPRight_Click;
            SPRight.Touch -= SP_Touch;
            
            SPRight1.Click -= SPRight_Click;
            
            LlSkip.Click -= LlSkip_Click;
        }

        #region Helpers

        #region SP_Touch

        /// <summary>
        /// Shared by every view wired to SP_Touch. -1 means no press has been recorded, and a press
        /// at x = 0 is also ignored by the &gt; 0 check.
        /// </summary>
        private float _xdown = -1;
        private float _xup = -1;

        /// <summary>
        /// Turns a Down/Up pair into navigation. X is relative to the view that got the event. A
        /// move of more than 60 pixels to the right goes back, and more than 60 to the left goes
        /// forward. For example, down at 100 and up at 200 gives 100 &gt; 60, so the previous page
        /// shows. Smaller moves count as taps.
        /// </summary>
        void SP_Touch(object sender, View.TouchEventArgs e)
        {
            if (e.Event.Action == MotionEventActions.Down)
            {
                _xdown = e.Event.GetX();
            }
            if (e.Event.Action == MotionEventActions.Up)
            {
                _xup = e.Event.GetX();
                if (_xdown > 0)
                {
                    if (_xdown < _xup && _xup - _xdown > 60)
                    {
                        // Going through CallOnClick runs SPLeft_Click, so the page bounds check
                        // stays in one place.
                        SPLeft.CallOnClick();
                        return;
                    }
                    else
                    {
                        if (_xdown > _xup && _xdown - _xup > 60)
                        {
                            SPRight.CallOnClick();
                            return;
                        }
                    }
                    // A tap on a side view fires that view's own click; a tap on the background is
                    // routed by position below.
                    if (sender is View)
                    {
                        if (BaseContainer != (sender as View))
                        {
                            (sender as View).CallOnClick();
                            return;
                        }
                        else
                        {
                            // A tap on the background is split at half of the background's width.
                            // For example, on a 1080 pixel wide background the split is at x = 540,
                            // so any tap with x below 540 goes back.
                            if (_xup < BaseContainer.Width / 2)
                            {
                                SPLeft.CallOnClick();
                                return;
                            }
                            else
                            {
                                SPRight.CallOnClick();
                                return;
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region LlSkip_Click

        private void LlSkip_Click(object sender, EventArgs e)
        {
            // Skip goes directly to the last page, where the action buttons are.
            CurrentPage = 4;
            SetPageData();
        }

        #endregion

        #region SPLeft_Click

        private void SPLeft_Click(object sender, EventArgs e)
        {
            // At page 1 going back does nothing, so there is no wrap-around.
            if (CurrentPage > 1)
            {
                CurrentPage--;
                SetPageData();
            }
        }

        #endregion

        #region SPRight_Click

        private void SPRight_Click(object sender, EventArgs e)
        {
            // At page 4 going forward does nothing; leaving the last page happens only through the
            // buttons or back.
            if (CurrentPage < 4)
            {
                CurrentPage++;
                SetPageData();
            }
        }

        #endregion

        #region SetPageData

        /// <summary>
        /// Renders CurrentPage. Page 4 shows the button row, hides the message and skip link, and
        /// gives the clickable layer a bottom margin of 130 * dp. Pages 1 to 3 pick school or
        /// private texts depending on whether a current school exists. Page 4 picks its title from
        /// the same flags that chose the OK label.
        /// </summary>
        private void SetPageData()
        {
            TvSkip.Text = ViewModel.BaseViewModel.LocalizedString("introduction_skip");

            LlButtons.Visibility = CurrentPage == 4 ? ViewStates.Visible : ViewStates.Gone;

            LblMessage.Visibility = CurrentPage == 4 ? ViewStates.Gone : ViewStates.Visible;

            LlSkip.Visibility = CurrentPage == 4 ? ViewStates.Gone : ViewStates.Visible;


            // The existing layout parameters object is changed in place rather than replaced.
            var param = (RelativeLayout.LayoutParams)RlClicable.LayoutParameters;
            param.BottomMargin = CurrentPage == 4 ? (int)(130 * dp) : 0;

            if (CurrentPage == 1)
            {
                ImgTitle.SetImageResource(Resource.Drawable.introduction_slider1);

                LblTitle.Text = ViewModel.BaseViewModel.LocalizedString(
                        ViewModel.BaseViewModel.CurrentSchool != null ? "introduction_schoolsStep1Title" : "introduction_privateStep1Title");

                LblMessage.Text = ViewModel.BaseViewModel.LocalizedString(
                    ViewModel.BaseViewModel.CurrentSchool != null
                        ? "introduction_schoolsStep1Description"
                        : "introduction_privateStep1Description");
            }
            if (CurrentPage == 2)
            {
                ImgTitle.SetImageResource(Resource.Drawable.introduction_slider2);

                LblTitle.Text = ViewModel.BaseViewModel.LocalizedString(
                    ViewModel.BaseViewModel.CurrentSchool != null
                        ? "introduction_schoolsStep2Title"
                        : "introduction_privateStep2Title");

                LblMessage.Text = ViewModel.BaseViewModel.LocalizedString(
                    ViewModel.BaseViewModel.CurrentSchool != null
                        ? "introduction_schoolsStep2Description"
                        : "introduction_privateStep2Description");
            }
            if (CurrentPage == 3)
            {
                ImgTitle.SetImageResource(Resource.Drawable.introduction_slider3);

                LblTitle.Text = ViewModel.BaseViewModel.LocalizedString(ViewModel.BaseViewModel.CurrentSchool != null
                    ? "introduction_schoolsStep3Title"
                    : "introduction_privateStep3Title");

                LblMessage.Text = ViewModel.BaseViewModel.LocalizedString(
                    ViewModel.BaseViewModel.CurrentSchool != null
                        ? "introduction_schoolsStep3Description"
                        : "introduction_privateStep3Description");
            }

            // No school: the private title when IsHasChildren is false, otherwise the
            // with-children title. With a school, a missing subscription gives the step-4b title.
            if (CurrentPage == 4)
            {
                ImgTitle.SetImageResource(Resource.Drawable.introduction_slider4);

                if (ViewModel.BaseViewModel.CurrentSchool == null)
                {
                    if (!IsHasChildren)
                    {
                        LblTitle.Text = ViewModel.BaseViewModel.LocalizedString("introduction_privateStep4Title");
                    }
                    else
                    {
                        LblTitle.Text = ViewModel.BaseViewModel.LocalizedString("introduction_withChildrenStep4Title");
                    }
                }
                else
                {
                    if (!SchoolHasSubscription)
                    {
                        LblTitle.Text = ViewModel.BaseViewModel.LocalizedString("introduction_schoolsStep4bTitle");
                    }
                    else
                    {
                        LblTitle.Text = ViewModel.BaseViewModel.LocalizedString("introduction_withChildrenStep4Title");
                    }
                }

                // The message is cleared as well as hidden, so old text from page 3 does not
                // remain in it.
                LblMessage.Text = "";
            }

            // Converts the one-based page to the zero-based pager index.
            DrawPager(CurrentPage - 1);
            
            // Posted so it runs after layout, when the scroll view and its first child have real
            // heights. If the content is taller than the viewport, the clickable layer is hidden
            // and the scrollbar stays visible without fading. In both cases the view scrolls back
            // to the top for the new page.
            ViewContainer.Post(() =>
            {
                var scrollToTop = (ScrollView)FindViewById(Resource.Id.scrollView);
                var totalHeight = ((LinearLayout)scrollToTop.GetChildAt(0)).Height;
                var scroll = scrollToTop.Height < totalHeight;

                RlClicable.Visibility = scroll ? ViewStates.Invisible : ViewStates.Visible;

                if (scroll)
                {
                    scrollToTop.VerticalScrollBarEnabled = true;
                    scrollToTop.VerticalFadingEdgeEnabled = false;
                    scrollToTop.ScrollbarFadingEnabled = false;
                    scrollToTop.ScrollBarFadeDuration = 0;

                    scrollToTop.FullScroll(FocusSearchDirection.Up);
                }
                else
                {
                    scrollToTop.FullScroll(FocusSearchDirection.Up);
                }
            });
        }

        #endregion

        #region BtnOk_Click

        /// <summary>
        /// No school and IsHasChildren false: returns Ok and opens account management with the
        /// create-child extra set to "1". No school with children: returns Canceled. With a school,
        /// no subscription returns Ok and a subscription returns Canceled.
        /// </summary>
        void BtnOk_Click(object sender, EventArgs e)
        {
            if (ViewModel.BaseViewModel.CurrentSchool == null)
            {
                if (!IsHasChildren)
                {
                    SetResult(Result.Ok);
                    Finish();
                    // Started after Finish with NoAnimation, so the next screen replaces the
                    // dialog without a transition.
                    Intent intent = new Intent(this, typeof(Activities.AccountManagement.AccountManagementPrivateView));
                    intent.PutExtra(Activities.AccountManagement.AccountManagementPrivateView.PARAM_CREATECHILD, "1");
                    intent.AddFlags(ActivityFlags.NoAnimation);
                    StartActivity(intent);
                }
                else
                {
                    SetResult(Result.Canceled);
                    Finish();
                }
            }
            else
            {
                if (!SchoolHasSubscription)
                {
                    SetResult(Result.Ok);
                    Finish();
                }
                else
                {
                    SetResult(Result.Canceled);
                    Finish();
                }
            }
        }

        #endregion

        #region OnActivityResult

        /// <summary>
        /// A result for request code 1 closes this dialog with Ok; results for other codes are only
        /// passed to the base class.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (requestCode == 1)
            {
                SetResult(Result.Ok);
                Finish();
            }
        }
        
        #endregion

        #region BtnCancel_Click

        void BtnCancel_Click(object sender, EventArgs e)
        {
            SetResult(Result.Canceled);
            Finish();
        }

        #endregion

        #endregion

        #region Filed Accesors


        /// <summary>
        /// Each accessor looks up its view on first read and then returns the cached instance.
        /// TextView and Button accessors also set color and typeface once at that point.
        /// </summary>
        private RelativeLayout ViewContainer => _viewContainer ?? (_viewContainer = FindViewById<RelativeLayout>(Resource.Id.view_container));

        private RelativeLayout BaseContainer => _baseContainer ?? (_baseContainer = FindViewById<RelativeLayout>(Resource.Id.llClick));

        private TextView LblTitle
        {
            get
            {
                if (_lblTitle == null)
                {
                    _lblTitle = FindViewById<TextView>(Resource.Id.lblTitle);
                    _lblTitle.SetTextColor(Resource.Color.instructions_pager_stroke_white.ToColor(this));
                    _lblTitle.Typeface = GetTypeface(ViewModel.Settings.InstructionsFont);
                }
                return _lblTitle;
            }
        }

        private TextView LblMessage
        {
            get
            {
                if (_lblMessage == null)
                {
                    _lblMessage = FindViewById<TextView>(Resource.Id.lblMessage);
                    _lblMessage.SetTextColor(Resource.Color.instructions_dark_text_color.ToColor(this));
                    _lblMessage.Typeface = GetTypeface(ViewModel.Settings.InstructionsFont);
                }
                return _lblMessage;
            }
        }

        private Button BtnOk
        {
            get
            {
                if (_btnOk == null)
                {
                    _btnOk = FindViewById<Button>(Resource.Id.Ok);

                    _btnOk.SetTextColor(Color.White);
                    _btnOk.Typeface = GetTypeface(ViewModel.Settings.InstructionsFont);
                    // This default text is set on first access and is then replaced in
                    // SetupControls by the start or OK label.
                    _btnOk.Text = LocalizedString("baseVM_OKAlert");
                }
                return _btnOk;
            }
        }

        private Button BtnCancel
        {
            get
            {
                if (_btnCancel == null)
                {
                    _btnCancel = FindViewById<Button>(Resource.Id.cancelBtn);

                    _btnCancel.SetTextColor(Color.White);
                    _btnCancel.Typeface = GetTypeface(ViewModel.Settings.InstructionsFont);
                    // Cancel defaults to the skip label, which a PARAM_CANCEL extra can replace.
                    _btnCancel.Text = LocalizedString("introduction_skip");
                }
                return _btnCancel;
            }
        }

        private ImageView ImgTitle => _imgTitle ?? (_imgTitle = FindViewById<ImageView>(Resource.Id.img_title));

        private LinearLayout LlButtons => _llButtons ?? (_llButtons = FindViewById<LinearLayout>(Resource.Id.ll_buttons));

        private LinearLayout LlPager => _llPager ?? (_llPager = FindViewById<LinearLayout>(Resource.Id.llPager));

        private LinearLayout LlSkip => _llSkip ?? (_llSkip = FindViewById<LinearLayout>(Resource.Id.ll_skip));

        private TextView TvSkip
        {
            get
            {
                if (_tvSkip == null)
                {
                    _tvSkip = FindViewById<TextView>(Resource.Id.skip_tv);

                    _tvSkip.SetTextColor(Color.White);
                    _tvSkip.Typeface = GetTypeface(ViewModel.Settings.InstructionsFont);
                }
                return _tvSkip;
            }
        }

        /// <summary>
        /// The clickable layer whose bottom margin and visibility SetPageData changes for each
        /// page.
        /// </summary>
        private RelativeLayout RlClicable => _rlClicable ?? (_rlClicable = FindViewById<RelativeLayout>(Resource.Id.clickableRelativeLayout));

        private TextView SpaceLeft => _spaceLeft ?? (_spaceLeft = FindViewById<TextView>(Resource.Id.spaceLeft));

        private TextView SpaceRight => _spaceRight ?? (_spaceRight = FindViewById<TextView>(Resource.Id.spaceRight));

        /// <summary>
        /// SPLeft and SPRight are also the targets that SP_Touch clicks for swipe and background
        /// navigation.
        /// </summary>
        private TextView SPLeft => _spLeft ?? (_spLeft = FindViewById<TextView>(Resource.Id.spleft));

        private TextView SPRight => _spRight ?? (_spRight = FindViewById<TextView>(Resource.Id.spright));

        private TextView SPLeft1 => _spLeft1 ?? (_spLeft1 = FindViewById<TextView>(Resource.Id.spleft1));

        private TextView SPRight1 => _spRight1 ?? (_spRight1 = FindViewById<TextView>(Resource.Id.spright1));

        #endregion
    }
}
