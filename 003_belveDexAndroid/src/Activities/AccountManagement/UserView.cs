#region

using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using belveDex.Android.UIHelpers;
using belveDex.Android.Activities.AccountManagement.Controls;
using belveDex.Android.Activities.Books;
using belveDex.Android.Activities.Subscriptions;
using Common;
using Common.Enums;
using Model;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Android.Graphics.Drawables;

using Android.Graphics.Drawables.Shapes;
using belveDex.Android.Helpers;
using ViewModel;


#endregion
namespace belveDex.Android.Activities.AccountManagement
{
    [Activity(Label = "UserView")]
    public partial class UserView : BaseView
    {
        private bool _showLanguages;
        public static IUserViewModel _viewModel;
        private global::Android.Widget.RelativeLayout LoadingOverlay;
        private LinearLayout _lLeft, _lRight;
        private EditText _tbxFirstname, _tbxLastname;
        private Button _btnGender, _btnPassword, _btnInstructionLang, _btnYearOfBirth,_btnClass, _btnProgress;
        private Button _btnSave;
        private TextView _tvComboP;
        private Button _btnTargetLangG,_btnTargetLangE,_btnTargetLangS,_btnTargetLangU;
        private List<View> _btns;
        private Switch _switchAdmin;
        private ImageView _btnBack; 
        private ReportViewModel _reportViewModel;
        private ImageView _avatar;

        private RecordsView _rv;
        private WritingsView _wv;

        private string _Firstname;
        private string _Lastname;
  
        private bool _byLevelActive;
        private bool _byLevelActiveW;

        private int CurrentAvatarId { get; set; }
        private bool _onceInited = false;

        private bool _NamenChanged = false;
        private bool _unchechedAllLanguages = false;

        private Language _lng;
        public static bool _neededRefreshData;

        private LinearLayout _ll; 
        private TextView _tvCount;
        private ImageView _imgCheck;
        private ImageView _imgPlus;
        private ImageView _imgMinus;

        private int _level;

        bool _isExternalDlgShow = false;
        public bool _isBackInProcess = false;
        private ImageView _imView, _imLis, _imRec, _imViewLUp, _imViewT;

        private long lastClickTime;

        private static List<IUserLanguage> _lstPrevLangs;

        int _fontSizeBig;

        public static AccountManagementViewClass _bv;
        public static AccountManagementView _bvSingle;
        public static AccountManagementPrivateView _bvSingleF;
        public static BookChooser _bvBCH;

        public SubChooserView _scv;

        public static int _currentTab = -1;

        /// <summary>
        /// Static entry point that must run before the view is shown: it clears every static screen
        /// reference, the saved language list and the tab index, so nothing carries over from an
        /// earlier user, then builds a fresh view model.
        /// </summary>
        public static void SetUserView(UserType userType, IBelvedexUser user = null)
        {
            _bv = null;
            _bvSingle = null;
            _bvSingleF = null;
            _lstPrevLangs = null;
            _viewModel = null;
            _bvBCH = null;
            _currentTab = -1;
            _neededRefreshData = false;
            _userType = userType;

            if (userType == UserType.Child)
            {
                // A child profile gets a ChildViewModel. Any other UserType, not just adult, falls
                // through to AdultViewModel.
                _viewModel = new ChildViewModel(10, 10, user, true);
            }
            else
            {
                _viewModel = new AdultViewModel(10, 10, user);
            }
            // Only a user with a positive ID is saved. A new or unsaved user (ID 0) leaves
            // _lstPrevLangs null, so code that reads it has to handle null.
            if (_viewModel.User.ID > 0)
            {
                // Keeps the languages as they were when the screen opened, so later changes can be
                // compared against them.
                _lstPrevLangs = _viewModel.User.GetLanguages();
            }
        }

        private static UserType _userType;



        public override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Base text size is the shorter screen side divided by 35. For example, 1080x2340
            // pixels gives 1080 / 35 = 30.
            _fontSizeBig = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 35;
        } 

