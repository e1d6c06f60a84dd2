/*
 * Runs an incremental school search for the find-school screen. Search takes each keystroke's
 * text; when no search is running, it starts one background thread. That thread fetches matching
 * schools, caches them by text and country, and reports through the static Searched event until
 * the text stops changing. The search state, cache and events are static, so all instances and the
 * worker thread share them. Handlers run on the worker thread as well as on the caller's.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using Common;
using System.Threading;
namespace ViewModel
{
    public class FindSchoolViewModel : BaseViewModel
    {
        public enum Controls
        {
            btnBack, btnCountry, resultsTable, btnAddSchool, searchBar, lblFindSchool, lblCantFindSchool, bottomToolBbar
        }


        public string StrSearchBarPH;
        public string StrBtnAddSchool;
        public string StrlblFindSchool;
        public string StrLblCannotFindSchool;
        public string StrConfirmEmail;
        public string StrUserValidationError;
        public string StrTitle;

        Dictionary<Controls, VMRectangle> _frames;

        /// <summary>
        /// True while a worker thread owns the search loop; set by Search and cleared by the worker
        /// when the text stops changing.
        /// </summary>
        static bool _isSearching = false;
        // Held while the searching flag is tested and set, by the screen and by the worker thread.
        static readonly object _searchLock = new object();

        public delegate void SearchHandler(List<ISchool> results, string prefix);
        /// <summary>
        /// A null list and null prefix mean nothing new to show; this is raised for skipped,
        /// unchanged, failed and finished searches.
        /// </summary>
        public static event SearchHandler Searched;

        /// <summary>
        /// Results are cached per key of text and country ID, so switching country does not reuse
        /// another country's list.
        /// </summary>
        static ConcurrentDictionary<string, List<ISchool>> searchDict { get; set; } = new ConcurrentDictionary<string, List<ISchool>>();
        public delegate void WorkingHandler();
        public static event WorkingHandler Worked;


        public FindSchoolViewModel(double screenX, double screenY)
        {
            InitFrames(screenX, screenY);
            InitStrings();
            // Each new instance replaces the shared cache and resets the running flag.
            searchDict = new ConcurrentDictionary<string, List<ISchool>>();
            _isSearching = false;
        }

        void InitStrings()
        {
            StrConfirmEmail = LocalizedString("findSchoolVM_checkEmail");
            StrUserValidationError = LocalizedString("findSchoolVM_error");
            StrBtnAddSchool = LocalizedString("findSchoolVM_addSchool");
            StrLblCannotFindSchool = LocalizedString("findSchoolVM_cantFind");
            StrTitle = LocalizedString("findSchoolVM_FindSchool");
            StrSearchBarPH = LocalizedString("findSchoolVM_SearchBarPH");
        }

        public string StrBtnCountry { get { return CurrentCountry.Name2; } }


        static string _currentSearchText = "";

        /// <summary>
        /// Text is lowercased and trimmed first. A worker starts only if none is running and the
        /// text is empty or at least three characters; "ab" with no worker just raises
        /// Searched(null, null). If a worker is running, the new text is picked up by its next
        /// pass.
        /// </summary>
        public static void Search(string searchText)
        {
            lock (_searchLock)
            {
                _currentSearchText = searchText.ToLower().Trim();
                if (!_isSearching && (_currentSearchText == "" || _currentSearchText.Length > 2))
                {
                    _isSearching = true;
                    new Thread(() => { Search(); }).Start();
                }
                else if (Searched != null)
                {
                    Searched(null, null);
                }
            }


        }

        public static void ClearCache()
        {
            searchDict.Clear();
        }

        /// <summary>
        /// Each pass compares the text it last searched with the current text and serves a change
        /// from the cache or the server. It then sleeps 500 ms and continues only if the text
        /// changed meanwhile.
        /// </summary>
        static void Search()
        {
            try
            {
                List<ISchool> schools;
                string previousSearchText = string.Empty;

                // For example, text "lin" with country ID 5 gives the key "lin_5".
                string key = _currentSearchText + "_" + CurrentCountry.ID.ToString();
                while (_isSearching)
                {
                    if (previousSearchText != _currentSearchText)
                    {
                        previousSearchText = _currentSearchText;
                        key = previousSearchText + "_" + CurrentCountry.ID.ToString();
                        if (searchDict.TryGetValue(key, out schools))
                        {
                            if (Searched != null)
                            {
                                Searched(schools, _currentSearchText);
                            }
                        }
                        else
                        {
                            // A server call happens only on a cache miss; a null reply is not
                            // cached and is reported as no results.
                            schools = GetSchools(previousSearchText);
                            if (schools != null)
                            {
                                if (searchDict.ContainsKey(key))
                                {
                                    searchDict[key] = schools;
                                }
                                else
                                {
                                    searchDict.TryAdd(key, schools);
                                }
                                if (Searched != null)
                                {
                                    Searched(schools, previousSearchText);
                                }
                            }
                            else
                            {
                                if (Searched != null)
                                {
                                    Searched(null, null);
                                }
                            }
                        }
                    }
                    else
                    {
                        if (Searched != null)
                        {
                            Searched(null, null);
                        }
                    }

                    Thread.Sleep(500);
                    // Testing and resetting under the lock means a Search call that changes the
                    // text at this moment either keeps the loop running or finds the flag cleared
                    // and starts a new worker.
                    lock (_searchLock)
                        _isSearching = previousSearchText != _currentSearchText;
                }
                if (Searched != null)
                {
                    Searched(null, null);
                }

            }
            catch (System.Exception e)
            {
                // Clears the flag so the next Search can start a new worker.
                _isSearching = false;
                if (Searched != null)
                {
                    Searched(null, null);
                }
                LogMessage("FindSchoolViewModel.Search error: " + e.Message, Common.LogVerbosity.ERROR);
            }
        }

        /// <summary>
        /// Wraps any failure in a new exception prefixed with the method name, which the worker's
        /// catch then logs.
        /// </summary>
        public static List<ISchool> GetSchools(string prefix = "")
        {
            try
            {
                MobileDAL.EvdeLixClient client = new MobileDAL.EvdeLixClient();

                int currentCountryID = CurrentCountry.ID;

                return client.GetSchools(currentCountryID, CurrentInstructionLanguageID, prefix, CurrentLocation);
            }
            catch (System.Exception e)
            {
                throw new System.Exception("FindSchoolsVM.GetSchools-" + e.Message);
            }
        }

        public VMRectangle GetFrame(Controls control)
        {
            return _frames[control];
        }

        public void InitFrames(double screenX, double screenY)
        {
            _frames = new Dictionary<Controls, VMRectangle>();

            // Given on a 1024 by 768 reference screen; the results table fills from y 100 to 668.
            // Only these three controls have frames, so GetFrame throws for the rest.
            _frames.Add(Controls.searchBar, CalculateFrame(screenX, screenY, 1024, 768, new VMRectangle(0, 50, 1024, 50)));
            _frames.Add(Controls.resultsTable, CalculateFrame(screenX, screenY, 1024, 768, new VMRectangle(0, 100, 1024, 568)));
            _frames.Add(Controls.bottomToolBbar, CalculateFrame(screenX, screenY, 1024, 768, new VMRectangle(0, 678, 1024, 100)));
        }
    }
}
