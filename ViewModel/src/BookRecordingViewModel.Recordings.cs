/*
 * Keeps the per-page recording metadata of the current user and book, cached in _recordings and
 * built on first read by the Recordings getter. Loading pulls the book overview from the recording
 * client and merges in recordings cached on disk when the server returns no pages. It then
 * reconciles with the server through CheckServer and starts downloads, or checks local files only
 * when offline. ProcessRecs is the reconciling step: it compares server records with local SQLite
 * metadata and with the files in the cached and pending directories, deletes stale files and
 * metadata, and sets each record's IsLocal and IsComplete. Page records take their titles from a
 * default record at page index -1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model;
using Common.Enums;
using MobileDAL;
using Common;

namespace ViewModel
{
    public partial class BookRecordingViewModel : BaseViewModel
    {
        public static Dictionary<int, List<RecMetaData>> ProfileRecordingsByLanguage { get; set; }

        public static Dictionary<int, List<RecMetaData>> RecordingsByLanguage { get; set; }

        /// <summary>
        /// Verbose method to stop null references
        /// </summary>
        public static Dictionary<int, RecMetaData> Recordings
        {
            get
            {
                // Without a recording user the load runs for user int.MinValue.
                int userID = RecordingUser != null ? RecordingUser.ID : int.MinValue;
                if (_recordings == null)
                {
                    int currentBookID = BookID;
                    RecMetaData serverDefRMD = null;
                    // _recordings is assigned before the server check and downloads below run, so
                    // their own reads of Recordings use this set instead of starting another load.
                    _recordings = GetRecordings(userID, currentBookID, out serverDefRMD, Reachability.IsOnline());

                    // When no entry besides the default at page -1 came back, recordings parsed
                    // from cached file names are merged in, keeping server entries on any shared
                    // key, and a NotRecorded update is raised for page -1.
                    if (_recordings.Where(s => s.Value.PageIndex != -1).Count() == 0)
                    {
                        _recordings = _recordings.Concat(GetRecordingsCached(userID, currentBookID).Where(x => !_recordings.ContainsKey(x.Key))).ToDictionary(x => x.Key, x => x.Value);
                        RecordingStateUpdate?.Invoke(userID, currentBookID, -1, UserAVRecordingState.NotRecorded);
                    }

                    if (Reachability.IsOnline())
                    {
                        // The server check is throttled per default title, so reloads within three
                        // seconds skip it.
                        CheckServer(serverDefRMD);
                        if (BookID > 0)
                        {
                            int currentPageIndex = CurrentBookVM == null ? int.MinValue : CurrentBookVM.CurrentPageIndex;
                            // Queued downloads start from the current page onward.
                            DownloadBookRecordings(userID, BookID, currentPageIndex);
                        }
                    }
                    else
                    {
                        // Offline, only the SQLite metadata is checked against files on disk; the
                        // null server list sends ProcessRecs down its local-only branch.
                        ProcessRecs(SQLiteDAC.GetCurrentRecMetaData(serverDefRMD, true), null);
                        RecordingStateUpdate?.Invoke(serverDefRMD.UserID, serverDefRMD.BookID, -1, UserAVRecordingState.NotRecorded);
                    }
                }
               
                return _recordings;
            }
        }


        public static void Clear()
        {
            BookRecordingViewModel.ClearRecordings();
            BookRecordingViewModel.UserViewModel = null;
        }

        public static void ClearRecordings()
        {
            // The next Recordings read reloads everything from the server and disk.
            _recordings = null;
        }

        private static int BookID
        {
            get
            {
                return BaseViewModel.CurrentBookVM != null ? BaseViewModel.CurrentBookVM.ID : int.MinValue;
            }
        }

        /// <summary>
        /// This function is called every time a user is recording a book
        /// and is also used to calculate other functionality - it is very
        /// important that all the moving parts of this function function
        /// as it should.
        /// </summary>
        public static bool InitRecording(UserViewModel uvm = null, AVFileType fileType = AVFileType.MP3)
        {
            // _recordings will be initials in getter
            _recordings = null;

            // A view model whose User is null counts as absent. In that case a logged-in current
            // user is wrapped in a new view model, and any other user type leaves none, so
            // RecordingUser falls back to CurrentUser.
            if (uvm == null || uvm.User == null)
            {
                if (CurrentUser.UserEnumType == Common.Enums.UserType.LoggedInUser)
                {
                    UserViewModel = new UserViewModel(0, 0) { User = CurrentUser };
                }
                else
                {
                    UserViewModel = null;
                }
            }
            else
            {
                UserViewModel = uvm;
            }
            FileType = fileType;
            // Always returns true.
            return true;
        }

        public static bool IsRecordThisPageOnlyWarningDisplayed
        {
            get
            {
                bool isDisplayed = false;
                // User state is reread from SQLite on every get, overwriting the in-memory copy;
                // with no stored state the hint stays hidden.
                CurrentUserViewModel.User.State = SQLiteDAC.GetUserState(CurrentUserViewModel.User.ID);
                if (CurrentUserViewModel.User.State != null)
                {
                    // Shown when the user has no recordings yet, has a single recording made
                    // before the latest login, or made the latest new recording more than seven
                    // days ago. A user with two recordings from yesterday sees nothing.
                    if (CurrentUserViewModel.User.State.RecordingCount < 1)
                    {
                        isDisplayed = true;
                    }
                    else if (CurrentUserViewModel.User.State.RecordingCount < 2 && CurrentUserViewModel.User.State.NewRecordingDT < CurrentUserViewModel.User.State.NewLoggedIn)
                    {
                        isDisplayed = true;
                    }
                    else if (DateTime.UtcNow.AddDays(-7) > CurrentUserViewModel.User.State.NewRecordingDT)
                    {
                        isDisplayed = true;
                    }
                }

                return isDisplayed;
            }
        }

        public static bool IsListenEntireRecordingDisplayed
        {
            get
            {
                bool isDisplayed = false;
                CurrentUserViewModel.User.State = SQLiteDAC.GetUserState(CurrentUserViewModel.User.ID);
                if (CurrentUserViewModel.User.State != null)
                {
                    // The hint can only show when the last listen predates the latest login. A
                    // year before 2000 on the last listen or on the previous login is taken as
                    // never set and shows it; otherwise it shows once the last listen is more than
                    // seven days old.
                    if (CurrentUserViewModel.User.State.LastListenedDT < CurrentUserViewModel.User.State.NewLoggedIn)
                    {
                        if (CurrentUserViewModel.User.State.LastListenedDT.Year < 2000 || CurrentUserViewModel.User.State.LastButOneLoggedIn.Year < 2000)
                        {
                            isDisplayed = true;
                        }
                        else if (DateTime.UtcNow.AddDays(-7) > CurrentUserViewModel.User.State.LastListenedDT)
                        {
                            isDisplayed = true;
                        }
                    }
                }

                return isDisplayed;
            }
        }

        public static bool IsRecordingPageByPageDisplayed
        {
            get
            {
                bool isDisplayed = false;
                CurrentUserViewModel.User.State = SQLiteDAC.GetUserState(CurrentUserViewModel.User.ID);
                if (CurrentUserViewModel.User.State != null)
                {
                    // Same rule as IsListenEntireRecordingDisplayed, but using the last recording
                    // time, and never for flash-card books.
                    if (CurrentBookVM.BookType != Common.Enums.BookType.FlashCard && CurrentUserViewModel.User.State.LastRecordingDT < CurrentUserViewModel.User.State.NewLoggedIn)
                    {
                        if (CurrentUserViewModel.User.State.LastRecordingDT.Year < 2000 || CurrentUserViewModel.User.State.LastButOneLoggedIn.Year < 2000)
                        {
                            isDisplayed = true;
                        }
                        else if (DateTime.UtcNow.AddDays(-7) > CurrentUserViewModel.User.State.LastRecordingDT)
                        {
                            isDisplayed = true;
                        }
                    }
                }

                return isDisplayed;
            }
        }

        public static UserAVRecordingState GetUserAVRecordingState(int index)
        {

            // Checks run in order, so a deleted record reports NotRecorded even while uploading,
            // and an upload only counts while the record is incomplete. A non-local record that is
            // neither deleted nor uploading reports NotRecordedOnThisDevice. The first read of
            // Recordings may load the set.
            if (Recordings == null || !Recordings.ContainsKey(index))
            {
                return UserAVRecordingState.NotRecorded;
            }

            if (Recordings != null && Recordings.ContainsKey(index) && Recordings[index].IsDeleted)
            {
                return UserAVRecordingState.NotRecorded;
            }

            if (Recordings[index].IsUploading && !Recordings[index].IsComplete)
            {
                return UserAVRecordingState.IsUploading;
            }

            if (Recordings[index].IsLocal)
            {
                if (Recordings[index].IsComplete)
                {
                    return UserAVRecordingState.Recorded;
                }
                else
                {
                    return UserAVRecordingState.PartiallyRecorded;
                }
            }
            else
            {
                return UserAVRecordingState.NotRecordedOnThisDevice;
            }
        }       

        public static Dictionary<int, RecMetaData> GetRecordingsForOverview(RecMetaData overview)
        {
            EvdeLixRecordingClient userClient = new EvdeLixRecordingClient();
            // Unlike the Recordings load, this overview request always passes true for the delete
            // flag, and it leaves the cache untouched.
            Dictionary<int, RecMetaData> recordings = userClient.GetBookOverview(overview, true);
            return recordings;
        }

        public static void RemoveRecord(RecMetaData rmd)
        {
            // A default record (page -1) invalidates the whole cache, so the next Recordings read
            // reloads it. The in-memory default is dropped as well when the record has an ID above
            // long.MinValue and the same title.
            if (rmd.PageIndex == -1)
            {
                _recordings = null;
                if (_defaultRMD != null && rmd.ID64 > long.MinValue && rmd.Title == _defaultRMD.Title)
                {
                    _defaultRMD = null;
                }
                
                return;
            }

            // A page entry is removed only when its title matches, so a different recording stored
            // on the same page survives. Emptying the set also drops the in-memory default.
            if (Recordings.ContainsKey(rmd.PageIndex) && rmd.Title == Recordings[rmd.PageIndex].Title)
            {
                Recordings.Remove(rmd.PageIndex);
                if (Recordings != null && Recordings.Count == 0)
                {
                    _defaultRMD = null;
                }
            }
        }

        public static Dictionary<int, RecMetaData> GetRecordings(int userID, int bookID, out RecMetaData rmd, bool isDeleteIfTitleRecordNotFound = true)
        {
            // The default record comes from SQLite or is created fresh. It is requested for the
            // practice context and MP3 type whatever FileType and CurrentFileContext hold.
            rmd = GetDefaultMetaData(userID, bookID, (int)Common.Enums.UserFileContext.Practice, (int)AVFileType.MP3);
            EvdeLixRecordingClient client = new EvdeLixRecordingClient();
            Dictionary<int, RecMetaData> remote = client.GetBookOverview(rmd, isDeleteIfTitleRecordNotFound);
            foreach (RecMetaData recordings in remote.Values)
            {
                // A complete record counts as local when its cached file exists, and an incomplete
                // one when its pending file exists; other records keep whatever IsLocal the client
                // returned.
                if (recordings.IsComplete && File.FileExists(AVManager.CachedPathForRecMetaData(recordings)))
                {
                    recordings.IsLocal = true;
                }
                else if (!recordings.IsComplete && File.FileExists(AVManager.PendingPathForRecMetaData(recordings)))
                {
                    recordings.IsLocal = true;
                }
            }

            // The default is added under its page index (-1) when the server returned none, so
            // GetCurrentPageRecMetaData can derive page titles from it.
            if (!remote.ContainsKey(rmd.PageIndex))
            {
                remote.Add(rmd.PageIndex, rmd);
            }
            return remote;
        }

        public static Dictionary<int, RecMetaData> GetRecordingsCached(int userID, int bookID)
        {
            Dictionary<int, RecMetaData> recordings = new Dictionary<int, RecMetaData>();

            // The sync process is handed this class's file accessor if it has none, before it
            // lists cached files.
            if (AVSynchingProcess.File == null && File != null)
            {
                AVSynchingProcess.File = File;
            }
            string[] files = AVSynchingProcess.CachedRecordings(userID, bookID, (int)FileType);
            if (files != null)
            {
                foreach (string file in files)
                {
                    RecMetaData metaData = RecMetaDataFromFilename(file);
                    if (metaData != null)
                    {
                        // Only real pages are flagged complete and local; a parsed default keeps
                        // its flags. TryAdd keeps the first file found for each page index.
                        if (metaData.PageIndex >= 0)
                        {
                            metaData.IsComplete = true;
                            metaData.IsLocal = true;
                        }
                        recordings.TryAdd(metaData.PageIndex, metaData);
                    }
                }
            }

            return recordings;
        }

        public static void CheckServer(RecMetaData defRMD)
        {
            try
            {
                // Each default title is checked against the server at most once every three
                // seconds: the check time is stored before the work runs, and a title checked more
                // recently returns early. A failure here is only logged, and the check goes ahead.
                DateTime now = DateTime.UtcNow.AddSeconds(-3);
                bool contains = ServerChecks.ContainsKey(defRMD.Title);
                if (!contains || ServerChecks[defRMD.Title] < now)
                {

                    if (!contains)
                    {
                        ServerChecks.Add(defRMD.Title, DateTime.UtcNow);
                    }
                    else
                    {
                        ServerChecks[defRMD.Title] = DateTime.UtcNow;
                    }
                }
                else // already checked, no need to check again
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.LogMessage("CheckServer timestamping error: " + ex.Message, LogVerbosity.Minimum);
            }
                        
            BelveDexUser belveDexUser = RecordingUser;
            List<RecMetaData> seen = new List<RecMetaData>();
            if (Reachability.IsOnline())
            {
                // get local RMDs before changing local RMDs
                Dictionary<int, RecMetaData> localRecs = SQLiteDAC.GetCurrentRecMetaData(defRMD, true);
                defRMD.StartedDT = DateTime.MinValue;
                // Remote results are grouped by book ID, then by page index.
                Dictionary<int, Dictionary<int, RecMetaData>> remote = new EvdeLixRecordingClient().GetUserBookRecordings(belveDexUser, defRMD);

                // catch library issues early and fix
                if (remote != null && remote.ContainsKey(defRMD.BookID) && remote[defRMD.BookID].Count > 0)
                {
                    bool doDelete = true;
                    bool overridden = false;
                    foreach (RecMetaData recs in remote[defRMD.BookID].Values)
                    {
                        // A remote default with a different title marks the server's series as not
                        // this device's default, and a deleted remote default with the same title
                        // means it was replaced. Either case marks the local default deleted.
                        if (recs.PageIndex < 0 && recs.Title.Trim() != defRMD.Title.Trim())
                        {
                            // it's a different identified, definitely a local version
                            doDelete = false;
                        }

                        if (recs.PageIndex < 0 && recs.IsDeleted)
                        {
                            if (recs.Title.Trim() == defRMD.Title.Trim())
                            {
                                overridden = true;
                            }
                        }
                        seen.Add(recs);
                    }

                    // ProcessRecs with only the deleted default removes the default's files,
                    // metadata and cached set, unless the local default is newer. Because
                    // updateAllRecords defaults to true, local records with non-negative IDs other
                    // than the default's are deleted there too.
                    if (!doDelete)
                    {
                        // identify as remote only
                        defRMD.IsDeleted = true;
                        List<RecMetaData> recs = new List<RecMetaData>();
                        recs.Add(defRMD);
                        ProcessRecs(localRecs, recs);
                    }
                    else if (overridden)
                    {
                        defRMD.IsDeleted = true;
                        List<RecMetaData> recs = new List<RecMetaData>();
                        recs.Add(defRMD);
                        ProcessRecs(localRecs, recs);
                    }

                    // The full pass then reconciles every remote record for the book with the
                    // local state read before any changes.
                    ProcessRecs(localRecs, seen); // updateAllRecords = true now

                    RecordingStateUpdate?.Invoke(defRMD.UserID, defRMD.BookID, -1, UserAVRecordingState.NotRecorded);
                }
            }
            else // revert back to local only if local exists
            {
                // seen is still empty on this path, so ProcessRecs gets an empty local set and no
                // server list.
                if (seen == null || seen.Count == 0)
                {
                    ProcessRecs(new Dictionary<int, RecMetaData>(), null);
                    RecordingStateUpdate?.Invoke(defRMD.UserID, defRMD.BookID, -1, UserAVRecordingState.NotRecorded);             
                }
            }
        }

        public static void SoftDeleteOldRecs()
        {
            List<RecMetaData> recs = SQLiteDAC.GetFilesForSoftDeletion();
        }

        public static belveDexASR GetASRForRecording(long recordingID)
        {
            // Requests run as RecordingUser, which is the view model's user unless the current
            // user is a logged-in user.
            BelveDexUser belveDexUser = RecordingUser;
            EvdeLixRecordingClient client = new EvdeLixRecordingClient();
            return client.GetASRForRecord(belveDexUser, recordingID);
        }

        public static List<belveDexASR> GetASRsForBook(int bookId)
        {
            BelveDexUser belveDexUser = RecordingUser;
            EvdeLixRecordingClient client = new EvdeLixRecordingClient();
            return client.GetBookASRs(belveDexUser, bookId);
        }

        public static bool RecordingAccessed(RecMetaData metaData)
        {
            return SQLiteDAC.AccessedRecMetaData(metaData);
        }

        public static Dictionary<int, RecMetaData> ProcessRecs(Dictionary<int, RecMetaData> local, List<RecMetaData> server, bool updateAllRecords = true)
        {
            int userID = int.MinValue;
            // Given a version of a userID, it doesn't matter which one it is
            // if it is null use the one in CurrentUserView, in case the user has
            // logged in and out, if it is still null then there are no recs
            if (server != null && server.Count > 0)
            {
                userID = server[0].UserID;
            }
            else if (RecordingUser != null)
            {
                userID = RecordingUser.ID;
            }
            else
            {
                userID = int.MinValue;
            }

            RecMetaData def = null;
            
            string locFile = "";
            string remFile = "";
            // The local default record sits at key -1; its title ticks are compared with those of
            // the server default.
            RecMetaData locDef = local.ContainsKey(-1) && local[-1] != null ? local[-1] : null; 
            RecMetaData remDef = null;
            long remDefTimeTicks = long.MinValue;
            long locDefTimeTicks = long.MinValue;
            Dictionary<int, RecMetaData> updated = new Dictionary<int, RecMetaData>();

            if (server != null)
            {
                // firstly update all cached versions to see if they are the same as remote versions
                // takes care of deleted files, overidden files...
                foreach (RecMetaData recs in server)
                {
                    // The last server record at page -1 becomes the remote default.
                    if (recs.PageIndex == -1)
                    {
                        remDef = recs;
                        // Title ticks are the third part of a context title
                        // c_<context>_<ticks>_... and the first part otherwise, so 123_5_9_x_2 and
                        // c_3_123_5_9_x_2 both yield 123.
                        string[] remDefTitle = remDef.Title.Split('_');
                        remDefTimeTicks = remDefTitle.Length > 2 && remDefTitle[0] == "c" ? Convert.ToInt64(remDefTitle[2]) : remDefTitle.Length > 0 ? Convert.ToInt64(remDefTitle[0]) : long.MinValue;
                    }
                }
                
                if (locDef != null)
                {
                    string[] locDefTitle = locDef.Title.Split('_');
                    locDefTimeTicks = locDefTitle.Length > 2 && locDefTitle[0] == "c" ? Convert.ToInt64(locDefTitle[2]) : locDefTitle.Length > 0 ? Convert.ToInt64(locDefTitle[0]) : long.MinValue;
                }

                bool isNewReset = false;
                // isNewReset means the local default is newer: its start time is unset and its
                // title ticks are larger, or it started more than ten seconds after the remote
                // one. A newer local default suppresses the deletes and resets below.
                if (locDef != null && remDef != null)
                {
                    if (locDef.StartedDT == DateTime.MinValue && locDefTimeTicks > remDefTimeTicks) 
                    {
                        isNewReset = true;
                        // local is later than remote
                    }
                    else if (locDef.StartedDT > remDef.StartedDT.AddSeconds(10)) 
                    {
                        isNewReset = true;
                    }
                }

                // Both storage directories are created first so the file scans below can list
                // them.
                if (!File.DirectoryExists(AVManager.CachedDirectory))
                {
                    File.CreateDirectory(AVManager.CachedDirectory);
                }

                if (!File.DirectoryExists(AVManager.PendingDirectory))
                {
                    File.CreateDirectory(AVManager.PendingDirectory);
                }


                bool deleteLocalRecs = false;
                // server is non-null throughout this branch, so only updateAllRecords decides.
                // Local records with a negative ID64 are kept; any other local record missing from
                // the server list is deleted from SQLite and from Recordings through RemoveRecord.
                if (updateAllRecords && server != null)
                {
                    // remove records found locally, but not currently on server
                    foreach (RecMetaData rec in local.Values)
                    {
                        bool shouldDelete = true;

                        if (rec.ID64 < 0)
                        {
                            shouldDelete = false;
                        }
                        else
                        {
                            foreach (RecMetaData recs in server)
                            {
                                if (recs.ID64 == rec.ID64)
                                {
                                    shouldDelete = false; // it was found
                                }
                            }
                        }

                        if (shouldDelete) // it was not found in the server request, now delete it
                        {
                            RemoveRecord(rec);
                            SQLiteDAC.DeleteRecMetaData(rec);
                            deleteLocalRecs = true; // rec was not found in remote
                        }
                    }                    
                }

                if (deleteLocalRecs) // reload local with reduced result set
                {
                    // The local set is reread from SQLite so later lookups don't find the deleted
                    // records.
                    local = SQLiteDAC.GetCurrentRecMetaData(userID, BaseViewModel.CurrentBookVM.ID, (int)CurrentFileContext, true);
                }

                foreach (RecMetaData recs in server)
                {
                    try
                    {
                        locFile = "";
                        remFile = "";
                        // Records for another book are skipped unless deleted, so deletions still
                        // clean up.
                        if (recs.BookID != BaseViewModel.CurrentBookVM.ID && !recs.IsDeleted)
                        {
                            continue;
                        }

                        if (local != null && local.ContainsKey(recs.PageIndex) && local[recs.PageIndex] != null)
                        {
                            def = local[recs.PageIndex];
                        }
                        else
                        {
                            def = null;
                        }

                        

                        string[] recTitle = recs.Title.Split('_');
                        // Ticks are parsed as for the defaults; page titles are built from the
                        // default's title, so a page and its default share ticks.
                        long remRecsTimeTicks = recTitle.Length > 2 && recTitle[0] == "c" ? Convert.ToInt64(recTitle[2]) : recTitle.Length > 0 ? Convert.ToInt64(recTitle[0]) : long.MinValue;

                        bool localPage = def != null && def.Title.Contains(remRecsTimeTicks.ToString());

                        // A local copy is stale when the server flags a local update, or when the
                        // local start time differs and lies more than three seconds before the
                        // server's.
                        bool stalePending = recs.IsLocalUpdated || (def != null && def.StartedDT != recs.StartedDT && def.StartedDT.AddSeconds(3) < recs.StartedDT);

                        bool isNewPageReset = def != null && def.ID64 == recs.ID64;

                        // A local reset applies only when no newer local default exists, and only
                        // when the local record has an ID that differs from the server's or is
                        // stale. With no local record and nothing stale, none applies.
                        bool isLocalPendingReset = false;
                        if (!isNewReset)
                        {
                            if (def != null && def.ID64 > long.MinValue && !isNewPageReset)
                            {
                                isLocalPendingReset = true;
                            }
                            else if (stalePending)
                            {
                                isLocalPendingReset = true;
                            }
                        }

                        // remFile becomes the last file in the user/book/type cache directory
                        // whose name contains the record's title, and locFile the last such file
                        // in the shared pending directory.
                        string currentLocalPending = AVManager.CachedDirectory + userID + "/" +
                            BaseViewModel.CurrentBookVM.ID + "/" +
                            recs.FileType + "/";
                        string pendingGlobal = AVManager.PendingDirectory;
                        string[] localFilesCached = null;
                        string[] localFilesPending = null;

                        if (File.DirectoryExists(currentLocalPending))
                        {
                            localFilesCached = File.GetFiles(currentLocalPending);
                            if (localFilesCached != null)
                            {
                                foreach (string file in localFilesCached)
                                {
                                    if (file.Contains(recs.Title))
                                    {
                                        remFile = file;
                                    }
                                }
                            }
                        }

                        if (File.DirectoryExists(pendingGlobal))
                        {
                            localFilesPending = File.GetFiles(pendingGlobal);
                            if (localFilesPending != null)
                            {
                                foreach (string file in localFilesPending)
                                {
                                    if (file.Contains(recs.Title))
                                    {
                                        locFile = file;
                                    }
                                }
                            }
                        }

                        if (recs.IsDeleted)
                        {
                            // A deleted default removes every scanned pending or cached file whose
                            // name contains its ticks, which covers all pages of that series, then
                            // its metadata; RemoveRecord then drops the whole cached set.
                            if (recs.PageIndex < 0  && !isNewReset)
                            {
                                if (localFilesPending != null)
                                {
                                    foreach (string file in localFilesPending)
                                    {
                                        if (file.Contains(remRecsTimeTicks.ToString()))
                                        {
                                            File.DeleteFile(file);
                                        }
                                    }
                                }

                                if (localFilesCached != null)
                                {
                                    foreach (string file in localFilesCached)
                                    {
                                        if (file.Contains(remRecsTimeTicks.ToString()))
                                        {
                                            File.DeleteFile(file);
                                        }
                                    }
                                }

                                SQLiteDAC.DeleteRecMetaData(recs);

                                RemoveRecord(recs);
                            }
                            else if (isLocalPendingReset)
                            {
                                // A deleted page with a local reset loses its files, metadata and
                                // Recordings entry; a deleted record meeting neither condition is
                                // left alone.
                                if (locFile != "")
                                {
                                    File.DeleteFile(locFile);
                                    locFile = "";
                                }

                                if (remFile != "")
                                {
                                    File.DeleteFile(remFile);
                                    remFile = "";
                                }

                                SQLiteDAC.DeleteRecMetaData(recs);
                                RemoveRecord(recs);                            
                            }
                        }
                        else if (isLocalPendingReset)
                        {
                            // An active record with a local reset keeps its metadata but loses its
                            // files and is marked not local, so DownloadBookRecordings will queue
                            // it again.
                            if (locFile != "")
                            {
                                File.DeleteFile(locFile);
                                locFile = "";
                            }

                            if (remFile != "")
                            {
                                File.DeleteFile(remFile);
                                remFile = "";
                            }

                            recs.IsLocal = false;
                            UpdateRecMetaData(recs);
                            if (!updated.ContainsKey(recs.PageIndex))
                            {
                                updated.Add(recs.PageIndex, recs);
                            }
                        }
                        else
                        {
                            // Otherwise local state follows the files: no file means not local, a
                            // pending file alone means local but incomplete, and a cached file
                            // means local and complete, with the pending copy deleted.
                            recs.IsLocal = false;

                            if (recs.PageIndex > -1)
                            {
                                if (locFile.Trim() == "" && remFile.Trim() == "")
                                {
                                    recs.IsLocal = false; 
                                }
                            }

                            if (locFile != "")
                            {
                                recs.IsLocal = true;
                                recs.IsComplete = false;
                            }

                            if (remFile != "")
                            {
                                try
                                {
                                    // IsLocal can only be true here when a pending file was found,
                                    // so only an existing pending path is deleted; errors from the
                                    // delete are ignored.
                                    if (recs.IsLocal) // only for completed
                                    {
                                        File.DeleteFile(locFile);  
                                    }
                                }
                                catch { }

                                recs.IsLocal = true;
                                recs.IsComplete = true;
                            }

                            UpdateRecMetaData(recs);
                            // Only the first record for each page goes into the returned map.
                            if (!updated.ContainsKey(recs.PageIndex))
                            {
                                updated.Add(recs.PageIndex, recs);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        BaseViewModel.LogMessage("ProcessRecs " + e.Message, LogVerbosity.Minimum);
                    }
                }
            }
            else
            {
                // Local-only branch: the cache directory uses the file type of the first local
                // record, or int.MinValue when there is none, and each record is classified by the
                // same file rules as above.
                int fileType = int.MinValue;
                if (local.Count > 0)
                {
                    fileType = local.Values.ElementAt(0).FileType;
                }
                string currentLocalPending = AVManager.CachedDirectory + userID + "/" +
                    BaseViewModel.CurrentBookVM.ID + "/" +
                    fileType + "/";
                string pendingGlobal = AVManager.PendingDirectory;
                string[] localFilesCached = null;
                string[] localFilesPending = null;

                // only do local check
                foreach (RecMetaData recs in local.Values)
                {
                    locFile = "";
                    remFile = "";
                    if (File.DirectoryExists(currentLocalPending))
                    {
                        localFilesCached = File.GetFiles(currentLocalPending);
                        if (localFilesCached != null)
                        {
                            foreach (string file in localFilesCached)
                            {
                                if (file.Contains(recs.Title))
                                {
                                    remFile = file;
                                }
                            }
                        }
                    }

                    if (File.DirectoryExists(pendingGlobal))
                    {
                        localFilesPending = File.GetFiles(pendingGlobal);
                        if (localFilesPending != null)
                        {
                            foreach (string file in localFilesPending)
                            {
                                if (file.Contains(recs.Title))
                                {
                                    locFile = file;
                                }
                            }
                        }
                    }

                    recs.IsLocal = false;
                    if (locFile != "")
                    {
                        recs.IsLocal = true;
                        recs.IsComplete = false;
                    }

                    if (remFile != "")
                    {
                        try
                        {
                            if (recs.IsLocal)
                            {
                                File.DeleteFile(locFile);
                            }
                        }
                        catch { }

                        recs.IsLocal = true;
                        recs.IsComplete = true;
                    }

                    UpdateRecMetaData(recs);
                    if (!updated.ContainsKey(recs.PageIndex))
                    {
                        updated.Add(recs.PageIndex, recs);
                    }
                }
            }

            // Holds the records whose state was written; deleted ones are absent.
            return updated;
        }

        // called from client
        public static Dictionary<int, RecMetaData> InitRecordings()
        {
            // Reading Recordings first runs the full load. Only if that yields nothing is a
            // default record created and a fresh overview requested from the server, and the
            // overview replaces the cache.
            if (Recordings == null || Recordings.Count == 0)
            {
                RecMetaData rmd = CreateDefaultMetaData(RecordingUser.ID, BookRecordingViewModel.BookID);
                _recordings = new EvdeLixRecordingClient().CreateBookOverview(rmd);
            }
            return _recordings;
        }

        public static void RecordingStateUpdated(int userID, int bookID, int pageID, UserAVRecordingState status)
        {
            if (RecordingStateUpdate != null)
            {
                RecordingStateUpdate(userID, bookID, pageID, status);
            }
        }

        public static BelveDexUser RecordingUser
        {
            get
            {
                // The view model's user is used only when one is set and the current user is not a
                // logged-in user; the as cast yields null for other user types.
                IBelvedexUser user = UserViewModel == null || CurrentUser.UserEnumType == Common.Enums.UserType.LoggedInUser ? BaseViewModel.CurrentUser : UserViewModel.User;
                return user as BelveDexUser;
            }
        }

        /// <summary>
        /// Normally used for schools
        /// </summary>
        public static int CurrentClassGrade
        {
            get
            {
                int grade = int.MinValue;
                // Non-school accounts, and users with no class for the book's language, get
                // int.MinValue.
                if (IsSchoolAccount)
                {
                    ISchoolClass sclass = ClassesViewModel.GetClassForUserLang(CurrentUser.ID, CurrentBookVM.Language);
                    grade = sclass == null ? int.MinValue : sclass.Grade;
                }

                return grade;
            }
        }



        /// <summary>
        /// This is the key method, when a user switches pages from gets
        /// a RecMetaData from the instantiated recordings, and uses this
        /// for all recording management including the status updates in 
        /// pagers etc.
        /// </summary>
        public static RecMetaData GetCurrentPageRecMetaData
        {
            get
            {
                if (BaseViewModel.CurrentBookVM == null)
                {
                    return null;
                }

                // Loads the set, or initialises it on the server when empty, before the page
                // lookup.
                if (Recordings == null || Recordings.Count == 0)
                {
                    InitRecordings();
                }

                if (Recordings.ContainsKey(BaseViewModel.CurrentBookVM.CurrentPageIndex))
                {
                    return Recordings[BaseViewModel.CurrentBookVM.CurrentPageIndex];
                }

                // Force pre-indexed version on new page context
                if (!Recordings.ContainsKey(-1))
                {
                    return null;
                }

                // A page not yet in the set gets a record derived from the default at -1. Every
                // 'x' in the default title is replaced by the page index, so 123_5_9_x_2 on page 4
                // becomes 123_5_9_4_2.
                RecMetaData defRMD = Recordings[-1];
                RecMetaData rmd = new RecMetaData();
                rmd.Title = Recordings[-1].Title.Replace("x", BaseViewModel.CurrentBookVM.CurrentPageIndex.ToString());

                // protection: the default title may belong to another book than the current one,
                // in which case no page RMD is created for it
                if (!rmd.Title.Contains("_" + BaseViewModel.CurrentBookVM.ID.ToString() + "_"))
                {
                    return null; 
                }

                rmd.FileContextID = (int)CurrentFileContext;

                rmd.UserID = RecordingUser.ID;
                rmd.BookID = BaseViewModel.CurrentBookVM.ID;
                rmd.FileType = (int)FileType;
                rmd.PageIndex = BaseViewModel.CurrentBookVM.CurrentPageIndex;
                rmd.TargetText = BaseViewModel.CurrentBookVM.CurrentPageText;
                rmd.Grade = CurrentClassGrade;
                rmd.StartedDT = DateTime.UtcNow;
                // Audio settings are copied from PilotAudioRecord only for the MP3 type.
                rmd = SetRecordingParams(rmd);

                // Dictionary.Add throws on a duplicate key, so the page is checked again just
                // before adding.
                if (Recordings.ContainsKey(BaseViewModel.CurrentBookVM.CurrentPageIndex))
                {
                    return Recordings[BaseViewModel.CurrentBookVM.CurrentPageIndex];
                }

                Recordings.Add(rmd.PageIndex, rmd);

                // master-detail sync
                if (Recordings.Count > 1)
                {
                    EvdeLixRecordingClient client = new EvdeLixRecordingClient();
                    client.WriteRecMetaData(defRMD);
                }

                return rmd;
            }
        }

        public static RecMetaData GetPageRecMetaData(int inx)
        {

            if (BaseViewModel.CurrentBookVM == null)
            {
                return null;
            }

            // Unlike GetCurrentPageRecMetaData, this never creates a page record; an unknown index
            // returns null.
            if (Recordings == null || Recordings.Count == 0)
            {
                InitRecordings();
            }

            if (Recordings != null && Recordings.ContainsKey(inx))
            {
                return Recordings[inx];
            }
            return null;
        }

        public static bool IsRecordingEnabled
        {
            get
            {
                // Recording is off only for school accounts whose school disables it.
                return (IsSchoolAccount && CurrentSchool.IsRecordingDisabled == true) ? false : true;
            }
        }

        /// <summary>
        /// Called after audio playback
        /// </summary>
        public static void PlayAudioEnded()
        {
            AVManager.PlayingEnded();
        }


        /// <summary>
        /// Puts the record in the proper storage locations
        /// </summary>
        /// <param name="rec">The record to store</param>
        public static void UpdateRecMetaData(RecMetaData rec)
        {
            // Nothing happens without a current user, a current book and a record. The cache, the
            // user's recording list and the book progress are updated only when the client reports
            // a successful write.
            if (CurrentUser != null
                && BaseViewModel.CurrentBookVM != null
                && rec != null)
            {
                EvdeLixRecordingClient clientproxy = new EvdeLixRecordingClient();
                bool success = clientproxy.WriteRecMetaData(rec);
                if (success)
                {
                    if (Recordings.ContainsKey(rec.PageIndex))
                    {
                        Recordings[rec.PageIndex] = rec;
                    }
                    else
                    {
                        Recordings.Add(rec.PageIndex, rec);
                    }
                    CurrentUser.AddRecording(rec);

                    // Progress is saved for the record's book, taken from the current user's
                    // BooksProgress.
                    SQLiteDAC.UpsertUserBookProgress(((BelveDexUser)CurrentUser).BooksProgress[rec.BookID]);
                }
            }
        }
        /// <summary>
        /// Removes the record from its storage locations
        /// </summary>
        /// <param name="rec">The record to delete</param>
        public static bool DeleteRecMetaData(RecMetaData rec, bool deleteOnServer = true, bool isLocalCMD = false)
        {
            BaseViewModel.LogMessage("RMD DeleteRecMetaData: " + (rec == null ? "null" : rec.Title), LogVerbosity.Minimum);

            EvdeLixRecordingClient clientproxy = new EvdeLixRecordingClient();
            // The client is told whether the device is online. The user's recording list and book
            // progress are updated whether or not the delete succeeded.
            bool success = clientproxy.DeleteRecMetaData((BelveDexUser)CurrentUser, rec, Reachability.IsOnline(), isLocalCMD);
            CurrentUser.RemoveRecording(rec);

            SQLiteDAC.UpsertUserBookProgress(((BelveDexUser)CurrentUser).BooksProgress[rec.BookID]);

            return success;
        }
        
        #region Private
        private static RecMetaData GetDefaultMetaData(int userID = int.MinValue, int bookID = int.MinValue, int fileContextID = 1, int fileType = 1)
        {
            RecMetaData rmd = null;

            // A default stored in SQLite wins; otherwise the in-memory default is reused or a new
            // one is created.
            rmd = SQLiteDAC.GetDefaultMetaData(userID, bookID, fileContextID, fileType);
            
            if (rmd == null)
            {
                rmd = CreateDefaultMetaData(userID, bookID);
            }
   
            return rmd;
        }

        /// <summary>
        /// In-memory default record, reused while the user and book stay the same.
        /// </summary>
        private static RecMetaData _defaultRMD { get; set; }

        private static RecMetaData CreateDefaultMetaData(int userID = int.MinValue, int bookID = int.MinValue)
        {
            
            // A default held for another user or book is discarded first.
            if (_defaultRMD != null)
            {
                if (_defaultRMD.UserID != userID || _defaultRMD.BookID != bookID)
                {
                    _defaultRMD = null;
                }
            }
            
            RecMetaData rmd = _defaultRMD;
            if (rmd == null)
            {
                rmd = new RecMetaData();
                rmd.FileType = (int)FileType;
                rmd.FileContext = CurrentFileContext;
                rmd = SetRecordingParams(rmd);

                rmd.StartedDT = DateTime.UtcNow;

                // The title holds the creation ticks, user, book, an 'x' page slot and the file
                // type value: ticks 123, user 5, book 9 and type value 2 give 123_5_9_x_2, and a
                // non-practice context 3 adds the prefix c_3_. ProcessRecs parses these ticks, and
                // GetCurrentPageRecMetaData fills in the x.
                rmd.Title = DateTime.UtcNow.Ticks.ToString() + "_" + userID.ToString() + "_" + bookID.ToString() + "_" + "x" + "_" + (int)FileType;
                if (CurrentFileContext != UserFileContext.Practice)
                {
                    rmd.Title = "c" + "_" + ((int)CurrentFileContext).ToString() + "_" + rmd.Title;
                }

                rmd.UserID = userID;
                rmd.BookID = bookID;
                rmd.FileType = (int)FileType;
                rmd.PageIndex = -1;
                _defaultRMD = rmd;
            }
            return rmd;
        }

        // "C://inetpub/wwwroot/webservice/data/Users/Recordings/65527_9908_2/14_65527_1_1"
        // Title file_name userID bookHandle fileType
        private static RecMetaData RecMetaDataFromFilename(string filename)
        {
            try
            {
                RecMetaData rmd = new RecMetaData();
                string sourceName = filename;
                filename = GetSimpleFileName(filename);
                // A name like 123_5_9_4_2.aac is reduced to 123_5_9_4_2 and split into ticks,
                // user, book, page and file type. A seven-part name carries a c_<context>_ prefix,
                // so its fields sit two places further on. More than seven parts returns null; too
                // few or non-numeric parts throw, are logged and also return null.
                string[] pnodes = filename.Split('_');
                // The title is the name without directory or extension, which ProcessRecs matches
                // files against.
                rmd.Title = filename;
                int addFlag = 0;
                if (pnodes.Length > 7)
                {
                    return null;
                }
                // Names without a context prefix get context 1.
                rmd.FileContextID = 1;
                if (pnodes.Length == 7)
                {
                    addFlag = 2;
                    rmd.FileContextID = Convert.ToInt32(pnodes[1]);
                }

                rmd.UserID = Convert.ToInt32(pnodes[1+ addFlag]);
                rmd.BookID = Convert.ToInt32(pnodes[2+ addFlag]);
                // 3 is index "x"
                rmd.PageIndex = Convert.ToInt32(pnodes[3 + addFlag]);
                // Compression comes from the extension in the full source path, since the simple
                // name has none.
                rmd.CompressionTypeEnum = sourceName.Contains(".aac") ? CompressionType.Aac : sourceName.Contains(".wav") ? CompressionType.Wav : CompressionType.Unknown;
                rmd.FileType = Convert.ToInt32(pnodes[4 + addFlag].EndsWith(".aac") ? pnodes[4 + addFlag].Replace(".aac", "").Replace(".wav", "") : pnodes[4 + addFlag]);
                return rmd;
            }
            catch (Exception ex)
            {
                BaseViewModel.LogMessage("RecMetaDataFromFilename error: " + ex.Message, LogVerbosity.Minimum);
                return null;
            }
        }

        private static string GetSimpleFileName(string filename)
        {
            try
            {
                // The last path segment is kept up to its first dot, so a/b/123_5_9_4_2.aac gives
                // 123_5_9_4_2; only '/' separates segments.
                string[] nodes = filename.Split('/');
                if (nodes[nodes.Length - 1].Contains("."))
                {
                    nodes = nodes[nodes.Length - 1].Split('.');
                    return nodes[0];
                }
                else
                {
                    return nodes[nodes.Length - 1];
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.LogMessage("GetSimpleFileName error: " + ex.Message, LogVerbosity.Minimum);
                return "";
            }
        }

        private static RecMetaData SetRecordingParams(RecMetaData rmd)
        {
            // Other file types are returned unchanged; the same instance is returned either way.
            if (rmd.FileType == (int)AVFileType.MP3) // Audio
            {
                rmd.SampleRate = PilotAudioRecord.SampleRate;
                rmd.BitDepth = PilotAudioRecord.BitDepth;
                rmd.Channels = PilotAudioRecord.Channels;
                rmd.BitRatekps = PilotAudioRecord.BitRatekps;
            }
            return rmd;
        }

        #endregion

    }
}
