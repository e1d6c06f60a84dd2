/*
 * Builds one table row for a reading record: a book thumbnail, the title with its language and
 * level, the local date and time of the last record, pages done against the total, a delete icon,
 * and a round button that opens a strip of award buttons. Initialize reads the public fields and
 * properties once, so the caller must fill them before calling it. Later changes do not redraw the
 * cell. Clicks go back to the RecordsView held in _rv, which deletes the record or closes other
 * cells' award strips. CreateAwardButton is the shared factory for the round button and for each
 * button in the strip.
 */
using System;
using System.Linq;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Views;
using Android.Widget;
using Common;
using Common.AV;
using belveDex.Android.Extensions;
using belveDex.Android.UIHelpers;
using ViewModel;

namespace belveDex.Android.Activities.AccountManagement.Controls
{
    public sealed class RecordCell : TableRow, IBaseView
    {
		/// <summary>
		/// Created in the constructor with factor 1. Every size below is a CellHeight-based number
		/// multiplied by it, and the product is used wherever pixels are expected.
		/// </summary>
		private Dp dp;
		/// <summary>
		/// The horizontal row holding all visible columns. It is created in Initialize, and
		/// SetInitialBG writes its background, so SetInitialBG only works after this field is
		/// assigned.
		/// </summary>
		LinearLayout _layout;
		/// <summary>
		/// The list that owns this cell; the delete and award-toggle handlers call into it. It must
		/// be set before Initialize.
		/// </summary>
		public RecordsView _rv;
		/// <summary>
		/// Passed to ChildViewModel to check whether this student belongs to the current teacher's
		/// classes.
		/// </summary>
		public IBelvedexUser _user;
		public BookChoiceViewModel _vm;
		/// <summary>
		/// Its IAwards collection supplies every award count shown by the cell; it is also handed
		/// to _rv as the selected record on delete.
		/// </summary>
		public IRecMetaData _rmd;
		/// <summary>
		/// May be null. It is only used for test books, and only when CheckedPageId is above -1.
		/// </summary>
		public AiResultsViewModel _ai;

		/// <summary>
		/// These book values are copied into TextViews once in Initialize; setting them afterwards
		/// changes nothing on screen.
		/// </summary>
		public string BookTitle { get; set; }

		public int BookLevel { get; set; }

		public string BookLanguage { get; set; }

		public int Percent { get; set; }

		public int PageCount { get; set; }

		public int PagesComplete { get; set; }

		/// <summary>
		/// Always treated as UTC, whatever its Kind, and converted to local time for both the date
		/// and the time labels.
		/// </summary>
		public DateTime LastRecordDateTime { get; set; }


		/// <summary>
		/// The expanded award strip; ShowAwards keeps it visible exactly when _btnCrowBase is not.
		/// </summary>
		LinearLayout _llAvards;
		LinearLayout _btnCrowBase;

		/// <summary>
		/// Base unit for the whole layout. With 40, the row is 40 high, the thumbnail 30 (40 -
		/// 40/4), margins 10, large text about 17.09 (40/2.34) and small text 10, each times dp.
		/// </summary>
		public int CellHeight = 40;
        public RecordCell(global::Android.Content.Context context) : base(context)
        {
			dp = new Dp(context, 1f);
        }

