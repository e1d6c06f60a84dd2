/*
 * Builds and drives the book-choosing screen. A flyout container holds a menu fragment and a
 * gradient root layout; the root holds the user cell, the children and settings controls, a
 * language selector, a horizontally scrolling strip of book fragments and a row of reading-level
 * tabs. OnCreate picks the reading language, builds the views and subscribes to three static
 * view-model events that OnDestroy removes. The event handlers switch to the UI thread and then
 * call RefreshTabs and FillBooksData, which read the shared static state in BaseViewModel and
 * BookChooserViewModel. Dialogs started for a result come back through OnActivityResult by request
 * code, and OnStart re-syncs the screen and applies any refresh deferred through _NeededRefresh.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Android.App;
using belveDex.Android.Extensions;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Plugin.CurrentActivity;
using Common.Enums;
using belveDex.Android.Activities.AccountManagement;
using AndroidMenu;
using ViewModel;
using Android.Runtime;
using System.Threading;
using Common;
using belveDex.Android.Activities.Introduction;
using System.Threading.Tasks;
using LP = belveDex.Android.UIHelpers.LP;

namespace belveDex.Android.Activities.Books
{
	public class BookChooser : BaseView
	{

		/// <summary>
		/// Intent extra key read by OnCreate and EndCheckBooksDownloads; the value "1" means first
		/// sign-in, any other value means not, and a missing extra also counts as first sign-in.
		/// </summary>
		public static string PARAM_ISFIRSTRUN = "ISFIRSTRUN";
		/// <summary>
		/// Static flag reset to false in OnCreate and again in OnStart.
		/// </summary>
		public static bool _isBookViewOpening = false;
		/// <summary>
		/// When OnStart finds this set, it clears it, clicks the tab of the current reading level
		/// and may show onboarding.
		/// </summary>
		public static bool _AfterAssessmentTest = false;
		/// <summary>
		/// Used once: OnCreate passes it to SetLanguageForStudentUser for school students and then
		/// resets it to null for any school user.
		/// </summary>
		public static Language? SelectedClassLanguage;

		/// <summary>
		/// Created in OnCreate; supplies the available languages, the level changes and the book
		/// choices for the displayed level.
		/// </summary>
		BookChooserViewModel _viewModel;

		/// <summary>
		/// Menu fragment placed in the flyout's menu frame; OnStart refreshes its localized texts.
		/// </summary>
		Menu.MenuView _mv = null;

		ImageView _btnMenu;
		TextView _titleMyBooks;

		/// <summary>
		/// True only when the message has not been shown yet on this instance, the current user is
		/// a non-student admin, a school is set and ShowFreeSchoolTrial is on; OnStart sets
		/// _bShowTrialMessageOnce when it acts on a true result, so the trial offer appears at most
		/// once per fragment.
		/// </summary>
		private bool IsNeededShowTrialMessage()
		{
			bool res = false;
			if (!_bShowTrialMessageOnce)
				if (BaseViewModel.CurrentUser != null && BaseViewModel.CurrentUser.UserEnumType != UserType.Student)
					if (BaseViewModel.CurrentUser.IsAdmin)
						if (BaseViewModel.CurrentSchool != null)
							res = (BaseViewModel.ShowFreeSchoolTrial);
			return res;
		}
		/// <summary>
		/// Row of level tabs; each child is a vertical layout holding a marker image tagged "IB_n"
		/// above a TextView tagged "TAB_n", and other code finds tabs by that tag.
		/// </summary>
		LinearLayout _tabsLayout;
		/// <summary>
		/// Receives the book fragments attached by FillBooksData; it sits inside _booksScrollView.
		/// </summary>
		LinearLayout _booksLinearView;
		/// <summary>
		/// Its content view is the root layout and its menu view is the frame that hosts _mv; most
		/// click handlers close it first.
		/// </summary>
		AndroidMenu.FlyOutContainer _leftMenu;
		HorizontalScrollView _booksScrollView;
		/// <summary>
		/// Language selector; the tab and language handlers disable it while a switch is running
		/// and enable it again afterwards.
		/// </summary>
		Books.Controls.LanguageSelector _ls;
		belveDex.Android.Activities.SignIn.UserCell _userView;

		/// <summary>
		/// Acts as the settings button for students and school users, and otherwise as a button
		/// that toggles a popup list of children; for family accounts it is hidden when there are
		/// at most two users, and ll4Users shows them directly instead.
		/// </summary>
		LinearLayout llBtnChildrens;
		/// <summary>
		/// Row of at most two child cells, filled by BuildChilds, for family accounts with at most
		/// two users.
		/// </summary>
		LinearLayout ll4Users;

		/// <summary>
		/// Stays false until the first language selection, so that selection calls ChangeLanguage
		/// even when the language has not changed.
		/// </summary>
		bool _NotifyUser = false;
		/// <summary>
		/// Guards the first-run block in EndCheckBooksDownloads; OnCreate clears it, and both
		/// EndCheckBooksDownloads and a visible OnStart set it, after which that block is skipped.
		/// </summary>
		bool _RunOnce = false;

		#region Virtual Methods


		/// <summary>
		/// Set by OnStart once the trial confirmation has been launched; it blocks
		/// IsNeededShowTrialMessage from returning true again.
		/// </summary>
		bool _bShowTrialMessageOnce = false;
		/// <summary>
		/// The mentor notification handlers are attached only for users without a school;
		/// UnregisterEvents uses the same test, so the pair stays matched only while CurrentSchool
		/// keeps the same null-ness between the two calls.
		/// </summary>
		protected override void RegisterEvents()
		{
			if (BaseViewModel.CurrentSchool == null)
			{
				MentorNotificationViewModel.OKClicked += MentorNotificationViewModel_OKClicked;
				_viewModel.MentorNotification += _bookChooserVM_MentorNotification;
			}
		}
		protected override void UnregisterEvents()
		{
			if (BaseViewModel.CurrentSchool == null)
			{
				MentorNotificationViewModel.OKClicked -= MentorNotificationViewModel_OKClicked;
				_viewModel.MentorNotification -= _bookChooserVM_MentorNotification;
			}
		}
		/// <summary>
		/// Removes the three static event handlers added in OnCreate; without this the static
		/// events would keep a reference to this fragment and call into it after it is destroyed.
		/// </summary>
		public override void OnDestroy()
		{
			BaseViewModel.SubscriptionUsersChanged -= BaseViewModel_SubscriptionUsersChanged;
			BookChooserViewModel.BooksChanged -= BooksDataChanged;
			BookChooserViewModel.EndCheckBooksDownloads -= EndCheckBooksDownloads;
			base.OnDestroy();
		}
		/// <summary>
		/// Dispatches on the request code. Codes 2, 4, 5, 6 and 10 match the StartActivityForResult
		/// calls in this class; codes 1 and 3 carry a confirm-dialog extra forward to the
		/// subscription screens.
		/// </summary>
		public override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);

			// Code 10 is the assessment onboarding started from a language selection; any result
			// other than Ok saves that no assessment test is needed for the current language, and
			// then shows onboarding if the child intro has already been shown.
			if (requestCode == 10)
			{
				if (resultCode != Result.Ok)
				{
					ChildViewModel cvm = new ChildViewModel(0, 0, BaseViewModel.CurrentUser);
					cvm.SetIsAssessmentTestNeeded(BaseViewModel.CurrentLanguage, false);
					cvm.Save(true);

					if (IntroductionViewModel.HasChildIntroBeenShown)
					{
						ShowOnboarding();
					}
				}
			}

			// On Ok, the confirm dialog's PARAM_ADDITIONAL_BACKOK extra is passed on as a string
			// to the subscription chooser as PARAM_SELLNG.
			if (requestCode == 1)
			{
				if (resultCode == Result.Ok)
				{
					if (data != null)
					{
						if (data.GetSerializableExtra(AccountManagement.Controls.ConfirmDlg.PARAM_ADDITIONAL_BACKOK) != null)
						{
							Intent intent = new Intent(Activity, typeof(Subscriptions.SubChooserView));
							intent.PutExtra(Subscriptions.SubChooserView.PARAM_SELLNG, data.GetSerializableExtra(AccountManagement.Controls.ConfirmDlg.PARAM_ADDITIONAL_BACKOK).ToString());
							StartActivity(intent);
						}
					}
				}

			}
			// Code 2 is the level-up dialog from ShowChangeLevelMessage and is handled whatever
			// the result code. It saves reading level + 1, rebuilds the tabs and clicks the new
			// level's tab to load its books; for example, at level 3 it saves 4 and clicks
			// "TAB_4". Clearing _bMessageShowed lets OnStart check for level-up again.
			if (requestCode == 2)
			{
				int level = BaseViewModel.CurrentReadingLevel + 1;
				ChildViewModel cvm = new ChildViewModel(1, 1, BaseViewModel.CurrentUser);
				cvm.SetReadingLevelForLanguage(BaseViewModel.CurrentLanguage, level);
				SaveUserResult res = cvm.Save(true);

				// Tab height is one eighth of the shorter screen side, e.g. 1080 x 1920 gives 135
				// px; the tabs themselves are drawn at half of that.
				int tabHeight = System.Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 8;

				RefreshTabs(tabHeight, false);
				View v = _tabsLayout.FindViewWithTag(string.Format("TAB_{0}", level));

				v.CallOnClick();
				_bMessageShowed = false;
			}
			// Same pattern as code 1, but the extra goes to the assignment screen as a plan ID.
			if (requestCode == 3)
			{
				if (resultCode == Result.Ok)
				{
					if (data != null)
					{
						if (data.GetSerializableExtra(AccountManagement.Controls.ConfirmDlg.PARAM_ADDITIONAL_BACKOK) != null)
						{
							Intent intent = new Intent(Activity, typeof(Subscriptions.AssignmentView));
							intent.PutExtra(Subscriptions.AssignmentView.PARAM_PLANID, data.GetSerializableExtra(AccountManagement.Controls.ConfirmDlg.PARAM_ADDITIONAL_BACKOK).ToString());
							StartActivity(intent);
						}
					}
				}
			}
			// Code 6 is the onboarding screen; on return the language list is reloaded, the
			// current language is reapplied and the tabs are rebuilt.
			if (requestCode == 6)
			{
				int tabHeight = System.Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 8;
				_ls.RefreshData(_viewModel.AvailableLanguages);
				_ls.ColapseSelector();
				_viewModel.ChangeLanguage((int)BaseViewModel.CurrentLanguage);
				RefreshTabs(tabHeight, false);
				// The selector is refreshed again after ChangeLanguage so it shows the language
				// list as it stands after the change.
				_ls.RefreshData(_viewModel.AvailableLanguages);
				_ls.ColapseSelector();
			}

			// Code 4 is the trial offer launched from OnStart and counts only on Ok; code 5 is the
			// intro dialog from ShowIntro and counts only for school users. The trial setup runs
			// on a background task, and all view updates are posted back with RunOnUiThread.
			if ((requestCode == 4 && resultCode == Result.Ok) || (requestCode == 5 && BaseViewModel.CurrentSchool != null))
			{
				ShowLoadingOverlay();
				Task.Run(() =>
				{
					bool bret = false;
					// The trial is started only on Ok, so a code-5 return with any other result
					// just refreshes the screen and shows no success dialog.
					if (resultCode == Result.Ok)
						bret = IntroductionViewModel.Init30DayFreeSchoolTrial();
					Activity.RunOnUiThread(() =>
					{
						int tabHeight = System.Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 8;
						HideLoadingOverlay();
						// On success, a confirmation with only its OK button is shown.
						if (bret)
						{
							Intent intent = new Intent(Activity, typeof(AccountManagement.Controls.ConfirmDlg));
							intent.PutExtra(AccountManagement.Controls.ConfirmDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("schoolsFreeTrialSuccess"));
							intent.PutExtra(AccountManagement.Controls.ConfirmDlg.PARAM_OK, BaseViewModel.LocalizedString("introduction_start"));
							intent.PutExtra(AccountManagement.Controls.ConfirmDlg.PARAM_CANCEL_HIDDEN, true);
							StartActivity(intent);
						}
						_ls.RefreshData(_viewModel.AvailableLanguages);
						_ls.ColapseSelector();
						_viewModel.ChangeLanguage((int)BaseViewModel.CurrentLanguage);
						RefreshTabs(tabHeight, false);
						// FillBooksData comes after ChangeLanguage and RefreshTabs so that it
						// lists the books of the display level those calls leave set.
						FillBooksData();

						_ls.RefreshData(_viewModel.AvailableLanguages);
						_ls.ColapseSelector();
					});
				});
			}
		}
		/// <summary>
		/// Copies the bundled asset "797.zip" into the documents folder, but only when the target
		/// file does not already exist.
		/// </summary>
		private void WriteZipFromAssets()
		{
			string filename = MainActivity.Self.DocumentsFilePath + "/797.zip";
			var file = new belveDex.Android.Helpers.File();
			if (!file.FileExists(filename))
			{
				// The using blocks dispose both streams even if a read or write throws;
				// OpenOrCreate here always creates the file, because this branch is only reached
				// when the file is missing.
				using (Stream source = Activity.Assets.Open("797.zip"))
				using (FileStream destination = new FileStream(filename, FileMode.OpenOrCreate))
				{
					// Copies in 1024-byte chunks until Read returns 0, writing only the bytes
					// actually read so the last partial chunk is not padded.
					byte[] buffer = new byte[1024];
					int bytesRead;
					int length = buffer.Length;
					while ((bytesRead = source.Read(buffer, 0, length)) > 0)
						destination.Write(buffer, 0, bytesRead);
					destination.Flush();
					destination.Close();
					source.Close();
				}
			}
		}

		/// <summary>
		/// Picks BaseViewModel.CurrentLanguage for a student from the enabled languages, the
		/// subscriptions and the classes, then writes the choice back to CurrentLanguageID.
		/// Non-students are left unchanged. With zero enabled languages neither branch runs, so the
		/// current language is kept and only copied into CurrentLanguageID.
		/// </summary>
		public void SetLanguageForStudentUser(Language? selectedClassLanguage, bool isFirstLogin, IReachability reachability)
		{
			if (BaseViewModel.CurrentUser.UserEnumType != UserType.Student)
				return;
			int[] enabledLanguageIDs = BaseViewModel.CurrentUser.GetLanguages().Where(l => l.IsEnabled).Select(l => l.LanguageID).ToArray();
			// A single enabled language is taken as it is, without looking at classes or
			// subscriptions.
			if (enabledLanguageIDs.Length == 1)//One language
			{
				BaseViewModel.CurrentLanguage = (Language)enabledLanguageIDs.First();
			}
			else if (enabledLanguageIDs.Length > 1)//More than one language
			{
				// The user's classes are those whose Members dictionary has the current user's ID
				// as a key.
				ClassesViewModel cvm = new ClassesViewModel(0, 0, 0, 0, 0, 0, reachability);
				cvm.ReloadUsers(false);

				ISchoolClass[] userClasses = cvm.Classes.Where(c => c.Members.ContainsKey(BaseViewModel.CurrentUser.ID)).ToArray();
				// Takes the first enabled language, in the order GetLanguages returns them, that
				// the user is subscribed to; the value stays -1 when there is none.
				int subscribedLanguage = -1;
				foreach (int l in enabledLanguageIDs)
				{
					if (BaseViewModel.IsUserSubscribedByLanguage((Language)l))
					{
						subscribedLanguage = l;
						break;
					}
				}
				// If the stored language is not subscribed but some enabled language is, the
				// stored language moves to that subscribed one, so the fallbacks below end on a
				// subscribed language.
				if (subscribedLanguage != -1 && !BaseViewModel.IsUserSubscribedByLanguage((Language)BaseViewModel.CurrentUser.CurrentLanguageID))
				{
					BaseViewModel.CurrentUser.CurrentLanguageID = subscribedLanguage;
				}

				// The device language is used only on a first login and only if it is enabled.
				// When it is unsubscribed and a subscribed language exists, that language takes
				// its place; for example, with A and B enabled, only B subscribed and a device
				// language of A, the value becomes B.
				Language deviceUserLanguage = (BaseViewModel.DeviceUserLanguage);
				if (subscribedLanguage != -1)
				{
					if (!BaseViewModel.IsUserSubscribedByLanguage(BaseViewModel.DeviceUserLanguage))
					{
						deviceUserLanguage = (Language)subscribedLanguage;
					}
				}

				// The choice depends on the class count. With no class: the device language on a
				// first login, otherwise the stored language. With one class: that class's
				// language. With several: the explicitly selected class language first, then the
				// same fallbacks as with no class.
				if (userClasses.Length == 0)//No classes found
				{
					if (isFirstLogin && enabledLanguageIDs.Contains((int)deviceUserLanguage))
						BaseViewModel.CurrentLanguage = deviceUserLanguage;
					else
						BaseViewModel.CurrentLanguage = (Language)BaseViewModel.CurrentUser.CurrentLanguageID;
				}
				else if (userClasses.Length == 1)//One class found - assign the language.
				{
					BaseViewModel.CurrentLanguage = (Language)userClasses.First().LanguageID;
				}
				else if (userClasses.Length > 1)//Multiple classes found
				{
					if (selectedClassLanguage != null)
						BaseViewModel.CurrentLanguage = selectedClassLanguage.Value;
					else if (isFirstLogin && enabledLanguageIDs.Contains((int)deviceUserLanguage))
						BaseViewModel.CurrentLanguage = deviceUserLanguage;
					else
						BaseViewModel.CurrentLanguage = (Language)BaseViewModel.CurrentUser.CurrentLanguageID;
				}
			}
			// Keeps the user's stored language in step with whichever language was chosen above,
			// including when nothing changed.
			BaseViewModel.CurrentUser.CurrentLanguageID = (int)BaseViewModel.CurrentLanguage;
		}
		/// <summary>
		/// Order matters here: the language and subscription state is settled before the view model
		/// is built, and the view model must exist before the views that read its languages.
		/// </summary>
		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			_isBookViewOpening = false;
			if (BaseViewModel.File == null)
				BaseViewModel.File = new belveDex.Android.Helpers.File();
			AccountViewModel.IsShowedDlgAfterCreateStudent = false;
			// These three static subscriptions are removed in OnDestroy.
			BaseViewModel.SubscriptionUsersChanged += BaseViewModel_SubscriptionUsersChanged;
			BookChooserViewModel.BooksChanged += BooksDataChanged;
			BookChooserViewModel.EndCheckBooksDownloads += EndCheckBooksDownloads;

			// Cleared so that EndCheckBooksDownloads can run its first-run block for this
			// instance.
			_RunOnce = false;
			int tabHeight = System.Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 8;
			// Defaults to true, so a missing PARAM_ISFIRSTRUN extra counts as a first sign-in.
			bool isFirstSignin = true;
			if (Activity.Intent.GetSerializableExtra(PARAM_ISFIRSTRUN) != null)
			{
				if (Activity.Intent.GetSerializableExtra(PARAM_ISFIRSTRUN).ToString() == "1")
					isFirstSignin = true;
				else
					isFirstSignin = false;
			}
			// For a school student, the language is recomputed when the saved state has a negative
			// language, a class language was just picked, or the saved language is unsubscribed;
			// the result is copied into State.LanguageID, and the state is saved in every case.
			if (BaseViewModel.CurrentSchool != null && BaseViewModel.CurrentUser != null)
			{
				if (BaseViewModel.CurrentUser.UserEnumType == UserType.Student && BaseViewModel.CurrentUser.State != null)
				{
					if (BaseViewModel.CurrentUser.State.LanguageID < 0 || SelectedClassLanguage != null || !BaseViewModel.IsUserSubscribedByLanguage((Language)BaseViewModel.CurrentUser.State.LanguageID))
					{
						SetLanguageForStudentUser(SelectedClassLanguage, isFirstSignin, MainActivity.Self.Reachability);
						BaseViewModel.CurrentUser.State.LanguageID = BaseViewModel.CurrentUser.CurrentLanguageID;
					}
					BaseViewModel.CurrentUserViewModel.SaveState();
				}
				// Cleared for any school user, so a picked class language applies to one OnCreate
				// only.
				SelectedClassLanguage = null;
			}
			if (BaseViewModel.CurrentUser != null && BaseViewModel.CurrentUser.State != null)
			{
				// A sign-in time with a year below 2000, such as the default DateTime year 1, is
				// treated as never set and stamped with the current UTC time.
				if (BaseViewModel.CurrentUser.State.NewLoggedIn.Year < 2000)
				{
					BaseViewModel.CurrentUser.State.NewLoggedIn = DateTime.UtcNow;
					BaseViewModel.CurrentUserViewModel.SaveState();
				}
			}
			// Subscriptions are refreshed with the current online state before the child language
			// and the view model are set up below.
			BaseViewModel.RefreshUserSubscriptionsByLanguage(MainActivity.Self.Reachability.IsOnline());
			BaseViewModel.Reachability = MainActivity.Self.Reachability;
			// A family's child reads in one of its own languages, as a pupil does in its class's.
			if (BaseViewModel.CurrentSchool == null)
				BookChooserViewModel.SetLanguageForChildUser();
			// The view model is built with a fixed 1920 x 1080 size, whatever the actual screen
			// size.
			_viewModel = new BookChooserViewModel(MainActivity.Self.DocumentsFilePath, new belveDex.Android.Helpers.File(), 1920, 1080, MainActivity.Self.Reachability);
			UpdateUserProgress();

			// RefreshTabs returns true only when it rebuilt the tab row, and that result gates
			// ShowIntro; the same check runs again in EndCheckBooksDownloads.
			if (isFirstSignin == true && BaseViewModel.CurrentUser != null && BaseViewModel.CurrentUser.UserEnumType != UserType.Student)
				if (!_RunOnce)
					if (_viewModel.AvailableLanguages.Count > 0)
					{
						bool IntroShowed = RefreshTabs(tabHeight);
						if (IntroShowed)
							ShowIntro();
					}

			#region View objects

			// The flyout gets a menu frame 100 lu wide and the gradient root as its content.
			_leftMenu = new FlyOutContainer(Context);

			FrameLayout menu = new FrameLayout(Context);
			menu.Id = View.GenerateViewId();

			var root = new RelativeLayout(Context);
			_leftMenu.ContentView = root;
			_leftMenu.MenuView = menu;
			_leftMenu.AddView(menu, new LinearLayout.LayoutParams(LP.MM) { Width = (int)(100 * lu) });

			_leftMenu.AddView(root);
			// Tapping empty space in the root closes the flyout and collapses the language
			// selector.
			root.Click += (s, e) =>
			{
				_leftMenu.Opened = false;
				if (_ls != null)
					_ls.ColapseSelector();
			};

			root.SetGravity(GravityFlags.CenterHorizontal);

			// Background gradient runs from the top-left to the bottom-right corner between the
			// two colors.
			int color1 = Color.ParseColor("#01ADEE").ToArgb();
			int color2 = Color.ParseColor("#D700EB").ToArgb();
			var gd = new GradientDrawable(GradientDrawable.Orientation.TlBr, new int[] { color1, color2 });
			root.SetBackgroundDrawable(gd);



			Layout.AddView(_leftMenu, LP.MM);

			// The main content view
			LinearLayout sl2 = new LinearLayout(Context) { Orientation = Orientation.Vertical };
			sl2.SetGravity(GravityFlags.Center);

			// The books area (sl2) is placed below the title (idSc) and above the tab row
			// (idMyBooks); the IDs are generated now so these rules can name views created later.
			RelativeLayout.LayoutParams lp = new RelativeLayout.LayoutParams(LP.MM);
			int idMyBooks = View.GenerateViewId();
			int idTopMenu = View.GenerateViewId();
			int idSc = View.GenerateViewId();
			lp.AddRule(LayoutRules.Above, idMyBooks);
			lp.AddRule(LayoutRules.Below, idSc);

			LinearLayout ll = new LinearLayout(Context) { Orientation = Orientation.Horizontal };
			ll.Id = idTopMenu;
			ll.SetGravity(GravityFlags.Center);
			ll.SetPadding((int)(0 * lu), (int)(5 * lu), 0, 0);

			_btnMenu = new ImageView(Context);
			// Fixed resource ID for the menu button.
			_btnMenu.Id = 770000001;
			_btnMenu.SetScaleType(ImageView.ScaleType.CenterInside);
			// Hidden for school users when home access is active and its password is disabled.
			_btnMenu.Visibility = BaseViewModel.CurrentSchool != null && ViewModel.HomeAccessViewModel.IsHAActive && BaseViewModel.CurrentSchool.IsHAPasswordDisabled ? ViewStates.Gone : ViewStates.Visible;
			if (BaseViewModel.CurrentUser != null && BaseViewModel.CurrentUser.UserEnumType == UserType.Student)
			{
				_btnMenu.SetImageResource(Resource.Drawable.menu_signout);
			}
			else
			{
				// The partner test simplifies to PartnerID != 1001: family non-students outside
				// partner 1001 get the books icon, which opens account management, while school
				// users and partner 1001 get the hamburger, which toggles the flyout.
				if (BaseViewModel.CurrentUser != null && BaseViewModel.CurrentUser.UserEnumType != UserType.Student && BaseViewModel.CurrentSchool == null
					&& ((BaseViewModel.CurrentUser as Model.BelveDexUser).PartnerID <= 0 || ((BaseViewModel.CurrentUser as Model.BelveDexUser).PartnerID > 0 && (BaseViewModel.CurrentUser as Model.BelveDexUser).PartnerID != 1001)))
				{
					string icon = BaseViewModel.GetIcon(ThemesKeys.BookView_booksBTN, "V1");
					int id = Resources.GetIdentifier(icon, "drawable", Context.PackageName);
					_btnMenu.SetImageResource(id);
				}
				else
				{
					string icon = BaseViewModel.GetIcon(ThemesKeys.Sidebar_Hamburger, "V1");
					icon = icon.ToLower();
					int id = Context.Resources.GetIdentifier(icon, "drawable", Context.PackageName);
					_btnMenu.SetImageResource(id);
				}
			}


			// Students go through AttemptSignIn with all three flags false, the same call Signout
			// makes; the other branches repeat the icon test above, so the action matches the icon
			// shown.
			_btnMenu.Click += (sender, e) =>
			{
				if (BaseViewModel.CurrentUser.UserEnumType == UserType.Student)
				{
					MainActivity.Self.AttemptSignIn(false, false, false);
				}
				else
				{
					if (BaseViewModel.CurrentUser.UserEnumType != UserType.Student && BaseViewModel.CurrentSchool == null)
					{
						if ((BaseViewModel.CurrentUser as Model.BelveDexUser).PartnerID <= 0 || ((BaseViewModel.CurrentUser as Model.BelveDexUser).PartnerID > 0 && (BaseViewModel.CurrentUser as Model.BelveDexUser).PartnerID != 1001))
						{

							Intent intent = new Intent(Activity, typeof(AccountManagement.AccountManagementPrivateView));
							intent.PutExtra(AccountManagementPrivateView.PARAM_IS_BACK, "1");
							if (isFirstSignin)
								intent.PutExtra(AccountManagementPrivateView.PARAM_ISFIRST_SIGN, "1");
							intent.AddFlags(ActivityFlags.NoAnimation);
							StartActivity(intent);
						}
						else
							_leftMenu.AnimatedOpened = !_leftMenu.AnimatedOpened;
					}
					else
						_leftMenu.AnimatedOpened = !_leftMenu.AnimatedOpened;
				}
			};

			// Focus adds a dark-orange border at alpha 60 and a bisque fill at alpha 30; losing
			// focus sets both to alpha 0 instead of removing the background.
			_btnMenu.FocusChange += (s, e) =>
			{
				var gdp = new GradientDrawable();
				var color = Color.DarkOrange;
				color.A = (byte)(e.HasFocus ? 60 : 0);
				gdp.SetCornerRadius(5 * lu);
				gdp.SetStroke((int)(2 * lu), color);
				color = Color.Bisque;
				color.A = (byte)(e.HasFocus ? 30 : 0);
				gdp.SetColor(color);
				_btnMenu.Background = gdp;
			};

			// One 25th of the shorter screen side; controlHeight adds 4 lu, e.g. 1080 px gives 43
			// + 4 lu.
			int _btnMenuwidth = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 25;
			int controlHeight = _btnMenuwidth + (int)(2 * lu * 2);//min10dp
			// CellHeight 60 is in layout units; the sizes below multiply it by lu to get pixels.
			_userView = new belveDex.Android.Activities.SignIn.UserCell(Context, BaseViewModel.CurrentUser);
			_userView.CellHeight = 60;
			_userView.BGColor = Color.Transparent;
			_userView.ForBookList = true;
			_userView.TxtColor = Color.White;
			_userView.ShowArrow = false;
			_userView.SingleControl = true;
			_userView.ShowOnlyName = true;
			_userView.UseAdaptiveFontSize = true;
			_userView.ChangeOnlyHeight = true;
			_userView.NewDesign = true;
			_userView.Initialize();
			_userView.SetGravity(GravityFlags.CenterVertical);

			LinearLayout lSign = new LinearLayout(Context);
			GradientDrawable gd2 = new GradientDrawable();
			gd2.SetColor(Color.White);
			gd2.SetCornerRadius(20 * lu);
			lSign.Background = gd2;

			_btnMenu.SetColorFilter(Color.ParseColor("#01ADEE"));
			// Left padding is CellHeight * lu / 4.5, e.g. about 26 px at lu = 2.
			lSign.SetPadding((int)((float)_userView.CellHeight * lu / 4.5f), 0, 0, 0);

			// Students get CellHeight * lu / 2 and others CellHeight * lu / 4.5, e.g. 60 or 26 px
			// at lu = 2; half of the value is used as right margin.
			int marginBtm = (int)((BaseViewModel.CurrentUser.UserEnumType == UserType.Student ? ((float)_userView.CellHeight * lu / 2) : ((float)_userView.CellHeight * lu / 4.5f)));

			// The button is CellHeight / 1.5 lu wide and 3 lu taller than that, e.g. 80 x 86 px at
			// lu = 2.
			lSign.AddView(_btnMenu, new LinearLayout.LayoutParams((int)(_userView.CellHeight / 1.5 * lu), (int)(_userView.CellHeight / 1.5 * lu + 3 * lu))
			{
				LeftMargin = (int)(20 * lu),
				RightMargin = (marginBtm / 2)
			}
			);

			// The -20 lu left margin pulls the white pill 20 lu to the left, offsetting the
			// button's own 20 lu left margin inside it.
			ll.AddView(lSign, new LinearLayout.LayoutParams(LP.WW)
			{
				TopMargin = (int)(-2 * lu),
				LeftMargin = (int)(-20 * lu),
				RightMargin = (marginBtm / 2)
			});

			// A quarter of the longer screen side; the children popup reuses this width.
			int userViewWidth = Math.Max(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 4;
			ll.AddView(_userView, new LinearLayout.LayoutParams(LP.WW) { Width = userViewWidth });
			// Non-students can always open the user view, and students only when online; offline
			// students get a warning dialog with only its cancel button.
			_userView.Click += (s, e) =>
			{
				if (BaseViewModel.CurrentUser.UserEnumType != UserType.Student || MainActivity.Self.Reachability.IsOnline())
				{
					_leftMenu.Opened = false;
					UserView.SetUserView(BaseViewModel.CurrentUser.UserEnumType, BaseViewModel.CurrentUser);
					// The user view gets a reference back to this screen before it is started.
					UserView._bvBCH = this;
					StartFragmentActivity<UserView>();
				}
				else
				{

					Intent intent = new Intent(Activity, typeof(AccountManagement.Controls.ConfirmDlg));
					intent.PutExtra(AccountManagement.Controls.ConfirmDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("baseVM_reachwarning"));
					intent.PutExtra(AccountManagement.Controls.ConfirmDlg.PARAM_CANCEL, BaseViewModel.LocalizedString("baseVM_OKAlert"));
					intent.PutExtra(AccountManagement.Controls.ConfirmDlg.PARAM_OK_HIDDEN, true);
					StartActivity(intent);
				}
			};
			RelativeLayout.LayoutParams rlp = new RelativeLayout.LayoutParams(LP.WW);
			rlp.AddRule(LayoutRules.AlignParentStart);
			root.AddView(ll, rlp);





			// Top-right group holding the children or settings button and the language selector.
			LinearLayout llControls = new LinearLayout(Context);
			llControls.SetGravity(GravityFlags.Top);
			llBtnChildrens = new LinearLayout(Context);

			// The button starts hidden unless the user is a family non-student; it is then made
			// visible as a settings button for students and for school users.
			if (!(BaseViewModel.CurrentUser.UserEnumType != UserType.Student && BaseViewModel.CurrentSchool == null))
				llBtnChildrens.Visibility = ViewStates.Gone;

			bool bSettingsOpen = false;
			if (BaseViewModel.CurrentUser != null && BaseViewModel.CurrentUser.UserEnumType == UserType.Student)
			{
				llBtnChildrens.Visibility = ViewStates.Visible;
				bSettingsOpen = true;
			}
			else if (BaseViewModel.CurrentSchool != null)
			{
				llBtnChildrens.Visibility = ViewStates.Visible;
				bSettingsOpen = true;
			}
			// Loaded once here and reused below to decide whether ll4Users is shown.
			AccountViewModel avm = new AccountViewModel(1, 1, MainActivity.Self.Reachability);

			// Family accounts keep the children button only with more than two users; otherwise
			// ll4Users shows them.
			if (!bSettingsOpen && llBtnChildrens.Visibility == ViewStates.Visible)
			{
				avm.ChildrenViewModel.ReloadUsers(false);
				if (avm.ChildrenViewModel.Users.Count <= 2)
					llBtnChildrens.Visibility = ViewStates.Gone;
			}

			// The orange pill background is used only for the children variant, not for the
			// settings variant.
			if (!bSettingsOpen)
			{
				llBtnChildrens.SetPadding((int)(5 * lu), (int)(5 * lu), (int)(5 * lu), (int)(5 * lu));
				GradientDrawable gdCh = new GradientDrawable();
				gdCh.SetColor(Color.ParseColor("#FFFF9500"));
				gdCh.SetCornerRadius(20 * lu);
				llBtnChildrens.Background = gdCh;
			}


			ImageView ivBtnChildrens1 = new ImageView(Context);
			ivBtnChildrens1.SetScaleType(ImageView.ScaleType.FitStart);
			ivBtnChildrens1.SetAdjustViewBounds(true);
			ivBtnChildrens1.SetImageResource(!bSettingsOpen ? Resource.Drawable.menu_children : Resource.Drawable.menu_settings);
			// Icon height is CellHeight / 1.8 lu, plus 10 lu for the settings icon.
			int addToHeight = (int)(_userView.CellHeight / 1.8f * lu);
			if (bSettingsOpen)
				addToHeight += (int)(10 * lu);
			llBtnChildrens.AddView(ivBtnChildrens1, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.CenterVertical, Height = addToHeight });
			llControls.AddView(llBtnChildrens, new LinearLayout.LayoutParams(LP.WW) { RightMargin = (int)(10 * lu), TopMargin = (int)(10 * lu) });

			llBtnChildrens.Click += (s, e) =>
			{

				_leftMenu.Opened = false;
				RelativeLayout contentChildrends;

				// Sets _NeededRefresh so that OnStart reapplies the language and reloads the books
				// when settings returns.
				if (bSettingsOpen)
				{
					_NeededRefresh = true;
					Intent intent = new Intent(Activity, typeof(belveDex.Android.Activities.UserSettings.SettingsChildView));
					intent.AddFlags(ActivityFlags.NoAnimation);
					StartActivity(intent);
					return;
				}

				// The popup overlay, tagged "children", is created on the first tap and reused;
				// tapping the overlay hides it and empties its list.
				var content = (RelativeLayout)root.FindViewWithTag("children");
				if (content == null)
				{
					content = new RelativeLayout(Context);
					root.AddView(content, new RelativeLayout.LayoutParams(LP.MM));
					content.Tag = "children";

					contentChildrends = new RelativeLayout(Context);
					GradientDrawable gd1 = new GradientDrawable();
					var color = Color.ParseColor(BaseViewModel.GetColor(ThemesKeys.UserLoginView_cancelButton, "V1"));
					gd1.SetColor(color);
					gd1.SetCornerRadius(20 * lu);
					contentChildrends.Background = gd1;
					// Bottom margin is twice the popup's Y offset used below, computed from
					// llControls' position at the moment of the first tap.
					content.AddView(contentChildrends, new RelativeLayout.LayoutParams(LP.WW) { Width = userViewWidth, BottomMargin = (int)(llControls.GetY() + controlHeight + 10 * lu + 10 * lu + 5 * lu) * 2 });

					content.Click += (s1, e1) =>
					{
						content.Visibility = ViewStates.Invisible;
						contentChildrends.RemoveAllViews();
					};

				}
				else
				{
					// Later taps toggle the overlay; the list is cleared every time and rebuilt
					// below only when the overlay becomes visible.
					contentChildrends = (RelativeLayout)content.GetChildAt(0);
					if (content.Visibility == ViewStates.Invisible)
						content.Visibility = ViewStates.Visible;
					else
						content.Visibility = ViewStates.Invisible;
					contentChildrends.RemoveAllViews();
				}

				if (content.Visibility == ViewStates.Invisible)
					return;

				// The popup's right side lines up near the button: X = button X - popup width +
				// controlHeight + 10 lu, and Y sits 25 lu below the button row.
				contentChildrends.SetX(llControls.GetX() - userViewWidth + controlHeight + 10 * lu);
				contentChildrends.SetY(llControls.GetY() + controlHeight + 10 * lu + 10 * lu + 5 * lu);

				ScrollView sv = new ScrollView(Context);
				sv.SetPadding((int)(5 * lu), (int)(5 * lu), (int)(5 * lu), (int)(5 * lu));

				contentChildrends.AddView(sv, LP.MW);
				LinearLayout ll1 = new LinearLayout(Context);
				ll1.Orientation = Orientation.Vertical;
				sv.AddView(ll1, LP.MW);
				// Children are reloaded on every open, so the list shows the current users.
				AccountViewModel avm1 = new AccountViewModel(1, 1, MainActivity.Self.Reachability);
				avm1.ChildrenViewModel.ReloadUsers(false);
				foreach (IBelvedexUser child in avm1.ChildrenViewModel.Users)
				{
					belveDex.Android.Activities.SignIn.UserCell uv = new belveDex.Android.Activities.SignIn.UserCell(Context, child);
					// Cell height is in layout units, so the pixel value is divided by lu. The
					// cast truncates lu, so an lu below 1 counts as 1.
					uv.CellHeight = (Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 14 / Math.Max(1, (int)lu));
					uv.BGColor = Color.Transparent;
					uv.ForBookList = true;
					uv.TxtColor = Color.White;
					uv.ShowArrow = false;
					uv.SingleControl = true;
					uv.NewDesign = true;
					uv.Initialize();
					uv.SetGravity(GravityFlags.CenterVertical);
					ll1.AddView(uv, LP.MW);
					// Tapping a child signs in as that child through ChildLogin.
					uv.Click += (s2, e2) =>
					{
						ChildLogin((s2 as belveDex.Android.Activities.SignIn.UserCell).User);
					};
				}
			};

			// The selector starts with the view model's languages and selected ID and gets the
			// flyout so it can close it.
			_ls = new Books.Controls.LanguageSelector(Context, _viewModel.AvailableLanguages, _viewModel.SelectedLanguageID, _leftMenu);
			LinearLayout ls1 = new LinearLayout(Context);
			ls1.Orientation = Orientation.Vertical;
			ls1.SetGravity(GravityFlags.CenterHorizontal);
			ls1.AddView(_ls, new LinearLayout.LayoutParams(LP.WW));
			llControls.AddView(ls1, new LinearLayout.LayoutParams(LP.WW));


			RelativeLayout.LayoutParams lpc = new RelativeLayout.LayoutParams(LP.WW);
			lpc.AddRule(LayoutRules.AlignParentTop);
			lpc.AddRule(LayoutRules.AlignParentRight);
			lpc.TopMargin = (int)(4 * lu);
			lpc.RightMargin = (int)(0 * lu);
			root.AddView(llControls, lpc);

			// Shown only for family non-students with at most two users; BuildChilds fills it.
			ll4Users = new LinearLayout(Context);
			if (!(BaseViewModel.CurrentUser.UserEnumType != UserType.Student && BaseViewModel.CurrentSchool == null))
				ll4Users.Visibility = ViewStates.Gone;

			if (ll4Users.Visibility == ViewStates.Visible)
				if (avm.ChildrenViewModel.Users.Count > 2)
					ll4Users.Visibility = ViewStates.Gone;

			RelativeLayout.LayoutParams rl4 = new RelativeLayout.LayoutParams(LP.WW);
			rl4.AddRule(LayoutRules.AlignParentTop);
			rl4.AddRule(LayoutRules.CenterHorizontal);
			rl4.TopMargin = (int)(9 * lu);
			root.AddView(ll4Users, rl4);
			if (ll4Users.Visibility == ViewStates.Visible)
				BuildChilds(avm);


			_ls.Visibility = ViewStates.Visible;
			// The selector is disabled for the whole switch and enabled again at the end.
			// Exceptions from ChangeLanguage are swallowed so the books and tabs still refresh.
			_ls.ItemSelected += (s, e) =>
			{
				int id = _ls.GetSelectedLanguageId();
				_ls.Enabled = false;
				_leftMenu.Opened = false;
				// The language change runs when the ID differs, and also on the first selection,
				// because _NotifyUser is still false then.
				if ((int)BaseViewModel.CurrentLanguage != id || _NotifyUser == false)
				{
					try
					{
						_viewModel.ChangeLanguage(id);
					}
					catch { }
					_NotifyUser = true;
					// Assessment onboarding starts only once per instance and only when online,
					// for a school student, with the assessment both needed and due; it returns
					// with code 10.
					if (MainActivity.Self.Reachability.IsOnline() && !_StartedAssesmentIntro && BaseViewModel.CurrentUser.UserEnumType == UserType.Student && BaseViewModel.CurrentSchool != null && BaseViewModel.IsAssesmentNeeded && AssesmentTestViewModel.IsShouldAssesmentTestShown)
					{
						_StartedAssesmentIntro = true;
						// Remembers whether the child intro had been shown when the assessment
						// started; OnStart reads this after the assessment test to decide on
						// onboarding.
						_introAfterAssesment = IntroductionViewModel.HasChildIntroBeenShown;
						Intent intent = new Intent(Activity, typeof(Assessment.OnboardingViewA));
						intent.AddFlags(ActivityFlags.NoHistory);
						intent.AddFlags(ActivityFlags.NoAnimation);
						StartActivityForResult(intent, 10);
					}
				}
				FillBooksData();
				RefreshTabs(tabHeight);

				// Family accounts re-check the children layout after a language change: at most
				// two users fills the row directly, more users shows the button; OnStart repeats
				// the same logic.
				if (BaseViewModel.CurrentUser.UserEnumType != UserType.Student && BaseViewModel.CurrentSchool == null)
				{
					AccountViewModel avmb = new AccountViewModel(1, 1, MainActivity.Self.Reachability);
					avmb.ChildrenViewModel.ReloadUsers(false);
					if (avmb.ChildrenViewModel.Users.Count <= 2)
					{
						llBtnChildrens.Visibility = ViewStates.Gone;
						ll4Users.Visibility = ViewStates.Visible;
						ll4Users.RemoveAllViews();
						BuildChilds(avmb);
					}
					else
					{
						llBtnChildrens.Visibility = ViewStates.Visible;
						ll4Users.Visibility = ViewStates.Gone;
						ll4Users.RemoveAllViews();
					}

				}
				_ls.Enabled = true;
			};

			_titleMyBooks = new TextView(Context)
			{
				Text = BaseViewModel.LocalizedString("dashboard_my_books")
			};
			// Title text size is one 20th of the shorter screen side, e.g. 54 px on a 1080 px
			// side; its top padding is CellHeight * lu - 5 lu.
			_titleMyBooks.SetTextSize(ComplexUnitType.Px, Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 20);
			_titleMyBooks.Id = idSc;
			_titleMyBooks.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
			_titleMyBooks.SetTextColor(Color.White);
			_titleMyBooks.SetPadding(0, (int)(((float)_userView.CellHeight) * lu - 5 * lu), 0, 0);
			RelativeLayout.LayoutParams rl2 = new RelativeLayout.LayoutParams(LP.WW);
			rl2.AddRule(LayoutRules.CenterHorizontal);
			root.AddView(_titleMyBooks, rl2);
			_introAfterAssesment = IntroductionViewModel.HasChildIntroBeenShown;
			// Posted so it runs after layout. On a later sign-in, partner users, or students whose
			// surrogate user is a partner, get the waiting-list status dialog when they have no
			// partner subscription or one with a negative ID, and a waiting list exists.
			_titleMyBooks.Post(() =>
			{
				if (!isFirstSignin)
				{

					if (BaseViewModel.CurrentUser.PartnerID > 0 || (BaseViewModel.CurrentUser.UserEnumType == UserType.Student && BaseViewModel.SurrogateUser != null && BaseViewModel.SurrogateUser.PartnerID > 0))
					{
						if (BaseViewModel.PartnerSubscription == null || (BaseViewModel.PartnerSubscription as Model.PartnerTransaction).ID < 0)
						{
							if (BaseViewModel.PartnerWaitingList != null)
							{
								Activity.RunOnUiThread(() =>
								{
									SubscriptionChooserVM uv = new SubscriptionChooserVM(0, 0);

									Intent intent = new Intent(Activity, typeof(AccountManagement.Controls.ConfirmDlg));
									intent.PutExtra(AccountManagement.Controls.ConfirmDlg.PARAM_TITLE, BaseViewModel.LocalizedString("waitingListVM_WaitingList"));
									intent.PutExtra(AccountManagement.Controls.ConfirmDlg.PARAM_QUESTION, uv.StrSchoolStatus);
									intent.PutExtra(AccountManagement.Controls.ConfirmDlg.PARAM_CANCEL, BaseViewModel.LocalizedString("baseVM_OKAlert"));
									intent.PutExtra(AccountManagement.Controls.ConfirmDlg.PARAM_OK_HIDDEN, true);
									StartActivity(intent);
								});
							}
						}
					}
				}
			});



			_booksLinearView = new LinearLayout(Context);
			GradientDrawable bgw = new GradientDrawable();
			bgw.SetColor(Color.Transparent);
			bgw.SetCornerRadius(30 * lu);
			_booksLinearView.Background = bgw;

			_booksScrollView = new HorizontalScrollView(Context);
			_booksScrollView.VerticalScrollBarEnabled = false;
			_booksScrollView.HorizontalScrollBarEnabled = false;

			// ev is half the shorter side, and the scroller's top margin is -ev / 4, e.g. -135 px
			// on a 1080 px side, which pulls the books up over the space above.
			int ev = (int)((float)Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 2);
			sl2.AddView(_booksScrollView,
				new LinearLayout.LayoutParams(LP.MW)
				{
					LeftMargin = (int)(0 * lu),
					RightMargin = (int)(0 * lu),
					BottomMargin = (int)(1 * lu),
					TopMargin = -(int)(ev / 2 / 2)
				}
			);
			_booksScrollView.AddView(_booksLinearView,
				new FrameLayout.LayoutParams(LP.MW)
				{
					LeftMargin = (int)(0 * lu),
					RightMargin = (int)(0 * lu),
					TopMargin = (int)(0 * lu),
					BottomMargin = (int)(0 * lu)
				}
			);

			// Tab row pinned to the bottom at tabHeight / 2; the weight sum equals the number of
			// levels, so each tab takes an equal share.
			_tabsLayout = new LinearLayout(Context);
			_tabsLayout.Id = idMyBooks;
			RelativeLayout.LayoutParams rllt = new RelativeLayout.LayoutParams(LP.MW);
			rllt.AddRule(LayoutRules.AlignParentBottom);
			rllt.AddRule(LayoutRules.CenterHorizontal);
			rllt.BottomMargin = (int)(10);
			rllt.Height = tabHeight / 2;
			root.AddView(_tabsLayout, rllt);
			_tabsLayout.WeightSum = BaseViewModel.CurrentLanguageLevels.Count;
			_tabsLayout.SetGravity(GravityFlags.Center);
			// First RefreshTabs call that can build tabs, since _tabsLayout exists only from here
			// on.
			RefreshTabs(tabHeight);

			root.AddView(sl2, lp);




			// The menu fragment is placed into the flyout's menu frame by its generated ID.
			_mv = new Menu.MenuView();
			_mv.Menu = _leftMenu;
			_mv.BV = this;
			StartFragmentActivity(this, _mv, menu.Id, true);


			#endregion
		}



		/// <summary>
		/// Builds a segmented control: a translucent white bar of inactiveHeight sits behind a row
		/// of ImageButtons, and the selected button gets a white rounded background, the active
		/// tint and activeHeight. Each button is appended to lsControls in display order.
		/// </summary>
		RelativeLayout CreateHorizontalTabControl(List<string> buttons, Color activeTextColor, Color inactiveTextColor, int activeHeight, int inactiveHeight, int selIndex, ref List<View> lsControls, bool bWrapContext = false)
		{
			float radius = 20f * lu;
			byte alpha = 50;

			int scrollId = View.GenerateViewId();
			RelativeLayout rl = new RelativeLayout(Context);

			LinearLayout ll = new LinearLayout(Context);
			RelativeLayout.LayoutParams lpBg = new RelativeLayout.LayoutParams(LP.MM) { Height = inactiveHeight };
			lpBg.AddRule(LayoutRules.CenterVertical);
			lpBg.AddRule(LayoutRules.AlignRight, scrollId);
			rl.AddView(ll, lpBg);

			LinearLayout llmain = new LinearLayout(Context);
			llmain.Id = scrollId;
			llmain.Orientation = Orientation.Horizontal;
			llmain.WeightSum = buttons.Count;
			llmain.SetGravity(GravityFlags.Center);

			rl.AddView(llmain, new RelativeLayout.LayoutParams(bWrapContext ? LP.WM : LP.MM) { Height = activeHeight });

			GradientDrawable gd = new GradientDrawable();
			Color color = Color.White;
			color.A = alpha;
			gd.SetColor(color);
			gd.SetCornerRadius(radius);
			ll.Background = gd;

			GradientDrawable gdactiveLevel = new GradientDrawable();
			gdactiveLevel.SetColor(Color.White);
			gdactiveLevel.SetCornerRadius(radius);
			for (int i = 0; i < buttons.Count; i++)
			{
				var ib = new ImageButton(Context);
				ib.SetImageResource(i == 0 ? (Resource.Drawable.tab_button_first) : (Resource.Drawable.tab_button));
				ib.SetScaleType(ImageView.ScaleType.CenterInside);
				lsControls.Add(ib);
				if (i == selIndex)
				{
					ib.Background = gdactiveLevel;
				}
				else
				{
					ib.SetBackgroundColor(Color.Transparent);
				}
				if (i == selIndex)
				{
					ib.SetColorFilter(activeTextColor.SetAlpha(100));
				}
				else
				{
					ib.SetColorFilter(inactiveTextColor.SetAlpha(100));
				}
				ib.SetPadding(0, 0, 0, 0);
				LinearLayout.LayoutParams lpN = new LinearLayout.LayoutParams(LP.WW);
				lpN.Weight = 1;
				if (i == selIndex)
				{
					lpN.Height = activeHeight;
				}
				else
				{
					lpN.Height = inactiveHeight;
				}
				if (i > 0)
				{
					// The -20 px left margin makes each button after the first overlap the
					// previous one.
					lpN.LeftMargin = -20;
				}
				llmain.AddView(ib, lpN);
				ib.Click += (s, e) =>
				{
					int indIB = 0;
					for (int j = 0; j < llmain.ChildCount; j++)
					{
						var b = llmain.GetChildAt(j);
						if (b == s)
						{
							indIB = j;
							break;
						}
					}
					for (int j = 0; j < llmain.ChildCount; j++)
					{
						ImageButton btn = (ImageButton)llmain.GetChildAt(j);
						if (j == indIB)
						{
							btn.SetColorFilter(activeTextColor);
						}
						else
						{
							btn.SetColorFilter(inactiveTextColor);
						}
						if (j == indIB)
						{
							btn.Background = gdactiveLevel;
						}
						else
						{
							btn.SetBackgroundColor(Color.Transparent);
						}
						LinearLayout.LayoutParams lpN1 = new LinearLayout.LayoutParams(LP.WW);
						lpN1.Weight = 1;
						if (j == indIB)
						{
							lpN1.Height = activeHeight;
						}
						else
						{
							lpN1.Height = inactiveHeight;
						}
						if (j > 0)
						{
							lpN1.LeftMargin = -20;
						}
						btn.LayoutParameters = lpN1;
					}

				};
			}


			return rl;
		}
		/// <summary>
		/// Adds at most two child cells: i starts at 1, grows after each added cell, and the loop
		/// stops once it exceeds 2. Cells are CellHeight / 1.2 high, e.g. 50 from 60, and a sixth
		/// of the longer screen side wide, e.g. 320 px from 1920.
		/// </summary>
		void BuildChilds(AccountViewModel avm)
		{
			int i = 1;
			foreach (IBelvedexUser avmm in avm.ChildrenViewModel.Users)
			{
				belveDex.Android.Activities.SignIn.UserCell childControl = new belveDex.Android.Activities.SignIn.UserCell(Context, avmm);
				childControl.CellHeight = (int)(_userView.CellHeight / 1.2);
				childControl.BGColor = Color.Transparent;
				childControl.ForBookList = true;
				childControl.TxtColor = Color.White;
				childControl.ShowArrow = false;
				childControl.SingleControl = true;
				childControl.ShowOnlyName = true;
				childControl.UseAdaptiveFontSize = true;
				childControl.NewDesign = true;
				childControl.Initialize();
				childControl.SetGravity(GravityFlags.CenterVertical);
				int childControlWidth = Math.Max(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 6;

				ll4Users.AddView(childControl, new LinearLayout.LayoutParams(LP.WW) { Width = childControlWidth });
				childControl.Click += (s2, e2) =>
				{
					ChildLogin((s2 as belveDex.Android.Activities.SignIn.UserCell).User);
				};
				i++;
				// The break comes after the second cell is added, so any further users are left
				// out of the row.
				if (i > 2)
					break;
			}

		}

		/// <summary>
		/// For students only, copies BooksProgress and ProgressByLanguage from the refreshed user
		/// into the current user, and only when the IDs match; a null result changes nothing.
		/// </summary>
		void UpdateUserProgress()
		{
			if (BaseViewModel.CurrentUser.UserEnumType == UserType.Student)
			{
				var result = BaseViewModel.CurrentUserViewModel.UpdateBooksProgress(MainActivity.Self.Reachability, 1);
				if (result != null)
				{
					if (result.ID == BaseViewModel.CurrentUser.ID)
					{
						(BaseViewModel.CurrentUser as Model.BelveDexUser).BooksProgress = (result as Model.BelveDexUser).BooksProgress;
						(BaseViewModel.CurrentUser as Model.BelveDexUser).ProgressByLanguage = (result as Model.BelveDexUser).ProgressByLanguage;
					}
				}
			}
		}

		/// <summary>
		/// Keeps the previous user so it can be restored on failure, trims the child's stored
		/// password, and runs the sign-in on a new thread so the network calls stay off the UI
		/// thread.
		/// </summary>
		void ChildLogin(IBelvedexUser child)
		{
			var curu = BaseViewModel.CurrentUser;
			MainActivity.Self.AttemptSignIn(false, true, false);
			UserSignInViewModel signInViewModel = new UserSignInViewModel(1, 1, child, MainActivity.Self.Reachability);
			var pw = signInViewModel.User.ChildPassword.Trim();

			ShowLoadingOverlay();
			new Thread(new ThreadStart(() =>
			{
				UpdateUserProgress();

				// Stays IncorrectCredentials unless a branch below reports success.
				LoginResponse result = LoginResponse.IncorrectCredentials;
				// Partner users other than partner 1001 who have a username go through partner
				// login; all others, including partner users without a username, use the normal
				// sign-in.
				if ((signInViewModel.User as Model.BelveDexUser).PartnerID > 0 && (signInViewModel.User as Model.BelveDexUser).PartnerID != 1001)
				{
					if (!string.IsNullOrEmpty(signInViewModel.User.Username))
					{
						ViewModel.FindLibraryViewModel flib = new FindLibraryViewModel();
						var us = flib.PartnerLogin((signInViewModel.User as Model.BelveDexUser).PartnerID, signInViewModel.User.Username, pw);
						if (us != null)
						{
							ViewModel.MentorNotificationViewModel.NotificationStatus = MentorNotificationResult.Unknown;
							ViewModel.BaseViewModel.CurrentUser = us;
							ViewModel.BaseViewModel.UserUpdated();
							ViewModel.BaseViewModel.SetUser();
							result = LoginResponse.Successful;
						}
						else
						{
							result = LoginResponse.IncorrectCredentials;
						}
					}
					else
					{
						result = signInViewModel.SignInAttempt(pw);
					}
				}
				else
				{
					result = signInViewModel.SignInAttempt(pw);
				}
				// Back on the UI thread: a failure restores the previous user and shows the error
				// only when the activity is not finishing; any other result makes the child the
				// current user, and only Successful continues into MainActivity.SignIn.
				Activity.RunOnUiThread(() =>
				{
					if (result == LoginResponse.IncorrectCredentials)
					{
						ViewModel.BaseViewModel.CurrentUser = curu;
						if (Context != null && !(Context as Activity).IsFinishing)
						{
							new AlertDialog.Builder(Context).SetPositiveButton("OK", (IDialogInterfaceOnClickListener)null).SetMessage(signInViewModel.StrErrorMessage).Show();

						}
					}
					else
					{
						ViewModel.BaseViewModel.CurrentUser = child;
					}
					// The loading overlay is hidden here only for non-student users.
					if (signInViewModel.User.UserEnumType != UserType.Student)
					{
						HideLoadingOverlay();
					}
					if (result == LoginResponse.Successful)
					{
						MainActivity.Self.SignIn(Activity, false);
					}
				});
			})).Start();
		}

		/// <summary>
		/// Tags the tab and styles it as a circle. For a student, the reading-level tab is white
		/// with red text, higher levels are faint and lower ones blue; for other users all tabs are
		/// blue. For example, a student at reading level 3 viewing level 2 sees tab 2 blue with a
		/// white ring, tab 3 white with red text and tab 4 faint.
		/// </summary>
		private void RefresTabItem(TextView tab, int i)
		{
			tab.Tag = string.Format("TAB_{0}", i);
			GradientDrawable gradientDrawable = new GradientDrawable();
			gradientDrawable.SetShape(ShapeType.Oval);
			if (i == BaseViewModel.CurrentReadingLevel && BaseViewModel.CurrentUser.UserEnumType == UserType.Student)
			{
				gradientDrawable.SetColor(Color.White);
				tab.SetTextColor(Color.ParseColor("#FF1F00"));
			}
			else
			{
				gradientDrawable.SetColor(Color.ParseColor("#7D96FD"));
				tab.SetTextColor(Color.White);
				if (i > BaseViewModel.CurrentReadingLevel && BaseViewModel.CurrentUser.UserEnumType == UserType.Student)
				{
					gradientDrawable.SetColor(Color.White.SetAlpha(30));
					tab.SetTextColor(Color.DarkBlue.SetAlpha(60));
				}
			}
			// Only the displayed level gets a 3 lu ring, which is red when it is also the
			// student's reading level; the other tabs get a transparent ring.
			if (i == BookChooserViewModel.CurrentDisplayLevel)
			{
				gradientDrawable.SetStroke((int)(3 * lu), Color.White);
				if (i == BaseViewModel.CurrentReadingLevel && BaseViewModel.CurrentUser.UserEnumType == UserType.Student)
					gradientDrawable.SetStroke((int)(3 * lu), Color.ParseColor("#FF1F00"));
			}
			else
			{
				gradientDrawable.SetStroke((int)(3 * lu), Color.Transparent);
			}
			tab.Background = gradientDrawable;
		}
		/// <summary>
		/// Re-entry guard for FillBooksData; a call that arrives while a fill is running returns at
		/// once.
		/// </summary>
		bool _bRunned = false;
		/// <summary>
		/// Set by the settings button and by SubscriptionUsersChanged; consumed and cleared in
		/// OnStart.
		/// </summary>
		bool _NeededRefresh = false;


		/// <summary>
		/// Set when the level-up dialog is launched and cleared by its code 2 result; OnStart skips
		/// ShowChangeLevelMessage while it is set.
		/// </summary>
		bool _bMessageShowed = false;
		/// <summary>
		/// Returns false when there is no activity, no tab row yet, or an exception occurs, and
		/// true after a rebuild. Each level gets a column with an invisible zero-height marker
		/// above a round numbered TextView.
		/// </summary>
		bool RefreshTabs(int tabHeight, bool neededRefresh = false)
		{
			try
			{
				if (Activity == null)
					return false;
				if (_tabsLayout == null)
					return false;
				// The row is emptied first, so each call builds the tabs and their handlers anew.
				_tabsLayout.RemoveAllViews();
				_tabsLayout.WeightSum = BaseViewModel.CurrentLanguageLevels.Count;
				foreach (int i in BaseViewModel.CurrentLanguageLevels)
				{
					var tab = _tabsLayout.FindViewWithTag(string.Format("TAB_{0}", i)) as TextView;
					if (tab == null)
					{
						tab = new TextView(Context);
						RefresTabItem(tab, i);

						tab.Text = (i).ToString();
						// Level 0 is labelled "*"; the click handler maps "*" back to 0 before
						// parsing.
						tab.Text = tab.Text == "0" ? "*" : tab.Text;
						tab.Gravity = GravityFlags.Center;
						LinearLayout llsel = new LinearLayout(Context);
						llsel.Orientation = Orientation.Vertical;
						llsel.SetGravity(GravityFlags.Center);
						var imgTr = new ImageView(Context);
						imgTr.Tag = string.Format("IB_{0}", i);
						imgTr.SetScaleType(ImageView.ScaleType.FitCenter);
						imgTr.SetImageResource(Resource.Drawable.level_tab_marker);
						imgTr.SetPadding(0, 0, 0, (int)(-10 * lu));
						// The marker has zero height and is made invisible below, so it takes no
						// space.
						llsel.AddView(imgTr, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Center, Width = tabHeight / 2, Height = 0 });
						// Text size is a quarter of tabHeight inside a tabHeight / 2 square, e.g.
						// 33 px text in a 67 px tab for tabHeight 135.
						tab.SetTextSize(ComplexUnitType.Px, tabHeight / 2 / 2);
						tab.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
						llsel.AddView(tab, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Center, Width = tabHeight / 2, Height = tabHeight / 2 });
						imgTr.Visibility = ViewStates.Invisible;
						_tabsLayout.AddView(llsel, new LinearLayout.LayoutParams(LP.WW) { Weight = 1, Gravity = GravityFlags.Center });

						// Closes the menu and scrolls the books back to the start before
						// switching.
						tab.Click += (s, e) =>
						{
							_leftMenu.Opened = false;
							_booksScrollView.FullScroll(FocusSearchDirection.Left);

							// The tab and its column stay disabled during the switch, so a
							// repeated tap returns here.
							if (!llsel.Enabled || !tab.Enabled)
								return;
							llsel.Enabled = false;
							tab.Enabled = false;

							ViewModel.BaseViewModel.LogMessage("Level: " + tab.Text);
							// A level change only happens when the tapped level differs from the
							// displayed one: it changes the level, rebuilds the tabs,
							// re-initializes the view model and reloads the books.
							int newLevel = int.Parse(tab.Text == "*" ? "0" : tab.Text);
							if (newLevel != BookChooserViewModel.CurrentDisplayLevel)
							{
								_ls.Enabled = false;
								_ls.ColapseSelector();
								_viewModel.ChangeLevel(newLevel);
								RefreshTabs(tabHeight, true);
								_viewModel.MentorNotification -= _bookChooserVM_MentorNotification;
								_viewModel.Init(MainActivity.Self.DocumentsFilePath, MainActivity.Self.Reachability.IsOnline());
								FillBooksData();
								_ls.Enabled = true;
							}
							// The scroll is repeated after a measure pass, posted so it sees the
							// new book content.
							_booksScrollView.Post(() =>
							{
								_booksScrollView.Measure(0, 0);
								_booksScrollView.FullScroll(FocusSearchDirection.Left);
							});

							tab.Enabled = true;
							llsel.Enabled = true;
						};
						// Focus sets a 2 lu orange or white ring, replacing the ring from
						// RefresTabItem until that method runs again.
						tab.FocusChange += (s, e) =>
						{
							_leftMenu.Opened = false;
							if (tab.Background != null && tab.Background is GradientDrawable)
								(tab.Background as GradientDrawable).SetStroke((int)(2 * lu), e.HasFocus ? Color.DarkOrange : Color.White);
						};
					}
					else
					{
						RefresTabItem(tab, i);
					}
				}


				return true;
			}
			catch
			{
				return false;
			}

		}

		/// <summary>
		/// The overlay stays up until EndCheckBooksDownloads or another path hides it.
		/// </summary>
		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);
			ShowLoadingOverlay();
		}
		/// <summary>
		/// Returns early when the fragment is detached or its views are not built yet; the UI work
		/// is posted to the UI thread.
		/// </summary>
		void EndCheckBooksDownloads()
		{
			if (Context == null)
				return;
			int tabHeight = System.Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 8;
			if (Activity == null)
				return;
			if (_ls != null && _viewModel != null)
			{
				Activity.RunOnUiThread(() =>
				{
					HideLoadingOverlay();
					// First-run block, once per instance: non-students on a first sign-in rebuild
					// the tabs and show the intro if that succeeded; students get onboarding if
					// the child intro was already shown and no assessment intro was started.
					if (!_RunOnce)
					{
						_RunOnce = true;
						bool isFirstSignin = true;
						if (BaseViewModel.CurrentUser != null && BaseViewModel.CurrentUser.UserEnumType != UserType.Student)
						{
							if (Activity.Intent.GetSerializableExtra(PARAM_ISFIRSTRUN) != null)
							{
								if (Activity.Intent.GetSerializableExtra(PARAM_ISFIRSTRUN).ToString() == "1")
									isFirstSignin = true;
								else
									isFirstSignin = false;
							}
							if (isFirstSignin)
							{
								bool IntroShowed = RefreshTabs(tabHeight);
								if (IntroShowed)
									ShowIntro();
							}
						}
						else
						{
							if (!_StartedAssesmentIntro)
								if (BaseViewModel.CurrentUser.UserEnumType == UserType.Student)
									if (IntroductionViewModel.HasChildIntroBeenShown)
										ShowOnboarding();
						}
					}
				});
			}
		}
		/// <summary>
		/// Skipped when no languages are loaded. An ID of -1 means a full refresh of the tabs and
		/// the selector first; the ID is then passed through to AttachFragmentToView.
		/// </summary>
		void BooksDataChanged(int id = -1)
		{
			if (Context == null)
				return;
			int tabHeight = System.Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 8;
			if (_ls != null && _viewModel != null && _viewModel.AvailableLanguages.Count > 0)
			{
				if (Activity == null)
					return;
				Activity.RunOnUiThread(() =>
				{
					// Any other ID skips the tab and selector refresh and goes straight to the
					// book fill.
					if (id == -1)
					{
						RefreshTabs(tabHeight);
						_ls.RefreshData(_viewModel.AvailableLanguages, false);
						_ls.ColapseSelector();
					}
					FillBooksData(id);
				});
			}
		}

		public void OpenBookView()
		{
			StartFragmentActivity<belveDex.Android.Activities.Books.BookView>();
		}

		bool isOnboardingShowed = false;

		/// <summary>
		/// Shows onboarding at most once per instance, returning with code 6, and records the
		/// current time as the last login.
		/// </summary>
		void ShowOnboarding()
		{
			if (isOnboardingShowed)
				return;
			// The flag is set before the visibility test, so a call made while hidden still uses
			// up the single showing.
			isOnboardingShowed = true;
			if (!IsVisible)
				return;
			IntroductionViewModel.UserLastLoggedInDT = DateTime.UtcNow;
			Intent intent = new Intent(Activity, typeof(belveDex.Android.Activities.Onboarding.OnboardingView));
			StartActivityForResult(intent, 6);
		}
		bool isIntroShowed = false;
		/// <summary>
		/// Same once-only pattern as ShowOnboarding; the intro returns with code 5.
		/// </summary>
		void ShowIntro()
		{
			if (isIntroShowed)
				return;
			isIntroShowed = true;
			if (!IsVisible)
				return;
			Intent intent = new Intent(Activity, typeof(IntroductionDlg));
			StartActivityForResult(intent, 5);
			// The waiting-list dialog is queued only for partner users outside partner 1001 who
			// have no valid partner subscription and do have a waiting list.
			if (BaseViewModel.CurrentUser.PartnerID > 0 && BaseViewModel.CurrentUser.PartnerID != 1001)
			{
				if (BaseViewModel.PartnerSubscription == null || (BaseViewModel.PartnerSubscription as Model.PartnerTransaction).ID < 0)
				{
					if (BaseViewModel.PartnerWaitingList != null)
					{
						_titleMyBooks.Post(() =>
						{

							Activity.RunOnUiThread(() =>
							{
								SubscriptionChooserVM uv = new SubscriptionChooserVM(0, 0);

								Intent intent1 = new Intent(Activity, typeof(AccountManagement.Controls.ConfirmDlg));
								intent1.PutExtra(AccountManagement.Controls.ConfirmDlg.PARAM_TITLE, BaseViewModel.LocalizedString("waitingListVM_WaitingList"));
								intent1.PutExtra(AccountManagement.Controls.ConfirmDlg.PARAM_QUESTION, uv.StrSchoolStatus);
								intent1.PutExtra(AccountManagement.Controls.ConfirmDlg.PARAM_CANCEL, BaseViewModel.LocalizedString("baseVM_OKAlert"));
								intent1.PutExtra(AccountManagement.Controls.ConfirmDlg.PARAM_OK_HIDDEN, true);
								StartActivity(intent1);
							});

						});
					}
				}
			}
		}
		/// <summary>
		/// Lists the books of BookChooserViewModel.CurrentDisplayLevel as fragments in the scroll
		/// strip; it runs only while visible with a user and a view model, and exceptions are
		/// logged rather than thrown.
		/// </summary>
		void FillBooksData(int id=-1)
		{
			if (_bRunned)
				return;
			_bRunned = true;

			if (Activity != null && _viewModel != null && IsVisible && BaseViewModel.CurrentUser != null)
			{
				try
				{
					var booksDict = _viewModel.GetBookChoiceVMsForLevel(BookChooserViewModel.CurrentDisplayLevel);
					List<BookChoiceView> booksView = new List<BookChoiceView>();
					// Books are ordered by BookOrder, and locked container books are left out.
					foreach (BookChoiceViewModel bookPair in booksDict.Values.OrderBy(x=>x.BookChoice.BookOrder).Where(x=> x.BookType != BookType.LockedContainerBook).Select(x => x))
					{
						if (_leftMenu != null)
						{
							BookChoiceView v1 = new BookChoiceView(bookPair, this, _leftMenu);
							booksView.Add(v1);
						}
					}

					if (_booksLinearView != null && IsVisible && BaseViewModel.CurrentUser != null)
					{
						Fragment[] fragments = booksView.ToArray();

						// The id from BooksDataChanged, or -1, is handed to AttachFragmentToView
						// together with the new fragments.
						AttachFragmentToView (fragments, _booksLinearView, id);
					}
				}
				catch (Exception ex)
				{
					ViewModel.BaseViewModel.LogMessage("FillBooksData ex: " + ex.Message);
				}

			}
			// The guard is cleared on every path, including after a logged exception.
			_bRunned = false;
		}


		private void _bookChooserVM_MentorNotification()
		{
			MentorNotificationViewModel.NotificationStatus = MentorNotificationResult.Unknown;
			if (MentorNotificationViewModel.NotificationStatus == MentorNotificationResult.Show)
			{
				// Any earlier dialog with the same tag is removed in the same transaction, so only
				// one stays on screen; with Cancelable false it cannot be dismissed by back or
				// outside taps.
				var f = Books.Controls.MentorNotificationView.NewInstance(null, BookChooserViewModel.MentorNotificationVM);
				var tr = FragmentManager.BeginTransaction();

				var prev = FragmentManager.FindFragmentByTag("MentorNotificationView");
				if (prev != null)
					tr.Remove(prev);
				tr.AddToBackStack(null);
				f.Cancelable = false;
				f.Show(tr, "MentorNotificationView");
			}
		}
		/// <summary>
		/// The status is reset to Unknown and then compared with Show.
		/// </summary>
		private void MentorNotificationViewModel_OKClicked()
		{
			MentorNotificationViewModel.NotificationStatus = MentorNotificationResult.Unknown;
			if (MentorNotificationViewModel.NotificationStatus == MentorNotificationResult.Show)
			{
				Dictionary<string, string> paramDict = new Dictionary<string, string>();
				// School users go to account management with FROMINTRO set to "1"; others go to
				// private account management set to create a child, and the hosting activity is
				// finished.
				if (BaseViewModel.CurrentSchool != null)
				{
					paramDict.Add("FROMINTRO", "1");

					this.StartFragmentActivity<AccountManagement.AccountManagementViewClass>(paramDict);


				}
				else
				{
					Intent intent = new Intent(Activity, typeof(AccountManagement.AccountManagementPrivateView));
					intent.PutExtra(AccountManagementPrivateView.PARAM_IS_BACK, "1");
					intent.PutExtra(AccountManagementPrivateView.PARAM_CREATECHILD, "1");
					intent.AddFlags(ActivityFlags.NoAnimation);
					StartActivity(intent);

					((Activity)Context).Finish();
				}
			}
		}
		/// <summary>
		/// Uses the same AttemptSignIn call as the students' menu button.
		/// </summary>
		public void Signout()
		{
			MainActivity.Self.AttemptSignIn(false, false, false);
		}

		/// <summary>
		/// Offers level-up only when the displayed level is the reading level, the current language
		/// is enabled with IsLevelUp, the level is complete and it is not the highest level; for
		/// example, with levels 0 to 5 and reading level 5, no dialog is shown.
		/// </summary>
		public void ShowChangeLevelMessage()
		{
			if (BookChooserViewModel.CurrentDisplayLevel == BaseViewModel.CurrentReadingLevel)
			{
				var ul = BaseViewModel.CurrentUser.GetLanguages().Where(x => x.IsEnabled && x.IsLevelUp && x.LanguageID == (int)BaseViewModel.CurrentLanguage).FirstOrDefault();
				if (ul != null)
				{
					bool all = _viewModel.IsLevelComplete(BaseViewModel.CurrentReadingLevel);

					// Launches the dialog with code 2 and marks it shown so OnStart does not
					// launch it again before the result arrives.
					if (all && BaseViewModel.CurrentReadingLevel != BaseViewModel.LevelsForLanguage(BaseViewModel.CurrentLanguage).Max())
					{
						_bMessageShowed = true;

						Intent intent = new Intent(Activity, typeof(Controls.LevelupDlg));
						intent.PutExtra(Controls.LevelupDlg.PARAM_LEVEL, BaseViewModel.CurrentReadingLevel);
						StartActivityForResult(intent, 2);
					}
				}
			}
		}


		/// <summary>
		/// Public flag that OnStart reads to decide on the trial offer and always clears
		/// afterwards.
		/// </summary>
		public bool _bBookOpened = false;
		/// <summary>
		/// Set when the assessment onboarding starts from a language selection; it blocks a second
		/// start and the student onboarding in EndCheckBooksDownloads.
		/// </summary>
		bool _StartedAssesmentIntro = false;
		/// <summary>
		/// Taken in OnCreate and again when the assessment starts; read by OnStart after an
		/// assessment test.
		/// </summary>
		bool _introAfterAssesment = false;
		/// <summary>
		/// Every step runs only while the fragment is visible; the order is selector and texts,
		/// children layout, tab styles, the deferred refresh or the student reload, the assessment
		/// follow-up, level-up, then the trial offer.
		/// </summary>
		public override void OnStart()
		{
			base.OnStart();
			_isBookViewOpening = false;
			if (IsVisible)
			{
				if (_ls != null)
					_ls.SetColapsed();
				// Set here so a later EndCheckBooksDownloads skips its first-run block.
				_RunOnce = true;
				if (_mv != null)
					_mv.UpdateLocalization();
				if (_userView != null)
					_userView.RefreshUserData();
				if (_ls != null)
					_ls.RefreshData(_viewModel.AvailableLanguages);
				_titleMyBooks.Text = BaseViewModel.LocalizedString("dashboard_my_books");

				if (BaseViewModel.CurrentUser.UserEnumType != UserType.Student && BaseViewModel.CurrentSchool == null)
				{
					AccountViewModel avmb = new AccountViewModel(1, 1, MainActivity.Self.Reachability);
					avmb.ChildrenViewModel.ReloadUsers(false);
					if (avmb.ChildrenViewModel.Users.Count <= 2)
					{
						llBtnChildrens.Visibility = ViewStates.Gone;
						ll4Users.Visibility = ViewStates.Visible;
						ll4Users.RemoveAllViews();
						BuildChilds(avmb);
					}
					else
					{
						llBtnChildrens.Visibility = ViewStates.Visible;
						ll4Users.Visibility = ViewStates.Gone;
						ll4Users.RemoveAllViews();
					}
				}
				// Restyles the existing tabs in place, since the reading or displayed level may
				// have changed while away.
				foreach (int i in BaseViewModel.CurrentLanguageLevels)
				{
					var tab = _tabsLayout.FindViewWithTag(string.Format("TAB_{0}", i)) as TextView;
					if (tab != null)
					{
						RefresTabItem(tab, i);
					}
				}
				// Deferred refresh. The saved display level is written back after ChangeLanguage
				// when the selector already showed the current language, so returning from
				// settings keeps the same level.
				if (_NeededRefresh)
				{
					_NeededRefresh = false;
					if (BaseViewModel.CurrentUser != null)
					{
						_viewModel.MentorNotification -= _bookChooserVM_MentorNotification;
						var selectedLanguageId = _ls.GetSelectedLanguageId();
						_leftMenu.Opened = false;
						bool doNotChangeLevel=false;
						if (_ls.GetSelectedLanguageId() == (int)BaseViewModel.CurrentLanguage)
						{
							doNotChangeLevel = true;
						}
						// The selector is moved to the current language after the equality test
						// above, since that test needs the old selection.
						_ls.SelectLanguage((int)BaseViewModel.CurrentLanguage);
						var current_level = BookChooserViewModel.CurrentDisplayLevel;
						_viewModel.ChangeLanguage((int)BaseViewModel.CurrentLanguage);
						if (doNotChangeLevel)
						{
							BookChooserViewModel.CurrentDisplayLevel = current_level;
						}
						FillBooksData();
						int h = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 8;
						RefreshTabs(h);
					}
				}
				else if(BaseViewModel.CurrentUser.UserEnumType == UserType.Student)
				{
					// Students reload their books on every visible start, even without a deferred
					// refresh.
					FillBooksData();
				}

				// After an assessment test the tab of the new reading level is clicked, which
				// loads its books.
				if (_AfterAssessmentTest)
				{
					_AfterAssessmentTest = false;
					var level = BaseViewModel.CurrentReadingLevel;
					View v = _tabsLayout.FindViewWithTag(string.Format("TAB_{0}", level));
					v.CallOnClick();
					if (BaseViewModel.CurrentUser.UserEnumType == UserType.Student)
					{
						if (_introAfterAssesment)
							ShowOnboarding();
					}
				}
				// Skipped while a level-up dialog launched earlier has not returned yet.
				if (!_bMessageShowed && BaseViewModel.CurrentUser.UserEnumType == UserType.Student)
					ShowChangeLevelMessage();


				// The trial offer returns with code 4; only an Ok result there starts the trial.
				if (_bBookOpened)
				{
					var showTrialMessage = IsNeededShowTrialMessage();
					if (showTrialMessage)
					{
						_bShowTrialMessageOnce = true;
						Intent intent1 = new Intent(Activity, typeof(AccountManagement.Controls.ConfirmDlg));
						intent1.PutExtra(AccountManagement.Controls.ConfirmDlg.PARAM_QUESTION, BaseViewModel.LocalizedString("introduction_schoolsStep4bTitle"));
						intent1.PutExtra(AccountManagement.Controls.ConfirmDlg.PARAM_CANCEL, BaseViewModel.LocalizedString("introduction_skip"));
						StartActivityForResult(intent1, 4);
					}
				}
				// Cleared on every visible start, whether or not the offer was shown.
				_bBookOpened = false;
			}
		}


		/// <summary>
		/// Only marks the screen for refresh; the work happens in the next visible OnStart.
		/// </summary>
		public void BaseViewModel_SubscriptionUsersChanged()
		{
			_NeededRefresh = true;
		}
		#endregion
	}
}
