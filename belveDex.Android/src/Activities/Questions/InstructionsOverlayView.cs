/*
 * Shows the instructions for the current questions as a full-screen dialog over a translucent
 * black background. The image is picked from the instruction state, the text and its colour come
 * from the questions view model, and any tap closes the dialog.
 */
using System;
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Common;
using Resource = belveDex.Android.Resource;
using ViewModel;
using belveDex.Android.UIHelpers;

namespace belveDex.Android.Activities.Questions
{
    public class InstructionsOverlayView : DialogFragment
    {
        /// <summary>
        /// Reads through the shared current book each time, so it follows whichever questions view
        /// model is current when the view is built.
        /// </summary>
        QuestionsViewModel _viewModel
        {
            get
            {
                return BaseViewModel.CurrentBookVM.CurrentQuestionsVM;
            }
        }

        public static InstructionsOverlayView NewInstance(Bundle bundle)
        {
            InstructionsOverlayView fragment = new InstructionsOverlayView();
            fragment.Arguments = bundle;

            return fragment;
        }
        public override void OnStart()
        {
            base.OnStart();
            // Stretches the dialog window to fill the screen in both directions.
            int width = ViewGroup.LayoutParams.MatchParent;
            int height = ViewGroup.LayoutParams.MatchParent;
            Dialog.Window.SetLayout(width, height);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            var view = inflater.Inflate(Resource.Layout.questions_instructions, container, false);
            LinearLayout layout = (LinearLayout)view;
            // A tap anywhere on the root layout closes the overlay.
            layout.Click += (s, e) =>
            {
                Dismiss();
            };
            // The text size in pixels is a tenth of the shorter screen side, which is 108 on a
            // 1080 by 1920 screen.
            var size = Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 10;
            GradientDrawable grad = new GradientDrawable();
            grad.SetColor(Color.ParseColor("#88000000"));
            view.Background = grad;
            Dialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.ParseColor("#88000000")));
            var toShow = (ImageView)layout.FindViewById(Resource.Id.instructionImage);
            var imgStr = "";
            // InstructionState is an int, so each enum case is cast. Any other state leaves the
            // image as the layout defines it.
            switch (_viewModel.InstructionState)
            {
                case (int)QuestionsViewModel.InstructionsState.AnswerGesture:
                    imgStr = "questions_questionsPopupImage2";
                    break;
                case (int)QuestionsViewModel.InstructionsState.QuestionGesture:
                    imgStr = "questions_questionsPopupImage1";
                    break;
                default:
                    imgStr = "";
                    break;
            }
            if (!string.IsNullOrEmpty(imgStr))
            {
                // The drawable is looked up by name at run time. The name is lower-cased because
                // Android resource names are lower case.
                var resId = Context.Resources.GetIdentifier(imgStr.ToLower(),
                                    "drawable", Context.PackageName);
                toShow.SetImageResource(resId);
            }
            var txtView = ((TextView)layout.FindViewById(Resource.Id.instructionTxt));
            txtView.Typeface= Typeface.CreateFromAsset(Activity.Assets,
        Settings.InstructionsFont);
            txtView.Text = _viewModel.InstructionsText;
            txtView.SetTextSize(ComplexUnitType.Px, size);
            // InstructionsTextColor must be a string that Color.ParseColor accepts, such as
            // #RRGGBB.
            txtView.SetTextColor(Color.ParseColor(_viewModel.InstructionsTextColor));
            return view;
        }
    }
}
