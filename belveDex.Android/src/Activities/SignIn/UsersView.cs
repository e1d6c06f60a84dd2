/*
 * Builds and drives a scrollable, searchable list of user or school-class cells inside a parent
 * view. It picks its layout, loading path and tap behaviour from the runtime types of the parent
 * (_bv) and the view model. OnCreate builds the widget tree and starts a first ReloadUsers.
 * ReloadUsers refreshes the view model on a worker thread, then rebuilds or updates the UserCell
 * rows on the UI thread. Taps pass through a 300 ms single/double-tap counter into ClickUser or
 * Row_LongClickUser, which open login or profile screens or change the parent's selection, while
 * scroll gestures report up and down movement to the parent's search bar. Selection and search
 * state are split between this view and the parent (SelectedUser, SelectedEmail, the parent's
 * search box), so highlights, filtering and scroll position are reapplied when rows are rebuilt.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;

using AndroidX.SwipeRefreshLayout.Widget;

using Android.Text;
using Android.OS;
using Android.Graphics;
using Android.Widget;
using Android.Content;
using Android.Views;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.App;
using Android.Util;
using Android.Views.Animations;


using Common;
using Common.Enums;
using ViewModel;
using Plugin.CurrentActivity;
using belveDex.Android.Activities.AccountManagement.Controls;
using belveDex.Android.Activities.AccountManagement;
using belveDex.Android.Extensions;
using belveDex.Android.UIHelpers;


using MotionEvent = Android.Views.MotionEvent;
using View = Android.Views.View;

namespace belveDex.Android.Activities.SignIn
{
    using Activities.AccountManagement;
    /// <summary>
    /// Most behaviour branches on the concrete type of _bv (AccountManagementViewClass,
    /// AccountManagementView, UserChooserView, ClassView, ClassViewEdit) and of _viewModel
    /// (ClassesViewModel, ChildrenViewModel, TeachersViewModel, ParentsViewModel). Adding a new
    /// parent or view model type means checking each of these type tests.
    /// </summary>
    public class UsersView : BaseView
    {
        Dp dp;
        private LinearLayout _tableLayout;
        private LinearLayout _llMain;
        private LinearLayout _llEmpty;
        /// <summary>
        /// Source of the rows: Users or ExtraUsers for people, Classes when it is a
        /// ClassesViewModel. The parameterless constructor leaves it null, and ReloadUsers then
        /// returns at once.
        /// </summary>
        public UserCollectionViewModel _viewModel { get; set; }
        /// <summary>
        /// Parent view whose concrete type selects layout, loading and click routing. Many handlers
        /// cast it and call into it.
        /// </summary>
        private BaseView _bv { get; set; }
        /// <summary>
        /// Chooses Users (true) or ExtraUsers (false) as the row list and decides whether
        /// empty-state text is shown. Language-matched users are dimmed only in the non-member
        /// list.
        /// </summary>
        public bool ShowMembers { get; set; }
        /// <summary>
        /// Only controls whether this view's own search bar is visible. Filtering through
        /// SearchItems works either way.
        /// </summary>
        bool ShowSearch { get; set; }
        private SwipeRefreshLayout _sv;
        private ScrollView _scrol;
        private ImageView imEmpty;
        private TextView tvEmpty;
        EditText _srcEdit;
        /// <summary>
        /// Reference Y used to tell drag direction. -1 means there is no reference yet; it is reset
        /// on Up and after each reported step.
        /// </summary>
        float _prevY = -1;
        /// <summary>
        /// _isScrollDown is true from the first Move until Up, which keeps ScrollChange from
        /// reporting the same drag a second time. _insideFunc blocks nested ScrollChange reporting
        /// while ShowHideSearch runs.
        /// </summary>
        bool _isScrollDown = false, _insideFunc = false;
        /// <summary>
        /// Guards Row_LongClickUser against re-entry, so repeated presses do not open the profile
        /// or the access alert twice.
        /// </summary>
        private bool _isProcessed;
        /// <summary>
        /// Number of taps counted inside the 300 ms window of Row_ClickUser. It is zero between
        /// gestures.
        /// </summary>
        int _countClick = 0;

        /// <summary>
        /// Leaves _viewModel and _bv null. ReloadUsers then returns at once, and every branch keyed
        /// on the type of _bv is skipped.
        /// </summary>
        public UsersView()
        {

        }
        /// <summary>
        /// Only stores state; all widgets are built later in OnCreate. Methods that touch
        /// _tableLayout or _srcEdit must therefore not run before OnCreate.
        /// </summary>
        public UsersView(UserCollectionViewModel vm, BaseView parent, bool showMembers = true, bool showSearch = false)
        {
            _viewModel = vm;
            _bv = parent;
            ShowMembers = showMembers;
            ShowSearch = showSearch;
        }
        public override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Every size below is a plain number multiplied by dp, so dp must be set before any of
            // them.
            dp = new Dp(this.Context, 1);
            // Transparent rounded background that is later given to the scroll view.
            GradientDrawable gd = new GradientDrawable();
            gd.SetColor(Color.Transparent);
            gd.SetCornerRadius(10f * dp);

            var rlRoot = new RelativeLayout(this.Context);


            // The empty-state placeholder exists only under AccountManagementViewClass. _llEmpty,
            // imEmpty and tvEmpty stay null elsewhere, which is why UpdateEmptyView is only called
            // for that parent.
            if (_bv is AccountManagementViewClass)
            {
                // #see also - for some reasons this row need set for smooth scroll of image (when SwipeRefreshLayout refresing)
                this._llEmpty = new LinearLayout(this.Context);
                this._llEmpty.SetPadding(0, 0, (int)(15f * dp), 0);
                this._llEmpty.SetGravity(GravityFlags.Center);
                _llEmpty.Orientation = Orientation.Vertical;

                RelativeLayout.LayoutParams lpEmp = new RelativeLayout.LayoutParams(LP.WW);
                lpEmp.AddRule(LayoutRules.CenterInParent);
                // Added to rlRoot before _llMain, so the list layer is drawn above the
                // placeholder.
                rlRoot.AddView(_llEmpty, lpEmp);
                // #end see also

                this.imEmpty = new ImageView(Context);
                this.imEmpty.SetAlpha(100);
                this.imEmpty.SetScaleType(ImageView.ScaleType.CenterInside);

                this.tvEmpty = new TextView(this.Context);
                this.tvEmpty.SetTextColor(Color.White.SetAlpha(50));
                this.tvEmpty.Typeface = Typeface.CreateFromAsset(this.Activity.Assets, ViewModel.Settings.InstructionsFont);
                // Text size in pixels is the shorter screen side divided by 35 with integer
                // division. For example, a 1080 x 1920 screen gives 1080 / 35 = 30 px.
                this.tvEmpty.SetTextSize(ComplexUnitType.Px, Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 35);

                // Fills the icon and text now. ReloadUsers calls it again after rebuilding so the
                // text follows the selected class.
                this.UpdateEmptyView();

                this._llEmpty.AddView(this.imEmpty, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Center });
                this._llEmpty.AddView(this.tvEmpty, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Center });
            }

            {
                this._llMain = new LinearLayout(this.Context);
                this._llMain.Clickable = true;
                this._llMain.Orientation = Orientation.Vertical;
                rlRoot.AddView(_llMain, LP.MM);

                {
                    LinearLayout searcLO = new LinearLayout(Context);
                    searcLO.SetPadding((int)(10 * dp), 0, (int)(5 * dp), 0);
                    _srcEdit = new EditText(Context);
                    _srcEdit.SetTextColor(Color.White);
                    _srcEdit.SetHintTextColor(Color.White.SetAlpha(35));
                    _srcEdit.SetTextSize(ComplexUnitType.Sp, 14);
                    _srcEdit.Typeface = Typeface.CreateFromAsset(this.Activity.Assets, ViewModel.Settings.InstructionsFont);
                    _srcEdit.SetBackgroundColor(Color.Transparent);
                    _srcEdit.Hint = BaseViewModel.LocalizedString("baseVM_Search");
                    _srcEdit.SetMaxLines(1);
                    _srcEdit.InputType = InputTypes.ClassText;
                    _srcEdit.SetPadding(0, (int)(3 * dp), 0, (int)(3 * dp));
                    // Every edit filters the existing rows right away. SearchItems only rewrites
                    // the text when it differs, so this handler does not loop.
                    _srcEdit.TextChanged += (s, e) =>
                    {
                        SearchItems(_srcEdit.Text);
                    };


                    // Weight 1 gives the edit field all the width left over after the 20-unit
                    // magnifier icon.
                    searcLO.AddView(_srcEdit, new LinearLayout.LayoutParams(LP.WW) { Weight = 1, Gravity = GravityFlags.CenterVertical });

                    ImageView serhIv = new ImageView(Context);
                    serhIv.SetScaleType(ImageView.ScaleType.CenterInside);
                    serhIv.SetImageResource(Resource.Drawable.magnifier);
                    serhIv.SetAdjustViewBounds(true);
                    searcLO.AddView(serhIv, new LinearLayout.LayoutParams(LP.WW) { Width = (int)(20 * dp), Gravity = GravityFlags.CenterVertical });

                    GradientDrawable gd1 = new GradientDrawable();
                    gd1.SetCornerRadius(20 * dp);
                    var clr = Color.White;
                    clr.A = 100;
                    gd1.SetColor(clr);
                    searcLO.Background = gd1;

                    _llMain.AddView(searcLO, new LinearLayout.LayoutParams(LP.MW) { Gravity = GravityFlags.CenterVertical, RightMargin = (int)(0 * dp), LeftMargin = (int)(5 * dp), BottomMargin = (int)(5 * dp) });
                    // The bar is always built, so _srcEdit is not null after OnCreate (ReloadUsers
                    // reads its text). ShowSearch only hides the bar with Gone, which also frees
                    // its space.
                    searcLO.Visibility = ShowSearch ? ViewStates.Visible : ViewStates.Gone;
                }

                // Pull-to-refresh wraps the scroll view. Its Refresh event is attached in
                // RegisterEvents and leads to Sv_Refresh.
                _sv = new SwipeRefreshLayout(this.Context);
                _llMain.AddView(_sv);
                _scrol = new ScrollView(new ContextThemeWrapper(this.Context, Resource.Style.MyScrollViewRightStyle), null, 0);
                _sv.AddView(_scrol, LP.MM);
                _scrol.Background = gd;

                // UserCell rows are stacked in this vertical layout. Every selection, search and
                // update loop walks its children by index and skips any child that is not a
                // UserCell.
                _tableLayout = new LinearLayout(this.Context) { Orientation = Orientation.Vertical };
                _tableLayout.SetPadding(0, 0, (int)(20 * dp), 0);
                ShapeDrawable div = new ShapeDrawable(new RectShape());
                div.Paint.Color = Color.LightGray;
                div.SetIntrinsicHeight((int)(1 * dp));

                _scrol.AddView(_tableLayout, LP.MM);

            }

            this.Layout.AddView(rlRoot, LP.MM);


            // The gesture handlers that drive the parent's search bar are wired only for
            // account-management lists of people, not for class lists.
            if (this._bv is AccountManagementViewClass && !(_viewModel is ClassesViewModel))
            {

                // Tracks vertical finger movement. Down stores the start Y. Each Move compares the
                // current Y with the reference and, when the change exceeds 1, reports direction
                // and distance to ShowHideSearch and drops the reference. Up clears the state and
                // lets the parent complete the show/hide.
                _scrol.Touch += (s, e) =>
                {
                    // Programmatic scrolls set _isSelectionEvent so they never move the search
                    // bar.
                    if (_isSelectionEvent)
                    {
                        e.Handled = false;
                        return;
                    }
                    MotionEvent ev = e.Event;
                    if (ev.Action == MotionEventActions.Up)
                    {
                        _prevY = -1;
                        _isScrollDown = false;
                        (this._bv as AccountManagementViewClass).CompletteShowHide();
                    }
                    if (ev.Action == MotionEventActions.Down)
                    {
                        _prevY = ev.GetY(ev.ActionIndex);
                    }
                    if (ev.Action == MotionEventActions.Move)
                    {
                        _isScrollDown = true;
                        // When the event batches more than one earlier sample, the second of them
                        // replaces the reference, so the step is measured within this event.
                        if (e.Event.HistorySize > 1)
                        {
                            _prevY = e.Event.GetHistoricalY(1);
                        }
                        if (_prevY == -1)
                        {
                            _prevY = ev.GetY(ev.ActionIndex);
                        }
                        else
                        {
                            var newlY = ev.GetY(ev.ActionIndex);
                            // For example, reference 200 and current 212 give a step of 12 with
                            // isDown true, because the finger moved toward larger Y. Steps of 1 or
                            // less are not reported.
                            if (Math.Abs(_prevY - newlY) > 1)
                            {
                                bool isDown = false;
                                if (_prevY < newlY)
                                {
                                    isDown = true;
                                }
                                if (_bv is AccountManagementViewClass)
                                {
                                    (_bv as AccountManagementViewClass).ShowHideSearch(isDown, (int)Math.Abs(_prevY - newlY));
                                    // With the reference dropped, the next Move takes its own Y
                                    // (or its batched sample) as the new reference.
                                    _prevY = -1;
                                }
                            }
                        }
                    }
                    // Left unhandled so the ScrollView still scrolls on the same events.
                    e.Handled = false;
                };

                // Reports scroll jumps larger than 30 that happen while no drag is in progress,
                // such as after the finger lifts. For example, old Y 500 and new Y 420 differ by
                // 80 with isDown true, because the content moved back toward the top.
                _scrol.ScrollChange += (s, e) =>
                {
                    if (_isSelectionEvent)
                    {
                        return;
                    }
                    if (_insideFunc)
                    {
                        return;
                    }
                    View.ScrollChangeEventArgs vni = e as View.ScrollChangeEventArgs;
                    if (vni != null && this._bv is AccountManagementViewClass && Math.Abs(vni.OldScrollY - vni.ScrollY) > 30)
                    {
                        bool isDown = false;
                        if (vni.OldScrollY > vni.ScrollY)
                        {
                            isDown = true;
                        }
                        if (!_isScrollDown)
                        {
                            // The flag brackets the call so ScrollChange events raised during it
                            // return early.
                            _insideFunc = true;
                            (this._bv as AccountManagementViewClass).ShowHideSearch(isDown, 0);
                            _insideFunc = false;
                        }
                    }
                };

                // Any move on the refresh layout itself reports a downward change with distance 0
                // to the parent.
                _sv.Touch += (s, e) =>
                {
                    if (_isSelectionEvent)
                    {
                        e.Handled = false;
                        return;
                    }
                    MotionEvent ev = e.Event;

                    if (ev.Action == MotionEventActions.Move)
                    {
                        if (this._bv is AccountManagementViewClass)
                        {
                            (this._bv as AccountManagementViewClass).ShowHideSearch(true, 0);
                        }
                    }
                    e.Handled = false;
                };

            }

            // Class lists refresh the view model on a worker thread, then rebuild the rows on the
            // UI thread, checking the server only when online. The return skips the per-parent
            // loading below.
            if (_viewModel is ClassesViewModel)
            {
                Task.Run(() =>
                {
                    _viewModel.ReloadUsers(Reachability.IsOnline());
                    Activity.RunOnUiThread(() =>
                    {
                        ReloadUsers(Reachability.IsOnline());
                    });
                });
                return;
            }

            // In the chooser, the parent's once flags make the next list created fetch from the
            // server, and both flags are cleared afterwards. A chooser list that is neither
            // children nor teachers starts no load here.
            if (_bv is UserChooserView)
            {
                if (_viewModel is ChildrenViewModel)
                {
                    // Children: with the flag set and both lists empty, a full server reload runs.
                    // Otherwise rows are rebuilt from the lists already held (onlyLoad), and
                    // checkServer has no effect.
                    if ((_bv as UserChooserView).onceChildsFromServer && (_viewModel as ChildrenViewModel).Users.Count == 0 && (_viewModel as ChildrenViewModel).ExtraUsers.Count == 0)
                    {
                        ReloadUsers(true);
                    }
                    else
                    {
                        ReloadUsers(true, true);
                    }

                    (_bv as UserChooserView).onceChildsFromServer = false;
                }
                if (_viewModel is TeachersViewModel )
                {
                    // Teachers are always reloaded through the view model, but hit the server only
                    // when the flag is set.
                    ReloadUsers((_bv as UserChooserView).onceTeachersFromServer);
                    (_bv as UserChooserView).onceTeachersFromServer = false;
                }
            }
            else
            {
                // Every other parent loads from local data only.
                ReloadUsers(false);
            }
        }

        /// <summary>
        /// Sets the placeholder icon and text from the view model type, and needs the placeholder
        /// that OnCreate builds only under AccountManagementViewClass. For children and teachers
        /// the text depends on whether a class is current and is blank when ShowMembers is false. A
        /// blank text makes the icon Invisible rather than Gone, so the layout keeps its size.
        /// </summary>
        public void UpdateEmptyView()
        {
            if (_viewModel is ClassesViewModel)
            {
                this.imEmpty.SetImageResource(Resource.Drawable.ic_school_1024px_white);
                this.tvEmpty.Text = BaseViewModel.LocalizedString("accountVM_AddNewClass");
                return;
            }
            if (_viewModel is ChildrenViewModel)
            {

                if (BaseViewModel.CurrentClassViewModel == null)
                {
                    this.tvEmpty.Text = (this.ShowMembers) ? BaseViewModel.LocalizedString("accountVM_AddNewStudent") : "";
                }
                else
                {
                    this.tvEmpty.Text = (this.ShowMembers) ? BaseViewModel.LocalizedString("accountVM_AddStudentToClass") : "";
                }

                this.imEmpty.SetImageResource(Resource.Drawable.ic_students);
                imEmpty.Visibility = String.IsNullOrEmpty(tvEmpty.Text) ? ViewStates.Invisible : ViewStates.Visible;
                return;
            }
            if (_viewModel is TeachersViewModel)
            {
                if (BaseViewModel.CurrentClassViewModel == null)
                {
                    this.tvEmpty.Text = (this.ShowMembers) ? BaseViewModel.LocalizedString("accountVM_AddNewTeacher") : "";
                }
                else
                {
                    this.tvEmpty.Text = (this.ShowMembers) ? BaseViewModel.LocalizedString("accountVM_AddTeacherToClass") : "";
                }

                this.imEmpty.SetImageResource(Resource.Drawable.ic_teachers);
                imEmpty.Visibility = String.IsNullOrEmpty(tvEmpty.Text) ? ViewStates.Invisible : ViewStates.Visible;
                return;
            }
            // Parents get a fixed text, and the icon's visibility is left unchanged.
            if (_viewModel is ParentsViewModel)
            {
                this.imEmpty.SetImageResource(Resource.Drawable.ic_students);
                this.tvEmpty.Text = "No Parents";
            }
        }

        /// <summary>
        /// Attach and detach must stay paired so Sv_Refresh runs once per pull.
        /// </summary>
        protected override void RegisterEvents()
        {
            this._sv.Refresh += Sv_Refresh;
        }

        protected override void UnregisterEvents()
        {
            this._sv.Refresh -= Sv_Refresh;
        }

        private void UsersView_Reloaded()
        {
            Activity.RunOnUiThread(() =>
            {
                ReloadUsers();
            });
        }

        /// <summary>
        /// Stops the pull spinner at once, because ReloadUsers shows its own loading overlay, then
        /// reloads with a server check. In the chooser, when both a user and a school are set and
        /// home access is not active, the current user is cleared first.
        /// </summary>
        private void Sv_Refresh(object sender, EventArgs e)
        {
            _sv.Refreshing = false;
            if (_bv != null)
                if (_bv is UserChooserView)
                {
                    if (BaseViewModel.CurrentUser != null)
                        if (BaseViewModel.CurrentSchool != null)
                            if (!HomeAccessViewModel.IsHAActive)
                            {
                                BaseViewModel.CurrentUser = null;
                            }
                }
            ReloadUsers();
        }

        /// <summary>
        /// Repaints every cell as unselected with the given alphas. Does nothing outside
        /// AccountManagementViewClass.
        /// </summary>
        public void ClearAllSelection(int lphaUnSel = 30, int alphaSel = 100)
        {
            if (this._bv is AccountManagementViewClass)
                if (_tableLayout != null)
                {
                    for (int n = 0; n < _tableLayout.ChildCount; n++)
                    {
                        View v = _tableLayout.GetChildAt(n);
                        if (v is UserCell)
                        {
                            UserCell itm = v as UserCell;
                            SetItemBackground(false, itm, lphaUnSel, alphaSel);
                        }
                    }
                }
        }

        /// <summary>
        /// Paints one cell as selected or not. Under AccountManagementViewClass with a current
        /// class and the non-member list shown, a user for whom LanguageClassByUser returns a value
        /// is dimmed (avatar alpha 100, half-alpha text) and its unselected alpha drops to 10.
        /// ReloadUsers applies the same dimming rule when building rows, so the two must change
        /// together.
        /// </summary>
        public void SetItemBackground(bool bSel, UserCell itmUC, int lphaUnSel = 30, int alphaSel = 100)
        {
            if (this._bv is AccountManagementViewClass && BaseViewModel.CurrentClassViewModel != null && itmUC.User != null && !ShowMembers)
            {
                var lang = UserViewModel.LanguageClassByUser(BaseViewModel.CurrentClassViewModel.Language, itmUC.User);
                if (lang != null)
                {
                    itmUC.AvatarAlpha = 100;
                    itmUC.TxtColor = Color.White.SetAlpha(50);
                    lphaUnSel = 10;
                }
            }
            itmUC.SetBackgrounSelected(bSel, lphaUnSel, alphaSel);
        }

        /// <summary>
        /// Under AccountManagementViewClass, stores the user as the parent's selection and
        /// highlights the cell with the same ID, unselecting all others. A null user unselects
        /// every cell.
        /// </summary>
        public void SelectItem(IBelvedexUser user)
        {
            if (this._bv is AccountManagementViewClass)
            {
                (this._bv as AccountManagementViewClass).SelectedUser = user;

                if (_tableLayout != null)
                {
                    for (int n = 0; n < _tableLayout.ChildCount; n++)
                    {
                        View v = _tableLayout.GetChildAt(n);
                        if (v is UserCell)
                        {
                            UserCell itm = v as UserCell;
                            if (user != null && itm.User.ID == user.ID)
                            {
                                SetItemBackground(true, itm);
                            }
                            else
                            {
                                SetItemBackground(false, itm);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Under AccountManagementViewClass, highlights the pressed cell, makes its user the
        /// parent's selection and opens the profile screen. A current user who is neither admin nor
        /// instructor may open an instructor only when IsStudentInTeacherClasses confirms the link.
        /// Otherwise, or when that check throws, an alert without a cancel button is shown instead.
        /// </summary>
        private void Row_LongClickUser(object sender, EventArgs e)
        {
            if (_isProcessed)
            {

                return;
            }
            // Set before any work and cleared when the profile or the alert is opened, so a second
            // press during that time returns here.
            _isProcessed = true;
            UserCell itm = sender as UserCell;
            if (itm != null)
            {
                IBelvedexUser user = itm.User;

                if (this._bv is AccountManagementViewClass)
                {
                    for (int v = 0; v < _tableLayout.ChildCount; v++)
                    {
                        View itv = _tableLayout.GetChildAt(v);
                        if (itv is UserCell)
                        {
                            UserCell itmc = itv as UserCell;
                            if (itm == itmc)
                            {
                                SetItemBackground(true, itmc);
                            }
                            else
                            {
                                SetItemBackground(false, itmc);
                            }
                        }
                    }

                    (this._bv as AccountManagementViewClass).SelectedUser = user;

                    if (!BaseViewModel.CurrentUser.IsAdmin && BaseViewModel.CurrentUser.UserEnumType != UserType.Instructor && itm.User.UserEnumType == UserType.Instructor)
                    {
                        bool isConn = true;
                        var userCt = new ChildViewModel(10, 10, itm.User, true);
                        try
                        {
                            isConn = userCt.IsStudentInTeacherClasses(BaseViewModel.CurrentUser.ID, itm.User.ID);
                        }
                        catch
                        {
                            // A failed check counts as not connected, so the alert is shown.
                            isConn = false;
                            _isProcessed = false;
                        }
                        if (!isConn)
                        {
                            Intent cfDlg = new Intent(Activity, typeof(ConfirmDlg));
                            cfDlg.PutExtra(ConfirmDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("accountVM_ProfileAccessAlert"));
                            cfDlg.PutExtra(ConfirmDlg.PARAM_CANCEL_HIDDEN, true);
                            StartActivity(cfDlg);
                            _isProcessed = false;
                            return;
                        }
                    }
                    // UserView is configured through static members before it starts, so these two
                    // assignments must come before StartFragmentActivity.
                    UserView.SetUserView(user.UserEnumType, user);
                    UserView._bv = this._bv as AccountManagementViewClass;
                    this.StartFragmentActivity<UserView>(false, BaseView.enViews.None);
                    _isProcessed = false;
                }
            }
        }

        /// <summary>
        /// A long press acts only on the class that is already current: it highlights that cell and
        /// asks the parent to edit the class. Long presses on any other class do nothing.
        /// </summary>
        private void Row_LongClickSchollClass(object sender, EventArgs e)
        {

            UserCell itm = sender as UserCell;
            if (itm != null)
            {
                ISchoolClass itemC = itm.SchoolClass;
                if (BaseViewModel.CurrentClassViewModel != null && BaseViewModel.CurrentClassViewModel.Class.ID == itemC.ID)
                    if (this._bv is AccountManagementViewClass)
                    {
                        for (int v = 0; v < _tableLayout.ChildCount; v++)
                        {
                            View itv = _tableLayout.GetChildAt(v);
                            if (itv is UserCell)
                            {
                                UserCell itmc = itv as UserCell;
                                if (itm == itmc)
                                {
                                    SetItemBackground(true, itmc);
                                }
                                else
                                {
                                    SetItemBackground(false, itmc);
                                }
                            }
                        }

                        (this._bv as AccountManagementViewClass).EditClass(itemC);
                    }
            }
        }

        /// <summary>
        /// Applies a filter to every cell. When called from outside, as ReloadUsers does with the
        /// parent's search text, it first copies the text into _srcEdit. That raises TextChanged,
        /// which calls back here with equal text and stops at the inequality check.
        /// </summary>
        public void SearchItems(string sText)
        {
            if (_srcEdit != null && _srcEdit.Text != sText)
            {
                _srcEdit.Text = sText;
            }
            for (int v = 0; v < _tableLayout.ChildCount; v++)
            {
                View itv = _tableLayout.GetChildAt(v);
                if (itv is UserCell)
                {
                    SetItemVisibility(itv as UserCell, sText);
                }
            }
        }

        /// <summary>
        /// Matches the query as a case-insensitive substring of the cell's display text. For
        /// example, the query an shows Anna and Dan and hides Bob, and an empty or null query shows
        /// every cell. Hiding the cell of the parent's selected user also clears that selection, so
        /// no hidden row stays selected.
        /// </summary>
        void SetItemVisibility(UserCell itm, string sText)
        {
            string sName = itm.GetItemText();
            if (!String.IsNullOrEmpty(sText))
            {
                if (sName.ToLower().Contains(sText.ToLower()))
                {
                    itm.Visibility = ViewStates.Visible;
                }
                else
                {
                    itm.Visibility = ViewStates.Gone;
                    if (this._bv is AccountManagementViewClass)
                        if ((this._bv as AccountManagementViewClass).SelectedUser != null && itm.User != null && ((this._bv as AccountManagementViewClass).SelectedUser.ID == itm.User.ID))
                        {
                            (this._bv as AccountManagementViewClass).SelectedUser = null;
                        }
                }
            }
            else
            {
                if (itm.Visibility != ViewStates.Visible)
                {
                    itm.Visibility = ViewStates.Visible;
                }
            }

        }

        /// <summary>
        /// Refreshes the first cell whose class has the ID of currClass, then stops. users defaults
        /// to -1 and is passed on as given. User cells, which have no SchoolClass, are skipped.
        /// </summary>
        public void UpdateClassData(ISchoolClass currClass, int users = -1)
        {
            for (int v = 0; v < _tableLayout.ChildCount; v++)
            {
                View itv = _tableLayout.GetChildAt(v);
                if (itv is UserCell)
                {
                    UserCell itmc = itv as UserCell;
                    if (itmc.SchoolClass != null && itmc.SchoolClass.ID == currClass.ID)
                    {
                        itmc.SetItemData(currClass, users);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Handles a tap on a class cell and returns at once while the parent reports work in
        /// progress. Under AccountManagementView it opens a ClassView. Under the other two parents,
        /// tapping a class that is not current highlights and selects it, while tapping the current
        /// class unselects all cells and calls SelectSchoole, so taps toggle between class and
        /// school. As an async void handler, exceptions from the awaited calls reach no caller.
        /// </summary>
        private async void Row_ClickSchollClass(object sender, EventArgs e)
        {

            UserCell itm = sender as UserCell;
            if (itm != null)
            {
                if (this._bv is AccountManagementViewClass)
                {
                    if ((this._bv as AccountManagementViewClass).IsSomeWorking())
                    {
                        return;
                    }
                }
                else
                if (this._bv is UserChooserView)
                {
                    if ((this._bv as UserChooserView).IsSomeWorking())
                    {
                        return;
                    }
                }

                ISchoolClass itemC = itm.SchoolClass;
                if (this._bv is AccountManagementView)
                {
                    ClassView viewc = new ClassView(itemC);
                    StartFragmentActivity(_bv, viewc);
                }

                // Stops before highlights or selection change while the parent is in process.
                if (this._bv is AccountManagementViewClass && (this._bv as AccountManagementViewClass)._inProcess) // dependence selected class
                {
                    return;
                }
                if (this._bv is AccountManagementViewClass || this._bv is UserChooserView)
                {

                    bool bselCL = false;

                    if (BaseViewModel.CurrentClassViewModel != null && BaseViewModel.CurrentClassViewModel.Class.ID == itemC.ID)
                    {
                        bselCL = true;
                    }
                    for (int v = 0; v < _tableLayout.ChildCount; v++)
                    {
                        View itv = _tableLayout.GetChildAt(v);
                        if (itv is UserCell)
                        {
                            UserCell itmc = itv as UserCell;

                            if (!bselCL)
                            {
                                if (itm == itmc)
                                {
                                    SetItemBackground(true, itmc);
                                }
                                else
                                {
                                    SetItemBackground(false, itmc);
                                }
                            }

                            else
                            {
                                SetItemBackground(false, itmc);
                            }
                        }
                    }

                    if (this._bv is AccountManagementViewClass)
                    {
                        if (!bselCL)
                        {
                            await (this._bv as AccountManagementViewClass).SelectClass(itemC);
                        }
                        else
                        {
                            await (this._bv as AccountManagementViewClass).SelectSchoole();
                        }
                    }
                    else
                    if (this._bv is UserChooserView)
                    {
                        if (!bselCL)
                        {
                            await (this._bv as UserChooserView).SelectClass(itemC);
                        }
                        else
                        {
                            await (this._bv as UserChooserView).SelectSchoole();
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Stores the user as the view model's selection, then acts by the user's Status and the
        /// parent type. Status 1, or any instructor, proceeds only when ChildPassword is non-blank
        /// or the parent reports reachability. Status -1 and status -2 (non-instructors only) go to
        /// parent-specific handlers, and any other user is only stored.
        /// </summary>
        private void ClickUser(object sender, EventArgs e)
        {
            UserCell itm = sender as UserCell;
            if (itm != null)
            {
                IBelvedexUser user = itm.User;
                _viewModel.SelectedUser = user;
                if (user.Status == 1 || user.UserEnumType == UserType.Instructor)
                {
                    if (user.ChildPassword.Trim() != "" || _bv.CheckReachability())
                    {
                        // In the chooser, the login screen opens only while none is shown, and
                        // IsLoginViewVisible is set here so further clicks, including posted ones,
                        // do not open another.
                        if (this._bv is UserChooserView && !(this._bv as UserChooserView).IsLoginViewVisible)
                        {
                            (_bv as UserChooserView).HideKeyboard();
                            UserLoginView viewl = new UserLoginView();
                            viewl.IsHA = (_bv as UserChooserView).IsHA;
                            viewl.IsFirstSigninHA = (_bv as UserChooserView).IsFirstSigninHA;

                            viewl.CurrentUser = user;
                            viewl._baseView = (this._bv as UserChooserView);
                            (_bv as UserChooserView).IsLoginViewVisible = true;

                            // In home-access mode the user's data is synced before the login
                            // screen starts.
                            if ((_bv as UserChooserView).IsHA)
                            {
                                (_bv as UserChooserView).SyncData(user);
                            }

                            StartFragmentActivity((_bv as UserChooserView)._nextLayout, viewl);
                        }
                        else
                        if (this._bv is AccountManagementView)
                        {
                            UserView.SetUserView(user.UserEnumType, user);
                            this.StartFragmentActivity<UserView>(false, BaseView.enViews.None);
                        }

                        // These checks are separate ifs rather than else-ifs, so they are
                        // evaluated after the branch above too, and each returns when it matches.
                        if (this._bv is belveDex.Android.Activities.AccountManagement.AccountManagementViewClass)
                        {
                            SelectItem(user);
                            (_bv as AccountManagementViewClass).ReloadDependanceUsersViewOrShowUserView(this, user);
                            return;
                        }

                        // Inside a class screen, a click toggles membership. The view model's
                        // users are switched, this list is rebuilt from local data, and the
                        // sibling list (the other value of ShowMembers) is refreshed.
                        if (this._bv is ClassView || this._bv is ClassViewEdit)
                        {
                            BaseViewModel.CurrentClassViewModel.SwitchUserMembership(_viewModel.Users, _viewModel);
                            ReloadUsers(false, onlyLoad: true);
                            (_bv as ClassView)?.ReloadDependanceUsersView(!this.ShowMembers);
                            (_bv as ClassViewEdit)?.ReloadDependanceUsersView(!this.ShowMembers);
                            return;
                        }
                    }
                }
                else
                if (user.Status == -1)
                {
                    // Status -1: the chooser and AccountManagementView accept the user,
                    // AccountManagementViewClass passes it to InvitedUserClick, and class screens
                    // toggle membership as above.
                    if ((_bv is UserChooserView))
                    {
                        (_bv as UserChooserView).AcceptUser(user);
                        return;
                    }
                    if (_bv is AccountManagementView)
                    {
                        (_bv as AccountManagementView).AcceptUser(user);
                        return;
                    }
                    if (_bv is AccountManagementViewClass)
                    {
                        (_bv as AccountManagementViewClass).InvitedUserClick(this, user);
                        return;
                    }
                    if (_bv is ClassView || _bv is ClassViewEdit)
                    {
                        BaseViewModel.CurrentClassViewModel.SwitchUserMembership(_viewModel.Users, _viewModel);
                        ReloadUsers(false, onlyLoad: true);
                        (_bv as ClassView)?.ReloadDependanceUsersView(!this.ShowMembers);
                        (_bv as ClassViewEdit)?.ReloadDependanceUsersView(!this.ShowMembers);
                        return;
                    }
                }
                else if (user.Status == -2 && user.UserEnumType != UserType.Instructor)
                {

                    // Status -2: the chooser opens a plain login screen without the home-access
                    // settings set above, and AccountManagementViewClass selects the user and
                    // calls PendingUserClick.
                    if (this._bv is UserChooserView && !(this._bv as UserChooserView).IsLoginViewVisible)
                    {

                        UserLoginView viewl = new UserLoginView();
                        viewl.CurrentUser = user;
                        viewl._baseView = (this._bv as UserChooserView);
                        (_bv as UserChooserView).IsLoginViewVisible = true;

                        StartFragmentActivity((_bv as UserChooserView)._nextLayout, viewl);
                    }

                    if (this._bv is AccountManagementViewClass)
                    {
                        SelectItem(user);
                        (_bv as AccountManagementViewClass).PendingUserClick(this, user);
                        return;
                    }
                }
            }

        }

        /// <summary>
        /// Tells single taps from double taps. Each tap raises _countClick and posts a check 300 ms
        /// later. If a second tap arrives in time, the first check sees 2, runs the double-tap
        /// action and resets the count, so the second check sees 0 and does nothing. Under
        /// AccountManagementViewClass a single tap opens the profile and a double tap runs
        /// ClickUser, and other parents swap the two.
        /// </summary>
        private void Row_ClickUser(object sender, EventArgs e)
        {

            // Taps are ignored while the foreground activity is a GenericActivityP.
            if (CrossCurrentActivity.Current.Activity is GenericActivityP)
            {
                return;
            }

            UserCell itm = sender as UserCell;
            _countClick++;
            itm.PostDelayed(() => {
                if (_countClick >= 2)
                {
                    _countClick = 0;
                    if (_bv is AccountManagementViewClass)
                    {
                        ClickUser(sender, e);
                    }
                    else
                    {
                        Row_LongClickUser(sender, e);
                    }
                }
                else
                if (_countClick == 1)
                {
                    _countClick = 0;
                    if (_bv is AccountManagementViewClass)
                    {
                        Row_LongClickUser(sender, e);
                    }
                    else
                    {
                        ClickUser(sender, e);
                    }
                }
                // Reset in every case so a leftover count never carries into the next gesture.
                _countClick = 0;
            }, 300);
        }

        /// <summary>
        /// Marshals to the UI thread so background code can toggle the overlay.
        /// </summary>
        public void ShowHideLoadingOverlay(bool isShow = true)
        {
            Activity.RunOnUiThread(() =>
            {
                if (isShow)
                {
                    ShowLoadingOverlay();
                }
                else
                {
                    HideLoadingOverlay();
                }
            });
        }

        /// <summary>
        /// Refreshes the view model on a worker thread, then rebuilds the rows on the UI thread.
        /// checkServer asks the view model to query the server, but it is forced off for classes
        /// when offline and whenever home access is active. onlyLoad skips the refresh and rebuilds
        /// from current data, and selClass, when given, is the class to highlight instead of the
        /// current one. The rebuild runs from a finally block, so it also runs when the refresh
        /// throws.
        /// </summary>
        public async Task ReloadUsers(bool checkServer = true, bool onlyLoad = false, ISchoolClass selClass = null)
        {
            try
            {
                // Returns when OnCreate has not built the table yet or when no view model was
                // given.
                if (_viewModel == null || _tableLayout == null)
                {
                    return;
                }

                // While a reload is running, further calls return at once. The flag is cleared in
                // the outer finally.
                if (_isReloading)
                {
                    return;
                }
                _isReloading = true;

                if (_viewModel is ClassesViewModel && checkServer && !Reachability.IsOnline())
                {
                    // offline, can't load classes from server
                    checkServer = false;
                }

                // Paired with HideLoadingOverlay at the end of the UI-thread rebuild.
                ShowLoadingOverlay();
                await Task.Run(() =>
                {
                    try
                    {
                        if (!onlyLoad)
                        {
                            if (HomeAccessViewModel.IsHAActive)
                            {
                                checkServer = false;
                            }
                            var res = _viewModel.ReloadUsers(checkServer);
                            // A non-blank UserMessage from the refresh is shown as a dialog with
                            // an update button and a postpone button. The dialog is skipped when
                            // the activity is finishing.
                            if (res != null && res.UserMessage != null && res.UserMessage.Trim() != "")
                            {
                                this.Activity.RunOnUiThread(() =>
                                {
                                    if (Context != null && !(Context as Activity).IsFinishing)
                                    {
                                        AlertDialog alert = new AlertDialog.Builder(Context).Create();
                                        // The update button opens the app's store listing through
                                        // a market URI. If no app handles that, it tries the web
                                        // URL, and if neither resolves nothing happens.
                                        alert.SetButton(res.UpdateButtonText, (_e, _a) =>
                                        {
                                            Intent intent = new Intent(Intent.ActionView, global::Android.Net.Uri.Parse("market://details?id=" + Context.PackageName));
                                            intent.AddFlags(ActivityFlags.NoHistory | ActivityFlags.NewDocument | ActivityFlags.MultipleTask);
                                            if (intent.ResolveActivity(Context.PackageManager) != null)
                                            {
                                                StartActivity(intent);
                                            }
                                            else
                                            {
                                                Intent intent2 = new Intent(Intent.ActionView, global::Android.Net.Uri.Parse("https://play.google.com/store/apps/details?id=" + Context.PackageName));
                                                intent2.AddFlags(ActivityFlags.NewTask | ActivityFlags.ResetTaskIfNeeded);
                                                if (intent2.ResolveActivity(Context.PackageManager) != null)
                                                {
                                                    StartActivity(intent2);
                                                }
                                            }
                                        });
                                        // Postpone only closes the dialog.
                                        alert.SetButton2(res.PostponeButtonText, (_e, _a) =>
                                        {
                                        });
                                        alert.SetMessage(res.UserMessage);
                                        alert.Show();
                                    }
                                });
                            }
                        }
                    }
                    catch(Exception ex)
                    {
                        LogWriter.LogMessage($"Reload Users exc: {ex.Message}", LogVerbosity.Error);
                    }
                    finally
                    {
                        LogWriter.LogMessage("Reload users finally", LogVerbosity.Error);

                        // Rows are rebuilt only while the activity is alive; otherwise the table
                        // and overlay are left as they are.
                        if (this.Activity != null && !this.Activity.IsFinishing)
                        {
                            this.Activity.RunOnUiThread(() =>
                            {
                                try
                                {
                                    // Class lists are rebuilt from scratch.
                                    if (_viewModel != null && _viewModel is ClassesViewModel)
                                    {
                                        if (_tableLayout.ChildCount > 0)
                                            _tableLayout.RemoveAllViews();


                                        if (_bv is AccountManagementViewClass && _llEmpty != null)
                                        {
                                            // The placeholder is Invisible when there is at least
                                            // one class and Visible when there are none.
                                            _llEmpty.Visibility = (_viewModel as ClassesViewModel).Classes.Count > 0 ? ViewStates.Invisible : ViewStates.Visible;
                                        }

                                        var nn = 0;
                                        UserCell selI = null;
                                        int selpos = 0;
                                        // The view model is reloaded again from local data on the
                                        // UI thread before its Classes are read.
                                        _viewModel.ReloadUsers(false);
                                        foreach (ISchoolClass item2 in (_viewModel as ClassesViewModel).Classes)
                                        {
                                            UserCell row = new UserCell(base.Context, item2);
                                            // A cell without a member count gets one from
                                            // ClassViewModel.NumberOfStudents.
                                            if (string.IsNullOrEmpty(row.ClassUsersCount))
                                            {
                                                ClassViewModel classModel = new ClassViewModel(0.0, 0.0, item2);
                                                int numberOfStudents = classModel.NumberOfStudents;
                                                row.ClassUsersCount = numberOfStudents.ToString();
                                            }

                                            if (item2.LanguageID <= 0) item2.LanguageID = 1;       // fix default value for classes with lang  = 0;
                                            Color bgColor = Color.White;

                                            // With no selClass, the current class is highlighted
                                            // (alpha 100) and its Class reference is replaced by
                                            // this fresh instance. With selClass given, that class
                                            // is highlighted instead, and all other classes get
                                            // alpha 30.
                                            if (selClass == null && BaseViewModel.CurrentClassViewModel != null)
                                            {
                                                if (BaseViewModel.CurrentClassViewModel.Class.ID == item2.ID)
                                                {
                                                    BaseViewModel.CurrentClassViewModel.Class = item2; // update ref
                                                    bgColor.A = 100;
                                                    selI = row;
                                                    selpos = nn;
                                                }
                                                else
                                                {
                                                    bgColor.A = 30;
                                                }
                                            }
                                            else
                                            if (selClass != null && selClass.ID == item2.ID)
                                            {
                                                bgColor.A = 100;
                                                selI = row;
                                                selpos = nn;
                                            }
                                            else
                                            {
                                                bgColor.A = 30;
                                            }

                                            row.BGColor = bgColor;
                                            row.ShowArrow = false;
                                            row.NewDesign = true;
                                            row.ChangeOnlyHeight = true;
                                            row.CellHeight = 60;

                                            // The table was cleared, so each fresh cell gets both
                                            // handlers exactly once.
                                            row.Click += (o, e) =>
                                            {
                                                Row_ClickSchollClass(o, e);
                                            };

                                            row.LongClick += (o, e) =>
                                            {
                                                Row_LongClickSchollClass(o, e);
                                            };

                                            row.Initialize();
                                            _tableLayout.AddView(row, LP.MW);
                                            nn++;
                                        }
                                        if (selI != null)
                                        {
                                            // Posted so it runs after the current UI work, once
                                            // the new rows are added. Cells are 60 high but the
                                            // offset uses 66 per row, so a selection at index 2
                                            // scrolls to 132 times dp.
                                            _scrol.Post(new Java.Lang.Runnable(() =>
                                            {
                                                _scrol.ScrollTo(0, (int)(selpos * 66 * dp));
                                            }));
                                        }
                                    }
                                    else
                                    {

                                        if (_bv is AccountManagementViewClass && _llEmpty != null)
                                        {
                                            // The placeholder is Invisible when the shown list
                                            // (Users or ExtraUsers, by ShowMembers) has entries.
                                            _llEmpty.Visibility = (ShowMembers ? _viewModel.Users : _viewModel.ExtraUsers).Count > 0 ? ViewStates.Invisible : ViewStates.Visible;
                                        }

                                        int i = 0;
                                        UserCell selI = null;
                                        int selpos = 0;
                                        int tCount = _tableLayout.ChildCount;
                                        int tPos = 0;
                                        var lst = ShowMembers ? _viewModel.Users : _viewModel.ExtraUsers;

                                        // Children under AccountManagementViewClass reuse existing
                                        // cells in place instead of clearing the table. Every
                                        // other case clears the table and builds new cells.
                                        bool isChilds = _viewModel is ChildrenViewModel && _bv is AccountManagementViewClass;
                                        if (!isChilds)
                                        {
                                            _tableLayout.RemoveAllViews();
                                        }


                                        foreach (var user in lst)
                                        {

                                            UserCell row = new UserCell(base.Context, user);
                                            bool isUpdated = false;

                                            // A reused cell at the same position takes the new
                                            // user. tCount is the child count before the loop, so
                                            // only cells that already existed are reused.
                                            if (isChilds && tCount > tPos)
                                            {
                                                row = (UserCell)_tableLayout.GetChildAt(tPos);
                                                row.User = user;
                                                isUpdated = true;
                                            }

                                            // This view's own search text is applied to every row,
                                            // whether new or reused.
                                            SetItemVisibility(row, _srcEdit.Text);
                                            Color bgColor = Color.White;

                                            if (this._bv is AccountManagementViewClass)
                                            {
                                                row.TxtColor = Color.White;
                                                row.AvatarAlpha = 255;
                                                bgColor.A = 30;

                                                if (BaseViewModel.CurrentClassViewModel != null && !ShowMembers)
                                                {
                                                    var lang = UserViewModel.LanguageClassByUser(BaseViewModel.CurrentClassViewModel.Language, user);
                                                    if (lang != null)
                                                    {
                                                        row.AvatarAlpha = 100;
                                                        row.TxtColor = Color.White.SetAlpha(50);
                                                        bgColor.A = 10;
                                                    }
                                                }

                                                // A row counts as selected when its ID matches the
                                                // parent's SelectedUser or its Email matches
                                                // SelectedEmail ignoring case, and the parent's
                                                // SelectedUser is then replaced with this list's
                                                // instance. selpos keeps the last match.
                                                if ((_bv as AccountManagementViewClass).SelectedUser != null && (_bv as AccountManagementViewClass).SelectedUser.ID == user.ID || !String.IsNullOrEmpty((_bv as AccountManagementViewClass).SelectedEmail) && (_bv as AccountManagementViewClass).SelectedEmail.ToLower().Equals(user.Email.ToLower()))
                                                {
                                                    (_bv as AccountManagementViewClass).SelectedUser = user;
                                                    bgColor.A = 100;
                                                    selI = row;
                                                    selpos = i;
                                                }
                                            }
                                            else
                                            {
                                                bgColor.A = 30;
                                            }

                                            row.BGColor = bgColor;
                                            row.ShowArrow = false;
                                            row.NewDesign = true;

                                            // Reused cells already carry handlers from when they
                                            // were created; adding them again would run each
                                            // handler twice per click.
                                            if (!isUpdated)
                                            {
                                                row.Click += (o, e) =>
                                                {
                                                    Row_ClickUser(o, e);
                                                };

                                                row.LongClick += (o, e) =>
                                                {
                                                    Row_LongClickUser(o, e);
                                                };
                                            };

                                            // In the chooser's home-access mode, while no login
                                            // screen is shown, a click is posted on the row so it
                                            // goes through the normal tap handling without user
                                            // input.
                                            if (_bv is UserChooserView && !(_bv as UserChooserView).IsLoginViewVisible && (_bv as UserChooserView).IsHA)
                                            {
                                                row.Post(() =>
                                                {
                                                    row.CallOnClick();
                                                });
                                            }

                                            // In a class screen, active users and instructors also
                                            // get a long-press handler that opens their profile.
                                            if (this._bv is ClassView)
                                            {
                                                if (user.Status == 1 || user.UserEnumType == UserType.Instructor)
                                                {
                                                    row.LongClick += (s, e) =>
                                                    {
                                                        Activities.AccountManagement.UserView.SetUserView(user.UserEnumType, user);
                                                        this.StartFragmentActivity<Activities.AccountManagement.UserView>(false, BaseView.enViews.None);
                                                    };
                                                }
                                            }

                                            // Reused cells are refreshed in place, while new cells
                                            // are initialised and appended.
                                            if (isChilds && tCount > tPos) // update childs
                                            {
                                                row.SetItemData();
                                                row.SetAvatar();
                                                row.SetInitialBG();
                                            }
                                            else
                                            {
                                                row.Initialize();
                                                _tableLayout.AddView(row, LP.MW);
                                            }

                                            tPos++;
                                            i++;
                                        }

                                        // When the reused table had more cells than users, the
                                        // trailing cells are collected first and removed
                                        // afterwards, because removing while walking by index
                                        // would shift positions. For example, 5 cells and 3 users
                                        // remove the cells at indexes 3 and 4.
                                        if (isChilds && lst.Count < tCount)
                                        {
                                            List<View> toDelete = new List<View>();

                                            for (int i1 = lst.Count; i1 < tCount; i1++)
                                            {
                                                var vCur = _tableLayout.GetChildAt(i1);
                                                toDelete.Add(vCur);
                                            }

                                            foreach (var del in toDelete)
                                            {
                                                _tableLayout.RemoveView(del);
                                            }

                                            // With no selection after shrinking, the list scrolls
                                            // back to the top. _isSelectionEvent keeps the gesture
                                            // handlers from reacting to this scroll.
                                            if (selI == null)
                                            {
                                                _scrol.Post(new Java.Lang.Runnable(() =>
                                                {
                                                    _isSelectionEvent = true;
                                                    _scrol.ScrollTo(0, 0);
                                                    _isSelectionEvent = false;
                                                }));
                                            }
                                        }




                                        if (selI != null)
                                        {
                                            _scrol.Post(new Java.Lang.Runnable(() =>
                                            {
                                                _isSelectionEvent = true;
                                                // The scroll offset here uses 46 per index, so a
                                                // selection at index 4 scrolls to 184 times dp.
                                                _scrol.ScrollTo(0, (int)(selpos * 46 * dp));
                                                _isSelectionEvent = false;
                                            }));
                                        }

                                        if (_bv is AccountManagementViewClass)
                                        {
                                            // Reapplies the parent's search text, which also
                                            // copies it into this view's search box.
                                            SearchItems(((_bv as AccountManagementViewClass)._srcEdit as EditText).Text);
                                        }
                                    }
                                }
                                catch (System.Exception ex)
                                {
                                    LogWriter.LogMessage($"Reload users finally ex: {ex.Message}", LogVerbosity.Error);
                                }
                                // Under AccountManagementViewClass the empty state is refreshed
                                // after each rebuild, even when the rebuild threw.
                                if (this._bv != null && this._bv is AccountManagementViewClass)
                                {
                                    UpdateEmptyView();
                                }
                                // Ends the overlay started before the worker task.
                                HideLoadingOverlay();
                            });
                        }
                    }
                });
            }
            catch (System.Exception ex)
            {
                BaseViewModel.LogMessage($"ReloadUsers ex: {ex.Message}", LogVerbosity.Error);
            }
            finally
            {
                // Clears the re-entry guard whether the reload completed or threw.
                _isReloading = false;
            }

        }

        /// <summary>
        /// True while a ReloadUsers call is between its guard and its outer finally.
        /// </summary>
        bool _isReloading = false;
        /// <summary>
        /// True around programmatic ScrollTo calls, so the touch and scroll-change handlers skip
        /// those events.
        /// </summary>
        private bool _isSelectionEvent = false;
    }
}
