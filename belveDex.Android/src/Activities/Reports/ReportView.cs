/*
 * Builds a progress report screen for one user in code and keeps it in step with a
 * ReportViewModel. OnCreate creates the view model, lays out a header, two percentage rings, three
 * activity tiles for the chosen period, week and month buttons, and level and date labels, then
 * adds the whole tree to the base view's Layout. The period buttons and the language strip change
 * state on the view model and call SetData. SetData refreshes the model, reads the period's counts
 * through GetData, and rewrites the texts, button styles and ring drawables held in fields. Every
 * view the handlers touch is created in OnCreate, so event registration and SetData rely on
 * OnCreate having run first.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using ViewModel;
using Java.Util;
using Android.Graphics.Drawables;
using Common;
using belveDex.Android.Activities.Books;
using belveDex.Android.Activities.Books.Controls;
using belveDex.Android.Activities.SignIn;

namespace belveDex.Android.Activities.Reports
{
    using Android = global::Android;

    /// <summary>
    /// Screen built entirely in code; only the views kept in fields can be changed after OnCreate,
    /// while labels created as locals there keep the text they were first given.
    /// </summary>
    class ReportView : BaseView
    {
        /// <summary>
        /// Created in OnCreate and read by SetData, GetData and the click handlers; every number
        /// and string shown on screen comes from it.
        /// </summary>
        private ReportViewModel _reportViewModel;

        private ImageView _btnBack;
        /// <summary>
        /// The two period buttons are styled as a pair: the button for the current period gets the
        /// filled _gdActive background with themed text, and the other gets the outline _gd with
        /// white text.
        /// </summary>
        private Button _btn7;
        private Button _btn28;

        /// <summary>
        /// Tile texts that SetData rewrites when the period or language changes; each combines a
        /// count from GetData with strings from the view model.
        /// </summary>
        private TextView _twdaysPIV;
        private TextView _twminutesPIV;
        private TextView _twallTasksPIV;

        /// <summary>
        /// Percentage labels drawn inside the two rings, for tasks completed and questions answered
        /// correctly.
        /// </summary>
        private TextView _tw1;
        private TextView _tw2;

        /// <summary>
        /// The Active layout carries the partial ring drawable and the text; the Inactive layout
        /// wraps it and carries a full white disc, so the ring is drawn over a white circle.
        /// </summary>
        private LinearLayout _lProgrActive;
        private LinearLayout _lProgrInactive;

        private LinearLayout _lProgrActive1;
        private LinearLayout _lProgrInactive1;

        private LanguageStrip _ls;

        /// <summary>
        /// Created once in OnCreate and reused by SetData, so switching periods only swaps which
        /// instance each button holds.
        /// </summary>
        private GradientDrawable _gd;
        private GradientDrawable _gdActive;

        /// <summary>
        /// Hold the counts for the current period; they are fields so GetData can fill them by ref
        /// from both OnCreate and SetData.
        /// </summary>
        private int _daysActive;
        private int _minutesActive;
        private int _allTasks;

        public override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            // The base class is initialised before any view is built, since the code below uses
            // Context, Activity and Layout from it.
            base.OnCreate(savedInstanceState);

            ReportView v = this;
            double viewModelLu = 1;
            double su = 1;

            // Reachability object taken from the main activity's static instance and handed to the
            // view model.
            belveDex.Android.UIHelpers.Reachability internetLayer = MainActivity.Self.Reachability;

            // Reports on SelectedUserVM when one is set, otherwise on the global current user; the
            // two literal 1 values fill the constructor's first two parameters.
            _reportViewModel = new ReportViewModel(viewModelLu, su, internetLayer, SelectedUserVM == null ? ViewModel.BaseViewModel.CurrentUserViewModel : SelectedUserVM, null);
            // Progress is refreshed, the current global language is applied as an int id, and
            // progress is refreshed again, so the second load happens after the language has been
            // set.
            _reportViewModel.RefreshProgress(true);
            _reportViewModel.ChangeLanguage((int)BaseViewModel.CurrentLanguage, true);
            _reportViewModel.RefreshProgress(true);

            // The background is a diagonal gradient from the theme's top-left color to its
            // bottom-right color.
            int startColor = Android.Graphics.Color.ParseColor(BaseViewModel.GetColor(ThemesKeys.ReportingView_colorTopLeft, "V1")).ToArgb();
            int endColor = Android.Graphics.Color.ParseColor(BaseViewModel.GetColor(ThemesKeys.ReportingView_colorBottomRight, "V1")).ToArgb();
            GradientDrawable bg = new GradientDrawable(GradientDrawable.Orientation.TlBr, new int[] { startColor, endColor });

            RelativeLayout mainLayout = new RelativeLayout(this.Context)
            {
                Background = bg
            };

            // All sizes scale with the shorter screen side using integer division; for a 1080×1920
            // screen: buttonSize 108, circleSize 270, iconSize 43 and labelSize 27 pixels.
            int buttonSize = (int)(Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 10);
            int circleSize = (int)(Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 4);
            int iconSize = (int)(Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 25);
            int labelSize = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 40;

            _btnBack = new ImageView(this.Context);
            _btnBack.SetScaleType(ImageView.ScaleType.CenterInside);
            _btnBack.SetPadding((int)(2 * lu), (int)(2 * lu), (int)(2 * lu), (int)(2 * lu));
            string resIcon = ViewModel.BaseViewModel.GetIcon(ThemesKeys.BookView_arrowBack, "V1");
            // GetIdentifier looks the drawable up by name at run time and returns 0 when no
            // drawable has that name.
            int resIdIcon = Context.Resources.GetIdentifier(resIcon, "drawable", Context.PackageName);
            _btnBack.SetImageResource(resIdIcon);

            // The back button is a square buttonSize on each side, pinned to the start edge of the
            // screen.
            RelativeLayout.LayoutParams btnBackLayout = new RelativeLayout.LayoutParams(belveDex.Android.UIHelpers.LP.WW) { Width = buttonSize, Height = buttonSize };
            btnBackLayout.AddRule(LayoutRules.AlignParentStart);
            mainLayout.AddView(_btnBack, btnBackLayout);

            // Built from the view model's available languages with the current selection marked,
            // then pinned to the top-right corner.
            _ls = new LanguageStrip(Context, _reportViewModel.AvailableLanguages, _reportViewModel.SelectedLanguageID, null);

            RelativeLayout.LayoutParams isLayout = new RelativeLayout.LayoutParams(belveDex.Android.UIHelpers.LP.WW);
            isLayout.AddRule(LayoutRules.AlignParentTop);
            isLayout.AddRule(LayoutRules.AlignParentRight);
            isLayout.TopMargin = (int)(5 * lu);
            isLayout.RightMargin = (int)(5 * lu);
            mainLayout.AddView(_ls, isLayout);
            // Invisible rather than Gone, so the strip still takes up its space in the layout
            // while not being shown.
            _ls.Visibility = ViewStates.Invisible;

            // Attached directly here rather than in RegisterEvents, so it stays attached for the
            // life of the view; a selection applies the new language and redraws the screen
            // through SetData.
            _ls.ItemSelected += (s, e) =>
            {
                int languageChangeId = _ls.GetSelectedLanguageId();
                _reportViewModel.ChangeLanguage(languageChangeId, true);
                this.SetData();
            };

            // Header cell for the report's user, configured as a single control with white text on
            // a transparent background; Initialize is called only after all its properties are
            // set.
            UserCell userCell = new UserCell(Context, _reportViewModel.UserViewModel.User);
            userCell.CellHeight = (int)(buttonSize / lu.Density) * 2;
            userCell.BGColor = Android.Graphics.Color.Transparent;
            userCell.ForBookList = true;
            userCell.TxtColor = Android.Graphics.Color.White;
            userCell.ShowArrow = false;
            userCell.SingleControl = true;
            userCell.Initialize();
            userCell.SetGravity(GravityFlags.CenterVertical);

            // A left margin of 1.8 × buttonSize (194 px when buttonSize is 108) places the cell to
            // the right of the back button, which is only 108 px wide.
            RelativeLayout.LayoutParams layoutUC = new(belveDex.Android.UIHelpers.LP.WW) { TopMargin = (int)(2 * lu), LeftMargin = (int)(buttonSize * 1.8f) };
            layoutUC.AddRule(LayoutRules.AlignParentStart);
            mainLayout.AddView(userCell, layoutUC);

            LinearLayout lRapports2 = new LinearLayout(Context) { Orientation = Orientation.Vertical, };

            // The content area starts below the header: for buttonSize 108 its top margin is 2·lu
            // + 270 px, and its left margin is 162 px.
            RelativeLayout.LayoutParams rapports2Layout = new(belveDex.Android.UIHelpers.LP.MM) { TopMargin = (int)(2 * lu) + (int)(buttonSize * 2.5f), LeftMargin = (int)(buttonSize * 1.5f), RightMargin = buttonSize };
            rapports2Layout.AddRule(LayoutRules.AlignParentTop);

            mainLayout.AddView(lRapports2, rapports2Layout);

            // Two rows of equal weight. The top row holds lCol1 (level and date) and lrow1 (the
            // two rings); the bottom row holds lCol2 (the period buttons) and lrow2 (the three
            // tiles). Each row is split by weights 2 and 1.
            LinearLayout lRaportsInner = new LinearLayout(Context) { Orientation = Orientation.Horizontal, };
            LinearLayout lRapports3 = new LinearLayout(Context) { Orientation = Orientation.Horizontal, };
            lRapports2.AddView(lRaportsInner, new LinearLayout.LayoutParams(belveDex.Android.UIHelpers.LP.MM) { Weight = 1 });
            lRapports2.AddView(lRapports3, new LinearLayout.LayoutParams(belveDex.Android.UIHelpers.LP.MM) { Weight = 1 });
            LinearLayout lCol1 = new LinearLayout(Context) { Orientation = Orientation.Vertical, };
            lRaportsInner.AddView(lCol1, new LinearLayout.LayoutParams(belveDex.Android.UIHelpers.LP.MM) { Weight = 2 });
            LinearLayout lrow1 = new LinearLayout(Context) { Orientation = Orientation.Horizontal, };
            lRaportsInner.AddView(lrow1, new LinearLayout.LayoutParams(belveDex.Android.UIHelpers.LP.MM) { Weight = 1 });
            LinearLayout lCol2 = new LinearLayout(Context) { Orientation = Orientation.Vertical, };
            lCol2.SetGravity(GravityFlags.Center);
            lRapports3.AddView(lCol2, new LinearLayout.LayoutParams(belveDex.Android.UIHelpers.LP.MM) { Weight = 2 });
            LinearLayout lrow2 = new LinearLayout(Context) { Orientation = Orientation.Horizontal, };
            lRapports3.AddView(lrow2, new LinearLayout.LayoutParams(belveDex.Android.UIHelpers.LP.MM) { Weight = 1 });
            LinearLayout lrow1col1 = new LinearLayout(Context) { Orientation = Orientation.Vertical, };
            LinearLayout lrow2col1 = new LinearLayout(Context) { Orientation = Orientation.Vertical };
            // The two ring columns share lrow1 equally.
            lrow1.AddView(lrow1col1, new LinearLayout.LayoutParams(belveDex.Android.UIHelpers.LP.WW) { Weight = 1, Gravity = GravityFlags.Center, });
            lrow1.AddView(lrow2col1, new LinearLayout.LayoutParams(belveDex.Android.UIHelpers.LP.WW) { Weight = 1, Gravity = GravityFlags.Center, });

            // Any exception from the property leaves percent at 0, so the ring shows 0% instead of
            // ending OnCreate.
            int percent = 0;

            try { percent = _reportViewModel.PercentTasksCompleted; } catch { }

            _lProgrActive = new LinearLayout(Context);
            _lProgrActive.SetGravity(GravityFlags.Center);
            _tw1 = new TextView(Context);
            _tw1.Typeface = Android.Graphics.Typeface.CreateFromAsset(((Context)Activity).Assets, Settings.InstructionsFont);
            _tw1.Text = percent.ToString() + "%";
            _tw1.SetTextColor(Android.Graphics.Color.ParseColor(BaseViewModel.GetColor(ThemesKeys.ReportingView_colorTextInner, "V1")));
            _tw1.SetTextSize(ComplexUnitType.Px, (int)(buttonSize / 1.5f));
            _tw1.Gravity = GravityFlags.Center;
            // The text fills a circleSize square, so the centred percentage sits in the middle of
            // the ring.
            _lProgrActive.AddView(_tw1, new LinearLayout.LayoutParams(circleSize, circleSize) { Width = circleSize, Height = circleSize, Gravity = GravityFlags.Center, });

            _lProgrInactive = new LinearLayout(Context);
            _lProgrInactive.SetGravity(GravityFlags.Center);

            // Both layouts are circleSize with zero margins, so the ring and the white disc behind
            // it line up exactly.
            _lProgrInactive.AddView(_lProgrActive, new LinearLayout.LayoutParams(circleSize, circleSize) { Gravity = GravityFlags.Center, LeftMargin = (int)(0 * lu), RightMargin = (int)(0 * lu), TopMargin = (int)(0 * lu), BottomMargin = (int)(0 * lu) });

            var borderDrawable = new GradientDrawable();
            borderDrawable.SetColor(Android.Graphics.Color.ParseColor(BaseViewModel.GetColor(ThemesKeys.ReportingView_colorTextInner, "V1")));
            // With useLevel on, a Ring shape draws only the part of the circle given by its level.
            borderDrawable.SetShape(ShapeType.Ring);

            borderDrawable.SetUseLevel(true);
            // Drawable levels run from 0 to 10000, so the percentage is multiplied by 100; for
            // example, 45% becomes level 4500 and the ring covers 45% of a full turn.
            borderDrawable.SetLevel(percent * 100);
            borderDrawable.SetGradientType(GradientType.SweepGradient);

            _lProgrActive.Background = borderDrawable;
            var colorDrawable = new GradientDrawable();
            colorDrawable.SetColor(Android.Graphics.Color.White);
            colorDrawable.SetShape(ShapeType.Oval);

            colorDrawable.SetUseLevel(true);
            // Level 10000 is the maximum, so this disc is always drawn whole; only the ring above
            // it shows progress.
            colorDrawable.SetLevel(10000);
            colorDrawable.SetGradientType(GradientType.SweepGradient);

            _lProgrInactive.Background = colorDrawable;
            lrow1col1.AddView(_lProgrInactive, new LinearLayout.LayoutParams(belveDex.Android.UIHelpers.LP.WW) { Gravity = GravityFlags.Center, });

            TextView progressText1 = new TextView(Context);
            progressText1.Text = _reportViewModel.StrLevelTasks;
            progressText1.SetTextColor(Android.Graphics.Color.White);
            progressText1.SetTextSize(ComplexUnitType.Px, labelSize);
            progressText1.Typeface = Android.Graphics.Typeface.CreateFromAsset(((Context)Activity).Assets, Settings.InstructionsFont);
            progressText1.Gravity = GravityFlags.Center;
            lrow1col1.AddView(progressText1, new LinearLayout.LayoutParams(belveDex.Android.UIHelpers.LP.WW) { Gravity = GravityFlags.Center, TopMargin = (int)(10 * lu) });
            // Falls back to 0 when UserProgress is null or reading it throws; the second ring is
            // then built the same way as the first.
            int questionsCorrectlyCompleted = 0;
            try { questionsCorrectlyCompleted = _reportViewModel.UserProgress != null ? _reportViewModel.UserProgress.PercentQuestionsCorrectlyAnswered : 0; } catch { }

            _lProgrActive1 = new LinearLayout(Context);
            _lProgrActive1.SetGravity(GravityFlags.Center);
            _tw2 = new TextView(Context);
            _tw2.Typeface = Android.Graphics.Typeface.CreateFromAsset(((Context)Activity).Assets, Settings.InstructionsFont);
            _tw2.Text = questionsCorrectlyCompleted.ToString() + "%";
            _tw2.SetTextColor(Android.Graphics.Color.ParseColor(BaseViewModel.GetColor(ThemesKeys.ReportingView_colorTextInner, "V1")));
            _tw2.SetTextSize(ComplexUnitType.Px, (int)(buttonSize / 1.5f));
            _tw2.Gravity = GravityFlags.Center;
            _lProgrActive1.AddView(_tw2, new LinearLayout.LayoutParams(circleSize, circleSize) { Width = circleSize, Height = circleSize, Gravity = GravityFlags.Center, });

            _lProgrInactive1 = new LinearLayout(Context);
            _lProgrInactive1.SetGravity(GravityFlags.Center);

            _lProgrInactive1.AddView(_lProgrActive1, new LinearLayout.LayoutParams(circleSize, circleSize) { Gravity = GravityFlags.Center, LeftMargin = (int)(0 * lu), RightMargin = (int)(0 * lu), TopMargin = (int)(0 * lu), BottomMargin = (int)(0 * lu) });

            borderDrawable = new GradientDrawable();
            borderDrawable.SetColor(Android.Graphics.Color.ParseColor(BaseViewModel.GetColor(ThemesKeys.ReportingView_colorTextInner, "V1")));
            borderDrawable.SetShape(ShapeType.Ring);

            borderDrawable.SetUseLevel(true);
            // Same scaling as the first ring: 80% correct gives level 8000.
            borderDrawable.SetLevel(questionsCorrectlyCompleted * 100);
            borderDrawable.SetGradientType(GradientType.SweepGradient);

            _lProgrActive1.Background = borderDrawable;
            colorDrawable = new GradientDrawable();
            colorDrawable.SetColor(Android.Graphics.Color.White);
            colorDrawable.SetShape(ShapeType.Oval);

            colorDrawable.SetUseLevel(true);
            colorDrawable.SetLevel(10000);
            colorDrawable.SetGradientType(GradientType.SweepGradient);

            _lProgrInactive1.Background = colorDrawable;
            lrow2col1.AddView(_lProgrInactive1, new LinearLayout.LayoutParams(belveDex.Android.UIHelpers.LP.WW) { Gravity = GravityFlags.Center, });

            TextView progressText2 = new TextView(Context);
            progressText2.Text = _reportViewModel.StrQuestionsProgress;
            progressText2.SetTextColor(Android.Graphics.Color.White);
            progressText2.SetTextSize(ComplexUnitType.Px, (int)labelSize);
            progressText2.Typeface = Android.Graphics.Typeface.CreateFromAsset(((Context)Activity).Assets, Settings.InstructionsFont);
            progressText2.Gravity = GravityFlags.Center;
            lrow2col1.AddView(progressText2, new LinearLayout.LayoutParams(belveDex.Android.UIHelpers.LP.WW) { TopMargin = (int)(10 * lu), Gravity = GravityFlags.Center });

            LinearLayout row1Col1 = new LinearLayout(Context) { Orientation = Orientation.Vertical, };
            LinearLayout row2Col1 = new LinearLayout(Context) { Orientation = Orientation.Vertical, };
            LinearLayout row3Col1 = new LinearLayout(Context) { Orientation = Orientation.Vertical, };

            // The order of AddView sets the tile order from start to end: the calendar tile with
            // days active, then the check icon with minutes, then the clock icon with the task
            // count.
            lrow2.AddView(row1Col1, new LinearLayout.LayoutParams(belveDex.Android.UIHelpers.LP.WW) { Weight = 1, Gravity = GravityFlags.Center });
            lrow2.AddView(row3Col1, new LinearLayout.LayoutParams(belveDex.Android.UIHelpers.LP.WW) { Weight = 1, Gravity = GravityFlags.Center });
            lrow2.AddView(row2Col1, new LinearLayout.LayoutParams(belveDex.Android.UIHelpers.LP.WW) { Weight = 1, Gravity = GravityFlags.Center });

            // One white oval instance serves as the background for all three icons.
            GradientDrawable gd = new GradientDrawable();
            gd.SetColor(Android.Graphics.Color.White);
            gd.SetShape(ShapeType.Oval);

            ImageView imageCalendar = new ImageView(Context);
            imageCalendar.SetPadding(iconSize, iconSize, iconSize, iconSize);
            string resIcon1 = ViewModel.BaseViewModel.GetIcon(ThemesKeys.ReportingView_Calendar, "V1");
            // Android drawable resource names are lowercase, so the themed icon name is lowercased
            // before the lookup.
            int resIdIcon1 = Context.Resources.GetIdentifier(resIcon1.ToLower(), "drawable", Context.PackageName);
            imageCalendar.SetImageResource(resIdIcon1);
            imageCalendar.Background = gd;

            ImageView imageClock = new ImageView(Context);
            imageClock.SetPadding(iconSize, iconSize, iconSize, iconSize);
            resIcon = ViewModel.BaseViewModel.GetIcon(ThemesKeys.ReportingView_Clock, "V1");
            resIdIcon = Context.Resources.GetIdentifier(resIcon.ToLower(), "drawable", Context.PackageName);
            imageClock.SetImageResource(resIdIcon);
            imageClock.Background = gd;

            ImageView imageCheck = new ImageView(Context);
            imageCheck.SetPadding(iconSize, iconSize, iconSize, iconSize);
            var resIcon2 = ViewModel.BaseViewModel.GetIcon(ThemesKeys.ReportingView_Check, "V1");
            var resIdIcon2 = Context.Resources.GetIdentifier(resIcon2.ToLower(), "drawable", Context.PackageName);
            imageCheck.SetImageResource(resIdIcon2);
            imageCheck.Background = gd;

            row1Col1.AddView(imageCalendar, new LinearLayout.LayoutParams(belveDex.Android.UIHelpers.LP.WW) { Weight = 1, Gravity = GravityFlags.Center });
            row3Col1.AddView(imageCheck, new LinearLayout.LayoutParams(belveDex.Android.UIHelpers.LP.WW) { Weight = 1, Gravity = GravityFlags.Center });
            row2Col1.AddView(imageClock, new LinearLayout.LayoutParams(belveDex.Android.UIHelpers.LP.WW) { Weight = 1, Gravity = GravityFlags.Center });

            // Zeroed before GetData fills them for the current ReportPeriod.
            _daysActive = 0;
            _minutesActive = 0;
            _allTasks = 0;

            this.GetData(ref _daysActive, ref _minutesActive, ref _allTasks);

            _twdaysPIV = new TextView(Context);
            // The day count sits between two view model strings, with a line break before the
            // second; for 3 days the text reads StrDaysActive1, " 3", a line break, then
            // StrDaysActive2.
            _twdaysPIV.Text = _reportViewModel.StrDaysActive1 + " " + _daysActive.ToString() + " \r\n" + _reportViewModel.StrDaysActive2;
            _twdaysPIV.SetTextColor(Android.Graphics.Color.White);
            _twdaysPIV.SetTextSize(ComplexUnitType.Px, (int)labelSize);
            _twdaysPIV.Typeface = Android.Graphics.Typeface.CreateFromAsset(((Context)Activity).Assets, Settings.InstructionsFont);
            _twdaysPIV.Gravity = GravityFlags.Center;
            row1Col1.AddView(_twdaysPIV, new LinearLayout.LayoutParams(belveDex.Android.UIHelpers.LP.WW) { Gravity = GravityFlags.Center, TopMargin = (int)(10 * lu) });

            _twminutesPIV = new TextView(Context);

            // Number on the first line and its label on the second; the task tile below uses the
            // same format.
            _twminutesPIV.Text = _minutesActive.ToString() + " \r\n" + _reportViewModel.StrMinutesActive;
            _twminutesPIV.SetTextColor(Android.Graphics.Color.White);
            _twminutesPIV.SetTextSize(ComplexUnitType.Px, (int)(labelSize));
            _twminutesPIV.Typeface = Android.Graphics.Typeface.CreateFromAsset(((Context)Activity).Assets, Settings.InstructionsFont);
            _twminutesPIV.Gravity = GravityFlags.Center;
            row3Col1.AddView(_twminutesPIV, new LinearLayout.LayoutParams(belveDex.Android.UIHelpers.LP.WW) { Gravity = GravityFlags.Center, TopMargin = (int)(10 * lu) });

            _twallTasksPIV = new TextView(Context);
            _twallTasksPIV.Text = _allTasks.ToString() + " \r\n" + _reportViewModel.StrAllTasks;
            _twallTasksPIV.SetTextColor(Android.Graphics.Color.White);
            _twallTasksPIV.SetTextSize(ComplexUnitType.Px, (int)(labelSize));
            _twallTasksPIV.Typeface = Android.Graphics.Typeface.CreateFromAsset(((Context)Activity).Assets, Settings.InstructionsFont);
            _twallTasksPIV.Gravity = GravityFlags.Center;
            row2Col1.AddView(_twallTasksPIV, new LinearLayout.LayoutParams(belveDex.Android.UIHelpers.LP.WW) { Gravity = GravityFlags.Center, TopMargin = (int)(10 * lu) });

            // Inactive style: transparent fill with a white 2·lu outline and rounded corners.
            _gd = new GradientDrawable();
            _gd.SetColor(Android.Graphics.Color.ParseColor("#00000000"));
            _gd.SetCornerRadius(40 * lu);
            _gd.SetStroke((int)(2 * lu), Android.Graphics.Color.ParseColor("#FFFFFFFF"));

            // Active style: the same rounded outline, filled white.
            _gdActive = new GradientDrawable();
            _gdActive.SetColor(Android.Graphics.Color.White);
            _gdActive.SetCornerRadius(40 * lu);
            _gdActive.SetStroke((int)(2 * lu), Android.Graphics.Color.ParseColor("#FFFFFFFF"));

            _btn7 = new Button(Context);
            _btn7.Gravity = GravityFlags.Center;
            _btn7.SetAllCaps(false);
            _btn7.SetTextSize(ComplexUnitType.Px, (int)(buttonSize / 1.8f));
            // White text is used when the month period is selected, because _btn7 then has the
            // transparent background; otherwise it sits on the white fill and uses the theme
            // color.
            if (_reportViewModel.ReportPeriod == ReportViewModel.ReportPeriodEnum.OneMonth) _btn7.SetTextColor(Android.Graphics.Color.White);
            else
                _btn7.SetTextColor(Android.Graphics.Color.ParseColor(BaseViewModel.GetColor(ThemesKeys.ReportingView_colorTextInner, "V1")));

            _btn7.Typeface = Android.Graphics.Typeface.CreateFromAsset(((Context)Activity).Assets, Settings.InstructionsFont);
            _btn7.Text = _reportViewModel.StrBtnWeek;
            // Only OneWeek gives this button the filled style.
            _btn7.Background = (_reportViewModel.ReportPeriod == ReportViewModel.ReportPeriodEnum.OneWeek) ? _gdActive : _gd;

            _btn28 = new Button(Context);
            _btn28.Gravity = GravityFlags.Center;
            _btn28.SetAllCaps(false);
            _btn28.SetTextSize(ComplexUnitType.Px, (int)(buttonSize / 1.8f));

            // Mirror of _btn7: themed text on the filled background when the month period is
            // selected, white text otherwise.
            if (_reportViewModel.ReportPeriod == ReportViewModel.ReportPeriodEnum.OneMonth) _btn28.SetTextColor(Android.Graphics.Color.ParseColor(BaseViewModel.GetColor(ThemesKeys.ReportingView_colorTextInner, "V1")));
            else
                _btn28.SetTextColor(Android.Graphics.Color.White);

            _btn28.Typeface = Android.Graphics.Typeface.CreateFromAsset(((Context)Activity).Assets, Settings.InstructionsFont);
            _btn28.Text = _reportViewModel.StrBtnMonth;
            // Every period other than OneWeek gives this button the filled style.
            _btn28.Background = (_reportViewModel.ReportPeriod == ReportViewModel.ReportPeriodEnum.OneWeek) ? _gd : _gdActive;

            // The two buttons are stacked in lCol2 with 30·lu side margins and a 20·lu gap between
            // them.
            lCol2.AddView(_btn7, new LinearLayout.LayoutParams(belveDex.Android.UIHelpers.LP.MW) { Gravity = GravityFlags.Center, LeftMargin = (int)(30 * lu), RightMargin = (int)(30 * lu), });
            lCol2.AddView(_btn28, new LinearLayout.LayoutParams(belveDex.Android.UIHelpers.LP.MW) { Gravity = GravityFlags.Center, TopMargin = (int)(20 * lu), LeftMargin = (int)(30 * lu), RightMargin = (int)(30 * lu) });

            // Level and date labels are local variables, so later language changes through SetData
            // do not reach them.
            TextView text1 = new TextView(Context);
            text1.Text = _reportViewModel.StrLevel;
            text1.SetTextColor(Android.Graphics.Color.White);
            text1.SetTextSize(ComplexUnitType.Px, (int)(buttonSize / 1.5f));
            text1.Typeface = Android.Graphics.Typeface.CreateFromAsset(((Context)Activity).Assets, Settings.InstructionsFont);
            text1.Gravity = GravityFlags.Left;

            TextView text2 = new TextView(Context);
            text2.Text = _reportViewModel.StrDate;
            text2.SetTextColor(Android.Graphics.Color.White);
            text2.SetTextSize(ComplexUnitType.Px, (int)(buttonSize / 1.8f));
            text2.Typeface = Android.Graphics.Typeface.CreateFromAsset(((Context)Activity).Assets, Settings.InstructionsFont);
            text2.Gravity = GravityFlags.Left;

            lCol1.AddView(text1, new LinearLayout.LayoutParams(belveDex.Android.UIHelpers.LP.MW) { Gravity = GravityFlags.Left, LeftMargin = (int)(30 * lu) });
            lCol1.AddView(text2, new LinearLayout.LayoutParams(belveDex.Android.UIHelpers.LP.MW) { Gravity = GravityFlags.Left, TopMargin = (int)(30 * lu), LeftMargin = (int)(30 * lu) });

            // Nothing is visible until the finished tree is attached to the base view's Layout
            // with the MM parameters.
            this.Layout.AddView(mainLayout, UIHelpers.LP.MM);
        }

        /// <summary>
        /// Brings the on-screen values into line with the view model after a period or language
        /// change: it refreshes progress first so that GetData and the percentage properties read
        /// the new data.
        /// </summary>
        private void SetData()
        {
            this._reportViewModel.RefreshProgress(true);
            // Swaps the two shared drawables so exactly one button looks selected when the period
            // is OneWeek or OneMonth.
            this._btn7.Background = (this._reportViewModel.ReportPeriod == ReportViewModel.ReportPeriodEnum.OneWeek) ? _gdActive : _gd;
            this._btn28.Background = (this._reportViewModel.ReportPeriod == ReportViewModel.ReportPeriodEnum.OneWeek) ? _gd : _gdActive;

            // Overwrites the count fields for the new period; GetData resets them to 0 first, so a
            // failed read shows zeros rather than the previous period's numbers.
            this.GetData(ref _daysActive, ref _minutesActive, ref _allTasks);
            this._twdaysPIV.Text = this._reportViewModel.StrDaysActive1 + " " + _daysActive.ToString() + " \r\n" + _reportViewModel.StrDaysActive2;
            this._twminutesPIV.Text = _minutesActive + " \r\n" + _reportViewModel.StrMinutesActive;
            this._twallTasksPIV.Text = _allTasks + " \r\n" + _reportViewModel.StrAllTasks;

            // Same colour rule as in OnCreate: in month mode _btn28 has the white fill and gets
            // the theme color, while _btn7 is the outline and gets white text.
            if (this._reportViewModel.ReportPeriod == ReportViewModel.ReportPeriodEnum.OneMonth)
            {
                this._btn28.SetTextColor(Android.Graphics.Color.ParseColor(BaseViewModel.GetColor(ThemesKeys.ReportingView_colorTextInner, "V1")));
                this._btn7.SetTextColor(Android.Graphics.Color.White);
            }
            else
            {
                this._btn28.SetTextColor(Android.Graphics.Color.White);
                this._btn7.SetTextColor(Android.Graphics.Color.ParseColor(BaseViewModel.GetColor(ThemesKeys.ReportingView_colorTextInner, "V1")));
            }

            // As in OnCreate, a throwing property leaves the value at 0.
            int percent = 0;
            try { percent = this._reportViewModel.PercentTasksCompleted; } catch { }
            this._tw1.Text = percent.ToString() + "%";

            // A new ring drawable replaces the old background instead of changing the level on the
            // existing one; the white disc behind it is left as it is.
            var borderDrawable = new GradientDrawable();
            borderDrawable.SetColor(Android.Graphics.Color.ParseColor(BaseViewModel.GetColor(ThemesKeys.ReportingView_colorTextInner, "V1")));
            borderDrawable.SetShape(ShapeType.Ring);

            borderDrawable.SetUseLevel(true);
            borderDrawable.SetLevel(percent * 100);
            borderDrawable.SetGradientType(GradientType.SweepGradient);

            this._lProgrActive.Background = borderDrawable;

            // Null UserProgress or an exception gives 0%, which draws an empty second ring.
            int completed = 0;
            try { completed = this._reportViewModel.UserProgress != null ? this._reportViewModel.UserProgress.PercentQuestionsCorrectlyAnswered : 0; } catch { }

            this._tw2.Text = completed.ToString() + "%";

            borderDrawable = new GradientDrawable();
            borderDrawable.SetColor(Android.Graphics.Color.ParseColor(BaseViewModel.GetColor(ThemesKeys.ReportingView_colorTextInner, "V1")));
            borderDrawable.SetShape(ShapeType.Ring);

            borderDrawable.SetUseLevel(true);
            borderDrawable.SetLevel(completed * 100);
            borderDrawable.SetGradientType(GradientType.SweepGradient);

            this._lProgrActive1.Background = borderDrawable;

        }

        /// <summary>
        /// Selecting the week period stores it on the view model, then SetData reloads and restyles
        /// the screen; the month handler below follows the same order with OneMonth.
        /// </summary>
        void ReportFor7Days_Click(object sender, EventArgs e)
        {
            this._reportViewModel.ReportPeriod = ReportViewModel.ReportPeriodEnum.OneWeek;
            this.SetData();
        }

        void RefortFor28Days_Click(object sender, EventArgs e)
        {
            this._reportViewModel.ReportPeriod = ReportViewModel.ReportPeriodEnum.OneMonth;
            this.SetData();
        }

        /// <summary>
        /// Passes the back action to the hosting activity.
        /// </summary>
        void BtnBack_Click(object sender, EventArgs e)
        {
            Activity.OnBackPressed();
        }

        /// <summary>
        /// Attaches the three button handlers; the buttons are created in OnCreate, so this must
        /// run after OnCreate.
        /// </summary>
        protected override void RegisterEvents()
        {
            _btnBack.Click += BtnBack_Click;
            _btn28.Click += RefortFor28Days_Click;
            _btn7.Click += ReportFor7Days_Click;
        }
        /// <summary>
        /// Removes exactly the handlers RegisterEvents attached, so repeated register and
        /// unregister cycles do not attach a handler twice.
        /// </summary>
        protected override void UnregisterEvents()
        {
            _btnBack.Click -= BtnBack_Click;
            _btn28.Click -= RefortFor28Days_Click;
            _btn7.Click -= ReportFor7Days_Click;
        }

        /// <summary>
        /// Picks the seven-day or twenty-eight-day figures from the view model's Progress according
        /// to ReportPeriod and returns them through the ref parameters.
        /// </summary>
        private void GetData(ref int daysActive, ref int minutesActive, ref int allTasks)
        {
            // Resetting first means a null Progress or an exception part-way through leaves every
            // unread value at 0.
            daysActive = 0;
            minutesActive = 0;
            allTasks = 0;

            // Any exception is swallowed here, so the caller always gets three numbers, which are
            // zeros for anything not read.
            try
            {
                // Only OneWeek selects the seven-day fields; every other period value falls
                // through to the twenty-eight-day fields.
                if (this._reportViewModel.ReportPeriod == ReportViewModel.ReportPeriodEnum.OneWeek)
                {
                    daysActive = this._reportViewModel.Progress != null ? this._reportViewModel.Progress.DaysLoggedInSevenDays : 0;
                    minutesActive = this._reportViewModel.Progress != null ? this._reportViewModel.Progress.MinutesActiveSevenDays : 0;
                    allTasks = this._reportViewModel.Progress != null ? this._reportViewModel.Progress.TasksCompletedSevenDays : 0;
                }
                else
                {
                    daysActive = this._reportViewModel.Progress != null ? this._reportViewModel.Progress.DaysLoggedInTwentyEightDays : 0;
                    minutesActive = this._reportViewModel.Progress != null ? this._reportViewModel.Progress.MinutesActiveTwentyEightDays : 0;
                    allTasks = this._reportViewModel.Progress != null ? this._reportViewModel.Progress.TasksCompletedTwentyEightDays : 0;
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Adds nothing to the base implementation; the content is built in OnCreate and attached
        /// to Layout there.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View v = base.OnCreateView(inflater, container, savedInstanceState);
            return v;
        }

    }
}
