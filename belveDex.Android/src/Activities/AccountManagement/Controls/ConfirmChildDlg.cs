using Android.App;
using Android.Graphics;
using Android.Widget;
using belveDex.Android.UIHelpers;
using ViewModel;

namespace belveDex.Android.Activities.AccountManagement.Controls
{
    /// <summary>
    /// ConfirmDlg as a child sees it. When the caller passes the book's language and progress
    /// flags, the activities of the book (listen, read, record) are listed with a tick for the ones
    /// done, in the book's language; a test book lists only the recording.
    /// </summary>
    [Activity(Label = "ConfirmChildDlg", Theme = "@android:style/Theme.Dialog", ExcludeFromRecents = true)]
    public class ConfirmChildDlg : ConfirmDlg
    {
        public static string PARAM_IMAGE_BG = "imageBg";
        public static string PARAM_BOOKLANGUAGE = "bookLanguage";
        public static string PARAM_isListenDone = "isListenDone";
        public static string PARAM_isReadDone = "isReadDone";
        public static string PARAM_isRecDone = "isRecDone";
        public static string PARAM_isTestBook = "isTestBook";

        protected override void AddExtraViews()
        {
            var bookLanguage = Intent.GetStringExtra(PARAM_BOOKLANGUAGE);
            if (bookLanguage == null)
                return;

            int lang = BaseViewModel.CurrentInstructionLanguageID;
            if (System.Enum.TryParse(bookLanguage, out Language parsed))
                lang = (int)parsed;

            if (!Intent.GetBooleanExtra(PARAM_isTestBook, false))
            {
                AddProgressLine("classResultsVM_BooksListened", PARAM_isListenDone, lang);
                AddProgressLine("classResultsVM_BooksRead", PARAM_isReadDone, lang);
            }
            AddProgressLine("classResultsVM_BooksRecorded", PARAM_isRecDone, lang);
        }

        void AddProgressLine(string key, string param, int lang)
        {
            var tv = new TextView(this) { Text = (Intent.GetBooleanExtra(param, false) ? "✓ " : "✗ ") + BaseViewModel.LocalizedString(key, lang) };
            tv.SetTextColor(Color.White);
            ViewContainer.AddView(tv, LP.MW);
        }
    }
}
