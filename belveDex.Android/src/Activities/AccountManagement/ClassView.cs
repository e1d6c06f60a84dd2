/*
 * Drives a fragment screen for creating or editing one school class: the name field, target
 * language, grade and teacher or child membership, plus a save-or-delete action. A ClassViewModel
 * owns the class data and does all saving; this view only reflects and edits it. Each left-side
 * button first restyles the buttons and resets the right panel in SetButtonsSelection, then one of
 * the Set...Layout methods refills _lRight. For an existing class (ID > 0), each edit saves at
 * once through AttemptSave. The teacher and child panels host two UsersView fragments whose lists
 * are reloaded on return and after invites.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views.InputMethods;
using Common;
using Common.Enums;
using belveDex.Android.UIHelpers;
using belveDex.Android.Helpers;
using System.Threading;

using ViewModel;
using belveDex.Android.Activities.SignIn;
using Android.Content.Res;
using Android.Util;
using Android.Text;
using Lang = ViewModel.BaseViewModel;

namespace belveDex.Android.Activities.AccountManagement
{
    [Activity (Label = "ClassView")]			
	public class ClassView : BaseView
    {
        //UI Elements
        ClassViewModel _classVM;
        /// <summary>
        /// Left-column list fragment of the users panel, created with the flag true; replaced each
        /// time SetUsersLayout runs and reloaded by OnStart and ReloadDependanceUsersView.
        /// </summary>
        UsersView _uvL;
        /// <summary>
        /// Right-column list fragment of the users panel, created with the flag false; it is the
        /// list Avm_OKClicked refreshes.
        /// </summary>
        UsersView _uvR;
        LinearLayout _lLeft;
        LinearLayout _lRight;

        //Right Properties
        ImageView _btnBack;
        EditText _txtClassname;
        Button _btnTargetLang;
        Button _btnGrade;
        Button _btnTeachers;
        Button _btnChildren;
        Button _btnSave;
        /// <summary>
        /// Records which panel was opened last: 0 for name, language or grade, 1 for teachers and 2
        /// for children. OnStart only rebuilds the panel for 1 and 2.
        /// </summary>
        int _currentSelection;
        ImageView _avatar;
        /// <summary>
        /// Static, so every ClassView instance shares it; SetGradeLayout reads it to pick which
        /// level list to show, while the language chooser writes to the view model instead.
        /// </summary>
        public static Language TargetLang = Language.Spanish;
        /// <summary>
        /// Pixel text size for list rows; the 10 here is only a fallback until OnCreate computes
        /// the real value.
        /// </summary>
        int _fontSizeBig = 10;

        public ClassView(ISchoolClass schoolclass = null)
        {
            // The view model is built before OnCreate, so any field initialised from it is ready
            // when the UI is wired; schoolclass defaults to null when none is passed.
            _classVM = new ClassViewModel(10, 10, schoolclass);
        }

        public override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);


            // Uses the shorter screen side so the size stays the same in portrait and landscape;
            // with integer division a 1080x1920 screen gives 1080 / 35 = 30 px.
            _fontSizeBig = Math.Min(this.Context.Resources.DisplayMetrics.HeightPixels, this.Context.Resources.DisplayMetrics.WidthPixels) / 35;
        }
        void SetAvatar(int avatarSize)
        {
            // Resolves the drawable by name at run time; Android returns 0 when no resource of
            // that name exists.
            int res = Context.Resources.GetIdentifier("class_blue", "drawable", Context.PackageName);

            // Decodes the bitmap at the requested square size rather than at the resource's full
            // size.
            Bitmap b = ImageHelper.BitmapFromResource(this.Context.Resources, res, avatarSize, avatarSize);

            _avatar.SetImageBitmap(b);	
        }
        /// <summary>
        /// Calls to Delete and Save expect ShowLoadingOverlay to have been called first, because
        /// their UI callback is what hides it.
        /// </summary>
        void Delete()
        {
            // AttemptDelete runs on a worker thread so the UI thread is not blocked by the
            // request.
            var _thread = new Thread(() =>
            {
                bool bret = _classVM.AttemptDelete();
                // The fragment may have been detached while the worker ran, so the activity is
                // captured and checked before posting back.
                var activity = this.Activity;
                if (activity == null)
                    return;
                activity.RunOnUiThread(() =>
                {
                    // Checked again inside the posted action because detachment can also happen
                    // between posting and running.
                    if (Activity == null)
                        return;
                    HideLoadingOverlay();
                    if (bret)
                    {
                        // On success the screen closes itself by simulating Back, which returns
                        // the user to the previous screen.
                        this.Activity.OnBackPressed();
                        
                        return;
                    }
                    else
                    {
                        Toast.MakeText(this.Activity, "Delete Class - Error", ToastLength.Short).Show();
                    }

                });
            });
            _thread.Start();
        }
        void Save()
        {
            var _thread = new Thread(() =>
            {
                // Same threading pattern as Delete: the save runs off the UI thread and the result
                // is handled back on it.
                bool bret = _classVM.AttemptSave();
                var activity = this.Activity;
                if (activity == null)
                    return;
                activity.RunOnUiThread(() =>
                {
                    if (Activity == null)
                        return;
                    HideLoadingOverlay();
                    if (bret)
                    {
                        this.Activity.OnBackPressed();

                        return;
                    }

					// The dialog is skipped when the activity is finishing, since showing a dialog
					// on a finishing activity can throw.
					if (Activity != null && !Activity.IsFinishing)
					{
						AlertDialog alertDialog = new AlertDialog.Builder(this.Activity).Create();
						alertDialog.SetButton("OK", (_e, _a) => { return; });
						// The message comes from the view model, which is expected to set ErrorMsg
						// when AttemptSave returns false.
						alertDialog.SetMessage(_classVM.ErrorMsg);
						alertDialog.Show();
					}
                });
            });
            _thread.Start();
        }
        void SetControlsState()
        {
            // Grade, teachers and children stay disabled until the class has a name, so membership
            // cannot be edited for a nameless class.
            _btnGrade.Enabled = !string.IsNullOrEmpty(_txtClassname.Text);
            _btnTeachers.Enabled = !string.IsNullOrEmpty(_txtClassname.Text);
            _btnChildren.Enabled = !string.IsNullOrEmpty(_txtClassname.Text);
            // Save is shown only to admins, and then either for a new class (ID below 1) or when
            // the name is not blank; for example ID 0 with an empty name still shows it, while ID
            // 5 with "  " hides it.
            _btnSave.Visibility = Lang.CurrentUser.IsAdmin == true && (_classVM.Class.ID < 1 || !string.IsNullOrWhiteSpace(_txtClassname.Text.Trim())) ? ViewStates.Visible : ViewStates.Gone;
            _btnGrade.SetTextColor(_btnGrade.Enabled ? global::Android.Graphics.Color.Black : global::Android.Graphics.Color.Gray);
            _btnTeachers.SetTextColor(_btnTeachers.Enabled ? global::Android.Graphics.Color.Black : global::Android.Graphics.Color.Gray);
            _btnChildren.SetTextColor(_btnChildren.Enabled ? global::Android.Graphics.Color.Black : global::Android.Graphics.Color.Gray);
            // This method never changes _btnSave.Enabled, so the save button's colour depends only
            // on whatever Enabled state it already has.
            _btnSave.SetTextColor(_btnSave.Enabled ? global::Android.Graphics.Color.Black : global::Android.Graphics.Color.Gray);
        }
        void TxtClassname_TextChanged(object s, global::Android.Text.TextChangedEventArgs e)
        {
            // Runs before the view model is updated, but it reads the EditText directly, so the
            // button states already reflect the new text.
            SetControlsState();
            _classVM.ClassName = _txtClassname.Text.Trim();
            if(this._classVM.Class != null)
            {
                this._classVM.Class.ClassName = this._classVM.ClassName;
            }
            // For a saved class every keystroke triggers an immediate AttemptSave on the UI
            // thread; new classes are saved only through the save button.
            if (_classVM.Class.ID > 0)
                _classVM.AttemptSave();
        }
        void TxtClassname_FocusChange(object s, View.FocusChangeEventArgs e)
        {
            if (_txtClassname.HasFocus)
            {
                SetButtonsSelection(_txtClassname);
                // Highlights the name field's row by resetting the others and clearing the right
                // panel to the gradient.
                _currentSelection = 0;
            }
        }
        void TxtClassname_Click(object s, EventArgs e)
        {
            SetButtonsSelection(_txtClassname);
            _currentSelection = 0;
        }
        void BtnTargetLang_Click(object s, EventArgs e)
        {
            // Closes the keyboard first so the language list is not hidden behind it.
            HideKeyboard();
            SetButtonsSelection(_btnTargetLang);
            SetTargetLanguagesLayout(_lRight);
            _currentSelection = 0;
        }
        void HideKeyboard()
        {
            // Without a focused view there is no window token to pass, so nothing is done.
            if (this.Activity.CurrentFocus != null)
            {
                InputMethodManager imm = (InputMethodManager)this.Activity.GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(this.Activity.CurrentFocus.WindowToken, HideSoftInputFlags.None);
            }
        }
        /// <summary>
        /// Passing null, or a view that is not one of the four option buttons, such as _btnSave,
        /// leaves all four unselected.
        /// </summary>
        void SetButtonsSelection(View current)
        {
            // Two fresh drawables are built per call; reusing one instance on several views would
            // let a change to it show on all of them.
            GradientDrawable unselectedDrawable = new GradientDrawable();
            unselectedDrawable.SetColor((int)global::Android.Graphics.Color.White);
            unselectedDrawable.SetCornerRadius(20 * lu);

            GradientDrawable selectedDrawable = new GradientDrawable();
            global::Android.Graphics.Color sc = global::Android.Graphics.Color.ParseColor(ViewModel.Settings.LimeBGColor);
            // Forces full opacity so the lime colour is opaque whatever alpha the settings string
            // carries.
            sc.A = 255;
            selectedDrawable.SetColor((int)sc);
            selectedDrawable.SetCornerRadius(20 * lu);

            if (_btnTargetLang != null)
            {
                _btnTargetLang.Background = current == null? unselectedDrawable :
                    _btnTargetLang == current ? selectedDrawable : unselectedDrawable;
            }
            if (_btnGrade != null)
            {
                _btnGrade.Background = current == null ? unselectedDrawable :
                    _btnGrade == current ? selectedDrawable : unselectedDrawable;
            }
            if (_btnTeachers != null)
            {
                _btnTeachers.Background = current == null ? unselectedDrawable :
                    _btnTeachers == current ? selectedDrawable : unselectedDrawable;
            }
            if (_btnChildren != null)
            {
                _btnChildren.Background = current == null ? unselectedDrawable :
                    _btnChildren == current ? selectedDrawable : unselectedDrawable;
            }

            //Right Side
            _lRight.RemoveAllViews();
            _lRight.SetGravity(GravityFlags.Top);
            // The right panel is emptied and given the lime-to-turquoise gradient here; callers
            // that show lists then replace the background with white.
            int combinedColorFrom = global::Android.Graphics.Color.ParseColor(ViewModel.Settings.LimeBGColor).ToArgb();
            int combinedColorTo = global::Android.Graphics.Color.ParseColor(ViewModel.Settings.TurquoiseBGColor).ToArgb();
            GradientDrawable gd = new GradientDrawable(GradientDrawable.Orientation.TlBr, new int[] { combinedColorFrom, combinedColorTo });

            _lRight.Background = gd;
        }
        void SetTargetLanguagesLayout(LinearLayout layout)
        {
            // Rebuilds the list from scratch each time; SetTargetLanguage later relies on the
            // children being in the same order as TargetLanguages.
            layout.RemoveAllViews();
            layout.SetGravity(GravityFlags.Top);
            layout.SetBackgroundColor(global::Android.Graphics.Color.White);

            foreach (ILanguage ln in ViewModel.BaseViewModel.TargetLanguages)
            {
                TextView tv = new TextView(Context);
                // The language ID is kept on the row so the click handler can recover it; it is
                // read back with ToString and int.Parse.
                tv.Tag = ln.ID;
                tv.SetTextColor(global::Android.Graphics.Color.Black);
                tv.Gravity = GravityFlags.CenterVertical | GravityFlags.Left;
                tv.SetPadding((int)(10 * lu), (int)(10 * lu), (int)(10 * lu), (int)(10 * lu));
                tv.Text = ln.Title;
                tv.Typeface = Typeface.CreateFromAsset(this.Activity.Assets, ViewModel.Settings.InstructionsFont);
                tv.SetTextSize(ComplexUnitType.Px, _fontSizeBig);
                // Highlights the class's current language so the selection is visible when the
                // list first opens.
                if (_classVM.Class.LanguageID == ln.ID)
                {
                    tv.SetBackgroundColor(global::Android.Graphics.Color.ParseColor(ViewModel.Settings.LimeBGColor));
                }
                else
                {
                    tv.SetBackgroundColor(global::Android.Graphics.Color.White);
                }
                tv.Click += (s, e) =>
                {
                    TextView current = s as TextView;
                    int lid = int.Parse(current.Tag.ToString());
                    SetTargetLanguage(lid, layout);
                };
                layout.AddView(tv);
            }
        }
        void SetTargetLanguage(int targetLanguageID, LinearLayout layout)
        {
            // The numeric ID is cast straight to the Language enum, so list IDs must match the
            // enum values.
            this._classVM.Language = (Language)targetLanguageID;
            if (this._classVM.Class.ID > 0)
            {
                this._classVM.AttemptSave();
            }
            // StrTargetLang is read after setting Language, so the button text follows the new
            // choice.
            this._btnTargetLang.Text = this._classVM.StrTargetLang;
            //Where the colouring takes place
            for (int i = 0; i < layout.ChildCount; i++)
            {
                View view = layout.GetChildAt(i);

                if (view != null)
                {
                    // Matches rows by position: child i is assumed to be TargetLanguages[i], which
                    // holds only while SetTargetLanguagesLayout added one row per language in list
                    // order.
                    if (ViewModel.BaseViewModel.TargetLanguages[i].ID == targetLanguageID)
                    {
                        view.SetBackgroundColor(global::Android.Graphics.Color.ParseColor(ViewModel.Settings.LimeBGColor));
                    }
                    else
                    {
                        view.SetBackgroundColor(global::Android.Graphics.Color.White);
                    }
                }
            }
        }
        void BtnGrade_Click(object s, EventArgs e)
        {
            HideKeyboard();
            SetButtonsSelection(_btnGrade);
            SetGradeLayout(_lRight);
            _currentSelection = 0;
        }
        void SetGradeLayout(LinearLayout layout)
        {
            layout.RemoveAllViews();
            layout.SetGravity(GravityFlags.Top);
            layout.SetBackgroundColor(global::Android.Graphics.Color.White);
            // The level list is chosen by the static TargetLang, not by the class's selected
            // language.
            foreach (int level in Lang.LanguageLevels[ClassView.TargetLang])
            {
                // Negative levels get no row, so row positions do not line up with the level list.
                if (level >= 0)
                {
                    TextView tv = new TextView(Context);
                    tv.SetTextColor(global::Android.Graphics.Color.Black);
                    tv.Gravity = GravityFlags.CenterVertical | GravityFlags.Left;
                    tv.SetPadding((int)(10 * lu), (int)(10 * lu), (int)(10 * lu), (int)(10 * lu));
                    tv.Text = level.ToString();
                    tv.Typeface = Typeface.CreateFromAsset(this.Activity.Assets, ViewModel.Settings.InstructionsFont);
                    tv.SetTextSize(ComplexUnitType.Px, _fontSizeBig);
                    if (_classVM.Grade == level)
                        tv.SetBackgroundColor(global::Android.Graphics.Color.ParseColor(ViewModel.Settings.LimeBGColor));
                    else
                        tv.SetBackgroundColor(global::Android.Graphics.Color.White);
                    // The lambda captures level from the foreach; in C# 5 and later each iteration
                    // gets its own variable, so every row sets its own level.
                    tv.Click += (s, e) =>
                    {
                        SetGrade(level, layout);
                    };
                    layout.AddView(tv);
                }
            }
        }
        void SetGrade(int level, LinearLayout layout)
        {
            // Setting Grade alone is enough for a new class; existing classes save immediately.
            _classVM.Grade = level;
            if (this._classVM.Class.ID > 0)
            {
                this._classVM.AttemptSave();
            }
            _btnGrade.Text = _classVM.StrGrade;
            {
                for (int i = 0; i < layout.ChildCount; i++)
                {
                    View view = layout.GetChildAt(i);

                    if (view != null)
                    {
                        // Rows are matched by text rather than by index because skipped negative
                        // levels break index alignment; this works since each row's text is
                        // level.ToString().
                        if (this._classVM.Grade.ToString() == (view as TextView).Text)
                        {
                            view.SetBackgroundColor(global::Android.Graphics.Color.ParseColor(ViewModel.Settings.LimeBGColor));
                        }
                        else
                        {
                            view.SetBackgroundColor(global::Android.Graphics.Color.White);
                        }
                    }
                }
            }
        }
        void BtnTeachers_Click(object s, EventArgs e)
        {
            HideKeyboard();
            SetButtonsSelection(_btnTeachers);
            SetUsersLayout(_lRight, true);
            // Stored so OnStart can rebuild the teachers panel after returning from another
            // activity.
            _currentSelection = 1;
        }
        void BtnChildren_Click(object s, EventArgs e)
        {
            HideKeyboard();
            SetButtonsSelection(_btnChildren);
            SetUsersLayout(_lRight, false);
            _currentSelection = 2;
        }
        void SetUsersLayout(LinearLayout layout, bool isTeachers)
        {
            layout.RemoveAllViews();
            layout.SetGravity(GravityFlags.Top);

            // Both sizes come from the shorter screen side; on a 1080x1920 screen the header is
            // 1080 / 20 = 54 px and the column titles 1080 / 45 = 24 px.
            int fontsizelight = Math.Min(this.Context.Resources.DisplayMetrics.HeightPixels, this.Context.Resources.DisplayMetrics.WidthPixels) / 20;
            int fontsizeBold = Math.Min(this.Context.Resources.DisplayMetrics.HeightPixels, this.Context.Resources.DisplayMetrics.WidthPixels) / 45;

            TextView tv = new TextView(Context)
            {
                Text = isTeachers ? _classVM.StrTeachers : _classVM.StrChildren,
                Typeface = Typeface.CreateFromAsset(this.Activity.Assets, ViewModel.Settings.InstructionsFont)
            };
            tv.SetTextSize(ComplexUnitType.Px, fontsizelight);
            tv.Gravity = GravityFlags.Center;
            tv.SetTextColor(global::Android.Graphics.Color.White);
            tv.SetShadowLayer(1, 1.5f, 1.5f, global::Android.Graphics.Color.Black);
			layout.AddView(tv, new LinearLayout.LayoutParams (LP.MW){ TopMargin = (int)(10 * lu) });

            TextView btn = new TextView(Context)
            {
                Text = "+",
                Typeface = Typeface.CreateFromAsset(this.Activity.Assets, ViewModel.Settings.InstructionsFont)
            };
            // With a 54 px header the plus sign is 54 / 1.2 = 45 px, inside a 64 px circle (54 *
            // 1.2 = 64.8, truncated).
            btn.SetTextSize(ComplexUnitType.Px, fontsizelight/1.2f);
            btn.Gravity = GravityFlags.Center;
            btn.SetTextColor(global::Android.Graphics.Color.White);
            btn.SetPadding(0, 0, 0, 0);
            GradientDrawable gd = new GradientDrawable();
            gd.SetShape(ShapeType.Oval);
            global::Android.Graphics.Color c = global::Android.Graphics.Color.Black;
            // An alpha of 20 out of 255 gives a faint dark fill behind the white ring.
            c.A = (byte)20;
            gd.SetColor((int)c);
            gd.SetStroke((int)(2 * lu), global::Android.Graphics.Color.White);
            btn.Background = gd;

            LinearLayout wrapper_btn = new LinearLayout(this.Context);
            wrapper_btn.SetGravity(GravityFlags.Right);
			wrapper_btn.AddView(btn, new LinearLayout.LayoutParams(LP.WW) { Width = (int)(fontsizelight * 1.2f), Height = (int)(fontsizelight * 1.2f), Gravity = GravityFlags.Center });
			layout.AddView(wrapper_btn, new LinearLayout.LayoutParams (LP.MW){ RightMargin = (int)(10 * lu) });
			bool isadmin = ViewModel.BaseViewModel.CurrentUser.IsAdmin;
            // Invisible rather than Gone, so non-admins keep the same layout spacing without being
            // able to add users.
            btn.Visibility = isadmin ? ViewStates.Visible : ViewStates.Invisible;
            btn.Click += (s, e) =>
            {
                // Teachers are added through an invite dialog, while students open the user editor
                // preset to STUDENT in a separate activity.
                if (isTeachers)
                {
                    InviteUser();
                }
                else
                {
                    UserView.SetUserView(UserType.STUDENT);
                    // Leaving for another activity is why OnStart later rebuilds this panel and
                    // reloads both lists.
                    this.StartFragmentActivity<AccountManagement.UserView>(false);
                }
            };

            LinearLayout wrapper = new LinearLayout(Context);
            wrapper.Orientation = global::Android.Widget.Orientation.Horizontal;
            // With a weight sum of 2 and weight 1 for each column, the two columns split the width
            // evenly.
            wrapper.WeightSum = 2;
            layout.AddView(wrapper, new LinearLayout.LayoutParams (LP.MM));

            LinearLayout assigned_l = new LinearLayout(Context);
            assigned_l.Orientation = global::Android.Widget.Orientation.Vertical;

            LinearLayout unassigned_r = new LinearLayout(Context);
            unassigned_r.Orientation = global::Android.Widget.Orientation.Vertical;

            wrapper.AddView(assigned_l, new LinearLayout.LayoutParams (LP.WW){ Weight = 1 });
            wrapper.AddView(unassigned_r, new LinearLayout.LayoutParams (LP.WW){ Weight = 1 });

            TextView assigned = new TextView(Context)
            {
                Text = Lang.LocalizedString("classVM_Assigned"),
                Typeface = Typeface.CreateFromAsset(this.Activity.Assets, ViewModel.Settings.InstructionsFont)
            };
            assigned.SetShadowLayer(1, 1.5f, 1.5f, global::Android.Graphics.Color.Black);
            assigned.SetTextSize(ComplexUnitType.Px, fontsizeBold);
            assigned.Gravity = GravityFlags.Center;
            assigned.SetTextColor(global::Android.Graphics.Color.White);
            assigned_l.AddView(assigned);

            TextView unassigned = new TextView(Context)
            {
                Text = Lang.LocalizedString("classVM_Unassigned"),
                Typeface = Typeface.CreateFromAsset(this.Activity.Assets, ViewModel.Settings.InstructionsFont)
            };
            unassigned.SetShadowLayer(1, 1.5f, 1.5f, global::Android.Graphics.Color.Black);
            unassigned.SetTextSize(ComplexUnitType.Px, fontsizeBold);
            unassigned.Gravity = GravityFlags.Center;
            unassigned.SetTextColor(global::Android.Graphics.Color.White);
            unassigned_r.AddView(unassigned);

            LinearLayout assigneduser = new LinearLayout(Context);
            // Containers get generated IDs because StartFragmentActivity places the fragments by
            // container ID, and these views are created in code with no layout IDs.
            assigneduser.Id = View.GenerateViewId();
            LinearLayout unassignedusers = new LinearLayout(Context);
            unassignedusers.Id = View.GenerateViewId();
			// One LayoutParams instance is shared by both containers, so they get identical weight
			// and margins.
			LinearLayout.LayoutParams wrapper_lp = new LinearLayout.LayoutParams(LP.MM)
			{
				Weight = 1,
				LeftMargin = (int)(12 * lu),
				RightMargin = (int)(12 * lu),
				BottomMargin = (int)(12 * lu),
				TopMargin = (int)(5 * lu)
			};
			assigned_l.AddView(assigneduser, wrapper_lp);
            unassigned_r.AddView(unassignedusers, wrapper_lp);
            // Both lists share the same teacher or child view model and differ only in the boolean
            // flag, which pairs with the Assigned and Unassigned headers above them.
            _uvL = new UsersView(isTeachers ? _classVM.TeachersViewModel : _classVM.ChildrenVM,
                this, true);
            StartFragmentActivity(this, _uvL, assigneduser.Id);
            _uvR = new UsersView(isTeachers? _classVM.TeachersViewModel : _classVM.ChildrenVM,
                this, false);
            StartFragmentActivity(this, _uvR, unassignedusers.Id);
        }
        public void InviteUser()
        {
            var fragment = Controls.InviteUserView.NewInstance(null, null,this);
            var transaction = FragmentManager.BeginTransaction();
            // An earlier dialog under the same tag is removed in the same transaction, so repeated
            // taps cannot stack two invite dialogs.
            var prev = FragmentManager.FindFragmentByTag("InviteUserView");
            if (prev != null)
                transaction.Remove(prev);
            transaction.AddToBackStack(null);
            // The dialog cannot be dismissed by tapping outside or pressing Back.
            fragment.Cancelable = false;
            fragment.Show(transaction, "InviteUserView");
        }
        /// <summary>
        /// Marshals to the UI thread because callers may run elsewhere; only the right-hand list is
        /// reloaded.
        /// </summary>
        public void Avm_OKClicked()
        {
            this.Activity.RunOnUiThread(() =>
            {
                if (_uvR != null)
                    _uvR.ReloadUsers(true, false, null);
            });
        }
        void BtnSave_Click(object s, EventArgs e)
        {
            HideKeyboard();
            // Passing _btnSave clears the highlight from all four option buttons and resets the
            // right panel.
            SetButtonsSelection(_btnSave);
            // Without connectivity nothing is shown in the overlay; the user just gets the
            // connection warning.
            bool bret = CheckReachability();
            if (bret)
            {
                BaseViewModel.LogMessage("BtnDelete Class", LogVerbosity.Debug);
                ShowLoadingOverlay();
                // The branch is picked by the class ID: a class that already has an ID above 0
                // goes to Delete, a new one goes to Save; for example ID 12 deletes, ID 0 saves.
                if (_classVM.Class.ID > 0)
                    Delete();
                else
                    Save();
                return;
            }
                
            PresentConnectionWarning();
        }
        
        protected override void RegisterEvents()
        {
            // Only the back button is wired here; the add and remove lines must stay paired so the
            // handler is not attached twice.
            _btnBack.Click += BtnBack_Click;
        }
        protected override void UnregisterEvents()
        {
            _btnBack.Click -= BtnBack_Click;
        }
        void BtnBack_Click(object sender, EventArgs e)
        {
            this.Activity.OnBackPressed();
        }

        /// <summary>
        /// members true reloads the left list, false the right one; both run on the UI thread since
        /// the lists are views.
        /// </summary>
        public void ReloadDependanceUsersView(bool members)
        {
            this.Activity.RunOnUiThread(() =>
            {
                if (members)
                {
                    if (_uvL != null)
                        _uvL.ReloadUsers(false, true, null);
                }
                else
                {
                    if (_uvR != null)
                        _uvR.ReloadUsers(false, true, null);
                }
            });
        }
        public override void OnStart()
        {
            base.OnStart();
            // Only rebuilds when the fragment is visible, so a hidden fragment does no layout work
            // on start.
            if(this.IsVisible)
            {
                // Selections 1 and 2 recreate the users panel, which replaces _uvL and _uvR with
                // new fragments before they are reloaded below.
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
                // The reload also covers the case where no users panel was rebuilt, as long as
                // list fragments exist from earlier.
                if (_uvL != null)
                    _uvL.ReloadUsers(false, true, null);
                if (_uvR != null)
                    _uvR.ReloadUsers(false, true, null);
            }
        }
    }
}
