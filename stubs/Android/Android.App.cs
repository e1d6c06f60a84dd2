// Stand-in for Android.App of Mono.Android: the application and its activities.
using System;
using Android.Content;
using Android.Runtime;

namespace Android.App
{
	public enum Result
	{
		Canceled = 0,
		Ok = -1,
	}

	public class Application : Context
	{
		// The process has one application object; its activities hand it out.
		internal static Application Current;

		public Application ()
		{
			Current = this;
		}

		public Application (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
			Current = this;
		}
	}

	public class Activity : Context
	{
		public Application Application => Application.Current;
	}
}
