using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using belveDex.Android.Extensions;
using belveDex.Android.UIHelpers;
using Java.Interop;
using static Android.Views.ViewTreeObserver;

namespace belveDex.Android.Activities.Books.Controls
{
    public partial class LevelupDlg
    {
        private RelativeLayout viewContainer;
        private RelativeLayout baseContainer;
        private LinearLayout llAnimContent;
        private LinearLayout llOld;
        private LinearLayout llNew;
        private LinearLayout llProgressAll;
        private LinearLayout llProgressCurr;
        private TextView tvOld;
        private TextView tvNew;
        private TextView tvOldLevel;
        private TextView tvNewLevel;
        private RelativeLayout ViewContainer { get { return viewContainer ?? (viewContainer = FindViewById<RelativeLayout>(Resource.Id.view_container)); } }
        private RelativeLayout BaseContainer { get { return baseContainer ?? (baseContainer = FindViewById<RelativeLayout>(Resource.Id.base_container)); } }
        private LinearLayout AnimContainer { get { return llAnimContent ?? (llAnimContent = FindViewById<LinearLayout>(Resource.Id.anim_content)); } }
        private LinearLayout LlOld { get { return llOld ?? (llOld = FindViewById<LinearLayout>(Resource.Id.ll_old)); } }
        private LinearLayout LlNew { get { return llNew ?? (llNew = FindViewById<LinearLayout>(Resource.Id.ll_new)); } }
        private LinearLayout LlProgressAll { get { return llProgressAll ?? (llProgressAll = FindViewById<LinearLayout>(Resource.Id.ll_progress_all)); } }
        private LinearLayout LlProgressCurr { get { return llProgressCurr ?? (llProgressCurr = FindViewById<LinearLayout>(Resource.Id.ll_progress_current)); } }
        private TextView TvOld { get { return tvOld ?? (tvOld = FindViewById<TextView>(Resource.Id.tv_old)); } }
        private TextView TvNew { get { return tvNew ?? (tvNew = FindViewById<TextView>(Resource.Id.tv_new)); } }
        private TextView TvOldLevel { get { return tvOldLevel ?? (tvOldLevel = FindViewById<TextView>(Resource.Id.tv_level_old)); } }
        private TextView TvNewLevel { get { return tvNewLevel ?? (tvNewLevel = FindViewById<TextView>(Resource.Id.tv_level_new)); } }
        private LinearLayout llImgTitle;
        private ImageView imgStars;

        private LinearLayout LlImgTitle
        {
            get
            {
                if (llImgTitle == null)
                {
                    llImgTitle = FindViewById<LinearLayout>(Resource.Id.ll_img_title);
                }
                return llImgTitle;
            }
        }
        private ImageView ImgStars
        {
            get
            {
                if (imgStars == null)
                {
                    imgStars = FindViewById<ImageView>(Resource.Id.img_stars);
                }
                return imgStars;
            }
        }

        #region Class properties
        bool IsHasChildren { get; set; } = true;

        #endregion
    }
}/*end of file*/
