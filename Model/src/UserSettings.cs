/*
 * Holds one user's reading display settings (word and background colors, fade times, timestamp
 * editing) as a data contract with a JSON view, and maps a language, a font choice and a style to
 * a font name. Every font lookup swaps Font.Default for the result of GetFontType, then switches
 * on the font and on the shared static CurrentPlatform, returning an asset path on Android and a
 * family name elsewhere. InstructionsFont takes its value from GetInstructionsFont when the object
 * is built, so it reflects the platform set at that moment.
 */
using Common.Enums;
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

namespace Model
{
    /// <summary>
    /// providing a client server data transfer model
    /// </summary>
    [DataContract, Serializable]
    public class UserSettings : Common.ModelBase
    {
        /// <summary>
        /// UserID and ClassID have no initializer, so a new instance starts them at 0 rather than
        /// at the Int32.MinValue sentinel used by the other models here.
        /// </summary>
        [DataMember(Name = "UserID")]
        public int UserID { get; set; }
        [DataMember(Name = "ClassID")]
        public int ClassID { get; set; }
        /// <summary>
        /// A static property shared by all instances and threads; every font lookup below depends
        /// on it. It must be set before instances are built, because InstructionsFont reads it at
        /// construction.
        /// </summary>
        [DataMember(Name = "CurrentPlatform")]
        public static Platform CurrentPlatform { get; set; } = Platform.Unknown;
        /// <summary>
        /// The three color properties store whatever string they are given, with no validation; a
        /// new instance starts from the Common.Colors value on each backing field.
        /// </summary>
        [DataMember(Name = "TouchWordColor")]
        public string TouchWordColor {
            get
            {
                return _touchWordColor;
            }
            set
            {
                    _touchWordColor = value;
            }
        }
        string _touchWordColor = Common.Colors.highlightBlue;
        /// <summary>
        /// Set once per instance, so changing CurrentPlatform later leaves InstructionsFont on
        /// instances that already exist unchanged.
        /// </summary>
        [DataMember(Name = "InstructionsFont")]
        public string InstructionsFont { get; set; } = GetInstructionsFont();
        [DataMember(Name = "HighlightWordColor")]
        public string HighlightWordColor
        {
            get
            {
                return _highlightWordColor;
            }
            set
            {
                    _highlightWordColor = value;
            }
        }
        string _highlightWordColor = Common.Colors.highlightYellow;
        [DataMember(Name = "TextBGColor")]
        public string TextBGColor
        {
            get
            {
                return _textBGColor;
            }
            set
            {
                    _textBGColor = value;
            }
        }
        string _textBGColor = Common.Colors.highlightWhite;
        [DataMember(Name = "FadeInTime")]
        public double FadeInTime
        {
            get
            {
                return _fadeInTime;
            }
            set
            {
                    _fadeInTime = value;
            }
        }
        /// <summary>
        /// Fade times look like milliseconds, but the code above does not state the unit.
        /// </summary>
        double _fadeInTime = 300;
        [DataMember(Name = "FadeOutTime")]
        public double FadeOutTime
        {
            get
            {
                // While EqualFadeTimes is true, the settings screen sets both times from either
                // side; the stored fade-out is read as it is.
                return _fadeOutTime;
            }
            set
            {
                    _fadeOutTime = value;
            }
        }
        double _fadeOutTime = 300;
        /// <summary>
        /// This setter stores only the flag and neither fade setter copies one time into the other,
        /// so the two stored times can differ even while the flag is true.
        /// </summary>
        [DataMember(Name = "EqualFadeTimes")]
        public bool EqualFadeTimes
        {
            get
            {
                return _equalTimes;
            }
            set
            {
                _equalTimes = value;
            }
        }
        bool _equalTimes = true;
        /// <summary>
        /// The start value is DateTime.MinValue, so compare against it before treating LogStartedDT
        /// as a real time.
        /// </summary>
        [DataMember(Name = "LogStartedDT")]
        public DateTime LogStartedDT { get; set; } = DateTime.MinValue;

        [DataMember(Name = "EditTimestamps")]
        public bool EditTimestamps { get => _editTimestamps; set => _editTimestamps = value; }
        bool _editTimestamps = false;

        /// <summary>
        /// Because the class carries [DataContract], Json.NET writes only [DataMember] members
        /// under their Name values, so this JSON property is left out of its own output.
        /// </summary>
        public string JSON
        {
            get
            {
                // Newtonsoft serializes public properties, so the static CurrentPlatform is
                // skipped.
                return JsonConvert.SerializeObject(this);
            }
        }

        /// <summary>
        /// Font.Default resolves through GetFontType for the language. The School font depends on
        /// language, and Android receives an asset path instead of a family name.
        /// </summary>
        public string GetItalicFont(Common.Enums.Language lang = Common.Enums.Language.German, Font userFont = Font.Default)
        {
            // GetFontType only returns School or ABeeZee, so the default branch below runs only
            // when a caller passes another Font explicitly.
            Font fontType = (userFont == Font.Default) ? GetFontType(lang) : userFont;
            switch (fontType)
            {
                // German reaches School only when School is passed explicitly, because GetFontType
                // gives ABeeZee for German; every non-German language shares the second School
                // face.
                case Font.School:
                    if (lang == Common.Enums.Language.German)
                    {
                        if (CurrentPlatform == Platform.Android)
                            return "Fonts/Bienchen SAS OpenType.ttf";
                        return "Bienchen SAS OpenType";
                    }
                    if (CurrentPlatform == Platform.Android)
                        return "Fonts/learning_curve_regular_ot_tt.ttf";
                    return "MemimasPro-MediumItalic";
                case Font.ABeeZee:
                    if (CurrentPlatform == Platform.Android)
                        return "Fonts/ABeeZee-Italic.otf";
                    return "ABeeZee-Italic";
                case Font.OpenDyslexic:
                    if (CurrentPlatform == Platform.Android)
                        return "Fonts/OpenDyslexic-Italic.otf";
                    return "OpenDyslexic-Italic";
                // Any other explicit font falls back to ABeeZee, and the italic face matches the
                // ABeeZee case above.
                default:
                    return "ABeeZee-Italic";
            }
        }

