/*
 * Builds the reading-result strip, the page tabs and the award markers for a book view, and
 * answers questions about the open book's type and mode. DrawTestResultProgress turns a page's or
 * the whole book's AI reading results into a colored bar. CreateTabs and CreateTabsA add one view
 * per page, tagged "Page_{n}" and "PageI_{n}", and later code finds those views again by the same
 * tags. The Is* checks read the book from BookVM, model or _bvm, taking the first one that is not
 * null. SetTaskIsReaded restyles the task button depending on whether its task has been viewed.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Media;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Common;
using Common.AV;
using Common.Enums;
using belveDex.Android.Activities.Books;
using belveDex.Android.Activities.Books.Controls;
using belveDex.Android.Extensions;
using belveDex.Android.UIHelpers;
using Java.IO;
using Model;
using ViewModel;
using static System.Net.Mime.MediaTypeNames;
using Font = Common.Enums.Font;
using Math = System.Math;
using Activity = Android.App.Activity;
using System.Collections.Concurrent;

namespace belveDex.Android.Activities.Books
{
	public partial class BookView : BaseView, IAudioController, IRecorderController, ICaptionContainerView
	{
		/// <summary>
		/// Returns a layout holding a like icon, one colored square per entry in
		/// AiResultsViewModel.ColorsHex, a dislike icon and a round score label. A pageIndex of -1
		/// uses the whole book's results; any other value uses that page's entry in
		/// DataPageResults. If there is no results view model, or the score works out to zero, the
		/// layout comes back empty.
		/// </summary>
		LinearLayout DrawTestResultProgress(bool isHorisontal = true, int pageIndex = -1)
		{
			// Sizes scale with the shorter screen side. At 1080x1920 the horizontal bar gets n =
			// 90 and n50 = 54, while the vertical bar gets n = 1080 / 16 = 67 and n50 = 33.
			int n = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 12;
			int n50 = Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels) / 20;
			if (!isHorisontal)
			{
				n = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 16;
				n50 = n / 2;
			}
			LinearLayout layTestResult = new LinearLayout(Context);
			if (!isHorisontal)
			{
				int ln20 = Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels) / 40;
				layTestResult.SetPadding(ln20, 0, 0, 0);
			}
			layTestResult.Orientation = isHorisontal ? Orientation.Horizontal : Orientation.Vertical;
			layTestResult.SetGravity(GravityFlags.Center);
			if (_aiResultsViewModel == null) return layTestResult;

			double percentCorrectReadingWords = 0;
			bool isUseMagicNumber = false;
			int magicNumber = 0;
			string magicNumberOrPercent = "";
			// If the page has no stored result, every value stays zero, passedNumber becomes 0 and
			// the method returns the empty layout.
			if (pageIndex > -1 && _aiResultsViewModel.DataPageResults.ContainsKey(pageIndex))
			{
				belveDexASR results = _aiResultsViewModel.DataPageResults[pageIndex];
				percentCorrectReadingWords = results.PercentCorrectReadingWords < 0 ? 0 : results.PercentCorrectReadingWords;
				// Above 86 percent correct, the page shows its magic number. At 86 or below, it
				// shows the display percentage followed by "%".
				isUseMagicNumber = percentCorrectReadingWords > 86;
				magicNumber = results.MagicNumber < 0 ? 0 : results.MagicNumber;
				if(percentCorrectReadingWords <= 86)
					magicNumberOrPercent = (results.DisplayPercentCorrectReadingWords < 0 ? 0 : results.DisplayPercentCorrectReadingWords) + "%";
				else
					magicNumberOrPercent = (magicNumber < 0 ? 0 : magicNumber).ToString();
			}
			bool isUsedMagicNumber = pageIndex == -1 ? _aiResultsViewModel.IsUseMagicNumber : isUseMagicNumber;
			int passedNumber = 0;
			if (pageIndex == -1)
				passedNumber = isUsedMagicNumber ? _aiResultsViewModel.MagicNumber : (int)(_aiResultsViewModel.PercentCorrectReadingWords == 0 ? 0 : _aiResultsViewModel.PercentCorrectReadingWords / 10);
			else
			{
				// In percent mode the shown text is parsed back, rounded and divided by ten to
				// give the number of filled squares. For example, "74%" gives 74 / 10, which
				// truncates to 7 squares.
				passedNumber = isUsedMagicNumber ? magicNumber : (int)(percentCorrectReadingWords == 0 ? 0 : Math.Round(double.Parse(magicNumberOrPercent.Replace("%", ""))) / 10);
			}
			
			if (passedNumber == 0) return layTestResult;

			var defColor = Color.ParseColor("#007AFF");
			List<LinearLayout> layControls = new List<LinearLayout>();
			Color passedColor = Color.Gray;
			// passedColor ends as the color of the last filled square, at index passedNumber - 1,
			// or of the last entry if passedNumber goes past the list. The label border uses this
			// color.
			for (int i = 0; i < AiResultsViewModel.ColorsHex.Count; i++)
			{
				Color nextColor = isUsedMagicNumber ? Color.ParseColor(AiResultsViewModel.ColorsHex[i]) : defColor;
				if (i < passedNumber)
					passedColor = nextColor;
			}

			if (!isHorisontal)
			{
				// The vertical bar adds squares in reverse order, so the filled squares start at
				// the bottom, next to the like icon.
				for (int i = AiResultsViewModel.ColorsHex.Count - 1; i >= 0; i--)
				{
					LinearLayout layColorRect = new LinearLayout(Context);
					Color nextColor = isUsedMagicNumber ? Color.ParseColor(AiResultsViewModel.ColorsHex[i]) : defColor;
					// Squares at or beyond passedNumber get a fixed unfilled color. Filled squares
					// use the palette in magic-number mode and a single fixed color otherwise.
					layColorRect.SetBackgroundColor(i < passedNumber ? nextColor : Color.ParseColor("#C6C6C6"));
					layControls.Add(layColorRect);
				}
			}
			else
			{
				for (int i = 0; i < AiResultsViewModel.ColorsHex.Count; i++)
				{
					LinearLayout layColorRect = new LinearLayout(Context);
					Color nextColor = isUsedMagicNumber ? Color.ParseColor(AiResultsViewModel.ColorsHex[i]) : defColor;
					layColorRect.SetBackgroundColor(i < passedNumber ? nextColor : Color.ParseColor("#C6C6C6"));
					layControls.Add(layColorRect);
				}
			}

			// b sets the label's border width (b * 2) and the vertical gaps. The corner radius of
			// n on an n-by-n label makes it round.
			int b = n / 20;
			TextView lbl = new TextView(Context);
			GradientDrawable grad = new GradientDrawable();
			grad.SetColor(Color.White);
			grad.SetStroke(b * 2, passedColor);
			grad.SetCornerRadius(n);
			lbl.Background = grad;
			lbl.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
			var controlValue = pageIndex == -1 ? _aiResultsViewModel.MagicNumberOrPercent : magicNumberOrPercent;
			// A vertical percent label showing "100" gets half-size text so the longer string fits
			// the small circle.
			if (!isHorisontal && !isUsedMagicNumber && controlValue.Contains("100"))
				lbl.SetTextSize(ComplexUnitType.Px, (int)(n50 * 0.5f));
			else
				lbl.SetTextSize(ComplexUnitType.Px, isUsedMagicNumber ? n50 : (int)(n50 * 0.7f));
			lbl.Gravity = GravityFlags.Center;
			lbl.SetTextColor(Color.Rgb(0, 40, 80));
			lbl.Text = controlValue;

			ImageView imLike = new ImageView(Context);
			imLike.SetScaleType(ImageView.ScaleType.CenterInside);
			imLike.SetAdjustViewBounds(true);
			imLike.SetImageResource(Resource.Drawable.Good);
			imLike.SetColorFilter(isUsedMagicNumber ? Color.Rgb(80, 194, 44) : Color.Rgb(0, 122, 255));
			ImageView imDis = new ImageView(Context);
			imDis.SetScaleType(ImageView.ScaleType.CenterInside);
			imDis.SetAdjustViewBounds(true);
			imDis.SetImageResource(Resource.Drawable.Disappointing);
			imDis.SetColorFilter(isUsedMagicNumber ? Color.Rgb(80, 194, 44) : Color.Rgb(0, 122, 255));

			LinearLayout layLike = new LinearLayout(Context);
			layLike.SetPadding(n / 10, n / 10, n / 10, n / 10);
			layLike.AddView(imLike, LP.MM);
			LinearLayout layDis = new LinearLayout(Context);
			layDis.SetPadding(n / 10, n / 10, n / 10, n / 10);
			layDis.AddView(imDis, LP.MM);
			// The horizontal order is like, squares, dislike, label. The vertical order is label,
			// dislike, squares, like.
			if (isHorisontal)
			{
				layTestResult.AddView(layLike, new LinearLayout.LayoutParams(n, n) { RightMargin = (int)(5 * lu) });

				for (int i = 0; i < layControls.Count; i++)
					layTestResult.AddView(layControls[i], new LinearLayout.LayoutParams((int)(n * 0.7f), (int)(n * 0.7f)) { LeftMargin = (int)(2f * lu), RightMargin = (int)(2f * lu) });

				layTestResult.AddView(layDis, new LinearLayout.LayoutParams(n, n) { LeftMargin = (int)(5 * lu) });
				layTestResult.AddView(lbl, new LinearLayout.LayoutParams(n, n) { LeftMargin = (int)(5 * lu) });
			}
			else
			{
				layTestResult.AddView(lbl, new LinearLayout.LayoutParams(n, n) { BottomMargin = b * 2 });
				layTestResult.AddView(layDis, new LinearLayout.LayoutParams(n, n) { BottomMargin = (int)(b * 1.5f) });
				for (int i = 0; i < layControls.Count; i++)
					layTestResult.AddView(layControls[i], new LinearLayout.LayoutParams((int)(n * 0.7f), (int)(n * 0.7f)) { TopMargin = b, BottomMargin = b });

				layTestResult.AddView(layLike, new LinearLayout.LayoutParams(n, n) { TopMargin = (int)(b * 1.5f) });
			}
			return layTestResult;
		}

		/// <summary>
		/// For each page numbered above zero that has recording metadata, sets the metadata's
		/// PageIndex to -1 and asks the report view model to delete that recording. Any exception
		/// is logged and then rethrown to the caller.
		/// </summary>
		void DeleteBookRecordings()
		{
			try
			{
				bool isSuccess = false;
				var pageNumbers = BaseViewModel.CurrentBookVM.PageNumbers.Where(s => s > 0);
				foreach (int pageIndex in pageNumbers)
				{
					var rm = BookRecordingViewModel.GetPageRecMetaData(pageIndex);
					if (rm != null)
					{
						rm.PageIndex = -1;
						isSuccess = _reportViewModel.DeleteBookRecording(rm);
					}
				}
			}
			catch (Exception ex)
			{
				LogWriter.LogMessage("Exception DeleteBookRecordings " + ex.Message, LogVerbosity.Error);
				throw;
			}
		}

		/// <summary>
		/// Opens the task view by simulating a click on the task button, so it runs whatever click
		/// handler the button has. Does nothing if the button doesn't exist.
		/// </summary>
		public void OpenTaskView()
		{
			if (_btTask == null)
				return;

			_btTask.CallOnClick();
		}

		/// <summary>
		/// Restyles the task button as a round badge. At 1080 px on the shorter side, splashHeight
		/// is 108, boardDiameter is 108 - 9 * 2 = 90, and the stroke is 90 / 12 = 7 px.
		/// </summary>
		public void SetTaskIsReaded()
		{
				if(!(_btTask == null || BookVM == null))
				{
					var colorCloudbutton = Resource.Color.colorCloudbutton.ToColor(Context);
					int splashHeight = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 10;
					int boardDiameter = splashHeight - splashHeight / 12 * 2;
					int boardLineWidth = boardDiameter / 12;
					int boardMargin = boardDiameter / 12;
					var imageView = _btTask.GetChildAt(0) as ImageView;
					// A viewed task gets a white fill with a colored ring and a colored icon. An
					// unviewed task gets a solid colored fill with a white video icon.
					if (BookVM.IsTaskViewed == true)
					{
						var shape = new GradientDrawable();
						var colorStroke = colorCloudbutton;
						shape.SetColor(Color.White);
						shape.SetCornerRadius(boardDiameter / 2);
						shape.SetStroke(boardLineWidth, colorStroke);
						_btTask.Background = shape;

						if (_bookOwner.ID == BaseViewModel.CurrentUser.ID && _bookOwner.UserEnumType != UserType.Teacher)
							imageView.SetImageResource(Resource.Drawable.reading_icon);
						else
						{
							// Other users' books show the video icon only when the highest
							// recording key reaches 900000000, the same threshold IsTaskMode
							// applies to the current page index.
							if (!BookRecordingViewModel.Recordings.Any() || BookRecordingViewModel.Recordings.Keys.Max() < 900000000)
								imageView.SetImageResource(Resource.Drawable.reading_icon);
							else
								imageView.SetImageResource(Resource.Drawable.video_icon);
						}
						imageView.SetColorFilter(colorCloudbutton);

					}
					else
					{
						var shape = new GradientDrawable();
						var colorStroke = colorCloudbutton;
						shape.SetColor(colorStroke);
						shape.SetCornerRadius(boardDiameter / 2);
						shape.SetStroke(boardLineWidth, colorStroke);
						_btTask.Background = shape;

						imageView.SetImageResource(Resource.Drawable.video_icon);
						imageView.SetColorFilter(Color.White);
					}
				}
		}

		public bool IsTaskMode()
		{
			// Task mode means the current page index is at or above the 900000000 threshold, not a
			// regular page number.
			return BookVM != null && BookVM.CurrentPageIndex >= 900000000;
		}

		public bool IsTestBook()
		{
			// BookVM, then model, then _bvm: the first one that is not null decides the answer. If
			// all three are null, the result is false.
			if (BookVM != null)
				return BookVM.IsTestBook;
			if (model != null)
				return model.IsTestBook;
			if (_bvm != null)
				return _bvm.IsTestBook;
			return false;
		}

		public bool IsAssessment()
		{
			if (BookVM != null)
				return BookVM.BookType == BookType.Assessment;
			if (model != null)
				return model.BookType == BookType.Assessment;
			if (_bvm != null)
				return _bvm.BookType == BookType.Assessment;
			return false;
		}

		/// <summary>
		/// True only for books whose ID is 1036 or 1044, looked up in the same BookVM, model, _bvm
		/// order.
		/// </summary>
		public bool IsMH()
		{
			if (BookVM != null)
				return BookVM.ID == 1036 || BookVM.ID == 1044;
			if (model != null)
				return model.ID == 1036 || model.ID == 1044;
			if (_bvm != null)
				return _bvm.ID == 1036 || _bvm.ID == 1044;
			return false;
		}

		/// <summary>
		/// AI support is ruled out first for IsMH books, then allowed only for English, German,
		/// Afrikaans and SAsl books.
		/// </summary>
		public bool IsAI()
		{
			if (IsMH())
				return false;
			if (BookVM != null)
				return BookVM.Language == Language.English || BookVM.Language == Language.German || BookVM.Language == Language.Afrikaans || BookVM.Language == Language.SAsl;
			if (model != null)
				return model.BookLanguage == Language.English || model.BookLanguage == Language.German || model.BookLanguage == Language.Afrikaans || model.BookLanguage == Language.SAsl;
			if (_bvm != null)
				return _bvm.BookLanguage == Language.English || _bvm.BookLanguage == Language.German || _bvm.BookLanguage == Language.Afrikaans || _bvm.BookLanguage == Language.SAsl;
			return false;
		}

		public bool IsAIResult()
		{
			return _isAIResult;
		}

		/// <summary>
		/// Hides the task splash and shows the task controls again. The visibility check turns
		/// repeated calls into no-ops.
		/// </summary>
		public void CancelTask()
		{
			if (Context != null && rlTaskSplash != null && rlTaskSplash.Visibility == ViewStates.Visible)
			{
				rlTaskSplash.Visibility = ViewStates.Invisible;
				SetTaskVisibility(true);
			}
		}

		/// <summary>
		/// The inverse of CancelTask: it shows the splash and hides the task controls, and only
		/// acts when the splash isn't already visible.
		/// </summary>
		public void ShowTask()
		{
			if (Context != null && rlTaskSplash != null && rlTaskSplash.Visibility != ViewStates.Visible)
			{
				rlTaskSplash.Visibility = ViewStates.Visible;
				SetTaskVisibility(false);
			}
		}

		/// <summary>
		/// Always hides the font chooser when it exists. No branch of this method makes it visible.
		/// </summary>
		void SetChangeFontVisibility()
		{
			if (_fvc != null)
				_fvc.Visibility = ViewStates.Gone;
		}


		/// <summary>
		/// Caches the user's font choice for the book language in _f, then loads the matching font
		/// asset into tf. Comic with language 2 uses a different typeface stored as .ttf, and every
		/// other case loads an .otf file. Unrecognized fonts fall back to ABeeZee.
		/// </summary>
		private void SetFont(ref Typeface tf)
		{
			_f = BaseViewModel.CurrentUserViewModel.GetFontForLanguage((Language)_booklanguage);

			string f = "ABeeZee-Regular";
			if (_f == Font.Comic)
			{
				f = "MemimasPro-MediumItalic";
				if (_booklanguage == 2)
					f = "Bienchen_SAS_OpenType";
			}
			else if (_f == Font.Arial)
				f = "ABeeZee-Regular";
			else if (_f == Font.Dyslexic)
				f = "OpenDyslexic-Regular";
			else
				f = "ABeeZee-Regular";

			string fileExtenstion = _f == Font.Comic && _booklanguage == 2 ? "ttf" : "otf";
			tf = Typeface.CreateFromAsset(Activity.Assets, $"Fonts/{f}.{fileExtenstion}");
		}

		/// <summary>
		/// Picks the pages an assessment shows and rebuilds BookVM.PagesAlowedForRewriting to match
		/// them. The result maps tab position (0, 1, 2, ...) to page number.
		/// </summary>
		Dictionary<int, int> FillPageDictionary()
		{
			Dictionary<int, int> dicPages = new Dictionary<int, int>();
			BookVM.PagesAlowedForRewriting.Clear();
			if(Pages4Check != null)
			{
				// Pages already picked but not yet checked (value false) are reused, in dictionary
				// order, so the same pages come back after a rebuild.
				if (Pages4Check.Any(s=> s.Value == false))
				{
					var count = 0;
					foreach (var pages in Pages4Check.Where(s => s.Value == false))
					{
						var nextPageNumber = pages.Key;
						dicPages.Add(count, nextPageNumber);
						BookVM.PagesAlowedForRewriting.Add((99, nextPageNumber));
						count++;
					}
					return dicPages;
				}
			}
			
			// Otherwise, draws three distinct integers from 1 to PageNumbers.Count - 2, because
			// Random.Next's upper bound is exclusive. A repeated draw undoes the loop step with
			// i-- and tries again.
			Random rand = new Random();
			int itteration = 0;
			dicPages = new Dictionary<int, int>();
			Pages4Check = new Dictionary<int, bool>();
			for (int i = 0; i < 3; i++)
			{
				int next = rand.Next(1, BookVM.PageNumbers.Count - 1);
				if (!dicPages.ContainsValue(next))
				{
					dicPages.Add(i, next);
					BookVM.PagesAlowedForRewriting.Add((99, next));
					Pages4Check.Add(next, false);
				}
				else
					i--;
				itteration++;
				// The 1000-draw cap stops the loop when a short book has fewer than three distinct
				// values. In that case fewer than three pages are returned.
				if (itteration > 1000)
					break;
			}
			return dicPages;
		}
		/// <summary>
		/// Fills _pagesShowen, then adds a round tab for each page, sized nTabsWidthHeight and
		/// tagged with its page number.
		/// </summary>
		void CreateTabs(int nTabsWidthHeight)
		{
			if (BookVM == null)
				return;

			if (IsAssessment())
			{
				// Assessments choose their pages only once. They jump to the first chosen page,
				// and also set it as current if the current index is still 0.
				if (!_pagesShowen.Any())
				{
					_pagesShowen = FillPageDictionary();
					if (BookVM.CurrentPageIndex == 0)
						BookVM.CurrentPageIndex = _pagesShowen[0];

					BookVM.ChangePage(_pagesShowen[0], true, true);
				}
			}
			else
			{
				// Regular books map each position in PageNumbers to its page number. Positions
				// already present are left as they are.
				for (int i = 0; i < BookVM.PageNumbers.Count; i++)
				{
					if(!_pagesShowen.ContainsKey(i))
					{
						_pagesShowen.Add(i, BookVM.PageNumbers[i]);
					}
				}
			}

			foreach (var pageNumber in _pagesShowen.Values)
			{
				if (_tabsLayout != null)
				{
					var dmyV = _tabsLayout.FindViewWithTag($"Page_{pageNumber}");
					// If a tab for this page already exists, the whole method returns, so no later
					// pages get tabs either.
					if (dmyV != null)
						return;
				}

				RelativeLayout lay = new RelativeLayout(Context);
				lay.SetGravity(GravityFlags.Center);
				var tabStrip = new TextView(Context);
				var tabBack = new GradientDrawable();
				tabBack.SetShape(ShapeType.Oval);
				tabBack.SetColor(_ControlsColor.SetAlpha(30));
				tabStrip.Background = tabBack;
				tabStrip.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
				tabStrip.SetTextSize(ComplexUnitType.Sp, 16);
				tabStrip.SetTextColor(Color.Black);
				tabStrip.Gravity = GravityFlags.Center;
				tabStrip.Tag = $"Page_{pageNumber}";
				// Tab clicks are ignored in assessments. During a feedback recording a click is
				// also ignored, unless play-to-the-end is on, in which case the click turns
				// autoplay off instead.
				tabStrip.Click += (s, e) =>
				{
					if (BookVM != null && !IsAssessment())
					{
						string dmy = ((s as TextView)?.Tag).ToString().Replace("Page_", "");
						if (_tsc != null && _tsc.PlayRecordsToTheEnd)
						{
							_tsc.PlayRecordsToTheEnd = false;
							_autoplayedPageIndex = -1;
						}
						else
						{
							if (_tsc != null && IsFeedBack && _tsc.CurrentRecordingView == ToolStripControl.RecordingViewType.Recording)
								return;
						}



						// Clears the label of the previously current tab and resets its background
						// before the page switch moves the selection.
						var tab = _tabsLayout.FindViewWithTag($"Page_{BookVM.CurrentPageIndex}");
						if (tab != null)
						{
							if (tab is TextView txt)
							{
								tab.Background = tabBack;
								(tab as TextView).Text = string.Empty;
							}
						}

						if (BookVM != null)
						{
							// The order matters: audio is stopped and cancelled and page states
							// are cleared before ChangePage runs, and the tool strip is redrawn
							// after the new page is set.
							QuitAudio(false);
							if (BookVM != null)
								BookVM.AudioCancelled();
							ClearPagesStates();
							SetCurrentPage();
							BookVM.ChangePage(Int32.Parse(dmy), true, true);
							RedrawTestBookToolStrip();
						}
					}
				};
				LinearLayout.LayoutParams tabStripParams = new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Center };
				tabStripParams.Weight = 1f;

				var marker = new ImageView(Context);
				marker.SetScaleType(ImageView.ScaleType.CenterInside);
				marker.SetAdjustViewBounds(true);
				marker.Tag = $"PageI_{pageNumber}";
				RelativeLayout.LayoutParams imMarkerPars = new RelativeLayout.LayoutParams(LP.WW) { Width = nTabsWidthHeight, Height = nTabsWidthHeight / 2 };
				imMarkerPars.AddRule(LayoutRules.CenterVertical);

				var stripLay = new LinearLayout.LayoutParams(LP.WW) { Width = nTabsWidthHeight, Height = nTabsWidthHeight, Gravity = GravityFlags.Center };
				lay.AddView(tabStrip, stripLay);
				lay.AddView(marker, imMarkerPars);
				_tabsLayout.AddView(lay, tabStripParams);
			}
		}

		/// <summary>
		/// Works out page i's award, writes its drawable to res and returns the award ID. It
		/// returns -1 and leaves res untouched unless the book owner or the current user is a
		/// teacher.
		/// </summary>
		public int SetAvard(int i, ref int res)
		{
			int award = -1;
			if (_bookOwner.UserEnumType != UserType.Teacher && BaseViewModel.CurrentUser.UserEnumType != UserType.Teacher)
				return award;
			var records = BookRecordingViewModel.Recordings;
			if (records != null)
				if (records.ContainsKey(i))
					if (BookVM.IsPageRecorded(i))
					{
						var curRM = records[i];
						// Only the first award with a positive ID counts. For example, award 2
						// maps to ClockOrange. An award of 0 or an unknown ID leaves the empty
						// drawable.
						var awAw = curRM.IAwards.FirstOrDefault(a => a.AwardID > 0);
						if (awAw != null)
							award = awAw.AwardID;
					}
			res = Resource.Drawable.empty;
			switch (award)
			{
				case 0: res = Resource.Drawable.empty; break;
				case 1: res = Resource.Drawable.StarYellow; break;
				case 2: res = Resource.Drawable.ClockOrange; break;
				case 3: res = Resource.Drawable.BrainBlue; break;
				case 4: res = Resource.Drawable.StarYellowBlueDots; break;
			}

			// When the award row already has a view for this page, its marker is updated in place
			// and -100 is returned. The -100 tells CreateTabsA not to add a duplicate.
			if (_awardsLayout != null)
			{
				var dmyV = _awardsLayout.FindViewWithTag($"Page_{i}");
				if (dmyV != null)
				{
					var dmyMark = _awardsLayout.FindViewWithTag($"PageI_{i}");
					if (dmyMark != null)
					{
						dmyMark.Visibility = award > 0 ? ViewStates.Visible : ViewStates.Invisible;
						(dmyMark as ImageView)?.SetImageResource(res);
					}
					return -100;
				}
			}
			return award;
		}

		/// <summary>
		/// Adds one award marker per page to _awardsLayout. Each marker is two-thirds of the tab
		/// height, tinted with the controls color, and hidden when the page has no award.
		/// </summary>
		void CreateTabsA(int nTabsWidthHeight)
		{
			var nTabsWidthHeightA = (int)(nTabsWidthHeight / 1.5f);
			if (BookVM == null)
				return;

			foreach (var pageNumber in BookVM.PageNumbers)
			{
				var award = -1;
				// award receives the drawable resource ID through ref, while award0 is the award
				// ID itself, or -100 if this page already has a view.
				var award0 = SetAvard(pageNumber, ref award);
				if (award0 != -100)
				{
					RelativeLayout lay = new RelativeLayout(Context);
				lay.Tag = $"Page_{pageNumber}";
					lay.SetGravity(GravityFlags.Center);

					var marker = new ImageView(Context);
					marker.Tag = $"PageI_{pageNumber}";
					if (award0 > 0)
						marker.SetImageResource(award);
					marker.Visibility = award0 > 0 ? ViewStates.Visible : ViewStates.Invisible;
					marker.SetScaleType(ImageView.ScaleType.FitStart);
					marker.SetAdjustViewBounds(true);
					marker.SetColorFilter(_ControlsColor);
					LinearLayout.LayoutParams imMarkerPars = new LinearLayout.LayoutParams(LP.WW){ Gravity = GravityFlags.Center};
					imMarkerPars.Weight = 1f;
					var stripLay = new LinearLayout.LayoutParams(LP.WW) { Width = nTabsWidthHeight, Height = nTabsWidthHeightA, Gravity = GravityFlags.Center };

					lay.AddView(marker, stripLay);
					_awardsLayout.AddView(lay, imMarkerPars);
				}
			}
		}

		/// <summary>
		/// A subscriber to the book's language gets access unless they are a teacher. A teacher
		/// gets access only to the first book in the list or to books at or below their reading
		/// level for that language.
		/// </summary>
		public bool IsAccessible(BookChoiceViewModel bcVM)
		{
			bool isStudent = BaseViewModel.CurrentUser.UserEnumType == UserType.Teacher;
			if (BaseViewModel.IsUserSubscribedByLanguage(bcVM.BookLanguage))
				return !isStudent || (bcVM.BookChoice.IsFirstInList || bcVM.ReadingLevel <= BaseViewModel.CurrentUser.GetReadingLevelForLanguage(bcVM.BookLanguage));

			// Without a subscription, the user whose ID matches the book's TimestamperID can open
			// it. Everyone else can open only the first book in the list.
			if (bcVM.BookChoice.TimestamperID == BaseViewModel.CurrentUser.ID)
				return true;

			return bcVM.BookChoice.IsFirstInList;
		}
	}
}
