/*
 * Builds the editing screen for one page of a creative book. The screen has a bordered multi-line
 * text box capped at 500 characters, a character counter, a close icon, an owner header for other
 * viewers, and a vertical strip of round Cancel, Send, Edit and Delete buttons. OnCreate lays out
 * every view, then loads the book data off the UI thread and applies it back on the UI thread. The
 * view model's BookStatus drives the state: CreativeBookControlStatusChanged locks or unlocks the
 * text, InitMainStrip picks the buttons, and both re-run after each change. Confirmation dialogs
 * are activities started with request codes 2 to 5, and OnActivityResult turns their answers into
 * save, send, cancel or delete, followed by a refresh or a close.
 */
using System;
using System.Threading.Tasks;
using System.Linq;

using Android.OS;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Text;

using Common;
using Common.Enums;

using belveDex.Android.UIHelpers;
using belveDex.Android.Helpers;
using belveDex.Android.Extensions;
using belveDex.Android.Activities.SignIn;
using belveDex.Android.Activities.AccountManagement.Controls;

using ViewModel;

namespace belveDex.Android.Activities.Books.CreativeTask
{
    #region CreativeTaskView

    /// <summary>
    /// Screen for a creative book page; reads and writes the shared CreativeBookViewModel taken
    /// from BaseViewModel.CurrentBookVM.
    /// </summary>
    class CreativeTaskView : BaseView
    {
        #region - Variables Declaration -

        // Var
        int _width;
        /// <summary>
        /// Multiplier applied below to paddings, corner radii, stroke widths and one top margin.
        /// </summary>
        float Scale => lu;
        /// <summary>
        /// True only when the signed-in user is the book's user and is a Child; gates all strip
        /// buttons and the inactive overlay.
        /// </summary>
        bool _isChildAndOwner;
        public CreativeBookViewModel _bookViewModel;
        /// <summary>
        /// Save started by CloseView; SaveThenFinish awaits it so the save chosen in the exit
        /// dialog runs only after it ends.
        /// </summary>
        Task<bool> _closeSave;

        // View
        EditText TbxText;
        TextView LblTextLimits;
        /// <summary>
        /// Translucent cover laid over the text frame while a sent book is shown to its child
        /// owner.
        /// </summary>
        LinearLayout InActiveBackgroundView;

        /// <summary>
        /// Cancel and Send are shown together while editing; Edit and Delete are shown together
        /// once the book is sent.
        /// </summary>
        LinearLayout BtnCancel;
        LinearLayout BtnSend;
        LinearLayout BtnEdit;
        LinearLayout BtnDelete;

        #endregion

        #region "Close View"
        /// <summary>
        /// Called from the close icon; always returns true. A sent book closes at once; otherwise
        /// unsaved changes open the exit prompt and no changes close the screen.
        /// </summary>
        public bool CloseView()
        {
            // For a sent book neither the prompt nor the early save is started.
            if (_bookViewModel.BookStatus != BookStatus.Sent)
            {
                if (_bookViewModel.IsSendTextChanged || _bookViewModel.IsCurrentPageTextChanged)
                {
                    ShowExitAlert();
                }
                else
                {
                    Activity.Finish();
                }

                // This runs right after the exit prompt is started, before the child answers it,
                // so saving a changed page text starts before the dialog result comes back.
                if (_bookViewModel.IsCurrentPageTextChanged)
                {
                    // The save runs off the UI thread, so the screen stays responsive while it
                    // finishes.
                    _closeSave = Task.Run(_bookViewModel.SaveCreativeBook);
                }
            }
            else
            {

                Activity.Finish();
            }
            return true;
        }
        #endregion

        #region "OnCreate"
        /// <summary>
        /// Order matters here: all four buttons and _width must exist before InitMainStrip runs,
        /// and LblTextLimits must exist before any text change fires the TbxText handler.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            _bookViewModel = BaseViewModel.CurrentBookVM.CurrentCreativeBookVm;

            // Compared by user ID, so a non-child user who owns the book still counts as not
            // owner.
            _isChildAndOwner = BaseViewModel.CurrentUser.ID == _bookViewModel.User.ID
                && BaseViewModel.CurrentUser.UserEnumType == UserType.Child;

            // Set on the class rather than on _bookViewModel, before any control is built.
            CreativeBookViewModel.BookViewState = BookViewState.Edit;

