/*
 * Supplies the languages on offer, the selected one by ID, and ChangeLanguage to switch by ID;
 * SaveState defaults to true when omitted.
 */
using System.Collections.Generic;

namespace Common {
    public interface ILanguageStripDelegate {
        int SelectedLanguageID { get; }
        List<ILanguage> AvailableLanguages { get; }
        void ChangeLanguage(int langID, bool SaveState = true);
    }
}
