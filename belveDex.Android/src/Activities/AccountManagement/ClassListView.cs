/*
 * Shows a class's pupils as rows, each with avatar and name, reading level and access password,
 * and lets a teacher change one pupil's reading level through a shared popup or print home-access
 * QR cards. OnCreateView builds the header, the column titles and the scrolling rows through
 * BindData and AddRow, and lays the single popup from CreatePopup over them. Tapping a row's level
 * cell moves that popup over the row and stores the row index in its tag, and the row and its
 * level text in fields that the plus and minus handlers then read. Raising a level saves at once.
 * Lowering first goes through a confirmation dialog whose result comes back in OnActivityResult
 * under request code 1, while codes 2 and 3 carry the home-access dialog and the profile-review
 * confirmation. Any saved change sets a flag that OnDestroyView passes to _bv.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Print;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Common;
using Common.Enums;
using belveDex.Android.Activities.AccountManagement.Controls;
using belveDex.Android.Extensions;
using belveDex.Android.Helpers;
using belveDex.Android.UIHelpers;
using Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ViewModel;
using System.Text;
using Android.Util;

namespace belveDex.Android.Activities.AccountManagement
{
	[Activity(Label = nameof(ClassListView))]
	public class ClassListView : BaseView
	{
		/// <summary>
		/// Receives the refresh flag in OnDestroyView; it is dereferenced there whenever a level
		/// was saved, so it must be assigned by then.
		/// </summary>
		public ClassViewEdit _bv;

		private ImageView _btnBack;
		
		/// <summary>
		/// The one popup shared by all rows. It is the layout CreatePopup returns, so its Tag is
		/// the row index that the plus and minus handlers parse.
		/// </summary>
		private LinearLayout _lPopup;
		/// <summary>
		/// Level text inside the popup. Level 0 is shown as "*", and every handler parses "*" back
		/// as 0.
		/// </summary>
		private TextView _tvPG;
		/// <summary>
		/// Level text of the row last tapped; after each change it is set to mirror _tvPG.
		/// </summary>
		private TextView _tvGG;
		/// <summary>
		/// Row layout last tapped, scanned after a change for percentage texts to reset.
		/// </summary>
		private LinearLayout _Row;
		/// <summary>
		/// Set once any level is saved and passed on in OnDestroyView.
		/// </summary>
		private bool _neededRefreshData;
		private WebView _printWebView;

		public ClassViewModel _viewModel { get; set; }
		public UserCollectionViewModel _childrenVM { get; set; }

		/// <summary>
		/// Row index as text, set when a row's name cell is tapped and parsed under request code 3
		/// to pick the user to open.
		/// </summary>
		private string _ClickedRowNum = string.Empty;
		/// <summary>
		/// Wrapper for the pupil whose decrement waits on the minus confirmation; OnActivityResult
		/// applies the change to it.
		/// </summary>
		private ChildViewModel _selUserForMinus;

		public ClassListView(ClassViewModel vm)
		{
			_viewModel = vm;
			_childrenVM = vm.ChildrenVM;

			// Users are reloaded before any view exists, so the list is filled by the time
			// BindData builds one row per entry.
			_childrenVM.ReloadUsers(false);

		}

		public override void OnCreate(global::Android.OS.Bundle bundle)
		{
			base.OnCreate(bundle);
		}

		/// <summary>
		/// The class's roster: the back button, the class name and the home-access button over the
		/// column titles, and the pupils' rows with the level popup over them.
		/// </summary>
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, global::Android.OS.Bundle savedInstanceState)
		{
			// The base view's layout is cleared and rebuilt in code, but the view returned is
			// still the one the base created.
			var v = base.OnCreateView(inflater, container, savedInstanceState);
			Layout.RemoveAllViews();
			var root = new LinearLayout(Context) { Orientation = Orientation.Vertical, Background = Gradient(null, null) };
			Layout.AddView(root, LP.MM);

			var header = new LinearLayout(Context);
			_btnBack = new ImageView(Context);
			_btnBack.SetImageResource(Resource.Drawable.back);
			header.AddView(_btnBack, new LinearLayout.LayoutParams((int)(50 * lu), (int)(50 * lu)));
			var title = new TextView(Context) { Text = _viewModel.ClassName };
			title.Click += HidePopup1_Click;
			header.AddView(title, new LinearLayout.LayoutParams(LP.WW) { Weight = 1 });
			var btnHomeAccess = new ImageView(Context);
			btnHomeAccess.SetImageResource(Resource.Drawable.ic_print);
			btnHomeAccess.Click += BtnHomeAccess_Click;
			header.AddView(btnHomeAccess, new LinearLayout.LayoutParams((int)(50 * lu), (int)(50 * lu)));
			root.AddView(header, LP.MW);

			// Title weights 2, 1 and 2 over a sum of 5 match the weights of the name, level and
			// code cells in each row, so titles sit over their columns. Each title tap only hides
			// the popup.
			var columns = new LinearLayout(Context) { WeightSum = 5f };
			var titles = new[] { ("homeAccessVM_Name", 2, (EventHandler)HidePopup2_Click), ("level", 1, HidePopup3_Click), ("startVM_scanCodePlaceholder", 2, HidePopup4_Click) };
			foreach (var (key, weight, hide) in titles)
			{
				var tv = new TextView(Context) { Text = BaseViewModel.LocalizedString(key), Gravity = GravityFlags.Center };
				tv.Click += hide;
				columns.AddView(tv, new LinearLayout.LayoutParams(0, LP.WC) { Weight = weight });
			}
			root.AddView(columns, LP.MW);

			var rows = new FrameLayout(Context);
			var scroll = new ScrollView(Context);
			var llData = new LinearLayout(Context) { Orientation = Orientation.Vertical };
			llData.Click += HidePopup5_Click;
			scroll.AddView(llData, LP.MW);
			rows.AddView(scroll, LP.MM);
			// Added after the scroll view in the same frame, the popup draws over the rows and is
			// placed by SetX and SetY.
			_lPopup = CreatePopup();
			rows.AddView(_lPopup, LP.MW);
			// Height 0 with weight 1 gives the rows area all the height left under the header and
			// titles.
			root.AddView(rows, new LinearLayout.LayoutParams(LP.MW) { Height = 0, Weight = 1 });
			// Rows are bound after CreatePopup has run, because their level-cell handlers write to
			// _tvPG and move _lPopup, both created there.
			BindData(llData);
			return v;
		}
		
		public override void OnDestroyView()
		{
			// The flag is only passed on when set, so a view with no saved change leaves _bv's
			// flag as it was.
			if (_neededRefreshData)
			{
				_bv._neededRefreshData = _neededRefreshData;
			}

			base.OnDestroyView();

		}

		public override void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);

			// Code 1 is the confirmation raised by the popup's minus button. Only on OK is the
			// level lowered by one from the value still shown in the popup: showing 3, level 2 is
			// saved and shown; showing 1, level 0 is saved and shown as "*".
			if (requestCode == 1)
			{
				if(resultCode == Result.Ok)
				{
					if (_selUserForMinus != null)
					{
						int curr = int.Parse(_tvPG.Text == "*" ? "0" : _tvPG.Text);

						_selUserForMinus.SetReadingLevelForLanguage(_viewModel.Language, curr - 1, true);
						_neededRefreshData = true;

						_btnBack.Enabled = false;
						_selUserForMinus.Save(true);
						_btnBack.Enabled = true;

						_tvPG.Text = ((curr - 1).ToString() == "0" ? "*" : (curr - 1).ToString());
						_tvGG.Text = _tvPG.Text;

						// After a change, every direct TextView child of the tapped row whose text
						// contains a percent sign is reset to "0 %".
						for (int i = 0; i < _Row.ChildCount; i++)
						{
							if(_Row.GetChildAt(i) is TextView)
							{
								TextView value = _Row.GetChildAt(i) as TextView;
								if(value.Text.Contains("%"))
								{
									value.Text = "0 %";
								}
							}
						}

					}
				}
			}

			// Code 2 is the home-access dialog. A "result" extra of "print" builds and prints the
			// QR cards. Any other OK result, including one with no data, fetches codes with true
			// and shows an info dialog whose only button reads OK.
			if (requestCode == 2 && resultCode == Result.Ok)
			{
				if (data != null && data.GetStringExtra("result").Equals("print"))
				{
					WebView PrintPageWebView = new WebView(Context);
					_printWebView = PrintPageWebView;
					string html = string.Empty;

					// Card i takes its code from this list but its name and password from
					// _childrenVM.Users at the same index, so the two lists are matched by
					// position. Users with an empty code produce no card.
					List<BelveDexUser> users = HomeAccessViewModel.GetCodesForClass(_viewModel.Class.ID, false);
					HomeAccessViewModel hm = new HomeAccessViewModel();
					for (int i = 0; i < users.Count; i++)
					{
						string code = users[i].EncryptedLoginPassword;
						if (!string.IsNullOrEmpty(code))
						{
							// The QR image encodes the deep link built from the code, while the
							// card prints the code text itself.
							Bitmap QRCodeImage = GenerateBarCode(hm.GetAccessCodeDeepLinkForCode(code));
							html += GeneratePrintHtml(QRCodeImage, code, _childrenVM.Users[i].DisplayName, _viewModel.Class.ClassName, _childrenVM.Users[i].ChildPassword);
						}
					}

					// The WebView is handed to the print manager once the page has finished
					// loading, so the print adapter renders the complete HTML.
					PrintPageWebView.SetWebViewClient(new PrintWebViewClient(view =>
					{
						PrintManager printManager = (PrintManager)view.Context.GetSystemService(Context.PrintService);
						printManager.Print("QR-Code", view.CreatePrintDocumentAdapter(), null);
					}));
					// Loading the HTML is what fires OnPageFinished and thus the print call above.
					PrintPageWebView.LoadDataWithBaseURL(null, html, "text/HTML", "UTF-8", null);
				}
				else
				{
					List<BelveDexUser> users = HomeAccessViewModel.GetCodesForClass(_viewModel.Class.ID, true);
					Intent confirmIntent = new Intent(Activity, typeof(ConfirmDlg));
					confirmIntent.PutExtra(ConfirmDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("userVM_ListOfQRCodesEmail"));
					confirmIntent.PutExtra(ConfirmDlg.PARAM_CANCEL, BaseViewModel.LocalizedString("baseVM_OKAlert"));
					confirmIntent.PutExtra(ConfirmDlg.PARAM_OK_HIDDEN, true);
					StartActivity(confirmIntent);
				}

			}
			// Code 3 is the profile-review confirmation started from a row's name cell. The saved
			// row index picks the user whose profile view is opened.
			if (requestCode == 3 && resultCode == Result.Ok)
			{
				string str = _ClickedRowNum.ToString();
				int index = int.Parse(str);

				IBelvedexUser u = _childrenVM.Users[index];

				UserView.SetUserView(u.UserEnumType, u);
				StartFragmentActivity<UserView>();
			}
		}


		/// <summary>
		/// Encodes the bitmap as PNG and returns it as base64 for a data URI. PNG is lossless, so
		/// the quality argument of 0 has no effect.
		/// </summary>
		private string GetBase64Image(Bitmap bitmap)
		{
			using (MemoryStream memoryStream = new())
			{
				bitmap.Compress(Bitmap.CompressFormat.Png, 0, memoryStream);
				byte[] byteArray = memoryStream.ToArray();
				string base64String = Convert.ToBase64String(byteArray);
				return base64String;
			}
		}

		/// <summary>
		/// Builds one card as a four-row table. The QR code spans all rows on the left, and the
		/// middle column holds class, name, code and password. On the right, the store text spans
		/// the first two rows and the app icon the last two. page-break-inside keeps a card on one
		/// page, and the trailing break separates cards.
		/// </summary>
		private string GeneratePrintHtml(Bitmap bitmapQR, string code, string userName, string className, string password)
		{
			StringBuilder sb = new StringBuilder();

			string base64QR = GetBase64Image(bitmapQR);
			// The app icon is decoded and encoded again for every card.
			string base64Icon = GetBase64Image(BitmapFactory.DecodeResource(Resources, Resource.Drawable.iconHeart_pos_100x100));

			string strAvailableOnStore = BaseViewModel.LocalizedString("userVM_AvailableOnStore");
			string strClass = BaseViewModel.LocalizedString("childVM_Class");
			string strName = BaseViewModel.LocalizedString("homeAccessVM_Name");
			string strAccessCode = BaseViewModel.LocalizedString("startVM_scanCodePlaceholder");
			string strPassword = BaseViewModel.LocalizedString("userVM_Password");

			sb.Append(@"<table style='page-break-inside: avoid !important;'>");
			sb.Append(@"<tr>");
			sb.Append($"<td rowspan='4'><img style='width=100px;height:100px' src='data:image/png;base64,{base64QR}'/></td>");
			sb.Append($"<td><span style='color:black;font-size:14px'><b> {strClass}: </b>{className}</span></td>");
			sb.Append($"<td rowspan='2'><span style='color:gray;font-size:14px'>{strAvailableOnStore}</span></td>");
			sb.Append(@"</tr>");
			sb.Append(@"<tr>");
			sb.Append($"<td><span style='color:black;font-size:14px'><b> {strName}: </b>{userName}</span></td>");
			sb.Append(@"</tr>");
			sb.Append(@"<tr>");
			sb.Append($"<td><span style='color:black;font-size:14px'><b> {strAccessCode}: </b>{code}</span></td>");
			sb.Append($"<td rowspan='2'><img style='width=40px;height:40px' src='data:image/png;base64,{base64Icon}'/></td>");
			sb.Append(@"</tr>");
			sb.Append(@"<tr>");
			sb.Append($"<td><span style='color:black;font-size:14px'><b> {strPassword}: </b>{password}</span></td>");
			sb.Append(@"</tr>");
			sb.Append(@"</table>");
			sb.Append(@"<br/>");
			return sb.ToString();
		}

		/// <summary>
		/// Requests a 264 by 264 QR matrix and copies it into opaque ARGB pixels, with set bits
		/// black and the rest white. Width and height are taken from the matrix itself.
		/// </summary>
		private Bitmap GenerateBarCode(string sText)
		{
			ZXing.Common.BitMatrix encoded = null;
			encoded = new ZXing.MultiFormatWriter().encode(sText, ZXing.BarcodeFormat.QR_CODE, 264, 264);
			int width = encoded.Width;
			int height = encoded.Height;
			int[] pixels = new int[width * height];
			for (int i = 0; i < height; i++)
			{
				for (int j = 0; j < width; j++)
				{
					// The matrix is indexed [x, y], so j is the column and i the row. The pixel
					// offset is row times width plus column: with width 264, x 5 and y 2 give 533.
					if (encoded[j, i])
					{
						// 0xff000000 does not fit in an int. Going through Int64 and casting down
						// keeps the bit pattern, which yields the negative int Android uses for
						// opaque black.
						pixels[i * width + j] = (int)Convert.ToInt64(0xff000000);
					}
					else
					{
						pixels[i * width + j] = (int)Convert.ToInt64(0xffffffff);
					}
				}
			}
			Bitmap bitmap = Bitmap.CreateBitmap(width, height, Bitmap.Config.Argb8888);
			bitmap.SetPixels(pixels, 0, width, 0, 0, width, height);
			return bitmap;
		}

		/// <summary>
		/// The popup is hidden because the rows it points at are rebuilt. Then one row is added per
		/// user, with alpha 10 on even indexes and 20 on odd ones.
		/// </summary>
		private void BindData(LinearLayout llData)
		{
			if (_lPopup != null && _lPopup.Visibility == ViewStates.Visible)
			{
				_lPopup.Visibility = ViewStates.Invisible;
			}
			llData.RemoveAllViews();


			for (int i = 0; i < _childrenVM.Users.Count; i++)
			{
				AddRow(llData, (i % 2) == 0 ? Color.White.SetAlpha(10) : Color.White.SetAlpha(20), _childrenVM.Users[i], i);
			}

		}

		/// <summary>
		/// Builds one row 50 units high, with cells weighted 2, 1 and 2 out of 5 and 2-unit
		/// dividers between them. num is the user's index in _childrenVM.Users and is stored in
		/// tags for the click handlers.
		/// </summary>
		private void AddRow(LinearLayout llResults, Color bgColor, IBelvedexUser user, int num)
		{
			// The row reads the level for the class's LanguageID, while the popup's handlers use
			// _viewModel.Language.
			int readingLevel = user.GetReadingLevelForLanguage((Language)_viewModel.Class.LanguageID);
			LinearLayout llTableHeader = new LinearLayout(Context) { };
			llTableHeader.SetGravity(GravityFlags.Center);
			llTableHeader.WeightSum = 5f;
			llTableHeader.SetBackgroundColor(bgColor);

			#region Avatar + Name
			LinearLayout llChildAvatarName = new LinearLayout(Context);
			llChildAvatarName.SetPadding((int)(5 * lu), (int)(5 * lu), (int)(5 * lu), (int)(5 * lu));
			ImageView avatar = new ImageView(Context);
			avatar.SetScaleType(ImageView.ScaleType.CenterInside);
			llChildAvatarName.AddView(avatar, new LinearLayout.LayoutParams(LP.WW)
			{
				Width = (int)(40 * lu),
				Height = (int)(40 * lu),
				Gravity = GravityFlags.Center,
			});
			SetAvatar(user, avatar, (int)(40 * lu));
			// The int index stored here reaches _ClickedRowNum as text and comes back as the user
			// index under request code 3.
			llChildAvatarName.Tag = num;
			llChildAvatarName.Click += delegate (object sender, EventArgs e)
			{
				if (_lPopup != null && _lPopup.Visibility == ViewStates.Visible)
				{
					_lPopup.Visibility = ViewStates.Invisible;
				}
				_ClickedRowNum = ((sender as LinearLayout).Tag).ToString();
				Intent confirmIntent = new Intent(Activity, typeof(ConfirmDlg));
				confirmIntent.PutExtra(ConfirmDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("userVM_ReviewUserProfile"));
				StartActivityForResult(confirmIntent, 3);
			};
			LinearLayout llChildName = new LinearLayout(Context)
			{
				Orientation = Orientation.Vertical,
			};
			llChildName.SetGravity(GravityFlags.CenterVertical);
			TextView tvName = new TextView(Context)
			{
				Typeface = Typeface.CreateFromAsset(Activity.Assets, ViewModel.Settings.InstructionsFont),
			};
			tvName.SetTextSize(ComplexUnitType.Sp, 17f);
			tvName.SetTextColor(Color.White);
			tvName.Text = user.DisplayName;
			llChildName.AddView(tvName, new LinearLayout.LayoutParams(LP.WW)
			{
				Gravity = GravityFlags.CenterVertical
			});
			llChildAvatarName.AddView(llChildName, new LinearLayout.LayoutParams(LP.WM)
			{
				LeftMargin = (int)(10 * lu),
			});

			llTableHeader.AddView(llChildAvatarName, new LinearLayout.LayoutParams(LP.WM)
			{
				Weight = 2,
				Width = 0,
				Gravity = GravityFlags.CenterVertical,
			});
			#endregion

			#region left divider
			LinearLayout lDiv1 = new LinearLayout(Context);
			lDiv1.SetBackgroundColor(Color.White);
			llTableHeader.AddView(lDiv1, new LinearLayout.LayoutParams(LP.WM)
			{
				Width = (int)(2 * lu)
			});
			#endregion

			#region Reading Level
			LinearLayout llG = new LinearLayout(Context);
			llG.Tag = num.ToString();
			llG.SetGravity(GravityFlags.Center);
			llG.WeightSum = 3f;
			TextView im1b = new TextView(Context) { };
			im1b.Gravity = GravityFlags.Center;
			im1b.Typeface = Typeface.CreateFromAsset(Activity.Assets, ViewModel.Settings.InstructionsFont);
			im1b.SetTextSize(ComplexUnitType.Sp, 17f);
			im1b.SetTextColor(Color.White);
			im1b.Text = readingLevel.ToString();
			// Level 0 is shown as "*", as in the popup.
			im1b.Text = im1b.Text == "0" ? "*" : im1b.Text;
			ImageView im1 = new ImageView(Context) { };
			im1.SetScaleType(ImageView.ScaleType.CenterInside);
			im1.SetImageResource(Resource.Drawable.Minus);
			im1.SetColorFilter(Color.White.SetAlpha(10));
			// These row icons are dimmed and have no handlers; levels change only through the
			// popup opened by tapping the cell.
			im1.Alpha = 0.5f;
			ImageView im2 = new ImageView(Context) { };
			im2.SetScaleType(ImageView.ScaleType.CenterInside);
			im2.SetImageResource(Resource.Drawable.Plus);
			im2.SetColorFilter(Color.White.SetAlpha(10));
			im2.Alpha = 0.5f;
			llG.AddView(im1, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Center, Weight = 1, Width = (int)(15 * lu), Height = (int)(15 * lu) });
			llG.AddView(im1b, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Center, Weight = 1 });
			llG.AddView(im2, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Center, Weight = 1, Width = (int)(15 * lu), Height = (int)(15 * lu) });
			#endregion

			#region right divider
			LinearLayout lDiv2 = new LinearLayout(Context);
			// This divider is added after the level cell, further down.
			lDiv2.SetBackgroundColor(Color.White);
			#endregion

			#region Button + Popup

			llTableHeader.AddView(llG, new LinearLayout.LayoutParams(LP.MM)
			{
				Gravity = GravityFlags.Center,
				Weight = 1,
				Width = 0
			});
			// Tapping the level cell records the row and its level text, copies the level into the
			// popup, tags the popup with the row index, and shows it over the row.
			llG.Click += (sender, e) =>
			{
				_Row = ((sender as LinearLayout).Parent as LinearLayout);
				_tvGG = im1b;
				im1b.Text = (im1b.Text == "0" ? "*" : im1b.Text);
				_tvPG.Text = im1b.Text;

				_lPopup.Tag = llG.Tag;
				_lPopup.Visibility = ViewStates.Visible;
				// The popup is shifted so that _tvPG, offset by its own X and its bar's X, lands a
				// third of the way into the cell. A cell at 300 and 90 wide, with _tvPG at 50 in a
				// bar at 120, gives 300 - 50 - 120 + 30 = 160. Width / 3 uses integer division.
				_lPopup.SetX(((llG.GetX() - _tvPG.GetX()) - (_tvPG.Parent as LinearLayout).GetX()) + llG.Width / 3);
				// Matches the row's Y within the list.
				_lPopup.SetY(llTableHeader.GetY());

			};
			llTableHeader.AddView(lDiv2, new LinearLayout.LayoutParams(LP.WM)
			{
				Width = (int)(2 * lu)
			});
			#endregion

			#region Home Access Code
			LinearLayout llHomeAccessCode = new LinearLayout(Context);
			llHomeAccessCode.SetGravity(GravityFlags.Center);
			TextView tvHomeAccessCode = new TextView(Context) { };
			tvHomeAccessCode.Gravity = GravityFlags.Center;
			tvHomeAccessCode.Typeface = Typeface.CreateFromAsset(Activity.Assets, ViewModel.Settings.InstructionsFont);
			tvHomeAccessCode.SetTextSize(ComplexUnitType.Sp, 17f);
			tvHomeAccessCode.SetTextColor(Color.White);
			tvHomeAccessCode.Text = user.ChildPassword;
			llHomeAccessCode.AddView(tvHomeAccessCode, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Center, Weight = 1 });
			llTableHeader.AddView(llHomeAccessCode, new LinearLayout.LayoutParams(LP.MM) { Gravity = GravityFlags.Center, Weight = 2, Width = 0 });
			#endregion

			llResults.AddView(llTableHeader, new LinearLayout.LayoutParams(LP.MW) { Height = (int)(50 * lu) });

		}
		/// <summary>
		/// Builds the popup row, weight sum 3, whose first two parts hold the language name and a
		/// minus, level, plus bar. It is only visible when Spanish is among the target languages
		/// and is Gone otherwise. The returned layout becomes _lPopup, which is why its Tag holds
		/// the row index.
		/// </summary>
		private LinearLayout CreatePopup()
		{
			var fs = 17;
			Color cBG = Color.White;
			cBG.A = 200;
			Color cWT = Color.White;
			cWT.A = 20;

			GradientDrawable gdPopup = new GradientDrawable();
			gdPopup.SetColor(cBG);
			gdPopup.SetCornerRadius(20 * lu);

			GradientDrawable gdLCShape = new GradientDrawable();
			gdLCShape.SetStroke((int)(1 * lu), Color.LightGray);
			gdLCShape.SetColor(Color.White.SetAlpha(200));
			gdLCShape.SetCornerRadius(20 * lu);

			GradientDrawable gdGShape = new GradientDrawable();
			gdGShape.SetColor(Color.White);
			gdGShape.SetCornerRadius(20 * lu);

			GradientDrawable gdWhiteShape = new GradientDrawable();
			gdWhiteShape.SetColor(Color.White.SetAlpha(50));
			gdWhiteShape.SetCornerRadius(20 * lu);

			LinearLayout llSpanish = new LinearLayout(Context);
			llSpanish.Visibility = BaseViewModel.TargetLanguages.FirstOrDefault(x => x.ID == (int)Language.Spanish) != null ? ViewStates.Visible : ViewStates.Gone;
			llSpanish.WeightSum = 3;
			LinearLayout LLPopup = new LinearLayout(Context);
			LLPopup.Background = gdPopup;
			TextView text = new TextView(Context);
			text.SetTextColor(Resource.Color.spanish_popup_text.ToColor(Context));
			// A negative Language falls back to the English key. The localized name is then given
			// a capital first letter.
			var l = _viewModel.Language < 0 ? BaseViewModel.LocalizedString(nameof(Language.English).ToLower()) : BaseViewModel.LocalizedString(_viewModel.Language.ToString().ToLower());
			text.Text = UppercaseFirst(l);
			text.Typeface = Typeface.CreateFromAsset(Activity.Assets, ViewModel.Settings.InstructionsFont);
			text.SetTextSize(ComplexUnitType.Sp, 17f);
			LLPopup.AddView(text, new LinearLayout.LayoutParams(LP.WW)
			{
				Weight = 1,
				Gravity = GravityFlags.Left | GravityFlags.CenterVertical,
				LeftMargin = (int)(20 * lu)
			});
			LinearLayout gS = new LinearLayout(Context);
			gS.Elevation = 3 * lu;
			gS.TranslationZ = 3 * lu;
			gS.SetGravity(GravityFlags.CenterVertical);
			gS.Background = gdLCShape;
			ImageView im1 = new ImageView(Context) { };
			im1.SetScaleType(ImageView.ScaleType.CenterInside);
			im1.SetAdjustViewBounds(true);
			im1.SetImageResource(Resource.Drawable.Minus);
			im1.SetColorFilter(Resource.Color.spanish_popup_text.ToColor(Context));

			_tvPG = new TextView(Context);
			_tvPG.Elevation = 3 * lu;
			_tvPG.TranslationZ = 3 * lu;
			_tvPG.Background = gdGShape;
			// Starts at the lowest level for the language; a row tap replaces it.
			_tvPG.Text = BaseViewModel.LevelsForLanguage(_viewModel.Language).Min().ToString();
			_tvPG.Text = _tvPG.Text == "0" ? "*" : _tvPG.Text;
			_tvPG.SetTextSize(ComplexUnitType.Sp, fs);
			_tvPG.SetTextColor(Resource.Color.spanish_popup_text.ToColor(Context));
			_tvPG.Typeface = Typeface.CreateFromAsset(Activity.Assets, ViewModel.Settings.InstructionsFont);
			_tvPG.Gravity = GravityFlags.Center;

			ImageView im2 = new ImageView(Context) { };
			im2.SetScaleType(ImageView.ScaleType.CenterInside);
			im2.SetAdjustViewBounds(true);
			im2.SetImageResource(Resource.Drawable.Plus);
			im2.SetColorFilter(Resource.Color.spanish_popup_text.ToColor(Context));

			gS.AddView(im1, new LinearLayout.LayoutParams((int)(30 * lu), (int)(30 * lu)) { Gravity = GravityFlags.CenterVertical, LeftMargin = (int)(10 * lu), RightMargin = (int)(10 * lu) });
			gS.AddView(_tvPG, new LinearLayout.LayoutParams((int)(35 * lu), (int)(35 * lu)) { Gravity = GravityFlags.CenterVertical });
			gS.AddView(im2, new LinearLayout.LayoutParams((int)(30 * lu), (int)(30 * lu)) { Gravity = GravityFlags.CenterVertical, LeftMargin = (int)(10 * lu), RightMargin = (int)(10 * lu) });

			LLPopup.AddView(gS, new LinearLayout.LayoutParams(LP.WM) { Gravity = GravityFlags.Right });

			llSpanish.AddView(LLPopup, new LinearLayout.LayoutParams(LP.WM)
			{
				Weight = 2,
				Width = 0,
			});
			// Plus raises the level by one while it is below the maximum and saves at once,
			// without asking. From "*" (0), with a maximum above 0, level 1 is saved and shown as
			// "1".
			im2.Click += delegate (object sender, EventArgs e)
			{
				int curr = int.Parse(_tvPG.Text == "*" ? "0" : _tvPG.Text);

				if (curr < BaseViewModel.LevelsForLanguage(_viewModel.Language).Max())
				{
					var ss = (llSpanish.Tag).ToString();
					var i = int.Parse(ss);

					IBelvedexUser temp = _childrenVM.Users[i];
					// A new wrapper is made around the row's user on each tap, and the level is
					// set and saved through it.
					ChildViewModel chM = new ChildViewModel(10, 10, temp, true);

					chM.SetReadingLevelForLanguage(_viewModel.Language, curr + 1, true);
					_neededRefreshData = true;

					_btnBack.Enabled = false;
					chM.Save(true);
					_btnBack.Enabled = true;

					_tvPG.Text = ((curr + 1).ToString() == "0" ? "*" : (curr + 1).ToString());
					_tvGG.Text = _tvPG.Text;

					for (int j = 0; j < _Row.ChildCount; j++)
					{
						if (_Row.GetChildAt(j) is TextView)
						{
							TextView value = _Row.GetChildAt(j) as TextView;
							if (value.Text.Contains("%"))
							{
								value.Text = "0 %";
							}
						}
					}

				}

			};
			// Minus acts only above the minimum and changes nothing yet. It stores the wrapper and
			// asks for confirmation, with the new level filled into both placeholders; the level
			// is lowered in OnActivityResult under code 1. From 1 with a minimum of 0, the warning
			// shows "*".
			im1.Click += delegate (object sender, EventArgs e)
			{
				int curr = int.Parse(_tvPG.Text == "*" ? "0" : _tvPG.Text);

				if (curr > BaseViewModel.LevelsForLanguage(_viewModel.Language).Min())
				{
					var ss = (llSpanish.Tag).ToString();
					var i = int.Parse(ss);

					IBelvedexUser temp = _childrenVM.Users[i];
					ChildViewModel chM = new ChildViewModel(10, 10, temp, true);
					_selUserForMinus = chM;
					string warn = string.Format(chM.StrLevelChangeWarning, ((curr - 1) == 0 ? "*" : (curr - 1).ToString()), ((curr - 1) == 0 ? "*" : (curr - 1).ToString()));

					Intent confirmIntent = new Intent(Activity, typeof(ConfirmDlg));
					confirmIntent.PutExtra(ConfirmDlg.PARAM_QUESTION, warn);
					confirmIntent.PutExtra(ConfirmDlg.PARAM_OK, chM.StrLevelChangeContinue);
					confirmIntent.PutExtra(ConfirmDlg.PARAM_CANCEL, _viewModel.StrCancel);
					StartActivityForResult(confirmIntent, 1);
				}
			};
			return llSpanish;
		}

		/// <summary>
		/// With a positive AvatarID and no photo, an avatar that is not downloaded loads the
		/// bundled drawable named "avatars_" plus the lowercased file name of TitleCircle, so
		/// "Fox.png" gives "avatars_fox". A downloaded avatar leaves the image unset here. A photo
		/// or an AvatarID of 0 or below gets the placeholder, and a null user changes nothing.
		/// </summary>
		private void SetAvatar(IBelvedexUser user, ImageView avatar, int height)
		{
			if (user != null && user.AvatarID > 0 && !user.IsUsingPhoto)
			{
				IAvatar iAvatar = UserViewModel.GetAvatarByID(user.AvatarID);
				if (!iAvatar.IsDownloaded)
				{
					string filename = Path.GetFileNameWithoutExtension(iAvatar.TitleCircle);
					string resName = "avatars_" + filename;
					// Any exception while loading is logged, and the image stays empty.
					try
					{
						int resId = this.Context.Resources.GetIdentifier(resName.ToLower(), "drawable", this.Context.PackageName);

						Bitmap img = ImageHelper.BitmapFromResource(Context.Resources, resId, height, height);
						avatar.SetImageBitmap(img);
					}
					catch (Exception ex)
					{
						BaseViewModel.LogMessage("Load User Avatar ex: " + ex.Message);
					}
				}
			}
			else if (user != null)
			{
				avatar.SetImageResource(Resource.Drawable.profileSetImage);
			}
		}

		private void BtnBack_Click(object sender, EventArgs e)
		{
			Activity.OnBackPressed();
		}

		/// <summary>
		/// Opens the home-access dialog for this class; its result returns under code 2.
		/// </summary>
		private void BtnHomeAccess_Click(object sender, EventArgs e)
		{
			Intent homeAccessIntent = new Intent(Activity, typeof(ClassHomeAccessDlg));
			homeAccessIntent.PutExtra(ClassHomeAccessDlg.PARAM_CLASSNAME, _viewModel.ClassName);
			StartActivityForResult(homeAccessIntent, 2);
		}

		/// <summary>
		/// This and the four handlers below each hide the popup if it is showing. They are attached
		/// to the title, the column titles and the row list.
		/// </summary>
		private void HidePopup1_Click(object sender, EventArgs e)
		{
			if (_lPopup != null && _lPopup.Visibility == ViewStates.Visible)
			{
				_lPopup.Visibility = ViewStates.Invisible;
			}
		}

		private void HidePopup2_Click(object sender, EventArgs e)
		{
			if (_lPopup != null && _lPopup.Visibility == ViewStates.Visible)
			{
				_lPopup.Visibility = ViewStates.Invisible;
			}
		}

		private void HidePopup3_Click(object sender, EventArgs e)
		{
			if (_lPopup != null && _lPopup.Visibility == ViewStates.Visible)
			{
				_lPopup.Visibility = ViewStates.Invisible;
			}
		}

		private void HidePopup4_Click(object sender, EventArgs e)
		{
			if (_lPopup != null && _lPopup.Visibility == ViewStates.Visible)
			{
				_lPopup.Visibility = ViewStates.Invisible;
			}
		}

		private void HidePopup5_Click(object sender, EventArgs e)
		{
			if (_lPopup != null && _lPopup.Visibility == ViewStates.Visible)
			{
				_lPopup.Visibility = ViewStates.Invisible;
			}
		}

		/// <summary>
		/// Only the back button is wired here; the other handlers are attached as their views are
		/// built.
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
		/// Runs the given action once a page finishes loading; the print path uses it to print only
		/// after the HTML has loaded.
		/// </summary>
		internal class PrintWebViewClient : WebViewClient
		{
			private readonly Action<WebView> _onFinished;

			public PrintWebViewClient(Action<WebView> onFinished)
			{
				_onFinished = onFinished;
			}

			public override void OnPageFinished(WebView view, string url)
			{
				base.OnPageFinished(view, url);
				// A null action is allowed and simply skipped.
				_onFinished?.Invoke(view);
			}
		}

		/// <summary>
		/// Capitalizes the first character, so "english" becomes "English"; null or empty input
		/// gives an empty string.
		/// </summary>
		private static String UppercaseFirst(String s)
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
