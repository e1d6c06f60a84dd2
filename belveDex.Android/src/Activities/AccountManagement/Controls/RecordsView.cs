/*
 * Builds a pull-to-refresh, scrollable list with one RecordCell row per book the user has a
 * recording for in RecordLanguage. ReloadData gathers the rows on a background task by matching
 * the user's recordings against the book choice dictionary. It then clears and rebuilds the table,
 * sorted by reading level or by recording end date according to the public flags. Tapping a row
 * opens the book through the owning UserView, after a reading-level check for child users.
 * DeleteBookRecord shows a confirmation dialog with request code 20, and OnActivityResult deletes
 * _SelRmd and reloads when that dialog returns OK.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using Android.App;
using Android.Widget;
using Android.Content;
using Android.OS;
using Common;
using Common.AV;
using ViewModel;
using belveDex.Android.Activities.Books;
using Android.Graphics;
using Android.Graphics.Drawables;
using Common.Enums;
using Android.Views;
using Android.Runtime;
using AndroidX.SwipeRefreshLayout.Widget;
using belveDex.Android.Extensions;
using belveDex.Android.UIHelpers;
using System.Collections.Concurrent;

using Plugin.CurrentActivity;
using Xamarin.Essentials;


namespace belveDex.Android.Activities.AccountManagement.Controls
{
    public class RecordsView : BaseView
    {
        /// <summary>
        /// Scale factor built from the Context in OnCreate and multiplied into every pixel size
        /// below, so it must not be used before OnCreate.
        /// </summary>
        private Dp dp;

        public IBelvedexUser _user;
        public ReportViewModel _reportViewModel;
        public Language RecordLanguage;
        /// <summary>
        /// Sort flags read by ReloadData: level sorting wins whenever _byLevelActive is true,
        /// otherwise date sorting applies when _byDateActive is true; a true _byLevel or _byDate
        /// means descending, so the defaults give newest recordings first.
        /// </summary>
        public bool _byLevelActive = false;
        public bool _byLevel = true;
        public bool _byDate = true;
        public bool _byDateActive = true;

        private LinearLayout _tableLayout;
        private LinearLayout _llMain;
        private SwipeRefreshLayout _sv;
        private ScrollView _scrol;

        public BaseView _bv;
        /// <summary>
        /// Recording removed when the delete confirmation returns OK; if it is still null at that
        /// point, only a reload happens.
        /// </summary>
        public IRecMetaData _SelRmd;

        /// <summary>
        /// Blocks a second ReloadData from starting while one is still gathering or building rows.
        /// </summary>
        private bool _isReloading = false;
        /// <summary>
        /// Set by the first tap on a row so repeated taps cannot open several books; cleared by
        /// ReloadData or when a child is refused access.
        /// </summary>
        private bool _isClickOnRow = false;

        public RecordsView(BaseView bv, IBelvedexUser user, ReportViewModel reportViewModel)
        {
            // The owner view is later cast to UserView to open the selected book, so it must be a
            // UserView for row taps to work.
            _bv = bv;
            _user = user;
            _reportViewModel = reportViewModel;
        }

        public override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            dp = new Dp(Context, 1);

            // Transparent background with 10*dp rounded corners, given to the scroll view.
            GradientDrawable _gdClearSvBackground = new GradientDrawable();
            _gdClearSvBackground.SetColor((int)Color.Transparent);
            _gdClearSvBackground.SetCornerRadius((float)(10 * dp));

            // Nesting is RelativeLayout, then LinearLayout, then SwipeRefreshLayout, then
            // ScrollView, then _tableLayout, which is the only layout ReloadData and
            // HideAllAwardsControls touch.
            RelativeLayout OuterRl = new RelativeLayout(Context);

            _llMain = new LinearLayout(Context);
            _llMain.Clickable = true;
            _llMain.Orientation = Orientation.Vertical;
            OuterRl.AddView(_llMain, LP.MM);

            _sv = new SwipeRefreshLayout(Context);
            _llMain.AddView(_sv);

            _scrol = new ScrollView(new ContextThemeWrapper(Context, Resource.Style.scrollbar_style), null, 0);
            _sv.AddView(_scrol, LP.MM);
            _scrol.Background = _gdClearSvBackground;

            
            _tableLayout = new LinearLayout(Context) { Orientation = Orientation.Vertical };
            // Right padding of 20*dp keeps the rows clear of the scroll bar area.
            _tableLayout.SetPadding(0, 0, (int)(20 * dp), 0);
            _scrol.AddView(_tableLayout, LP.MM);

            Layout.AddView(OuterRl, LP.MM);

            // Any touch-down on the list closes open award panels on every row.
            _scrol.Touch += (object s, View.TouchEventArgs e) =>
            {
                if (e.Event.Action == MotionEventActions.Down)
                {
                    HideAllAwardsControls();
                }
                // Leaving the touch unhandled lets the ScrollView still scroll on the same
                // gesture.
                e.Handled = false;
            };
        }

        protected override void RegisterEvents()
        {
            _sv.Refresh += Sv_Refresh;
        }

        protected override void UnregisterEvents()
        {
            _sv.Refresh -= Sv_Refresh;
        }

        void Sv_Refresh(object sender, EventArgs e)
        {
            // The swipe spinner is stopped at once because ReloadData shows its own loading
            // overlay.
            _sv.Refreshing = false;
            ReloadData();
        }

        /// <summary>
        /// async void, so callers cannot await it; the background Task.Run only builds lists, and
        /// every view change happens after the await.
        /// </summary>
        public async void ReloadData()
        {
            // The tap lock is released even when this call is skipped as a duplicate reload.
            _isClickOnRow = false;
            if (_isReloading)
            {
                return;
            }

            _isReloading = true;         

            ShowLoadingOverlay();

            List<BookChoiceViewModel> lstBcVm = new List<BookChoiceViewModel>();
            List<IRecMetaData> lstRecs = new List<IRecMetaData>();
            var lstMix = new List<Tuple<BookChoiceViewModel, IRecMetaData, AiResultsViewModel>>();

            await Task.Run(() =>
            {
                // With no valid user ID or no report view model, the lists stay empty and the "no
                // recordings" message is shown.
                if (_user.ID > 0 && _reportViewModel != null) 
                {
                    // Resets the cached recordings before reading them so the list reflects the
                    // current state.
                    _reportViewModel.ResetUserRecordings();
                    lstRecs = _reportViewModel.GetUserRecordingsByLanguageID((int)RecordLanguage);

                    // Walks language, then level, then book ID; only the RecordLanguage entry and
                    // level keys of zero or more are used.
                    foreach (KeyValuePair<Language, ConcurrentDictionary<int, ConcurrentDictionary<int, BookChoiceViewModel>>> t in BookChooserViewModel.BookChoiceViewModelDictionary)
                    {
                        Language i = t.Key;
                        if (i == RecordLanguage)
                        {
                            var actualLevel = -1;
                            foreach (KeyValuePair<int, ConcurrentDictionary<int, BookChoiceViewModel>> t2 in t.Value)
                            {
                                actualLevel = t2.Key;
                                if (actualLevel >= 0)
                                {
                                    foreach (var kvpBookChoice in t2.Value)
                                    {
                                        // A book is kept only if one of the user's recordings has
                                        // its ID; with several, the first match supplies the row
                                        // data.
                                        var userRec = lstRecs.FirstOrDefault(x => x.BookID == kvpBookChoice.Key);
                                        if (userRec != null)
                                        {
                                            lstBcVm.Add(kvpBookChoice.Value);
                                            // Test books also carry their AI results; other books
                                            // get null in the third tuple slot.
                                            if (kvpBookChoice.Value.IsTestBook)
                                            {
                                                var bc = _reportViewModel.GetAIResultsViewModel(userRec.BookID, true);
                                                lstMix.Add(new Tuple<BookChoiceViewModel, IRecMetaData, AiResultsViewModel>(kvpBookChoice.Value, userRec, bc));
                                            }
                                            else
                                            {
                                                lstMix.Add(new Tuple<BookChoiceViewModel, IRecMetaData, AiResultsViewModel>(kvpBookChoice.Value, userRec, null));
                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
            });

            // check if this activity is still in use
            if (Context == null)
            {
                return;
            }

            // Existing rows are removed before the new set is added, so a reload never duplicates
            // rows.
            _tableLayout.RemoveAllViews();

            if (!lstMix.Any())
            {
                var noBK = new TextView(Context);
                noBK.Gravity = GravityFlags.Center;
                noBK.SetTextColor(Color.White);
                noBK.Typeface = Typeface.CreateFromAsset(Context.Assets, ViewModel.Settings.InstructionsFont);
                noBK.SetTextSize(global::Android.Util.ComplexUnitType.Px, (float)(17.094017f * dp));
                noBK.Text = BaseViewModel.LocalizedString("userVM_NoRecordings");

                // Height of the "no recordings" message in pixels, from the shorter screen side
                // minus fixed chrome; for a 1080-pixel side and a dp of 2: 1080 - 120 - 160 - 17 -
                // 240 - 96 = 447.
                int shortestDp = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels);
                int toolbarHeightDp = shortestDp / 9;
                int levelMarginPx = (int)(15 * dp);
                int levelTextViewHeightPx = 17;
                int listViewHeightPx = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) - toolbarHeightDp - (int)(80 * dp) - levelTextViewHeightPx - (levelMarginPx * 8) - (int)(48 * dp);

                _tableLayout.AddView(noBK, new LinearLayout.LayoutParams(LP.MM) { Height = listViewHeightPx });
            }
            else
            {

                // OrderBy and OrderByDescending are stable, so books with equal levels or dates
                // keep their gathering order.
                if (_byLevelActive)
                {
                    if (_byLevel)
                    {
                        lstMix = lstMix.OrderByDescending(x => x.Item1.ReadingLevel).ToList();

                    }
                    else if (!_byLevel)
                    {
                        lstMix = lstMix.OrderBy(x => x.Item1.ReadingLevel).ToList();
                    }
                }
                else if (_byDateActive)
                {
                    if (_byDate)
                    {

                        lstMix = lstMix.OrderByDescending(x => x.Item2.EndDT).ToList();
                    }
                    else if (!_byDate)
                    {

                        lstMix = lstMix.OrderBy(x => x.Item2.EndDT).ToList();
                    }
                }

                // Context is re-checked per row because it can become null while rows are being
                // created.
                for (int i = 0; i < lstMix.Count; i++)
                {
                    
                    // check if this activity is still in use
                    if (Context == null)
                    {
                        return;
                    }

                    var vm = lstMix[i].Item1;
                    RecordCell rl = new RecordCell(Context);

                    rl._rv = this;
                    rl._user = _user;
                    rl._vm = vm;
                    rl._rmd = lstMix[i].Item2;
                    rl._ai = lstMix[i].Item3;
                    rl.BookTitle = vm.Title;
                    rl.BookLevel = vm.ReadingLevel;

                    // Only these four languages get a localized label; any other language leaves
                    // BookLanguage as RecordCell sets it.
                    if (vm.BookLanguage == Language.German) { rl.BookLanguage = BaseViewModel.LocalizedString("german"); }
                    if (vm.BookLanguage == Language.English) { rl.BookLanguage = BaseViewModel.LocalizedString("english"); }
                    if (vm.BookLanguage == Language.Spanish) { rl.BookLanguage = BaseViewModel.LocalizedString("spanish"); }
                    if (vm.BookLanguage == Language.Ukranian) { rl.BookLanguage = BaseViewModel.LocalizedString("ukrainian"); }

                    rl.Percent = 0;
                    rl.PageCount = lstMix[i].Item2.PageCount;
                    rl.PagesComplete = lstMix[i].Item2.PagesComplete;
                    rl.LastRecordDateTime = lstMix[i].Item2.EndDT;

                    rl.Initialize();
                    _tableLayout.AddView(rl, LP.MW);

                    // The sender is the tapped RecordCell, so its own view model and user are used
                    // rather than the loop variables.
                    rl.Click += (s,e)=>{

                        if (_isClickOnRow)
                        {
                            return;
                        }

                        _isClickOnRow = true;
                        HideAllAwardsControls();
                        // Child users may not open a book above their reading level for that
                        // book's language; they get an OK-only dialog instead.
                        if (BaseViewModel.CurrentUser.UserEnumType == UserType.Child)
                        {
                            var levelOfThisBook = (s as RecordCell)._vm.ReadingLevel;
                            var languageOfThisBook = (s as RecordCell)._vm.BookLanguage;
                            var userReadingLevelForLangOfThisBook = BaseViewModel.CurrentUser.GetReadingLevelForLanguage(languageOfThisBook);

                            if (levelOfThisBook > userReadingLevelForLangOfThisBook)
                            {
                                Intent cnfDlg = new Intent(base.Activity, typeof(ConfirmDlg));
                                cnfDlg.PutExtra(ConfirmDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("userVM_YouDontHaveAccessToThisLevel"));
                                cnfDlg.PutExtra(ConfirmDlg.PARAM_CANCEL, BaseViewModel.LocalizedString("baseVM_OKAlert"));
                                cnfDlg.PutExtra(ConfirmDlg.PARAM_OK_HIDDEN, true);

                                StartActivity(cnfDlg);

                                // Releasing the lock here lets the child tap another row after the
                                // refusal.
                                _isClickOnRow = false;

                                return;
                            }
                        }

                        // CurrentDisplayLevel is saved and restored around queuing the download,
                        // so it is the same afterwards whatever the call does to it.
                        var actualLevel = BookChooserViewModel.CurrentDisplayLevel;
                        var offlineOK = _reportViewModel.AddBookForImmediateDownload((s as RecordCell)._vm.ID);
                        BookChooserViewModel.CurrentDisplayLevel = actualLevel;
                        // The lock stays set after opening the book; only the next ReloadData
                        // clears it.
                        BookView.SetBookView((s as RecordCell)._user, (s as RecordCell)._vm, true, false);
                        (_bv as UserView).OpenBookView();
                    };
                }                     

            }
            HideLoadingOverlay();
            _isReloading = false;
            HideLoadingOverlay();
        }
        
        
        /// <summary>
        /// The book model supplies only the title for the question; the recording actually deleted
        /// is _SelRmd.
        /// </summary>
        public void DeleteBookRecord(BookChoiceViewModel bcvm)
        {
            Intent cnfDlg = new Intent(Context, typeof(ConfirmChildDlg));
            cnfDlg.PutExtra(ConfirmChildDlg.PARAM_IMAGE, "1");
            // Child users also get the extra background image flag.
            if (ViewModel.BaseViewModel.CurrentUser.UserEnumType == UserType.Child)
                cnfDlg.PutExtra(ConfirmChildDlg.PARAM_IMAGE_BG, "1");
            cnfDlg.PutExtra(ConfirmChildDlg.PARAM_TITLE, BaseViewModel.LocalizedString("userVM_deleteRecordTitle"));
            cnfDlg.PutExtra(ConfirmChildDlg.PARAM_QUESTION, string.Format(BaseViewModel.LocalizedString("userVM_deleteRecordConfirmation"), bcvm.Title));
            cnfDlg.PutExtra(ConfirmChildDlg.PARAM_CANCEL, BaseViewModel.LocalizedString("baseVM_OKAlert"));
            cnfDlg.PutExtra(ConfirmChildDlg.PARAM_OK, BaseViewModel.LocalizedString("baseVM_cancelalert"));
            cnfDlg.PutExtra(ConfirmChildDlg.PARAM_ADDITIONAL_REVERTBTNS, true);

            // Request code 20 is the value OnActivityResult checks for.
            StartActivityForResult(cnfDlg, 20);
        }

        public override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (requestCode == 20)
            {
                // Any other result leaves the data unchanged and does not reload.
                if (resultCode == Result.Ok)
                {
                    if (_SelRmd != null) {
                        _reportViewModel.DeleteBookRecording(_SelRmd);
                    }
                    ReloadData();
                }
            }
        }

        /// <summary>
        /// Closes the award panel of every RecordCell; the "no recordings" TextView is skipped by
        /// the type check.
        /// </summary>
        public void HideAllAwardsControls()
        {
            for (int i = 0; i < _tableLayout.ChildCount; i++)
            {
                if (_tableLayout.GetChildAt(i) is RecordCell)
                {
                    ((_tableLayout.GetChildAt(i) as RecordCell)).ShowAwards(false);
                }
            }
        }


    }
}
