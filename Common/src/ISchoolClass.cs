/*
 * Contract for a school class: name, grade, school, language, user ID, text and syllable display
 * settings, and its members, kept as an int-keyed dictionary and as student, teacher and parent
 * lists.
 */
using System;

namespace Common
{
    public interface ISchoolClass
    {
        int ID { get; set; }
        string ClassName { get; set; }
        int Grade { get; set; }
        int SchoolID { get; set; }
        int LanguageID { get; set; }
        int UserID { get; set; }
        bool IsDeleted { get; set; }
        bool IsCapitalizedText { get; set; }
        DateTime ModifiedDate { get; set; }
        /// <summary>
        /// Settable, while the three role lists below are read-only.
        /// </summary>
        IMemberDictionary Members { get; set; }
        IMemberList Students { get; }
        IMemberList Teachers { get; }
        IMemberList Parents { get; }

        int SyllablesColorTypeID { get; set; }
    }
}
