/*
 * Shows a class's per-pupil results as a sortable table and lets the teacher change each pupil's
 * reading level and required tasks from it. OnCreateView builds the header, the two tab strips and
 * the column titles once. OnStart and every tab, title or toggle click go through BindData, which
 * rebuilds the rows from the cached _usersData list after sorting it by the current type's column
 * and direction. Row indexes stored in view tags point into _usersData, so the popup and the
 * profile dialogs depend on the list order of the last bind. Level decreases, profile opening and
 * printing come back through OnActivityResult under request codes 1, 3 and 4.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Print;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Common;
using belveDex.Android.Activities.AccountManagement.Controls;
using belveDex.Android.Extensions;
using belveDex.Android.Helpers;
using belveDex.Android.UIHelpers;
using ViewModel;
using Color = Android.Graphics.Color;

namespace belveDex.Android.Activities.AccountManagement
{
    /// <summary>
    /// Holds the view state that all handlers share: the current period and type, the sort column
    /// and direction for each type, the cached row data, and the row and popup that the last level
    /// click refers to. Handlers are lambdas created for each row. They capture views local to that
    /// row but read these fields at click time.
    /// </summary>
    [Activity(Label = "ClassResultsView")]
    public class ClassResultsView : BaseView
    {
        #region Variables

        /// <summary>
        /// Disabled while each Save runs in the level handlers. Its click hands _neededRefreshData
        /// to _base before going back.
        /// </summary>
        private ImageView _btnBack;
        /// <summary>
        /// Tint applied to the five option icons in the header when the task columns (type 1) are
        /// shown. Color.ParseColor reads it each time it is used.
        /// </summary>
        private string _colorBlue = "#007aff";

        /// <summary>
        /// The level popup returned by CreatePopup. It overlays the rows in the same FrameLayout,
        /// and its Tag holds the clicked row's index as a string. A rebind, a name click or
        /// OpenProfileRecordsTab hides it.
        /// </summary>
        private LinearLayout _lPopup;
        /// <summary>
        /// Level text inside the popup, where "*" stands for level 0. The increase, decrease and
        /// result handlers parse it back to a number, so it must hold either a number or "*".
        /// </summary>
        private TextView _tvPG;
        /// <summary>
        /// The level TextView of the row whose level cell was clicked last, and the level handlers
        /// copy the new level into it. It stays null until the first level click.
        /// </summary>
        private TextView _tvGG;
        /// <summary>
        /// _im1, _im2 and _im3 sit above columns 5 to 7. SetIconsByType swaps their images between
        /// the activity set and the task set.
        /// </summary>
        private ImageView _im1;
        private ImageView _im2;
        private ImageView _im3;
        /// <summary>
        /// Icon over the current-level column. In task mode SetHeadersButtons makes it opaque only
        /// when every pupil has level-up on.
        /// </summary>
        private ImageView _im1b;
        /// <summary>
        /// Icon over the score column (column 4). In task mode it is opaque only when every pupil
        /// has the test book enabled.
        /// </summary>
        private ImageView _imAiNum;

        /// <summary>
        /// Sort arrows under the eleven column titles, in column order. SetOrdering shows a single
        /// arrow, under the current type's sort column, and clears the rest.
        /// </summary>
        private ImageView _imOrder1;
        private ImageView _imOrder2;
        private ImageView _imOrder3;
        private ImageView _imOrder4;
        private ImageView _imOrder5;
        private ImageView _imOrder6;
        private ImageView _imOrder7;
        private ImageView _imOrder8;
        private ImageView _imOrder9;
        private ImageView _imOrder10;
        private ImageView _imOrder11;

        /// <summary>
        /// Index into _usersData, as text, of the row last acted on. The name click, the level
        /// click and OpenProfileRecordsTab (when recording is enabled) set it. It is read back with
        /// int.Parse when a dialog result or a level change arrives, and it is empty until the
        /// first such click.
        /// </summary>
        private string _ClickedRowNum = string.Empty;
        /// <summary>
        /// The row layout that holds the last clicked level cell. The level handlers walk its
        /// children to patch the score, percentage and task cells in place instead of rebinding.
        /// </summary>
        private LinearLayout _Row;
        /// <summary>
        /// Set once a pupil's level has been saved. BtnBack_Click passes it to _base so the
        /// previous screen knows the data changed.
        /// </summary>
        private bool _neededRefreshData = false;
        /// <summary>
        /// Vertical container inside the ScrollView that BindDataOnly empties and refills with one
        /// row per pupil.
        /// </summary>
        private LinearLayout llData;

        /// <summary>
        /// Supplies the class name, the language used for levels and label lookups, the class's own
        /// LanguageID and the cancel text.
        /// </summary>
        public ClassViewModel _viewModel { get; set; }
        /// <summary>
        /// Starts at seven days, matching the first tab that CreateHorizontalTabControl selects
        /// (index 0).
        /// </summary>
        private ReportViewModel.ReportPeriodEnum _currentPeriod = ReportViewModel.ReportPeriodEnum.Seven;
        /// <summary>
        /// 0 shows the activity columns and 1 the required-task columns. It decides which sort
        /// state, header icon set and row cells are used.
        /// </summary>
        private int _currentType = 0;
        /// <summary>
        /// ChildViewModel of the pupil whose level decrease is waiting for the confirm dialog.
        /// OnActivityResult applies the decrease to it under request code 1.
        /// </summary>
        private ChildViewModel _selUserForMinus = null;
        /// <summary>
        /// When true, the profile opened under request code 3 starts on tab 3. The name click
        /// clears it and OpenProfileRecordsTab sets it.
        /// </summary>
        private bool _openRecordingTab = false;

        /// <summary>
        /// Each type keeps its own sort column and direction, so switching tabs brings back the
        /// order last chosen there. Both start at column 0 ascending, which SortData turns into
        /// last name plus first name, A to Z.
        /// </summary>
        private bool _isAsc_Type0 = true;
        private bool _isAsc_Type1 = true;
        private int _orderingColumn_Type0 = 0;
        private int _orderingColumn_Type1 = 0;

        /// <summary>
        /// Source of the pupil list. It is taken from BaseViewModel.CurrentClassViewModel rather
        /// than from the view model passed in, and it is reloaded on construction and on each
        /// visible OnStart.
        /// </summary>
        public UserCollectionViewModel _childrenVM { get; set; }

        /// <summary>
        /// Screen that opened this view; it receives _neededRefreshData when the user goes back.
        /// </summary>
        private AccountManagementViewClass _base { get; set; }

        /// <summary>
        /// Cached rows in display order. SortData replaces this list with a sorted copy, and the
        /// row index tags point into it, so any reorder must be followed by a rebind before those
        /// indexes are used again.
        /// </summary>
        private List<RowData> _usersData = new List<RowData>();

        #endregion Variables

        #region Constructors

        /// <summary>
        /// Reloads the class's users right away so that _childrenVM.Users is filled before the
        /// first bind.
        /// </summary>
        public ClassResultsView(ClassViewModel vm, AccountManagementViewClass amvc)
        {
            _base = amvc;
            _viewModel = vm;
            _childrenVM = BaseViewModel.CurrentClassViewModel.ChildrenVM;
            _childrenVM.ReloadUsers();
        }

        /// <summary>
        /// Rebinds only while the view is visible. reloadNeeded is true, so BindDataOnly may reload
        /// users and starts a progress refresh. onlyChangePeriod is false, so the cached row data
        /// is dropped and built again.
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();
            if (IsVisible)
            {
                _childrenVM = BaseViewModel.CurrentClassViewModel.ChildrenVM;
                _childrenVM.ReloadUsers();
                SetIconsByType();
                // The task flag follows _currentType, and the field survives between starts, so
                // returning to this screen keeps the tab that was shown before.
                BindData(llData, _currentPeriod, false, _currentType != 0, true);
            }
        }

        #endregion Constructors

        public override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
        }

        /// <summary>
        /// The class's results: the back button and the class name, the period (7 or 28 days) and
        /// what the columns show (0 activity, 1 the required tasks), the column titles with their
        /// sort arrows and option icons, and the pupils' rows (OnStart binds them) with the level
        /// popup over them.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The base view supplies Layout. Everything it held is removed and replaced by the
            // vertical root built here, and the base view itself is what gets returned.
            var v = base.OnCreateView(inflater, container, savedInstanceState);
            Layout.RemoveAllViews();
            var root = new LinearLayout(Context) { Orientation = Orientation.Vertical, Background = Gradient(null, null) };
            Layout.AddView(root, UIHelpers.LP.MM);

            var header = new LinearLayout(Context);
            _btnBack = new ImageView(Context);
            _btnBack.SetImageResource(Resource.Drawable.back);
            header.AddView(_btnBack, new LinearLayout.LayoutParams((int)(50 * lu), (int)(50 * lu)));
            header.AddView(new TextView(Context) { Text = _viewModel.ClassName }, new LinearLayout.LayoutParams(UIHelpers.LP.WW) { Weight = 1 });
            root.AddView(header, UIHelpers.LP.MW);

            // CreateHorizontalTabControl fills these lists with its buttons in label order, so
            // index 0 is the first label. The loop below adds a second Click handler to each
            // button, alongside the restyling handler the control already attached.
            var periods = new List<View>();
            // Both strips start with index 0 selected, which matches the initial seven-day period
            // and type 0.
            root.AddView(CreateHorizontalTabControl(new List<string> { BaseViewModel.LocalizedString("reportVM_7days"), BaseViewModel.LocalizedString("reportVM_28days") },
                Color.Black, Color.White, (int)(34 * lu), (int)(30 * lu), 0, ref periods), UIHelpers.LP.MW);
            var types = new List<View>();
            root.AddView(CreateHorizontalTabControl(new List<string> { BaseViewModel.LocalizedString("classResultsVM_Results"), BaseViewModel.LocalizedString("classResultsVM_Goals") },
                Color.Black, Color.White, (int)(34 * lu), (int)(30 * lu), 0, ref types), UIHelpers.LP.MW);
            for (int i = 0; i < 2; i++)
            {
                // period and type are copied into locals declared inside the loop. A lambda that
                // captured the for variable i would see its final value 2 instead.
                var period = i == 0 ? ReportViewModel.ReportPeriodEnum.Seven : ReportViewModel.ReportPeriodEnum.Month;
                int type = i;
                // A period change keeps the cached rows (onlyChangePeriod true); it only sets the
                // new period on them and resorts. A type change swaps the header icons first and
                // then rebuilds the row data.
                periods[i].Click += (s, e) => { _currentPeriod = period; BindData(llData, _currentPeriod, true, _currentType != 0); };
                types[i].Click += (s, e) => { _currentType = type; SetIconsByType(); BindData(llData, _currentPeriod, false, _currentType != 0); };
            }

            // Title keys in column order. A title's index is the column number that SetOrderCol,
            // SortData and SetOrdering use, so this order must match the cells AddRow creates.
            var titles = new[] { "homeAccessVM_Name", "classResultsVM_CurrentLevel", "classResultsVM_CompletedTasks", "classResultsVM_QuestionsAnswered", "classResultsVM_AILegend",
                "classResultsVM_ActiveDays", "classResultsVM_ActiveMins", "classResultsVM_AllCompletedTasks", "classResultsVM_BooksRead", "classResultsVM_BooksListened", "classResultsVM_BooksRecorded" };
            // Name weight 3 plus ten columns of weight 1 gives the WeightSum of 13. AddRow uses
            // the same split, so the titles line up with the row cells.
            var columns = new LinearLayout(Context) { WeightSum = 13 };
            var orders = new ImageView[titles.Length];
            var icons = new ImageView[titles.Length];
            for (int i = 0; i < titles.Length; i++)
            {
                int col = i;
                var cell = new LinearLayout(Context) { Orientation = Orientation.Vertical };
                cell.AddView(new TextView(Context) { Text = BaseViewModel.LocalizedString(titles[i]) }, UIHelpers.LP.WW);
                cell.AddView(icons[i] = new ImageView(Context), UIHelpers.LP.WW);
                cell.AddView(orders[i] = new ImageView(Context), UIHelpers.LP.WW);
                // Clicking a title picks or reverses the sort for the current type, then rebinds
                // from the cache.
                cell.Click += (s, e) => { SetOrderCol(col); BindData(llData, _currentPeriod, true, _currentType != 0); };
                columns.AddView(cell, new LinearLayout.LayoutParams(0, UIHelpers.LP.WC) { Weight = i == 0 ? 3 : 1 });
            }
            root.AddView(columns, UIHelpers.LP.MW);
            (_imOrder1, _imOrder2, _imOrder3, _imOrder4, _imOrder5, _imOrder6, _imOrder7, _imOrder8, _imOrder9, _imOrder10, _imOrder11) =
                (orders[0], orders[1], orders[2], orders[3], orders[4], orders[5], orders[6], orders[7], orders[8], orders[9], orders[10]);
            // The option icons: level-up over the level, the test book over its score, and over
            // the first three activity columns reading, listening and recording (SetIconsByType).
            (_im1b, _imAiNum, _im1, _im2, _im3) = (icons[1], icons[4], icons[5], icons[6], icons[7]);
            // These two images do not depend on the type; SetIconsByType only recolours them.
            _im1b.SetImageResource(Resource.Drawable.level_up);
            _imAiNum.SetImageResource(Resource.Drawable.test_book_en);

            // Rows scroll inside a FrameLayout so the popup can float over them. Each level click
            // sets the popup's position from row coordinates.
            var rows = new FrameLayout(Context);
            var scroll = new ScrollView(Context);
            llData = new LinearLayout(Context) { Orientation = Orientation.Vertical };
            scroll.AddView(llData, UIHelpers.LP.MW);
            rows.AddView(scroll, UIHelpers.LP.MM);
            _lPopup = CreatePopup();
            rows.AddView(_lPopup, UIHelpers.LP.MW);
            // Height 0 with weight 1 makes the row area take whatever height is left below the
            // header, tabs and titles.
            root.AddView(rows, new LinearLayout.LayoutParams(UIHelpers.LP.MW) { Height = 0, Weight = 1 });
            return v;
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
        }

        #region Private Methods

        /// <summary>
        /// Clicking the current sort column flips its direction. Clicking another column selects it
        /// and starts descending (_isAsc false). Example: with column 2 ascending, a click on
        /// column 2 gives descending; a click on column 5 then gives column 5 descending, and a
        /// second click on 5 gives ascending. Only types 0 and 1 have sort state; any other type
        /// value changes nothing.
        /// </summary>
        private void SetOrderCol(int col)
        {
            if (_currentType == 0)
            {
                if (_orderingColumn_Type0 == col)
                {
                    _isAsc_Type0 = !_isAsc_Type0;
                }
                else
                {
                    _isAsc_Type0 = false;
                    _orderingColumn_Type0 = col;
                }
            }
            else if (_currentType == 1)
            {
                if (_orderingColumn_Type1 == col)
                {
                    _isAsc_Type1 = !_isAsc_Type1;
                }
                else
                {
                    _isAsc_Type1 = false;
                    _orderingColumn_Type1 = col;
                }
            }
        }

        /// <summary>
        /// Shows the direction arrow under the current type's sort column only. Every column first
        /// gets the arrow image (down for ascending, up for descending), and each column other than
        /// col has it cleared with resource 0. Example: col 3 ascending leaves only _imOrder4
        /// showing the down arrow.
        /// </summary>
        private void SetOrdering()
        {
            int col = _currentType == 0 ? _orderingColumn_Type0 : _orderingColumn_Type1;
            bool isAsc = _currentType == 0 ? _isAsc_Type0 : _isAsc_Type1;

            _imOrder1.SetImageResource(isAsc ? Resource.Drawable.down : Resource.Drawable.up);
            if (col != 0)
                _imOrder1.SetImageResource(0);
            _imOrder2.SetImageResource(isAsc ? Resource.Drawable.down : Resource.Drawable.up);
            if (col != 1)
                _imOrder2.SetImageResource(0);
            _imOrder3.SetImageResource(isAsc ? Resource.Drawable.down : Resource.Drawable.up);
            if (col != 2)
                _imOrder3.SetImageResource(0);
            _imOrder4.SetImageResource(isAsc ? Resource.Drawable.down : Resource.Drawable.up);
            if (col != 3)
                _imOrder4.SetImageResource(0);
            _imOrder5.SetImageResource(isAsc ? Resource.Drawable.down : Resource.Drawable.up);
            if (col != 4)
                _imOrder5.SetImageResource(0);
            _imOrder6.SetImageResource(isAsc ? Resource.Drawable.down : Resource.Drawable.up);
            if (col != 5)
                _imOrder6.SetImageResource(0);
            _imOrder7.SetImageResource(isAsc ? Resource.Drawable.down : Resource.Drawable.up);
            if (col != 6)
                _imOrder7.SetImageResource(0);
            _imOrder8.SetImageResource(isAsc ? Resource.Drawable.down : Resource.Drawable.up);
            if (col != 7)
                _imOrder8.SetImageResource(0);
            _imOrder9.SetImageResource(isAsc ? Resource.Drawable.down : Resource.Drawable.up);
            if (col != 8)
                _imOrder9.SetImageResource(0);
            _imOrder10.SetImageResource(isAsc ? Resource.Drawable.down : Resource.Drawable.up);
            if (col != 9)
                _imOrder10.SetImageResource(0);
            _imOrder11.SetImageResource(isAsc ? Resource.Drawable.down : Resource.Drawable.up);
            if (col != 10)
                _imOrder11.SetImageResource(0);
        }

        /// <summary>
        /// Swaps the images of the three activity/task icons and restyles all five option icons.
        /// Type 0 gives a transparent cell, a white tint and full alpha. Type 1 gives a translucent
        /// white rounded cell, the blue tint and alpha 100. After each bind, SetHeadersButtons
        /// adjusts the type 1 look from the pupils' flags.
        /// </summary>
        private void SetIconsByType()
        {
            _im1.SetImageResource(_currentType == 0 ? Resource.Drawable.test_book_en : Resource.Drawable.flag_en);
            _im2.SetImageResource(_currentType == 0 ? Resource.Drawable.check_rst : Resource.Drawable.flag2_en);
            _im3.SetImageResource(_currentType == 0 ? Resource.Drawable.level_up : Resource.Drawable.recordings);

            // Each icon's parent is its title cell from OnCreateView, so the cast to LinearLayout
            // holds. Each cell gets a drawable of its own.
            GradientDrawable g1 = new GradientDrawable();
            g1.SetColor(_currentType == 0 ? Color.Transparent : Color.White.SetAlpha(50));
            g1.SetCornerRadius(20 * lu);
            (_im1b.Parent as LinearLayout).Background = g1;
            _im1b.SetColorFilter(_currentType == 0 ? Color.White : Color.ParseColor(_colorBlue));
            _im1b.SetAlpha(_currentType == 0 ? 255 : 100);

            GradientDrawable g1_1 = new GradientDrawable();
            g1_1.SetColor(_currentType == 0 ? Color.Transparent : Color.White.SetAlpha(50));
            g1_1.SetCornerRadius(20 * lu);
            (_imAiNum.Parent as LinearLayout).Background = g1_1;
            _imAiNum.SetColorFilter(_currentType == 0 ? Color.White : Color.ParseColor(_colorBlue));
            _imAiNum.SetAlpha(_currentType == 0 ? 255 : 100);

            GradientDrawable g2_1 = new GradientDrawable();
            g2_1.SetColor(_currentType == 0 ? Color.Transparent : Color.White.SetAlpha(50));
            g2_1.SetCornerRadius(20 * lu);
            (_im1.Parent as LinearLayout).Background = g2_1;
            _im1.SetColorFilter(_currentType == 0 ? Color.White : Color.ParseColor(_colorBlue));
            _im1.SetAlpha(_currentType == 0 ? 255 : 100);

            GradientDrawable g2 = new GradientDrawable();
            g2.SetColor(_currentType == 0 ? Color.Transparent : Color.White.SetAlpha(50));
            g2.SetCornerRadius(20 * lu);
            (_im2.Parent as LinearLayout).Background = g2;
            _im2.SetColorFilter(_currentType == 0 ? Color.White : Color.ParseColor(_colorBlue));
            _im2.SetAlpha(_currentType == 0 ? 255 : 100);

            GradientDrawable g3 = new GradientDrawable();
            g3.SetColor(_currentType == 0 ? Color.Transparent : Color.White.SetAlpha(50));
            g3.SetCornerRadius(20 * lu);
            (_im3.Parent as LinearLayout).Background = g3;
            _im3.SetColorFilter(_currentType == 0 ? Color.White : Color.ParseColor(_colorBlue));
            _im3.SetAlpha(_currentType == 0 ? 255 : 100);
        }

        /// <summary>
        /// Builds the level popup once: a label with the view's language name, then a row made of
        /// the decrease button, the level text (_tvPG) and the increase button. The returned layout
        /// becomes _lPopup. Its Tag, set by a row's level click, tells the handlers which entry of
        /// _usersData to change.
        /// </summary>
        private LinearLayout CreatePopup()
        {
            int textSize = 17;
            Color popupBackColor = Color.White;
            // Color is a struct, so setting A changes only this local copy.
            popupBackColor.A = 200;
            Color popupBackColor2 = Color.White;
            popupBackColor2.A = 20;

            GradientDrawable ld_popup_text = new GradientDrawable();
            ld_popup_text.SetColor(popupBackColor);
            ld_popup_text.SetCornerRadius(20 * lu);

            GradientDrawable ld_popup_values = new GradientDrawable();
            ld_popup_values.SetStroke((int)(1 * lu), Color.LightGray);
            ld_popup_values.SetColor(Color.White.SetAlpha(200));
            ld_popup_values.SetCornerRadius(20 * lu);

            GradientDrawable ld_popup_imageBorder = new GradientDrawable();
            ld_popup_imageBorder.SetColor(Color.White);
            ld_popup_imageBorder.SetCornerRadius(20 * lu);

            GradientDrawable ld_popup_hidden = new GradientDrawable();
            ld_popup_hidden.SetColor(Color.White.SetAlpha(50));
            ld_popup_hidden.SetCornerRadius(20 * lu);

            LinearLayout llSpanish = new LinearLayout(Context);
            // Starts visible when Spanish is among the target languages and gone otherwise. A
            // row's level click later sets it visible either way.
            llSpanish.Visibility = ViewModel.BaseViewModel.TargetLanguages.FirstOrDefault(x => x.ID == (int)Common.Enums.Language.Spanish) != null ? ViewStates.Visible : ViewStates.Gone;
            llSpanish.WeightSum = 3f;

            LinearLayout llTG = new LinearLayout(Context);
            llTG.SetBackgroundDrawable(ld_popup_text);
            TextView tvTopGuidedtitle = new TextView(Context);
            tvTopGuidedtitle.SetTextColor(Resource.Color.dark_blue.ToColor(Context));

            // A negative language value falls back to English for the label. The enum name is
            // lower-cased to form the localisation key, and UppercaseFirst then capitalises the
            // result.
            string g2GLText = (int)_viewModel.Language >= 0 ? ViewModel.BaseViewModel.LocalizedString(_viewModel.Language.ToString().ToLower()) : ViewModel.BaseViewModel.LocalizedString(Common.Enums.Language.English.ToString().ToLower());
            tvTopGuidedtitle.Text = UppercaseFirst(g2GLText);
            tvTopGuidedtitle.Typeface = Typeface.CreateFromAsset(Activity.Assets, ViewModel.Settings.InstructionsFont);
            tvTopGuidedtitle.SetTextSize(ComplexUnitType.Sp, textSize);
            llTG.AddView(tvTopGuidedtitle, new LinearLayout.LayoutParams(UIHelpers.LP.WW) { Weight = 1, Gravity = GravityFlags.Left | GravityFlags.CenterVertical, LeftMargin = (int)(20 * lu) });

            LinearLayout llLeveldecrease = new LinearLayout(Context);
            llLeveldecrease.Elevation = 3 * lu;
            llLeveldecrease.TranslationZ = 3 * lu;
            llLeveldecrease.SetGravity(GravityFlags.CenterVertical);
            llLeveldecrease.SetBackgroundDrawable(ld_popup_values);
            ImageView iv_Level_Decrease = new ImageView(Context);
            iv_Level_Decrease.SetScaleType(ImageView.ScaleType.CenterInside);
            iv_Level_Decrease.SetAdjustViewBounds(true);
            iv_Level_Decrease.SetImageResource(Resource.Drawable.page_decrease);
            iv_Level_Decrease.SetColorFilter(Resource.Color.dark_blue.ToColor(Context));
            _tvPG = new TextView(Context);
            _tvPG.Elevation = 3 * lu;
            _tvPG.TranslationZ = 3 * lu;
            _tvPG.SetBackgroundDrawable(ld_popup_imageBorder);
            // Starts at the lowest level available for the language, with 0 shown as "*". Each
            // level click replaces it with that row's level.
            _tvPG.Text = ViewModel.BaseViewModel.LevelsForLanguage(_viewModel.Language).Min().ToString();
            _tvPG.Text = _tvPG.Text == "0" ? "*" : _tvPG.Text;
            _tvPG.SetTextSize(ComplexUnitType.Sp, textSize);
            _tvPG.SetTextColor(Resource.Color.dark_blue.ToColor(Context));
            _tvPG.Typeface = Typeface.CreateFromAsset(Activity.Assets, ViewModel.Settings.InstructionsFont);
            _tvPG.Gravity = GravityFlags.Center;
            ImageView iv_Level_Increase = new ImageView(Context);
            iv_Level_Increase.SetScaleType(ImageView.ScaleType.CenterInside);
            iv_Level_Increase.SetAdjustViewBounds(true);
            iv_Level_Increase.SetImageResource(Resource.Drawable.page_increase);
            iv_Level_Increase.SetColorFilter(Resource.Color.dark_blue.ToColor(Context));
            llLeveldecrease.AddView(iv_Level_Decrease, new LinearLayout.LayoutParams((int)(30 * lu), (int)(30 * lu)) { Gravity = GravityFlags.CenterVertical, LeftMargin = (int)(10 * lu), RightMargin = (int)(10 * lu) });
            llLeveldecrease.AddView(_tvPG, new LinearLayout.LayoutParams((int)(35 * lu), (int)(35 * lu)) { Gravity = GravityFlags.CenterVertical });
            llLeveldecrease.AddView(iv_Level_Increase, new LinearLayout.LayoutParams((int)(30 * lu), (int)(30 * lu)) { Gravity = GravityFlags.CenterVertical, LeftMargin = (int)(10 * lu), RightMargin = (int)(10 * lu) });

            llTG.AddView(llLeveldecrease, new LinearLayout.LayoutParams(UIHelpers.LP.WM) { Gravity = GravityFlags.Right });

            llSpanish.AddView(llTG, new LinearLayout.LayoutParams(UIHelpers.LP.WM) { Weight = 2, Width = 0 });

            // Raises the level of the row stored in the popup's Tag by one while it is below the
            // language's highest level; at the maximum the click does nothing. Example: with
            // levels 0 to 10 and "*" showing, selval is 0, the pupil is saved at level 1, and "1"
            // is shown.
            iv_Level_Increase.Click += (s, e) =>
            {
                int selval = int.Parse(_tvPG.Text == "*" ? "0" : _tvPG.Text);
                if (selval < ViewModel.BaseViewModel.LevelsForLanguage(_viewModel.Language).Max())
                {
                    // The row index comes from the popup's Tag, which the level click copied from
                    // the row cell. It therefore points into _usersData as ordered at the last
                    // bind.
                    var rowStr = llSpanish.Tag.ToString();
                    int row = int.Parse(rowStr);
                    IBelvedexUser user = _usersData[row].Item1;

                    // A fresh ChildViewModel wraps the stored user. The level is set for the
                    // view's language and saved, and the back button stays disabled while Save
                    // runs.
                    ChildViewModel childVM = new ChildViewModel(10, 10, user);
                    childVM.SetReadingLevelForLanguage(_viewModel.Language, selval + 1, true);
                    // The flag is raised before saving so the previous screen is told to refresh,
                    // even though this list is only patched and not rebound.
                    _neededRefreshData = true;
                    _btnBack.Enabled = false;
                    childVM.Save(true);
                    _btnBack.Enabled = true;
                    // The new level goes into both the popup and the row's level cell, with 0
                    // shown as "*". The row cell also turns white, dropping the red used for
                    // pupils at 100 % completed tasks.
                    _tvPG.Text = (selval + 1).ToString() == "0" ? "*" : (selval + 1).ToString();
                    _tvGG.Text = _tvPG.Text;
                    _tvGG.SetTextColor(Color.White);

                    // Patches the clicked row in place. The RelativeLayout child is the score
                    // cell, and the TextView children are the plain value cells.
                    for (int i = 0; i < _Row.ChildCount; i++)
                    {
                        if (_Row.GetChildAt(i) as RelativeLayout is RelativeLayout rlRow)
                        {
                            // The score cell's two texts are found by their tags "value" and
                            // "level", which AddRow sets.
                            var tvAI = rlRow.FindViewWithTag("value") as TextView;

                            var aiNum = _ClickedRowNum.ToString();
                            int aiNumInt = int.Parse(aiNum);
                            int bestLevel = -1;
                            string percent = "";

                            // The score text and best level are recomputed from the row's cached
                            // ReportViewModel. If there is no progress, or the analyzed level is
                            // below 0, the text is cleared and the level stays -1, which hides the
                            // badge. The results are written back into the row data so that
                            // sorting on column 4 sees them.
                            var discType = _usersData[aiNumInt].Item3;
                            if (discType.Progress != null)
                            {
                                if (discType.Progress.AnalyzedLevel >= 0)
                                {
                                    percent = AiResultsViewModel.GetMagicNumberOrPercent(discType.Progress.PercentCorrectReadingWords, discType.Progress.BestTestMagicNumber);
                                    bestLevel = discType.Progress.AnalyzedLevel;
                                    tvAI.Text = percent;
                                }
                                else
                                    tvAI.Text = "";
                            }
                            else
                            {
                                tvAI.Text = "";
                            }

                            var tvLevel = rlRow.FindViewWithTag("level") as TextView;
                            tvLevel.Text = bestLevel.ToString();
                            tvLevel.Visibility = bestLevel > -1 ? ViewStates.Visible : ViewStates.Invisible;
                            _usersData[aiNumInt].Item4 = bestLevel;
                            _usersData[aiNumInt].Item5 = percent;
                        }

                        if (_Row.GetChildAt(i) as TextView is TextView tvRow)
                        {
                            // Any cell whose text contains "%" is reset to "0 %". In AddRow those
                            // are the completed-tasks and questions cells.
                            if (tvRow.Text.Contains("%"))
                            {
                                tvRow.Text = $"0 %";
                            }
                            else if (tvRow.Tag != null && tvRow.Tag.ToString() == "read_" + _ClickedRowNum.ToString())
                            {
                                var aiNum = _ClickedRowNum.ToString();
                                int aiNumInt = int.Parse(aiNum);
                                var result = _usersData[aiNumInt].Item3.GetPercentReadCalc(selval + 1, false);
                                tvRow.Text = $"{result.Item2}/{result.Item1}";
                            }
                            else if (tvRow.Tag != null && tvRow.Tag.ToString() == "listen_" + _ClickedRowNum.ToString())
                            {
                                var aiNum = _ClickedRowNum.ToString();
                                int aiNumInt = int.Parse(aiNum);
                                var result = _usersData[aiNumInt].Item3.GetPercentListenedCalc(selval + 1, false);
                                tvRow.Text = $"{result.Item2}/{result.Item1}";
                            }
                            else if (tvRow.Tag != null && tvRow.Tag.ToString() == "record_" + _ClickedRowNum.ToString())
                            {
                                var aiNum = _ClickedRowNum.ToString();
                                int aiNumInt = int.Parse(aiNum);
                                var result = _usersData[aiNumInt].Item3.GetPercentRecordedCompletedCalc(selval + 1, false);
                                tvRow.Text = $"{result.Item2}/{result.Item1}";
                            }
                        }
                    }
                }
            };
            // Lowering a level needs confirmation, so this handler only prepares the change. Above
            // the lowest level it keeps a ChildViewModel for the row in _selUserForMinus and opens
            // ConfirmDlg under request code 1; OnActivityResult makes the change. At the lowest
            // level the click does nothing.
            iv_Level_Decrease.Click += (s, e) =>
            {
                int selval = int.Parse(_tvPG.Text == "*" ? "0" : _tvPG.Text);
                if (selval > ViewModel.BaseViewModel.LevelsForLanguage(_viewModel.Language).Min())
                {
                    var rowStr = llSpanish.Tag.ToString();
                    int row = int.Parse(rowStr);
                    IBelvedexUser user = _usersData[row].Item1;

                    ChildViewModel childVM = new ChildViewModel(10, 10, user);
                    _selUserForMinus = childVM;
                    // Both placeholders of the warning get the target level, with 0 shown as "*".
                    // Example: from level 2 it names level 1.
                    var questionStr = string.Format(childVM.StrLevelChangeWarning, selval - 1 == 0 ? "*" : (selval - 1).ToString(), selval - 1 == 0 ? "*" : (selval - 1).ToString());

                    Intent confirmPopup = new Intent(Activity, typeof(Controls.ConfirmDlg));
                    confirmPopup.PutExtra(ConfirmDlg.PARAM_QUESTION, questionStr);
                    confirmPopup.PutExtra(ConfirmDlg.PARAM_OK, childVM.StrLevelChangeContinue);
                    confirmPopup.PutExtra(ConfirmDlg.PARAM_CANCEL, _viewModel.StrCancel);
                    StartActivityForResult(confirmPopup, 1);
                }
            };
            return llSpanish;
        }

        /// <summary>
        /// Handles three dialog results: 1 confirms a level decrease, 3 opens the pupil's profile,
        /// and 4 either prints the table or shows an email notice. For these codes, a result other
        /// than Ok changes nothing here.
        /// </summary>
        public override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (requestCode == 1)
            {
                if (resultCode == Result.Ok)
                {
                    if (_selUserForMinus != null)
                    {
                        // The popup still shows the level from before the dialog, so selval is the
                        // current level and the pupil is saved one below it. Example: "3" becomes
                        // 2, and from "1" the new level 0 is shown as "*".
                        int selval = int.Parse(_tvPG.Text == "*" ? "0" : _tvPG.Text);
                        _selUserForMinus.SetReadingLevelForLanguage(_viewModel.Language, selval - 1, true);
                        _neededRefreshData = true;
                        _btnBack.Enabled = false;
                        _selUserForMinus.Save(true);
                        _btnBack.Enabled = true;
                        _tvPG.Text = (selval - 1).ToString() == "0" ? "*" : (selval - 1).ToString();
                        _tvGG.Text = _tvPG.Text;
                        _tvGG.SetTextColor(Color.White);

                        // Same in-place patch of the clicked row as in the increase handler,
                        // computed for the lowered level.
                        for (int i = 0; i < _Row.ChildCount; i++)
                        {
                            if (_Row.GetChildAt(i) as RelativeLayout is RelativeLayout rlRow)
                            {
                                var tvAI = rlRow.FindViewWithTag("value") as TextView;

                                var aiNum = _ClickedRowNum.ToString();
                                int aiNumInt = int.Parse(aiNum);
                                int bestLevel = -1;
                                string percent = "";

                                var discType = _usersData[aiNumInt].Item3;
                                if (discType.Progress != null)
                                {
                                    if (discType.Progress.AnalyzedLevel >= 0)
                                    {
                                        percent = AiResultsViewModel.GetMagicNumberOrPercent(discType.Progress.PercentCorrectReadingWords, discType.Progress.BestTestMagicNumber);
                                        bestLevel = discType.Progress.AnalyzedLevel;
                                        tvAI.Text = percent;
                                    }
                                    else
                                        tvAI.Text = "";
                                }
                                else
                                {
                                    tvAI.Text = "";
                                }

                                var tvLevel = rlRow.FindViewWithTag("level") as TextView;
                                tvLevel.Text = bestLevel.ToString();
                                tvLevel.Visibility = bestLevel > -1 ? ViewStates.Visible : ViewStates.Invisible;
                                _usersData[aiNumInt].Item4 = bestLevel;
                                _usersData[aiNumInt].Item5 = percent;
                            }

                            if (_Row.GetChildAt(i) as TextView is TextView tvRow)
                            {
                                if (tvRow.Text.Contains("%"))
                                {
                                    tvRow.Text = $"0 %";
                                }
                                else if (tvRow.Tag != null && tvRow.Tag.ToString() == "read_" + _ClickedRowNum.ToString())
                                {
                                    var aiNum = _ClickedRowNum.ToString();
                                    int aiNumInt = int.Parse(aiNum);
                                    var result= _usersData[aiNumInt].Item3.GetPercentReadCalc(selval - 1, false);
                                    tvRow.Text = $"{result.Item2}/{result.Item1}";
                                }
                                else if (tvRow.Tag != null && tvRow.Tag.ToString() == "listen_" + _ClickedRowNum.ToString())
                                {
                                    var aiNum = _ClickedRowNum.ToString();
                                    int aiNumInt = int.Parse(aiNum);
                                    var result = _usersData[aiNumInt].Item3.GetPercentListenedCalc(selval - 1, false);
                                    tvRow.Text = $"{result.Item2}/{result.Item1}";
                                }
                                else if (tvRow.Tag != null && tvRow.Tag.ToString() == "record_" + _ClickedRowNum.ToString())
                                {
                                    var aiNum = _ClickedRowNum.ToString();
                                    int aiNumInt = int.Parse(aiNum);
                                    var result = _usersData[aiNumInt].Item3.GetPercentRecordedCompletedCalc(selval - 1, false);
                                    tvRow.Text = $"{result.Item2}/{result.Item1}";
                                }
                            }
                        }
                    }
                }
            }

            if (requestCode == 3)
            {
                if (resultCode == Result.Ok)
                {
                    // _ClickedRowNum is the row chosen before the dialog opened, set either by the
                    // name click or by OpenProfileRecordsTab.
                    var aiNum = _ClickedRowNum.ToString();
                    int aiNumInt = int.Parse(aiNum);
                    IBelvedexUser user = _usersData[aiNumInt].Item1;

                    // The user is handed to UserView through its static members before the
                    // activity starts. Tab 3 is chosen only when the dialog came from a score or
                    // recordings click.
                    UserView.SetUserView(user.UserEnumType, user);
                    if (_openRecordingTab)
                        UserView._currentTab = 3;
                    StartFragmentActivity<UserView>(false);
                }
            }

            if (requestCode == 4)
            {
                if (resultCode == Result.Ok)
                {
                    // The dialog returns its choice in the "result" extra. "print" prints;
                    // anything else shows the email notice.
                    if (data != null && data.GetStringExtra("result").Equals("print"))
                    {
                        // The WebView is never attached to the layout. The callback given to
                        // ClassListView.PrintWebViewClient receives the view and passes its print
                        // adapter to the system PrintManager as a job named "Class-Results".
                        WebView webView = new WebView(Context);
                        string html = string.Empty;
                        // GenerateHtml reads _usersData in its current sorted order, so the
                        // printout follows the table's order.
                        html = GenerateHtml(_viewModel.ClassName, _currentPeriod);
                        webView.SetWebViewClient(new ClassListView.PrintWebViewClient(view =>
                        {
                            PrintManager printManager = (PrintManager)view.Context.GetSystemService(global::Android.Content.Context.PrintService);
                            printManager.Print("Class-Results", view.CreatePrintDocumentAdapter(), null);
                        }));
                        // The images are embedded as data URIs by GetBase64Image, so the page is
                        // loaded with a null base URL.
                        webView.LoadDataWithBaseURL(null, html, "text/HTML", "UTF-8", null);
                    }
                    else
                    {
                        // Single-button notice: the OK text goes into the cancel slot and the OK
                        // button is hidden.
                        Intent errorViewData = new Intent(Activity, typeof(ConfirmDlg));
                        errorViewData.PutExtra(ConfirmDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("userVM_ClassResultsEmail"));
                        errorViewData.PutExtra(ConfirmDlg.PARAM_CANCEL, BaseViewModel.LocalizedString("baseVM_OKAlert"));
                        errorViewData.PutExtra(ConfirmDlg.PARAM_OK_HIDDEN, true);
                        StartActivity(errorViewData);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds every visible row on the UI thread. Row data is reused between calls only when
        /// onlyChangePeriod is true and the cached count still equals the user count; otherwise
        /// each pupil gets a new ReportViewModel. Then the period is set on every row, the list is
        /// sorted, and rows are added with alternating backgrounds. The header icons are updated
        /// once the last row is in.
        /// </summary>
        private void BindDataOnly(LinearLayout llData, ReportViewModel.ReportPeriodEnum period, bool onlyChangePeriod, bool isTaskMode = false, bool reloadNeeded = false)
        {
            if (reloadNeeded)
            {
                // The user list is reloaded only when UserView has flagged a change. Otherwise the
                // list from the last reload is kept.
                if (UserView._neededRefreshData)
                {
                    BaseViewModel.CurrentClassViewModel.ChildrenVM.ReloadUsers();
                    _childrenVM = BaseViewModel.CurrentClassViewModel.ChildrenVM;
                }
#pragma warning disable CS4014
                _viewModel.RefreshProgress();
#pragma warning restore CS4014
                SetIconsByType();
            }

            // An open popup refers to a row that is about to be removed, so it is hidden first.
            if (_lPopup != null && _lPopup.Visibility == ViewStates.Visible)
                _lPopup.Visibility = ViewStates.Invisible;
            llData.RemoveAllViews();
            SetOrdering();

            // Example: switching the period with 12 cached rows and 12 users keeps all 12
            // ReportViewModels. A type switch, or a 13th user, clears the cache and rebuilds every
            // row.
            if (!onlyChangePeriod || _usersData.Count != _childrenVM.Users.Count)
                _usersData.Clear();

            for (int i = 0; i < _childrenVM.Users.Count; i++)
            {
                // Cached rows are matched by user ID, so only users without a row get a new one.
                RowData data = _usersData.FirstOrDefault(x => x.Item1.ID == _childrenVM.Users[i].ID);
                if (data == null)
                {
                    ReportViewModel reportVM = new ReportViewModel(1, 1, MainActivity.Self.Reachability, new ChildViewModel(10, 10, _childrenVM.Users[i]));
                    // Each report is switched to the view's language before its progress is read.
                    reportVM.ChangeLanguage((int)_viewModel.Language, true);

                    // The language entry may be null when the user has no entry for this language.
                    // Later code treats null as all flags off.
                    var user = _childrenVM.Users[i].GetLanguages().FirstOrDefault(x => x.LanguageID == (int)_viewModel.Language);
                    int bestLevel = -1;
                    string percent = "";
                    // -1 and an empty text mean there is no analyzed test. Both are kept in the
                    // row so that sorting and the popup can reuse them.
                    if (reportVM.Progress != null)
                    {
                        if (reportVM.Progress.AnalyzedLevel >= 0)
                        {
                            percent = AiResultsViewModel.GetMagicNumberOrPercent(reportVM.Progress.PercentCorrectReadingWords, reportVM.Progress.BestTestMagicNumber);
                            bestLevel = reportVM.Progress.AnalyzedLevel;
                        }
                    }

                    data = new RowData(_childrenVM.Users[i], user, reportVM, bestLevel, percent);
                    _usersData.Add(data);
                }
            }

            foreach (RowData rowdata in _usersData)
            {
                // The period is set on every cached row because a reused ReportViewModel still
                // holds the previous one, and SortData and GetData read it.
                rowdata.Item3.ReportPeriod = period;
            }

            SortData();

            for (int i = 0; i < _usersData.Count; i++)
            {
                RowData data = _usersData[i];
                // Even rows get alpha 10 and odd rows alpha 20. i is also the row number stored in
                // the row's tags.
                AddRow(llData, (i % 2 == 0 ? Color.White.SetAlpha(10) : Color.White.SetAlpha(20)), data, period, i, onlyChangePeriod, isTaskMode);
                // Runs only after the last row. With no users, the header icons keep the look
                // SetIconsByType gave them.
                if (i == _usersData.Count - 1)
                    SetHeadersButtons();
            }
        }

        /// <summary>
        /// Shows the loading overlay unless IsWorking reports true, then posts the bind back to the
        /// UI thread from a new thread. The whole bind and the removal of the overlay run on the UI
        /// thread after the current handler has returned, so callers cannot rely on the rows
        /// existing when BindData returns.
        /// </summary>
        private void BindData(LinearLayout llData, ReportViewModel.ReportPeriodEnum period, bool onlyChangePeriod, bool isTaskMode = false, bool reloadNeeded = false)
        {
            if (!IsWorking())
                ShowLoadingOverlay();
            Thread t1 = new Thread(() =>
            {
                Activity.RunOnUiThread(() =>
                {
                    BindDataOnly(llData, period, onlyChangePeriod, isTaskMode, reloadNeeded);
                    HideLoadingOverlay();
                });
            });
            t1.Start();
        }

        /// <summary>
        /// In task mode, marks each header option icon as fully set when every pupil has that flag:
        /// a white cell and alpha 255 when all have it, translucent white and alpha 100 otherwise.
        /// A missing language entry counts as off. Example: three pupils, two with reading
        /// required, leave _im1 dimmed. In activity mode the look matches SetIconsByType. Each
        /// result is also stored as a bool in the icon cell's Tag.
        /// </summary>
        private void SetHeadersButtons()
        {
            bool isAno1 = true;
            bool isAno2 = true;
            bool isAno3 = true;
            bool isAno4 = true;
            bool isAno5 = true;
            // Each flag only ever goes from true to false, so it ends true only if no row turned
            // it off.
            for (int i = 0; i < _usersData.Count; i++)
            {
                if (isAno1)
                    if (_usersData[i].Item2?.IsReadingRequired != true)
                        isAno1 = false;

                if (isAno2)
                    if (_usersData[i].Item2?.IsListeningRequired != true)
                        isAno2 = false;

                if (isAno3)
                    if (_usersData[i].Item2?.IsRecordingRequired != true)
                        isAno3 = false;

                if (isAno4)
                    if (_usersData[i].Item2?.IsLevelUp != true)
                        isAno4 = false;

                if (isAno5)
                    if (_usersData[i].Item2?.IsTestBookEnabled != true)
                        isAno5 = false;
            }

            // isAno4 (level-up) goes to _im1b and isAno5 (test book) to _imAiNum. isAno1 to isAno3
            // (reading, listening, recording) go to _im1 to _im3.
            GradientDrawable gd_01 = new GradientDrawable();
            gd_01.SetColor(_currentType == 0 ? Color.Transparent : isAno4 ? Color.White : Color.White.SetAlpha(50));
            gd_01.SetCornerRadius(20 * lu);
            (_im1b.Parent as LinearLayout).Background = gd_01;
            (_im1b.Parent as LinearLayout).Tag = isAno4;
            _im1b.SetColorFilter(_currentType == 0 ? Color.White : Color.ParseColor(_colorBlue));
            _im1b.SetAlpha(_currentType == 0 ? 255 : isAno4 ? 255 : 100);

            GradientDrawable gd_00_1 = new GradientDrawable();
            gd_00_1.SetColor(_currentType == 0 ? Color.Transparent : isAno5 ? Color.White : Color.White.SetAlpha(50));
            gd_00_1.SetCornerRadius(20 * lu);
            (_imAiNum.Parent as LinearLayout).Background = gd_00_1;
            (_imAiNum.Parent as LinearLayout).Tag = isAno5;
            _imAiNum.SetColorFilter(_currentType == 0 ? Color.White : Color.ParseColor(_colorBlue));
            _imAiNum.SetAlpha(_currentType == 0 ? 255 : isAno5 ? 255 : 100);

            GradientDrawable gd_00 = new GradientDrawable();
            gd_00.SetColor(_currentType == 0 ? Color.Transparent : isAno1 ? Color.White : Color.White.SetAlpha(50));
            gd_00.SetCornerRadius(20 * lu);
            (_im1.Parent as LinearLayout).Background = gd_00;
            (_im1.Parent as LinearLayout).Tag = isAno1;
            _im1.SetColorFilter(_currentType == 0 ? Color.White : Color.ParseColor(_colorBlue));
            _im1.SetAlpha(_currentType == 0 ? 255 : isAno1 ? 255 : 100);

            GradientDrawable gd_10 = new GradientDrawable();
            gd_10.SetColor(_currentType == 0 ? Color.Transparent : isAno2 ? Color.White : Color.White.SetAlpha(50));
            gd_10.SetCornerRadius(20 * lu);
            (_im2.Parent as LinearLayout).Background = gd_10;
            (_im2.Parent as LinearLayout).Tag = isAno2;
            _im2.SetColorFilter(_currentType == 0 ? Color.White : Color.ParseColor(_colorBlue));
            _im2.SetAlpha(_currentType == 0 ? 255 : isAno2 ? 255 : 100);

            GradientDrawable gd_20 = new GradientDrawable();
            gd_20.SetColor(_currentType == 0 ? Color.Transparent : isAno3 ? Color.White : Color.White.SetAlpha(50));
            gd_20.SetCornerRadius(20 * lu);
            (_im3.Parent as LinearLayout).Background = gd_20;
            (_im3.Parent as LinearLayout).Tag = isAno3;
            _im3.SetColorFilter(_currentType == 0 ? Color.White : Color.ParseColor(_colorBlue));
            _im3.SetAlpha(_currentType == 0 ? 255 : isAno3 ? 255 : 100);
        }

        /// <summary>
        /// Replaces _usersData with a new list sorted by the current type's column and direction.
        /// Enumerable.OrderBy is stable, so pupils with equal keys keep their previous relative
        /// order. Columns 0 to 4 sort the same way in both types. In type 0, columns 5 to 10 sort
        /// activity counts for the current period. Type 1 sorts the three required-task flags on
        /// columns 5 to 7 and has no branch for 8 to 10, which leaves the order as it was.
        /// </summary>
        private void SortData()
        {
            if (_currentType == 0)
            {
                if (_orderingColumn_Type0 == 0)
                {
                    if (_isAsc_Type0)
                    {
                        // Sorts on last name followed by first name as one string; a last name "B"
                        // and first name "A" give the key "BA".
                        _usersData = _usersData.OrderBy(x => x.Item1.Lastname + x.Item1.Firstname).ToList();
                    }
                    else
                    {
                        _usersData = _usersData.OrderByDescending(x => x.Item1.Lastname + x.Item1.Firstname).ToList();
                    }
                }

                if (_orderingColumn_Type0 == 1)
                {
                    if (_isAsc_Type0)
                    {
                        // ReadingLevel comes from the language entry. A missing entry gives null,
                        // which OrderBy puts before every number and OrderByDescending after them.
                        _usersData = _usersData.OrderBy(x => x.Item2?.ReadingLevel).ToList();
                    }
                    else
                    {
                        _usersData = _usersData.OrderByDescending(x => x.Item2?.ReadingLevel).ToList();
                    }
                }

                if (_orderingColumn_Type0 == 2)
                {
                    if (_isAsc_Type0)
                    {
                        _usersData = _usersData.OrderBy(x => x.Item3.PercentTasksCompleted).ToList();
                    }
                    else
                    {
                        _usersData = _usersData.OrderByDescending(x => x.Item3.PercentTasksCompleted).ToList();
                    }
                }

                if (_orderingColumn_Type0 == 3)
                {
                    if (_isAsc_Type0)
                    {
                        // Without UserProgress the questions percentage counts as 0.
                        _usersData = _usersData.OrderBy(x => x.Item3.UserProgress != null ? x.Item3.UserProgress.PercentQuestionsCorrectlyAnswered : 0).ToList();
                    }
                    else
                    {
                        _usersData = _usersData.OrderByDescending(x => x.Item3.UserProgress != null ? x.Item3.UserProgress.PercentQuestionsCorrectlyAnswered : 0).ToList();
                    }
                }

                if (_orderingColumn_Type0 == 4)
                {
                    if (_isAsc_Type0)
                    {
                        // The score is compared as text by the default string order, not as a
                        // number. In ascending order an empty or null text is replaced by "999";
                        // in descending order a null text is replaced by "".
                        _usersData = _usersData.OrderBy(x => !String.IsNullOrEmpty(x.Item5) ? x.Item5 : "999").ToList();
                    }
                    else
                    {
                        _usersData = _usersData.OrderByDescending(x => x.Item5 != null ? x.Item5 : "").ToList();
                    }
                }

                if (_orderingColumn_Type0 == 5)
                {
                    if (_isAsc_Type0)
                    {
                        // Activity counts are read for the period each row's report holds, which
                        // BindDataOnly set just before sorting. A row without progress counts as
                        // 0.
                        _usersData = _usersData.OrderBy(x => x.Item3.Progress != null ? x.Item3.ReportPeriod == ReportViewModel.ReportPeriodEnum.Seven ? x.Item3.Progress.DaysLoggedInSevenDays : x.Item3.Progress.DaysLoggedInTwentyEightDays : 0).ToList();
                    }
                    else
                    {
                        _usersData = _usersData.OrderByDescending(x => x.Item3.Progress != null ? x.Item3.ReportPeriod == ReportViewModel.ReportPeriodEnum.Seven ? x.Item3.Progress.DaysLoggedInSevenDays : x.Item3.Progress.DaysLoggedInTwentyEightDays : 0).ToList();
                    }
                }

                if (_orderingColumn_Type0 == 6)
                {
                    if (_isAsc_Type0)
                    {
                        _usersData = _usersData.OrderBy(x => x.Item3.Progress != null ? x.Item3.ReportPeriod == ReportViewModel.ReportPeriodEnum.Seven ? x.Item3.Progress.MinutesActiveSevenDays : x.Item3.Progress.MinutesActiveTwentyEightDays : 0).ToList();
                    }
                    else
                    {
                        _usersData = _usersData.OrderByDescending(x => x.Item3.Progress != null ? x.Item3.ReportPeriod == ReportViewModel.ReportPeriodEnum.Seven ? x.Item3.Progress.MinutesActiveSevenDays : x.Item3.Progress.MinutesActiveTwentyEightDays : 0).ToList();
                    }
                }

                if (_orderingColumn_Type0 == 7)
                {
                    if (_isAsc_Type0)
                    {
                        _usersData = _usersData.OrderBy(x => x.Item3.Progress != null ? x.Item3.ReportPeriod == ReportViewModel.ReportPeriodEnum.Seven ? x.Item3.Progress.TasksCompletedSevenDays : x.Item3.Progress.TasksCompletedTwentyEightDays : 0).ToList();
                    }
                    else
                    {
                        _usersData = _usersData.OrderByDescending(x => x.Item3.Progress != null ? x.Item3.ReportPeriod == ReportViewModel.ReportPeriodEnum.Seven ? x.Item3.Progress.TasksCompletedSevenDays : x.Item3.Progress.TasksCompletedTwentyEightDays : 0).ToList();
                    }
                }

                if (_orderingColumn_Type0 == 8)
                {
                    if (_isAsc_Type0)
                    {
                        _usersData = _usersData.OrderBy(x => x.Item3.Progress != null ? x.Item3.ReportPeriod == ReportViewModel.ReportPeriodEnum.Seven ? x.Item3.Progress.ReadSevenDays : x.Item3.Progress.ReadTwentyEightDays : 0).ToList();
                    }
                    else
                    {
                        _usersData = _usersData.OrderByDescending(x => x.Item3.Progress != null ? x.Item3.ReportPeriod == ReportViewModel.ReportPeriodEnum.Seven ? x.Item3.Progress.ReadSevenDays : x.Item3.Progress.ReadTwentyEightDays : 0).ToList();
                    }
                }

                if (_orderingColumn_Type0 == 9)
                {
                    if (_isAsc_Type0)
                    {
                        _usersData = _usersData.OrderBy(x => x.Item3.Progress != null ? x.Item3.ReportPeriod == ReportViewModel.ReportPeriodEnum.Seven ? x.Item3.Progress.ListenSevenDays : x.Item3.Progress.ListenTwentyEightDays : 0).ToList();
                    }
                    else
                    {
                        _usersData = _usersData.OrderByDescending(x => x.Item3.Progress != null ? x.Item3.ReportPeriod == ReportViewModel.ReportPeriodEnum.Seven ? x.Item3.Progress.ListenSevenDays : x.Item3.Progress.ListenTwentyEightDays : 0).ToList();
                    }
                }

                if (_orderingColumn_Type0 == 10)
                {
                    if (_isAsc_Type0)
                    {
                        _usersData = _usersData.OrderBy(x => x.Item3.Progress != null ? x.Item3.ReportPeriod == ReportViewModel.ReportPeriodEnum.Seven ? x.Item3.Progress.RecordSevenDays : x.Item3.Progress.RecordTwentyEightDays : 0).ToList();
                    }
                    else
                    {
                        _usersData = _usersData.OrderByDescending(x => x.Item3.Progress != null ? x.Item3.ReportPeriod == ReportViewModel.ReportPeriodEnum.Seven ? x.Item3.Progress.RecordSevenDays : x.Item3.Progress.RecordTwentyEightDays : 0).ToList();
                    }
                }
            }
            else if (_currentType == 1)
            {
                if (_orderingColumn_Type1 == 0)
                {
                    if (_isAsc_Type1)
                    {
                        _usersData = _usersData.OrderBy(x => x.Item1.Lastname + x.Item1.Firstname).ToList();
                    }
                    else
                    {
                        _usersData = _usersData.OrderByDescending(x => x.Item1.Lastname + x.Item1.Firstname).ToList();
                    }
                }

                if (_orderingColumn_Type1 == 1)
                {
                    if (_isAsc_Type1)
                    {
                        _usersData = _usersData.OrderBy(x => x.Item2?.ReadingLevel).ToList();
                    }
                    else
                    {
                        _usersData = _usersData.OrderByDescending(x => x.Item2?.ReadingLevel).ToList();
                    }
                }

                if (_orderingColumn_Type1 == 2)
                {
                    if (_isAsc_Type1)
                    {
                        _usersData = _usersData.OrderBy(x => x.Item3.PercentTasksCompleted).ToList();
                    }
                    else
                    {
                        _usersData = _usersData.OrderByDescending(x => x.Item3.PercentTasksCompleted).ToList();
                    }
                }

                if (_orderingColumn_Type1 == 3)
                {
                    if (_isAsc_Type1)
                    {
                        _usersData = _usersData.OrderBy(x => x.Item3.UserProgress != null ? x.Item3.UserProgress.PercentQuestionsCorrectlyAnswered : 0).ToList();
                    }
                    else
                    {
                        _usersData = _usersData.OrderByDescending(x => x.Item3.UserProgress != null ? x.Item3.UserProgress.PercentQuestionsCorrectlyAnswered : 0).ToList();
                    }
                }

                if (_orderingColumn_Type1 == 4)
                {
                    if (_isAsc_Type1)
                    {
                        // Here only null is replaced by "999"; an empty score text stays empty.
                        _usersData = _usersData.OrderBy(x => x.Item5 != null ? x.Item5 : "999").ToList();
                    }
                    else
                    {
                        _usersData = _usersData.OrderByDescending(x => x.Item5 != null ? x.Item5 : "").ToList();
                    }
                }

                if (_orderingColumn_Type1 == 5)
                {
                    if (_isAsc_Type1)
                    {
                        // Boolean keys sort false before true in ascending order, so pupils
                        // without the flag come first. A missing language entry counts as false.
                        _usersData = _usersData.OrderBy(x => x.Item2?.IsReadingRequired == true).ToList();
                    }
                    else
                    {
                        _usersData = _usersData.OrderByDescending(x => x.Item2?.IsReadingRequired == true).ToList();
                    }
                }

                if (_orderingColumn_Type1 == 6)
                {
                    if (_isAsc_Type1)
                    {
                        _usersData = _usersData.OrderBy(x => x.Item2?.IsListeningRequired == true).ToList();
                    }
                    else
                    {
                        _usersData = _usersData.OrderByDescending(x => x.Item2?.IsListeningRequired == true).ToList();
                    }
                }

                if (_orderingColumn_Type1 == 7)
                {
                    if (_isAsc_Type1)
                    {
                        _usersData = _usersData.OrderBy(x => x.Item2?.IsRecordingRequired == true).ToList();
                    }
                    else
                    {
                        _usersData = _usersData.OrderByDescending(x => x.Item2?.IsRecordingRequired == true).ToList();
                    }
                }
            }
        }

        /// <summary>
        /// Builds one table row for a pupil and appends it to llResults. The row holds the name
        /// cell, then ten value cells separated by thin white borders. In task mode, cells 5 to 7
        /// are the required-task toggles instead of activity counts, and cells 8 to 10 show
        /// done/total for the pupil's current level. num is the row's index in _usersData and is
        /// stored in tags for the click handlers.
        /// </summary>
        private void AddRow(LinearLayout llResults, Color bgColor, RowData userData, ReportViewModel.ReportPeriodEnum period, int num, bool onlyChangePeriod, bool isTaskMode = false)
        {
            IBelvedexUser user = userData.Item1;
            IUserLanguage lng = userData.Item2;
            ReportViewModel reportVM = userData.Item3;
            reportVM.ReportPeriod = period;

            // The level shown is the user's level for the class's LanguageID, and the popup starts
            // from it when the level cell is clicked.
            int bestLevelShow = user.GetReadingLevelForLanguage((Common.Enums.Language)_viewModel.Class.LanguageID);
            int percentQuestionsCorrectlyAnswered = 0;
            int percentTasksCompleted = 0;
            int daysActive = 0;
            int minutesActive = 0;
            int allTasks = 0;
            int readDays = 0;
            int listenDays = 0;
            int recordings = 0;
            // Score and best level come from the cached row data rather than the report, so
            // patches made by the level handlers last across rebinds.
            int bestLevel = userData.Item4;
            string percent = userData.Item5;

            // GetData fills the remaining values for the period set on reportVM just above.
            GetData(reportVM, ref percentQuestionsCorrectlyAnswered, ref percentTasksCompleted, ref daysActive, ref minutesActive, ref allTasks, ref readDays, ref listenDays, ref recordings);

            LinearLayout llTableHeader = new LinearLayout(Context);
            llTableHeader.SetGravity(GravityFlags.Center);
            // Same 13-part split as the column titles: the name has weight 3 and the ten cells
            // weight 1 each. The borders have fixed widths and no weight.
            llTableHeader.WeightSum = 13;
            llTableHeader.SetBackgroundColor(bgColor);

            LinearLayout llNamesMain = new LinearLayout(Context);
            llNamesMain.SetPadding((int)(5 * lu), (int)(5 * lu), (int)(5 * lu), (int)(5 * lu));

            ImageView iv_ChildAvatar = new ImageView(Context);
            iv_ChildAvatar.SetScaleType(ImageView.ScaleType.CenterInside);
            llNamesMain.AddView(iv_ChildAvatar, new LinearLayout.LayoutParams(UIHelpers.LP.WW)
            {
                Width = (int)(40 * lu),
                Height = (int)(40 * lu),
                Gravity = GravityFlags.Center
            });
            SetAvatar(user, iv_ChildAvatar, (int)(40 * lu));

            LinearLayout llNames = new LinearLayout(Context);
            llNames.Orientation = Orientation.Vertical;
            llNames.SetGravity(GravityFlags.CenterVertical);

            TextView tvChildName = new TextView(Context);
            tvChildName.Typeface = Typeface.CreateFromAsset(Activity.Assets, ViewModel.Settings.InstructionsFont);
            tvChildName.SetTextSize(ComplexUnitType.Sp, 17);
            tvChildName.SetTextColor(Color.White);
            tvChildName.Text = user.DisplayName;
            llNames.AddView(tvChildName, new LinearLayout.LayoutParams(UIHelpers.LP.WW)
            {
                Gravity = GravityFlags.CenterVertical
            });

            llNamesMain.AddView(llNames, new LinearLayout.LayoutParams(UIHelpers.LP.WM)
            {
                LeftMargin = (int)(10 * lu)
            });

            llTableHeader.AddView(llNamesMain, new LinearLayout.LayoutParams(UIHelpers.LP.WM)
            {
                Weight = 3,
                Width = 0,
                Gravity = GravityFlags.CenterVertical
            });

            // The name cell's tag is the int row index, and its click reads it back through
            // ToString.
            llNamesMain.Tag = num;
            // Opening the profile goes through a confirm dialog. The result comes back under
            // request code 3 with _openRecordingTab false, so the profile opens on its default
            // tab.
            llNamesMain.Click += (s, e) =>
            {
                if (_lPopup != null && _lPopup.Visibility == ViewStates.Visible)
                    _lPopup.Visibility = ViewStates.Invisible;
                _openRecordingTab = false;
                _ClickedRowNum = (s as LinearLayout).Tag.ToString();
                Intent errorViewData = new Intent(Activity, typeof(Controls.ConfirmDlg));
                errorViewData.PutExtra(ConfirmDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("userVM_ReviewUserProfile"));
                StartActivityForResult(errorViewData, 3);
            };

            LinearLayout llBorder_01 = new LinearLayout(Context);
            llBorder_01.SetBackgroundColor(Color.White);
            LinearLayout llBorder_02 = new LinearLayout(Context);
            llBorder_02.SetBackgroundColor(Color.White);
            LinearLayout llBorder_03 = new LinearLayout(Context);
            llBorder_03.SetBackgroundColor(Color.White);
            LinearLayout llBorder_04 = new LinearLayout(Context);
            llBorder_04.SetBackgroundColor(Color.White);
            LinearLayout llBorder_05 = new LinearLayout(Context);
            llBorder_05.SetBackgroundColor(Color.White);
            LinearLayout llBorder_06 = new LinearLayout(Context);
            llBorder_06.SetBackgroundColor(Color.White);
            LinearLayout llBorder_07 = new LinearLayout(Context);
            llBorder_07.SetBackgroundColor(Color.White);
            LinearLayout llBorder_08 = new LinearLayout(Context);
            llBorder_08.SetBackgroundColor(Color.White);
            LinearLayout llBorder_09 = new LinearLayout(Context);
            llBorder_09.SetBackgroundColor(Color.White);
            LinearLayout llBorder_10 = new LinearLayout(Context);
            llBorder_10.SetBackgroundColor(Color.White);


            //AN
            LinearLayout llAN = new LinearLayout(Context);
            // Stored as a string because the level click copies it into _lPopup.Tag and
            // _ClickedRowNum, both of which are read back with int.Parse.
            llAN.Tag = num.ToString();
            llAN.SetGravity(GravityFlags.Center);
            llAN.WeightSum = 3;
            TextView tv1a = new TextView(Context);
            tv1a.Gravity = GravityFlags.Center;
            tv1a.Typeface = Typeface.CreateFromAsset(Activity.Assets, ViewModel.Settings.InstructionsFont);
            tv1a.SetTextSize(ComplexUnitType.Sp, 17);
            // A pupil at 100 % completed tasks gets a red level text. The level handlers reset it
            // to white after a change.
            tv1a.SetTextColor(percentTasksCompleted == 100 ? Color.Red : Color.White);
            tv1a.Text = bestLevelShow.ToString();
            // Level 0 is shown as "*" here, in the popup and in the level handlers alike.
            tv1a.Text = tv1a.Text == "0" ? "*" : tv1a.Text;
            // The decrease and increase images in the row have no click handlers of their own. A
            // tap on the level cell opens the popup through llAN's handler.
            ImageView iv1_1 = new ImageView(Context);
            iv1_1.SetScaleType(ImageView.ScaleType.CenterInside);
            iv1_1.SetImageResource(Resource.Drawable.decrease);
            iv1_1.SetColorFilter(Color.White.SetAlpha(10));
            iv1_1.Alpha = 0.5f;

            ImageView iv1_2 = new ImageView(Context);
            iv1_2.SetScaleType(ImageView.ScaleType.CenterInside);
            iv1_2.SetImageResource(Resource.Drawable.increase);
            iv1_2.SetColorFilter(Color.White.SetAlpha(10));
            iv1_2.Alpha = 0.5f;
            llAN.AddView(iv1_1, new LinearLayout.LayoutParams(UIHelpers.LP.WW) { Gravity = GravityFlags.Center, Weight = 1, Width = (int)(15 * lu), Height = (int)(15 * lu) });
            llAN.AddView(tv1a, new LinearLayout.LayoutParams(UIHelpers.LP.WW) { Gravity = GravityFlags.Center, Weight = 1 });
            llAN.AddView(iv1_2, new LinearLayout.LayoutParams(UIHelpers.LP.WW) { Gravity = GravityFlags.Center, Weight = 1, Width = (int)(15 * lu), Height = (int)(15 * lu) });

            TextView tv1b = new TextView(Context);
            tv1b.Gravity = GravityFlags.Center;
            tv1b.Typeface = Typeface.CreateFromAsset(Activity.Assets, ViewModel.Settings.InstructionsFont);
            tv1b.SetTextSize(ComplexUnitType.Sp, 17);
            tv1b.SetTextColor(Color.White);
            tv1b.Text = $"{percentTasksCompleted} %";

            TextView tv1bData = new TextView(Context);
            tv1bData.Gravity = GravityFlags.Center;
            tv1bData.Typeface = Typeface.CreateFromAsset(Activity.Assets, ViewModel.Settings.InstructionsFont);
            tv1bData.SetTextSize(ComplexUnitType.Sp, 17);
            tv1bData.SetTextColor(Color.White);
            tv1bData.Text = $"{percentQuestionsCorrectlyAnswered} %";

            RelativeLayout llMagicNumber = new RelativeLayout(Context);
            llMagicNumber.SetPadding((int)(3 * lu), (int)(3 * lu), (int)(3 * lu), (int)(3 * lu));

            TextView tvMagicNumber = new TextView(Context);
            // The tags "value" and "level" let the level handlers find these two texts inside the
            // score cell with FindViewWithTag.
            tvMagicNumber.Tag = "value";
            tvMagicNumber.Gravity = GravityFlags.Center;
            tvMagicNumber.Typeface = Typeface.CreateFromAsset(Activity.Assets, ViewModel.Settings.InstructionsFont);
            tvMagicNumber.SetTextSize(ComplexUnitType.Sp, 17);
            tvMagicNumber.SetTextColor(Color.White);
            tvMagicNumber.Text = percent;

            TextView tvBestLevel = new TextView(Context);
            tvBestLevel.Tag = "level";
            tvBestLevel.Gravity = GravityFlags.Center;
            tvBestLevel.Typeface = Typeface.CreateFromAsset(Activity.Assets, ViewModel.Settings.InstructionsFont);
            tvBestLevel.SetTextSize(ComplexUnitType.Sp, 10);
            tvBestLevel.SetTextColor(Color.Red);
            tvBestLevel.Text = bestLevel.ToString();
            // The small red badge shows the best analyzed level. It is made invisible, while
            // keeping its space, when there is none (-1).
            tvBestLevel.Visibility = bestLevel > -1 ? ViewStates.Visible : ViewStates.Invisible;
            GradientDrawable gd_ty = new GradientDrawable();
            gd_ty.SetColor(Color.White);
            gd_ty.SetCornerRadius(10 * lu);
            tvBestLevel.Background = gd_ty;

            RelativeLayout.LayoutParams rllv = new RelativeLayout.LayoutParams(UIHelpers.LP.MM);
            rllv.AddRule(LayoutRules.CenterInParent);
            llMagicNumber.AddView(tvMagicNumber, rllv);

            // The badge sits in the cell's top right corner, over the centred score text.
            RelativeLayout.LayoutParams rllvLevel = new RelativeLayout.LayoutParams((int)(17 * lu), (int)(17 * lu));
            rllvLevel.AddRule(LayoutRules.AlignParentRight);
            llMagicNumber.AddView(tvBestLevel, rllvLevel);

            ImageView iv10 = new ImageView(Context);
            iv10.SetScaleType(ImageView.ScaleType.CenterInside);
            iv10.SetImageResource(Resource.Drawable.level_up);
            iv10.SetAlpha(lng != null && lng.IsLevelUp ? 255 : 100);
            ImageView iv11 = new ImageView(Context);
            iv11.SetScaleType(ImageView.ScaleType.CenterInside);
            iv11.SetImageResource(Resource.Drawable.flag_en);
            // Opaque when the flag is on and dimmed otherwise. A missing language entry shows all
            // three as off.
            iv11.SetAlpha(lng != null && lng.IsReadingRequired ? 255 : 100);
            ImageView iv12 = new ImageView(Context);
            iv12.SetScaleType(ImageView.ScaleType.CenterInside);
            iv12.SetImageResource(Resource.Drawable.flag2_en);
            iv12.SetAlpha(lng != null && lng.IsListeningRequired ? 255 : 100);
            ImageView iv13 = new ImageView(Context);
            iv13.SetScaleType(ImageView.ScaleType.CenterInside);
            iv13.SetImageResource(Resource.Drawable.recordings);
            iv13.SetAlpha(lng != null && lng.IsRecordingRequired ? 255 : 100);

            iv10.Click += (s, e) =>
            {
                if (lng == null) return;
                ChildViewModel childVM = new ChildViewModel(10, 10, user);

                lng.IsLevelUp = !lng.IsLevelUp;
                childVM.Save(true);
                BindData(llResults, _currentPeriod, true, _currentType != 0);
            };
            // The reading toggle refuses to turn off the last required task. If reading is the
            // only one on, a message with only an OK button appears instead. Otherwise the flag is
            // flipped, saved through a ChildViewModel for the user, and the table is rebound from
            // the cache. Example: with reading on and listening and recording off, a tap shows the
            // message; with listening also on, the tap turns reading off.
            iv11.Click += (s, e) =>
            {
                // Without a language entry for this pupil there is nothing to toggle.
                if (lng == null) return;
                ChildViewModel childVM = new ChildViewModel(10, 10, user);
                if (lng.IsReadingRequired && !lng.IsListeningRequired && !lng.IsRecordingRequired)
                {
                    Intent confirmPopup = new Intent(Activity, typeof(Controls.ConfirmDlg));
                    confirmPopup.PutExtra(ConfirmDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("userVM_OneOptionShouldBeSelected"));
                    confirmPopup.PutExtra(ConfirmDlg.PARAM_CANCEL_HIDDEN, true);
                    StartActivity(confirmPopup);
                }
                else
                {
                    lng.IsReadingRequired = !lng.IsReadingRequired;
                    childVM.Save(true);
                    BindData(llResults, _currentPeriod, true, _currentType != 0);
                }
            };
            // Same rule as the reading toggle, applied to listening: it cannot be turned off while
            // it is the only required task.
            iv12.Click += (s, e) =>
            {
                if (lng == null) return;
                ChildViewModel childVM = new ChildViewModel(10, 10, user);
                if (lng.IsListeningRequired && !lng.IsReadingRequired && !lng.IsRecordingRequired)
                {
                    Intent confirmPopup = new Intent(Activity, typeof(Controls.ConfirmDlg));
                    confirmPopup.PutExtra(ConfirmDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("userVM_OneOptionShouldBeSelected"));
                    confirmPopup.PutExtra(ConfirmDlg.PARAM_CANCEL_HIDDEN, true);
                    StartActivity(confirmPopup);
                }
                else
                {
                    lng.IsListeningRequired = !lng.IsListeningRequired;
                    childVM.Save(true);
                    BindData(llResults, _currentPeriod, true, _currentType != 0);
                }
            };
            // Same rule again for recording: it cannot be turned off while it is the only required
            // task.
            iv13.Click += (s, e) =>
            {
                if (lng == null) return;
                ChildViewModel childVM = new ChildViewModel(10, 10, user);
                if (lng.IsRecordingRequired && !lng.IsReadingRequired && !lng.IsListeningRequired)
                {
                    Intent confirmPopup = new Intent(Activity, typeof(Controls.ConfirmDlg));
                    confirmPopup.PutExtra(ConfirmDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("userVM_OneOptionShouldBeSelected"));
                    confirmPopup.PutExtra(ConfirmDlg.PARAM_CANCEL_HIDDEN, true);
                    StartActivity(confirmPopup);
                }
                else
                {
                    lng.IsRecordingRequired = !lng.IsRecordingRequired;
                    childVM.Save(true);
                    BindData(llResults, _currentPeriod, true, _currentType != 0);
                }
            };

            // tv10 to tv12 (days, minutes, all tasks) appear only in activity mode. In task mode
            // the three toggles take their places.
            TextView tv10 = new TextView(Context);
            tv10.Gravity = GravityFlags.Center;
            tv10.Typeface = Typeface.CreateFromAsset(Activity.Assets, ViewModel.Settings.InstructionsFont);
            tv10.SetTextSize(ComplexUnitType.Sp, 17);
            tv10.SetTextColor(Color.White);
            tv10.Text = daysActive.ToString();

            TextView tv11 = new TextView(Context);
            tv11.Gravity = GravityFlags.Center;
            tv11.Typeface = Typeface.CreateFromAsset(Activity.Assets, ViewModel.Settings.InstructionsFont);
            tv11.SetTextSize(ComplexUnitType.Sp, 17);
            tv11.SetTextColor(Color.White);
            tv11.Text = minutesActive.ToString();

            TextView tv12 = new TextView(Context);
            tv12.Gravity = GravityFlags.Center;
            tv12.Typeface = Typeface.CreateFromAsset(Activity.Assets, ViewModel.Settings.InstructionsFont);
            tv12.SetTextSize(ComplexUnitType.Sp, 17);
            tv12.SetTextColor(Color.White);
            tv12.Text = allTasks.ToString();

            TextView tv13 = new TextView(Context);
            tv13.Gravity = GravityFlags.Center;
            tv13.Typeface = Typeface.CreateFromAsset(Activity.Assets, ViewModel.Settings.InstructionsFont);
            tv13.SetTextSize(ComplexUnitType.Sp, 17);
            tv13.SetTextColor(Color.White);
            TextView tv13Data;
            // In task mode the cell shows done/total for reading at the level shown and gets a
            // "read_" plus row tag, so level changes can recompute it. In activity mode it shows
            // the period's count and an empty tag.
            if (!isTaskMode)
            {
                tv13.Text = readDays.ToString();
                tv13.Tag = "";
            }
            else
            {
                var resAsI = reportVM.GetPercentReadCalc(bestLevelShow, false);
                tv13.Text = $"{resAsI.Item2}/{resAsI.Item1}";
                tv13.Tag = "read_" + num.ToString();
            }

            tv13Data = new TextView(Context);
            tv13Data.Gravity = GravityFlags.Center;
            tv13Data.Typeface = Typeface.CreateFromAsset(Activity.Assets, ViewModel.Settings.InstructionsFont);
            tv13Data.SetTextSize(ComplexUnitType.Sp, 17);
            tv13Data.SetTextColor(Color.White);
            if (!isTaskMode)
            {
                tv13Data.Text = listenDays.ToString();
                tv13Data.Tag = "";
            }
            else
            {
                var resAsI = reportVM.GetPercentListenedCalc(bestLevelShow, false);
                tv13Data.Text = $"{resAsI.Item2}/{resAsI.Item1}";
                tv13Data.Tag = "listen_" + num.ToString();
            }

            TextView tv14 = new TextView(Context);
            tv14.Gravity = GravityFlags.Center;
            tv14.Typeface = Typeface.CreateFromAsset(Activity.Assets, ViewModel.Settings.InstructionsFont);
            tv14.SetTextSize(ComplexUnitType.Sp, 17);
            tv14.SetTextColor(Color.White);
            // Activity mode stores the bare row number and task mode "record_" plus the row. The
            // recordings click strips "record_", so both give the same row index.
            if (!isTaskMode)
            {
                tv14.Text = recordings.ToString();
                tv14.Tag = num.ToString();
            }
            else
            {
                var resAsI = reportVM.GetPercentRecordedCompletedCalc(bestLevelShow, false);
                tv14.Text = $"{resAsI.Item2}/{resAsI.Item1}";
                tv14.Tag = "record_" + num.ToString();
            }

            llTableHeader.AddView(llBorder_01, new LinearLayout.LayoutParams(UIHelpers.LP.WM)
            {
                Width = (int)(2 * lu)
            });
            // The level cell; tapping it opens the popup for this row.
            llTableHeader.AddView(llAN, new LinearLayout.LayoutParams(UIHelpers.LP.MM)
            {
                Gravity = GravityFlags.Center,
                Weight = 1,
                Width = 0,
            });
            // Points the popup at this row. It records the row layout and level text for the
            // handlers, copies the level and row index, shows the popup and places it level with
            // the row.
            llAN.Click += (s, e) =>
            {
                _Row = ((s as LinearLayout).Parent as LinearLayout);
                _tvGG = tv1a;
                _tvPG.Text = tv1a.Text;
                _tvPG.Text = _tvPG.Text == "0" ? "*" : _tvPG.Text;
                _lPopup.Tag = llAN.Tag;
                _lPopup.Visibility = ViewStates.Visible;
                _ClickedRowNum = llAN.Tag.ToString();
                // Shifts the popup so its level text sits about a third of the way into the level
                // cell. The value is the cell's X, minus the level text's X in its parent, minus
                // that parent's X, plus a third of the cell width, clamped at 0. Example: cell X
                // 300, text X 50, parent X 200 and width 90 give 80.
                float buttonPositionX = llAN.GetX() - _tvPG.GetX() - (_tvPG.Parent as LinearLayout).GetX() + (llAN.Width / 3);
                if (buttonPositionX < 0) buttonPositionX = 0;

                _lPopup.SetX(buttonPositionX);
                // Y is the row's position inside llData, used as it is.
                _lPopup.SetY(llTableHeader.GetY());
            };
            llTableHeader.AddView(llBorder_02, new LinearLayout.LayoutParams(UIHelpers.LP.WM)
            {
                Width = (int)(2 * lu)
            });
            llTableHeader.AddView(tv1b, new LinearLayout.LayoutParams(UIHelpers.LP.WW)
            {
                Gravity = GravityFlags.Center,
                Weight = 1,
                Width = 0
            });
            llTableHeader.AddView(llBorder_03, new LinearLayout.LayoutParams(UIHelpers.LP.WM)
            {
                Width = (int)(2 * lu)
            });
            llTableHeader.AddView(tv1bData, new LinearLayout.LayoutParams(UIHelpers.LP.WW)
            {
                Gravity = GravityFlags.Center,
                Weight = 1,
                Width = 0
            });
            llTableHeader.AddView(llBorder_04, new LinearLayout.LayoutParams(UIHelpers.LP.WM)
            {
                Width = (int)(2 * lu)
            });
            llTableHeader.AddView(llMagicNumber, new LinearLayout.LayoutParams(UIHelpers.LP.WW)
            {
                Gravity = GravityFlags.Center,
                Weight = 1,
                Width = 0
            });
            // Tapping the score cell opens the pupil's profile on the recordings tab, after the
            // checks in OpenProfileRecordsTab.
            llMagicNumber.Tag = num;
            llMagicNumber.Click += (s, e) =>
            {
                OpenProfileRecordsTab(((s as RelativeLayout).Tag).ToString());
            };
            // A wider (4 lu) border sets the score cell apart from the activity or task columns.
            llTableHeader.AddView(llBorder_05, new LinearLayout.LayoutParams(UIHelpers.LP.WM)
            {
                Width = (int)(4 * lu)
            });
            // In task mode the three toggle icons take columns 5 to 7; in activity mode the days,
            // minutes and all-task counts do. The title texts from OnCreateView stay the same, and
            // SetIconsByType swaps only the icons.
            if (isTaskMode)
            {
                llTableHeader.AddView(iv11, new LinearLayout.LayoutParams(UIHelpers.LP.WW)
                {
                    Gravity = GravityFlags.Center,
                    Weight = 1,
                    Width = 0,
                    Height = (int)(30 * lu)
                });
            }
            else
            {
                llTableHeader.AddView(tv10, new LinearLayout.LayoutParams(UIHelpers.LP.WW)
                {
                    Gravity = GravityFlags.Center,
                    Weight = 1,
                    Width = 0
                });
            }

            llTableHeader.AddView(llBorder_06, new LinearLayout.LayoutParams(UIHelpers.LP.WM)
            {
                Width = (int)(2 * lu)
            });

            if (isTaskMode)
            {
                llTableHeader.AddView(iv12, new LinearLayout.LayoutParams(UIHelpers.LP.WW)
                {
                    Gravity = GravityFlags.Center,
                    Weight = 1,
                    Width = 0,
                    Height = (int)(30 * lu)
                });
            }
            else
            {
                llTableHeader.AddView(tv11, new LinearLayout.LayoutParams(UIHelpers.LP.WW)
                {
                    Gravity = GravityFlags.Center,
                    Weight = 1,
                    Width = 0
                });
            }

            llTableHeader.AddView(llBorder_07, new LinearLayout.LayoutParams(UIHelpers.LP.WM)
            {
                Width = (int)(2 * lu)
            });

            if (isTaskMode)
            {
                llTableHeader.AddView(iv13, new LinearLayout.LayoutParams(UIHelpers.LP.WW)
                {
                    Gravity = GravityFlags.Center,
                    Weight = 1,
                    Width = 0,
                    Height = (int)(30 * lu)
                });
            }
            else
            {
                llTableHeader.AddView(tv12, new LinearLayout.LayoutParams(UIHelpers.LP.WW)
                {
                    Gravity = GravityFlags.Center,
                    Weight = 1,
                    Width = 0
                });
            }

            llTableHeader.AddView(llBorder_08, new LinearLayout.LayoutParams(UIHelpers.LP.WM)
            {
                Width = (int)(2 * lu)
            });
            llTableHeader.AddView(tv13, new LinearLayout.LayoutParams(UIHelpers.LP.WW)
            {
                Gravity = GravityFlags.Center,
                Weight = 1,
                Width = 0
            });
            llTableHeader.AddView(llBorder_09, new LinearLayout.LayoutParams(UIHelpers.LP.WM)
            {
                Width = (int)(2 * lu)
            });
            llTableHeader.AddView(tv13Data, new LinearLayout.LayoutParams(UIHelpers.LP.WW)
            {
                Gravity = GravityFlags.Center,
                Weight = 1,
                Width = 0
            });
            llTableHeader.AddView(llBorder_10, new LinearLayout.LayoutParams(UIHelpers.LP.WM)
            {
                Width = (int)(2 * lu)
            });
            llTableHeader.AddView(tv14, new LinearLayout.LayoutParams(UIHelpers.LP.WW)
            {
                Gravity = GravityFlags.Center,
                Weight = 1,
                Width = 0
            });
            // Strips the "record_" prefix from task-mode tags; activity-mode tags are already the
            // bare row number.
            tv14.Click += (s, e) =>
            {
                string rowNum = (s as TextView).Tag.ToString().Replace("record_", "");
                OpenProfileRecordsTab(rowNum);
            };

            llResults.AddView(llTableHeader, new LinearLayout.LayoutParams(UIHelpers.LP.MW)
            {
                Height = (int)(50 * lu)
            });
        }

        /// <summary>
        /// Opens a pupil's profile on its recordings tab through the confirm dialog (request code
        /// 3). When recording is not enabled it shows a one-button notice instead and leaves
        /// _ClickedRowNum and _openRecordingTab untouched.
        /// </summary>
        private void OpenProfileRecordsTab(string rowNum)
        {
            if (_lPopup != null && _lPopup.Visibility == ViewStates.Visible)
                _lPopup.Visibility = ViewStates.Invisible;

            if (!BookRecordingViewModel.IsRecordingEnabled)
            {
                Intent errorViewData1 = new Intent(Activity, typeof(Controls.ConfirmDlg));
                errorViewData1.PutExtra(ConfirmDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("userVM_ClassHasNoAccess"));
                errorViewData1.PutExtra(ConfirmDlg.PARAM_CANCEL, BaseViewModel.LocalizedString("baseVM_OKAlert"));
                errorViewData1.PutExtra(ConfirmDlg.PARAM_OK_HIDDEN, true);
                StartActivity(errorViewData1);
                return;
            }
            _openRecordingTab = true;
            _ClickedRowNum = rowNum;
            Intent errorViewData = new Intent(Activity, typeof(Controls.ConfirmDlg));
            errorViewData.PutExtra(ConfirmDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("userVM_ReviewUserProfile"));
            StartActivityForResult(errorViewData, 3);
        }

        /// <summary>
        /// Fills a row's values from a report: the completed-tasks and questions percentages, then
        /// six counts for the report's period. A report without progress gives 0. A failure while
        /// reading a percentage leaves it at 0. A failure while reading the counts keeps the ones
        /// read before it and leaves the rest at 0.
        /// </summary>
        private void GetData(ReportViewModel _reportViewModel, ref int percentQuestionsCorrectlyAnswered, ref int percentTasksCompleted, ref int daysActive, ref int minutesActive, ref int allTasks, ref int readDays, ref int listenDays, ref int recordings)
        {
            try
            {
                percentTasksCompleted = _reportViewModel.PercentTasksCompleted;
            }
            catch
            {
                percentTasksCompleted = 0;
            }
            try
            {
                percentQuestionsCorrectlyAnswered = _reportViewModel.UserProgress != null ? _reportViewModel.UserProgress.PercentQuestionsCorrectlyAnswered : 0;
            }
            catch
            {
                percentQuestionsCorrectlyAnswered = 0;
            }
            daysActive = 0;
            minutesActive = 0;
            allTasks = 0;
            readDays = 0;
            listenDays = 0;
            recordings = 0;
            try
            {
                // Any period other than Seven uses the 28-day fields.
                if (_reportViewModel.ReportPeriod == ViewModel.ReportViewModel.ReportPeriodEnum.Seven)
                {
                    daysActive = _reportViewModel.Progress != null ? _reportViewModel.Progress.DaysLoggedInSevenDays : 0;
                    minutesActive = _reportViewModel.Progress != null ? _reportViewModel.Progress.MinutesActiveSevenDays : 0;
                    allTasks = _reportViewModel.Progress != null ? _reportViewModel.Progress.TasksCompletedSevenDays : 0;
                    readDays = _reportViewModel.Progress != null ? _reportViewModel.Progress.ReadSevenDays : 0;
                    listenDays = _reportViewModel.Progress != null ? _reportViewModel.Progress.ListenSevenDays : 0;
                    recordings = _reportViewModel.Progress != null ? _reportViewModel.Progress.RecordSevenDays : 0;
                }
                else
                {
                    daysActive = _reportViewModel.Progress != null ? _reportViewModel.Progress.DaysLoggedInTwentyEightDays : 0;
                    minutesActive = _reportViewModel.Progress != null ? _reportViewModel.Progress.MinutesActiveTwentyEightDays : 0;
                    allTasks = _reportViewModel.Progress != null ? _reportViewModel.Progress.TasksCompletedTwentyEightDays : 0;
                    readDays = _reportViewModel.Progress != null ? _reportViewModel.Progress.ReadTwentyEightDays : 0;
                    listenDays = _reportViewModel.Progress != null ? _reportViewModel.Progress.ListenTwentyEightDays : 0;
                    recordings = _reportViewModel.Progress != null ? _reportViewModel.Progress.RecordTwentyEightDays : 0;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// A user with an avatar ID above 0 and no photo gets a bundled drawable, but only while
        /// the avatar is not downloaded; a downloaded avatar sets nothing here. The drawable name
        /// is "avatars_" plus the circle image's file name, lower-cased, scaled to height. Users
        /// with a photo or without an avatar get the default image, and a null user leaves the view
        /// empty. Load errors are logged, not thrown.
        /// </summary>
        private void SetAvatar(IBelvedexUser user, ImageView avatar, int height)
        {
            if (user != null && user.AvatarID > 0 && !user.IsUsingPhoto)
            {
                var av = ViewModel.UserViewModel.GetAvatarByID(user.AvatarID);
                if (!av.IsDownloaded)
                {
                    // Example: a TitleCircle of "cat_circle.png" looks up the drawable
                    // "avatars_cat_circle".
                    string fileName = System.IO.Path.GetFileNameWithoutExtension(av.TitleCircle);

                    string fName = "avatars_" + fileName;
                    try
                    {
                        int resID = Context.Resources.GetIdentifier(fName.ToLower(), "drawable", Context.PackageName);

                        Bitmap bitmap = ImageHelper.BitmapFromResource(Context.Resources, resID, height, height);
                        avatar.SetImageBitmap(bitmap);
                    }
                    catch (Exception ex)
                    {
                        ViewModel.BaseViewModel.LogMessage("Load User Avatar ex: " + ex.Message, Common.LogVerbosity.Minimal);
                    }
                }
            }
            else if (user != null)
            {
                avatar.SetImageResource(Resource.Drawable.user_47);
            }
        }

        /// <summary>
        /// Builds a segmented tab strip: a translucent rounded bar behind a row of equal-weight
        /// buttons. The selected button has a white rounded background, the taller activeHeight and
        /// the active text colour. Buttons are appended to lsControls in label order so callers can
        /// attach their own Click handlers. Each click restyles all buttons from the clicked index.
        /// bWrapContext only chooses whether the row wraps its content or fills the width.
        /// </summary>
        private RelativeLayout CreateHorizontalTabControl(List<string> buttons, Color activeTextColor, Color inactiveTextColor, int activeHeight, int inactiveHeight, int selIndex, ref List<View> lsControls, bool bWrapContext = false)
        {
            float corner = 20 * lu;

            byte transparency = 50;

            // The button row gets a generated ID so the background bar can align its right edge to
            // it.
            int _internalIDID = View.GenerateViewId();
            RelativeLayout mainLayout = new RelativeLayout(Context);

            LinearLayout ll2 = new LinearLayout(Context);
            // The bar uses the inactive height and is centred vertically, so the taller selected
            // button stands out above and below it.
            RelativeLayout.LayoutParams prll2 = new RelativeLayout.LayoutParams(UIHelpers.LP.MM) { Height = inactiveHeight };
            prll2.AddRule(LayoutRules.CenterVertical);
            prll2.AddRule(LayoutRules.AlignRight, _internalIDID);
            mainLayout.AddView(ll2, prll2);

            LinearLayout llmain = new LinearLayout(Context);
            llmain.Id = _internalIDID;
            llmain.Orientation = Orientation.Horizontal;
            llmain.WeightSum = buttons.Count;
            llmain.SetGravity(GravityFlags.Center);
            mainLayout.AddView(llmain, new RelativeLayout.LayoutParams(bWrapContext ? UIHelpers.LP.WM : UIHelpers.LP.MM) { Height = activeHeight });

            GradientDrawable gdLL = new GradientDrawable();
            Color colorBG = Color.White;
            colorBG.A = transparency;
            gdLL.SetColor(colorBG);
            gdLL.SetCornerRadius(corner);
            ll2.SetBackgroundDrawable(gdLL);

            GradientDrawable gdBS = new GradientDrawable();
            gdBS.SetColor(Color.White);
            gdBS.SetCornerRadius(corner);

            for (int i = 0; i < buttons.Count; i++)
            {

                Button b = new Button(Context);
                lsControls.Add(b);
                b.Text = buttons[i];
                if (i == selIndex)
                {
                    b.SetBackgroundDrawable(gdBS);
                }
                else
                {
                    b.SetBackgroundColor(Color.Transparent);
                }
                b.Typeface = Typeface.CreateFromAsset(Activity.Assets, ViewModel.Settings.InstructionsFont);

                b.SetAllCaps(false);
                if (i == selIndex)
                {
                    b.SetTextColor(activeTextColor.SetAlpha(100));
                }
                else
                {
                    b.SetTextColor(inactiveTextColor.SetAlpha(100));
                }
                b.SetPadding(0, 0, 0, 0);
                b.SetMinHeight(0);
                b.SetMinWidth(0);

                b.SetTextSize(ComplexUnitType.Sp, 17);
                LinearLayout.LayoutParams lp = new LinearLayout.LayoutParams(UIHelpers.LP.WW);
                lp.Weight = 1;
                if (i == selIndex)
                {
                    lp.Height = activeHeight;
                }
                else
                {
                    lp.Height = inactiveHeight;
                }
                // Each button after the first overlaps its left neighbour by 20 pixels.
                if (i > 0)
                {
                    lp.LeftMargin = -20;
                }
                llmain.AddView(b, lp);

                // Finds the clicked button's position among the row's children, then rebuilds
                // every button's colour, background and layout parameters. This handler only
                // changes the look; the caller's own handler does any rebinding.
                b.Click += (s, e) =>
                {
                    int ind = 0;
                    for (int j = 0; j < llmain.ChildCount; j++)
                    {
                        View view = (llmain.GetChildAt(j) as View);
                        if (view == s)
                        {
                            ind = j;
                            break;
                        }
                    }
                    for (int j = 0; j < llmain.ChildCount; j++)
                    {
                        Button b1 = (Button)llmain.GetChildAt(j);
                        if (j == ind)
                        {
                            b1.SetTextColor(activeTextColor);
                        }
                        else
                        {
                            b1.SetTextColor(inactiveTextColor);
                        }

                        if (j == ind)
                        {
                            b1.SetBackgroundDrawable(gdBS);
                        }
                        else
                        {
                            b1.SetBackgroundColor(Color.Transparent);
                        }

                        LinearLayout.LayoutParams lp1 = new LinearLayout.LayoutParams(UIHelpers.LP.WW);
                        lp1.Weight = 1;
                        if (j == ind)
                        {
                            lp1.Height = activeHeight;
                        }
                        else
                        {
                            lp1.Height = inactiveHeight;
                        }
                        if (j > 0)
                        {
                            lp1.LeftMargin = -20;
                        }
                        b1.LayoutParameters = lp1;
                    }
                };
            }
            return mainLayout;
        }

        /// <summary>
        /// Passes the refresh flag to the opening screen before leaving, so that screen can reload
        /// if a level was saved here.
        /// </summary>
        private void BtnBack_Click(object sender, EventArgs e)
        {
            _base._neededRefreshData = _neededRefreshData;
            Activity.OnBackPressed();
        }

        /// <summary>
        /// RegisterEvents and UnregisterEvents must stay paired so the back handler is attached at
        /// most once per registration.
        /// </summary>
        protected override void RegisterEvents()
        {
            _btnBack.Click += BtnBack_Click;
        }

        protected override void UnregisterEvents()
        {
            _btnBack.Click -= BtnBack_Click;
        }

        #endregion Private Methods

        #region Helpers

        /// <summary>
        /// Per-pupil data cached between binds. Item1 is the user and Item2 the user's entry for
        /// the view's language (null when absent). Item3 is the report model whose period
        /// BindDataOnly sets. Item4 is the best analyzed level (-1 for none) and Item5 the score
        /// text ("" for none).
        /// </summary>
        private class RowData
        {
            public IBelvedexUser Item1 { get; set; }
            public IUserLanguage Item2 { get; set; }
            public ReportViewModel Item3 { get; set; }
            public int Item4 { get; set; }
            public string Item5 { get; set; }

            public RowData(IBelvedexUser item1, IUserLanguage item2, ReportViewModel item3, int item4, string item5)
            {
                Item1 = item1;
                Item2 = item2;
                Item3 = item3;
                Item4 = item4;
                Item5 = item5;
            }
        }

        /// <summary>
        /// Capitalises only the first character, so "english" becomes "English". Null or empty
        /// input gives an empty string.
        /// </summary>
        private static string UppercaseFirst(string s)
        {
            // Check for empty string.
            if (string.IsNullOrEmpty(s))
            {
                return string.Empty;
            }
            // Return char and concat substring.
            return char.ToUpper(s[0]) + s.Substring(1);
        }

        /// <summary>
        /// Builds the printable report as one HTML string in three parts: a header with the period
        /// and the column icons, one table row for each entry of _usersData in its current order,
        /// and a legend. Icons are embedded as PNG data URIs, so the page needs no external files.
        /// Each row sets its report to the given period and reads its values through GetData, the
        /// same way AddRow does.
        /// </summary>
        private string GenerateHtml(string sClassName, ReportViewModel.ReportPeriodEnum period)
        {
            // Each drawable is decoded and encoded once per call. Ci and Fi2 are reused in more
            // than one header cell.
            var Ck = GetBase64Image(BitmapFactory.DecodeResource(Resources, Resource.Drawable.child_checkKnow));
            var Ci = GetBase64Image(BitmapFactory.DecodeResource(Resources, Resource.Drawable.check_rst));
            var CC = GetBase64Image(BitmapFactory.DecodeResource(Resources, Resource.Drawable.child_csOnReading));
            var Fi2 = GetBase64Image(BitmapFactory.DecodeResource(Resources, Resource.Drawable.child_flag2en));
            var lv = GetBase64Image(BitmapFactory.DecodeResource(Resources, Resource.Drawable.child_level));
            var mi = GetBase64Image(BitmapFactory.DecodeResource(Resources, Resource.Drawable.f_mic));
            var Re = GetBase64Image(BitmapFactory.DecodeResource(Resources, Resource.Drawable.f_recordings));
            var Te = GetBase64Image(BitmapFactory.DecodeResource(Resources, Resource.Drawable.f_testingbooks));

            // The period label uses the same localisation keys as the tabs.
            var ClassPeriod = period == ViewModel.ReportViewModel.ReportPeriodEnum.Seven ? ViewModel.BaseViewModel.LocalizedString("reportVM_7days") : ViewModel.BaseViewModel.LocalizedString("reportVM_28days");

            var ClassNameTxt = ViewModel.BaseViewModel.LocalizedString("childVM_Class");
            var ClassLegendTxt = ViewModel.BaseViewModel.LocalizedString("classResultsVM_ClassLegend");
            var CurrentLevelTxt = ViewModel.BaseViewModel.LocalizedString("classResultsVM_CurrentLevel");
            var ActiveDaysTxt = ViewModel.BaseViewModel.LocalizedString("classResultsVM_ActiveDays");
            var CompletedTaskTxt = ViewModel.BaseViewModel.LocalizedString("classResultsVM_CompletedTasks");
            var ActiveMinsTxt = ViewModel.BaseViewModel.LocalizedString("classResultsVM_ActiveMins");
            var QuestionsAnsweredTxt = ViewModel.BaseViewModel.LocalizedString("classResultsVM_QuestionsAnswered");
            var AllCompletedTxt = ViewModel.BaseViewModel.LocalizedString("classResultsVM_AllCompletedTasks");
            var BooksRecordedTxt = ViewModel.BaseViewModel.LocalizedString("classResultsVM_BooksRecorded");
            var BooksReadTxt = ViewModel.BaseViewModel.LocalizedString("classResultsVM_BooksRead");
            var BooksListenedTxt = ViewModel.BaseViewModel.LocalizedString("classResultsVM_BooksListened");

            string html1 = $@"
<TABLE WIDTH=704 CELLPADDING=7 CELLSPACING=0>
<TD WIDTH=255 BGCOLOR='#ffffff' STYLE='border: 1px solid #ffffff; padding-top: 0in; padding-bottom: 0in; padding-left: 0.08in; padding-right: 0.08in';
		class='header-text' align='center'style='font-size:12px; color:#ffffff;'></TD>
<TD WIDTH=220 BGCOLOR='#5ac8fa' STYLE='border: 1px solid #ffffff; padding-top: 0in; padding-bottom: 0in; padding-left: 0.08in; padding-right: 0.08in';
		class='header-text' align='center'style='font-size:12px; color:#ffffff;'>
			<P><FONT COLOR='#ffffff'><FONT FACE=' Arial, serif'><FONT SIZE=14 STYLE='font-size: 14pt'><b>{ClassPeriod}</b></FONT></FONT></FONT></P>
</TD>
</TABLE>
<TABLE WIDTH=704 CELLPADDING=7 CELLSPACING=0>
<COL WIDTH=120><COL WIDTH=30><COL WIDTH=30><COL WIDTH=30><COL WIDTH=30><COL WIDTH=30><COL WIDTH=30><COL WIDTH=30><COL WIDTH=30><COL WIDTH=30><COL WIDTH=30>
	<TR VALIGN=TOP>
		<TD WIDTH=120 BGCOLOR='#5ac8fa' STYLE='border: 1px solid #5ac8fa; padding-top: 0in; padding-bottom: 0in; padding-left: 0.08in; padding-right: 0.08in';
		class='header-text' align='left'style='font-size:12px; color:#ffffff;'>
		<P><FONT COLOR='#ffffff'><FONT FACE=' Arial, serif'><b>{ClassNameTxt}: </b>{sClassName}</FONT></FONT></P>
		</TD>
		<TD WIDTH=30 BGCOLOR='#5ac8fa' STYLE='border: 1px; padding-top: 0in; padding-bottom: 0in; padding-left: 0.08in; padding-right: 0.08in'>
			 <img style='width:30px;height:30px;' src='{Ck}' />						
		</TD>
		<TD WIDTH=30 BGCOLOR='#5ac8fa' STYLE='border: 1px; padding-top: 0in; padding-bottom: 0in; padding-left: 0.08in; padding-right: 0.08in'>
			<img style='width:30px;height:30px;' src='{Ci}' />
		</TD>
		<TD WIDTH=30 BGCOLOR='#5ac8fa' STYLE='border: 1px; padding-top: 0in; padding-bottom: 0in; padding-left: 0.08in; padding-right: 0.08in'>
			<img style='width:30px;height:30px;' src='{CC}' />
		</TD>
		<TD WIDTH=30 BGCOLOR='#5ac8fa' STYLE='border: 1px; padding-top: 0in; padding-bottom: 0in; padding-left: 0.08in; padding-right: 0.08in'>
			<img style='width:30px;height:30px;' src='{Fi2}' />
		</TD>
		<TD WIDTH=30 BGCOLOR='#5ac8fa' STYLE='border: 1px; padding-top: 0in; padding-bottom: 0in; padding-left: 0.08in; padding-right: 0.08in'>
			<img style='width:30px;height:30px;' src='{lv}' />
		</TD>
		<TD WIDTH=30 BGCOLOR='#5ac8fa' STYLE='border: 1px; padding-top: 0in; padding-bottom: 0in; padding-left: 0.08in; padding-right: 0.08in'>
			<img style='width:30px;height:30px;' src='{mi}' />
		</TD>
		<TD WIDTH=30 BGCOLOR='#5ac8fa' STYLE='border: 1px; padding-top: 0in; padding-bottom: 0in; padding-left: 0.08in; padding-right: 0.08in'>
			<img style='width:30px;height:30px;' src='{Ci}' />
		</TD>
		<TD WIDTH=30 BGCOLOR='#5ac8fa' STYLE='border: 1px; padding-top: 0in; padding-bottom: 0in; padding-left: 0.08in; padding-right: 0.08in'>
			<img style='width:30px;height:30px;' src='{Re}' />
		</TD>
		<TD WIDTH=30 BGCOLOR='#5ac8fa' STYLE='border: 1px; padding-top: 0in; padding-bottom: 0in; padding-left: 0.08in; padding-right: 0.08in'>
			<img style='width:30px;height:30px;' src='{Te}' />
		</TD>
        <TD WIDTH=30 BGCOLOR='#5ac8fa' STYLE='border: 1px; padding-top: 0in; padding-bottom: 0in; padding-left: 0.08in; padding-right: 0.08in'>
			<img style='width:30px;height:30px;' src='{Fi2}' />
		</TD>
	</TR>
";
            string html2 = string.Empty;
            for (int i = 0; i < _usersData.Count; i++)
            {
                var rowItem = _usersData[i];
                IBelvedexUser user = rowItem.Item1;
                IUserLanguage lng = rowItem.Item2;
                ReportViewModel reportVM = rowItem.Item3;
                reportVM.ReportPeriod = period;

                // The level comes from the class's LanguageID, as in AddRow, but it is printed as
                // a plain number, so level 0 appears as "0" rather than "*".
                int bestLevelShow = user.GetReadingLevelForLanguage((Common.Enums.Language)_viewModel.Class.LanguageID);
                int percentQuestionsCorrectlyAnswered = 0;
                int percentTasksCompleted = 0;
                int daysActive = 0;
                int minutesActive = 0;
                int allTasks = 0;
                int readDays = 0;
                int listenDays = 0;
                int recordings = 0;
                int bestLevel = rowItem.Item4;
                string percent = rowItem.Item5;

                // ReportPeriod was set just above, so GetData reads the counts for the printed
                // period.
                GetData(reportVM, ref percentQuestionsCorrectlyAnswered, ref percentTasksCompleted, ref daysActive, ref minutesActive, ref allTasks, ref readDays, ref listenDays, ref recordings);

                string rowTemp = $@"
<TR VALIGN=TOP>
		<TD WIDTH=120 BGCOLOR='#ffffff' STYLE='border: 1px solid #ffffff; padding-top: 0in; padding-bottom: 0in; padding-left: 0.08in; padding-right: 0.08in'>
			<P><SPAN LANG='en-US'><FONT COLOR='#001047'><FONT FACE=' Arial, serif'><b>{user.DisplayName}</b></FONT></FONT></SPAN></P>
		</TD>
		<TD WIDTH=30 BGCOLOR='#d1d1d6' STYLE='border: 1px solid #d1d1d6; align='center'; padding-top: 0in; padding-bottom: 0in; padding-left: 0.08in; padding-right: 0.08in'>
			<P><SPAN LANG='en-US'><FONT COLOR='#001047'><FONT FACE=' Arial, serif'>{(bestLevelShow).ToString()}</FONT></FONT></SPAN></P>
			</P>
		</TD>
		<TD WIDTH=30 BGCOLOR='#ffffff' STYLE='border: 1px solid #ffffff; align='center'; padding-top: 0in; padding-bottom: 0in; padding-left: 0.08in; padding-right: 0.08in'>
			<P><SPAN LANG='en-US'><FONT COLOR='#001047'><FONT FACE=' Arial, serif'>{percentTasksCompleted.ToString()}</FONT></FONT></SPAN></P>
			</P>
		</TD>
		<TD WIDTH=30 BGCOLOR='#d1d1d6' STYLE='border: 1px solid #d1d1d6; align='center'; padding-top: 0in; padding-bottom: 0in; padding-left: 0.08in; padding-right: 0.08in'>
			<P><SPAN LANG='en-US'><FONT COLOR='#001047'><FONT FACE=' Arial, serif'>{percentQuestionsCorrectlyAnswered.ToString()}</FONT></FONT></SPAN></P>
			</P>
		</TD>
		<TD WIDTH=30 BGCOLOR='#ffffff' STYLE='border: 1px solid #ffffff; align='center'; padding-top: 0in; padding-bottom: 0in; padding-left: 0.08in; padding-right: 0.08in'>
			<P><SPAN LANG='en-US'><FONT COLOR='#001047'><FONT FACE=' Arial, serif'>{(reportVM != null ? (reportVM.GetPercentRecordedCompleted(int.MinValue, false)) : 0).ToString()}</FONT></FONT></SPAN></P>
			</P>
		</TD>
		<TD WIDTH=30 BGCOLOR='#d1d1d6' STYLE='border: 1px solid #d1d1d6; align='center'; padding-top: 0in; padding-bottom: 0in; padding-left: 0.08in; padding-right: 0.08in'>
			<P><SPAN LANG='en-US'><FONT COLOR='#001047'><FONT FACE=' Arial, serif'>{daysActive.ToString()}</FONT></FONT></SPAN></P>
			</P>
		</TD>
		<TD WIDTH=30 BGCOLOR='#ffffff' STYLE='border: 1px solid #ffffff; align='center'; padding-top: 0in; padding-bottom: 0in; padding-left: 0.08in; padding-right: 0.08in'>
			<P><SPAN LANG='en-US'><FONT COLOR='#001047'><FONT FACE=' Arial, serif'>{minutesActive.ToString()}</FONT></FONT></SPAN></P>
			</P>
		</TD>
		<TD WIDTH=30 BGCOLOR='#d1d1d6' STYLE='border: 1px solid #d1d1d6; align='center'; padding-top: 0in; padding-bottom: 0in; padding-left: 0.08in; padding-right: 0.08in'>
			<P><SPAN LANG='en-US'><FONT COLOR='#001047'><FONT FACE=' Arial, serif'>{allTasks.ToString()}</FONT></FONT></SPAN></P>
			</P>
		</TD>
		<TD WIDTH=30 BGCOLOR='#ffffff' STYLE='border: 1px solid #ffffff; align='center'; padding-top: 0in; padding-bottom: 0in; padding-left: 0.08in; padding-right: 0.08in'>
			<P><SPAN LANG='en-US'><FONT COLOR='#001047'><FONT FACE=' Arial, serif'>{readDays.ToString()}</FONT></FONT></SPAN></P>
			</P>
		</TD>
		<TD WIDTH=30 BGCOLOR='#d1d1d6' STYLE='border: 1px solid #d1d1d6; align='center'; padding-top: 0in; padding-bottom: 0in; padding-left: 0.08in; padding-right: 0.08in'>
			<P><SPAN LANG='en-US'><FONT COLOR='#001047'><FONT FACE=' Arial, serif'>{listenDays.ToString()}</FONT></FONT></SPAN></P>
			</P>
		</TD>
        <TD WIDTH=30 BGCOLOR='#ffffff' STYLE='border: 1px solid #ffffff; align='center'; padding-top: 0in; padding-bottom: 0in; padding-left: 0.08in; padding-right: 0.08in'>
			<P><SPAN LANG='en-US'><FONT COLOR='#001047'><FONT FACE=' Arial, serif'>{recordings.ToString()}</FONT></FONT></SPAN></P>
			</P>
		</TD>
	</TR>
";

                // Rows are joined by repeated string concatenation, one row per pupil.
                html2 = html2 + rowTemp;
            }

            string html3 = $@"
</TABLE>
<P>
<P>
<P>
<P>
<TABLE WIDTH=200 CELLPADDING=0 CELLSPACING=0>   
	<tr>
	<TD colspan='2' WIDTH=50 BGCOLOR='#ffffff' STYLE='border: 1px solid #ffffff; padding-top: 0in; padding-bottom: 0in; padding-left: 0.08in; padding-right: 0.08in';
		class='header-text' align='left'style='font-size:12px; color:#ffffff;'>
	<FONT COLOR='#001047'><FONT FACE=' Arial, serif'><font size='2px'><B>{ClassLegendTxt}</B></FONT></FONT></FONT>
	</td>
    </tr>
</TABLE>
<TABLE WIDTH=360 CELLPADDING=0 CELLSPACING=0>
    <tr>
	<TD WIDTH=25 BGCOLOR='#5ac8fa' STYLE='border: 1px; padding-top: 0in; padding-bottom: 0in; padding-left: 0.08in; padding-right: 0.08in'>
	<img style='width:30px;height:30px;' src='{Ck}' />						
	</td>
	<TD WIDTH=145 BGCOLOR='#ffffff' STYLE='border: 1px; padding-top: 0in; padding-bottom: 0in; padding-left: 0.08in; padding-right: 0.08in'>
	<FONT COLOR='#001047'><FONT FACE=' Arial, serif'><font size='1px'><b>{CurrentLevelTxt}</b></FONT></FONT></FONT>
	</td>
	<TD WIDTH=25 BGCOLOR='#5ac8fa' STYLE='border: 1px; padding-top: 0in; padding-bottom: 0in; padding-left: 0.08in; padding-right: 0.08in'>
	<img style='width:30px;height:30px;' src='{lv}' />						
	</td>
	<TD WIDTH=145 BGCOLOR='#ffffff' STYLE='border: 1px; padding-top: 0in; padding-bottom: 0in; padding-left: 0.08in; padding-right: 0.08in'>
	<FONT COLOR='#001047'><FONT FACE=' Arial, serif'><font size='1px'><b>{ActiveDaysTxt}</b></FONT></FONT></FONT>
</tr>
<P>
    <tr>
	<TD WIDTH=25 BGCOLOR='#5ac8fa' STYLE='border: 1px; padding-top: 0in; padding-bottom: 0in; padding-left: 0.08in; padding-right: 0.08in'>
	<img style='width:30px;height:30px;' src='{Ci}' />						
	</td>
	<TD WIDTH=145 BGCOLOR='#ffffff' STYLE='border: 1px; padding-top: 0in; padding-bottom: 0in; padding-left: 0.08in; padding-right: 0.08in'>
	<FONT COLOR='#001047'><FONT FACE=' Arial, serif'><font size='1px'><b>{CompletedTaskTxt}</b></FONT></FONT></FONT>
	</td>
	<TD WIDTH=25 BGCOLOR='#5ac8fa' STYLE='border: 1px; padding-top: 0in; padding-bottom: 0in; padding-left: 0.08in; padding-right: 0.08in'>
	<img style='width:30px;height:30px;' src='{mi}' />						
	</td>
	<TD WIDTH=145 BGCOLOR='#ffffff' STYLE='border: 1px; padding-top: 0in; padding-bottom: 0in; padding-left: 0.08in; padding-right: 0.08in'>
	<FONT COLOR='#001047'><FONT FACE=' Arial, serif'><font size='1px'><b>{ActiveMinsTxt}</b></FONT></FONT></FONT>
	</td>
</tr>
<P>
    <tr>
	<TD WIDTH=25 BGCOLOR='#5ac8fa' STYLE='border: 1px; padding-top: 0in; padding-bottom: 0in; padding-left: 0.08in; padding-right: 0.08in'>
	<img style='width:30px;height:30px;' src='{CC}' />						
	</td>
	<TD WIDTH=145 BGCOLOR='#ffffff' STYLE='border: 1px; padding-top: 0in; padding-bottom: 0in; padding-left: 0.08in; padding-right: 0.08in'>
	<FONT COLOR='#001047'><FONT FACE=' Arial, serif'><font size='1px'><b>{QuestionsAnsweredTxt}</b></FONT></FONT></FONT>
	</td>
	<TD WIDTH=25 BGCOLOR='#5ac8fa' STYLE='border: 1px; padding-top: 0in; padding-bottom: 0in; padding-left: 0.08in; padding-right: 0.08in'>
	<img style='width:30px;height:30px;' src='{Ci}' />						
	</td>
	<TD WIDTH=145 BGCOLOR='#ffffff' STYLE='border: 1px; padding-top: 0in; padding-bottom: 0in; padding-left: 0.08in; padding-right: 0.08in'>
	<FONT COLOR='#001047'><FONT FACE=' Arial, serif'><font size='1px'><b>Completed tasks</b></FONT></FONT></FONT>
</tr>
<P>
    <tr>
	<TD WIDTH=25 BGCOLOR='#5ac8fa' STYLE='border: 1px; padding-top: 0in; padding-bottom: 0in; padding-left: 0.08in; padding-right: 0.08in'>
	<img style='width:30px;height:30px;' src='{Fi2}' />						
	</td>
	<TD WIDTH=145 BGCOLOR='#ffffff' STYLE='border: 1px; padding-top: 0in; padding-bottom: 0in; padding-left: 0.08in; padding-right: 0.08in'>
	<FONT COLOR='#001047'><FONT FACE=' Arial, serif'><font size='1px'><b>{BooksRecordedTxt}</b></FONT></FONT></FONT>
	</td>
	<TD WIDTH=25 BGCOLOR='#5ac8fa' STYLE='border: 1px; padding-top: 0in; padding-bottom: 0in; padding-left: 0.08in; padding-right: 0.08in'>
	<img style='width:30px;height:30px;' src='{Re}' />						
	</td>
	<TD WIDTH=145 BGCOLOR='#ffffff' STYLE='border: 1px; padding-top: 0in; padding-bottom: 0in; padding-left: 0.08in; padding-right: 0.08in'>
	<FONT COLOR='#001047'><FONT FACE=' Arial, serif'><font size='1px'><b>{BooksReadTxt}</b></FONT></FONT></FONT>
 	</td>
</tr>
<P>
    <tr>
	<TD WIDTH=25 BGCOLOR='#5ac8fa' STYLE='border: 1px; padding-top: 0in; padding-bottom: 0in; padding-left: 0.08in; padding-right: 0.08in'>
	<img style='width:30px;height:30px;'/>						
	</td>
	<TD WIDTH=145 BGCOLOR='#ffffff' STYLE='border: 1px; padding-top: 0in; padding-bottom: 0in; padding-left: 0.08in; padding-right: 0.08in'>
	<FONT COLOR='#5ac8fa'><FONT FACE=' Arial, serif'></FONT></FONT>
	</td>
	<TD WIDTH=25 BGCOLOR='#5ac8fa' STYLE='border: 1px; padding-top: 0in; padding-bottom: 0in; padding-left: 0.08in; padding-right: 0.08in'>
	<img style='width:30px;height:30px;' src='{Te}' />						
	</td>
	<TD WIDTH=145 BGCOLOR='#ffffff' STYLE='border: 1px; padding-top: 0in; padding-bottom: 0in; padding-left: 0.08in; padding-right: 0.08in'>
	<FONT COLOR='#001047'><FONT FACE=' Arial, serif'><font size='1px'><b>{BooksListenedTxt}</b></FONT></FONT></FONT>
    </tr>
    <tr>
    </tr>
    <tr>
    </tr>
    <tr>	
    </tr>
    <tr>
    </tr>
</table>
";

            // Header, rows and legend are joined in this order; the table opened in html1 is
            // closed at the start of html3.
            return html1 + html2 + html3;
        }

        /// <summary>
        /// Encodes a bitmap as PNG and returns it as a "data:image/png;base64," URI that an img src
        /// can use directly.
        /// </summary>
        private string GetBase64Image(Bitmap bitmap)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                // PNG is lossless, so the quality argument 0 does not change the output.
                bitmap.Compress(Bitmap.CompressFormat.Png, 0, stream);
                byte[] bytes = stream.ToArray();
                string str64 = "data:image/png;base64," + Convert.ToBase64String(bytes);

                return str64;
            }
        }
        #endregion
    }
}
