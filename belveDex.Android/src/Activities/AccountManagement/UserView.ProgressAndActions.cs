/*
 * Backs part of the user screen: it chooses which language buttons to show and preselect, gathers
 * progress figures from the report view model, builds a rounded segmented tab strip, and carries
 * out the edit-user actions. SetLanguages reads the viewed user's languages and the session state
 * in BaseViewModel to fill _curLng, _curLngRec and _curLngW. It then simulates a click on the
 * matching button, so that button's own handler performs the switch. GetData and GetUserProgress
 * read _reportViewModel and fall back to zero or null when a read throws. Delete, Block and the
 * error path of Save open the confirmation activity, each with its own request code. Accept and
 * the success path of Save leave the screen by calling OnBackPressed while _isBackInProcess is
 * set.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Common;
using Common.Enums;
using belveDex.Android.Activities.Subscriptions;
using belveDex.Android.Extensions;
using belveDex.Android.UIHelpers;
using System.Collections.Generic;
using System.Linq;
using ViewModel;
using static Android.Views.View;
using AppAndroid = Android.App.Application;
using Orientation = Android.Widget.Orientation;

namespace belveDex.Android.Activities.AccountManagement
{
    /// <summary>
    /// view for profile, achievement, weekly challeges, active task, progress, edit user, set goals
    /// </summary>
    public partial class UserView : BaseView
    {
        /// <summary>
        /// Asks the report view model for progress at level l and turns any exception into null, so
        /// callers must handle null; GetData does this with ?. and ?? 0.
        /// </summary>
        private IUserProgress GetUserProgress(int l)
        {
            try
            {
                var userProgress = _reportViewModel.GetUserProgress(l);
                return userProgress;
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Shows or hides the language buttons of three button rows and chooses the selected
        /// language for each row. Every list uses the same fixed index order (0 French, 1 English,
        /// 2 Spanish, 3 English_UK) and must hold at least four views. A language counts only when
        /// it is enabled and its ReadingLevel is zero or more. A field value of -1 means no choice
        /// yet, so a choice made in an earlier call survives later calls.
        /// </summary>
        private void SetLanguages(List<View> btnsLng, List<View> btnsLngR, List<View> btnsLngW)
        {
            // IDs of the languages the user may see; every visibility check below tests membership
            // in this list.
            var lngs = _viewModel.User.GetLanguages().Where(x => x.IsEnabled && x.ReadingLevel >= 0).Select(x => x.LanguageID).ToList();
            if (!lngs.Contains((int)Language.French))
            {
                btnsLng[0].Visibility = ViewStates.Gone;
            }
            else
            {
                btnsLng[0].Visibility = ViewStates.Visible;
            }

            if (!lngs.Contains((int)Language.English))
            {
                btnsLng[1].Visibility = ViewStates.Gone;
            }
            else
            {
                btnsLng[1].Visibility = ViewStates.Visible;
            }

            if (!lngs.Contains((int)Language.Spanish))
            {
                btnsLng[2].Visibility = ViewStates.Gone;
            }
            else
            {
                btnsLng[2].Visibility = ViewStates.Visible;
            }

            if (!lngs.Contains((int)Language.English_UK))
            {
                btnsLng[3].Visibility = ViewStates.Gone;
            }
            else
            {
                btnsLng[3].Visibility = ViewStates.Visible;
            }

            // firstEnabled starts as the app's current language. It is replaced only when
            // _curLngRec still needs a value and the user lacks that language or has it disabled.
            int firstEnabled = (int)BaseViewModel.CurrentLanguage;
            if (_curLngRec == -1)
            {
                var cLang = _viewModel.User.GetLanguages().FirstOrDefault(x => x.LanguageID == firstEnabled);
                if (cLang == null || !cLang.IsEnabled)
                {
                    var fr = _viewModel.User.GetLanguages().FirstOrDefault(x => x.LanguageID == (int)Language.French);
                    var en = _viewModel.User.GetLanguages().FirstOrDefault(x => x.LanguageID == (int)Language.English);
                    var enUK = _viewModel.User.GetLanguages().FirstOrDefault(x => x.LanguageID == (int)Language.English_UK);
                    var sp = _viewModel.User.GetLanguages().FirstOrDefault(x => x.LanguageID == (int)Language.Spanish);
                    // The checks run in a fixed order and each enabled one overwrites the previous
                    // result, so the last enabled language wins: with French and Spanish enabled,
                    // firstEnabled becomes Spanish. These checks test IsEnabled only, not
                    // ReadingLevel.
                    if (fr != null && fr.IsEnabled)
                        firstEnabled = (int)Language.French;
                    if (en != null && en.IsEnabled)
                        firstEnabled = (int)Language.English;
                    if (sp != null && sp.IsEnabled)
                        firstEnabled = (int)Language.Spanish;
                    if (enUK != null && enUK.IsEnabled)
                        firstEnabled = (int)Language.English_UK;
                }
            }

            // Recording language: when the signed-in user is a student or no school is set, a
            // viewed student gets firstEnabled.
            if (_curLngRec == -1)
            {
                if ((BaseViewModel.CurrentUser.UserEnumType == UserType.Student || BaseViewModel.CurrentSchool == null))
                {
                    if (_viewModel.User.UserEnumType == UserType.Student)
                    {
                        _curLngRec = firstEnabled;
                    }
                }
            }

            // A signed-in non-student with a school and a current class uses the class language; a
            // value still unset after this falls back to firstEnabled.
            if (_curLngRec == -1)
            {
                if (BaseViewModel.CurrentSchool != null && BaseViewModel.CurrentClassViewModel != null && BaseViewModel.CurrentUser.UserEnumType != UserType.Student)
                {
                    _curLngRec = (int)BaseViewModel.CurrentClassViewModel.Language;
                }
            }

            if (_curLngRec == -1)
            {
                _curLngRec = firstEnabled;
            }

            // The third row always mirrors the recording language, so every call overwrites any
            // earlier value of _curLngW.
            _curLngW = _curLngRec;



            // The second and third rows follow the same visibility rule as the first row.
            if (!lngs.Contains((int)Language.French))
            {
                btnsLngR[0].Visibility = ViewStates.Gone;
                btnsLngW[0].Visibility = ViewStates.Gone;
            }
            else
            {
                btnsLngR[0].Visibility = ViewStates.Visible;
                btnsLngW[0].Visibility = ViewStates.Visible;
                if (_curLngRec == -1)
                {
                    _curLngRec = (int)Language.French;
                }
            }

            if (!lngs.Contains((int)Language.English))
            {
                btnsLngR[1].Visibility = ViewStates.Gone;
                btnsLngW[1].Visibility = ViewStates.Gone;
            }
            else
            {
                btnsLngR[1].Visibility = ViewStates.Visible;
                btnsLngW[1].Visibility = ViewStates.Visible;
                if (_curLngRec == -1)
                {
                    _curLngRec = (int)Language.English;
                }
            }

            if (!lngs.Contains((int)Language.Spanish))
            {
                btnsLngR[2].Visibility = ViewStates.Gone;
                btnsLngW[2].Visibility = ViewStates.Gone;
            }
            else
            {
                btnsLngR[2].Visibility = ViewStates.Visible;
                btnsLngW[2].Visibility = ViewStates.Visible;
                if (_curLngRec == -1)
                {
                    _curLngRec = (int)Language.Spanish;
                }
            }

            if (!lngs.Contains((int)Language.English_UK))
            {
                btnsLngR[3].Visibility = ViewStates.Gone;
                btnsLngW[3].Visibility = ViewStates.Gone;
            }
            else
            {
                btnsLngR[3].Visibility = ViewStates.Visible;
                btnsLngW[3].Visibility = ViewStates.Visible;
                if (_curLngRec == -1)
                {
                    _curLngRec = (int)Language.English_UK;
                }
            }


            // The main language goes through the same steps as _curLngRec. If _curLngRec was
            // already set on entry, firstEnabled here is still the app's current language.
            if (_curLng == -1)
            {
                if ((BaseViewModel.CurrentUser.UserEnumType == UserType.Student || BaseViewModel.CurrentSchool == null))
                {
                    if (_viewModel.User.UserEnumType == UserType.Student)
                    {
                        _curLng = firstEnabled;
                    }
                }
            }

            if (_curLng == -1)
            {
                if (BaseViewModel.CurrentSchool != null && BaseViewModel.CurrentClassViewModel != null && BaseViewModel.CurrentUser.UserEnumType != UserType.Student)
                {
                    _curLng = (int)BaseViewModel.CurrentClassViewModel.Language;
                }
            }

            if (_curLng == -1)
            {
                _curLng = firstEnabled;
            }

            // A resolved language the user cannot see is replaced by the first visible one; for
            // example, current English with only Spanish enabled gives Spanish. When the list is
            // empty, _curLng is kept.
            if (lngs.Any() && !lngs.Contains(_curLng))
            {
                _curLng = lngs.First();
            }

            // Selects by simulated click so the button's own handler does the switching. Only a
            // visible button whose language equals _curLng is clicked, while a value of zero or
            // less clicks the first visible button. If no button matches, nothing is clicked.
            for (var i = 0; i < 4; i++)
            {
                if (btnsLng[i].Visibility == ViewStates.Visible)
                {
                    if (_curLng > 0)
                    {
                        if (_curLng == (int)Language.French && i == 0)
                        {
                            btnsLng[i].CallOnClick();
                            break;
                        }
                        else if (_curLng == (int)Language.English && i == 1)
                        {
                            btnsLng[i].CallOnClick();
                            break;
                        }
                        else if (_curLng == (int)Language.Spanish && i == 2)
                        {
                            btnsLng[i].CallOnClick();
                            break;
                        }
                        else if (_curLng == (int)Language.English_UK && i == 3)
                        {
                            btnsLng[i].CallOnClick();
                            break;
                        }
                    }
                    else
                    {
                        btnsLng[i].CallOnClick();
                        break;
                    }
                }
            }


        }

        /// <summary>
        /// When the screen starts again, reloads the list on tab 3 (_rv) or tab 4 (_wv), but only
        /// while the view is visible and the user has a stored ID above zero.
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();

            if (IsVisible)
            {
                if (_currentTab == 3)
                {
                    if (_rv != null && _viewModel.User.ID > 0)
                    {
                        _rv.ReloadData();
                    }
                }

                if (_currentTab == 4)
                {
                    if (_wv != null && _viewModel.User.ID > 0)
                    {
                        _wv.ReloadData();
                    }
                }
            }
        }

        /// <summary>
        /// Dims the reading icon and its value when the user lacks the language, the reading level
        /// is below the lowest level defined for that language, or reading is not required. The
        /// null test comes first, so the later clauses, which repeat the lookup, run only when the
        /// entry exists. Otherwise both are drawn at full opacity (255).
        /// </summary>
        private void SetReadingImageState(ImageView im, TextView tvVal, Language l)
        {
            if (_viewModel.User.GetLanguages().FirstOrDefault(x => x.LanguageID == (int)l) == null || _viewModel.User.GetLanguages().FirstOrDefault(x => x.LanguageID == (int)l).ReadingLevel < BaseViewModel.LevelsForLanguage((Language)_viewModel.User.GetLanguages().FirstOrDefault(x => x.LanguageID == (int)l).LanguageID).Min() || !_viewModel.User.GetLanguages().FirstOrDefault(x => x.LanguageID == (int)l).IsReadingRequired)
            {
                im.SetAlpha(100);
                tvVal.SetTextColor(Color.White.SetAlpha(50));
            }
            else
            {
                im.SetAlpha(255);
                tvVal.SetTextColor(Color.White);
            }
        }

        /// <summary>
        /// Same rule as the reading state, still comparing ReadingLevel, but the last clause is
        /// decided by IsListeningRequired.
        /// </summary>
        private void SetListenongImageState(ImageView im, TextView tvVal, Language l)
        {
            if (_viewModel.User.GetLanguages().FirstOrDefault(x => x.LanguageID == (int)l) == null || _viewModel.User.GetLanguages().FirstOrDefault(x => x.LanguageID == (int)l).ReadingLevel < BaseViewModel.LevelsForLanguage((Language)_viewModel.User.GetLanguages().FirstOrDefault(x => x.LanguageID == (int)l).LanguageID).Min() || !_viewModel.User.GetLanguages().FirstOrDefault(x => x.LanguageID == (int)l).IsListeningRequired)
            {
                im.SetAlpha(100);
                tvVal.SetTextColor(Color.White.SetAlpha(50));
            }
            else
            {
                im.SetAlpha(255);
                tvVal.SetTextColor(Color.White);
            }
        }

        /// <summary>
        /// Same rule again, with IsRecordingRequired deciding the last clause.
        /// </summary>
        private void SetRecordingImageState(ImageView im, TextView tvVal, Language l)
        {
            if (_viewModel.User.GetLanguages().FirstOrDefault(x => x.LanguageID == (int)l) == null || _viewModel.User.GetLanguages().FirstOrDefault(x => x.LanguageID == (int)l).ReadingLevel < BaseViewModel.LevelsForLanguage((Language)_viewModel.User.GetLanguages().FirstOrDefault(x => x.LanguageID == (int)l).LanguageID).Min() || !_viewModel.User.GetLanguages().FirstOrDefault(x => x.LanguageID == (int)l).IsRecordingRequired)
            {
                im.SetAlpha(100);
                tvVal.SetTextColor(Color.White.SetAlpha(50));
            }
            else
            {
                im.SetAlpha(255);
                tvVal.SetTextColor(Color.White);
            }
        }

        /// <summary>
        /// Shows the user's class for lng; without one, shows the localized "none" text and an
        /// empty info line.
        /// </summary>
        private void SetClassInfo(TextView tvClassName, TextView tvClassInfo, Language lng)
        {
            var cls = UserViewModel.LanguageClassByUser(lng, _viewModel.User);
            if (cls != null)
            {
                tvClassName.Text = cls.ClassName;
                // The localization key is the enum name in lower case, e.g. Language.Spanish looks
                // up "spanish". The info line comes out as {localized language, localized grade
                // label 3}, wrapped in braces.
                var strLng = BaseViewModel.LocalizedString(lng.ToString().ToLower());
                tvClassInfo.Text = "{" + strLng + ", " + BaseViewModel.LocalizedString("childVM_Grade") + " " + cls.Grade.ToString() + "}";
            }
            else
            {
                tvClassName.Text = BaseViewModel.LocalizedString("accountLanguageLevelNone");
                tvClassInfo.Text = "";
            }

        }

        /// <summary>
        /// Fills the progress figures for the screen through ref parameters. Each figure is read in
        /// its own try block, so a failing read sets only that figure to zero and the others still
        /// load. Percentages use the user's reading level in the report's selected language, or
        /// level zero when that lookup throws.
        /// </summary>
        private void GetData(ref int nPercentListened, ref int nPercentRead, ref int nPercentRecorded, ref int nPercentTasks, 
            ref int percentQuestionsCorrectlyAnswered, ref int percentTasksCompleted, ref int daysActive, ref int minutesActive, 
            ref int allTasks, ref int readDays, ref int listenDays, ref int recordDays)
        {
            var userLevel = 0;
            try
            {
                userLevel = _reportViewModel.UserViewModel.User.GetReadingLevelForLanguage((Language)_reportViewModel.SelectedLanguageID);
            }
            catch
            {
                userLevel = 0;
            }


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
                // GetUserProgress may return null, which also yields zero here.
                percentQuestionsCorrectlyAnswered = GetUserProgress(userLevel)?.PercentQuestionsCorrectlyAnswered ?? 0;
            }
            catch
            {
                percentQuestionsCorrectlyAnswered = 0;
            }

            try
            {
                nPercentListened = _reportViewModel.GetPercentListened(userLevel, false);
            }
            catch
            {
                nPercentListened = 0;
            }

            try
            {
                nPercentRead = _reportViewModel.GetPercentRead(userLevel, false);
            }
            catch
            {
                nPercentRead = 0;
            }


            try
            {
                nPercentRecorded = _reportViewModel.GetPercentRecordedCompleted(userLevel, false);
            }
            catch
            {
                nPercentRecorded = 0;
            }


            try
            {
                nPercentTasks = _reportViewModel.GetPercentTasksCompleted(userLevel);
            }
            catch
            {
                nPercentTasks = 0;
            }


            // Activity counters are reset first, so a failure inside the try below leaves zeros
            // instead of the caller's previous values.
            daysActive = 0;
            minutesActive = 0;
            allTasks = 0;
            readDays = 0;
            listenDays = 0;
            recordDays = 0;


            try
            {
                // Weekly reports read the seven-day counters and every other period reads the
                // twenty-eight-day ones; a null Progress gives zero for each counter.
                if (_reportViewModel.ReportPeriod == ReportViewModel.ReportPeriodEnum.Weekly)
                {
                    daysActive = _reportViewModel.Progress != null ? _reportViewModel.Progress.DaysLoggedInSevenDays : 0;
                    minutesActive = _reportViewModel.Progress != null ? _reportViewModel.Progress.MinutesActiveSevenDays : 0;
                    allTasks = _reportViewModel.Progress != null ? _reportViewModel.Progress.TasksCompletedSevenDays : 0;

                    readDays = _reportViewModel.Progress != null ? _reportViewModel.Progress.ReadSevenDays : 0;
                    listenDays = _reportViewModel.Progress != null ? _reportViewModel.Progress.ListenSevenDays : 0;
                    recordDays = _reportViewModel.Progress != null ? _reportViewModel.Progress.RecordSevenDays : 0;


                }
                else
                {
                    daysActive = _reportViewModel.Progress != null ? _reportViewModel.Progress.DaysLoggedInTwentyEightDays : 0;
                    minutesActive = _reportViewModel.Progress != null ? _reportViewModel.Progress.MinutesActiveTwentyEightDays : 0;
                    allTasks = _reportViewModel.Progress != null ? _reportViewModel.Progress.TasksCompletedTwentyEightDays : 0;

                    readDays = _reportViewModel.Progress != null ? _reportViewModel.Progress.ReadTwentyEightDays : 0;
                    listenDays = _reportViewModel.Progress != null ? _reportViewModel.Progress.ListenTwentyEightDays : 0;
                    recordDays = _reportViewModel.Progress != null ? _reportViewModel.Progress.RecordTwentyEightDays : 0;

                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds a segmented tab strip: a translucent rounded bar (llg1) sits behind a row of
        /// weighted buttons (llmain) inside a RelativeLayout. Every button created is appended to
        /// lsControls so the caller can reach it. The selected button gets a white rounded
        /// background and activeHeight, the others a transparent background and inactiveHeight, so
        /// the selection rises out of the bar. A selIndex outside the range leaves no button
        /// selected.
        /// </summary>
        private RelativeLayout CreateHorizontalTabControl(List<string> buttons, Color activeTextColor, Color inactiveTextColor, int activeHeight, int inactiveHeight, int selIndex, 
            ref List<View> lsControls, bool bWrapContext = false)
        {
            // cornerRadius is 20 scaled by lu; aTrans is the alpha byte used for the bar's white
            // fill.
            float cornerRadius = 20f * lu;
            byte aTrans = 50;

            var contr = new RelativeLayout(Context);
            int mainId = View.GenerateViewId();
                        
            var llg1 = new LinearLayout(Context);
            // The bar has the inactive height and is centered vertically, so taller active buttons
            // overhang it.
            var llg1Params = new RelativeLayout.LayoutParams(LP.MM) { Height = inactiveHeight };
            llg1Params.AddRule(LayoutRules.CenterVertical);
            llg1Params.AddRule(LayoutRules.AlignRight, mainId);
            contr.AddView(llg1, llg1Params);


            //MARK: Start Main View

            LinearLayout llmain = new LinearLayout(Context);
            llmain.Id = mainId;
            llmain.Orientation = Orientation.Horizontal;
            // One weight unit per button, since every button below has weight 1.
            llmain.WeightSum = buttons.Count();
            llmain.SetGravity(GravityFlags.Center);
            contr.AddView(llmain, new RelativeLayout.LayoutParams(bWrapContext ? LP.WM : LP.MM) { Height = activeHeight });

            
            GradientDrawable _gdCont1 = new GradientDrawable();

            Color gray = Color.White;
            gray.A = aTrans;

            _gdCont1.SetColor(gray);
            _gdCont1.SetCornerRadius(cornerRadius);
            llg1.Background = _gdCont1;

            // A single drawable is shared by all buttons, which works because only one button is
            // selected at a time.
            GradientDrawable gdBS = new GradientDrawable();
            gdBS.SetColor(Color.White);
            gdBS.SetCornerRadius(cornerRadius);

            for (int i = 0; i < buttons.Count; i++)
            {
                Button btnItem = new Button(Context);
                lsControls.Add(btnItem);
                btnItem.Text = buttons[i];

                if (i == selIndex)
                {
                    btnItem.Background = gdBS;
                }
                else
                {
                    btnItem.SetBackgroundColor(Color.Transparent);
                }
                btnItem.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
                btnItem.SetAllCaps(false);
                if (i == selIndex)
                {
                    // Until the first click, text colors are the ones returned by SetAlpha(100);
                    // the click handler then sets the plain colors.
                    btnItem.SetTextColor(activeTextColor.SetAlpha(100));
                }
                else
                {
                    btnItem.SetTextColor(inactiveTextColor.SetAlpha(100));
                }
                btnItem.SetPadding(0, 0, 0, 0);
                btnItem.SetMinHeight(0);
                btnItem.SetMinWidth(0);

                btnItem.SetTextSize(ComplexUnitType.Sp, 14);

                LinearLayout.LayoutParams btnItemParams = new LinearLayout.LayoutParams(LP.WW);
                btnItemParams.Weight = 1;

                if (i == selIndex)
                {
                    btnItemParams.Height = activeHeight;
                }
                else
                {
                    btnItemParams.Height = inactiveHeight;
                }
                // The negative left margin makes each button after the first overlap its left
                // neighbour by 20 pixels.
                if (i > 0)
                {
                    btnItemParams.LeftMargin = -20;
                }
                llmain.AddView(btnItem, btnItemParams);


                // Re-styles the whole row on every click, not only the old and new selection.
                btnItem.Click += (s, e) => {

                    // In a three-button strip, the Progress tab ignores clicks while
                    // IsStudentExistInTeacherClasses is false.
                    if (buttons.Count == 3 && !IsStudentExistInTeacherClasses && btnItem.Text == BaseViewModel.LocalizedString("userVM_Progress"))
                        return;


                    // Finds the clicked button's index by reference equality, falling back to 0
                    // when no child matches.
                    int ind = 0;
                    for (int i = 0; i < llmain.ChildCount; i++)
                    {
                        var cr = llmain.GetChildAt(i);
                        if (cr == s)
                        {
                            ind = i;
                            break;
                        }
                    }

                    // visC counts visible buttons up to the current one, so only visible buttons
                    // after the first visible one get the overlap margin. Example: four buttons
                    // with the second Gone give visC 0, 0, 1, 2, margins 0, 0, -20, -20, and a
                    // WeightSum of 3.
                    var visC = -1;
                    for (int i1 = 0; i1 < llmain.ChildCount; i1++)
                    {
                        // The cast relies on llmain holding only buttons, which holds because only
                        // Buttons are added to it above.
                        Button btn = (Button)llmain.GetChildAt(i1);

                        if (btn.Visibility == ViewStates.Visible)
                        {
                        visC++;
                        }

                        if (i1 == ind)
                        {
                            btn.SetTextColor(activeTextColor);
                        }
                        else
                        {
                            btn.SetTextColor(inactiveTextColor);
                        }

                        if (i1 == ind)
                        {
                            btn.Background = gdBS;
                        }
                        else
                        {
                            btn.SetBackgroundColor(Color.Transparent);
                        }

                        LinearLayout.LayoutParams btnItemParams_ = new LinearLayout.LayoutParams(LP.WW);
                        btnItemParams_.Weight = 1;

                        if (i1 == ind)
                        {
                        btnItemParams_.Height = activeHeight;
                        }
                        else
                        {
                        btnItemParams_.Height = inactiveHeight;
                        }
                        if (visC > 0)
                        {
                            btnItemParams_.LeftMargin = -20;
                        }
                        else
                        {
                            btnItemParams_.LeftMargin = 0;
                        }
                        btn.LayoutParameters = btnItemParams_;
                    }

                    // WeightSum follows the number of visible buttons, so the visible ones share
                    // the full width.
                    llmain.WeightSum = visC + 1;
                };

            }



            return contr;
        }

        //
        // edit user
        // 

        private bool HasRightsToChange()
        {
            // Any user may change their own profile. A non-student may change a student but not
            // another non-student, and a student may change no one else; for example, a teacher
            // viewing another teacher gets false.
            bool hasRights = false;
            if (_viewModel.User.ID == BaseViewModel.CurrentUser.ID)
            {
                hasRights = true;
            }
            else if (BaseViewModel.CurrentUser.UserEnumType != UserType.Student)
            {
                if (_viewModel.User.UserEnumType == UserType.Student)
                {
                    hasRights = true;
                }
                else
                {
                    hasRights = false;
                }
            }
            else
            {
                hasRights = false;
            }

            return hasRights;
        }

        /// <summary>
        /// Gives focus to _lLeft when it exists, then hides the soft keyboard through the window
        /// token of whichever view has focus; with no focused view, nothing is hidden.
        /// </summary>
        private void HideKeyboard()
        {
            if (_lLeft != null)
            {
                _lLeft.RequestFocus();
            }

            if (Activity.CurrentFocus != null)
            {
                InputMethodManager imm = (InputMethodManager)Activity.GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(Activity.CurrentFocus.WindowToken, 0);
            }
        }

        /// <summary>
        /// Opens the confirmation activity with the default delete question; request code 2 is what
        /// ties the returned result to a delete.
        /// </summary>
        private void Delete()
        {
            Intent confirmDeleteDlg = new Intent(Activity, typeof(Controls.ConfirmDlg));
            confirmDeleteDlg.PutExtra(Controls.ConfirmDlg.PARAM_QUESTION, _viewModel.StrDeleteConfirm);
            confirmDeleteDlg.PutExtra(Controls.ConfirmDlg.PARAM_CANCEL, _viewModel.StrCancel);
            StartActivityForResult(confirmDeleteDlg, 2);
        }

        /// <summary>
        /// Same as the parameterless overload but with a question supplied by the caller; it shares
        /// request code 2.
        /// </summary>
        private void Delete(string sConfirmMessage)
        {
            Intent confirmDeleteDlg = new Intent(Activity, typeof(Controls.ConfirmDlg));
            confirmDeleteDlg.PutExtra(Controls.ConfirmDlg.PARAM_QUESTION, sConfirmMessage);
            confirmDeleteDlg.PutExtra(Controls.ConfirmDlg.PARAM_CANCEL, _viewModel.StrCancel);
            StartActivityForResult(confirmDeleteDlg, 2);
        }

        /// <summary>
        /// Reuses the confirmation activity for blocking; request code 6 keeps its result apart
        /// from a delete.
        /// </summary>
        private void Block(string sConfirmMessage)
        {
            Intent confirmDeleteDlg = new Intent(Activity, typeof(Controls.ConfirmDlg));
            confirmDeleteDlg.PutExtra(Controls.ConfirmDlg.PARAM_QUESTION, sConfirmMessage);
            confirmDeleteDlg.PutExtra(Controls.ConfirmDlg.PARAM_CANCEL, _viewModel.StrCancel);
            StartActivityForResult(confirmDeleteDlg, 6);
        }

        /// <summary>
        /// Accepts the viewed user on a background thread so the call does not block the UI, and
        /// posts the follow-up UI work back with RunOnUiThread. _neededRefreshData is set before
        /// the call, so a refresh is requested whatever the outcome.
        /// </summary>
        private void Accept()
        {
            System.Threading.Thread thread = new System.Threading.Thread(() =>
            {
                _neededRefreshData = true;

                bool result = _viewModel.AdminAcceptUser();

                Activity.RunOnUiThread(() =>
                {
                    HideLoadingOverlay();

                    // If no session user remains after the call, signs in again with the Logout
                    // response instead of navigating back.
                    if (BaseViewModel.CurrentUser == null)
                    {
                        MainActivity.Self.AttemptSignIn(false, false, false, false, StartResponse.Logout);
                        return;
                    }

                    // _isBackInProcess is true only for the duration of this OnBackPressed call
                    // and is cleared as soon as it returns.
                    _isBackInProcess = true;
                    Activity.OnBackPressed();
                    _isBackInProcess = false;
                });
            });
            thread.Start();
        }

        /// <summary>
        /// Saves without user feedback, and only for a user whose ID is above zero. Disabled
        /// languages are first removed against _lstPrevLangs, and the back button is disabled while
        /// the save runs.
        /// </summary>
        private void SaveVievModel()
        {
            if (_viewModel.User.ID > 0)
            {
                _neededRefreshData = true;

                _viewModel.User.DeleteDisabledLanguages(_lstPrevLangs);

                _btnBack.Enabled = false;



                var wasSave = _viewModel.Save();
                _btnBack.Enabled = true;
            }
        }

        /// <summary>
        /// Full save with user feedback, which needs a connection; offline, only the overlay is
        /// hidden and a connection warning is shown. Dialogs and navigation are posted with
        /// RunOnUiThread, so this method may run off the UI thread.
        /// </summary>
        private void Save()
        {
            _neededRefreshData = true;

            if (MainActivity.Self.Reachability.IsOnline())
            {
                _viewModel.User.DeleteDisabledLanguages(_lstPrevLangs);

                BaseViewModel.LogMessage("User: " + _viewModel.User.DisplayName, LogVerbosity.Medium);

                _unchechedAllLanguages = false;

                // The ID is captured before saving so the code after Save can still tell whether
                // the user had a negative ID, which the branches below treat as a newly created
                // user.
                int prevId = _viewModel.User.ID;

                _btnBack.Enabled = false;

                var res = _viewModel.Save();
                _btnBack.Enabled = true;

                // Any result other than Ok maps to a message and opens the confirmation activity
                // with Cancel hidden and request code 4, then returns without navigating.
                if (res != SaveUserResult.Ok)
                {
                    var msg = "";
                    switch (res)
                    {
                        case SaveUserResult.BadFirstname:
                            msg = _viewModel.StrSaveBadFirstname;
                            break;
                        case SaveUserResult.BadLastname:
                            msg = _viewModel.StrSaveBadLastname;
                            break;
                        case SaveUserResult.WrongGender:
                            msg = _viewModel.StrNoGender;
                            break;
                        // WrongPassword is reported with the disabled-languages message and sets
                        // _unchechedAllLanguages.
                        case SaveUserResult.WrongPassword:
                            _unchechedAllLanguages = true;
                            msg = _viewModel.StrDisabledLanguages;
                            break;

                        default:
                            msg = _viewModel.StrSaveError;
                            break;

                    }

                    Activity.RunOnUiThread(() =>
                    {
                        HideLoadingOverlay();

                        Intent confirmDeleteDlg = new Intent(Activity, typeof(Controls.ConfirmDlg));
                        confirmDeleteDlg.PutExtra(Controls.ConfirmDlg.PARAM_QUESTION, msg);
                        confirmDeleteDlg.PutExtra(Controls.ConfirmDlg.PARAM_CANCEL_HIDDEN, true);
                        StartActivityForResult(confirmDeleteDlg, 4);
                    });

                    return;
                }

                Activity.RunOnUiThread(() =>
                {
                    HideLoadingOverlay();

                    // Passes the saved user to whichever parent views exist. _bvSingle and
                    // _bvSingleF receive it only for a new user, and _bv shows its after-create
                    // dialog only for a new user while a school is set.
                    if (_bv != null)
                    {
                        _bv.SelectedUser = _viewModel.User;

                        if (prevId < 0 && BaseViewModel.CurrentSchool != null)
                        {
                            _bv.ShowDlgAfterCreateUser();
                        }
                    }
                    if (_bvSingle != null)
                    {
                        if (prevId < 0)
                        {
                            _bvSingle.SelectedUser = _viewModel.User;
                        }
                    }
                    if (_bvSingleF != null)
                    {
                        if (prevId < 0)
                        {
                            _bvSingleF.SelectedUser = _viewModel.User;
                        }
                    }


                    // Sets _isExternalDlgShow and wraps OnBackPressed in _isBackInProcess before
                    // leaving; afterwards, _scv, when set, creates a new child.
                    _isBackInProcess = true;
                    _isExternalDlgShow = true;
                    Activity.OnBackPressed();
                    _isBackInProcess = false;

                    if (_scv != null)
                    {
                        _scv.CreateNewChild();
                    }
                });
            }
            else
            {
                Activity.RunOnUiThread(() =>
                {
                    HideLoadingOverlay();

                    PresentConnectionWarning();
                });
            }
        }
    }
}
