/*
 * Builds a screen in code that shows either a "No Profile" placeholder or two rounded buttons for
 * one selected user, switching between them through SetUser. OnCreateView centers the placeholder
 * and the button column on top of each other in one RelativeLayout, with both buttons hidden at
 * first. SetUser must run only after OnCreateView, because it changes the layouts created there.
 * The buttons act only when the owner view given to the constructor is an
 * AccountManagementViewClass: one opens UserView for SelectedUser, the other asks the owner to
 * remove that user from the class.
 */
using belveDex.Android.Extensions;
using belveDex.Android.UIHelpers;
using System;
using Android.Widget;
using Android.Views;
using Java.Lang;
using Android.App;
using Android.Runtime;
using Android.Content;
using Android.OS;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Util;
using Common;
using ViewModel;

namespace belveDex.Android.Activities.AccountManagement
{
	[Activity(Label = "ProfileView")]
	public class ProfileView : BaseView
	{

		/// <summary>
		/// These layouts are created in OnCreateView, so SetUser fails with a null reference if it
		/// is called before that.
		/// </summary>
		LinearLayout _llEmpty, _llBtnProfile, _llBtnOut;
        /// <summary>
        /// The owner view; both click handlers check its runtime type before doing anything.
        /// </summary>
        BaseView _bv;

        /// <summary>
        /// SetUser sets this, and the click handlers read it when clicked, so they always use the
        /// latest user.
        /// </summary>
        public IBelvedexUser SelectedUser { get; set; }
        
        public ProfileView(BaseView bv) : base()
        {
            _bv = bv;
        }        

        public override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The view from the base class is what gets returned, while the layout built here is
            // attached to Layout.
            var v = base.OnCreateView(inflater, container, savedInstanceState);
            var mainLayout = new RelativeLayout(Context);

            _llEmpty = new LinearLayout(Context);
            _llEmpty.SetGravity(GravityFlags.Center);
            _llEmpty.Orientation = Orientation.Vertical;
            var lpEmpty = new RelativeLayout.LayoutParams(LP.WW);
            lpEmpty.AddRule(LayoutRules.CenterInParent);
            mainLayout.AddView(_llEmpty, lpEmpty);

            var tvEmpty = new TextView(Context);
            tvEmpty.SetTextColor(Color.White);
            tvEmpty.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
            // The text size in pixels is the shorter screen side divided by 30, using integer
            // division before the float cast. For example, a 1080x1920 screen gives 1080/30 = 36
            // px.
            tvEmpty.SetTextSize(ComplexUnitType.Px, (float)(System.Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 30));

            var tvEmptyExp = new TextView(Context);
            tvEmptyExp.SetTextColor(Color.White);
            tvEmptyExp.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
            // The smaller caption uses the shorter side divided by 50. A 1080-pixel side gives 21
            // px, because the 21.6 is cut off before the cast.
            tvEmptyExp.SetTextSize(ComplexUnitType.Px, (float)(System.Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 50));

