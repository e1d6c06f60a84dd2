/*
 * Builds the progress report panel of the user view and wires up its buttons. A fresh ReportState
 * receives the statistics from GetData, and every view a handler may later change is stored on it.
 * The rows are appended to parent.view.llProgress in call order: the header (level selector, class
 * info, date range and tab control), a task/question bar pair and its labels (both hidden), a
 * five-column percentage row, a divider, week/month tabs, six icons and six values. Handlers on
 * ReportState are then attached to the arrows, language buttons, time tabs and llIL. Last, the
 * language button matching _curLng is clicked in code, so attaching must come first.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Views;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Text;
using Android.Views.InputMethods;
using Android.Runtime;
using Android.Content.Res;
using Android.Text.Method;
using Android.Webkit;
using Android.Views.Animations;
using Android.Speech.Tts;
using Android.Net;
using Android.Speech;
using Android.Media;
using Android.Net.Wifi;
using Android.Text.Format;
using Android.Util;
using Android.Widget;

using belveDex.Android.Extensions;
using belveDex.Android.UIHelpers;

namespace belveDex.Android.Activities.AccountManagement
{
    public partial class UserView : BaseView
    {
        private sealed partial class ReportBuilder
        {
            /// <summary>
            /// Appends a complete report to parent.view.llProgress without clearing it, so each
            /// call adds another full set of rows. parent.view must already hold llProgress,
            /// llTabControlL, llIL, at least four btnsLng entries and a usable Context and
            /// Activity, because all of them are used directly.
            /// </summary>
            internal void BuildReport()
            {
                // Each build gets its own ReportState, so numbers and view references never carry
                // over from an earlier build; the builder reference gives the state a way back to
                // this ReportBuilder.
                ReportState state = new ReportState();
                state.builder = this;
                // The overlay is hidden before any statistics are read or views are created.
                parent.view.LoadingOverlay.Hide();

                // The counters are set to zero before being passed by ref, so any value GetData
                // does not assign shows as 0 in the rows below.
                state.percentQuestionsCorrectlyAnswered = 0;
                state.percentTasksCompleted = 0;
                state.daysActive = 0;
                state.minutesActive = 0;
                state.allTasks = 0;
                state.readDays = 0;
                state.listenDays = 0;
                state.recordDays = 0;

                // These four percentages fill the read, listen, record and task cells of the
                // five-column row further down.
                state.nPercentListened = 0;
                state.nPercentRead = 0;
                state.nPercentRecorded = 0;
                state.nPercentTasks = 0;

                // GetData writes all twelve values through ref parameters. The two whole
                // percentages feed the hidden bars and the questions cell, and the day, minute and
                // task counts feed the last row of values.
                parent.view.GetData(
                    ref state.nPercentListened,
                    ref state.nPercentRead,
                    ref state.nPercentRecorded,
                    ref state.nPercentTasks,
                    ref state.percentQuestionsCorrectlyAnswered,
                    ref state.percentTasksCompleted,
                    ref state.daysActive,
                    ref state.minutesActive,
                    ref state.allTasks,
                    ref state.readDays,
                    ref state.listenDays,
                    ref state.recordDays
                );

                // linearLayout is the vertical header column holding the level row, the class row
                // and the date line, stacked in that order.
                var linearLayout = new global::Android.Widget.LinearLayout(parent.view.Context)
                {
                    Orientation = global::Android.Widget.Orientation.Vertical,
                };


                // linearLayout2 is the full-width header row (the column, a spacer and the tab
                // control); linearLayout3 is the horizontal level row placed at the top of the
                // column.
                var linearLayout2 = new global::Android.Widget.LinearLayout(parent.view.Context);
                var linearLayout3 = new global::Android.Widget.LinearLayout(parent.view.Context);

                // Both arrows start at half alpha and keep it when there is no report view model;
                // the tint is white passed through the ColorExtensions.SetAlpha helper with 10.
                state.imvL = new global::Android.Widget.ImageView(parent.view.Context);
                state.imvL.SetScaleType(global::Android.Widget.ImageView.ScaleType.CenterInside);
                state.imvL.SetImageResource(global::belveDex.Android.Resource.Mipmap.left);
                state.imvL.SetColorFilter(global::belveDex.Android.Extensions.ColorExtensions.SetAlpha(global::Android.Graphics.Color.White, 10));
                state.imvL.Alpha = 0.5f;

                state.imvR = new global::Android.Widget.ImageView(parent.view.Context);
                state.imvR.SetScaleType(global::Android.Widget.ImageView.ScaleType.CenterInside);
                state.imvR.SetImageResource(global::belveDex.Android.Resource.Mipmap.right);
                state.imvR.SetColorFilter(global::belveDex.Android.Extensions.ColorExtensions.SetAlpha(global::Android.Graphics.Color.White, 10));
                state.imvR.Alpha = 0.5f;

                // tvLevel shows the localized caption, while tvLevelTxt, made just below, shows
                // the level number between the arrows.
                state.tvLevel = new global::Android.Widget.TextView(parent.view.Context);
                state.tvLevel.Typeface = global::Android.Graphics.Typeface.CreateFromAsset(parent.view.Activity.Assets, ViewModel.Settings.InstructionsFont);
                state.tvLevel.SetTextColor(global::Android.Graphics.Color.White);
                // HeightPixels and WidthPixels are ints, so the division truncates before the
                // float cast: on a 1080 by 1920 screen the size is 1080 / 23 = 46 px. The same
                // smaller-side formula recurs below with divisors 35, 30 and 22.
                state.tvLevel.SetTextSize(global::Android.Util.ComplexUnitType.Px, (float)(global::System.Math.Min(parent.view.Context.Resources.DisplayMetrics.HeightPixels, parent.view.Context.Resources.DisplayMetrics.WidthPixels) / 23));
                state.tvLevel.Gravity = global::Android.Views.GravityFlags.CenterVertical;

                state.tvLevelTxt = new global::Android.Widget.TextView(parent.view.Context);
                state.tvLevelTxt.Typeface = global::Android.Graphics.Typeface.CreateFromAsset(parent.view.Activity.Assets, ViewModel.Settings.InstructionsFont);
                state.tvLevelTxt.SetTextColor(global::Android.Graphics.Color.White);
                state.tvLevelTxt.SetTextSize(global::Android.Util.ComplexUnitType.Px, (float)(global::System.Math.Min(parent.view.Context.Resources.DisplayMetrics.HeightPixels, parent.view.Context.Resources.DisplayMetrics.WidthPixels) / 23));
                state.tvLevelTxt.Gravity = global::Android.Views.GravityFlags.Center;

                // Without a report view model the caption and number stay empty and both arrows
                // keep the 0.5 alpha set above.
                if (parent.view._reportViewModel != null)
                {
                    var level = parent.view._reportViewModel.UserViewModel.User.GetReadingLevelForLanguage(parent.view._reportViewModel.SelectedLanguage);
                    // A level of 0 is shown as "*" rather than as a number; any other level is
                    // shown as its digits.
                    string strLevel = level == 0 ? "*" : level.ToString();

                    state.tvLevelTxt.Text = strLevel;

                    state.tvLevel.Text = ViewModel.BaseViewModel.LocalizedString("level");

                    // The left arrow is drawn dimmed when the current level is at or below the
                    // smallest level listed for the selected language, e.g. levels 1, 2, 3 with
                    // level 1 gives 0.5 and level 2 gives 1.0. The right arrow is dimmed here
                    // whatever the level is.
                    state.imvL.Alpha = level <= ViewModel.BaseViewModel.LevelsForLanguage(parent.view._reportViewModel.SelectedLanguage).Min() ? 0.5f : 1.0f;
                    state.imvR.Alpha = 0.5f;
                }

                // Left to right the level row reads caption, left arrow, number, right arrow; the
                // arrows get weight 1 and 30 by 30 scaled size, the number a fixed width of 60
                // times parent.view.lu, and the caption a right margin of 15 times lu.
                var title = linearLayout3;
                title.AddView(state.tvLevel, new global::Android.Widget.LinearLayout.LayoutParams(-2, -2) { Gravity = global::Android.Views.GravityFlags.Center, RightMargin = (int)(15f * parent.view.lu) });
                title.AddView(state.imvL, new global::Android.Widget.LinearLayout.LayoutParams(-2, -2) { Gravity = global::Android.Views.GravityFlags.Center, Weight = 1, Width = (int)(30 * parent.view.lu), Height = (int)(30 * parent.view.lu) });
                title.AddView(state.tvLevelTxt, new global::Android.Widget.LinearLayout.LayoutParams(-2, -2) { Gravity = global::Android.Views.GravityFlags.Center, Width = (int)(60 * parent.view.lu) });
                title.AddView(state.imvR, new global::Android.Widget.LinearLayout.LayoutParams(-2, -2) { Gravity = global::Android.Views.GravityFlags.Center, Weight = 1, Width = (int)(30 * parent.view.lu), Height = (int)(30 * parent.view.lu) });

                // In these LayoutParams -1 is MATCH_PARENT and -2 is WRAP_CONTENT. The empty
                // weight-1 spacer lll20 takes the free width, pushing llTabControlL, which is
                // right-aligned and sized 150 by 35 scaled, to the right edge.
                linearLayout2.AddView(linearLayout, new global::Android.Widget.LinearLayout.LayoutParams(-2, -2) { Gravity = global::Android.Views.GravityFlags.Left | global::Android.Views.GravityFlags.CenterVertical });
                parent.view.llTabControlL.SetGravity(global::Android.Views.GravityFlags.Right);
                var lll20 = new global::Android.Widget.LinearLayout(parent.view.Context);
                linearLayout2.AddView(lll20, new global::Android.Widget.LinearLayout.LayoutParams(-2, -2) { Weight = 1 });
                linearLayout2.AddView(parent.view.llTabControlL, new global::Android.Widget.LinearLayout.LayoutParams(-2, -2) { Width = (int)(150 * parent.view.lu), Height = (int)(35 * parent.view.lu), Gravity = global::Android.Views.GravityFlags.Right | global::Android.Views.GravityFlags.CenterVertical });

                // The header row is the first row appended to llProgress here, with a bottom
                // margin of 10 times lu.
                parent.view.llProgress.AddView(linearLayout2, new global::Android.Widget.LinearLayout.LayoutParams(-1, -2) { BottomMargin = (int)(10 * parent.view.lu) });

                // The StrDate text set here is replaced by sDTText once the date range below has
                // been worked out.
                state.tvDate = new global::Android.Widget.TextView(parent.view.Context)
                {
                    Typeface = global::Android.Graphics.Typeface.CreateFromAsset(parent.view.Activity.Assets, ViewModel.Settings.InstructionsFont),
                    Text = parent.view._reportViewModel?.StrDate,
                };
                // sDTText starts empty and stays empty when there is no report view model or no
                // UserViewModel, leaving the date line blank.
                state.sDTText = "";
                if (parent.view._reportViewModel != null && parent.view._reportViewModel.UserViewModel != null)
                {
                    // The level is looked up again in this block so the date range belongs to the
                    // same language level as the header.
                    int level = parent.view._reportViewModel.UserViewModel.User.GetReadingLevelForLanguage(parent.view._reportViewModel.SelectedLanguage);
                    var progress = parent.view.GetUserProgress(level);
                    // With a null progress the lifted comparison is false, so no start date is
                    // written; a year of 2000 or earlier, such as the year 1 of a default
                    // DateTime, is also skipped.
                    if (progress?.StartedDT.Year > 2000)
                    {
                        // Dates are formatted as "dd MMM, yyyy" in BaseViewModel.CurrentCulture,
                        // so month names follow that culture.
                        state.sDTText = parent.view.GetUserProgress(level)?.StartedDT.ToString("dd MMM, yyyy", ViewModel.BaseViewModel.CurrentCulture) ?? "";
                    }
                    // If the end date's year is after 2000 it closes the range; otherwise the
                    // range runs up to the current local date, so an unfinished level reads "start
                    // - today".
                    if (parent.view.GetUserProgress(level)?.EndedDT.Year > 2000)
                    {
                        state.sDTText = state.sDTText + " - " + parent.view.GetUserProgress(level)?.EndedDT.ToString("dd MMM, yyyy", ViewModel.BaseViewModel.CurrentCulture);
                    }
                    else
                    {
                        state.sDTText = state.sDTText + " - " + System.DateTime.Now.ToString("dd MMM, yyyy", ViewModel.BaseViewModel.CurrentCulture);
                    }
                }
                // When no start date was written the text begins with " - " followed by the end
                // date; Replace removes that separator, leaving only the end date.
                if (state.sDTText.StartsWith(" - "))
                {
                    state.sDTText = state.sDTText.Replace(" - ", "");
                }
                // The date line uses the smaller screen side divided by 35: 1080 / 35 = 30 px.
                state.tvDate.Text = state.sDTText;
                state.tvDate.SetTextColor(global::Android.Graphics.Color.White);
                state.tvDate.SetTextSize(global::Android.Util.ComplexUnitType.Px, (float)(System.Math.Min(parent.view.Context.Resources.DisplayMetrics.HeightPixels, parent.view.Context.Resources.DisplayMetrics.WidthPixels) / 35));

                {
                    // The class row is still built when CurrentSchool is null, only marked Gone,
                    // so the state fields it sets are never null and it takes no space.
                    var classView = new global::Android.Widget.LinearLayout(parent.view.Context);

                    if (ViewModel.BaseViewModel.CurrentSchool == null)
                    {
                        classView.Visibility = global::Android.Views.ViewStates.Gone;
                    }

                    // The name view starts with the localized "accountLanguageLevelNone" text and
                    // the info view with an empty string, before SetClassInfo gets both.
                    state.tvClassName = new global::Android.Widget.TextView(parent.view.Context)
                    {
                        Typeface = global::Android.Graphics.Typeface.CreateFromAsset(parent.view.Activity.Assets, ViewModel.Settings.InstructionsFont),
                        Text = ViewModel.BaseViewModel.LocalizedString("accountLanguageLevelNone"),
                    };

                    state.tvClassName.SetTextColor(global::Android.Graphics.Color.White);
                    state.tvClassName.SetTextSize(global::Android.Util.ComplexUnitType.Px, (float)(System.Math.Min(parent.view.Context.Resources.DisplayMetrics.HeightPixels, parent.view.Context.Resources.DisplayMetrics.WidthPixels) / 35));

                    state.tvClassInfo = new global::Android.Widget.TextView(parent.view.Context)
                    {
                        Text = ""
                    };
                    state.tvClassInfo.SetTextColor(global::belveDex.Android.Extensions.ColorExtensions.SetAlpha(global::Android.Graphics.Color.White, 50));
                    // The info text is 1.5 times smaller than the class name: at 30 px for the
                    // name it is 30 / 1.5 = 20 px, drawn at alpha 50 with 10 times lu of left
                    // padding.
                    state.tvClassInfo.SetTextSize(global::Android.Util.ComplexUnitType.Px, (float)(System.Math.Min(parent.view.Context.Resources.DisplayMetrics.HeightPixels, parent.view.Context.Resources.DisplayMetrics.WidthPixels) / 35) / 1.5f);
                    state.tvClassInfo.SetPadding((int)(10f * parent.view.lu), 0, 0, 0);

                    state.tvClassInfo.Typeface = global::Android.Graphics.Typeface.CreateFromAsset(parent.view.Activity.Assets, ViewModel.Settings.InstructionsFont);

                    // SetClassInfo receives the name and info views together and always English,
                    // whichever language is selected.
                    parent.view.SetClassInfo(state.tvClassName, state.tvClassInfo, global::Common.Enums.Language.English);

                    classView.AddView(state.tvClassName);
                    classView.AddView(state.tvClassInfo);

                    // Measure(0, 0) passes an unspecified spec, so MeasuredHeight is the caption's
                    // natural height; the level row gets the larger of that and 35 times lu, e.g.
                    // a 40 px caption with lu of 1.5 gives max(40, 52) = 52.
                    state.tvLevel.Measure(0, 0);
                    int h = System.Math.Max(state.tvLevel.MeasuredHeight, (int)(35 * parent.view.lu));
                    linearLayout.AddView(linearLayout3, new global::Android.Widget.LinearLayout.LayoutParams(LP.WW)
                    {
                        Height = h,
                        Gravity = global::Android.Views.GravityFlags.Left | global::Android.Views.GravityFlags.CenterVertical,
                    });

                    // The class row and then the date line go below the level row inside the
                    // header column, all left-aligned and vertically centred.
                    linearLayout.AddView(classView, new global::Android.Widget.LinearLayout.LayoutParams(LP.WW)
                    {
                        Gravity = global::Android.Views.GravityFlags.Left | global::Android.Views.GravityFlags.CenterVertical,
                    });

                    linearLayout.AddView(state.tvDate, new global::Android.Widget.LinearLayout.LayoutParams(LP.WW)
                    {
                        Gravity = global::Android.Views.GravityFlags.Left | global::Android.Views.GravityFlags.CenterVertical,
                    });
                }

                // linearLayout5 holds two equal-weight labels, the level tasks text on the left
                // and the questions progress text on the right.
                var linearLayout5 = new global::Android.Widget.LinearLayout(parent.view.Context);
                {
                    state.tv1 = new global::Android.Widget.TextView(parent.view.Context)
                    {
                        Typeface = global::Android.Graphics.Typeface.CreateFromAsset(parent.view.Activity.Assets, ViewModel.Settings.InstructionsFont),
                        Text = parent.view._reportViewModel?.StrLevelTasks,
                    };
                    state.tv1.SetTextColor(global::Android.Graphics.Color.White);
                    state.tv1.SetTextSize(global::Android.Util.ComplexUnitType.Px, (float)(System.Math.Min(parent.view.Context.Resources.DisplayMetrics.HeightPixels, parent.view.Context.Resources.DisplayMetrics.WidthPixels) / 35));
                    linearLayout5.AddView(state.tv1, new global::Android.Widget.LinearLayout.LayoutParams(LP.WW) { Gravity = global::Android.Views.GravityFlags.Left | global::Android.Views.GravityFlags.CenterVertical, Weight = 1, });
                }

                {
                    state.tv2 = new global::Android.Widget.TextView(parent.view.Context)
                    {
                        Gravity = global::Android.Views.GravityFlags.Right,
                        Typeface = global::Android.Graphics.Typeface.CreateFromAsset(parent.view.Activity.Assets, ViewModel.Settings.InstructionsFont),
                        Text = parent.view._reportViewModel?.StrQuestionsProgress,
                    };
                    state.tv2.SetTextColor(global::Android.Graphics.Color.White);
                    state.tv2.SetTextSize(global::Android.Util.ComplexUnitType.Px, (float)(System.Math.Min(parent.view.Context.Resources.DisplayMetrics.HeightPixels, parent.view.Context.Resources.DisplayMetrics.WidthPixels) / 35));
                    linearLayout5.AddView(state.tv2, new global::Android.Widget.LinearLayout.LayoutParams(LP.WW) { Gravity = global::Android.Views.GravityFlags.Right | global::Android.Views.GravityFlags.CenterVertical, Weight = 1, });
                }
                // This labels row is appended to llProgress but hidden further down, after the
                // bars row is added.
                parent.view.llProgress.AddView(linearLayout5, new global::Android.Widget.LinearLayout.LayoutParams(-1, -2) { Gravity = global::Android.Views.GravityFlags.CenterVertical });



                // The whole percentages become fractions used as layout weights and label values:
                // 75 becomes 0.75.
                state.fTaskCompletted = state.percentTasksCompleted / 100f;
                state.fQuestionsAnswered = state.percentQuestionsCorrectlyAnswered / 100f;

                // The five children of pro2 have weights 0.39, 0.08, 0.06, 0.39 and 0.08, which
                // add up to its WeightSum of 1, so widths are split as those fractions of the row.
                var pro2 = new global::Android.Widget.LinearLayout(parent.view.Context);
                pro2.WeightSum = 1;

                // The translucent back drawable is built with a struct copy of White whose alpha
                // is set to 50, and this one drawable is used by both bar tracks, pro and pro12.
                var progBack = new global::Android.Graphics.Drawables.GradientDrawable();
                var backColor = global::Android.Graphics.Color.White;
                backColor.A = 50;
                progBack.SetColor((int)backColor);
                progBack.SetCornerRadius((float)(20 * parent.view.lu));

                var pro = new global::Android.Widget.LinearLayout(parent.view.Context);
                pro.Background = progBack;

                state.llTCP = new global::Android.Widget.LinearLayout(parent.view.Context);
                state.llTCP.WeightSum = 1;
                // colorDrawable, solid white with the same 20 times lu corner radius, is used by
                // both filled parts, llTCP and llQAP.
                var colorDrawable = new global::Android.Graphics.Drawables.GradientDrawable();
                colorDrawable.SetColor(global::Android.Graphics.Color.White);
                colorDrawable.SetCornerRadius((float)(20 * parent.view.lu));

                state.llTCP.Background = colorDrawable;
                // The filled part gets weight f and the empty part 1 - f with zero widths, so at
                // 0.75 the fill takes three quarters of the track and the empty part one quarter.
                pro.AddView(state.llTCP, new global::Android.Widget.LinearLayout.LayoutParams(-1, (int)(15 * parent.view.lu)) { Height = (int)(15 * parent.view.lu), Weight = state.fTaskCompletted, Width = 0 });
                state.llTCPEmpty = new global::Android.Widget.LinearLayout(parent.view.Context);
                pro.AddView(state.llTCPEmpty, new global::Android.Widget.LinearLayout.LayoutParams(-1, (int)(15 * parent.view.lu)) { Height = (int)(15 * parent.view.lu), Weight = 1 - state.fTaskCompletted, Width = 0 });
                pro2.AddView(pro, new global::Android.Widget.LinearLayout.LayoutParams(-2, -2) { Weight = 0.39f, Width = 0, Gravity = global::Android.Views.GravityFlags.CenterVertical });

                // The label shows the fraction multiplied back by 100 with a percent sign, e.g.
                // 0.75 gives 75%.
                state.tvTCPercent = new global::Android.Widget.TextView(parent.view.Context)
                {
                    Gravity = global::Android.Views.GravityFlags.Right | global::Android.Views.GravityFlags.CenterVertical,
                    Typeface = global::Android.Graphics.Typeface.CreateFromAsset(parent.view.Activity.Assets, ViewModel.Settings.InstructionsFont),
                    Text = $"{state.fTaskCompletted * 100}%"
                };


                state.tvTCPercent.SetTextColor(global::Android.Graphics.Color.White);
                // Bar labels use the smaller side divided by 30: 1080 / 30 = 36 px.
                state.tvTCPercent.SetTextSize(global::Android.Util.ComplexUnitType.Px, (float)(System.Math.Min(parent.view.Context.Resources.DisplayMetrics.HeightPixels, parent.view.Context.Resources.DisplayMetrics.WidthPixels) / 30));
                pro2.AddView(state.tvTCPercent, new global::Android.Widget.LinearLayout.LayoutParams(-1, -2) { Weight = 0.08f, Width = 0, Gravity = global::Android.Views.GravityFlags.Center });

                // This empty view is the 0.06 gap between the task bar and the question bar.
                var view = new global::Android.Widget.LinearLayout(parent.view.Context);
                pro2.AddView(view, new global::Android.Widget.LinearLayout.LayoutParams(-2, -2) { Weight = 0.06f });

                // The question bar repeats the task bar's structure with the fraction from
                // percentQuestionsCorrectlyAnswered.
                var pro12 = new global::Android.Widget.LinearLayout(parent.view.Context);
                pro12.Background = progBack;

                state.llQAP = new global::Android.Widget.LinearLayout(parent.view.Context);
                state.llQAP.WeightSum = 1;
                state.llQAP.Background = colorDrawable;
                pro12.AddView(state.llQAP, new global::Android.Widget.LinearLayout.LayoutParams(-1, (int)(15 * parent.view.lu)) { Height = (int)(15 * parent.view.lu), Weight = state.fQuestionsAnswered, Width = 0 });
                state.llQAPEmpty = new global::Android.Widget.LinearLayout(parent.view.Context);
                pro12.AddView(state.llQAPEmpty, new global::Android.Widget.LinearLayout.LayoutParams(-1, (int)(15 * parent.view.lu)) { Height = (int)(15 * parent.view.lu), Weight = 1 - state.fQuestionsAnswered, Width = 0 });
                pro2.AddView(pro12, new global::Android.Widget.LinearLayout.LayoutParams(-2, -2) { Weight = 0.39f, Width = 0, Gravity = global::Android.Views.GravityFlags.CenterVertical });
                state.tvQAPercent = new global::Android.Widget.TextView(parent.view.Context)
                {
                    Gravity = global::Android.Views.GravityFlags.Right | global::Android.Views.GravityFlags.CenterVertical,
                    Typeface = global::Android.Graphics.Typeface.CreateFromAsset(parent.view.Activity.Assets, ViewModel.Settings.InstructionsFont),
                    Text = $"{state.fQuestionsAnswered * 100}%"
                };
                state.tvQAPercent.SetTextColor(global::Android.Graphics.Color.White);
                state.tvQAPercent.SetTextSize(global::Android.Util.ComplexUnitType.Px, (float)(System.Math.Min(parent.view.Context.Resources.DisplayMetrics.HeightPixels, parent.view.Context.Resources.DisplayMetrics.WidthPixels) / 30));
                pro2.AddView(state.tvQAPercent, new global::Android.Widget.LinearLayout.LayoutParams(-2, -2) { Weight = 0.08f, Width = 0, RightMargin = (int)(0f * parent.view.lu), Gravity = global::Android.Views.GravityFlags.Center });
                parent.view.llProgress.AddView(pro2, new global::Android.Widget.LinearLayout.LayoutParams(-1, -2) { Gravity = global::Android.Views.GravityFlags.CenterVertical, BottomMargin = (int)(15 * parent.view.lu) });

                // Both the bar row and the labels row are in llProgress but marked Gone, so they
                // take no space while their views stay available on the state.
                pro2.Visibility = global::Android.Views.ViewStates.Gone;
                linearLayout5.Visibility = global::Android.Views.ViewStates.Gone;

                // linearLayout6 has five equal-weight cells, left to right: reading, listening,
                // speaking, clock with task percent, and right_sign with question percent.
                var linearLayout6 = new global::Android.Widget.LinearLayout(parent.view.Context);
                linearLayout6.SetGravity(global::Android.Views.GravityFlags.Center);
                parent.view.llProgress.AddView(linearLayout6, new global::Android.Widget.LinearLayout.LayoutParams(-1, -2) { Gravity = global::Android.Views.GravityFlags.CenterVertical, BottomMargin = (int)(15 * parent.view.lu) });
                var linearLayout7 = new global::Android.Widget.LinearLayout(parent.view.Context);
                linearLayout7.SetGravity(global::Android.Views.GravityFlags.Center);
                var linearLayout8 = new global::Android.Widget.LinearLayout(parent.view.Context);
                linearLayout8.SetGravity(global::Android.Views.GravityFlags.Center);
                var linearLayout9 = new global::Android.Widget.LinearLayout(parent.view.Context);
                linearLayout9.SetGravity(global::Android.Views.GravityFlags.Center);
                var linearLayout10 = new global::Android.Widget.LinearLayout(parent.view.Context);
                linearLayout10.SetGravity(global::Android.Views.GravityFlags.Center);
                var linearLayout11 = new global::Android.Widget.LinearLayout(parent.view.Context);
                linearLayout11.SetGravity(global::Android.Views.GravityFlags.Center);
                linearLayout6.AddView(linearLayout7, new global::Android.Widget.LinearLayout.LayoutParams(LP.WW) { Gravity = global::Android.Views.GravityFlags.Center, Weight = 1 });
                linearLayout6.AddView(linearLayout8, new global::Android.Widget.LinearLayout.LayoutParams(LP.WW) { Gravity = global::Android.Views.GravityFlags.Center, Weight = 1 });
                linearLayout6.AddView(linearLayout9, new global::Android.Widget.LinearLayout.LayoutParams(LP.WW) { Gravity = global::Android.Views.GravityFlags.Center, Weight = 1 });
                linearLayout6.AddView(linearLayout10, new global::Android.Widget.LinearLayout.LayoutParams(LP.WW) { Gravity = global::Android.Views.GravityFlags.Center, Weight = 1 });
                linearLayout6.AddView(linearLayout11, new global::Android.Widget.LinearLayout.LayoutParams(LP.WW) { Gravity = global::Android.Views.GravityFlags.Center, Weight = 1 });

                // The read, listen and record icons are kept on the state; im3 and im4rr are local
                // and are only tinted white.
                state.im_ReadPercent = new global::Android.Widget.ImageView(parent.view.Context);
                state.im_ListenPercent = new global::Android.Widget.ImageView(parent.view.Context);
                state.im_RecPercent = new global::Android.Widget.ImageView(parent.view.Context);
                var im3 = new global::Android.Widget.ImageView(parent.view.Context);
                var im4rr = new global::Android.Widget.ImageView(parent.view.Context);
                state.im_ReadPercent.SetScaleType(global::Android.Widget.ImageView.ScaleType.CenterInside);
                state.im_ListenPercent.SetScaleType(global::Android.Widget.ImageView.ScaleType.CenterInside);
                state.im_RecPercent.SetScaleType(global::Android.Widget.ImageView.ScaleType.CenterInside);
                im3.SetScaleType(global::Android.Widget.ImageView.ScaleType.CenterInside);
                im4rr.SetScaleType(global::Android.Widget.ImageView.ScaleType.CenterInside);
                state.im_ReadPercent.SetImageResource(global::belveDex.Android.Resource.Mipmap.reading);
                state.im_ListenPercent.SetImageResource(global::belveDex.Android.Resource.Mipmap.listening);
                state.im_RecPercent.SetImageResource(global::belveDex.Android.Resource.Mipmap.speaking);
                im3.SetImageResource(global::belveDex.Android.Resource.Mipmap.ClockIcon_png);
                im3.SetColorFilter(global::Android.Graphics.Color.White);
                im4rr.SetImageResource(global::belveDex.Android.Resource.Mipmap.right_sign);
                im4rr.SetColorFilter(global::Android.Graphics.Color.White);
                // The cell labels print the whole percentages from GetData with a leading space,
                // e.g. 40 gives " 40 %", at the smaller side divided by 22: 1080 / 22 = 49 px.
                state.tvReadPercent = new global::Android.Widget.TextView(parent.view.Context)
                {
                    Gravity = global::Android.Views.GravityFlags.Center,
                    Typeface = global::Android.Graphics.Typeface.CreateFromAsset(parent.view.Activity.Assets, ViewModel.Settings.InstructionsFont),
                    Text = $" {state.nPercentRead} %"
                };
                state.tvReadPercent.SetTextColor(global::Android.Graphics.Color.White);
                state.tvReadPercent.SetTextSize(global::Android.Util.ComplexUnitType.Px, (float)(System.Math.Min(parent.view.Context.Resources.DisplayMetrics.HeightPixels, parent.view.Context.Resources.DisplayMetrics.WidthPixels) / 22));
                state.tvListenPercent = new global::Android.Widget.TextView(parent.view.Context)
                {
                    Gravity = global::Android.Views.GravityFlags.Center,
                    Typeface = global::Android.Graphics.Typeface.CreateFromAsset(parent.view.Activity.Assets, ViewModel.Settings.InstructionsFont),
                    Text = $" {state.nPercentListened} %"
                };
                state.tvListenPercent.SetTextColor(global::Android.Graphics.Color.White);
                state.tvListenPercent.SetTextSize(global::Android.Util.ComplexUnitType.Px, (float)(System.Math.Min(parent.view.Context.Resources.DisplayMetrics.HeightPixels, parent.view.Context.Resources.DisplayMetrics.WidthPixels) / 22));

                state.tvRecordPercent = new global::Android.Widget.TextView(parent.view.Context)
                {
                    Gravity = global::Android.Views.GravityFlags.Center,
                    Typeface = global::Android.Graphics.Typeface.CreateFromAsset(parent.view.Activity.Assets, ViewModel.Settings.InstructionsFont),
                    Text = $" {state.nPercentRecorded} %"
                };
                state.tvRecordPercent.SetTextColor(global::Android.Graphics.Color.White);
                state.tvRecordPercent.SetTextSize(global::Android.Util.ComplexUnitType.Px, (float)(System.Math.Min(parent.view.Context.Resources.DisplayMetrics.HeightPixels, parent.view.Context.Resources.DisplayMetrics.WidthPixels) / 22));


                // The user's language entry is read from the static UserView._viewModel and
                // matched on the selected language's id. For each of reading, listening and
                // recording that is not required, the label drops to alpha 50 and the icon to 100
                // of 255; with no matching entry all three stay fully white.
                if (parent.view._reportViewModel != null)
                {
                    var user = UserView._viewModel.User.GetLanguages();
                    var s = user.FirstOrDefault(language => language.LanguageID == ((int)parent.view._reportViewModel.SelectedLanguage));
                    if (s != null)
                    {
                        state.tvReadPercent.SetTextColor(s.IsReadingRequired ? global::Android.Graphics.Color.White : global::Android.Graphics.Color.White.SetAlpha(50));
                        state.im_ReadPercent.SetAlpha(s.IsReadingRequired ? 255 : 100);
                        state.tvListenPercent.SetTextColor(s.IsListeningRequired ? global::Android.Graphics.Color.White : global::Android.Graphics.Color.White.SetAlpha(50));
                        state.im_ListenPercent.SetAlpha(s.IsListeningRequired ? 255 : 100);
                        state.tvRecordPercent.SetTextColor(s.IsRecordingRequired ? global::Android.Graphics.Color.White : global::Android.Graphics.Color.White.SetAlpha(50));
                        state.im_RecPercent.SetAlpha(s.IsRecordingRequired ? 255 : 100);
                    }
                }

                // The task cell and the questions cell are not dimmed by the language rules above;
                // both stay white.
                state.tvTaskPercent = new global::Android.Widget.TextView(parent.view.Context)
                {
                    Gravity = global::Android.Views.GravityFlags.Center,
                    Typeface = global::Android.Graphics.Typeface.CreateFromAsset(parent.view.Activity.Assets, ViewModel.Settings.InstructionsFont),
                    Text = $" {state.nPercentTasks} %"
                };
                state.tvTaskPercent.SetTextColor(global::Android.Graphics.Color.White);
                state.tvTaskPercent.SetTextSize(global::Android.Util.ComplexUnitType.Px, (float)(System.Math.Min(parent.view.Context.Resources.DisplayMetrics.HeightPixels, parent.view.Context.Resources.DisplayMetrics.WidthPixels) / 22));
                state.tvQuestionsPercent = new global::Android.Widget.TextView(parent.view.Context)
                {
                    Gravity = global::Android.Views.GravityFlags.Center,
                    Typeface = global::Android.Graphics.Typeface.CreateFromAsset(parent.view.Activity.Assets, ViewModel.Settings.InstructionsFont),
                    Text = $" {state.percentQuestionsCorrectlyAnswered} %",
                };
                state.tvQuestionsPercent.SetTextColor(global::Android.Graphics.Color.White);
                state.tvQuestionsPercent.SetTextSize(global::Android.Util.ComplexUnitType.Px, (float)(System.Math.Min(parent.view.Context.Resources.DisplayMetrics.HeightPixels, parent.view.Context.Resources.DisplayMetrics.WidthPixels) / 22));
                // Each cell is an icon fixed at 40 by 40 times lu followed by its percentage
                // label.
                linearLayout7.AddView(state.im_ReadPercent, new global::Android.Widget.LinearLayout.LayoutParams((int)(40 * parent.view.lu), (int)(40 * parent.view.lu)));
                linearLayout7.AddView(state.tvReadPercent);
                linearLayout8.AddView(state.im_ListenPercent, new global::Android.Widget.LinearLayout.LayoutParams((int)(40 * parent.view.lu), (int)(40 * parent.view.lu)));
                linearLayout8.AddView(state.tvListenPercent);
                linearLayout9.AddView(state.im_RecPercent, new global::Android.Widget.LinearLayout.LayoutParams((int)(40 * parent.view.lu), (int)(40 * parent.view.lu)));
                linearLayout9.AddView(state.tvRecordPercent);
                linearLayout10.AddView(im3, new global::Android.Widget.LinearLayout.LayoutParams((int)(40 * parent.view.lu), (int)(40 * parent.view.lu)));
                linearLayout10.AddView(state.tvTaskPercent);
                linearLayout11.AddView(im4rr, new global::Android.Widget.LinearLayout.LayoutParams((int)(40 * parent.view.lu), (int)(40 * parent.view.lu)));
                linearLayout11.AddView(state.tvQuestionsPercent);

                // A white divider exactly 2 px high, not scaled by lu, separates the percentage
                // row from the time tabs.
                var linearLayout12 = new global::Android.Widget.LinearLayout(parent.view.Context);
                linearLayout12.SetBackgroundColor(global::Android.Graphics.Color.White);
                parent.view.llProgress.AddView(linearLayout12, new global::Android.Widget.LinearLayout.LayoutParams(-1, 2) { Height = 2, Gravity = global::Android.Views.GravityFlags.CenterVertical, BottomMargin = (int)(15 * parent.view.lu) });
                // The tab captions are the report model's week and month texts, in that order, so
                // the buttons at index 0 and 1 of btnsTime mean week and month.
                var st = new System.Collections.Generic.List<string>();
                st.Add(parent.view._reportViewModel?.StrBtnWeek);
                st.Add(parent.view._reportViewModel?.StrBtnMonth);
                state.btnsTime = new System.Collections.Generic.List<global::Android.Views.View>();
                // CreateHorizontalTabControl fills btnsTime through ref; both entries are indexed
                // when handlers are attached, so it must produce at least two buttons.
                var vvv = parent.view.CreateHorizontalTabControl(st, global::Android.Graphics.Color.ParseColor("#007aff"), global::Android.Graphics.Color.White, (int)(parent.view.lu * 35f), (int)(parent.view.lu * 30f), 0, ref state.btnsTime, false);

                parent.view.llProgress.AddView(vvv, new global::Android.Widget.LinearLayout.LayoutParams(-1, -2) { BottomMargin = (int)(15 * parent.view.lu) });

                // llTimes gives six icons zero width and weight 1 each, so each gets a sixth of
                // the width; calendar, time, clock, reading, listening, speaking line up with the
                // six values in the row below.
                var llTimes = new global::Android.Widget.LinearLayout(parent.view.Context);
                llTimes.SetGravity(global::Android.Views.GravityFlags.Center);

                var imm1 = new global::Android.Widget.ImageView(parent.view.Context);
                var imm2 = new global::Android.Widget.ImageView(parent.view.Context);
                var imm3 = new global::Android.Widget.ImageView(parent.view.Context);

                // Only the three activity icons are kept on the state, since they are the ones
                // handed to the image-state setters below.
                state.im4 = new global::Android.Widget.ImageView(parent.view.Context);
                state.im5 = new global::Android.Widget.ImageView(parent.view.Context);
                state.im6 = new global::Android.Widget.ImageView(parent.view.Context);

                imm1.SetScaleType(global::Android.Widget.ImageView.ScaleType.CenterInside);
                imm2.SetScaleType(global::Android.Widget.ImageView.ScaleType.CenterInside);
                imm3.SetScaleType(global::Android.Widget.ImageView.ScaleType.CenterInside);
                state.im4.SetScaleType(global::Android.Widget.ImageView.ScaleType.CenterInside);
                state.im5.SetScaleType(global::Android.Widget.ImageView.ScaleType.CenterInside);
                state.im6.SetScaleType(global::Android.Widget.ImageView.ScaleType.CenterInside);
                imm1.SetImageResource(global::belveDex.Android.Resource.Mipmap.CalendarIcon_png);
                imm2.SetImageResource(global::belveDex.Android.Resource.Mipmap.TimeIcon_png);
                imm3.SetImageResource(global::belveDex.Android.Resource.Mipmap.ClockIcon_png);
                state.im4.SetImageResource(global::belveDex.Android.Resource.Mipmap.reading);
                state.im5.SetImageResource(global::belveDex.Android.Resource.Mipmap.listening);
                state.im6.SetImageResource(global::belveDex.Android.Resource.Mipmap.speaking);

                llTimes.AddView(imm1, new global::Android.Widget.LinearLayout.LayoutParams(-1, -2, global::Android.Views.GravityFlags.Center)
                {
                    Width = 0,
                    Weight = 1,
                });
                llTimes.AddView(imm2, new global::Android.Widget.LinearLayout.LayoutParams(-1, -2, global::Android.Views.GravityFlags.Center)
                {
                    Width = 0,
                    Weight = 1,
                });

                llTimes.AddView(imm3, new global::Android.Widget.LinearLayout.LayoutParams(-1, -2, global::Android.Views.GravityFlags.Center)
                {
                    Width = 0,
                    Weight = 1,
                });

                llTimes.AddView(state.im4, new global::Android.Widget.LinearLayout.LayoutParams(-1, -2, global::Android.Views.GravityFlags.Center)
                {
                    Width = 0,
                    Weight = 1,
                });
                llTimes.AddView(state.im5, new global::Android.Widget.LinearLayout.LayoutParams(-1, -2, global::Android.Views.GravityFlags.Center)
                {
                    Width = 0,
                    Weight = 1,
                });
                llTimes.AddView(state.im6, new global::Android.Widget.LinearLayout.LayoutParams(-1, -2, global::Android.Views.GravityFlags.Center)
                {
                    Width = 0,
                    Weight = 1,
                });

                parent.view.llProgress.AddView(llTimes, new global::Android.Widget.LinearLayout.LayoutParams(-1, (int)(40 * parent.view.lu)) { Height = (int)(40 * parent.view.lu), BottomMargin = (int)(15 * parent.view.lu) });

                var linearLayout17 = new global::Android.Widget.LinearLayout(parent.view.Context);
                linearLayout17.SetGravity(global::Android.Views.GravityFlags.Center);

                // tvVal1 to tvVal6 hold days active, minutes active, all tasks, reading days,
                // listening days and recording days, each under the icon in the same column.
                state.tvVal1 = new global::Android.Widget.TextView(parent.view.Context);
                state.tvVal2 = new global::Android.Widget.TextView(parent.view.Context);
                state.tvVal3 = new global::Android.Widget.TextView(parent.view.Context);
                state.tvVal4 = new global::Android.Widget.TextView(parent.view.Context);
                state.tvVal5 = new global::Android.Widget.TextView(parent.view.Context);
                state.tvVal6 = new global::Android.Widget.TextView(parent.view.Context);

                state.tvVal1.Gravity = global::Android.Views.GravityFlags.Center;
                state.tvVal1.Typeface = global::Android.Graphics.Typeface.CreateFromAsset(parent.view.Activity.Assets, ViewModel.Settings.InstructionsFont);
                state.tvVal1.Text = state.daysActive.ToString();
                state.tvVal1.SetTextColor(global::Android.Graphics.Color.White);
                state.tvVal1.SetTextSize(global::Android.Util.ComplexUnitType.Px, (float)(System.Math.Min(parent.view.Context.Resources.DisplayMetrics.HeightPixels, parent.view.Context.Resources.DisplayMetrics.WidthPixels) / 22));
                state.tvVal2.Gravity = global::Android.Views.GravityFlags.Center;
                state.tvVal2.Typeface = global::Android.Graphics.Typeface.CreateFromAsset(parent.view.Activity.Assets, ViewModel.Settings.InstructionsFont);
                state.tvVal2.Text = state.minutesActive.ToString();
                state.tvVal2.SetTextColor(global::Android.Graphics.Color.White);
                state.tvVal2.SetTextSize(global::Android.Util.ComplexUnitType.Px, (float)(System.Math.Min(parent.view.Context.Resources.DisplayMetrics.HeightPixels, parent.view.Context.Resources.DisplayMetrics.WidthPixels) / 22));
                state.tvVal3.Gravity = global::Android.Views.GravityFlags.Center;
                state.tvVal3.Typeface = global::Android.Graphics.Typeface.CreateFromAsset(parent.view.Activity.Assets, ViewModel.Settings.InstructionsFont);
                state.tvVal3.Text = state.allTasks.ToString();
                state.tvVal3.SetTextColor(global::Android.Graphics.Color.White);
                state.tvVal3.SetTextSize(global::Android.Util.ComplexUnitType.Px, (float)(System.Math.Min(parent.view.Context.Resources.DisplayMetrics.HeightPixels, parent.view.Context.Resources.DisplayMetrics.WidthPixels) / 22));
                state.tvVal4.Gravity = global::Android.Views.GravityFlags.Center;
                state.tvVal4.Typeface = global::Android.Graphics.Typeface.CreateFromAsset(parent.view.Activity.Assets, ViewModel.Settings.InstructionsFont);
                state.tvVal4.Text = state.readDays.ToString();
                state.tvVal4.SetTextColor(global::Android.Graphics.Color.White);
                state.tvVal4.SetTextSize(global::Android.Util.ComplexUnitType.Px, (float)(System.Math.Min(parent.view.Context.Resources.DisplayMetrics.HeightPixels, parent.view.Context.Resources.DisplayMetrics.WidthPixels) / 22));
                state.tvVal5.Gravity = global::Android.Views.GravityFlags.Center;
                state.tvVal5.Typeface = global::Android.Graphics.Typeface.CreateFromAsset(parent.view.Activity.Assets, ViewModel.Settings.InstructionsFont);
                state.tvVal5.Text = state.listenDays.ToString();
                state.tvVal5.SetTextColor(global::Android.Graphics.Color.White);
                state.tvVal5.SetTextSize(global::Android.Util.ComplexUnitType.Px, (float)(System.Math.Min(parent.view.Context.Resources.DisplayMetrics.HeightPixels, parent.view.Context.Resources.DisplayMetrics.WidthPixels) / 22));
                state.tvVal6.Gravity = global::Android.Views.GravityFlags.Center;
                state.tvVal6.Typeface = global::Android.Graphics.Typeface.CreateFromAsset(parent.view.Activity.Assets, ViewModel.Settings.InstructionsFont);
                state.tvVal6.Text = state.recordDays.ToString();
                state.tvVal6.SetTextColor(global::Android.Graphics.Color.White);
                state.tvVal6.SetTextSize(global::Android.Util.ComplexUnitType.Px, (float)(System.Math.Min(parent.view.Context.Resources.DisplayMetrics.HeightPixels, parent.view.Context.Resources.DisplayMetrics.WidthPixels) / 22));

                // Each setter gets an activity icon with its value view and always English,
                // whatever language is selected.
                parent.view.SetReadingImageState(state.im4, state.tvVal4, global::Common.Enums.Language.English);
                parent.view.SetListenongImageState(state.im5, state.tvVal5, global::Common.Enums.Language.English);
                parent.view.SetRecordingImageState(state.im6, state.tvVal6, global::Common.Enums.Language.English);

                // The value row uses the same zero-width, weight-1 split as llTimes so every
                // number sits centred under its icon.
                linearLayout17.AddView(state.tvVal1, new global::Android.Widget.LinearLayout.LayoutParams(-1, -2, global::Android.Views.GravityFlags.Center)
                {
                    Width = 0,
                    Weight = 1,
                });
                linearLayout17.AddView(state.tvVal2, new global::Android.Widget.LinearLayout.LayoutParams(-1, -2, global::Android.Views.GravityFlags.Center)
                {
                    Width = 0,
                    Weight = 1,
                });
                linearLayout17.AddView(state.tvVal3, new global::Android.Widget.LinearLayout.LayoutParams(-1, -2, global::Android.Views.GravityFlags.Center)
                {
                    Width = 0,
                    Weight = 1,
                });
                linearLayout17.AddView(state.tvVal4, new global::Android.Widget.LinearLayout.LayoutParams(-1, -2, global::Android.Views.GravityFlags.Center)
                {
                    Width = 0,
                    Weight = 1,
                });
                linearLayout17.AddView(state.tvVal5, new global::Android.Widget.LinearLayout.LayoutParams(-1, -2, global::Android.Views.GravityFlags.Center)
                {
                    Width = 0,
                    Weight = 1,
                });
                linearLayout17.AddView(state.tvVal6, new global::Android.Widget.LinearLayout.LayoutParams(-1, -2, global::Android.Views.GravityFlags.Center)
                {
                    Width = 0,
                    Weight = 1,
                });

                // The value row is the last row appended, fixed at 40 times lu high with no bottom
                // margin.
                parent.view.llProgress.AddView(linearLayout17, new global::Android.Widget.LinearLayout.LayoutParams(-1, (int)(40 * parent.view.lu)) { Height = (int)(40 * parent.view.lu) });
                // These counters go back to zero only after their texts were formatted, so the
                // labels already created keep the numbers from GetData.
                state.nPercentRead = 0;
                state.nPercentListened = 0;
                state.nPercentRecorded = 0;
                state.nPercentAnswered = 0;
                state.nPercentTaskCompleted = 0;

                // Every handler is a method of this build's state, so clicks update the views
                // stored on it. Each call adds handlers again to the shared btnsLng buttons and
                // llIL, which outlive any single build.
                state.imvL.Click += state.OnPreviousLevelClick;
                state.imvR.Click += state.OnNextLevelClick;
                parent.view.btnsLng[0].Click += state.OnFirstLanguageClick;
                parent.view.btnsLng[1].Click += state.OnSecondLanguageClick;
                parent.view.btnsLng[2].Click += state.OnThirdLanguageClick;
                parent.view.btnsLng[3].Click += state.OnFourthLanguageClick;
                state.btnsTime[0].Click += state.OnWeekClick;
                state.btnsTime[1].Click += state.OnMonthClick;
                parent.view.llIL.Click += state.OnExtraLanguageClick;

                // The click on the current language comes only after all handlers are attached, so
                // that language's handler runs once right after building; when _curLng matches
                // none of the four languages no button is clicked.
                if (parent.view._curLng == (int)global::Common.Enums.Language.English)
                    parent.view.btnsLng[0].CallOnClick();
                else if (parent.view._curLng == (int)global::Common.Enums.Language.IsiZulu)
                    parent.view.btnsLng[1].CallOnClick();
                else if (parent.view._curLng == (int)global::Common.Enums.Language.SeSotho)
                    parent.view.btnsLng[2].CallOnClick();
                else if (parent.view._curLng == (int)global::Common.Enums.Language.AfrikaansFirstLanguage)
                    parent.view.btnsLng[3].CallOnClick();
            }
        }
    }
}
