/*
 * Renders one rounded, pill-shaped row for either a user or a school class, with an avatar, a name
 * and, where needed, a status line, a member-count badge, an arrow or a radio icon. A constructor
 * stores the user or class and a dp converter. The caller then sets the public fields and calls
 * Initialize, which builds the whole view tree; SetInitialBG, SetChecked and SetAvatar dereference
 * views that Initialize creates. Child users shown without SingleControl or CheckBox get a compact
 * layout whose name is drawn into a bitmap; every other case gets a RelativeLayout with overlaid
 * text. While the row is attached to a window it listens to BaseViewModel.PublishUser, so a change
 * to the current user redraws that user's avatar and name.
 */
using System;
using System.IO;
using Android.Widget;
using Android.Views;
using ViewModel;
using Common;
using Common.Enums;
using Android.Graphics;
using belveDex.Android.Extensions;
using Android.Graphics.Drawables;

namespace belveDex.Android.Activities.SignIn
{
    public sealed class UserCell : TableRow, IBaseView
    {
        /// <summary>
        /// When set, text sizes are computed from BaseCellHeight instead of CellHeight, so a taller
        /// cell keeps the font of the base height.
        /// </summary>
        public bool ChangeOnlyHeight;
        public bool NewDesign, ForBookList, CheckBox, IsChecked, HasBottomStatus, SingleControl, ShowOnlyName, UseAdaptiveFontSize;
        private LinearLayout _layout;
        private ImageView _RightImage;
        private TextView _statusTextView, _tvCount;
        private ImageView _avatar;
        private TextView _nameTextView;
        private ImageView _imName;
        private TextView _tvAdditionalInfo;
        private IBelvedexUser _user;
        public IBelvedexUser User { get => _user; set => _user = value; }
        private readonly ISchoolClass _schoolClass;
        public ISchoolClass SchoolClass => _schoolClass;

        /// <summary>
        /// Converts dp to pixels for this context; every size below is given in dp and multiplied
        /// by it.
        /// </summary>
        private UIHelpers.Dp dp;

        /// <summary>
        /// Heights in dp; the cell's corner radius is half of CellHeight, which rounds both ends
        /// fully.
        /// </summary>
        public int BaseCellHeight = 40, CellHeight = 40;
        public Color BGColor = Color.Transparent, BorderColor = Color.Transparent;
        /// <summary>
        /// Passed to ImageView.SetAlpha, so it is read on the 0 to 255 scale.
        /// </summary>
        public int AvatarAlpha = 255;
        /// <summary>
        /// Transparent acts as "not set": the name text and the name bitmap then fall back to
        /// white.
        /// </summary>
        public Color TxtColor = Color.Transparent, AvatarBorderColor = Color.Transparent;
        public bool ShowArrow = true;
        /// <summary>
        /// When non-empty, this replaces the status derived from the user's Status in Initialize.
        /// </summary>
        public string StatusBottom = string.Empty;
        /// <summary>
        /// Shown in the class count badge; an empty value is shown as "0".
        /// </summary>
        public string ClassUsersCount = "";

        /// <summary>
        /// Leaves both _user and _schoolClass null, so SetInitialBG and SetAvatar style nothing
        /// specific for this row until User is assigned before Initialize.
        /// </summary>
        public UserCell(global::Android.Content.Context context) : base(context)
        {
            dp = new UIHelpers.Dp(context);
        }

        public UserCell(global::Android.Content.Context context, IBelvedexUser user) : base(context)
        {
            _user = user;
            dp = new UIHelpers.Dp(context);
        }

        public UserCell(global::Android.Content.Context context, ISchoolClass schoolClass) : base(context)
        {
            _schoolClass = schoolClass;
            dp = new UIHelpers.Dp(context);
        }

        public void UnregisterEvents()
        {
            // PublishUser is reached through the type name, so it holds a reference to this cell
            // until the handler is removed.
            BaseViewModel.PublishUser -= RefreshUserData;
        }
        public void RegisterEvents()
        {
            BaseViewModel.PublishUser += RefreshUserData;
        }

        /// <summary>
        /// Subscribing only while attached pairs each += with the -= in OnDetachedFromWindow, so a
        /// recycled or removed row stops receiving updates.
        /// </summary>
        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();
            RegisterEvents();
        }
        protected override void OnDetachedFromWindow()
        {
            base.OnDetachedFromWindow();
            UnregisterEvents();
        }

