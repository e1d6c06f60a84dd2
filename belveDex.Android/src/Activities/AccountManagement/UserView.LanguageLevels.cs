/*
 * Handles the per-language rows of the account screen: switching a language on or off, stepping
 * its reading level down, and finishing those changes after a confirmation dialog closes.
 * LanguageClick and DecreaseLevel first check whether the change is blocked. They then copy the
 * row's views, the language and the target level into the shared fields `_lng`, `_tvCount`,
 * `_level`, `_ll` and the icon fields. After that they either apply the change at once or start a
 * ConfirmDlg for a result. OnActivityResult and DisableLanguage read those same fields later, so
 * the fields must be assigned before either runs. The remaining methods refresh the level button
 * texts, highlight level and instruction-language lists, and route the other dialog results.
 */
using System;
using Android.Widget;
using Android.OS;
using Android.Views;
using Android.App;
using Android.Runtime;
using ViewModel;
using Android.Graphics.Drawables;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using belveDex.Android.Activities.AccountManagement.Controls;
using static Android.Views.View;
using static Android.Widget.TextView;
using Android.Graphics;
using Android.Text;
using static belveDex.Android.Activities.BaseView;
using Common.Enums;
using Android.Views.Animations;
using belveDex.Android.Extensions;
using static Android.Widget.AdapterView;
using belveDex.Android.Activities.Books;
using belveDex.Android.Activities.SignIn;

