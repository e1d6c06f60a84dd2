/*
 * Builds and runs the screen that creates or edits one school class: its name, target language and
 * grade, plus lists of its teachers and children. The constructor takes a lower-cased snapshot of
 * existing class names and decides which class view model to restore on exit. OnCreateView then
 * builds the whole view tree in code and wires every control. For a class that is already saved
 * (ID above zero), each change to name, language or grade goes straight to AttemptSave and flags
 * the parent AccountManagementViewClass to refresh. A new class is written only by Save from the
 * bottom button. Closing, deleting and saving end by setting CurrentClassViewModel and calling the
 * activity's OnBackPressed with _isBackInProcess raised around the call.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Common;
using Common.Enums;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Views.Animations;
using ViewModel;
using belveDex.Android.UIHelpers;
using belveDex.Android.Helpers;
using Android.Util;
using Android.Runtime;
using belveDex.Android.Activities.SignIn;
using belveDex.Android.Activities.AccountManagement.Controls;
using belveDex.Android.Extensions;

namespace belveDex.Android.Activities.AccountManagement
{
    /// <summary>
    /// Receives its parent screen and an optional class through the constructor. The parent is
    /// expected to be an AccountManagementViewClass, and results reach it through
    /// _neededRefreshData, UpdateClassData and UpdateClassUsers.
    /// </summary>
    [Activity(Label = "ClassViewEdit")]
    public class ClassViewEdit : BaseView
    {
        #region " - properties - "

        /// <summary>
        /// The view model being edited. Many branches test its Class.ID: above zero means the class
        /// is saved and edits are written at once; zero or below means it is new and waits for
        /// Save.
        /// </summary>
        ClassViewModel _classVM;
        /// <summary>
        /// Value that BaseViewModel.CurrentClassViewModel is set back to when the screen closes
        /// through Back, the Cancel handler or the leave confirmation. After a new class is saved
        /// it is replaced by that class.
        /// </summary>
        ClassViewModel _classVMPrevious;

        /// <summary>
        /// Assigned and unassigned user lists created by SetUsersLayout. They stay null until a
        /// teachers or children button has been pressed, which is why every reload path checks them
        /// first.
        /// </summary>
        UsersView _uvL;
        UsersView _uvR;

        LinearLayout _lLeft;
        LinearLayout _lRight;

        ImageView _btnBack;

        EditText _txtClassname;

        Button _btnTargetLang;
        Button _btnGrade;
        Button _btnTeachers;
        Button _btnChildren;
        Button _btnSave;

        /// <summary>
        /// Zero until a list button is pressed, then 1 for teachers or 2 for children. OnStart
        /// reads it to rebuild the same list when the screen starts again.
        /// </summary>
        int _currentSelection;

        ImageView _avatar;
        LinearLayout _llBtnSetup;
        LinearLayout _llBtnSetupPrev;

        /// <summary>
        /// Static, so a single value is shared by all instances of this screen, and nothing in this
        /// class assigns it.
        /// </summary>
        public static Common.Enums.Language TargetLang = Common.Enums.Language.German;

        /// <summary>
        /// Parent screen passed to the constructor and expected to be an
        /// AccountManagementViewClass. Refresh flags and updated class data are pushed to it.
        /// </summary>
        public BaseView _bv;
        /// <summary>
        /// True when the constructor got no class. It is not changed after a successful save; Save
        /// copies it before saving to choose the new-class branch.
        /// </summary>
        bool _IsNew;
        /// <summary>
        /// Passed to the parent's flag of the same name when the screen closes through Back, Cancel
        /// or the leave confirmation. Save sets it to true after a new class is created.
        /// </summary>
        public bool _neededRefreshData;
        bool _IsSavind = false;
        /// <summary>
        /// Public and raised only for the length of each OnBackPressed call this class makes, so
        /// code running inside that call can read it.
        /// </summary>
        public bool _isBackInProcess = false;
        /// <summary>
        /// The starting value of 10 pixels is replaced in OnCreate by a size taken from the
        /// display.
        /// </summary>
        int _fontSizeBig = 10;

        /// <summary>
        /// Lower-cased names of the classes that existed when the screen opened. Save and the name
        /// handler both check against it.
        /// </summary>
        List<string> _lsClasses = new List<string>();
        
        #endregion

        #region " - initialization - "

        /// <summary>
        /// Reads BaseViewModel.CurrentClassViewModel before the edited model is built, so a
        /// new-class screen that is cancelled can put back whatever was current. _IsNew depends
        /// only on whether schoolclass was passed.
        /// </summary>
        public ClassViewEdit(BaseView bv, ISchoolClass schoolclass = null)
        {
            this._IsNew = schoolclass == null;
            this._bv = bv;
            // Snapshot of existing class names, lower-cased, taken once at construction. Duplicate
            // checks compare against this list, so a name added elsewhere after this screen opens
            // is not seen. The cast assumes the parent is an AccountManagementViewClass whose
            // classes view holds a ClassesViewModel; any other parent throws here.
            this._lsClasses = ((bv as AccountManagementViewClass)._classesView._viewModel as ClassesViewModel).Classes.Select(x => x.ClassName.ToLower()).ToList();

            ClassViewModel curCVM = BaseViewModel.CurrentClassViewModel;
            // A null schoolclass yields a view model for a new class. Later code treats Class.ID
            // greater than zero as "already saved" and zero or below as "new".
            this._classVM = new ClassViewModel(10, 10, schoolclass, true);

            // For a new class the current class view model is kept so that cancelling can put it
            // back; for an existing class the edited model itself becomes the one restored on
            // leaving.
            if (schoolclass == null)
            {
                this._classVMPrevious = curCVM;
            }
            else
            {
                this._classVMPrevious = this._classVM;
            }
        }

        /// <summary>
        /// The base call runs first; after it, _fontSizeBig is worked out from the display metrics
        /// reached through Context.
        /// </summary>
        public override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Font size follows the shorter screen edge, for example 1080 by 2400 pixels gives
            // 1080 / 35 = 30 pixels. Only the text views built by SetTargetLanguagesLayout and
            // SetGradeLayout use it.
            _fontSizeBig = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 35;
        }

        /// <summary>
        /// Builds the screen in code and returns the view from the base class, with the content
        /// placed into Layout. At the back is a RelativeLayout holding a background image and a
        /// back button. Over it sits a vertical column with a title, a scrolling form and a bottom
        /// button panel. Which controls appear or are enabled depends on two things: whether
        /// Class.ID is above zero and whether the current user is an admin. Handlers are attached
        /// here as lambdas; the back button is wired separately in RegisterEvents.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = base.OnCreateView(inflater, container, savedInstanceState);
            RelativeLayout rl = new RelativeLayout(Context);

            // Full-size background image, scaled with CenterCrop so it fills the screen without
            // distortion.
            ImageView ivBG = new ImageView(Context);
            ivBG.SetScaleType(ImageView.ScaleType.CenterCrop);
            ivBG.SetImageResource(Resource.Drawable.bg_gradient);
            rl.AddView(ivBG, new RelativeLayout.LayoutParams(LP.MM));

            // The view is built anew when the screen comes back from the back stack.
            Layout.RemoveAllViews();
            Layout.AddView(rl);

            // Vertical column that holds the title, the scrolling form and the bottom panel. It is
            // added after the background, so it draws on top of it.
            LinearLayout border = new LinearLayout(Context);
            rl.AddView(border, new RelativeLayout.LayoutParams(LP.MM));

            // Round back button. Its Click handler is attached in RegisterEvents, not here.
            this._btnBack = new ImageView(Context);
            this._btnBack.SetScaleType(ImageView.ScaleType.CenterInside);
            this._btnBack.SetPadding((int)(2 * lu), (int)(2 * lu), (int)(2 * lu), (int)(2 * lu));
            this._btnBack.SetBackgroundResource(Resource.Drawable.round_button_dark);
            // Paddings scale with the screen: 1080 by 2400 gives a vertical padding of 1080 / 40 =
            // 27 pixels and a horizontal padding of 2400 / 10 = 240 pixels.
            int padding = Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels) / 40;
            int padding2 = Math.Max(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels) / 10;
            // The back button is a square one tenth of the shorter screen edge, pinned to the top
            // start corner. On a 1080 by 2400 screen that is 1080 / 10 = 108 pixels.
            int buttonBackWidth = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 10;
            var rlBackLP = new RelativeLayout.LayoutParams(buttonBackWidth, buttonBackWidth);
            rlBackLP.TopMargin = (int)(0);
            rlBackLP.LeftMargin = (int)(0);
            rlBackLP.AddRule(LayoutRules.AlignParentStart);
            this._btnBack.LayoutParameters = rlBackLP;
            rl.AddView(this._btnBack, rlBackLP);
            border.Orientation = Orientation.Vertical;
            // The horizontal inset uses padding2 and the vertical inset uses padding. The bottom
            // inset gets an extra amount so the bottom panel does not sit against the screen edge.
            border.SetPadding(padding2, padding, padding2, padding + (int)(15 * lu));

            TextView tvHeaderTitle = new TextView(Context);
            tvHeaderTitle.Text = BaseViewModel.LocalizedString("classVM_ClassProfile");
            tvHeaderTitle.SetTextColor(global::Android.Graphics.Color.White);
            tvHeaderTitle.Gravity = GravityFlags.Center;
            tvHeaderTitle.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
            // The title size is given in raw pixels as one twentieth of the shorter edge, for
            // example 1080 / 20 = 54 pixels.
            tvHeaderTitle.SetTextSize(ComplexUnitType.Px, Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 20);

            ImageView logo = new ImageView(Context);
            logo.SetImageResource(Resource.Drawable.logo);

            border.AddView(tvHeaderTitle, new LinearLayout.LayoutParams(LP.MW) { Gravity = GravityFlags.Center });

            ScrollView scroll = new ScrollView(Context);
            // Weight 1 lets the scroll view take the height left between the title and the bottom
            // panel, which is added to border later. A long form then scrolls instead of pushing
            // the buttons off screen.
            border.AddView(scroll, new LinearLayout.LayoutParams(LP.MW) { Gravity = GravityFlags.Center, Weight = 1});
            LinearLayout content = new LinearLayout(Context);
            scroll.AddView(content);
            content.Orientation = Orientation.Vertical;
            content.AddView(logo, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Center, BottomMargin = (int)(20 * lu), TopMargin = (int)(20 * lu) });

            // Rounded link that opens ClassListView for this class. Its visibility is decided in
            // two steps below: a teacher-list check, then the ID and role check.
            LinearLayout ll = new LinearLayout(Context);
            // Non-admins need the current teacher list before the visibility check below can tell
            // whether they teach this class.
            if (!BaseViewModel.CurrentUser.IsAdmin)
            {
                _classVM.TeachersViewModel.ReloadUsers();
            }
            // First pass at the roster link's visibility. The ID check further down can still
            // replace it with Gone.
            ll.Visibility = !BaseViewModel.CurrentUser.IsAdmin && !_classVM.TeachersViewModel.Users.Select(x=>x.ID).ToList().Contains(BaseViewModel.CurrentUser.ID) ? ViewStates.Invisible : ViewStates.Visible;
            ll.SetPadding((int)(5 * lu), (int)(5 * lu), (int)(5 * lu), (int)(5 * lu));
            GradientDrawable shape = new GradientDrawable();
            shape.SetColor(Resource.Color.title_color.ToColor(Context));
            shape.SetCornerRadius(20 * lu);
            ll.Background = shape;

            ImageView back = new ImageView(Context);
            back.SetScaleType(ImageView.ScaleType.FitStart);
            back.SetAdjustViewBounds(true);
            back.SetImageResource(Resource.Drawable.backbtn);
            ll.AddView(back, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.CenterVertical, Height = (int)(30 * lu) });

            // Opens the roster for this class; the child screen gets this screen as its parent
            // view.
            ll.Click += (object s, EventArgs e) =>
            {
                this.HideKeyboard();
                var next = new ClassListView(this._classVM);                
                next._bv = this;
                StartFragmentActivity(this, next);
            };

            // Set by a linear scan of the reloaded teacher list for the current user's ID; the
            // loop stops at the first match.
            bool isTeacher = false;
            // Unsaved classes have no teachers to look up, so isTeacher stays false for them.
            if (_classVM.Class.ID > 0)
            {
                _classVM.TeachersViewModel.ReloadUsers();
                foreach (var u in _classVM.TeachersViewModel.Users)
                {
                    if (u.ID == BaseViewModel.CurrentUser.ID)
                    {
                        isTeacher = true;
                        break;
                    }
                }
            }
            // The roster link is removed for classes with a negative ID and for non-admins who do
            // not teach the class. A class with ID zero keeps the visibility set earlier.
            if (_classVM.Class.ID < 0 || (!BaseViewModel.CurrentUser.IsAdmin && !isTeacher))
            {
                ll.Visibility = ViewStates.Gone;
            }
            // Right gravity puts the roster link at the end of the form column, above the input
            // rows.
            content.AddView(ll, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Right, BottomMargin = (int)(10 * lu) });

            #region Buttons
            // Two backgrounds mark field state. gradientButton fades from white at alpha 180 to
            // white at alpha 10 and marks read-only fields. gradientButtonU is opaque white, built
            // from two equal colour stops, and marks editable ones.
            Color color = Color.White;
            color.A = 10;
            Color color2 = Color.White;
            color2.A = 180;
            int startColor = color2.ToArgb();
            int endColor = color.ToArgb();
            GradientDrawable gradientButton = new GradientDrawable(GradientDrawable.Orientation.LeftRight, new int[] { startColor, endColor });
            gradientButton.SetCornerRadius(20 * lu);            
            Color colorU = Color.White;
            Color colorU2 = Color.White;
            int startColorU = colorU2.ToArgb();
            int endColorU = colorU2.ToArgb();
            GradientDrawable gradientButtonU = new GradientDrawable(GradientDrawable.Orientation.LeftRight, new int[] { startColorU, endColorU });
            gradientButtonU.SetCornerRadius(20 * lu);

            // Each label row gets its own GradientDrawable filled with baseColor, white at alpha
            // 50, with the same corner radius.
            Color baseColor = Color.White;
            baseColor.A = 50;
            Color baseColor2 = Color.White;
            baseColor2.A = 20;

            GradientDrawable backLblDrawable = new GradientDrawable();
            backLblDrawable.SetColor(baseColor);
            backLblDrawable.SetCornerRadius(20 * lu);

            GradientDrawable backLblDrawable2 = new GradientDrawable();
            backLblDrawable2.SetColor(baseColor);
            backLblDrawable2.SetCornerRadius(20 * lu);

            GradientDrawable backLblDrawable3 = new GradientDrawable();
            backLblDrawable3.SetColor(baseColor);
            backLblDrawable3.SetCornerRadius(20 * lu);

            GradientDrawable backLblDrawableD = new GradientDrawable();
            backLblDrawableD.SetColor(baseColor2);
            backLblDrawableD.SetCornerRadius(20 * lu);

            LinearLayout lLblName = new LinearLayout(Context);
            lLblName.Background = backLblDrawable;
            lLblName.SetGravity(GravityFlags.CenterVertical);
            LinearLayout lLblLanguage = new LinearLayout(Context);
            lLblLanguage.Background = backLblDrawable2;
            LinearLayout lLblGrade = new LinearLayout(Context);
            lLblGrade.Background = backLblDrawable3;
            // Form text uses 17 scaled pixels, so it follows the user's font-size setting, unlike
            // the pixel sizes computed from the screen elsewhere.
            var txtSize = 17;
            // Name and language labels get a fixed width of one fifth of the longer edge, 2400 / 5
            // = 480 pixels on a 1080 by 2400 screen, so the fields beside them start at the same
            // position. The grade label takes weight 1 instead, which pushes the grade stepper to
            // the right.
            int wLbl = Math.Max(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels) / 5;
            TextView tvLblName = new TextView(Context);
            tvLblName.SetTextColor(global::Android.Graphics.Color.White);
            tvLblName.Text = BaseViewModel.LocalizedString("classVM_ClassName");
            tvLblName.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
            tvLblName.SetTextSize(ComplexUnitType.Sp, txtSize);

            lLblName.AddView(tvLblName, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Left | GravityFlags.CenterVertical, LeftMargin = (int)(20 * lu), Width = wLbl });
            TextView tvLblLanguage = new TextView(Context);
            tvLblLanguage.SetTextColor(global::Android.Graphics.Color.White);
            tvLblLanguage.Text = BaseViewModel.LocalizedString("classVM_Language");
            tvLblLanguage.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
            tvLblLanguage.SetTextSize(ComplexUnitType.Sp, txtSize);
            lLblLanguage.AddView(tvLblLanguage, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Left | GravityFlags.CenterVertical, LeftMargin = (int)(20 * lu), Width = wLbl });
            TextView tvLblGrade = new TextView(Context);
            tvLblGrade.SetTextColor(global::Android.Graphics.Color.White);
            tvLblGrade.Text = BaseViewModel.LocalizedString("classVM_Grade");
            tvLblGrade.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
            tvLblGrade.SetTextSize(ComplexUnitType.Sp, txtSize);
            lLblGrade.AddView(tvLblGrade, new LinearLayout.LayoutParams(LP.WW) { Weight = 1, Gravity = GravityFlags.Left | GravityFlags.CenterVertical, LeftMargin = (int)(20 * lu) });

            // Class name field with a transparent base. Its background is replaced below depending
            // on whether it is enabled.
            EditText edName = new EditText(Context);
            edName.SetBackgroundColor(Color.Transparent);
            // Only admins may rename a class. The disabled field gets the faded gradient
            // background so it looks read-only.
            if (!BaseViewModel.CurrentUser.IsAdmin)
            {
                edName.Enabled = false;
            }
            edName.Background = edName.Enabled ? gradientButtonU : gradientButton;
            edName.SetTextSize(ComplexUnitType.Sp, txtSize);
            edName.SetTextColor(Resource.Color.title_color.ToColor(Context));
            edName.SetHintTextColor(Resource.Color.title_color.ToColor(Context).SetAlpha(25));
            edName.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
            edName.SetPadding((int)(10 * lu), 0, (int)(10 * lu), 0);
            edName.SetMaxLines(1);
            // Single-line text input that capitalises each word as it is typed.
            edName.InputType = global::Android.Text.InputTypes.ClassText | global::Android.Text.InputTypes.TextFlagCapWords;
            edName.SetLines(1);
            edName.Hint = BaseViewModel.LocalizedString("classVM_ClassName");

            // The text is filled in before TextChanged is hooked up, so loading the current name
            // does not trigger a save.
            if (_classVM.Class != null)
            {
                edName.Text = this._classVM.Class.ClassName;
            }
            // Runs on every keystroke. For a saved class each change is written at once, so the
            // stored name follows the typing character by character.
            edName.TextChanged += (object s, global::Android.Text.TextChangedEventArgs e) =>
            {
                // Duplicate checking and the snapshot update apply only to saved classes. For a
                // new class the typed name is only copied into the view model, and Save checks it
                // for duplicates later.
                if (this._classVM.Class != null && this._classVM.Class.ID > 0)
                {
                    // The comparison against the snapshot ignores case, but the check against the
                    // class's own current name is case-sensitive. Changing only the letter case of
                    // the current name therefore counts as a clash and shows the dialog. The
                    // return skips the save, so the view model keeps its previous name.
                    if (this._lsClasses.Contains(edName.Text.Trim().ToLower()) && !this._classVM.ClassName.Equals(edName.Text.Trim()))
                    {
                        Intent i = new Intent(this.Activity, typeof(ConfirmDlg));
                        i.PutExtra(ConfirmDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("classVM_AlreadyExists"));
                        i.PutExtra(ConfirmDlg.PARAM_CANCEL_HIDDEN, true);
                        StartActivity(i);
                        return;
                    }

                    // Keeps the snapshot in step with the renamed class, so the class's own new
                    // name does not later show up as a duplicate of itself.
                    int iIndex = this._lsClasses.IndexOf(this._classVM.ClassName?.ToLower());
                    if (iIndex >= 0)
                    {
                        // For example, renaming "Class A" to "Class B" replaces "class a" with
                        // "class b" in the snapshot and marks the parent for refresh.
                        this._lsClasses[iIndex] = edName.Text.Trim().ToLower();
                        (this._bv as AccountManagementViewClass)._neededRefreshData = true;
                    }
                }

                // The trimmed text is stored, so leading and trailing spaces do not reach the
                // class name, even though the field itself keeps them.
                this._classVM.ClassName = edName.Text.Trim();
                if (this._classVM.Class != null)
                {
                    // The view model's ClassName and the underlying Class.ClassName are kept
                    // equal, since UpdateClassData below is given the Class object.
                    this._classVM.Class.ClassName = this._classVM.ClassName;
                }
                // Class is dereferenced here without the null check used just above.
                if (this._classVM.Class.ID > 0)
                {
                    // For a saved class, AttemptSave is called directly on the UI thread on every
                    // change and its result is not checked. The parent is then given the updated
                    // Class.
                    this._classVM.AttemptSave();
                    if (this._bv != null && this._bv is AccountManagementViewClass)
                    {
                        (_bv as AccountManagementViewClass)._neededRefreshData = true;
                        (this._bv as AccountManagementViewClass).UpdateClassData(this._classVM.Class);
                    }
                }
            };
            lLblName.AddView(edName, new LinearLayout.LayoutParams(LP.MM) { Gravity = GravityFlags.Right });

            LinearLayout pwTargetLang = new LinearLayout(Context);
            pwTargetLang.SetGravity(GravityFlags.CenterVertical);
            // The language can only be picked before the first save. Saved classes get the faded
            // background, a disabled label and a hidden arrow.
            pwTargetLang.Background = this._classVM.Class.ID > 0 ? gradientButton : gradientButtonU;
            TextView tvCombo = new TextView(Context);
            // Disabling the label stops its Click handler from firing, which is what locks the
            // language picker once the class is saved.
            tvCombo.Enabled = _classVM.Class.ID <= 0;
            tvCombo.SetTextSize(ComplexUnitType.Sp, txtSize);
            tvCombo.SetTextColor(Resource.Color.title_color.ToColor(Context));
            tvCombo.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
            tvCombo.Text = GetLanguageTitle(_classVM.Language); //Language title being set here
            ImageView pwTargetLangPW = new ImageView(Context);
            pwTargetLangPW.Visibility = _classVM.Class.ID > 0 ? ViewStates.Invisible : ViewStates.Visible;
            pwTargetLangPW.SetScaleType(ImageView.ScaleType.CenterInside);
            pwTargetLangPW.SetAdjustViewBounds(true);
            pwTargetLangPW.SetImageResource(Resource.Drawable.arrow_combo);
            pwTargetLang.AddView(tvCombo, new LinearLayout.LayoutParams(LP.WW) { Weight = 1, Gravity = GravityFlags.CenterVertical, LeftMargin = (int)(10 * lu) });
            pwTargetLang.AddView(pwTargetLangPW, new LinearLayout.LayoutParams((int)(30 * lu), (int)(30 * lu)) { Gravity = GravityFlags.CenterVertical, RightMargin = (int)(5 * lu)});
            
            lLblLanguage.AddView(pwTargetLang, new LinearLayout.LayoutParams(LP.WM) { Weight = 1 });

            LinearLayout llGrade = new LinearLayout(Context);
            llGrade.SetGravity(GravityFlags.Center);
            llGrade.WeightSum = 3;
            LinearLayout lGradeLeft = new LinearLayout(Context);
            // The English flag row is shown only when English is among the target languages.
            lGradeLeft.Visibility = BaseViewModel.TargetLanguages.FirstOrDefault(x => x.ID == (int)Common.Enums.Language.English) != null ? ViewStates.Visible : ViewStates.Gone;
            ImageView imageViewGB = new ImageView(Context);
            imageViewGB.SetScaleType(ImageView.ScaleType.CenterInside);
            imageViewGB.SetImageResource(Resource.Drawable.en);
            lGradeLeft.AddView(imageViewGB, new LinearLayout.LayoutParams((int)(45 * lu), (int)(45 * lu)) { RightMargin = (int)(10 * lu) });
            lGradeLeft.AddView(llGrade, new LinearLayout.LayoutParams(LP.MW));

            LinearLayout lGradeCenter = new LinearLayout(Context);
            lGradeCenter.SetGravity(GravityFlags.Center);
            ImageView imageView1 = new ImageView(Context);
            imageView1.SetScaleType(ImageView.ScaleType.CenterInside);
            imageView1.SetImageResource(Resource.Drawable.de);
            ImageView imageView2 = new ImageView(Context);
            imageView2.SetScaleType(ImageView.ScaleType.CenterInside);
            imageView2.SetImageResource(Resource.Drawable.es);
            ImageView imageView3 = new ImageView(Context);
            imageView3.SetScaleType(ImageView.ScaleType.CenterInside);
            imageView3.SetImageResource(Resource.Drawable.uk);
            lGradeCenter.AddView(imageView1, new LinearLayout.LayoutParams((int)(45 * lu), (int)(45 * lu)));
            lGradeCenter.AddView(imageView2, new LinearLayout.LayoutParams((int)(45 * lu), (int)(45 * lu)) { LeftMargin = (int)(10 * lu) });
            lGradeCenter.AddView(imageView3, new LinearLayout.LayoutParams((int)(45 * lu), (int)(45 * lu)) { LeftMargin = (int)(10 * lu) });
            llGrade.AddView(lGradeCenter, new LinearLayout.LayoutParams(LP.WM) { Weight = 1, Width = 0, Gravity = GravityFlags.Center });

            // Grade stepper: an upward arrow, the current number in a raised white pill, and a
            // downward arrow. The top arrow decrements the grade and the bottom arrow increments
            // it.
            LinearLayout pLGrade = new LinearLayout(Context);
            pLGrade.Elevation = 3 * lu;
            pLGrade.TranslationZ = 3 * lu;
            pLGrade.SetGravity(GravityFlags.CenterVertical);
            GradientDrawable gpName = new GradientDrawable();
            gpName.SetColor(Color.White.SetAlpha(25));
            gpName.SetCornerRadius(20 * lu);
            GradientDrawable gpNamePrev = new GradientDrawable();
            gpNamePrev.SetColor(Color.White.SetAlpha(20));
            gpNamePrev.SetCornerRadius(20 * lu);
            pLGrade.Background = gpName;
            ImageView pLGradePrev = new ImageView(Context);
            pLGradePrev.SetAlpha(255);
            pLGradePrev.SetScaleType(ImageView.ScaleType.CenterInside);
            pLGradePrev.SetAdjustViewBounds(true);
            pLGradePrev.SetImageResource(Resource.Drawable.arrow_combo_top);
            TextView tvPLGradeCount = new TextView(Context);
            GradientDrawable gpCount = new GradientDrawable();
            gpCount.SetColor(Color.White);
            gpCount.SetCornerRadius(20 * lu);
            GradientDrawable gpCountPrev = new GradientDrawable();
            gpCountPrev.SetColor(Color.White.SetAlpha(50));
            gpCountPrev.SetCornerRadius(20 * lu);
            tvPLGradeCount.Background = gpCount;
            // Any grade outside 0 to 11 is reset to 0, which keeps the arrow buttons below within
            // the same range.
            if (_classVM.Grade < 0 || _classVM.Grade > 11)
            {
                _classVM.Grade = 0;
            }
            // The label text is the only state the arrow handlers read, so it is set from the
            // grade after the range reset.
            tvPLGradeCount.Text = _classVM.Grade.ToString();
            tvPLGradeCount.SetTextSize(ComplexUnitType.Sp, txtSize);
            tvPLGradeCount.SetTextColor(Resource.Color.title_color.ToColor(Context));
            tvPLGradeCount.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
            tvPLGradeCount.Gravity = GravityFlags.Center;
            tvPLGradeCount.Elevation = 3 * lu;
            tvPLGradeCount.TranslationZ = 3 * lu;
            ImageView pLGradeNext = new ImageView(Context);
            pLGradeNext.SetAlpha(255);
            pLGradeNext.SetScaleType(ImageView.ScaleType.CenterInside);
            pLGradeNext.SetAdjustViewBounds(true);
            pLGradeNext.SetImageResource(Resource.Drawable.arrow_combo_bot);
            pLGrade.AddView(pLGradePrev, new LinearLayout.LayoutParams((int)(30 * lu), (int)(30 * lu)) { Gravity = GravityFlags.CenterVertical, LeftMargin = (int)(10 * lu), RightMargin = (int)(10 * lu) });
            pLGrade.AddView(tvPLGradeCount, new LinearLayout.LayoutParams((int)(35 * lu), (int)(35 * lu)) { Gravity = GravityFlags.CenterVertical });
            pLGrade.AddView(pLGradeNext, new LinearLayout.LayoutParams((int)(30 * lu), (int)(30 * lu)) { Gravity = GravityFlags.CenterVertical, LeftMargin = (int)(10 * lu), RightMargin = (int)(10 * lu) });
            // The stepper is sized to its content and placed at the right end of the grade row.
            lLblGrade.AddView(pLGrade, new LinearLayout.LayoutParams(LP.WM) { Gravity = GravityFlags.Right });

            // The picker entries come from GetLanguages and the chosen index is mapped through
            // GetLanguagesEnum. Both methods must build their lists in the same order, or a tap
            // selects a different language than the one shown.
            tvCombo.Click += (object s1, EventArgs e1) =>
            {
                this.HideKeyboard();                
                List<string> languages = GetLanguages();
                // The dialog is skipped when the host activity is finishing; building it against a
                // dying window would fail.
                if (this.Context != null && !(this.Context as Activity).IsFinishing)
                {
                    // The items are the localized names of the enabled target languages, in the
                    // order GetLanguages builds them. ev.Which is the index of the tapped item.
                    new AlertDialog.Builder(this.Context).SetItems(languages.ToArray(), (object s, DialogClickEventArgs ev) =>
                    {
                        List<Common.Enums.Language> langs = GetLanguagesEnum();
                         // The enum goes into the view model, and its integer value goes into the
                         // class's LanguageID.
                         _classVM.Language = langs[ev.Which];
                        this._classVM.Class.LanguageID = (int)langs[ev.Which];
                        tvCombo.Text = GetLanguageTitle(_classVM.Language);
                        // Grade is already kept at zero or above, so this check never changes
                        // anything as written.
                        var newgrade = 0;
                        if (_classVM.Grade < newgrade)
                        {
                            _classVM.Grade = newgrade;
                            tvPLGradeCount.Text = newgrade.ToString();
                        }
                        if (this._classVM.Class.ID > 0)
                        {
                            this._classVM.AttemptSave();
                            if (this._bv != null && this._bv is AccountManagementViewClass)
                            {
                                (_bv as AccountManagementViewClass)._neededRefreshData = true;
                                (this._bv as AccountManagementViewClass).UpdateClassData(this._classVM.Class);
                            }
                        }
                    }).Create().Show();
                }
            };
            pLGradePrev.Click += (object s, EventArgs e) =>
            {
                this.HideKeyboard();                
                // An asterisk counts as zero here, so the decrement is skipped. The Next handler
                // does not accept "*" and would throw on it.
                int level = int.Parse(tvPLGradeCount.Text == "*" ? "0" : tvPLGradeCount.Text);
                // Zero is the lower limit. At 0 the press changes nothing, and no save runs.
                if (level > 0)
                {
                    level--;
                    tvPLGradeCount.Text = level.ToString();
                    // Label and view model are updated together, because the next press parses the
                    // label rather than reading _classVM.Grade.
                    _classVM.Grade = level;
                    if (_classVM.Class.ID > 0)
                    {
                        _classVM.AttemptSave();
                        if (this._bv != null && this._bv is AccountManagementViewClass)
                        {
                            (_bv as AccountManagementViewClass)._neededRefreshData = true;
                            (this._bv as AccountManagementViewClass).UpdateClassData(this._classVM.Class);
                        }
                    }
                }
            };
            pLGradeNext.Click += (object s, EventArgs e) =>
            {
                this.HideKeyboard();
                // The value is parsed from the label. For example, a label of 10 becomes 11 and is
                // saved for a saved class; a label of 11 fails the check below and nothing
                // happens.
                int level = int.Parse(tvPLGradeCount.Text);
                // 11 is the highest grade; presses beyond it are ignored.
                if (level < 11)
                {
                    level = level + 1;
                    tvPLGradeCount.Text = level.ToString();
                    _classVM.Grade = level;
                    if (_classVM.Class.ID > 0)
                    {
                        _classVM.AttemptSave();
                        if (this._bv != null && this._bv is AccountManagementViewClass)
                        {
                            (_bv as AccountManagementViewClass)._neededRefreshData = true;
                            (this._bv as AccountManagementViewClass).UpdateClassData(this._classVM.Class);
                        }
                    }
                }
            };

            LinearLayout lIsCapitalizedText = new LinearLayout(Context);
            lIsCapitalizedText.SetGravity(GravityFlags.Center);
            lIsCapitalizedText.WeightSum = 3;
            TextView tvIsCapitalizedText = new TextView(Context);
            tvIsCapitalizedText.SetTextColor(global::Android.Graphics.Color.White);
            tvIsCapitalizedText.Text = BaseViewModel.LocalizedString("userVM_LevelUp");
            tvIsCapitalizedText.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
            tvIsCapitalizedText.SetTextSize(ComplexUnitType.Sp, txtSize);
            lIsCapitalizedText.AddView(tvIsCapitalizedText, new LinearLayout.LayoutParams(LP.WW) { Weight = 2, Width = 0});
            TextView tvIsCapitalizedTextTitle = new TextView(Context);
            tvIsCapitalizedTextTitle.SetTextColor(global::Android.Graphics.Color.White);
            tvIsCapitalizedTextTitle.Text = BaseViewModel.LocalizedString("userVM_ActivateQuestions");
            tvIsCapitalizedTextTitle.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
            tvIsCapitalizedTextTitle.SetTextSize(ComplexUnitType.Sp, txtSize);
            tvIsCapitalizedTextTitle.Gravity = GravityFlags.Center;
            lIsCapitalizedText.AddView(tvIsCapitalizedTextTitle, new LinearLayout.LayoutParams(LP.WW) { Weight = 1, Width = 0, Gravity = GravityFlags.Center});

            // The three form rows share the same fixed height. The grade row has a larger bottom
            // margin to separate it from the user lists.
            content.AddView(lLblName, new LinearLayout.LayoutParams(LP.MW) { Gravity = GravityFlags.Center, BottomMargin = (int)(10 * lu), Height = (int)(40 * lu) });
            content.AddView(lLblLanguage, new LinearLayout.LayoutParams(LP.MW) { Gravity = GravityFlags.Center, BottomMargin = (int)(10 * lu), Height = (int)(40 * lu) });
            content.AddView(lLblGrade, new LinearLayout.LayoutParams(LP.MW) { Gravity = GravityFlags.Center, BottomMargin = (int)(40 * lu), Height = (int)(40 * lu) });
            RelativeLayout rlIsCapitalized = new RelativeLayout(Context);
            // This capitalisation option is built but always hidden, so its click handler cannot
            // currently be reached from the UI.
            rlIsCapitalized.Visibility = ViewStates.Gone;
            ImageView imCheck = new ImageView(Context);
            imCheck.SetScaleType(ImageView.ScaleType.CenterInside);
            imCheck.SetAdjustViewBounds(true);
            // The check image starts from the class's IsCapitalizedText flag: the ok drawable when
            // it is set, the empty drawable otherwise.
            imCheck.SetImageResource(this._classVM.Class.IsCapitalizedText ? Resource.Drawable.ok:Resource.Drawable.empty);
            TextView lblCheck = new TextView(Context);
            lblCheck.Id = View.GenerateViewId();
            lblCheck.Text = BaseViewModel.LocalizedString("userVM_IsCapitalizedText");
            lblCheck.SetTextColor(global::Android.Graphics.Color.White);
            lblCheck.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
            lblCheck.SetTextSize(ComplexUnitType.Sp, txtSize);
            var paramImCheck = new RelativeLayout.LayoutParams((int)(40 * lu), (int)(40 * lu));
            // The check image is placed at the start of the centred label, so lblCheck needs a
            // generated ID for this rule to refer to.
            paramImCheck.AddRule(LayoutRules.StartOf, lblCheck.Id);
            paramImCheck.MarginEnd = (int)(5 * lu);
            rlIsCapitalized.AddView(imCheck, paramImCheck);
            var paramlblCheck = new RelativeLayout.LayoutParams(LP.WW);
            paramlblCheck.AddRule(LayoutRules.CenterHorizontal);
            paramlblCheck.AddRule(LayoutRules.CenterVertical);
            rlIsCapitalized.AddView(lblCheck, paramlblCheck);
            content.AddView(rlIsCapitalized, new LinearLayout.LayoutParams(LP.MW) { BottomMargin = (int)(10 * lu) });

            // A saved class's teachers and pupils, each list shown below its button.
            LinearLayout llUsers = new LinearLayout(Context);
            llUsers.Visibility = _classVM.Class.ID > 0 ? ViewStates.Visible : ViewStates.Gone;
            this._btnTeachers = new Button(Context) { Text = _classVM.StrTeachers };
            this._btnChildren = new Button(Context) { Text = _classVM.StrChildren };
            this._lRight = new LinearLayout(Context) { Orientation = Orientation.Vertical };
            // Each button records its choice in _currentSelection, highlights itself and rebuilds
            // _lRight with the matching list. OnStart replays the same three steps.
            this._btnTeachers.Click += (s, e) => { this._currentSelection = 1; SetButtonsSelection(this._btnTeachers); SetUsersLayout(this._lRight, true); };
            this._btnChildren.Click += (s, e) => { this._currentSelection = 2; SetButtonsSelection(this._btnChildren); SetUsersLayout(this._lRight, false); };
            llUsers.AddView(this._btnTeachers, new LinearLayout.LayoutParams(LP.WW) { Weight = 1 });
            llUsers.AddView(this._btnChildren, new LinearLayout.LayoutParams(LP.WW) { Weight = 1 });
            content.AddView(llUsers, LP.MW);
            content.AddView(this._lRight, LP.MW);
            rlIsCapitalized.Click += (object s, EventArgs e) =>
            {
                // The flag and the icon change at once. For a new class only the in-memory flag
                // changes here.
                this._classVM.Class.IsCapitalizedText = !this._classVM.Class.IsCapitalizedText;
                imCheck.SetImageResource(this._classVM.Class.IsCapitalizedText ? Resource.Drawable.ok : Resource.Drawable.empty);
                if (this._classVM.Class.ID > 0)
                {
                    ShowLoadingOverlay();
                    // The save and the per-child updates run off the UI thread because each one is
                    // a blocking call. The overlay stays up until the results are posted back.
                    new Thread(() =>
                    {
                        if (this._classVM.AttemptSave())
                        {
                            // Each child's capitalisation setting is copied from the class and
                            // saved one by one, but only if the class save succeeded. A failed
                            // child save is not reported.
                            this._classVM.ChildrenVM.ReloadUsers();
                            var users = this._classVM.ChildrenVM.Users;
                            foreach (var user in users)
                            {
                                ChildViewModel cvm = new ChildViewModel(10, 10, user, true);
                                cvm.User.IsCapitalizedText = this._classVM.Class.IsCapitalizedText;                                
                                cvm.Save();
                            }
                        }
                        // The UI update runs whether or not the class save succeeded, so the
                        // parent's user data is refreshed and the overlay is hidden on both paths.
                        this.Activity.RunOnUiThread(() =>
                        {
                            if (this._bv != null && this._bv is AccountManagementViewClass)
                            {
                                (this._bv as AccountManagementViewClass).UpdateClassUsers();
                            }
                            HideLoadingOverlay();
                        });
                    }).Start();                    
                }
            };

            // Holds the action buttons. Which ones are added depends on class state and role,
            // further down.
            LinearLayout bottomPanel = new LinearLayout(Context);
            bottomPanel.SetGravity(GravityFlags.Center);
            border.AddView(bottomPanel, new LinearLayout.LayoutParams(LP.MW));

            // Green button with the ok icon and the short save-changes label. New classes get it
            // as their only action, and its click starts Save.
            LinearLayout btn = new LinearLayout(Context);
            btn.SetPadding((int)(10 * lu), (int)(5 * lu), (int)(5 * lu), (int)(5 * lu));
            GradientDrawable shapeGreen = new GradientDrawable();
            shapeGreen.SetColor(Resource.Color.title_color.ToColor(Context));
            shapeGreen.SetCornerRadius(20 * lu);
            btn.Background = shapeGreen;

            ImageView backGreen = new ImageView(Context);
            backGreen.SetScaleType(ImageView.ScaleType.FitStart);
            backGreen.SetAdjustViewBounds(true);
            backGreen.SetImageResource(Resource.Drawable.ok);
            btn.AddView(backGreen, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.CenterVertical, Height = (int)(30 * lu) });

            TextView closeGreen = new TextView(Context);
            closeGreen.Text = BaseViewModel.LocalizedString("userVM_SaveChangesShort");
            closeGreen.SetAllCaps(false);
            closeGreen.SetTextColor(global::Android.Graphics.Color.White);
            closeGreen.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
            closeGreen.SetPadding((int)(5 * lu), 0, (int)(15 * lu), 0);
            closeGreen.Gravity = GravityFlags.Center;
            closeGreen.SetTextSize(ComplexUnitType.Sp, 17);
            btn.AddView(closeGreen, new LinearLayout.LayoutParams(LP.MW) { Gravity = GravityFlags.Center });

            LinearLayout lRed = new LinearLayout(Context);
            lRed.SetPadding((int)(10 * lu), (int)(5 * lu), (int)(5 * lu), (int)(5 * lu));
            GradientDrawable shapeRed = new GradientDrawable();
            shapeRed.SetColor(Resource.Color.red_color.ToColor(Context));
            shapeRed.SetCornerRadius(20 * lu);
            lRed.Background = shapeRed;

            ImageView backRed = new ImageView(Context);
            backRed.SetScaleType(ImageView.ScaleType.FitStart);
            backRed.SetAdjustViewBounds(true);
            backRed.SetImageResource(Resource.Drawable.closebtn);
            lRed.AddView(backRed, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.CenterVertical, Height = (int)(30 * lu) });

            TextView closeRed = new TextView(Context);
            closeRed.Text = BaseViewModel.LocalizedString("baseVM_cancelalert");
            closeRed.SetAllCaps(false);
            closeRed.SetTextColor(global::Android.Graphics.Color.White);
            closeRed.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
            closeRed.SetPadding((int)(5 * lu), 0, (int)(15 * lu), 0);
            closeRed.Gravity = GravityFlags.Center;
            closeRed.SetTextSize(ComplexUnitType.Sp, 15);
            lRed.AddView(closeRed, new LinearLayout.LayoutParams(LP.MW) { Gravity = GravityFlags.Center });

            // Carries the email image and the delete label. Its click opens the delete
            // confirmation.
            LinearLayout lMailSend = new LinearLayout(Context);
            lMailSend.SetPadding((int)(10 * lu), (int)(5 * lu), (int)(5 * lu), (int)(5 * lu));
            GradientDrawable shapeMailSend = new GradientDrawable();
            shapeMailSend.SetColor(Resource.Color.red_color.ToColor(Context));
            shapeMailSend.SetCornerRadius(20 * lu);
            lMailSend.Background = shapeMailSend;

            ImageView backMailSend = new ImageView(Context);
            backMailSend.SetScaleType(ImageView.ScaleType.FitStart);
            backMailSend.SetAdjustViewBounds(true);
            backMailSend.SetImageResource(Resource.Drawable.email);
            lMailSend.AddView(backMailSend, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.CenterVertical, Height = (int)(30 * lu) });

            TextView closeMailSend = new TextView(Context);
            closeMailSend.Text = BaseViewModel.LocalizedString("userVM_Delete");
            closeMailSend.SetAllCaps(false);
            closeMailSend.SetTextColor(global::Android.Graphics.Color.White);
            closeMailSend.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
            closeMailSend.SetPadding((int)(5 * lu), 0, (int)(15 * lu), 0);
            closeMailSend.Gravity = GravityFlags.Center;
            closeMailSend.SetTextSize(ComplexUnitType.Sp, 17);
            lMailSend.AddView(closeMailSend, new LinearLayout.LayoutParams(LP.MW) { Gravity = GravityFlags.Center });

            // Setup button that opens ClassSetup. It is kept in a field so OnStart can make it
            // visible again.
            this._llBtnSetup = new LinearLayout(Context);
            this._llBtnSetup.SetPadding((int)(10 * lu), (int)(5 * lu), (int)(5 * lu), (int)(5 * lu));
            GradientDrawable shapeBlue = new GradientDrawable();
            shapeBlue.SetColor(Resource.Color.title_color.ToColor(Context));
            shapeBlue.SetCornerRadius(20 * lu);
            this._llBtnSetup.Background = shapeBlue;

            ImageView backBlue = new ImageView(Context);
            backBlue.SetScaleType(ImageView.ScaleType.FitStart);
            backBlue.SetAdjustViewBounds(true);
            backBlue.SetImageResource(Resource.Drawable.setup);
            this._llBtnSetup.AddView(backBlue, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.CenterVertical, Height = (int)(30 * lu) });

            TextView closeBlue = new TextView(Context);
            closeBlue.Text = BaseViewModel.LocalizedString("baseVM_setup");
            closeBlue.SetAllCaps(false);
            closeBlue.SetTextColor(global::Android.Graphics.Color.White);
            closeBlue.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
            closeBlue.SetPadding((int)(5 * lu), 0, (int)(15 * lu), 0);
            closeBlue.Gravity = GravityFlags.Center;
            closeBlue.SetTextSize(ComplexUnitType.Sp, 17);
            this._llBtnSetup.AddView(closeBlue, new LinearLayout.LayoutParams(LP.MW) { Gravity = GravityFlags.Center });

            // Each bottom button is one quarter of the longer edge wide, for example 2400 / 4 =
            // 600 pixels on a 1080 by 2400 screen.
            int widthBtn = Math.Max(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 4;

            this._llBtnSetupPrev = new LinearLayout(Context);
            // Saved classes get Delete and, for admins, Setup, with a flexible spacer between
            // them. New classes get only the Save button. The Cancel button (lRed) is built but
            // never added to the panel.
            if (_classVM.Class.ID > 0)
            {
                bottomPanel.AddView(lMailSend, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Center, Width = widthBtn });
                if (BaseViewModel.CurrentUser.IsAdmin)
                {
                    // _llBtnSetupPrev is an empty layout with weight 1. It takes the free width
                    // and pushes Setup to the far end, away from Delete.
                    bottomPanel.AddView(this._llBtnSetupPrev, new LinearLayout.LayoutParams(LP.WW) { Weight = 1 });
                    bottomPanel.AddView(this._llBtnSetup, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Center, Width = widthBtn });
                }
            }
            else
            {
                bottomPanel.AddView(btn, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Center, Width = widthBtn });
            }

            this._llBtnSetup.Click += (object s, EventArgs e) =>
            {
                // ClassSetup is given this screen in its constructor and is started as a child
                // screen, the same way ClassListView is.
                ClassSetup classSetup = new ClassSetup(this);
                StartFragmentActivity(this, classSetup);
            };

            lRed.Click += (object s, EventArgs e) =>
            {
                var cls = this._bv as AccountManagementViewClass;
                // Restores the previous class and passes the refresh flag on, the same steps as
                // the saved-class branch of BtnBack_Click.
                BaseViewModel.CurrentClassViewModel = this._classVMPrevious;
                if (this._bv != null && this._bv is AccountManagementViewClass)
                {
                    (this._bv as AccountManagementViewClass)._neededRefreshData = this._neededRefreshData;
                }
                // The flag is true only while OnBackPressed runs, presumably so back handling can
                // tell this programmatic close apart from a user's back press.
                this._isBackInProcess = true;
                this.Activity.OnBackPressed();
                this._isBackInProcess = false;                
            };
            btn.Click += (object s, EventArgs e) =>
            {
                this.HideKeyboard();
                // With no connection nothing is saved: the overlay is not raised and only the
                // connection warning is shown.
                bool isConnectionActive = CheckReachability();
                if (isConnectionActive)
                {
                    // The log text says delete, but this handler saves a new class.
                    BaseViewModel.LogMessage("BtnDelete Class");
                    // The overlay is hidden later by Save on the UI thread, whether the save
                    // succeeds or fails or the name is a duplicate.
                    ShowLoadingOverlay();
                    this.Save();
                }
                else
                {
                    this.PresentConnectionWarning();
                }
            };

            // Non-admins see the grade control faded and disabled, and the Delete button is made
            // invisible but still takes up its space.
            if (!BaseViewModel.CurrentUser.IsAdmin)
            {                
                lMailSend.Visibility = ViewStates.Invisible;
                pLGrade.Background = gpNamePrev;
                pLGradePrev.Enabled = false;
                pLGradeNext.Enabled = false;
                pLGradeNext.SetAlpha(100);
                tvPLGradeCount.Background = gpCountPrev;
                pLGradePrev.SetAlpha(100);
            }
            lMailSend.Click += (object s, EventArgs e) =>
            {
                Intent i = new Intent(this.Activity, typeof(ConfirmDlg));
                // The question joins the delete label with the class name and a question mark. For
                // example, a class named "5b" gives the delete text followed by " 5b?".
                i.PutExtra(ConfirmDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("userVM_Delete") + " " + this._classVM.ClassName + "?");
                // Request code 1 is handled in OnActivityResult, which deletes the class once the
                // user confirms.
                this.StartActivityForResult(i, 1);
            };

            #endregion

            // The form, dialogs and handlers all hang off Layout, so the base view returned here
            // already contains them.
            return view;
        }

        #endregion

        #region " - methods - "

        /// <summary>
        /// Unknown values fall back to the German title, in line with the German default of
        /// TargetLang.
        /// </summary>
        public string GetLanguageTitle(Common.Enums.Language lang)
        {
            string result = "";
            switch (lang)
            {
                case Common.Enums.Language.German:
                    result = BaseViewModel.LocalizedString("german");
                    break;
                case Common.Enums.Language.English:
                    result = BaseViewModel.LocalizedString("english");
                    break;
                case Common.Enums.Language.Spanish:
                    result = BaseViewModel.LocalizedString("spanish");
                    break;
                case Common.Enums.Language.Ukrainian:
                    result = BaseViewModel.LocalizedString("ukrainian");
                    break;
                default:
                    result = BaseViewModel.LocalizedString("german");
                    break;
            }
            // The localized word goes through UserCell.UppercaseFirst, as the picker entries in
            // GetLanguages do, so the label and the list entries are formatted the same way.
            return UserCell.UppercaseFirst(result);
        }
        /// <summary>
        /// The order German, English, Spanish, Ukrainian must match GetLanguagesEnum, because the
        /// picker's index is used in both lists.
        /// </summary>
        public List<string> GetLanguages()
        {
            List<string> langs = new List<string>();

            // A language is listed only when BaseViewModel.TargetLanguages has an entry whose ID
            // equals the enum value. With none enabled the list is empty and the dialog offers no
            // choices.
            if (BaseViewModel.TargetLanguages.FirstOrDefault(x => x.ID == (int)Common.Enums.Language.German) != null)
            {
                langs.Add(UserCell.UppercaseFirst(BaseViewModel.LocalizedString("german")));
            }
            if (BaseViewModel.TargetLanguages.FirstOrDefault(x => x.ID == (int)Common.Enums.Language.English) != null)
            {
                langs.Add(UserCell.UppercaseFirst(BaseViewModel.LocalizedString("english")));
            }
            if (BaseViewModel.TargetLanguages.FirstOrDefault(x => x.ID == (int)Common.Enums.Language.Spanish) != null)
            {
                langs.Add(UserCell.UppercaseFirst(BaseViewModel.LocalizedString("spanish")));
            }
            if (BaseViewModel.TargetLanguages.FirstOrDefault(x => x.ID == (int)Common.Enums.Language.Ukrainian) != null)
            {
                langs.Add(UserCell.UppercaseFirst(BaseViewModel.LocalizedString("ukrainian")));
            }

            return langs;
        }
        /// <summary>
        /// Mirrors GetLanguages condition for condition, so index n here is the language named by
        /// entry n there. For example, with only German and Spanish enabled, both lists have two
        /// entries and index 1 means Spanish.
        /// </summary>
        public List<Common.Enums.Language> GetLanguagesEnum()
        {
            List<Common.Enums.Language> langs = new List<Common.Enums.Language>();

            if (BaseViewModel.TargetLanguages.FirstOrDefault(x => x.ID == (int)Common.Enums.Language.German) != null)
            {
                langs.Add(Common.Enums.Language.German);
            }
            if (BaseViewModel.TargetLanguages.FirstOrDefault(x => x.ID == (int)Common.Enums.Language.English) != null)
            {
                langs.Add(Common.Enums.Language.English);
            }
            if (BaseViewModel.TargetLanguages.FirstOrDefault(x => x.ID == (int)Common.Enums.Language.Spanish) != null)
            {
                langs.Add(Common.Enums.Language.Spanish);
            }
            if (BaseViewModel.TargetLanguages.FirstOrDefault(x => x.ID == (int)Common.Enums.Language.Ukrainian) != null)
            {
                langs.Add(Common.Enums.Language.Ukrainian);
            }
            return langs;
        }
        /// <summary>
        /// Request code 1 confirms deletion. Request code 5 confirms leaving an unsaved class,
        /// which is then closed the same way as the back button. Code 2 is the save-error dialog
        /// and needs no action.
        /// </summary>
        public override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            // Any other pairing, including a cancelled result on either dialog, leaves the screen
            // as it is.
            base.OnActivityResult(requestCode, resultCode, data);

            if (requestCode == 1 && resultCode == Result.Ok)
            {
                Delete();
            }
            else if (requestCode == 5 && resultCode == Result.Ok)
            {
                // The same closing steps as the saved-class branch of BtnBack_Click, run only
                // after the user confirms leaving a new class.
                BaseViewModel.CurrentClassViewModel = this._classVMPrevious;
                if (this._bv != null && this._bv is AccountManagementViewClass)
                {
                    (this._bv as AccountManagementViewClass)._neededRefreshData = this._neededRefreshData;
                }
                this._isBackInProcess = true;
                this.Activity.OnBackPressed();
                this._isBackInProcess = false;
            }
        }

        /// <summary>
        /// Resolves the class_rounded drawable by name at run time, decodes it to an avatarSize
        /// square and shows it in _avatar.
        /// </summary>
        void SetAvatar(int avatarSize)
        {
            int image = this.Context.Resources.GetIdentifier("class_rounded", "drawable", this.Context.PackageName);
            Bitmap image2 = ImageHelper.BitmapFromResource(this.Context.Resources, image, avatarSize, avatarSize);
            this._avatar.SetImageBitmap(image2);
        }

        /// <summary>
        /// The delete runs on a worker thread, and the outcome is handled back on the UI thread. On
        /// success no class is left selected and the screen closes.
        /// </summary>
        void Delete()
        {
            new Thread(() =>
            {
                // AttemptDelete runs on the worker thread, and its result picks the branch taken
                // on the UI thread.
                bool bret = _classVM.AttemptDelete();
                var activity = this.Activity;
                // If the screen has been detached by the time the delete returns, no UI work is
                // posted.
                if (activity == null)
                    return;
                activity.RunOnUiThread(() =>
                {
                    // Checked again inside the posted action, because the screen can be detached
                    // between posting and running.
                    if (Activity == null)
                        return;
                    HideLoadingOverlay();

                    if (bret)
                    {
                        if (this._bv != null && this._bv is AccountManagementViewClass)
                        {
                            (this._bv as AccountManagementViewClass)._neededRefreshData = true;
                        }
                        // After a successful delete no class remains current, so screens that read
                        // CurrentClassViewModel find none selected.
                        BaseViewModel.CurrentClassViewModel = null;
                        this._isBackInProcess = true;
                        this.Activity.OnBackPressed();
                        this._isBackInProcess = false;
                    }
                    else
                    {
                        // The failure message is a fixed text rather than a localized string.
                        Toast.MakeText(this.Activity, "Delete Class - Error", ToastLength.Short).Show();
                    }
                });
            }).Start();
        }

        /// <summary>
        /// _IsSavind blocks a second save while one is in progress. It is reset on the UI thread on
        /// every path, including the duplicate-name exit.
        /// </summary>
        void Save()
        {
            // A second press while a save is still running returns here without doing anything.
            if(this._IsSavind)
            {
                return;
            }
            this._IsSavind = true;
            new Thread(() =>
            {
                if(this._bv != null && this._bv is AccountManagementViewClass)
                {
                    try
                    {
                        // The duplicate check runs only when the parent is an
                        // AccountManagementViewClass. Any exception inside it, for example from a
                        // null class name, is swallowed, and the save then goes ahead.
                        if (this._lsClasses.Contains(this._classVM.ClassName.Trim().ToLower()))
                        {
                            // The duplicate path hides the overlay, shows the already-exists
                            // dialog and clears _IsSavind itself, then returns before AttemptSave
                            // is reached.
                            this.Activity.RunOnUiThread(() =>
                            {
                                HideLoadingOverlay();
                                Intent i = new Intent(this.Activity, typeof(ConfirmDlg));
                                i.PutExtra(ConfirmDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("classVM_AlreadyExists"));
                                i.PutExtra(ConfirmDlg.PARAM_CANCEL_HIDDEN, true);
                                StartActivity(i);
                                this._IsSavind = false;
                            });
                            return;
                        }
                    }
                    catch { }
                }
                // The new or existing state is captured before saving, because after the save the
                // class counts as existing.
                bool isNew = this._IsNew;
                // The save runs on the worker thread, and only its boolean result is carried over
                // to the UI thread.
                bool bret = _classVM.AttemptSave();
                var activity = this.Activity;
                if (activity == null)
                    return;
                activity.RunOnUiThread(() =>
                {
                    // Checked again inside the posted action, because the screen can be detached
                    // between posting and running.
                    if (Activity == null)
                        return;
                    HideLoadingOverlay();

                    if (bret)
                    {
                        if (this._bv != null && this._bv is AccountManagementViewClass)
                        {
                            AccountManagementViewClass avm = this._bv as AccountManagementViewClass;
                            avm._neededRefreshData = true;

                            // A newly created class becomes the current class and also the one
                            // restored on leaving. The parent is then asked to show class setup.
                            if (isNew)
                            {
                                avm._neededRefreshData = true;
                                this._neededRefreshData = true;
                                BaseViewModel.CurrentClassViewModel = this._classVM;
                                // _classVMPrevious is pointed at the new class, so a later close
                                // keeps it current instead of restoring the class from before.
                                this._classVMPrevious = BaseViewModel.CurrentClassViewModel;
                                avm.ShowClassSetupDialogue();
                            }                            
                        }
                        // On success the screen closes for new and existing classes alike, raising
                        // _isBackInProcess around the call.
                        this._isBackInProcess = true;
                        this.Activity.OnBackPressed();
                        this._isBackInProcess = false;
                    }
                    else
                    {
                        Intent i = new Intent(this.Activity, typeof(ConfirmDlg));
                        // The dialog shows the view model's ErrorMsg as its question, with the
                        // cancel button hidden.
                        i.PutExtra(ConfirmDlg.PARAM_QUESTION, _classVM.ErrorMsg);
                        i.PutExtra(ConfirmDlg.PARAM_CANCEL_HIDDEN, true);
                        // Request code 2 carries the error message. OnActivityResult does nothing
                        // for it, so the screen stays open for a retry.
                        this.StartActivityForResult(i, 2);
                    }
                    this._IsSavind = false;
                });
            }).Start();
        }

        /// <summary>
        /// Relies on _btnGrade, _txtClassname and the other button fields, which OnCreateView never
        /// assigns. Calling this as things stand would throw.
        /// </summary>
        void SetControlsState()
        {
            _btnGrade.Enabled = !string.IsNullOrEmpty(_txtClassname.Text);
            _btnTeachers.Enabled = !string.IsNullOrEmpty(_txtClassname.Text);
            _btnChildren.Enabled = !string.IsNullOrEmpty(_txtClassname.Text);
            // The save button shows only for admins, and then only when the class is new (ID below
            // 1) or the trimmed name is not empty. For example, an admin editing class 5 with a
            // name made only of spaces gets it hidden.
            _btnSave.Visibility = (BaseViewModel.CurrentUser.IsAdmin && (_classVM.Class.ID < 1 || _txtClassname.Text.Trim().Length > 0)) ? ViewStates.Visible : ViewStates.Gone;

            _btnGrade.SetTextColor(_btnGrade.Enabled ? global::Android.Graphics.Color.Black : global::Android.Graphics.Color.Gray);
            _btnTeachers.SetTextColor(_btnTeachers.Enabled ? global::Android.Graphics.Color.Black : global::Android.Graphics.Color.Gray);
            _btnChildren.SetTextColor(_btnChildren.Enabled ? global::Android.Graphics.Color.Black : global::Android.Graphics.Color.Gray);
            _btnSave.SetTextColor(_btnSave.Enabled ? global::Android.Graphics.Color.Black : global::Android.Graphics.Color.Gray);
        }

        void HideKeyboard()
        {
            // Does nothing when no view has focus, because the window token is taken from the
            // focused view.
            if (this.Activity.CurrentFocus != null)
            {
                InputMethodManager imm = (InputMethodManager)this.Activity.GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(this.Activity.CurrentFocus.WindowToken, 0);
            }
        }

        /// <summary>
        /// Gives the chosen button the lime background and every other non-null button plain white;
        /// a null argument makes all of them white. It then clears _lRight and gives it a
        /// lime-to-turquoise diagonal gradient for SetUsersLayout to fill.
        /// </summary>
        void SetButtonsSelection(View current)
        {
            GradientDrawable gd = new GradientDrawable();
            gd.SetColor(global::Android.Graphics.Color.White);
            gd.SetCornerRadius(20 * lu);

            GradientDrawable gdS = new GradientDrawable();
            Color c = Color.ParseColor(Settings.LimeBGColor);
            // Alpha is set to 255 so the parsed lime colour is fully opaque.
            c.A = 255;
            gdS.SetColor(c);
            gdS.SetCornerRadius(20 * lu);

            if (this._btnTargetLang != null)
            {
                this._btnTargetLang.Background = (current == null) ? gd : ((_btnTargetLang == current) ? gdS : gd);
            }
            if (this._btnGrade != null)
            { 
                this._btnGrade.Background = (current == null) ? gd : ((_btnGrade == current) ? gdS : gd);
            }
            if (this._btnTeachers != null)
            { 
                this._btnTeachers.Background = (current == null) ? gd : ((_btnTeachers == current) ? gdS : gd);
            }
            if (this._btnChildren != null)
            {
                this._btnChildren.Background = (current == null) ? gd : ((_btnChildren == current) ? gdS : gd);
            }

            // _lRight is never assigned in this class.
            _lRight.RemoveAllViews();
            _lRight.SetGravity(GravityFlags.Top);

            var startColor = Color.ParseColor(Settings.LimeBGColor).ToArgb();           
            var endColor = Color.ParseColor(Settings.TurquoiseBGColor).ToArgb();
            var gradient = new GradientDrawable(GradientDrawable.Orientation.TlBr, new int[] { (int)startColor, (int)endColor });

            _lRight.Background = gradient;

        }

        /// <summary>
        /// Fills the layout with one row per entry of BaseViewModel.TargetLanguages, in list order,
        /// storing each language ID in the row's Tag. Row sizes use _fontSizeBig from OnCreate, and
        /// the German row starts highlighted.
        /// </summary>
        void SetTargetLanguagesLayout(LinearLayout layout)
        {
            layout.RemoveAllViews();
            layout.SetGravity(GravityFlags.Top);
            layout.SetBackgroundColor(global::Android.Graphics.Color.White);
            foreach (var tl in BaseViewModel.TargetLanguages)
            {
                var tv = new TextView(Context);
                tv.Tag = tl.ID;
                tv.SetTextColor(global::Android.Graphics.Color.Black);
                tv.Gravity = GravityFlags.Left | GravityFlags.CenterVertical;
                tv.SetPadding((int)(10 * lu), (int)(10 * lu), (int)(10 * lu), (int)(10 * lu));
                tv.Text = tl.Title;
                tv.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
                tv.SetTextSize(ComplexUnitType.Px, _fontSizeBig);
                if ((int)Common.Enums.Language.German == tl.ID)
                {
                    tv.SetBackgroundColor(global::Android.Graphics.Color.ParseColor(Settings.LimeBGColor));
                }
                else
                {
                    tv.SetBackgroundColor(global::Android.Graphics.Color.White);
                }

                tv.Click += (object s, EventArgs e) =>
                {
                    // The tag holds the target language ID, set when the row was built.
                    var targetLangId = int.Parse((s as TextView).Tag.ToString());
                    SetTargetLanguage(targetLangId, layout);
                };

                layout.AddView(tv);
            }
        }

        void SetTargetLanguage(int targetLanguageID, LinearLayout layout)
        {
            // Only a saved class is written here and flags the parent for refresh.
            if (_classVM.Class.ID > 0)
            {
                (this._bv as AccountManagementViewClass)._neededRefreshData = true;
                this._classVM.AttemptSave();
            }
            // The button caption is taken from the view model's StrTargetLang.
            this._btnTargetLang.Text = _classVM.StrTargetLang;
            for (int i = 0; i < layout.ChildCount; i++)
            {
                var view = layout.GetChildAt(i);
                if (view != null)
                {
                    // Highlighting uses the list position, so it depends on the child views being
                    // in the same order as BaseViewModel.TargetLanguages. The German row is always
                    // the one highlighted, whatever was picked.
                    if ((int)Common.Enums.Language.German == BaseViewModel.TargetLanguages[i].ID)
                    {
                        view.SetBackgroundColor(global::Android.Graphics.Color.ParseColor(Settings.LimeBGColor));
                    }
                    else
                    {
                        view.SetBackgroundColor(global::Android.Graphics.Color.White);
                    }
                }
            }
        }

        /// <summary>
        /// Builds one row per level, highlighting the row equal to the class grade; tapping a row
        /// calls SetGrade with that row's level.
        /// </summary>
        void SetGradeLayout(LinearLayout layout)
        {

            layout.RemoveAllViews();
            layout.SetGravity(GravityFlags.Top);

            layout.SetBackgroundColor(global::Android.Graphics.Color.White);

            // Grade options come from the levels of the static TargetLang, not from the class's
            // own language. Negative levels are skipped.
            foreach (int level in BaseViewModel.LanguageLevels[TargetLang])
            {
                if (level >= 0)
                {
                    var tv = new TextView(Context);
                    tv.SetTextColor(global::Android.Graphics.Color.Black);
                    tv.Gravity = GravityFlags.Left | GravityFlags.CenterVertical;
                    tv.SetPadding((int)(10 * lu), (int)(10 * lu), (int)(10 * lu), (int)(10 * lu));
                    tv.Text = level.ToString();
                    tv.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
                    tv.SetTextSize(ComplexUnitType.Px, _fontSizeBig);

                    if (_classVM.Grade == level)
                    {
                        tv.SetBackgroundColor(global::Android.Graphics.Color.ParseColor(Settings.LimeBGColor));
                    }
                    else
                    {
                        tv.SetBackgroundColor(global::Android.Graphics.Color.White);
                    }

                    // Each lambda captures its own level, because a foreach variable is a fresh
                    // variable on each iteration in C# 5 and later.
                    tv.Click += (object s, EventArgs e) =>
                    {
                        SetGrade(level, layout);
                    };

                    layout.AddView(tv);
                }
            }
        }

        /// <summary>
        /// The grade is set first, so the save and the row highlight below both see the new value.
        /// For example, choosing 3 highlights the row whose text is "3".
        /// </summary>
        void SetGrade(int level, LinearLayout layout)
        {
            _classVM.Grade = level;
            if (_classVM.Class.ID > 0)
            {
                (this._bv as AccountManagementViewClass)._neededRefreshData = true;
                this._classVM.AttemptSave();
            }
            // The button caption is taken from the view model's StrGrade after the change.
            this._btnGrade.Text = _classVM.StrGrade;
            for (int i = 0; i < layout.ChildCount; i++)
            {
                var view = layout.GetChildAt(i);
                if (view != null)
                {
                    // The row to highlight is found by matching its text against the grade number.
                    if (_classVM.Grade.ToString() == ((TextView)view).Text)
                        view.SetBackgroundColor(global::Android.Graphics.Color.ParseColor(Settings.LimeBGColor));
                    else
                        view.SetBackgroundColor(global::Android.Graphics.Color.White);
                }
            }
        }

        /// <summary>
        /// Rebuilds the layout as a title, an add button, and two side-by-side columns. Each column
        /// hosts a UsersView fragment inside a container that has a generated ID. The same teachers
        /// or children model feeds both columns, chosen by isTeachers.
        /// </summary>
        void SetUsersLayout(LinearLayout layout, bool isTeachers)
        {
            layout.RemoveAllViews();
            layout.SetGravity(GravityFlags.Top);

            // The title is one twentieth and the column headings one forty-fifth of the shorter
            // edge: 54 and 24 pixels when that edge is 1080.
            int sH = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 20;
            int sH2 = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 45;

            var titleV = new TextView(Context)
            {
                Text = isTeachers ? _classVM.StrTeachers : _classVM.StrChildren,
                Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont)
            };
            titleV.SetTextSize(ComplexUnitType.Px, sH);
            titleV.Gravity = GravityFlags.Center;            
            titleV.SetTextColor(global::Android.Graphics.Color.White);
            titleV.SetShadowLayer(1, 1.5f, 1.5f, global::Android.Graphics.Color.Black);
            layout.AddView(titleV, new LinearLayout.LayoutParams(LP.MW) { TopMargin = (int)(10 * lu) });

            var addTitle = new TextView(Context)
            {
                Text = "+",
                Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont)
            };
            // The plus sign is slightly smaller than the title, 54 / 1.2 = 45 pixels, and sits in
            // a circle 54 * 1.2 = 64 pixels across after truncation.
            addTitle.SetTextSize(ComplexUnitType.Px, sH / 1.2f);
            addTitle.Gravity = GravityFlags.Center;            
            addTitle.SetTextColor(global::Android.Graphics.Color.White);
            addTitle.SetPadding(0, 0, 0, 0);
            GradientDrawable shapeAdd = new GradientDrawable();
            shapeAdd.SetShape(ShapeType.Oval);
            Color cAdd = Color.Black;
            cAdd.A = 20;
            shapeAdd.SetColor(cAdd);
            shapeAdd.SetStroke((int)(2 * lu), global::Android.Graphics.Color.White);
            addTitle.Background = shapeAdd;
            LinearLayout lladd = new LinearLayout(Context);
            lladd.SetGravity(GravityFlags.Right);
            lladd.AddView(addTitle, new LinearLayout.LayoutParams(LP.WW) { Width = (int)(sH * 1.2f), Height = (int)(sH * 1.2f), Gravity = GravityFlags.Center });
            layout.AddView(lladd, new LinearLayout.LayoutParams(LP.MW) { RightMargin = (int)(10 * lu)});
            var vS = BaseViewModel.CurrentUser.IsAdmin;
            // Invisible rather than Gone, so non-admins keep the same row height and spacing.
            addTitle.Visibility = vS ? ViewStates.Visible : ViewStates.Invisible;
            addTitle.Click += (object s, EventArgs e) =>
            {
                // For teachers the add button opens the invite dialog. For children it prepares
                // UserView for a Member user through a static call and then starts it.
                if (isTeachers)
                {
                    InviteUser();
                }
                else
                {
                    UserView.SetUserView(Common.Enums.UserType.Member);
                    this.StartFragmentActivity<UserView>();
                }
            };

            var unitL = new LinearLayout(Context)
            {
                Orientation = Orientation.Horizontal,
                WeightSum = 2
            };
            layout.AddView(unitL, new LinearLayout.LayoutParams(LP.MM));
            var unitLsUN = new LinearLayout(Context)
            {
                Orientation = Orientation.Vertical
            };
            var unitLsAS = new LinearLayout(Context)
            {
                Orientation = Orientation.Vertical
            };
            unitL.AddView(unitLsUN, new LinearLayout.LayoutParams(LP.WW) { Weight = 1 });
            unitL.AddView(unitLsAS, new LinearLayout.LayoutParams(LP.WW) { Weight = 1 });
            // The first column is headed with the assigned text and the second with the unassigned
            // text.
            var lsUN = new TextView(Context)
            {
                Text = BaseViewModel.LocalizedString("classVM_Assigned"),
                Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont)
            };
            lsUN.SetShadowLayer(1, 1.5f, 1.5f, global::Android.Graphics.Color.Black);
            lsUN.SetTextSize(ComplexUnitType.Px, sH2);
            lsUN.Gravity = GravityFlags.Center;
            lsUN.SetTextColor(global::Android.Graphics.Color.White);
            unitLsUN.AddView(lsUN);
            var lsAS = new TextView(Context)
            {
                Text = BaseViewModel.LocalizedString("classVM_Unassigned"),
                Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont)
            };
            lsAS.SetShadowLayer(1, 1.5f, 1.5f, global::Android.Graphics.Color.Black);
            lsAS.SetTextSize(ComplexUnitType.Px, sH2);
            lsAS.Gravity = GravityFlags.Center;
            lsAS.SetTextColor(global::Android.Graphics.Color.White);
            unitLsAS.AddView(lsAS);
            var v1 = new LinearLayout(Context);
            // The generated IDs give the fragment calls below a container in which to place each
            // UsersView.
            v1.Id = View.GenerateViewId();
            var v2 = new LinearLayout(Context);
            v2.Id = View.GenerateViewId();
            var lParms = new LinearLayout.LayoutParams(LP.MM) { Weight = 1, LeftMargin = (int)(12 * lu), RightMargin = (int)(12 * lu), BottomMargin = (int)(12 * lu), TopMargin = (int)(5 * lu) };
            unitLsUN.AddView(v1, lParms);
            unitLsAS.AddView(v2, lParms);

            // The left list shows the members and the right list the others, both from the same
            // teachers or children model: the Assigned and Unassigned columns.
            this._uvL = new UsersView(isTeachers ? _classVM.TeachersViewModel : _classVM.ChildrenVM, this, true);
            StartFragmentActivity(this, this._uvL, v1.Id, true);
            // The two UsersView instances differ only in the boolean passed to the constructor and
            // in the container they are placed in.
            this._uvR = new UsersView(isTeachers ? _classVM.TeachersViewModel : _classVM.ChildrenVM, this, false);
            StartFragmentActivity(this, this._uvR, v2.Id, true);
        }

        /// <summary>
        /// Shows InviteUserView as a dialog fragment that cannot be cancelled, with this screen
        /// passed in. Any earlier fragment with the same tag is removed first, so only one with
        /// that tag remains.
        /// </summary>
        public void InviteUser()
        {
            var fragment = Controls.InviteUserView.NewInstance(null, null, this);
            var transaction = FragmentManager.BeginTransaction();
            var prev = FragmentManager.FindFragmentByTag("InviteUserView");
            if (prev != null)
                transaction.Remove(prev);
            transaction.AddToBackStack(null);
            fragment.Cancelable = false;
            fragment.Show(transaction, "InviteUserView");
        }

        #endregion

        #region " - events - "

        /// <summary>
        /// Refreshes only the right-hand list, and marshals the work onto the UI thread so that
        /// other threads can call it.
        /// </summary>
        public void Avm_OKClicked()
        {
            this.Activity.RunOnUiThread(() =>
            {
                if (this._uvR != null)
                {
                    // Reloads with the arguments true and false, unlike the false and true used by
                    // ReloadDependanceUsersView and OnStart.
                    this._uvR.ReloadUsers(true, false);
                }
            });
        }

        /// <summary>
        /// Subscribes a named method rather than a lambda, so UnregisterEvents can remove exactly
        /// the same handler.
        /// </summary>
        protected override void RegisterEvents()
        {
            this._btnBack.Click += BtnBack_Click;
        }

        protected override void UnregisterEvents()
        {
            this._btnBack.Click -= BtnBack_Click;
        }

        public void BtnBack_Click(object sender, EventArgs e)
        {
            HideKeyboard();            
            // An unsaved class asks for confirmation first, because leaving drops what was
            // entered. Request code 5 finishes the close in OnActivityResult.
            if(_classVM.Class.ID <= 0)
            {
                Intent i = new Intent(this.Activity, typeof(ConfirmDlg));
                i.PutExtra(ConfirmDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("classVM_DataLose"));
                i.PutExtra(ConfirmDlg.PARAM_OK, BaseViewModel.LocalizedString("userVM_LevelChangeContinue"));
                i.PutExtra(ConfirmDlg.PARAM_CANCEL, _classVM.StrCancel);
                this.StartActivityForResult(i, 5);
                return;
            }
            // Puts back the class that was current before this screen, and passes this screen's
            // refresh flag up to the parent.
            BaseViewModel.CurrentClassViewModel = this._classVMPrevious;
            if (this._bv != null && this._bv is AccountManagementViewClass)
            {
                (this._bv as AccountManagementViewClass)._neededRefreshData = this._neededRefreshData;
            }
            this._isBackInProcess = true;
            this.Activity.OnBackPressed();
            this._isBackInProcess = false;
        }
        
        /// <summary>
        /// When members is true the left list is reloaded; otherwise the right list is.
        /// </summary>
        public void ReloadDependanceUsersView(bool members)
        {
            // Posted to the UI thread, so threads other than the UI thread can call it.
            this.Activity.RunOnUiThread(() =>
            {
                if (members)
                {
                    if (this._uvL != null)
                    {
                        this._uvL.ReloadUsers(false, true);
                    }
                }
                else
                {
                    if (this._uvR != null)
                    {
                        this._uvR.ReloadUsers(false, true);
                    }
                }
            });
        }

        #endregion

        #region " - overrides - "

        /// <summary>
        /// Runs each time the screen starts, including when it comes back from a child screen such
        /// as ClassListView, ClassSetup or UserView.
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();

            // Restores the teachers or children panel for _currentSelection 1 or 2, the list last
            // opened by its button.
            if (base.IsVisible)
            {
                if (_currentSelection == 1)
                {
                    SetButtonsSelection(_btnTeachers);
                    SetUsersLayout(_lRight, true);
                }
                if (_currentSelection == 2)
                {
                    SetButtonsSelection(_btnChildren);
                    SetUsersLayout(_lRight, false);
                }

                // Both lists are reloaded here, even when SetUsersLayout has just created them
                // above.
                if (this._uvL != null)
                {
                    this._uvL.ReloadUsers(false, true);
                }
                if (this._uvR != null)
                {
                    this._uvR.ReloadUsers(false, true);
                }

                if (_classVM.Class.ID > 0 && (BaseViewModel.CurrentUser.IsAdmin))
                {
                    ShowLoadingOverlay();
                    // The background task does no work; it only hides the overlay again straight
                    // after it was shown.
                    Task.Run(() =>
                    {
                        this.Activity.RunOnUiThread(() =>
                        {
                            HideLoadingOverlay();
                        });
                    });
                    // The Setup button and its spacer are turned visible on every start for saved
                    // classes when an admin is viewing.
                    this._llBtnSetupPrev.Visibility = ViewStates.Visible;
                    this._llBtnSetup.Visibility = ViewStates.Visible;                    
                }
            }
        }

        #endregion
    }
}
