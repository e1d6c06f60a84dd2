/*
 * Builds the account-management screen: a gradient background, a back button, a header, and a
 * bottom row of tabs. Each tab has a title, an add button and a hosted UsersView list. With a
 * current school, the tabs are teachers, classes and children, under the school name and address.
 * Without a school, they are parents and children, under a localized title. OnCreate builds the
 * tabs through CreateTab, which stores each tab's list and label in fields; OnStart then reloads
 * those lists, refreshes the titles, and may show a subscription prompt for a selected user.
 * OnActivityResult turns a confirmed prompt into a subscription screen, and the accept dialog
 * reloads the teacher or parent list when confirmed.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using ViewModel;
using Common;
using belveDex.Android.UIHelpers;
using Model;
using Java.Lang;
using belveDex.Android.Extensions;
using Android.App;
using Android.OS;
using belveDex.Android.Activities.AccountManagement.Controls;
using belveDex.Android.Activities.SignIn;
using Common.Enums;

namespace belveDex.Android.Activities.AccountManagement
{
    /// <summary>
    /// Keeps references to each tab's list and title label, and to the children tab's add button,
    /// so lifecycle callbacks can refresh them after the layout is built.
    /// </summary>
    public class AccountManagementView : BaseView
    {
        public AccountManagementView() : base()
        {
        }

        /// <summary>
        /// Intent extra key. When the extra's text is exactly "1", OnCreateView opens the child
        /// user form once the screen's view exists.
        /// </summary>
        public const string PARAM_FROMINTRO = "FROMINTRO";

        /// <summary>
        /// Created in OnCreate with fixed 1920 and 1080 size arguments. It supplies one collection
        /// view model per tab.
        /// </summary>
        private AccountViewModel _viewModel;

        /// <summary>
        /// Set by CreateTab for the matching tab. Teachers and classes exist only with a current
        /// school and parents only without one, so the others stay null and every use is
        /// null-checked.
        /// </summary>
        private UsersView _teachersView;
        private UsersView _childsView;
        private UsersView _parentView;
        private UsersView _classesView;

        /// <summary>
        /// Title labels kept so that OnStart can reapply StrTitle each time the screen starts.
        /// </summary>
        private TextView _teachersLb;
        private TextView _childsLb;
        private TextView _parentLb;
        private TextView _classesLb;

        private TextView _lblTitle;

        /// <summary>
        /// Reassigned by every CreateTab call with button true. The children tab is created last in
        /// both layouts, so this ends up as the children tab's add button, which
        /// SetAddButtonVisibility then limits.
        /// </summary>
        private LinearLayout addButton;

        private ImageView _btnBack;

        /// <summary>
        /// Setting a user also copies its Email into SelectedEmail, and setting null clears it.
        /// OnStart reads the user once for the onboarding prompt, then sets it back to null.
        /// </summary>
        public IBelvedexUser SelectedUser { get => _selUser;
            set { _selUser = value; if (_selUser != null) SelectedEmail = _selUser.Email; else SelectedEmail = null; } }
        public string SelectedEmail { get; set; }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        private IBelvedexUser _selUser;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Static counters and the current class are reset, so nested class and user screens
            // opened from here start from an empty stack. OnStart repeats the reset whenever the
            // visible screen starts again.
            ClassViewModel.StackedClassViewCount = 0;
            UserViewModel.StackedUserViewCount = 0;
            BaseViewModel.CurrentClassViewModel = null;

            var startGradient = global::Android.Graphics.Color.ParseColor(Common.Colors.gradientLightPurple).ToArgb();
            var endGradient = global::Android.Graphics.Color.ParseColor(Common.Colors.gradientDarkPurpleBlue).ToArgb();
            var mainView = new RelativeLayout(Context)
            {
                Background = new GradientDrawable(GradientDrawable.Orientation.TlBr, new[] { startGradient, endGradient }),
            };

            var background = new ImageView(Context);
            background.SetScaleType(ImageView.ScaleType.CenterCrop);
            background.SetImageResource(Resource.Drawable.admin_background);

            mainView.AddView(background, LP.MM);
            Layout.AddView(mainView);

            LinearLayout tabContainer = new LinearLayout(Context);

            // Sizes scale from the shorter screen side. On 1080x1920 this gives distxml 108 (back
            // button side), distxml2 49 (title text size) and distxml3 36 (address text size).
            int distxml = System.Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 10;
            int distxml2 = System.Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 22;
            int distxml3 = System.Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 30;


            // The weight sum matches the weighted tabs added below. With a school there are three
            // (teachers, classes, children), without one there are two (parents, children); the
            // splitter carries no weight.
            if (BaseViewModel.CurrentSchool != null)
            {
                tabContainer.WeightSum = 3;
            }
            else
            {
                tabContainer.WeightSum = 2;
            }
            tabContainer.SetHorizontalGravity(GravityFlags.Center);

            RelativeLayout.LayoutParams tabContainerLP = new RelativeLayout.LayoutParams(LP.MW);
            tabContainerLP.AddRule(LayoutRules.AlignParentBottom);
            mainView.AddView(tabContainer, tabContainerLP);

            // Shared by every tab, so each weight-1 tab takes an equal share of the width. With
            // the example sizes the top margin is 49 + 2 * 36 = 121 px.
            LinearLayout.LayoutParams LP_Tablelayer0 = new LinearLayout.LayoutParams(LP.MM)
            {
                Weight = 1,
                LeftMargin = (int)(12 * lu),
                RightMargin = (int)(12 * lu),
                BottomMargin = (int)(12 * lu),
                TopMargin = distxml2 + distxml3 * 2
            };
            // The braces that follow only open a scope; all the remaining layout work happens
            // inside it.
            _viewModel = new AccountViewModel(1920, 1080, MainActivity.Self.Reachability);
            {

                _btnBack = new ImageView(Context);
                _btnBack.SetScaleType(ImageView.ScaleType.CenterInside);
                _btnBack.SetPadding((int)(2 * lu), (int)(2 * lu), (int)(2 * lu), (int)(2 * lu));
                // The back icon is chosen by name from the theme, then resolved to a drawable id
                // at runtime. GetIdentifier returns 0 when no drawable has that name.
                var resName = BaseViewModel.GetIcon(ThemesKeys.BookView_booksBTN, "V1");

                int resid = Context.Resources.GetIdentifier(resName, "drawable", Context.PackageName);
                _btnBack.SetImageResource(resid);

                // The back button is a square of distxml per side, pinned to the start edge of the
                // root layout.
                RelativeLayout.LayoutParams LP_lp1 = new RelativeLayout.LayoutParams(LP.WW) { Width = distxml, Height = distxml };
                LP_lp1.AddRule(LayoutRules.AlignParentStart);
                mainView.AddView(_btnBack, LP_lp1);

                // Title if there is a school

                if (BaseViewModel.CurrentSchool != null)
                {
                    var schoolContainer = new LinearLayout(Context)
                    {
                        Orientation = Orientation.Vertical
                    };
                    // Both school lines reuse these params: centered, with 100 lu of margin on
                    // each side.
                    LinearLayout.LayoutParams LP_Txt1 = new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Center };
                    LP_Txt1.SetMargins((int)(100 * lu), 0, (int)(100 * lu), 0);
                    var schoolTxt1 = new TextView(Context)
                    {
                        Text = BaseViewModel.CurrentSchool.SchoolName.Trim(),
                        Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont)
                    };
                    schoolTxt1.SetTextSize(ComplexUnitType.Px, distxml2);
                    schoolTxt1.Gravity = GravityFlags.Center;
                    schoolTxt1.SetTextColor(Color.White);
                    schoolContainer.AddView(schoolTxt1, LP_Txt1);

                    var schoolTxt2 = new TextView(Context)
                    {
                        Text = BaseViewModel.CurrentSchool.FormattedAddress.Trim(),
                        Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont)
                    };
                    schoolTxt2.SetTextSize(ComplexUnitType.Px, distxml3);
                    schoolTxt2.Gravity = GravityFlags.Center;
                    schoolTxt2.SetTextColor(Color.White);
                    schoolContainer.AddView(schoolTxt2, LP_Txt1);

                    // The school header block sits at the top, centered horizontally over the
                    // background.
                    RelativeLayout.LayoutParams LP_Txt = new RelativeLayout.LayoutParams(LP.WW);
                    LP_Txt.AddRule(LayoutRules.AlignParentTop);
                    LP_Txt.AddRule(LayoutRules.CenterHorizontal);
                    mainView.AddView(schoolContainer, LP_Txt);

                    // Table content: Create tabs

                    // Tab teachers
                    tabContainer.AddView(CreateTab(_viewModel.TeachersViewModel, true), LP_Tablelayer0);
                    // Tab Classes
                    tabContainer.AddView(CreateTab(_viewModel.ClassesViewModel, true), LP_Tablelayer0);
                }
                else
                {
                    // No school title
                    _lblTitle = new TextView(Context)
                    {
                        Text = BaseViewModel.LocalizedString("accountsVM_UserManagement"),
                        Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont)
                    };
                    _lblTitle.SetTextSize(ComplexUnitType.Px, distxml2);
                    _lblTitle.Gravity = GravityFlags.Center;
                    _lblTitle.SetTextColor(Color.White);
                    _lblTitle.SetPadding(0, distxml3 / 2, 0, 0);

                    RelativeLayout.LayoutParams LP_Txt = new RelativeLayout.LayoutParams(LP.WW);
                    LP_Txt.AddRule(LayoutRules.AlignParentTop);
                    LP_Txt.AddRule(LayoutRules.CenterHorizontal);
                    mainView.AddView(_lblTitle, LP_Txt);

                    // Tab Parents
                    tabContainer.AddView(CreateTab(_viewModel.ParentsViewModel, true), LP_Tablelayer0);

                    // A thin divider at alpha 50 separates the parents and children tabs. It has
                    // no weight, so the two tabs split the width left over after its 2 lu. Its top
                    // margin is 40 lu larger than the tabs' margin.
                    TextView splitter = new TextView(Context);
                    splitter.SetBackgroundColor(Color.White.SetAlpha(50));
                    tabContainer.AddView(splitter, new LinearLayout.LayoutParams(LP.WM)
                    {
                        Width = (int)(2 * lu),
                        BottomMargin = (int)(12 * lu),
                        TopMargin = distxml2 + distxml3 * 2 + (int)(40 * lu)
                    });
                }

                // The children tab is added last in both layouts, so addButton refers to its
                // button before SetAddButtonVisibility runs.
                tabContainer.AddView(CreateTab(_viewModel.ChildrenViewModel, true), LP_Tablelayer0);
                SetAddButtonVisibility();
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View result = base.OnCreateView(inflater, container, savedInstanceState);

            // The extra is read as a serializable value and compared through ToString, so only a
            // value whose text is exactly "1" triggers the jump.
            var o = Activity.Intent.GetSerializableExtra(PARAM_FROMINTRO);
            if (o is not null && o.ToString().Equals("1"))
            {
                // The extra is removed before posting, so a later OnCreateView on the same intent
                // does not open the form again.
                Activity.Intent.RemoveExtra(PARAM_FROMINTRO);
                // Posted to the new root view, so the form starts later on the UI thread, after
                // view creation has returned.
                result.Post(new Runnable(new Action(() =>
                {
                    // UserView is configured through static state (form type and owning view)
                    // before it is started.
                    UserView.SetUserView(UserType.Child);
                    UserView._bvSingle = this;
                    StartFragmentActivity<UserView>(false, enViews.None);
                })));
            }

            return result;
        }

        public override void OnStart()
        {
            base.OnStart();

            if (IsVisible)
            {

                ClassViewModel.StackedClassViewCount = 0;
                UserViewModel.StackedUserViewCount = 0;
                BaseViewModel.CurrentClassViewModel = null;

                // Every list that exists is reloaded; lists for tabs not built in the current
                // layout are null and skipped.
                if (_teachersView != null) _teachersView.ReloadUsers(); // reload
                if (_childsView != null) _childsView.ReloadUsers(); // reload
                if (_parentView != null) _parentView.ReloadUsers(); // reload
                if (_classesView != null) _classesView.ReloadUsers(); // reload

                if (_viewModel != null)
                {
                    if (_lblTitle != null)
                        _lblTitle.Text = BaseViewModel.LocalizedString("accountsVM_UserManagement");
                    if (_viewModel.TeachersViewModel != null && _teachersLb != null) _teachersLb.Text = _viewModel.TeachersViewModel.StrTitle;
                    if (_viewModel.ClassesViewModel != null && _classesLb != null) _classesLb.Text = _viewModel.ClassesViewModel.StrTitle;
                    if (_viewModel.ParentsViewModel != null && _parentLb != null) _parentLb.Text = _viewModel.ParentsViewModel.StrTitle;
                    if (_viewModel.ChildrenViewModel != null && _childsLb != null) _childsLb.Text = _viewModel.ChildrenViewModel.StrTitle;
                }
                // Onboarding for a user just chosen. It runs only when PartnerID is 0 or below, or
                // exactly 1001, which is the same case in which SetAddButtonVisibility applies the
                // limit of 35.
                if (SelectedUser != null)
                {
                    // Both casts require CurrentUser to be a BelveDexUser; any other type throws
                    // InvalidCastException here.
                    if ((((BelveDexUser)BaseViewModel.CurrentUser).PartnerID <= 0) || (((BelveDexUser)BaseViewModel.CurrentUser).PartnerID == 1001))
                    {
                        // Subscription plans are loaded first when missing, since the onboarding
                        // message is computed from them.
                        if (SubscriptionChooserVM.Plans == null)
                            MainActivity.Self.InitSubscriptions(true);
                        OnBoardingShowMessage oboard = SubscriptionChooserVM.GetOnBoardingMessage(SelectedUser);
                        // Cleared before any dialog opens, so the prompt appears once per
                        // selection even though OnStart runs again when the dialog closes.
                        SelectedUser = null;
                        // At most one prompt is shown, checked in this order: buy a language
                        // subscription (request 1), allocate one (request 2), allocate for the
                        // next period (also request 2). oboard.Parameter goes through ConfirmDlg
                        // and returns in OnActivityResult.
                        if (oboard.IsShow_BuyLanguageSubs)
                        {
                            var popPresentWarning = new Intent(Activity, typeof(ConfirmDlg));
                            popPresentWarning.PutExtra(ConfirmDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("subWarningVM_AdultPrompt"));
                            popPresentWarning.PutExtra(ConfirmDlg.PARAM_CANCEL, BaseViewModel.LocalizedString("introduction_skip"));
                            popPresentWarning.PutExtra(ConfirmDlg.PARAM_OK, BaseViewModel.LocalizedString("subWarningVM_Buy"));
                            popPresentWarning.PutExtra(ConfirmDlg.PARAM_ADDITIONAL_BACKOK, oboard.Parameter);
                            StartActivityForResult(popPresentWarning, 1);
                        }
                        else if (oboard.IsShow_AllocateSubs)
                        {
                            var popPresentWarning = new Intent(Activity, typeof(ConfirmDlg));
                            popPresentWarning.PutExtra(ConfirmDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("subs_confirmAllocation"));
                            popPresentWarning.PutExtra(ConfirmDlg.PARAM_CANCEL, BaseViewModel.LocalizedString("introduction_skip"));
                            popPresentWarning.PutExtra(ConfirmDlg.PARAM_OK, BaseViewModel.LocalizedString("subs_allocate"));
                            popPresentWarning.PutExtra(ConfirmDlg.PARAM_ADDITIONAL_BACKOK, oboard.Parameter);
                            StartActivityForResult(popPresentWarning, 2);
                        }
                        // here the user has available allocations for the next period
                        else if (oboard.IsShow_AllocateForNextPeriodSubs)
                        {
                            var popPresentWarning = new Intent(Activity, typeof(ConfirmDlg));
                            popPresentWarning.PutExtra(ConfirmDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("subs_confirmAllocationNextPeriod"));
                            popPresentWarning.PutExtra(ConfirmDlg.PARAM_CANCEL, BaseViewModel.LocalizedString("introduction_skip"));
                            popPresentWarning.PutExtra(ConfirmDlg.PARAM_OK, BaseViewModel.LocalizedString("subs_allocate"));
                            popPresentWarning.PutExtra(ConfirmDlg.PARAM_ADDITIONAL_BACKOK, oboard.Parameter);
                            StartActivityForResult(popPresentWarning, 2);

                        }
                    }
                }
                // Rechecked on every start, since forms opened from this screen can change the
                // number of children.
                SetAddButtonVisibility();
            }
        }

        /// <summary>
        /// Reloads the children and hides the add button once their count reaches a cap. If
        /// PartnerID is above 0 and not 1001, the cap is the partner subscription's NumberOfUsers,
        /// or 2 without one; otherwise it is 35. For example, PartnerID 7 with no subscription and
        /// 2 children gives 2 &gt;= 2, so the button is hidden. Only Visibility changes; Enabled
        /// keeps its AddUserEnabled value. The method needs addButton from CreateTab, so it can run
        /// only after the tabs are built.
        /// </summary>
        private void SetAddButtonVisibility()
        {
            _viewModel.ChildrenViewModel.ReloadUsers();
            if ((((BelveDexUser)BaseViewModel.CurrentUser).PartnerID > 0) && (((BelveDexUser)BaseViewModel.CurrentUser).PartnerID != 1001))
            {
                if (_viewModel.ChildrenViewModel.Users.Count >= (BaseViewModel.PartnerSubscription != null ? BaseViewModel.PartnerSubscription.NumberOfUsers : 2))
                    addButton.Visibility = ViewStates.Invisible;
                else
                    addButton.Visibility = ViewStates.Visible;
            }
            else
            {
                if (_viewModel.ChildrenViewModel.Users.Count >= 35)
                    addButton.Visibility = ViewStates.Invisible;
                else
                    addButton.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Handles the ConfirmDlg results started in OnStart. OK on request 1 opens SubChooserView
        /// with the returned parameter as PARAM_SELLNG. OK on request 2 opens AssignmentView with
        /// it as PARAM_PLANID. A cancel, missing data or missing parameter does nothing.
        /// </summary>
        public override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (requestCode == 1 && resultCode == Result.Ok && data != null)
            {
                var plan = data.GetSerializableExtra(ConfirmDlg.PARAM_ADDITIONAL_BACKOK);
                if (plan != null)
                {
                    var subintent = new Intent(Activity, typeof(Subscriptions.SubChooserView));
                    subintent.PutExtra(Subscriptions.SubChooserView.PARAM_SELLNG, plan.ToString());
                    StartActivity(subintent);
                }
            }
            if (requestCode == 2 && resultCode == Result.Ok && data != null)
            {
                var plan = data.GetSerializableExtra(ConfirmDlg.PARAM_ADDITIONAL_BACKOK);
                if (plan != null)
                {
                    var subintent = new Intent(Activity, typeof(Subscriptions.AssignmentView));
                    subintent.PutExtra(Subscriptions.AssignmentView.PARAM_PLANID, plan.ToString());
                    StartActivity(subintent);
                }
            }
        }

        /// <summary>
        /// Attach and detach are paired on the same handler. Both use _btnBack, which OnCreate
        /// creates.
        /// </summary>
        protected override void RegisterEvents()
        {
            _btnBack.Click += BtnBackOnClick;
        }

        protected override void UnregisterEvents()
        {
            _btnBack.Click -= BtnBackOnClick;
        }

        /// <summary>
        /// Builds one tab. Its header holds the title and either a working add button (button true)
        /// or an invisible placeholder of the same shape. A UsersView for data is then hosted
        /// inside the tab's container. The list and label are stored in the field matching data's
        /// concrete type.
        /// </summary>
        private View CreateTab(UserCollectionViewModel data, bool button)
        {
            LinearLayout mainContainer = new LinearLayout(Context) {
                Orientation = Orientation.Vertical
            };
            // A generated id lets the list fragment be placed into this container further down.
            mainContainer.Id = View.GenerateViewId();

            // The title size is a thirtieth of the shorter side, for example 1080 / 30f = 36 px.
            int distxml2 = (int)(System.Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 30f);

            var schoolTxt1 = new TextView(Context)
            {
                Text = data.StrTitle,
                Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont)
            };
            schoolTxt1.SetTextSize(ComplexUnitType.Px, distxml2 );
            schoolTxt1.SetTextColor(Color.White);
            if (button)
            {
                RelativeLayout mainButtons = new RelativeLayout(Context);
                RelativeLayout.LayoutParams LP_main = new RelativeLayout.LayoutParams(LP.WW);
                LP_main.AddRule(LayoutRules.CenterInParent);

                mainButtons.AddView(schoolTxt1, LP_main);

                // This overwrites the shared addButton field on each call, so only the last tab's
                // button stays reachable through it.
                addButton = new LinearLayout(Context);
                addButton.SetPadding((int)(5 * lu), (int)(5 * lu), (int)(5 * lu), (int)(5 * lu));
                GradientDrawable shape = new GradientDrawable();
                shape.SetColor((int)Resource.Color.blue001.ToColor(Context));
                shape.SetCornerRadius(20 * lu);
                addButton.Background = shape;
                ImageView plus = new ImageView(Context);
                plus.SetScaleType(ImageView.ScaleType.FitStart);
                plus.SetAdjustViewBounds(true);
                plus.SetImageResource(Resource.Drawable.ic_plus_circle);
                addButton.AddView(plus, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.CenterVertical, Height = (int)(  30 * lu) });
                // The initial state comes from the collection's AddUserEnabled.
                // SetAddButtonVisibility can later change the visibility but not Enabled.
                addButton.Visibility = (!data.AddUserEnabled) ? ViewStates.Invisible : ViewStates.Visible;
                addButton.Enabled = (data.AddUserEnabled);
                // The handler captures data per tab, so each button acts on its own collection
                // even though the field is shared.
                addButton.Click += new EventHandler((sender, ev) =>
                {
                    if (data is ClassesViewModel)
                    {
                        // The class tab opens a new ClassView, passing -1 where CreateTab passes a
                        // container id for the lists.
                        ClassView viewClassDetails = new ClassView();
                        BaseView.StartFragmentActivity(this, viewClassDetails, -1, false);
                    }
                    else
                    {
                        // Teachers, and without a school parents and mentors, are invited through
                        // a dialog instead of the user form, hence the early return; children set
                        // the form type before it opens.
                        if (data is ChildrenViewModel)
                        {
                            UserView.SetUserView(UserType.Child);
                            UserView._bvSingle = this;
                        }
                        if (data is TeachersViewModel || data is ParentsViewModel)
                        {
                            InviteUser();
                            return;
                        }
                        this.StartFragmentActivity<UserView>(false, enViews.None);
                    }
                });
                RelativeLayout.LayoutParams LP_lp2 = new RelativeLayout.LayoutParams(LP.WW);
                LP_lp2.AddRule(LayoutRules.AlignParentRight);
                LP_lp2.BottomMargin = (int)(3 * lu);
                mainButtons.AddView(addButton, LP_lp2);

                mainContainer.AddView(mainButtons, LP.MW);
            }
            else
            {
                // The placeholder has the same padding, shape and icon but is always invisible.
                // Invisible views still take space, so tabs without an add button keep the same
                // header height.
                LinearLayout mainTile = new LinearLayout(Context);
                mainTile.SetPadding((int)(5 * lu), (int)(5 * lu), (int)(5 * lu), (int)(5 * lu));
                GradientDrawable shape = new GradientDrawable();
                shape.SetColor((int)Resource.Color.blue001.ToColor(Context));
                shape.SetCornerRadius(20 * lu);
                mainTile.Background = shape;
                ImageView plus = new ImageView(Context);
                plus.SetScaleType(ImageView.ScaleType.FitStart);
                plus.SetAdjustViewBounds(true);
                plus.SetImageResource(Resource.Drawable.ic_plus_circle); 
                mainTile.AddView(plus, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.CenterVertical, Height = (int)(30 * lu )});
                mainTile.Visibility = ViewStates.Invisible;

                var centerContainer = new RelativeLayout(Context);

                RelativeLayout.LayoutParams LP_main2 = new RelativeLayout.LayoutParams(LP.WW);
                LP_main2.AddRule(LayoutRules.CenterInParent);

                centerContainer.AddView(schoolTxt1, LP_main2);

                RelativeLayout.LayoutParams LP_main1 = new RelativeLayout.LayoutParams(LP.WW);
                LP_main1.AddRule(LayoutRules.AlignParentRight);
                centerContainer.AddView(mainTile, LP_main1);

                mainContainer.AddView(centerContainer, LP.MW);
            }

            var list = new UsersView(data, this, true);

            // These type checks are independent. A collection that matches none of them is still
            // shown but stored in no field, so OnStart would not reload it.
            if (data is TeachersViewModel)
            {
                _teachersView = list;
                _teachersLb = schoolTxt1;
            }
            if (data is ClassesViewModel)
            {
                _classesView = list;
                _classesLb = schoolTxt1;
            }
            if (data is ChildrenViewModel)
            {
                _childsView = list;
                _childsLb = schoolTxt1;
            }
            if (data is ParentsViewModel)
            {
                _parentView = list;
                _parentLb = schoolTxt1; 
            }

            // The list fragment is hosted inside mainContainer, identified by the id generated
            // above.
            BaseView.StartFragmentActivity(this, list, mainContainer.Id, true);

            return mainContainer;
        }

        /// <summary>
        /// Shows the invite dialog as a non-cancelable fragment tagged InviteUserView. Any earlier
        /// fragment with that tag is removed in the same transaction, so at most one is shown, and
        /// the transaction is added to the back stack.
        /// </summary>
        public void InviteUser()
        {
            var dlg = InviteUserView.NewInstance(null, this, null, false);

            var ft = FragmentManager.BeginTransaction();
            Fragment prev = FragmentManager.FindFragmentByTag("InviteUserView");
            if (prev != null) ft.Remove(prev);
            ft.AddToBackStack(null);
            dlg.Cancelable = false;
            dlg.Show(ft, "InviteUserView");

        }

        private void BtnBackOnClick(object sender, System.EventArgs e)
        {
            Activity.OnBackPressed();
        }

        /// <summary>
        /// Opens the accept dialog for invitee, using the same replace-by-tag pattern as InviteUser
        /// under the tag AcceptUserViewModel. Confirming raises OKClicked, which Avm_OKClicked
        /// handles.
        /// </summary>
        public void AcceptUser(IBelvedexUser invitee)
        {
            var vm = new AcceptUserViewModel(1, 1, MainActivity.Self.Reachability, invitee);
            vm.OKClicked += Avm_OKClicked;
            var dlg = AcceptUserView.NewInstance(null, this, vm);

            var ft = FragmentManager.BeginTransaction();
            Fragment prev = FragmentManager.FindFragmentByTag("AcceptUserViewModel");
            if (prev != null)
                ft.Remove(prev);
            ft.AddToBackStack(null);
            dlg.Cancelable = false;
            dlg.Show(ft, "AcceptUserViewModel");

            // Subscribed after Show. An uninvite reloads only the teachers list, which is null
            // when there is no school.
            dlg.OnUninvite += (s, e) => {
                if (_teachersView != null) _teachersView.ReloadUsers(true);
            };
        }

        public void Avm_OKClicked()
        {
            // The reload is run on the UI thread because it updates views, whichever thread raises
            // OKClicked.
            Activity.RunOnUiThread(() =>
            {
                // The invitee is a teacher in a school, else a parent or mentor.
                (_teachersView ?? _parentView)?.ReloadUsers(true); // force reload
            });
        }

    }
}