        /// <summary>
        /// For ABeeZee the bold variant returns the regular face; School has the same face in every
        /// style.
        /// </summary>
        public string GetBoldFont(Common.Enums.Language lang = Common.Enums.Language.German, Font userFont = Font.Default)
        {
            Font fontType = (userFont == Font.Default) ? GetFontType(lang) : userFont;
            switch (fontType)
            {
                case Font.School:
                    if (lang == Common.Enums.Language.German)
                    {
                        if (CurrentPlatform == Platform.Android)
                            return "Fonts/Bienchen SAS OpenType.ttf";
                        return "Bienchen SAS OpenType";
                    }
                    if (CurrentPlatform == Platform.Android)
                        return "Fonts/learning_curve_regular_ot_tt.ttf";
                    return "MemimasPro-MediumItalic";
                // Only OpenDyslexic has a separate bold file here, so asking for bold ABeeZee
                // looks the same as the regular face.
                case Font.ABeeZee:
                    if (CurrentPlatform == Platform.Android)
                        return "Fonts/ABeeZee-Regular.otf";
                    return "ABeeZee-Regular";
                case Font.OpenDyslexic:
                    if (CurrentPlatform == Platform.Android)
                        return "Fonts/OpenDyslexic-Bold.otf";
                    return "OpenDyslexic-Bold";
                default:
                    return "ABeeZee-Regular";
            }
        }

        public string GetBoldItalicFont(Common.Enums.Language lang = Common.Enums.Language.German, Font userFont = Font.Default)
        {
            Font fontType = (userFont == Font.Default) ? GetFontType(lang) : userFont;
            switch (fontType)
            {
                case Font.School:
                    if (lang == Common.Enums.Language.German)
                    {
                        if (CurrentPlatform == Platform.Android)
                            return "Fonts/Bienchen SAS OpenType.ttf";
                        return "Bienchen SAS OpenType";
                    }
                    if (CurrentPlatform == Platform.Android)
                        return "Fonts/learning_curve_regular_ot_tt.ttf";
                    return "MemimasPro-MediumItalic";
                // ABeeZee returns the same italic face as GetItalicFont; only OpenDyslexic has a
                // separate bold italic file.
                case Font.ABeeZee:
                    if (CurrentPlatform == Platform.Android)
                        return "Fonts/ABeeZee-Italic.otf";
                    return "ABeeZee-Italic";
                case Font.OpenDyslexic:
                    if (CurrentPlatform == Platform.Android)
                        return "Fonts/OpenDyslexic-BoldItalic.otf";
                    return "OpenDyslexic-BoldItalic";
                default:
                    return "ABeeZee-Italic";
            }
        }

        /// <summary>
        /// Static, so callers can use it without an instance. It keeps the same mapping as the
        /// style variants above.
        /// </summary>
        public static string GetFont(Common.Enums.Language lang, Font userFont = Font.Default)
        {
            // For example, GetFont(Language.English) becomes School, and since English is not
            // German, Android gets "Fonts/learning_curve_regular_ot_tt.ttf" and every other
            // platform gets "MemimasPro-MediumItalic".
            Font fontType = (userFont == Font.Default) ? GetFontType(lang) : userFont;
            switch (fontType)
            {
                case Font.School:
                    if (lang == Common.Enums.Language.German)
                    {
                        if (CurrentPlatform == Platform.Android)
                            return "Fonts/Bienchen SAS OpenType.ttf";
                        return "Bienchen SAS OpenType";
                    }
                    if (CurrentPlatform == Platform.Android)
                        return "Fonts/learning_curve_regular_ot_tt.ttf";
                    return "MemimasPro-MediumItalic";
                case Font.ABeeZee:
                    if (CurrentPlatform == Platform.Android)
                        return "Fonts/ABeeZee-Regular.otf";
                    return "ABeeZee-Regular";
                case Font.OpenDyslexic:
                    if (CurrentPlatform == Platform.Android)
                        return "Fonts/OpenDyslexic-Regular.otf";
                    return "OpenDyslexic-Regular";
                default:
                    return "ABeeZee-Regular";
            }
        }

        /// <summary>
        /// English defaults to the School font; every other language uses ABeeZee.
        /// </summary>
        public static Font GetFontType(Common.Enums.Language lang = Common.Enums.Language.German)
        {
            // All four lookups send Font.Default through this method, so changing this mapping
            // changes the default face for every style at once.
            if (lang == Common.Enums.Language.English)
                return Font.School;
            return Font.ABeeZee;
        }

        public static string GetInstructionsFont()
        {
            // iOS and the default case return the same family name, so Platform.Unknown, the
            // starting value of CurrentPlatform, acts like iOS; only Android gets an asset path.
            switch (CurrentPlatform)
            {
                case Platform.iOS:
                    return "belveDex";
                case Platform.Android:
                    return "Fonts/dalmeNia.ttf";
                default:
                    return "belveDex";
            }
        }
    }
}