        /// <summary>
        /// Recolours the pill as white at alpha alphaSel (default 100) when selected or lphaUnSel
        /// (default 30) otherwise; before Initialize the drawable is built but not applied.
        /// </summary>
        public void SetBackgrounSelected(bool bSel, int lphaUnSel = 30, int alphaSel = 100)
        {
            GradientDrawable animShape = new GradientDrawable();
            Color Col = Color.White;
            if (bSel)
                Col.A = (byte)alphaSel;
            else
                Col.A = (byte)lphaUnSel;
            animShape.SetColor((int)Col);
            var height = CellHeight * dp;
            animShape.SetCornerRadius(height / 2);
            if (_layout != null)
                _layout.Background = animShape;
        }

        /// <summary>
        /// Colour priority is: BGColor when it is set or ForBookList or NewDesign is on (even a
        /// transparent BGColor), then green for child users or purple for adults, then blue for
        /// classes. _layout must already exist.
        /// </summary>
        public void SetInitialBG()
        {
            GradientDrawable cellBg = new GradientDrawable();
            if (BGColor != Color.Transparent || ForBookList || NewDesign)
                cellBg.SetColor((int)BGColor);
            else if (_user != null)
            {
                string colorBg = _user.UserEnumType == UserType.Child ? Common.Colors.childUserBGGreen : Common.Colors.adultUserBGPurple;
                cellBg.SetColor(Color.ParseColor(colorBg));
                // Children and users with Status 1 stay opaque; other adult statuses, such as
                // invited or pending, are faded to 40%.
                _layout.Alpha = _user.Status == 1 || _user.UserEnumType == UserType.Child ? 1 : 0.4f;
            }
            else if (_schoolClass != null)
                cellBg.SetColor(Color.ParseColor(Common.Colors.belveDexBlue));
            var height = CellHeight * dp;
            cellBg.SetCornerRadius(height / 2);
            _layout.Background = cellBg;
        }

        /// <summary>
        /// Draws text into a bitmap just large enough to hold it. For example, an ascent of -15.2
        /// and a descent of 4.1 give a baseline of 15.2 and a height of (int)(15.2 + 4.1 + 0.5) =
        /// 19 px.
        /// </summary>
        public Bitmap TextAsBitmap(string text, float textSize, Color textColor)
        {
            Paint paint = new Paint(PaintFlags.AntiAlias);
            paint.TextSize = textSize;
            paint.Color = textColor;
            paint.TextAlign = Paint.Align.Left;
            paint.SetTypeface(Typeface.CreateFromAsset(Context.Assets, Settings.InstructionsFont));

            float baseline = -paint.Ascent(); // ascent() is negative

            int width = (int)(paint.MeasureText(text) + 0.5f); // round
            int height = (int)(baseline + paint.Descent() + 0.5f);

            Bitmap image = Bitmap.CreateBitmap(width, height, Bitmap.Config.Argb8888);
            Canvas canvas = new Canvas(image);
            canvas.DrawText(text, 0, baseline, paint);

            return image;
        }

