/*
 * Handles clicks on the user screen's five tab buttons and fills the chosen tab. onBtnClick
 * compares the clicked view with the tab button fields, calls InitTabStyle with the tab number,
 * shows or hides the tab panels, and loads values from _viewModel.User into the views. It also
 * adds click and text handlers that change the view model and usually persist it with
 * SaveVievModel. The handlers share lastClickTime as a click debounce. The three boolean fields
 * stop three of the handlers from being added more than once. The recordings and writing tabs
 * share one _reportViewModel, which they also pass to _rv and _wv.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Common;
using Common.Enums;
using com.refractored.monodroidtoolkit;
using belveDex.Android.Activities.AccountManagement.Controls;
using belveDex.Android.Helpers;
using belveDex.Android.UIHelpers;
using Java.Interop;
using MobileDAL.Helpers;
using ModelDto;
using Plugin.CurrentActivity;
using System;
using System.Collections.Generic;
using System.Linq;
using ViewModel;

namespace belveDex.Android.Activities.AccountManagement
{
    [Activity(Label = "UserView")]
    public partial class UserView : BaseView
    {
        /// <summary>
        /// Set after the gender label's toggle handler is first added, so opening the profile tab
        /// again does not add it twice. The flag lasts as long as this activity instance.
        /// </summary>
        private bool _genderClickAttached;
        /// <summary>
        /// Set the same way for the child password switch handler.
        /// </summary>
        private bool _childPasswordClickAttached;
        /// <summary>
        /// Set the same way for the German level image. The English, Spanish and Ukrainian level
        /// images have no such flag.
        /// </summary>
        private bool _levelGermanClickAttached;
        #region constructors
        #endregion

        #region methods
        /// <summary>
        /// Export makes this method visible to Java under the name onBtnClick, so a layout can
        /// route a view's onClick here by that name. The tab is chosen by reference equality
        /// between v and the tab button fields. A view that matches none of them does nothing,
        /// apart from updating lastClickTime.
        /// </summary>
        [Export("onBtnClick")]
        public void onBtnClick(global::Android.Views.View v)
        {
            // A click less than 1500 ms after the last recorded click is dropped. For example,
            // with the last click at 10000 ms, a click at 11200 ms gives 1200 and returns. The
            // handlers below share lastClickTime, so a click inside the tab also delays the next
            // tab switch.
            if (SystemClock.ElapsedRealtime() - lastClickTime < 1500) { return; }
            lastClickTime = SystemClock.ElapsedRealtime();
            if (v == tvProfileBtn)
            {
                // The tab numbers passed to InitTabStyle run from 1 to 5 across the branches, in
                // the order profile, languages, progress, recordings, writing.
                InitTabStyle(1);
                var tvUserName = FindViewById<TextView>(Resource.Id.tvUserName);
                if (tvUserName != null)
                {
                    // The header shows DisplayName. The first-name and last-name watchers below
                    // refresh it as the user types.
                    tvUserName.Text = _viewModel.User.DisplayName;
                }
                var tvCombo = FindViewById<TextView>(Resource.Id.tvCombo);
                if (tvCombo != null && !_genderClickAttached)
                {
                    // This handler is attached only on the first opening of the tab; other
                    // handlers here are attached with += each time the tab is opened.
                    _genderClickAttached = true;
                    // The handler toggles the gender in the view model and saves it. It then
                    // rebuilds the label from the model, so the text always matches the stored
                    // value and not the previous label.
                    tvCombo.Click += (ss, ee) =>
                    {
                        _viewModel.SwitchGender();
                        SaveVievModel();
                        tvCombo.Text = _viewModel.GetGenderString(true);
                    };
                }
                var born = FindViewById<TextView>(Resource.Id.tvComboB);
                if (born != null)
                {
                    born.Text = _viewModel.User.BornAsString;
                    born.Click += (s, e) =>
                    {
                        // The list holds 100 birth years, starting five years before the current
                        // year and going back. If the current year is Y, the first entry is Y-5
                        // and the last is Y-104.
                        var years = new List<string>();
                        for (int i = 0; i < 100; i++)
                        {
                            years.Add((DateTime.Now.Year - 5 - i).ToString());
                        }
                        // The dialog is built only while the hosting activity is not finishing.
                        // Showing a dialog on a finishing activity would fail to attach its
                        // window.
                        if (Context != null && !(Context as Activity).IsFinishing)
                        {
                            // ee.Which is the tapped row's index in the array, so years[ee.Which]
                            // is the chosen year string. It is passed with the born label to
                            // OnBornYearSelected.
                            new AlertDialog.Builder(Context)
                                .SetItems(years.ToArray(), (ss, ee) => OnBornYearSelected(years[ee.Which], born))
                                .Create()
                                .Show();
                        }
                    };
                }
                // The llTabControlL field is hidden first, and then the view found by the same
                // resource id is made visible. If both refer to the same view, the later
                // assignment wins and the profile panel ends up visible.
                llTabControlL.Visibility = ViewStates.Gone;
                llProgress.Visibility = ViewStates.Gone;
                FindViewById<RelativeLayout>(Resource.Id.llTabControlL).Visibility = ViewStates.Visible;
                var llP = FindViewById<LinearLayout>(Resource.Id.llP);
                if (llP != null)
                {
                    // The child password row starts disabled each time the tab opens, whatever
                    // IsChildPWDisabled holds. Only the switch handler below enables it.
                    llP.Enabled = false;
                }
                var imComboP = FindViewById<ImageView>(Resource.Id.imComboP);
                if (imComboP != null)
                {
                    // The arrow icon is visible only while the row is enabled. Because the row was
                    // just disabled, this hides it on opening.
                    imComboP.Visibility = llP.Enabled ? ViewStates.Visible : ViewStates.Gone;
                }
                var llComboP = FindViewById<LinearLayout>(Resource.Id.llComboP);
                if (llComboP != null)
                {
                    llComboP.Background = gradientEnabledP;
                }
                var imchPassword = FindViewById<ImageView>(Resource.Id.imchPassword);
                if (imchPassword != null && !_childPasswordClickAttached)
                {
                    _childPasswordClickAttached = true;
                    // The switch toggles IsChildPWDisabled. When it enables the password, it
                    // enables the row, shows the icon, fills in a generated password if none
                    // exists, and shows the on_32 image. When it disables the password, it clears
                    // the shown text but keeps ChildPassword in the model. Re-enabling then shows
                    // the same password again instead of a new one.
                    imchPassword.Click += delegate
                    {
                        if (_viewModel.User.IsChildPWDisabled)
                        {
                            _viewModel.User.IsChildPWDisabled = false;
                            llP.Enabled = true;
                            imComboP.Visibility = llP.Enabled ? ViewStates.Visible : ViewStates.Gone;
                            llComboP.Background = gradientEnabledP;
                            if (string.IsNullOrEmpty(_viewModel.User.ChildPassword))
                            {
                                _viewModel.User.ChildPassword = _viewModel.GetChildPassword();
                            }
                            // _tvComboP is assigned further down in this branch. That is fine,
                            // because the handler only reads it when clicked, after the whole
                            // branch has run.
                            _tvComboP.Text = _viewModel.User.ChildPassword;
                            imchPassword.SetImageResource(Resource.Drawable.on_32);
                        }
                        else
                        {
                            _viewModel.User.IsChildPWDisabled = true;
                            llP.Enabled = false;
                            imComboP.Visibility = llP.Enabled ? ViewStates.Visible : ViewStates.Gone;
                            llComboP.Background = gradientDisabledP;
                            imchPassword.SetImageResource(Resource.Drawable.off_32);
                            _tvComboP.Text = string.Empty;
                        }
                        // The change is saved only for users with a positive ID. For an unsaved
                        // user it stays in memory until something else saves the model.
                        if (_viewModel.User.ID > 0)
                        {
                            SaveVievModel();
                        }
                    };
                }
                // The name-changed flag is reset on every opening of the tab. The first-name and
                // last-name watchers set it when the model actually changes.
                _NamenChanged = false;
                var bNew = false;
                _tbxFirstname = FindViewById<TextView>(Resource.Id.tbxFirstname);
                if (_tbxFirstname != null)
                {
                    // _Firstname keeps the name as it was when the tab opened. If the user empties
                    // the box, the model falls back to this value. For example, if "Anna" is
                    // erased, the box shows nothing but the model keeps "Anna".
                    _Firstname = _viewModel.User.Firstname;
                    _tbxFirstname.Text = _Firstname;
                    _tbxFirstname.TextChanged += (s, e) =>
                    {
                        // Both sides are compared after trimming, so adding spaces at either end
                        // does not count as a change or update the model.
                        if (_viewModel.User.Firstname != _tbxFirstname.Text.Trim())
                        {
                            _viewModel.User.Firstname = _tbxFirstname.Text.Trim();
                            if (string.IsNullOrEmpty(_viewModel.User.Firstname))
                            {
                                _viewModel.User.Firstname = _Firstname;
                            }
                            _NamenChanged = true;
                            tvUserName.Text = _viewModel.User.DisplayName;
                        }
                    };
                    bNew = _tbxFirstname.Text.Trim().Equals("Gast") || _tbxFirstname.Text.Trim().Equals("Guest");
                }
                _tbxLastname = FindViewById<TextView>(Resource.Id.tbxLastname);
                if (_tbxLastname != null)
                {
                    _Lastname = _viewModel.User.Lastname;
                    _tbxLastname.Text = _Lastname;
                    _tbxLastname.TextChanged += (s, e) =>
                    {
                        if (_viewModel.User.Lastname != _tbxLastname.Text.Trim())
                        {
                            _viewModel.User.Lastname = _tbxLastname.Text.Trim();
                            if (string.IsNullOrEmpty(_viewModel.User.Lastname))
                            {
                                _viewModel.User.Lastname = _Lastname;
                            }
                            _NamenChanged = true;
                            tvUserName.Text = _viewModel.User.DisplayName;
                        }
                    };
                    bNew = bNew && _tbxLastname.Text.Trim().Equals("Guest");
                }
                // The two sort markers with the W suffix are hidden every time, and only the
                // markers without the suffix are used below.
                var imByDate = FindViewById<ImageView>(Resource.Id.imByDateW);
                if (imByDate != null)
                {
                    imByDate.Visibility = ViewStates.Gone;
                }
                var imByLevel = FindViewById<ImageView>(Resource.Id.imByLevelW);
                if (imByLevel != null)
                {
                    imByLevel.Visibility = ViewStates.Gone;
                }
                imByDate = FindViewById<ImageView>(Resource.Id.imByDate);
                if (imByDate != null)
                {
                    imByDate.Click += delegate
                    {
                        // The two markers act as a pair: choosing one stores the sort order in the
                        // view model and hides the other. The choice is not saved here.
                        _viewModel.ListSortByEntryDate = true;
                        imByDate.Visibility = ViewStates.Visible;
                        if (imByLevel != null)
                        {
                            imByLevel.Visibility = ViewStates.Gone;
                        }
                    };
                    // The initial visibility shows which sort order is stored. Only one of the
                    // pair is visible.
                    imByDate.Visibility = _viewModel.ListSortByEntryDate ? ViewStates.Visible : ViewStates.Gone;
                }
                imByLevel = FindViewById<ImageView>(Resource.Id.imByLevel);
                if (imByLevel != null)
                {
                    imByLevel.Click += delegate
                    {
                        _viewModel.ListSortByEntryDate = false;
                        if (imByDate != null)
                        {
                            imByDate.Visibility = ViewStates.Gone;
                        }
                        imByLevel.Visibility = ViewStates.Visible;
                    };
                    imByLevel.Visibility = !_viewModel.ListSortByEntryDate ? ViewStates.Visible : ViewStates.Gone;
                }
                // This field is read by the child password switch handler above. Its text starts
                // as the stored child password, even though the row itself starts disabled.
                _tvComboP = FindViewById<TextView>(Resource.Id.tvComboP);
                if (_tvComboP != null)
                {
                    _tvComboP.Text = _viewModel.User.ChildPassword;
                    _tvComboP.Click += delegate
                    {
                        // The password dialog opens only while a password is shown. The switch
                        // clears the text when the child password is disabled.
                        if (!string.IsNullOrEmpty(_tvComboP.Text))
                        {
                            // There is a second, 500 ms debounce inside the handler. It still
                            // needs the 1500 ms tab debounce to have been updated by an earlier
                            // click.
                            if (SystemClock.ElapsedRealtime() - lastClickTime < 500)
                            {
                                return;
                            }
                            lastClickTime = SystemClock.ElapsedRealtime();

                            llP.Enabled = false;
                            // A newly generated password, not the current one, is sent to
                            // ChangePasswordDlg along with a localized prompt. The dialog's answer
                            // comes back through the activity-result callback under the
                            // ChangePassword request code.
                            var pwd = _viewModel.GetChildPassword();
                            var dlg = new global::Android.Content.Intent(Activity.ApplicationContext, typeof(belveDex.Android.Activities.AccountManagement.Controls.ChangePasswordDlg));
                            dlg.PutExtra(belveDex.Android.Activities.AccountManagement.Controls.ChangePasswordDlg.PARAM_RESULT, pwd);
                            dlg.PutExtra(belveDex.Android.Activities.AccountManagement.Controls.ChangePasswordDlg.PARAM_MESSAGE, BaseViewModel.LocalizedString("userVM_UseThisPassword"));
                            dlg.AddFlags(global::Android.Content.ActivityFlags.NoAnimation);
                            StartActivityForResult(dlg, (int)Enums.RequestList.ChangePassword); ;
                            llP.Enabled = true;
                        }
                    };
                }
                var tvCAP = FindViewById<TextView>(Resource.Id.tvCAP);
                if (tvCAP != null)
                {
                    // The label reflects the stored capitalization flag when the tab opens.
                    if (_viewModel.User.IsCapitalizedText)
                    {
                        tvCAP.Text = BaseViewModel.LocalizedString("userVM_CarpitalizeON");
                    }
                    else
                    {
                        tvCAP.Text = BaseViewModel.LocalizedString("userVM_CarpitalizeOff");
                    }
                    tvCAP.Click += delegate
                    {
                        // Each tap flips the flag, relabels the view and saves. Unlike the child
                        // password switch, this saves whether or not the user has an ID.
                        _viewModel.User.IsCapitalizedText = !_viewModel.User.IsCapitalizedText;
                        if (_viewModel.User.IsCapitalizedText)
                        {
                            tvCAP.Text = BaseViewModel.LocalizedString("userVM_CarpitalizeON");
                        }
                        else
                        {
                            tvCAP.Text = BaseViewModel.LocalizedString("userVM_CarpitalizeOff");
                        }
                        SaveVievModel();
                    };
                    // imCheck2 is always hidden. imCheck is set once here from the stored flag,
                    // and the tap handler above does not change it.
                    var imCheck = FindViewById<ImageView>(Resource.Id.imCheck2);
                    if (imCheck != null)
                    {
                        imCheck.Visibility = ViewStates.Gone;
                    }
                    imCheck = FindViewById<ImageView>(Resource.Id.imCheck);
                    if (imCheck != null)
                    {
                        imCheck.Visibility = _viewModel.User.IsCapitalizedText ? ViewStates.Visible : ViewStates.Gone;
                    }
                }
                var llBtnDel = FindViewById<LinearLayout>(Resource.Id.llBtnDel);
                if (llBtnDel != null)
                {
                    // Deleting is offered only for users that have a positive ID. For any other
                    // user, the button is hidden and gets no handler.
                    if (_viewModel.User.ID <= 0)
                    {
                        llBtnDel.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        llBtnDel.Visibility = ViewStates.Visible;
                        llBtnDel.Click += (sender, e) =>
                        {
                            // This handler has the same 500 ms debounce on the shared
                            // lastClickTime as the password row.
                            if (SystemClock.ElapsedRealtime() - lastClickTime < 500) { return; }
                            lastClickTime = SystemClock.ElapsedRealtime();
                            ((global::Android.Views.View)sender).Enabled = false;
                            // The confirmation text is the localized prefix followed by the first
                            // name, the trimmed last name and a question mark, for example
                            // "<prefix> Anna Berg?".
                            string sDel = BaseViewModel.LocalizedString("userVM_UserIdRemove") + " " + _viewModel.User.Firstname + " " + _viewModel.User.Lastname.Trim() + "?";
                            (new AlertDialog.Builder(Context)).SetPositiveButton(BaseViewModel.LocalizedString("btnYes"), delegate
                            {
                                // "Yes" passes the guest flag captured when the tab was opened.
                                // The button is re-enabled on either answer, and also right after
                                // Show, because Show does not wait for an answer.
                                DeleteUser(bNew);
                                ((global::Android.Views.View)sender).Enabled = true;
                            }).SetTitle(BaseViewModel.LocalizedString("userVM_UserIdRemoveTitle"))
                                    .SetMessage(sDel)
                                    .SetNegativeButton(BaseViewModel.LocalizedString("btnNo"), delegate { ((global::Android.Views.View)sender).Enabled = true; })
                                    .Show();
                            ((global::Android.Views.View)sender).Enabled = true;
                        };
                    }
                }
                var llHomeAccess = FindViewById<LinearLayout>(Resource.Id.llHomeAccess);
                if (llHomeAccess != null)
                {
                    // The home-access row is shown only for users with a positive ID.
                    if (_viewModel.User.ID <= 0)
                    {
                        llHomeAccess.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        llHomeAccess.Visibility = ViewStates.Visible;
                    }
                }
            }
            else if (v == tvLanguagesBtn)
            {
                // This branch opens the languages tab. The same tab number is used by
                // InitTabStyle.
                InitTabStyle(2);
                var tvComboI = FindViewById<TextView>(Resource.Id.tvComboI);
                if (tvComboI != null)
                {
                    // This label uses the question form of the gender string, while the profile
                    // tab uses the plain form.
                    tvComboI.Text = _viewModel.GetGenderStringQuestion(true);
                }
                // The profile and progress panels are hidden and the language panel llIL is shown.
                FindViewById<RelativeLayout>(Resource.Id.llTabControlL).Visibility = ViewStates.Gone;
                llProgress.Visibility = ViewStates.Gone;
                FindViewById<LinearLayout>(Resource.Id.llIL).Visibility = ViewStates.Visible;
                // btnsLng is rebuilt on each opening in a fixed order: German, English, Spanish,
                // Ukrainian. Any code that indexes it relies on that order.
                btnsLng = new List<View>();
                btnsLng.Add(FindViewById<LinearLayout>(Resource.Id.llGerman));
                btnsLng.Add(FindViewById<LinearLayout>(Resource.Id.llEnglish));
                btnsLng.Add(FindViewById<LinearLayout>(Resource.Id.llSpanish));
                btnsLng.Add(FindViewById<LinearLayout>(Resource.Id.llUkranian));
                // Each language has one level image, routed to LevelUp, and one test image, routed
                // to TestBookEnabled. It also has three option images, routed to OptionViewClick,
                // OptionLisClick and OptionRecClick. Each handler receives the language and its
                // own image.
                var imLAG = FindViewById<ImageView>(Resource.Id.imViewLAG);
                if (imLAG != null && !_levelGermanClickAttached)
                {
                    _levelGermanClickAttached = true;
                    imLAG.Click += delegate
                    {
                        LevelUp(Language.German, imLAG);
                    };
                }
                // Each found level, test and option-view image is also stored in a field so other
                // members of the class can reach it. The field is assigned even when the view was
                // not found, which leaves it null.
                imViewLAG = imLAG;
                var imLAE = FindViewById<ImageView>(Resource.Id.imViewLAE);
                if (imLAE != null)
                {
                    imLAE.Click += delegate
                    {
                        LevelUp(Language.English, imLAE);
                    };
                }
                imViewLAE = imLAE;
                var imLAS = FindViewById<ImageView>(Resource.Id.imViewLAS);
                if (imLAS != null)
                {
                    imLAS.Click += delegate
                    {
                        LevelUp(Language.Spanish, imLAS);
                    };
                }
                imViewLAS = imLAS;
                var imLAU = FindViewById<ImageView>(Resource.Id.imViewLAU);
                if (imLAU != null)
                {
                    imLAU.Click += delegate
                    {
                        LevelUp(Language.Ukrainian, imLAU);
                    };
                }
                imViewLAU = imLAU;
                // The test images toggle per-language test settings through TestBookEnabled and
                // pass in the image so it can be updated.
                var imTG = FindViewById<ImageView>(Resource.Id.imViewTG);
                if (imTG != null)
                {
                    imTG.Click += delegate
                    {
                        TestBookEnabled(Language.German, imTG);
                    };
                }
                imViewTG = imTG;
                var imTE = FindViewById<ImageView>(Resource.Id.imViewTE);
                if (imTE != null)
                {
                    imTE.Click += delegate
                    {
                        TestBookEnabled(Language.English, imTE);
                    };
                }
                imViewTE = imTE;
                var imTS = FindViewById<ImageView>(Resource.Id.imViewTS);
                if (imTS != null)
                {
                    imTS.Click += delegate
                    {
                        TestBookEnabled(Language.Spanish, imTS);
                    };
                }
                imViewTS = imTS;
                var imTU = FindViewById<ImageView>(Resource.Id.imViewTU);
                if (imTU != null)
                {
                    imTU.Click += delegate
                    {
                        TestBookEnabled(Language.Ukrainian, imTU);
                    };
                }
                imViewTU = imTU;
                // Only the option-view images are kept in fields. The listening and recording
                // option images stay local to this branch.
                var imG = FindViewById<ImageView>(Resource.Id.imView2G);
                if (imG != null)
                {
                    imG.Click += delegate
                    {
                        OptionViewClick(Language.German, imG);
                    };
                }
                imViewG = imG;
                var imLisG = FindViewById<ImageView>(Resource.Id.imLis2G);
                if (imLisG != null)
                {
                    imLisG.Click += delegate
                    {
                        OptionLisClick(Language.German, imLisG);
                    };
                }
                var imRecG = FindViewById<ImageView>(Resource.Id.imRec2G);
                if (imRecG != null)
                {
                    imRecG.Click += delegate
                    {
                        OptionRecClick(Language.German, imRecG);
                    };
                }
                var imE = FindViewById<ImageView>(Resource.Id.imView2E);
                if (imE != null)
                {
                    imE.Click += delegate
                    {
                        OptionViewClick(Language.English, imE);
                    };
                }
                imViewE = imE;
                var imLisE = FindViewById<ImageView>(Resource.Id.imLis2E);
                if (imLisE != null)
                {
                    imLisE.Click += delegate
                    {
                        OptionLisClick(Language.English, imLisE);
                    };
                }
                var imRecE = FindViewById<ImageView>(Resource.Id.imRec2E);
                if (imRecE != null)
                {
                    imRecE.Click += delegate
                    {
                        OptionRecClick(Language.English, imRecE);
                    };
                }
                var imS = FindViewById<ImageView>(Resource.Id.imView2S);
                if (imS != null)
                {
                    imS.Click += delegate
                    {
                        OptionViewClick(Language.Spanish, imS);
                    };
                }
                imViewS = imS;
                var imLisS = FindViewById<ImageView>(Resource.Id.imLis2S);
                if (imLisS != null)
                {
                    imLisS.Click += delegate
                    {
                        OptionLisClick(Language.Spanish, imLisS);
                    };
                }
                var imRecS = FindViewById<ImageView>(Resource.Id.imRec2S);
                if (imRecS != null)
                {
                    imRecS.Click += delegate
                    {
                        OptionRecClick(Language.Spanish, imRecS);
                    };
                }
                var imU = FindViewById<ImageView>(Resource.Id.imView2U);
                if (imU != null)
                {
                    imU.Click += delegate
                    {
                        OptionViewClick(Language.Ukrainian, imU);
                    };
                }
                imViewU = imU;
                var imLisU = FindViewById<ImageView>(Resource.Id.imLis2U);
                if (imLisU != null)
                {
                    imLisU.Click += delegate
                    {
                        OptionLisClick(Language.Ukrainian, imLisU);
                    };
                }
                var imRecU = FindViewById<ImageView>(Resource.Id.imRec2U);
                if (imRecU != null)
                {
                    imRecU.Click += delegate
                    {
                        OptionRecClick(Language.Ukrainian, imRecU);
                    };
                }
            }
            else if (v == tvProgressBtn)
            {
                // The progress tab only swaps panels: the profile and language panels are hidden
                // and llProgress is shown.
                InitTabStyle(3);
                FindViewById<RelativeLayout>(Resource.Id.llTabControlL).Visibility = ViewStates.Gone;
                llProgress.Visibility = ViewStates.Visible;
                FindViewById<LinearLayout>(Resource.Id.llIL).Visibility = ViewStates.Gone;
            }
            else if (v == tvRecordingsBtn)
            {
                // _reportViewModel is shared with the writing tab. It is created only when it is
                // missing or belongs to a different user ID, so switching between these two tabs
                // for the same user reuses it. The condition reads _viewModel.User, so _viewModel
                // must already be set here.
                if ((_reportViewModel == null) || (_reportViewModel.User.ID != _viewModel.User.ID))
                {
                    _reportViewModel = new ReportViewModel(1, 1, MainActivity.Self.Reachability, _viewModel ?? BaseViewModel.CurrentUserViewModel);
                    // Progress is loaded only for users with a positive ID. The language passed is
                    // _curLng when it is positive and 2 otherwise. For example, with _curLng at 0
                    // the call uses 2.
                    if (_viewModel.User.ID > 0)
                    {
                        _reportViewModel.RefreshProgress(true);
                        _reportViewModel.ChangeLanguage((_curLng > 0) ? _curLng : 2, true);
                    }
                    _reportViewModel.ReportPeriod = ReportViewModel.ReportPeriodEnum.CurrentLanguage;
                }
                // The current user and the shared report model are pushed into both _rv and _wv,
                // so both views work from the same data.
                if (_rv != null)
                {
                    _rv._user = _viewModel.User;
                    _rv._reportViewModel = _reportViewModel;
                }
                if (_wv != null)
                {
                    _wv._user = _viewModel.User;
                    _wv._reportViewModel = _reportViewModel;
                }
                // This branch is entered from a click on the UI thread. RunOnUiThread therefore
                // runs the rebuild at once, before InitTabStyle(4) and the visibility changes that
                // follow. The current activity is cast to the audio player type the rebuild
                // expects.
                Activity.RunOnUiThread(() =>
                {
                    RecordingsView.RebuildRecList(Resource.Id.llRecordings, llRecordings, MainActivity.Self.Reachability, (Plugin.AudioRecorder.AudioPlayer)CrossCurrentActivity.Current.Activity, imRecordingsBtn,
                                                  _reportViewModel, _viewModel, (Enums.RequestList)3);
                }); InitTabStyle(4);

                // The profile, progress and language panels are hidden before the recordings list
                // is shown.
                FindViewById<RelativeLayout>(Resource.Id.llTabControlL).Visibility = ViewStates.Gone;
                llProgress.Visibility = ViewStates.Gone;
                FindViewById<LinearLayout>(Resource.Id.llIL).Visibility = ViewStates.Gone;

                // The recordings and writing panels are mutually exclusive, and the writing tab
                // sets them the other way round.
                llRecordings.Visibility = ViewStates.Visible;
                llWriting.Visibility = ViewStates.Gone;
            }
            else if (v == tvWritingBtn)
            {
                // This is the same lazy creation or per-user refresh of the shared report model as
                // in the recordings tab.
                if ((_reportViewModel == null) || (_reportViewModel.User.ID != _viewModel.User.ID))
                {
                    _reportViewModel = new ReportViewModel(1, 1, MainActivity.Self.Reachability, _viewModel ?? BaseViewModel.CurrentUserViewModel);
                    if (_viewModel.User.ID > 0)
                    {
                        _reportViewModel.RefreshProgress(true);
                        _reportViewModel.ChangeLanguage((_curLng > 0) ? _curLng : 2, true);
                    }
                    _reportViewModel.ReportPeriod = ReportViewModel.ReportPeriodEnum.CurrentLanguage;
                }
                if (_rv != null)
                {
                    _rv._user = _viewModel.User;
                    _rv._reportViewModel = _reportViewModel;
                }
                if (_wv != null)
                {
                    _wv._user = _viewModel.User;
                    _wv._reportViewModel = _reportViewModel;
                }
                // The writing list is rebuilt first. WritingView.Current is then replaced with a
                // new word processor, built from the stored XML file name, the working directory,
                // the network state and the current user.
                Activity.RunOnUiThread(() =>
                {
                    WritingView.RebuildRecList(Resource.Id.llWriting, llWriting, MainActivity.Self.Reachability, imWritingBtn,
                                                   _reportViewModel, _viewModel, (Enums.RequestList)27);
                    WritingView.Current = SimpleWordProcessor.Create(
                        null,
                        _sWrittenWordsXmlFilename,
                        _sWorkingWordDocumentDir,
                        MainActivity.Self.Reachability,
                        _viewModel.User);
                });
                // The writing tab number is applied after the list and the processor have been set
                // up.
                InitTabStyle(5);

                // Only the recordings and writing panels are swapped here, and the writing panel
                // is made visible.
                llRecordings.Visibility = ViewStates.Gone;
                llWriting.Visibility = ViewStates.Visible;
            }
        }
        #endregion
    }
}