            var contentLayout = new RelativeLayout(Context);
            contentLayout.SetBackgroundColor(Color.White);
            // Tapping empty space around the controls dismisses the soft keyboard.
            contentLayout.Click += (s, e) =>
            {
                HideKeyboard();
            };

            #region Close Button
            var imgClose = new ImageView(Context);
            imgClose.SetPadding((int)(2 * Scale), (int)(2 * Scale), (int)(2 * Scale), (int)(2 * Scale));
            imgClose.SetScaleType(ImageView.ScaleType.CenterInside);
            // Tenth of the shorter screen side, for example 1080 px gives a 108 px cell; it sizes
            // the close icon and the left and right insets.
            var sizeOfCell = (int)Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 10;
            // Fortieth of the shorter side, for example 1080 / 40 = 27 px; used for vertical
            // spacing and the counter's text size.
            var baseMargin = (int)Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels) / 40;
            imgClose.SetImageResource(Resource.Drawable.cross_icon);
            imgClose.SetColorFilter(Resource.Color.BlueText.ToColor(Context));
            imgClose.Click += (s, e) =>
            {
                CloseView();
            };
            // The icon is a sizeOfCell square pinned to the top-left corner with no margins.
            var imgCloseLayout = new RelativeLayout.LayoutParams(sizeOfCell, sizeOfCell);

            imgCloseLayout.TopMargin = 0;
            imgCloseLayout.LeftMargin = 0;
            contentLayout.AddView(imgClose, imgCloseLayout);
            #endregion

            #region titleTaskControl
            // Divided by the integer part of Scale, taken as 1 when Scale is below 1. For
            // example, a 1080 px short side at Scale 3 gives 1080/14 = 77, then
            // 77/3 = 25.
            var sizeOfCell2 = (int)Math.Min(Context.Resources.DisplayMetrics.HeightPixels, Context.Resources.DisplayMetrics.WidthPixels) / 14 / Math.Max(1, (int)Scale);
            #endregion

            #region titleStudentControl
            // Viewers other than the child owner get a header with the book owner's cell, shifted
            // right by sizeOfCell to clear the close icon.
            if (!_isChildAndOwner)
            {
                var titleStudentControl = new UserCell(Context, BaseViewModel.CurrentBookVM.BookOwner);
                titleStudentControl.CellHeight = sizeOfCell2;
                titleStudentControl.BGColor = Color.Transparent;
                titleStudentControl.ForBookList = true;
                titleStudentControl.TxtColor = Resource.Color.BlueText.ToColor(Context);
                titleStudentControl.AvatarBorderColor = Resource.Color.BGDark.ToColor(Context);
                titleStudentControl.ShowArrow = false;
                titleStudentControl.SingleControl = true;
                titleStudentControl.NewDesign = true;
                titleStudentControl.Initialize();
                titleStudentControl.SetGravity(GravityFlags.CenterVertical);
                var titleStudentControlLayout = new RelativeLayout.LayoutParams(LP.WW);
                titleStudentControlLayout.LeftMargin = sizeOfCell;
                titleStudentControlLayout.TopMargin = baseMargin / 2;
                titleStudentControlLayout.AddRule(LayoutRules.AlignParentTop);
                titleStudentControlLayout.AddRule(LayoutRules.AlignParentLeft);
                contentLayout.AddView(titleStudentControl, titleStudentControlLayout);
            }
            #endregion