namespace belveDex.Android.Activities.AccountManagement
{
    public partial class UserView : BaseView
    {
        /// <summary>
        /// Toggles a language for the edited user. Blocking checks come first, then icon state,
        /// then the saved-user disable path. Only after those does it fall through to the direct
        /// local toggle, which saves the view model and restyles the row.
        /// </summary>
        void LanguageClick(Common.Enums.Language lng, LinearLayout ll, ImageView imgCheck, TextView tvCount, 
            ImageView imPlus, ImageView imMinus, ImageView imView, ImageView imLis, ImageView imRec, ImageView imViewLUp, ImageView imViewT)
        {
            // Builds the four rounded backgrounds, all scaled by `lu`. backDraw (alpha 20) and
            // backWhiteDraw (alpha 50) are the row backgrounds for disabled and enabled. backDraw2
            // (alpha 50) and backWhiteDraw2 (opaque) are the matching backgrounds for the level
            // counter.
            GradientDrawable backDraw = new GradientDrawable();
            Color faintWhite = Color.White;
            faintWhite.A = 20;
            backDraw.SetColor(faintWhite);
            backDraw.SetCornerRadius(20f * lu);

            Color whiteColor = Color.White;
            whiteColor.A = 50;
            GradientDrawable backWhiteDraw = new GradientDrawable();
            backWhiteDraw.SetColor(whiteColor);
            backWhiteDraw.SetCornerRadius(20f * lu);
            GradientDrawable backWhiteDraw2 = new GradientDrawable();
            backWhiteDraw2.SetColor(Color.White);
            backWhiteDraw2.SetCornerRadius(20f * lu);
            GradientDrawable backDraw2 = new GradientDrawable();
            backDraw2.SetColor(Color.White.SetAlpha(50));
            backDraw2.SetCornerRadius(20f * lu);

            // A missing entry means the user has never had this language, and the code treats it
            // as disabled. So every "would disable" check below requires a non-null entry.
            var userLang = _viewModel.User.GetLanguages().FirstOrDefault(x => x.LanguageID == (int)lng);

            // Applies only when the click would turn off an enabled language and isSingleLevel()
            // is true. The dialog hides its cancel button and is started without a result, so it
            // only informs the user and nothing is changed.
            if (userLang != null && userLang.IsEnabled && isSingleLevel())
            {
                Intent intent = new Intent(Activity, typeof(ConfirmDlg));
                intent.PutExtra(ConfirmDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("userVM_AtLeastOneLanguageSelected"));
                intent.PutExtra(ConfirmDlg.PARAM_CANCEL_HIDDEN, true);
                StartActivity(intent);
                return;
            }

            // For a saved user (ID > 0), a class found by LanguageClassByUser blocks disabling.
            // The class name is formatted into the message.
            if (userLang != null && userLang.IsEnabled && _viewModel.User.ID > 0)
            {
                var ulnClass = UserViewModel.LanguageClassByUser(lng, _viewModel.User);
                if(ulnClass != null)
                {
                    Intent intent = new Intent(Activity, typeof(ConfirmDlg));
                    intent.PutExtra(ConfirmDlg.PARAM_QUESTION, 
                        string.Format(BaseViewModel.LocalizedString("userVM_LanguageCannotBeDisabled"), ulnClass.ClassName));
                    intent.PutExtra(ConfirmDlg.PARAM_CANCEL_HIDDEN, true);
                    StartActivity(intent);
                    return;
                }
            }

            // When disabling for an unsaved user, the five option icons are greyed here, because
            // the saved-user path below does this inside DisableLanguage instead. When enabling,
            // the icons are re-enabled and each alpha follows its flag on the existing entry. A
            // new entry gets its alphas further down.
            if (userLang != null && userLang.IsEnabled)
            {
                if (_viewModel.User.ID <= 0)
                {
                    imView.Enabled = false;
                    imLis.Enabled = false;
                    imRec.Enabled = false;
                    imViewLUp.Enabled = false;
                    imViewT.Enabled = false;
                    imView.SetAlpha(100);
                    imLis.SetAlpha(100);
                    imRec.SetAlpha(100);
                    imViewLUp.SetAlpha(100);
                    imViewT.SetAlpha(100);
                }
            }
            else
            {
                imView.Enabled = true;
                imLis.Enabled = true;
                imRec.Enabled = true;
                imViewLUp.Enabled = true;
                imViewT.Enabled = true;
                if (userLang != null)
                {
                    imView.SetAlpha(userLang.IsReadingRequired ? 255 : 100);
                    imLis.SetAlpha(userLang.IsListeningRequired ? 255 : 100);
                    imRec.SetAlpha(userLang.IsRecordingRequired ? 255 : 100);
                    imViewLUp.SetAlpha(userLang.IsLevelUp ? 255 : 100);
                    imViewT.SetAlpha(userLang.IsTestBookEnabled ? 255 : 100);
                }
            }

            // Saved user turning a language off. The row's views are stored in fields because the
            // final step may run later in OnActivityResult. If there is no current school and
            // SubscriptionUsersByLanguage lists this user under the language, a warning is shown
            // with request code 7, whose OK calls DisableLanguage. Otherwise the language is
            // disabled at once. The return skips the local toggle below.
            if (userLang != null && userLang.IsEnabled && _viewModel.User.ID > 0)
            {
                _lng = lng;
                _tvCount = tvCount;
                _level = 0;
                _imgCheck = imgCheck;
                _ll = ll;
                _imgPlus = imPlus;
                _imgMinus = imMinus;
                _imView = imView;
                _imLis = imLis;
                _imRec = imRec;
                _imViewLUp = imViewLUp;
                _imViewT = imViewT;

                if (BaseViewModel.CurrentSchool == null
                    && BaseViewModel.SubscriptionUsersByLanguage != null
                    && BaseViewModel.SubscriptionUsersByLanguage.ContainsKey((int)_lng)
                    && BaseViewModel.SubscriptionUsersByLanguage[(int)_lng].ContainsKey(_viewModel.User.ID))
                {
                    Intent intent = new Intent(Activity, typeof(ConfirmDlg));
                    intent.PutExtra(ConfirmDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("userVM_ChildLooseAccessToLanguage"));
                    StartActivityForResult(intent, 7);
                }
                else
                {
                    DisableLanguage();
                }

                return;
            }

            // Reached when enabling, or when disabling for an unsaved user. A first-time language
            // is created at the lowest level in LevelsForLanguage. The last argument is true only
            // for saved users.
            if (userLang == null)
            {
                _viewModel.SetReadingLevelForLanguage(lng, BaseViewModel.LevelsForLanguage(lng).Min(), _viewModel.User.ID > 0);
            }

            // `enable` comes from the state before the entry was created, so a new language is
            // always switched on. The entry is looked up again because SetReadingLevelForLanguage
            // is what adds it, and the code then assumes it exists.
            bool enable = userLang == null || !userLang.IsEnabled;
            userLang = _viewModel.User.GetLanguages().FirstOrDefault(x => x.LanguageID == (int)lng);
            userLang.IsEnabled = enable;

            if (userLang.IsEnabled)
            {
                // A newly enabled language gets level-up only when there is no current school, and
                // it always gets the test book. Both icons are updated to match.
                userLang.IsLevelUp = BaseViewModel.CurrentSchool == null;
                userLang.IsTestBookEnabled = true;                
                imViewLUp.SetAlpha(userLang.IsLevelUp ? 255 : 100);
                imViewT.SetAlpha(userLang.IsTestBookEnabled ? 255 : 100);
            }

            SaveVievModel();

            // Level 0 is shown as "*". For example, ReadingLevel 3 displays "3" and ReadingLevel 0
            // displays "*".
            tvCount.Text = userLang.ReadingLevel.ToString();
            tvCount.Text = tvCount.Text == "0" ? "*" : tvCount.Text;

            // Row styling follows IsEnabled. The check image, row enablement, backgrounds and
            // plus/minus alphas switch together.
            imgCheck.SetImageResource(userLang.IsEnabled ? Resource.Drawable.bg_enabled_language : Resource.Drawable.bg_disabled_language);
            ll.Enabled = userLang.IsEnabled;
            ll.Background = userLang.IsEnabled ? backWhiteDraw : backDraw;
            imPlus.SetAlpha(userLang.IsEnabled ? 255 : 100);
            tvCount.Background = userLang.IsEnabled ? backWhiteDraw2 : backDraw2;
            imMinus.SetAlpha(userLang.IsEnabled ? 255 : 100);

            // On enable, the reading, listening and recording icons take their alphas from the
            // entry's requirement flags.
            if (userLang != null && userLang.IsEnabled)
            {
                imView.SetAlpha(userLang.IsReadingRequired ? 255 : 100);
                imLis.SetAlpha(userLang.IsListeningRequired ? 255 : 100);
                imRec.SetAlpha(userLang.IsRecordingRequired ? 255 : 100);
            }
        }

