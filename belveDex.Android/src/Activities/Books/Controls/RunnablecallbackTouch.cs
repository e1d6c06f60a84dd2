/*
 * Run returns early when MO.BV._isClosedView is set. Otherwise it calls MO.PlayRecording with true
 * when _lastClickCount is two or more, with false when it is exactly one, and does nothing
 * otherwise.
 */
using Android.OS;
using static belveDex.Android.Activities.Books.BookView;

namespace belveDex.Android.Activities.Books.Controls
{
	class RunnablecallbackTouch : Java.Lang.Object, Java.Lang.IRunnable
	{
		#region Properties

		public ToolStripControl MO { get; set; }

		public Handler H { get; set; }

		#endregion Properties

		#region Events

		public void Run()
		{
			if ((MO.BV != null) && (MO.BV._isClosedView))
			{
				return;
			}
			else if (MO._lastClickCount >= 2)
			{
				MO.PlayRecording(true);
			}
			else if (MO._lastClickCount == 1)
			{
				MO.PlayRecording(false);
			}
		}

		#endregion Events
	}
}
