/*
 * Shows a dialog fragment with a notification text from a MentorNotificationViewModel and Cancel
 * and OK buttons. NewInstance passes the view model to the constructor and the bundle as
 * Arguments. OnCreateView builds and styles the view, and OnStart fixes the window width. Both
 * buttons dismiss the dialog, and OK also calls OKClick on the view model.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using belveDex.Android.Extensions;
using ViewModel;
using static Android.Views.View;

namespace belveDex.Android.Activities.Books.Controls
{
    class MentorNotificationView : DialogFragment
    {
        private UIHelpers.Dp dp;
        private MentorNotificationViewModel _viewModel = null;

        /// <summary>
        /// The view model is held only in this field. It is not stored in Arguments, so a fragment
        /// recreated by the system through the parameterless constructor does not have it, and closes.
        /// </summary>
        public MentorNotificationView(MentorNotificationViewModel vm)
        {
            _viewModel = vm;
        }

        public MentorNotificationView()
        {
        }

        /// <summary>
        /// Arguments holds only the caller's bundle; the view model travels in the field alone.
        /// </summary>
        public static MentorNotificationView NewInstance(Bundle bundle, MentorNotificationViewModel vm)
        {
            MentorNotificationView fragment = new MentorNotificationView(vm);
            fragment.Arguments = bundle;
            return fragment;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            if (_viewModel == null)
            {
                DismissAllowingStateLoss();
                return null;
            }
            View view = inflater.Inflate(Resource.Layout.MentorNotificationView, container, false);

            // dp is created here and read in OnStart, which the fragment lifecycle calls after
            // OnCreateView.
            dp = new UIHelpers.Dp(Context, 1);
            global::Android.Graphics.Drawables.GradientDrawable bBack = new global::Android.Graphics.Drawables.GradientDrawable();
            bBack.SetColor((int)Resource.Color.Teal.ToColor(base.Activity));
            bBack.SetCornerRadius(base.Resources.GetDimension(Resource.Dimension.dialog_corner_radius));
            // The rounded teal background is drawn on the frame container, and the window below is
            // made transparent so the rounded corners show.
            view.FindViewById(Resource.Id.frame_container).Background = bBack;

            Dialog.Window.SetBackgroundDrawable(new global::Android.Graphics.Drawables.ColorDrawable(global::Android.Graphics.Color.Transparent));
            TextView tvNotification = view.FindViewById<TextView>(Resource.Id.txtNotification);
            tvNotification.Text = _viewModel.StrNotification;
            tvNotification.Typeface = global::Android.Graphics.Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
            Button btnCancel = view.FindViewById<Button>(Resource.Id.btnCancel);
            btnCancel.Text = _viewModel.StrCancel;
            btnCancel.Typeface = global::Android.Graphics.Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
            Button btnOk = view.FindViewById<Button>(Resource.Id.btnOk);
            btnOk.Text = _viewModel.StrOK;
            btnOk.Typeface = global::Android.Graphics.Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);

            btnCancel.Click += _btnCancel_TouchUpInside;
            btnOk.Click += _btnOK_TouchUpInside;

            return view;
        }


        public override void OnStart()
        {
            base.OnStart();
            // The dialog is 450 dp wide, and its height follows the content.
            int width = (int)(450 * dp);
            int height = ViewGroup.LayoutParams.WrapContent;
            Dialog.Window.SetLayout(width, height);
        }

        private void _btnCancel_TouchUpInside(object sender, EventArgs e)
        {
            Dismiss();
        }

        private void _btnOK_TouchUpInside(object sender, EventArgs e)
        {
            // Dismiss comes first, then the view model's OKClick handles the confirmation.
            Dismiss();
            _viewModel.OKClick();
        }
    }
}