            var messageControl = new LinearLayout(Context);
            messageControl.SetPadding((int)((3) * Scale), (int)((3) * Scale), (int)((3) * Scale), (int)((3) * Scale));
            var messageGradientDrawable = new GradientDrawable();
            messageGradientDrawable.SetColor((int)Color.White);
            messageGradientDrawable.SetCornerRadius((float)(10 * Scale));
            messageGradientDrawable.SetStroke((int)(3 * Scale), Resource.Color.BlueText.ToColor(Context));
            messageControl.SetBackgroundDrawable(messageGradientDrawable);
            // This frame holds the text box; InActiveBackgroundView later reuses the same layout
            // parameters so the two share one rectangle.
            var messageControlLayout = new RelativeLayout.LayoutParams(LP.MM);
            messageControlLayout.LeftMargin = sizeOfCell;
            messageControlLayout.RightMargin = sizeOfCell;
            if (!_isChildAndOwner)
            {
                // With the header, the header height is multiplied by Scale: 27 + 25 * 3 = 102 px.
                // Without it, the margin is 27 * 2 + 25 = 79 px, using the numbers from the
                // example above.
                messageControlLayout.TopMargin = baseMargin + (int)(sizeOfCell2 * Scale);
            }
            else
            {
                messageControlLayout.TopMargin = (baseMargin * 2) + sizeOfCell2;
            }
            // Leaves room below the frame for the counter, for example 25 + 54 = 79 px.
            messageControlLayout.BottomMargin = sizeOfCell2 + (baseMargin * 2);
            messageControlLayout.AddRule(LayoutRules.AlignParentTop);
            messageControlLayout.AddRule(LayoutRules.AlignParentLeft);
            contentLayout.AddView(messageControl, messageControlLayout);

