using System.Collections.Generic;
using Model;
using Common;

namespace ViewModel
{
    /// <summary>
    /// Read-only pass-throughs to Common.Colors, so views in this namespace can bind to the palette
    /// without reaching into Common directly.
    /// </summary>
    public static class Colors
    {
        public static string EnterRed
        {
            get { return Common.Colors.enterRed; }
        }

        public static string CancelBlue
        {
            get { return Common.Colors.cancelBlue; }
        }

        public static string White
        {
            get { return Common.Colors.highlightWhite; }
        }

        public static string belveDexBlue
        {
            get { return Common.Colors.belveDexBlue; }
        }

        public static string RegistrationLightBGColor
        {
            get { return Common.Colors.regLightColor;  }
        }

        public static string RegistrationDarkBGColor
        {
            get { return Common.Colors.regDarkColor; }
        }

		/// <summary>
		/// Returns the shared list itself, so a caller that edits it changes the palette for
		/// everyone.
		/// </summary>
		public static List<string> HighLightColors
		{
            get { return Common.Colors.HighLightColors; }
		}
    }
}
