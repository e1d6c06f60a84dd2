/*
 * Lays out the avatar choices as a scrolling grid with six per row, taking the child list for
 * child users and the adult list for everyone else. Each image is looked up by name among the
 * drawable resources, and a placeholder is shown when no drawable matches. A tap writes the choice
 * into the User held by the shared view model and then leaves the screen through the activity's
 * back handling.
 */
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;
using belveDex.Android.UIHelpers;
using Common;
using Common.Enums;
using ViewModel;

namespace belveDex.Android.Activities.AccountManagement.Controls
{
    /// <summary>
    /// The avatars a user can take, children's or adults' by the user's type. A tap gives the user
    /// that avatar and goes back to the profile, which saves it.
    /// </summary>
    public class AvatarsView : BaseView
    {
        private readonly IUserViewModel _viewModel;

        public AvatarsView(IUserViewModel viewModel)
        {
            _viewModel = viewModel;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            var scroll = new ScrollView(Context) { Background = Gradient(null, null) };
            var grid = new LinearLayout(Context) { Orientation = Orientation.Vertical };
            scroll.AddView(grid, LP.MW);
            Layout.AddView(scroll, LP.MM);

            List<IAvatar> avatars = _viewModel.User.UserEnumType == UserType.Child ? UserViewModel.ChildAvatars : UserViewModel.AdultAvatars;
            int size = (int)(80 * lu);
            LinearLayout row = null;
            for (int i = 0; i < avatars.Count; i++)
            {
                // A new row starts at indices 0, 6, 12 and so on, so 14 avatars give rows of 6, 6
                // and 2. Because index 0 always starts a row, row is never null when the first
                // image is added.
                if (i % 6 == 0)
                {
                    row = new LinearLayout(Context) { Orientation = Orientation.Horizontal };
                    row.SetGravity(GravityFlags.Center);
                    grid.AddView(row, LP.MW);
                }
                var avatar = avatars[i];
                var image = new ImageView(Context);
                image.SetScaleType(ImageView.ScaleType.CenterInside);
                // The resource name is "avatars_" plus the file name of TitleCircle without its
                // extension, all lower-cased. GetIdentifier returns 0 when no drawable has that
                // name, which selects the placeholder below.
                int resId = Context.Resources.GetIdentifier(("avatars_" + System.IO.Path.GetFileNameWithoutExtension(avatar.TitleCircle)).ToLower(), "drawable", Context.PackageName);
                image.SetImageResource(resId > 0 ? resId : Resource.Drawable.avatar_placeholder);
                image.Click += (s, e) =>
                {
                    _viewModel.User.AvatarID = avatar.ID;
                    // Choosing an avatar also clears IsUsingPhoto, so a photo choice made earlier
                    // does not stay in effect.
                    _viewModel.User.IsUsingPhoto = false;
                    Activity.OnBackPressed();
                };
                // Every image is an 80-by-80 square in the same units as its 5-unit left and top
                // margins.
                row.AddView(image, new LinearLayout.LayoutParams(size, size) { LeftMargin = (int)(5 * lu), TopMargin = (int)(5 * lu) });
            }
        }
    }
}
