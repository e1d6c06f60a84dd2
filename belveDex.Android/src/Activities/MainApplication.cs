/*
 * Sets up app-wide state when the Android application process starts. It records the display
 * density, wires current-activity tracking and activity lifecycle callbacks, and installs a
 * handler that logs unhandled exceptions and then waits for the log queue to empty. OnTerminate
 * unsubscribes the state-change handler and lifecycle callbacks, but not the exception handler. Of
 * the lifecycle callbacks, only activity start does anything: it runs the emulator check.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Plugin.CurrentActivity;
using ViewModel;
using Xamarin.Essentials;

namespace belveDex.Android.Activities
{
    [Application(Debuggable = false)]
    public class MainApplication : Application, Application.IActivityLifecycleCallbacks
    {
        public MainApplication(IntPtr handle, JniHandleOwnership transer) : base(handle, transer) { }

        /// <summary>
        /// The screen's display density (pixels per dp), read when the application starts.
        /// </summary>
        public static float ScreenDensity { get; private set; } = 1f;

        public override void OnCreate()
        {
            base.OnCreate();
            // Until this runs, ScreenDensity keeps its default of 1f.
            ScreenDensity = Resources.DisplayMetrics.Density;
            // Init is called before the event subscription so the tracker is set up against this
            // application first.
            CrossCurrentActivity.Current.Init(this);
            CrossCurrentActivity.Current.ActivityStateChanged += ActivityStateChanged;
            RegisterActivityLifecycleCallbacks(this);
            AppDomain.CurrentDomain.UnhandledException += (sender, e) =>
            {
                Common.LogWriter.LogMessage("Critical exception has been hit! - Message:" + e.ExceptionObject?.ToString(), Common.LogVerbosity.Crucial);
                BaseViewModel.SaveLog();
                // Waits at most 100 rounds of 100 ms, about 10 seconds, and stops early as soon as
                // LogQueue is empty.
                for (int i = 0; i < 100 && Common.LogWriter.ActiveLog.LogQueue.Count > 0; i++)
                {
                    System.Threading.Thread.Sleep(100);
                }
            };
        }

        public override void OnTerminate()
        {
            base.OnTerminate();
            CrossCurrentActivity.Current.ActivityStateChanged -= ActivityStateChanged;
            UnregisterActivityLifecycleCallbacks(this);
        }

        void ActivityStateChanged(object sender, ActivityEventArgs e)
        {
           
        }

        public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
        {
        }

        public void OnActivityDestroyed(Activity activity)
        {

        }

        public void OnActivityPaused(Activity activity)
        {

        }

        public void OnActivityResumed(Activity activity)
        {

        }

        public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
        {
        }

        public void OnActivityStarted(Activity activity)
        {
            // Runs the hardware check each time any activity starts.
            isEmulator();
        }

        public void OnActivityStopped(Activity activity)
        {

        }

        /// <summary>
        /// Returns true when Build.Hardware contains one of the listed substrings, compared in
        /// lower case. "vbox" counts only if the string also contains "86". Null or empty hardware
        /// gives false.
        /// </summary>
        public bool isEmulator()
        {
            bool isEmulator = false;
            // Android SDK emulator
            if (!String.IsNullOrEmpty(Build.Hardware))
            {
                if (Build.Hardware.ToLower().Contains("goldfish"))
                    isEmulator = true;
                else if (Build.Hardware.ToLower().Contains("ranchu"))
                    isEmulator = true;
                else if (Build.Hardware.ToLower().Contains("vsemu"))
                    isEmulator = true;
                else if (Build.Hardware.ToLower().Contains("vbox") && Build.Hardware.Contains("86"))
                    isEmulator = true;
                // This is a separate if rather than another else-if, but since it only ever sets
                // true, the result is the same.
                if (Build.Hardware.ToLower().Contains("andy"))
                    isEmulator = true;
            }
            return isEmulator;
        }
    }
}