        /// <summary>
        /// Builds the views and must run once, after the public fields are set, because it reads
        /// them only here.
        /// </summary>
        public void Initialize()
        {
            // Compact branch: child users outside single-control and check-box mode get just the
            // avatar and a name bitmap, with no status, arrow or badge.
            if (_user != null && _user.UserEnumType == UserType.Child && !SingleControl && !CheckBox)
            {
                _layout = new LinearLayout(Context);
                _layout.SetVerticalGravity(GravityFlags.Center);
                // With CellHeight 40 this is 40 dp, and the avatar below is 40 - 6 = 34 dp plus 3
                // dp margins on each side, so it fills the height exactly.
                var height = CellHeight * dp;
                SetInitialBG();

                _avatar = new ImageView(Context);
                _avatar.SetAlpha(AvatarAlpha);
                _avatar.SetScaleType(ImageView.ScaleType.FitCenter);
                GradientDrawable avatarDrawable = new GradientDrawable();
                avatarDrawable.SetShape(ShapeType.Oval);
                avatarDrawable.SetStroke((int)(2 * dp), _user != null && _user.UserEnumType != UserType.Child && _user.IsAdmin && ViewModel.BaseViewModel.CurrentSchool != null ? global::Android.Graphics.Color.Red : global::Android.Graphics.Color.Transparent);
                avatarDrawable.SetColor(NewDesign ? Color.Transparent : Color.White);
                _avatar.Background = avatarDrawable;
                _avatar.Id = View.GenerateViewId();
                _avatar.SetPadding((int)(2 * dp), (int)(2 * dp), (int)(2 * dp), (int)(2 * dp));
                LinearLayout.LayoutParams avatarParams = new LinearLayout.LayoutParams((int)(height - 6 * dp), (int)(height - 6 * dp));
                avatarParams.SetMargins((int)(3 * dp), (int)(3 * dp), (int)(3 * dp), (int)(3 * dp));

                LinearLayout lay = new LinearLayout(Context);
                lay.SetClipToPadding(false);
                GradientDrawable outDrawable = new GradientDrawable();
                outDrawable.SetShape(ShapeType.Oval);
                outDrawable.SetColor(Color.Transparent);
                lay.Background = outDrawable;
                lay.AddView(_avatar);

                _layout.AddView(lay, avatarParams);

                // Needs _avatar and dp, which are both set above; it also replaces the avatar
                // background with its own stroke colour.
                SetAvatar();

                float textSize = ChangeOnlyHeight ? (BaseCellHeight - BaseCellHeight / 8) / 2 : (CellHeight - CellHeight / 8) / 2;
                _imName = new ImageView(Context);
                _layout.AddView(_imName, new LinearLayout.LayoutParams(UIHelpers.LP.WW));

                // _nameTextView is null in this branch, so SetItemData draws the name into _imName
                // as a bitmap.
                SetItemData();

                AddView(_layout,
                    new LayoutParams(UIHelpers.LP.MP, (int)height)
                    {
                        LeftMargin = (int)((_user != null && _user.UserEnumType == UserType.Child) ? 3 * dp : (3 * dp)),
                        RightMargin = (int)((SingleControl ? (0) : (3)) * dp),
                        TopMargin = (int)(3 * dp),
                        BottomMargin = (int)(3 * dp)
                    });
            }
            else
            {
                // The outer RelativeLayout hosts the pill and lets the status text and count badge
                // overlap it; its 3 dp elevation lifts the whole row.
                var relative = new RelativeLayout(Context);
                relative.SetVerticalGravity(GravityFlags.Center);
                relative.SetClipToPadding(false);
                relative.Elevation = (float)(3 * dp);
                relative.TranslationZ = (float)(3 * dp);

                _layout = new LinearLayout(Context);
                _layout.SetVerticalGravity(GravityFlags.Center);
                _layout.Elevation = (float)(3 * dp);
                _layout.TranslationZ = (float)(3 * dp);
                GradientDrawable cellBg = new GradientDrawable();
                // Filled from the user's Status through StatusText, for example an upper-cased
                // localized "invited" text; classes and unknown statuses leave it empty.
                string status = string.Empty;
                if (BGColor != Color.Transparent || ForBookList || NewDesign)
                {
                    cellBg.SetColor((int)BGColor);
                    if (_user != null)
                        status = StatusText(_user.Status);
                }
                else if (_user != null)
                {
                    string colorBg = _user.UserEnumType == UserType.Child ? Common.Colors.childUserBGGreen : Common.Colors.adultUserBGPurple;
                    cellBg.SetColor(Color.ParseColor(colorBg));
                    _layout.Alpha = _user.Status == 1 || _user.UserEnumType == UserType.Child ? 1 : 0.4f;
                    status = StatusText(_user.Status);
                }
                else if (_schoolClass != null)
                    cellBg.SetColor(Color.ParseColor(Common.Colors.belveDexBlue));
                var height = CellHeight * dp;
                cellBg.SetCornerRadius(height / 2);
                _layout.Background = cellBg;
                _layout.SetClipToPadding(false);

                var imageLay = new RelativeLayout(Context);

                _avatar = new ImageView(Context);
                // Only a single-control child row that is not the current user, viewed with no
                // school selected, gets a subscription badge. With SingleControl set, _user must
                // be non-null here.
                if (SingleControl && _user.UserEnumType == UserType.Child && ViewModel.BaseViewModel.CurrentUser.ID != _user.ID && ViewModel.BaseViewModel.CurrentSchool == null)
                {
                    imageLay.AddView(_avatar);
                    bool hasSubscription = HasSubscription(_user);
                    // Looks up the drawable by name at run time, so a drawable named "u_yes" or
                    // "u_no" must ship with the package.
                    int resID = Context.Resources.GetIdentifier(hasSubscription ? "u_yes" : "u_no", "drawable", Context.PackageName);
                    var bmp = Helpers.ImageHelper.BitmapFromResource(Context.Resources, resID, 16, 16);
                    var img = new ImageView(Context);
                    img.SetScaleType(ImageView.ScaleType.CenterInside);
                    img.SetImageBitmap(bmp);
                    // The badge is 16 x 16 raw pixels, not dp, pinned to the bottom-right corner
                    // of the avatar.
                    var param2 = new RelativeLayout.LayoutParams(16, 16);
                    param2.AddRule(LayoutRules.AlignParentBottom);
                    param2.AddRule(LayoutRules.AlignParentRight);
                    imageLay.AddView(img, param2);
                }

                _avatar.SetAlpha(AvatarAlpha);
                _avatar.SetScaleType(ImageView.ScaleType.FitCenter);
                _avatar.Id = View.GenerateViewId();
                _avatar.SetPadding((int)(2 * dp), (int)(2 * dp), (int)(2 * dp), (int)(2 * dp));

                SetAvatar();

                LinearLayout.LayoutParams avatarParams = new LinearLayout.LayoutParams((int)(height - 6 * dp), (int)(height - 6 * dp));
                avatarParams.SetMargins((int)(3 * dp), (int)(3 * dp), (int)(3 * dp), (int)(3 * dp));

                LinearLayout avatarContainerLay = new LinearLayout(Context);
                avatarContainerLay.SetClipToPadding(false);
                GradientDrawable outDrawable = new GradientDrawable();
                outDrawable.SetShape(ShapeType.Oval);
                outDrawable.SetColor(Color.Transparent);
                avatarContainerLay.Background = outDrawable;
                // Same test as above: imageLay already holds _avatar plus the badge, so exactly
                // one of the two is added to the container.
                if (SingleControl && _user.UserEnumType == UserType.Child && ViewModel.BaseViewModel.CurrentUser.ID != _user.ID && ViewModel.BaseViewModel.CurrentSchool == null)
                    avatarContainerLay.AddView(imageLay);
                else
                    avatarContainerLay.AddView(_avatar);
                // The container's 2 dp elevation sits just below the pill's 3 dp.
                avatarContainerLay.Elevation = (float)(2 * dp);
                avatarContainerLay.TranslationZ = (float)(2 * dp);

                _layout.AddView(avatarContainerLay, avatarParams);

                var internalLayout = new LinearLayout(Context)
                {
                    Orientation = Orientation.Vertical
                };
                // Integer arithmetic: with CellHeight 40, 40/8 = 5 and (40 - 5)/2 = 17, so the
                // name is 17 sp.
                float textSize = ChangeOnlyHeight ? (BaseCellHeight - BaseCellHeight / 8) / 2 : (CellHeight - CellHeight / 8) / 2;
                _nameTextView = new TextView(Context)
                {
                    TextSize = textSize,
                    Gravity = GravityFlags.CenterVertical,
                    Typeface = Typeface.CreateFromAsset(Context.Assets, Settings.InstructionsFont),
                };
                // Overrides the size in pixels with one fortieth of the shorter screen side, for
                // example 1080 / 40 = 27 px on a 1080 x 1920 screen.
                if (UseAdaptiveFontSize)
                    _nameTextView.SetTextSize(global::Android.Util.ComplexUnitType.Px, Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 40);

                if (TxtColor != Color.Transparent)
                    _nameTextView.SetTextColor(TxtColor);
                else
                    _nameTextView.SetTextColor(global::Android.Graphics.Color.White);

                // For classes the right padding (40 / 2.5 = 16 dp at height 40) leaves room for
                // the status text aligned to the right.
                _nameTextView.SetPadding((int)((CellHeight / 8) * dp), 0, _schoolClass != null ? (int)(CellHeight / 2.5f * dp) : 0, 0);

                // Zero width with weight 1 lets the name column take all space left between the
                // avatar and the right-hand icon.
                LinearLayout.LayoutParams nameParams = new LinearLayout.LayoutParams(0, UIHelpers.LP.WC)
                {
                    Weight = 1
                };
                internalLayout.AddView(_nameTextView);

                _tvAdditionalInfo = new TextView(Context);

                _tvAdditionalInfo.SetPadding((int)((CellHeight / 8) * dp), 0, 0, 0);
                _tvAdditionalInfo.SetTextColor(global::Android.Graphics.Color.White.SetAlpha(50));
                _tvAdditionalInfo.Typeface = Typeface.CreateFromAsset(Context.Assets, Settings.InstructionsFont);
                _tvAdditionalInfo.TextSize = textSize / 1.5f;
                // The second line, showing language and grade, exists only for class rows.
                if (_schoolClass != null)
                    _tvAdditionalInfo.Visibility = global::Android.Views.ViewStates.Visible;
                else
                    _tvAdditionalInfo.Visibility = global::Android.Views.ViewStates.Gone;
                // Must come after _nameTextView and _tvAdditionalInfo are created, because it
                // writes into both.
                SetItemData();
                internalLayout.AddView(_tvAdditionalInfo);

                _layout.AddView(internalLayout, nameParams);

                // When both flags are set, the check box is shown and the arrow is not, so the
                // ImageView is added to the layout only once.
                if (ShowArrow || CheckBox)
                {
                    _RightImage = new ImageView(Context);
                    if (ShowArrow && !CheckBox)
                    {
                        _RightImage.SetScaleType(ImageView.ScaleType.FitXy);
                        _RightImage.SetImageResource(Resource.Drawable.LocationArrow);
                        LinearLayout.LayoutParams lp = new LinearLayout.LayoutParams(UIHelpers.LP.WM);
                        lp.SetMargins(0, (int)(5 * dp), (int)(5 * dp), (int)(5 * dp));
                        _layout.AddView(_RightImage, lp);
                    }
                    if (CheckBox)
                    {
                        _RightImage.SetScaleType(ImageView.ScaleType.CenterInside);
                        _RightImage.SetImageResource(IsChecked ? Resource.Drawable.radio_on : Resource.Drawable.radio_off);
                        // The radio icon is square and 10 dp shorter than the cell, for example 30
                        // dp at height 40.
                        LinearLayout.LayoutParams lp = new LinearLayout.LayoutParams((int)(height - 10 * dp), (int)(height - 10 * dp));
                        lp.SetMargins(0, (int)(5 * dp), (int)(15 * dp), (int)(5 * dp));
                        _layout.AddView(_RightImage, lp);
                    }
                }

                // A SingleControl row only wraps its width and has no right margin; other rows
                // fill the parent.
                RelativeLayout.LayoutParams param =
                    new RelativeLayout.LayoutParams(SingleControl ? UIHelpers.LP.WM : UIHelpers.LP.MM)
                    {
                        Height = (int)height,
                        LeftMargin = (int)((_user != null && _user.UserEnumType == UserType.Child) ? (3 * dp) : (3 * dp)),
                        RightMargin = (int)((SingleControl ? (0) : (3)) * dp),
                        TopMargin = (int)(3 * dp),
                        BottomMargin = (int)(3 * dp)
                    };
                param.AddRule(LayoutRules.AlignParentTop);
                relative.AddView(_layout, param);

                AddView(relative);

                if (!string.IsNullOrEmpty(StatusBottom))
                    status = StatusBottom;
                // A status line is created when there is status text, a bottom status is
                // requested, or the row is a class, which needs it for the badge layout.
                if (!string.IsNullOrEmpty(status) || HasBottomStatus || _schoolClass != null)
                {
                    // Lifts the name above a plain status line. Together with the dimming below,
                    // this turns the name into a subdued upper line.
                    if (!HasBottomStatus && _schoolClass == null)
                        nameParams.BottomMargin = (int)(5 * dp);

                    _statusTextView = new TextView(Context)
                    {
                        Text = status,
                        TextSize = (HasBottomStatus ? (int)(CellHeight / 4.5f) : (CellHeight / 3)),
                        Gravity = GravityFlags.CenterVertical,
                        Typeface = Typeface.CreateFromAsset(Context.Assets, Settings.InstructionsFont)
                    };

                    if (_schoolClass != null)
                        _statusTextView.TextSize = textSize;
                    _statusTextView.SetMaxLines(1);
                    _statusTextView.SetLines(1);
                    _statusTextView.SetSingleLine(true);
                    _statusTextView.Ellipsize = global::Android.Text.TextUtils.TruncateAt.End;
                    if (!HasBottomStatus && _schoolClass == null)
                        _nameTextView.SetTextColor(Color.White.SetAlpha(50));
                    _statusTextView.SetTextColor(global::Android.Graphics.Color.White);

                    // The 40 dp right margin keeps a derived status clear of the arrow; an
                    // explicit StatusBottom gets none.
                    RelativeLayout.LayoutParams statusParams = new RelativeLayout.LayoutParams(UIHelpers.LP.WW)
                    {
                        RightMargin = string.IsNullOrEmpty(StatusBottom) ? (int)(40 * dp) : 0
                    };

                    if (_schoolClass != null)
                    {
                        statusParams.RightMargin = (int)(5 * dp);

                        // The count badge sits at 4 dp elevation, above the pill's 3 dp, so it
                        // draws over the avatar's upper right area.
                        _tvCount = new TextView(Context);
                        _tvCount.Elevation = (float)(4 * dp);
                        _tvCount.TranslationZ = (float)(4 * dp);
                        _tvCount.Typeface = Typeface.CreateFromAsset(Context.Assets, Settings.InstructionsFont);
                        // Horizontal padding is half the text size truncated first, for example
                        // (int)(17 / 2) = 8 dp.
                        _tvCount.SetPadding((int)((int)(textSize / 2) * dp), 0, (int)((int)(textSize / 2) * dp), 0);
                        _tvCount.SetTextColor(ColorExtensions.ToColor(Resource.Color.user_cell_accent, Context));
                        _tvCount.Text = string.IsNullOrEmpty(ClassUsersCount) ? "0" : ClassUsersCount;
                        _tvCount.TextSize = textSize / 1.3f;
                        GradientDrawable usersCountBg = new GradientDrawable();
                        usersCountBg.SetCornerRadius((float)(textSize * dp));
                        usersCountBg.SetColor(global::Android.Graphics.Color.White);
                        _tvCount.Background = usersCountBg;

                        RelativeLayout.LayoutParams usersCountParams = new RelativeLayout.LayoutParams(UIHelpers.LP.WW)
                        {
                            LeftMargin = (int)(height / 1.6f),
                            TopMargin = (int)(height / 10)
                        };
                        usersCountParams.AddRule(LayoutRules.AlignParentLeft);
                        usersCountParams.AddRule(LayoutRules.AlignParentTop);
                        relative.AddView(_tvCount, usersCountParams);
                    }

                    // Non-class status text hugs the bottom edge of the row; class status stays
                    // vertically centred, see below.
                    if (_schoolClass == null)
                        statusParams.AddRule(LayoutRules.AlignParentBottom);

                    // A plain status is right-aligned (classes also centred vertically); a bottom
                    // status is centred horizontally below the pill.
                    if (!HasBottomStatus)
                    {
                        // The left padding of one full CellHeight in dp moves the text past the
                        // avatar.
                        if (_schoolClass == null)
                            _statusTextView.SetPadding((int)((float)CellHeight * dp), 0, 0, (int)(5 * dp));
                        else
                            _statusTextView.SetPadding(0, 0, (int)(CellHeight / 3 * dp), 0);
                        statusParams.AddRule(LayoutRules.AlignParentRight);
                        if (_schoolClass != null)
                            statusParams.AddRule(LayoutRules.CenterVertical);
                    }
                    else
                    {
                        _statusTextView.SetPadding(0, 0, 0, (int)(5 * dp));
                        statusParams.AddRule(LayoutRules.CenterHorizontal);
                    }

                    relative.AddView(_statusTextView, statusParams);
                }

                // Starts with an empty drawable so that the focus handler can swap in its
                // highlight.
                this.Background = new GradientDrawable();
                // On focus, draws a dark orange 2 dp stroke at alpha 60 over a bisque fill at
                // alpha 30; losing focus sets both alphas to 0.
                FocusChange += (s, e) =>
                {
                    GradientDrawable listItemV67Bg = new GradientDrawable();
                    Color stColor = Color.DarkOrange;
                    stColor.A = e.HasFocus ? (byte)60 : (byte)0;
                    listItemV67Bg.SetCornerRadius((int)(5 * dp));
                    listItemV67Bg.SetStroke((int)(2 * dp), stColor);
                    Color listItemV67BgColor = Color.Bisque;
                    listItemV67BgColor.A = e.HasFocus ? (byte)30 : (byte)0;
                    listItemV67Bg.SetColor(listItemV67BgColor);
                    this.Background = listItemV67Bg;
                };
            }
        }