            var iv = new ImageView(Context);
            iv.SetScaleType(ImageView.ScaleType.CenterInside);
            iv.SetImageResource(Resource.Drawable.Empty);
            tvEmpty.Text = "No Profile";
            tvEmptyExp.Text = "Please Select User";
            _llEmpty.AddView(iv, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Center });
            _llEmpty.AddView(tvEmpty, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Center });
            _llEmpty.AddView(tvEmptyExp, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Center });

            // Profile Info Buttons
            var _llBtns = new LinearLayout(Context);
            _llBtns.SetGravity(GravityFlags.Center);
            _llBtns.Orientation = Orientation.Vertical;


            _llBtnProfile = new LinearLayout(Context);
            _llBtnProfile.SetPadding((int)(10 * lu), (int)(5 * lu), (int)(5 * lu), (int)(5 * lu));
            var profileDrawable = new GradientDrawable();
            profileDrawable.SetColor(Resource.Color.colorPrimaryDarkBis.ToColor(Context));
            profileDrawable.SetCornerRadius(20 * lu);
            _llBtnProfile.Background = profileDrawable;

            var ivProfileIcon = new ImageView(Context);
            ivProfileIcon.SetScaleType(ImageView.ScaleType.FitStart);
            ivProfileIcon.SetAdjustViewBounds(true);
            ivProfileIcon.SetImageResource(Resource.Drawable.Profile);
            // The icon has a fixed height, and with AdjustViewBounds its width follows the image's
            // aspect ratio.
            _llBtnProfile.AddView(ivProfileIcon, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.CenterVertical, Height = (int)(30 * lu) });

            var tvBtnProfile = new TextView(Context);
            tvBtnProfile.Text = "Full Profile";
            tvBtnProfile.SetAllCaps(false);
            tvBtnProfile.SetTextColor(Color.White);
            tvBtnProfile.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
            tvBtnProfile.SetPadding((int)(5 * lu),0, (int)(15 * lu),0);
            tvBtnProfile.Gravity = GravityFlags.Center;
            // The label fills the rest of the row after the icon.
            _llBtnProfile.AddView(tvBtnProfile, new LinearLayout.LayoutParams(LP.MW) { Gravity = GravityFlags.Center });
                        

            _llBtnOut = new LinearLayout(Context);
            _llBtnOut.SetPadding((int)(10 * lu), (int)(5 * lu), (int)(5 * lu), (int)(5 * lu));
            var leaveDrawable = new GradientDrawable();
            leaveDrawable.SetColor(Resource.Color.colorDarkRed.ToColor(Context));
            leaveDrawable.SetCornerRadius(20 * lu);
            _llBtnOut.Background = leaveDrawable;

            var ivLeaveIcon = new ImageView(Context);
            ivLeaveIcon.SetScaleType(ImageView.ScaleType.FitStart);
            ivLeaveIcon.SetAdjustViewBounds(true);
            ivLeaveIcon.SetImageResource(Resource.Drawable.LeaveClass);
            _llBtnOut.AddView(ivLeaveIcon, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.CenterVertical, Height = (int)(30 * lu) });

            var tvLeave = new TextView(Context);            
            tvLeave.Text = "Out of Class";
            tvLeave.SetAllCaps(false);
            tvLeave.SetTextColor(Color.White);
            tvLeave.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
            tvLeave.SetPadding((int)(5 * lu), 0, (int)(15 * lu), 0);
            tvLeave.Gravity = GravityFlags.Center;
            _llBtnOut.AddView(tvLeave, new LinearLayout.LayoutParams(LP.MW) { Gravity = GravityFlags.Center });

            _llBtnProfile.Click += (s, e) =>
            {
                // Clicks are ignored for any other owner type.
                if (_bv is AccountManagementViewClass)
                {
                    // The user's type and the user are passed to UserView before it is started.
                    UserView.SetUserView(SelectedUser.UserEnumType, SelectedUser);
                    this.StartFragmentActivity<UserView>(false);
                }

            };

            _llBtnOut.Click += (s, e) =>
            {
                // The owner does the removal itself; this view keeps SelectedUser and its button
                // visibility as they are.
                if(_bv is AccountManagementViewClass)
                {
                    (_bv as AccountManagementViewClass).RemoveUserFromClass(SelectedUser);
                }
            };
            _llBtns.AddView(_llBtnProfile, new LinearLayout.LayoutParams(LP.MW) { BottomMargin = (int)(20 * lu) });
            _llBtns.AddView(_llBtnOut);

            // Both buttons stay hidden until SetUser gets a non-null user, so SelectedUser is set
            // whenever they can be clicked.
            _llBtnOut.Visibility = ViewStates.Gone;
            _llBtnProfile.Visibility = ViewStates.Gone;


            // The button column is 200*lu wide and centered in the same spot as the placeholder,
            // so which one shows depends only on visibility.
            var lpBtns = new RelativeLayout.LayoutParams(LP.MW) { Width = (int)(200 * lu) };
            lpBtns.AddRule(LayoutRules.CenterInParent);
            mainLayout.AddView(_llBtns, lpBtns);
            Layout.AddView(mainLayout, LP.MM);

            // Any existing layout params on Layout are kept and reused. A new set is made only
            // when none exist, and both sizes are then forced to MP.
            var layoutParameters = Layout.LayoutParameters;
            if (layoutParameters == null)
                layoutParameters = new ViewGroup.LayoutParams(LP.MM);
            layoutParameters.Width = LP.MP;
            layoutParameters.Height = LP.MP;
            Layout.LayoutParameters = layoutParameters;

            return v;
        }
        
        public void SetUser(IBelvedexUser selUser)
        {
            SelectedUser = selUser;

            // A null user brings back the placeholder and hides both buttons.
            if(selUser == null)
            {
                _llEmpty.Visibility = ViewStates.Visible;
                _llBtnOut.Visibility = ViewStates.Gone;
                _llBtnProfile.Visibility = ViewStates.Gone;
            }
            else
            {
                // The placeholder is made Invisible rather than Gone, so it keeps its space in the
                // layout.
                _llEmpty.Visibility = ViewStates.Invisible;
                _llBtnProfile.Visibility = ViewStates.Visible;
                // The "Out of Class" button is shown only while a current class view model exists.
                // The profile button is shown for any non-null user.
                if(BaseViewModel.CurrentClassViewModel == null)
                    _llBtnOut.Visibility = ViewStates.Gone;
                else
                    _llBtnOut.Visibility = ViewStates.Visible;
            }
        }
        /// <summary>
        /// This view subscribes to no events, so registering and unregistering do nothing.
        /// </summary>
        protected override void RegisterEvents()
        {

        }

        protected override void UnregisterEvents()
        {
        }
    }

}
