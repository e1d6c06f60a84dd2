/*
 * Repeats a callback on an Android Handler. Start posts the runnable, and each Run invokes RunFunc
 * and reposts itself after DelayMS while IsEnable stays true. Stop only clears the flag, so
 * calling it inside the callback ends the loop before the repost. End also removes every queued
 * callback from the handler.
 */
using Android.Hardware;
using Android.OS;
using Android.Runtime;
using System;

namespace belveDex.Android.Activities.Books.Controls
{
    class RunnableTimer : Java.Lang.Object, Java.Lang.IRunnable
    {
        public System.EventHandler RunFunc;
        public Handler H { get; set; }
        public long DelayMS { get; set; }
        public bool IsEnable { get; set; } = true;

        /// <summary>
        /// Start and Run use H and RunFunc directly, so this must come first.
        /// </summary>
        public void Init(Handler h, long delayMS, EventHandler callback)
        {
            RunFunc = callback;
            H = h;
            DelayMS = delayMS;
        }

        public void Run()
        {
            if (IsEnable)
            {
                RunFunc.Invoke(this, null);

                // Checked again because the callback may have called Stop.
                if (IsEnable)
                {
                    try
                    {
                        H.PostDelayed(this, DelayMS);
                    }
                    catch
                    {
                        // If posting throws, a new main-looper handler replaces H and is used from
                        // then on.
                        H = new Handler(Looper.MainLooper);
                        H.PostDelayed(this, DelayMS);
                    }
                }
            }
        }

        //Method for Start the Timer
        public void Start()
        {
            IsEnable = true;
            try
            {
                // Removing pending posts first keeps a restart from queueing this runnable twice.
                H.RemoveCallbacks(this);
                H.Post(this);

            }
            catch
            {
                H = new Handler(Looper.MainLooper);
                H.Post(this);
            }
        }
        //Method for Stopping the Timer
        public void Stop()
        {
            IsEnable = false;
        }

        public void End()
        {
            IsEnable = false;
            try
            {
                H.RemoveCallbacksAndMessages(null);
            }
            catch
            {

            }
        }
    }
}
