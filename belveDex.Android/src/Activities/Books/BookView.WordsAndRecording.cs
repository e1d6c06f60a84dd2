/*
 * Builds and manages the word-by-word text of a book page and the recording controls of the book
 * view. DrawText turns each IWord into a WordView with fade animators, touch, click and long-click
 * handlers, stores it in _layers by word ID, and then populateText flows all stored views into
 * horizontal rows inside _textLayout. Touch handling hit-tests every WordView in _layers so a
 * finger dragged across the page highlights the word under it, and vertical swipes on a word step
 * the view between AllBookView, Standard and FullScreen. The remaining members forward narration
 * seeking, recording start, stop and switching, timestamp editing and metadata mailing to the view
 * model, NarrationMgr and RecorderMgr.
 */
using Android.Animation;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Common;
using Common.AV;
using Common.Enums;
using belveDex.Android.Activities.Books.Controls;
using belveDex.Android.Helpers;
using belveDex.Android.UIHelpers;
using Model;
using Plugin.CurrentActivity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime;
using System.Runtime.CompilerServices;
using ViewModel;
using File = System.IO.File;
using Font = Common.Enums.Font;
using Colors = Common.Colors;
using Object = Java.Lang.Object;
using Path = System.IO.Path;
using Point = Android.Graphics.Point;
using Stream = System.IO.Stream;

namespace belveDex.Android.Activities.Books
{
	public partial class BookView : BaseView, IAudioController, IRecorderController,ICaptionContainerView, IWordView
	{
		/// <summary>
		/// Static, so one recorder is shared by every BookView; it is created on first read and
		/// registered with AVManager once, before any caller receives it.
		/// </summary>
		public static IAVRecorder Recorder
		{
			get
			{
				if (_recorder == null)
				{
					_recorder = new AVRecorderAndroid.Recorder();
					AVManager.SetRecorder(_recorder);
				}
				return _recorder;
			}

		}

		/// <summary>
		/// Measure-only twin of the LinearLayout overload: it runs the same row-breaking rule to
		/// predict the text height without adding any views. Usable width is the larger screen side
		/// minus a tenth of the smaller side on each edge minus 40 * lu; for a 1080x1920 screen
		/// that is 1920 - 216 - 40 * lu.
		/// </summary>
		private int populateText(WordView[] views, Context mContext, float fontSize)
		{
			int smallestScreenWidth = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels);
			int largestScreenWidth = Math.Max(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels);
			int smallMargin = smallestScreenWidth / 10;

			//page content
			int TotalDisplayContentWidth = largestScreenWidth - (smallMargin * 2) - (int)(10 * lu * 4);

			int currentRowWidthTotal = 0;
			int viewHeight = 0;

			for (int i = 0; i < views.Length; i++)
			{
				// Measure(0, 0) passes an unspecified measure spec, so each view reports its
				// natural single-line size.
				views[i].Measure(0, 0);
				currentRowWidthTotal += views[i].MeasuredWidth;
				// The first view's height stands for the first row; each later row break adds the
				// height of the view that starts the new row.
				if (viewHeight == 0)
				{
					viewHeight += views[i].MeasuredHeight;
				}

				// A row breaks when the running width reaches the limit, when this word starts
				// with a newline marker, or when the previous word ended with one. The breaking
				// word opens the new row, so the running width restarts at its own width rather
				// than zero.
				if (currentRowWidthTotal >= TotalDisplayContentWidth ||
					StartsWithNewline(views[i].Word.Spelling) ||
					i > 0 && EndsWithNewline(views[i - 1].Word.Spelling))
				{
					viewHeight += views[i].MeasuredHeight;
					currentRowWidthTotal = views[i].MeasuredWidth;
				}
			}

			// A single word wider than a row gets a fixed height of a third of the smaller screen
			// side instead of the measured row height.
			if (views.Length == 1 && currentRowWidthTotal >= TotalDisplayContentWidth) // only 1 looo long word
			{
				var fakeheight = (int)(Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 3.0);
				return fakeheight;
			}

			return viewHeight;
		}

