using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace belveDex.Android.Activities.SignIn
{
    /// <summary>
    /// The user chooser of a family device outside home access: it hosts the UserChooserView that
    /// its intent names, and like GenericActivity lets back through only while a sign-in is open.
    /// </summary>
    [Activity(Label = "UserChooserPrivateView", ScreenOrientation = ScreenOrientation.Sensor, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class UserChooserPrivateView : BaseActivity
    {
        private UserChooserView _chooser;

        public bool IsLoginViewVisible
        {
            get { return _chooser != null && _chooser.IsLoginViewVisible; }
            set { if (_chooser != null) _chooser.IsLoginViewVisible = value; }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            var layout = new FrameLayout(this) { Id = View.GenerateViewId() };
            SetContentView(layout);
            _chooser = new UserChooserView();
            var ft = FragmentManager.BeginTransaction();
            ft.Add(layout.Id, _chooser);
            ft.Commit();
        }

        public override void OnBackPressed()
        {
            if (IsLoginViewVisible)
                base.OnBackPressed();
        }
    }
}
