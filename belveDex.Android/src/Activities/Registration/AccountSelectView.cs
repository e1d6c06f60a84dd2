/*
 * Builds the account list screen, loads the adult's accounts on a background thread and then fills
 * the list on the UI thread. Each account button and the private button lead to Confirm. Confirm
 * first stores the choice in the one AccountSelectViewModel this activity owns, and then opens the
 * SchoolConfirmView dialog on that same view model. The dialog reports back through the
 * IAccountsViewController methods. These may be called off the UI thread, so each one marshals
 * through RunOnUiThread before touching a view. A success passes control to
 * MainActivity.Self.SignIn; a failure opens ConfirmDlg with its cancel button hidden.
 */
using System;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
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
    /// An adult with several accounts picks the one to sign in with: one of its schools, or the
    /// private account. The choice is confirmed in SchoolConfirmView; an adult whose school is
    /// not listed goes to the school finder.
    /// </summary>
    [Activity(Label = "AccountSelectView", ScreenOrientation = ScreenOrientation.Sensor)]
    public class AccountSelectView : BaseActivity, IAccountsViewController
    {
        /// <summary>
        /// Created in OnCreate and shared with the SchoolConfirmView dialog, which sees
        /// SelectedAccount through it.
        /// </summary>
        private AccountSelectViewModel _viewModel;
        private LinearLayout _llAccounts;
        private Button _btnPrivate;
        private Button _btnSchoolFinder;
        private ProgressBar _progress;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            _viewModel = new AccountSelectViewModel(1920, 1080, 100, 100);

            var root = TitledColumn(_viewModel.StrTitle);
            var prompt = new TextView(this) { Text = _viewModel.StrPrompt };
            prompt.SetTextColor(Color.White);
            root.AddView(prompt, LP.MW);

            // Shown while the accounts load; ShowAccounts hides it and Working toggles it later.
            _progress = new ProgressBar(this, null) { Indeterminate = true };
            root.AddView(_progress, LP.WW);

            var scroll = new ScrollView(this);
            _llAccounts = new LinearLayout(this) { Orientation = Orientation.Vertical };
            scroll.AddView(_llAccounts, LP.MW);
            // Weight 1 lets the account list take the space left over, so the buttons below stay
            // on screen.
            root.AddView(scroll, new LinearLayout.LayoutParams(LP.MW) { Weight = 1 });

            // Stays hidden until ShowAccounts learns from the view model whether a private account
            // exists.
            _btnPrivate = new Button(this) { Text = _viewModel.StrPrivateButton, Visibility = ViewStates.Gone };
            root.AddView(_btnPrivate, LP.MW);
            var finderPrompt = new TextView(this) { Text = _viewModel.StrSchoolFinderPrompt };
            finderPrompt.SetTextColor(Color.White);
            root.AddView(finderPrompt, LP.MW);
            _btnSchoolFinder = new Button(this) { Text = _viewModel.StrSchoolFinder };
            root.AddView(_btnSchoolFinder, LP.MW);

            SetContentView(root);

            // Loading runs off the UI thread. A failure is only logged, and ShowAccounts still
            // runs, so the spinner always goes away and the list shows whatever Accounts holds.
            new Thread(() =>
            {
                try
                {
                    _viewModel.ReloadAccounts();
                }
                catch (Exception ex)
                {
                    BaseViewModel.LogMessage("AccountSelectView ex: " + ex.Message);
                }
                RunOnUiThread(ShowAccounts);
            }).Start();
        }

        private void ShowAccounts()
        {
            _progress.Visibility = ViewStates.Gone;
            // Clears earlier buttons so that a second call does not duplicate the list.
            _llAccounts.RemoveAllViews();
            foreach (ISchoolUser account in _viewModel.Accounts)
            {
                var btn = new Button(this) { Text = account.SchoolName };
                // The foreach variable is fresh on each pass, so each button confirms its own
                // account.
                btn.Click += (s, e) => Confirm(account);
                _llAccounts.AddView(btn, LP.MW);
            }
            _btnPrivate.Visibility = _viewModel.IsPrivateAccountDisplayed ? ViewStates.Visible : ViewStates.Gone;
        }

        protected override void RegisterEvents()
        {
            _btnPrivate.Click += BtnPrivate_Click;
            _btnSchoolFinder.Click += BtnSchoolFinder_Click;
        }

        protected override void UnregisterEvents()
        {
            _btnPrivate.Click -= BtnPrivate_Click;
            _btnSchoolFinder.Click -= BtnSchoolFinder_Click;
        }

        private void BtnPrivate_Click(object sender, EventArgs e)
        {
            // Null stands for the private account, as Confirm expects.
            Confirm(null);
        }

        private void BtnSchoolFinder_Click(object sender, EventArgs e)
        {
            MainActivity.Self.SignInSchoolFinder();
        }

        /// <summary>
        /// A null account is the private one.
        /// </summary>
        private void Confirm(ISchoolUser account)
        {
            // Must be set before the dialog is created, because the dialog reads the choice from
            // this shared view model.
            _viewModel.SelectedAccount = account;
            var dlg = SchoolConfirmView.NewInstance(null, this, _viewModel, null);
            var ft = FragmentManager.BeginTransaction();
            // Any dialog still open under the same tag is removed first, so only one confirmation
            // is ever showing.
            var prev = FragmentManager.FindFragmentByTag("SchoolConfirmView");
            if (prev != null)
                ft.Remove(prev);
            ft.AddToBackStack(null);
            dlg.Show(ft, "SchoolConfirmView");
        }

        public void Working(bool isWorking)
        {
            // May be called from a worker thread, so the change is posted to the UI thread.
            RunOnUiThread(() => _progress.Visibility = isWorking ? ViewStates.Visible : ViewStates.Gone);
        }

        /// <summary>
        /// Called from SchoolConfirmView's worker thread.
        /// </summary>
        public void SetAccountResult(SetAccountResult result)
        {
            RunOnUiThread(() =>
            {
                _progress.Visibility = ViewStates.Gone;
                if (result == Common.Enums.SetAccountResult.Success)
                {
                    MainActivity.Self.SignIn(this);
                }
                else
                {
                    var intent = new Intent(this, typeof(ConfirmDlg));
                    // The localized error text becomes the dialog's question; hiding cancel leaves
                    // a single acknowledgement button.
                    intent.PutExtra(ConfirmDlg.PARAM_QUESTION, LocalizedString("confirmVM_error"));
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
                MainActivity.Self.SignIn(this);
        }
    }
}