		/// <summary>
		/// Clears ll and rebuilds it as a stack of horizontal rows, each word wrapped in its own
		/// horizontal LinearLayout, using the same width limit and break rule as the measure-only
		/// overload, and returns the resulting height.
		/// </summary>
		private int populateText(LinearLayout ll, WordView[] views, Context mContext, float fontsize)
		{
			ll.RemoveAllViews();

			//determine page layout 
			int smallestScreenWidth = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels);
			int largestScreenWidth = Math.Max(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels);
			int smallMargin = smallestScreenWidth / 10;

			//page content
			int TotalDisplayContentWidth = largestScreenWidth - (smallMargin * 2) - (int)(10 * lu * 4);

			LinearLayout currentRow = new LinearLayout(mContext) { Orientation = global::Android.Widget.Orientation.Horizontal };

			// In an assessment a lone word is centred in its row instead of sitting at the left.
			if (IsAssessment() && views.Length == 1)
			{
				currentRow.SetGravity(GravityFlags.CenterHorizontal);
			}

			LinearLayout.LayoutParams efficientLayoutParams = new LinearLayout.LayoutParams(LP.MW) { Gravity = global::Android.Views.GravityFlags.Left };


			int currentRowWidthTotal = 0;
			int viewHeight = 0;

			for (int i = 0; i < views.Length; i++)
			{
				LinearLayout currentword = new LinearLayout(mContext) { Orientation = global::Android.Widget.Orientation.Horizontal };
				LinearLayout.LayoutParams currentwordLayoutParam = new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Bottom | GravityFlags.CenterHorizontal };
				views[i].Measure(0, 0);
				int tmpwidth = views[i].MeasuredWidth;
				currentRowWidthTotal += tmpwidth;
				currentword.AddView(views[i]);

				if (viewHeight == 0)
				{
					viewHeight += views[i].MeasuredHeight;
				}

