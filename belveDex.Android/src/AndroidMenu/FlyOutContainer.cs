using Android.Content;
using Android.Views;
using Android.Widget;

namespace AndroidMenu
{
    /// <summary>
    /// The slide-out menu: MenuView lies at the left under ContentView. Opened shows the menu and
    /// moves the content aside by the menu's width; closed hides the menu.
    /// </summary>
    public class FlyOutContainer : FrameLayout
    {
        private bool _opened;
        private View _contentView;
        private View _menuView;

        public FlyOutContainer(Context context) : base(context)
        {
        }

        public View ContentView
        {
            get { return _contentView; }
            set { _contentView = value; Apply(); }
        }

        public View MenuView
        {
            get { return _menuView; }
            set { _menuView = value; Apply(); }
        }

        public bool Opened
        {
            get { return _opened; }
            set { _opened = value; Apply(); }
        }

        /// <summary>
        /// The menu button's toggle; it opens and closes the menu as Opened does.
        /// </summary>
        public bool AnimatedOpened
        {
            get { return Opened; }
            set { Opened = value; }
        }

        private void Apply()
        {
            if (_menuView != null)
                _menuView.Visibility = _opened ? ViewStates.Visible : ViewStates.Gone;
            if (_contentView != null)
                _contentView.SetX(_opened && _menuView?.LayoutParameters != null ? _menuView.LayoutParameters.Width : 0);
        }
    }
}