        /// <summary>
        /// Two sources decide the badge. For a partner-account current user, their own subscription
        /// for the current language decides. Otherwise the row's user must appear in the
        /// per-language subscription map for the current language.
        /// </summary>
        private bool HasSubscription(IBelvedexUser user)
        {
            // Assumes CurrentUser is a Model.BelveDexUser and is not null.
            Model.BelveDexUser belveDexUser = (Model.BelveDexUser)ViewModel.BaseViewModel.CurrentUser;
            bool isAccountUser = belveDexUser.PartnerID > 0 && belveDexUser.PartnerID != (int)SchoolProvider.Internal;
            if (isAccountUser)
                return ViewModel.BaseViewModel.IsUserSubscribedByLanguage(ViewModel.BaseViewModel.CurrentLanguage);
            else
                return ViewModel.BaseViewModel.SubscriptionUsersByLanguage != null && ViewModel.BaseViewModel.SubscriptionUsersByLanguage.ContainsKey((int)ViewModel.BaseViewModel.CurrentLanguage) &&
                    ViewModel.BaseViewModel.SubscriptionUsersByLanguage[(int)ViewModel.BaseViewModel.CurrentLanguage].ContainsKey((int)user.ID);
        }

        /// <summary>
        /// Does nothing unless Initialize created a status line.
        /// </summary>
        public void SetBottomStatus(string status)
        {
            if (_statusTextView != null)
                _statusTextView.Text = status;
        }
        /// <summary>
        /// Updates the class count badge, which exists only for class rows built by the full
        /// layout.
        /// </summary>
        public void SetBottomStatusClass(string status)
        {
            if (_tvCount != null)
                _tvCount.Text = status;
        }

