/*
 * Builds an Android settings screen entirely in code and writes each change the user makes
 * straight into the static ViewModel.Settings values, saving after every change. OnCreate lays out
 * a gradient-and-image background, a home button, a title, and a scrollable area. That area holds
 * three highlight-colour rows and a three-column block for fade times, the equal-fade switch, the
 * font picker and timestamp editing. Logout and delete-account buttons and a tappable build string
 * sit at the bottom. The account buttons start a confirmation activity under request codes 1 and
 * 3, and OnActivityResult maps an Ok result back to logout or account deletion before returning to
 * the login screen. The build string and the Email Log label lead to SendLog and Email, which hand
 * the collected log to the view model or to an email chooser.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics.Drawables.Shapes;
using belveDex.Android.Extensions;

using Path = System.IO.Path;
using Color = Android.Graphics.Color;
using Android.Views.InputMethods;
using ViewModel;
using belveDex.Android.UIHelpers;
using Common;
using Colors = ViewModel.Colors;
using Model;

namespace belveDex.Android.Activities.UserSettings
{
    /// <summary>
    /// Rotation and screen-size changes are declared as handled, so turning the device does not
    /// recreate the activity or rerun OnCreate. The sizes below come from the smaller screen side,
    /// so they are the same in either orientation.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Sensor, Label = "SettingsView", WindowSoftInputMode = SoftInput.AdjustPan, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class SettingsView : BaseActivity
    {
        #region - Properties

        /// <summary>
        /// Font names offered in the picker. A name's position is the picker value, but the name
        /// itself is what gets stored in Settings.Font. Renaming an entry means a previously saved
        /// font no longer matches and the picker opens at its initial value.
        /// </summary>
        public List<String> Fonts =
        new List<String>(new String[]
        {
            "MemimasPro-MediumItalic","memima","learning_curve_regular_ot_tt","ABeeZee-Regular","eKids","druckschriftdb","Fibel_Sued","Quicksand-Regular","KGRedHands","KGRedHandsOutline","SansRoundedC","SansRoundedLightC","SassoonInfantStd","SchulfibelNord","texgyreadventor-regular"
        });

        #endregion

        #region - Ctor
        #endregion

        #region - Fields

        /// <summary>
        /// Instance view model used only for logout and account deletion in OnActivityResult; every
        /// other setting on this screen is read and written through static ViewModel.Settings
        /// members.
        /// </summary>
        private ViewModel.Settings _viewModel;
        private Dp dp;

        /// <summary>
        /// Its click handler is attached in RegisterEvents and removed in UnregisterEvents rather
        /// than in OnCreate.
        /// </summary>
        private ImageView _btnHome;

        /// <summary>
        /// Kept as fields because the four plus/minus handlers and the equal-fade switch rewrite
        /// these labels after OnCreate returns; they are assigned further down OnCreate, before any
        /// click can reach those handlers.
        /// </summary>
        TextView _tvFadeInTime, _tvFadeOutTime;


        #endregion

        #region - Base Overrides

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);


            dp = new Dp(this.ApplicationContext, 1);
            _viewModel = new ViewModel.Settings(1, 1, MainActivity.Self.Reachability);

            // Both theme colours go through Color.ParseColor, so the theme entries must be colour
            // strings it accepts; the gradient runs from c1 at the top-left to c2 at the
            // bottom-right.
            int c1 = Color.ParseColor(BaseViewModel.GetColor(ThemesKeys.SettingsView_colorTopLeft)).ToArgb();
            int c2 = Color.ParseColor(BaseViewModel.GetColor(ThemesKeys.SettingsView_colorBottomRight)).ToArgb();

            GradientDrawable gd = new GradientDrawable(GradientDrawable.Orientation.TlBr, new int[] { c1, c2 });

            // All sizes come from the smaller screen side with integer division. On a 1080 x 1920
            // screen that side is 1080, giving padding 49, heading text 36, screen text 30,
            // fade-value text 27 and margin 108 pixels.
            int padding = System.Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels) / 22;
            int headingTxtSize = System.Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels) / 30;
            int screenTxtSize = System.Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels) / 35;
            int tempTxtSize = System.Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels) / 40;
            int margin = System.Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels) / 10;

            RelativeLayout l1 = new RelativeLayout(this)
            {
                Background = gd
            };

            // The background image is cropped to fill the whole root and is drawn on top of the
            // gradient set as the root's background.
            ImageView ivBackg = new ImageView(this);
            ivBackg.SetScaleType(ImageView.ScaleType.CenterCrop);
            ivBackg.SetImageResource(Resource.Drawable.background1);
            l1.AddView(ivBackg, LP.MM);



            _btnHome = new ImageView(this);
            _btnHome.SetScaleType(ImageView.ScaleType.CenterInside);
            _btnHome.SetPadding((int)(2 * dp), (int)(2 * dp), (int)(2 * dp), (int)(2 * dp));
            // The home icon is looked up by resource name, taken from the theme's book-view
            // books-button key, in this package's drawable resources.
            _btnHome.SetImageResource(Resources.GetIdentifier(BaseViewModel.GetIcon(ThemesKeys.BookView_booksBTN), "drawable", this.PackageName));

            // The home button is a margin-by-margin square (108 pixels in the example above)
            // pinned to the start edge of the root.
            RelativeLayout.LayoutParams rpHome = new RelativeLayout.LayoutParams(LP.WW);
            rpHome.Width = margin;
            rpHome.Height = margin;
            rpHome.AddRule(LayoutRules.AlignParentStart);

            l1.AddView(_btnHome, rpHome);



            // The build/version text is pinned to the bottom centre, with 1.5 x padding above it
            // and half the padding below.
            RelativeLayout.LayoutParams rp = new RelativeLayout.LayoutParams(LP.MW);
            rp.TopMargin = (int)((float)padding * 1.5f);
            rp.BottomMargin = (int)((float)padding / 2);

            rp.AddRule(LayoutRules.AlignParentBottom);
            rp.AddRule(LayoutRules.CenterHorizontal);

            TextView copyright = new TextView(this);
            copyright.SetTextColor(Color.White);
            copyright.Text = ViewModel.Settings.StrBuildAndVersion;
            copyright.Typeface = Typeface.CreateFromAsset(this.Assets, ViewModel.Settings.InstructionsFont);
            copyright.Gravity = GravityFlags.Center;

            l1.AddView(copyright, rp);
            // Tapping the build string asks whether to send the log. Only OK acts, by calling
            // SendLog; the second button just closes the dialog.
            copyright.Click += (s, e) =>
            {
                AlertDialog dlg = new AlertDialog.Builder(this).Create();
                dlg.SetButton("OK", (e, args) =>
                {
                    SendLog();
                });
                dlg.SetButton2("Cancel", (e, args) =>
                {

                });
                dlg.SetTitle("Send log file to developers?");
                dlg.Show();
            };

            // A user counts as a school user when a current school is set or their PartnerID is
            // 1001. School users get the logout button alone, without the delete-account button.
            bool isSchoolUser = BaseViewModel.CurrentSchool != null || ((BaseViewModel.CurrentUser as BelveDexUser).PartnerID > 0 && (BaseViewModel.CurrentUser as BelveDexUser).PartnerID == 1001);

            // Filled grey rounded button holding the logout icon and its text.
            LinearLayout logout_DelAccountContainer = new LinearLayout(this);
            logout_DelAccountContainer.SetPadding(
                (int)(10 * dp), (int)(5 * dp), (int)(5 * dp), (int)(5 * dp));
            GradientDrawable gd5 = new GradientDrawable();
            gd5.SetColor(Resource.Color.gray_grad1.ToColor(this));
            gd5.SetCornerRadius(20 * dp);
            logout_DelAccountContainer.Background = gd5;

            ImageView ivLogout = new ImageView(this);
            ivLogout.SetScaleType(ImageView.ScaleType.FitStart);
            ivLogout.SetAdjustViewBounds(true);
            ivLogout.SetImageResource(Resource.Drawable.logout);
            logout_DelAccountContainer.AddView(ivLogout, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.CenterVertical, Height = (int)(30 * dp) });

            TextView tvLogout = new TextView(this);
            tvLogout.Text = BaseViewModel.LocalizedString("logout");
            tvLogout.SetAllCaps(false);
            tvLogout.SetTextColor(Color.White);
            tvLogout.Typeface = Typeface.CreateFromAsset(this.Assets, Settings.InstructionsFont);
            // Left padding depends on the school case: (5 * dp) when logout stands alone,
            // otherwise (-20 * dp), which pulls the text leftward toward the icon.
            tvLogout.SetPadding((int)((isSchoolUser ? 5 : -20) * dp), 0, (int)(15 * dp), 0);
            tvLogout.SetTextSize(global::Android.Util.ComplexUnitType.Px, headingTxtSize);
            tvLogout.Gravity = GravityFlags.Center;

            logout_DelAccountContainer.AddView(tvLogout, new LinearLayout.LayoutParams(LP.MW) { Gravity = GravityFlags.Center });

            // Outlined, transparent rounded button for deleting the account, in contrast to the
            // filled grey logout button.
            LinearLayout delAccountContainer = new LinearLayout(this);
            // With canDeleteAccount false, the icon is not added and the text keeps (5 * dp) of
            // right padding instead of (15 * dp), so this button shows text only.
            bool canDeleteAccount = false;
            GradientDrawable gd55 = new GradientDrawable();
            gd55.SetStroke((int)(2 * dp), Color.White);
            gd55.SetColor((int)Color.Transparent);
            gd55.SetCornerRadius(20 * dp);
            delAccountContainer.Background = gd55;

            ImageView ivDeleteAccount = new ImageView(this);
            ivDeleteAccount.SetScaleType(ImageView.ScaleType.FitStart);
            ivDeleteAccount.SetAdjustViewBounds(true);
            ivDeleteAccount.SetImageResource(Resource.Drawable.delete_account);
            if (canDeleteAccount)
            {
                delAccountContainer.AddView(ivDeleteAccount, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.CenterVertical, Height = (int)(30 * dp) });
            }

            TextView tvDelAccount = new TextView(this);
            tvDelAccount.Text = BaseViewModel.LocalizedString("userVM_deleteAccountButton");
            tvDelAccount.SetAllCaps(false);
            tvDelAccount.SetTextColor(Color.White);
            tvDelAccount.Typeface = Typeface.CreateFromAsset(this.Assets, Settings.InstructionsFont);
            tvDelAccount.SetPadding((int)(5 * dp), 0, (int)((canDeleteAccount ? 15 : 5) * dp), 0);
            tvDelAccount.SetTextSize(global::Android.Util.ComplexUnitType.Px, headingTxtSize);
            tvDelAccount.Gravity = GravityFlags.Center;


            delAccountContainer.AddView(tvDelAccount, new LinearLayout.LayoutParams(LP.MW) { Gravity = GravityFlags.Center, Height = (int)(40 * dp) });



            // Gone also removes the container from layout; the width and margin choices below read
            // this visibility to size and place the logout button.
            if (isSchoolUser)
            {
                delAccountContainer.Visibility = ViewStates.Gone;
            }

            // Measure(0, 0) passes an unspecified measure spec, so each label reports its natural
            // text width. Both labels must be measured here before MeasuredWidth is read below, or
            // the widths would still be 0.
            tvDelAccount.Measure(0, 0);

            tvLogout.Measure(0, 0);

            RelativeLayout.LayoutParams iv3 = new RelativeLayout.LayoutParams(LP.WW);

            // When the delete button is shown, both buttons share one width: 1.2 times the wider
            // label plus 35 * dp. For example, labels of 200 and 150 pixels give 240 + 35 * dp.
            // With the delete button gone, the logout button wraps its content.
            iv3.Width = delAccountContainer.Visibility == ViewStates.Gone
                ? LP.WC
                : (int)((Math.Max(tvDelAccount.MeasuredWidth, tvLogout.MeasuredWidth)) * 1.2f) + (int)(35 * dp);

            // Alone, the logout button sits 2 x padding above the bottom (98 pixels in the
            // example). With the delete button shown, it is raised a further 50 * dp so it clears
            // that button, which is 40 * dp tall and sits at 2 x padding.
            iv3.BottomMargin = delAccountContainer.Visibility == ViewStates.Gone ? padding + padding : padding + padding + (int)(50 * dp);
            iv3.AddRule(LayoutRules.AlignParentBottom);
            iv3.AddRule(LayoutRules.CenterHorizontal);

            // Ids are generated so RelativeLayout rules can refer to these containers; the scroll
            // area below is placed Above viewId1, so it ends where the logout button starts.
            int viewId1 = View.GenerateViewId();
            int viewId2 = View.GenerateViewId();

            logout_DelAccountContainer.Id = viewId1;
            delAccountContainer.Id = viewId2;


            l1.AddView(logout_DelAccountContainer, iv3);

            RelativeLayout.LayoutParams iv4 = new RelativeLayout.LayoutParams(LP.WW);

            iv4.Width = (int)((Math.Max(tvDelAccount.MeasuredWidth, tvLogout.MeasuredWidth)) * 1.2f) + (int)(35 * dp);
            iv4.BottomMargin = padding + padding;
            iv4.AddRule(LayoutRules.AlignParentBottom);
            iv4.AddRule(LayoutRules.CenterHorizontal);

            l1.AddView(delAccountContainer, iv4);

            // Logout starts ConfirmDlg for a result under request code 1; OnActivityResult logs
            // out only when it comes back with Result.Ok.
            logout_DelAccountContainer.Click += (s, e) =>
            {
                Intent dialog = new Intent(this, typeof(Activities.AccountManagement.Controls.ConfirmDlg));
                dialog.PutExtra(Activities.AccountManagement.Controls.ConfirmDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("regTypeVM_LogoutWarning"));
                dialog.PutExtra(Activities.AccountManagement.Controls.ConfirmDlg.PARAM_CANCEL, BaseViewModel.LocalizedString("baseVM_OKAlert"));
                dialog.PutExtra(Activities.AccountManagement.Controls.ConfirmDlg.PARAM_OK, BaseViewModel.LocalizedString("baseVM_cancelalert"));
                dialog.PutExtra(Activities.AccountManagement.Controls.ConfirmDlg.PARAM_ADDITIONAL_REVERTBTNS, true);
                dialog.PutExtra(Activities.AccountManagement.Controls.ConfirmDlg.PARAM_ADDITIONAL_REVERTCOLORS, true);
                this.StartActivityForResult(dialog, 1);
            };
            // Delete-account uses the same dialog, with a title added, under request code 3, which
            // OnActivityResult maps to DeleteFamilyAccount.
            delAccountContainer.Click += (s, e) =>
            {
                Intent dialog = new Intent(this, typeof(Activities.AccountManagement.Controls.ConfirmDlg));
                dialog.PutExtra(Activities.AccountManagement.Controls.ConfirmDlg.PARAM_TITLE, BaseViewModel.LocalizedString("userVM_deleteAccount_modalTitle"));
                dialog.PutExtra(Activities.AccountManagement.Controls.ConfirmDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("userVM_deleteAccount_modalText"));
                dialog.PutExtra(Activities.AccountManagement.Controls.ConfirmDlg.PARAM_CANCEL, BaseViewModel.LocalizedString("baseVM_OKAlert"));
                dialog.PutExtra(Activities.AccountManagement.Controls.ConfirmDlg.PARAM_OK, BaseViewModel.LocalizedString("baseVM_cancelalert"));
                dialog.PutExtra(Activities.AccountManagement.Controls.ConfirmDlg.PARAM_ADDITIONAL_REVERTBTNS, true);
                dialog.PutExtra(Activities.AccountManagement.Controls.ConfirmDlg.PARAM_ADDITIONAL_REVERTCOLORS, true);
                this.StartActivityForResult(dialog, 3);
            };



            // The title's text size is padding in pixels, so it scales with the smaller screen
            // side like the rest of the layout.
            TextView titleTxtView = new TextView(this)
            {
                Typeface = Typeface.CreateFromAsset(this.Assets, Settings.InstructionsFont)
            };
            titleTxtView.SetTextColor(Color.White);
            titleTxtView.Text = BaseViewModel.LocalizedString("accountVM_Settings");
            titleTxtView.SetTextSize(global::Android.Util.ComplexUnitType.Px, padding);

            RelativeLayout.LayoutParams rp2 = new RelativeLayout.LayoutParams(LP.WW);
            rp2.TopMargin = padding / 2;
            rp2.AddRule(LayoutRules.AlignParentTop);
            rp2.AddRule(LayoutRules.CenterHorizontal);

            l1.AddView(titleTxtView, rp2);



            // The scroll area starts 2.5 x padding from the top, below the title, and ends above
            // the logout button through the Above rule. Its width is the smaller side minus a
            // seventh of it: 1080 - 154 = 926 pixels in the example.
            RelativeLayout.LayoutParams spacerParams = new RelativeLayout.LayoutParams(LP.MW);
            spacerParams.TopMargin = (int)(padding * 2.5f);
            spacerParams.Width = Math.Min(this.Resources.DisplayMetrics.HeightPixels, this.Resources.DisplayMetrics.WidthPixels) - Math.Min(this.Resources.DisplayMetrics.HeightPixels, this.Resources.DisplayMetrics.WidthPixels) / 7;
            spacerParams.AddRule(LayoutRules.AlignParentTop);
            spacerParams.AddRule(LayoutRules.CenterHorizontal);
            spacerParams.AddRule(LayoutRules.Above, viewId1);

            // The nesting is ScrollView, then scrollableContainer, then contentContainer.
            // contentContainer receives the three colour rows and then _contentContainer with the
            // fade, font and timestamp columns.
            LinearLayout scrollableContainer = new LinearLayout(this) { Orientation = Orientation.Vertical };
            LinearLayout contentContainer = new LinearLayout(this) { Orientation = Orientation.Vertical };
            contentContainer.SetPadding(padding / 2, padding / 2, padding / 2, padding / 2);

            // WeightSum 4 is split by the column weights added later, 1 + 1 + 2. With zero widths,
            // the labels, the fade inputs and the right column get a quarter, a quarter and half
            // of the width.
            LinearLayout _contentContainer = new LinearLayout(this) { Orientation = Orientation.Horizontal, WeightSum = 4 };
            _contentContainer.SetPadding(padding / 2, 0, padding / 2, padding / 2);

            scrollableContainer.AddView(contentContainer, LP.MW);


            ScrollView scrollContainer = new ScrollView(this);
            scrollContainer.SetPadding(0, 0, 0, (int)(10 * dp));
            scrollContainer.AddView(scrollableContainer, LP.MW);

            l1.AddView(scrollContainer, spacerParams);

            // White at alpha 50 out of 255, roughly 20% opaque; this one drawable, gd1, is shared
            // as the background of all three colour rows.
            Color buttonBackg = Color.White;
            buttonBackg.A = 50;
            GradientDrawable gd1 = new GradientDrawable();
            gd1.SetColor(buttonBackg);
            gd1.SetCornerRadius(30 * dp);
            // Row index i selects which setting a row edits: 0 is the playback highlight colour, 1
            // the touch highlight colour and 2 the text background colour. The same index goes
            // into each swatch's tag and is read back on click.
            for (int i = 0; i < 3; i++)
            {
                LinearLayout modeSelectorContainer = new LinearLayout(this)
                {
                    Background = gd1
                };
                modeSelectorContainer.SetGravity(GravityFlags.CenterVertical);
                modeSelectorContainer.WeightSum = 2;
                TextView btnLabel1 = new TextView(this);
                btnLabel1.SetTextColor(Color.White);
                switch (i)
                {
                    case 0:
                        btnLabel1.Text = BaseViewModel.LocalizedString("settingsVM_PlaybackHighlightColor");
                        break;
                    case 1:
                        btnLabel1.Text = BaseViewModel.LocalizedString("settingsVM_TouchHighlightColor");
                        break;
                    case 2:
                        btnLabel1.Text = BaseViewModel.LocalizedString("settingsVM_TextBackgroundtColor");
                        break;
                    default:
                        break;
                }
                btnLabel1.Typeface = Typeface.CreateFromAsset(this.Assets, Settings.InstructionsFont);
                btnLabel1.SetTextSize(global::Android.Util.ComplexUnitType.Px, headingTxtSize);
                btnLabel1.Gravity = GravityFlags.Center;
                contentContainer.AddView(btnLabel1, new LinearLayout.LayoutParams(LP.MW) { BottomMargin = (int)(7 * dp), Gravity = GravityFlags.Center });

                LinearLayout segment1Container = new LinearLayout(this) { Orientation = Orientation.Horizontal };
                // One spacer of weight 1 goes between each pair of swatches, so Count - 1 spacers
                // share the free width; with five colours, four spacers split it evenly.
                segment1Container.WeightSum = Colors.HighLightColors.Count - 1;
                segment1Container.SetGravity(GravityFlags.Left | GravityFlags.CenterVertical);
                for (int j = 0; j < Colors.HighLightColors.Count; j++)
                {
                    string color = Colors.HighLightColors[j];
                    Button button1 = new Button(this);
                    // The tag holds "index;colour", for example "1;" followed by the colour string
                    // for a touch-highlight swatch. The click handler splits on ';', so a colour
                    // string containing ';' would lose everything after it.
                    button1.Tag = string.Format("{0};{1}", i, color);
                    button1.Gravity = GravityFlags.Center;
                    button1.SetPadding((int)(5 * dp), (int)(5 * dp), (int)(5 * dp), (int)(5 * dp));
                    GradientDrawable gdButton = new GradientDrawable();
                    // Each entry of HighLightColors is parsed with Color.ParseColor, so every
                    // entry must be in a format it accepts.
                    gdButton.SetColor(Color.ParseColor(color));
                    gdButton.SetCornerRadius(30 * dp);
                    // The colour currently stored for this row gets a 2 * dp black outline and the
                    // others a 1 * dp WhiteSmoke one; the match is plain string equality with the
                    // saved setting.
                    if (i == 0)
                    {
                        gdButton.SetStroke((int)(((color == Settings.HighlightWordColor) ? 2 : 1) * dp), color == Settings.HighlightWordColor ? Color.Black : Color.WhiteSmoke);
                    }
                    else if (i == 1)
                    {
                        gdButton.SetStroke((int)(((color == Settings.TouchWordColor) ? 2 : 1) * dp), color == Settings.TouchWordColor ? Color.Black : Color.WhiteSmoke);
                    }
                    else if (i == 2)
                    {
                        gdButton.SetStroke((int)(((color == Settings.TextBGColor) ? 2 : 1) * dp), color == Settings.TextBGColor ? Color.Black : Color.WhiteSmoke);
                    }
                    button1.Background = gdButton;


                    // Each swatch is a padding x padding square (49 pixels in the example) with
                    // half the padding above and below.
                    segment1Container.AddView(button1, new LinearLayout.LayoutParams(padding, padding) { TopMargin = padding / 2, BottomMargin = padding / 2, Gravity = GravityFlags.Center });

                    // No spacer follows the last swatch, which keeps the spacer count at Count - 1
                    // to match WeightSum.
                    if (j < Colors.HighLightColors.Count - 1)
                    {
                        Space spacer = new Space(this);
                        segment1Container.AddView(spacer, new LinearLayout.LayoutParams(LP.MW) { Weight = 1, Width = 0 });
                    }


                    button1.Click += (s, e) =>
                    {
                        // The row and colour are read back from the sender's tag rather than from
                        // the loop variables.
                        if (s is Button)
                        {
                            Button btn = s as Button;
                            string tag = (string)btn.Tag;
                            string[] tagParms = tag.Split(';');
                            int index = int.Parse(tagParms[0]);
                            string clr = tagParms[1];
                            // Writes the picked colour into the setting chosen by the row index.
                            if (index == 0)
                            {
                                Settings.HighlightWordColor = clr;
                            }
                            else if (index == 1)
                            {
                                Settings.TouchWordColor = clr;
                            }
                            else if (index == 2)
                            {
                                Settings.TextBGColor = clr;
                            }



                            // Every swatch in this row is redrawn so the outline moves to the new
                            // choice. Spacers are skipped by the Button check, and each swatch
                            // gets a fresh drawable built the same way as at creation.
                            int cnt = (btn.Parent as LinearLayout).ChildCount;
                            for (int n = 0; n < cnt; n++)
                            {
                                View vw = (btn.Parent as LinearLayout).GetChildAt(n);
                                if (vw is Button)
                                {
                                    Button btn1 = vw as Button;
                                    string tag1 = (string)btn1.Tag;
                                    string[] tagParms1 = tag1.Split(';');
                                    int index1 = int.Parse(tagParms1[0]);
                                    string clr1 = tagParms1[1];
                                    GradientDrawable gd11 = new GradientDrawable();
                                    gd11.SetColor(Color.ParseColor(clr1));
                                    gd11.SetCornerRadius(30 * dp);
                                    if (index1 == 0)
                                    {
                                        gd11.SetStroke((int)(((clr1 == Settings.HighlightWordColor) ? 2 : 1) * dp), clr1 == Settings.HighlightWordColor ? Color.Black : Color.WhiteSmoke);
                                    }
                                    else if (index1 == 1)
                                    {
                                        gd11.SetStroke((int)(((clr1 == Settings.TouchWordColor) ? 2 : 1) * dp), clr1 == Settings.TouchWordColor ? Color.Black : Color.WhiteSmoke);
                                    }
                                    else if (index1 == 2)
                                    {
                                        gd11.SetStroke((int)(((clr1 == Settings.TextBGColor) ? 2 : 1) * dp), clr1 == Settings.TextBGColor ? Color.Black : Color.WhiteSmoke);
                                    }
                                    btn1.Background = gd11;
                                }
                            }
                            // Saved after each pick, so the choice persists without a separate
                            // save step.
                            Settings.Save();
                        }

                    };
                }

                // The swatch row fills the rounded background with 20 * dp side margins; the row's
                // label sits above it in contentContainer, not inside the row.
                modeSelectorContainer.AddView(segment1Container, new LinearLayout.LayoutParams(LP.MW) { Gravity = GravityFlags.Right, LeftMargin = (int)(20 * dp), RightMargin = (int)(20 * dp), Weight = 1 });
                contentContainer.AddView(modeSelectorContainer, new LinearLayout.LayoutParams(LP.MW) { BottomMargin = (int)(10 * dp) });
            }

            // Left column: four fixed-height labels whose rows line up with the controls in the
            // middle column.
            LinearLayout logContainer = new LinearLayout(this) { Orientation = Orientation.Vertical };


            TextView tvEmail = new TextView(this);
            tvEmail.SetTextSize(global::Android.Util.ComplexUnitType.Px, screenTxtSize);
            tvEmail.Typeface = Typeface.CreateFromAsset(this.Assets, Settings.InstructionsFont);
            tvEmail.Gravity = GravityFlags.Center | GravityFlags.Left;
            tvEmail.Text = "Fade In Time";
            tvEmail.SetTextColor(Color.Black);

            TextView tvPassword = new TextView(this);
            tvPassword.SetTextSize(global::Android.Util.ComplexUnitType.Px, screenTxtSize);
            tvPassword.Typeface = Typeface.CreateFromAsset(this.Assets, Settings.InstructionsFont);
            tvPassword.Gravity = GravityFlags.Center | GravityFlags.Left;
            tvPassword.Text = "Fade Out Time";
            tvPassword.SetTextColor(Color.Black);


            TextView tvFamily = new TextView(this);
            tvFamily.SetTextSize(global::Android.Util.ComplexUnitType.Px, screenTxtSize);
            tvFamily.Typeface = Typeface.CreateFromAsset(this.Assets, Settings.InstructionsFont);
            tvFamily.Gravity = GravityFlags.Center | GravityFlags.Left;
            tvFamily.Text = "Equal Fade Times";
            tvFamily.SetTextColor(Color.Black);


            TextView tvLog = new TextView(this);
            tvLog.SetTextSize(global::Android.Util.ComplexUnitType.Px, screenTxtSize);
            tvLog.Typeface = Typeface.CreateFromAsset(this.Assets, Settings.InstructionsFont);
            tvLog.Gravity = GravityFlags.Center | GravityFlags.Left;
            tvLog.Text = "Email Log";
            tvLog.SetTextColor(Color.Black);
            // Tapping the Email Log label opens the email chooser through Email().
            tvLog.Click += (s, e) =>
            {
                Email();
            };


            // The three padding x 2 rows match the heights of the fade-in row, the fade-out row
            // and the equal-fade switch, so each label stays level with its control; the log label
            // is twice as tall.
            logContainer.AddView(tvEmail, new LinearLayout.LayoutParams(LP.MW) { Height = padding * 2 });
            logContainer.AddView(tvPassword, new LinearLayout.LayoutParams(LP.MW) { Height = padding * 2 });
            logContainer.AddView(tvFamily, new LinearLayout.LayoutParams(LP.MW) { Height = padding * 2 });
            logContainer.AddView(tvLog, new LinearLayout.LayoutParams(LP.MW) { Height = padding * 4 });

            _contentContainer.AddView(logContainer, new LinearLayout.LayoutParams(LP.MW) { Weight = 1, Width = 0 });

            LinearLayout inputLayout = new LinearLayout(this) { Orientation = Orientation.Vertical };
            LinearLayout inputContainer = new LinearLayout(this) { Orientation = Orientation.Horizontal };
            inputContainer.SetGravity(GravityFlags.CenterVertical);
            // One outline drawable, gdi, is shared by all four plus and minus buttons.
            GradientDrawable gdi = new GradientDrawable();
            gdi.SetCornerRadius(5 * dp);
            gdi.SetStroke((int)(1 * dp), Color.LightBlue);
            gdi.SetColor(Color.Transparent);

            TextView btnMinus = new TextView(this);
            btnMinus.Gravity = GravityFlags.Center;
            btnMinus.Background = gdi;
            btnMinus.SetTextSize(global::Android.Util.ComplexUnitType.Px, padding);
            btnMinus.Typeface = Typeface.CreateFromAsset(this.Assets, Settings.InstructionsFont);
            btnMinus.SetTextColor(Color.LightBlue);
            btnMinus.Text = "-";
            btnMinus.Click += (s, e) =>
            {
                // Fade-in steps down by 100 ms only while above 0, and up by 100 only while below
                // 10000, so from a multiple of 100 it stays within 0 to 10000. At 100, one tap
                // gives 0 and further taps change nothing.
                if (ViewModel.Settings.FadeInTime > 0)
                {
                    ViewModel.Settings.FadeInTime -= 100;
                    // With EqualFadeTimes on, the other fade time is copied after the change so
                    // the two stay equal.
                    if (ViewModel.Settings.EqualFadeTimes)
                    {
                        ViewModel.Settings.FadeOutTime = ViewModel.Settings.FadeInTime;
                    }
                }
                // Both labels are refreshed because the linked fade-out time may have changed too,
                // and the "\r\nms" suffix puts the unit on a second line. Save runs on every tap,
                // even when a limit blocked the change.
                _tvFadeInTime.Text = ViewModel.Settings.FadeInTime.ToString() + "\r\nms";
                _tvFadeOutTime.Text = ViewModel.Settings.FadeOutTime.ToString() + "\r\nms";
                ViewModel.Settings.Save();
            };

            TextView btnPlus = new TextView(this);
            btnPlus.Gravity = GravityFlags.Center;
            btnPlus.Background = gdi;
            btnPlus.SetTextSize(global::Android.Util.ComplexUnitType.Px, padding);
            btnPlus.Typeface = Typeface.CreateFromAsset(this.Assets, Settings.InstructionsFont);
            btnPlus.SetTextColor(Color.LightBlue);
            btnPlus.Text = "+";
            btnPlus.Click += (s, e) =>
            {
                // Upper limit: at 9900 a tap gives 10000, after which this check blocks further
                // increases.
                if (ViewModel.Settings.FadeInTime < 10000)
                {
                    ViewModel.Settings.FadeInTime += 100;
                    if (ViewModel.Settings.EqualFadeTimes)
                    {
                        ViewModel.Settings.FadeOutTime = ViewModel.Settings.FadeInTime;
                    }
                }
                _tvFadeInTime.Text = ViewModel.Settings.FadeInTime.ToString() + "\r\nms";
                _tvFadeOutTime.Text = ViewModel.Settings.FadeOutTime.ToString() + "\r\nms";

                ViewModel.Settings.Save();
            };
            // Fade-in value label, assigned here after the handlers above were created but before
            // any of them can run.
            _tvFadeInTime = new TextView(this);
            _tvFadeInTime.Gravity = GravityFlags.CenterVertical;
            _tvFadeInTime.Typeface = Typeface.CreateFromAsset(this.Assets, Settings.InstructionsFont);
            _tvFadeInTime.SetTextColor(Color.Black);
            _tvFadeInTime.SetTextSize(global::Android.Util.ComplexUnitType.Px, tempTxtSize);
            _tvFadeInTime.Text = ViewModel.Settings.FadeInTime.ToString() + "\r\nms";

            // Row order is minus, plus, then the value. The buttons are 2 x padding wide and 1.7 x
            // padding tall, inside a row 2 x padding high.
            inputContainer.AddView(btnMinus, new LinearLayout.LayoutParams(LP.WW) { Width = padding * 2, Height = (int)(padding * 1.7f), Gravity = GravityFlags.CenterVertical });
            inputContainer.AddView(btnPlus, new LinearLayout.LayoutParams(LP.WW) { Width = padding * 2, Height = (int)(padding * 1.7f), Gravity = GravityFlags.CenterVertical });
            inputContainer.AddView(_tvFadeInTime, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.CenterVertical, LeftMargin = (int)(10 * dp) });
            inputLayout.AddView(inputContainer, new LinearLayout.LayoutParams(LP.MW) { Height = padding * 2, Gravity = GravityFlags.CenterVertical });

            LinearLayout inputContainer1 = new LinearLayout(this) { Orientation = Orientation.Horizontal };
            inputContainer1.SetGravity(GravityFlags.CenterVertical);


            TextView btnMinus1 = new TextView(this);
            btnMinus1.Gravity = GravityFlags.Center;
            btnMinus1.Background = gdi;
            btnMinus1.SetTextSize(global::Android.Util.ComplexUnitType.Px, padding);
            btnMinus1.Typeface = Typeface.CreateFromAsset(this.Assets, Settings.InstructionsFont);
            btnMinus1.SetTextColor(Color.LightBlue);
            btnMinus1.Text = "-";
            // Mirrors the fade-in buttons for fade-out: the same 100 ms step and 0 to 10000
            // bounds, but with EqualFadeTimes on, fade-in is copied from fade-out.
            btnMinus1.Click += (s, e) =>
            {
                if (ViewModel.Settings.FadeOutTime > 0)
                {
                    ViewModel.Settings.FadeOutTime -= 100;
                    if (ViewModel.Settings.EqualFadeTimes)
                    {
                        ViewModel.Settings.FadeInTime = ViewModel.Settings.FadeOutTime;
                    }
                }
                _tvFadeInTime.Text = ViewModel.Settings.FadeInTime.ToString() + "\r\nms";
                _tvFadeOutTime.Text = ViewModel.Settings.FadeOutTime.ToString() + "\r\nms";
                ViewModel.Settings.Save();
            };

            TextView btnPlus1 = new TextView(this);
            btnPlus1.Gravity = GravityFlags.Center;
            btnPlus1.Background = gdi;
            btnPlus1.SetTextSize(global::Android.Util.ComplexUnitType.Px, padding);
            btnPlus1.Typeface = Typeface.CreateFromAsset(this.Assets, Settings.InstructionsFont);
            btnPlus1.SetTextColor(Color.LightBlue);
            btnPlus1.Text = "+";
            btnPlus1.Click += (s, e) =>
            {
                if (ViewModel.Settings.FadeOutTime < 10000)
                {
                    ViewModel.Settings.FadeOutTime += 100;
                    if (ViewModel.Settings.EqualFadeTimes)
                    {
                        ViewModel.Settings.FadeInTime = ViewModel.Settings.FadeOutTime;
                    }
                }
                _tvFadeInTime.Text = ViewModel.Settings.FadeInTime.ToString() + "\r\nms";
                _tvFadeOutTime.Text = ViewModel.Settings.FadeOutTime.ToString() + "\r\nms";

                ViewModel.Settings.Save();
            };
            _tvFadeOutTime = new TextView(this);
            _tvFadeOutTime.Gravity = GravityFlags.CenterVertical;
            _tvFadeOutTime.Typeface = Typeface.CreateFromAsset(this.Assets, Settings.InstructionsFont);
            _tvFadeOutTime.SetTextColor(Color.Black);
            _tvFadeOutTime.SetTextSize(global::Android.Util.ComplexUnitType.Px, tempTxtSize);
            _tvFadeOutTime.Text = ViewModel.Settings.FadeOutTime.ToString() + "\r\nms";


            inputContainer1.AddView(btnMinus1, new LinearLayout.LayoutParams(LP.WW) { Width = padding * 2, Height = (int)(padding * 1.7f), Gravity = GravityFlags.CenterVertical });
            inputContainer1.AddView(btnPlus1, new LinearLayout.LayoutParams(LP.WW) { Width = padding * 2, Height = (int)(padding * 1.7f), Gravity = GravityFlags.CenterVertical });
            inputContainer1.AddView(_tvFadeOutTime, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.CenterVertical, LeftMargin = (int)(10 * dp) });
            inputLayout.AddView(inputContainer1, new LinearLayout.LayoutParams(LP.MW) { Height = padding * 2, Gravity = GravityFlags.CenterVertical });

            global::Android.Widget.Switch swEqual = new global::Android.Widget.Switch(this);
            swEqual.Gravity = GravityFlags.Left | GravityFlags.CenterVertical;
            // Checked is set before CheckedChange is subscribed, so loading the saved value
            // neither copies fade times nor saves.
            swEqual.Checked = ViewModel.Settings.EqualFadeTimes;


            // Turning the switch on copies fade-in into fade-out, so fade-in wins at that moment.
            // Turning it off leaves both values as they are and only stores the flag.
            swEqual.CheckedChange += (s, e) =>
            {
                ViewModel.Settings.EqualFadeTimes = swEqual.Checked;
                if (swEqual.Checked)
                {
                    ViewModel.Settings.FadeOutTime = ViewModel.Settings.FadeInTime;
                    _tvFadeOutTime.Text = ViewModel.Settings.FadeOutTime.ToString() + "\r\nms";

                }
                ViewModel.Settings.Save();

            };
            inputLayout.AddView(swEqual, new LinearLayout.LayoutParams(LP.WW) { Height = padding * 2 });
            _contentContainer.AddView(inputLayout, new LinearLayout.LayoutParams(LP.MW) { Weight = 1, Width = 0 });

            // Right column
            LinearLayout formContainer = new LinearLayout(this) { Orientation = Orientation.Vertical };

            // Blocking descendant focus keeps the picker's inner text field from taking focus, so
            // the picker can be scrolled but not typed into.
            NumberPicker numberPicker = new NumberPicker(this);
            numberPicker.DescendantFocusability = DescendantFocusability.BlockDescendants;
            numberPicker.MinValue = 0;
            // Values 0 to Count - 1 map one-to-one onto the Fonts entries, which are shown as the
            // display values.
            numberPicker.MaxValue = this.Fonts.Count - 1;
            numberPicker.SetDisplayedValues(Fonts.ToArray());
            // Selects the saved font by exact name. If Settings.Font matches no entry, the loop
            // finds nothing, the picker keeps its initial value, and nothing is written until the
            // user scrolls.
            for (int i = 0; i < this.Fonts.Count; i++)
            {
                if (Fonts[i] == ViewModel.Settings.Font)
                {
                    numberPicker.Value = i;
                    break;
                }
            }
            // Each change stores the font name, not the index, and saves straight away.
            numberPicker.ValueChanged += (s, e) =>
            {
                ViewModel.Settings.Font = Fonts[numberPicker.Value];
                ViewModel.Settings.Save();
            };
            formContainer.AddView(numberPicker, new LinearLayout.LayoutParams(LP.MW) { Height = padding * 4, LeftMargin = (int)(20 * dp) });

            global::Android.Widget.Switch swUser = new global::Android.Widget.Switch(this);
            swUser.Text = "Edit Timestamps";
            swUser.SetTextSize(global::Android.Util.ComplexUnitType.Px, screenTxtSize);
            swUser.Typeface = Typeface.CreateFromAsset(this.Assets, Settings.InstructionsFont);
            swUser.SetTextColor(Color.Black);
            swUser.Gravity = GravityFlags.Left | GravityFlags.CenterVertical;
            formContainer.AddView(swUser, new LinearLayout.LayoutParams(LP.WW) { Height = padding * 2, LeftMargin = (int)(20 * dp) });
            swUser.Checked = ViewModel.Settings.EditTimestamps;
            // The saved value is loaded into Checked before this handler is attached, so the
            // initial load does not trigger a save.
            swUser.CheckedChange += (s, e) =>
            {
                ViewModel.Settings.EditTimestamps = swUser.Checked;
                ViewModel.Settings.Save();
            };

            // The right column takes weight 2 of the 4, half the width.
            _contentContainer.AddView(formContainer, new LinearLayout.LayoutParams(LP.MW) { Weight = 2, Width = 0 });
            // The three columns sit under the colour rows.
            contentContainer.AddView(_contentContainer, LP.MW);




            // The code-built root fills the window.
            SetContentView(l1, LP.MM);
        }

        /// <summary>
        /// Attaches the home button handler. UnregisterEvents removes the same method group, so the
        /// two must stay paired to avoid a duplicate or leftover subscription.
        /// </summary>
        protected override void RegisterEvents()
        {
            _btnHome.Click += BtnHome_Click;
        }

        protected override void UnregisterEvents()
        {
            _btnHome.Click -= BtnHome_Click;
        }

        #endregion

        /// <summary>
        /// Home behaves like the system back action.
        /// </summary>
        private void BtnHome_Click(object sender, EventArgs e)
        {
            this.OnBackPressed();
        }

        #region - controller Logic
        #endregion

        #region - Event Handlers

        #endregion

        #region - Others

        /// <summary>
        /// Acts only on Result.Ok: request code 1 logs out and 3 deletes the account, matching the
        /// codes used when the two confirm dialogs were started. Any other code or result is
        /// ignored, and both handled paths end on the login screen.
        /// </summary>
        protected override void OnActivityResult(int requestCode, global::Android.App.Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (requestCode == 1 && resultCode == global::Android.App.Result.Ok)
            {
                _viewModel.Logout();

                GoToBaseScreen();
            }
            else if (requestCode == 3 && resultCode == global::Android.App.Result.Ok)
            {
                _viewModel.DeleteFamilyAccount();

                GoToBaseScreen();
            }
        }

        /// <summary>
        /// With ClearTop, if a LoginView is already in the back stack, the activities above it are
        /// finished; otherwise a new LoginView is started.
        /// </summary>
        private void GoToBaseScreen()
        {
            var intent = new Intent(this, typeof(Activities.SignIn.LoginView));
            intent.SetFlags(ActivityFlags.ClearTop);
            this.StartActivity(intent);
        }


        /// <summary>
        /// Saves the log, then sends it only when the view model reports a crash log. The sending
        /// runs as a background task, so the waiting below does not hold up the UI thread.
        /// </summary>
        private void SendLog()
        {
            ViewModel.BaseViewModel.SaveLog();
            if (ViewModel.BaseViewModel.IsCrashLog)
            {
                System.Threading.Tasks.Task.Run(() =>
                {
                    // A line with the user's display name and email is queued first, so it is part
                    // of the log read afterwards.
                    ViewModel.BaseViewModel.LogMessage("belveDexUser: " + ViewModel.BaseViewModel.CurrentUser.DisplayName + "  email: " + ViewModel.BaseViewModel.CurrentUser.Email, Common.LogVerbosity.full);
                    // Polls every 100 ms until the log queue is empty, for at most 100 polls
                    // (about 10 seconds). After that, the log is read whether or not the queue has
                    // drained.
                    for (int i = 0; Common.LogWriter.ActiveLog.LogQueue.Count > 0 && i < 100; i++)
                    {
                        System.Threading.Thread.Sleep(100);
                    }
                    // The gathered log text is placed in the crash log before SendLog hands it on.
                    ViewModel.BaseViewModel.CrashLog.Text = Common.LogWriter.GetLog();
                    ViewModel.BaseViewModel.SendLog();
                });
            }
        }
        /// <summary>
        /// Sends the current log as a plain-text email body through the system chooser; if starting
        /// the chooser throws, a dialog says no email account is configured.
        /// </summary>
        private void Email()
        {
            try
            {
                Intent email = new Intent(global::Android.Content.Intent.ActionSend);
                // Recipient and subject are fixed; the body is the full current log text.
                email.PutExtra(global::Android.Content.Intent.ExtraEmail, new string[] { "developer@mail.example" });
                email.PutExtra(global::Android.Content.Intent.ExtraSubject, "Timestamps");
                email.PutExtra(global::Android.Content.Intent.ExtraText, Common.LogWriter.GetLog());
                email.SetType("text/plain");
                string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
                // CreateChooser lets the user pick any app that handles ActionSend with the
                // text/plain type.
                StartActivity(global::Android.Content.Intent.CreateChooser(email, "Send mail..."));

            }
            catch (System.Exception e)
            {
                // The dialog is shown only while the activity is not finishing, so no dialog is
                // attached to a window that is going away.
                if (!IsFinishing)
                {
                    AlertDialog dlg = new AlertDialog.Builder(this).Create();
                    dlg.SetButton("OK", (_e, _a) =>
                    {
                    });
                    dlg.SetTitle("No Email Account Configured.");
                    dlg.Show();
                }
            }
        }
        #endregion
    }
}
