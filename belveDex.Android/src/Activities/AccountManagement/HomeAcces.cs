/*
 * Shows one user's home-access code on a fragment screen, built entirely in OnCreateView: a header
 * with the avatar and name, a QR image of a deep link for the code with the code text below it, an
 * email box, and Print and Send buttons. The user-bearing constructor sets _havm and _viewModel,
 * and every later step reads them; when they are missing, OnCreateView removes the fragment
 * instead of building anything. The one code string from GetAccessCodeForChild feeds the on-screen
 * label, GenerateBarCode and GeneratePrintHtml, so the screen, the QR and the printout agree.
 * RegisterEvents and UnregisterEvents attach and detach the back handler on _btnBack, so they need
 * OnCreateView to have assigned it.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Input;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Print;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Webkit;
using Android.Widget;
using Common;
using Common.Enums;
using belveDex.Android.Activities.AccountManagement.Controls;
using belveDex.Android.Extensions;
using belveDex.Android.Helpers;
using belveDex.Android.UIHelpers;
using Model;
using ViewModel;
using ZXing.Common;
using ZXing;

namespace belveDex.Android.Activities.AccountManagement
{
    [Activity(Label = "HomeAcces")]
    public class HomeAcces : BaseView
    {
        private bool _showLanguages = false;
        private ImageView _btnBack;
        private ImageView _avatar;
        /// <summary>
        /// Supplies the access code, its deep link and the email send; only the user-bearing
        /// constructor creates it.
        /// </summary>
        private HomeAccessViewModel _havm;
        /// <summary>
        /// Null when the parameterless constructor ran, which is the case OnCreateView checks
        /// before building anything.
        /// </summary>
        public IUserViewModel _viewModel;
        /// <summary>
        /// Every pixel size in this class is a base number multiplied by _В.
        /// </summary>
        float _В => lu;

        /// <summary>
        /// Child users get a ChildViewModel and every other user type an AdultViewModel, so later
        /// code reaches the user only through the IUserViewModel interface.
        /// </summary>
        public HomeAcces(IBelvedexUser user)
        {
            _havm = new HomeAccessViewModel();
            if (user.UserEnumType == UserType.Child)
                _viewModel = new ChildViewModel(10, 10, user,true);
            else 
                _viewModel = new AdultViewModel(10, 10, user);
        }

        // A screen recreated by the system has no user, so it is closed.
        public HomeAcces()
        {
        }
        public override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The base view is created first and returned in both paths; the built header is
            // attached to the inherited Layout near the end.
            View v = base.OnCreateView(inflater, container, savedInstanceState);
            // With no view model there is no user to show, so the fragment removes itself and
            // returns the bare base view without wiring any controls.
            if (_viewModel == null)
            {
                Activity.FragmentManager.BeginTransaction().Remove(this).Commit();
                return v;
            }
            // Color is a struct, so setting A on the local copy changes only its alpha: 50 of 255
            // gives white at about 20% opacity, and 20 gives about 8%.
            Color colorShadow = Color.White;
            colorShadow.A = 50;
            Color colorShadow2 = Color.White;
            colorShadow2.A = 20;
            // Of these rounded fills, only shadow is used below, as the email row background.
            var shadow = new GradientDrawable();
            shadow.SetColor(colorShadow);
            shadow.SetCornerRadius(20 * _В);
            var shadow1 = new GradientDrawable();
            shadow1.SetColor(colorShadow);
            shadow1.SetCornerRadius(20 * _В);
            var shadow2 = new GradientDrawable();
            shadow2.SetColor(colorShadow2);
            shadow2.SetCornerRadius(20 * _В);

            Color colorShadowLinear = Color.White;
            colorShadowLinear.A = (byte)10;
            Color colorShadowLinear2 = Color.White;
            colorShadowLinear2.A = (byte)180;
            int colorBL = colorShadowLinear2.ToArgb();
            int colorHL = colorShadowLinear.ToArgb();
            var shadowLinear = new GradientDrawable(GradientDrawable.Orientation.LeftRight, new[] { colorBL, colorHL });
            shadowLinear.SetCornerRadius(20 * _В);
            var shadowLinear1 = new GradientDrawable(GradientDrawable.Orientation.LeftRight, new[] { colorBL, colorHL });
            shadowLinear1.SetCornerRadius(20 * _В);

            // Both ends of this gradient are full white, so the email box background is a solid
            // white rounded rectangle.
            Color colorShadowLinearTbxBk = Color.White;
            Color colorShadowLinearTbxBk2 = Color.White;
            int colorTbBL = colorShadowLinearTbxBk.ToArgb();
            int colorTbHL = colorShadowLinearTbxBk2.ToArgb();
            var shadowLinearTbxBk = new GradientDrawable(GradientDrawable.Orientation.LeftRight, new[] { colorTbBL, colorTbHL });
            shadowLinearTbxBk.SetCornerRadius(20 * _В);
            var shadowLinearTbxBk2 = new GradientDrawable(GradientDrawable.Orientation.LeftRight, new[] { colorTbBL, colorTbHL });
            shadowLinearTbxBk2.SetCornerRadius(20 * _В);

            {
                // DisplayMetrics sizes are ints, so this is integer division; on a 1080×1920
                // screen the shorter side gives 1080 / 40 = 27 px.
                var margin = (int)(Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels) / 40);
                RelativeLayout vwHeader = (RelativeLayout)inflater.Inflate(Resource.Layout.DarkULHeader, null, false);
                // Tapping anywhere on the header dismisses the soft keyboard that the email box
                // may have opened.
                vwHeader.Click += (s, e) => { HideKeyboard(); };
                LinearLayout llContent = vwHeader.FindViewById<LinearLayout>(Resource.Id.llContent);
                TextView lbl1 = vwHeader.FindViewById<TextView>(Resource.Id.lbl1);
                // Kept in a field because RegisterEvents and UnregisterEvents attach the back
                // handler to it later.
                _btnBack = (ImageView)vwHeader.FindViewById(Resource.Id.btnX);
                RelativeLayout.LayoutParams lpHBack = (RelativeLayout.LayoutParams)_btnBack.LayoutParameters;
                lpHBack.TopMargin = margin;
                lpHBack.LeftMargin = margin;
                _btnBack.LayoutParameters = lpHBack;

                lbl1.Text = BaseViewModel.LocalizedString("userVM_AccessSchoolAccount");
                lbl1.SetTextColor(Color.White);
                lbl1.Gravity = GravityFlags.Center;
                lbl1.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
                // The size is set in raw pixels from the shorter screen side, e.g. 1080 / 20 = 54
                // px; the label is hidden just below anyway.
                lbl1.SetTextSize(ComplexUnitType.Px, (float)(Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 20));
                LinearLayout.LayoutParams lpTxt1 = (LinearLayout.LayoutParams)lbl1.LayoutParameters;
                lpTxt1.TopMargin = margin;
                lbl1.LayoutParameters = lpTxt1;
                lbl1.Visibility = ViewStates.Gone;
                //-- USER NAME --
                _avatar = new ImageView(Context);
                _avatar.SetScaleType(ImageView.ScaleType.FitCenter);
                var border = new GradientDrawable();
                border.SetShape(ShapeType.Oval);
                border.SetColor(Color.ParseColor("#00000000"));
                var emptyBorder = new GradientDrawable();
                emptyBorder.SetShape(ShapeType.Oval);
                emptyBorder.SetStroke((int)(2 * _В), Color.Transparent);
                emptyBorder.SetColor(Color.ParseColor("#00000000"));
                // Only an admin user with a positive ID, while a current school is set, gets the
                // plain oval; every other user gets the oval with a 2 × _В transparent stroke,
                // which adds that much inset space.
                _avatar.Background = _viewModel.User.ID > 0 && _viewModel.User.IsAdmin && BaseViewModel.CurrentSchool != null ? border : emptyBorder;
                _avatar.Id = View.GenerateViewId();
                _avatar.SetPadding(2, 2, 2, 2);
                // SetAvatar writes into _avatar, so it must run after the ImageView is created
                // here.
                SetAvatar();
                // On 1080×1920, lbl2Width is 1920 / 5 = 384 px, the fixed width of the email
                // caption, and imgWidth is 1080 / 9 = 120 px for the square avatar.
                var lbl2Width = (int)(Math.Max(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 5);
                var imgWidth = (int)(Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 9);
                var padding = (int)(15 * _В);
                var textSize = 17;
                LinearLayout llUser = new LinearLayout(Context);
                llUser.AddView(_avatar, new LinearLayout.LayoutParams(LP.WW)
                {
                    Gravity = GravityFlags.Left,
                    Height = imgWidth,
                    Width = imgWidth
                });
                TextView lbl = new TextView(Context);
                lbl.Id = View.GenerateViewId();
                lbl.Text = _viewModel.User.DisplayName;
                lbl.SetTextColor(Color.White);
                lbl.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
                // The name uses twice the base size, 34 sp.
                lbl.SetTextSize(ComplexUnitType.Sp, textSize * 2);
                llUser.AddView(lbl, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Left | GravityFlags.CenterVertical, LeftMargin = padding });
                llContent.AddView(llUser, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Left, BottomMargin = padding, LeftMargin = padding, TopMargin = (int)(5 * _В) });
                LinearLayout llAdmin = vwHeader.FindViewById<LinearLayout>(Resource.Id.llQuickLinksParent);
                llAdmin.Visibility = ViewStates.Gone;
                // This one code string is reused for the label, the QR content and the printed
                // page, so all three always match.
                string sCode = _havm.GetAccessCodeForChild(_viewModel.User);
                ImageView ivBarCode = new ImageView(Context);
                GradientDrawable border6 = new GradientDrawable();
                border6.SetColor(Color.White);
                border6.SetCornerRadius(15 * _В);
                ivBarCode.Background = border6;
                ivBarCode.SetPadding((int)(5 * _В), (int)(5 * _В), (int)(5 * _В), (int)(5 * _В));
                ivBarCode.SetScaleType(ImageView.ScaleType.FitCenter);
                // The QR encodes the deep link built from the code, not the bare code; the bitmap
                // is also captured by the print handler below.
                Bitmap bitmap = GenerateBarCode(_havm.GetAccessCodeDeepLinkForCode(sCode));
                ivBarCode.SetImageBitmap(bitmap);

                LinearLayout llCodeWrapper = new LinearLayout(Context)
                {
                    Orientation = Orientation.Vertical,

                };
                llCodeWrapper.SetGravity(GravityFlags.Center);
                // The QR side is the shorter screen side minus the avatar width, fixed _В-scaled
                // gaps, the raw text size and seven paddings; with _В at 1 on a 1080-px side: 1080
                // − 120 − 80 − 17 − 105 − 48 = 710 px square.
                int wp = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) - imgWidth - (int)(80 * _В) - textSize - padding * 7 - (int)(48 * _В);
                llCodeWrapper.AddView(ivBarCode, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Center, Width = wp, Height = wp });
                TextView lblCode = new TextView(Context);
                lblCode.Id = View.GenerateViewId();
                lblCode.Text = sCode;
                lblCode.SetTextColor(Color.White);
                lblCode.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
                lblCode.SetTextSize(ComplexUnitType.Sp, textSize);
                llCodeWrapper.AddView(lblCode, new LinearLayout.LayoutParams(LP.WW) { TopMargin = padding, Gravity = GravityFlags.Center });
                llContent.AddView(llCodeWrapper, new LinearLayout.LayoutParams(LP.WM) { Gravity = GravityFlags.Center });
                LinearLayout llQuickLinks = vwHeader.FindViewById<LinearLayout>(Resource.Id.llLinks);
                LinearLayout pnEmail = new LinearLayout(Context);
                pnEmail.Background = shadow;
                pnEmail.SetGravity(GravityFlags.CenterVertical);
                TextView lblEmail = new TextView(Context);
                
                lblEmail.SetTextColor(Color.White);
                lblEmail.Text = BaseViewModel.LocalizedString("userVM_Email");
                lblEmail.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
                lblEmail.SetTextSize(ComplexUnitType.Sp, textSize);
                pnEmail.AddView(lblEmail, new LinearLayout.LayoutParams(LP.WW) { Gravity=GravityFlags.Left | GravityFlags.CenterVertical, LeftMargin = (int)(20 * _В), Width = lbl2Width  });

                EditText tbxE = new EditText(Context);
                tbxE.SetBackgroundColor(Color.Transparent);
                tbxE.Background = shadowLinearTbxBk;
                tbxE.SetTextSize(ComplexUnitType.Sp, textSize);
                tbxE.SetTextColor(Resource.Color.drawer_text_color.ToColor(Context));
                tbxE.SetHintTextColor(Resource.Color.drawer_text_color.ToColor(Context).SetAlpha(25));
                tbxE.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
                tbxE.SetPadding((int)(10 * _В), 0, (int)(10 * _В), 0);
                tbxE.SetMaxLines(1);
                // The input type is set as person-name text with suggestions off, and the
                // single-line calls keep Enter from adding new lines.
                tbxE.InputType = InputTypes.TextVariationPersonName |
                          InputTypes.TextFlagNoSuggestions;
                tbxE.SetSingleLine();
                tbxE.SetLines(1);
                tbxE.Hint = BaseViewModel.LocalizedString("userVM_Email");

                pnEmail.AddView(tbxE, new LinearLayout.LayoutParams(LP.MM) { Gravity = GravityFlags.Right });
                // The email row has a fixed height of 40 × _В, and the box fills whatever width
                // the caption leaves.
                llQuickLinks.AddView(pnEmail, new LinearLayout.LayoutParams(LP.MW) { Gravity = GravityFlags.Center, BottomMargin = padding, Height = (int)(40 * _В) });
                var pnPrint = new LinearLayout(Context);
                pnPrint.SetPadding((int)(10 * _В), (int)(5 * _В), (int)(5 * _В), (int)(5 * _В));
                GradientDrawable border1 = new GradientDrawable();
                border1.SetColor(Resource.Color.fafa_blue.ToColor(Context));
                border1.SetCornerRadius(20 * _В);
                pnPrint.Background = border1;
                ImageView ivPrint = new ImageView(Context);
                
                ivPrint.SetScaleType(ImageView.ScaleType.FitStart);
                ivPrint.SetAdjustViewBounds(true);

                ivPrint.SetImageResource(Resource.Drawable.ic_print);
                pnPrint.AddView(ivPrint, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.CenterVertical, Height = (int)(30 * _В) });

                var lblPrint = new TextView(Context);
                lblPrint.Text = BaseViewModel.LocalizedString("userVM_Print");
                lblPrint.SetAllCaps(false);
                lblPrint.SetTextColor(Color.White);
                lblPrint.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
                lblPrint.SetTextSize(ComplexUnitType.Sp, textSize / (float)1.2);
                lblPrint.SetPadding((int)(5 * _В), 0, (int)(15 * _В), 0);
                lblPrint.Gravity = GravityFlags.Center;
                pnPrint.AddView(lblPrint, new LinearLayout.LayoutParams(LP.MW) { Gravity = GravityFlags.Center });
                //---Send
                LinearLayout llBtnSend = new LinearLayout(Context);
                llBtnSend.SetPadding((int)(10 * _В), (int)(5 * _В), (int)(5 * _В), (int)(5 * _В));
                GradientDrawable border2 = new GradientDrawable();
                border2.SetColor(Resource.Color.fafa_blue.ToColor(Context));
                border2.SetCornerRadius(20 * _В);
                llBtnSend.Background = border2;
                ImageView ivSend = new ImageView(Context);

                ivSend.SetScaleType(ImageView.ScaleType.FitStart);
                ivSend.SetAdjustViewBounds(true);

                ivSend.SetImageResource(Resource.Drawable.ic_send);
                llBtnSend.AddView(ivSend, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.CenterVertical, Height = (int)(30 * _В) });

                var btnSend = new TextView(Context);
                btnSend.Text = BaseViewModel.LocalizedString("userVM_SendEmail");
                btnSend.SetAllCaps(false);
                btnSend.SetTextColor(Color.White);
                btnSend.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
                btnSend.SetTextSize(ComplexUnitType.Sp, textSize / (float)1.2);
                btnSend.SetPadding((int)(5 * _В), 0, (int)(15 * _В), 0);
                btnSend.Gravity = GravityFlags.Center;
                llBtnSend.AddView(btnSend, new LinearLayout.LayoutParams(LP.MW) { Gravity = GravityFlags.Center });
                // Send starts disabled and dimmed, so it cannot be pressed until the text-change
                // handler accepts an address.
                llBtnSend.Enabled = false;
                btnSend.SetTextColor(Color.White.SetAlpha(50));
                ivSend.SetColorFilter(Color.White.SetAlpha(50));
                // Each edit re-checks the trimmed text; a valid address enables the Send row and
                // raises its text and icon alpha from 50 to 100, and an invalid one reverts both.
                tbxE.TextChanged += (s, e) => {
                    if (!UtilityFunctions.IsValidEmail(tbxE.Text.Trim()))
                    {
                        llBtnSend.Enabled = false;
                        btnSend.SetTextColor(Color.White.SetAlpha(50));
                        ivSend.SetColorFilter(Color.White.SetAlpha(50));
                    }
                    else
                    {
                        llBtnSend.Enabled = true;
                        btnSend.SetTextColor(Color.White.SetAlpha(100));
                        ivSend.SetColorFilter(Color.White.SetAlpha(100));
                    }
                        
                };
                LinearLayout llBtns = new LinearLayout(Context);
                llBtns.AddView(pnPrint, new LinearLayout.LayoutParams(LP.WW));
                // The weighted Space takes all spare width, pushing Print to the left edge and
                // Send to the right.
                llBtns.AddView(new Space(Context), new LinearLayout.LayoutParams(LP.WW) { Weight = 1 });
                llBtns.AddView(llBtnSend, new LinearLayout.LayoutParams(LP.WW));
                llQuickLinks.AddView(llBtns, new LinearLayout.LayoutParams(LP.MW) { BottomMargin = (int)(20 * _В) });
                // Each tap builds a new off-screen WebView from the page HTML; the callback given
                // to PrintWebViewClient asks the system PrintManager to print that WebView's
                // document adapter under the job name "QR-Code".
                pnPrint.Click += (s, e) =>
                {
                    WebView webView = new WebView(Context);
                    
                    var html = GeneratePrintHtml(bitmap, sCode);
                    webView.SetWebViewClient(new ClassListView.PrintWebViewClient(view =>
                    {
                        var printManager = (PrintManager)view.Context.GetSystemService(Context.PrintService);
                        string jobName = "QR-Code";
                        var printAdapter = view.CreatePrintDocumentAdapter();
                        var printJob = printManager.Print(jobName, printAdapter, null);
                    }));
                    // No base URL is needed because both images are embedded as data URIs.
                    webView.LoadDataWithBaseURL(null, html, "text/HTML", "UTF-8", null);
                };
                llBtnSend.Click += (s, e) =>
                {
                    // The typed text is stored on the user as-is, without the trimming used for
                    // validation, before that user is passed to the send call.
                    _viewModel.User.Email = tbxE.Text;
                    // The as-cast passes null if User is not a BelveDexUser.
                    var result = _havm.SendAccessCodeForChild(_viewModel.User as BelveDexUser);
                    // Only a true result shows feedback: a ConfirmDlg with the OK button hidden,
                    // so its cancel button, labelled OK, is the only choice. A false result shows
                    // nothing.
                    if(result)
                    {
                        Intent intent = new Intent(Activity, typeof(ConfirmDlg));
                        intent.PutExtra(ConfirmDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("homeAccessVM_SendByEmailSingleChildMessage"));
                        intent.PutExtra(ConfirmDlg.PARAM_CANCEL, BaseViewModel.LocalizedString("baseVM_OKAlert"));
                        intent.PutExtra(ConfirmDlg.PARAM_OK_HIDDEN, true);
                        StartActivity(intent);
                    }
                };
                // Everything built above lives inside vwHeader, so this single AddView puts the
                // whole screen on display.
                Layout.AddView(vwHeader);
            }
            return v;
        }

        /// <summary>
        /// PNG is lossless, so the quality argument 0 has no effect on the image; the bytes are
        /// Base64-encoded for use in an HTML data URI.
        /// </summary>
        private string GetBase64Image(Bitmap bitmap)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                bitmap.Compress(Bitmap.CompressFormat.Png, 0, ms);
                byte[] byteImage_photo = ms.ToArray();
                var encodedImage = Convert.ToBase64String(byteImage_photo);
                return encodedImage;
            }
        }
        /// <summary>
        /// Builds a four-row table in which the QR cell spans all four rows, next to the code, the
        /// user's display name, the localized store text and a second image. Values are inserted
        /// straight into the markup.
        /// </summary>
        private string GeneratePrintHtml(Bitmap bitmapQR, string code)
        {
            var builder = new StringBuilder();
            var qrBase64 = GetBase64Image(bitmapQR);
            // A second drawable is decoded from resources and embedded the same way as the QR.
            var droidSpaceLogoBase64 = GetBase64Image(BitmapFactory.DecodeResource(Resources, Resource.Drawable.k));
            var availableOnStoreText = BaseViewModel.LocalizedString("userVM_AvailableOnStore");
            builder.Append("<table>");
            builder.Append("<tr>");
            builder.Append($"<td rowspan='4'><img style='width=100px;height:100px' src='data:image/png;base64,{qrBase64}'/></td>");
            builder.Append($"<td><span style='color:black;font-size:14px'><b>Code: </b>{code}</span></td>");
            builder.Append("</tr>");
            builder.Append("<tr>");
            builder.Append($"<td><span style='color:black;font-size:14px'><b>Name: </b>{_viewModel.User.DisplayName}</span></td>");
            builder.Append("</tr>");
            builder.Append("<tr>");
            builder.Append($"<td><span style='color:gray;font-size:14px'>{availableOnStoreText}</span></td>");
            builder.Append("</tr>");
            builder.Append("<tr>");
            builder.Append($"<td><img style='width=40px;height:40px' src='data:image/png;base64,{droidSpaceLogoBase64}'/></td>");
            builder.Append("</tr>");
            builder.Append("</table>");
            return builder.ToString();
        }
        /// <summary>
        /// Requests a 264×264 QR matrix but reads the actual width and height back from the matrix,
        /// so the pixel array always matches whatever size the writer returns.
        /// </summary>
        private Bitmap GenerateBarCode(string sText)
        {
            BitMatrix bitMatrix = null;
            
            
                bitMatrix = new MultiFormatWriter().encode(sText, BarcodeFormat.QR_CODE, 264, 264);
            int width = bitMatrix.Width;
            int height = bitMatrix.Height;
            int[] pixels = new int[width * height];
            // Pixels are stored row by row at index y × width + x; for example, x = 3, y = 2 at
            // width 264 is index 531.
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    if (bitMatrix[x, y])
                    {
                        // The hex string is parsed into a long and then cast to int; values above
                        // int.MaxValue wrap to negative numbers, which is how packed ARGB ints are
                        // stored.
                        pixels[y * width + x] = (int)Convert.ToInt64("ff000000", 16);
                    }
                    else
                    {
                        pixels[y * width + x] = (int)Convert.ToInt64("ffffffff", 16);
                    }
                }
            }
            Bitmap bitmap;
            bitmap = Bitmap.CreateBitmap(width, height, Bitmap.Config.Argb8888);
            // The stride equals the width, because the array holds rows back to back with no
            // padding.
            bitmap.SetPixels(pixels, 0, width, 0, 0, width, height);
            return bitmap;
        }
        /// <summary>
        /// The window token comes from the focused view, so when nothing has focus there is no
        /// keyboard target and the call is skipped.
        /// </summary>
        private void HideKeyboard()
        {
            if (Activity.CurrentFocus != null)
            {
                InputMethodManager inputMethodManager = (InputMethodManager)Activity.GetSystemService(Context.InputMethodService);
                inputMethodManager.HideSoftInputFromWindow(Activity.CurrentFocus.WindowToken, 0);
            }
        }
        /// <summary>
        /// Hiding the keyboard first keeps it from staying open over the previous screen after back
        /// navigation.
        /// </summary>
        public void BtnBack_Click(object sender, EventArgs e)
        {
            HideKeyboard();
            Activity.OnBackPressed();
        }
        /// <summary>
        /// Adds the back handler to _btnBack; UnregisterEvents removes the same handler, so calls
        /// to the two should come in pairs.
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
        /// A user with a positive AvatarID who is not using a photo gets a bundled drawable, but
        /// only when that avatar is not downloaded; a downloaded avatar leaves the image unset. Any
        /// other non-null user gets a default icon chosen by user type.
        /// </summary>
        private void SetAvatar()
        {
            if (_viewModel.User != null && _viewModel.User.AvatarID > 0 && !_viewModel.User.IsUsingPhoto)
            {
                var avatar = UserViewModel.GetAvatarByID(_viewModel.User.AvatarID);
                if (!avatar.IsDownloaded)
                {
                    // The resource name is "avatars_" plus the lower-cased file name without its
                    // extension; for example, "circle_7.png" becomes "avatars_circle_7".
                    var filename = System.IO.Path.GetFileNameWithoutExtension(avatar.TitleCircle);
                    var drawableFilename = "avatars_" + filename;
                    //Set Avatar
                    try
                    {
                        // GetIdentifier returns 0 when no drawable has that name; any exception
                        // while loading is only logged at debug level, and the avatar stays blank.
                        int draw = Context.Resources.GetIdentifier(drawableFilename.ToLower(), "drawable", Context.PackageName);
                        // The bitmap is decoded at a sixth of the shorter side, e.g. 1080 / 6 =
                        // 180 px, and FitCenter then scales it into the imgWidth square.
                        var size = (int)(Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 6);
                        Bitmap userAvatar = ImageHelper.BitmapFromResource(Context.Resources, draw, size, size);
                        _avatar.SetImageBitmap(userAvatar);
                    }
                    catch (Exception e)
                    {
                        BaseViewModel.LogMessage("Load User Avatar ex: " + e.Message, LogVerbosity.Debug);
                    }
                }
            }
            else if (_viewModel.User != null)
            {
                if (_viewModel.User.UserEnumType == UserType.Child)
                    _avatar.SetImageResource(Resource.Drawable.ICONU_BOY);
                else
                    _avatar.SetImageResource(Resource.Drawable.ICONU_DAD);
            }
        }

        /// <summary>
        /// Only the first character changes: "school" becomes "School". Null input also returns an
        /// empty string rather than null.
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
    }
}
