/*
 * Shows a dialog for confirming a private school account. The user either types a six-character
 * code, which is checked as soon as the sixth character arrives, or taps OK, which sets the
 * selected account on a background thread. Either way the outcome goes back to the
 * IAccountsViewController. Around a code check, the shared BaseViewModel.CurrentSchool and
 * CurrentUser are saved and put back if the check fails.
 */
using System;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;
using Android.OS;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Widget;
using Common;
using Common.Enums;
using belveDex.Android.UIHelpers;
using ViewModel;
using Android.Content.PM;
using Android.Runtime;

namespace belveDex.Android.Activities.Registration.Controls
{
    class SchoolConfirmView : DialogFragment
    {
        Dp dp;
        ISchool school;
        AccountSelectViewModel _viewModel;
        IAccountsViewController _con;
        EditText _tbxCode;
        TextView _lblError;
        /// <summary>
        /// Passes nulls, so the view model falls back to a new default one and there is no
        /// controller.
        /// </summary>
        public SchoolConfirmView() : this(null, null, null)
        {
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // A dialog recreated by the system has no controller to report to, so it is closed.
            if (_con == null)
                DismissAllowingStateLoss();
        }

        /// <summary>
        /// With a null view model, a new AccountSelectViewModel is built from fixed arguments, so
        /// the strings and flags read in OnCreateView always have a source.
        /// </summary>
        public SchoolConfirmView(IAccountsViewController con, AccountSelectViewModel vm, ISchool school)
        {
            _con = con;
            this.school = school;
            if (vm == null)
            {
                _viewModel = new AccountSelectViewModel(1920d, 1080d, 100d, 100d);
            }
            else
            {
                _viewModel = vm;
            }
        }

        public static SchoolConfirmView NewInstance(Bundle bundle, IAccountsViewController con, AccountSelectViewModel vm, ISchool school)
        {
            SchoolConfirmView fragment = new SchoolConfirmView(con, vm, school);

            fragment.Arguments = bundle;

            return fragment;
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            var view = inflater.Inflate(Resource.Layout.school_confirm_page, container, false);
            dp = new Dp(Context, 1.0f);
            var layGD = new GradientDrawable();
            layGD.SetColor((int)Color.White);
            layGD.SetCornerRadius(30 * dp);
            view.Background = layGD;
            Dialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
            var text1 = view.FindViewById<TextView>(Resource.Id.text1);
            text1.Text = _viewModel.StrConfirmPrivatePrompt;
            text1.Typeface = Typeface.CreateFromAsset(this.Activity.Assets, Settings.InstructionsFont);
            var btnCancel = view.FindViewById<Button>(Resource.Id.btnCancel);
            btnCancel.Text = _viewModel.StrCancel;
            btnCancel.Typeface = Typeface.CreateFromAsset(this.Activity.Assets, Settings.InstructionsFont);
            btnCancel.SetTextColor(Color.White);
            var space = view.FindViewById<Space>(Resource.Id.spcSpacer);
            var btnOk = view.FindViewById<Button>(Resource.Id.btnOk);
            btnOk.Text = _viewModel.StrOK;
            btnOk.Typeface = Typeface.CreateFromAsset(this.Activity.Assets, Settings.InstructionsFont);
            // When OKHidden is set, both the OK button and the spacer beside it are removed from
            // the layout.
            btnOk.Visibility = _viewModel.OKHidden ? ViewStates.Gone : ViewStates.Visible;
            btnOk.SetTextColor(Color.White);
            space.Visibility = _viewModel.OKHidden ? ViewStates.Gone : ViewStates.Visible;
            _tbxCode = (EditText)view.FindViewById(Resource.Id.tbxCode);
            _tbxCode.SetAllCaps(true);
            // Input is capped at six characters and forced to upper case, which matches the
            // six-character check in the text handler.
            _tbxCode.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(6), new InputFilterAllCaps() });
            // Accounts with status -1, the invited state, get an invitation-code hint instead of
            // the pass-code hint.
            if (_viewModel.SelectedAccount != null && _viewModel.SelectedAccount.Status == -1)
                _tbxCode.Hint = BaseViewModel.LocalizedString("accountSelectVM_InvitationCode");
            else
                _tbxCode.Hint = _viewModel.StrPassCode;
            _tbxCode.Typeface = Typeface.CreateFromAsset(this.Activity.Assets, Settings.InstructionsFont);

            // The field is cleared before the handler is attached, so this assignment does not
            // trigger a check.
            _tbxCode.Text = "";
            _tbxCode.TextChanged += TbxCode_TextChanged;
            _tbxCode.InputType = InputTypes.TextFlagCapCharacters | InputTypes.ClassText;
            _tbxCode.Visibility = _viewModel.PassCodeHidden ? ViewStates.Gone : ViewStates.Visible;
            _lblError = (TextView)view.FindViewById(Resource.Id.lblError);
            _lblError.Visibility = ViewStates.Gone;
            _lblError.Text = _viewModel.StrLblIncorrect;
            _lblError.Typeface = Typeface.CreateFromAsset(this.Activity.Assets, Settings.InstructionsFont);
            _lblError.SetTextColor(Color.Red);

            btnCancel.Click += (s, e) =>
            {
                Dismiss();
            };
            btnOk.Click += (s, e) =>
            {
                // Disabling the button on the first tap keeps a quick second tap from starting
                // another request.
                if (btnOk.Enabled)
                {
                    btnOk.Enabled = false;
                    // The account is read before Dismiss. SetSchoolAccount then runs off the UI
                    // thread with empty strings for its last two arguments, and its result goes to
                    // SetAccountResult on that same thread.
                    var user = _viewModel.SelectedAccount;
                    Dismiss();
                    _con.Working(true);
                    new Thread(() =>
                    {

                        var result = BaseViewModel.SetSchoolAccount(user, "", "");
                        _con.SetAccountResult(result);
                    }).Start();
                }
            };

            return view;
        }

        void TbxCode_TextChanged(object sender, TextChangedEventArgs e)
        {
            var tbx = sender as EditText;
            _lblError.Visibility = ViewStates.Gone;
            // Any edit hides the error. The check runs only when the text is exactly six
            // characters long.
            if (tbx != null && tbx.Text.Length == 6)
            {

                var code = tbx.Text.ToUpper().Trim();
                this.Activity.RunOnUiThread(() =>
                {
                    // Saves the shared school and user so that anything CheckCode changed in them
                    // is undone when the code is rejected.
                    var tmpSch = BaseViewModel.CurrentSchool;
                    var tmpUser = BaseViewModel.CurrentUser;
                    var res = false;
                    try
                    {
                        res = _viewModel.CheckCode(code);
                    }
                    catch
                    {
                        res = false;
                    }
                    if (!res)
                    {
                        BaseViewModel.CurrentSchool = tmpSch;
                        BaseViewModel.CurrentUser = tmpUser;
                    }
                    _lblError.Visibility = res ? ViewStates.Gone : ViewStates.Visible;

                    if (res)
                    {
                        Dismiss();
                    }
                    // The controller hears about every check, accepted or not. On success the
                    // dialog has already been dismissed.
                    _con.CodeChecked(res);
                });

            }
        }

    }
}