		public void Initialize()
        {
			// rlBase stacks _layout at full size and the award strip above it, aligned to the
			// right, so the open strip covers the right end of the row.
			var rlBase = new RelativeLayout(Context);
			_layout = new LinearLayout(Context);
			rlBase.AddView(_layout, new RelativeLayout.LayoutParams(LP.MM));
			_layout.SetVerticalGravity(GravityFlags.Center);

			// This must come after _layout is created, because the method sets _layout.Background.
			SetInitialBG();

			//ImageView - image
			var iv = new ImageView(Context);
			iv.SetScaleType(ImageView.ScaleType.FitCenter);
			iv.SetImageResource(Resource.Drawable.ai_grid_small);
			// CellHeight / 4 is integer division: 40 gives a 30-square icon with a 10 left margin,
			// both scaled by dp.
			_layout.AddView(iv, new LinearLayout.LayoutParams(LP.WW) { Width = (int)((CellHeight - CellHeight / 4) * dp), Height = (int)((CellHeight - CellHeight / 4) * dp), LeftMargin = (int)(CellHeight / 4 * dp), Gravity = GravityFlags.Center });

			//Book Title + BookLanguage BookLevel

			var llTitle = new LinearLayout(Context);
			llTitle.Orientation = Orientation.Vertical;

			var tvTitle = new TextView(Context);
			// Each TextView loads its own Typeface from the assets with the same font path.
			tvTitle.Typeface = Typeface.CreateFromAsset(Context.Assets, Settings.InstructionsFont);
			tvTitle.SetTextSize(global::Android.Util.ComplexUnitType.Px, (float)(CellHeight / 2.34f * dp));
			tvTitle.SetTextColor(Color.White);
			tvTitle.Text = BookTitle;
			tvTitle.SetMaxLines(1);
			tvTitle.SetLines(1);
			tvTitle.SetSingleLine(true);
			tvTitle.Ellipsize = TextUtils.TruncateAt.End;
			llTitle.AddView(tvTitle, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Top });

			var tvLangLevel = new TextView(Context);
			tvLangLevel.Typeface = Typeface.CreateFromAsset(Context.Assets, Settings.InstructionsFont);
			// Integer division truncates, so a CellHeight of 42 would still give 10 here.
			tvLangLevel.SetTextSize(global::Android.Util.ComplexUnitType.Px, (float)(CellHeight / 4 * dp));
			tvLangLevel.SetTextColor(Color.White);
			// This produces, for example, "English, level 3": the language is capitalised by
			// UppercaseFirst and "level" is localized.
			tvLangLevel.Text = string.Format("{0}, " + BaseViewModel.LocalizedString("level") + " {1}", UppercaseFirst(BookLanguage), BookLevel);
			llTitle.AddView(tvLangLevel, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Bottom });

			// Weight 1 lets the title column take all width left over by the fixed columns, so a
			// long title is cut with an ellipsis instead of pushing the other columns out.
			_layout.AddView(llTitle, new LinearLayout.LayoutParams(LP.WW) { LeftMargin = (int)(CellHeight / 4 * dp), Weight = 1 });

			//Date + Time
			var llDateTime = new LinearLayout(Context);
			llDateTime.Orientation = Orientation.Vertical;
			var tvDate = new TextView(Context);
			tvDate.Typeface = Typeface.CreateFromAsset(Context.Assets, Settings.InstructionsFont);
			tvDate.SetTextSize(global::Android.Util.ComplexUnitType.Px, (float)(CellHeight / 4 * dp));
			tvDate.SetTextColor(Color.White);

            // The date label compares the formatted local day of LastRecordDateTime with today's
            // and yesterday's local day, so the match is by calendar day in local time, like the
            // time below.
            string dateStr = DateTime.SpecifyKind(LastRecordDateTime, DateTimeKind.Utc).ToLocalTime().ToString("dd MMM, yyyy", BaseViewModel.CurrentCulture);
            // Both sides use the same format and culture, so the strings are equal exactly when
            // the calendar days match. For example, a record from yesterday evening local time
            // shows the localized Yesterday text, and an older one keeps "dd MMM, yyyy".
            if (dateStr.Equals(DateTime.Now.ToString("dd MMM, yyyy", BaseViewModel.CurrentCulture)))
                dateStr = BaseViewModel.LocalizedString("userVM_Today");
            else if(dateStr.Equals(DateTime.Now.AddDays(-1).ToString("dd MMM, yyyy", BaseViewModel.CurrentCulture)))
			        dateStr = BaseViewModel.LocalizedString("userVM_Yesterday");
			tvDate.Text = dateStr;
			
