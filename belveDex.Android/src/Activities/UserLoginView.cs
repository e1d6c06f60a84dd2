/*
 * Shows a password sign-in screen for one chosen user and runs the sign-in on a background thread.
 * OnCreate picks that user (the CurrentUser property, or else the global
 * BaseViewModel.CurrentUser), remembers a previous user for later restoring, and builds the
 * UserSignInViewModel that OnCreateView and the handlers read. RegisterEvents and UnregisterEvents
 * wire the OK, reset and show-password buttons and flip IsLoginViewVisible on whichever parent
 * screen is set. On OK, either a partner login or the view model's SignInAttempt runs off the UI
 * thread. Back on the UI thread, the code restores or replaces the global user, may refresh school
 * progress, and then either logs out or hands the LoginResponse to SignInResult for navigation.
 * The public properties are read in OnCreate and the handlers, so they must be set before the view
 * is created.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Preferences;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Common;
using Common.Enums;
using belveDex.Android.Activities.AccountManagement.Controls;
using belveDex.Android.Activities.Books;
using belveDex.Android.Activities.Registration;
using belveDex.Android.Activities.SignIn;
using belveDex.Android.Extensions;
using belveDex.Android.Helpers;
using Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using ViewModel;

namespace belveDex.Android.Activities
{

    [Activity(Label = "UserLoginView")]
    public class UserLoginView : BaseView
    {
        /// <summary>
        /// User to sign in; when null, OnCreate falls back to the global current user. When set
        /// while the global user is null, the OK handler copies it into the global slot before the
        /// sign-in attempt.
        /// </summary>
        public IBelvedexUser CurrentUser { get; set; }
        /// <summary>
        /// Captured in OnCreate. It is put back as the global user on cancel and on a failed
        /// sign-in, and compared by ID to decide whether this counts as a first sign-in.
        /// </summary>
        public IBelvedexUser PreviousUser { get; set; }
        /// <summary>
        /// When set, a child may be kept as the previous user, cancel does nothing, and without
        /// keep-logged-in a successful or failed attempt can end in a logout.
        /// </summary>
        public bool IsHA { get; set; }
        /// <summary>
        /// Forces the first-sign-in flag passed to SignInResult to true.
        /// </summary>
        public bool IsFirstSigninHA { get; set; }

        private UserSignInViewModel _viewModel;

        private EditText _passwordView;
        private Button _btnCancel;
        private ImageView _btnOk;
        private TextView _btnResetPassword;
        private ImageView _btnShowPassword;
        private ImageView _avatar;

        /// <summary>
        /// Either parent may be null; every place that changes IsLoginViewVisible checks each one
        /// separately.
        /// </summary>
        public UserChooserView _baseView;
        public UserChooserPrivateView _baseActivity;

        public override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            
            // A user counts only with an ID above zero. A child is recorded as previous user only
            // when IsHA is set, so cancelling otherwise leaves a child's session as it is.
            if (BaseViewModel.CurrentUser != null && BaseViewModel.CurrentUser.ID > 0)
            {
                if (BaseViewModel.CurrentUser.UserEnumType != Common.Enums.UserType.Child || IsHA)
                {
                    PreviousUser = BaseViewModel.CurrentUser;
                }
            }

            // For a child whose class has no teachers loaded, the teacher list is reloaded once.
            // If it is still empty, the view model is built while no class is current and the
            // class is put back right after. _viewModel is then non-null, so the fallback below is
            // skipped.
            if (BaseViewModel.CurrentSchool != null)
            {
                IBelvedexUser user = CurrentUser ?? BaseViewModel.CurrentUser;
                if (user.UserEnumType == UserType.Child && BaseViewModel.CurrentClassViewModel != null && BaseViewModel.CurrentClassViewModel.TeachersViewModel != null
                    && BaseViewModel.CurrentClassViewModel.TeachersViewModel.Users.Count == 0)
                {
                    BaseViewModel.CurrentClassViewModel.TeachersViewModel.ReloadUsers(false);
                    if(BaseViewModel.CurrentClassViewModel.TeachersViewModel.Users.Count == 0)
                    {
                        ClassViewModel tmpViewModel = BaseViewModel.CurrentClassViewModel;
                        BaseViewModel.CurrentClassViewModel = null;
                        _viewModel = new UserSignInViewModel(1920, 1080, CurrentUser ?? BaseViewModel.CurrentUser, MainActivity.Self.Reachability);
                        BaseViewModel.CurrentClassViewModel = tmpViewModel;
                    }
                }
            }
            
            // Every other path builds the view model here, with the class left as it is.
            if (_viewModel == null)
            {
                _viewModel = new UserSignInViewModel(1920, 1080, CurrentUser ?? BaseViewModel.CurrentUser, MainActivity.Self.Reachability);
            }
          
        }

        // The chosen user's avatar and name, the password field, OK, cancel and the password
        // reset and show-password buttons.
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View v = base.OnCreateView(inflater, container, savedInstanceState);
            var content = new LinearLayout(Context) { Orientation = Orientation.Vertical };
            _avatar = new ImageView(Context);
            SetAvatar();
            content.AddView(_avatar);
            content.AddView(new TextView(Context) { Text = _viewModel.User.DisplayName });
            _passwordView = new EditText(Context) { Hint = _viewModel.StrPassword };
            _passwordView.HidePassword();
            content.AddView(_passwordView);
            _btnShowPassword = new ImageView(Context);
            _btnShowPassword.SetImageResource(Resource.Drawable.glasses);
            content.AddView(_btnShowPassword);
            _btnOk = new ImageView(Context);
            _btnOk.SetImageResource(Resource.Drawable.ok);
            content.AddView(_btnOk);
            _btnCancel = new Button(Context) { Text = _viewModel.StrCancelText };
            _btnCancel.Click += BtnCancel_Click;
            content.AddView(_btnCancel);
            _btnResetPassword = new TextView(Context) { Text = _viewModel.StrResetPWButton };
            content.AddView(_btnResetPassword);
            Layout.AddView(content);
            return v;
        }

        /// <summary>
        /// A bundled drawable is used only when the avatar ID is above zero, the user is not using
        /// a photo and the avatar is not downloaded. Its name is "avatars_" plus the lower-cased
        /// TitleCircle file name without extension, e.g. "Fox.png" gives "avatars_fox". It is
        /// scaled to a square a sixth of the shorter screen side: 1080x1920 gives 180 px. A
        /// downloaded avatar leaves the image unset, and a user with no avatar ID or with a photo
        /// gets the placeholder.
        /// </summary>
        private void SetAvatar()
        {
            if (_viewModel.User != null && _viewModel.User.AvatarID > 0 && _viewModel.User.IsUsingPhoto == false)
            {
                IAvatar entity = UserViewModel.GetAvatarByID(_viewModel.User.AvatarID);
                if (!entity.IsDownloaded)
                {
                    String noExtentionFileName = System.IO.Path.GetFileNameWithoutExtension(entity.TitleCircle);
                    string resFileName = "avatars_" + noExtentionFileName;
                    try
                    {
                        int resID = Context.Resources.GetIdentifier(resFileName.ToLower(), "drawable", Context.PackageName);
                        int resolution = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 6;
                        Bitmap avatar2 = ImageHelper.BitmapFromResource(Context.Resources, resID, resolution, resolution);
                        _avatar.SetImageBitmap(avatar2);
                    }
                    catch (Exception ex)
                    {
                        // A missing or failing resource is only logged as a warning and the image
                        // stays empty.
                        BaseViewModel.LogMessage("Load User Avatar ex: " + ex.Message, LogVerbosity.WARNING);
                        return;
                    }
                }
            }
            else if (_viewModel.User != null)
            {
                _avatar.SetImageResource(Resource.Drawable.avatar_placeholder);
            }
        }

        /// <summary>
        /// Cancel is wired once in OnCreateView, but these three handlers are added here and
        /// removed in UnregisterEvents. The two lists must match, or a handler would fire twice
        /// after re-registering.
        /// </summary>
        protected override void RegisterEvents()
        {
            _btnOk.Click += BtnOk_Click;
            _btnResetPassword.Click += BtnResetPassword_Click;
            _btnShowPassword.Click += BtnShowPassword_Click;

            if (_baseView != null)
            {
                _baseView.IsLoginViewVisible = true;
            }
            if (_baseActivity != null)
            {
                _baseActivity.IsLoginViewVisible = true;
            }
        }

        protected override void UnregisterEvents()
        {
            _btnOk.Click -= BtnOk_Click;
            _btnResetPassword.Click -= BtnResetPassword_Click;
            _btnShowPassword.Click -= BtnShowPassword_Click;
            if (_baseView != null)
            {
                _baseView.IsLoginViewVisible = false;
            }
            if (_baseActivity != null)
            {
                _baseActivity.IsLoginViewVisible = false;
            }
        }

        /// <summary>
        /// Picks one of three dialogs. A child gets the child dialog with name, the ask-a-mentor
        /// text and avatar ID. A non-child with partner ID 1001 gets an info box whose only button
        /// is the cancel one, labelled with the OK text. Any other user gets the normal reset
        /// dialog with full name and email. Both non-child routes cast User to BelveDexUser.
        /// </summary>
        private void BtnResetPassword_Click(object sender, EventArgs e)
        {
            if (_viewModel.User.UserEnumType == Common.Enums.UserType.Child)
            {
                var tmpIntent = new Intent(Context, typeof(ChildResetPasswordDlg));
                tmpIntent.PutExtra(ChildResetPasswordDlg.PARAM_USERNAME, _viewModel.User.FullName);
                tmpIntent.PutExtra(ChildResetPasswordDlg.PARAM_MESSAGE, _viewModel.StrAskAMentor);
                tmpIntent.PutExtra(ChildResetPasswordDlg.PARAM_USERICON, _viewModel.User.AvatarID);
                tmpIntent.AddFlags(ActivityFlags.NoAnimation);
                StartActivity(tmpIntent);
            }
            else
            {
                if (((BelveDexUser)_viewModel.User).PartnerID > 0 && ((BelveDexUser)_viewModel.User).PartnerID == 1001)
                {
                    Intent tmpIntent = new Intent(this.Context, typeof(ConfirmDlg));
                    tmpIntent.PutExtra(ConfirmDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("regTypeVM_HDResetPassword"));
                    tmpIntent.PutExtra(ConfirmDlg.PARAM_CANCEL, BaseViewModel.LocalizedString("baseVM_OKAlert"));
                    tmpIntent.PutExtra(ConfirmDlg.PARAM_OK_HIDDEN, true);
                    StartActivity(tmpIntent);
                }
                else
                {
                    var tmpIntent = new Intent(Context, typeof(ResetPasswordDlg));
                    tmpIntent.PutExtra(ResetPasswordDlg.PARAM_USERFULLNAME, _viewModel.User.FullName);
                    tmpIntent.PutExtra(ResetPasswordDlg.PARAM_EMAIL, _viewModel.User.Email);
                    tmpIntent.AddFlags(ActivityFlags.NoAnimation);
                    StartActivity(tmpIntent);
                }
            }
        }

        /// <summary>
        /// In IsHA mode cancel does nothing. Otherwise the previous user is restored before going
        /// back, so the screen behind sees that user again.
        /// </summary>
        private void BtnCancel_Click(object sender, EventArgs e)
        {
            if (!IsHA)
            {
                if (PreviousUser != null)
                {
                    BaseViewModel.CurrentUser = PreviousUser;
                }
                Activity.OnBackPressed();
                if (_baseView != null)
                {
                    _baseView.IsLoginViewVisible = false;
                }
                if (_baseActivity != null)
                {
                    _baseActivity.IsLoginViewVisible = false;
                }
            }
        }

        /// <summary>
        /// The window token comes from the focused view, so nothing is done when no view has focus.
        /// </summary>
        private void HideKeyboard()
        {
            if (Activity.CurrentFocus != null)
            {
                InputMethodManager inputMethodManager = Activity.GetSystemService(Context.InputMethodService) as InputMethodManager;
                inputMethodManager.HideSoftInputFromWindow(Activity.CurrentFocus.WindowToken, 0);
            }
        }

        /// <summary>
        /// Children get no loading overlay; every other path hides it again. The password is
        /// trimmed here on the UI thread, before the thread starts, because views must not be read
        /// from the background thread.
        /// </summary>
        private void BtnOk_Click(object sender, EventArgs e)
        {
            HideKeyboard();
            if (_viewModel.User.UserEnumType != Common.Enums.UserType.Child)
            {
                ShowLoadingOverlay();
            }
            string pw = _passwordView.Text.Trim();

            new Thread(() =>
            {
                try
                {
                    LoginResponse result = LoginResponse.Fail;
                    // Partner accounts, apart from partner ID 1001, with a username log in through
                    // FindLibraryViewModel. On success the returned user becomes global, mentor
                    // notifications are reset and the user is saved through UserUpdated and
                    // SetUser. On failure a password-mismatch message is set for the dialog below.
                    // Partner accounts without a username use the normal attempt.
                    if (((BelveDexUser)_viewModel.User).PartnerID > 0 && ((BelveDexUser)_viewModel.User).PartnerID != 1001)
                    {
                        if (!string.IsNullOrEmpty(_viewModel.User.Username))
                        {
                            FindLibraryViewModel flvm = new FindLibraryViewModel();
                            IBelvedexUser user = flvm.PartnerLogin(((BelveDexUser)_viewModel.User).PartnerID, _viewModel.User.Username, pw);
                            if (user != null)
                            {
                                MentorNotificationViewModel.NotificationStatus = MentorNotificationResult.None;
                                BaseViewModel.CurrentUser = user;
                                BaseViewModel.UserUpdated();
                                BaseViewModel.SetUser();
                                result = LoginResponse.OK;
                            }
                            else
                            {
                                _viewModel.StrErrorMessage = BaseViewModel.LocalizedString("acceptUserVM_PWMismatch");
                                result = LoginResponse.Fail;
                            }
                        }
                        else
                        {
                            result = _viewModel.SignInAttempt(pw);
                        }
                    }
                    else
                    {
                        if (CurrentUser != null && BaseViewModel.CurrentUser == null)
                        {
                            BaseViewModel.CurrentUser = CurrentUser;

                        }
                        result = _viewModel.SignInAttempt(pw);
                    }

                    // All result handling touches views and starts activities, so it runs on the
                    // UI thread.
                    Activity.RunOnUiThread(() =>
                    {
                        if (result == LoginResponse.Fail)
                        {
                            // A null sender means the handler was called directly rather than by a
                            // click; the parents' visibility flags are then cleared on failure.
                            if (sender == null)
                            {
                                if (_baseView != null)
                                {
                                    _baseView.IsLoginViewVisible = false;
                                }
                                if (_baseActivity != null)
                                {
                                    _baseActivity.IsLoginViewVisible = false;
                                }
                            }
                            if (PreviousUser != null)
                            {
                                BaseViewModel.CurrentUser = PreviousUser;
                            }
                            // The error dialog shows the view model's StrErrorMessage with only a
                            // confirm button, and only while a context exists and its activity is
                            // not finishing.
                            if (Context != null && !(Context as Activity).IsFinishing)
                            {
                                HideLoadingOverlay();
                                var tmpIntent = new Intent(Context, typeof(ConfirmDlg));
                                tmpIntent.PutExtra(ConfirmDlg.PARAM_QUESTION, _viewModel.StrErrorMessage);
                                tmpIntent.PutExtra(ConfirmDlg.PARAM_CANCEL_HIDDEN, true);
                                StartActivity(tmpIntent);
                            }
                        }
                        else
                        {
                            // Any result other than Fail, including navigation results such as
                            // AccountNotConfirmed, makes the view model's user the global one.
                            BaseViewModel.CurrentUser = _viewModel.User;
                        }

                        // School progress is fetched only for a non-child, non-failed sign-in with
                        // a school set. The stored "download_date" ticks are loaded (defaulting to
                        // the current sync date) and written back first. After GetSchoolProgress
                        // they are overwritten with the updated sync date.
                        if (BaseViewModel.IsSchoolProgressDownloadNeeded && _viewModel.User.UserEnumType != Common.Enums.UserType.Child && result != LoginResponse.Fail && BaseViewModel.CurrentSchool != null)
                        {
                            ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences(Context);
                            long download_date_ticks = prefs.GetLong("download_date", BaseViewModel.SyncDownloadDateTime.Ticks);
                            BaseViewModel.SyncDownloadDateTime = new DateTime(download_date_ticks);

                            var e = prefs.Edit();
                            e.PutLong("download_date", download_date_ticks);
                            e.Apply();

                            BaseViewModel.GetSchoolProgress();

                            e = prefs.Edit();
                            e.PutLong("download_date", BaseViewModel.SyncDownloadDateTime.Ticks);
                            e.Apply();
                        }

                        HideLoadingOverlay();

                        // A first sign-in means a different user from the previous one: previous
                        // ID 5 and new ID 7 give true, the same ID or no previous user give false.
                        // A new child counts only in IsHA mode, and IsFirstSigninHA forces true.
                        bool isFirstSignin = false;
                        if (BaseViewModel.CurrentUser != null)
                        {
                            if (BaseViewModel.CurrentUser.UserEnumType != UserType.Child || IsHA)
                            {
                                if (PreviousUser != null && PreviousUser.ID != BaseViewModel.CurrentUser.ID)
                                {
                                    isFirstSignin = true;
                                }
                            }
                        }

                        if (IsFirstSigninHA)
                        {
                            isFirstSignin = true;
                        }
                        
                        // In IsHA mode without keep-logged-in, a repeat sign-in (or a failure)
                        // logs out and returns to LoginView with ClearTop instead of calling
                        // SignInResult.
                        if (!isFirstSignin && IsHA && !Settings.LoginSettings.IsKeepInLogin)
                        {
                            Settings.Logout2();
                            Intent intent = new Intent(Activity, typeof(LoginView));
                            intent.SetFlags(ActivityFlags.ClearTop);
                            StartActivity(intent);
                        }
                        else
                        {
                            SignInResult(result, isFirstSignin);
                        }
                    });
                }
                catch
                {
                    // Any exception from the attempt or the result handling only hides the
                    // overlay; no message is shown.
                    Activity.RunOnUiThread(() =>
                    {
                        HideLoadingOverlay();
                    });
                }
            }).Start();
        }

        /// <summary>
        /// Toggles between masked and plain text on each tap.
        /// </summary>
        private void BtnShowPassword_Click(object sender, EventArgs e)
        {
            if(_passwordView.IsPasswordVisible())
                _passwordView.HidePassword();
            else
                _passwordView.ShowPassword();
        }

        /// <summary>
        /// On OK the class language is handed to BookChooser before the class view model is
        /// cleared, since it is unreachable afterwards. MainActivity then signs in with the
        /// first-sign-in flag. The other responses open the confirmation, account selection, school
        /// finder or access request screen, the last with "showback" set to "1". Fail and any other
        /// value do nothing here.
        /// </summary>
        public void SignInResult(LoginResponse response, bool isFirstSignin)
        {
            switch (response)
            {
                case LoginResponse.OK:
                    if (BaseViewModel.CurrentClassViewModel != null)
                    {
                        BookChooser.SelectedClassLanguage = BaseViewModel.CurrentClassViewModel.Language;
                    }
                    BaseViewModel.CurrentClassViewModel = null;
                    AccountViewModel.IsShowedDlgAfterCreateStudent = false;
                    MainActivity.Self.SignIn(Activity, isFirstSignin);
                    break;

                case LoginResponse.AccountNotConfirmed:
                    var tmpIntent = new Intent(Activity, typeof(ConfirmationCodeView));
                    StartActivity(tmpIntent);
                    break;

                case LoginResponse.ShowAccountMenu:
                    var accountSelectIntent = new Intent(Activity, typeof(AccountSelectView));
                    StartActivity(accountSelectIntent);
                    break;

                case LoginResponse.ShowSchoolFinder:
                    MainActivity.Self.SignInSchoolFinder();
                    break;

                case LoginResponse.AccessRequest:
                    
                    Dictionary<string, string> parameters = new Dictionary<string, string>();
                    parameters.Add("showback", "1");
                    this.StartFragmentActivity<AccessRequestView>(parameters);

                    break;
                default:
                    break;
            }
        }
    }
}
