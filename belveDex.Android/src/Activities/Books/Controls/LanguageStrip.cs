/*
 * Shows a language picker as a spinner and turns a list of ILanguage into localized names. The
 * names are mapped from language IDs and are listed in the same order as the languages, so a
 * spinner position is also an index into _languages. Build and refresh set up the nested
 * LanguagesAdapter, tint the popup from the theme, and select a language by ID. The adapter draws
 * the closed view as a rounded pill with a subscription icon, name and arrow. In the drop-down it
 * collapses the currently selected row, so only the other languages are offered. PerformClick
 * closes an attached flyout menu before the popup opens.
 */
using System.Collections.Generic;

using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;

using AndroidMenu;

using Common;

using belveDex.Android.Helpers;

using Java.Lang.Reflect;


namespace belveDex.Android.Activities.Books.Controls
{
    public class LanguageStrip : Spinner
    {
        /// <summary>
        /// Parallel to the adapter's name array: index i here is row i in the spinner, which is
        /// what GetLanguageIdByPos and GetSelectedLanguageId rely on.
        /// </summary>
        List<ILanguage> _languages;
        LanguagesAdapter _adapter;
        protected belveDex.Android.UIHelpers.Dp dp;
        FlyOutContainer _leftMenu;
        /// <summary>
        /// Kept so RefreshData can fall back to the first requested language when nothing is
        /// selected yet.
        /// </summary>
        int _initLanguageID;
        /// <summary>
        /// Read by the adapter to size text, padding and row heights, so all sizes scale from this
        /// one value.
        /// </summary>
        public int _fontSize = 10;
        
        public LanguageStrip(Context context, List<ILanguage> languages, int nLanguageId, FlyOutContainer leftMenu = null):base(context, SpinnerMode.Dropdown)
        {
            _languages = languages;
            _leftMenu = leftMenu;
            Initialize(nLanguageId);
        }

        void Initialize(int nLanguageID)
        {

            dp = new belveDex.Android.UIHelpers.Dp(Context, 1);

            // Worked example: if dp acts as 2 in this arithmetic, the size is (int)(66.67 - 12) =
            // 54.
            _fontSize = (int)(33.333336f * dp - 6f * dp);
            _initLanguageID = nLanguageID;
            List<string> items = new List<string>();

            foreach (ILanguage l in _languages)
            {
                // Every ID other than 1, 3 and 5 (for example 4) falls back to the "german" key.
                // The result is a key passed to LocalizedString, not display text.
                string lngName = "german";
                if (l.ID == 1)
                    lngName = "english";
                if (l.ID == 2)
                    lngName = "german";
                if (l.ID == 3)
                    lngName = "spanish";
                if (l.ID == 5)
                    lngName = "ukrainian";
                    

                items.Add(ViewModel.BaseViewModel.LocalizedString(lngName));
            }

            // The generated ID is passed to LanguagesAdapter as its resource argument below, so it
            // must exist before the adapter is built.
            if (Id < 0)
                Id = View.GenerateViewId();

            SetBackgroundResource(Resource.Drawable.lang_area);
            SetBackgroundColor(global::Android.Graphics.Color.Transparent);

            GradientDrawable shape = new GradientDrawable();
            var pColor = global::Android.Graphics.Color.ParseColor(ViewModel.BaseViewModel.GetColor(ThemesKeys.UserLoginView_cancelButton, "V1"));
            // A popup with only one language is drawn semi-transparent (alpha 150) to show that
            // there is nothing to choose; otherwise it is opaque.
            pColor.A = items.Count > 1 ?  (byte)255 : (byte)150;
            shape.SetColor(pColor);
            shape.SetCornerRadius(20 * dp);
            SetPopupBackgroundDrawable(shape);

            // With an empty list, no adapter is set and _adapter stays null. RefreshData then
            // treats the first call as a reload.
            if (items.Count > 0)
            {
                _adapter = new LanguagesAdapter(Context, Id, items.ToArray());
                _adapter.Control = this;

                Adapter = _adapter;

                SelectLanguage(nLanguageID);
            }
            // Places the popup below the pill. With _fontSize 54 and dp acting as 2: h = 54 + 8 =
            // 62, and the offset is 62 + 31 + 12 = 105.
            int h = _fontSize + (int)(2 * dp * 2);
            DropDownVerticalOffset = h + (h/2) + (int)(6 * dp);


        }