        /// <summary>
        /// Replaces the pill background with a solid colour and an optional 1 dp border, keeping
        /// the fully rounded corners.
        /// </summary>
        public void SetBorderAndBackground(Color backgroundColor, bool bBorder, Color borderColor)
        {
            GradientDrawable cellBg = new GradientDrawable();
            cellBg.SetColor(backgroundColor);
            if (bBorder)
                cellBg.SetStroke((int)(1 * dp), borderColor);
            var height = CellHeight * dp;
            cellBg.SetCornerRadius(height / 2);
            if (_layout != null)
                _layout.Background = cellBg;
        }

        /// <summary>
        /// Only check-box rows react; _RightImage exists for them once Initialize has run.
        /// </summary>
        public void SetChecked(bool bChecked)
        {
            if (CheckBox)
            {
                IsChecked = bChecked;
                _RightImage.SetImageResource(IsChecked ? Resource.Drawable.radio_on : Resource.Drawable.radio_off);
                Color listItemV67BgColor = Color.White;
                if (IsChecked)
                    listItemV67BgColor.A = (byte)100;
                else
                    listItemV67BgColor.A = (byte)20;
            }
        }

        /// <summary>
        /// Maps a teacher status to a label; every value not listed, including NONE, yields an
        /// empty string.
        /// </summary>
        public string StatusText(int enumTeacherStatus)
        {
            switch (enumTeacherStatus)
            {
                case (int)EnumTeacherStatus.NONE://1
                    return "";
                case (int)EnumTeacherStatus.INVITED://-1
                    return ViewModel.BaseViewModel.LocalizedString("accountSelectVM_Invited").ToUpper();
                case (int)EnumTeacherStatus.PENDING://-2
                    return ViewModel.BaseViewModel.LocalizedString("accountSelectVM_Pending").ToUpper();
                default:
                    return "";
            }
        }

