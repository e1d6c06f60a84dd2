/*
 * Backs the profile settings screen of a user account view. It fills captions from the view model,
 * highlights the tapped setting button, and builds the right-hand editors for year of birth and
 * per-language reading level. Almost every handler changes a field on _viewModel.User or one of
 * its language entries and then calls SaveVievModel at once, so there is no separate commit step.
 * The avatar image is redrawn through SetAvatar, either from the publish callback on the UI thread
 * or when an unsaved user's avatar id changes. The static _neededRefreshData flag is set when the
 * avatar picker opens and is passed to _bv on leaving.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using System.Collections.Generic;
using Android.Views;
using Android.Util;
using Android.Graphics;
using Android.Graphics.Drawables;
using belveDex.Android.Activities.AccountManagement.Controls;
using belveDex.Android.Extensions;
using belveDex.Android.UIHelpers;
using belveDex.Android.Helpers;
using Common;
using Common.Enums;

namespace belveDex.Android.Activities.AccountManagement
{
    public partial class UserView: BaseView
    {
        /// <summary>
        /// Copies hints and captions from the view model into the controls. Gender and instruction
        /// language are read through getters that format the current values, so calling this again
        /// after a change refreshes those captions.
        /// </summary>
        private void SetButtonsText()
        {
            _tbxFirstname.Hint = _viewModel.StrFirstname;
            _tbxLastname.Hint = _viewModel.StrLastname;
            _btnGender.Text = _viewModel.GetGenderString();
            _btnPassword.Text = _viewModel.StrPassword;
            _btnInstructionLang.Text = _viewModel.GetInstructionLanguageString();
            SelLevelText();
            _btnYearOfBirth.Text = _viewModel.StrYearOfBirth;
            _btnClass.Text = _viewModel.StrCurrentClass;
            _btnProgress.Text = _viewModel.StrProgress;
            _switchAdmin.Text = _viewModel.StrAdmin;
            _btnSave.Text = _viewModel.StrSave;
        }

        /// <summary>
        /// Builds two rounded backgrounds, plain white and opaque lime. Each button that exists
        /// gets lime if it is the current one and white otherwise, so passing null or a view
        /// outside this list, such as _avatar, turns every button white. One drawable instance is
        /// shared by all the white buttons.
        /// </summary>
        private void SetButtonsSelection(View current)
        {
            GradientDrawable g = new GradientDrawable();
            g.SetColor(Color.White);
            g.SetCornerRadius(20 * lu);
            GradientDrawable gs = new GradientDrawable();
            var color = Color.ParseColor(ViewModel.Settings.LimeBGColor);
            // Forces full opacity so the highlight never shows through, even when the configured
            // colour string carries its own alpha.
            color.A = Byte.MaxValue;
            gs.SetColor(color);
            gs.SetCornerRadius(20 * lu);
            if (_btnYearOfBirth != null)
                _btnYearOfBirth.Background = current == null ? g : _btnYearOfBirth == current ? gs : g;
            if (_btnInstructionLang != null)
                _btnInstructionLang.Background = current == null ? g : _btnInstructionLang == current ? gs : g;
            if (_btnTargetLangG != null)
                _btnTargetLangG.Background = current == null ? g : _btnTargetLangG == current ? gs : g;
            // The English, Spanish and Ukrainian buttons are restyled only while the extra
            // languages are shown. Otherwise they keep whatever background they already had.
            if (_showLanguages)
            {
                if (_btnTargetLangE != null)
                    _btnTargetLangE.Background = current == null ? g : _btnTargetLangE == current ? gs : g;
                if (_btnTargetLangS != null)
                    _btnTargetLangS.Background = current == null ? g : _btnTargetLangS == current ? gs : g;
                if (_btnTargetLangU != null)
                    _btnTargetLangU.Background = current == null ? g : _btnTargetLangU == current ? gs : g;
            }
            if (_btnPassword != null)
                _btnPassword.Background = current == null ? g : _btnPassword == current ? gs : g;
            if (_btnClass != null)
                _btnClass.Background = current == null ? g : _btnClass == current ? gs : g;
            if (_btnGender != null)
                _btnGender.Background = current == null ? g : _btnGender == current ? gs : g;
        }

        /// <summary>
        /// Saves pending name edits before any navigation. An unsaved child, with ID 0 or lower,
        /// gets a confirmation dialog with request code 5 instead of leaving, because going back
        /// would lose the data. In every other case the refresh flag is handed on and the host
        /// activity's back action runs, with _isBackInProcess true for the duration of that call.
        /// </summary>
        public void BtnBack_Click(object sender, EventArgs e)
        {
            HideKeyboard();
            if (_NamenChanged)
            {
                SaveVievModel();
                _NamenChanged = false;
            }

            if (_viewModel.User.UserEnumType == UserType.Child && _viewModel.User.ID <= 0)
            {
                var cnf = new Intent(Activity, typeof(ConfirmDlg));
                cnf.PutExtra(ConfirmDlg.PARAM_QUESTION, ViewModel.BaseViewModel.LocalizedString("classVM_DataLose"));
                cnf.PutExtra(ConfirmDlg.PARAM_OK, _viewModel.StrLevelChangeContinue);
                cnf.PutExtra(ConfirmDlg.PARAM_CANCEL, _viewModel.StrCancel);
                this.StartActivityForResult(cnf, 5);
                return;
            }
            // _neededRefreshData is static, so the flag set by the avatar picker is copied to the
            // view held in _bv before this one closes.
            if (UserView._bv != null)
                UserView._bv._neededRefreshData = UserView._neededRefreshData;
            _isBackInProcess = true;
            // The loading overlay is shown only when a child's data must be reloaded after going
            // back.
            if (_neededRefreshData && _viewModel.User.UserEnumType == UserType.Child && LoadingOverlay != null)
            {
                LoadingOverlay.Show();
            }
            Activity.OnBackPressed();
            _isBackInProcess = false;
        }

        /// <summary>
        /// Gender has no editor panel, so the right pane is emptied. The value is toggled and saved
        /// immediately, and the caption is re-read from the view model.
        /// </summary>
        private void BtnGender_Click(object sender, EventArgs e)
        {
            HideKeyboard();
            SetButtonsSelection(_btnGender);
            _lRight.RemoveAllViews();
            _viewModel.SwitchGender();
            SaveVievModel();
            _btnGender.Text = _viewModel.GetGenderString();
        }

        /// <summary>
        /// Only the back button and the avatar are wired here. UnregisterEvents removes exactly the
        /// same pair, so any handler added here must also be removed there.
        /// </summary>
        protected override void RegisterEvents()
        {
            this._btnBack.Click += BtnBack_Click;
            this._avatar.Click += _avatar_Click;
        }

        protected override void UnregisterEvents()
        {
            this._btnBack.Click -= BtnBack_Click;
            this._avatar.Click -= _avatar_Click;
        }

        /// <summary>
        /// The avatar is disabled while the handler runs to block repeated taps. The picker gets
        /// the same view model, so whatever it selects is written to the same user. The refresh
        /// flag is then set so that leaving this view triggers a reload.
        /// </summary>
        private void _avatar_Click(object sender, EventArgs e)
        {
            HideKeyboard();
            this._avatar.Enabled = false;
            SetButtonsSelection(_avatar);
            belveDex.Android.Activities.AccountManagement.Controls.AvatarsView f = null;

            f = new belveDex.Android.Activities.AccountManagement.Controls.AvatarsView(_viewModel);

            BaseView.StartFragmentActivity(this, f);
            UserView._neededRefreshData = true;
            this._avatar.Enabled = true;
        }

        /// <summary>
        /// There are three cases. With a positive AvatarID and no photo, a bundled drawable is
        /// loaded only when the avatar is not marked downloaded; when it is marked downloaded,
        /// nothing is set here. With no avatar or with a photo, a default icon is chosen by user
        /// type. With a null user nothing changes. Load errors are only logged.
        /// </summary>
        private void SetAvatar()
        {
            if (_viewModel.User != null && _viewModel.User.AvatarID > 0 && !_viewModel.User.IsUsingPhoto)
            {
                var avatar = ViewModel.UserViewModel.GetAvatarByID(_viewModel.User.AvatarID);
                if (!avatar.IsDownloaded)
                {
                    // The resource name is "avatars_" plus the lower-cased file name of
                    // TitleCircle without its extension. For example, "fox.png" becomes
                    // "avatars_fox".
                    string FileName = System.IO.Path.GetFileNameWithoutExtension(avatar.TitleCircle);
                    string FileNameCircle = "avatars_" + FileName;
                    try
                    {
                        int DrawableResID = this.Context.Resources.GetIdentifier(FileNameCircle.ToLower(), "drawable",
                                                                                 this.Context.PackageName);
                        // The image is scaled to a sixth of the shorter screen side. On a
                        // 1080×1920 screen that gives 1080 / 6 = 180 pixels square.
                        int ScreenDiameter = Math.Min(this.Context.Resources.DisplayMetrics.HeightPixels, this.Context.Resources.DisplayMetrics.WidthPixels) / 6;

                        Bitmap logoPngStream = ImageHelper.BitmapFromResource(this.Context.Resources, DrawableResID, ScreenDiameter, ScreenDiameter);
                        this._avatar.SetImageBitmap(logoPngStream);
                    }
                    catch (Exception ex)
                    {
                        ViewModel.BaseViewModel.LogMessage("Load User Avatar ex: " + ex.Message);
                    }
                }
            }
            else if (_viewModel.User != null)
            {
                if (_viewModel.User.UserEnumType == UserType.Child)
                {
                    this._avatar.SetImageResource(Resource.Drawable.smile_icon);
                }
                else
                {
                    this._avatar.SetImageResource(Resource.Drawable.customer);
                }
            }
        }
        /// <summary>
        /// Changes to the image view must happen on the UI thread, so SetAvatar is posted there
        /// with RunOnUiThread.
        /// </summary>
        private void BaseViewModel_PublishUser()
        {
            Activity.RunOnUiThread(new Action(() =>
            {
                SetAvatar();
            }));
        }
        /// <summary>
        /// Applies only to users not yet stored. CurrentAvatarId caches the last drawn id, so the
        /// image is redrawn only when the id really changes.
        /// </summary>
        void UserChangeData()
        {
            if (_viewModel.User.ID <= 0 && _viewModel.User.AvatarID != CurrentAvatarId)
            {
                CurrentAvatarId = _viewModel.User.AvatarID;
                SetAvatar();
            }
        }

        /// <summary>
        /// Replaces the panel content with a year picker and a select button. If the current year
        /// is Y, the picker range is Y−100 to Y. The year is written to the user only when the
        /// button is tapped, not while the picker scrolls.
        /// </summary>
        private void SetYearOfBirthLayout(LinearLayout layout)
        {
            layout.RemoveAllViews();
            layout.SetGravity(GravityFlags.Center);

            var np = new NumberPicker(this.Context);
            np.SetGravity(GravityFlags.Center);
            np.MaxValue = DateTime.Now.Year;
            np.MinValue = DateTime.Now.Year - 100;
            np.Value = _viewModel.User.YearOfBirth;
            np.SetBackgroundColor(Color.Transparent);
            np.ScaleX = 1.5f;
            np.ScaleY = 1.5f;

            Button btn = new Button(this.Context);
            btn.SetAllCaps(false);
            btn.Text = ViewModel.BaseViewModel.LocalizedString( "regCountryVM_Select");
            btn.Gravity = GravityFlags.Center;
            btn.Typeface = Typeface.CreateFromAsset(Activity.Assets, ViewModel.Settings.InstructionsFont);
            btn.SetTextSize(ComplexUnitType.Px, _fontSizeBig);
            btn.SetTextColor(Color.Black);
            GradientDrawable gs = new GradientDrawable();
            gs.SetColor(Color.ParseColor(ViewModel.Settings.LimeBGColor));
            gs.SetCornerRadius(30 * lu);
            btn.Background = gs;
            // The lambda reads the value np holds at tap time, stores it, saves and refreshes the
            // caption.
            btn.Click += (object s, EventArgs e) =>
            {
                _viewModel.User.YearOfBirth = np.Value;
                SaveVievModel();
                _btnYearOfBirth.Text = _viewModel.StrYearOfBirth;
            };

            layout.AddView(np, new LinearLayout.LayoutParams(LP.WW));
            layout.AddView(btn, new LinearLayout.LayoutParams(LP.WW) {TopMargin = (int)(80 * lu) });
        }

        /// <summary>
        /// Adds one row per level that LevelsForLanguage returns. Negative levels show the
        /// localized "none" text and are hidden unless the extra languages are shown. The user's
        /// current level is highlighted, using −1 when the user has no entry for this language.
        /// </summary>
        private void SetTargetLangLayout(LinearLayout layout, Language ln)
        {
            layout.RemoveAllViews();
            layout.SetGravity(GravityFlags.Top);

            foreach (var level in ViewModel.BaseViewModel.LevelsForLanguage(ln))
            {
                var tv = new TextView(this.Context);

                if (!_showLanguages && level < 0)
                    tv.Visibility = ViewStates.Gone;

                tv.SetTextColor(Color.Black);
                tv.Gravity = GravityFlags.Left | GravityFlags.CenterVertical;
                tv.SetPadding((int)(10 * lu), (int)(10 * lu), (int)(10 * lu), (int)(10 * lu));
                tv.Text = level >= 0 ? level.ToString() : ViewModel.BaseViewModel.LocalizedString("accountLanguageLevelNone");
                tv.Typeface = Typeface.CreateFromAsset(Activity.Assets, ViewModel.Settings.InstructionsFont);
                tv.SetTextSize(ComplexUnitType.Px, _fontSizeBig);
                var ul = _viewModel.User.GetLanguages().FirstOrDefault(x => x.LanguageID == (int)ln);
                var lvl = ul != null ? ul.ReadingLevel : -1;

                if (lvl == level)
                {
                    tv.SetBackgroundColor(Color.ParseColor(ViewModel.Settings.LimeBGColor));
                }
                else
                {
                    tv.SetBackgroundColor(Color.White);
                }

                // A tap sets the reading level, passing whether the user is already stored, and
                // then empties the panel. When no school is current and a real level (0 or higher)
                // was picked, a disabled language entry is marked for level-up rather than being
                // switched on. The change is then saved.
                tv.Click += (object sender_, EventArgs e_) =>
                {
                    _viewModel.SetReadingLevelForLanguage(ln, level, (_viewModel.User.ID > 0));

                    var ch = layout.GetChildAt(0);
                    if (ch is TextView)
                    {
                        TextView tv_ = (TextView)layout.GetChildAt(0);
                        tv_.Text = level >= 0 ? level.ToString() : "*";
                    }

                    layout.RemoveAllViews();
                    if (ViewModel.BaseViewModel.CurrentSchool == null && _viewModel.User != null && level >= 0)
                    {
                        var ls = _viewModel.User.GetLanguages().FirstOrDefault(x => x.LanguageID == (int)ln);
                        if (ls != null && !ls.IsEnabled)
                            ls.IsLevelUp = true;
                        else
                            ls.IsEnabled = true;
                    }
                    SaveVievModel();
                };
                layout.AddView(tv);
            }
        }

        /// <summary>
        /// Builds "&lt;title&gt;: " plus either the localized "level" word and the number, or the
        /// localized "none" text. A reading level of 0 counts as none. For example, a title T with
        /// level 3 gives "T: level 3", in the localized wording.
        /// </summary>
        private string GetLanguageLevelText(List<IUserLanguage> ls, ILanguage l)
        {
            string title = l.Title;
            var ul = ls.FirstOrDefault(x => x.LanguageID == l.ID);
            title += ": " + ((ul != null && ul.ReadingLevel > 0) ? ViewModel.BaseViewModel.LocalizedString("level") + " " + ul.ReadingLevel.ToString() : ViewModel.BaseViewModel.LocalizedString("accountLanguageLevelNone"));
            return title;
        }


        /// <summary>
        /// Counts the German, English, Spanish and Ukrainian entries that are enabled and also
        /// appear in TargetLanguages. It returns true for a count of 0 or 1. For example, with
        /// German and English enabled but only German offered, the count is 1 and the result is
        /// true.
        /// </summary>
        bool isSingleLevel()
        {
            bool res = false;
            int lev = 0;
            var lngG = _viewModel.User.GetLanguages().FirstOrDefault(x => x.LanguageID == (int)Language.German);
            if (lngG != null && lngG.IsEnabled)
            {
                var cloV = ViewModel.BaseViewModel.TargetLanguages.FirstOrDefault(x => x.ID == lngG.LanguageID);
                if (cloV != null)
                    lev++;
            }

            var lngE = _viewModel.User.GetLanguages().FirstOrDefault(x => x.LanguageID == (int)Language.English);
            if (lngE != null && lngE.IsEnabled)
            {
                var cloV = ViewModel.BaseViewModel.TargetLanguages.FirstOrDefault(x => x.ID == lngE.LanguageID);
                if (cloV != null)
                    lev++;
            }

            var lngS = _viewModel.User.GetLanguages().FirstOrDefault(x => x.LanguageID == (int)Language.Spanish);
            if (lngS != null && lngS.IsEnabled)
            {
                var cloV = ViewModel.BaseViewModel.TargetLanguages.FirstOrDefault(x => x.ID == lngS.LanguageID);
                if (cloV != null)
                    lev++;
            }
            var lngU = _viewModel.User.GetLanguages().FirstOrDefault(x => x.LanguageID == (int)Language.Ukrainian);
            if (lngU != null && lngU.IsEnabled)
            {
                var cloV = ViewModel.BaseViewModel.TargetLanguages.FirstOrDefault(x => x.ID == lngU.LanguageID);
                if (cloV != null)
                    lev++;
            }

            if (lev <= 1)
                res = true;
            return res;
        }

        /// <summary>
        /// The listening, reading and recording toggles share one rule: a mode cannot be switched
        /// off while it is the only one on. In that case an OK-only dialog is shown and nothing
        /// changes. Otherwise the flag flips, the icon's alpha becomes 255 for on or 100 for off,
        /// and the change is saved. If the user has no entry for the language, nothing happens.
        /// </summary>
        private void OptionLisClick(Language lng, ImageView imView)
        {
            var u = _viewModel.User.GetLanguages().FirstOrDefault(x => x.LanguageID == (int)lng);
            if (u != null)
            {
                // Listening is the only active mode, so turning it off would leave none.
                if (u.IsListeningRequired && !u.IsReadingRequired && !u.IsRecordingRequired)
                {
                    var cnf = new Intent(Activity, typeof(ConfirmDlg));
                    cnf.PutExtra(ConfirmDlg.PARAM_QUESTION, ViewModel.BaseViewModel.LocalizedString("userVM_OneOptionShouldBeSelected"));
                    cnf.PutExtra(ConfirmDlg.PARAM_CANCEL_HIDDEN, true);
                    StartActivity(cnf);
                    return;
                }
                u.IsListeningRequired = !u.IsListeningRequired;
                imView.SetAlpha(u.IsListeningRequired ? Byte.MaxValue : 100);
                SaveVievModel();
            }
        }

        private void OptionViewClick(Language lng, ImageView imView)
        {
            var u = _viewModel.User.GetLanguages().FirstOrDefault(x => x.LanguageID == (int)lng);
            if (u != null)
            {
                // Reading is the only active mode, so turning it off would leave none.
                if (u.IsReadingRequired && !u.IsListeningRequired && !u.IsRecordingRequired)
                {
                    var cnf = new Intent(Activity, typeof(ConfirmDlg));
                    cnf.PutExtra(ConfirmDlg.PARAM_QUESTION, ViewModel.BaseViewModel.LocalizedString("userVM_OneOptionShouldBeSelected"));
                    cnf.PutExtra(ConfirmDlg.PARAM_CANCEL_HIDDEN, true);
                    StartActivity(cnf);
                    return;
                }
                u.IsReadingRequired = !u.IsReadingRequired;
                imView.SetAlpha(u.IsReadingRequired ? Byte.MaxValue : 100);
                SaveVievModel();
            }
        }

        private void OptionRecClick(Language lng, ImageView imView)
        {
            var u = _viewModel.User.GetLanguages().FirstOrDefault(x => x.LanguageID == (int)lng);
            if (u != null)
            {
                // Recording is the only active mode, so turning it off would leave none.
                if (!u.IsReadingRequired && !u.IsListeningRequired && u.IsRecordingRequired)
                {
                    var cnf = new Intent(Activity, typeof(ConfirmDlg));
                    cnf.PutExtra(ConfirmDlg.PARAM_QUESTION, ViewModel.BaseViewModel.LocalizedString("userVM_OneOptionShouldBeSelected"));
                    cnf.PutExtra(ConfirmDlg.PARAM_CANCEL_HIDDEN, true);
                    StartActivity(cnf);
                    return;
                }
                u.IsRecordingRequired = !u.IsRecordingRequired;
                imView.SetAlpha(u.IsRecordingRequired ? Byte.MaxValue : 100);
                SaveVievModel();
            }
        }

        /// <summary>
        /// Unlike the three mode toggles, the test-book flag has no at-least-one rule and always
        /// flips when the entry exists.
        /// </summary>
        private void TestBookEnabled(Language lng, ImageView imView)
        {
            var u = _viewModel.User.GetLanguages().FirstOrDefault(x => x.LanguageID == (int)lng);
            if (u != null)
            {
                u.IsTestBookEnabled = !u.IsTestBookEnabled;
                imView.SetAlpha(u.IsTestBookEnabled ? Byte.MaxValue : 100);
                SaveVievModel();
            }
        }
        /// <summary>
        /// Flips the level-up flag and saves it. An informational dialog follows only when the flag
        /// has just been turned on.
        /// </summary>
        private void LevelUp(Language lng, ImageView imView)
        {
            var u = _viewModel.User.GetLanguages().FirstOrDefault(x => x.LanguageID == (int)lng);
            if (u != null)
            {
                u.IsLevelUp = !u.IsLevelUp;
                imView.SetAlpha(u.IsLevelUp ? Byte.MaxValue : 100);
                SaveVievModel();
                if (u.IsLevelUp == true)
                {
                    var cnf = new Intent(Activity, typeof(ConfirmDlg));
                    cnf.PutExtra(ConfirmDlg.PARAM_QUESTION, ViewModel.BaseViewModel.LocalizedString("userVM_autoLevelIncrease"));
                    cnf.PutExtra(ConfirmDlg.PARAM_CANCEL_HIDDEN, true);
                    StartActivity(cnf);
                }
            }
        }
        /// <summary>
        /// Handles the plus control. The level shown in tvCount is read back, and if it is below
        /// the highest allowed level the entry is made valid and then enabled or raised by one. For
        /// an enabled entry with levels 1 to 6 and tvCount "3", level 4 is stored and shown. The
        /// row is then restyled as active and the option icons reflect the entry's flags.
        /// </summary>
        private void IncreaseLevel(Language lng, LinearLayout ll, TextView tvCount, ImageView imgPlus, ImageView imgMinus, ImageView imgCheck, ImageView imgView, ImageView imgLis, ImageView imgRec, ImageView imViewLUp, ImageView imViewT)
        {
            var minLevel = ViewModel.BaseViewModel.LevelsForLanguage(lng).Min();
            int level = minLevel - 1;
            // "*" is read as 0. Empty text leaves the level at one below the minimum. Any other
            // text must be an integer, or Int32.Parse throws.
            if (!String.IsNullOrEmpty(tvCount.Text == "*" ? "0" : tvCount.Text))
                level = Int32.Parse(tvCount.Text == "*" ? "0" : tvCount.Text);
            // At the highest level nothing changes, so the plus control does nothing there.
            if (level < ViewModel.BaseViewModel.LevelsForLanguage(lng).Max())
            {
                var ul = _viewModel.User.GetLanguages().FirstOrDefault(x => x.LanguageID == (int)lng);
                // A missing entry is created at the minimum level, passing false, so the lookup
                // below finds it.
                if (ul == null)
                {
                    _viewModel.SetReadingLevelForLanguage(lng, ViewModel.BaseViewModel.LevelsForLanguage(lng).Min(),false);
                    ul = _viewModel.User.GetLanguages().FirstOrDefault(x => x.LanguageID == (int)lng);
                }
                else if(ul.ReadingLevel <= minLevel - 1)
                {
                    _viewModel.SetReadingLevelForLanguage(lng, ViewModel.BaseViewModel.LevelsForLanguage(lng).Min(), false);
                    ul = _viewModel.User.GetLanguages().FirstOrDefault(x => x.LanguageID == (int)lng);
                }
                // A disabled entry is switched on at the displayed level instead of being raised.
                // Its IsLevelUp is set only when no school is current.
                if (ul != null && !ul.IsEnabled)
                    ul.IsLevelUp = ViewModel.BaseViewModel.CurrentSchool == null;
                else
                    level ++;
                ul.IsEnabled = true;
                _viewModel.SetReadingLevelForLanguage(lng, level, _viewModel.User.ID > 0);
                tvCount.Text = level.ToString();
                // Zero is shown as "*", the same form that the parse above maps back to 0.
                tvCount.Text = tvCount.Text == "0" ? "*" : tvCount.Text;
                imgCheck.SetImageResource(Resource.Drawable.tick);
                // A white background with alpha 50 gives the row a translucent tint that marks it
                // as active.
                Color cl = Color.White;
                cl.A = 50;
                GradientDrawable g = new GradientDrawable();
                g.SetColor(cl);
                g.SetCornerRadius(20 * lu);
                ll.Background = g;

                imgPlus.SetAlpha(255);
                g = new GradientDrawable();
                g.SetColor(Color.White);
                g.SetCornerRadius(20 * lu);
                tvCount.Background = g;
                imgMinus.SetAlpha(255);
                imgView.Enabled = true;
                imgLis.Enabled = true;
                imViewLUp.Enabled = true;
                imViewT.Enabled = true;

                // The icon alphas follow the flags with the same convention as the toggle
                // handlers: 255 when on, 100 when off.
                imgView.SetAlpha(ul.IsReadingRequired ? Byte.MaxValue : 100);
                imgLis.SetAlpha(ul.IsListeningRequired ? Byte.MaxValue : 100);
                imgRec.SetAlpha(ul.IsRecordingRequired ? Byte.MaxValue : 100);
                imViewLUp.SetAlpha(ul.IsLevelUp ? Byte.MaxValue : 100);
                imViewT.SetAlpha(ul.IsTestBookEnabled ? Byte.MaxValue : 100);

                SaveVievModel();
            }
        }
    }
}
