/*
 * A TextView that can draw its own text. In owner-draw mode OnDraw hides the base text by making
 * it transparent, then redraws each layout line itself in _DrawColor. When _isCursive is set, each
 * line gets a leading space, and a bold or italic Word widens the view. OnMeasure can add extra
 * width when _isWidthAdd is set.
 */
using Android.Content;
using Android.Graphics;
using Android.Animation;
using Android.Text;
using Android.Runtime;
using System;
using belveDex.Android.UIHelpers;
using Android.Widget;
using Android.Util;
using Xamarin.Essentials;
using Model;

namespace belveDex.Android.Activities.Books;
public class WordView : TextView
{
    Dp dp;
    public ObjectAnimator _fadeIn;
    public ObjectAnimator _fadeOut;
    public Boolean IsHighlighted;
    public Boolean _isCursive;
    public Boolean _isWidthAdd;
    public int _measuredWidth = -1;
    public int _measuredHeight = -1;
    public Boolean _isOwnerDraw = true;
    public global::Android.Graphics.Color _DrawColor = global::Android.Graphics.Color.Black;

    public WordView(Context context) : base(context)
    {
        dp = new Dp(context, 1);
    }

    public Common.IWord? Word { get; set; }

    public void Initialize()
    {

    }

    protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
    {
        base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
        if (_isOwnerDraw)
        {
            if (Layout == null)
                return;
            if (!_isWidthAdd)
                return;

            // Adds one eighth of the per-line height, so a height of 80 over 2 lines adds 5 px of
            // width.
            int measuredWidth = MeasuredWidth + MeasuredHeight / Layout.LineCount / 8;
            int measuredHeight = MeasuredHeight;
            SetMeasuredDimension(measuredWidth, measuredHeight);
        }
    }

    /// <summary>
    /// Returns the widest line width, or 0 when the layout has no lines.
    /// </summary>
    float getMaxLineWidth(Layout layout)
    {
        float width = 0.0f;
        for (int i = 0; i < layout.LineCount; i++)
        {
            width = Math.Max(width, Layout.GetLineWidth(i));
        }
        return width;
    }

    protected override void OnDraw(Canvas canvas)
    {
        Paint paint = Paint;
        Color color = _DrawColor;

        // Base drawing still runs for the background and layout, but its glyphs are invisible, so
        // only the manual pass below shows.
        if (_isOwnerDraw)
            SetTextColor(Color.Transparent);

        base.OnDraw(canvas);

        if (!_isOwnerDraw)
            return;

        paint.Color = color;
        Layout? layout = Layout;
        string text = Text;

        if (_isCursive && Word != null)
        {
            if ((Word.IsBold) || (Word.IsItalic))
            {
                if (text.Length > 0)
                {
                    float w = Paint.MeasureText(Text);
                    // Adds one average character width, so 100 px over 10 characters gives 110.
                    w += w / text.Length;
                    // SetWidth sets both min and max width, so an equal MaxWidth means this width
                    // is already applied.
                    if (MaxWidth != (int)(w))
                    {
                        SetWidth((int)(w));
                    }
                }
            }
        }


        for (int i = 0; i < layout.LineCount; i++)
        {
            int lineStart = layout.GetLineStart(i);
            int lineEnd = layout.GetLineEnd(i);
            string lineText = text.Substring(lineStart, lineEnd - lineStart);
            float left = layout.GetLineLeft(i);
            int baseline = layout.GetLineBaseline(i);

            // Layout coordinates are relative to the text area, so the padding offsets are added.
            canvas.DrawText(_isCursive?" "+lineText:lineText, left + TotalPaddingLeft, baseline + TotalPaddingTop, Paint);
        }
    }
}