        /// <summary>
        /// Greys the row held in the shared fields and marks its language disabled. The fields must
        /// already be set by LanguageClick or DecreaseLevel. A missing entry is first created at
        /// the minimum level with false, so it can be marked disabled. The counter text is left
        /// unchanged.
        /// </summary>
        void DisableLanguage()
        {

            GradientDrawable backDraw = new GradientDrawable();
            Color faintWhite = Color.White;
            faintWhite.A = 20;
            backDraw.SetColor(faintWhite);
            backDraw.SetCornerRadius(20f * lu);

            GradientDrawable backDraw2 = new GradientDrawable();
            backDraw2.SetColor(Color.White.SetAlpha(50));
            backDraw2.SetCornerRadius(20f * lu);


            _imgCheck.SetImageResource(Resource.Drawable.bg_disabled_language);
            _ll.Background = backDraw;
            _tvCount.Background = backDraw2;
            _imgPlus.SetAlpha(100);
            _imgMinus.SetAlpha(100);

            var userLang = _viewModel.User.GetLanguages().FirstOrDefault(x => x.LanguageID == (int)_lng);

            if (userLang == null)
            {
                _viewModel.SetReadingLevelForLanguage(_lng, BaseViewModel.LevelsForLanguage(_lng).Min(), false);
                userLang = _viewModel.User.GetLanguages().FirstOrDefault(x => x.LanguageID == (int)_lng);
            }

            userLang.IsEnabled = false;
            _imView.Enabled = false;
            _imLis.Enabled = false;
            _imRec.Enabled = false;
            _imViewLUp.Enabled = false;
            _imViewT.Enabled = false;
            _imView.SetAlpha(100);
            _imLis.SetAlpha(100);
            _imRec.SetAlpha(100);
            _imViewLUp.SetAlpha(100);
            _imViewT.SetAlpha(100);

            SaveVievModel();
        }

