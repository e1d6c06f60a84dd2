/*
 * Drives the report and settings controls of the user view: switching the report between English
 * and Spanish, switching between week and month periods, picking the instruction language, and
 * picking a reading level for a language. The English and Spanish handlers store the chosen
 * language in three shared language fields and ask the report view model to change language. They
 * then refill the shared counters and percentages through GetData by reference and write them into
 * the report labels, icons and progress-bar weights. The week and month handlers set the report
 * period, refill the same counters and recompute the percentages for the level shown in the level
 * label. The instruction-language picker saves the user and, when the edited user is the signed-in
 * user, relabels the whole screen. The reading-level handler either offers a level picker or asks
 * for confirmation before lowering a level, and applies the choice through SetReadingLevel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.App;
using Android.Content.PM;
using Android.Widget;
using Android.Views;
using Android.Graphics;
using Android.Content;
using Android.Text;
using Android.Views.InputMethods;
using Android.Util;
using Xamarin.Essentials;
using Common;
using Common.Enums;
using ViewModel;
using MobileDAL;
using belveDex.Android.Extensions;

namespace belveDex.Android.Activities.AccountManagement
{
    public partial class UserView : BaseView
    {
        #region helper

        /// <summary>
        /// Shows the report for English. The language fields and the view model's language are
        /// changed first, because the level and date range below are read through
        /// _reportViewModel.SelectedLanguage.
        /// </summary>
        private void OnETL(object s, EventArgs e)
        {
            // All three language fields take the same value. OnLanguageLevel compares _curLng with
            // the language being edited, and OnInstructionalLan passes it back to SetClassInfo.
            _curLng = (int)Language.ENGLISH;
            _curLngRec = _curLng;
            _curLngW = _curLng;
            SetClassInfo(tvClassName, tvClassInfo, Language.ENGLISH);
            // Only a user with a positive ID triggers ChangeLanguage. For any other user
            // SelectedLanguage keeps its previous value, so the level and dates below may belong
            // to the earlier language.
            if (_viewModel.User.ID > 0)
            {
                _reportViewModel?.ChangeLanguage(_curLng, true);
            }
            if (_reportViewModel != null)
            {
                int nlvl = _reportViewModel.UserViewModel.User.GetReadingLevelForLanguage(_reportViewModel.SelectedLanguage);
                // A reading level of 0 is shown as "*". OnWeek and OnMonth turn "*" back into 0
                // when they parse this label.
                var lvl = nlvl == 0 ? "*" : nlvl.ToString();
                tvLevelTxt.Text = lvl;
                tvLevel.Text = BaseViewModel.LocalizedString("level");
                // The left arrow is dimmed to half opacity when the level is at or below the
                // lowest level listed for the language. For example, if the lowest listed level is
                // 1, a level of 0 or 1 dims it. The right arrow is always dimmed here.
                imvL.Alpha = nlvl <= BaseViewModel.LevelsForLanguage(_reportViewModel.SelectedLanguage).Min() ? (float)0.5 : 1;
                imvR.Alpha = (float)0.5;
            }
            // GetData writes twelve shared fields through ref parameters. Every label below reads
            // those fields, so this call has to come before them.
            GetData(ref nPercentListened, ref nPercentRead, ref nPercentRecorded, ref nPercentTasks, ref percentQuestionsCorrectlyAnswered, ref percentTasksCompleted, ref daysActive, ref minutesActive, ref allTasks, ref readDays, ref listenDays, ref recordDays);
            // Builds a "start - end" text from the user's progress at the current level, where a
            // year of 2000 or earlier counts as no date. With no report view model the text stays
            // empty.
            sDTText = "";
            if (_reportViewModel != null && _reportViewModel.UserViewModel != null)
            {
                int lvl = _reportViewModel.UserViewModel.User.GetReadingLevelForLanguage(_reportViewModel.SelectedLanguage);

                // GetUserProgress is called again for each use. When it returns null, the lifted
                // comparison is false, so the start date is skipped.
                if (GetUserProgress(lvl)?.StartedDT.Year > 2000)
                    sDTText = GetUserProgress(lvl)?.StartedDT.ToString("dd MMM, yyyy", BaseViewModel.CurrentCulture);
                // When there is no end date after 2000, including when there is no progress
                // record, the range is closed with today's date.
                if (GetUserProgress(lvl)?.EndedDT.Year > 2000)
                    sDTText = sDTText + " - " + GetUserProgress(lvl)?.EndedDT.ToString("dd MMM, yyyy", BaseViewModel.CurrentCulture);
                else
                    sDTText = sDTText + " - " + DateTime.Now.ToString("dd MMM, yyyy", BaseViewModel.CurrentCulture);
            }
            // When no start date was found the text begins with the separator, and removing it
            // leaves only the end date. For example, " - " followed by today's date becomes just
            // today's date.
            if (sDTText.StartsWith(" - "))
            {
                sDTText = sDTText.Replace(" - ", "");
            }
            tvDate.Text = sDTText;
            // The three skill percentages are written first; their colours are adjusted just
            // below.
            tvReadPercent.Text = " " + nPercentRead.ToString() + " %";
            tvListenPercent.Text = " " + nPercentListened.ToString() + " %";
            tvRecordPercent.Text = " " + nPercentRecorded.ToString() + " %";

            // is percent requiered for english
            if (_reportViewModel != null)
            {
                // The required flags come from the user's own English entry. A required skill gets
                // full-white text and an icon at alpha 255; the others get the SetAlpha(50) text
                // colour and an icon at alpha 100. With no English entry, the colours stay as the
                // previous handler left them.
                var userlng = _viewModel.User.GetLanguages().FirstOrDefault(ss => ss.LanguageID == (int)Language.ENGLISH);

                if (userlng != null)
                {
                    tvReadPercent.SetTextColor(userlng.IsReadingRequired ? Color.White : Color.White.SetAlpha(50));
                    im_ReadPercent.SetAlpha(userlng.IsReadingRequired ? 255 : 100);
                    tvListenPercent.SetTextColor(userlng.IsListeningRequired ? Color.White : Color.White.SetAlpha(50));
                    im_ListenPercent.SetAlpha(userlng.IsListeningRequired ? 255 : 100);
                    tvRecordPercent.SetTextColor(userlng.IsRecordingRequired ? Color.White : Color.White.SetAlpha(50));
                    im_RecPercent.SetAlpha(userlng.IsRecordingRequired ? 255 : 100);
                }
            }

            tvTaskPercent.Text = " " + nPercentTasks.ToString() + " %";
            tvQuestionsPercent.Text = " " + percentQuestionsCorrectlyAnswered.ToString() + " %";

            // The six value labels show the GetData counters unchanged.
            tvVal1.Text = daysActive.ToString();
            tvVal2.Text = minutesActive.ToString();
            tvVal3.Text = allTasks.ToString();
            tvVal4.Text = readDays.ToString();
            tvVal5.Text = listenDays.ToString();
            tvVal6.Text = recordDays.ToString();
            tvTCPercent.Text = $"{percentTasksCompleted}%";
            tvQAPercent.Text = $"{percentQuestionsCorrectlyAnswered}%";

            // Progress bar
            // Task completed
            fTaskCompletted = (float)percentTasksCompleted / 100f;
            // The integer percentages are cast to float before dividing, so 40 becomes 0.4 rather
            // than the 0 that integer division would give.
            fQuestionsAnswered = (float)percentQuestionsCorrectlyAnswered / 100f;
            // Completed
            LinearLayout.LayoutParams layoutParams = (LinearLayout.LayoutParams)llTCP.LayoutParameters;
            // The filled and empty halves of each bar split the space by weight on their existing
            // layout-params objects. A value of 0.4 paired with 1 - 0.4 = 0.6 gives the filled
            // half 40% of the bar.
            layoutParams.Weight = fTaskCompletted;
            // Remaining
            LinearLayout.LayoutParams layoutParams1 = (LinearLayout.LayoutParams)llTCPEmpty.LayoutParameters;
            layoutParams1.Weight = (float)1 - fTaskCompletted;
            // Question answered progress
            // Mark answered
            LinearLayout.LayoutParams layoutParams2 = (LinearLayout.LayoutParams)llQAP.LayoutParameters;
            layoutParams2.Weight = fQuestionsAnswered;
            // Remaining
            LinearLayout.LayoutParams layoutParams3 = (LinearLayout.LayoutParams)llQAPEmpty.LayoutParameters;
            layoutParams3.Weight = (float)1 - fQuestionsAnswered;

            // Pictures
            SetReadingImageState(im4, tvVal4, Language.ENGLISH);
            // The listening and recording icons are set like the reading one, each with its own
            // day-count label and English as the fixed language.
            SetListenongImageState(im5, tvVal5, Language.ENGLISH);
            SetRecordingImageState(im6, tvVal6, Language.ENGLISH);
        }

        /// <summary>
        /// Mirrors OnETL step for step with Spanish in place of English, and writes the same shared
        /// fields and views.
        /// </summary>
        private void OnSPA(object s, EventArgs e)
        {
            _curLng = (int)Language.SPANISH;
            _curLngRec = _curLng;
            _curLngW = _curLng;
            SetClassInfo(tvClassName, tvClassInfo, Language.SPANISH);
            if (_viewModel.User.ID > 0)
            {
                // As in OnETL, only a user with a positive ID switches the report view model's
                // language.
                _reportViewModel?.ChangeLanguage(_curLng, true);
            }
            if (_reportViewModel != null)
            {
                int nlvl = _reportViewModel.UserViewModel.User.GetReadingLevelForLanguage(_reportViewModel.SelectedLanguage);
                var lvl = nlvl == 0 ? "*" : nlvl.ToString();
                tvLevelTxt.Text = lvl;
                tvLevel.Text = BaseViewModel.LocalizedString("level");
                imvL.Alpha = nlvl <= BaseViewModel.LevelsForLanguage(_reportViewModel.SelectedLanguage).Min() ? (float)0.5 : 1;
                imvR.Alpha = (float)0.5;
            }

            GetData(ref nPercentListened, ref nPercentRead, ref nPercentRecorded, ref nPercentTasks, ref percentQuestionsCorrectlyAnswered, ref percentTasksCompleted, ref daysActive, ref minutesActive, ref allTasks, ref readDays, ref listenDays, ref recordDays);
            sDTText = "";
            if (_reportViewModel != null && _reportViewModel.UserViewModel != null)
            {
                int lvl = _reportViewModel.UserViewModel.User.GetReadingLevelForLanguage(_reportViewModel.SelectedLanguage);
                // A null progress record, or a year of 2000 or earlier, leaves the start date out.
                // The end falls back to today.
                if (GetUserProgress(lvl)?.StartedDT.Year > 2000)
                    sDTText = GetUserProgress(lvl)?.StartedDT.ToString("dd MMM, yyyy", BaseViewModel.CurrentCulture);
                if (GetUserProgress(lvl)?.EndedDT.Year > 2000)
                    sDTText = sDTText + " - " + GetUserProgress(lvl)?.EndedDT.ToString("dd MMM, yyyy", BaseViewModel.CurrentCulture);
                else
                    sDTText = sDTText + " - " + DateTime.Now.ToString("dd MMM, yyyy", BaseViewModel.CurrentCulture);
            }
            if (sDTText.StartsWith(" - "))
            {
                sDTText = sDTText.Replace(" - ", "");
            }
            tvDate.Text = sDTText;
            tvReadPercent.Text = " " + nPercentRead.ToString() + " %";
            tvListenPercent.Text = " " + nPercentListened.ToString() + " %";
            tvRecordPercent.Text = " " + nPercentRecorded.ToString() + " %";

            // is percent requiered for spanish
            if (_reportViewModel != null)
            {
                // The required flags are read from the user's Spanish entry. With no such entry,
                // the colours from the previous handler remain.
                var userlng = _viewModel.User.GetLanguages().FirstOrDefault(ss => ss.LanguageID == (int)Language.SPANISH);

                if (userlng != null)
                {
                    tvReadPercent.SetTextColor(userlng.IsReadingRequired ? Color.White : Color.White.SetAlpha(50));
                    im_ReadPercent.SetAlpha(userlng.IsReadingRequired ? 255 : 100);
                    tvListenPercent.SetTextColor(userlng.IsListeningRequired ? Color.White : Color.White.SetAlpha(50));
                    im_ListenPercent.SetAlpha(userlng.IsListeningRequired ? 255 : 100);
                    tvRecordPercent.SetTextColor(userlng.IsRecordingRequired ? Color.White : Color.White.SetAlpha(50));
                    im_RecPercent.SetAlpha(userlng.IsRecordingRequired ? 255 : 100);
                }
            }

            tvTaskPercent.Text = " " + nPercentTasks.ToString() + " %";
            tvQuestionsPercent.Text = " " + percentQuestionsCorrectlyAnswered.ToString() + " %";

            tvVal1.Text = daysActive.ToString();
            tvVal2.Text = minutesActive.ToString();
            tvVal3.Text = allTasks.ToString();
            tvVal4.Text = readDays.ToString();
            tvVal5.Text = listenDays.ToString();
            tvVal6.Text = recordDays.ToString();
            tvTCPercent.Text = $"{percentTasksCompleted}%";
            tvQAPercent.Text = $"{percentQuestionsCorrectlyAnswered}%";

            // Progress bar
            // Task completed
            fTaskCompletted = (float)percentTasksCompleted / 100f;
            // Casting before dividing keeps the fraction, so 75 becomes 0.75.
            fQuestionsAnswered = (float)percentQuestionsCorrectlyAnswered / 100f;
            // Completed
            LinearLayout.LayoutParams layoutParams = (LinearLayout.LayoutParams)llTCP.LayoutParameters;
            layoutParams.Weight = fTaskCompletted;
            // Remaining
            LinearLayout.LayoutParams layoutParams1 = (LinearLayout.LayoutParams)llTCPEmpty.LayoutParameters;
            layoutParams1.Weight = (float)1 - fTaskCompletted;
            // Question answered progress
            // Mark answered
            LinearLayout.LayoutParams layoutParams2 = (LinearLayout.LayoutParams)llQAP.LayoutParameters;
            layoutParams2.Weight = fQuestionsAnswered;
            // Remaining
            LinearLayout.LayoutParams layoutParams3 = (LinearLayout.LayoutParams)llQAPEmpty.LayoutParameters;
            layoutParams3.Weight = (float)1 - fQuestionsAnswered;

            // Pictures
            SetReadingImageState(im4, tvVal4, Language.SPANISH);
            SetListenongImageState(im5, tvVal5, Language.SPANISH);
            SetRecordingImageState(im6, tvVal6, Language.SPANISH);
        }

        /// <summary>
        /// Switches the report to a weekly period and refreshes the counters and percentage labels.
        /// The date range, required-skill colours and progress-bar weights are not touched here.
        /// </summary>
        private void OnWeek(object s, EventArgs e)
        {
            if (_reportViewModel != null)
            {
                _reportViewModel.ReportPeriod = ReportViewModel.ReportPeriodEnum.Week;
            }
            // GetData runs before the guard below, so the shared counters are refreshed even when
            // the method returns early.
            GetData(ref nPercentListened, ref nPercentRead, ref nPercentRecorded, ref nPercentTasks, ref percentQuestionsCorrectlyAnswered, ref percentTasksCompleted, ref daysActive, ref minutesActive, ref allTasks, ref readDays, ref listenDays, ref recordDays);

            // The level is taken from the level label, not from the view model. "*" is read as
            // level 0.
            var lvlT = tvLevelTxt.Text == "*" ? "0" : tvLevelTxt.Text;

            // With an empty label or no report view model, the method stops here and no label
            // changes.
            if (string.IsNullOrEmpty(lvlT) || _reportViewModel == null)
                return;
            var lvl = 0;
            // If the text is not a number, TryParse sets lvl to 0, so the percentages are computed
            // for level 0.
            var isP = int.TryParse(lvlT, out lvl);
            // These percentages go into separate fields for the parsed level. tvTaskPercent and
            // tvQuestionsPercent show them, while tvTCPercent and tvQAPercent below keep showing
            // the GetData values.
            nPercentRead = _reportViewModel.GetPercentRead(lvl, false);
            nPercentListened = _reportViewModel.GetPercentListened(lvl, false);
            nPercentRecorded = _reportViewModel.GetPercentRecordedCompleted(lvl, false);
            nPercentTaskCompleted = _reportViewModel.GetPercentTasksCompleted(lvl);
            // When there is no progress record for the level, the answered percentage is 0.
            nPercentAnswered = GetUserProgress(lvl)?.PercentQuestionsCorrectlyAnswered ?? 0;

            tvReadPercent.Text = " " + nPercentRead.ToString() + " %";
            tvListenPercent.Text = " " + nPercentListened.ToString() + " %";
            tvRecordPercent.Text = " " + nPercentRecorded.ToString() + " %";
            tvTaskPercent.Text = " " + nPercentTaskCompleted.ToString() + " %";
            tvQuestionsPercent.Text = " " + nPercentAnswered.ToString() + " %";

            tvVal1.Text = daysActive.ToString();
            tvVal2.Text = minutesActive.ToString();
            tvVal3.Text = allTasks.ToString();
            tvVal4.Text = readDays.ToString();
            tvVal5.Text = listenDays.ToString();
            tvVal6.Text = recordDays.ToString();
            tvTCPercent.Text = $"{percentTasksCompleted}%";
            tvQAPercent.Text = $"{percentQuestionsCorrectlyAnswered}%";
        }

        /// <summary>
        /// Monthly counterpart of OnWeek: the same steps, with the month period set on the report
        /// view model.
        /// </summary>
        private void OnMonth(object s, EventArgs e)
        {
            if (_reportViewModel != null)
            {
                _reportViewModel.ReportPeriod = ReportViewModel.ReportPeriodEnum.Month;
            }
            GetData(ref nPercentListened, ref nPercentRead, ref nPercentRecorded, ref nPercentTasks, ref percentQuestionsCorrectlyAnswered, ref percentTasksCompleted, ref daysActive, ref minutesActive, ref allTasks, ref readDays, ref listenDays, ref recordDays);

            // The level is parsed the same way as in OnWeek: "*" or unparsable text gives level 0.
            var lvlT = tvLevelTxt.Text == "*" ? "0" : tvLevelTxt.Text;

            // An empty level label or a missing report view model ends the method after GetData.
            if (string.IsNullOrEmpty(lvlT) || _reportViewModel == null)
                return;

            var lvl = 0;
            var isP = int.TryParse(lvlT, out lvl);
            nPercentRead = _reportViewModel.GetPercentRead(lvl, false);
            nPercentListened = _reportViewModel.GetPercentListened(lvl, false);
            nPercentRecorded = _reportViewModel.GetPercentRecordedCompleted(lvl, false);
            nPercentTaskCompleted = _reportViewModel.GetPercentTasksCompleted(lvl);
            // With no progress record for the level, the answered percentage falls back to 0.
            nPercentAnswered = GetUserProgress(lvl)?.PercentQuestionsCorrectlyAnswered ?? 0;

            tvReadPercent.Text = " " + nPercentRead.ToString() + " %";
            tvListenPercent.Text = " " + nPercentListened.ToString() + " %";
            tvRecordPercent.Text = " " + nPercentRecorded.ToString() + " %";
            tvTaskPercent.Text = " " + nPercentTaskCompleted.ToString() + " %";
            tvQuestionsPercent.Text = " " + nPercentAnswered.ToString() + " %";

            tvVal1.Text = daysActive.ToString();
            tvVal2.Text = minutesActive.ToString();
            tvVal3.Text = allTasks.ToString();
            tvVal4.Text = readDays.ToString();
            tvVal5.Text = listenDays.ToString();
            tvVal6.Text = recordDays.ToString();
            tvTCPercent.Text = $"{percentTasksCompleted}%";
            tvQAPercent.Text = $"{percentQuestionsCorrectlyAnswered}%";
        }

        /// <summary>
        /// Lets the user pick the instruction language. The rows are built in the order of
        /// BaseViewModel.Languages, so the clicked row index selects the matching language
        /// directly.
        /// </summary>
        private void OnInstructionalLan(object ss, EventArgs ee)
        {
            var strs = new List<string>();
            foreach (var l in BaseViewModel.Languages)
            {
                // Each title is lower-cased to form the localisation key, and the translated name
                // then has its first letter upper-cased.
                strs.Add(UppercaseFirst(BaseViewModel.LocalizedString(l.Title.ToLower())));
            }
            var ctx = Context;
            // The dialog is shown only while the hosting activity exists and is not finishing.
            // Otherwise nothing happens.
            if (ctx != null && !(ctx as Activity).IsFinishing)
            {
                var dlg = new AlertDialog.Builder(ctx).
                    SetItems(strs.ToArray(), delegate(object s, DialogClickEventArgs ev) {
                        var l = BaseViewModel.Languages[ev.Which];
                        // The choice is stored on the edited user and saved at once, before any
                        // relabelling.
                        _viewModel.User.InstructionLanguageID = l.ID;
                        SaveVievModel();
                        // The localized label prefix is removed from the view model's language
                        // string, so the combo shows only the language name.
                        tvComboI.Text = UppercaseFirst(_viewModel.GetInstructionLanguageString(false).Replace(BaseViewModel.LocalizedString("userVM_InstructionLang"), "").Trim());

                        // The whole screen switches language only when the edited user is the
                        // signed-in user. The current user's instruction language is updated
                        // first, then the view model strings are rebuilt and every label below is
                        // set again. For any other user only the combo text changes.
                        if (_viewModel.User.ID == BaseViewModel.CurrentUser.ID)
                        {
                            BaseViewModel.CurrentUser.InstructionLanguageID = l.ID;
                            _viewModel.InitStrings();
                            btnOut.Text = _viewModel.StrSave;
                            SetClassInfo(tvClassName, tvClassInfo, (Language)_curLng);
                            ((_btns[0] as Button)).Text = BaseViewModel.LocalizedString("userVM_Profile");
                            ((_btns[1] as Button)).Text = BaseViewModel.LocalizedString("userVM_Languages");
                            ((_btns[2] as Button)).Text = BaseViewModel.LocalizedString("userVM_Progress");
                            // The first three tab buttons are indexed without a check. The
                            // recordings and writings buttons are relabelled only when the list
                            // holds enough entries.
                            if (_btns.Count > 3)
                            {
                                ((_btns[3] as Button)).Text = BaseViewModel.LocalizedString("userVM_Recordings");
                            }
                            if (_btns.Count > 4)
                            {
                                ((_btns[4] as Button)).Text = BaseViewModel.LocalizedString("userVM_Writings");
                            }
                            tvProfileBtn.Text = BaseViewModel.LocalizedString("userVM_Profile");
                            tvLanguagesBtn.Text = BaseViewModel.LocalizedString("userVM_Languages");
                            tvProgressBtn.Text = BaseViewModel.LocalizedString("userVM_Progress");
                            tvRecordingsBtn.Text = BaseViewModel.LocalizedString("userVM_Recordings");
                            tvWritingBtn.Text = BaseViewModel.LocalizedString("userVM_Writings");

                            tvLevel.Text = BaseViewModel.LocalizedString("level");
                            lblTitle.Text = _viewModel.StrNavBarTitle;
                            tvFN.Text = _viewModel.StrFirstname;
                            ((_tbxFirstname as TextView)).Hint = _viewModel.StrFirstname;
                            tvLN.Text = _viewModel.StrLastname;
                            ((_tbxLastname as TextView)).Hint = _viewModel.StrLastname;
                            // Students get the gender caption; every other user type gets the
                            // title caption.
                            if (_userType == UserType.Student)
                            {
                                tvG.Text = BaseViewModel.LocalizedString("userVM_Gender");
                            }
                            else
                            {
                                tvG.Text = BaseViewModel.LocalizedString("userVM_Title");
                            }
                            tvCombo.Text = _viewModel.GetGenderString(true);
                            tvIL.Text = BaseViewModel.LocalizedString("userVM_InstructionLang").Replace(":", "").Trim();
                            tvP.Text = _viewModel.StrPassword;
                            // A negative GenderID or a GenderID of 1 selects the
                            // "userVM_yearofbirth" text, and any other value selects the alternate
                            // key. The colon is stripped from the caption either way.
                            var bt = (_viewModel.User.GenderID < 0 || _viewModel.User.GenderID == 1 ?
                                BaseViewModel.LocalizedString("userVM_yearofbirth") :
                                BaseViewModel.LocalizedString("userVM_yearofbirth_girl"));
                            tvB.Text = bt.Replace(":", "").Trim();
                            tvE.Text = BaseViewModel.LocalizedString("userVM_LevelUp");
                            tvActivate.Text = BaseViewModel.LocalizedString("userVM_ActivateQuestions");
                            tvLanG.Text = UppercaseFirst(BaseViewModel.LocalizedString("german"));
                            tvLanE.Text = UppercaseFirst(BaseViewModel.LocalizedString("english"));
                            tvLanS.Text = UppercaseFirst(BaseViewModel.LocalizedString("spanish"));
                            tvLanU.Text = UppercaseFirst(BaseViewModel.LocalizedString("ukrainian"));
                            tvCAP.Text = BaseViewModel.LocalizedString("userVM_IsCapitalizedText");
                            // The report labels are relabelled only when a report view model
                            // exists, and its strings are rebuilt before they are read.
                            if (_reportViewModel != null)
                            {
                                _reportViewModel.InitStrings();
                                ((btnsTime[0] as Button)).Text = _reportViewModel.StrBtnWeek;
                                ((btnsTime[1] as Button)).Text = _reportViewModel.StrBtnMonth;
                                tv1.Text = _reportViewModel.StrLevelTasks;
                                tvDate.Text = _reportViewModel.StrDate;
                                tv2.Text = _reportViewModel.StrQuestionsProgress;
                            }
                        }
                    }).Create();

                dlg.Show();
            }
        }

        #endregion

        #region events

        /// <summary>
        /// Picks or confirms a reading level for language ln. The level comes from the report view
        /// model when one exists; otherwise it is the level text view's number minus 2, so text "1"
        /// gives -1. A negative level opens a picker, and a non-negative one goes to the apply or
        /// confirm path.
        /// </summary>
        private void OnLanguageLevel(Language ln, LinearLayout layout)
        {
            int level =
                _reportViewModel != null ?
                _reportViewModel.UserViewModel.User.GetReadingLevelForLanguage(ln) :
                (View.FindViewById(Resource.Id.f_lang_level_txt) as TextView).Text.ToInt() - 2;
            // A negative level means no level is set, so the picker lists each level of the
            // language and then a final "none" row.
            if (level < 0)
            {
                var entries = new List<string>();
                foreach (var l in BaseViewModel.LevelsForLanguage(ln))
                {
                    entries.Add(l + "");
                }
                entries.Add(BaseViewModel.LocalizedString("accountLanguageLevelNone"));
                var dlg = new AlertDialog.Builder(Context).
                                    SetItems(entries.ToArray(), delegate (object s, DialogClickEventArgs ev) {
                                        // ev.Which is the row index, not the level value, so the
                                        // level is looked up at that position. The last row is
                                        // the "none" entry, and its index is
                                        // LevelsForLanguage(ln).Count.
                                        level = ev.Which < BaseViewModel.LevelsForLanguage(ln).Count() ? BaseViewModel.LevelsForLanguage(ln).ElementAt(ev.Which) : -1;
                                        // The picked level is applied only when ln is the language
                                        // the report currently shows. Otherwise the report
                                        // switches to ln instead: Spanish through OnSPA and every
                                        // other language through OnETL. SetReadingLevel is not
                                        // called in that case.
                                        if (_curLng == (int)ln)
                                        {
                                            SetReadingLevel(ln, level, layout);
                                        }
                                        else
                                        {
                                            if (ln == Language.SPANISH)
                                            {
                                                OnSPA(null, null);
                                            }
                                            else
                                            {
                                                OnETL(null, null);
                                            }
                                        }
                                    }).Create();

                dlg.Show();
            }
            else
            {
                // The level is compared with the ReadingLevel on the user's own entry for ln. With
                // no entry curLvl is -1, so any level is applied without asking.
                var user = _viewModel.User;
                var uLng = user.GetLanguages().FirstOrDefault(x => x.LanguageID == (int)ln);
                var curLvl = uLng != null ? uLng.ReadingLevel : -1;
                // Lowering a level needs confirmation. For example, a stored 5 with a new 3 shows
                // the warning, while a stored 3 with a new 5 is applied at once.
                if (curLvl > level)
                {
                    var lvlStr = level >= 0 ? level.ToString() : "'" + BaseViewModel.LocalizedString("accountLanguageLevelNone") + "'";
                    // The warning text is formatted with the same level string in both
                    // placeholders.
                    var str = level < 0 ? _viewModel.StrLanguageRemoval : String.Format(_viewModel.StrLevelChangeWarning, lvlStr, lvlStr);
                    // If the activity is gone or finishing, no dialog appears and the level stays
                    // unchanged.
                    if (Activity != null && !Activity.IsFinishing)
                    {
                        var al_dlg = new AlertDialog.Builder(Activity).Create();
                        // Only the continue button applies the level; the cancel button closes the
                        // dialog and changes nothing.
                        al_dlg.SetButton(_viewModel.StrLevelChangeContinue, delegate (object _e, DialogClickEventArgs _a) {
                            SetReadingLevel(ln, level, layout);
                        });
                        al_dlg.SetButton2(_viewModel.StrCancel, delegate (object _e, DialogClickEventArgs _a) { });
                        al_dlg.SetMessage(str);
                        (al_dlg as Dialog).Show();
                    }
                }
                else
                {
                    // A level that is not lower than the stored one is applied directly, with no
                    // dialog.
                    SetReadingLevel(ln, level, layout);
                }
            }
        }

        #endregion
    }
}