        public void RefreshData(List<ILanguage> languages, bool bReload = false)
        {
            // A change in count forces a reload. A list with the same count but different
            // languages is ignored unless the caller passes bReload.
            if (_languages != null && _languages.Count != languages.Count)
                bReload = true;

            if (_adapter == null || bReload)
            {
                GradientDrawable shape = new GradientDrawable();
                var pColor = global::Android.Graphics.Color.ParseColor(ViewModel.BaseViewModel.GetColor(ThemesKeys.UserLoginView_cancelButton, "V1"));
                pColor.A = languages.Count > 1 ? (byte)255 : (byte)150;
                shape.SetColor(pColor);
                shape.SetCornerRadius(20 * dp);
                SetPopupBackgroundDrawable(shape);

                // Read before _languages is replaced, because it indexes the old list by the
                // current position. A result of 0 means no selection.
                int nSelectedLngID = GetSelectedLanguageId();
                _languages = languages;

                if (nSelectedLngID == 0)
                    nSelectedLngID = _initLanguageID;

                List<string> items = new List<string>();
                foreach (ILanguage l in _languages)
                {
                    string lngName = "german";
                    if (l.ID == 1)
                        lngName = "english";
                    if (l.ID == 2)
                        lngName = "german";
                    if (l.ID == 3)
                        lngName = "spanish";
                    if (l.ID == 5)
                        lngName = "ukrainian";

                    items.Add(ViewModel.BaseViewModel.LocalizedString(lngName));
                }


                // A new adapter is built instead of changing the old one in place, so the name
                // array matches the new _languages exactly.
                _adapter = new LanguagesAdapter(Context, Id, items.ToArray());
                _adapter.Control = this;

                _adapter.NotifyDataSetChanged();
                Adapter = _adapter;

                SelectLanguage(nSelectedLngID);

                PostInvalidate();
            }
        }

        public int GetSelectedLanguageId()
        {
            // Returns 0 when the spinner has no selected item. RefreshData treats that 0 as "use
            // the initial language".
            int nLngID = 0;
            if (SelectedItem != null)
                nLngID = _languages[SelectedItemPosition].ID;

            return nLngID;
        }

        public int GetLanguageIdByPos(int pos)
        {
            // Throws for a position outside _languages. The adapter calls this for every row it
            // draws, so rows and languages must stay the same length.
            return _languages[pos].ID;
        }

        public void SelectLanguage(int lngID)
        {
            // Only the first language with the matching ID is used. An unknown ID leaves the
            // current selection as it is, and an index beyond the adapter's rows is skipped.
            for (int i = 0; i < _languages.Count; i++)
            {
                if (_languages[i].ID == lngID)
                {
                    if (i < Adapter.Count)
                        SetSelection(i);
                    break;
                }
            }
        }
    

        /// <summary>
        /// A negative factor scales each channel toward black, so -0.1 turns red 200 into 180. A
        /// positive factor moves it toward white, so 0.5 turns red 100 into (155 × 0.5) + 100 =
        /// 177. A factor of 0 leaves the color as it is, and alpha is always kept.
        /// </summary>
        public static global::Android.Graphics.Color ChangeColorBrightness(global::Android.Graphics.Color color, float correctionFactor)
        {
            float red = color.R;
            float green = color.G;
            float blue = color.B;

            if (correctionFactor < 0)
            {
                correctionFactor = 1 + correctionFactor;
                red *= correctionFactor;
                green *= correctionFactor;
                blue *= correctionFactor;
            }
            else
            {
                red = (255 - red) * correctionFactor + red;
                green = (255 - green) * correctionFactor + green;
                blue = (255 - blue) * correctionFactor + blue;
            }

            return global::Android.Graphics.Color.Argb((int)color.A, (int)red, (int)green, (int)blue);
        }

        public override bool PerformClick()
        {
            if (_leftMenu != null)
            {
                // Closes the flyout menu first, so it does not stay open behind the language
                // popup.
                _leftMenu.Opened = false;
            }

            // The base call opens the popup, so the reflection below finds a live popup to change.
            var r = base.PerformClick();

            try
            {
                // Reads Spinner's private mPopup field through Java reflection. If the field is
                // missing or is not a ListPopupWindow, the exception is caught and the click
                // result is still returned.
                Java.Lang.Class spinnerClass = Java.Lang.Class.FromType(typeof(Spinner));
                Field popup = spinnerClass.GetDeclaredField("mPopup");
                popup.Accessible = true; 
            
                // Get private mPopup member variable and try cast to ListPopupWindow
                ListPopupWindow popupWindow = (ListPopupWindow)popup.Get(this);

                // Disable vertical scrollbar
                popupWindow.ListView.VerticalScrollBarEnabled = false;

                popup.Accessible = false;
            }
            catch (System.Exception e)
            {
                // Silently fail...
            }
            return r;
        }

