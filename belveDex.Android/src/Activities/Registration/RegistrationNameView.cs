/*
 * Gathers the country, first name and last name of a registering adult. The title follows the user
 * type already held on BaseViewModel.CurrentUser. The country button's text is refreshed in
 * OnResume, so it reflects a choice made in CountryChooserView. Next validates the names
 * synchronously on the UI thread and opens RegistrationGenderView only when the validator returns
 * "0".
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using belveDex.Android.UIHelpers;
using Common.Enums;
using ViewModel;

namespace belveDex.Android.Activities.Registration
{
    /// <summary>
    /// The names step of registration: the country (chosen in CountryChooserView), the first and
    /// the last name; Next goes on to the salutation (RegistrationGenderView).
    /// </summary>
    [Activity(Label = "RegistrationNameView", ScreenOrientation = ScreenOrientation.Sensor, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class RegistrationNameView : BaseActivity
    {
        private RegistrationNamesViewModel _viewModel;
        private Button _btnCountry, _btnNext;
        private EditText _tbxFirstname, _tbxLastname;
        private TextView _lblError;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            _viewModel = new RegistrationNamesViewModel(1920, 1080);

            // Teachers get the school registration title, and every other user type gets the
            // family title.
            var root = TitledColumn(BaseViewModel.CurrentUser.UserEnumType == UserType.Teacher ? _viewModel.StrSchoolRegTitle : _viewModel.StrFamilyRegTitle);
            // Left without text here; OnResume, which always follows OnCreate, fills it in.
            _btnCountry = new Button(this);
            root.AddView(_btnCountry, LP.MW);
            _tbxFirstname = new EditText(this) { Hint = _viewModel.StrFirstnamePlaceholder };
            root.AddView(_tbxFirstname, LP.MW);
            _tbxLastname = new EditText(this) { Hint = _viewModel.StrLastnamePlaceholder };
            root.AddView(_tbxLastname, LP.MW);
            _lblError = new TextView(this) { Visibility = ViewStates.Gone };
            _lblError.SetTextColor(Color.Red);
            root.AddView(_lblError, LP.MW);
            _btnNext = new Button(this) { Text = _viewModel.StrBtnNext };
            root.AddView(_btnNext, LP.MW);

            SetContentView(root);
        }

        protected override void OnResume()
        {
            base.OnResume();
            // The country may have been chosen in CountryChooserView meanwhile.
            _btnCountry.Text = _viewModel.StrBtnCountry;
        }

        protected override void RegisterEvents()
        {
            _btnCountry.Click += BtnCountry_Click;
            _btnNext.Click += BtnNext_Click;
        }

        protected override void UnregisterEvents()
        {
            _btnCountry.Click -= BtnCountry_Click;
            _btnNext.Click -= BtnNext_Click;
        }

        private void BtnCountry_Click(object sender, EventArgs e)
        {
            // The enViews value names this view as the caller of the country chooser.
            StartFragmentActivity<CountryChooserView>(false, BaseView.enViews.RegistrationNameView);
        }

        private void BtnNext_Click(object sender, EventArgs e)
        {
            HideKeyboard();
            // ValidateNameRegister returns "0" when the names are accepted, or the message to
            // display otherwise.
            var result = _viewModel.ValidateNameRegister(_tbxFirstname.Text.Trim(), _tbxLastname.Text.Trim());
            if (result == "0")
            {
                // Hides any error left over from an earlier attempt before moving on.
                _lblError.Visibility = ViewStates.Gone;
                StartFragmentActivity<RegistrationGenderView>();
            }
            else
            {
                _lblError.Text = result;
                _lblError.Visibility = ViewStates.Visible;
            }
        }
    }
}