            #region TbxText
            TbxText = new EditText(Context);
            // Caps input at 500 characters, the same limit the TextChanged handler enforces and
            // the counter shows.
            TbxText.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(500) });
            // Asks the keyboard for no suggestions and sentence capitals, combined with the
            // visible-password variation.
            TbxText.InputType = global::Android.Text.InputTypes.TextFlagNoSuggestions
                | global::Android.Text.InputTypes.TextFlagCapSentences
                | global::Android.Text.InputTypes.TextVariationVisiblePassword;

            TbxText.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.Font);
            TbxText.SetTextColor(Color.Black);
            TbxText.SetSingleLine(false);
            TbxText.HorizontalScrollBarEnabled = false;
            TbxText.VerticalScrollBarEnabled = true;

            TbxText.SetBackgroundColor(Color.Transparent);
            TbxText.Gravity = GravityFlags.Left | GravityFlags.Top;
            TbxText.SetPadding((int)(7 * Scale), (int)((7) * Scale), (int)((7) * Scale), (int)((7) * Scale));
            TbxText.Hint = _bookViewModel.TextPlaceholder;
            TbxText.SetHintTextColor(Color.Gray.SetAlpha(50));
            messageControl.AddView(TbxText, LP.MM);
            // Each edit copies the text into CurrentPageText, so Send and the counter follow it.
            // This includes edits made in code through TbxText.Text.
            TbxText.TextChanged += (s, e) =>
            {
                if (TbxText.Text.Length > 500)
                    TbxText.Text = TbxText.Text.Substring(0, 500);
                _bookViewModel.CurrentPageText = TbxText.Text;
                SetButtonEnable();
                LblTextLimits.Text = GetLblTextLimitsText();
            };
            // Only Enter is checked: if the text already splits into 7 or more lines, Enter is
            // swallowed. With 5 newlines the text has 6 pieces and Enter still works, so typing
            // stops at 7 lines.
            TbxText.KeyPress += (s, e) =>
            {
                if (e.KeyCode == Keycode.Enter)
                {
                    string[] lines = TbxText.Text.Split('\n');

                    if (lines != null && lines.Any() && lines.Length >= 7)
                    {
                        e.Handled = true;
                        return;
                    }

                    e.Handled = false;
                    return;
                }

                e.Handled = false;
            };
            #endregion

            #region TextLimits number
            LblTextLimits = new TextView(Context);
            // The size is given in raw pixels, equal to baseMargin, for example 27 px.
            LblTextLimits.SetTextSize(global::Android.Util.ComplexUnitType.Px, baseMargin);
            LblTextLimits.Typeface = Typeface.CreateFromAsset(Activity.Assets, Settings.InstructionsFont);
            LblTextLimits.SetTextColor(Color.Gray);
            var lblTextLimitsLayout = new RelativeLayout.LayoutParams(LP.WW);
            lblTextLimitsLayout.RightMargin = sizeOfCell;
            // Sits just above the frame's bottom edge, for example 25 + 13 = 38 px from the
            // bottom.
            lblTextLimitsLayout.BottomMargin = sizeOfCell2 + (baseMargin / 2);
            lblTextLimitsLayout.AddRule(LayoutRules.AlignParentBottom);
            lblTextLimitsLayout.AddRule(LayoutRules.AlignParentRight);
            contentLayout.AddView(LblTextLimits, lblTextLimitsLayout);
            #endregion

            #region InActiveParentBackground
            InActiveBackgroundView = new LinearLayout(Context);
            InActiveBackgroundView.SetPadding((int)((3) * Scale), (int)((3) * Scale), (int)((3) * Scale), (int)((3) * Scale));
            GradientDrawable _inActiveBackgroundGradientDrawable = new GradientDrawable();
            // Black at alpha 10 gives a faint grey tint. The transparent 3 * Scale stroke matches
            // the frame's stroke width and its corners match the frame's.
            _inActiveBackgroundGradientDrawable.SetColor((int)(Color.Black).SetAlpha(10));
            _inActiveBackgroundGradientDrawable.SetCornerRadius((float)(10 * Scale));
            _inActiveBackgroundGradientDrawable.SetStroke((int)(3 * Scale), Color.Transparent);

            InActiveBackgroundView.SetBackgroundDrawable(_inActiveBackgroundGradientDrawable);
            // The empty handler makes the overlay clickable. Because it is added after the frame,
            // it sits on top and takes taps meant for the text box and the outer layout.
            InActiveBackgroundView.Click += (s, e) =>
            {
                return;
            };
            contentLayout.AddView(InActiveBackgroundView, messageControlLayout);
            #endregion

            #region MainStripControl
            // _width keeps the button diameter for SetButtonEnable, which redraws Send later with
            // the same corner radius.
            _width = sizeOfCell - (sizeOfCell / 12) * 2;
            // For a 108 px cell: 108 - 9 * 2 = 90 px button, 90 / 12 = 7 px margin and 7 px inner
            // inset.
            int buttonSize = sizeOfCell - (sizeOfCell / 12) * 2;
            int buttonMargin = buttonSize / 12;
            int innerCircle = buttonSize / 12;
            var mainStripControl = new LinearLayout(Context);
            mainStripControl.Orientation = Orientation.Vertical;
            mainStripControl.SetGravity(GravityFlags.Right);
            var mainStripControlLayout = new RelativeLayout.LayoutParams(LP.WW);
            // For the example, (int)(7 * 2.5) = 17 px from the right edge.
            mainStripControlLayout.RightMargin = (int)(buttonMargin * 2.5f);
            mainStripControlLayout.TopMargin = baseMargin / 2;
            mainStripControlLayout.AddRule(LayoutRules.AlignParentRight);
            contentLayout.AddView(mainStripControl, mainStripControlLayout);
            #region BtnCancel
            BtnCancel = new LinearLayout(Context);
            var btnCancelGradientDrawable = new GradientDrawable();
            btnCancelGradientDrawable.SetColor((int)Color.White);
            // The stroke is an unscaled 3 px, unlike the scaled strokes on the text frame.
            btnCancelGradientDrawable.SetStroke(3, Color.ParseColor("#6DCFF6"));
            // A radius of half the size turns the square background into a circle.
            btnCancelGradientDrawable.SetCornerRadius((float)(buttonSize / 2));
            BtnCancel.Background = btnCancelGradientDrawable;

            var imgCancel = new ImageView(Context);
            imgCancel.SetScaleType(ImageView.ScaleType.CenterInside);
            imgCancel.SetAdjustViewBounds(true);
            imgCancel.SetImageResource(Resource.Drawable.popup_close_arrow_ios);
            imgCancel.SetColorFilter(Color.ParseColor("#6DCFF6"));
            // Padding of 14 px in the example keeps the icon inside the coloured circle.
            imgCancel.SetPadding(buttonMargin + innerCircle, buttonMargin + innerCircle, buttonMargin + innerCircle, buttonMargin + innerCircle);

            var rlImgCancel = new RelativeLayout(Context);
            rlImgCancel.AddView(imgCancel);
            // The icon box is the button size minus two margins, for example 90 - 14 = 76 px.
            BtnCancel.AddView(rlImgCancel, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Top | GravityFlags.CenterHorizontal, Height = buttonSize - (buttonMargin * 2), Width = buttonSize - (buttonMargin * 2) });
            mainStripControl.AddView(BtnCancel, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Right });
            #endregion
            #region BtnSend
            BtnSend = new LinearLayout(Context);
            var btnSendGradientDrawable = new GradientDrawable();
            btnSendGradientDrawable.SetColor((int)Color.ParseColor("#4CD964"));
            btnSendGradientDrawable.SetCornerRadius((float)(buttonSize / 2));
            BtnSend.Background = btnSendGradientDrawable;
            var imgSend = new ImageView(Context);
            imgSend.SetScaleType(ImageView.ScaleType.CenterInside);
            imgSend.SetAdjustViewBounds(true);
            imgSend.SetImageResource(Resource.Drawable.ic_check_white);
            imgSend.SetColorFilter(Color.White);
            imgSend.SetPadding(buttonMargin + innerCircle, buttonMargin + innerCircle, buttonMargin + innerCircle, buttonMargin + innerCircle);

            var rlImgSend = new RelativeLayout(Context);
            rlImgSend.AddView(imgSend);
            BtnSend.AddView(rlImgSend, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Top | GravityFlags.CenterHorizontal, Height = buttonSize - (buttonMargin * 2), Width = buttonSize - (buttonMargin * 2) });
            // Only Send and Delete carry a top margin, since each follows the other button of its
            // visible pair.
            mainStripControl.AddView(BtnSend, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Right, TopMargin = buttonMargin });
            #endregion
            #region BtnEdit
            BtnEdit = new LinearLayout(Context);
            var btnEditGradientDrawable = new GradientDrawable();
            btnEditGradientDrawable.SetColor((int)Color.ParseColor("#6DCFF6"));
            btnEditGradientDrawable.SetCornerRadius((float)(buttonSize / 2));
            BtnEdit.Background = btnEditGradientDrawable;
            var imgEdit = new ImageView(Context);
            imgEdit.SetScaleType(ImageView.ScaleType.CenterInside);
            imgEdit.SetAdjustViewBounds(true);
            imgEdit.SetImageResource(Resource.Drawable.pencil);
            imgEdit.SetColorFilter(Color.White);
            imgEdit.SetPadding(buttonMargin + innerCircle, buttonMargin + innerCircle, buttonMargin + innerCircle, buttonMargin + innerCircle);

            var rlImgEdit = new RelativeLayout(Context);
            rlImgEdit.AddView(imgEdit);
            BtnEdit.AddView(rlImgEdit, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Top | GravityFlags.CenterHorizontal, Height = buttonSize - (buttonMargin * 2), Width = buttonSize - (buttonMargin * 2) });
            mainStripControl.AddView(BtnEdit, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Right });
            #endregion
            #region BtnDelete
            BtnDelete = new LinearLayout(Context);
            var btnDeleteGradientDrawable = new GradientDrawable();
            btnDeleteGradientDrawable.SetColor((int)Color.ParseColor("#6DCFF6"));
            btnDeleteGradientDrawable.SetCornerRadius((float)(buttonSize / 2));
            BtnDelete.Background = btnDeleteGradientDrawable;
            var imgDelete = new ImageView(Context);
            imgDelete.SetScaleType(ImageView.ScaleType.CenterInside);
            imgDelete.SetAdjustViewBounds(true);
            imgDelete.SetImageResource(Resource.Drawable.delete);
            imgDelete.SetColorFilter(Color.White);
            imgDelete.SetPadding(buttonMargin + innerCircle, buttonMargin + innerCircle, buttonMargin + innerCircle, buttonMargin + innerCircle);

            var rlImgDelete = new RelativeLayout(Context);
            rlImgDelete.AddView(imgDelete);
            BtnDelete.AddView(rlImgDelete, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Top | GravityFlags.CenterHorizontal, Height = buttonSize - (buttonMargin * 2), Width = buttonSize - (buttonMargin * 2) });
            mainStripControl.AddView(BtnDelete, new LinearLayout.LayoutParams(LP.WW) { Gravity = GravityFlags.Right, TopMargin = buttonMargin });
            #endregion

            // Cancel asks for confirmation only when the page text changed; answering OK comes
            // back as request 4. Otherwise the edit is dropped at once and the controls are
            // refreshed.
            BtnCancel.Click += (s, e) =>
            {
                if (_bookViewModel.IsCurrentPageTextChanged)
                {
                    ShowCancelAlert();
                }
                else
                {
                    _bookViewModel.CancelEdit();

                    CreativeBookControlStatusChanged();
                    InitMainStrip();
                }
            };

            BtnSend.Click += (s, e) =>
            {
                ShowSendAlert();
            };
            // Edit reopens a sent book without a dialog: the status change unlocks the text and
            // swaps the strip to Cancel and Send.
            BtnEdit.Click += (s, e) =>
            {
                _bookViewModel.BookStatus = BookStatus.Edit;

                CreativeBookControlStatusChanged();
                InitMainStrip();
            };
            BtnDelete.Click += (s, e) =>
            {
                ShowDeleteAlert();
            };
            #endregion

            InitMainStrip();

            Layout.AddView(contentLayout, LP.MM);

            // The overlay covers the screen until the load below finishes on any path.
            ShowLoadingOverlay();
            Task.Run(async () =>
            {
                var successfulLoad = true;
                // Offline, nothing is loaded and successfulLoad stays true, so the screen shows
                // what the view model already holds.
                if (Reachability.IsOnline())
                    successfulLoad = await _bookViewModel.InitDataAsync();

                if (successfulLoad)
                {
                    // UI changes go back to the UI thread, because this code runs on a pool
                    // thread.
                    Activity.RunOnUiThread(() =>
                    {
                        // Only a non-empty page text is copied, which avoids a needless
                        // TextChanged round trip for an empty page.
                        if (!string.IsNullOrEmpty(_bookViewModel.CurrentPageText))
                        {
                            TbxText.Text = _bookViewModel.CurrentPageText;
                        }
                        CreativeBookControlStatusChanged();
                        HideLoadingOverlay();
                    });
                }
                else
                {
                    // After a failed load the controls are still set from BookStatus and the
                    // overlay is removed, so the screen does not stay blocked.
                    Activity.RunOnUiThread(() =>
                    {
                        CreativeBookControlStatusChanged();
                        HideLoadingOverlay();
                    });
                }
            });

        }
        #endregion

        #region "InitMainStrip"
        /// <summary>
        /// Hides all four buttons first, so each call starts from a clean strip. Non-owners keep
        /// all buttons hidden, and Read shows none. SetButtonEnable runs only when the owner path
        /// reaches the end.
        /// </summary>
        public void InitMainStrip()
        {
            BtnCancel.Visibility = ViewStates.Gone;
            BtnSend.Visibility = ViewStates.Gone;
            BtnEdit.Visibility = ViewStates.Gone;
            BtnDelete.Visibility = ViewStates.Gone;

            if (!_isChildAndOwner)
                return;

            switch (_bookViewModel.BookStatus)
            {
                case BookStatus.Unknown:
                case BookStatus.Edit:
                    BtnCancel.Visibility = ViewStates.Visible;
                    BtnSend.Visibility = ViewStates.Visible;

                    break;
                case BookStatus.Read:
                    break;
                case BookStatus.Sent:
                    BtnEdit.Visibility = ViewStates.Visible;
                    BtnDelete.Visibility = ViewStates.Visible;

                    break;
            }

            SetButtonEnable();
        }
        #endregion

        #region "SetButtonEnable"
        /// <summary>
        /// Send is enabled only for non-empty CurrentPageText. When disabled, its green circle is
        /// redrawn at alpha 50 so it looks faded.
        /// </summary>
        public void SetButtonEnable()
        {
            BtnSend.Enabled = !string.IsNullOrEmpty(_bookViewModel.CurrentPageText);
            var btnSendGradientDrawable = new GradientDrawable();
            btnSendGradientDrawable.SetColor((int)(BtnSend.Enabled ? Color.ParseColor("#4CD964") : Color.ParseColor("#4CD964").SetAlpha(50)));
            btnSendGradientDrawable.SetCornerRadius((float)(_width / 2));
            BtnSend.Background = btnSendGradientDrawable;
        }
        #endregion

        #region "OnActivityResult"
        /// <summary>
        /// Shows the overlay, waits for any save CloseView started, then runs the given save off
        /// the UI thread. The finally block closes the activity even when a save throws; Activity?.
        /// skips the close if the activity is gone by then.
        /// </summary>
        void SaveThenFinish(Func<Task<bool>> save)
        {
            ShowLoadingOverlay();
            Task.Run(async () =>
            {
                try
                {
                    if (_closeSave != null)
                        await _closeSave;
                    await save();
                }
                finally
                {
                    Activity?.RunOnUiThread(() => Activity?.Finish());
                }
            });
        }

        public override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Request code 2 is the exit prompt from ShowExitAlert. "block" keeps the screen open,
            // "reject" saves without sending and closes, and "accept" saves, sends and closes.
            // Each save runs off the UI thread once the save begun on closing has ended, and the
            // screen closes when it finishes.
            if (requestCode == 2 && (int)resultCode == (int)Result.Ok && data != null)
            {
                Java.IO.ISerializable res = data.GetSerializableExtra(AccessRequestDlg.PARAM_RESULT);

                if (res != null)
                {
                    switch (res.ToString())
                    {
                        case "block":
                            break;
                        case "reject":
                            SaveThenFinish(_bookViewModel.SaveCreativeBook);
                            break;
                        case "accept":
                            SaveThenFinish(_bookViewModel.SaveAndSendCreativeBook);
                            break;
                    }
                }
            }
            // Request 3 is the send confirmation from ShowSendAlert. The send runs off the UI
            // thread, and the finally block refreshes the text state and strip and drops the
            // overlay whatever the outcome.
            if (requestCode == 3 && (int)resultCode == (int)Result.Ok)
            {
                ShowLoadingOverlay();
                Task.Run(async () =>
                {
                    try
                    {
                        var success = await _bookViewModel.SaveAndSendCreativeBook();
                    }
                    finally
                    {
                        Activity?.RunOnUiThread(() =>
                        {
                            CreativeBookControlStatusChanged();
                            InitMainStrip();
                            HideLoadingOverlay();
                        });
                    }
                });
            }
            // Request 4 is the discard-draft confirmation from ShowCancelAlert. It drops the edit
            // and refreshes synchronously on the UI thread.
            if (requestCode == 4 && (int)resultCode == (int)Result.Ok)
            {
                _bookViewModel.CancelEdit();

                CreativeBookControlStatusChanged();
                InitMainStrip();
            }
            // Request 5 is the delete confirmation from ShowDeleteAlert. The controls are rebuilt
            // from whatever status the view model holds after the delete.
            if (requestCode == 5 && (int)resultCode == (int)Result.Ok)
            {
                _bookViewModel.DeleteCurrentCreativeBook();

                CreativeBookControlStatusChanged();
                InitMainStrip();
            }
        }
        #endregion

        #region - Alerts -
        /// <summary>
        /// Confirmation dialog for deleting the book; an OK answer returns as request 5.
        /// </summary>
        public void ShowDeleteAlert()
        {
            var alertMessage = _bookViewModel.StrDeleteBook;

            var intent = new Intent(Activity, typeof(ConfirmDlg));
            intent.PutExtra(ConfirmDlg.PARAM_QUESTION, alertMessage);
            intent.PutExtra(ConfirmDlg.PARAM_CANCEL, BaseViewModel.LocalizedString("baseVM_cancelalert"));
            intent.PutExtra(ConfirmDlg.PARAM_OK, BaseViewModel.LocalizedString("baseVM_OKAlert"));
            StartActivityForResult(intent, 5);
        }
        /// <summary>
        /// Three-button exit prompt, returned as request 2. The title addresses a mentor when no
        /// school is set and a teacher otherwise, and the message is empty. Its block, reject and
        /// accept buttons carry the cancel, No and Yes labels.
        /// </summary>
        void ShowExitAlert()
        {
            string alertMessage = "";
            if (BaseViewModel.CurrentSchool == null)
            {
                alertMessage = _bookViewModel.StrExitSendToMentor + "\n";
            }
            else
            {
                alertMessage = _bookViewModel.StrExitSendToTeacher + "\n";
            }
            // Started from the application context with animation turned off.
            var intent = new Intent(Activity.ApplicationContext, typeof(AccessRequestDlg));
            intent.PutExtra(AccessRequestDlg.PARAM_TITLE, alertMessage);
            intent.PutExtra(AccessRequestDlg.PARAM_MESSAGE, "");
            intent.PutExtra(AccessRequestDlg.PARAM_BLOCK, BaseViewModel.LocalizedString("baseVM_cancelalert"));
            intent.PutExtra(AccessRequestDlg.PARAM_REJECT, BaseViewModel.LocalizedString("subWarningVM_No"));
            intent.PutExtra(AccessRequestDlg.PARAM_ACCEPT, BaseViewModel.LocalizedString("subWarningVM_Yes"));

            intent.AddFlags(ActivityFlags.NoAnimation);

            StartActivityForResult(intent, 2);
        }
        /// <summary>
        /// Confirmation dialog for discarding the draft; an OK answer returns as request 4.
        /// </summary>
        public void ShowCancelAlert()
        {
            var alertMessage = _bookViewModel.StrDeleteDraft;

            var intent = new Intent(Activity, typeof(ConfirmDlg));
            intent.PutExtra(ConfirmDlg.PARAM_QUESTION, alertMessage);
            intent.PutExtra(ConfirmDlg.PARAM_CANCEL, BaseViewModel.LocalizedString("baseVM_cancelalert"));
            intent.PutExtra(ConfirmDlg.PARAM_OK, BaseViewModel.LocalizedString("baseVM_OKAlert"));
            StartActivityForResult(intent, 4);
        }
        /// <summary>
        /// Confirmation dialog for sending the book, worded for a mentor when no school is set and
        /// for the school otherwise; an OK answer returns as request 3.
        /// </summary>
        public void ShowSendAlert()
        {
            var alertMessage = "";
            if (BaseViewModel.CurrentSchool == null)
            {
                alertMessage = _bookViewModel.StrSendMentor;
            }
            else
            {
                alertMessage = _bookViewModel.StrSendSchool;
            }

            var intent = new Intent(Activity, typeof(ConfirmDlg));
            intent.PutExtra(ConfirmDlg.PARAM_QUESTION, alertMessage);
            intent.PutExtra(ConfirmDlg.PARAM_CANCEL, BaseViewModel.LocalizedString("baseVM_cancelalert"));
            intent.PutExtra(ConfirmDlg.PARAM_OK, BaseViewModel.LocalizedString("baseVM_OKAlert"));
            StartActivityForResult(intent, 3);
        }
        #endregion

        #region - Events -
        /// <summary>
        /// Syncs the text box with BookStatus. Edit or Unknown unlocks the box and shows the
        /// counter, Sent locks it and hides the counter, and Read leaves both as they were. Writing
        /// TbxText.Text fires TextChanged, which updates CurrentPageText and the Send button.
        /// </summary>
        void CreativeBookControlStatusChanged()
        {
            switch (_bookViewModel.BookStatus)
            {
                case BookStatus.Unknown:
                case BookStatus.Edit:
                    TbxText.Enabled = true;
                    LblTextLimits.Visibility = ViewStates.Visible;
                    TbxText.Text = _bookViewModel.CurrentPageText;
                    InActiveBackgroundView.Visibility = ViewStates.Invisible;
                    break;
                case BookStatus.Read:
                    break;
                case BookStatus.Sent:
                    TbxText.Enabled = false;
                    TbxText.Text = _bookViewModel.CurrentPageText;
                    LblTextLimits.Visibility = ViewStates.Invisible;
                    // For Sent, the overlay is shown for any child user, but the final check below
                    // hides it again for everyone except the child owner.
                    if (BaseViewModel.CurrentUser.UserEnumType == UserType.Child)
                    {
                        InActiveBackgroundView.Visibility = ViewStates.Visible;
                    }
                    break;
            }

            HideKeyboard();

            LblTextLimits.Text = GetLblTextLimitsText();

            // This runs last, so for anyone but the child owner the overlay ends hidden whatever
            // the status.
            if (!_isChildAndOwner)
                InActiveBackgroundView.Visibility = ViewStates.Invisible;
        }
        #endregion

        #region "Privates"
        /// <summary>
        /// Builds the counter text from the box's current length, for example 42 characters gives
        /// "42/500".
        /// </summary>
        private string GetLblTextLimitsText()
        {
            return TbxText.Text.Length + "/" + "500";
        }

        /// <summary>
        /// Does nothing when no view has focus; otherwise asks the input method manager to hide the
        /// keyboard for the focused view's window.
        /// </summary>
        private void HideKeyboard()
        {
            if (Activity.CurrentFocus != null)
            {
                InputMethodManager inputManager = (InputMethodManager)Activity.GetSystemService(global::Android.Content.Context.InputMethodService);
                inputManager.HideSoftInputFromWindow(Activity.CurrentFocus.WindowToken, 0);
            }
        }

        #endregion
    }
    #endregion
}
