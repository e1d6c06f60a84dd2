using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using belveDex.Android.Activities.AccountManagement.Controls;
using belveDex.Android.UIHelpers;
using Common;
using ViewModel;

namespace belveDex.Android.Activities.SignIn
{
    /// <summary>
    /// The first screen: who signs in. A school device lists the school's classes, its pupils (of
    /// the chosen class) and its teachers; a family device lists its children and adults. With
    /// forceAdultSignIn only the adults are listed. Tapping a user opens UserLoginView in
    /// _nextLayout (see UsersView).
    /// </summary>
    public class UserChooserView : BaseView
    {
        public bool IsLoginViewVisible { get; set; }
        public bool IsHA { get; set; }
        public bool IsFirstSigninHA { get; set; }
        public bool onceChildsFromServer = true;
        public bool onceTeachersFromServer = true;
        /// <summary>
        /// The container over the lists that UserLoginView is shown in.
        /// </summary>
        public RelativeLayout _nextLayout;

        private readonly List<UsersView> _lists = new List<UsersView>();
        private UsersView _childrenView;
        private UsersView _adultsView;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            IsHA = HomeAccessViewModel.IsHAActive;
            IsFirstSigninHA = Activity.Intent.GetBooleanExtra("isFirstSignin", false);
            bool forceAdultSignIn = Activity.Intent.GetBooleanExtra("forceAdultSignIn", false);

            // Reads the device's school and reference user.
            var viewModel = new UserChooserViewModel(ScreenWidth, ScreenHeight);

            var root = new RelativeLayout(Context) { Background = Gradient(null, null) };
            Layout.AddView(root, LP.MM);

            var content = new LinearLayout(Context) { Orientation = Orientation.Vertical };
            content.SetPadding((int)(10 * lu), (int)(10 * lu), (int)(10 * lu), (int)(10 * lu));
            root.AddView(content, LP.MM);

            var title = new TextView(Context) { Text = viewModel.StrTitle, Gravity = GravityFlags.Center };
            title.SetTextColor(global::Android.Graphics.Color.White);
            title.SetTextSize(global::Android.Util.ComplexUnitType.Sp, 24);
            content.AddView(title, LP.MW);

            var columns = new LinearLayout(Context) { Orientation = Orientation.Horizontal };
            content.AddView(columns, new LinearLayout.LayoutParams(LP.MM) { Weight = 1 });

            double w = ScreenWidth, h = ScreenHeight;
            if (BaseViewModel.CurrentSchool != null)
            {
                if (!forceAdultSignIn)
                {
                    var classes = new ClassesViewModel(0, 0, w / 3, h, w, h, Reachability);
                    AddList(columns, classes, classes.StrTitle);
                    var children = new ChildrenViewModel(w / 3, 0, w / 3, h, w, h, Reachability);
                    _childrenView = AddList(columns, children, children.StrTitle);
                }
                var teachers = new TeachersViewModel(2 * w / 3, 0, w / 3, h, w, h, Reachability, false);
                _adultsView = AddList(columns, teachers, teachers.StrTitle);
            }
            else
            {
                if (!forceAdultSignIn)
                {
                    var children = new ChildrenViewModel(0, 0, w / 2, h, w, h, Reachability);
                    _childrenView = AddList(columns, children, children.StrTitle);
                }
                // The family's adults, loaded as UsersView loads the chooser's adults.
                _adultsView = AddList(columns, new TeachersViewModel(w / 2, 0, w / 2, h, w, h, Reachability, false), viewModel.StrParentsLabel);
            }

            _nextLayout = new RelativeLayout(Context) { Id = View.GenerateViewId() };
            root.AddView(_nextLayout, LP.MM);
        }

        /// <summary>
        /// A column with the list's title over a UsersView placed in its own container.
        /// </summary>
        private UsersView AddList(LinearLayout columns, UserCollectionViewModel viewModel, string title)
        {
            var column = new LinearLayout(Context) { Orientation = Orientation.Vertical };
            var label = new TextView(Context) { Text = title, Gravity = GravityFlags.Center };
            label.SetTextColor(global::Android.Graphics.Color.White);
            column.AddView(label, LP.MW);
            var container = new FrameLayout(Context) { Id = View.GenerateViewId() };
            column.AddView(container, new LinearLayout.LayoutParams(LP.MM) { Weight = 1 });
            columns.AddView(column, new LinearLayout.LayoutParams(LP.MM) { Weight = 1 });

            var list = new UsersView(viewModel, this, true);
            _lists.Add(list);
            StartFragmentActivity(this, list, container.Id, true);
            return list;
        }

        public bool IsSomeWorking()
        {
            return IsWorking() || _lists.Any(l => l.IsWorking());
        }

        /// <summary>
        /// Lists the pupils and teachers of the tapped class.
        /// </summary>
        public async Task SelectClass(ISchoolClass schoolClass)
        {
            BaseViewModel.CurrentClassViewModel = new ClassViewModel(10, 10, schoolClass, true);
            await ReloadMembers();
        }

        /// <summary>
        /// Lists the pupils and teachers of the whole school again.
        /// </summary>
        public async Task SelectSchoole()
        {
            BaseViewModel.CurrentClassViewModel = null;
            await ReloadMembers();
        }

        private async Task ReloadMembers()
        {
            if (_childrenView != null)
                await _childrenView.ReloadUsers(Reachability.IsOnline());
            if (_adultsView != null)
                await _adultsView.ReloadUsers(Reachability.IsOnline());
        }

        public void HideKeyboard()
        {
            if (Activity.CurrentFocus != null)
            {
                var inputMethodManager = Activity.GetSystemService(Context.InputMethodService) as InputMethodManager;
                inputMethodManager.HideSoftInputFromWindow(Activity.CurrentFocus.WindowToken, 0);
            }
        }

        /// <summary>
        /// With home access, the chosen user's data is synchronised while the sign-in opens.
        /// </summary>
        public void SyncData(IBelvedexUser user)
        {
            Task.Run(() =>
            {
                BaseViewModel.SyncData(false);
                BaseViewModel.SyncActivities(Reachability, user);
            });
        }

        /// <summary>
        /// An invited adult accepts the invitation with its code; the adults are listed again
        /// afterwards.
        /// </summary>
        public void AcceptUser(IBelvedexUser invitee)
        {
            var vm = new AcceptUserViewModel(1, 1, Reachability, invitee);
            vm.OKClicked += () => Activity.RunOnUiThread(() => _adultsView?.ReloadUsers(true));
            var dlg = AcceptUserView.NewInstance(null, null, vm);

            var ft = FragmentManager.BeginTransaction();
            var prev = FragmentManager.FindFragmentByTag("AcceptUserViewModel");
            if (prev != null)
                ft.Remove(prev);
            ft.AddToBackStack(null);
            dlg.Cancelable = false;
            dlg.Show(ft, "AcceptUserViewModel");
        }
    }
}
