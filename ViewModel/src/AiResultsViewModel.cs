/*
 * Gathers speech-recognition results for a book's pages, picks the best one, and turns it into
 * numbers, labels, a colour and a feedback mode for the results screen. InitDataAsync runs
 * InitAiResults on a background thread, retrying after a delay until nothing is queued, no
 * recording is incomplete, and results cover every recording. InitAiResults counts each page's
 * recording metadata. Only when every recording is complete does it fetch the book's results and
 * hand them to DoProccessASRs. DoProccessASRs sorts those results into queued, problem and checked
 * pages and records the one flagged best. The number properties read BestAsrModel and fall back to
 * zero when it is missing or negative.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using Common;
using Common.Enums;
using Model;
using MobileDAL;
using System.Threading.Tasks;

namespace ViewModel
{
    public class AiResultsViewModel : BaseViewModel, IPostInitViewModel
    {
	    private Stopwatch stopwatch = new Stopwatch();

        /// <summary>
        /// Ten entries keyed 0 to 9. GetLatestPercentColor indexes this table by position.
        /// </summary>
        public readonly static Dictionary<int, string> ColorsHex = new Dictionary<int, string>() {
            { 0, "#F7C000" },
            { 1, "#F7D500" },
            { 2, "#F7EA00" },
            { 3, "#F0F700" },
            { 4, "#DBF700" },
            { 5, "#C6F700" },
            { 6, "#9DF700" },
            { 7, "#74F700" },
            { 8, "#4BF700" },
            { 9, "#4BC400" }
        };
        public const string BlueColorHex = "#007AFF";
        public const string NotActiveColor = "#C6C6C6";

        /// <summary>
        /// Set by DoProccessASRs to the result flagged IsBestResult; if several are flagged, the
        /// last one seen wins. Reprocessing does not clear it, so it keeps its previous value when
        /// no result is flagged.
        /// </summary>
        public belveDexASR BestAsrModel;

        public BookViewModel _bookViewModel;

	    /// <summary>
	    /// Keyed by page index. Dictionary.Add throws on a repeated index, and inside InitAiResults
	    /// that exception is caught and logged.
	    /// </summary>
	    public Dictionary<int, belveDexASR> DataPageResults = new Dictionary<int, belveDexASR>();
        
        public List<int> RecordInQuery = new List<int>();
        public List<int> RecordUploading = new List<int>();
        public List<int> RecordsNotComplite = new List<int>();
        public List<int> ProblemPages = new List<int>();
        public List<int> CheckedPages = new List<int>();
        /// <summary>
        /// Stays -1 until a best result is found.
        /// </summary>
        public int CheckedPageId = -1;
	    public bool CannotRecognizedBook = false;
        public bool AllPagesNotComplete = false;

        public int RecordsCount = 0;
        public int AsrCount = 0;

        public List<int> PageNumbers = new List<int>();

        public bool IsFeedBackAvalible => IsTaskForFeedbackComplited && FeedbackMode > 0;

        public bool IsTaskForFeedbackComplited
        {
            get
            {
                // All four conditions must hold. The last three depend on _bookViewModel, which
                // only the BookViewModel constructor sets.
                bool ok = CurrentUser.UserEnumType == UserType.Student
                      && _bookViewModel.IsQuestionsCompleted
                      && _bookViewModel.IsMore30PercentRecorded()
                      && _bookViewModel.RecordedBookPages >= 2;
                return ok;
            }
        }
        /// <summary>
        /// The checks run in order and the first that matches wins: -1 with no model, 1 when
        /// accuracy is at or below 86, 2 when speed is under 100, 3 when comprehension is under 60,
        /// otherwise 0. For example, accuracy 90, speed 120 and comprehension 50 give 3.
        /// </summary>
        public int FeedbackMode
        {
            get
            {
                if (BestAsrModel == null) return -1;
                if (BestAsrModel.PercentCorrectReadingWords <= 86)
                {
                    return 1; // "Gr01_01_ZeroLevelWellDone.svg";
                }

                if (BestAsrModel.ReadSpeed < 100) return 2;
                if (Comprehension < 60) return 3;
                return 0;
            }
        }

        public Dictionary<int, string> GetFeedbackSVGNames()
        {
            // Keys 1 to 3 follow the feedback mode. Modes 0 and -1 fall through to null.
            switch (FeedbackMode)
            {
                case 1: return new Dictionary<int, string>()
                {
                    {1, "Gr01_01_ZeroLevelWellDone.svg"},
                    {2, "Gr01_02_Target.svg"},
                    {3, "Gr01_03_DirectionalFingerTracking.svg"}
                };
                case 2: return new Dictionary<int, string>()
                {
                    {1, "Gr02_01_CheckmarkAccuracy.svg"},
                    {2, "Gr02_02_Coach2.svg"},
                    {3, "Gr02-03_RepeatedReading.svg"}
                };
                case 3: return new Dictionary<int, string>()
                {
                    {1, "Gr03_01_CheckmarkSpeed.svg"},
                    {2, "Gr03_02_Detective.svg"},
                    {3, "Gr03_03_ScanningText.svg"}
                };
            }

            return null;

        }

        public Dictionary<int, string> GetFeedbackTextList()
        {
            // Same modes as the image names. Key 3 holds the strategy title, so it sits between
            // the second and third body texts.
            switch (FeedbackMode)
            {
                case 1:
                {
                    return new Dictionary<int, string>()
                    {
                        {1, LocalizedString("feedbackAI_Group01Text1")},
                        {2, LocalizedString("feedbackAI_Group01Text2")},
                        {3, LocalizedString("feedbackAI_Group01StrategyTitle")},
                        {4, LocalizedString("feedbackAI_Group01Text3")},
                    };
                }
                case 2:
                {
                    return new Dictionary<int, string>()
                    {
                        {1, LocalizedString("feedbackAI_Group02Text1")},
                        {2, LocalizedString("feedbackAI_Group02Text2")},
                        {3, LocalizedString("feedbackAI_Group02StrategyTitle")},
                        {4, LocalizedString("feedbackAI_Group02Text3")},
                    };
                }
                case 3:
                {
                    return new Dictionary<int, string>()
                    {
                        {1, LocalizedString("feedbackAI_Group03Text1")},
                        {2, LocalizedString("feedbackAI_Group03Text2")},
                        {3, LocalizedString("feedbackAI_Group03StrategyTitle")},
                        {4, LocalizedString("feedbackAI_Group03Text3")},
                    };
                }
            }

            return null;
        }

        public string StrWordsPerMinute { get; } = LocalizedString("testbookVM_NoOfWordsPerMin");
        public string StrComprehension { get; set; } = LocalizedString("testbookVM_Comprehension");
        public string StrCorrectReadWords { get; } = LocalizedString("testbookVM_CorrectReadWordsPerMin");
        public string StrPauses { get; } = LocalizedString("testbookVM_Pauses");
        public string StrOmission { get; } = LocalizedString("testbookVM_Omission");
        public string StrSubstitutions { get; } = LocalizedString("testbookVM_Substitutions");
        public string StrRepetitions { get; } = LocalizedString("testbookVM_Repetitions");
        public string StrReadingAccuracy { get; } = LocalizedString("testbookVM_Results_ReadingAccuracy");

        /// <summary>
        /// Needs _bookViewModel, which the list-taking constructor leaves null.
        /// </summary>
        public string StrBackToBook => $"{LocalizedString("level")} {_bookViewModel.ReadingLevel}, {_bookViewModel.Title}";

        public static string StrResultsAreAlmostReady
        {
            get
            {
                return CurrentUser.UserEnumType == UserType.Student
                    ? LocalizedString("testbookVM_ResultsAreAlmostReady")
                    : LocalizedString("homeAccessVM_PleaseWait");
            }
        }

        public AiResultsViewModel(BookViewModel bookViewModel, List<int> pageNumbers =null)
        {
	        _bookViewModel = bookViewModel;
            // With no explicit page list, the book's own page numbers are used.
            PageNumbers = pageNumbers ?? bookViewModel.PageNumbers;
        }

        public AiResultsViewModel(List<belveDexASR> belveDexAsrs)
        {
	        // Processes the given results at once. PageNumbers stays empty and _bookViewModel
	        // stays null, so a later InitAiResults counts no recordings.
	        if(belveDexAsrs!=null)
                DoProccessASRs(belveDexAsrs);
        }

        /// <summary>
        /// Returns the colour at position num-1, or null when num is 0 or less. In magic-number
        /// mode num is MagicNumber and the colour comes from ColorsHex, capped at the last entry.
        /// Otherwise num is the percent divided by 10, truncated, and the colour is always blue.
        /// Example: a percent of 70 gives num 7, so the result is blue; a magic number of 5 gives
        /// ColorsHex[4].
        /// </summary>
        public string GetLatestPercentColor()
        {
            double percent = PercentCorrectReadingWords;
            int num = IsUseMagicNumber ? MagicNumber : (int)(percent == 0 ? 0 : percent / ColorsHex.Count);
            string color = null;
            for (int i = 0; i < ColorsHex.Count; i++)
            {
                string fillColor = IsUseMagicNumber ? ColorsHex[i] : BlueColorHex;
                if (i < num)
                {
                    color = fillColor;
                }
                else
                {
                    break;
                }
            }

            return color;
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
        public static string StrRecordingsInAQueue
        {
            get
            {
                return CurrentUser.UserEnumType == UserType.Student
                    ? LocalizedString("testbookVM_RecordingsInAQueueComeBackLater")
                    : LocalizedString("testbookVM_PleaseWaitOrCheckResultsLater");
            }
        }
        public string StrLblMagicNumber
        {
            get
            {
                // Uses the same 86 threshold as FeedbackMode and IsUseMagicNumber.
                return BestAsrModel != null && BestAsrModel.PercentCorrectReadingWords > 86
                    ? LocalizedString("testbookVM_Results_ReadingProficiency")
                    : LocalizedString("testbookVM_Results_ReadingAccuracy");
            }
        }
        public string WordsPerMinuteNum =>
            BestAsrModel != null && BestAsrModel.ReadSpeed >= 0 ? BestAsrModel.ReadSpeed.ToString() : 0.ToString();

        public string CorrectReadWordsNum =>
            BestAsrModel != null && BestAsrModel.CorrectWordsReadSpeed >= 0
                ? BestAsrModel.CorrectWordsReadSpeed.ToString()
                : 0.ToString();

        public string ComprehensionNum => _bookViewModel.QuestionPercentCorrect() + "%";

        public int Comprehension => _bookViewModel.QuestionPercentCorrect();

        public string StrBtnFeedback => LocalizedString("feedbackAI_ButtonLabel");
        /// <summary>
        /// At or below 86 it shows the display percent with "%", clamped at 0. Above 86 it shows
        /// the magic number, clamped at 0. With no model it shows "0%".
        /// </summary>
        public string MagicNumberOrPercent
        {
            get
            {
                return BestAsrModel != null
                    ? BestAsrModel.PercentCorrectReadingWords <= 86
                        ? (BestAsrModel.DisplayPercentCorrectReadingWords < 0
                               ? 0
                               : BestAsrModel.DisplayPercentCorrectReadingWords) + @"%"
                        : (BestAsrModel.MagicNumber < 0 ? 0 : BestAsrModel.MagicNumber).ToString()
                    : 0 + @"%";
            }
        }

        /// <summary>
        /// Static form of MagicNumberOrPercent, rounding half away from zero. For example, 72.5
        /// gives "73%", while a percent of 90 with magic number 4 gives "4".
        /// </summary>
        public static string GetMagicNumberOrPercent(double percent, int magicNumber)
        {
            return percent <= 86
                ? (Math.Round(percent, MidpointRounding.AwayFromZero) < 0
                    ? 0
                    : Math.Round(percent, MidpointRounding.AwayFromZero)) + @"%"
                : (magicNumber < 0 ? 0 : magicNumber).ToString();
        }

        public int MagicNumber =>
            BestAsrModel != null && BestAsrModel.MagicNumber >= 0 ? BestAsrModel.MagicNumber : 0;

        public int PauseCount => BestAsrModel != null && BestAsrModel.Pauses >= 0 ? BestAsrModel.Pauses : 0;
        public int Substitutions => BestAsrModel != null && BestAsrModel.Substitutions >= 0 ? BestAsrModel.Substitutions : 0;
        public int Repetitions => BestAsrModel != null && BestAsrModel.Repetitions >= 0 ? BestAsrModel.Repetitions : 0;

        public double PercentCorrectReadingWords =>
            BestAsrModel != null && BestAsrModel.PercentCorrectReadingWords >= 0
                ? BestAsrModel.PercentCorrectReadingWords
                : 0;
        public bool IsUseMagicNumber => PercentCorrectReadingWords > 86;

        public Task<bool> InitDataAsync()
        {
            // Defaults to 4 retries 2500 ms apart.
            return InitDataAsync(4, 2500);
        }

        public async Task<bool> InitDataAsync(int maxTryCount, int daleyMs)
        {
			// The loop condition is checked after the count is raised. With maxTryCount 4,
			// InitAiResults runs up to 5 times with 4 sleeps, about 10 seconds of waiting.
			// Thread.Sleep blocks a thread-pool thread, not the caller.
			await Task.Run(() =>
			{
				try
				{
					stopwatch.Reset();
					stopwatch.Start();
					int tryCnt = 0;
					do
					{
						if (tryCnt > 0) Thread.Sleep(daleyMs);
						InitAiResults();
						tryCnt++;
						LogMessage($"InitAiResults tryCnt: {tryCnt} time: {stopwatch.ElapsedMilliseconds}", LogVerbosity.DEV);
						// wait till os uploaded records in Queue
						LogMessage("RecordInQuery.Count: " + RecordInQuery.Count, LogVerbosity.DEV);
                        // Stops early once nothing is queued, every recording has a result, and no
                        // recording is incomplete.
                        if (RecordInQuery.Count <= 0 && RecordsCount <= AsrCount && RecordsNotComplite.Count<=0) break;
					} while (tryCnt <= maxTryCount);

					stopwatch.Stop();
					LogMessage($"InitAiResults time sammary: {stopwatch.ElapsedMilliseconds}", LogVerbosity.DEV);
				}
				catch (Exception ex)
				{
					stopwatch.Stop();
					LogMessage("InitAiResults error: " + ex.Message, LogVerbosity.DEV);
				}
			});

	        // Returns true even after an exception or after retries run out, so callers must read
	        // the lists and flags to learn the outcome.
	        return true;
        }

        public void InitAiResults()
        {
            try
            {

                // Everything is reset on each attempt, so counts do not add up across retries.
                RecordInQuery.Clear();
                RecordUploading.Clear();
                ProblemPages.Clear();
                CheckedPages.Clear();
                DataPageResults.Clear();
                RecordsNotComplite.Clear();

                CannotRecognizedBook = false;
                AllPagesNotComplete = false;

                RecordsCount = 0;
                AsrCount = 0;

                // Skips page numbers of 0 or less, and counts only metadata whose PageIndex is
                // positive.
                foreach (var i in  PageNumbers.Where(s=>s>0))
	            {
                     var recData  = BookRecordingViewModel.GetPageRecMetaData(i);
                    if (recData != null && recData.PageIndex > 0)
                    {
                        RecordsCount++;
                        if (!recData.IsComplete) RecordsNotComplite.Add(recData.PageIndex);
                    }
                }

                // Results are fetched only when there is at least one recording and none is
                // incomplete. Otherwise AsrCount stays 0.
                if (RecordsCount > 0 && RecordsNotComplite.Any() == false)
                {//find the best result
                    var list = BookRecordingViewModel.GetASRsForBook(_bookViewModel.ID);
                    AsrCount = list.Count;

                    DoProccessASRs(list);
                }

                // Also true when there are no recordings at all, since 0 equals 0.
                AllPagesNotComplete = RecordsNotComplite.Count == RecordsCount;


            }
            catch (Exception e)
            {
                LogMessage("Error: Processing ASR result " + e.Message, LogVerbosity.DEV);
            }

        }

	    public void DoProccessASRs(List<belveDexASR> asrInfos)
	    {
		    RecordInQuery.Clear();
		    RecordUploading.Clear();
		    ProblemPages.Clear();
		    CheckedPages.Clear();
		    DataPageResults.Clear();
            RecordsNotComplite.Clear();

            CannotRecognizedBook = false;
            AllPagesNotComplete = false;

			foreach (var asr in asrInfos)
            {
	            // A state below -1000 counts as queued, any other negative state as a problem, and
	            // a state of zero or more as a checked result.
	            if (asrInfos == null || asr.RecognizedState < -1000)
	            {
                    RecordInQuery.Add(asr.PageIndex);
                }
	            else if (asr.RecognizedState < 0)
	            {
		            ProblemPages.Add(asr.PageIndex);
                }
	            else
	            {
                    // Add throws if the list holds two results for one page.
                    DataPageResults.Add(asr.PageIndex, asr);
                    CheckedPages.Add(asr.PageIndex);
                    if (asr.IsBestResult)
                    {
                        BestAsrModel = asr;
                        CheckedPageId = asr.PageIndex;
                    }
                }
            }

            // An empty list gives 0 >= 0, so the book is marked as not recognizable.
            CannotRecognizedBook = ProblemPages.Count >= asrInfos.Count();
        }

	    /// <summary>
	    /// Returns the first problem page if there is one. Otherwise it walks the checked results,
	    /// starting from the first one met. In mode 2, any page at or below 86 accuracy replaces
	    /// the pick; if the current pick is above 86, a slower page replaces it. In other modes,
	    /// the page with lower accuracy wins. Ties keep the earlier pick, and with no results the
	    /// method returns -1.
	    /// </summary>
	    public int GetPageInxForFeedback()
	    {
            int pageInx = -1;
            belveDexASR asr = null;
		    if (ProblemPages.Any())
		    {
			    pageInx = ProblemPages.FirstOrDefault();
		    }
		    else
		    {
			    foreach (KeyValuePair<int, belveDexASR> res in DataPageResults)
			    {
				    if (pageInx != -1)
				    {
					    if (FeedbackMode == 2)
					    { 
						    if (res.Value.PercentCorrectReadingWords <= 86)
						    {
							    pageInx = res.Key;
							    asr = res.Value;
						    }
						    else if (asr.PercentCorrectReadingWords > 86 && 
						             res.Value.ReadSpeed <  asr.ReadSpeed)
						    {
							    pageInx = res.Key;
							    asr = res.Value;
						    }
					    }
					    else if (res.Value.PercentCorrectReadingWords < asr.PercentCorrectReadingWords)
					    {
						    pageInx = res.Key;
						    asr = res.Value;
					    }
                    }
				    else
				    {
					    pageInx = res.Key;
					    asr = res.Value;
				    }
                }
		    }

		    return pageInx;
	    }
    }
}
