/*
 * Shows a wheel-style picker of every country, sorted by Name2 with the current country
 * preselected. On button press it records the chosen country through the view model and then opens
 * the screen named by the "Parrent" intent extra. OnCreate builds the view model and OnCreateView
 * builds the picker and button, which RegisterEvents and UnregisterEvents then wire, so _btnSelect
 * must exist before RegisterEvents runs. The picker's value is an index into the sorted list, so
 * the fill loop and the click handler must sort by the same key.
 */
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content;
using ViewModel;
using Java.Lang.Reflect;
using Android.Util;
using System;
using System.Collections.Generic;
using Java.Lang;
using System.Linq;

namespace belveDex.Android.Activities.Registration
{
    class CountryChooserView : BaseView
    {
        private RegistrationCountryViewModel _viewModel;
        /// <summary>
        /// Holds the "Parrent" extra; BtnSelect_Click compares it with enViews names, and any other
        /// value, or null, starts no screen.
        /// </summary>
        private string _parrentView;

        private Button _btnSelect;

        private NumberPicker _np;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            _viewModel = new RegistrationCountryViewModel(1920d, 1080d);

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View v = base.OnCreateView(inflater, container, savedInstanceState);
            _parrentView = this.Activity.Intent.GetStringExtra("Parrent");

            LinearLayout _ll = (LinearLayout)inflater.Inflate(Resource.Layout.layout_countrychooser, null, false);

            string strColorWhiteBG = Colors.RegistrationLightBGColor;
            string strColorOrangeBG = Colors.RegistrationDarkBGColor;
            Layout.Background = BaseView.Gradient(strColorWhiteBG, strColorOrangeBG);

            _np = _ll.FindViewById<NumberPicker>(Resource.Id.np);
            int count = BaseViewModel.Countries.Count;
            List<string> countries = new List<string>();
            int i =0;
            int index = 0;

            // index is a position in the sorted list, not an ID; for sorted names A, B, C with
            // current country B, index becomes 1, and if no country matches it stays 0.
            foreach (var c in BaseViewModel.Countries.OrderBy(x => x.Name2).ToList())
			{
                countries.Add(c.Name2);
                if (c.ID.Equals(BaseViewModel.CurrentCountry?.ID))
                {
                    index = i;
                }
                i++;
			}

            string[] arr = countries.ToArray();

            _np.MinValue = 0;
            // Values 0 to Length-1 line up with arr, so each picker value is both a displayed name
            // and a sorted-list position.
            _np.MaxValue = arr.Length-1;
            _np.SetDisplayedValues(arr);
            _np.WrapSelectorWheel = true;
            _np.Value = index;

            SetNumberPickerTextColorAndSize(this.Activity, _np, Color.White, ComplexUnitType.Sp, 24, TypefaceStyle.Normal);

            _btnSelect = _ll.FindViewById<Button>(Resource.Id.btn);
            _btnSelect.SetTextColor(Color.White);
            _btnSelect.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
            _btnSelect.Text = _viewModel.StrBtnSelect;

            Layout.AddView(_ll);
            return v;
        }

        private void BtnSelect_Click(object sender, EventArgs e)
        {
            // Sorting again by Name2 maps _np.Value back to the country shown, since OrderBy is
            // stable and ties keep the same order while Countries is unchanged.
            int val = BaseViewModel.Countries.OrderBy(x=>x.Name2).ToList()[_np.Value].ID;
            _viewModel.NewCountry(val);

            if (_parrentView == enViews.AddSchoolView.ToString())
            {
                //returning back to add school
                Intent i = new Intent(this.Activity, typeof(AddSchoolView));
                // NoHistory keeps the started activity off the back stack once the user leaves it.
                i.AddFlags(ActivityFlags.NoHistory);
                StartActivity(i);
            }
            else if (_parrentView == enViews.SchoolChooserView.ToString())
            {
                // The school finder is a page, which GenericActivity hosts.
                Intent i = new Intent(this.Activity, typeof(GenericActivity));
                // The page to show is passed as its full type name under "fragmentName".
                i.PutExtra("fragmentName", typeof(SchoolChooserView).FullName);
                i.AddFlags(ActivityFlags.NoHistory);
                StartActivity(i);
            }
        }

        protected override void RegisterEvents()
        {
            _btnSelect.Click += BtnSelect_Click;
        }

        protected override void UnregisterEvents()
        {
            _btnSelect.Click -= BtnSelect_Click;
        }

        public static bool SetNumberPickerTextColorAndSize(
           Activity activity,
           NumberPicker numberPicker,
           Color color,
           ComplexUnitType complexUnitType,
           float textSize,TypefaceStyle style)

        {
            // Only EditText children are styled; the first one styled returns true, and false
            // means no EditText child was found or each attempt threw.
            var count = numberPicker.ChildCount;
            for (int i = 0; i < count; i++)
            {
                var child = numberPicker.GetChildAt(i);
                if (child.GetType() != typeof(EditText))
                {
                    continue;
                }
                try
                {
                    // The wheel draws its other entries with this private Paint, so styling the
                    // EditText alone would leave them in the old look.
                    var selectorWheelPaintField = numberPicker.Class.GetDeclaredField("mSelectorWheelPaint");
                        selectorWheelPaintField.Accessible = true;

                        EditText editText = (EditText)child;
                        editText.SetTextSize(complexUnitType, textSize);

                        editText.Typeface = Typeface.CreateFromAsset(activity.Assets, Settings.InstructionsFont);
                        editText.SetTextColor(color);

                        var paint = (Paint)selectorWheelPaintField.Get(numberPicker);
                        // Paint.TextSize is in pixels, so the size is converted from the given
                        // unit; 24 sp at a scaled density of 2.0 gives 48 px.
                        paint.TextSize = TypedValue.ApplyDimension(complexUnitType, textSize, numberPicker.Resources.DisplayMetrics);
                        paint.Color = color;
                        paint.SetTypeface(editText.Typeface);

                        // Forces a redraw so the wheel repaints with the changed Paint.
                        numberPicker.Invalidate();

                        return true;
                }
                catch (NoSuchFieldException e)
                {
                    // A failure is logged and the loop moves on to the next child.
                    Log.Warn("setNumberPickerTextColor", e);
                }
                catch (IllegalAccessException e)
                {
                    Log.Warn("setNumberPickerTextColor", e);
                }
                catch (IllegalArgumentException e)
                {
                    Log.Warn("setNumberPickerTextColor", e);
                }
            }
            return false;
        }





    }
}
