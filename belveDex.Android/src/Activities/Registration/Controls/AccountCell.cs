/*
 * Builds a table row for one school account. The row is a pill-shaped translucent white bar that
 * holds a circled child icon and the school name; pending or invited accounts also get a red
 * status label at the bottom right. The constructor only stores the user. Initialize builds the
 * views and reads CellHeight, so CellHeight must be set before Initialize is called.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Common;
using belveDex.Android.Extensions;
using belveDex.Android.UIHelpers;
using ViewModel;

namespace belveDex.Android.Activities.Registration.Controls
{
    public sealed class AccountCell : TableRow, IBaseView
    {
        TextView _lblStatus, _lblTitle;
        readonly ISchoolUser _user;
        /// <summary>
        /// This is the height unit for the whole cell. It is scaled by dp for the bar and used
        /// directly for the text sizes.
        /// </summary>
        public int CellHeight = 40;
        Dp dp;
        public ISchoolUser User
        {
            get { return _user; }
        }
        public AccountCell(Context context, ISchoolUser user)
            : base(context)
        {
            _user = user;
            dp = new Dp(context, 1.0f);
        }
        public void Initialize()
        {
            var mainLayout = new RelativeLayout(Context);
            mainLayout.SetVerticalGravity(GravityFlags.Center);
            LinearLayout mainLay = new LinearLayout(Context);
            mainLay.SetVerticalGravity(GravityFlags.Center);
            GradientDrawable gd = new GradientDrawable();
            gd.SetColor(Color.White.SetAlpha(50));
            // This value sets the bar's height. A corner radius of half that height rounds both
            // ends fully, giving the pill shape.
            Dp radius = ((float)CellHeight * dp);
            gd.SetCornerRadius(radius / 2);
            mainLay.Background = gd;
            var imgRemind = new ImageView(Context);
            imgRemind.SetScaleType(ImageView.ScaleType.FitCenter);
            var avaBG = new GradientDrawable();
            avaBG.SetShape(ShapeType.Oval);
            avaBG.SetStroke((int)((float)2 * dp), Color.White);
            avaBG.SetColor(Color.ParseColor("#00000000"));
            imgRemind.Background = avaBG;
            imgRemind.Id = View.GenerateViewId();
            imgRemind.SetPadding(2, 2, 2, 2);
            imgRemind.SetImageResource(Resource.Mipmap.registration_popup_child_icon);
            // The icon is 6 dp smaller than the bar and has a 3 dp margin on each side, so it fits
            // exactly within the bar's height.
            LinearLayout.LayoutParams imgRemindLayout = new LinearLayout.LayoutParams((int)(radius - 6 * dp), (int)(radius - 6 * dp));
            imgRemindLayout.SetMargins((int)((float)3 * dp), (int)((float)3 * dp), (int)((float)3 * dp), (int)((float)3 * dp));
            mainLay.AddView(imgRemind, imgRemindLayout);
            var strStatus = string.Empty;
            // Status -2 shows the pending text and -1 the invited text. Any other value leaves the
            // string empty, so no status label is added.
            switch (User.Status)
            {
                case -2:
                    strStatus = BaseViewModel.LocalizedString("accountSelectVM_Pending");
                    break;
                case -1:
                    strStatus = BaseViewModel.LocalizedString("accountSelectVM_Invited");
                    break;
                default:
                    strStatus = string.Empty;
                    break;
            }
            // Zero width with weight 1 makes the title take all the width the icon leaves.
            LinearLayout.LayoutParams lblTitleLayout = new LinearLayout.LayoutParams(0, LP.WC)
            {
                Weight = 1
            };
            // With the default CellHeight of 40, integer math gives (40 - 5) / 2 = 17 as the text
            // size. The left padding below is 40 / 8 = 5, times dp.
            _lblTitle = new TextView(Context)
            {
                TextSize = (CellHeight - CellHeight / 8) / 2,
                Gravity = GravityFlags.CenterVertical,
                Typeface = Typeface.CreateFromAsset(Context.Assets, Settings.InstructionsFont)
            };
            _lblTitle.SetTextColor(Color.White);
            _lblTitle.Text = User.SchoolName;
            _lblTitle.SetPadding((int)(((int)(CellHeight / 8) * dp)), 0, 0, 0);
            mainLay.AddView(_lblTitle, lblTitleLayout);

            RelativeLayout.LayoutParams mainLayoutLayout = new RelativeLayout.LayoutParams(LP.MM)
            {
                Height = (int)radius,
                LeftMargin = (int)(18 * dp),
                RightMargin = (int)(18 * dp),
                TopMargin = (int)(3 * dp),
                BottomMargin = (int)(3 * dp)
            };
            mainLayoutLayout.AddRule(LayoutRules.AlignParentTop);
            mainLayout.AddView(mainLay, mainLayoutLayout);

            AddView(mainLayout);

            if (!string.IsNullOrEmpty(strStatus))
            {
                // The title gets a 5 dp bottom margin to leave room for the status label. The
                // status text is a third of CellHeight, which is 13 for a height of 40.
                lblTitleLayout.BottomMargin = (int)(5 * dp);
                var lblStatus = new TextView(Context)
                {
                    Text = strStatus,
                    TextSize = CellHeight / 3,
                    Gravity = GravityFlags.CenterVertical,
                    Typeface = Typeface.CreateFromAsset(Context.Assets, Settings.InstructionsFont)
                };
                lblStatus.SetTextColor(Color.Red);
                RelativeLayout.LayoutParams lblStatusLayout = new RelativeLayout.LayoutParams(LP.WW)
                {

                    RightMargin = (int)(40 * dp)

                };
                lblStatusLayout.AddRule(LayoutRules.AlignParentBottom);
                lblStatusLayout.AddRule(LayoutRules.AlignParentRight);
                mainLayout.AddView(lblStatus, lblStatusLayout);
            }
            var bg = new GradientDrawable();
            Background = bg;
        }
    }
}
