/*
 * Builds a form in code for generating a batch of default student accounts in the current class,
 * then runs the generation on a background thread. OnCreateView lays out rows for a first name, a
 * last-name style toggle, a student counter, a level counter tied to the class language, three
 * task-mode toggles, a birth year picker and an instruction language picker, and wires their click
 * handlers. The counter buttons and the generate button all go through CheckUsersCount. It
 * requires a non-zero count and checks the subscription and class-size limits, and it enables or
 * disables the generate button as a side effect. The fields _bProcessed and _showDlg make counter
 * taps do nothing while a check is running or while a dialog started for a result is open. The
 * generate handler starts a worker thread that adds and reloads students and then signals
 * syncEvent. A second thread waits for that signal and switches to the UI thread to clear the
 * flags, hide the overlay and navigate back.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Util;
using ViewModel;
using belveDex.Android.Extensions;
using Common;
using System.Linq;
using Android.Text;
using Android.Net;
using StoreAndroid;
using Android;
using Android.Text.Method;
using Common.Enums;
using System.Threading;

namespace belveDex.Android.Activities.AccountManagement
{
    
	/// <summary>
	/// Screen derived from BaseView. It keeps the view that opened it so the generate handler can
	/// mark that view, or that view's own parent, as needing a refresh and as generating.
	/// </summary>
	[Activity(Label = "ClassViewEdit")]
	class ClassSetup : BaseView
	{
		/// <summary>
		/// Assigned in OnCreateView and dereferenced by RegisterEvents and UnregisterEvents, so
		/// those two depend on OnCreateView having run first.
		/// </summary>
		ImageView    _btnBack;        
        /// <summary>
        /// The view passed to the constructor. Only its runtime type matters here: the handlers
        /// check it against AccountManagementViewClass and ClassViewEdit before setting flags on
        /// it.
        /// </summary>
        BaseView _bv;

		/// <summary>
		/// The generate button. CheckUsersCount swaps its background and toggles Enabled:
		/// half-transparent and disabled after a zero-count failure, solid white and enabled after
		/// a pass.
		/// </summary>
		LinearLayout llBtnGen;
		/// <summary>
		/// Shows the number of students to create. It starts at "0", and every handler reads it
		/// back with int.Parse, so it must always hold a plain decimal integer.
		/// </summary>
		TextView tvCountC;

        /// <summary>
        /// Toggled by the level-up icon and passed to AddDefaultStudents when the batch is
        /// generated.
        /// </summary>
        bool _isLevelUp = false;
        /// <summary>
        /// The three task-mode flags are passed to AddDefaultStudents. Listening starts true, so
        /// one mode is on from the start. Each icon handler refuses to switch off the last mode
        /// that is on, so at least one stays true.
        /// </summary>
        bool _isReadReq = false;
        bool _isListReq = true;
        bool _isRecReq = false;
		/// <summary>
		/// True while a ConfirmDlg started with StartActivityForResult is open. Counter taps are
		/// ignored meanwhile, and OnActivityResult sets it back to false. Dialogs started with
		/// plain StartActivity leave it unchanged.
		/// </summary>
		bool _showDlg = false;
		/// <summary>
		/// Guard around the student counter handlers so a tap that arrives while a check is running
		/// does nothing. It is set and cleared within the same handler.
		/// </summary>
		bool _bProcessed = false;

        /// <summary>
        /// Created unsignalled. The worker thread sets it in its finally block, and the watcher
        /// thread blocks on it before touching the UI.
        /// </summary>
        ManualResetEvent syncEvent = new ManualResetEvent(false);    
        
		/// <summary>
		/// Only stores the calling view. All layout work happens later in OnCreateView.
		/// </summary>
		public ClassSetup(BaseView bv)
		{
            _bv = bv;
		}
                
		public override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);            
		}

		/// <summary>
		/// Builds the whole view tree in code and attaches every handler as a closure over local
		/// views. Much of the state, such as the last-name variant, the level and the language ID,
		/// therefore lives only in view Text and Tag values. The user collection is reloaded first
		/// so the Users.Count check in CheckUsersCount sees the class as loaded here. The
		/// ChildrenVM cast uses "as", so a ChildrenVM of another type throws a
		/// NullReferenceException on this call.
		/// </summary>
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var rootView = base.OnCreateView(inflater, container, savedInstanceState);
			(BaseViewModel.CurrentClassViewModel.ChildrenVM as UserCollectionViewModel).ReloadUsers(false);

            // Root layer order: a background image filling the screen, then the vertical content
            // column, then the back button. The button is added last so it draws over the column's
            // top-left corner.
            var rlMain = new RelativeLayout(Context);
            var imBackground = new ImageView(Context);
            imBackground.SetScaleType(ImageView.ScaleType.CenterCrop);
            imBackground.SetImageResource(Resource.Drawable.common_background);
            rlMain.AddView(imBackground, UIHelpers.LP.MM);

			Layout.AddView(rlMain);

            var llViewVertical = new LinearLayout(Context);
            rlMain.AddView(llViewVertical, UIHelpers.LP.MM);

            _btnBack = new ImageView(Context);
            _btnBack.SetScaleType(ImageView.ScaleType.CenterInside);
            _btnBack.SetPadding((int)(2 * lu), (int)(2 * lu), (int)(2 * lu), (int)(2 * lu));
            _btnBack.SetBackgroundResource(Resource.Drawable.back);
            // Sizes come from the shorter and longer screen sides so they work in either
            // orientation. For 1080x1920: paddingTop = 1080/40 = 27, paddingSides = 1920/6 = 320,
            // backSize = 1080/10 = 108 pixels.
            int paddingTop = Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels) / 40;
            int paddingSides = Math.Max(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels) / 6;
            int backSize = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 10;
            // The same params object is assigned, given the AlignParentStart rule and passed to
            // AddView. The rule added after the assignment therefore still applies.
            RelativeLayout.LayoutParams rlp = new RelativeLayout.LayoutParams(backSize, backSize);
            rlp.TopMargin = 0;
            rlp.LeftMargin = 0;
            _btnBack.LayoutParameters = rlp;
            rlp.AddRule(LayoutRules.AlignParentStart);
            rlMain.AddView(_btnBack, rlp);
            llViewVertical.Orientation = Orientation.Vertical;
            // The extra 15*lu at the bottom keeps the button bar away from the screen edge.
            llViewVertical.SetPadding(paddingSides, paddingTop, paddingSides, paddingTop + (int)(15 * lu));

            var tvTitle = new TextView(Context);
            tvTitle.Text = BaseViewModel.LocalizedString("classVM_ClassSetup");
                   

            tvTitle.SetTextColor(Color.White);
            tvTitle.Gravity = GravityFlags.Center;
            tvTitle.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
            // Text size in raw pixels is a twentieth of the shorter side, e.g. 1080/20 = 54 px, so
            // the title scales with the screen and not with font settings.
            tvTitle.SetTextSize(ComplexUnitType.Px, Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 20);
			var imClass = new ImageView(Context);
			imClass.SetImageResource(Resource.Drawable._class);
            llViewVertical.AddView(tvTitle, new LinearLayout.LayoutParams(UIHelpers.LP.MW) { Gravity = GravityFlags.Center });
            // With Weight 1 the scroll view takes all height left between the title and the button
            // bar. That bar is added to llViewVertical later, so it stays visible outside the
            // scroll area.
            var scrollView = new ScrollView(Context);
            llViewVertical.AddView(scrollView, new LinearLayout.LayoutParams(UIHelpers.LP.MW) { Gravity = GravityFlags.Center, Weight = 1 });

            var llView = new LinearLayout(Context);
            scrollView.AddView(llView);
            llView.Orientation = Orientation.Vertical;

            // The class image heads the scrolling content, above the form rows added at the end of
            // this method.
            llView.AddView(imClass, new LinearLayout.LayoutParams(UIHelpers.LP.WW) { Gravity = GravityFlags.Center, BottomMargin = (int)(20 * lu), TopMargin = (int)(20 * lu) });


			// A left-to-right fade of white from alpha 180 to alpha 10, used for the first-name
			// field when it is disabled. backgroundGradWhite2 is solid white and marks fields the
			// user can change.
			var backgroundGradWhite = new GradientDrawable(GradientDrawable.Orientation.LeftRight, new int[] { new Color(Color.White) { A = 180 }.ToArgb(), new Color(Color.White) { A = 10 }.ToArgb() });
			backgroundGradWhite.SetCornerRadius(20 * lu);

            var backgroundGradWhite2 = new GradientDrawable(GradientDrawable.Orientation.LeftRight, new int[] { new Color(Color.White).ToArgb(), new Color(Color.White).ToArgb() });
            backgroundGradWhite2.SetCornerRadius(20 * lu);

            // White at alpha 50 for most row backgrounds and at alpha 20 for the lighter variant.
            var color = new Color(Color.White);
            color.A = 50;
            var colorN = new Color(Color.White);
            colorN.A = 20;

			var backgroundGradientDrawable = new GradientDrawable();
            backgroundGradientDrawable.SetColor(color);
            backgroundGradientDrawable.SetCornerRadius(20 * lu);

            var backgroundGradientDrawable2 = new GradientDrawable();
            backgroundGradientDrawable2.SetColor(color);
            backgroundGradientDrawable2.SetCornerRadius(20 * lu);

			var backgroundGradientDrawable3 = new GradientDrawable();
			backgroundGradientDrawable3.SetColor(color);
            backgroundGradientDrawable3.SetCornerRadius(20 * lu);

            var backgroundGradientDrawable4 = new GradientDrawable();
            backgroundGradientDrawable4.SetColor(colorN);
            backgroundGradientDrawable4.SetCornerRadius(20 * lu);


            // Labels share a fixed width of a fifth of the longer side, e.g. 1920/5 = 384 px, so
            // the value fields in every row start at the same x position.
            int textSizeName = 17;
            int width = (int)(System.Math.Max(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 5f);
            LinearLayout layoutA = new LinearLayout(Context);
            layoutA.Background = backgroundGradientDrawable;
            layoutA.SetGravity(GravityFlags.CenterVertical);
			TextView _title = new TextView(Context);
			_title.SetTextColor(Color.White);
			_title.Text = BaseViewModel.LocalizedString("schoolsWebRegVM_firstname");
            _title.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
            _title.SetTextSize(ComplexUnitType.Sp, textSizeName);
            layoutA.AddView(_title, new LinearLayout.LayoutParams(UIHelpers.LP.WW) { Gravity = GravityFlags.Left | GravityFlags.CenterVertical, LeftMargin = (int)(20 * lu), Width = width });

            var edName = new EditText(Context);
            edName.SetBackgroundColor(Color.Transparent);

            // Only administrators may change the first name. Everyone else generates students with
            // the default localized name set below.
            if (!BaseViewModel.CurrentUser.IsAdmin)
            {
                edName.Enabled = false;
            }

            // The background depends on Enabled, so it has to be chosen after the admin check
            // above.
            edName.Background = edName.Enabled ? backgroundGradWhite2 : backgroundGradWhite;
            edName.SetTextSize(ComplexUnitType.Sp, textSizeName);
            edName.SetTextColor(Extensions.ColorExtensions.ToColor(Resource.Color.common_white, Context));
            edName.SetHintTextColor(Extensions.ColorExtensions.SetAlpha(Extensions.ColorExtensions.ToColor(Resource.Color.common_white, Context), 25));
            edName.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
            edName.SetPadding((int)(10 * lu), 0, (int)(10 * lu), 0);
            edName.SetMaxLines(1);
            edName.InputType = InputTypes.ClassText | InputTypes.TextFlagCapWords;
            edName.SetLines(1);
            // Default first name for every generated student. The generate handler rejects only a
            // blank value, so an admin may replace it with any non-blank text.
            edName.Text = BaseViewModel.LocalizedString("userVM_Student");
            edName.TextChanged += (s, e) => { };
			layoutA.AddView(edName, new LinearLayout.LayoutParams(UIHelpers.LP.MM) { Gravity = GravityFlags.Right });


			// Row for how generated last names are made. The displayed text itself is the state:
			// Numbering or Lettering.
			LinearLayout layoutB = new LinearLayout(Context);
            layoutB.Background = backgroundGradientDrawable3;
            layoutB.SetGravity(GravityFlags.CenterVertical);
            TextView _titles = new TextView(Context);
			_titles.SetTextColor(Color.White);
			_titles.Text = BaseViewModel.LocalizedString("schoolsWebRegVM_lastname");
            _titles.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
            _titles.SetTextSize(ComplexUnitType.Sp, textSizeName);
            layoutB.AddView(_titles, new LinearLayout.LayoutParams(UIHelpers.LP.WW) { Gravity = GravityFlags.Left | GravityFlags.CenterVertical, LeftMargin = (int)(20 * lu), Width = width });

            LinearLayout layoutCombo = new LinearLayout(Context);
            layoutCombo.SetGravity(GravityFlags.CenterVertical);
            layoutCombo.Background = backgroundGradWhite2;
            var tvCombo = new TextView(Context);
            tvCombo.SetTextSize(ComplexUnitType.Sp, textSizeName);
            tvCombo.SetTextColor(Extensions.ColorExtensions.ToColor(Resource.Color.common_white, Context));
            tvCombo.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
            tvCombo.Text = BaseViewModel.LocalizedString("classVM_Numbering");
            ImageView imArrowCombo = new ImageView(Context);
            imArrowCombo.SetScaleType(ImageView.ScaleType.CenterInside);
            imArrowCombo.SetAdjustViewBounds(true);
            imArrowCombo.SetImageResource(Resource.Drawable.arrow);
            layoutCombo.AddView(tvCombo, new LinearLayout.LayoutParams(UIHelpers.LP.WW) { Weight = 1, Gravity = GravityFlags.CenterVertical, LeftMargin = (int)(10 * lu) });
            layoutCombo.AddView(imArrowCombo, new LinearLayout.LayoutParams((int)(30 * lu), (int)(30 * lu)) { Gravity = GravityFlags.CenterVertical, RightMargin = (int)(5 * lu) });
            layoutB.AddView(layoutCombo, new LinearLayout.LayoutParams(UIHelpers.LP.MM) { Gravity = GravityFlags.Right });

            // Tapping anywhere in the row flips the text between the two localized strings. The
            // generate handler compares the text with the Numbering string to pick
            // LastNameVarient.Numbers or Letters, so the two strings must differ.
            layoutB.Click += delegate
            {
                if (tvCombo.Text == BaseViewModel.LocalizedString("classVM_Numbering"))
                {
                    tvCombo.Text = BaseViewModel.LocalizedString("classVM_Lettering");
                }
                else
                {
                    tvCombo.Text = BaseViewModel.LocalizedString("classVM_Numbering");
                }
            };

            // backgroundCounter is the faint pill behind a counter's minus and plus icons, and
            // backgroundCounterValue is the solid white chip behind the number. Both counters
            // share these two drawables.
            var backgroundCounter = new GradientDrawable();
            backgroundCounter.SetColor(Extensions.ColorExtensions.SetAlpha(Color.White, 25));
            backgroundCounter.SetCornerRadius(20 * lu);

            var backgroundCounterValue = new GradientDrawable();
            backgroundCounterValue.SetColor(Color.White);
            backgroundCounterValue.SetCornerRadius(20 * lu);

			// Student count row: a label, then the minus icon, value and plus icon on the right.
			LinearLayout layoutC = new LinearLayout(Context);
            layoutC.Background = backgroundGradientDrawable3;
            TextView _titlec = new TextView(Context);
			_titlec.SetTextColor(Color.White);
			_titlec.Text = BaseViewModel.LocalizedString("schoolsWebRegVM_students");
            _titlec.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
            _titlec.SetTextSize(ComplexUnitType.Sp, textSizeName);
            layoutC.AddView(_titlec, new LinearLayout.LayoutParams(UIHelpers.LP.WW) { Weight = 1, Gravity = GravityFlags.Left | GravityFlags.CenterVertical, LeftMargin = (int)(20 * lu) });

            LinearLayout layoutBase = new LinearLayout(Context);
            layoutBase.Elevation = 3 * lu;
            layoutBase.TranslationZ = 3 * lu;
            layoutBase.SetGravity(GravityFlags.CenterVertical);
            layoutBase.Background = backgroundCounter;
            ImageView imArrowL = new ImageView(Context);
            imArrowL.SetScaleType(ImageView.ScaleType.CenterInside);
            imArrowL.SetAdjustViewBounds(true);
            imArrowL.SetImageResource(Resource.Drawable.sign_minus);
            tvCountC = new TextView(Context);
            tvCountC.Background = backgroundCounterValue;
            tvCountC.Text = "0";
            tvCountC.SetTextSize(ComplexUnitType.Sp, textSizeName);
            tvCountC.SetTextColor(Extensions.ColorExtensions.ToColor(Resource.Color.common_white, Context));
            tvCountC.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
            tvCountC.Gravity = GravityFlags.Center;
            tvCountC.Elevation = 3 * lu;
            tvCountC.TranslationZ = 3 * lu;
            ImageView imArrowR = new ImageView(Context);
            imArrowR.SetScaleType(ImageView.ScaleType.CenterInside);
            imArrowR.SetAdjustViewBounds(true);
            imArrowR.SetImageResource(Resource.Drawable.sign_plus);
            layoutBase.AddView(imArrowL, new LinearLayout.LayoutParams((int)(30 * lu), (int)(30 * lu)) { Gravity = GravityFlags.CenterVertical, LeftMargin = (int)(10 * lu), RightMargin = (int)(10 * lu) });

            layoutBase.AddView(tvCountC, new LinearLayout.LayoutParams((int)(35 * lu), (int)(35 * lu)) { Gravity = GravityFlags.CenterVertical });
            layoutBase.AddView(imArrowR, new LinearLayout.LayoutParams((int)(30 * lu), (int)(30 * lu)) { Gravity = GravityFlags.CenterVertical, LeftMargin = (int)(10 * lu), RightMargin = (int)(10 * lu) });

            layoutC.AddView(layoutBase, new LinearLayout.LayoutParams(UIHelpers.LP.WM) { Gravity = GravityFlags.Right });

			// Increment. The check runs on the proposed value with ignoreZero set and only commits
			// the new number if it passes. A pass also enables the generate button. Example: 3
			// shown, NumberOfClassStudents 20, limit 24 gives a total of 24, which is not over 24,
			// so the display becomes 4.
			imArrowR.Click += delegate
			{
                if (_bProcessed || _showDlg)
                    return;

                _bProcessed = true;

                // Safe to parse because the handlers only ever write integers into this view.
                int nBc = int.Parse(tvCountC.Text);  
                if (CheckUsersCount(nBc + 1, 0, true))
                {
                    nBc += 1;
                    tvCountC.Text = nBc.ToString();  
                }

                _bProcessed = false;
            };

			// Decrement, skipped at 0 so the count never goes negative. The proposed value is
			// checked with ignoreZero set. After committing, the new value is checked again
			// without it. Going from 1 to 0: the first check of 0 passes, the display shows 0,
			// then the second check disables the generate button and opens the select-number
			// dialog.
			imArrowL.Click += delegate
			{
                if (_bProcessed || _showDlg)
                    return;

                _bProcessed = true;

				int nBc = int.Parse(tvCountC.Text);                
                // No second group is counted here, so the checks see only the students from this
                // counter.
                int nGc = 0;
				if (nBc > 0 && CheckUsersCount(nBc - 1, nGc, true))
				{
					nBc -= 1;
					tvCountC.Text = nBc.ToString();
                    CheckUsersCount(nBc, nGc, false);
				}

                _bProcessed = false;
            };

            // Level row. Its label is the class language name from GetLanguageTitle, and it holds
            // the level-up toggle and the level counter.
            LinearLayout layoutGrades = new LinearLayout(Context);
            layoutGrades.Background = backgroundGradientDrawable3;

            var textLevelUp = new TextView(Context);               

            textLevelUp.SetTextColor(Color.White);
			textLevelUp.Text = GetLanguageTitle(BaseViewModel.CurrentClassViewModel.Language);
            textLevelUp.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
            textLevelUp.SetTextSize(ComplexUnitType.Sp, textSizeName);
            layoutGrades.AddView(textLevelUp, new LinearLayout.LayoutParams(UIHelpers.LP.WW) { Weight = 1, Gravity = GravityFlags.Left | GravityFlags.CenterVertical, LeftMargin = (int)(20 * lu) });

            var imLevelUp = new ImageView(Context);
            imLevelUp.SetScaleType(ImageView.ScaleType.CenterInside);
            imLevelUp.SetImageResource(Resource.Drawable.task_default);
            // Full opacity (255) means on and 100 means off. The same convention is used by the
            // three task-mode icons.
            imLevelUp.SetAlpha(_isLevelUp ? 255 : 100);
			layoutGrades.AddView(imLevelUp, new LinearLayout.LayoutParams((int)(30 * lu), (int)(30 * lu)) { Gravity = GravityFlags.CenterVertical, RightMargin = (int)(10 * lu) });
			// Flips the level-up flag. Switching it on opens an information dialog with the cancel
			// button hidden. That dialog is started with StartActivity, so _showDlg stays false.
			imLevelUp.Click += delegate
			{
				_isLevelUp = !_isLevelUp;
				imLevelUp.SetAlpha(_isLevelUp ? 255 : 100);	

				if(_isLevelUp)	
				{
					var dlgIntent = new Intent(Activity, typeof(belveDex.Android.Activities.AccountManagement.Controls.ConfirmDlg));
                    dlgIntent.PutExtra(belveDex.Android.Activities.AccountManagement.Controls.ConfirmDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("userVM_autoLevelIncrease"));
                    dlgIntent.PutExtra(belveDex.Android.Activities.AccountManagement.Controls.ConfirmDlg.PARAM_CANCEL_HIDDEN, true);

                    StartActivity(dlgIntent);
				}
			};


            // Level counter, bounded by the levels defined for the class language.
            LinearLayout layoutGrades2 = new LinearLayout(Context);
            layoutGrades2.Elevation = 3 * lu;
            layoutGrades2.TranslationZ = 3 * lu;
            layoutGrades2.SetGravity(GravityFlags.CenterVertical);
            layoutGrades2.Background = backgroundCounter;
            ImageView imArrowGradesL = new ImageView(Context);
            imArrowGradesL.SetScaleType(ImageView.ScaleType.CenterInside);
            imArrowGradesL.SetAdjustViewBounds(true);
            imArrowGradesL.SetImageResource(Resource.Drawable.sign_minus);
            var tvCountG = new TextView(Context);
            tvCountG.Background = backgroundCounterValue;
            // Starts at the lowest level for the class language. A value of 0 is always displayed
            // as "*", and every reader maps "*" back to 0 before parsing.
            tvCountG.Text = BaseViewModel.LevelsForLanguage(BaseViewModel.CurrentClassViewModel.Language).Min().ToString();
            tvCountG.Text = tvCountG.Text == "0" ? "*" : tvCountG.Text;
            tvCountG.SetTextSize(ComplexUnitType.Sp, textSizeName);
            tvCountG.SetTextColor(Extensions.ColorExtensions.ToColor(Resource.Color.common_white, Context));
            tvCountG.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
            tvCountG.Gravity = GravityFlags.Center;
            tvCountG.Elevation = 3 * lu;
            tvCountG.TranslationZ = 3 * lu;
            ImageView imArrowGradesR = new ImageView(Context);
            imArrowGradesR.SetScaleType(ImageView.ScaleType.CenterInside);
            imArrowGradesR.SetAdjustViewBounds(true);
            imArrowGradesR.SetImageResource(Resource.Drawable.sign_plus);
            layoutGrades2.AddView(imArrowGradesL, new LinearLayout.LayoutParams((int)(30 * lu), (int)(30 * lu)) { Gravity = GravityFlags.CenterVertical, LeftMargin = (int)(10 * lu), RightMargin = (int)(10 * lu) });
            layoutGrades2.AddView(tvCountG, new LinearLayout.LayoutParams((int)(35 * lu), (int)(35 * lu)) { Gravity = GravityFlags.CenterVertical });
            layoutGrades2.AddView(imArrowGradesR, new LinearLayout.LayoutParams((int)(30 * lu), (int)(30 * lu)) { Gravity = GravityFlags.CenterVertical, RightMargin = (int)(10 * lu), LeftMargin = (int)(10 * lu) });
            layoutGrades.AddView(layoutGrades2, new LinearLayout.LayoutParams(UIHelpers.LP.WM) { Gravity = GravityFlags.Right });

			// Steps up until the highest level for the language is reached. Example: with levels 0
			// to 3, "*" parses as 0 and becomes "1"; at "3" nothing happens.
			imArrowGradesR.Click += delegate
			{
				int nGc = int.Parse(tvCountG.Text == "*" ? "0" : tvCountG.Text);
                if (nGc < BaseViewModel.LevelsForLanguage(BaseViewModel.CurrentClassViewModel.Language).Max())
				{
					nGc += 1;
					tvCountG.Text = nGc.ToString();
                    tvCountG.Text = tvCountG.Text == "0" ? "*" : tvCountG.Text;
                }
			};

            // Steps down to the lowest level. Reaching 0 shows "*" again.
            imArrowGradesL.Click += delegate
            {
                int nGc = int.Parse(tvCountG.Text == "*" ? "0" : tvCountG.Text);
                if (nGc > BaseViewModel.LevelsForLanguage(BaseViewModel.CurrentClassViewModel.Language).Min())
                {
                    nGc -= 1;
                    tvCountG.Text = nGc.ToString();
                    tvCountG.Text = tvCountG.Text == "0" ? "*" : tvCountG.Text;
                }
            };

            // Task-mode row with three icons: glasses for reading, ears for listening and speaker
            // for recording, each tied to one of the flags above.
            LinearLayout layoutReadingP = new LinearLayout(Context);
            layoutReadingP.Background = backgroundGradientDrawable3;
            var tvReadingP = new TextView(Context);
            tvReadingP.SetTextColor(Color.White);
            tvReadingP.Text = BaseViewModel.LocalizedString("userVM_ActivateQuestions");
            tvReadingP.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
            tvReadingP.SetTextSize(ComplexUnitType.Sp, textSizeName);
			layoutReadingP.AddView(tvReadingP, new LinearLayout.LayoutParams(UIHelpers.LP.WW) { Weight = 1, Gravity = GravityFlags.Left | GravityFlags.CenterVertical, LeftMargin = (int)(20 * lu) });



            var imRead = new ImageView(Context);
            imRead.SetScaleType(ImageView.ScaleType.CenterInside);
            imRead.SetImageResource(Resource.Drawable.glasses);

			imRead.SetAlpha(_isReadReq ? 255 : 100);
            layoutReadingP.AddView(imRead, new LinearLayout.LayoutParams((int)(30 * lu), (int)(30 * lu)) { Gravity = GravityFlags.CenterVertical });

            var imList = new ImageView(Context);
            imList.SetScaleType(ImageView.ScaleType.CenterInside);
            imList.SetImageResource(Resource.Drawable.ears);

			imList.SetAlpha(_isListReq ? 255 : 100);
            layoutReadingP.AddView(imList, new LinearLayout.LayoutParams((int)(30 * lu), (int)(30 * lu)) { Gravity = GravityFlags.CenterVertical, RightMargin = (int)(13*lu), LeftMargin= (int)(13 * lu)});

            var imRec = new ImageView(Context);
            imRec.SetScaleType(ImageView.ScaleType.CenterInside);
            imRec.SetImageResource(Resource.Drawable.speaker);

			imRec.SetAlpha(_isRecReq ? 255 : 100);
            layoutReadingP.AddView(imRec, new LinearLayout.LayoutParams((int)(30 * lu), (int)(30 * lu)) { Gravity = GravityFlags.CenterVertical, RightMargin = (int)(10 * lu) });

			// If reading is the only mode still on, the tap is refused with a dialog and the flag
			// stays set. Otherwise the flag and its opacity flip. The listening and recording
			// handlers below follow the same rule, so all three can never be off together.
			imRead.Click += delegate
			{
				if (_isReadReq && !_isListReq && !_isRecReq)
				{
                    var dlgIntent = new Intent(Activity, typeof(belveDex.Android.Activities.AccountManagement.Controls.ConfirmDlg));
                    dlgIntent.PutExtra(belveDex.Android.Activities.AccountManagement.Controls.ConfirmDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("userVM_OneOptionShouldBeSelected"));
                    dlgIntent.PutExtra(belveDex.Android.Activities.AccountManagement.Controls.ConfirmDlg.PARAM_CANCEL_HIDDEN, true);

                    StartActivity(dlgIntent);
				}
				else
				{
					_isReadReq = !_isReadReq;
					imRead.SetAlpha(_isReadReq ? 255 : 100);
				}
			};

			imList.Click += delegate
			{
				if (_isListReq && !_isReadReq && !_isRecReq)
				{
                    var dlgIntent = new Intent(Activity, typeof(belveDex.Android.Activities.AccountManagement.Controls.ConfirmDlg));
                    dlgIntent.PutExtra(belveDex.Android.Activities.AccountManagement.Controls.ConfirmDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("userVM_OneOptionShouldBeSelected"));
                    dlgIntent.PutExtra(belveDex.Android.Activities.AccountManagement.Controls.ConfirmDlg.PARAM_CANCEL_HIDDEN, true);

                    StartActivity(dlgIntent);
				}
				else
				{
					_isListReq = !_isListReq;
					imList.SetAlpha(_isListReq ? 255 : 100);
				}
			};

			imRec.Click += delegate
			{
				if (_isRecReq && !_isReadReq && !_isListReq)
				{
                    var dlgIntent = new Intent(Activity, typeof(belveDex.Android.Activities.AccountManagement.Controls.ConfirmDlg));
                    dlgIntent.PutExtra(belveDex.Android.Activities.AccountManagement.Controls.ConfirmDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("userVM_OneOptionShouldBeSelected"));
                    dlgIntent.PutExtra(belveDex.Android.Activities.AccountManagement.Controls.ConfirmDlg.PARAM_CANCEL_HIDDEN, true);

                    StartActivity(dlgIntent);
				}
				else
				{
					_isRecReq = !_isRecReq;
					imRec.SetAlpha(_isRecReq ? 255 : 100);
				}
			};

			// Birth year row. Its value is shown in a TextView and changed through the year
			// picker.
			LinearLayout layoutReadingP3 = new LinearLayout(Context);
            layoutReadingP3.Background = backgroundGradientDrawable3;
            layoutReadingP3.SetGravity(GravityFlags.CenterVertical);
            var tvReadingP3 = new TextView(Context);            
            tvReadingP3.SetTextColor(Color.White);
			tvReadingP3.Text = BaseViewModel.LocalizedString("userVM_yearofbirth");
            tvReadingP3.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
            tvReadingP3.SetTextSize(ComplexUnitType.Sp, textSizeName);
            layoutReadingP3.AddView(tvReadingP3, new LinearLayout.LayoutParams(UIHelpers.LP.WW) { Gravity = GravityFlags.Left | GravityFlags.CenterVertical, LeftMargin = (int)(20 * lu), Width=width  });
 
            LinearLayout layoutGlasses = new LinearLayout(Context);
            layoutGlasses.SetGravity(GravityFlags.CenterVertical);
            layoutGlasses.Background = backgroundGradWhite2;
            var born = new TextView(Context);
            born.Gravity = GravityFlags.Left | GravityFlags.CenterVertical;
            born.SetBackgroundColor(Color.Transparent);

            born.SetTextSize(ComplexUnitType.Sp, textSizeName);
            born.SetTextColor(Extensions.ColorExtensions.ToColor(Resource.Color.common_white, Context));
            born.SetHintTextColor(Extensions.ColorExtensions.SetAlpha(Extensions.ColorExtensions.ToColor(Resource.Color.common_white, Context), 25));
            born.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
            born.SetMaxLines(1);
            born.InputType = InputTypes.NumberFlagDecimal | InputTypes.TextFlagNoSuggestions;
            born.SetLines(1);


            ImageView imArrow = new ImageView(Context);
            imArrow.SetScaleType(ImageView.ScaleType.CenterInside);
            imArrow.SetAdjustViewBounds(true);
            imArrow.SetImageResource(Resource.Drawable.arrow);
            layoutGlasses.AddView(born, new LinearLayout.LayoutParams(UIHelpers.LP.WW) { Weight = 1, Gravity = GravityFlags.CenterVertical, LeftMargin = (int)(10 * lu) });

            layoutGlasses.AddView(imArrow, new LinearLayout.LayoutParams((int)(30 * lu), (int)(30 * lu)) { Gravity = GravityFlags.CenterVertical, RightMargin = (int)(5 * lu) });
            layoutReadingP3.AddView(layoutGlasses, new LinearLayout.LayoutParams(UIHelpers.LP.MM) { Gravity = GravityFlags.Right | GravityFlags.CenterVertical });
            // If the current year is Y, the default birth year is Y-5. The generate handler parses
            // this text as an integer, and the picker only ever writes integer strings.
            born.Text = (DateTime.Now.Year-5).ToString();


            // The list holds 100 years, from Y-5 down to Y-104. ev.Which indexes straight back
            // into the same list, so the order shown matches the order stored.
            born.Click += delegate
			{
                List<string> years = new List<string>();
                for (int i = 0; i < 100; i++)
                {
                    years.Add((DateTime.Now.Year - 5 - i).ToString());
                }

                // The dialog is skipped while the activity is finishing, since a dialog cannot be
                // attached to a window that is being torn down. The "as Activity" cast assumes
                // Context is an Activity.
                if (Context != null && !(Context as Activity).IsFinishing)
				new AlertDialog.Builder(Context)
					.SetItems(years.ToArray(), (sbb, ev) =>
					{
                        string value = years[ev.Which];
                        int l = int.Parse(value);
						born.Text = l.ToString();
					})
					.Create()
					.Show();
			};



            // Instruction language row. Its label has any colon removed and is trimmed, because
            // the localized string may end with one.
            LinearLayout layoutReadingP1 = new LinearLayout(Context);
            layoutReadingP1.Background = backgroundGradientDrawable3;
            layoutReadingP1.SetGravity(GravityFlags.CenterVertical);
            var tvReadingP1 = new TextView(Context);
            tvReadingP1.SetTextColor(Color.White);
			tvReadingP1.Text = BaseViewModel.LocalizedString("userVM_InstructionLang").Replace(":", "").Trim();
            tvReadingP1.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
            tvReadingP1.SetTextSize(ComplexUnitType.Sp, textSizeName);
            layoutReadingP1.AddView(tvReadingP1, new LinearLayout.LayoutParams(UIHelpers.LP.WW) { Gravity = GravityFlags.Left | GravityFlags.CenterVertical, LeftMargin = (int)(20 * lu), Width = width });




            LinearLayout layoutReadingP2 = new LinearLayout(Context);
            layoutReadingP2.Elevation = 1 * lu;
            layoutReadingP2.TranslationZ = 1 * lu;
            layoutReadingP2.SetClipToPadding(false);
            layoutReadingP2.SetGravity(GravityFlags.CenterVertical);
            layoutReadingP2.Background = backgroundGradWhite2;
            var tvComboI = new TextView(Context);
            tvComboI.SetTextSize(ComplexUnitType.Sp, textSizeName);
            tvComboI.SetTextColor(Extensions.ColorExtensions.ToColor(Resource.Color.common_white, Context));
            tvComboI.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
            // The initial value comes from the current user's instruction language. If no language
            // matches, the text stays empty, but Tag is still set from the ID.
            var il = BaseViewModel.Languages.FirstOrDefault(x => x.ID == BaseViewModel.CurrentUser.InstructionLanguageID);
            if (il != null)
            {
                tvComboI.Text = UppercaseFirst(BaseViewModel.LocalizedString(il.Title.ToLower()));
            }
            // Tag carries the language ID as a string. The generate handler parses it and casts it
            // to Language, so it must always hold an integer.
            tvComboI.Tag = BaseViewModel.CurrentUser.InstructionLanguageID.ToString();
            ImageView imArrowI = new ImageView(Context);
            imArrowI.SetScaleType(ImageView.ScaleType.CenterInside);
            imArrowI.SetAdjustViewBounds(true);
            imArrowI.SetImageResource(Resource.Drawable.arrow);
            layoutReadingP2.AddView(tvComboI, new LinearLayout.LayoutParams(UIHelpers.LP.WW) { Weight = 1, Gravity = GravityFlags.CenterVertical, LeftMargin = (int)(10 * lu), });

            layoutReadingP2.AddView(imArrowI, new LinearLayout.LayoutParams((int)(30 * lu), (int)(30 * lu)) { Gravity = GravityFlags.CenterVertical, RightMargin = (int)(5 * lu) });
            layoutReadingP1.AddView(layoutReadingP2, new LinearLayout.LayoutParams(UIHelpers.LP.MM) { Gravity = GravityFlags.Right });
            layoutReadingP1.SetClipToPadding(false);

			// The picker list is built in the same order as BaseViewModel.Languages, so ev.Which
			// indexes the matching entry. The row text then comes from GetLanguageTitle, while Tag
			// keeps the ID that was picked.
			layoutReadingP1.Click += delegate
			{
                List<string> langs = new List<string>();
                foreach (var l in BaseViewModel.Languages)
                {
                    langs.Add(UppercaseFirst(BaseViewModel.LocalizedString(l.Title.ToLower())));
                }

                if (Context != null && !(Context as Activity).IsFinishing)
                    new AlertDialog.Builder(Context)
						.SetItems(langs.ToArray(), (ss, ev) =>
						 {
							 var l = BaseViewModel.Languages[ev.Which];

	                         tvComboI.Text = GetLanguageTitle((Language)l.ID);
	                         tvComboI.Tag = l.ID.ToString();
						 })
						.Create()
						.Show();
			};

            // The form rows are stacked in this order, each 40*lu high with a 10*lu gap below.
            llView.AddView(layoutA, new LinearLayout.LayoutParams(UIHelpers.LP.MW) { Gravity = GravityFlags.Center, BottomMargin = (int)(10 * lu), Height = (int)(40 * lu) });
            llView.AddView(layoutB, new LinearLayout.LayoutParams(UIHelpers.LP.MW) { Gravity = GravityFlags.Center, BottomMargin = (int)(10 * lu), Height = (int)(40 * lu) });
            llView.AddView(layoutC, new LinearLayout.LayoutParams(UIHelpers.LP.MW) { Gravity = GravityFlags.Center, BottomMargin = (int)(10 * lu), Height = (int)(40 * lu) });
            llView.AddView(layoutGrades, new LinearLayout.LayoutParams(UIHelpers.LP.MW) { Gravity = GravityFlags.Center, BottomMargin = (int)(10 * lu), Height = (int)(40 * lu) });
            llView.AddView(layoutReadingP, new LinearLayout.LayoutParams(UIHelpers.LP.MW) { Gravity = GravityFlags.Center, BottomMargin = (int)(10 * lu), Height = (int)(40 * lu) });
            llView.AddView(layoutReadingP3, new LinearLayout.LayoutParams(UIHelpers.LP.MW) { Gravity = GravityFlags.Center, BottomMargin = (int)(10 * lu), Height = (int)(40 * lu) });
            llView.AddView(layoutReadingP1, new LinearLayout.LayoutParams(UIHelpers.LP.MW) { Gravity = GravityFlags.Center, BottomMargin = (int)(10 * lu), Height = (int)(40 * lu) });

            // The generate button is as wide as the longer side divided by 3.8, e.g. 1920/3.8 =
            // 505 px after truncation.
            int paddingBtn = (int)(System.Math.Max(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 3.8f);

            LinearLayout layoutBtn = new LinearLayout(Context);
            layoutBtn.SetGravity(GravityFlags.Center);
            llViewVertical.AddView(layoutBtn, new LinearLayout.LayoutParams(UIHelpers.LP.MW));

            llBtnGen = new LinearLayout(Context);
            llBtnGen.SetPadding((int)(10 * lu), (int)(5 * lu), (int)(5 *lu), (int)(5 * lu));
            GradientDrawable btn = new GradientDrawable();
            btn.SetColor(Extensions.ColorExtensions.SetAlpha(Extensions.ColorExtensions.ToColor(Resource.Color.common_white, Context), 50));
            btn.SetCornerRadius(20 * lu);
            llBtnGen.Background = btn;
            var tvOk = new TextView(Context);
            var ImOk = new ImageView(Context);
            ImOk.SetScaleType(ImageView.ScaleType.FitStart);
            ImOk.SetAdjustViewBounds(true);
            ImOk.SetImageResource(Resource.Drawable.arrow_forward);
            llBtnGen.AddView(ImOk, new LinearLayout.LayoutParams(UIHelpers.LP.WW) { Gravity = GravityFlags.CenterVertical, Height = (int)(30 * lu) });

            tvOk.Text = BaseViewModel.LocalizedString("classVM_Generate");
            tvOk.SetAllCaps(false);
            tvOk.SetTextColor(Color.White);
			tvOk.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
            tvOk.SetPadding((int)(5 * lu), 0, (int)(15 * lu), 0);
            tvOk.Gravity = GravityFlags.Center;
            tvOk.SetTextSize(ComplexUnitType.Sp, 17);

            llBtnGen.AddView(tvOk, new LinearLayout.LayoutParams(UIHelpers.LP.MW) { Gravity = GravityFlags.Center });
            // Starts disabled. Only a passing CheckUsersCount enables it, so the first tap on plus
            // is what makes generation available.
            llBtnGen.Enabled = false;

            layoutBtn.AddView(llBtnGen, new LinearLayout.LayoutParams(UIHelpers.LP.WW) { Gravity = GravityFlags.Center, Width=paddingBtn });
              
			// Generate. It validates the count and the first name, shows the loading overlay,
			// marks the calling views as generating and needing a refresh, then hands the work to
			// a worker thread.
			llBtnGen.Click += delegate
			{
                // Closes the soft keyboard first so it does not stay over the loading overlay.
                HideKeyboard();

				int nBc = int.Parse(tvCountC.Text);
				int nGc = 0;
				// Checked again without ignoreZero, so a count of 0 is refused here even if the
				// button was enabled earlier.
				if (!CheckUsersCount(nBc, nGc, false))
					return;
                
                // A blank or whitespace first name opens a dialog for a result and stops. _showDlg
                // is set so counter taps wait until the dialog returns.
                if (string.IsNullOrWhiteSpace(edName.Text))
                {
                    var dlgIntent = new Intent(Activity, typeof(belveDex.Android.Activities.AccountManagement.Controls.ConfirmDlg));
                    dlgIntent.PutExtra(belveDex.Android.Activities.AccountManagement.Controls.ConfirmDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("userVM_Badfirstname"));
                    dlgIntent.PutExtra(belveDex.Android.Activities.AccountManagement.Controls.ConfirmDlg.PARAM_CANCEL_HIDDEN, true);

                    _showDlg = true;
                    StartActivityForResult(dlgIntent, 1);
                    return;
                }               

                ShowLoadingOverlay();

                // The opener may be AccountManagementViewClass directly, or ClassViewEdit, whose
                // own _bv may in turn be AccountManagementViewClass. Both shapes are covered, and
                // the watcher thread clears IsGenerationInProcess in the same two places.
                if (_bv is AccountManagementViewClass)
                {
                    (_bv as AccountManagementViewClass).IsGenerationInProcess = true;
                    (_bv as AccountManagementViewClass)._neededRefreshData = true;
                }

                if (_bv is ClassViewEdit)
                {
                    (_bv as ClassViewEdit)._neededRefreshData = true;
                    if ((_bv as ClassViewEdit)._bv is AccountManagementViewClass)
                    {
                        ((_bv as ClassViewEdit)._bv as AccountManagementViewClass)._neededRefreshData = true;
                        ((_bv as ClassViewEdit)._bv as AccountManagementViewClass).IsGenerationInProcess = true;
                    }

                }
                // All arguments come from the form views, captured before the thread starts except
                // for view text read inside it. The level "*" becomes 0, the Numbering text
                // selects LastNameVarient.Numbers, and the language comes from tvComboI.Tag. Any
                // exception is only logged, so the screen still closes.
                var thread = new Thread(() =>
                {
                    try
                    {
                    var users = (BaseViewModel.CurrentClassViewModel.ChildrenVM as UserCollectionViewModel).Users.Select(x => x.ID);

                    BaseViewModel.CurrentClassViewModel.AddDefaultStudents((Language)int.Parse(tvComboI.Tag.ToString()), nBc, nGc, int.Parse(born.Text), edName.Text, tvCombo.Text == BaseViewModel.LocalizedString("classVM_Numbering") ? LastNameVarient.Numbers : LastNameVarient.Letters,
                    int.Parse(tvCountG.Text == "*" ? "0" : tvCountG.Text), _isLevelUp, _isReadReq, _isListReq, _isRecReq);
                    (BaseViewModel.CurrentClassViewModel.ChildrenVM as UserCollectionViewModel).ReloadUsers(true);
                    }
                    catch (Exception ex)
                    {
                        BaseViewModel.LogMessage("ClassSetup ex: " + ex.Message);
                    }
                    finally
                    {
                        // Signalled whether or not AddDefaultStudents or ReloadUsers succeeded,
                        // so the watcher always hides the overlay.
                        syncEvent.Set();
                    }
                });

                thread.Start();

                // Waiting on a separate thread keeps the UI thread free while students are
                // created. The view changes afterwards are marshalled back with RunOnUiThread,
                // because Android views may only be touched on the UI thread.
                var threadDone = new Thread(() =>
                {
                    syncEvent.WaitOne();

                    Activity.RunOnUiThread(() =>
                    {
                        if (_bv is AccountManagementViewClass)
                        {
                            (_bv as AccountManagementViewClass).IsGenerationInProcess = false;
                        }

                        if (_bv is ClassViewEdit && (_bv as ClassViewEdit)._bv is AccountManagementViewClass)
                        {
                            ((_bv as ClassViewEdit)._bv as AccountManagementViewClass).IsGenerationInProcess = false;
                        }

                        HideLoadingOverlay();
                        // The screen leaves after generation whether or not AddDefaultStudents
                        // succeeded, since failures are only logged by the worker.
                        Activity.OnBackPressed();
                    });
                });

                threadDone.Start();
			};

			return rootView;
		}

        /// <summary>
        /// Any returning dialog clears _showDlg, whatever the request code or result. Every dialog
        /// started for a result here uses request code 1.
        /// </summary>
        public override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            _showDlg = false;
        }

		/// <summary>
		/// Returns false and opens one dialog for the first rule that fails, in this order: a zero
		/// count (skipped when ignoreZero is set), the subscription limit, then class capacity.
		/// Only the zero-count failure disables the button; the other failures leave its state
		/// unchanged. A full pass enables it.
		/// </summary>
		bool CheckUsersCount(int nBc, int nGc, bool ignoreZero = false)
		{
			bool bRet = true;

			if (!ignoreZero && nBc + nGc == 0)
			{
				var backgroundGradientDrawable5 = new GradientDrawable();
				backgroundGradientDrawable5.SetColor(Extensions.ColorExtensions.SetAlpha(Extensions.ColorExtensions.ToColor(Resource.Color.common_white, Context), 50));
                backgroundGradientDrawable5.SetCornerRadius(20 * lu);
				llBtnGen.Background = backgroundGradientDrawable5;
				llBtnGen.Enabled = false;

				var dlgIntent = new Intent(Activity, typeof(belveDex.Android.Activities.AccountManagement.Controls.ConfirmDlg));
                dlgIntent.PutExtra(belveDex.Android.Activities.AccountManagement.Controls.ConfirmDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("userVM_selectNumberOfStudents"));
                dlgIntent.PutExtra(belveDex.Android.Activities.AccountManagement.Controls.ConfirmDlg.PARAM_CANCEL_HIDDEN, true);

                _showDlg = true;
                StartActivityForResult(dlgIntent, 1);

				return false;
			}
			

			// Example: a class of 18 and 3 new students gives a total of 21. With an active
			// subscription allowing 20 this fails with the subscription dialog.
			int nNewUsersCount = nBc + nGc;
			int nTotalUsers = BaseViewModel.CurrentClassViewModel.NumberOfClassStudents + nNewUsersCount;

			// GetMaxStudentsFromSubscription falls back to the class maximum, but that limit is
			// only applied when a subscription is active.
			int nMaxStudents = GetMaxStudentsFromSubscription();
			if (IsSchoolSubscriptionActive() && nTotalUsers > nMaxStudents)
			{
                var dlgIntent = new Intent(Activity, typeof(belveDex.Android.Activities.AccountManagement.Controls.ConfirmDlg));
                dlgIntent.PutExtra(belveDex.Android.Activities.AccountManagement.Controls.ConfirmDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("classVM_UserSubscriptionConstraint"));
                dlgIntent.PutExtra(belveDex.Android.Activities.AccountManagement.Controls.ConfirmDlg.PARAM_CANCEL_HIDDEN, true);

                _showDlg = true;
                StartActivityForResult(dlgIntent, 1);      
                return false;
			}

			// Capacity is checked against the loaded Users count, whatever the subscription.
			// Example: 22 loaded plus 3 new is 25, which is over a class maximum of 24, so the
			// class-full dialog opens.
			if (nNewUsersCount + (BaseViewModel.CurrentClassViewModel.ChildrenVM as UserCollectionViewModel).Users.Count > BaseViewModel.CurrentClassViewModel.MaxNumberOfStudentsInClass)
			{
				var dlgIntent = new Intent(Activity, typeof(belveDex.Android.Activities.AccountManagement.Controls.ConfirmDlg));
                dlgIntent.PutExtra(belveDex.Android.Activities.AccountManagement.Controls.ConfirmDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("classVM_ClassIsFull"));
                dlgIntent.PutExtra(belveDex.Android.Activities.AccountManagement.Controls.ConfirmDlg.PARAM_CANCEL_HIDDEN, true);

                _showDlg = true;
                StartActivityForResult(dlgIntent, 1);   
                return false;
			}

			// Reached only when every rule passed. A fresh solid-white drawable replaces the faded
			// one and the button becomes enabled.
			var backgroundGradientDrawable5N = new GradientDrawable();
			backgroundGradientDrawable5N.SetColor(Extensions.ColorExtensions.ToColor(Resource.Color.common_white, Context));
            backgroundGradientDrawable5N.SetCornerRadius(20 * lu);
			llBtnGen.Background = backgroundGradientDrawable5N;
			llBtnGen.Enabled = true;

			return bRet;
		}

		/// <summary>
		/// Returns the subscription's current student limit when a subscription is active,
		/// otherwise the class's own maximum.
		/// </summary>
		int GetMaxStudentsFromSubscription()
		{
			if (IsSchoolSubscriptionActive())
			{
				return BaseViewModel.CurrentSchool.CurrentSubscription.CurrentMaxStudents;
			}

			return BaseViewModel.CurrentClassViewModel.MaxNumberOfStudentsInClass;
		}

		/// <summary>
		/// A subscription counts as active only if it exists, is enabled and is not cancelled.
		/// BaseViewModel.CurrentSchool itself must be non-null.
		/// </summary>
		bool IsSchoolSubscriptionActive()
		{
			return BaseViewModel.CurrentSchool.CurrentSubscription != null
				&& BaseViewModel.CurrentSchool.CurrentSubscription.IsEnabled
				&& !BaseViewModel.CurrentSchool.CurrentSubscription.IsCancelled;
		}

            
        /// <summary>
        /// Converts a 1-based number to spreadsheet column letters in bijective base 26. For 28:
        /// (27 % 26) = 1 gives 'B', then (28 - 2) / 26 = 1 gives 'A', so "AB". For 26: 25 gives 'Z'
        /// and the next value is 0, so "Z". Zero or negative input returns an empty string.
        /// </summary>
        public static string ExcelColumnFromNumber(int column)
		{
			string columnString = "";
            decimal columnNumber = column;
            while (columnNumber > 0)
            {
				decimal currentLetterNumber = (columnNumber - 1) % 26;
				// Adding 65, the character code of 'A', maps 0 to 25 onto 'A' to 'Z'.
				char currentLetter = (char)(currentLetterNumber + 65);
				columnString = currentLetter + columnString;
                // Subtracting the digit plus one before dividing makes the division exact, so the
                // loop moves on to the next higher letter.
                columnNumber = (columnNumber - (currentLetterNumber + 1)) / 26;
            }
            return columnString;
		}


		/// <summary>
		/// Maps four Language values to localization keys and falls back to the German key for any
		/// other value. The localized result then has its first letter capitalized.
		/// </summary>
		public string GetLanguageTitle(Language lang)
		{
			string sTitle = "";
			switch (lang)
			{
				case Language.German:
					sTitle = "german";
					break;
				case Language.English:
					sTitle = "english";
					break;
				case Language.Spanish:
					sTitle = "spanish";
					break;
				case Language.Ukrainian:
					sTitle = "ukrainian";
					break;
				default:
					sTitle = "german";
					break;
			}

            return UppercaseFirst(BaseViewModel.LocalizedString(sTitle));
		}

		/// <summary>
		/// Maps the current user's instruction language ID to either a language-name key or a
		/// language-code key, chosen by useShortVersion. Any ID not listed falls back to the
		/// English keys.
		/// </summary>
		public string GetInstructionLanguageString(bool useShortVersion = false)
		{
			string sLanguage = "";
			switch (BaseViewModel.CurrentUser.InstructionLanguageID)
			{
				case 2:
					sLanguage = useShortVersion ? "languageCode2" : "german";
					break;
				case 1:
					sLanguage = useShortVersion ? "languageCode1" : "english";
					break;
				case 4:
					sLanguage = useShortVersion ? "languageCode4" : "russian";
					break;
				case 3:
					sLanguage = useShortVersion ? "languageCode3" : "spanish";
					break;
                case 5:
                    sLanguage = useShortVersion ? "languageCode5" : "ukrainian";
                    break;
                default:
					sLanguage = useShortVersion ? "languageCode1" : "english";
					break;
			}
            return BaseViewModel.LocalizedString(sLanguage);
		}

        /// <summary>
        /// Culture-sensitive char.ToUpper on the first character only, e.g. "german" becomes
        /// "German". The rest of the string is kept as it is.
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


		#region IDisposable

		/// <summary>
		/// Attaches the back handler. UnregisterEvents detaches the same method, so the two calls
		/// must stay paired to avoid duplicate handlers.
		/// </summary>
		protected override void RegisterEvents()
		{
            _btnBack.Click += BtnBack_Click;
        }

		protected override void UnregisterEvents()
		{
            _btnBack.Click -= BtnBack_Click;
        }

		/// <summary>
		/// Hides the keyboard before leaving so it does not stay open over the previous screen.
		/// </summary>
		private void BtnBack_Click(object sender, EventArgs e)
		{
            HideKeyboard();
            Activity.OnBackPressed();
        }

        /// <summary>
        /// Does nothing when no view has focus, because the window token needed to hide the
        /// keyboard comes from the focused view. "input_method" is the system service name for
        /// InputMethodManager.
        /// </summary>
        void HideKeyboard()
        {
			if (Activity.CurrentFocus != null)
			{
                var mgr = (InputMethodManager)Activity.GetSystemService("input_method"); mgr.HideSoftInputFromWindow(Activity.CurrentFocus.WindowToken, 0);
			}
        }

        #endregion


    }
}
