/*
 * Switches an edit box between masked and plain text: a null transformation means plain text, and
 * each switch puts the cursor back at the end.
 */
using Android.Content.Res;
using Android.Graphics;
using AndroidX.Core.Content;
using Android.Text.Method;
using Android.Widget;


namespace belveDex.Android.Extensions
{
    public static class EditTextExtensions
    {
        public static bool IsPasswordVisible(this EditText editText)
        {
            // Only a null transformation counts as visible; any other transformation reads as
            // hidden.
            return editText.TransformationMethod == null;
        }

        public static void HidePassword(this EditText editText)
        {
            editText.TransformationMethod = new PasswordTransformationMethod();
            editText.SetSelection(editText.Length());
        }

        public static void ShowPassword(this EditText editText)
        {
            editText.TransformationMethod = null;
            editText.SetSelection(editText.Length());
        }
    }
}
