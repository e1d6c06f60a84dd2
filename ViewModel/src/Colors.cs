/*
 * Exposes each palette entry of Common.Colors as a static read-only property. Every getter reads
 * the Common value at the moment of the call, so a change made in Common shows up on the next
 * read. Several entries here have two names: both spellings of the enter and cancel colours, and
 * White next to highlightWhite.
 */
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
        /// <summary>
        /// Gives the same value as enterRed below, since both read Common.Colors.enterRed and so
        /// cannot differ.
        /// </summary>
        public static string EnterRed
        {
            get { return Common.Colors.enterRed; }
        }

        /// <summary>
        /// Same field as cancelBlue further down; the two names always agree.
        /// </summary>
        public static string CancelBlue
        {
            get { return Common.Colors.cancelBlue; }
        }

        /// <summary>
        /// Not a separate white: it reads highlightWhite, the field the highlightWhite property
        /// also returns.
        /// </summary>
        public static string White
        {
            get { return Common.Colors.highlightWhite; }
        }

        public static string belveDexBlue
        {
            get { return Common.Colors.belveDexBlue; }
        }

        /// <summary>
        /// The registration background pair maps to regLightColor and regDarkColor, whose names in
        /// Common differ from the ones exposed here.
        /// </summary>
        public static string RegistrationLightBGColor
        {
            get { return Common.Colors.regLightColor;  }
        }

        public static string RegistrationDarkBGColor
        {
            get { return Common.Colors.regDarkColor; }
        }

        /// <summary>
        /// From here on, each property keeps the exact name and casing of the Common field it
        /// reads.
        /// </summary>
        public static string belveDexGreen { get { return Common.Colors.belveDexGreen; } }
        public static string belveDexRed { get { return Common.Colors.belveDexRed; } }
        public static string Black { get { return Common.Colors.Black; } }
        public static string Gray { get { return Common.Colors.Gray; } }
        public static string highlightWhite { get { return Common.Colors.highlightWhite; } }
        public static string instructionsGreen { get { return Common.Colors.instructionsGreen; } }
        public static string cancelBlue { get { return Common.Colors.cancelBlue; } }
        public static string enterRed { get { return Common.Colors.enterRed; } }
        public static string gradientLightBlue { get { return Common.Colors.gradientLightBlue; } }
        public static string gradientDarkBlue { get { return Common.Colors.gradientDarkBlue; } }
        public static string PurpleSignIn { get { return Common.Colors.PurpleSignIn; } }
        public static string BlueSignIn { get { return Common.Colors.BlueSignIn; } }
        public static string Lime { get { return Common.Colors.Lime; } }
        public static string Turquoise { get { return Common.Colors.Turquoise; } }
        public static string OrangeButton { get { return Common.Colors.OrangeButton; } }
        public static string SyllablesBlue { get { return Common.Colors.SyllablesBlue; } }
        public static string SyllablesRed { get { return Common.Colors.SyllablesRed; } }
        public static string SyllablesGreen { get { return Common.Colors.SyllablesGreen; } }
        public static string SyllablesDarkBlue { get { return Common.Colors.SyllablesDarkBlue; } }
        public static string ColorContinueButtonRed { get { return Common.Colors.ColorContinueButtonRed; } }
        public static string ColorContinueButtonBlue { get { return Common.Colors.ColorContinueButtonBlue; } }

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
