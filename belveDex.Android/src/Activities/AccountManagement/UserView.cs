/*
 * Shows and edits one user's account in a fragment with tabs for the profile, the languages and
 * the progress, plus recordings and writings when the user is a child. SetUserView must run before
 * the fragment opens, because it sets the static view model and clears the static state that
 * OnCreateView reads. OnCreateView builds every panel, wires the handlers and then clicks the
 * requested tab, whose handler shows one panel and fills the shared right-hand column. The
 * progress tab reads from a report view model made once per fragment, and the handlers added to
 * the user and publish events in OnCreateView are removed again in OnDestroyView.
 */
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
        /// <summary>
        /// Static, so every instance reads the view model that the last SetUserView call built; it
        /// is null until that call.
        /// </summary>
        public static IUserViewModel _viewModel;
        private global::Android.Widget.RelativeLayout LoadingOverlay;
        private LinearLayout _lLeft, _lRight;
        private EditText _tbxFirstname, _tbxLastname;
        private Button _btnGender, _btnPassword, _btnInstructionLang, _btnYearOfBirth,_btnClass, _btnProgress;
        private Button _btnSave;
        private TextView _tvComboP;
        private Button _btnTargetLangG,_btnTargetLangE,_btnTargetLangS,_btnTargetLangU;
        /// <summary>
        /// Filled by CreateHorizontalTabControl through its ref parameter, with one tab view per
        /// tab name, in the same order as the names.
        /// </summary>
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

        /// <summary>
        /// The avatar ID seen when the view was last built; OnCreateView compares it with the
        /// user's avatar to notice a change made on another screen.
        /// </summary>
        private int CurrentAvatarId { get; set; }
        /// <summary>
        /// False only for the first build of this instance, so the avatar save is skipped until the
        /// view is rebuilt.
        /// </summary>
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

        /// <summary>
        /// The saved user's languages as they were when SetUserView ran; it stays null for a user
        /// that is not saved yet.
        /// </summary>
        private static List<IUserLanguage> _lstPrevLangs;

        /// <summary>
        /// A size in pixels derived from the shorter side of the screen.
        /// </summary>
        int _fontSizeBig;

        public static AccountManagementViewClass _bv;
        public static AccountManagementView _bvSingle;
        public static AccountManagementPrivateView _bvSingleF;
        public static BookChooser _bvBCH;

        public SubChooserView _scv;

        /// <summary>
        /// Static, so it can be set from elsewhere before the screen opens; -1 means no tab was
        /// asked for, and the view then opens on the first tab.
        /// </summary>
        public static int _currentTab = -1;

        /// <summary>
        /// Resets all static screen state before a new user is shown, so panels and language lists
        /// from the previous user are not reused.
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

            // A child gets a ChildViewModel and any other user type an AdultViewModel;
            // OnCreateView later picks its tabs from the user's type.
            if (userType == UserType.Child)
            {
                _viewModel = new ChildViewModel(10, 10, user, true);
            }
            else
            {
                _viewModel = new AdultViewModel(10, 10, user);
            }
            // An ID above zero marks a user already saved; a new user has no stored languages to
            // remember.
            if (_viewModel.User.ID > 0)
            {
                _lstPrevLangs = _viewModel.User.GetLanguages();
            }
        }

        private static UserType _userType;



        public override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // For example, a 1080 by 1920 screen gives 1080 / 35, which is 30 after integer
            // division.
            _fontSizeBig = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 35;
        } 

        /// <summary>
        /// Builds the screen: the tabs (profile, languages, progress, and for a child its recordings
        /// and writings) over their panels, and the bottom buttons. The profile has the back button,
        /// the avatar and the user's settings on the left, and on the right the panel that the
        /// chosen setting fills through its Set…Layout method. The view is built anew each time the
        /// fragment comes back from the back stack.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var v = base.OnCreateView(inflater, container, savedInstanceState);
            // Clears the views of any earlier build, so a fragment coming back from the back stack
            // does not show two copies of its screen.
            Layout.RemoveAllViews();
            // Made only once per fragment instance, so the report state and period survive a
            // rebuild of the view.
            if (_reportViewModel == null)
                _reportViewModel = new ReportViewModel(1, 1, MainActivity.Self.Reachability, new ChildViewModel(10, 10, _viewModel.User));

            var root = new LinearLayout(Context) { Orientation = global::Android.Widget.Orientation.Vertical };
            Layout.AddView(root, LP.MM);
            var tabs = new List<string> { "userVM_Profile", "userVM_Languages", "userVM_Progress" };
            // Only a child gets five tabs; the other user types get three, so the handlers for
            // tabs 3 and 4 can run only for a child.
            if (_viewModel.User.UserEnumType == UserType.Child)
                tabs.AddRange(new[] { "userVM_Recordings", "userVM_Writings" });
            _btns = new List<View>();
            root.AddView(CreateHorizontalTabControl(tabs.Select(t => BaseViewModel.LocalizedString(t)).ToList(), Color.Black, Color.White, (int)(40 * lu), (int)(34 * lu), 0, ref _btns), LP.MW);
            var panels = new FrameLayout(Context);
            // A height of zero with weight 1 lets the panels take whatever height is left after
            // the tabs and the bottom buttons.
            root.AddView(panels, new LinearLayout.LayoutParams(LP.MW) { Height = 0, Weight = 1 });

            var main = new LinearLayout(Context) { Orientation = global::Android.Widget.Orientation.Horizontal };
            _lLeft = new LinearLayout(Context) { Orientation = global::Android.Widget.Orientation.Vertical };
            _lRight = new LinearLayout(Context) { Orientation = global::Android.Widget.Orientation.Vertical };
            main.AddView(_lLeft, new LinearLayout.LayoutParams(0, LP.MP) { Weight = 1 });
            main.AddView(_lRight, new LinearLayout.LayoutParams(0, LP.MP) { Weight = 1 });
            var records = new FrameLayout(Context) { Id = _recordsId };
            var writings = new FrameLayout(Context) { Id = _writingsId };
            // Indexed by tab number, so tabs 0 and 1 both show the same main panel: profile and
            // languages differ only in what fills the right-hand column.
            var shown = new View[] { main, main, CreateProgressPanel(), records, writings };
            // Distinct keeps the shared main panel from being added to the frame twice.
            foreach (var panel in shown.Distinct())
                panels.AddView(panel, LP.MM);

            _btnBack = new ImageView(Context);
            _btnBack.SetImageResource(Resource.Drawable.back);
            _avatar = new ImageView(Context) { Id = Resource.Id.imgAvatar };
            // Names can be edited only when HasRightsToChange allows it; the admin switch below
            // follows the view model's own flag.
            _tbxFirstname = new EditText(Context) { Text = _viewModel.User.Firstname, Enabled = HasRightsToChange() };
            _tbxLastname = new EditText(Context) { Text = _viewModel.User.Lastname, Enabled = HasRightsToChange() };
            _btnGender = new Button(Context);
            _btnPassword = new Button(Context);
            _btnInstructionLang = new Button(Context);
            _btnYearOfBirth = new Button(Context);
            _btnTargetLangG = new Button(Context);
            _btnClass = new Button(Context);
            _switchAdmin = new Switch(Context) { Checked = _viewModel.User.IsAdmin, Enabled = _viewModel.AdminSwitchEnabled };
            foreach (var c in new View[] { _btnBack, _avatar, _tbxFirstname, _tbxLastname, _btnGender, _btnPassword, _btnInstructionLang,
                _btnYearOfBirth, _btnClass, _switchAdmin })
                _lLeft.AddView(c, LP.MW);

            // The bottom buttons: save for a new user, delete for a saved one (the view model's
            // label), and accept and block for a teacher whose access is pending.
            var bottom = new LinearLayout(Context) { Orientation = global::Android.Widget.Orientation.Horizontal };
            root.AddView(bottom, LP.MW);
            // A saved user whose delete button the view model hides loses the button entirely; in
            // every other case it shows as save or delete.
            _btnSave = new Button(Context) { Visibility = _viewModel.User.ID > 0 && _viewModel.IsDeleteButtonHidden ? ViewStates.Gone : ViewStates.Visible };
            bottom.AddView(_btnSave, LP.WW);
            // Accept and block appear only for a saved user with a negative status, and only while
            // the current user is an admin.
            if (_viewModel.User.ID > 0 && _viewModel.User.Status < 0 && BaseViewModel.CurrentUser.IsAdmin)
            {
                var btnAccept = new Button(Context) { Text = BaseViewModel.LocalizedString("accountsVM_Accept") };
                btnAccept.Click += (s, e) => { ShowLoadingOverlay(); Accept(); };
                var btnBlock = new Button(Context) { Text = BaseViewModel.LocalizedString("accountsVM_Block") };
                btnBlock.Click += (s, e) => Block(BaseViewModel.LocalizedString("accountsVM_Block") + " " + _viewModel.User.FullName + " ?");
                bottom.AddView(btnAccept, LP.WW);
                bottom.AddView(btnBlock, LP.WW);
            }
            SetButtonsText();
            // Back from AvatarsView: the avatar chosen for a saved user is saved.
            if (_onceInited && _viewModel.User.ID > 0 && _viewModel.User.AvatarID != CurrentAvatarId)
                SaveVievModel();
            // Set after the avatar check, so the first build never saves and every later build
            // can.
            _onceInited = true;
            CurrentAvatarId = _viewModel.User.AvatarID;
            SetAvatar();

            // Each keystroke writes straight into the user model and marks the names as changed.
            _tbxFirstname.TextChanged += (s, e) => { _viewModel.User.Firstname = _tbxFirstname.Text; _NamenChanged = true; };
            _tbxLastname.TextChanged += (s, e) => { _viewModel.User.Lastname = _tbxLastname.Text; _NamenChanged = true; };
            _btnGender.Click += BtnGender_Click;
            // Each setting button hides the keyboard, marks itself selected and rebuilds the
            // right-hand column with its own layout method.
            void OnSetting(Button btn, Action<LinearLayout> fill) => btn.Click += (s, e) => { HideKeyboard(); SetButtonsSelection(btn); fill(_lRight); };
            OnSetting(_btnPassword, SetPasswordLayout);
            OnSetting(_btnInstructionLang, SetInstructionLangLayout);
            OnSetting(_btnYearOfBirth, SetYearOfBirthLayout);
            OnSetting(_btnClass, SetClassLayout);
            // The switch only reports the new value to the view model; nothing is saved here.
            _switchAdmin.CheckedChange += (s, e) => _viewModel.AdminValueChanged(e.IsChecked);
            _btnSave.Click += (s, e) =>
            {
                HideKeyboard();
                // For a saved user this button deletes; it saves only a user without an ID.
                if (_viewModel.User.ID > 0)
                {
                    Delete();
                    return;
                }
                ShowLoadingOverlay();
                // Save runs on a separate thread while the loading overlay covers the screen.
                new System.Threading.Thread(Save).Start();
            };

            for (int i = 0; i < _btns.Count; i++)
            {
                // A copy of the loop index, so each click handler keeps its own tab number instead
                // of the final loop value.
                int tab = i;
                _btns[i].Click += (s, e) =>
                {
                    _currentTab = tab;
                    HideKeyboard();
                    // Every panel other than the tab's own is hidden; the main panel sits in two
                    // entries, and both set it the same way for any tab.
                    foreach (var panel in shown)
                        panel.Visibility = panel == shown[tab] ? ViewStates.Visible : ViewStates.Gone;
                    // The right-hand column is emptied on every tab change, so the profile tab
                    // opens with it blank until a setting is chosen.
                    _lRight.RemoveAllViews();
                    if (tab == 1)
                        SetTargetLangLayout(_lRight, OwnLanguage);
                    else if (tab == 2)
                        ShowProgress();
                    else if (tab == 3)
                        _rv = ShowList(_rv ?? new RecordsView(this, _viewModel.User, _reportViewModel), _recordsId, (r, l) => r.RecordLanguage = l, r => r.ReloadData());
                    else if (tab == 4)
                        _wv = ShowList(_wv ?? new WritingsView(this, _viewModel.User, _reportViewModel), _writingsId, (w, l) => w.RecordLanguage = l, w => w.ReloadData());
                };
            }
            // ClassResultsView may ask for a tab (_currentTab) before the screen opens.
            v.Post(() => _btns[Math.Max(0, Math.Min(_currentTab, _btns.Count - 1))].CallOnClick());

            // These handlers are removed in OnDestroyView, so each build of the view holds one
            // subscription of each.
            ViewModel.BaseViewModel.PublishUser += BaseViewModel_PublishUser;
            _viewModel.User.UserDetailsChanged += UserChangeData;
            return v;
        }

        /// <summary>
        /// IDs generated per instance for the frames that host the recordings and writings lists.
        /// </summary>
        private readonly int _recordsId = View.GenerateViewId(), _writingsId = View.GenerateViewId();

        /// <summary>
        /// The language the user reads in: the current one, else the first the user has.
        /// </summary>
        private Language OwnLanguage => _viewModel.User.CurrentLanguageID > 0 ? (Language)_viewModel.User.CurrentLanguageID
            : (Language)(_viewModel.User.GetLanguages().FirstOrDefault()?.LanguageID ?? (int)BaseViewModel.CurrentLanguage);

        /// <summary>
        /// The recordings or writings of the user in its language, in their tab; the list is added
        /// to the tab the first time.
        /// </summary>
        private T ShowList<T>(T list, int containerId, Action<T, Language> setLanguage, Action<T> reload) where T : BaseView
        {
            // A list without a fragment manager has not been attached yet, so it is started inside
            // its frame; later visits skip this step.
            if (list.FragmentManager == null)
                StartFragmentActivityChild(this, list, containerId, true);
            // The language is set on every visit, so a change of the user's language reaches the
            // list.
            setLanguage(list, OwnLanguage);
            // Only a saved user has data to reload; a new user's list is left as it is.
            if (_viewModel.User.ID > 0)
                reload(list);
            return list;
        }

        /// <summary>
        /// The classes the user is in, one for each language.
        /// </summary>
        private void SetClassLayout(LinearLayout layout)
        {
            layout.RemoveAllViews();
            // Two text lines are added per class, and SetClassInfo fills both for that class's
            // language.
            foreach (var cls in UserViewModel.GetClasses(_viewModel.User))
            {
                TextView tvName = new TextView(Context), tvInfo = new TextView(Context);
                SetClassInfo(tvName, tvInfo, (Language)cls.LanguageID);
                layout.AddView(tvName, LP.MW);
                layout.AddView(tvInfo, LP.MW);
            }
        }

        /// <summary>
        /// The progress tab: the level with its arrows (ImvL_Click, ImvR_Click), its dates and
        /// class, the week and month buttons (OnWeek, OnMonth) over the figures they show, and the
        /// button that opens the whole report (ReportView).
        /// </summary>
        private View CreateProgressPanel()
        {
            var panel = new LinearLayout(Context) { Orientation = global::Android.Widget.Orientation.Vertical };
            var scroll = new ScrollView(Context);
            scroll.AddView(panel, LP.MW);
            // Adds each row straight into the panel as it is made, so the order of the Row calls
            // is the order on screen.
            LinearLayout Row(params View[] views)
            {
                var row = new LinearLayout(Context) { Orientation = global::Android.Widget.Orientation.Horizontal };
                foreach (var view in views)
                    row.AddView(view, LP.WW);
                panel.AddView(row, LP.MW);
                return row;
            }
            TextView Text(string text = "") => new TextView(Context) { Text = text };
            ImageView Icon(int resource)
            {
                var icon = new ImageView(Context);
                icon.SetImageResource(resource);
                return icon;
            }

            // The arrows, text views and icons are stored in fields, so ShowProgress and the click
            // handlers can fill them later.
            imvL = Icon(Resource.Drawable.page_decrease);
            imvR = Icon(Resource.Drawable.page_increase);
            imvL.Click += ImvL_Click;
            imvR.Click += ImvR_Click;
            Row(imvL, tvLevel = Text(_reportViewModel.StrLevel), tvLevelTxt = Text(), imvR);
            Row(tvDate = Text());
            Row(tvClassName = Text(), tvClassInfo = Text());
            btnsTime = new List<View>();
            panel.AddView(CreateHorizontalTabControl(new List<string> { _reportViewModel.StrBtnWeek, _reportViewModel.StrBtnMonth }, Color.Black, Color.White, (int)(34 * lu), (int)(30 * lu), 0, ref btnsTime), LP.MW);
            // The first tab is week and the second month, matching the order of the names passed
            // to CreateHorizontalTabControl.
            btnsTime[0].Click += OnWeek;
            btnsTime[1].Click += OnMonth;
            Row(Text(_reportViewModel.StrDaysActive2), tvVal1 = Text());
            Row(Text(_reportViewModel.StrMinutesActive), tvVal2 = Text());
            Row(Text(_reportViewModel.StrAllTasks), tvVal3 = Text());
            Row(im4 = Icon(Resource.Drawable.flag_en), tvVal4 = Text(), im5 = Icon(Resource.Drawable.flag2_en), tvVal5 = Text(), im6 = Icon(Resource.Drawable.recordings), tvVal6 = Text());
            Row(im_ReadPercent = Icon(Resource.Drawable.flag_en), tvReadPercent = Text(), im_ListenPercent = Icon(Resource.Drawable.flag2_en), tvListenPercent = Text(),
                im_RecPercent = Icon(Resource.Drawable.recordings), tvRecordPercent = Text());
            Row(tv1 = Text(_reportViewModel.StrLevelTasks), tvTaskPercent = Text(), tvTCPercent = Text());
            Row(tv2 = Text(_reportViewModel.StrQuestionsProgress), tvQuestionsPercent = Text(), tvQAPercent = Text());
            _btnProgress = new Button(Context) { Id = Resource.Id.btnProgress };
            _btnProgress.Click += (s, e) =>
            {
                // The report screen reads the selected view model, so a fresh ChildViewModel for
                // this user is put there before it opens.
                SelectedUserVM = new ChildViewModel(10, 10, _viewModel.User);
                StartFragmentActivity<Reports.ReportView>();
            };
            panel.AddView(_btnProgress, LP.WW);
            // The scroll view, not the inner panel, is returned, so the whole progress panel can
            // scroll when it is taller than the screen.
            return scroll;
        }

        /// <summary>
        /// Fills the progress tab with the user's progress in its language, as the server has it.
        /// </summary>
        private void ShowProgress()
        {
            var language = OwnLanguage;
            _curLng = (int)language;
            // Only a saved user asks the report view model to switch language and refresh; a new
            // user shows the values already held.
            if (_viewModel.User.ID > 0)
            {
                _reportViewModel.ChangeLanguage(_curLng, true);
                _reportViewModel.RefreshProgress();
            }
            int level = _reportViewModel.UserViewModel.User.GetReadingLevelForLanguage(language);
            // A level of 0 is shown as an asterisk, so a user at level 3 shows "3" while a user
            // with no level shows "*".
            tvLevelTxt.Text = level == 0 ? "*" : level.ToString();
            // After the class info, the week or month button that matches the report's current
            // period is clicked, and its handler refills the figures for that period.
            SetClassInfo(tvClassName, tvClassInfo, language);
            (_reportViewModel.ReportPeriod == ReportViewModel.ReportPeriodEnum.Month ? btnsTime[1] : btnsTime[0]).CallOnClick();
        }

        public override void OnDestroyView()
        {
            // The publish event is static, so it is removed here, where the view is torn down.
            ViewModel.BaseViewModel.PublishUser -= BaseViewModel_PublishUser;
            // The handler is removed only when a user is present, since it was added to the user
            // in OnCreateView.
            if(_viewModel.User!=null)
            _viewModel.User.UserDetailsChanged -= UserChangeData;
            
            base.OnDestroyView();
        }
    }



}