        /// <summary>
        /// Builds the screen: on the left the back button, the avatar and the user's settings; on
        /// the right the panel that the chosen setting fills through its Set…Layout method.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var v = base.OnCreateView(inflater, container, savedInstanceState);

            var main = new LinearLayout(Context) { Orientation = global::Android.Widget.Orientation.Horizontal };
            _lLeft = new LinearLayout(Context) { Orientation = global::Android.Widget.Orientation.Vertical };
            _lRight = new LinearLayout(Context) { Orientation = global::Android.Widget.Orientation.Vertical };
            main.AddView(_lLeft, new LinearLayout.LayoutParams(0, LP.MP) { Weight = 1 });
            main.AddView(_lRight, new LinearLayout.LayoutParams(0, LP.MP) { Weight = 1 });
            Layout.AddView(main, LP.MM);

            _btnBack = new ImageView(Context);
            _btnBack.SetImageResource(Resource.Drawable.back);
            _avatar = new ImageView(Context);
            _tbxFirstname = new EditText(Context) { Text = _viewModel.User.Firstname, Enabled = HasRightsToChange() };
            _tbxLastname = new EditText(Context) { Text = _viewModel.User.Lastname, Enabled = HasRightsToChange() };
            _btnGender = new Button(Context);
            _btnPassword = new Button(Context);
            _btnInstructionLang = new Button(Context);
            _btnYearOfBirth = new Button(Context);
            _btnTargetLangG = new Button(Context);
            _btnClass = new Button(Context);
            _btnProgress = new Button(Context);
            _switchAdmin = new Switch(Context) { Checked = _viewModel.User.IsAdmin, Enabled = _viewModel.AdminSwitchEnabled };
            _btnSave = new Button(Context);
            foreach (var c in new View[] { _btnBack, _avatar, _tbxFirstname, _tbxLastname, _btnGender, _btnPassword, _btnInstructionLang,
                _btnYearOfBirth, _btnTargetLangG, _btnClass, _btnProgress, _switchAdmin, _btnSave })
                _lLeft.AddView(c, LP.MW);
            SetButtonsText();
            CurrentAvatarId = _viewModel.User.AvatarID;
            SetAvatar();

            _tbxFirstname.TextChanged += (s, e) => { _viewModel.User.Firstname = _tbxFirstname.Text; _NamenChanged = true; };
            _tbxLastname.TextChanged += (s, e) => { _viewModel.User.Lastname = _tbxLastname.Text; _NamenChanged = true; };
            _btnGender.Click += BtnGender_Click;
            void OnSetting(Button btn, Action<LinearLayout> fill) => btn.Click += (s, e) => { HideKeyboard(); SetButtonsSelection(btn); fill(_lRight); };
            OnSetting(_btnPassword, SetPasswordLayout);
            OnSetting(_btnInstructionLang, SetInstructionLangLayout);
            OnSetting(_btnYearOfBirth, SetYearOfBirthLayout);
            OnSetting(_btnTargetLangG, l => SetTargetLangLayout(l, Language.Global));
            _switchAdmin.CheckedChange += (s, e) => _viewModel.AdminValueChanged(e.IsChecked);
            _btnSave.Click += (s, e) =>
            {
                HideKeyboard();
                ShowLoadingOverlay();
                new System.Threading.Thread(Save).Start();
            };

            ViewModel.BaseViewModel.PublishUser += BaseViewModel_PublishUser;
            _viewModel.User.UserDetailsChanged += UserChangeData;
            return v;
        }

        public override void OnDestroyView()
        {
            // Both handlers are removed when the view is destroyed, so static events and the user
            // object no longer point at this screen.
            ViewModel.BaseViewModel.PublishUser -= BaseViewModel_PublishUser;
            // User can be null, so the event is only removed when a user exists. _viewModel itself
            // is assumed to be set by SetUserView.
            if(_viewModel.User!=null)
            _viewModel.User.UserDetailsChanged -= UserChangeData;
            
            base.OnDestroyView();
        }
    }



}
