/*
 * Two records for a localization table. A key carries its target dictionary, name, description,
 * audit fields, active and historical flags, and its translations keyed by Enums.Language. Each
 * value carries its language, text, a change reason, audit fields and flagged and historical
 * flags.
 */
using System;
using System.Collections.Generic;

namespace Common {
    public interface ILocalizationEntryKey {
        int ID { get; set; }
        LocalizationTargetDictionary TargetDictionary { get; set; }
        int TargetDictionaryID { get; set; }
        string LocalizationKey { get; set; }
        string Description { get; set; }
        int CreatedByID { get; set; }
        DateTime CreatedDT { get; set; }
        int ModifiedByID { get; set; }
        DateTime ModifiedDT { get; set; }
        bool IsActive { get; set; }
        bool IsHistorical { get; set; }
        /// <summary>
        /// ContainsFlaggedValue and ContainsEmptyValue are read-only, with no setter.
        /// </summary>
        bool ContainsFlaggedValue { get; }
        bool ContainsEmptyValue { get; }
        /// <summary>
        /// Keyed by the Enums.Language enum, while each value records its language as an int
        /// LanguageID.
        /// </summary>
        Dictionary<Enums.Language, ILocalizationEntryValue> Translations { get; set; }
    }

    public interface ILocalizationEntryValue {
        int KeyID { get; set; }
        int LanguageID { get; set; }
        string LocalizationValue { get; set; }
        string ChangeReason { get; set; }
        int CreatedByID { get; set; }
        DateTime CreatedDT { get; set; }
        int ModifiedByID { get; set; }
        DateTime ModifiedDT { get; set; }
        bool IsFlagged { get; set; }
        bool IsHistorical { get; set; }
    }
}
