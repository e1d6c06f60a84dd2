using System;
using System.Linq;
using Android.StandIn;
using AndroidHost;
using ViewModel;
using Xunit;

namespace belveDex.Tests
{
    /// <summary>
    /// What the host tests share: the host (stubs/AndroidHost), a new device for each run, the
    /// sign-in, and the waits for what comes in the background, each up to the host's ceiling.
    /// </summary>
    public abstract class HostTests
    {
        protected readonly Host _host = new Host();

        protected HostTests()
        {
            BaseViewModel.File = new belveDex.Android.Helpers.File();
        }

        /// <summary>
        /// The former run ends (its activities finish, and what they still write is written) before
        /// the device is cleared.
        /// </summary>
        protected void EndRun()
        {
            foreach (var activity in Screen.Activities.Reverse().ToList())
            {
                activity.Finish();
            }
            _host.Settle();
            Settings.Logout2();
        }

        /// <summary>
        /// A new device, and the app started on it (from a link, where one is given).
        /// </summary>
        protected string NewDevice(string link = null)
        {
            EndRun();
            return _host.Start(link);
        }

        protected string SignIn(string email, string password)
        {
            NewDevice();
            _host.Execute("type startVM_email " + email);
            _host.Execute("type startVM_PW " + password);
            return _host.Execute("tap startVM_signin");
        }

        /// <summary>
        /// A first sign-in's introduction or a child's onboarding, skipped to its end and closed.
        /// </summary>
        protected string Skip(string screen)
        {
            if (screen.StartsWith("== IntroductionDlg =="))
            {
                _host.Execute("tap introduction_skip");
                return _host.Execute("tap @Ok");
            }
            if (screen.StartsWith("== OnboardingView =="))
            {
                _host.Execute("tap introduction_skip");
                return _host.Execute("tap @LblTitle");
            }
            return screen;
        }

        /// <summary>
        /// A teacher signs in on a new device and chooses the school: its book chooser.
        /// </summary>
        protected string Teacher(string email, string school)
        {
            SignIn(email, "Reading2024");
            _host.Execute("tap " + school);
            return Skip(Shows("== IntroductionDlg ==", "tap @btnOk"));
        }

        /// <summary>
        /// The screen once it shows what is looked for, looked at again while background work goes
        /// on; the last one looked at when the ceiling has passed.
        /// </summary>
        protected string Until(string shown, string screen) => Until(s => s.Contains(shown), screen);

        protected string Until(Func<string, bool> shows, string screen)
        {
            for (DateTime end = DateTime.UtcNow + Host.Ceiling; !shows(screen) && DateTime.UtcNow < end;)
            {
                screen = _host.Execute("screen");
            }
            return screen;
        }

        /// <summary>
        /// A command, and the screen that it leads to, which shows what is looked for.
        /// </summary>
        protected string Shows(string shown, string command)
        {
            string screen = Until(shown, _host.Execute(command));
            Assert.True(screen.Contains(shown), "not shown: " + shown + "\n" + screen);
            return screen;
        }

        /// <summary>
        /// A book on the shelf, opened once it is downloaded (a tap opens no book before).
        /// </summary>
        protected string OpenBook(string title, int bookID)
        {
            Assert.True(Soon(() => BookChooserViewModel.GetBookChoiceVMsForBookID(bookID)?.IsDownloaded == true));
            return Shows("== GenericActivity BookView ==", "tap " + title);
        }

        /// <summary>
        /// Whether what the app does in the background comes to hold, the UI loop running
        /// meanwhile, within the ceiling.
        /// </summary>
        protected static bool Soon(Func<bool> holds)
        {
            for (DateTime end = DateTime.UtcNow + Host.Ceiling; !holds(); UiLoop.WaitForWork(50))
            {
                if (DateTime.UtcNow > end)
                {
                    return false;
                }
                UiLoop.RunDue();
            }
            return true;
        }
    }
}
