/*
 * Two pieces of the subscription UI live here. SubPurchaseDlg is a dialog-styled activity. It
 * reads a plan ID from its launching intent and shows a localized title and message on a rounded
 * blue panel. On OK it returns Result.Ok, closes, and opens AssignmentView with that plan ID.
 * SubscriptionOptionView is one plan card inside a SubChooserView: it fills its labels from a
 * SubscriptionOptionVM, sizes them from the screen, styles itself by purchasing or subscribed
 * state, and hands taps back to the chooser.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Common;
using Colors = Common.Colors;
using belveDex.Android.Extensions;
using belveDex.Android.UIHelpers;
using ViewModel;
using Color = Android.Graphics.Color;

namespace belveDex.Android.Activities.Subscriptions.Controls
{
    /// <summary>
    /// Theme.Dialog makes the activity float over the previous screen, and ExcludeFromRecents keeps
    /// it out of the recent-tasks list.
    /// </summary>
    [Activity(Label = "SubPurchaseDlg", Theme = "@android:style/Theme.Dialog", ExcludeFromRecents = true)]
    public class SubPurchaseDlg : BaseActivity
    {

        /// <summary>
        /// Intent extra key for the plan ID. Whoever starts this activity must put the plan under
        /// this key, or PlanID keeps its default.
        /// </summary>
        public static string PARAM_PLANID = "planid";

        protected Dp dp;

        private RelativeLayout viewContainer;
        private TextView lblTitle;
        private TextView lblMessage;
        private Button btnOk;
        private ImageView imgTitle;
        private LinearLayout llButtons;

        /// <summary>
        /// int.MinValue marks that no plan ID was supplied. It is what gets forwarded to
        /// AssignmentView when the extra is missing or empty.
        /// </summary>
        private int PlanID { get; set; } = int.MinValue;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            //Set no titlebar, not resizeable, not cancelable, and on top of everything
            RequestWindowFeature(WindowFeatures.NoTitle);
            // The content view must be set before SetupControls runs. The lazy view getters call
            // FindViewById, which finds nothing until the layout is inflated.
            SetContentView(2131427421);
            // Touches outside the dialog do not close it, so OK and back are the only ways out.
            SetFinishOnTouchOutside(false);
            // A transparent window lets the rounded corners of the panel background show instead
            // of a square dialog frame.
            Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
            dp = new Dp(ApplicationContext, 1f);

            //setup params
            var planIDObj = Intent.GetSerializableExtra(PARAM_PLANID);
            // The extra is read as a serializable object and parsed from its text form. For
            // example, a boxed integer 42 becomes "42" and then 42. Non-numeric text makes
            // Int32.Parse throw a FormatException.
            if (planIDObj != null && !string.IsNullOrEmpty(planIDObj.ToString()))
            {
                PlanID = Int32.Parse(planIDObj.ToString());
            }

            // Runs after the plan ID is parsed, so the panel is built with PlanID already set.
            SetupControls();
        }

        private void SetupControls()
        {
            //set background
            var bg = new GradientDrawable();
            // The panel color comes from the defaultBlue color resource; the corner radius comes
            // from the cornerRadius5dp dimension.
            var hexColor = Resource.Color.defaultBlue.ToColor(this);
            bg.SetColor(hexColor);
            bg.SetCornerRadius(Resources.GetDimension(Resource.Dimension.cornerRadius5dp));
            ViewContainer.Background = bg;

            SetData();
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
        }

        protected override void RegisterEvents()
        {
            // The click handler is attached here rather than in OnCreate. UnregisterEvents removes
            // the same delegate, so matched register and unregister calls do not stack handlers.
            BtnOk.Click += BtnOk_Click;
        }

        protected override void UnregisterEvents()
        {
            BtnOk.Click -= BtnOk_Click;
        }

        private void SetData()
        {
            LblTitle.Text = BaseViewModel.LocalizedString("subChooserVM_ManageSubscriptions");
            LblMessage.Text = BaseViewModel.LocalizedString("subChooserVM_AllocateSubscription");
        }


        /// <summary>
        /// Finish only marks the activity to close, so the lines after it still run. The result is
        /// set before Finish so that it is delivered to the caller.
        /// </summary>
        private void BtnOk_Click(object sender, EventArgs e)
        {
            SetResult(Result.Ok);
            Finish();
            var intent = new Intent(this, typeof(AssignmentView));
            // PlanID is passed as an int under AssignmentView's own key, not under PARAM_PLANID.
            intent.PutExtra(AssignmentView.PARAM_PLANID, this.PlanID);
            StartActivity(intent);
        }




        /// <summary>
        /// Each view getter looks the view up once and caches it in its backing field. Styled
        /// getters apply their color, font and text only on that first lookup.
        /// </summary>
        private RelativeLayout ViewContainer => viewContainer ?? (viewContainer = FindViewById<RelativeLayout>(Resource.Id.viewContainer));

        private TextView LblTitle
        {
            get
            {
                if (lblTitle == null)
                {
                    lblTitle = FindViewById<TextView>(Resource.Id.lblTitle);
                    lblTitle.SetTextColor(Resource.Color.white.ToColor(this));
                    // Every label and the button use the font named in
                    // ViewModel.Settings.InstructionsFont, loaded through the base activity's
                    // GetTypeface.
                    lblTitle.Typeface = GetTypeface(ViewModel.Settings.InstructionsFont);
                }
                return lblTitle;
            }
        }

        private TextView LblMessage
        {
            get
            {
                if (lblMessage == null)
                {
                    lblMessage = FindViewById<TextView>(Resource.Id.lblMessage);
                    lblMessage.SetTextColor(Resource.Color.black.ToColor(this));
                    lblMessage.Typeface = GetTypeface(ViewModel.Settings.InstructionsFont);
                }
                return lblMessage;
            }
        }

        private Button BtnOk
        {
            get
            {
                if (btnOk == null)
                {
                    btnOk = FindViewById<Button>(Resource.Id.btnOk);
                    btnOk.SetTextColor(Color.White);
                    btnOk.Typeface = GetTypeface(ViewModel.Settings.InstructionsFont);
                    // The button caption is set once, on first access, from the localized OK
                    // string.
                    btnOk.Text = LocalizedString("baseVM_OKAlert");
                }
                return btnOk;
            }
        }

        private ImageView ImgTitle => imgTitle ?? (imgTitle = FindViewById<ImageView>(Resource.Id.imgTitle));
        private LinearLayout LlButtons => llButtons ?? (llButtons = FindViewById<LinearLayout>(Resource.Id.llButtons));

    }



    public class SubscriptionOptionView : RelativeLayout
    {
        private SubscriptionOptionVM _viewModel;
        private SubChooserView _con;
        protected Dp dp;
        private Bitmap _bmp;

        /// <summary>
        /// The card layout is inflated into this view (attachToRoot true), so FindViewById on this
        /// view can locate its children. That is why SetupControls runs last.
        /// </summary>
        public SubscriptionOptionView(SubChooserView con, SubscriptionOptionVM viewModel) : base(con)
        {
            LayoutInflater inflater = (LayoutInflater)LayoutInflater.From(con);
            inflater.Inflate(Resource.Layout.overlaySubChooserOption, this, true);
            dp = new Dp(base.Context, 1f);


            // The chooser is kept so taps and state checks can reach its selection, its bitmaps
            // and its purchase and assignment methods.
            _con = con;
            _viewModel = viewModel;
            SetupControls();
        }

        private RelativeLayout loadingOverlay;
        public RelativeLayout LoadingOverlay => loadingOverlay ?? (loadingOverlay = FindViewById<RelativeLayout>(Resource.Id.loadingOverlay));

        private RelativeLayout rlOption;
        private RelativeLayout RlOption => rlOption ?? (rlOption = FindViewById<RelativeLayout>(Resource.Id.rlOption));
        private RelativeLayout rlContent;
        private RelativeLayout RlContent => rlContent ?? (rlContent = FindViewById<RelativeLayout>(Resource.Id.rlContent));
        private ImageView imBackground;

        private ImageView ImBackground
        {
            get
            {
                if (imBackground == null)
                {
                    imBackground = FindViewById<ImageView>(Resource.Id.imBackground);
                    var bgImage = new GradientDrawable();
                    // The background shape is created once on first access. Later calls only
                    // replace the image drawable inside it.
                    bgImage.SetCornerRadius(25 * dp);
                    imBackground.Background = bgImage;
                }
                return imBackground;
            }
        }
        private TextView lblLanguage;
        private TextView LblLanguage
        {
            get
            {
                if (lblLanguage == null)
                {
                    lblLanguage = FindViewById<TextView>(Resource.Id.lblLanguage);
                    lblLanguage.SetTextColor(Color.White);
                    lblLanguage.Typeface = Typeface.CreateFromAsset(Context.Assets, ViewModel.Settings.InstructionsFont);
                    // Text size is one thirty-fifth of the shorter screen side in pixels, using
                    // integer division. On a 1080×1920 screen that is 1080 / 35 = 30 px, whatever
                    // the orientation.
                    lblLanguage.SetTextSize(ComplexUnitType.Px, (float)(Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 35));
                }
                return lblLanguage;
            }
        }
        private TextView lblMonthlyPrice;
        private TextView LblMonthlyPrice
        {
            get
            {
                if (lblMonthlyPrice == null)
                {
                    lblMonthlyPrice = FindViewById<TextView>(Resource.Id.lblMonthlyPrice);
                    lblMonthlyPrice.SetTextColor(Color.White);
                    lblMonthlyPrice.Typeface = Typeface.CreateFromAsset(Context.Assets, ViewModel.Settings.InstructionsFont);
                    // The large labels use one twenty-second of the shorter side. On 1080 px that
                    // is 49 px, with a top padding of 49 / 3 = 16 px.
                    int textSize = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 22;
                    lblMonthlyPrice.SetTextSize(ComplexUnitType.Px, (float)textSize);
                    lblMonthlyPrice.SetPadding(0, textSize / 3, 0, 0);
                }
                return lblMonthlyPrice;
            }
        }
        private TextView lblMonthly;
        private TextView LblMonthly
        {
            get
            {
                if (lblMonthly == null)
                {
                    lblMonthly = FindViewById<TextView>(Resource.Id.lblMonthly);
                    lblMonthly.SetTextColor(Color.White);
                    lblMonthly.Typeface = Typeface.CreateFromAsset(Context.Assets, ViewModel.Settings.InstructionsFont);
                    lblMonthly.SetTextSize(ComplexUnitType.Px, (float)(Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 35));
                }
                return lblMonthly;
            }
        }
        private TextView lblDuration;
        private TextView LblDuration
        {
            get
            {
                if (lblDuration == null)
                {
                    lblDuration = FindViewById<TextView>(Resource.Id.lblDuration);
                    lblDuration.SetTextColor(Color.White);
                    lblDuration.Typeface = Typeface.CreateFromAsset(Context.Assets, ViewModel.Settings.InstructionsFont);
                    // Same 49 px size as the monthly price, but with a smaller top padding of 49 /
                    // 4 = 12 px.
                    int textSize = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 22;
                    lblDuration.SetTextSize(ComplexUnitType.Px, (float)textSize);
                    lblDuration.SetPadding(0, textSize / 4, 0, 0);
                }
                return lblDuration;
            }
        }
        private TextView lblPrice;
        private TextView LblPrice
        {
            get
            {
                if (lblPrice == null)
                {
                    lblPrice = FindViewById<TextView>(Resource.Id.lblPrice);
                    lblPrice.SetTextColor(Color.White);
                    lblPrice.Typeface = Typeface.CreateFromAsset(Context.Assets, ViewModel.Settings.InstructionsFont);
                    lblPrice.SetTextSize(ComplexUnitType.Px, (float)(Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 35));
                    // The padding is based on the large text size, not this label's smaller one.
                    // For 1080 px that is 49 / 4 = 12 px below the price.
                    int paddingBase = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 22;
                    lblPrice.SetPadding(0, 0, 0, paddingBase / 4);
                }
                return lblPrice;
            }
        }
        private Button btnSubscribe;
        private Button BtnSubscribe
        {
            get
            {
                if (btnSubscribe == null)
                {
                    btnSubscribe = FindViewById<Button>(Resource.Id.btnSubscribe);
                    btnSubscribe.Typeface = Typeface.CreateFromAsset(Context.Assets, ViewModel.Settings.InstructionsFont);
                    btnSubscribe.SetTextSize(ComplexUnitType.Px, (float)(Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 35));
                }
                return btnSubscribe;
            }
        }
        private ImageView imgCorner;
        private ImageView ImgCorner => imgCorner ?? (imgCorner = FindViewById<ImageView>(Resource.Id.imgCorner));

        private void SetupControls()
        {

            //TRANSALTIONS
            #region Translations

            //set language

            if (this._viewModel.Plan.LanguageID == 2)
                LblLanguage.Text = BaseViewModel.LocalizedString("german").ToUpper();

            // LanguageID 1, 2 and 3 pick the English, German and Spanish names. Any other ID
            // leaves the text from the layout.
            if (this._viewModel.Plan.LanguageID == 1)
                LblLanguage.Text = BaseViewModel.LocalizedString("english").ToUpper();

            if (this._viewModel.Plan.LanguageID == 3)
                LblLanguage.Text = BaseViewModel.LocalizedString("spanish").ToUpper();

            // For the foreign-subscription case, the store name replaces the language name.
            if (_con.IsCurrentSubForCurrentLanguageForeign)
                LblLanguage.Text = _con.AppStoreName;

            LblMonthlyPrice.Text = _viewModel.StrPrice;
            // The localized template gets the plan's user count as its format argument.
            LblMonthly.Text = string.Format($"{BaseViewModel.LocalizedString("subChooserVM_NoOfChildren")}", _viewModel.Plan.NumberOfUsers);

            if (_con.IsCurrentSubForCurrentLanguageForeign)
                LblMonthly.Text = string.Format($"{BaseViewModel.LocalizedString("subChooserVM_NoOfChildren")}", _viewModel.Plan.NumberOfUsers);

            // Holds the plan duration unless the foreign case below replaces it.
            LblDuration.Text = _viewModel.StrDuration;  ////Title ex. 1 Month


            if (_con.IsCurrentSubForCurrentLanguageForeign)
            {
                // In the foreign case the duration label shrinks to the small size (min side / 35)
                // because it now holds two lines.
                LblDuration.SetTextSize(ComplexUnitType.Px, (float)(Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 35));

                // The end date of the chooser's current transaction is shown after a localized
                // prefix. It uses the full weekday name, month name, day and four-digit year in
                // the current culture.
                LblDuration.Text = BaseViewModel.LocalizedString("subAssignmentsVM_ActiveUntil").Trim() + System.Environment.NewLine + _con._viewModel.CurrentTransactionForCurrentLanguage.EndDT.ToString("dddd, MMMM d, yyyy", BaseViewModel.CurrentCulture);
            }
            // Monthly price and the localized word for monthly go on two lines.
            LblPrice.Text = _viewModel.StrMonthlyPrice + "\r\n" + BaseViewModel.LocalizedString("subChooserVM_Monthly");

            // No prices are shown for the foreign case; both price labels are blanked after being
            // filled.
            if (_con.IsCurrentSubForCurrentLanguageForeign)
            {
                LblPrice.Text = string.Empty;
                LblMonthlyPrice.Text = string.Empty;
            }


            //SetText

            if (_viewModel.IsSubscribed || _con.IsCurrentSubForCurrentLanguageForeign)
                BtnSubscribe.Text = BaseViewModel.LocalizedString("manageAssignments");
            else
                BtnSubscribe.Text = _viewModel.StrUpgrade;


            // The button must sit in a RelativeLayout, or the cast yields null and the next line
            // throws.
            RelativeLayout.LayoutParams buttonParams = BtnSubscribe.LayoutParameters as RelativeLayout.LayoutParams;
            buttonParams.TopMargin = 0;
            BtnSubscribe.LayoutParameters = buttonParams;
            // TopMargin was just set to 0, so all four padding values are 0.
            BtnSubscribe.SetPadding(buttonParams.TopMargin, 0, buttonParams.TopMargin, buttonParams.TopMargin);

            BtnSubscribe.Click += (s, e) => { OnClickSubs(); };
            // A tap anywhere on the card does the same as tapping the button. Both handlers are
            // added each time SetupControls runs.
            this.Click += (s, e) => { OnClickSubs(); };
            #endregion


            //MEASURES
            var rlDurationHolder = LblDuration.Parent as RelativeLayout;
            // LblDuration's parent must be a RelativeLayout. Its width is a third of the shorter
            // screen side, for example 1080 / 3 = 360 px.
            ViewGroup.LayoutParams bar = rlDurationHolder.LayoutParameters;
            bar.Width = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 3;
            rlDurationHolder.LayoutParameters = bar;

            ViewGroup.LayoutParams barOption = RlOption.LayoutParameters;
            // The card and its content are a quarter of the longer side wide, for example 1920 / 4
            // = 480 px.
            barOption.Width = Math.Max(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 4;
            RlOption.LayoutParameters = barOption;

            ViewGroup.LayoutParams barContent = RlContent.LayoutParameters;
            barContent.Width = Math.Max(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 4;
            RlContent.LayoutParameters = barContent;

            ViewGroup.LayoutParams barImgCorner = ImgCorner.LayoutParameters;
            // The square corner image is the card width divided by 2.5, for example 1920 / 4f /
            // 2.5f = 192 px for both width and height.
            barImgCorner.Width = (int)(Math.Max(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 4f / 2.5f);
            barImgCorner.Height = barImgCorner.Width;
            ImgCorner.LayoutParameters = barImgCorner;



            //SET BK colours

            var bg = new GradientDrawable();
            // The loading overlay gets the subscription_rounded_card_bg color with the shared
            // rounded corner radius.
            var hexColor = Resource.Color.subscription_rounded_card_bg.ToColor(base.Context);
            bg.SetColor(hexColor);
            bg.SetCornerRadius(this.Resources.GetDimension(Resource.Dimension.cornerRadius5dp));
            LoadingOverlay.Background = bg;

            // Styling runs last so it sees the texts and sizes set above.
            UpdateAppearance();
        }



        /// <summary>
        /// Every tap marks this card's model as the chooser's selection and calls StartPurchasing,
        /// even when the tap then leads to assignment.
        /// </summary>
        private void OnClickSubs()
        {
            _con.SelectedOption = this._viewModel;
            SubscriptionChooserVM.StartPurchasing(this._viewModel);

            if (_viewModel.IsSubscribed || _con.IsCurrentSubForCurrentLanguageForeign)
            {
                // Already-subscribed or foreign plans go to assignment with the plan. Others start
                // a purchase for this plan ID, with this card passed along.
                _con.StartAssigning(_viewModel.Plan);
            }
            else
            {
                _con.PurchaseProduct(this, _viewModel.PlanID);
            }
        }

        /// <summary>
        /// Public so the chooser can restyle a card when its model's state changes. There are three
        /// states, checked in order: purchasing, then subscribed or foreign, then everything else.
        /// </summary>
        public void UpdateAppearance()
        {
            //checks if subscribed to this subscription plan to show the corect text
            if (_viewModel.IsSubscribed || _con.IsCurrentSubForCurrentLanguageForeign)
                BtnSubscribe.Text = BaseViewModel.LocalizedString("sidebarVM_account").ToUpper();
            else
                BtnSubscribe.Text = _viewModel.StrUpgrade;


            // Colors come as strings from Common.Colors. Color.ParseColor throws if one is not a
            // recognized color string.
            Color orangeColor = Color.ParseColor(Colors.subsBGOrangeDark);


            Color blueColorLight = Color.ParseColor(Colors.subsBGBlueLight);
            Color blueColorDark = Color.ParseColor(Colors.subsBGBlueDark);



            //general select
            var bgDrawable = new GradientDrawable();
            // Defaults for every state: an orange rounded button with white text on all labels.
            // The branches below then change these.
            bgDrawable.SetColor(orangeColor);
            bgDrawable.SetCornerRadius(25 * dp);
            BtnSubscribe.Background = bgDrawable;
            BtnSubscribe.SetTextColor(Color.White);
            LblPrice.SetTextColor(Color.White);
            LblMonthlyPrice.SetTextColor(Color.White);
            LblMonthly.SetTextColor(Color.White);
            LblDuration.SetTextColor(Color.White);

            if (_viewModel.IsPurchasing)
            {
                // Both gradient stops are white, so the purchasing card is solid white, with
                // labels recolored orange to stay readable.
                var roundedDrawable = new GradientDrawable(GradientDrawable.Orientation.TlBr, new int[] { Color.White.ToArgb(), Color.White.ToArgb() });
                roundedDrawable.SetCornerRadius(25 * dp);
                RlOption.Background = roundedDrawable;
                LblPrice.SetTextColor(orangeColor);
                LblMonthlyPrice.SetTextColor(orangeColor);
                LblMonthly.SetTextColor(orangeColor);
                LblDuration.SetTextColor(orangeColor);
                var bgSubs = new GradientDrawable();
                bgSubs.SetColor(orangeColor);
                bgSubs.SetCornerRadius(25 * dp);
                BtnSubscribe.Background = bgSubs;
                BtnSubscribe.SetTextColor(Color.White);
            }
            else
            {
                if (_viewModel.IsSubscribed || _con.IsCurrentSubForCurrentLanguageForeign)
                {
                    // A subscribed or foreign card makes itself the chooser's selection just by
                    // being styled, without a tap.
                    _con.SelectedOption = this._viewModel;
                    var roundedDrawable = new GradientDrawable(GradientDrawable.Orientation.TlBr, new int[] { Color.ParseColor(Colors.subsBGOrangeDark).ToArgb(), Color.ParseColor(Colors.subsBGOrangeLight).ToArgb() });
                    roundedDrawable.SetCornerRadius(25 * dp);
                    RlOption.Background = roundedDrawable;
                    // Here the "_b" bitmap variants are used. _bmp keeps its earlier value when
                    // LanguageID is not 1–3, and stays null on the first call, in which case no
                    // image is set.
                    if (this._viewModel.Plan.LanguageID == 2)
                        this._bmp = _con._bmp_de_b;
                    if (this._viewModel.Plan.LanguageID == 1)
                        this._bmp = _con._bmp_en_b;
                    if (this._viewModel.Plan.LanguageID == 3)
                        this._bmp = _con._bmp_es_b;

                    if (this._bmp != null)
                    {
                        var roundedBMPDrawable = AndroidX.Core.Graphics.Drawable.RoundedBitmapDrawableFactory.Create(Resources, this._bmp);
                        roundedBMPDrawable.Circular = true;
                        // The radius is one fifteenth of the larger bitmap side. For a 300×200
                        // bitmap that is 300 / 15 = 20.
                        roundedBMPDrawable.CornerRadius = (Math.Max(this._bmp.Width, this._bmp.Height)) / 15.0f;
                        ImBackground.SetImageDrawable(roundedBMPDrawable);
                    }


                    var bgSubs = new GradientDrawable();
                    // The subscribed or foreign state gets a light blue button instead of the
                    // default orange.
                    bgSubs.SetColor(blueColorLight);
                    bgSubs.SetCornerRadius(25 * dp);
                    BtnSubscribe.Background = bgSubs;
                }
                else
                {
                    // A blue gradient and the plain bitmap variants mark an option that is not
                    // subscribed. The orange button from the defaults is kept.
                    var roundedDrawable = new GradientDrawable(GradientDrawable.Orientation.TlBr, new int[] { Color.ParseColor(Colors.subsBGBlueLight).ToArgb(), Color.ParseColor(Colors.subsBGBlueDark).ToArgb() });
                    roundedDrawable.SetCornerRadius(25 * dp);
                    RlOption.Background = roundedDrawable;
                    if (this._viewModel.Plan.LanguageID == 2)
                        this._bmp = _con._bmp_de;
                    if (this._viewModel.Plan.LanguageID == 1)
                        this._bmp = _con._bmp_en;
                    if (this._viewModel.Plan.LanguageID == 3)
                        this._bmp = _con._bmp_es;
                    if (this._bmp != null)
                    {
                        var roundedBMPDrawable = AndroidX.Core.Graphics.Drawable.RoundedBitmapDrawableFactory.Create(Resources, this._bmp);
                        roundedBMPDrawable.Circular = true;
                        roundedBMPDrawable.CornerRadius = (Math.Max(this._bmp.Width, this._bmp.Height)) / 15.0f;
                        ImBackground.SetImageDrawable(roundedBMPDrawable);
                    }
                }
            }
        }
    }
}