            llDateTime.AddView(tvDate, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Top | GravityFlags.Right });

			var tvTime = new TextView(Context);
			tvTime.Typeface = Typeface.CreateFromAsset(Context.Assets, Settings.InstructionsFont);
			tvTime.SetTextSize(global::Android.Util.ComplexUnitType.Px, (float)(CellHeight / 2.34f * dp));
			tvTime.SetTextColor(Color.White);
			// This applies the same UTC-to-local conversion as the date, shown in 24-hour form
			// such as "18:05".
			DateTime recordDateTime = DateTime.SpecifyKind(LastRecordDateTime, DateTimeKind.Utc);
			var time = recordDateTime.ToLocalTime();
			tvTime.Text = time.ToString("HH:mm");
			llDateTime.AddView(tvTime, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Bottom | GravityFlags.Right });

			_layout.AddView(llDateTime, new LinearLayout.LayoutParams(LP.WW) { LeftMargin = CellHeight / 4, RightMargin = CellHeight / 4 });

			//Pages + Complete
			var llComplete = new LinearLayout(Context);
			llComplete.Orientation = Orientation.Vertical;
			var tvPages = new TextView(Context);
			tvPages.Typeface = Typeface.CreateFromAsset(Context.Assets, Settings.InstructionsFont);
			tvPages.SetTextSize(global::Android.Util.ComplexUnitType.Px, (float)(CellHeight / 4 * dp));
			tvPages.SetTextColor(Color.White);
			tvPages.Text = BaseViewModel.LocalizedString("userVM_Pages");
			llComplete.AddView(tvPages, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Top | GravityFlags.Right });

			var tvComplete = new TextView(Context);
			tvComplete.Typeface = Typeface.CreateFromAsset(Context.Assets, Settings.InstructionsFont);
			tvComplete.SetTextSize(global::Android.Util.ComplexUnitType.Px, (float)(CellHeight / 2.34f * dp));
			tvComplete.SetTextColor(Color.White);
			// Shown as done/total, for example "12/30", with no check that PagesComplete is at
			// most PageCount.
			tvComplete.Text = $"{PagesComplete}/{PageCount}";
			llComplete.AddView(tvComplete, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Bottom | GravityFlags.Right });

			_layout.AddView(llComplete, new LinearLayout.LayoutParams(LP.WW) { LeftMargin = CellHeight / 4, RightMargin = CellHeight / 4 });

			//Delete Button
			var ivDelete = new ImageView(Context);
			ivDelete.SetScaleType(ImageView.ScaleType.CenterInside);
			ivDelete.SetImageResource(Resource.Drawable.delete_red);
			// The width is fixed at 30*dp for CellHeight 40, and the height wraps the image.
			_layout.AddView(ivDelete, new LinearLayout.LayoutParams(LP.WW) { RightMargin = (int)((CellHeight / 4) * dp),  Width = (int)((CellHeight - CellHeight / 4) * dp), Gravity = GravityFlags.Center });

            // Decides whether the delete icon stays visible. A child user always sees it, because
            // the test below is false for children. Others with no current school never see it. An
            // admin with a school always sees it. Any other non-child user with a school sees it
            // only if this student is in one of their classes.
            bool isMyChild = false;
            if(BaseViewModel.CurrentSchool != null && BaseViewModel.CurrentUser.UserEnumType != Common.Enums.UserType.Child)
            {
                if(!BaseViewModel.CurrentUser.IsAdmin)
                {
                    // A ChildViewModel is built here only to run IsStudentInTeacherClasses on the
                    // current user's ID and this cell's user ID.
                    var _cvm = new ChildViewModel(0, 0, _user, true);
                    isMyChild = _cvm.IsStudentInTeacherClasses(BaseViewModel.CurrentUser.ID, _cvm.User.ID);
                }
                else
                {
                    isMyChild = true;    
                }
            }
            

            if (BaseViewModel.CurrentUser.UserEnumType != Common.Enums.UserType.Child && !isMyChild)
				ivDelete.Visibility = ViewStates.Gone;

            // _SelRmd is set before DeleteBookRecord so the list has this record's metadata when
            // it deletes the book in _vm. Other cells' award strips are closed first.
            ivDelete.Click += (s,e) => 
            {
                _rv.HideAllAwardsControls();
                _rv._SelRmd = _rmd;
                _rv.DeleteBookRecord(_vm);
            };

            // Counts awards with a positive ID. This number drives the crown's badge, its faded
            // look when zero, and whether the strip may open.
            int allAwards = _rmd.IAwards.Count(a => a.AwardID > 0);
            
            // A test book shows either a score ring or a notice icon in place of the award crown.
            if (_vm.IsTestBook)
            {
                LinearLayout ll = new LinearLayout(Context);
                if(_ai != null && _ai.CheckedPageId > -1)
                {
                    
                    // With CellHeight 40 the ring is 40 across. The padding is 40/8 = 5, the
                    // stroke is 5/1.5 ≈ 3.33, which becomes 3, and the corner radius of 20 makes a
                    // circle, each times dp.
                    Dp size = CellHeight * dp;
                    Dp innerMargin = size / 8;
                    ll.SetGravity(GravityFlags.Center);
                    ll.SetPadding((int)innerMargin, (int)innerMargin, (int)innerMargin, (int)innerMargin);

                    
                    GradientDrawable drawable = new GradientDrawable();
                    drawable.SetCornerRadius((float)(size / 2));
                    drawable.SetColor((int)Color.Transparent);
                    drawable.SetStroke((int)(innerMargin / 1.5f), _ai.IsUseMagicNumber ? Color.ParseColor(_ai.GetLatestPercentColor()) : Color.White);

                    var tvNumber = new TextView(Context);
                    // A magic number gets larger text (40/2.5 = 16) than a percent (40/4.3 ≈ 9.3),
                    // times dp.
                    tvNumber.SetTextSize(global::Android.Util.ComplexUnitType.Px, (float)(CellHeight / (_ai.IsUseMagicNumber? 2.5f : 4.3f) * dp));
                    tvNumber.Typeface = Typeface.CreateFromAsset(Context.Assets, "Fonts/ABeeZee-Regular.otf");
                    tvNumber.SetTextColor(Color.White);
                    tvNumber.Text = _ai.MagicNumberOrPercent;
                    tvNumber.Gravity = GravityFlags.Center;
                    tvNumber.Background = drawable;
                    ll.AddView(tvNumber, new LinearLayout.LayoutParams(LP.MM));

                    _btnCrowBase = ll;
                }
                else
                    _btnCrowBase = CreateAwardButton(false, false, 0, Resource.Drawable.ai_notice, true, true);
            }
            else
                _btnCrowBase = CreateAwardButton(false, allAwards > 0, allAwards, Resource.Drawable.microphone_crown, true, allAwards == 0);

            // The button is a CellHeight square scaled by dp, so it fills the row's full height.
            _layout.AddView(_btnCrowBase, new LinearLayout.LayoutParams(LP.WW) {Width =  (int)(CellHeight * dp), Height = (int)(CellHeight * dp) });


			// The strip starts hidden. Its Visibility value is also the open/closed state that the
			// click handler below tests.
			_llAvards = new LinearLayout(Context) { Visibility = ViewStates.Invisible };
            // Tapping anywhere on the open strip, the cross button included, closes it.
            _llAvards.Click += (s, e) => ShowAwards(false);
            // Before opening, every cell's award controls are closed through _rv, so at most one
            // strip is open. With zero awards the handler returns after that step, leaving this
            // cell closed as well.
            _btnCrowBase.Click += (s, e) =>
            {
                if (_llAvards.Visibility == ViewStates.Invisible)
                {
                    _rv.HideAllAwardsControls();
                    if (allAwards == 0)
                        return;
                    ShowAwards(true);
                }
                else
                    ShowAwards(false);
            };
            _llAvards.SetGravity(GravityFlags.Center);
			GradientDrawable bgShape = new GradientDrawable();
            bgShape.SetColor(Color.White);
			bgShape.SetCornerRadius(CellHeight * dp / 2);
			_llAvards.Background = bgShape;
			// Award IDs 1 to 4 each get their own button with that ID's count. IDs above 4 are
			// only included in allAwards.
			int wowCount = _rmd.IAwards.Count(a => a.AwardID == 1);
            var btnWow = CreateAwardButton(false, wowCount > 0, wowCount, Resource.Drawable.q_wow_mic_crown, false);
            int smileCount = _rmd.IAwards.Count(a => a.AwardID == 2);
            var btnSmile = CreateAwardButton(false, smileCount > 0, smileCount, Resource.Drawable.smile_mic_crown, false);
            int thumbsCount = _rmd.IAwards.Count(a => a.AwardID == 3);
			var btnThumbs = CreateAwardButton(false, thumbsCount > 0, thumbsCount, Resource.Drawable.thumb_up_mic_crown, false);
            int goodJobCount = _rmd.IAwards.Count(a => a.AwardID == 4);
            var btnGoodJob = CreateAwardButton(false, goodJobCount > 0, goodJobCount, Resource.Drawable.good_job_mic_crown, false);

            // The cross button uses the selected style, a purple fill with a white icon, and has
            // no handler of its own; the strip's click closes it.
            var btnCross = CreateAwardButton(true, false, 0, Resource.Drawable.microphone_crown, false);
            
			_llAvards.AddView(btnWow, new LinearLayout.LayoutParams((int)(CellHeight * dp), (int)(CellHeight * dp)) { Gravity = GravityFlags.Center });
            _llAvards.AddView(btnSmile, new LinearLayout.LayoutParams((int)(CellHeight * dp), (int)(CellHeight * dp)) { Gravity = GravityFlags.Center });
			_llAvards.AddView(btnThumbs, new LinearLayout.LayoutParams((int)(CellHeight * dp), (int)(CellHeight * dp)) { Gravity = GravityFlags.Center });
			_llAvards.AddView(btnGoodJob, new LinearLayout.LayoutParams((int)(CellHeight * dp), (int)(CellHeight * dp)) { Gravity = GravityFlags.Center });
			_llAvards.AddView(btnCross, new LinearLayout.LayoutParams((int)(CellHeight * dp), (int)(CellHeight * dp)) { Gravity = GravityFlags.Center });

			var rlp = new RelativeLayout.LayoutParams(LP.WW);
			rlp.AddRule(LayoutRules.AlignParentRight);
			rlBase.AddView(_llAvards, rlp);

			this.AddView(rlBase);
			// Adding rlBase to the TableRow gave it TableRow.LayoutParams, which are cast here,
			// adjusted and assigned back. This fixes the row at CellHeight*dp high with a 3*dp
			// margin on every side.
			var tlp = (TableRow.LayoutParams)rlBase.LayoutParameters;
			tlp.Height = (int)(CellHeight * dp);
            tlp.LeftMargin = (int)(3 * dp);
			tlp.RightMargin = (int)(3 * dp);
			tlp.TopMargin = (int)(3 * dp);
			tlp.BottomMargin = (int)(3 * dp);
			rlBase.LayoutParameters = tlp;
        }
    
		public void ShowAwards(bool isShow)
        {
			// The strip and the crown button always have opposite visibility.
			_llAvards.Visibility = isShow ? ViewStates.Visible : ViewStates.Invisible;
            _btnCrowBase.Visibility = isShow ? ViewStates.Invisible : ViewStates.Visible;
        }

        /// <summary>
        /// isSelected chooses a purple fill with a white icon, or a white fill with a purple icon.
        /// showNumber shows the count badge. isCollapsed adds a transparent stroke to the plain
        /// background and makes the selected background's stroke transparent. isDisabled fades the
        /// white fill to alpha 50.
        /// </summary>
        public LinearLayout CreateAwardButton(bool isSelected, bool showNumber, int number, int iconResource, bool isCollapsed = false, bool isDisabled = false)
		{
            Color purpleColor = Color.ParseColor("#7C98FF");
            LinearLayout ll = new LinearLayout(Context);
            ll.SetGravity(GravityFlags.Center);
			GradientDrawable bgShape = new GradientDrawable();
			bgShape.SetColor(isDisabled ? Color.White.SetAlpha(50) : Color.White);
            bgShape.SetCornerRadius(CellHeight * dp / 2);
            if (isCollapsed)
                bgShape.SetStroke((int)(CellHeight * dp / 4), Color.Transparent);

            GradientDrawable bgSelectedShape = new GradientDrawable();
			bgSelectedShape.SetColor(purpleColor);
			bgSelectedShape.SetCornerRadius(CellHeight * dp / 2);
            bgSelectedShape.SetStroke((int)(CellHeight * dp / 4 / 2), isCollapsed ? Color.Transparent : Color.White);


			ll.Background = isSelected ? bgSelectedShape : bgShape;
			ImageView iv = new ImageView(Context);
			iv.SetScaleType(ImageView.ScaleType.FitStart);
			iv.SetAdjustViewBounds(true);
			iv.SetColorFilter(isSelected ? Color.White : purpleColor);
			iv.SetImageResource(iconResource);
            RelativeLayout rl = new RelativeLayout(Context);
            // The icon is CellHeight - CellHeight/2.5 wide, so 24*dp for 40, and centred. Its
            // height follows from AdjustViewBounds.
            RelativeLayout.LayoutParams ivparams = new RelativeLayout.LayoutParams(LP.WW) { Width = (int)((CellHeight - (CellHeight / 2.5f)) * dp) };
			ivparams.AddRule(LayoutRules.CenterInParent);
           
            RelativeLayout.LayoutParams tvparams = new RelativeLayout.LayoutParams(LP.WW);
            tvparams.AddRule(LayoutRules.AlignParentBottom);
            tvparams.AddRule(LayoutRules.AlignParentRight);
            // This is the badge in the bottom-right corner. With 40 it has 5 horizontal padding, a
            // radius of 8 and a 1 white stroke, each times dp, and text the same size as the small
            // labels.
            Dp size = CellHeight * dp;

            var tv = new TextView(Context) { };
            tv.SetPadding((int)(size/4/2), 0,(int)(size / 4 / 2), 0);
            tv.SetTextSize(global::Android.Util.ComplexUnitType.Px, (float)(CellHeight / 4 * dp));
            tv.Typeface = Typeface.CreateFromAsset(Context.Assets, Settings.InstructionsFont);
            tv.SetTextColor(Color.White);
            tv.Text = number.ToString();
            tv.Gravity = GravityFlags.Center;

            GradientDrawable numberBorderNCenterbg = new GradientDrawable();
			numberBorderNCenterbg.SetCornerRadius(size / 5);
			numberBorderNCenterbg.SetColor(Resource.Color.base_color.ToColor(Context));
			numberBorderNCenterbg.SetStroke((int)(size / 4 / 6), Color.White);
            tv.Background = numberBorderNCenterbg;

			rl.AddView(iv, ivparams);
			rl.AddView(tv, tvparams);
            // The badge is always built and holds the number even when it is hidden.
            tv.Visibility = showNumber ? ViewStates.Visible : ViewStates.Invisible;
			// The content is 30*dp wide for CellHeight 40, inside a container that callers size to
			// the full CellHeight.
			ll.AddView(rl, new LinearLayout.LayoutParams(LP.WW) { Width = (int)((CellHeight - (CellHeight / 4)) * dp), Gravity = GravityFlags.Center });
            
			return ll;
        }

        public void SetInitialBG()
		{
			GradientDrawable bgShape = new GradientDrawable();
			var color = Color.White;
            // Alpha 30 of 255 gives a faint translucent white.
            color.A = ((byte)30);
			bgShape.SetColor(color);
			Dp cornerRadius = CellHeight * dp;
			// A radius of half of CellHeight*dp rounds the ends of the row into a pill.
			bgShape.SetCornerRadius(cornerRadius / 2);
			_layout.Background = bgShape;
        }
		public void UnregisterEvents()
		{
		}

		public void RegisterEvents()
		{
		}

		/// <summary>
		/// RegisterEvents and UnregisterEvents follow the view's attach and detach; their bodies
		/// hold no code.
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
        /// Capitalises only the first character, using the current culture, and leaves the rest as
        /// is, so "english" becomes "English". Null or empty input gives an empty string, which
        /// renders as ", level 3".
        /// </summary>
        static string UppercaseFirst(string s)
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