        /// <summary>
        /// Steps a language's level down by one. Stepping below the language's minimum means
        /// removing the language. The current level is read from the counter text, with "*" read as
        /// 0. An empty counter or a disabled entry makes the call do nothing.
        /// </summary>
        void DecreaseLevel(Common.Enums.Language lng, LinearLayout ll, TextView tvCount,
            ImageView imgPlus, ImageView imgMinus, ImageView imgCheck, ImageView imgView, ImageView imgLis, ImageView imgRec,
            ImageView imViewLUp, ImageView imViewLT)
        {
            int min = BaseViewModel.LevelsForLanguage(lng).Min();
            int lvl = min - 1;

            if (!string.IsNullOrEmpty(tvCount.Text))
            {
                lvl = int.Parse(tvCount.Text == "*" ? "0" : tvCount.Text);

                var userLang = _viewModel.User.GetLanguages().FirstOrDefault(x => x.LanguageID == (int)lng);

                if (userLang != null && !userLang.IsEnabled)
                {
                    return;
                }

                // Worked cases: with min 1 and counter "3", lvl becomes 2, which is a level
                // change. With min 1 and counter "1", lvl becomes 0 = min - 1, which is a removal.
                // With min 0 and counter "*", lvl becomes -1 = min - 1, also a removal.
                lvl--;

                // A value below min - 1 can only come from a counter already under the minimum,
                // and it is ignored.
                if (lvl >= min - 1)
                {
                    // `question` is either the removal text or the level-change warning with
                    // levelTag inserted twice. In the warning case lvl >= min, so levelTag is a
                    // number, and "0" is shown as "*".
                    var levelTag = lvl >= min ? lvl.ToString() : '\'' + BaseViewModel.LocalizedString("accountLanguageLevelNone") + '\'';
                    string question = lvl < min ? _viewModel.StrLanguageRemoval : string.Format(_viewModel.StrLevelChangeWarning, 
                        levelTag == "0" ? "*" : levelTag, levelTag == "0" ? "*" : levelTag);

                    // These fields are read later by OnActivityResult (request 1) or
                    // DisableLanguage.
                    _lng = lng;
                    _tvCount = tvCount;
                    _level = lvl;
                    _imgCheck = imgCheck;
                    _ll = ll;
                    _imgPlus = imgPlus;
                    _imgMinus = imgMinus;
                    _imView = imgView;
                    _imLis = imgLis;
                    _imRec = imgRec;
                    _imViewLUp = imViewLUp;
                    _imViewT = imViewLT;

                    // A removal is subject to the same blocking checks as LanguageClick: a true
                    // isSingleLevel(), or a class using the language for a saved user. Plain level
                    // changes skip both checks.
                    if (_level == min - 1 && isSingleLevel())
                    {
                        Intent intent = new Intent(Activity, typeof(ConfirmDlg));
                        intent.PutExtra(ConfirmDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("userVM_AtLeastOneLanguageSelected"));
                        intent.PutExtra(ConfirmDlg.PARAM_CANCEL_HIDDEN, true);
                        StartActivity(intent);
                        return;
                    }
                    else if (_level == min - 1 && _viewModel.User.ID > 0)
                    {
                        var ulnClass = UserViewModel.LanguageClassByUser(lng, _viewModel.User);
                        if (ulnClass != null)
                        {
                            Intent intent = new Intent(Activity, typeof(ConfirmDlg));
                            intent.PutExtra(ConfirmDlg.PARAM_QUESTION, 
                                string.Format(BaseViewModel.LocalizedString("userVM_LanguageCannotBeDisabled"), ulnClass.ClassName));
                            intent.PutExtra(ConfirmDlg.PARAM_CANCEL_HIDDEN, true);
                            StartActivity(intent);
                            return;
                        }
                    }

                    // Saved users never change locally here. A removal goes through the same
                    // subscription warning or DisableLanguage path as LanguageClick. A level
                    // change asks for confirmation with request code 1 and is applied in
                    // OnActivityResult.
                    if (_viewModel.User.ID > 0)
                    {
                        if (lvl < min)
                        {
                            if(BaseViewModel.CurrentSchool == null
                                &&  BaseViewModel.SubscriptionUsersByLanguage != null
                                    && BaseViewModel.SubscriptionUsersByLanguage.ContainsKey((int)_lng)
                                    && BaseViewModel.SubscriptionUsersByLanguage[(int)_lng].ContainsKey(_viewModel.User.ID))
                            {
                                Intent intent = new Intent(Activity, typeof(ConfirmDlg));
                                intent.PutExtra(ConfirmDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("userVM_ChildLooseAccessToLanguage"));
                                StartActivityForResult(intent, 7);
                            }
                            else
                            {
                                DisableLanguage();
                            }                           
                        }
                        else
                        {
                            Intent intent = new Intent(Activity, typeof(ConfirmDlg));
                            intent.PutExtra(ConfirmDlg.PARAM_QUESTION, question);
                            intent.PutExtra(ConfirmDlg.PARAM_OK, _viewModel.StrLevelChangeContinue);
                            intent.PutExtra(ConfirmDlg.PARAM_CANCEL, _viewModel.StrCancel);
                            StartActivityForResult(intent, 1);
                        }                       
                        return;
                    }

                    // Unsaved user, applied directly. On removal the counter and stored level fall
                    // back to min rather than min - 1, and then the row is disabled. Example: min
                    // 1 and lvl 0 store level 1 and show "1". If min is 0, "*" is shown.
                    _tvCount.Text = _level == min - 1 ? min.ToString() : _level.ToString();
                    _tvCount.Text = _tvCount.Text == "0" ? "*" : _tvCount.Text;
                    _viewModel.SetReadingLevelForLanguage(_lng, _level == min - 1 ? min : _level, false);

                    if (_level == min - 1)
                    {
                        DisableLanguage();
                    }
                }
            }
        }

