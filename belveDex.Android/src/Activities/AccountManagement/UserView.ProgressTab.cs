/*
 * Drives the progress tab of the user screen. Two arrow handlers step the shown level down or up,
 * and two language handlers switch the report to English or Kurdish and refill the whole tab. The
 * tab's current level lives only in tvLevelTxt's text, where "*" stands for level 0. The arrow
 * handlers parse that text back, so they do nothing until a language handler or other code has
 * filled it. Every handler rebuilds sDTText and the percentage fields, then writes them into the
 * views; the language handlers also refill the counters, the two proportional bars and the three
 * skill images.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Common;
using Common.Enums;
using belveDex.Android.Extensions;
using ViewModel;

namespace belveDex.Android.Activities.AccountManagement
{
    public partial class UserView : BaseView
    {
        /// <summary>
        /// Share of questions answered correctly at the level picked with the arrows; it falls back
        /// to 0 when that level has no progress record.
        /// </summary>
        int nPercentAnswered;

        // The progress tab's views and the figures they show (GetData fills the counters).
        TextView tvLevel, tvLevelTxt, tvDate, tvClassName, tvClassInfo, tv1, tv2, tvVal1, tvVal2, tvVal3, tvVal4, tvVal5, tvVal6,
            tvReadPercent, tvListenPercent, tvRecordPercent, tvTaskPercent, tvQuestionsPercent, tvTCPercent, tvQAPercent;
        /// <summary>
        /// imvL and imvR are the level arrows, drawn at half alpha when they cannot move further;
        /// im_ReadPercent, im_ListenPercent and im_RecPercent are dimmed for skills the language
        /// does not require.
        /// </summary>
        ImageView imvL, imvR, im_ReadPercent, im_ListenPercent, im_RecPercent, im4, im5, im6;
        /// <summary>
        /// Each pair forms a bar split by layout weight: the first view takes the completed
        /// fraction and the Empty view takes the rest, so the two weights always add up to 1.
        /// </summary>
        LinearLayout llTCP, llTCPEmpty, llQAP, llQAPEmpty;
        List<View> btnsTime;
        /// <summary>
        /// Date range for the shown level, rebuilt from empty by every handler before it goes into
        /// tvDate.
        /// </summary>
        string sDTText;
        int nPercentRead, nPercentListened, nPercentRecorded, nPercentTasks, nPercentTaskCompleted, percentQuestionsCorrectlyAnswered,
            percentTasksCompleted, daysActive, minutesActive, allTasks, readDays, listenDays, recordDays;
        /// <summary>
        /// The completed-task and correct-answer percentages scaled to 0..1 for use as layout
        /// weights.
        /// </summary>
        float fTaskCompletted, fQuestionsAnswered;

        // The tab and field labels that OnInstructionalLan renames in the new language.
        TextView tvComboI, tvProfileBtn, tvLanguagesBtn, tvProgressBtn, tvRecordingsBtn, tvWritingBtn, lblTitle, tvFN, tvLN, tvG, tvCombo,
            tvIL, tvP, tvB, tvE, tvActivate, tvLanG, tvLanE, tvLanS, tvLanU, tvCAP;
        Button btnOut;

        /// <summary>
        /// Steps the shown level down by one and reloads that level's date range and percentages;
        /// the counters and bars are left unchanged.
        /// </summary>
        private void ImvL_Click(object s, EventArgs e)
        {
            // Without a report view model there is no level data, so the click is ignored.
            if (_reportViewModel == null)
                return;

            // "*" is how level 0 is displayed, so it is turned back into a number before parsing.
            string sLevel = tvLevelTxt.Text;
            if (sLevel == "*")
                sLevel = "0";

            if (string.IsNullOrEmpty(sLevel))
                return;

            int nLevel = 0;
            // If the text is not a number, ok is false and the guarded block below leaves
            // everything as it was.
            bool ok = int.TryParse(sLevel, out nLevel);

            // The upper bound is the user's current reading level in the selected language; any
            // exception reading it leaves 0, which greys out the right arrow.
            int maxLevel = 0;
            try
            {
                maxLevel = _reportViewModel.UserViewModel.User.GetReadingLevelForLanguage((Common.Enums.Language)_reportViewModel.SelectedLanguageID);
            }
            catch { maxLevel = 0; }

            // The lowest entry of LevelsForLanguage is the floor. For example, with a minimum of 1
            // and "3" shown, the level becomes 2; with "1" shown, nothing happens.
            if (ok && nLevel > ViewModel.BaseViewModel.LevelsForLanguage(_reportViewModel.SelectedLanguage).Min())
            {
                nLevel--;
                // Level 0 goes back to "*" so the text stays parseable by the next click.
                tvLevelTxt.Text = (nLevel == 0) ? "*" : nLevel.ToString();
                sDTText = "";

                if (_reportViewModel != null && _reportViewModel.UserViewModel != null)
                {
                    // GetUserProgress can return null; a null year compares as false, so the start
                    // date is skipped. A year of 2000 or earlier is also treated as no date.
                    if (GetUserProgress(nLevel)?.StartedDT.Year > 2000)
                        sDTText = GetUserProgress(nLevel)?.StartedDT.ToString("dd MMM, yyyy", ViewModel.BaseViewModel.CurrentCulture);

                    // With no end date, today's date closes the range only when the shown level is
                    // the user's current level; earlier levels without an end date show just their
                    // start date.
                    if (GetUserProgress(nLevel)?.EndedDT.Year > 2000)
                        sDTText += " - " + GetUserProgress(nLevel)?.EndedDT.ToString("dd MMM, yyyy", ViewModel.BaseViewModel.CurrentCulture);
                    else if (nLevel == _reportViewModel.UserViewModel.User.GetReadingLevelForLanguage(_reportViewModel.SelectedLanguage))
                        sDTText += " - " + DateTime.Now.ToString("dd MMM, yyyy", ViewModel.BaseViewModel.CurrentCulture);
                }
                // When there was no start date, the text begins with " - ". Removing it leaves
                // only the end date. The date format contains no " - ", so only that separator is
                // removed.
                if (sDTText.StartsWith(" - "))
                    sDTText = sDTText.Replace(" - ", "");
                tvDate.Text = sDTText;

                // The false argument is passed to all three percentage getters here and in
                // ImvR_Click.
                nPercentRead = _reportViewModel.GetPercentRead(nLevel, false);
                nPercentListened = _reportViewModel.GetPercentListened(nLevel, false);
                nPercentRecorded = _reportViewModel.GetPercentRecordedCompleted(nLevel, false);

                nPercentTaskCompleted = _reportViewModel.GetPercentTasksCompleted(nLevel);

                // Unlike the other figures, this one comes from the level's progress record rather
                // than from a report view model getter.
                nPercentAnswered = GetUserProgress(nLevel)?.PercentQuestionsCorrectlyAnswered ?? 0;
                tvReadPercent.Text = " " + nPercentRead.ToString() + " %";
                tvListenPercent.Text = " " + nPercentListened.ToString() + " %";
                tvRecordPercent.Text = " " + nPercentRecorded.ToString() + " %";

                if (_reportViewModel != null)
                {
                    // The required-skill flags come from the user's entry for the selected
                    // language; if the user has no such entry, the colours and alphas keep
                    // whatever the last handler set.
                    var lang = _viewModel.User.GetLanguages().FirstOrDefault(ss => ss.LanguageID == (int)_reportViewModel.SelectedLanguage);
                    if (lang != null)
                    {
                        // A skill that is not required stays visible but faded: its text uses
                        // white at alpha 50 and its image uses alpha 100 instead of 255.
                        tvReadPercent.SetTextColor(lang.IsReadingRequired ? Color.White : Color.White.SetAlpha(50));
                        im_ReadPercent.SetAlpha(lang.IsReadingRequired ? 255 : 100);

                        tvListenPercent.SetTextColor(lang.IsListeningRequired ? Color.White : Color.White.SetAlpha(50));
                        im_ListenPercent.SetAlpha(lang.IsListeningRequired ? 255 : 100);

                        tvRecordPercent.SetTextColor(lang.IsRecordingRequired ? Color.White : Color.White.SetAlpha(50));
                        im_RecPercent.SetAlpha(lang.IsRecordingRequired ? 255 : 100);
                    }
                }

                tvTaskPercent.Text = " " + nPercentTaskCompleted.ToString() + " %";
                tvQuestionsPercent.Text = " " + nPercentAnswered.ToString() + " %";

                // Arrow alphas are recomputed after the move. For example, stepping from 2 to 1
                // with a minimum of 1 fades the left arrow to .5 and brightens the right arrow to
                // 1.
                imvR.Alpha = (nLevel >= maxLevel) ? .5f : 1f;
                imvL.Alpha = (nLevel <= ViewModel.BaseViewModel.LevelsForLanguage(_reportViewModel.SelectedLanguage).Min()) ? .5f : 1f;
            }
        }

        /// <summary>
        /// Mirror of ImvL_Click that steps the shown level up by one, never past the user's current
        /// reading level.
        /// </summary>
        private void ImvR_Click(object s, EventArgs e)
        {
            if (_reportViewModel == null)
                return;

            string sLevel = tvLevelTxt.Text;
            if (sLevel == "*")
                sLevel = "0";

            if (string.IsNullOrEmpty(sLevel))
                return;

            int nLevel = 0;
            bool ok = int.TryParse(sLevel, out nLevel);

            int maxLevel = 0;
            try
            {
                maxLevel = _reportViewModel.UserViewModel.User.GetReadingLevelForLanguage((Common.Enums.Language)_reportViewModel.SelectedLanguageID);
            }
            catch { maxLevel = 0; }

            // Levels above the user's current reading level cannot be opened. For example, with
            // "2" shown and a current level of 3, the level becomes 3; with "3" shown, the click
            // does nothing.
            if (ok && nLevel < maxLevel)
            {
                nLevel++;
                // A level of 0 is still shown as "*" so that it parses back on the next click.
                tvLevelTxt.Text = (nLevel == 0) ? "*" : nLevel.ToString();
                sDTText = "";

                if (_reportViewModel != null && _reportViewModel.UserViewModel != null)
                {
                    // The same date-range rule as ImvL_Click: the start date, then the end date,
                    // or today's date for the current level only.
                    if (GetUserProgress(nLevel)?.StartedDT.Year > 2000)
                        sDTText = GetUserProgress(nLevel)?.StartedDT.ToString("dd MMM, yyyy", ViewModel.BaseViewModel.CurrentCulture);

                    if (GetUserProgress(nLevel)?.EndedDT.Year > 2000)
                        sDTText += " - " + GetUserProgress(nLevel)?.EndedDT.ToString("dd MMM, yyyy", ViewModel.BaseViewModel.CurrentCulture);
                    else if (nLevel == _reportViewModel.UserViewModel.User.GetReadingLevelForLanguage(_reportViewModel.SelectedLanguage))
                        sDTText += " - " + DateTime.Now.ToString("dd MMM, yyyy", ViewModel.BaseViewModel.CurrentCulture);
                }
                // Strips the leading separator left when only an end date was found.
                if (sDTText.StartsWith(" - "))
                    sDTText = sDTText.Replace(" - ", "");
                tvDate.Text = sDTText;

                nPercentRead = _reportViewModel.GetPercentRead(nLevel, false);
                nPercentListened = _reportViewModel.GetPercentListened(nLevel, false);
                nPercentRecorded = _reportViewModel.GetPercentRecordedCompleted(nLevel, false);

                nPercentTaskCompleted = _reportViewModel.GetPercentTasksCompleted(nLevel);

                // Falls back to 0 when the level has no progress record.
                nPercentAnswered = GetUserProgress(nLevel)?.PercentQuestionsCorrectlyAnswered ?? 0;
                tvReadPercent.Text = " " + nPercentRead.ToString() + " %";
                tvListenPercent.Text = " " + nPercentListened.ToString() + " %";
                tvRecordPercent.Text = " " + nPercentRecorded.ToString() + " %";

                if (_reportViewModel != null)
                {
                    // The language is looked up through _viewModel, while the level bound above is
                    // read through _reportViewModel.UserViewModel.
                    var lang = _viewModel.User.GetLanguages().FirstOrDefault(ss => ss.LanguageID == (int)_reportViewModel.SelectedLanguage);
                    if (lang != null)
                    {
                        tvReadPercent.SetTextColor(lang.IsReadingRequired ? Color.White : Color.White.SetAlpha(50));
                        im_ReadPercent.SetAlpha(lang.IsReadingRequired ? 255 : 100);

                        tvListenPercent.SetTextColor(lang.IsListeningRequired ? Color.White : Color.White.SetAlpha(50));
                        im_ListenPercent.SetAlpha(lang.IsListeningRequired ? 255 : 100);

                        tvRecordPercent.SetTextColor(lang.IsRecordingRequired ? Color.White : Color.White.SetAlpha(50));
                        im_RecPercent.SetAlpha(lang.IsRecordingRequired ? 255 : 100);
                    }
                }

                tvTaskPercent.Text = " " + nPercentTaskCompleted.ToString() + " %";
                tvQuestionsPercent.Text = " " + nPercentAnswered.ToString() + " %";

                // When the level reaches maxLevel, the right arrow fades; the left arrow brightens
                // unless the level is at the minimum.
                imvR.Alpha = (nLevel >= maxLevel) ? .5f : 1f;
                imvL.Alpha = (nLevel <= ViewModel.BaseViewModel.LevelsForLanguage(_reportViewModel.SelectedLanguage).Min()) ? .5f : 1f;
            }
        }

        /// <summary>
        /// Switches the tab to English, resets the shown level to the user's current English level,
        /// and refills every figure, bar and skill image on the tab.
        /// </summary>
        private void ImvEn_Click(object s, EventArgs e)
        {
            // The same value goes into the three language fields so that the other tabs follow the
            // switch as well.
            _curLng = 2;
            _curLngRec = _curLng;
            _curLngW = _curLng;

            // The class name and info views are refreshed for English before the report data
            // changes.
            SetClassInfo(tvClassName, tvClassInfo, Common.Enums.Language.English);

            // The report view model changes language only for a user with a positive ID; otherwise
            // the report data for the previously selected language stays in place.
            if (_viewModel.User.ID > 0)
                _reportViewModel?.ChangeLanguage((int)Common.Enums.Language.English, true);

            if (_reportViewModel != null)
            {
                // The shown level restarts at the user's current level, which is also the arrows'
                // upper bound, so the right arrow is faded straight away.
                int curLevel = _reportViewModel.UserViewModel.User.GetReadingLevelForLanguage(_reportViewModel.SelectedLanguage);
                string sLevel = (curLevel == 0) ? "*" : curLevel.ToString();

                tvLevelTxt.Text = sLevel;
                tvLevel.Text = ViewModel.BaseViewModel.LocalizedString("level");

                imvL.Alpha = (curLevel <= ViewModel.BaseViewModel.LevelsForLanguage(_reportViewModel.SelectedLanguage).Min()) ? .5f : 1f;
                imvR.Alpha = .5f;
            }

            // GetData fills the counters through ref, so it has to run before any of them are
            // written to views below.
            GetData(ref nPercentListened, ref nPercentRead, ref nPercentRecorded, ref nPercentTasks,
                ref percentQuestionsCorrectlyAnswered, ref percentTasksCompleted,
                ref daysActive, ref minutesActive, ref allTasks, ref readDays, ref listenDays, ref recordDays);

            // Because the shown level is the current level, a missing end date is always closed
            // with today's date here, with no level check as in the arrow handlers.
            sDTText = "";
            if (_reportViewModel != null && _reportViewModel.UserViewModel != null)
            {
                int level = _reportViewModel.UserViewModel.User.GetReadingLevelForLanguage(_reportViewModel.SelectedLanguage);
                if (GetUserProgress(level)?.StartedDT.Year > 2000)
                    sDTText = GetUserProgress(level)?.StartedDT.ToString("dd MMM, yyyy", ViewModel.BaseViewModel.CurrentCulture);

                if (GetUserProgress(level)?.EndedDT.Year > 2000)
                    sDTText += " - " + GetUserProgress(level)?.EndedDT.ToString("dd MMM, yyyy", ViewModel.BaseViewModel.CurrentCulture);
                else
                    sDTText += " - " + DateTime.Now.ToString("dd MMM, yyyy", ViewModel.BaseViewModel.CurrentCulture);
            }
            if (sDTText.StartsWith(" - "))
                sDTText = sDTText.Replace(" - ", "");
            tvDate.Text = sDTText;

            tvReadPercent.Text = " " + nPercentRead.ToString() + " %";
            tvListenPercent.Text = " " + nPercentListened.ToString() + " %";
            tvRecordPercent.Text = " " + nPercentRecorded.ToString() + " %";

            if (_reportViewModel != null)
            {
                // English is matched directly here instead of through SelectedLanguage.
                var lang = _viewModel.User.GetLanguages().FirstOrDefault(ss => ss.LanguageID == (int)Common.Enums.Language.English);
                if (lang != null)
                {
                    tvReadPercent.SetTextColor(lang.IsReadingRequired ? Color.White : Color.White.SetAlpha(50));
                    im_ReadPercent.SetAlpha(lang.IsReadingRequired ? 255 : 100);

                    tvListenPercent.SetTextColor(lang.IsListeningRequired ? Color.White : Color.White.SetAlpha(50));
                    im_ListenPercent.SetAlpha(lang.IsListeningRequired ? 255 : 100);

                    tvRecordPercent.SetTextColor(lang.IsRecordingRequired ? Color.White : Color.White.SetAlpha(50));
                    im_RecPercent.SetAlpha(lang.IsRecordingRequired ? 255 : 100);
                }
            }

            // The tasks and questions figures come from GetData here, not from the per-level
            // getters the arrow handlers use.
            tvTaskPercent.Text = " " + nPercentTasks.ToString() + " %";
            tvQuestionsPercent.Text = " " + percentQuestionsCorrectlyAnswered.ToString() + " %";

            // The six counters are written as plain numbers, with no unit or percent sign.
            tvVal1.Text = daysActive.ToString();
            tvVal2.Text = minutesActive.ToString();
            tvVal3.Text = allTasks.ToString();
            tvVal4.Text = readDays.ToString();
            tvVal5.Text = listenDays.ToString();
            tvVal6.Text = recordDays.ToString();

            // The bar labels use "75%" form, with no leading space, unlike the " 75 %" form used
            // above.
            tvTCPercent.Text = $"{percentTasksCompleted}%";
            tvQAPercent.Text = $"{percentQuestionsCorrectlyAnswered}%";

            // For example, 75 tasks completed gives 0.75, so the filled view gets weight 0.75 and
            // its Empty partner gets 0.25.
            fTaskCompletted = (float)percentTasksCompleted / 100.0f;
            fQuestionsAnswered = (float)percentQuestionsCorrectlyAnswered / 100.0f;

            // The casts need llTCP, llTCPEmpty, llQAP and llQAPEmpty to sit inside a LinearLayout,
            // or the cast fails.
            var parmsTCP = (LinearLayout.LayoutParams)llTCP.LayoutParameters;
            parmsTCP.Weight = fTaskCompletted;

            var parmsTCPEmpty = (LinearLayout.LayoutParams)llTCPEmpty.LayoutParameters;
            parmsTCPEmpty.Weight = 1f - fTaskCompletted;

            var parmsQAP = (LinearLayout.LayoutParams)llQAP.LayoutParameters;
            parmsQAP.Weight = fQuestionsAnswered;

            var parmsQAPEmpty = (LinearLayout.LayoutParams)llQAPEmpty.LayoutParameters;
            parmsQAPEmpty.Weight = 1f - fQuestionsAnswered;

            // The three day counters pick their images by language, using the counter views
            // written just above.
            SetReadingImageState(im4, tvVal4, Common.Enums.Language.English);
            SetListenongImageState(im5, tvVal5, Common.Enums.Language.English);
            SetRecordingImageState(im6, tvVal6, Common.Enums.Language.English);
        }

        /// <summary>
        /// Same sequence as ImvEn_Click, with Kurdish in place of English throughout.
        /// </summary>
        private void ImvKurd_Click(object s, EventArgs e)
        {
            _curLng = 1;
            _curLngRec = _curLng;
            _curLngW = _curLng;

            SetClassInfo(tvClassName, tvClassInfo, Common.Enums.Language.Kurdish);

            // Only a user with a positive ID switches the report view model to Kurdish.
            if (_viewModel.User.ID > 0)
                _reportViewModel?.ChangeLanguage((int)Common.Enums.Language.Kurdish, true);

            if (_reportViewModel != null)
            {
                int curLevel = _reportViewModel.UserViewModel.User.GetReadingLevelForLanguage(_reportViewModel.SelectedLanguage);
                string sLevel = (curLevel == 0) ? "*" : curLevel.ToString();

                tvLevelTxt.Text = sLevel;
                tvLevel.Text = ViewModel.BaseViewModel.LocalizedString("level");

                imvL.Alpha = (curLevel <= ViewModel.BaseViewModel.LevelsForLanguage(_reportViewModel.SelectedLanguage).Min()) ? .5f : 1f;
                // The shown level is the current level, so there is no higher level to step to.
                imvR.Alpha = .5f;
            }

            // Refills the counters for the newly selected language before they are displayed.
            GetData(ref nPercentListened, ref nPercentRead, ref nPercentRecorded, ref nPercentTasks,
                ref percentQuestionsCorrectlyAnswered, ref percentTasksCompleted,
                ref daysActive, ref minutesActive, ref allTasks, ref readDays, ref listenDays, ref recordDays);

            sDTText = "";
            if (_reportViewModel != null && _reportViewModel.UserViewModel != null)
            {
                int level = _reportViewModel.UserViewModel.User.GetReadingLevelForLanguage(_reportViewModel.SelectedLanguage);
                if (GetUserProgress(level)?.StartedDT.Year > 2000)
                    sDTText = GetUserProgress(level)?.StartedDT.ToString("dd MMM, yyyy", ViewModel.BaseViewModel.CurrentCulture);

                // With no end date recorded, today's date closes the range.
                if (GetUserProgress(level)?.EndedDT.Year > 2000)
                    sDTText += " - " + GetUserProgress(level)?.EndedDT.ToString("dd MMM, yyyy", ViewModel.BaseViewModel.CurrentCulture);
                else
                    sDTText += " - " + DateTime.Now.ToString("dd MMM, yyyy", ViewModel.BaseViewModel.CurrentCulture);
            }
            if (sDTText.StartsWith(" - "))
                sDTText = sDTText.Replace(" - ", "");
            tvDate.Text = sDTText;

            tvReadPercent.Text = " " + nPercentRead.ToString() + " %";
            tvListenPercent.Text = " " + nPercentListened.ToString() + " %";
            tvRecordPercent.Text = " " + nPercentRecorded.ToString() + " %";

            if (_reportViewModel != null)
            {
                // The required flags come from the user's Kurdish entry; with none, the previous
                // styling remains.
                var lang = _viewModel.User.GetLanguages().FirstOrDefault(ss => ss.LanguageID == (int)Common.Enums.Language.Kurdish);
                if (lang != null)
                {
                    tvReadPercent.SetTextColor(lang.IsReadingRequired ? Color.White : Color.White.SetAlpha(50));
                    im_ReadPercent.SetAlpha(lang.IsReadingRequired ? 255 : 100);

                    tvListenPercent.SetTextColor(lang.IsListeningRequired ? Color.White : Color.White.SetAlpha(50));
                    im_ListenPercent.SetAlpha(lang.IsListeningRequired ? 255 : 100);

                    tvRecordPercent.SetTextColor(lang.IsRecordingRequired ? Color.White : Color.White.SetAlpha(50));
                    im_RecPercent.SetAlpha(lang.IsRecordingRequired ? 255 : 100);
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

            // Percentages become 0..1 weights; 100 fills the bar and leaves the Empty view with
            // weight 0.
            fTaskCompletted = (float)percentTasksCompleted / 100.0f;
            fQuestionsAnswered = (float)percentQuestionsCorrectlyAnswered / 100.0f;

            var parmsTCP = (LinearLayout.LayoutParams)llTCP.LayoutParameters;
            parmsTCP.Weight = fTaskCompletted;

            var parmsTCPEmpty = (LinearLayout.LayoutParams)llTCPEmpty.LayoutParameters;
            parmsTCPEmpty.Weight = 1f - fTaskCompletted;

            var parmsQAP = (LinearLayout.LayoutParams)llQAP.LayoutParameters;
            parmsQAP.Weight = fQuestionsAnswered;

            var parmsQAPEmpty = (LinearLayout.LayoutParams)llQAPEmpty.LayoutParameters;
            parmsQAPEmpty.Weight = 1f - fQuestionsAnswered;

            // The skill images for the day counters are set for Kurdish after those counters are
            // written.
            SetReadingImageState(im4, tvVal4, Common.Enums.Language.Kurdish);
            SetListenongImageState(im5, tvVal5, Common.Enums.Language.Kurdish);
            SetRecordingImageState(im6, tvVal6, Common.Enums.Language.Kurdish);
        }
    }
}
