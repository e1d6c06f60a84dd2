using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Common
{
    public static class LocalizationHelper
    {
        private static Enums.Language _currentLang;
        private static Dictionary<string, Dictionary<int, string>> _localDict;
        /// <summary>
        /// Texts are nested by text name, then by language code.
        /// </summary>
        private static string jsondict =
"{\r\n  \"MollieBankReturnURL\": {\r\n    \"ltLT\": \"Banks/MollieReturn\",\r\n    \"defaultLT\": \"Galite gr²Ú į programÁ\",\r\n    \"en\": \"Return to program after payment\",\r\n    \"ruRU\": \"Azz123\"\r\n  },\r\n  \"MollieBackReturnUrlInforTextShort\": {\r\n    \"ltLT\": \"Programa tÁsiasis statymĆ apmok˙jimo puslapy  gali bŻti atmesta arba priimta. Jei statymas atmestas, abonementas b˙s negalioje. ’ia galite nurodyti kuris puslapis atsidarys naudotojui atgal grŻ┼ús ÁÔ sistem¹ po n│morinimo puslapyje.\",\r\n    \"defaultLT\": \"Galite nurodyti kuri nuoroda atsidarys naudotojui po apmok˙jimo.\",\r\n    \"en\": \"Program basic payment could be rejected or approved in mollies payment page. If payment was rejected subscription will not be valid. Here you can define what link will program customer go back after beeing redirected to Mollie payment page.\",\r\n    \"ruRU\": \"Azz1235\"\r\n  }\r\n}";
        /// <summary>
        /// Returns the whole table of texts, with the outer key as the text name and the inner key
        /// as the language.
        /// </summary>
        public static Dictionary<string, Dictionary<int, string>> GetDictionary(Enums.Language lang)
        {
            // The table is parsed again on every call, so each caller gets its own new dictionary.
            // The shared field holds whichever call finished last. The inner keys are language
            // codes ("en", "ruRU"); each is stored under the id of the language whose culture it
            // names, and codes of no app language are left out.
            Dictionary<string, Dictionary<int, string>> dict = new Dictionary<string, Dictionary<int, string>>();
            foreach (var text in JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(jsondict))
            {
                dict[text.Key] = new Dictionary<int, string>();
                foreach (Language language in LocalizationHelperWebStatic.AvailableLanguages)
                {
                    string culture = LocalizationHelperWebStatic.LanguageIdToCulture(language.ID);
                    foreach (var entry in text.Value)
                    {
                        if (string.Equals(entry.Key, culture.Substring(0, 2), StringComparison.OrdinalIgnoreCase)
                            || string.Equals(entry.Key, culture.Replace("-", ""), StringComparison.OrdinalIgnoreCase))
                        {
                            dict[text.Key][language.ID] = entry.Value;
                        }
                    }
                }
            }
            _localDict = dict;
            return _localDict;
        }
    }
}
