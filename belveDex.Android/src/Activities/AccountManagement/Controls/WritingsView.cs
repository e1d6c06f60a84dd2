/*
 * Shows the user's writings for one language as a list of tappable rows inside a pull-to-refresh
 * scroll view. ReloadData fetches writings on a background task and pairs each with the matching
 * book choice from the book chooser dictionary. It then sorts the pairs by level or date and
 * builds one WritingCell per pair. Tapping a row checks a student's reading level, queues the book
 * for download and opens the book view through the parent view. DeleteBookRecord shows a
 * confirmation dialog; OnActivityResult receives its answer, deletes _SelRmd and reloads.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using Common;
using Common.Enums;
using belveDex.Android.Activities.Books;
using belveDex.Android.UIHelpers;
using Model;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ViewModel;
using Math = System.Math;

namespace belveDex.Android.Activities.AccountManagement.Controls
{
    public class WritingsView : BaseView
    {
        private Dp dp;
        /// <summary>
        /// Sort direction flags: true means descending (highest level or newest date first), false
        /// means ascending. Each takes effect only while its matching Active flag is set.
        /// </summary>
        public bool _byLevel = true;
        public bool _byDate = true;
        public IBelvedexUser _user;
        public ReportViewModel _reportViewModel;
        public Language RecordLanguage;
        /// <summary>
        /// Only one sort mode applies. Level sorting wins when _byLevelActive is true, otherwise
        /// date sorting runs when this is true, and with both false the rows keep the dictionary
        /// walk order. The defaults give newest first by date.
        /// </summary>
        public bool _byDateActive = true;
        public bool _byLevelActive;
        private LinearLayout _tableLayout;
        private LinearLayout _llMain;
        private SwipeRefreshLayout _sv;
        private ScrollView _scrol;
        public BaseView _bv;
        /// <summary>
        /// Writing to delete once the confirmation dialog returns OK; when it is null,
        /// OnActivityResult only reloads.
        /// </summary>
        public Common.AV.IRecMetaData _SelRmd;
        /// <summary>
        /// Guards ReloadData against overlapping runs: a call made while one is in flight returns
        /// at once.
        /// </summary>
        bool _isReloading = false;
        /// <summary>
        /// Set by the first row tap so repeated taps don't open the book twice. It is cleared at
        /// the start of each reload and when the access dialog is shown.
        /// </summary>
        bool _isClickOnRow = false;

        public WritingsView(BaseView bv, IBelvedexUser user, ReportViewModel reportViewModel)
        {
            _bv = bv;
            _user = user;
            _reportViewModel = reportViewModel;
        }

        /// <summary>
        /// Builds the nesting RelativeLayout &gt; _llMain &gt; SwipeRefreshLayout &gt; ScrollView
        /// &gt; _tableLayout; _tableLayout is the container ReloadData clears and fills.
        /// </summary>
        public override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            dp = new Dp(Context);
            GradientDrawable llBackgroundColor = new GradientDrawable();
            llBackgroundColor.SetColor((int)Color.Transparent);
            llBackgroundColor.SetCornerRadius(10f * dp);

            var contentLayout = new RelativeLayout(Context);

            _llMain = new LinearLayout(Context);
            _llMain.Clickable = true;
            _llMain.Orientation = Orientation.Vertical;
            contentLayout.AddView(_llMain, LP.MM);

            _sv = new SwipeRefreshLayout(Context);
            _llMain.AddView(_sv);

            _scrol = new ScrollView(new ContextThemeWrapper(Context, Resource.Style.AppTheme_DarkActionBar), null, 0);
            _sv.AddView(_scrol, LP.MM);
            _scrol.Background = llBackgroundColor;

            _tableLayout = new LinearLayout(Context);
            _tableLayout.Orientation = Orientation.Vertical;
            _tableLayout.SetPadding(0, 0, (int)(20 * dp), 0);
            _scrol.AddView(_tableLayout, LP.MM);

            Layout.AddView(contentLayout, LP.MM);

            // A finger press anywhere in the list closes open award controls, and leaving Handled
            // false lets the ScrollView still scroll.
            _scrol.Touch += (s, e) =>
            {
                if (e.Event.Action == MotionEventActions.Down)
                {
                    HideAllAwardsControls();
                }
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

        private void Sv_Refresh(object sender, System.EventArgs e)
        {
            // The swipe spinner is dismissed at once because ReloadData shows its own loading
            // overlay.
            _sv.Refreshing = false;
            ReloadData();
        }
        public async void ReloadData()
        {
            try
            {
                _isClickOnRow = false;
                if (_isReloading) { return; }
                _isReloading = true;

                ShowLoadingOverlay();

                var lstBcVm = new List<BookChoiceViewModel>();
                var lstRecs = new List<CreativeBook>();
                var lstMix = new List<Tuple<BookChoiceViewModel, CreativeBook>>();
                // The server sync and the dictionary walk run off the UI thread; the view building
                // after the await resumes on the captured UI context.
                await Task.Run(() =>
                {
                    // Nothing is fetched for a user whose ID is not positive or when there is no
                    // view model, which leads to the empty-state message.
                    if (_user.ID > 0 && _reportViewModel != null)
                    {
                        // Blocks this worker thread until the server sync finishes, so the local
                        // query below sees the refreshed writings; the sync result is not checked.
                        var updateresult = _reportViewModel.UpdateCreativeBooksFromServer().Result;
                        lstRecs = _reportViewModel.GetUserWritingByLanguageID((int)RecordLanguage);
                        // Walks language, then grade, then book ID to BookChoiceViewModel, keeping
                        // only RecordLanguage and grades of 0 or more. Example: writings for book
                        // IDs 5 and 9, with grade 2 holding books 5 and 7, yield one pair for book
                        // 5. Book 9 has no choice entry and is dropped.
                        foreach (var kvpLanguageDictionary in BookChooserViewModel.BookChoiceViewModelDictionary)
                        {
                            Language language = kvpLanguageDictionary.Key;
                            if (language == RecordLanguage)
                            {
                                int iGrade = -1;
                                foreach (var kvpGradeDictionary in kvpLanguageDictionary.Value)
                                {
                                    iGrade = kvpGradeDictionary.Key;
                                    if (iGrade >= 0)
                                    {
                                        {
                                            foreach (var kvpBookChoice in kvpGradeDictionary.Value)
                                            {
                                                // If several writings share a book ID, only the
                                                // first is paired; a book listed under two grades
                                                // yields two rows.
                                                CreativeBook bc = lstRecs.FirstOrDefault((x) => x.BookID == kvpBookChoice.Key);
                                                if (bc != null)
                                                {
                                                    lstBcVm.Add(kvpBookChoice.Value);
                                                    lstMix.Add(new Tuple<BookChoiceViewModel, CreativeBook>(kvpBookChoice.Value, bc));
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                });

                _tableLayout.RemoveAllViews();

                // Empty state: a centered message whose height roughly fills the visible area.
                if (!lstMix.Any())
                {
                    var noAssingmentsTB = new TextView(Context);
                    noAssingmentsTB.Gravity = GravityFlags.Center;
                    noAssingmentsTB.SetTextColor(Color.White);
                    noAssingmentsTB.Typeface = Typeface.CreateFromAsset(Context.Assets, Settings.InstructionsFont);
                    noAssingmentsTB.SetTextSize(global::Android.Util.ComplexUnitType.Px, 17.094017f * dp);
                    noAssingmentsTB.Text = BaseViewModel.LocalizedString("userVM_NoWritings");

                    var subtitleHeight = (int)(15 * dp);
                    var divHeight = 17;
                    var recordMinSize = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 9;
                    var tickerBarHeight = (int)(80 * dp);
                    var systemBarHeight = (int)(48 * dp);

                    // The screen's shorter side minus a ninth of it and the fixed bar heights.
                    // Example with 1080 px as the shorter side and dp acting as a factor of 2:
                    // 1080 − 120 − 160 − 17 − 240 − 96 = 447 px.
                    var newsHeight = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) - recordMinSize - tickerBarHeight - divHeight - subtitleHeight * 8 - systemBarHeight;

                    _tableLayout.AddView(noAssingmentsTB, new LinearLayout.LayoutParams(LP.MM) { Height = newsHeight });
                }
                else if (_byLevelActive)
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
                        lstMix = lstMix.OrderByDescending(x => x.Item2.ModifiedDT).ToList();
                    }
                    else if (!_byDate)
                    {
                        lstMix = lstMix.OrderBy(x => x.Item2.ModifiedDT).ToList();
                    }
                }



                //For cell
                for (int i = 0; i < lstMix.Count; i++)
                {
                    // Each pair becomes one WritingCell, added in sorted order. The cell holds
                    // this view, the user, the book choice and the writing for its own actions.
                    var bc = lstMix[i].Item1;
                    var bv = new WritingCell(Context);
                    bv._rv = this;
                    bv._user = _user;
                    bv._vm = bc;
                    bv._rmd = lstMix[i].Item2;
                    bv.BookTitle = bc.Title;
                    bv.BookLevel = bc.ReadingLevel;

                    // Languages other than these four leave BookLanguage at the cell's default.
                    if (bc.BookLanguage == Language.German)
                    {
                        bv.BookLanguage = BaseViewModel.LocalizedString("german");
                    }
                    if (bc.BookLanguage == Language.English)
                    {
                        bv.BookLanguage = BaseViewModel.LocalizedString("english");
                    }
                    if (bc.BookLanguage == Language.Spanish)
                    {
                        bv.BookLanguage = BaseViewModel.LocalizedString("spanish");
                    }
                    if (bc.BookLanguage == Language.Ukrainian)
                    {
                        bv.BookLanguage = BaseViewModel.LocalizedString("ukrainian");
                    }
                    bv.Percent = 0;
                    // PageCount and PagesComplete are both taken from the writing's Pages, and
                    // Percent is fixed at 0.
                    bv.PageCount = lstMix[i].Item2.Pages.Count();
                    bv.PagesComplete = lstMix[i].Item2.Pages.Count();
                    bv.LastRecordDateTime = lstMix[i].Item2.ModifiedDT;
                    bv.Initialize();
                    _tableLayout.AddView(bv, LP.MW);

                    bv.Click += (s, e) =>
                    {
                        if (_isClickOnRow) { return; }
                        _isClickOnRow = true;

                        HideAllAwardsControls();

                        // Students may not open a book above their reading level in that book's
                        // language. They get a dialog with the OK button hidden and the cancel
                        // button labelled OK, and the row becomes tappable again.
                        if (BaseViewModel.CurrentUser.UserEnumType == UserType.Student)
                        {
                            var readingLevel = (s as WritingCell)._vm.ReadingLevel;
                            var readingLanguage = (s as WritingCell)._vm.BookLanguage;
                            var studentReadingLevel = BaseViewModel.CurrentUser.GetReadingLevelForLanguage(readingLanguage);
                            if (readingLevel > studentReadingLevel)
                            {
                                Intent intent1 = new Intent(Activity, typeof(ConfirmDlg));
                                intent1.PutExtra(ConfirmDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("userVM_YouDontHaveAccessToThisLevel"));
                                intent1.PutExtra(ConfirmDlg.PARAM_CANCEL, BaseViewModel.LocalizedString("baseVM_OKAlert"));
                                intent1.PutExtra(ConfirmDlg.PARAM_OK_HIDDEN, true);
                                StartActivity(intent1);
                                _isClickOnRow = false;
                                return;
                            }
                        }

                        // CurrentDisplayLevel is saved and written back, so queuing the download
                        // leaves the chooser's displayed level as it was.
                        var temp = BookChooserViewModel.CurrentDisplayLevel;
                        var saveResult = _reportViewModel.AddBookForImmediateDownload((s as WritingCell)._vm.ID);
                        BookChooserViewModel.CurrentDisplayLevel = temp;

                        // Opens the book through the parent, which this handler treats as a
                        // UserView.
                        BookView.SetBookView((s as WritingCell)._user, (s as WritingCell)._vm, false, true);
                        (_bv as UserView).OpenBookView();
                    };
                }

                HideLoadingOverlay();
                _isReloading = false;
            }
            catch
            {
                // Any failure is swallowed, but the overlay and the reload flag are still cleared
                // so later refreshes are not blocked.
                HideLoadingOverlay();
                _isReloading = false;
            }
        }

        /// <summary>
        /// Opens the delete confirmation with request code 20, the code OnActivityResult matches;
        /// students also get a background image flag. The writing to delete is not put in the
        /// intent, so it must be in _SelRmd before the dialog closes.
        /// </summary>
        public void DeleteBookRecord(BookChoiceViewModel bcvm)
        {
            Intent intent1 = new Intent(Context, typeof(ConfirmChildDlg));
            intent1.PutExtra(ConfirmChildDlg.PARAM_IMAGE, "1");
            if (BaseViewModel.CurrentUser.UserEnumType == UserType.Student)
            {
                intent1.PutExtra(ConfirmChildDlg.PARAM_IMAGE_BG, "1");
            }
            intent1.PutExtra(ConfirmChildDlg.PARAM_TITLE, BaseViewModel.LocalizedString("userVM_deleteRecordTitle"));
            intent1.PutExtra(ConfirmChildDlg.PARAM_QUESTION, String.Format(BaseViewModel.LocalizedString("userVM_deleteRecordConfirmation"),bcvm.Title));
            intent1.PutExtra(ConfirmChildDlg.PARAM_CANCEL, BaseViewModel.LocalizedString("baseVM_OKAlert"));
            intent1.PutExtra(ConfirmChildDlg.PARAM_OK, BaseViewModel.LocalizedString("baseVM_cancelalert"));
            intent1.PutExtra(ConfirmChildDlg.PARAM_ADDITIONAL_REVERTBTNS, true);
            StartActivityForResult(intent1, 20);

        }

        public override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // -1 is Android's RESULT_OK, so only a confirmed dialog deletes and reloads.
            if (requestCode == 20 && (int)resultCode == -1)
            {

                if (_SelRmd != null)
                {
                    _reportViewModel.DeleteBookRecording(_SelRmd);
                }
                ReloadData();
            }
        }

        /// <summary>
        /// Walks the table's direct children and turns off awards on those that are RecordCell;
        /// children of other types are skipped.
        /// </summary>
        public void HideAllAwardsControls()
        {
            for (int i = 0; i < _tableLayout.ChildCount; i++)
            {
                var child = _tableLayout.GetChildAt(i);
                if (child is RecordCell) { (child as RecordCell).ShowAwards(false); }
            }
        }
    }
}