        /// <summary>
        /// A child user goes back first and then asks `_bvBCH` to open the book view. Any other
        /// user type starts the BookView fragment activity directly.
        /// </summary>
        public void OpenBookView()
        {
            if (ViewModel.BaseViewModel.CurrentUser.UserEnumType == UserType.Child)
            {
                Activity.OnBackPressed();
                _bvBCH.OpenBookView();
            }
            else
                StartFragmentActivity<Books.BookView>(false);
        }

        /// <summary>
        /// Routes dialog results by request code. Codes 1 to 4 form one else-if chain. Codes 5 to 8
        /// are each checked separately after it, and code 7 returns early.
        /// </summary>
        public override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (requestCode == 1 && resultCode == Result.Ok)
            {
                // Request 1 confirms the level stored in `_level` by DecreaseLevel. A level above
                // min - 1 updates the counter and stores the level with the entry enabled. Level
                // min - 1 greys the row and marks the entry disabled, creating it at min if it is
                // missing.
                int min = BaseViewModel.LevelsForLanguage(_lng).Min();
                // This flag is later copied to `_bv` when request 5 succeeds.
                _neededRefreshData = true;

                if (_level > min - 1)
                {
                    _tvCount.Text = _level.ToString();
                    _tvCount.Text = _tvCount.Text == "0" ? "*" : _tvCount.Text;
                }

                if (_level == min - 1)
                {
                    _imgCheck.SetImageResource(Resource.Drawable.bg_disabled_language);
                    GradientDrawable backDraw = new GradientDrawable();
                    Color faintWhite = Color.White;
                    faintWhite.A = 20;
                    backDraw.SetColor(faintWhite);
                    backDraw.SetCornerRadius(20f * lu);

                    _ll.Background = backDraw;
                    GradientDrawable backDraw2 = new GradientDrawable();
                    backDraw2.SetColor(Color.White.SetAlpha(50));
                    backDraw2.SetCornerRadius(20f * lu);

                    _tvCount.Background = backDraw2;
                    _imgPlus.SetAlpha(100);
                    _imgMinus.SetAlpha(100);
                }

                if (_level > min - 1)
                {
                    _viewModel.SetReadingLevelForLanguage(_lng, _level, _viewModel.User.ID > 0);
                    var ul = _viewModel.User.GetLanguages().FirstOrDefault(x => x.LanguageID == (int)_lng);
                    ul.IsEnabled = true;
                }
                else
                {
                    var ul = _viewModel.User.GetLanguages().FirstOrDefault(x => x.LanguageID == (int)_lng);

                    if (ul == null)
                    {
                        _viewModel.SetReadingLevelForLanguage(_lng, min, _viewModel.User.ID > 0);
                        ul = _viewModel.User.GetLanguages().FirstOrDefault(x => x.LanguageID == (int)_lng);
                    }

                    ul.IsEnabled = false;
                }

                SaveVievModel();
            }
            else if (requestCode == 2)
            {
                if (resultCode == Result.Ok)
                {
                    // Request 2 with OK runs Delete on a separate thread, then returns to the UI
                    // thread via RunOnUiThread before touching views. A result of "0" counts as
                    // success. Any other string is shown as a toast. Cancelling only hides the
                    // loading overlay.
                    new System.Threading.Thread(new System.Threading.ThreadStart(() =>
                    {
                        _neededRefreshData = true;
                        var res = _viewModel.Delete();

                        Activity.RunOnUiThread(() =>
                        {
                            HideLoadingOverlay();

                            if (res == "0")
                            {
                                // After a successful delete, a null CurrentUser sends the app into
                                // sign-in with NoAccount. Otherwise the screen goes back.
                                if (BaseViewModel.CurrentUser == null)
                                {
                                    MainActivity.Self.AttemptSignIn(false, false, false, false, StartResponse.NoAccount);
                                }
                                else
                                {
                                    // `_isBackInProcess` is true only for the duration of this
                                    // OnBackPressed call.
                                    _isBackInProcess = true;
                                    Activity.OnBackPressed();
                                    _isBackInProcess = false;
                                }
                            }
                            else
                            {
                                Toast.MakeText(Activity, res, ToastLength.Short).Show();
                            }

                        });
                    })).Start();
                }
                else
                {
                    HideLoadingOverlay();
                }
            }
            else if (requestCode == 3 && resultCode == Result.Ok)
            {
                if (data != null)
                {
                    _neededRefreshData = true;
                    
                    // Request 3 reads ChangePasswordDlg.PARAM_RESULT. A non-empty value is
                    // displayed in `_tvComboP` and passed to SelectNewPassword.
                    var r = data.GetSerializableExtra(ChangePasswordDlg.PARAM_RESULT);

                    if (r != null && !string.IsNullOrEmpty(r.ToString()))
                    {
                        var pin = r.ToString();
                        _tvComboP.Text = pin;
                        SelectNewPassword(pin);
                    }
                }
            }
            else if (requestCode == 4 && _btns != null && _btns.Count > 3)
            {
                // Request 4 reacts whatever the result code is. Provided there are more than three
                // buttons, it re-clicks button 1 when `_unchechedAllLanguages` is set and button 0
                // otherwise.
                if (_unchechedAllLanguages)
                {
                    _btns[1].CallOnClick();
                }
                else
                {
                    _btns[0].CallOnClick();
                }
            }