				// On a break the finished row is added to ll and a fresh row is started with the
				// current word as its first child, added without the bottom-centred word
				// parameters used for words that stay on the row.
				if (currentRowWidthTotal >= TotalDisplayContentWidth ||
					StartsWithNewline(views[i].Word.Spelling) ||
					i > 0 && EndsWithNewline(views[i - 1].Word.Spelling))
				{
					viewHeight += views[i].MeasuredHeight;
					ll.AddView(currentRow);
					currentRow = new LinearLayout(mContext) { Orientation = global::Android.Widget.Orientation.Horizontal };
					efficientLayoutParams = new LinearLayout.LayoutParams(LP.MW) { Gravity = global::Android.Views.GravityFlags.Left };
					currentRow.AddView(currentword);
					currentRowWidthTotal = tmpwidth;
				}
				else
				{
					currentRow.AddView(currentword, currentwordLayoutParam);
				}
			}
			// The last row is never closed inside the loop, so it is added here with the
			// match-width, left-gravity parameters.
			ll.AddView(currentRow, efficientLayoutParams);

			if (views.Length == 1 && currentRowWidthTotal >= TotalDisplayContentWidth) // only 1 looo long word
			{
				// Same single-long-word case as the measure-only overload, but this one returns
				// two thirds of the smaller screen side.
				var fakeheight = (int)(Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 3.0) * 2;
				return fakeheight;
			}

			return viewHeight;
		}

		/// <summary>
		/// Wraps text in an HTML font tag for Html.FromHtml; color is inserted as given, for
		/// example "#000000".
		/// </summary>
		private String GetColoredSpanned(String text, String color)
		{
			String input = "<font color=" + color + ">" + text + "</font>";
			return input;
		}


		/// <summary>
		/// Creates a WordView for each word, adds any not yet present to _layers, and then lays out
		/// every view in _layers, including ones from earlier calls, into _textLayout. Errors are
		/// logged and rethrown.
		/// </summary>
		private void DrawText(float fontSize, List<IWord> words)
		{
			var cf = BaseViewModel.CurrentUserViewModel.GetFontForLanguage((Language)_booklanguage);		
			float minFontSize = fontSize;

			// Swipe threshold is a fifth of the smaller screen side, for example 216 px on a
			// 1080x1920 screen; horizontal drift must stay under half of it.
			float SwipeLenght = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 5f;

            try
            {
				foreach (IWord word in words.ToList())
				{
					// Both real newlines and the literal backslash-n markers (either case) are
					// removed from the displayed text; the markers stay in Word.Spelling, where
					// populateText reads them to break rows.
					var removedNewLines = word.Spelling.Replace("\\n", "").Replace("\n", "");
					removedNewLines = removedNewLines.Replace("\\N", "");
					var er = word.ExtraFormat.Replace("\\n", "").Replace("\n", "");
					er = er.Replace("\\N", "");
					var wordToBuild = removedNewLines + er;
					wordToBuild = wordToBuild.Normalize();

					WordView layer;

					layer = new WordView(Context);
					layer._isCursive = cf == Font.Freestyle && (!(_booklanguage == 2));
					layer.Word = word;

					// The two animators fade the background between TouchWordColor at alpha 255
					// and the same color at alpha 0; _fadeIn runs toward full alpha and _fadeOut
					// toward transparent, with durations from the settings.
					Color color = Color.ParseColor(Settings.TouchWordColor);
					color.A = 0;

					Color color2 = Color.ParseColor(Settings.TouchWordColor);
					color2.A = 255;

					var objectAnimator = ObjectAnimator.OfArgb(layer, "backgroundColor", color2, color); //changed
					objectAnimator.SetDuration((long)Settings.FadeOutTime);
					objectAnimator.SetAutoCancel(true);
					objectAnimator.StartDelay = 0;

					var objectAnimator2 = ObjectAnimator.OfArgb(layer, "backgroundColor", color, color2); //changed
					objectAnimator2.SetDuration((long)Settings.FadeInTime);
					objectAnimator2.SetAutoCancel(true);
					objectAnimator2.StartDelay = 0;

					layer._fadeIn = objectAnimator2;
					layer._fadeOut = objectAnimator;


					layer.Touch += (object s, View.TouchEventArgs e) =>
					{
						// Highlighting runs on every touch event before swipe detection, so
						// dragging across words lights them up whatever the gesture turns out to
						// be.
						ProcessTouchedWord(layer, e);

						if (e.Event.Action == MotionEventActions.Down)
						{
							DownX = e.Event.GetX();
							DownY = e.Event.GetY();
							UpY = e.Event.GetY();
							ClickTime = DateTime.UtcNow.Ticks;
						}
						else if (e.Event.Action == MotionEventActions.Up)
						{
							// DateTime ticks are 100 ns, so the 4000000 tick limit below means the
							// swipe must finish within 0.4 seconds of the down event.
							var UpTime = DateTime.UtcNow.Ticks;
							UpY = e.Event.GetY();


							(s as WordView).Measure(0, 0);
							var sH = (s as WordView).MeasuredHeight;


							if (!IsTaskMode() && !IsTestBook() && !IsAssessment())
							{
								// Upward swipe (finger ends higher, so DownY > UpY): on the first
								// page it must travel more than SwipeLenght, elsewhere more than
								// twice the word's height. It moves AllBookView to Standard and
								// Standard to FullScreen; task, test and assessment modes never
								// change the view.
								if (Math.Abs(DownX - e.Event.GetX()) < SwipeLenght/2 && DownY > UpY)
								{
									if (DownY - UpY > (BookVM.CurrentPageIndex == 0 ? SwipeLenght : sH * 2) && UpTime - ClickTime < 4000000)
									{
										if (_bvc.CurrentView == BookViewState.AllBookView)
										{
											_bvc.SetViewType(BookViewState.Standard);
										}
										else if (_bvc.CurrentView == BookViewState.Standard)
										{
											_bvc.SetViewType(BookViewState.FullScreen);
										}
									}
								}

								// Downward swipe, mirrored: FullScreen goes to Standard and
								// Standard goes to AllBookView.
								if (Math.Abs(DownX - e.Event.GetX()) < SwipeLenght/2 && DownY < UpY)
								{
									if (UpY - DownY > (BookVM.CurrentPageIndex == 0 ? SwipeLenght : sH * 2) && UpTime - ClickTime < 4000000)
									{
										if (_bvc.CurrentView == BookViewState.FullScreen)
										{
											_bvc.SetViewType(BookViewState.Standard);
										}
										else if (_bvc.CurrentView == BookViewState.Standard)
										{
											_bvc.SetViewType(BookViewState.AllBookView);
										}
									}
								}
							}

							DownY = UpY;
						}

						// Leaving the event unhandled lets Click and LongClick still fire on the
						// same WordView.
						e.Handled = false;
					};

					layer.Click += (object s, EventArgs e) =>
					{
						// A tap within 500 ms of the last recorded single tap counts as a double
						// tap. lastClickTime is set only on single taps, so the window is measured
						// from the first tap of the pair.
						if (SystemClock.ElapsedRealtime() - lastClickTime < 500) //double click
						{
							// Playback is blocked while the toolstrip is actively recording, when
							// the book belongs to another user, and in task, test or assessment
							// mode.
							if (_tsc.CurrentView != ToolStripControl.CurrentViewType.Record ||
								 _tsc.CurrentRecordingView != ToolStripControl.RecordingViewType.Recording)
							{
								if (_bookOwner.ID == BaseViewModel.CurrentUser.ID && !IsTaskMode() && !IsTestBook() && !IsAssessment())
								{
									PlayText(s as WordView);
								}
							}
						}
						else //single tap
						{
							lastClickTime = SystemClock.ElapsedRealtime();

							if (_layers != null)
							{
								foreach (var value in _layers.Values)
								{
									// A single tap clears all highlights except the word currently
									// being played. A running fade-out is cut short and the
									// rounded TextBGColor background is set directly, so the word
									// does not stay half-faded.
									if (value.Word.ID != BookVM.PlayWordID || !IsPlaying)
									{
										if (value._fadeOut.IsRunning)
										{
											value.IsHighlighted = false;
											value._fadeOut.Cancel();

											//set bg to normal 
											GradientDrawable normal = new GradientDrawable();
											normal.SetColor((int)Color.ParseColor(Settings.TextBGColor));
											normal.SetCornerRadius(20 * lu);
											value.Background = normal;
										}

										if (value.IsHighlighted)
										{
											value.IsHighlighted = false;
											value._fadeOut.Start();
										}
									}
								}
							}
						}
					};

					layer.LongClick += (object s, View.LongClickEventArgs e) =>
					 {
						 // Long press opens the timestamp editor only when EditTimestamps is on
						 // and the current user is not a teacher; EditTime then checks whether the
						 // user is the book's timestamper.
						 if (Settings.EditTimestamps && BaseViewModel.CurrentUser.UserEnumType != UserType.Teacher)
						 {
							 WordView wv = s as WordView;
							 IWord wrd = wv.Word;
							 int id = wrd.ID;
							 EditTime(wv, id);
						 }
					 };

					int pageIndex = 0;
					if (BookVM != null)
					{
						pageIndex = BookVM.CurrentPageIndex;
					}
					var syllables = (layer.Word as Word).Syllables;
					// Syllable coloring applies only from the second page on (index > 0) and only
					// to words that have at least one syllable. Other words show the plain text
					// with the newline markers stripped.
					if (pageIndex > 0 && syllables != null && syllables.Count >= 1)
					{
						SyllablesColorType syllColor = BaseViewModel.CurrentUserViewModel.GetSyllablesColorTypeForLanguage((Language)_booklanguage);

						var colors = Settings.GetSyllablesColors(syllColor);
						// The BlueFromIPad type uses the fixed blue pair from Colors; every other
						// type uses the pair returned by Settings.GetSyllablesColors.
						string firstSyllableColor = syllColor == SyllablesColorType.BlueFromIPad ? Colors.SyllablesBlue : colors.Item1;
						string secondSyllableColor = syllColor == SyllablesColorType.BlueFromIPad ? Colors.SyllablesDarkBlue : colors.Item2;

						var displaySyllables = (layer.Word as Word).GetDisplaySyllables();
						layer._isOwnerDraw = false;
						string content = "";

						// Cursive text gets a leading black non-breaking space span before the
						// syllables.
						if (layer._isCursive)
						{
							content += GetColoredSpanned("&nbsp;", "#000000");
							wordToBuild = wordToBuild.TrimEnd();
						}

						var syllablesCounter = 0;
						string finalColor = firstSyllableColor;
						for (var i = 0; i < displaySyllables.Count; i++)
						{
							string syllable = displaySyllables[i].Item1;

							if (syllable == " ")
								syllable = "&nbsp;";

							var isSyllable = displaySyllables[i].Item2;

							// Only real syllables advance the counter, so colors alternate per
							// syllable while spacer segments are skipped. For example "ba", " ",
							// "na" gives first color, first color for the spacer, then second
							// color. Spacers always take the first syllable color.
							if (isSyllable)
							{
								if (syllablesCounter % 2 == 0)
								{
									finalColor = firstSyllableColor;
									content += GetColoredSpanned(syllable, firstSyllableColor);
								}
								else
								{
									finalColor = secondSyllableColor;
									content += GetColoredSpanned(syllable, secondSyllableColor);
								}

								syllablesCounter++; //only inc when its a syllable, nt a spacer
							}
							else
							{ //use word color
								var wordColor = "#000000";
								if (i == 0)
								{
									wordColor = firstSyllableColor;
								}
								else
								{
									wordColor = firstSyllableColor;
								}

								content += GetColoredSpanned(syllable, wordColor);
							}
						}

						// Html.FromHtml turns the concatenated font tags into a styled span;
						// _isOwnerDraw is cleared above for this path.
						layer.SetText(global::Android.Text.Html.FromHtml(content), TextView.BufferType.Normal);
					}
					else
					{
						layer.Text = wordToBuild;
					}

					// Bold and italic flags pick one of three styles on top of _tf; with neither
					// flag the plain _tf is kept.
					layer.Typeface = _tf;
					if (word.IsBold && !word.IsItalic)
						layer.SetTypeface(layer.Typeface, TypefaceStyle.Bold);

					else if (!word.IsBold && word.IsItalic)
						layer.SetTypeface(layer.Typeface, TypefaceStyle.Italic);

					else if (word.IsBold && word.IsItalic)
						layer.SetTypeface(layer.Typeface, TypefaceStyle.BoldItalic);

					if (word.IsUnderlined)
						layer.PaintFlags = layer.PaintFlags | PaintFlags.UnderlineText;

					layer.SetTextSize(global::Android.Util.ComplexUnitType.Sp, fontSize);
					// Bottom padding of a quarter of the font size leaves room under the text, for
					// example 6 px of padding at size 24.
					layer.SetPadding(0, 0, 0, (int)(fontSize / 4.0));
					layer.Ellipsize = null;

					if (_IsBlure)
						layer._DrawColor = Color.LightGray;

					// Each WordView holds exactly one unwrapped line; wrapping across rows is done
					// only by populateText.
					layer.SetSingleLine();
					layer.SetMaxLines(1);

					// Words are keyed by ID, so a repeated ID keeps the view created first and the
					// new one is discarded.
					if (!_layers.ContainsKey(word.ID))
					{
						_layers.Add(word.ID, layer);
					}

					// While AutoPageChangeLock is set, the loop stops after the first word, so
					// only that word is added before layout.
					if (BookVM.AutoPageChangeLock)
						break;
				}

				var v = _layers.Values.ToArray();

				populateText(_textLayout, v, Context, fontSize);
			}
			catch (Exception e)
			{
				BaseViewModel.LogMessage("BookPageView DrawText error: " + e.Message, LogVerbosity.Error);
				throw;
			}
		}

		/// <summary>
		/// Hit-tests one touch point against every WordView in _layers: on Up all highlights fade
		/// out, and on Down or Move each word under the point fades in while the rest fade out. The
		/// word being played is left alone in both cases.
		/// </summary>
		private void ProcessTouchedWord(View layer, View.TouchEventArgs e)
		{
			// Generalized method to determine if a touch event is within a view's boundaries:

			if (e.Event.Action == MotionEventActions.Up)
			{
				if (_layers != null)
				{
					foreach (var value in _layers.Values)
					{
						if (value.Word.ID != BookVM.PlayWordID || !IsPlaying)
						{
							if (value.IsHighlighted)
							{
								value.IsHighlighted = false;
								value._fadeOut.Start();
							}
						}
					}
				}
			}
			else if (e.Event.Action == MotionEventActions.Down ||
				e.Event.Action == MotionEventActions.Move)
			{
				// Get the x and y position of this event.
				// (if historical, look in the past to find the first event that is still inside the bounds of this view, else just use the current x/y positions):
				float x = (e.Event.HistorySize > 0) ? e.Event.GetHistoricalX(0) : e.Event.GetX();
				// When the event carries history, the oldest batched sample is used instead of the
				// current position.
				float y = (e.Event.HistorySize > 0) ? e.Event.GetHistoricalY(0) : e.Event.GetY();

				// The point is shifted up by the current font size times lu, then turned from
				// view-local into screen coordinates by adding the touched view's on-screen
				// origin, so it can be compared with every word's screen location.
				y = y - (float)(ViewModel.BookViewModel.CurrentFontSizeTextAndImage * lu);

				int[] location = new int[2];
				layer.GetLocationOnScreen(location);

				x = x + location[0];
				y = y + location[1];

				if (_layers != null)
				{

					foreach (WordView value in _layers.Values)
					{
						if (value.Word.ID != BookVM.PlayWordID || !IsPlaying)
						{
							var valueLocation = new int[2];
							value.GetLocationOnScreen(valueLocation);
							// A negative cached size means the view was never measured; it is
							// measured once and the size cached for later touches.
							if (value._measuredWidth < 0 || value._measuredHeight < 0)
							{
								value.Measure(0, 0);
								value._measuredWidth = value.MeasuredWidth;
								value._measuredHeight = value.MeasuredHeight;
							}

							// Bounds are strict: a point exactly on a view's edge counts as
							// outside.
							if ((x > valueLocation[0] && x < (valueLocation[0] + value._measuredWidth)) &&
								(y > valueLocation[1] && y < (valueLocation[1] + value._measuredHeight)))
							{
								if (!value.IsHighlighted)
								{
									value.IsHighlighted = true;
									value._fadeIn.Start();
								}
							}
							else
							{
								if (value.IsHighlighted)
								{
									value.IsHighlighted = false;
									value._fadeOut.Start();
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Works out the font size that fits words into a height budget that depends on the layout.
		/// Title and middle views get a third of the smaller screen side, the bottom view half, and
		/// full size the screen minus margins and padding, each reduced by 20 * lu. For a 1080 px
		/// smaller side that is 360 or 540 px before the reduction.
		/// </summary>
		private float DrawTextForCalc(float fontSize, List<IWord> words, bool forTitle, bool useMiddleView, bool forFullSize, Typeface tf)
		{
			// Pages numbered at or above 900000000 skip the calculation and keep the requested
			// size, unless forFullSize is set.
			if (!forFullSize && words != null && words.Any() && words[0].PageNumber >= 900000000)
			{
				return fontSize;
			}

			float minFontSize = fontSize;

			try
			{
				var tmpView = new WordView(Context);
				tmpView.Typeface = tf;
				var bufferPadding = (int)(5f * lu);
				int smallMargin = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 25;
				int bigMargin = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 20;
				float FullScreenLayout = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) - (smallMargin) - bufferPadding * 2 - bigMargin - (40 * lu);
				float middleSplit = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 3f;
				float bottomSplit = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 2f;
				var height = useMiddleView ? middleSplit : bottomSplit;

				if (forFullSize)
				{
					height = FullScreenLayout;
				}

				int max = forTitle ? (int)middleSplit : (int)height;
				int pageContentSizeHeight = max - (int)(20f * lu);

				ViewGroup.LayoutParams tmpParams = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
				tmpView.LayoutParameters = tmpParams;

				// The fitted size comes from the populateText overload that takes a single view,
				// the words and a height budget. Any exception leaves the requested fontSize as
				// the result.
				minFontSize = populateText(tmpView, words, fontSize, pageContentSizeHeight);
			}
			catch (Exception)
			{
			}


			return minFontSize;
		}


		/// <summary>
		/// Does nothing while the book is already playing. PlayWordID is set before playback so the
		/// highlight loops skip this word, and its pending fades are cancelled so _gdWordActive
		/// stays as its background.
		/// </summary>
		public void PlayText(WordView ww)
		{
			//play the word, if it's not already playing
			if (BookVM != null && !BookVM.IsPlaying)
			{
				var word = ww.Word as IWord;
				BookVM.PlayWordID = word.ID;
				BookVM.PlayWord(new Tuple<int, string, double>(word.ID, null, word.PlayTime));
				var wv = _layers.Values.FirstOrDefault(x => x.Word.ID == word.ID);

				if(wv != null)
                {
					wv._fadeIn?.Cancel();
					wv._fadeOut?.Cancel();
					wv.Background = _gdWordActive;
				}			
			}

		}


		/// <summary>
		/// returns true if the word starts with \n(\\n for dynamic books) or \N(\\N for dynamic books), i.e. contains a new line
		/// </summary>
		/// <param name="word"></param>
		/// <returns></returns>
		private bool StartsWithNewline(string word)
		{
			if (word.Length > 1)
			{
				var s = word.Substring(0, 1).ToLower();
				if (s == "\n")
				{
					return true;
				}
			}

			if (word.Length > 2)
			{
				var s = word.Substring(0, 2).ToLower();
				if (s == "\\n")
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Mirror of StartsWithNewline for the end of the word, with the same length limits.
		/// </summary>
		private bool EndsWithNewline(string word)
		{
			if (word.Length > 1 && word.Substring(word.Length - 1, 1).ToLower() == "\n")
			{
				return true;
			}
			if (word.Length > 2 && word.Substring(word.Length - 2, 2).ToLower() == "\\n")
			{
				return true;
			}


			return false;
		}

		/// <summary>
		/// Only the book's assigned timestamper gets the TimestampView dialog; any earlier instance
		/// with the same tag is removed first. The dialog goes on the back stack and cannot be
		/// dismissed by tapping outside.
		/// </summary>
		public void EditTime(WordView wv, int id)
		{
			if (BookVM.IsUserTimestamper())
			{
				var metafile = MainActivity.Self.DocumentsFilePath + BookVM.MetadataRelativeFile;

				TimestampView tv = TimestampView.NewInstance(null, this as IWordView, BookVM, id, metafile);

				FragmentTransaction ft = this.FragmentManager.BeginTransaction();
				Fragment prev = this.FragmentManager.FindFragmentByTag("TimestampView");
				if (prev != null)
				{
					ft.Remove(prev);
				}
				ft.AddToBackStack(null);
				tv.Cancelable = false;
				tv.Show(ft, "TimestampView");
			}
			else
			{
				var errorString = "You are not the assigned timestamper for this book";

				// Other users see an OK-only alert, shown only while the hosting activity exists
				// and is not finishing.
				if (Activity != null && !Activity.IsFinishing)
				{
					var alert =
						new AlertDialog.Builder(Activity)
							.Create();

					alert.SetButton("OK",
						(object sender, DialogClickEventArgs _e) =>
						{
							return;
						});

					alert.SetTitle(errorString);
					alert.Show();
				}
			}
		}

		public void EndEditTimestamp()
		{

		}

		/// <summary>
		/// Writes the current book JSON to a metadata file in the documents folder and offers it
		/// through a send chooser. The name is the title with spaces, dots, question and
		/// exclamation marks removed, so "My Book!" becomes "MyBook_metadata.txt"; an existing file
		/// is deleted first.
		/// </summary>
		public void Email()
		{
			var mail = new Intent(Intent.ActionSendMultiple);
			mail.PutExtra(Intent.ExtraEmail, new string[] { "timestamps@mail.example" });
			mail.PutExtra(Intent.ExtraSubject, "Timestamps");
			mail.PutExtra(Intent.ExtraText, "attached");
			mail.SetType("text/plain");

			var docsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
			var filePath = Path.Combine(docsPath, BookVM.Title.Replace(" ", "").Replace(".", "").Replace("?", "").Replace("!", "") + "_metadata.txt");

			var helper = new Helpers.File();
			if (helper.FileExists(filePath))
			{
				helper.DeleteFile(filePath);
			}
			helper.WriteAllText(filePath, BookVM.CurrentBookJSON);
			List<IParcelable> uris = new List<IParcelable> { };

			Java.IO.File file = new Java.IO.File(filePath);
			file.SetReadable(true, false);
			file.SetExecutable(true, false);

			var uri = global::Android.Net.Uri.FromFile(file);
			uris.Add(uri);

			mail.PutParcelableArrayListExtra(Intent.ExtraStream, uris);

			StartActivity(Intent.CreateChooser(mail, "Send mail..."));
		}

		/// <summary>
		/// Page states are cleared whether or not permission was granted; the recording splash
		/// appears only with permission.
		/// </summary>
		public void Recording(bool isPermissionGranted)
		{
			ClearPagesStates();

			if (isPermissionGranted)
			{
				_tsc.ShowRecordingSplash(_tsc.IsVideo);
			}

		}

		/// <summary>
		/// In feedback mode modes 1 or 2, on the feedback page, the current AI results are kept in
		/// _oldAiResultsViewModel for ShowFeedbackAiResults. The page's existing recording is
		/// deleted and the toolstrip is marked as recording.
		/// </summary>
		public void StartRecording()
		{
			if (IsFeedBack && _aiResultsViewModel != null)
			{
				if (BookVM.CurrentPageIndex == _aiResultsViewModel.GetPageInxForFeedback())
				{
					if (_aiResultsViewModel.FeedbackMode == 1 || _aiResultsViewModel.FeedbackMode == 2)
					{
						_oldAiResultsViewModel = _aiResultsViewModel;
						var recMetaData = ViewModel.BookRecordingViewModel.GetCurrentPageRecMetaData;
						if (recMetaData != null)
						{
							RecorderMgr.DeletePageRecording(recMetaData);

						}

						if (_tsc != null)
						{
							_tsc.CurrentRecordingView = ToolStripControl.RecordingViewType.Recording;
						}


					}
				}
			}

			// The manager is re-initialised, then initialised for recording and started, and
			// SetCurrentPage runs only after recording has begun.
			ReInitRecorderMgr();
			RecorderMgr.InitRecording();
			RecorderMgr.StartRecording();
			SetCurrentPage();
		}

		public void StopRecording()
		{
			RecorderMgr.StopInit();
		}

		/// <summary>
		/// While narration plays this toggles playback through the play/pause handler. Otherwise it
		/// switches recording only when the status is neither Recording nor Stop.
		/// </summary>
		public void ChangeRecordType()
		{
			if (IsPlaying)
			{
				BtnPlayPause_TouchUpInside(false, false);
			}
			else
			{
				if (RecorderMgr.RecordingStatus != RecordingStatus.Recording &&
					RecorderMgr.RecordingStatus != RecordingStatus.Stop)
				{
					RecorderMgr.SwitchRecording();
				}
			}
		}



		/// <summary>
		/// Unlike ChangeRecordType, this stops the recorder before toggling playback, and when not
		/// playing it switches regardless of status and collapses the award control.
		/// </summary>
		public void RecordSwitch()
		{
			if (IsPlaying)
			{
				StopRecording();
				 BtnPlayPause_TouchUpInside(false, false);
			}
			else
			{
				RecorderMgr.SwitchRecording();

				ColapseAwardControl();
			}
		}

		public void ShowFeedbackAiResults()
		{
			if (IsFeedBack && _oldAiResultsViewModel != null)
			{
				if (_oldAiResultsViewModel.FeedbackMode == 1 || _oldAiResultsViewModel.FeedbackMode == 2)
				{
					ShowAIResults();
				}
			}
		}
		/// <summary>
		/// Seek position and duration go through the AudioAndroid NarrationMgr cast; with no
		/// manager the getters return 0 and the setter does nothing.
		/// </summary>
		public void SetSeekInMilisec(int ms)
		{
			if (NarrationMgr != null)
			{
				(NarrationMgr as AudioAndroid.NarrationMgr).SeekPosMilisec = ms;
			}
		}
		public int GetSeekInMilisec()
		{
			if (NarrationMgr == null)
			{
				return 0;
			}
			return (NarrationMgr as AudioAndroid.NarrationMgr).SeekPosMilisec;
		}

		public int GetDuration()
		{
			if (NarrationMgr == null)
			{
				return 0;
			}
			return (NarrationMgr as AudioAndroid.NarrationMgr).Duration;
		}

		/// <summary>
		/// Deletes the page recording, rebuilds the recorder manager and current page, then
		/// recreates the tabs with a margin of a twentieth of the smaller screen side; it returns
		/// the delete result.
		/// </summary>
		public bool DeletePageRecording()
		{
			bool res = RecorderMgr.DeletePageRecording();
			ReInitRecorderMgr();
			SetCurrentPage();

			//add splash text
			int smallMargin = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 20;
			CreateTabsA(smallMargin);
			return res;
		}

		public void SetAward(int awardPos, int steps, int currentStep)
		{

		}
		/// <summary>
		/// The font changes only on step 1 of the animation, and only if it differs from _f.
		/// </summary>
		public void BookFontLayoutChangeAnimation(Font f, int steps, int currentStep)
		{
			if (_f != f && currentStep == 1)
			{
				ChangeFont(f);
			}
		}

		public RecordingStatus RecordingState
		{
			get { return RecorderMgr.RecordingStatus; }
		}
	}
}
