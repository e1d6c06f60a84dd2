using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using belveDex.Android.Activities.Subscriptions.Controls;
using belveDex.Android.Extensions;
using belveDex.Android.UIHelpers;
using Common;
using ViewModel;

namespace belveDex.Android.Activities.Subscriptions
{
    /// <summary>
    /// The subscription plans of the current language (or of PARAM_SELLNG) as SubscriptionOptionView
    /// cards: a plan not owned is bought through the app store (BaseViewModel.AppStore), an owned
    /// one opens the assignment of its seats. A school sees its school subscription instead.
    /// </summary>
    [Activity(Label = "SubChooserView", ScreenOrientation = ScreenOrientation.Sensor)]
    public class SubChooserView : BaseActivity
    {
        /// <summary>
        /// The ID of the language whose plans are shown.
        /// </summary>
        public static string PARAM_SELLNG = "SELLNG";

        public SubscriptionChooserVM _viewModel;
        public SubscriptionOptionVM SelectedOption { get; set; }
        /// <summary>
        /// Card pictures per language, plain and for an owned plan; none ship with the app, so the
        /// cards show none.
        /// </summary>
        public Bitmap _bmp_de, _bmp_en, _bmp_es, _bmp_de_b, _bmp_en_b, _bmp_es_b;

        public bool IsCurrentSubForCurrentLanguageForeign => _viewModel.IsCurrentSubForCurrentLanguageForeign;
        public string AppStoreName => _viewModel.AppStoreName;

        private LinearLayout _llOptions;
        private ImageView _btnBack;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var dp = new Dp(ApplicationContext, 1f);
            if (SubscriptionChooserVM.Plans == null)
                MainActivity.Self.InitSubscriptions(true);
            _viewModel = new SubscriptionChooserVM(Resources.DisplayMetrics.WidthPixels, Resources.DisplayMetrics.HeightPixels);

            var root = new LinearLayout(this) { Orientation = Orientation.Vertical };
            root.SetBackgroundColor(Resource.Color.defaultBlue.ToColor(this));
            root.SetPadding((int)(20 * dp), (int)(10 * dp), (int)(20 * dp), (int)(10 * dp));

            var header = new LinearLayout(this) { Orientation = Orientation.Horizontal };
            header.SetGravity(GravityFlags.CenterVertical);
            _btnBack = new ImageView(this);
            _btnBack.SetImageResource(Resources.GetIdentifier(BaseViewModel.GetIcon(ThemesKeys.BookView_booksBTN, "V1"), "drawable", PackageName));
            header.AddView(_btnBack, new LinearLayout.LayoutParams((int)(50 * dp), (int)(50 * dp)));
            var title = new TextView(this) { Text = BaseViewModel.CurrentSchool != null ? _viewModel.StrSchoolSubsTitle : _viewModel.StrTitle, Gravity = GravityFlags.Center };
            title.SetTextColor(Color.White);
            title.SetTextSize(global::Android.Util.ComplexUnitType.Sp, 22);
            header.AddView(title, new LinearLayout.LayoutParams(LP.WW) { Weight = 1 });
            root.AddView(header, LP.MW);

            var texts = BaseViewModel.CurrentSchool != null
                ? new[] { _viewModel.StrSchoolName, _viewModel.StrSchoolStatus }
                : new[] { IsCurrentSubForCurrentLanguageForeign ? _viewModel.ForeignSubscriptionMessage : "", _viewModel.StrCaveat1, _viewModel.StrCaveat2, _viewModel.StrLegalCompliance };
            foreach (var text in texts.Where(t => !string.IsNullOrEmpty(t)))
            {
                var tv = new TextView(this) { Text = text, Gravity = GravityFlags.Center };
                tv.SetTextColor(Color.White);
                root.AddView(tv, LP.MW);
            }

            var scroll = new HorizontalScrollView(this);
            _llOptions = new LinearLayout(this) { Orientation = Orientation.Horizontal };
            scroll.AddView(_llOptions, LP.WW);
            root.AddView(scroll, new LinearLayout.LayoutParams(LP.MW) { Weight = 1 });

            SetContentView(root);
            RefreshOptions();
        }

        protected override void RegisterEvents()
        {
            _btnBack.Click += BtnBack_Click;
            SubscriptionChooserVM.PlansUpdated += SubscriptionChooserVM_PlansUpdated;
            SubscriptionChooserVM.PurchaseEnded += SubscriptionChooserVM_PurchaseEnded;
        }

        protected override void UnregisterEvents()
        {
            _btnBack.Click -= BtnBack_Click;
            SubscriptionChooserVM.PlansUpdated -= SubscriptionChooserVM_PlansUpdated;
            SubscriptionChooserVM.PurchaseEnded -= SubscriptionChooserVM_PurchaseEnded;
        }

        private void BtnBack_Click(object sender, EventArgs e)
        {
            Finish();
        }

        private void SubscriptionChooserVM_PlansUpdated(int id)
        {
            RunOnUiThread(() => RefreshOptions());
        }

        private void SubscriptionChooserVM_PurchaseEnded()
        {
            RunOnUiThread(() => RefreshOptions());
        }

        /// <summary>
        /// A school buys no plans here. With PARAM_SELLNG the plans of that language are shown,
        /// otherwise the options built for the current language.
        /// </summary>
        private void RefreshOptions()
        {
            _llOptions.RemoveAllViews();
            if (BaseViewModel.CurrentSchool != null)
                return;
            List<SubscriptionOptionVM> options = SubscriptionChooserVM.SubscriptionOptions ?? new List<SubscriptionOptionVM>();
            var language = Intent.GetStringExtra(PARAM_SELLNG);
            if (int.TryParse(language, out int languageId) && SubscriptionChooserVM.Plans != null && SubscriptionChooserVM.Plans.ContainsKey((Language)languageId))
            {
                options = SubscriptionChooserVM.Plans[(Language)languageId].Values
                    .Select(plan => options.FirstOrDefault(o => o.Plan == plan) ?? new SubscriptionOptionVM(new BaseViewModel.VMRectangle(0, 0, 0, 0), plan)).ToList();
            }
            foreach (var option in options)
            {
                _llOptions.AddView(new SubscriptionOptionView(this, option), LP.WW);
            }
        }

        /// <summary>
        /// A new child may change which plans are offered.
        /// </summary>
        public void CreateNewChild()
        {
            RefreshOptions();
        }

        /// <summary>
        /// Opens the assignment of the plan's seats to the children.
        /// </summary>
        public void StartAssigning(ISubscriptionPlan plan)
        {
            var intent = new Intent(this, typeof(AssignmentView));
            intent.PutExtra(AssignmentView.PARAM_PLANID, plan.ID.ToString());
            StartActivity(intent);
        }

        /// <summary>
        /// Buys the plan with this store identifier; the card shows that it is being bought until
        /// the store answers (PurchaseEnded).
        /// </summary>
        public void PurchaseProduct(SubscriptionOptionView option, string productId)
        {
            option.UpdateAppearance();
            BaseViewModel.AppStore.PurchaseProduct(productId);
        }
    }
}