        /// <summary>
        /// Fills the name and, for classes, the language, grade and count; both parameters only
        /// affect class rows.
        /// </summary>
        public void SetItemData(ISchoolClass currClass = null, int users = -1)
        {
            if (_user != null)
            {
                string nameUser = ShowOnlyName ? _user.Firstname : _user.DisplayName;
                // For a user with a partner account, viewed while the current user's provider is
                // not Internal, the username is shown in place of the display name when it is set.
                // With ShowOnlyName the first name still wins. This casts both users to
                // Model.BelveDexUser, so another implementation of IBelvedexUser fails here.
                if (((_user as Model.BelveDexUser).PartnerID > 0) && ((ViewModel.BaseViewModel.CurrentUser as Model.BelveDexUser).PartnerID != (int)SchoolProvider.Internal))
                    if (ShowOnlyName)
                        nameUser = _user.Firstname;
                    else
                        nameUser = string.IsNullOrEmpty(_user.Username) ? _user.DisplayName : _user.Username;
                // Compact rows have _imName but no text view, so the name is drawn as a bitmap in
                // the same size and colour that the text view would use.
                if ((_imName != null) && (_nameTextView == null))
                {
                    var textSize = ChangeOnlyHeight ? (BaseCellHeight - BaseCellHeight / 8) / 2 : (CellHeight - CellHeight / 8) / 2;
                    _imName.SetImageBitmap(TextAsBitmap(nameUser, textSize * dp, TxtColor != Color.Transparent ? TxtColor : global::Android.Graphics.Color.White));
                }
                else
                    _nameTextView.Text = nameUser;
            }
            else
            {
                if (_schoolClass != null)
                {
                    // Copies the new name, grade and language into the class object held by this
                    // row, so later refreshes and GetItemText see them.
                    if (currClass != null)
                    {
                        _schoolClass.ClassName = currClass.ClassName;
                        _schoolClass.Grade = currClass.Grade;
                        _schoolClass.LanguageID = currClass.LanguageID;
                    }

                    _nameTextView.Text = _schoolClass.ClassName;
                    string translatedLanguage = string.Empty;
                    try
                    {
                        // If the lookup throws, translatedLanguage stays empty and the line reads
                        // ", " followed by the grade.
                        translatedLanguage = GetLanguageTitle((Language)_schoolClass.LanguageID);
                    }
                    catch (Exception ex) { }
                    if (_schoolClass != null)
                    {
                        // A users value of 0 or more wins; the default of -1 falls back to
                        // ClassUsersCount, or "0" when that is empty.
                        if (users > -1)
                            SetBottomStatusClass(users.ToString());
                        else
                            SetBottomStatusClass(string.IsNullOrEmpty(ClassUsersCount) ? "0" : ClassUsersCount);
                    }
                    if (_tvAdditionalInfo != null)
                        _tvAdditionalInfo.Text = $"{translatedLanguage}, {_schoolClass.Grade}";
                }
            }
        }

