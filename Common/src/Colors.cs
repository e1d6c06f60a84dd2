/*
 * Holds the program's named colors as hex strings, plus a lazily built list of the six highlight
 * colors. The fields are public, static and writable, so any code can change a color for the whole
 * process. HighLightColors copies the highlight field values into its list the first time it is
 * read.
 */
using System.Collections.Generic;

namespace Common
{
public static class Colors
{
    /// <summary>
    /// Stays null until the first read of HighLightColors.
    /// </summary>
    private static List<string>? _highLightColors;


    /// <summary>
    /// The order is white, red, orange, yellow, green, blue, and callers that index the list depend
    /// on it. The list takes the field values current at the first read, so later assignments to
    /// the highlight fields do not reach it. The same instance is returned every time, so changes
    /// made through the list are seen by all later callers.
    /// </summary>
    public static List<string> HighLightColors
    {
        get
        {
            if (_highLightColors == null)
            {
                _highLightColors = new List<string>();
                _highLightColors.Add(highlightWhite);
                _highLightColors.Add(highlightRed);
                _highLightColors.Add(highlightOrange);
                _highLightColors.Add(highlightYellow);
                _highLightColors.Add(highlightGreen);
                _highLightColors.Add(highlightBlue);
            }

            return _highLightColors;
        }
    }

    #region "Colors in active use"
    /// <summary>
    /// Most values use the #RRGGBB form, while ControlStripBackground has eight hex digits. Several
    /// names share one value, for example gradientLightBlue and regLightColor, and subsBGBlueDark
    /// and SyllablesBlue.
    /// </summary>
    public static string subsBGOrangeLight = "#FF9F00";
    public static string subsBGOrangeDark = "#FF4300";
    public static string subsBGBlueLight = "#6DCFF6";
    public static string subsBGBlueDark = "#007AFF";
    public static string reportTextBlue = "0252E0";
    public static string levelGrey = "";
    public static string belveDexBlue = "#00AEEF";
    public static string belveDexGreen = "#55bb09";
    public static string childUserGreen = "#BEE760";
    public static string childUserBGGreen = "#7AE7A8";
    public static string adultUserBGPurple = "#AC7AF9";
    public static string belveDexRed = "#b11120";
    public static string highlightYellow = "#ffff99";
    public static string highlightGreen = "#99ff99";
    public static string highlightWhite = "#ffffff";
    public static string highlightBlue = "#9ffff9";
    public static string highlightRed = "#ff9999";
    public static string highlightOrange = "#f7b551";
    public static string cancelBlue = "#0998F4";
    public static string enterRed = "#FC5B1D";
    public static string gradientLightBlue = "#36EAFF";
    public static string gradientDarkBlue = "#3C6EB9";
    public static string gradientLightPurple = "#CF80FD";
    public static string gradientDarkPurpleBlue = "#2B6DD5";
    public static string OrangeButton = "#FC5A1C";
    public static string BlueSignIn = "#2B6DD5";
    public static string BlueLanguageSelection = "#00ADEE";
    public static string PurpleSignIn = "#CF80FD";
    public static string Lime = "#D4EF68";
    public static string Turquoise = "#11DFF3";
    public static string Black = "#000000";
    public static string Gray = "#778899";
    public static string ControlStripColor = "#FC5A1A";
    public static string AudioStripColor = "#41F4F8";
    public static string UsernameGreen = "#00C96F";
    public static string ChildSignInErrorMessage = "#FC4172";
    public static string regLightColor = "#36EAFF";
    public static string regDarkColor = "#3C6EB9";
    public static string instructionsGreen = "#81D255";
    public static string ControlStripBackground = "#AAFFFFFF";
    public static string SyllablesBlue = "#007AFF";
    public static string SyllablesRed = "#FF0000";
    public static string SyllablesGreen = "#00FF00";
    public static string SyllablesDarkBlue = "#001047";
    public static string ColorContinueButtonRed = "#EB3D00";
    public static string ColorContinueButtonBlue = "#6DCFF6";
    #endregion
}
}