            if (requestCode == 5 && resultCode == Result.Ok)
            {
                // Request 5 with OK hands the refresh flag to `_bv`, when present, before leaving
                // the screen.
                if (_bv != null)
                {
                    _bv._neededRefreshData = _neededRefreshData;
                }

                _isBackInProcess = true;
                Activity.OnBackPressed();
                _isBackInProcess = false;
            }

            if(requestCode == 6)
            {
                // Request 6 sets the refresh flag even on cancel. OK runs AdminBlockUser on a
                // separate thread, then navigates on the UI thread the same way as after a delete.
                _neededRefreshData = true;

                if (resultCode == Result.Ok)
                {
                    new System.Threading.Thread(new System.Threading.ThreadStart(() =>
                    {
                        var res = _viewModel.AdminBlockUser();

                        Activity.RunOnUiThread(() =>
                        {
                            HideLoadingOverlay();

                            if (BaseViewModel.CurrentUser == null)
                            {
                                MainActivity.Self.AttemptSignIn(false, false, false, false, StartResponse.NoAccount);
                            }
                            else
                            {
                                _isBackInProcess = true;
                                Activity.OnBackPressed();
                                _isBackInProcess = false;
                            }
                        });
                    })).Start();
                }
                else
                {
                    HideLoadingOverlay();
                }
            }

            // Request 7 completes a disable prepared by LanguageClick or DecreaseLevel. Cancelling
            // leaves the language enabled and the row unchanged.
            if(requestCode == 7 && resultCode == Result.Ok)
            {
                DisableLanguage();
                return;
            }
            // Request 8 with OK calls Settings.Logout2 and opens LoginView with ClearTop.
            if (requestCode == 8)
            {
                if (resultCode == Result.Ok)
                {
                    Settings.Logout2();
                    Intent i = new Intent(Activity, typeof(LoginView));
                    i.SetFlags(ActivityFlags.ClearTop);
                    StartActivity(i);

                }
            }
        }

