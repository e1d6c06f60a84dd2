/*
 * Builds the whole dialog in code from three intent extras: the avatar, the name and the message
 * sit on a rounded green panel above one OK button. The avatar extra goes through a lookup chain
 * (number, avatar entity, drawable name, resource id), and any step that fails leaves the
 * placeholder image. RegisterEvents relies on OnCreate having already created _btnOk. Pressing OK
 * sets Result.Ok and finishes, so a caller that started this dialog for a result gets Ok.
 */
using System;
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using belveDex.Android.Extensions;
using belveDex.Android.UIHelpers;
using ViewModel;

namespace belveDex.Android.Activities.SignIn
{
    /// <summary>
    /// A child who forgot the picture password is shown its avatar and name and told to ask a
    /// mentor.
    /// </summary>
    [Activity(Label = "ChildResetPasswordDlg", Theme = "@android:style/Theme.Dialog", ExcludeFromRecents = true)]
    public class ChildResetPasswordDlg : BaseActivity
    {
        /// <summary>
        /// Extra keys read with GetStringExtra; an absent extra gives null, and the matching text
        /// view shows nothing.
        /// </summary>
        public static string PARAM_USERNAME = "userName";
        public static string PARAM_MESSAGE = "message";
        /// <summary>
        /// The child's avatar ID.
        /// </summary>
        public static string PARAM_USERICON = "userIcon";

        private Button _btnOk;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var dp = new Dp(ApplicationContext, 1f);
            // The window background is made transparent so that only the rounded GradientDrawable
            // set on root is drawn, and its corners are not framed by the dialog theme's
            // background.
            Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));

            var root = new LinearLayout(this) { Orientation = Orientation.Vertical };
            root.SetGravity(GravityFlags.CenterHorizontal);
            root.SetPadding((int)(20 * dp), (int)(20 * dp), (int)(20 * dp), (int)(20 * dp));
            var bg = new GradientDrawable();
            bg.SetColor(Resource.Color.kidszonegreen.ToColor(this));
            bg.SetCornerRadius(Resources.GetDimension(Resource.Dimension.dlg_corner_radius));
            root.Background = bg;

            var avatar = new ImageView(this);
            avatar.SetImageResource(Resource.Drawable.avatar_placeholder);
            // Read as a serializable and parsed from ToString, so a boxed int or a numeric string
            // both work: 12 or "12" gives avatarId 12, while "abc", 0 or -3 keep the placeholder.
            var icon = Intent.GetSerializableExtra(PARAM_USERICON);
            if (icon != null && int.TryParse(icon.ToString(), out int avatarId) && avatarId > 0)
            {
                var entity = UserViewModel.GetAvatarByID(avatarId);
                // The drawable name is built from the avatar's TitleCircle file name, without its
                // extension and lowercased. For example, "Fox.png" becomes "avatars_fox".
                // GetIdentifier gives 0 when no such drawable exists, and a null entity also gives
                // 0.
                int resId = entity == null ? 0 : Resources.GetIdentifier(("avatars_" + System.IO.Path.GetFileNameWithoutExtension(entity.TitleCircle)).ToLower(), "drawable", PackageName);
                if (resId > 0)
                    avatar.SetImageResource(resId);
            }
            root.AddView(avatar, new LinearLayout.LayoutParams(LP.WW) { Width = (int)(80 * dp), Height = (int)(80 * dp) });

            var name = new TextView(this) { Text = Intent.GetStringExtra(PARAM_USERNAME), Gravity = GravityFlags.Center };
            name.SetTextColor(Color.White);
            name.SetTextSize(global::Android.Util.ComplexUnitType.Sp, 20);
            root.AddView(name, LP.MW);
            var message = new TextView(this) { Text = Intent.GetStringExtra(PARAM_MESSAGE), Gravity = GravityFlags.Center };
            message.SetTextColor(Color.White);
            root.AddView(message, LP.MW);

            _btnOk = new Button(this) { Text = LocalizedString("baseVM_OKAlert") };
            root.AddView(_btnOk, LP.WW);

            SetContentView(root);
        }

        protected override void RegisterEvents()
        {
            _btnOk.Click += BtnOk_Click;
        }

        protected override void UnregisterEvents()
        {
            _btnOk.Click -= BtnOk_Click;
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            // The result is set before Finish so that it is already in place when the activity
            // closes and hands its result to the caller.
            SetResult(Result.Ok);
            Finish();
        }
    }
}
