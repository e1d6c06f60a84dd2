/*
 * Shows a subscription prompt as a dialog with a confirm button and a cancel button. Each button
 * raises its own event (OnSubscription or OnCancel) and then dismisses the dialog. The button
 * labels and the prompt text depend on whether the current user is a child. For a child, the
 * cancel button and its spacer are removed, so the only choice left is to confirm.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using Common.Enums;
using belveDex.Android.Extensions;
using ViewModel;

namespace belveDex.Android.Activities.Books
{
	public class SubscriptionWarningView : DialogFragment
	{

		public event System.EventHandler OnSubscription;
		public event System.EventHandler OnCancel;

		public static SubscriptionWarningView NewInstance(Bundle bundle)
		{
			SubscriptionWarningView fragment = new SubscriptionWarningView { Arguments = bundle };
			return fragment;
		}
		/// <summary>
		/// dp is set in OnCreateView and read in OnStart. This depends on the fragment lifecycle
		/// running OnCreateView before OnStart.
		/// </summary>
		UIHelpers.Dp dp;

		public override void OnStart()
		{
			base.OnStart();
			// Fixes the dialog width at 450 dp and lets its height follow the content.
			var widthInPixels = (int)(450f * dp);
			var heightInPixels = ViewGroup.LayoutParams.WrapContent;
			Dialog.Window.SetLayout(widthInPixels, heightInPixels);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			base.OnCreateView(inflater, container, savedInstanceState);

		
			View view = inflater.Inflate(Resource.Layout.WarningBox, container, false);
			dp = new UIHelpers.Dp(Context, 1);

			RelativeLayout root = (RelativeLayout)view;

			GradientDrawable gdcontainer = new GradientDrawable();

			// The rounded green drawable sits on the inner frame, and the window background is
			// made transparent so the rounded corners stay visible.
			gdcontainer.SetColor(Resource.Color.kidszonegreen.ToColor(Activity));
			gdcontainer.SetCornerRadius(Resources.GetDimension(Resource.Dimension.textXLargeSize));

			root.FindViewById(Resource.Id.containerFrame).Background = gdcontainer;

			Dialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));


			var title = (TextView)view.FindViewById(Resource.Id.textView_WarningCaption);
			title.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
			title.Text = StrConfirmLabel;

			var btnok = view.FindViewById<TextView>(Resource.Id.buttonOK);
			btnok.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
			btnok.Text = StrOK;
			// Subscribers are optional. The dialog dismisses itself whether or not anyone handles
			// the event.
			btnok.Click += (s, e) =>
			{
				if (OnSubscription != null)
				{
					OnSubscription.Invoke(this, null);
				}
				Dismiss();
			};

			var btncancel = view.FindViewById<TextView>(Resource.Id.buttonNo);
			btncancel.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
			btncancel.Text = StrCancel;
			btncancel.Click += (s, e) =>
			{
				if (OnCancel != null)
				{
					OnCancel.Invoke(this, null);
				}
				Dismiss();
			};

			// Child users get no cancel option; hiding the spacer too keeps the single OK button
			// from being offset.
			if (BaseViewModel.CurrentUser.UserEnumType == UserType.Child)
			{
				btncancel.Visibility = ViewStates.Gone;
				View spaceView = view.FindViewById(Resource.Id.viewSpace);
				spaceView.Visibility = ViewStates.Gone;
			}
			return view;
		}

		public string StrOK
		{
			get
			{
				if (BaseViewModel.CurrentUser.UserEnumType == UserType.Child)
				{
					return BaseViewModel.LocalizedString("baseVM_OKAlert");
				}
				return BaseViewModel.LocalizedString("subWarningVM_Buy");
			}
		}


		public string StrCancel
		{
			get
			{
                if (BaseViewModel.CurrentUser.UserEnumType == UserType.Child)
                {
                    return BaseViewModel.LocalizedString("subWarningVM_No");
                }

                return BaseViewModel.LocalizedString("introduction_skip");

            }
		}

		public string StrConfirmLabel
		{
			get
			{
				// Maps the current language to a string key that is then localized. Any language
				// not listed falls back to "german".
				var language = "german";
				switch (BaseViewModel.CurrentLanguage)
				{
					case Language.German:
						language = "german";
						break;
					case Language.Russian:
						language = "russian";
						break;
					case Language.Spanish:
						language = "spanish";
						break;
					case Language.English:
						language = "english";
						break;
				}

				if (BaseViewModel.CurrentUser.UserEnumType == UserType.Child)
				{
					// The localized language name fills the placeholder in a prompt that differs
					// for child and adult users.
					return string.Format(BaseViewModel.LocalizedString("subWarningVM_ChildPrompt"), BaseViewModel.LocalizedString(language));
				}

				return string.Format(BaseViewModel.LocalizedString("subWarningVM_AdultPrompt"), BaseViewModel.LocalizedString(language));
			}
		}
	}
}
