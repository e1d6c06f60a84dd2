/*
 * Animates the book page's text area between three view states and handles the gestures that move
 * between them. BookViewLayoutChangeAnimation is called once per animation step, with currentStep
 * counting up from 1 to steps. Each call moves the area's height one increment toward the target
 * of the chosen state, and the last step snaps it exactly onto that target. TouchListener turns
 * vertical swipes into state changes through _bvc. SettingsContentObserver keeps a volume SeekBar
 * in step with the music stream's volume.
 */
using System;
using System.Linq;
using Common;
using Common.Enums;
using Java.IO;
using Android.App;
using Android.Content;
using Android.Widget;
using ViewModel;
using Android.Webkit;
using Android.Util;
using Android.OS;
using belveDex.Android.Extensions;
using Android.Views;
using Android.Content.PM;
using Android.Graphics;
using Android.Media;
using Android.Database;
using belveDex.Android.Helpers;
using belveDex.Android.UIHelpers;

namespace belveDex.Android.Activities.Books
{
	public partial class BookView : BaseView,IAudioController, IRecorderController, ICaptionContainerView
	{
		/// <summary>
		/// Before animating, the requested state can be replaced: assessments always end up Hidden,
		/// and test books are pushed to Small (or Hidden on later pages when not IsMH). The
		/// resolved state is written back to BookViewModel.BookViewState.
		/// </summary>
		public void BookViewLayoutChangeAnimation (BookViewState vt, int steps, int currentStep)
		{
			int index = 0;

			if(BookVM != null){
				index = BookVM.CurrentPageIndex;
			}

			if (IsAssessment ()) {
				vt = BookViewState.Hidden;
			}
  
			// On a test book past the first page, only Hidden is left as requested; other states
			// become Small under IsMH and Hidden otherwise.
			if (IsTestBook()&& index > 0 && vt != BookViewState.Hidden) { 
				if(IsMH()){
					vt = BookViewState.Small;
					BookViewModel.BookViewState = BookViewState.Small;
				}else {
					vt = BookViewState.Hidden;
				}
			}   

			// Both branches give Small on the first page, but only the IsMH branch also writes it
			// into BookViewModel before the common write-back below.
			if(IsTestBook() && index == 0 && vt != BookViewState.Small){
				if(IsMH()){
					vt = BookViewState.Small;
					BookViewModel.BookViewState = BookViewState.Small;
				}else {
					vt = BookViewState.Small;
				}
			}

			if (BookViewModel.BookViewState != vt) {
				BookViewModel.BookViewState = vt;
			}

			// Sizes are fractions of the shorter screen side m. For m = 1080: textviewSize 43,
			// iconSize 54, halfTextHeight 360, HalfTextHeightPlusTitle 540. fullTextHeight is m
			// minus the text and icon sizes, twice the padding and 40 * lu.
			int padding = (int)(5 * lu);
			int textviewSize = Math.Min (Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 25;
			int iconSize = Math.Min (Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 20;

			int textHeight = 0;

			int halfTextHeight = (int)(Math.Min (Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 3f);

			int HalfTextHeightPlusTitle = (int)(Math.Min (Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 2f);

			int fullTextHeight = (int)(Math.Min (Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) - textviewSize - padding*2 - iconSize - 40 * lu);

			if (USE_BigView && BookVM.CurrentPageIndex != 0) {
				halfTextHeight = HalfTextHeightPlusTitle;
			}

			var textAreaParams = _textArea.LayoutParameters as LinearLayout.LayoutParams;
			int buttonHeight = textAreaParams.Height;

			int newButtonHeight = 0;

			// Full targets a height of 0, Small the half height and Hidden the largest height.
			if (vt == BookViewState.Full) {
				newButtonHeight = textHeight;
			}

			if (vt == BookViewState.Small) {
				newButtonHeight = halfTextHeight;
			}

			if (vt == BookViewState.Hidden) {
				newButtonHeight = fullTextHeight;
			}

			// dy is computed only on step 1 and reused by later calls, so a sequence must begin at
			// step 1. With current 400, target 0 and steps 10, dy is 40. Integer division can
			// leave a remainder, which the final snap to the target absorbs.
			if (currentStep == 1) {
				dy = Math.Abs (newButtonHeight - buttonHeight) / steps;
			}

			if (vt == BookViewState.Full) {
				LinearLayout.LayoutParams param = _textArea.LayoutParameters as LinearLayout.LayoutParams;
				param.Height = (currentStep >= steps) ? (textHeight) : ((buttonHeight > newButtonHeight) ? (buttonHeight - dy) : (buttonHeight + dy));
				_textArea.LayoutParameters = param;
				return;
			} else if (vt == BookViewState.Small) {
				LinearLayout.LayoutParams param = _textArea.LayoutParameters as LinearLayout.LayoutParams;
				param.Height = (currentStep >= steps) ? (halfTextHeight) : ((buttonHeight > newButtonHeight) ? (buttonHeight - dy) : (buttonHeight + dy));
				_textArea.LayoutParameters = param;

				// The Small layout re-adds its text once the animation has finished.
				if(currentStep >= steps){ 
				_textLayout.SetGravity(GravityFlags.NoGravity);
					if(_FontSizeFull <= _titleFontSize){
						AddText(false);
					}
				}
			}
			else if (vt == BookViewState.Hidden) {
				LinearLayout.LayoutParams param = _textArea.LayoutParameters as LinearLayout.LayoutParams;
				param.Height = (currentStep >= steps) ? (fullTextHeight) : ((buttonHeight > newButtonHeight) ? (buttonHeight - dy) : (buttonHeight + dy));
				_textArea.LayoutParameters = param;

				// Hidden, by contrast, centers the text and re-adds it on the first step, before
				// the area has grown.
				if(currentStep == 1) { 
				_textLayout.SetGravity(GravityFlags.CenterVertical);
					if(_FontSizeFull <= _titleFontSize){
						AddText(true);
					}
				}
			}
		}


		/// <summary>
		/// Consumes every touch on the view it is attached to, since OnTouch always returns true.
		/// It compares the Down and Up Y positions to tell swipes from taps.
		/// </summary>
		public class TouchListener : Java.Lang.Object, View.IOnTouchListener
		{
			float DownY;
			float DownX;
			float UpY;
			float SwipeLenght;

			BookView BV{ get; set;}

			public TouchListener (BookView bv)
			{
				BV = bv;
				// A swipe must cover more than a fifth of the shorter screen side, e.g. 216 px
				// when that side is 1080.
				SwipeLenght = Math.Min (bv.Context.Resources.DisplayMetrics.HeightPixels, bv.Context.Resources.DisplayMetrics.WidthPixels) / 5f;
			}

			public bool OnTouch (View v, MotionEvent e){

				if (e.Action == MotionEventActions.Down) {
					DownY = e.GetY();
					DownX = e.GetX ();
					UpY = e.GetY ();
					BV.ClickTime = DateTime.UtcNow.Ticks;
				}

				if (e.Action == MotionEventActions.Up) {
					UpY = e.GetY ();

					// An upward swipe steps Full to Small to Hidden, and a downward swipe steps
					// back. Any shorter movement on a WebView refreshes the page image.
					if (!BV.IsTaskMode() && !BV.IsTestBook() && !BV.IsAssessment()) { //Don't Allow switching between views while Tasked (can only be exited with completion / test mode)
						if (DownY > UpY && DownY - UpY > SwipeLenght) {
							if(BV._bvc.CurrentView == BookViewState.Full){
								BV._bvc.SetViewType(BookViewState.Small);
							}else if(BV._bvc.CurrentView == BookViewState.Small){
								BV._bvc.SetViewType(BookViewState.Hidden);
							}

						} else if (DownY < UpY && UpY-DownY > SwipeLenght) {
							if(BV._bvc.CurrentView == BookViewState.Hidden){
								BV._bvc.SetViewType(BookViewState.Small);
							}else if(BV._bvc.CurrentView == BookViewState.Small){
								BV._bvc.SetViewType(BookViewState.Full);
							}

						} else if (v is WebView) {

							BV.UpdatePageImage ();
						}
					}

					DownY = UpY;
				}

				return true;
			}

		}


		/// <summary>
		/// Called when the observed setting changes. It reads the music stream's maximum and
		/// current volume and copies both onto the SeekBar.
		/// </summary>
		public class SettingsContentObserver : ContentObserver{

			SeekBar VolumeBar{ get;set; }
			AudioManager AM{ get;set; }

			public SettingsContentObserver(AudioManager am, SeekBar sb, Handler handler): base(handler){
				AM = am;
				VolumeBar = sb;
			}

			public override void OnChange (bool selfChange)
			{
				base.OnChange (selfChange);

				if (VolumeBar != null && AM != null) {
					Stream stream = Stream.Music;
					VolumeBar.Max = AM.GetStreamMaxVolume (stream);
					VolumeBar.Progress = AM.GetStreamVolume (stream);
				}
			}

		}


		/// <summary>
		/// Enumerates five result display states with fixed integer values.
		/// </summary>
		public enum ResultViewState{
			Waiting=0,
			InQueue=1,
			NotUnderstood=2,
			Results=3,
			Error=4,
		}


	}
}
