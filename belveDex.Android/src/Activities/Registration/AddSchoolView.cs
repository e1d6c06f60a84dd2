/*
 * Collects a school's name and address and hands the check to AddSchoolViewModel on a background
 * thread. A school that is found is turned into an account through a temporary
 * AccountSelectViewModel and set with BaseViewModel.SetSchoolAccount. The outcome comes back to
 * the UI thread in one of two ways. With no error the app signs in through MainActivity.Self.
 * Otherwise the error label shows either the bad-address text or the registration error text.
 */
using System;
using System.Threading;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using belveDex.Android.UIHelpers;
using Common;
using Common.Enums;
using ViewModel;

namespace belveDex.Android.Activities.Registration
{
    /// <summary>
    /// A school the finder does not know is entered by name and address; once the server
    /// recognises the address the adult joins that school and signs in. Its country is chosen in
    /// CountryChooserView, which opens a new AddSchoolView with it.
    /// </summary>
    [Activity(Label = "AddSchoolView", ScreenOrientation = ScreenOrientation.Sensor, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class AddSchoolView : BaseActivity
    {
        private AddSchoolViewModel _viewModel;
        private EditText _tbxName, _tbxAddress, _tbxCity, _tbxState;
        private TextView _lblError;
        private Button _btnCheckAddress, _btnCountry;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            _viewModel = new AddSchoolViewModel(1920, 1080);

            var root = TitledColumn(_viewModel.StrTitle);

            _tbxName = new EditText(this) { Hint = _viewModel.StrNamePlaceholder };
            root.AddView(_tbxName, LP.MW);
            _tbxAddress = new EditText(this) { Hint = _viewModel.StrAddressPlaceholder };
            root.AddView(_tbxAddress, LP.MW);
            _tbxCity = new EditText(this) { Hint = _viewModel.StrCityPlaceholder };
            root.AddView(_tbxCity, LP.MW);
            _tbxState = new EditText(this) { Hint = _viewModel.StrStatePlaceholder };
            root.AddView(_tbxState, LP.MW);
            _btnCountry = new Button(this) { Text = _viewModel.StrCountry };
            root.AddView(_btnCountry, LP.MW);

            _lblError = new TextView(this) { Visibility = ViewStates.Gone };
            _lblError.SetTextColor(Color.Red);
            root.AddView(_lblError, LP.MW);

            _btnCheckAddress = new Button(this) { Text = _viewModel.StrBtnCheckAddress };
            root.AddView(_btnCheckAddress, LP.MW);

            SetContentView(root);
        }

        protected override void RegisterEvents()
        {
            _btnCheckAddress.Click += BtnCheckAddress_Click;
            _btnCountry.Click += BtnCountry_Click;
        }

        protected override void UnregisterEvents()
        {
            _btnCheckAddress.Click -= BtnCheckAddress_Click;
            _btnCountry.Click -= BtnCountry_Click;
        }

        private void BtnCountry_Click(object sender, EventArgs e)
        {
            // The enViews value names this view as the caller of the country chooser.
            StartFragmentActivity<CountryChooserView>(false, BaseView.enViews.AddSchoolView);
        }

        private void BtnCheckAddress_Click(object sender, EventArgs e)
        {
            // The button stays disabled while the check runs, so a second tap cannot start a
            // parallel registration; every outcome re-enables it.
            HideKeyboard();
            _btnCheckAddress.Enabled = false;
            _lblError.Visibility = ViewStates.Gone;
            // The fields are read here on the UI thread, because the worker thread must not touch
            // views.
            string name = _tbxName.Text.Trim(), address = _tbxAddress.Text.Trim(), city = _tbxCity.Text.Trim(), state = _tbxState.Text.Trim();
            new Thread(() =>
            {
                string error = null;
                try
                {
                    // The country is not typed here; it is the one currently held by
                    // BaseViewModel.CurrentCountry.
                    ISchool school = _viewModel.CheckAddress(name, address, city, state, BaseViewModel.CurrentCountry);
                    // A null school means the address was not recognised, which the user can
                    // correct and retry.
                    if (school == null)
                    {
                        error = _viewModel.StrBadAddress;
                    }
                    else
                    {
                        // This view model is used only to turn the found school into
                        // SelectedAccount through SchoolSelected.
                        var accountViewModel = new AccountSelectViewModel(1920, 1080, 100, 100);
                        accountViewModel.SchoolSelected(school);
                        if (BaseViewModel.SetSchoolAccount(accountViewModel.SelectedAccount) != SetAccountResult.Success)
                            error = _viewModel.StrBadRegistration;
                    }
                }
                catch (Exception ex)
                {
                    BaseViewModel.LogMessage("AddSchoolView ex: " + ex.Message);
                    // Any exception, from the address check or from the registration, is shown as
                    // a registration error rather than a bad address.
                    error = _viewModel.StrBadRegistration;
                }
                RunOnUiThread(() =>
                {
                    _btnCheckAddress.Enabled = true;
                    // Error stays null only when a school was found and its account was set
                    // successfully.
                    if (error == null)
                    {
                        MainActivity.Self.SignIn(this);
                    }
                    else
                    {
                        _lblError.Text = error;
                        _lblError.Visibility = ViewStates.Visible;
                    }
                });
            }).Start();
        }
    }
}
