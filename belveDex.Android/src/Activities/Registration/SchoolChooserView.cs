/*
 * A fragment, unlike the other registration screens, so it builds its own titled column and
 * reaches the activity through Activity. Searching uses a static event: RegisterEvents subscribes
 * to FindSchoolViewModel.Searched and then searches for the current text, so the list is refilled
 * each time the view registers. Each keystroke starts a new search. Results arrive on the search
 * thread and are posted to the UI thread as school buttons. Tapping a school builds a fresh
 * AccountSelectViewModel and opens SchoolConfirmView. The dialog reports back through the
 * IAccountsViewController methods, which show and hide the loading overlay and sign in on success.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using belveDex.Android.Activities.AccountManagement.Controls;
using belveDex.Android.Activities.Registration.Controls;
using belveDex.Android.UIHelpers;
using Common;
using Common.Enums;
using ViewModel;

namespace belveDex.Android.Activities.Registration
{
    /// <summary>
    /// The school finder: an adult without a school searches the schools of the country and picks
    /// its own, which SchoolConfirmView confirms; a school that is not found can be added. The
    /// country is chosen in CountryChooserView, which opens a new finder for it.
    /// </summary>
    public class SchoolChooserView : BaseView, IAccountsViewController
    {
        private FindSchoolViewModel _viewModel;
        private EditText _tbxSearch;
        private LinearLayout _llSchools;
        private Button _btnAddSchool, _btnCountry;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Sized from this view's own ScreenWidth and ScreenHeight, where the activities pass
            // fixed numbers.
            _viewModel = new FindSchoolViewModel(ScreenWidth, ScreenHeight);

            var root = new LinearLayout(Context) { Orientation = Orientation.Vertical, Background = Gradient(null, null) };
            // The padding is scaled by lu, so it follows the same unit as the rest of the view.
            root.SetPadding((int)(40 * lu), (int)(20 * lu), (int)(40 * lu), (int)(20 * lu));

            var title = new TextView(Context) { Text = _viewModel.StrTitle, Gravity = GravityFlags.Center };
            title.SetTextColor(global::Android.Graphics.Color.White);
            title.SetTextSize(global::Android.Util.ComplexUnitType.Sp, 24);
            root.AddView(title, LP.MW);

            _btnCountry = new Button(Context) { Text = _viewModel.StrBtnCountry };
            root.AddView(_btnCountry, LP.MW);
            _tbxSearch = new EditText(Context) { Hint = _viewModel.StrSearchBarPH, InputType = InputTypes.ClassText };
            root.AddView(_tbxSearch, LP.MW);

            var scroll = new ScrollView(Context);
            _llSchools = new LinearLayout(Context) { Orientation = Orientation.Vertical };
            scroll.AddView(_llSchools, LP.MW);
            root.AddView(scroll, new LinearLayout.LayoutParams(LP.MW) { Weight = 1 });

            var cantFind = new TextView(Context) { Text = _viewModel.StrLblCannotFindSchool };
            cantFind.SetTextColor(global::Android.Graphics.Color.White);
            root.AddView(cantFind, LP.MW);
            _btnAddSchool = new Button(Context) { Text = _viewModel.StrBtnAddSchool };
            root.AddView(_btnAddSchool, LP.MW);

            // The column is added to the base view's Layout rather than set as the content view.
            Layout.AddView(root, LP.MM);
        }

        protected override void RegisterEvents()
        {
            // Searched is static, so the subscription outlives this instance unless
            // UnregisterEvents removes it.
            FindSchoolViewModel.Searched += FindSchoolViewModel_Searched;
            _tbxSearch.TextChanged += TbxSearch_TextChanged;
            _btnAddSchool.Click += BtnAddSchool_Click;
            _btnCountry.Click += BtnCountry_Click;
            // Refreshes the list for the current text whenever the view re-registers, for example
            // on returning from another screen.
            FindSchoolViewModel.Search(_tbxSearch.Text);
        }

        protected override void UnregisterEvents()
        {
            FindSchoolViewModel.Searched -= FindSchoolViewModel_Searched;
            _tbxSearch.TextChanged -= TbxSearch_TextChanged;
            _btnAddSchool.Click -= BtnAddSchool_Click;
            _btnCountry.Click -= BtnCountry_Click;
        }

        private void BtnCountry_Click(object sender, EventArgs e)
        {
            StartFragmentActivity<CountryChooserView>(false, enViews.SchoolChooserView);
        }

        private void TbxSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Every text change starts a search; stale and fresh results both come back through
            // Searched.
            FindSchoolViewModel.Search(_tbxSearch.Text);
        }

        private void BtnAddSchool_Click(object sender, EventArgs e)
        {
            StartActivity(new Intent(Activity, typeof(AddSchoolView)));
        }

        /// <summary>
        /// Raised on the search thread; null results mean nothing new.
        /// </summary>
        private void FindSchoolViewModel_Searched(List<ISchool> results, string prefix)
        {
            // Null results leave the list unchanged. A missing Activity means the fragment is
            // detached, so there is no UI thread to post to.
            if (results == null || Activity == null)
                return;
            Activity.RunOnUiThread(() =>
            {
                // The list is rebuilt in full from each result set.
                _llSchools.RemoveAllViews();
                foreach (ISchool school in results)
                {
                    var btn = new Button(Context) { Text = school.SchoolName + ", " + school.FormattedAddress };
                    // The foreach variable is fresh on each pass, so each button confirms its own
                    // school.
                    btn.Click += (s, e) => Confirm(school);
                    _llSchools.AddView(btn, LP.MW);
                }
            });
        }

        private void Confirm(ISchool school)
        {
            // A new view model per tap. SchoolSelected fills its SelectedAccount before the dialog
            // uses it.
            var accountViewModel = new AccountSelectViewModel(1920, 1080, 100, 100);
            accountViewModel.SchoolSelected(school);
            var dlg = SchoolConfirmView.NewInstance(null, this, accountViewModel, school);
            var ft = FragmentManager.BeginTransaction();
            // Any dialog still open under the same tag is removed, so only one confirmation is
            // ever showing.
            var prev = FragmentManager.FindFragmentByTag("SchoolConfirmView");
            if (prev != null)
                ft.Remove(prev);
            ft.AddToBackStack(null);
            dlg.Show(ft, "SchoolConfirmView");
        }

        public void Working(bool isWorking)
        {
            // May be called from a worker thread, so the overlay change is posted to the UI
            // thread.
            Activity.RunOnUiThread(() =>
            {
                if (isWorking)
                    ShowLoadingOverlay();
                else
                    HideLoadingOverlay();
            });
        }

        /// <summary>
        /// Called from SchoolConfirmView's worker thread.
        /// </summary>
        public void SetAccountResult(SetAccountResult result)
        {
            Activity.RunOnUiThread(() =>
            {
                HideLoadingOverlay();
                if (result == Common.Enums.SetAccountResult.Success)
                {
                    MainActivity.Self.SignIn(Activity);
                }
                else
                {
                    var intent = new Intent(Activity, typeof(ConfirmDlg));
                    // Failure uses the finder's own validation error text, with only an
                    // acknowledgement button.
                    intent.PutExtra(ConfirmDlg.PARAM_QUESTION, _viewModel.StrUserValidationError);
                    intent.PutExtra(ConfirmDlg.PARAM_CANCEL_HIDDEN, true);
                    StartActivity(intent);
                }
            });
        }

        /// <summary>
        /// A wrong code does nothing here; only a correct one signs in.
        /// </summary>
        public void CodeChecked(bool isCorrect)
        {
            if (isCorrect)
                MainActivity.Self.SignIn(Activity);
        }
    }
}
