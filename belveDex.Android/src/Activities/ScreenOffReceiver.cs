using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Common;
using Model;
using BroadcastReceiver = Android.Content.BroadcastReceiver;

namespace belveDex.Android.Activities
{
    // We're listening for android.intent.action.SCREEN_OFF but this is invoked when the phone
    // sleeps. Going into background though is invoked using TrimMemory().
    public class ScreenOffReceiver : BroadcastReceiver
    {
        /// <summary>
        /// Registered at runtime by MainActivity.RunApp, and only for the screen-off filter.
        /// </summary>
        public override void OnReceive(Context context, Intent intent)
        {
            if (intent.Action.Equals(Intent.ActionScreenOff))
            {
                // Assumes MainActivity.Self was set before registration, which RunApp does.
                MainActivity.Self.FireSleepEvent();
            }
        }
    }

}
