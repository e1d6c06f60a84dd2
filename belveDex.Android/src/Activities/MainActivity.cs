/*
 * Serves as the launcher and home activity, and also receives web links for the hosts declared in
 * its intent filters. OnCreate and OnNewIntent both run RunApp, which resets deep-link state,
 * records the link, creates the app store, registers a screen-off receiver, fills shared Settings
 * and BaseViewModel values, and calls AttemptSignIn. AttemptSignIn picks the chooser or login
 * screen to start, and SignIn later routes a signed-in user to account management or the book
 * chooser. Going to the background, seen through OnTrimMemory or through ScreenOffReceiver via the
 * static Self, ends in FireSleepEvent. State is shared through static BaseViewModel, Settings and
 * HomeAccessViewModel members.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Common;
using belveDex.Android.Activities.AccountManagement;
using belveDex.Android.Activities.Books;
using belveDex.Android.Activities.Registration;
using belveDex.Android.Activities.SignIn;
using belveDex.Android.Helpers;
using LoggerAndroid;
using Model;
using MobileDAL;
using StoreAndroid;
using ViewModel;
using BroadcastReceiver = Android.Content.BroadcastReceiver;
using File = belveDex.Android.Helpers.File;

namespace belveDex.Android.Activities
{
	// SingleTask keeps a single instance, so a relaunch or a link that arrives while the app runs
	// reaches OnNewIntent, not OnCreate. The ConfigurationChanges flags mean a rotation does not
	// recreate the activity, so RunApp is not re-run on rotation.
	[Activity(Label = "belveDex", 
		MainLauncher = true, 
		Icon = "@drawable/icon",
		Theme = "@style/SplashTheme",
		ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize,
		ScreenOrientation = ScreenOrientation.Sensor,
        LaunchMode = LaunchMode.SingleTask,     // This is the type of Back Stack Management (Avoid instances of same Activity)
        Exported = true)]
    
    [IntentFilter(new string[] {Intent.ActionMain},
     Categories = new string[] {Intent.CategoryHome, Intent.CategoryLauncher})]

    [IntentFilter(new[] { Intent.ActionView }, // Must be the same as in manifest
     AutoVerify = true,
     DataHost = "webapp-us.example",
     DataPathPrefix = "/ixnofen",
     DataScheme = "http",
     Categories = new[] { Intent.CategoryBrowsable, Intent.CategoryDefault })]

    [IntentFilter(new[] { Intent.ActionView }, // Must be the same as in manifest
       AutoVerify = true,
       DataHost = "webapp-eu.example",
       DataPathPrefix = "/ixnofen",
       DataScheme = "http",
       Categories = new[] { Intent.CategoryBrowsable, Intent.CategoryDefault })]

    // The home-access link (//mobile/?homeaccess=...) as HomeAccessViewModel builds it, which
    // DeepLinkProcessor reads.
    [IntentFilter(new[] { Intent.ActionView },
       AutoVerify = true,
       DataHost = "www.learning.example",
       DataPathPrefix = "//mobile",
       DataScheme = "https",
       Categories = new[] { Intent.CategoryBrowsable, Intent.CategoryDefault })]
    
    public class MainActivity : Activity, IStoreReview
	{
		#region Constants
		
		internal static readonly string CHANNEL_ID = "my_notification_channel";
		internal static readonly int NOTIFICATION_ID = 100;

		#endregion


		#region Attributes
        // Kept so that RunApp can unregister the previous receiver before registering a new one,
        // and so that OnDestroy can unregister it.
        private ScreenOffReceiver _sr;
		// Set by IsPlayServicesAvailable to a text that describes its last result.
		private string _msgText;
		// Created lazily by the Reachability property.
		private UIHelpers.Reachability _reachability;
        // Cache for DocumentsFilePath; a null or whitespace value is resolved again on the next
        // read.
        private string _filePath;
        // Reset to false at the start of each RunApp, set to true by
        // HomeAccessViewModel_HASignedIn, and passed to AttemptSignIn as isFirstSignin.
        private bool _isFirstSigninHA;
        #endregion

        #region Public Members
        // Points to the instance that last ran RunApp; ScreenOffReceiver reaches FireSleepEvent
        // through it.
        public static MainActivity Self { get; private set; }
        // Holds the full link only when the intent's scheme is http or https, and is cleared again
        // on every RunApp.
        public static string StartOptionURL { get; set; }
        #endregion


        #region Delegates

        public delegate void SleepHandler();
        // Raised by FireSleepEvent whenever the app goes to the background or the screen turns
        // off, unless the home-access exception applies.
        public event SleepHandler GoToSleep;
        #endregion
        #region Public Methods

        // Handlers that throw are caught and logged here, so a failing subscriber never breaks
        // OnTrimMemory or the screen-off receiver.
        public void FireSleepEvent()
        {
            LogWriter.LogMessage("App entering background state. MA", LogVerbosity.EVERYTHING);
            try
            {
                // Sleep is suppressed only when all three hold: a school is set, home access is
                // active, and that school has its home-access password disabled. For example, with
                // a school set but home access inactive, the second test is true and GoToSleep is
                // raised.
                if (BaseViewModel.CurrentSchool == null || !HomeAccessViewModel.IsHAActive || !BaseViewModel.CurrentSchool.IsHAPasswordDisabled)
                {
                    GoToSleep?.Invoke();
                }
            }
            catch (Exception ex)
            {
                LogWriter.LogMessage("FireSleepEvent err: " + ex.Message, LogVerbosity.EVERYTHING);
            }
        }

        #region LifeCycle

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);

            // Re-runs the whole start path for the new intent, so a link tapped while the app is
            // open is handled like a cold start.
            this.RunApp(intent, false);
        }

        public override void OnTrimMemory([GeneratedEnum] TrimMemory level)
        {
            base.OnTrimMemory(level);
            // This is to avoid the App re-starting when the application is awoke after a suspended state
            // Lifecycle Order: OnPause() -> OnTrimMemory() -> OnStop()
            // OnStop just put the Activity/Fragment/Views etc. into Paused state
            // At this stage the Application is still suspended and could be killed by OS
            // OnTtrimMemory is where Resources can be released.
            if (level >= TrimMemory.UiHidden)
            // once the UI is hidden, the app is going into the background.
            {
                this.FireSleepEvent();
            }
        }

        protected override void OnDestroy()
        {
            // Undoes the receiver registration and the HASignedIn subscription that RunApp and
            // OnCreate made, so the static event does not keep this activity alive.
            UnregisterReceiver(this._sr);
            HomeAccessViewModel.HASignedIn -= HomeAccessViewModel_HASignedIn;
            base.OnDestroy();
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Subscribed before RunApp, so a home-access sign-in raised during the start path can
            // still set _isFirstSigninHA.
            HomeAccessViewModel.HASignedIn += HomeAccessViewModel_HASignedIn;

            this.RunApp(this.Intent, true);
        }

		 

            // Runs on every entry, from OnCreate and from OnNewIntent. Each run replaces the link
            // state, the app store, the screen-off receiver and Self before it hands off to
            // AttemptSignIn, and only then starts the logger.
            private void RunApp(Intent intent, bool fromCreate)
        {
            // A link's home-access sign-in below writes the device's store and login settings.
            if (BaseViewModel.File == null)
                BaseViewModel.File = new File();
            SQLiteDAC.CreateDB();
            _isFirstSigninHA = false;

            // Clears any earlier link so that its state does not carry over; ReferralURL is set
            // again only when this intent carries data.
            DeepLinkProcessor.ClearAll();

            var action = intent?.Action;
            var uri = intent?.Data;
            if (uri != null)
            {
                DeepLinkProcessor.ReferralURL = uri.ToString();
            }

            StartOptionURL = null; // reset the start url here
            // A launcher start has no data, so uri is null here and StartOptionURL stays null.
            if (uri?.Scheme != null)
            {
                if (uri.Scheme.ToLower() == "http" || uri.Scheme.ToLower() == "https")
                {
                    StartOptionURL = uri.ToString();
                }
            }

            // A new store replaces any earlier BaseViewModel.AppStore on every run, while the
            // StoreAndroid property only creates one when none exists.
            BaseViewModel.AppStore = new global::StoreAndroid.StoreAndroid(this);
            // A purchase whose seats are not all given yet asks the parent to give them.
            ((global::StoreAndroid.StoreAndroid)BaseViewModel.AppStore).SubscriptionPurchased += () => RunOnUiThread(() =>
            {
                // The handler is posted to the UI thread because it starts an activity, and it
                // reads the first plan in SubscriptionsMissingAssignments, passing its PlanID as a
                // string.
                var intent = new Intent(this, typeof(Subscriptions.Controls.SubPurchaseDlg));
                intent.PutExtra(Subscriptions.Controls.SubPurchaseDlg.PARAM_PLANID, BaseViewModel.SubscriptionsMissingAssignments[0].PlanID.ToString());
                StartActivity(intent);
            });
            // register the main screen receiver to detect the app close event
            if (this._sr != null)
            {
                // Without this, every OnNewIntent would add another registered receiver, and
                // FireSleepEvent would run once per receiver on each screen-off.
                UnregisterReceiver(this._sr);
            }
            this._sr = new ScreenOffReceiver();
            // SCREEN_OFF is only delivered to receivers registered at runtime, which is why it is
            // registered here and not declared in the manifest.
            var filter = new IntentFilter(global::Android.Content.Intent.ActionScreenOff);
            this.RegisterReceiver(this._sr, filter);

            // Set before AttemptSignIn and the later steps, so code reached from them can use
            // MainActivity.Self.
            Self = this;

            Settings.Platform = Common.Enums.Platform.Android;
            BaseViewModel.Reachability = Reachability;
            // The side menu's icons, as the theme names them.
            Settings.User = Resources.GetIdentifier(BaseViewModel.GetIcon(ThemesKeys.SideBar_ChildProgress), "drawable", PackageName);
            // GetIdentifier returns 0 when the theme's icon name has no drawable of that name.
            Settings.MenuSwichtUsers_Icon = Resources.GetIdentifier(BaseViewModel.GetIcon(ThemesKeys.SideBar_Switch), "drawable", PackageName);
            Settings.MenuManagement_Icon = Resources.GetIdentifier(BaseViewModel.GetIcon(ThemesKeys.SideBar_accounts), "drawable", PackageName);
            Settings.MenuInfo_Icon = Resources.GetIdentifier(BaseViewModel.GetIcon(ThemesKeys.SideBar_FAQs), "drawable", PackageName);
            Settings.MenuSubs_Icon = Resources.GetIdentifier(BaseViewModel.GetIcon(ThemesKeys.SideBar_Subs), "drawable", PackageName);
            Settings.MenuSettings_Icon = Resources.GetIdentifier(BaseViewModel.GetIcon(ThemesKeys.SideBar_Settings), "drawable", PackageName);

            var displayMetrics = new DisplayMetrics();
            // These metrics are only logged here; AttemptSignIn and StartLogger read them again
            // into BaseViewModel.
            WindowManager.DefaultDisplay.GetMetrics(displayMetrics);

            //Data
            Log.WriteLine(LogPriority.Info, "MyActivity", "SCREEN WIDTH: " + displayMetrics.WidthPixels);
            Log.WriteLine(LogPriority.Info, "MyActivity", "SCREEN HEIGHT: " + displayMetrics.HeightPixels);
            // isFromStartUp keeps its default of true, so the BookChooser given here is replaced
            // by the response of DashboardViewModel.Start.
            AttemptSignIn(isFirstSignin: _isFirstSigninHA, sr: StartResponse.BookChooser);

            try
            {
                // Builds "Manufacturer_Model": "Acme" and "X1" give "Acme_X1", and an empty
                // manufacturer gives "_X1".
                var manufacturer = "";
                if (!String.IsNullOrEmpty(Build.Manufacturer))
                {
                    manufacturer = Build.Manufacturer;
                }
                if (!String.IsNullOrEmpty(Build.Model))
                {
                    manufacturer += "_" + Build.Model;
                }

                try
                {
                    // The inner catch lets Model and InitInstallation still run when reading the
                    // release fails.
                    BaseViewModel.OSVersion = Build.VERSION.Release;
                }
                catch
                {

                }
                 
                BaseViewModel.Model = manufacturer;
                // The outer catch swallows any failure here, so the logger below is still started.
                InstallationVM.InitInstallation("", -1L);

            }
            catch
            {
            }

            // The logger starts only after the sign-in attempt, so log lines written before this
            // go to whatever LogWriter.ActiveLog was at that time.
            this.StartLogger(new File());
            // Lets shared view-model code call RequestReview on this activity.
            StoreReviewViewModel.StoreReview = this;
        }

        // Returns true only on ConnectionResult.Success. An error the user can resolve stores the
        // library's error text and returns false, while any other error also finishes this
        // activity.
        public bool IsPlayServicesAvailable()
        {
            int resultCode = global::Android.Gms.Common.GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(this);
            if (resultCode != global::Android.Gms.Common.ConnectionResult.Success)
            {
                if (global::Android.Gms.Common.GoogleApiAvailability.Instance.IsUserResolvableError(resultCode))
                    _msgText = global::Android.Gms.Common.GoogleApiAvailability.Instance.GetErrorString(resultCode);
                else
                {
                    _msgText = "This device is not supported";
                    Finish();
                }
                return false;
            }
            _msgText = "Google Play Services is available.";
            return true;
        }

        private void CreateNotificationChannel()
        {
            if (Build.VERSION.SdkInt < BuildVersionCodes.O)
            {
                return;
            }
        }

        // Resets class and user state and stops interaction monitoring before anything else. When
        // isFromStartUp is true, the sr argument is ignored and the response of
        // DashboardViewModel.Start is used. With onlySignout true, only the reset, the crash-log
        // send and the device values run, and no screen is started.
        public void AttemptSignIn(bool isFromStartUp = true, bool onlySignout = false, bool isFirstSignin = false,
                                  bool isFomHA = false, StartResponse sr = StartResponse.BookChooser
                                  )
		{
		 
            if (BaseViewModel.File == null)
                BaseViewModel.File = new File();

            BaseViewModel.CurrentClassViewModel = null;
            ClassesViewModel.Clear();
            BaseViewModel.IsNoUserSignedIn = true;
            BaseViewModel.StopInteractionMonitoring(); // to reset the interactions since we don't exit suddenly!
            if (isFromStartUp)
            {
                // Start receives the documents folder and the current online state, and its
                // response decides the screen below.
                sr = DashboardViewModel.Start(this.DocumentsFilePath, Reachability.IsOnline());
            }

            if (BaseViewModel.IsCrashLog && isFromStartUp)
            {
                File f = new File();
                // The crash log is sent only on startup, and it is read from the same file that
                // StartLogger later truncates or reuses.
                BaseViewModel.CrashLog.Text = f.ReadAllText(this.LogFile);
                BaseViewModel.SendLog();
            }

            var displayMetrics = new DisplayMetrics();
            WindowManager.DefaultDisplay.GetMetrics(displayMetrics);
            BaseViewModel.DeviceWidth = displayMetrics.WidthPixels;
            BaseViewModel.DeviceHeight = displayMetrics.HeightPixels;

            SetDefaultUserCountry();

            // The partner test reduces to PartnerID != 1001. Partner 0 with no school and home
            // access inactive gives true and opens UserChooserPrivateView; partner 1001 gives
            // false and opens GenericActivity.
            var showRegularGuestlogin = !HomeAccessViewModel.IsHAActive && BaseViewModel.CurrentSchool == null && (BaseViewModel.CurrentUser.PartnerID <= 0 || (BaseViewModel.CurrentUser.PartnerID > 0 && BaseViewModel.CurrentUser.PartnerID != 1001)); // If the teahcer logged in using a HA device and click 'Other Device', showRegularGuestlogin = False
            if (!onlySignout)
            {
                var intent = new Intent(this, showRegularGuestlogin ? typeof(UserChooserPrivateView) : typeof(GenericActivity)); // GenericActivity used to navigate to HA UserChooser
                // ParentDashBoard and BookChooser build the same intent and differ only in
                // forceAdultSignIn.
                if (sr == StartResponse.ParentDashBoard)
                {
                    if (isFirstSignin)
                        intent.PutExtra("isFirstSignin", true);
                    intent.PutExtra("forceAdultSignIn", true);
                    intent.PutExtra("fragmentName", typeof(UserChooserView).FullName);
                    // ClearTop removes any activities above an existing instance of the target, so
                    // repeated sign-ins do not stack choosers.
                    intent.SetFlags(ActivityFlags.ClearTop);
                    StartActivity(intent);
                }
                else if (sr == StartResponse.BookChooser)
                {
                    // This runs after showRegularGuestlogin has read CurrentUser, so clearing the
                    // user here does not change which screen opens.
                    if ((BaseViewModel.CurrentSchool != null) && !HomeAccessViewModel.IsHAActive)
                    {
                        BaseViewModel.CurrentUser = null;
                    }
                    if (isFirstSignin)
                        intent.PutExtra("isFirstSignin", true);
                    intent.PutExtra("forceAdultSignIn", false);
                    intent.PutExtra("fragmentName", typeof(UserChooserView).FullName);
                    intent.SetFlags(ActivityFlags.ClearTop);
                    StartActivity(intent);
                }
                else
                {
                    // Any other response, such as the ActiveProfileChooser passed on inactive
                    // sign-out, opens LoginView and ignores the intent built above.
                    Intent intent2 = new Intent(this, typeof(LoginView));
                    intent2.SetFlags(ActivityFlags.ClearTop);
                    StartActivity(intent2);
                }
            }
        }

		 
		 
		// Guests never fetch plans. With inMain true the fetch runs at once; otherwise it is
		// posted to the UI thread.
		public void InitSubscriptions(bool inMain = false)
		{
			BaseViewModel.AppStorID = (int)Common.Enums.AppStore.GooglePlay;

            if (BaseViewModel.CurrentUser.UserEnumType != Common.Enums.UserType.Guest)
            {
                if (inMain)
                {
                    GetSubscriptionOptions();
                }
                else
                {
                    // Changed at 20/2/19 since the above causes crash actually r very strange the error says the store is not Initialized 
                    // even if it is because when I init in the oncreate method it calls contunieNewUser
                    this.RunOnUiThread(delegate { GetSubscriptionOptions(); });
                }
            }
		}

        // async void with no await, so the body runs synchronously and every exception is
        // swallowed. Product data is requested from the store only when AppStorePlans is still
        // null after GetSubscriptionPlans.
        public async void GetSubscriptionOptions()
        {
            try
            {
                SubscriptionChooserVM.GetSubscriptionPlans();
                if (SubscriptionChooserVM.AppStorePlans == null)
                {
                    IAppStore store = this.StoreAndroid;
                    store.RequestProductData(SubscriptionChooserVM.Identifiers);
                }
                else
                {
                    SubscriptionChooserVM.SetAppStorePlans(null);
                }
            }
            catch (Exception)
            {
            }
        }

        // Creates the store only when none exists, unlike RunApp, which always replaces it.
        public IAppStore StoreAndroid
		{
			get
			{
				if (BaseViewModel.AppStore == null)
				{
					BaseViewModel.AppStore = new global::StoreAndroid.StoreAndroid(this);
				}
				return BaseViewModel.AppStore;
			}
		}

		// a is the activity used as context for the intents. The account-management screen is
		// started from this activity, and the book chooser is started from a when it is given. The
		// flags reach the screens as the strings "1" or "0".
		public void SignIn(global::Android.App.Activity a = null, bool isFirstSignin = true)
        {
            // Changed for Customer Logins
            InitSubscriptions();

            BaseViewModel.CurrentUserViewModel.User.State.UserID = BaseViewModel.CurrentUser.ID;
            BaseViewModel.CurrentUserViewModel.User.State = SQLiteDAC.GetUserState(BaseViewModel.CurrentUser.ID);

            // NewSignIn runs after State has been loaded from SQLite for the current user's ID.
            BaseViewModel.CurrentUserViewModel.NewSignIn();

            Intent intent;

            if (BaseViewModel.CurrentUser.UserEnumType != Common.Enums.UserType.Guest && BaseViewModel.CurrentUser.UserEnumType != Common.Enums.UserType.Child && BaseViewModel.CurrentSchool == null)
            {
                // Adults without a school who are not partner 1001 go to account management and
                // return early. Everyone else, a family's child too, goes to the book chooser.
                if ((BaseViewModel.CurrentUser as BelveDexUser).PartnerID <= 0 ||
                    ((BaseViewModel.CurrentUser as BelveDexUser).PartnerID > 0 &&
                     (BaseViewModel.CurrentUser as BelveDexUser).PartnerID != 1001))
                {
                    intent = new Intent((a != null ? a : this), typeof(AccountManagementPrivateView));
                    intent.PutExtra(AccountManagementPrivateView.PARAM_ISFIRST_SIGN, isFirstSignin ? "1" : "0");
                    intent.PutExtra(AccountManagementPrivateView.PARAM_ISFIRST_RUN, "1");
                    intent.AddFlags(ActivityFlags.NoAnimation);
                    StartActivity(intent);
                    return;
                }
            }

            // Reached by guests, children, users with a school, and partner 1001 adults.
            intent = new Intent((a != null ? a : this), typeof(GenericActivity));
            intent.PutExtra("fragmentName", typeof(BookChooser).FullName);
            intent.PutExtra(BookChooser.PARAM_ISFIRSTRUN, isFirstSignin ? "1" : "0");
            intent.AddFlags(ActivityFlags.NoAnimation);
            intent.AddFlags(ActivityFlags.ClearTop);
            (a != null ? a : this).StartActivity(intent);
        }

        // Opens the school chooser fragment inside GenericActivity, with no flags or extras.
        public void SignInSchoolFinder()
		{
			Intent intent = new Intent(this, typeof(GenericActivity));
			intent.PutExtra("fragmentName", typeof(SchoolChooserView).FullName);
			StartActivity(intent);
		}

		#endregion
               

        #region Helpers

        // A default locale of "en" and "US" gives the language "en-" and the country "us". The
        // EndsWith check keeps a second "-" from being added.
        private void SetDefaultUserCountry()
        {
            var default_locale = Java.Util.Locale.Default;
            string lang = default_locale.Language;
            if (!lang.EndsWith("-"))
            {
                lang += "-";
            }
            string country = default_locale.Country;
            BaseViewModel.DeviceUserCountry = country.ToLower();
            BaseViewModel.SetDeviceLanguage(lang.ToLower());
        }

        // Built on the application context rather than the activity, and created once per activity
        // instance.
        public UIHelpers.Reachability Reachability
		{
			get
			{
				if (_reachability == null)
				{
					_reachability = new UIHelpers.Reachability(ApplicationContext);
				}
				return _reachability;
			}
		}

        // In .NET, MyDocuments and Personal are the same enum value, so this resolves to the same
        // folder the comment below names.
        public string DocumentsFilePath
        {
            get
            {
                if (_filePath == null || _filePath.Trim() == "")
                {
                    // Environment.SpecialFolder.Personal points to {apppath}/files
                    _filePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
                }
                return _filePath;
            }
        }

        // The log file that StartLogger manages and that AttemptSignIn reads as the crash log.
        public string LogFile
        {
            get
            {
                return System.IO.Path.Combine(this.DocumentsFilePath, "belvedexLog.txt");
            }
        }

        // Truncates the log when it was started over 3 hours ago. For
        // example, a start at 09:00 is reset at any run after 12:00. It then ensures the file
        // exists before attaching the logger.
        public void StartLogger(IFile file)
		{
			// ensure folder exists

			if (!file.DirectoryExists(DocumentsFilePath))
			{
				// Creates the folder first, so that the file calls below have a directory to write
				// in.
				file.CreateDirectory(DocumentsFilePath);
			}
			var logFile = LogFile;

            // Shortened to 3 hours
            var cutOff3Hours = DateTime.UtcNow.AddHours(-3);  
			// If file is older than 3 hours, truncate, (or it's new)
            if (Settings.LogStartedDT < cutOff3Hours)
			{
				// The new start time is saved before the file is recreated, so runs within the
				// next 3 hours keep appending to it.
				Settings.LogStartedDT = DateTime.UtcNow;
				Settings.Save();
				if (file.FileExists(logFile))
				{
					file.DeleteFile(logFile);
				}
				file.CreateFile(logFile);
			}
			// Covers a file that was removed while LogStartedDT was still recent.
			if (!file.FileExists(logFile))
			{
				file.CreateFile(logFile);
			}
			var logger = new LoggerAndroid.Logger(file, logFile, LogVerbosity.EVERYTHING, true);
			// Every later LogWriter.LogMessage call in the app writes through this logger.
			LogWriter.ActiveLog = logger;
			LogWriter.LogMessage(DateTime.UtcNow.ToShortDateString(), LogVerbosity.EVERYTHING);

			// The version name and code are stored in Settings and used by
			// BaseViewModel.InitVersion below.
			PackageInfo info = this.PackageManager.GetPackageInfo(this.PackageName, 0);
			string version = info.VersionName.ToString();
			string build = info.VersionCode.ToString();
			LogWriter.LogMessage("Version " + version, LogVerbosity.EVERYTHING);
			Settings.Version = version;
			Settings.Build = build;
			Settings.Platform = Common.Enums.Platform.Android;

			var displayMetrics = new DisplayMetrics();
			WindowManager.DefaultDisplay.GetMetrics(displayMetrics);
			// Records the same pixel sizes that AttemptSignIn stores as DeviceWidth and
			// DeviceHeight.
			BaseViewModel.ScreenHeight = displayMetrics.HeightPixels;
            BaseViewModel.ScreenWidth = displayMetrics.WidthPixels;
            BaseViewModel.InitVersion();

		}

        #endregion


        #region Public Override

        public override bool DispatchTouchEvent(MotionEvent ev)
        {
            // Every touch on this activity is reported before normal dispatch, and the base result
            // is returned unchanged, so touch handling is not altered.
            BaseViewModel.Interact();
            return base.DispatchTouchEvent(ev);
        }

        #endregion

        #region Event Handlers
        // Posted to the UI thread because it starts activities. With home access active and
        // keep-in-login off, the user is logged out and LoginView opens, since
        // ActiveProfileChooser falls into AttemptSignIn's last branch. With home access active and
        // keep-in-login on, nothing happens. With home access inactive, the book-chooser flow
        // runs.
        void BaseViewModel_InactiveSignout()
        {
            this.RunOnUiThread((() =>
                {
                    if (HomeAccessViewModel.IsHAActive && !Settings.LoginSettings.IsKeepInLogin)
                    {
                        Settings.Logout2();
                        AttemptSignIn(false, false, false, true, StartResponse.ActiveProfileChooser); // IMPORTANT WHEN IT IS A TEACHER, IT SHOULD LOG TO SCHOOL SIGN IN
                    }
                    else if (!HomeAccessViewModel.IsHAActive)
                    {
                        AttemptSignIn(false, false, false, false, StartResponse.BookChooser);
                    }
                }));
        }
        // A child signed in with the home-access code of a link: the device keeps the child signed
        // in, and the chooser that the start opens takes it as the child's first sign-in.
        void HomeAccessViewModel_HASignedIn()
        {
            // Saved to JSON so that the setting persists. Because RunApp resets _isFirstSigninHA
            // first, only an event raised after that reset affects the AttemptSignIn call in the
            // same run.
            Settings.LoginSettings.IsKeepInLogin = true;
            Settings.LoginSettings.SaveToJSON();
            _isFirstSigninHA = true;
        }
        protected override void OnResume()
        {
            base.OnResume();
            // Subscribed only while the activity is in the foreground.
            BaseViewModel.InactiveSignout += new BaseViewModel.InactiveSignoutHandler(BaseViewModel_InactiveSignout);
            // Register in Resume
        }
        protected override void OnPause()
        {
            // A new delegate instance still removes the one added in OnResume, because delegates
            // with the same target and method compare equal.
            BaseViewModel.InactiveSignout -= new BaseViewModel.InactiveSignoutHandler(BaseViewModel_InactiveSignout);
            //Unregister in pause
            base.OnPause();
        }
        #endregion

        #endregion
        /// <summary>
        ///  This Function triggers a in app rating Dialog with a configurable delay
        /// </summary>
        /// <param name="milliSecondsDelay">Delay in milliseconds: The time it will wait before showing the dialog</param>
        public bool RequestReview(int milliSecondsDelay = 0)
        {
            // The delay runs on a separate thread so the UI thread is not blocked. true means only
            // that the thread started, not that the dialog was shown or that the user rated the
            // app.
            try
            {
                // Call the following functions on a new thread with a set delay if required
                var tr = new System.Threading.Thread((() =>
                {
                    // Delay thread
                    System.Threading.Thread.Sleep(milliSecondsDelay);
                    // This call must run in the mainThread since it displays a View
                    //this will execute after the timer above
                    this.RunOnUiThread(() =>
                    {
                        // If the activity is finishing by the time the delay ends, no dialog is
                        // shown.
                        if (this != null && !this.IsFinishing)
                        {
                            new AlertDialog.Builder(this)
                              .SetPositiveButton(BaseViewModel.LocalizedString("baseVM_OKAlert"), (_s, _e) =>
                              {
                                  Intent playStore = new Intent(Intent.ActionView, global::Android.Net.Uri.Parse($"market://details?id={this.PackageName}"));
                                  playStore.AddFlags(ActivityFlags.NoHistory | ActivityFlags.NewDocument | ActivityFlags.MultipleTask);
                                  if (playStore.ResolveActivity(this.PackageManager) != null)
                                  {
                                      this.StartActivity(playStore);
                                  }
                                  else
                                  {
                                      // If market app not supported
                                      Intent storeWeb = new Intent(Intent.ActionView, global::Android.Net.Uri.Parse($"https://play.google.com/store/apps/details?id={this.PackageName}"));
                                      storeWeb.AddFlags(ActivityFlags.NewTask | ActivityFlags.ResetTaskIfNeeded);

                                      // If neither link resolves, tapping OK does nothing.
                                      if (storeWeb.ResolveActivity(this.PackageManager) != null)
                                      {
                                          this.StartActivity(storeWeb);
                                      }
                                  }
                              })
                              .SetNegativeButton(BaseViewModel.LocalizedString("baseVM_cancelalert"), (_s, _e) => { })
                              .SetTitle(BaseViewModel.LocalizedString("baseVM_RateDlgTitle"))
                              .SetMessage(BaseViewModel.LocalizedString("baseVM_RateDlgMessage"))
                              .Show();
                        }
                    });
                }));
                tr.Start();
                return true;
            }
            catch
            {

            }
            // Reached only when creating or starting the thread throws.
            return false;
        }
    }
}
