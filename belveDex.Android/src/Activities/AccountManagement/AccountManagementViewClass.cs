/*
 * Builds a school's account screen: a header with back and class-results buttons, a search row,
 * and three equal columns hosting UsersView fragments for teachers, classes and children. The
 * classes column drives the others. SelectClass or SelectSchoole sets the shared
 * BaseViewModel.CurrentClassViewModel and reloads teachers and children, which decides what they
 * list and whether the results button shows. Screens opened from here report changes through
 * _neededRefreshData or UserView's flag, which OnResume turns into a reload of all three lists.
 * Confirmation dialogs are told apart by request code: 1 class setup, 2 resend invitation, 3
 * accept or block; _pendingUser carries the tapped user to the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using belveDex.Android.Activities.AccountManagement.Controls;
using belveDex.Android.Activities.SignIn;
using belveDex.Android.UIHelpers;
using Common;
using Common.Enums;
using ViewModel;

namespace belveDex.Android.Activities.AccountManagement
{
    /// <summary>
    /// A school's account management: its teachers, classes and pupils side by side. Tapping a
    /// class lists its teachers and pupils, a class is edited (ClassViewEdit, which opens
    /// ClassListView and ClassSetup) or added, its results shown (ClassResultsView), and a pupil is
    /// added through UserView. A pending teacher is accepted or blocked here, an invited one is
    /// sent the invitation again.
    /// </summary>
    public class AccountManagementViewClass : BaseView
    {
        /// <summary>
        /// Intent extra that, when "1", opens the add-pupil flow once on creation.
        /// </summary>
        public const string PARAM_FROMINTRO = "FROMINTRO";

        /// <summary>
        /// Public so other screens can set it. OnResume reloads all lists when it is true and then
        /// clears it.
        /// </summary>
        public bool _neededRefreshData;
        /// <summary>
        /// True while ReloadClassMembers runs; IsSomeWorking reads it with the generation flag.
        /// </summary>
        public bool _inProcess;
        public bool IsGenerationInProcess { get; set; }
        public UsersView _classesView;
        public EditText _srcEdit;

        private UsersView _teachersView;
        private UsersView _childrenView;
        private LinearLayout _searchRow;
        /// <summary>
        /// Starts true, so the search row is visible until a drag asks to hide it.
        /// </summary>
        private bool _showSearch = true;
        private ImageView _btnBack;
        private Button _btnResults;
        private IBelvedexUser _selUser;
        /// <summary>
        /// Holds the user tapped in the invited or pending list between starting a dialog and its
        /// result.
        /// </summary>
        private IBelvedexUser _pendingUser;

        /// <summary>
        /// Setting the user keeps SelectedEmail in step, as in AccountManagementView.
        /// </summary>
        public IBelvedexUser SelectedUser
        {
            get => _selUser;
            set { _selUser = value; SelectedEmail = _selUser?.Email; }
        }
        public string SelectedEmail { get; set; }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // No class is selected at start, so the teachers and children columns first show the
            // whole school.
            BaseViewModel.CurrentClassViewModel = null;

            var root = new LinearLayout(Context) { Orientation = Orientation.Vertical, Background = Gradient(null, null) };
            root.SetPadding((int)(10 * lu), (int)(10 * lu), (int)(10 * lu), (int)(10 * lu));
            Layout.AddView(root, LP.MM);

            var header = new LinearLayout(Context) { Orientation = Orientation.Horizontal };
            header.SetGravity(GravityFlags.CenterVertical);
            _btnBack = new ImageView(Context);
            _btnBack.SetScaleType(ImageView.ScaleType.CenterInside);
            _btnBack.SetImageResource(Context.Resources.GetIdentifier(BaseViewModel.GetIcon(ThemesKeys.BookView_booksBTN, "V1"), "drawable", Context.PackageName));
            header.AddView(_btnBack, new LinearLayout.LayoutParams((int)(50 * lu), (int)(50 * lu)));
            var school = new TextView(Context) { Text = BaseViewModel.CurrentSchool?.SchoolName, Gravity = GravityFlags.Center };
            school.SetTextColor(global::Android.Graphics.Color.White);
            school.SetTextSize(global::Android.Util.ComplexUnitType.Sp, 22);
            header.AddView(school, new LinearLayout.LayoutParams(LP.WW) { Weight = 1 });
            // Hidden until a class is selected; ReloadClassMembers switches it.
            _btnResults = new Button(Context) { Text = BaseViewModel.LocalizedString("classResultsVM_ClassResults"), Visibility = ViewStates.Gone };
            // Reads CurrentClassViewModel at click time, so the results are those of the class
            // selected then.
            _btnResults.Click += (s, e) => StartFragmentActivity(this, new ClassResultsView(BaseViewModel.CurrentClassViewModel, this));
            header.AddView(_btnResults, LP.WW);
            root.AddView(header, LP.MW);

            _searchRow = new LinearLayout(Context) { Orientation = Orientation.Horizontal };
            _srcEdit = new EditText(Context) { Hint = BaseViewModel.LocalizedString("baseVM_Search") };
            // One search box filters all three columns with the same text.
            _srcEdit.TextChanged += (s, e) =>
            {
                foreach (var list in Lists)
                    list.SearchItems(_srcEdit.Text);
            };
            _searchRow.AddView(_srcEdit, new LinearLayout.LayoutParams(LP.MW) { Weight = 1 });
            root.AddView(_searchRow, LP.MW);

            var columns = new LinearLayout(Context) { Orientation = Orientation.Horizontal };
            root.AddView(columns, new LinearLayout.LayoutParams(LP.MM) { Weight = 1 });
            // Each column's view model gets a third of the width, offset by its place. With a
            // 1800-wide screen, teachers, classes and children start at 0, 600 and 1200, each 600
            // wide.
            double w = ScreenWidth, h = ScreenHeight;
            var reachability = MainActivity.Self.Reachability;
            // Teachers get no add action, so their column has no plus button.
            _teachersView = AddList(columns, new TeachersViewModel(0, 0, w / 3, h, w, h, reachability, false), null);
            // Adding a class opens ClassViewEdit with null, an empty class.
            _classesView = AddList(columns, new ClassesViewModel(w / 3, 0, w / 3, h, w, h, reachability), () => EditClass(null));
            _childrenView = AddList(columns, new ChildrenViewModel(2 * w / 3, 0, w / 3, h, w, h, reachability), AddChild);

            // Opened from the introduction to add the first pupil.
            if (Activity.Intent.GetStringExtra(PARAM_FROMINTRO) == "1")
            {
                // The extra is removed so a later OnCreate on the same intent does not open the
                // form again. Post defers the start until the layout has been queued to run.
                Activity.Intent.RemoveExtra(PARAM_FROMINTRO);
                Layout.Post(() => AddChild());
            }
        }

        /// <summary>
        /// A new array on each read, always in teacher, class, child order; it is valid only after
        /// OnCreate has filled the three fields.
        /// </summary>
        private IEnumerable<UsersView> Lists => new[] { _teachersView, _classesView, _childrenView };

        /// <summary>
        /// A column with the list's title, an add button when add is given, and the UsersView.
        /// </summary>
        private UsersView AddList(LinearLayout columns, UserCollectionViewModel viewModel, Action add)
        {
            var column = new LinearLayout(Context) { Orientation = Orientation.Vertical };
            var title = new LinearLayout(Context) { Orientation = Orientation.Horizontal };
            title.SetGravity(GravityFlags.Center);
            var label = new TextView(Context) { Text = viewModel.StrTitle };
            label.SetTextColor(global::Android.Graphics.Color.White);
            title.AddView(label, LP.WW);
            // The plus button appears only for an admin and only when an add action was passed.
            if (add != null && BaseViewModel.CurrentUser.IsAdmin)
            {
                var btnAdd = new ImageView(Context);
                btnAdd.SetImageResource(Resource.Drawable.ic_plus_circle);
                btnAdd.Click += (s, e) => add();
                title.AddView(btnAdd, new LinearLayout.LayoutParams((int)(30 * lu), (int)(30 * lu)));
            }
            column.AddView(title, LP.MW);
            // A generated id gives each column's container a distinct id for hosting its UsersView
            // fragment.
            var container = new FrameLayout(Context) { Id = View.GenerateViewId() };
            column.AddView(container, new LinearLayout.LayoutParams(LP.MM) { Weight = 1 });
            columns.AddView(column, new LinearLayout.LayoutParams(LP.MM) { Weight = 1 });

            var list = new UsersView(viewModel, this, true);
            StartFragmentActivity(this, list, container.Id, true);
            return list;
        }

        public override void OnResume()
        {
            base.OnResume();
            // A screen opened from here (class, pupil, setup) changed the school's data; a profile
            // (UserView) says so in its own flag.
            if (_neededRefreshData || UserView._neededRefreshData)
            {
                // Both flags are cleared together, so one reload serves changes reported in either
                // way.
                _neededRefreshData = UserView._neededRefreshData = false;
                foreach (var list in Lists)
                    list.ReloadUsers(true);
            }
        }

        protected override void RegisterEvents()
        {
            _btnBack.Click += BtnBack_Click;
        }

        protected override void UnregisterEvents()
        {
            _btnBack.Click -= BtnBack_Click;
        }

        private void BtnBack_Click(object sender, EventArgs e)
        {
            // Defers to the activity's own back handling.
            Activity.OnBackPressed();
        }

        private void AddChild()
        {
            UserView.SetUserView(UserType.Child);
            UserView._bv = this;
            StartFragmentActivity<UserView>(false, enViews.None);
        }

        public bool IsSomeWorking()
        {
            // True while any reload, class generation, this view's own work or any column's work
            // is under way.
            return _inProcess || IsGenerationInProcess || IsWorking() || Lists.Any(l => l.IsWorking());
        }

        /// <summary>
        /// Lists the teachers and pupils of the tapped class.
        /// </summary>
        public async Task SelectClass(ISchoolClass schoolClass)
        {
            BaseViewModel.CurrentClassViewModel = new ClassViewModel(10, 10, schoolClass, true);
            await ReloadClassMembers();
        }

        /// <summary>
        /// Lists the teachers and pupils of the whole school again.
        /// </summary>
        public async Task SelectSchoole()
        {
            BaseViewModel.CurrentClassViewModel = null;
            await ReloadClassMembers();
        }

        /// <summary>
        /// The two reloads are awaited in turn, not in parallel. finally resets _inProcess even
        /// when a reload throws, so IsSomeWorking cannot stay stuck at true.
        /// </summary>
        private async Task ReloadClassMembers()
        {
            // The results of the class that is tapped (ClassResultsView).
            _btnResults.Visibility = BaseViewModel.CurrentClassViewModel != null ? ViewStates.Visible : ViewStates.Gone;
            _inProcess = true;
            try
            {
                await _teachersView.ReloadUsers(Reachability.IsOnline());
                await _childrenView.ReloadUsers(Reachability.IsOnline());
            }
            finally
            {
                _inProcess = false;
            }
        }

        public void EditClass(ISchoolClass schoolClass)
        {
            StartFragmentActivity(this, new ClassViewEdit(this, schoolClass));
        }

        public void UpdateClassData(ISchoolClass schoolClass)
        {
            _classesView.UpdateClassData(schoolClass);
        }

        public void UpdateClassUsers()
        {
            // The two reloads are started without being awaited and without setting _inProcess;
            // the class row is refreshed right after, while they run.
            _teachersView.ReloadUsers(true);
            _childrenView.ReloadUsers(true);
            if (BaseViewModel.CurrentClassViewModel != null)
                UpdateClassData(BaseViewModel.CurrentClassViewModel.Class);
        }

        public void RemoveUserFromClass(IBelvedexUser user)
        {
            // Does nothing with no class selected or with no user.
            if (BaseViewModel.CurrentClassViewModel == null || user == null)
                return;
            // Picks the children or the teachers list by user type, marks the user as selected in
            // that list's view model, and passes that view model and its users to
            // SwitchUserMembership. The column is then reloaded.
            var viewModel = user.UserEnumType == UserType.Child ? _childrenView._viewModel : _teachersView._viewModel;
            viewModel.SelectedUser = user;
            BaseViewModel.CurrentClassViewModel.SwitchUserMembership(viewModel.Users, viewModel);
            UpdateClassUsers();
        }

        public void ReloadDependanceUsersViewOrShowUserView(UsersView sender, IBelvedexUser user)
        {
            // Opens the profile of any tapped user, whatever the sender.
            UserView.SetUserView(user.UserEnumType, user);
            UserView._bv = this;
            StartFragmentActivity<UserView>(false, enViews.None);
        }

        /// <summary>
        /// While the finger drags (delta above 0) the wanted state is only noted, and applied when
        /// the finger lifts; a fling applies it at once.
        /// </summary>
        public void ShowHideSearch(bool isDown, int delta)
        {
            // The wish is always noted, and it is applied at once only when delta is 0.
            // ShowHideSearch(false, 12) just notes the hide; the row goes when CompletteShowHide
            // is called.
            _showSearch = isDown;
            if (delta == 0)
                CompletteShowHide();
        }

        public void CompletteShowHide()
        {
            // The row stays visible while the search box holds text, even if hiding was asked for,
            // so an active filter is never hidden.
            _searchRow.Visibility = _showSearch || !string.IsNullOrEmpty(_srcEdit.Text) ? ViewStates.Visible : ViewStates.Gone;
        }

        /// <summary>
        /// A new class is offered its pupils at once (ClassSetup).
        /// </summary>
        public void ShowClassSetupDialogue()
        {
            var intent = new Intent(Activity, typeof(ConfirmDlg));
            intent.PutExtra(ConfirmDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("accountVM_GenerateStudents"));
            // Request 1: only OK opens ClassSetup in OnActivityResult.
            StartActivityForResult(intent, 1);
        }

        /// <summary>
        /// Shown once after the first pupil is created.
        /// </summary>
        public void ShowDlgAfterCreateUser()
        {
            if (AccountViewModel.IsShowedDlgAfterCreateStudent)
                return;
            // The flag is set before the dialog shows, so a dismissed dialog also counts as shown.
            AccountViewModel.IsShowedDlgAfterCreateStudent = true;
            var intent = new Intent(Activity, typeof(ConfirmDlg));
            intent.PutExtra(ConfirmDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("accountVM_AfterCreateStudentMessage"));
            // Only one button is offered: the message is shown to be acknowledged, not to be
            // decided.
            intent.PutExtra(ConfirmDlg.PARAM_CANCEL_HIDDEN, true);
            StartActivity(intent);
        }

        /// <summary>
        /// An invited teacher who has not answered can be sent the invitation again.
        /// </summary>
        public void InvitedUserClick(UsersView sender, IBelvedexUser user)
        {
            _pendingUser = user;
            var intent = new Intent(Activity, typeof(ConfirmDlg));
            intent.PutExtra(ConfirmDlg.PARAM_QUESTION, user.Email);
            intent.PutExtra(ConfirmDlg.PARAM_OK, BaseViewModel.LocalizedString("accountsVM_Resend"));
            // Request 2: on OK the invitation is resent to _pendingUser.
            StartActivityForResult(intent, 2);
        }

        /// <summary>
        /// A teacher who asked for access is accepted or blocked.
        /// </summary>
        public void PendingUserClick(UsersView sender, IBelvedexUser user)
        {
            _pendingUser = user;
            var intent = new Intent(Activity, typeof(AccessRequestDlg));
            intent.PutExtra(AccessRequestDlg.PARAM_TITLE, user.FullName + " " + user.Email);
            intent.PutExtra(AccessRequestDlg.PARAM_MESSAGE, BaseViewModel.LocalizedString("accountsVM_RequestedAccess"));
            intent.PutExtra(AccessRequestDlg.PARAM_BLOCK, BaseViewModel.LocalizedString("accountsVM_Block"));
            intent.PutExtra(AccessRequestDlg.PARAM_REJECT, BaseViewModel.LocalizedString("baseVM_cancelalert"));
            intent.PutExtra(AccessRequestDlg.PARAM_ACCEPT, BaseViewModel.LocalizedString("accountsVM_Accept"));
            // Request 3: AccessRequestDlg returns the choice in PARAM_RESULT.
            StartActivityForResult(intent, 3);
        }

        public override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Any result other than OK, including a cancelled dialog, leaves everything unchanged.
            if (resultCode != Result.Ok)
                return;
            if (requestCode == 1)
            {
                StartFragmentActivity(this, new ClassSetup(this));
            }
            else if (requestCode == 2 && _pendingUser != null)
            {
                // The user is copied to a local before the task starts, so a later tap that
                // replaces _pendingUser does not change whom the resend reaches.
                var invitee = _pendingUser;
                // Runs on a worker without waiting for it and without reloading any list
                // afterwards.
                Task.Run(() => new AcceptUserViewModel(1, 1, Reachability, invitee).ResendPressed());
            }
            else if (requestCode == 3 && _pendingUser != null && data != null)
            {
                // Only "accept" and "block" act. Any other answer still shows and hides the
                // overlay and reloads the teachers.
                var answer = data.GetStringExtra(AccessRequestDlg.PARAM_RESULT);
                var adult = new AdultViewModel(10, 10, _pendingUser);
                ShowLoadingOverlay();
                Task.Run(() =>
                {
                    if (answer == "accept")
                        adult.AdminAcceptUser();
                    else if (answer == "block")
                        adult.AdminBlockUser();
                    // The overlay is hidden and the teachers column reloaded on the UI thread,
                    // after the server call has finished.
                    Activity.RunOnUiThread(() =>
                    {
                        HideLoadingOverlay();
                        _teachersView.ReloadUsers(true);
                    });
                });
            }
        }
    }
}
