/*
 * Builds the user profile screen as one activity with five tabs: profile, languages, progress,
 * recordings and writing. When the static isviewClass flag is set, it instead binds only the name
 * and class labels. Screen state comes in through public static fields, which keep their values
 * from one instance to the next. OnCreate inflates the layout, fills the header, and then calls
 * OnCreateViewUserUI. That method looks up views, calls iniStatistics, and wires the language,
 * level and tab handlers. Language choices on the recording and writing tabs are kept in step
 * through _curLngRec and _curLngW, while each list keeps its own four sort flags.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using Android.Views;
using Android.Text;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Content;
using Android.Text.Method;
using Android.Text.Style;
using Java.Lang;
using Android.Graphics.Drawables.Shapes;
using System;
using System.Collections.Generic;
using ViewModel;
using Model;
using Android.Animation;
using System.Timers;
using Common.Enums;
using Common;
using Android.Graphics.Pdf;
using Common.Helper;
using Common.Network;
using Plugin.CurrentActivity;
using Java.IO;
using Xamarin.Essentials;
using System.Diagnostics;
using Android.Content.Res;
using Android.Speech.Tts;
using Android.Hardware;
using AudioAndroid;
using Com.Callenia.Androidsvg;
using Common.SQLite;
using static Android.Content.ClipData;
using Android.Webkit;
using Common.Helper.YandexSpeechHelper;
using belveDex.Android.Activities.Control;
using belveDex.Android.Activities.AccountManagement.Controls;
using static Android.Icu.Text.Transliterator;
using static Android.Icu.Text.CaseMap;

namespace belveDex.Android.Activities.AccountManagement
{
    [Activity(Label = "UserView")]
    public partial class UserView : BaseView
    {
        /// <summary>
        /// These fields are static, so every UserView instance shares them and a value set before
        /// one screen opens is still there for the next.
        /// </summary>
        public static EditInfo.EditMode _eMode { get; set; }
        public static User _user = null;
        /// <summary>
        /// OnCreate reads this to choose between OnCreateViewClassUI and the full user layout.
        /// </summary>
        public static bool isviewClass = false;
        public static ClassGroup _classGroup;
        public static string _classTeacherDeviceUUID = null;
        public static bool _userAlreadyExist = false;
        public static bool _isTutorUser = false;
        public static int _idenriched = 0;
        /// <summary>
        /// When this is true, OnCreate shows the added-student toast instead of building the
        /// screen, then sets it back to false.
        /// </summary>
        public static bool _backToSelUserAdd = false;
        public static int _idSchool = 0;
        public static int _indAmdin = 0;
        public static bool _newAdded = false;
        public static bool _IsAdmin = false;

        private LinearLayout ll1, ll2, ll3, ll4, ll01, ll02, ll03;
        private TextView tv2, tv3, tv4;
        private LinearLayout llAdmin, llBornYear;
        private TextView tvStudent, tvAdmin, tvBornYear, tvBornYearTxt;
        private Switch SwAdmin;
        private TextView tvLanguagesBtn, tvProgressBtn, tvRecordingsBtn, tvWritingBtn, tvProfileBtn, tvName, tvClass, tvTimeLanguage, tvCalendar, tvCharLeft, tvEngLevel, tvTaskCompleted;
        private LinearLayout llNDelWarning, llNDelWarning2;
        private ScrollView svProfile, svLanguages, svProgress;
        private LinearLayout llProfile, llRecordings, llWriting, llTasks, llAdditionalSettings, llBtnDel;
        private LinearLayout llHomeAccess, llbtns;
        private Switch swHomeAccess, swSound, swPhonemes;
        private FrameLayout  flProfile;
        private ImageView imProfileBtn, imLanguagesBtn, imProgressBtn, imRecordingsBtn, imWritingBtn;
        private string[] _arrRecLanguages;
        private string[] _arrWriLanguages;
        /// <summary>
        /// This is created by the static initializer from the current institution's RecordMode, so
        /// that institution must already be loaded when UserView is first touched.
        /// </summary>
        public static AudioRecorder _audioRecorder = new AudioRecorder(BaseViewModel.CurrentInstitution.Information.RecordMode);
        /// <summary>
        /// btnsLang is indexed 0 to 3 in the order English, German, Spanish, Ukranian when the
        /// handlers are wired, so it must hold at least four views by then.
        /// </summary>
        public List<LinearLayout> btnsLangWrit = new List<LinearLayout>();
        public List<LinearLayout> btnsLang = new List<LinearLayout>();
        public List<LinearLayout> recLang = new List<LinearLayout>();
        public List<LinearLayout> writLang = new List<LinearLayout>();
        public List<LinearLayout> langColors = new List<LinearLayout>();
        public List<LinearLayout> langColorsRec = new List<LinearLayout>();
        public List<LinearLayout> langColorsWrit = new List<LinearLayout>();

        LinearLayout llItemEnglish, llItemGerman, llItemSpanish, llItemUkranian;
        LinearLayout llItemRecEnglish, llItemRecGerman, llItemRecSpanish, llItemRecUkranian;
        LinearLayout llItemWritEnglish, llItemWritGerman, llItemWritSpanish, llItemWritUkranian;
        LinearLayout llWriteLang;
        TextView  tvCountR, tvCountL;
        /// <summary>
        /// These hold a language code of 1, 2, 3 or 5 once a language has been picked, and -1 until
        /// then. The tab handlers fill in a default only while the value is still -1.
        /// </summary>
        int _curLngRec = -1;
        int _curLngW = -1;
        ImageView imPlusE, imPlusG, imPlusS, imPlusU;
        ImageView imMinusE, imMinusG, imMinusS, imMinusU;
        ImageView imViewE, imViewG, imViewS, imViewU;
        ImageView imViewLAE, imViewLAG, imViewLAS, imViewLAU;
        ImageView imViewTE, imViewTG, imViewTS, imViewTU;
        ImageView imLisE, imLisG, imLisS, imLisU;
        ImageView imRecE, imRecG, imRecS, imRecU;
        ImageView imE, imG, imS, imU;
        TextView tvEC, tvGC, tvSC, tvUC;
        ImageView imRecPlusE, imRecPlusG, imRecPlusS, imRecPlusU;
        ImageView imRecMinusE, imRecMinusG, imRecMinusS, imRecMinusU;
        ImageView imRecListE, imRecListG, imRecListS, imRecListU;
        ImageView imWritePlusE, imWritePlusG, imWritePlusS, imWritePlusU;
        ImageView imWriteMinusE, imWriteMinusG, imWriteMinusS, imWriteMinusU;
        ImageView imWriteListE, imWriteListG, imWriteListS, imWriteListU;
        ImageView imRecEW, imRecGW, imRecSW, imRecUW;
        /// <summary>
        /// This is set to the activity itself in OnCreate.
        /// </summary>
        Context con;

        /// <summary>
        /// These are the level and date sort icons, one pair for recordings and a W pair for
        /// writing. They are updated only by the four sort handlers below.
        /// </summary>
        private ImageView imByLevel;
        private ImageView imByDate;
        private ImageView imByLevelW;
        private ImageView imByDateW;
      

        /// <summary>
        /// The adapter's Count reads this list directly, so it must be assigned before any list
        /// asks for a count.
        /// </summary>
        public static List<EngTestCategory> _engTestCategories;
        public static List<ClassGroup> _cGList;
        /// <summary>
        /// Sizes the list from UserView._engTestCategories and uses the row position as both the
        /// item and its id.
        /// </summary>
        public class EngTestCatListAdapter : BaseAdapter
        {
            public EngTestCatListAdapter()
            {

            }

            /// <summary>
            /// The count is always the current length of the static list, so replacing or changing
            /// that list changes the next count without any notification.
            /// </summary>
            public override int Count
            {
                get { return UserView._engTestCategories.Count; }
            }

            public override Java.Lang.Object GetItem(int position)
            {
                // Returns the position itself rather than a category, so callers get a boxed
                // index.
                return position;
            }

            public override long GetItemId(int position)
            {
                return position;
            }

            /// <summary>
            /// Rows are inflated and recycled but never bound, so every row shows the layout's
            /// default content.
            /// </summary>
            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                LinearLayout view = convertView as LinearLayout;

                if (view == null)
                {
                    // With a null parent, the layout parameters on the root of the row's XML are
                    // not applied when it is inflated.
                    view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.StudentItemView, null) as LinearLayout;

                }

               

                return view;
            }

        }

        /// <summary>
        /// For example, with date active, the first tap on level makes level active and date
        /// inactive without flipping _byLevel. A second tap then flips _byLevel from false to true
        /// and shows up_combined_with_down.
        /// </summary>
        private void btnViewLevelByDateRec_Click(object s, EventArgs e)
        {
            // Clicking the active sort key reverses its direction. Clicking the inactive key only
            // activates it and keeps its last direction. Date and level are never active together.
            if (_byLevelActive)
                _byLevel = !_byLevel;
            else
            {
                _byLevelActive = true;
                _byDateActive = false;
            }

            // The recordings list keeps its own copy of the four flags, so they have to be copied
            // before ReloadData or the list sorts by the old state.
            _rv._byLevel = _byLevel;
            _rv._byLevelActive = _byLevelActive;
            _rv._byDate = _byDate;
            _rv._byDateActive = _byDateActive;

            // Each icon shows its own key's direction: true selects up_combined_with_down and
            // false selects arrow_down, whichever key is active.
            imByLevel.SetImageResource(_byLevel ? Resource.Mipmap.up_combined_with_down : Resource.Mipmap.arrow_down);
            imByDate.SetImageResource(_byDate ? Resource.Mipmap.up_combined_with_down : Resource.Mipmap.arrow_down);

            // The inactive sort icon is dimmed to alpha 100 out of 255, and its arrow still shows
            // that key's stored direction.
            imByLevel.SetAlpha(_byLevelActive ? 255 : 100);
            imByDate.SetAlpha(_byDateActive ? 255 : 100);

            _rv.ReloadData();
        }

        /// <summary>
        /// This handles the date side with the same toggle rule, with the roles of the two keys
        /// exchanged. It also copies all four flags before ReloadData.
        /// </summary>
        private void btnViewDateByRec_Click(object s, EventArgs e)
        {
            if (_byDateActive)
                _byDate = !_byDate;
            else
            {
                _byLevelActive = false;
                _byDateActive = true;
            }

            _rv._byLevel = _byLevel;
            _rv._byLevelActive = _byLevelActive;
            _rv._byDate = _byDate;
            _rv._byDateActive = _byDateActive;

            imByLevel.SetImageResource(_byLevel ? Resource.Mipmap.up_combined_with_down : Resource.Mipmap.arrow_down);
            imByDate.SetImageResource(_byDate ? Resource.Mipmap.up_combined_with_down : Resource.Mipmap.arrow_down);

            imByLevel.SetAlpha(_byLevelActive ? 255 : 100);
            imByDate.SetAlpha(_byDateActive ? 255 : 100);

            _rv.ReloadData();
        }

        /// <summary>
        /// Writing samples keep a separate set of sort flags (the W suffix), so sorting recordings
        /// never changes the writing order.
        /// </summary>
        private void btnViewLevelByDateWrit_Click(object s, EventArgs e)
        {
            if (_byLevelActiveW)
                _byLevelW = !_byLevelW;
            else
            {
                _byLevelActiveW = true;
                _byDateActiveW = false;
            }

            _wv._byLevel = _byLevelW;
            _wv._byLevelActive = _byLevelActiveW;
            _wv._byDate = _byDateW;
            _wv._byDateActive = _byDateActiveW;

            imByLevelW.SetImageResource(_byLevelW ? Resource.Mipmap.up_combined_with_down : Resource.Mipmap.arrow_down);
            imByDateW.SetImageResource(_byDateW ? Resource.Mipmap.up_combined_with_down : Resource.Mipmap.arrow_down);

            imByLevelW.SetAlpha(_byLevelActiveW ? 255 : 100);
            imByDateW.SetAlpha(_byDateActiveW ? 255 : 100);

            _wv.ReloadData();
        }

        /// <summary>
        /// This is the writing list's date handler. It follows the same rule as the recordings date
        /// handler but uses only the W flags and icons.
        /// </summary>
        private void btnViewDateByWrit_Click(object s, EventArgs e)
        {
            if (_byDateActiveW)
                _byDateW = !_byDateW;
            else
            {
                _byLevelActiveW = false;
                _byDateActiveW = true;
            }

            _wv._byLevel = _byLevelW;
            _wv._byLevelActive = _byLevelActiveW;
            _wv._byDate = _byDateW;
            _wv._byDateActive = _byDateActiveW;

            imByLevelW.SetImageResource(_byLevelW ? Resource.Mipmap.up_combined_with_down : Resource.Mipmap.arrow_down);
            imByDateW.SetImageResource(_byDateW ? Resource.Mipmap.up_combined_with_down : Resource.Mipmap.arrow_down);

            imByLevelW.SetAlpha(_byLevelActiveW ? 255 : 100);
            imByDateW.SetAlpha(_byDateActiveW ? 255 : 100);

            _wv.ReloadData();
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The layout must be set before any FindViewById call, both here and in the UI
            // builders that follow.
            SetContentView(Resource.Layout.UserView);
            con = this;

            ActionBar.Hide();
            // The settings icon in the shared header is always hidden on this screen, whichever
            // branch builds it.
            FindViewById<ImageView>(Resource.Id.SettingIcon).Visibility = ViewStates.Gone;
            FindViewById<TextView>(Resource.Id.SchoolName).Text = BaseViewModel.CurrentInstitution.deviceName;

            string studentPhoto = "belvedex_logo";
            // Falls back to the default logo name when the institution has no custom logo.
            // GetIdentifier returns 0 for a name with no mipmap resource.
            if (BaseViewModel.CurrentInstitution.Information.CustomLogo != null)
            {
                studentPhoto = BaseViewModel.CurrentInstitution.Information.CustomLogo;
            }
            int photo = Resources.GetIdentifier(studentPhoto, "mipmap", this.PackageName);
            FindViewById<ImageView>(Resource.Id.imSchoolLogo).SetImageResource(photo);

            // The header text has the form "v{version}.{build} - {device UUID}".
            FindViewById<TextView>(Resource.Id.Version).Text = $"v{AppInfo.VersionString}.{AppInfo.BuildString} - {BaseViewModel._mobileHelper.GetUUID()}";
            FindViewById<TextView>(Resource.Id.Version).Visibility = ViewStates.Visible;

            // On return from adding a user, the flag skips UI setup and is cleared, so only the
            // toast appears and the next creation builds the screen normally.
            if (!_backToSelUserAdd)
            {
                if (isviewClass)
                {
                    OnCreateViewClassUI();
                }
                else
                {
                    OnCreateViewUserUI();

                    global::Android.Util.DisplayMetrics metrics = new global::Android.Util.DisplayMetrics();
                    WindowManager.DefaultDisplay.GetMetrics(metrics);
                    // These are pixel sizes in the current orientation, so the same device can
                    // pass the ratio test in portrait and fail it in landscape.
                    int height = metrics.HeightPixels;
                    int width = metrics.WidthPixels;
                    // 0.5625 is 9/16. Screens narrower than that, for example 1080×2400 (0.45),
                    // get 50 px of side padding on every content panel.
                    if ((float)width / height < 0.5625)
                    {
                        svProfile.SetPadding(50, 0, 50, 0);
                        svLanguages.SetPadding(50, 0, 50, 0);
                        svProgress.SetPadding(50, 0, 50, 0);
                        llRecordings.SetPadding(50, 0, 50, 0);
                        llWriting.SetPadding(50, 0, 50, 0);
                    }
                }
            }
            else
            {
                Toast.MakeText(this, BaseViewModel.LocalizedString("userAdd_SpecStudentAdded"), ToastLength.Long).Show();
                _backToSelUserAdd = false;
            }

        }

        public TextView[] sIso;
        public TextView[] sIso1;
        public TextView[] sIsoWrit;
        public TextView[] sEdit;
        public TextView[] sView;
        public TextView[] sAdd;
        public TextView[] sRemove;
        public TextView[] sName;
        public TextView[] stvPercentR;
        public TextView[] stvPercentL;
        public TextView[] stvPercentW;
        public LinearLayout[] btnsLngR;
        public LinearLayout[] btnsLngW;
        LinearLayout[] btnsLng;

        private void OnCreateViewUserUI()
        {
            // This is reset every time the user layout is built, so a value left by an earlier
            // screen never carries over.
            _userAlreadyExist = false;

            // A teacher can only create or edit students, so the type is forced before any
            // controls read it.
            if (BaseViewModel.CurrentUser.UserEnumType == UserType.Teacher)
            {
                UserView._viewModel.User.UserEnumType = UserType.Student;
            }

            tvName = FindViewById<TextView>(Resource.Id.tvName);
            tvClass = FindViewById<TextView>(Resource.Id.tvClass);
                
            tvCalendar = FindViewById<TextView>(Resource.Id.tvCalendar);
            tvCharLeft = FindViewById<TextView>(Resource.Id.tvCharLeft);
            tvEngLevel = FindViewById<TextView>(Resource.Id.tvEngLevel);
            // The level, task and time labels start hidden here, and only other code can show them
            // again.
            tvEngLevel.Visibility = ViewStates.Gone;
            tvTaskCompleted = FindViewById<TextView>(Resource.Id.tvTaskCompleted);
            tvTaskCompleted.Visibility = ViewStates.Gone;
            tvTimeLanguage = FindViewById<TextView>(Resource.Id.tvTimeLanguage);
            tvTimeLanguage.Visibility = ViewStates.Gone;
                        
            tvLanguagesBtn = FindViewById<TextView>(Resource.Id.tvLanguagesBtn);

            tvProgressBtn = FindViewById<TextView>(Resource.Id.tvProgressBtn);

            tvRecordingsBtn = FindViewById<TextView>(Resource.Id.tvRecordingsBtn);

            tvWritingBtn = FindViewById<TextView>(Resource.Id.tvWritingBtn);

            tvProfileBtn = FindViewById<TextView>(Resource.Id.tvProfileBtn);

            tvCountR = FindViewById<TextView>(Resource.Id.tvCountR);
            tvCountL = FindViewById<TextView>(Resource.Id.tvCountL);

            svProfile = FindViewById<ScrollView>(Resource.Id.svProfile);
            svLanguages = FindViewById<ScrollView>(Resource.Id.svLanguages);
            svProgress = FindViewById<ScrollView>(Resource.Id.svProgress);

            llProfile = FindViewById<LinearLayout>(Resource.Id.llProfile);
            llRecordings = FindViewById<LinearLayout>(Resource.Id.llRecordings);
            llWriting = FindViewById<LinearLayout>(Resource.Id.llWriting);
            llTasks = FindViewById<LinearLayout>(Resource.Id.llTasks);
            llAdditionalSettings = FindViewById<LinearLayout>(Resource.Id.llAdditionalSettings);
            llBtnDel = FindViewById<LinearLayout>(Resource.Id.llBtnDel);
            llNDelWarning2 = FindViewById<LinearLayout>(Resource.Id.llNDelWarning2);
            llNDelWarning = FindViewById<LinearLayout>(Resource.Id.llNDelWarning);
            llAdmin = FindViewById<LinearLayout>(Resource.Id.llAdmin);
            llBornYear = FindViewById<LinearLayout>(Resource.Id.llBornYear);
            tvAdmin = FindViewById<TextView>(Resource.Id.tvAdmin);
            tvBornYear = FindViewById<TextView>(Resource.Id.tvBornYear);
            tvBornYearTxt = FindViewById<TextView>(Resource.Id.tvBornYearTxt);
            tvStudent = FindViewById<TextView>(Resource.Id.tvStudent);
            SwAdmin = FindViewById<Switch>(Resource.Id.swAdmin);

            llHomeAccess = FindViewById<LinearLayout>(Resource.Id.llHomeAccess);
            llbtns = FindViewById<LinearLayout>(Resource.Id.llbtns);
            swHomeAccess = FindViewById<Switch>(Resource.Id.swEnabled);
            swSound = FindViewById<Switch>(Resource.Id.swSound);
            swPhonemes = FindViewById<Switch>(Resource.Id.swPhonemes);
            llWriteLang = FindViewById<LinearLayout>(Resource.Id.llWriteLang);
            flProfile = FindViewById<FrameLayout>(Resource.Id.flProfile);

            // The tasks panel is only ever made visible here. With no tasks it keeps whatever
            // visibility the layout gives it.
            if (UserView._viewModel.User.UserTasks.Count > 0)
                llTasks.Visibility = ViewStates.Visible;

            imProfileBtn = FindViewById<ImageView>(Resource.Id.imProfileBtn);

            imLanguagesBtn = FindViewById<ImageView>(Resource.Id.imLanguagesBtn);

            imProgressBtn = FindViewById<ImageView>(Resource.Id.imProgressBtn);

            imRecordingsBtn = FindViewById<ImageView>(Resource.Id.imRecordingsBtn);

            imWritingBtn = FindViewById<ImageView>(Resource.Id.imWritingBtn);

            ll01 = FindViewById<LinearLayout>(Resource.Id.ll01);
            ll02 = FindViewById<LinearLayout>(Resource.Id.ll02);
            ll03 = FindViewById<LinearLayout>(Resource.Id.ll03);

            tv2 = FindViewById<TextView>(Resource.Id.tv2);
            tv3 = FindViewById<TextView>(Resource.Id.tv3);
            tv4 = FindViewById<TextView>(Resource.Id.tv4);

            ll1 = FindViewById<LinearLayout>(Resource.Id.ll1);
            ll2 = FindViewById<LinearLayout>(Resource.Id.ll2);
            ll3 = FindViewById<LinearLayout>(Resource.Id.ll3);
            ll4 = FindViewById<LinearLayout>(Resource.Id.ll4);

            imE = FindViewById<ImageView>(Resource.Id.imE);
            imG = FindViewById<ImageView>(Resource.Id.imG);
            imS = FindViewById<ImageView>(Resource.Id.imS);
            imU = FindViewById<ImageView>(Resource.Id.imU);

            tvEC = FindViewById<TextView>(Resource.Id.tvECount);
            tvGC = FindViewById<TextView>(Resource.Id.tvGCount);
            tvSC = FindViewById<TextView>(Resource.Id.tvSCount);
            tvUC = FindViewById<TextView>(Resource.Id.tvUCount);

            // Everything below reads views this call has to provide: the language items, the plus
            // and minus icons, and btnsLang.
            iniStatistics();

            // Filled after iniStatistics, which presumably sets the language item views. Read
            // earlier, these arrays would hold nulls.
            btnsLng = new LinearLayout[4] { llItemEnglish, llItemGerman, llItemSpanish, llItemUkranian };
            btnsLngR = new LinearLayout[4] { llItemRecEnglish, llItemRecGerman, llItemRecSpanish, llItemRecUkranian };
            btnsLngW = new LinearLayout[4] { llItemWritEnglish, llItemWritGerman, llItemWritSpanish, llItemWritUkranian };

            // Language order in every 4-slot array is English, German, Spanish, Ukranian, and the
            // recording buttons pass their index straight through (index 0 to btnsLng[0]) with
            // codes 1, 2, 3, 5. The tab
            // handlers below look up slots with the same code-to-index pairs (1→0, 2→1, 3→2, 5→3),
            // so the codes here and there must change together.
            btnsLngR[0].Click += (s, e) => { btnsLng[0].CallOnClick(); _curLngRec = 1; if (_curLngW != _curLngRec) btnsLngW[0].CallOnClick(); _curLngW = _curLngRec; if (_rv != null) { _rv.RecordLanguage = Language.English; try { if (_viewModel.User.ID > 0) _rv.ReloadData(); } catch { } } };
            // Here is a trace for German. A tap sets _curLngRec to 2. If writing was on 1,
            // btnsLngW[1] is clicked. That handler sets _curLngW to 2, finds it equal to
            // _curLngRec, and clicks nothing back, which stops the two handlers from calling each
            // other endlessly.
            btnsLngR[1].Click += (s, e) => { btnsLng[1].CallOnClick(); _curLngRec = 2; if (_curLngW != _curLngRec) btnsLngW[1].CallOnClick(); _curLngW = _curLngRec; if (_rv != null) { _rv.RecordLanguage = Language.German; try { if (_viewModel.User.ID > 0) _rv.ReloadData(); } catch { } } };
            // ReloadData runs only for a saved user, whose ID is above 0. Any exception it throws
            // is caught and discarded here, so a language tap never ends with an error.
            btnsLngR[2].Click += (s, e) => { btnsLng[2].CallOnClick(); _curLngRec = 3; if (_curLngW != _curLngRec) btnsLngW[2].CallOnClick(); _curLngW = _curLngRec; if (_rv != null) { _rv.RecordLanguage = Language.Spanish; try { if (_viewModel.User.ID > 0) _rv.ReloadData(); } catch { } } };
            btnsLngR[3].Click += (s, e) => { btnsLng[3].CallOnClick(); _curLngRec = 5; if (_curLngW != _curLngRec) btnsLngW[3].CallOnClick(); _curLngW = _curLngRec; if (_rv != null) { _rv.RecordLanguage = Language.Ukranian; try { if (_viewModel.User.ID > 0) _rv.ReloadData(); } catch { } } };
            // Mirror of the recording handlers: the writing button sets _curLngW first and then
            // syncs the recording side only when the codes differ, using the same language codes
            // and slot order.
            btnsLngW[0].Click += (s, e) => { btnsLng[0].CallOnClick(); _curLngW = 1; if (_curLngW != _curLngRec) btnsLngR[0].CallOnClick(); _curLngRec = _curLngW; if (_wv != null) { _wv.RecordLanguage = Language.English; try { if (_viewModel.User.ID > 0) _wv.ReloadData(); } catch { } } };
            // Here is a trace from the writing side. A tap on German sets _curLngW to 2. If
            // recordings were on 1, btnsLngR[1] is clicked. That handler sees the codes already
            // match and clicks nothing back, and both codes end at 2.
            btnsLngW[1].Click += (s, e) => { btnsLng[1].CallOnClick(); _curLngW = 2; if (_curLngW != _curLngRec) btnsLngR[1].CallOnClick(); _curLngRec = _curLngW; if (_wv != null) { _wv.RecordLanguage = Language.German; try { if (_viewModel.User.ID > 0) _wv.ReloadData(); } catch { } } };
            btnsLngW[2].Click += (s, e) => { btnsLng[2].CallOnClick(); _curLngW = 3; if (_curLngW != _curLngRec) btnsLngR[2].CallOnClick(); _curLngRec = _curLngW; if (_wv != null) { _wv.RecordLanguage = Language.Spanish; try { if (_viewModel.User.ID > 0) _wv.ReloadData(); } catch { } } };
            btnsLngW[3].Click += (s, e) => { btnsLng[3].CallOnClick(); _curLngW = 5; if (_curLngW != _curLngRec) btnsLngR[3].CallOnClick(); _curLngRec = _curLngW; if (_wv != null) { _wv.RecordLanguage = Language.Ukranian; try { if (_viewModel.User.ID > 0) _wv.ReloadData(); } catch { } } };


            // After any level change, SetLanguages refreshes the profile, recording and writing
            // language buttons from the new levels.
            btnsLang[0].Click += (s, e) => { LanguageClick(Language.English, llItemEnglish, imE, tvEC, imPlusE, imMinusE, imViewE, imLisE, imRecE, imViewLAE, imViewTE); SetLanguages(btnsLng, btnsLngR, btnsLngW); };
            // LanguageClick takes the flag icon before the count label. DecreaseLevel and
            // IncreaseLevel take the count label first and the flag icon after the minus icon.
            // Keep each call's order when adding a language.
            btnsLang[1].Click += (s, e) => { LanguageClick(Language.German, llItemGerman, imG, tvGC, imPlusG, imMinusG, imViewG, imLisG, imRecG, imViewLAG, imViewTG); SetLanguages(btnsLng, btnsLngR, btnsLngW); };
            btnsLang[2].Click += (s, e) => { LanguageClick(Language.Spanish, llItemSpanish, imS, tvSC, imPlusS, imMinusS, imViewS, imLisS, imRecS, imViewLAS, imViewTS); SetLanguages(btnsLng, btnsLngR, btnsLngW); };
            btnsLang[3].Click += (s, e) => { LanguageClick(Language.Ukranian, llItemUkranian, imU, tvUC, imPlusU, imMinusU, imViewU, imLisU, imRecU, imViewLAU, imViewTU); SetLanguages(btnsLng, btnsLngR, btnsLngW); };

            // Minus lowers and plus raises the level of one language, and each passes that
            // language's own row, label and icon set.
            imMinusE.Click += (s, e) => { DecreaseLevel(Language.English, llItemEnglish, tvEC, imPlusE, imMinusE, imE, imViewE, imLisE, imRecE, imViewLAE, imViewTE); SetLanguages(btnsLng, btnsLngR, btnsLngW);};
            imMinusG.Click += (s, e) => { DecreaseLevel(Language.German, llItemGerman, tvGC, imPlusG, imMinusG, imG, imViewG, imLisG, imRecG, imViewLAG, imViewTG); SetLanguages(btnsLng, btnsLngR, btnsLngW);};
            imMinusS.Click += (s, e) => { DecreaseLevel(Language.Spanish, llItemSpanish, tvSC, imPlusS, imMinusS, imS, imViewS, imLisS, imRecS, imViewLAS, imViewTS); SetLanguages(btnsLng, btnsLngR, btnsLngW);};
            imMinusU.Click += (s, e) => { DecreaseLevel(Language.Ukranian, llItemUkranian, tvUC, imPlusU, imMinusU, imU, imViewU, imLisU, imRecU, imViewLAU, imViewTU); SetLanguages(btnsLng, btnsLngR, btnsLngW);};
            imPlusE.Click += (s, e) => { IncreaseLevel(Language.English, llItemEnglish, tvEC, imPlusE, imMinusE, imE, imViewE, imLisE, imRecE, imViewLAE, imViewTE); SetLanguages(btnsLng, btnsLngR, btnsLngW);};
            imPlusG.Click += (s, e) => { IncreaseLevel(Language.German, llItemGerman, tvGC, imPlusG, imMinusG, imG, imViewG, imLisG, imRecG, imViewLAG, imViewTG); SetLanguages(btnsLng, btnsLngR, btnsLngW);};
            imPlusS.Click += (s, e) => { IncreaseLevel(Language.Spanish, llItemSpanish, tvSC, imPlusS, imMinusS, imS, imViewS, imLisS, imRecS, imViewLAS, imViewTS); SetLanguages(btnsLng, btnsLngR, btnsLngW);};
            imPlusU.Click += (s, e) => { IncreaseLevel(Language.Ukranian, llItemUkranian, tvUC, imPlusU, imMinusU, imU, imViewU, imLisU, imRecU, imViewLAU, imViewTU); SetLanguages(btnsLng, btnsLngR, btnsLngW);};

            llProfile.Click += (s, e) =>
            {
                // _currentTab numbers the tabs as follows: 0 profile, 1 languages, 2 progress, 3
                // recordings, 4 writing.
                _currentTab = 0;
                HideKeyboard();
                svProfile.Visibility = ViewStates.Visible;
                svLanguages.Visibility = ViewStates.Gone;
                svProgress.Visibility = ViewStates.Gone;
                llRecordings.Visibility = ViewStates.Gone;
                llWriting.Visibility = ViewStates.Gone;

                // White marks the active tab, and #A7C7DD is applied to the other four icons and
                // labels. Every tab handler repaints all five.
                imProfileBtn.SetColorFilter(Color.ParseColor("#FFFFFF"));
                tvProfileBtn.SetTextColor(Color.ParseColor("#FFFFFF"));
                imLanguagesBtn.SetColorFilter(Color.ParseColor("#A7C7DD"));
                tvLanguagesBtn.SetTextColor(Color.ParseColor("#A7C7DD"));
                imProgressBtn.SetColorFilter(Color.ParseColor("#A7C7DD"));
                tvProgressBtn.SetTextColor(Color.ParseColor("#A7C7DD"));
                imRecordingsBtn.SetColorFilter(Color.ParseColor("#A7C7DD"));
                tvRecordingsBtn.SetTextColor(Color.ParseColor("#A7C7DD"));
                imWritingBtn.SetColorFilter(Color.ParseColor("#A7C7DD"));
                tvWritingBtn.SetTextColor(Color.ParseColor("#A7C7DD"));

                // Delete is shown first and then hidden for saved users when the viewer is a
                // teacher, or when a school is set and the viewer is not an admin. A new user
                // always sees it, enabled according to AdminSwitchEnabled.
                llBtnDel.Visibility = ViewStates.Visible;
                llBtnDel.Enabled = _viewModel.AdminSwitchEnabled;
                if (_viewModel.User.ID > 0)
                {
                    if (BaseViewModel.CurrentUser.UserEnumType == UserType.Teacher)
                    {
                        llBtnDel.Visibility = ViewStates.Gone;
                    }
                    else if (BaseViewModel.CurrentSchool != null && !BaseViewModel.CurrentUser.IsAdmin)
                    {
                        llBtnDel.Visibility = ViewStates.Gone;
                    }
                }

                // Home access shows only when a school is set, the viewer is not a teacher and the
                // viewed user is a teacher. The viewer must also be an admin or, for a saved user,
                // be linked through IsStudentExistInTeacherClasses. An unsaved user (ID 0) passes
                // that last check.
                llHomeAccess.Visibility = (BaseViewModel.CurrentSchool != null && (BaseViewModel.CurrentUser.IsAdmin || (_viewModel.User.ID > 0 ? IsStudentExistInTeacherClasses : true))
                                            && BaseViewModel.CurrentUser.UserEnumType != UserType.Teacher && _viewModel.User.UserEnumType == UserType.Teacher) ? ViewStates.Visible : ViewStates.Gone;
                // The buttons row splits into two equal halves when home access is shown.
                // Otherwise the delete button takes the whole row on its own.
                llbtns.WeightSum = llHomeAccess.Visibility != ViewStates.Gone ? 2 : 1;
            };

            // The languages tab needs no permission check and sets no default language.
            llLanguages.Click += (s, e) =>
            {
                _currentTab = 1;

                HideKeyboard();

                svProfile.Visibility = ViewStates.Gone;
                svLanguages.Visibility = ViewStates.Visible;
                svProgress.Visibility = ViewStates.Gone;
                llRecordings.Visibility = ViewStates.Gone;
                llWriting.Visibility = ViewStates.Gone;

                imProfileBtn.SetColorFilter(Color.ParseColor("#A7C7DD"));
                tvProfileBtn.SetTextColor(Color.ParseColor("#A7C7DD"));
                imLanguagesBtn.SetColorFilter(Color.ParseColor("#FFFFFF"));
                tvLanguagesBtn.SetTextColor(Color.ParseColor("#FFFFFF"));
                imProgressBtn.SetColorFilter(Color.ParseColor("#A7C7DD"));
                tvProgressBtn.SetTextColor(Color.ParseColor("#A7C7DD"));
                imRecordingsBtn.SetColorFilter(Color.ParseColor("#A7C7DD"));
                tvRecordingsBtn.SetTextColor(Color.ParseColor("#A7C7DD"));
                imWritingBtn.SetColorFilter(Color.ParseColor("#A7C7DD"));
                tvWritingBtn.SetTextColor(Color.ParseColor("#A7C7DD"));

                // Delete and home access are hidden on every tab except profile, and only the
                // profile handler computes them again.
                llBtnDel.Visibility = ViewStates.Gone;
                llHomeAccess.Visibility = ViewStates.Gone;
            };

            llProgress.Click += (s, e) =>
            {
                imProfileBtn.SetColorFilter(Color.ParseColor("#A7C7DD"));
                tvProfileBtn.SetTextColor(Color.ParseColor("#A7C7DD"));
                imLanguagesBtn.SetColorFilter(Color.ParseColor("#A7C7DD"));
                tvLanguagesBtn.SetTextColor(Color.ParseColor("#A7C7DD"));
                imProgressBtn.SetColorFilter(Color.ParseColor("#FFFFFF"));
                tvProgressBtn.SetTextColor(Color.ParseColor("#FFFFFF"));
                imRecordingsBtn.SetColorFilter(Color.ParseColor("#A7C7DD"));
                tvRecordingsBtn.SetTextColor(Color.ParseColor("#A7C7DD"));
                imWritingBtn.SetColorFilter(Color.ParseColor("#A7C7DD"));
                tvWritingBtn.SetTextColor(Color.ParseColor("#A7C7DD"));

                // Progress is blocked when the student is not in the current teacher's classes. A
                // dialog with no cancel button opens and the method returns before the panels or
                // _currentTab change, so the previous tab stays shown while the tab buttons are
                // already recoloured.
                if (!IsStudentExistInTeacherClasses)
                {
                    // The dialog is started with StartActivity, not for a result, so nothing
                    // happens when it closes.
                    var intent = new Intent(Activity, typeof(belveDex.Android.Activities.AccountManagement.Controls.ConfirmDlg));
                    intent.PutExtra(ConfirmDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("accountsVM_NotAdminWarning"));
                    intent.PutExtra(ConfirmDlg.PARAM_CANCEL_HIDDEN, true);
                    StartActivity(intent);
                    return;
                }
                // This is reached only when the student is in the teacher's classes. From here the
                // progress tab behaves like the others.
                _currentTab = 2;

                HideKeyboard();

                svProfile.Visibility = ViewStates.Gone;
                svLanguages.Visibility = ViewStates.Gone;
                svProgress.Visibility = ViewStates.Visible;
                llRecordings.Visibility = ViewStates.Gone;
                llWriting.Visibility = ViewStates.Gone;

                llBtnDel.Visibility = ViewStates.Gone;
                llHomeAccess.Visibility = ViewStates.Gone;
            };

            llRecordingsBtn.Click += (s, e) =>
            {
                imProfileBtn.SetColorFilter(Color.ParseColor("#A7C7DD"));
                tvProfileBtn.SetTextColor(Color.ParseColor("#A7C7DD"));
                imLanguagesBtn.SetColorFilter(Color.ParseColor("#A7C7DD"));
                tvLanguagesBtn.SetTextColor(Color.ParseColor("#A7C7DD"));
                imProgressBtn.SetColorFilter(Color.ParseColor("#A7C7DD"));
                tvProgressBtn.SetTextColor(Color.ParseColor("#A7C7DD"));
                imRecordingsBtn.SetColorFilter(Color.ParseColor("#FFFFFF"));
                tvRecordingsBtn.SetTextColor(Color.ParseColor("#FFFFFF"));
                imWritingBtn.SetColorFilter(Color.ParseColor("#A7C7DD"));
                tvWritingBtn.SetTextColor(Color.ParseColor("#A7C7DD"));


                // Unlike the progress tab, there is no permission check here, so the tab always
                // switches.
                _currentTab = 3;

                HideKeyboard();

                svProfile.Visibility = ViewStates.Gone;
                svLanguages.Visibility = ViewStates.Gone;
                svProgress.Visibility = ViewStates.Gone;
                llRecordings.Visibility = ViewStates.Visible;
                llWriting.Visibility = ViewStates.Gone;

                llBtnDel.Visibility = ViewStates.Gone;
                llHomeAccess.Visibility = ViewStates.Gone;

                // When nothing has been picked yet and a teacher views a teacher profile, the
                // app's current language is the default. In every other case the value stays -1
                // and no language is pre-selected.
                if (_curLngRec == -1)
                {
                    if (BaseViewModel.CurrentUser.UserEnumType == UserType.Teacher && _viewModel.User.UserEnumType == UserType.Teacher)
                    {
                        // The integer value of CurrentLanguage is used as the code, so it must be
                        // one of 1, 2, 3 or 5 for the loop below to select anything.
                        _curLngRec = (int)BaseViewModel.CurrentLanguage;
                    }
                }

                // Re-selects the remembered language by clicking its button, but only when that
                // button is visible and a code is set. Codes -1 and 0 select nothing. Each code
                // matches only one index, so `continue` skips the other slots and `break` stops
                // after the first click.
                for (int i = 0; i < 4; i++)
                {
                    if (btnsLngR[i].Visibility == ViewStates.Visible && _curLngRec > 0)
                    {
                        // For example, with _curLngRec at 5 and all four buttons visible, slots 0
                        // to 2 reach continue and slot 3 is clicked. If the matching slot is
                        // hidden, nothing is clicked.
                        if (_curLngRec == 1 && i == 0)
                            btnsLngR[i].CallOnClick();
                        else
                        if (_curLngRec == 2 && i == 1)
                            btnsLngR[i].CallOnClick();
                        else
                        if (_curLngRec == 3 && i == 2)
                            btnsLngR[i].CallOnClick();
                        else
                        if (_curLngRec == 5 && i == 3)
                            btnsLngR[i].CallOnClick();
                        else continue;
                        break;
                    }
                }


            };

            llWritingBtn.Click += (s, e) =>
            {
                imProfileBtn.SetColorFilter(Color.ParseColor("#A7C7DD"));
                tvProfileBtn.SetTextColor(Color.ParseColor("#A7C7DD"));
                imLanguagesBtn.SetColorFilter(Color.ParseColor("#A7C7DD"));
                tvLanguagesBtn.SetTextColor(Color.ParseColor("#A7C7DD"));
                imProgressBtn.SetColorFilter(Color.ParseColor("#A7C7DD"));
                tvProgressBtn.SetTextColor(Color.ParseColor("#A7C7DD"));
                imRecordingsBtn.SetColorFilter(Color.ParseColor("#A7C7DD"));
                tvRecordingsBtn.SetTextColor(Color.ParseColor("#A7C7DD"));
                imWritingBtn.SetColorFilter(Color.ParseColor("#FFFFFF"));
                tvWritingBtn.SetTextColor(Color.ParseColor("#FFFFFF"));



                // The tab switches before any language is selected, so the writing panel is
                // already visible when the language handler reloads it.
                _currentTab = 4;

                HideKeyboard();

                svProfile.Visibility = ViewStates.Gone;
                svLanguages.Visibility = ViewStates.Gone;
                svProgress.Visibility = ViewStates.Gone;
                llRecordings.Visibility = ViewStates.Gone;
                llWriting.Visibility = ViewStates.Visible;

                llBtnDel.Visibility = ViewStates.Gone;
                llHomeAccess.Visibility = ViewStates.Gone;

                // Same default as on the recordings tab, kept separately in _curLngW, although
                // picking a language on either tab also sets the other.
                if (_curLngW == -1)
                {
                    if (BaseViewModel.CurrentUser.UserEnumType == UserType.Teacher && _viewModel.User.UserEnumType == UserType.Teacher)
                    {
                        // If _curLngW still holds -1 here, no writing language is selected when
                        // the tab opens.
                        _curLngW = (int)BaseViewModel.CurrentLanguage;
                    }
                }

                // Same code-to-slot mapping as on the recordings tab: 1→0, 2→1, 3→2, 5→3.
                for (int i = 0; i < 4; i++)
                {
                    if (btnsLngW[i].Visibility == ViewStates.Visible && _curLngW > 0)
                    {
                        // A click here can also click the recording button when the two codes
                        // differ, so opening this tab can change the recording selection as well.
                        if (_curLngW == 1 && i == 0)
                            btnsLngW[i].CallOnClick();
                        else
                        if (_curLngW == 2 && i == 1)
                            btnsLngW[i].CallOnClick();
                        else
                        if (_curLngW == 3 && i == 2)
                            btnsLngW[i].CallOnClick();
                        else
                        if (_curLngW == 5 && i == 3)
                            btnsLngW[i].CallOnClick();
                        else continue;
                        break;
                    }
                }
            };
         }

        /// <summary>
        /// Binds only the name and class labels. It wires no handlers and sets no text.
        /// </summary>
        private void OnCreateViewClassUI()
        {
            // This repeats the check made in OnCreate, so calling the method while isviewClass is
            // false does nothing.
            if (isviewClass)
            { 
                  tvName  = FindViewById<TextView>(Resource.Id.tvName);
                  tvClass  = FindViewById<TextView>(Resource.Id.tvClass);
            }
        }
    }
}
