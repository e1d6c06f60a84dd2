/*
 * Shows a rounded language pill holding the selected language's short code, which expands into a
 * row of all available languages when tapped. Each entry is colored by whether the user is
 * subscribed in that language, and the pill's outer background takes the selected language's
 * status. DrawItems rebuilds the row from a reordered copy of the list, with the selected language
 * always first. ItemSelected fires when a tap changes the language, and also once, from a posted
 * callback, after construction. An optional flyout menu is closed on any tap.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidMenu;
using belveDex.Android.Extensions;
using belveDex.Android.UIHelpers;
using System.Collections.Generic;
using Common.Enums;
using System.Linq;
using ViewModel;
using Common;

namespace belveDex.Android.Activities.Books.Controls
{
    public class LanguageSelector : RelativeLayout
    {
        List<ILanguage> _languages;
        protected Dp dp;

        FlyOutContainer _leftMenu = null;

        /// <summary>
        /// Raised with null event args; listeners read the choice back through
        /// GetSelectedLanguageId.
        /// </summary>
        public EventHandler ItemSelected;

        LinearLayout _llMain;
        LinearLayout _ll;
        /// <summary>
        /// A value of 0 means no choice, and the code replaces it with the first language's ID
        /// wherever a list is at hand.
        /// </summary>
        int LanguageID { get; set; }

        bool IsExpanded { get; set; }

        /// <summary>
        /// Public defaults that Initialize overwrites with sizes derived from dp.
        /// </summary>
        public int _fontSize = 10;
        public int _controlHeight = 15;

        public LanguageSelector(Context context, List<ILanguage> languages, int nLanguageId, FlyOutContainer leftMenu = null) : base(context)
        {
            _languages = languages;
            _leftMenu = leftMenu;
            Initialize(nLanguageId);
        }

        private void Initialize(int nLanguageID)
        {
            dp = new Dp(this.Context, 1);

            // The font size is about 27.33 dp; with dp at 2 this gives 54.67, truncated to 54, and
            // the control height becomes 54 + 27 + 1 = 82.
            _fontSize = (int)(33.333336f * dp - 6f * dp);
            _controlHeight = _fontSize + _fontSize / 2 + 1;
            LanguageID = nLanguageID;

            // Assigns a generated view ID when none is set.
            if (this.Id < 0)
            {
                this.Id = GenerateViewId();
            }

            _llMain = new LinearLayout(Context);
            _llMain.SetPadding(_controlHeight / 5, 0, 0, 0);
            _ll = new LinearLayout(Context);
            _ll.SetGravity(GravityFlags.Center);

            // The negative right padding lets the pill extend past the layout's right edge by half
            // a control height.
            this.SetPadding(0, (int)(11 * dp), - _controlHeight / 2, 0);

            _llMain.AddView(_ll);
            this.AddView(_llMain, new RelativeLayout.LayoutParams(LP.WW));

            if (LanguageID == 0 && _languages.Any())
            {
                LanguageID = _languages[0].ID;
            }

            this.DrawItems(_ll, _languages, LanguageID, IsExpanded);

            // The posted callback runs after construction, so a handler attached to ItemSelected
            // right after the constructor still receives the initial selection, with the ID first
            // corrected to a language that exists in the list.
            base.Post(() =>
            {
                if (_languages.Any() && _languages.FirstOrDefault(x => x.ID == LanguageID) == null)
                {
                    LanguageID = _languages[0].ID;
                }

                ItemSelected?.Invoke(this, null);
            });
        }

        /// <summary>
        /// Collapses and redraws; before Initialize has built _ll it does nothing.
        /// </summary>
        public void ColapseSelector()
        {
            if (_ll != null)
            {
                IsExpanded = false;
                DrawItems(_ll, _languages, LanguageID, IsExpanded);
            }
        }

        /// <summary>
        /// Only clears the flag, with no redraw, so the collapsed look appears on the next
        /// DrawItems call.
        /// </summary>
        public void SetColapsed()
        {
            IsExpanded = false;
        }

        /// <summary>
        /// Rebuilds the row; when collapsed it adds only the selected language plus a spacer, and
        /// when expanded it adds all languages with the selected one first.
        /// </summary>
        private void DrawItems(LinearLayout ll, List<ILanguage> languages, int selLanguageId, bool isExpanded)
        {
            ll.RemoveAllViews();

            List<ILanguage> tmp = null;

            try
            {
                // Works on a copy so the reordering below never changes the caller's list; any
                // failure leaves tmp null and the row empty.
                if(languages != null && languages.Any())
                    tmp = languages.ToList();
            }
            catch { }

            if(tmp == null || tmp.Any() == false)
                return;

            var drawable = new global::Android.Graphics.Drawables.GradientDrawable();
            var colorBG = Color.White;
            // With only one language, the pill is drawn half transparent (alpha 150), since there
            // is nothing to switch to.
            colorBG.A = tmp.Count > 1 ? (byte)255 : (byte)150;

            drawable.SetColor((int)colorBG);
            drawable.SetCornerRadius(20 * dp);
            ll.Background = drawable;

            var selTmp = tmp.FirstOrDefault(x => x.ID == selLanguageId);

            // Moves the selected language to index 0 so it is the one shown when collapsed; an
            // unknown ID keeps the original order.
            if (selTmp != null)
            {
                var iInd = tmp.IndexOf(selTmp);
                if (iInd > 0)
                {
                    tmp.Remove(selTmp);
                    tmp.Insert(0, selTmp);
                }
            }

            for (int i = 0; i < tmp.Count; i++)
            {
                var l = tmp[i];

                var isSubscribed = false;

                try
                {
                    // A failing subscription lookup counts as not subscribed.
                    isSubscribed = BaseViewModel.IsUserSubscribedByLanguage((Common.Enums.Language)l.ID);
                }
                catch
                {
                }

                // The outer background takes the subscription color of the first entry, which is
                // the selected language when its ID was found.
                if (i == 0)
                {
                    var drawableMain = new global::Android.Graphics.Drawables.GradientDrawable();
                    var colorBGMain = isSubscribed ? Color.ParseColor("#4BC301") : Color.ParseColor("#FF1F00");
                    colorBGMain.A = tmp.Count > 1 ? (byte)255 : (byte)150;
                    drawableMain.SetColor((int)colorBGMain);
                    drawableMain.SetCornerRadius(20 * dp);
                    _llMain.Background = drawableMain;
                }

                var tv = new TextView(Context);
                // The tag holds the language ID and is parsed back in the click handler.
                tv.Tag = l.ID;
                tv.Gravity = GravityFlags.Center;
                tv.Text = this.GetLngText(l.ID);
                tv.SetTextColor(isSubscribed ? Color.ParseColor("#4BC301") : Color.ParseColor("#FF1F00"));
                tv.SetTextSize(global::Android.Util.ComplexUnitType.Px, _fontSize / 1.2f);
                tv.Typeface = Typeface.CreateFromAsset(Context.Assets, Settings.InstructionsFont);

                tv.Click += (s, e) =>
                {
                    if (_leftMenu != null)
                    {
                        _leftMenu.Opened = false;
                    }

                    // Every tap toggles expansion, so tapping the collapsed pill opens the list
                    // without raising an event, and picking an entry closes it, raising
                    // ItemSelected only if the ID changed.
                    var selTmp = int.Parse(tv.Tag.ToString());

                    bool isLngChanged = false;

                    if (selTmp != LanguageID)
                        isLngChanged = true;

                    LanguageID = selTmp;
                    IsExpanded = !IsExpanded;
                    DrawItems(_ll, _languages, LanguageID, IsExpanded);

                    if (isLngChanged)
                    {
                        ItemSelected?.Invoke(this, null);
                    }
                };

                ll.AddView(tv, new LinearLayout.LayoutParams((int)(_controlHeight * 1.4f), _controlHeight) { Gravity = GravityFlags.Center });

                // Collapsed, the loop stops after the first entry.
                if (isExpanded == false)
                    break;
            }

            // A half-height-wide spacer in the pill's color pads the row's right end, which the
            // negative right padding pulls partly out of view.
            var ll1 = new LinearLayout(Context);
            ll1.SetBackgroundColor(colorBG);
            ll.AddView(ll1, new LinearLayout.LayoutParams(_controlHeight / 2, _controlHeight) { Gravity = GravityFlags.Center });
        }

        /// <summary>
        /// Maps a language ID to its two-letter label; IDs not listed here show "DE".
        /// </summary>
        string GetLngText(int lngId)
        {
            var lng = "DE";
            if (lngId == (int)Common.Enums.Language.English)
                lng = "EN";
            else if (lngId == (int)Common.Enums.Language.German)
                lng = "DE";
            else if (lngId == (int)Common.Enums.Language.Spanish)
                lng = "ES";
            else if (lngId == 5)
                lng = "UA";
            return lng;
        }

        public void RefreshData(List<ILanguage> languages, bool bReload = false)
        {
            // A change in the number of languages forces a redraw even when bReload is false; with
            // the same count and no flag, the new list is ignored.
            if (_languages != null && _languages.Count != languages.Count)
                bReload = true;

            if (bReload)
            {
                if (LanguageID == 0 && languages.Any())
                {
                    LanguageID = languages[0].ID;
                }
                _languages = languages;
                this.DrawItems(_ll, _languages, LanguageID, IsExpanded);
            }
        }

        public void SelectLanguage(int lngID)
        {
            this.LanguageID = lngID;

            if (LanguageID == 0 && _languages.Any())
            {
                LanguageID = _languages[0].ID;
            }

            this.DrawItems(_ll, _languages, LanguageID, IsExpanded);
        }

        /// <summary>
        /// Closes the flyout menu before the normal click handling runs.
        /// </summary>
        public override bool PerformClick()
        {
            if (_leftMenu != null)
            {
                _leftMenu.Opened = false;
            }

            var isClicked = base.PerformClick();

            return isClicked;
        }

        internal int GetSelectedLanguageId()
        {
            return LanguageID;
        }
    }
}