        /// <summary>
        /// Holds the localized names. Control must be set before the first view is drawn, because
        /// SetItem reads its font size, selection and language IDs.
        /// </summary>
        public class LanguagesAdapter : ArrayAdapter<string>
        {
            string[] _languages;
            protected belveDex.Android.UIHelpers.Dp dp;

            public LanguageStrip Control { get; set; }

            public LanguagesAdapter(Context context, int textViewResourceId, string[] objects) : base(context, textViewResourceId, objects)
            {
                dp = new belveDex.Android.UIHelpers.Dp(Context, 1);
                _languages = objects;
            }

            /// <summary>
            /// Drop-down rows go through the path where the selected row is hidden.
            /// </summary>
            public override View GetDropDownView(int position, View convertView, ViewGroup parent)
            {
                return getCustomView(position, convertView, parent);
            }

            /// <summary>
            /// The closed spinner goes through the main path, which adds the arrow and never hides
            /// itself.
            /// </summary>
            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                return getCustomView(position, convertView, parent, true);
            }


            /// <summary>
            /// Builds a row on first use and updates it on reuse. Each child is found by its tag
            /// ("lng_img", "lng_txt", "lng_dd"), so a recycled layout gets its existing views
            /// updated instead of receiving duplicates.
            /// </summary>
            View SetItem(LinearLayout ll, int position, bool isMain, bool hideSelected = true)
            {
                if (ll == null)
                {
                    ll = new LinearLayout(Context);


                    ll.SetGravity(GravityFlags.CenterVertical);

                }

                int nHeight = Control._fontSize + Control._fontSize/2 + (int)(2 * dp);

                // Assumes each language ID is also a value of Common.Enums.Language, because the
                // cast is made directly.
                bool isSubscribed = ViewModel.BaseViewModel.IsUserSubscribedByLanguage((Common.Enums.Language)Control.GetLanguageIdByPos(position));

                // The icon is chosen by resource name at runtime: u_yes for subscribed, u_no
                // otherwise.
                var isSubscribedImgID = Context.Resources.GetIdentifier(isSubscribed? "u_yes" : "u_no","drawable", Context.PackageName);
                var isSubscribedImg = ImageHelper.BitmapFromResource(Context.Resources, isSubscribedImgID, 16, 16);


      
                var existingImg = ll.FindViewWithTag("lng_img") as View;
			    if (existingImg == null)
                {
                    var img = new ImageView(Context);
				    existingImg = img;
				    img.Tag = "lng_img";
                    img.SetScaleType(ImageView.ScaleType.CenterInside);

                    img.SetImageBitmap(isSubscribedImg);

                    ll.AddView(img, new LinearLayout.LayoutParams(16, 16)
                    {
                        LeftMargin = Control._fontSize / 4,
                        Gravity = GravityFlags.CenterVertical
                    });
			    }
                else
                {
                    (existingImg as ImageView).SetImageBitmap(isSubscribedImg);
                }


                // Font, color, size and padding are set only when the text view is created. A
                // reused row gets only its text replaced.
                var existingTxt = ll.FindViewWithTag("lng_txt") as View;
			    if (existingTxt == null)
                {
                    var txt = new TextView(Context);

                    txt.SetMaxLines(1);
                    txt.SetLines(1);

                    existingTxt = txt;
                    txt.Tag = "lng_txt";
				    txt.Typeface = global::Android.Graphics.Typeface.CreateFromAsset(Context.Assets, ViewModel.Settings.InstructionsFont);
				    txt.Text = _languages[position];
                    txt.SetTextColor(global::Android.Graphics.Color.White);
                    txt.SetTextSize(global::Android.Util.ComplexUnitType.Px, (Control._fontSize / 1.4f));

                    // When there is a single language the arrow is hidden, so the closed pill gets
                    // more right padding to stay balanced.
                    if (isMain && _languages.Length <= 1)
                        txt.SetPadding(Control._fontSize / 2, (int)(2 * dp), Control._fontSize, (int)(2 * dp));
                    else
                        txt.SetPadding(Control._fontSize / 2, (int)(2 * dp), Control._fontSize / 2, (int)(2 * dp));


                    txt.SetBackgroundColor(global::Android.Graphics.Color.Transparent);
                    txt.Gravity = GravityFlags.CenterVertical | GravityFlags.Left;

                    ll.AddView(txt, new LinearLayout.LayoutParams(belveDex.Android.UIHelpers.LP.WW)
                    {
                        Weight = 1
                    });
                }
                else
                {
                    (existingTxt as TextView).Text = _languages[position];
                }


                // The arrow exists only in the closed view, and its visibility is set once, when
                // it is created.
                if (isMain)
                {
                    
                    var existingDD = ll.FindViewWithTag("lng_dd") as View;
			        if (existingDD == null)
                    {
                        var v = new ImageView(Context);

                        existingDD = v;
                        existingDD.Tag = "lng_dd";
                        v.SetScaleType(ImageView.ScaleType.CenterInside);
                        var image = ViewModel.BaseViewModel.GetIcon(ThemesKeys.BookView_arrowNext, "V1");
                        var imageId = Context.Resources.GetIdentifier(image.ToLower(), "drawable", Context.PackageName);
                        v.SetImageResource(imageId);

                        v.SetPadding(0, 0, Control._fontSize / 2, 0);

                        ll.AddView(v, new LinearLayout.LayoutParams(nHeight, nHeight) { Gravity = GravityFlags.Right | GravityFlags.Center });

                        v.Visibility = _languages.Length > 1 ? ViewStates.Visible : ViewStates.Gone;
                        
                    }
                }

                var shape = new GradientDrawable();
                var pColor = global::Android.Graphics.Color.ParseColor(ViewModel.BaseViewModel.GetColor(ThemesKeys.UserLoginView_cancelButton, "V1"));
                
                // The closed pill is darkened by 10%. Drop-down rows keep the base color while
                // hideSelected is true, and the selected row is darkened only when it is false.
                pColor = ChangeColorBrightness(pColor, isMain ? -0.1f: hideSelected ? 0: position == Control.SelectedItemPosition ? -0.1f : 0);

                    pColor.A = _languages.Length > 1 ? (byte)255 : (byte)150;
                shape.SetColor(pColor);
                shape.SetCornerRadius(30 * dp);
                ll.Background = shape;               

                if (!isMain)
                {
                    ll.LayoutParameters = new LinearLayout.LayoutParams(belveDex.Android.UIHelpers.LP.MW)
                    {
                        Gravity = GravityFlags.CenterVertical
                    };

                    // Collapses the selected row to zero size, so the open list shows only the
                    // languages the user can switch to.
                    if (position == Control.SelectedItemPosition)
                    {
                        if (hideSelected)
                        {
                            (existingTxt as TextView).SetHeight(0);
                            existingTxt.Visibility = ViewStates.Gone;
                            existingImg.Visibility = ViewStates.Gone;
                            ll.LayoutParameters = new ViewGroup.LayoutParams(0, 0);
                            ll.Visibility = ViewStates.Gone;

                        }

                    }
                    else
                    {
                        // Restores the height and visibility of a row that was collapsed earlier.
                        // Without this, a recycled row that once held the selection would stay
                        // hidden.
                        if (hideSelected)
                        {
                            (existingTxt as TextView).SetHeight((int)(Control._fontSize * 1.5f));
                            existingTxt.Visibility = ViewStates.Visible;
                            existingImg.Visibility = ViewStates.Visible;

                            ll.LayoutParameters = new LinearLayout.LayoutParams(-1, (int)(Control._fontSize * 1.5f))
                            {
                                Gravity = GravityFlags.CenterVertical
                            };
                            ll.Visibility = ViewStates.Visible;
                        }
                    }


                }
                else
                {
                    ll.LayoutParameters = new LinearLayout.LayoutParams(belveDex.Android.UIHelpers.LP.WW)
                    {
                        Gravity = GravityFlags.CenterVertical
                    };
                }

                return ll;
            }

            /// <summary>
            /// A recycled closed view is returned as it is, so only drop-down rows are refreshed on
            /// reuse. If convertView is not a LinearLayout, innerLL is null and SetItem builds a
            /// new layout.
            /// </summary>
            public View getCustomView(int position, View convertView, ViewGroup parent, bool closedState = false)
            {
                if (convertView == null)
                {
                    if (closedState)
                        convertView = SetItem(null, position, true);
                    else
                        convertView = SetItem(null, position, false);
                }
                else
                {
                    if (!closedState)
                    {
                        var innerLL = convertView as LinearLayout;

                        SetItem(innerLL, position, false);

                        convertView = SetItem(innerLL, position, false);
                            
                    }
                }

                return convertView;
            }
        }
    }

}