        /// <summary>
        /// Maps a language to its localization key, falls back to the English key for any other
        /// value, and capitalises the localized result.
        /// </summary>
        public string GetLanguageTitle(Language lang)
        {
            string LanguageName = "";
            switch (lang)
            {
                case Language.German:
                    LanguageName = "german";
                    break;
                case Language.English:
                    LanguageName = "english";
                    break;
                case Language.Russian:
                    LanguageName = "russian";
                    break;
                case Language.Spanish:
                    LanguageName = "spanish";
                    break;
                case Language.Ukranian:
                    LanguageName = "ukrainian";
                    break;
                default:
                    LanguageName = "english";
                    break;
            }

            return UppercaseFirst(ViewModel.BaseViewModel.LocalizedString(LanguageName));
        }

        /// <summary>
        /// For example "german" becomes "German"; null or empty input returns an empty string.
        /// </summary>
        public static string UppercaseFirst(string s)
        {
            // Check for empty string.
            if (string.IsNullOrEmpty(s))
            {
                return string.Empty;
            }
            // Return char and concat substring.
            return char.ToUpper(s[0]) + s.Substring(1);
        }

        /// <summary>
        /// A user row yields the display name, ignoring the partner and first-name rules in
        /// SetItemData; a class row yields the class name, and a row with neither yields an empty
        /// string.
        /// </summary>
        public string GetItemText()
        {
            var text = string.Empty;
            if (_user != null)
                text = _user.DisplayName;
            else if (_schoolClass != null)
                text = _schoolClass.ClassName;

            return text;
        }

