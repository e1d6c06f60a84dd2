/*
 * Base fragment for the app's screens. OnCreate builds a FrameLayout that OnCreateView returns as
 * the fragment's view and records the screen size, and while resumed the fragment listens for the
 * view model's inactivity sign-out event. Static helpers run fragment transactions that replace a
 * container's content, optionally pushing it on the back stack. Instance helpers hide, show,
 * refresh and add the tagged BookChoiceView fragments of a container, remembering which book ids
 * were added. A loading overlay drawn over Layout backs the reachability check, which warns with a
 * dialog when offline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Media;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using belveDex.Android.Activities.Books;
using belveDex.Android.UIHelpers;
using ViewModel;
using Color = Android.Graphics.Color;
using Common;
using Colors = ViewModel.Colors;
using Model; 


namespace belveDex.Android.Activities
{
    public class BaseView : Fragment
    {
        /// <summary>
        /// Created in OnCreate and returned by OnCreateView; the loading overlay is added to it.
        /// </summary>
        protected FrameLayout Layout;

        protected double ScreenWidth { get; set; }
        protected double ScreenHeight { get; set; }

        protected ILayoutViewModel LayoutViewModel { get; set; }

        protected Dp lu;
        public enum enViews
        {
            None,
            RegistrationNameView,
            AddSchoolView,
            SchoolChooserView
        }
        public static IUserViewModel SelectedUserVM { get; set; }
        /// <summary>
        /// This flag is static, so all views share it. Once one view starts the inactivity
        /// sign-out, every view's handler returns early while it stays true.
        /// </summary>
        public static bool IsSignOut = false;
        public bool IsPaused { get; set; }
        public static int REQ_REC_PLAY = 22;
        public static int REQ_REC_UPDATE = 23;
        private static Random _rnd = new Random();
        /// <summary>
        /// Book ids this instance has already added as BookChoiceView fragments.
        /// AttachFragmentToView only ever adds to the list, so each book is added at most once per
        /// instance.
        /// </summary>
        List<int> _AlreadyAddedBooks = new List<int>();

        #region lifecycle

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            lu = new Dp(Context, 1.0f);
            var metrics = Resources.DisplayMetrics;

            ScreenWidth = metrics.WidthPixels;
            // The height is reduced by a fixed 100 pixels; for example, a 1920-pixel display gives
            // 1820.
            ScreenHeight = metrics.HeightPixels -100;

            Layout = new FrameLayout(Context);

        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            return Layout;
        }

        public override void OnResume()
        {
            base.OnResume();
            IsPaused = false;
            // Registering here and unregistering in OnPause keeps only resumed fragments on the
            // static InactiveSignout event, and IsPaused mirrors that state.
            RegisterEvents();
            BaseViewModel.InactiveSignout += BaseViewModel_InactiveSignout;
        }

        public override void OnPause()
        {
            UnregisterEvents();
            IsPaused = true;
            base.OnPause();
            BaseViewModel.InactiveSignout -= BaseViewModel_InactiveSignout;
        }
        #endregion



        protected virtual void RegisterEvents()
        {
        }

        protected virtual void UnregisterEvents()
        {
        }

        private void BaseViewModel_InactiveSignout()
        {
            if (IsSignOut)
                return;

            // BookView fragments ignore the event. Otherwise, with HomeAccess active and
            // IsKeepInLogin off, IsSignOut is set before logging out, so other views receiving the
            // same event skip it, and parent sign-in starts. Without HomeAccess, plain sign-in is
            // attempted. IsSignOut is checked again inside the posted action because another
            // view's action may have set it in the meantime.
            Activity.RunOnUiThread(() =>
            {
                if (!(this is BookView))
                {
                    if (HomeAccessViewModel.IsHAActive && !Settings.LoginSettings.IsKeepInLogin)
                    {
                        IsSignOut = true;
                        Settings.Logout2();
                        MainActivity.Self.AttemptSignIn(false, false, false, true, StartResponse.ParentSignIn);
                    }
                    else if (IsSignOut)
                        return;
                    else if (!HomeAccessViewModel.IsHAActive)
                        MainActivity.Self.AttemptSignIn();

                }
            });
        }


        protected static GradientDrawable Gradient(string start, string end)
        {
            var s = Color.ParseColor(Colors.RegistrationLightBGColor);
            var e = Color.ParseColor(Colors.RegistrationDarkBGColor);

            return Gradient(s, e);
        }

        /// <summary>
        /// Two-colour gradient running from top-left to bottom-right.
        /// </summary>
        static GradientDrawable Gradient(int start, int end)
        {
            return new GradientDrawable(GradientDrawable.Orientation.TlBr, new[] { start, end });
        }

        /// <summary>
        /// Chooses the host and extras the same way as the BaseActivity version, but launches from
        /// the fragment's activity. Like the overload below, it adds SingleTop.
        /// </summary>
        public void StartFragmentActivity<TFragment>(bool noHistory = false, enViews parrentView = enViews.None) where TFragment : Fragment
        {
            var intent = new Intent(Activity, typeof(TFragment).FullName.EndsWith(".UserView") ? typeof(GenericActivityP) : typeof(GenericActivity));
            intent.PutExtra("fragmentName", typeof(TFragment).FullName);
            intent.PutExtra("Parrent", parrentView.ToString());
            if (noHistory)
                intent.AddFlags(ActivityFlags.NoHistory);
            intent.AddFlags(ActivityFlags.SingleTop);
            StartActivity(intent);
        }
        public void StartFragmentActivity<TFragment>(Dictionary<string, string> parameters, bool noHistory = false, enViews parrentView = enViews.None) where TFragment : Fragment
        {
            var intent = new Intent(Activity, typeof(TFragment).FullName.EndsWith(".UserView") ? typeof(GenericActivityP) : typeof(GenericActivity));
            intent.PutExtra("fragmentName", typeof(TFragment).FullName);
            intent.PutExtra("Parrent", parrentView.ToString());
            // Caller parameters follow the fixed extras, so they can overwrite "fragmentName" or
            // "Parrent".
            if (parameters.Any())
            {
                foreach (var p in parameters)
                    intent.PutExtra(p.Key, p.Value);
            }
            if (noHistory)
                intent.AddFlags(ActivityFlags.NoHistory);
            intent.AddFlags(ActivityFlags.SingleTop);
            StartActivity(intent);
        }

        public static void RemoveFragmentActivity(BaseView currentView, string sTag)
        {
            var ft = currentView.Activity.FragmentManager.BeginTransaction();
            var fragment = currentView.Activity.FragmentManager.FindFragmentByTag(sTag);
            if (fragment != null) ft.Remove(fragment);
            // The transaction is committed even when no fragment has the tag, so a missing tag
            // changes nothing.
            ft.Commit();
        }

        /// <summary>
        /// A containerViewId of -1 makes the current view's own Id the container. The new fragment
        /// is tagged with its full type name and, unless noHistory is set, pushed on the back stack
        /// under that name, so Back restores the replaced content.
        /// </summary>
        public static void StartFragmentActivity(BaseView currentView, BaseView startedView, int containerViewId = -1, bool noHistory = false)
        {
            var ft = currentView.Activity.FragmentManager.BeginTransaction();
            string name = startedView.GetType().FullName;
            ft.Replace(containerViewId == -1 ? currentView.Id : containerViewId, startedView, name);
            if (!noHistory) ft.AddToBackStack(name);
            ft.Commit();
        }
    
       /// <summary>
       /// Activity variant: the container id is required, and the activity's own FragmentManager is
       /// used.
       /// </summary>
       public static void StartFragmentActivity(Activity currentView, BaseView startedView, int containerViewId , bool noHistory = false)
        {
            var ft = currentView.FragmentManager.BeginTransaction();
            string name = startedView.GetType().FullName;
            ft.Replace(containerViewId, startedView, name);
            if (!noHistory) ft.AddToBackStack(name);
            ft.Commit();
        }

        /// <summary>
        /// Works like the overload above but goes through the view's ChildFragmentManager, so the
        /// new fragment is nested inside currentView.
        /// </summary>
        public static void StartFragmentActivityChild(BaseView currentView, BaseView startedView, int containerViewId = -1, bool noHistory = false)
        {
            var ft = currentView.ChildFragmentManager.BeginTransaction();
            string name = startedView.GetType().FullName;
            ft.Replace(containerViewId == -1 ? currentView.Id : containerViewId, startedView, name);
            if (!noHistory) ft.AddToBackStack(name);
            // CommitNow runs the transaction at once, which child-fragment callers may depend on;
            // a transaction added to the back stack is committed with Commit instead.
            if (noHistory) ft.CommitNow(); else ft.Commit();
        }

        /// <summary>
        /// A non-empty sTag replaces the type name as the fragment's tag, while the back stack
        /// entry keeps the type name. For example, sTag "Books" tags the fragment "Books", but the
        /// entry is named after its full type.
        /// </summary>
        public static void StartFragmentActivityWithTag(BaseView currentView, BaseView startedView, int containerViewId = -1, bool noHistory = false, string sTag = null)
        {
            var ft = currentView.Activity.FragmentManager.BeginTransaction();
            string name = startedView.GetType().FullName;

         
            ft.Replace(containerViewId == -1 ? currentView.Id : containerViewId, startedView, string.IsNullOrEmpty(sTag)? name : sTag);
            
            if (!noHistory) ft.AddToBackStack(name);
            ft.Commit();

          
        }

        /// <summary>
        /// The FragmentManager comes from the layout's Context, which must be an Activity. With -1,
        /// the layout's own Id is the container.
        /// </summary>
        public static void StartFragmentActivity(RelativeLayout currentView, BaseView startedView, int containerViewId = -1, bool noHistory = false)
        {
            var ft = (currentView.Context as Activity).FragmentManager.BeginTransaction();
            string name = startedView.GetType().FullName;
            ft.Replace(containerViewId == -1 ? currentView.Id : containerViewId, startedView, name);
            if (!noHistory) ft.AddToBackStack(name);
            ft.Commit();
        }

        /// <summary>
        /// Fragments are hidden, not removed, so they remain in the FragmentManager for a later
        /// Show. With book ids, only the tags "BookChoiceView_&lt;id&gt;" are looked up; for
        /// example, ids 5 and 9 hide "BookChoiceView_5" and "BookChoiceView_9". A null or empty
        /// list hides every fragment whose tag starts with that prefix.
        /// </summary>
        public void RemoveAllFragmentsFromView(ViewGroup container, List<int> bookIds = null)
        {
            var transaction = FragmentManager.BeginTransaction();
            if(bookIds != null && bookIds.Count > 0)
            {
                foreach(int id in bookIds)
                {
                    string tag = "BookChoiceView_" + id.ToString();
                    var fragment = FragmentManager.FindFragmentByTag(tag);
                    if (fragment != null)
                    {
                        transaction.Hide(fragment);
                    }
                }
            }
            else
            {
                try
                {
                    if (FragmentManager.Fragments != null && FragmentManager.Fragments.Count > 0)
                    {
                        foreach(var f in FragmentManager.Fragments)
                        {
                            if(f.Tag != null && f.Tag.ToString().StartsWith("BookChoiceView_"))
                            {
                                transaction.Hide(f);
                            }
                        }
                    }
                }
                catch 
                {
                    // If reading FragmentManager.Fragments throws, the container is walked
                    // instead. Each child is cast to FrameLayout, and the Tag of its first child
                    // names the fragment to hide.
                    for (int i = 0; i < container.ChildCount; i++)
                    {
                        var v = container.GetChildAt(i);
                        var content = (FrameLayout)v;

                        if (content.ChildCount > 0)
                        {

                            var c = content.GetChildAt(0);

                            if (c.Tag != null)
                            {
                                var fragment = FragmentManager.FindFragmentByTag(c.Tag.ToString());
                                if (fragment != null)
                                    transaction.Hide(fragment);
                            }
                        }
                    }
                }
            }
            transaction.Commit();
        }

        public void AttachFragmentToView(Fragment[] fragments, ViewGroup container, int id = -1)
        {
            try
            {
                // A container with a negative id gets a random non-negative one, so fragments can
                // be added to it by id.
                if (container.Id < 0)
                    container.Id = _rnd.Next(0, int.MaxValue);

                var ft = FragmentManager.BeginTransaction();

                // The first pass goes over the existing child frames. A fragment found by its
                // view's tag is shown and refreshed when one of the passed BookChoiceViews has the
                // same tag, and hidden otherwise. Refresh gets true only for the book whose id
                // matches; for example, with id 3, "BookChoiceView_3" is refreshed with true and
                // "BookChoiceView_7" with false.
                for (int i = 0; i < container.ChildCount; i++)
                {
                    var v = container.GetChildAt(i);
                    if (v != null)
                    {
                        var content = (FrameLayout)v;

                        if (content.ChildCount > 0)
                        {

                            var c = content.GetChildAt(0);

                            if (c.Tag != null)
                            {
                                var fragment = FragmentManager.FindFragmentByTag(c.Tag.ToString());
                                if (fragment != null)
                                {
                                    var g1 = fragments.FirstOrDefault(x => x is BookChoiceView && "BookChoiceView_" + ((BookChoiceView)x).GetBookID == c.Tag.ToString());
                                    if (g1 == null)
                                        ft.Hide(fragment);
                                    else
                                    {
                                        ft.Show(fragment);
                                        if (id >= 0 && id == (fragment as BookChoiceView).GetBookID)
                                            (fragment as BookChoiceView).Refresh(true);
                                        else
                                            (fragment as BookChoiceView).Refresh(false);

                                    }
                                }
                            }
                        }
                    }
                }
                // The second pass adds new fragments. A BookChoiceView is added with the tag
                // "BookChoiceView_<id>" only if its id isn't in _AlreadyAddedBooks and no fragment
                // already has that tag, and it is never added untagged. Any other fragment is
                // added untagged on every call.
                foreach (var f in fragments)
                {
                    if (f is BookChoiceView)
                    {
                        var fr = (f as BookChoiceView);

                        if (fr != null)
                        {
                            if (!_AlreadyAddedBooks.Contains(fr.GetBookID))
                            {
                                string tag = "BookChoiceView_" + fr.GetBookID.ToString();
                                var g1 = FragmentManager.FindFragmentByTag(tag);
                                if(g1 == null)
                                {
                                    ft.Add(container.Id, f, tag);
                                    _AlreadyAddedBooks.Add(fr.GetBookID);
                                }
                            }
                            continue;
                        }
                    }

                    ft.Add(container.Id, f);
                }

                // All hides, shows and adds are committed together. An exception before this point
                // is logged, and nothing from the transaction is committed.
                ft.Commit();
            }
            catch (Exception ex) { ViewModel.BaseViewModel.LogMessage("AttachFragmentToView ex: " + ex.Message, LogVerbosity.Error); }
        }

        FrameLayout _loadingFrame;
        ProgressBar _progressBar;

        protected void ShowLoadingOverlay()
        {

            // Any existing overlay is removed first, so repeated calls leave exactly one on
            // Layout.
            if (_loadingFrame != null)
            {
                Layout.RemoveView(_loadingFrame);
                _loadingFrame = null;

            }

            if (_loadingFrame == null)
            {
                // Clickable makes the frame take touches, so the views beneath can't be used. It
                // is added last to Layout, which draws it above the other children.
                _loadingFrame = new FrameLayout(Context)
                {
                    Clickable = true,
                    Alpha = .4f,
                    Background = new ColorDrawable(Color.Black)
                };

                _progressBar = new ProgressBar(Context, null)
                {
                    Indeterminate = true
                };

                var lp = new FrameLayout.LayoutParams(UIHelpers.LP.WW);
                lp.Gravity = GravityFlags.Center;
                _loadingFrame.AddView(_progressBar, lp);
            }

            if (_loadingFrame != null)
                Layout.AddView(_loadingFrame);
        }
        /// <summary>
        /// True while an overlay is attached.
        /// </summary>
        public bool IsWorking()
        { return _loadingFrame != null; }
        protected void HideLoadingOverlay()
        {
            if (_loadingFrame != null)
            {
                Layout.RemoveView(_loadingFrame);
                _loadingFrame = null;
            }
        }

        /// <summary>
        /// Static and shared by all BaseView instances, and separate from BaseActivity's. It is
        /// built with the Context of the first view that reads the property.
        /// </summary>
        static Reachability _reachability = null;

        public Reachability Reachability
        {
            get
            {
                if (_reachability == null)
                    _reachability = new Reachability(Context);

                return _reachability;
            }
        }

        /// <summary>
        /// Calling CheckReachability() with no arguments binds to this overload, not the one with
        /// the optional parameter. This overload wraps the overlay around a check that shows no
        /// overlay of its own, and that check still warns when offline.
        /// </summary>
        public bool CheckReachability()
        {
            ShowLoadingOverlay();

            var ok = CheckReachability(false);

            HideLoadingOverlay();

            return ok;
        }
        public bool CheckReachability(bool isWorking = true)
        {
            if (isWorking)
                ShowLoadingOverlay();

            // The check runs synchronously on the caller's thread. When it reports offline, the
            // warning dialog is shown before the overlay is removed.
            var ok = Reachability.IsOnline();

            if (!ok)
                PresentConnectionWarning();

            if (isWorking)
                HideLoadingOverlay();

            return ok;
        }

        protected void PresentConnectionWarning()
        {
            // The dialog is shown only when the fragment is attached to an activity that isn't
            // finishing, since that activity is the dialog's context.
            if (Activity != null && !Activity.IsFinishing)
            {
                var _mbox = new AlertDialog.Builder(Activity).Create();
                _mbox.SetButton("OK", (_e, _a) => { });
                _mbox.SetTitle(BaseViewModel.StrConnectionWarning);
                _mbox.Show();
            }
        }
    }
}
