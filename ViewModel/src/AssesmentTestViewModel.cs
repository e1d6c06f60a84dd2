/*
 * Decides whether a student should be shown an assessment test, and collects one assessment book
 * per topic for the current language. It also supplies result-screen strings chosen by user type.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Common;
using Common.Enums;

namespace ViewModel
{
    public class AssesmentTestViewModel : BaseViewModel
    {
        /// <summary>
        /// Starts false; nothing in this class changes it.
        /// </summary>
        public static bool IsAssesmentTestShown = false;
        public static bool IsShouldAssesmentTestShown
        {
            get
            {
                // The null check on CurrentUser comes first, so the later member calls never run
                // on a null user. A language entry that is missing makes the result false.
                return CurrentUser != null 
                    && IsAssesmentNeeded
                    && CurrentUser.UserEnumType == UserType.Student
                    && CurrentUser.GetLanguage((Language)CurrentUser.CurrentLanguageID) != null
                    && CurrentUser.GetLanguage((Language)CurrentUser.CurrentLanguageID).IsAssessmentTestNeeded;
            }
        }
        public static string StrResultsAreAlmostReady
        {
            get
            {
                return CurrentUser.UserEnumType == UserType.Student
                    ? LocalizedString("testbookVM_ResultsAreAlmostReady")
                    : LocalizedString("homeAccessVM_PleaseWait");
            }
        }
        public static string StrRecordingWasNotWellUnderstood
        {
            get
            {
                return CurrentUser.UserEnumType == UserType.Student
                    ? LocalizedString("testbookVM_RecordingWasNotWellUnderstood")
                    : LocalizedString("testbookVM_TeacherResults_RecordingCouldNotBeAnalysed");
            }
        }
        public static string StrRecordingWasNotUploaded
        {
            get
            {
                return CurrentUser.UserEnumType == UserType.Student
                    ? LocalizedString("testbookVM_RecordSending")
                    : LocalizedString("testbookVM_RecordSending");
            }
        }

        /// <summary>
        /// Reads the shared book-choice dictionary, grouped by language and then topic, and returns
        /// one book per topic that has any assessment book.
        /// </summary>
        public List<BookChoiceViewModel> GetAssementsTestBooks()
        {
	        try
	        {
                var bcvmDictionary = BookChooserViewModel.GetBookChoiceVMDictionary();

                // An unknown language yields an empty dictionary, and so an empty result list.
                var langDictionary = bcvmDictionary.ContainsKey(CurrentLanguage)
                                         ? bcvmDictionary[CurrentLanguage]
                                         : new ConcurrentDictionary<int, ConcurrentDictionary<int, BookChoiceViewModel>>()
                                             ;

                var bookChoiceVms = new List<BookChoiceViewModel>();
                foreach (KeyValuePair<int, ConcurrentDictionary<int, BookChoiceViewModel>> topicBooksDict in langDictionary)
                {
                    // Keeps only assessment-test books whose reading level is zero or higher.
                    var levelDicts = topicBooksDict.Value.Where(s => s.Value.BookType == BookType.AssessmentTest && s.Value.ReadingLevel >= 0);
                    if (levelDicts.Any())
                    {
	                    // Takes the last matching book that the enumeration yields, so each topic
	                    // contributes exactly one entry.
	                    BookChoiceViewModel bookChoiceVm = levelDicts.Select(s => s.Value).LastOrDefault();
	                    bookChoiceVms.Add(bookChoiceVm);
                    }
                }

                return bookChoiceVms;
            }
            catch (Exception ex)
            {
                // Any exception is logged and an empty list is returned, so callers never receive
                // null.
                LogWriter.LogMessage("AssesmentTestController error: " + ex.Message, LogVerbosity.DEV);
                return new List<BookChoiceViewModel>();
            }
        }
    }
}
