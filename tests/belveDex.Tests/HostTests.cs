using System.Linq;
using Android.StandIn;
using AndroidHost;
using ViewModel;

namespace belveDex.Tests
{
    /// <summary>
    /// What the host tests share: the host (stubs/AndroidHost), a new device for each run, the
    /// sign-in, and the screen looked at again until it shows what comes in the background.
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
            // What the former run still did in the background may have signed its user in again.
            string screen = NewDevice();
            for (int i = 0; i < 2 && !screen.StartsWith("== LoginView =="); i++)
            {
                screen = NewDevice();
            }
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
            return Skip(Until("== IntroductionDlg ==", _host.Execute("tap @btnOk")));
        }

        protected string Until(string shown, string screen)
        {
            for (int i = 0; i < 20 && !screen.Contains(shown); i++)
            {
                screen = _host.Execute("screen");
            }
            return screen;
        }
    }
}
