/*
 * Shows the gender step of registration. It inflates a layout with male and female radio buttons
 * and a next button, checks the gender already stored on the shared current user, and draws a
 * white rounded border behind the checked choice. Clicking a radio button writes GenderID straight
 * to that shared user (1 for male, 0 for female) and moves the border. Next asks the view model to
 * validate, then either opens the e-mail step or shows an alert. The view model must be created in
 * OnCreate before OnCreateView reads its strings, and RegisterEvents needs the controls that
 * OnCreateView assigns.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using ViewModel;
using Color = Android.Graphics.Color;
using Typeface = Android.Graphics.Typeface;
using AlertDialog = Android.App.AlertDialog;
using DialogInterface = Android.Content.IDialogInterface;
using Android.App;
using Android.Graphics.Drawables;

namespace belveDex.Android.Activities.Registration
{
    class RegistrationGenderView : BaseView
    {
        /// <summary>
        /// Created in OnCreate. It supplies the label and button texts and the validation that Next
        /// uses.
        /// </summary>
        RegistrationGenderViewModel _viewModel;

        private Button _btnNext;

        private RadioButton _rMale;
        private RadioButton _rFemale;

        private GradientDrawable _radioButtonGradient;
        /// <summary>
        /// Built once on first use and then reused, so both radio buttons share one drawable with a
        /// transparent fill, 5-unit corners and a 2-pixel white stroke. Only the checked button
        /// holds it at any time.
        /// </summary>
        private GradientDrawable RadioButtonGradient
        {
            get
            {
                if(_radioButtonGradient == null)
                {
                    _radioButtonGradient = new GradientDrawable();
                    _radioButtonGradient.SetColor(Color.ParseColor("#00000000"));
                    _radioButtonGradient.SetCornerRadius(5f);
                    _radioButtonGradient.SetStroke(2, Color.ParseColor("#FFFFFFFF"));
                }
                return _radioButtonGradient;
            }
        }

        public override void OnCreate(global::Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            _viewModel = new RegistrationGenderViewModel(1920d, 1080d);
        }

        public override global::Android.Views.View OnCreateView(global::Android.Views.LayoutInflater inflater, global::Android.Views.ViewGroup container, global::Android.OS.Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            // Inflated without a parent and attached to Layout at the end. The method returns the
            // base view, not this one.
            var genderView = (LinearLayout)inflater.Inflate(Resource.Layout.registration_gender, null, false);

            var lstColor = Colors.RegistrationLightBGColor;
            var darkColor = Colors.RegistrationDarkBGColor;

            Layout.Background = BaseView.Gradient(lstColor, darkColor);

            var lblPlease = (TextView)genderView.FindViewById(Resource.Id.lblPlease);

            lblPlease.Text = _viewModel.StrLblDescription;
            lblPlease.SetTextColor(Color.White);
            lblPlease.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);

            //Buttons
            _btnNext = (Button)genderView.FindViewById(Resource.Id.btnNext);
            _btnNext.SetTextColor(Color.White);
            _btnNext.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);

            _btnNext.Text = _viewModel.StrBtnNext;

            var signGroup = (RadioGroup)genderView.FindViewById(Resource.Id.genderGroup);

            _rMale = (RadioButton)genderView.FindViewById(Resource.Id.rMale);
            _rFemale = (RadioButton)genderView.FindViewById(Resource.Id.rFemale);

            // Restores the earlier choice: GenderID 1 checks male and 0 checks female. Any other
            // value, such as 2, leaves both buttons unchecked and without a border.
            if (BaseViewModel.CurrentUserViewModel.User.GenderID == 1)
                _rMale.Checked = true;
            if(BaseViewModel.CurrentUserViewModel.User.GenderID == 0)
                _rFemale.Checked = true;

            if (_rMale.Checked)
                _rMale.Background = RadioButtonGradient;
            if (_rFemale.Checked)
                _rFemale.Background = RadioButtonGradient;

            Layout.AddView(genderView);

            return view;
        }

        protected override void RegisterEvents()
        {
            _btnNext.Click += BtnNext_Click;

            _rMale.Click += RMale_Click;
            _rFemale.Click += RFemale_Click;
        }

        /// <summary>
        /// Removes exactly the handlers that RegisterEvents adds, so keep both lists in step.
        /// </summary>
        protected override void UnregisterEvents()
        {
            _btnNext.Click -= BtnNext_Click;

            _rMale.Click -= RMale_Click;
            _rFemale.Click -= RFemale_Click;
        }

        void RFemale_Click(object sender, System.EventArgs e)
        {
            var rb = sender as RadioButton;
            rb.Background = this.RadioButtonGradient;
            // Clears the other button's border so only the chosen one is outlined.
            _rMale.SetBackgroundColor(global::Android.Graphics.Color.Transparent);
            BaseViewModel.CurrentUserViewModel.User.GenderID = 0;
        }

        void RMale_Click(object sender, System.EventArgs e)
        {
            var rb = sender as RadioButton;
            rb.Background = this.RadioButtonGradient;
            _rFemale.SetBackgroundColor(global::Android.Graphics.Color.Transparent);
            BaseViewModel.CurrentUserViewModel.User.GenderID = 1;
        }

        void BtnNext_Click(object sender, System.EventArgs e)
        {
            ShowLoadingOverlay();

            string res = "";
            res = _viewModel.ValidateGenderRegister();

            // Handles the result through the UI thread and hides the overlay before either
            // outcome.
            Activity.RunOnUiThread(() =>
            {
                HideLoadingOverlay();

                // ValidateGenderRegister returns "0" when the choice is valid, and registration goes
                // on to the e-mail step; any other string is the message shown as the alert title.
                if(res != "0")
                {
                    // Skips the alert when the activity is gone or finishing, since a dialog needs
                    // a live activity window.
                    if (Activity != null && !Activity.IsFinishing)
                    {
                        var alert = new AlertDialog.Builder(Activity).Create();
                        
                        // The empty handler leaves the OK button to simply close the dialog.
                        alert.SetButton("OK", (s, a) => { });
                        alert.SetTitle(res);
                        alert.Show();
                    }
                }
                else
                    StartActivity(new Intent(Activity, typeof(RegistrationEmailView)));
            });
        }

        void BtnGenderOnClick(object sender, System.EventArgs e)
        {
            // Toggles gender on the shared user view model, then shows the view model's gender
            // label on the clicked button.
            BaseViewModel.CurrentUserViewModel.SwitchGender();
            var button = (Button)sender;
            
            button.Text = _viewModel.StrLblGender;
        }

        /// <summary>
        /// Implements the radio group callback with an empty body, so a checked change reported
        /// through it does nothing.
        /// </summary>
        public class OnCheckedChangeListener : Java.Lang.Object, RadioGroup.IOnCheckedChangeListener
        {
            public void OnCheckedChanged(RadioGroup group, int checkedId) { }
        }
    }
}