        /// <summary>
        /// Requires _avatar to exist. The stroke is red for an adult admin while a school is
        /// selected; otherwise it is AvatarBorderColor.
        /// </summary>
        public void SetAvatar()
        {
            GradientDrawable avatarDrawable = new GradientDrawable();
            avatarDrawable.SetShape(ShapeType.Oval);
            avatarDrawable.SetStroke((int)(2 * dp), _user != null && _user.UserEnumType != UserType.Child && _user.IsAdmin && ViewModel.BaseViewModel.CurrentSchool != null ? global::Android.Graphics.Color.Red : AvatarBorderColor);
            avatarDrawable.SetColor(NewDesign ? Color.Transparent : Color.White);
            _avatar.Background = avatarDrawable;

            var height = CellHeight * dp;
            // Preset avatars are loaded from a bundled drawable. When the avatar reports itself as
            // downloaded, this method sets no image.
            if (_user != null && _user.AvatarID > 0 && !_user.IsUsingPhoto)
            {
                var avatar = UserViewModel.GetAvatarByID(_user.AvatarID);
                if (!avatar.IsDownloaded)
                {
                    // The drawable name is "avatars_" plus the lower-cased TitleCircle file name
                    // without its extension; for example "Fox.png" gives "avatars_fox".
                    var small = Path.GetFileNameWithoutExtension(avatar.TitleCircle);
                    var normalPath = "avatars_" + small;
                    try
                    {
                        var resID = this.Context.Resources.GetIdentifier(normalPath.ToLower(), "drawable", this.Context.PackageName);
                        var bmp = Helpers.ImageHelper.BitmapFromResource(this.Context.Resources, resID, (int)(height - 6 * dp), (int)(height - 6 * dp));
                        _avatar.SetImageBitmap(bmp);
                    }
                    catch (Exception e)
                    {
                        // A load failure is only logged, leaving the avatar with its background
                        // and no image.
                        BaseViewModel.LogMessage($"Load User Avatar ex: {e.Message}");
                    }
                }
            }
            else if (_user != null)
            {
                // Users without a preset avatar, or who use a photo, get a generic girl or man
                // drawable by user type.
                if (_user.UserEnumType == UserType.Child)
                    _avatar.SetImageResource(Resource.Drawable.girl);
                else
                    _avatar.SetImageResource(Resource.Drawable.man);
            }
            else if (_schoolClass != null)
            {
                var resID = this.Context.Resources.GetIdentifier("class_rounded", "drawable", this.Context.PackageName);
                var bmp = Helpers.ImageHelper.BitmapFromResource(this.Context.Resources, resID, (int)(height - 6 * dp), (int)(height - 6 * dp));
                _avatar.SetImageBitmap(bmp);
            }
        }

        /// <summary>
        /// Reacts only when this row shows the current user, and swaps in the published CurrentUser
        /// object before redrawing.
        /// </summary>
        public void RefreshUserData()
        {
            if (_user != null && ViewModel.BaseViewModel.CurrentUser.ID == _user.ID)
            {
                _user = ViewModel.BaseViewModel.CurrentUser;
                // RunOnUiThread posts the view updates to the UI thread. If Context is not an
                // Activity, _user is replaced but nothing is redrawn.
                if (Context != null && Context is global::Android.App.Activity)
                {
                    (Context as global::Android.App.Activity).RunOnUiThread(() =>
                    {
                        SetAvatar();
                        SetItemData();
                    });
                }
            }
        }
    }
}
