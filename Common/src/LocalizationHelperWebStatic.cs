/*
 * Maps between culture names such as "en-GB" and integer language IDs, and exposes the list of
 * selectable languages. CultureToLanguageId reads the first and second hyphen-separated parts of a
 * culture name; LanguageIdToCulture goes the other way by casting the ID to Enums.Language. The
 * two methods share no state. AvailableLanguages is built once, when the class is first used.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Common;

public static class LocalizationHelperWebStatic
{
    /// <summary>
    /// Returns 1 for any name whose parts match none of the five codes. The first switch's default
    /// sets 1 and so replaces the initial 2; for example "fr-FR" gives 1.
    /// </summary>
    public static int CultureToLanguageId(string cultureName)
    {
        var languageId = 2;
        // A null cultureName throws here. An empty one splits into a single empty part, which
        // reaches the default case and yields 1.
        var words = cultureName.Split('-');

        if (words != null)
        {
            // The part is lowercased but not trimmed, so " de-DE" with a leading space matches no
            // case and gives 1. Only the length test below uses the trimmed name.
            switch (words[0].ToLower())
            {
                case "en":
                    languageId = 1;
                    break;

                case "de":
                    languageId = 2;
                    break;

                case "es":
                    languageId = 3;
                    break;

                case "ru":
                    languageId = 4;
                    break;

                case "uk":
                    languageId = 5;
                    break;

                default:
                    languageId = 1;
                    break;
            }

            // A second part that names a language overrides the first. "de-de" gives 2, "en-GB"
            // gives 1, and "uk-UA" or "de-AT" keep the first part's language because "ua" and "at"
            // match no case. Names of four characters or fewer, such as "de-x", keep the first-part
            // result.
            if (cultureName.Trim().Length > 4 && words.Length > 1)
            {
                switch (words[1].ToLower())
                {
                    case "en":
                        languageId = 1;
                        break;

                    case "de":
                        languageId = 2;
                        break;

                    case "es":
                        languageId = 3;
                        break;

                    case "ru":
                        languageId = 4;
                        break;

                    case "uk":
                        languageId = 5;
                        break;

                    default:
                        break;
                }
            }
        }

        return languageId;
    }

    public static string LanguageIdToCulture(int languageId)
    {
        // Any ID that is not one of the five enum members, such as 0 or 99, keeps this fallback
        // string.
        var culture = "en-uk";

        switch (((Enums.Language)languageId))
        {
            case Enums.Language.English:
                culture = "en-GB";
                break;

            case Enums.Language.German:
                culture = "de-de";
                break;

            case Enums.Language.Spanish:
                culture = "es-es";
                break;

            case Enums.Language.Russian:
                culture = "ru-ru";
                break;

            case Enums.Language.Ukrainian:
                culture = "uk-UA";
                break;
        }

        return culture;
    }

    /// <summary>
    /// Each Title is the native name of the neutral parent culture, so "de-de" yields the name of
    /// "de". The list is created in the type initializer, so a CultureInfo failure surfaces on
    /// first use of the class. The setter lets callers replace the whole list.
    /// </summary>
    public static List<Language> AvailableLanguages { get; set; } = new List<Language>
        {
            new Language { ID = (int)Enums.Language.German, Title = new CultureInfo("de-de").Parent.NativeName },
            new Language { ID = (int)Enums.Language.English, Title = new CultureInfo("en-us").Parent.NativeName },
            new Language { ID = (int)Enums.Language.Russian, Title = new CultureInfo("ru-RU").Parent.NativeName },
            new Language { ID = (int)Enums.Language.Spanish, Title = new CultureInfo("es-es").Parent.NativeName },
            new Language { ID = (int)Enums.Language.Ukrainian, Title = new CultureInfo("uk-UA").Parent.NativeName },
        };
}