        /// <summary>
        /// Writes each target language's level text onto its button. Global is always updated.
        /// English, Spanish and Urdu are updated only when `_showLanguages` is set, and any other
        /// language is skipped.
        /// </summary>
        void SelLevelText()
        {
            List<Common.IUserLanguage> userLangs = _viewModel.User.GetLanguages();

            foreach (var lng in BaseViewModel.TargetLanguages)
            {
                string lvl = GetLanguageLevelText(userLangs, lng);

                if (lng.ID == (int)Common.Enums.Language.Global)
                {
                    _btnTargetLangG.Text = lvl;
                }
                else if (_showLanguages)
                {
                    if (lng.ID == (int)Common.Enums.Language.English)
                    {
                        _btnTargetLangE.Text = lvl;
                    }

                    if (lng.ID == (int)Common.Enums.Language.Spanish)
                    {
                        _btnTargetLangS.Text = lvl;
                    }

                    if (lng.ID == (int)Common.Enums.Language.Urdu)
                    {
                        _btnTargetLangU.Text = lvl;
                    }
                }
            }
        }

        /// <summary>
        /// Stores a level for `ln`, saves, refreshes the button texts, then highlights the matching
        /// child of `layout` in lime and paints the rest white.
        /// </summary>
        void SetReadingLevel(Common.Enums.Language ln, int level, LinearLayout layout)
        {
            // The entry is fetched before SetReadingLevelForLanguage. So when the user had no
            // entry for `ln`, userLang is null and every child is painted white.
            var userLang = _viewModel.User.GetLanguages().FirstOrDefault(x => x.LanguageID == (int)ln);

            _viewModel.SetReadingLevelForLanguage(ln, level, false);

            SaveVievModel();
            SelLevelText();

            // Child i is compared with LanguageLevels[ln][i], so the layout's children must follow
            // that list's order. The layout must not have more children than the list has entries.
            for (int i = 0; i < layout.ChildCount; i++)
            {
                var ch = layout.GetChildAt(i);

                if (ch != null)
                {
                    if (userLang != null && userLang.ReadingLevel == BaseViewModel.LanguageLevels[ln][i])
                    {
                        ch.SetBackgroundColor(Color.ParseColor(Settings.LimeBGColor));
                    }
                    else
                    {
                        ch.SetBackgroundColor(Color.White);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds `layout` as one tappable TextView per language, with the user's current
        /// instruction language highlighted in lime.
        /// </summary>
        void SetInstructionLangLayout(LinearLayout layout)
        {
            layout.RemoveAllViews();
            layout.SetGravity(GravityFlags.Top);

            foreach (Common.ILanguage lng in BaseViewModel.Languages)
            {
                TextView tv = new TextView(Context);
                tv.SetTextColor(Color.Black);
                tv.Gravity = GravityFlags.CenterVertical | GravityFlags.Left;
                tv.SetPadding((int)(10f * lu), (int)(10f * lu), (int)(10f * lu), (int)(10f * lu));
                // The lower-cased language title serves as the localization key.
                tv.Text = BaseViewModel.LocalizedString(lng.Title.ToLower());
                tv.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
                tv.SetTextSize(global::Android.Util.ComplexUnitType.Px, _fontSizeBig);

                if (_viewModel.User.InstructionLanguageID == lng.ID)
                {
                    tv.SetBackgroundColor(Color.ParseColor(Settings.LimeBGColor));
                }
                else
                {
                    tv.SetBackgroundColor(Color.White);
                }

                // A tap clears every highlight, marks the tapped row, stores the language ID,
                // saves and updates the instruction-language button.
                tv.Click += delegate
                {
                    for (int i = 0; i < layout.ChildCount; i++)
                    {
                        var ch = layout.GetChildAt(i);

                        if (ch != null)
                        {
                            ch.SetBackgroundColor(Color.White);
                        }
                    }

                    tv.SetBackgroundColor(Color.ParseColor(Settings.LimeBGColor));
                    _viewModel.User.InstructionLanguageID = lng.ID;
                    SaveVievModel();
                    _btnInstructionLang.Text = _viewModel.GetInstructionLanguageString();
                    // Only when the edited user is the signed-in user does the choice also update
                    // CurrentUser and reload the strings. In that case this method is called again
                    // to rebuild the list, and the button texts are reset.
                    if (_viewModel.User.ID == BaseViewModel.CurrentUser.ID)
                    {
                        BaseViewModel.CurrentUser.InstructionLanguageID = lng.ID;
                        _viewModel.InitStrings();
                        SetInstructionLangLayout(layout);
                        SetButtonsText();
                    }
                };

                layout.AddView(tv);
            }
        }
    }
}
