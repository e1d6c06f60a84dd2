/*
 * Uploads locally recorded audio/video files to the server by splitting each one into numbered
 * chunk files and sending them one at a time. A constructed instance asks the server to start
 * uploads for the pending records. Init then hands off through ProcessResponse and UploadData to
 * RunChunker, which builds one shared background thread that drains the FilesToUpload queue,
 * calling ChunkFile and then UploadFile for each record. Nearly all state is static, so every
 * instance shares the queue, the chunker thread, the in-process path locks and the cached size
 * figures. Completed uploads move from the pending directory into the cached directory, and
 * CheckClearing separately frees cached files when device space runs low.
 */
using Common;
using Common.AV;
using Common.Enums;
using MobileDAL;
using Model;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ViewModel
{
    public class AVSynchingProcess : BaseViewModel, IChunkManager
    {
        /// <summary>
        /// While this time is in the future, Init skips starting uploads and the chunker thread
        /// keeps sleeping instead of dequeuing.
        /// </summary>
        private static DateTime PauseUntil { get; set; } = DateTime.MinValue;

        /// <summary>
        /// Backing queue for FilesToUpload; read it through that property so an empty queue can be
        /// refilled from pending records.
        /// </summary>
        private static Queue<IRecMetaData> _filesToUpload = new Queue<IRecMetaData>();
        /// <summary>
        /// Set by RunChunker and by each idle pass of the chunker loop; when the queue is empty,
        /// the next read of FilesToUpload rebuilds it and clears this flag, so each request causes
        /// one rebuild.
        /// </summary>
        private static bool _shouldRestart = false;
        /// <summary>
        /// Set while the server InitUploads call from Init runs, so overlapping constructions do
        /// not send it twice; it is reset on success and on failure.
        /// </summary>
        private static bool _initUploadsLock = false;
        /// <summary>
        /// Time of the last chunker thread start; UploadData starts the thread again only once more
        /// than five seconds have passed since this value.
        /// </summary>
        private static DateTime _chunkerStart = DateTime.MinValue;
        /// <summary>
        /// True while a clearing thread from CheckClearing is running, so a second call does not
        /// start another.
        /// </summary>
        private static bool _isClearing=false;
        /// <summary>
        /// When set, AttemptClearing and DeleteDirectory return at their next check, stopping the
        /// cache cleanup part way through.
        /// </summary>
        public static bool BlockClearing { get; set; } = false;

        /// <summary>
        /// Stages of the current chunking pass; ChunkFile moves it to Chunking while writing chunk
        /// files and to ChunkingComplete once all are written.
        /// </summary>
        private enum UploadProcessStatus
        {
            Error = -2,
            Ready = -1,
            Init = 0,
            Chunking = 1,
            ChunkingComplete = 2,
            UploadsComplete = 3
        }

        private static UploadProcessStatus UploadStatus { get; set; } = UploadProcessStatus.Ready;

        /// <summary>
        /// The one background thread shared by all instances; RunChunker creates it only when it is
        /// null.
        /// </summary>
        private static Thread _chunkingThread;
        /// <summary>
        /// Holds the first instance constructed while it is unset; later constructions leave it
        /// unchanged.
        /// </summary>
        public static AVSynchingProcess Instance { get; set; }

        /// <summary>
        /// Title of the recording being split into chunks, or empty when no chunking is under way.
        /// </summary>
        public static string TitleChunking { get; set; } = "";
        private System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        /// <summary>
        /// Chunk size in bytes given to a record that has no chunk size of its own or whose ID64 is
        /// below 1.
        /// </summary>
        public int SaveChunkMaxSize { get; set; } = 250000;
        /// <summary>
        /// Size threshold in bytes: FilesToUpload discards pending files at or below it, and
        /// ChunkFile skips files below it.
        /// </summary>
        private static long _minUploadSize = 1000;
        /// <summary>
        /// Paths currently claimed through LockFile; a path stays held until UnlockFile removes it,
        /// and only callers that check LockFile or IsFileLocked respect it.
        /// </summary>
        private static HashSet<string> _lockedFiles { get; } = new HashSet<string>();

        /// <summary>
        /// File and Reachability are assigned only when not yet set, so the services given to the
        /// first construction stay in use. The lock set is emptied only when Instance is unset.
        /// Every construction then runs Init.
        /// </summary>
        public AVSynchingProcess(string baseDir, IReachability reach, IFile file)
        {
            if (File == null) { File = file; }
            if (Reachability == null) { Reachability = reach; }
            if (Instance == null)
            {
                Instance = this;
                _lockedFiles.Clear();
            }

            Init();
        }

        public static IFile File { get; set; }

        /// <summary>
        /// Upper bound for the cached directory in bytes, lowered toward the available space
        /// whenever CachedFilesLimit is read.
        /// </summary>
        public static long _cachedFilesLimit = 10000000L;
        public static bool _recalculateCacheLimit = true;
        /// <summary>
        /// Last measured size of the cached directory; CachedFilesSize measures again only when
        /// _recalculateCacheSize is true, which other code can set to force a fresh reading.
        /// </summary>
        public static long _cachedFilesSize = 0;
        public static bool _recalculateCacheSize = true;
        /// <summary>
        /// Last measured size of the pending directory, refreshed by PendingFilesSize only when
        /// _recalculatePendingSize is true.
        /// </summary>
        public static long _pendingFilesSize = 0;
        public static bool _recalculatePendingSize = true;
        /// <summary>
        /// Reading this count can rebuild the queue, because it goes through the FilesToUpload
        /// getter.
        /// </summary>
        public static int FilesToUploadCount
        {
            get
            {
                return FilesToUpload.Count;
            }
        }
        /// <summary>
        /// Counts files on disk in the pending directory, so it can differ from the number of
        /// pending records returned by the client.
        /// </summary>
        public static int PendingFilesCount { get { return File.GetFiles(AVManager.PendingDirectory).Length; } }
        /// <summary>
        /// Fetches pending records and marks each as local when a file exists at its record path;
        /// this list feeds both Init and the queue rebuild.
        /// </summary>
        private static List<RecMetaData> PendingFiles
        {
            get
            {
                List<RecMetaData> list = EvdeLixRecordingClient.GetPendingFiles();
                foreach (RecMetaData rec in list)
                {
                    rec.IsLocal = File.FileExists(AVManager.PathForRecMetaData(rec));
                }
                return list;
            }
        }
        /// <summary>
        /// Returns the upload queue, rebuilding it only when it is empty and _shouldRestart is set.
        /// Each eligible pending record is either enqueued, removed as too small, or, when its
        /// pending file is gone, deleted along with pending files that no longer match a record. An
        /// error on one record is logged and the rest are still processed.
        /// </summary>
        private static Queue<IRecMetaData> FilesToUpload
        {
            get
            {
                if (_filesToUpload.Count == 0 && _shouldRestart)
                {

                    try
                    {
                        // Cleared before the rebuild starts, so an exception part way through does
                        // not trigger another rebuild until the flag is set again.
                        _shouldRestart = false;
                        LogMessage("Gen FilesToUpload", LogVerbosity.Detail);
                        List<RecMetaData> lstFiles = PendingFiles;
                        string[] arrPending = File.GetFiles(AVManager.PendingDirectory);
                        foreach (RecMetaData rec in lstFiles)
                        {
                            try
                            {
                                // Skips the recording currently being made (matching title),
                                // records with a page index below 0, records with no bytes and
                                // records already complete.
                                if (AVManager.RecordingTitle.Trim() != rec.Title.Trim() && rec.PageIndex > -1 && rec.ByteSize > 0 && !rec.IsComplete)
                                {
                                    string path = AVManager.PathForPendingRecMetaData(rec);
                                    if (File.FileExists(path))
                                    {
                                        long byteSize = File.SizeinBytes(path);
                                        LogMessage("size in bytes: " + byteSize.ToString()+ " ---- " + path, LogVerbosity.All);
                                        {
                                            // A file still being written may be tiny at first, so
                                            // the size is checked up to three more times, 200 ms
                                            // apart, about 600 ms at most; a file that grows past
                                            // 1000 bytes leaves the loop at once.
                                            for (int iCount = 0; iCount < 3 && byteSize <= _minUploadSize; iCount++)
                                            {
                                                Thread.Sleep(200);
                                                byteSize = File.SizeinBytes(path);
                                                LogMessage("size in bytes: " + byteSize.ToString() + " ---- COUNT " + iCount.ToString(), LogVerbosity.All);
                                            }
                                            if (byteSize > _minUploadSize)
                                            {
                                                _filesToUpload.Enqueue(rec);
                                            }
                                            else
                                            {
                                                // The tiny file is removed. If a copy already sits
                                                // in the cached directory the record is kept and
                                                // marked complete; otherwise the record itself is
                                                // deleted because no data for it remains locally.
                                                LogMessage("DEL TINY FILE: " + path, LogVerbosity.All);
                                                File.DeleteFile(path);
                                                string cachePath = AVManager.CachedPathForRecMetaData(rec);
                                                if (File.FileExists(cachePath))
                                                {
                                                    LogMessage("FilesToUpload File Exists in cached", LogVerbosity.All);

                                                    rec.IsComplete = true;
                                                    BookRecordingViewModel.UpdateRecMetaData(rec);
                                                }
                                                else
                                                {
                                                    LogMessage("FilesToUpload DeleteRecMetaData", LogVerbosity.All);
                                                    rec.IsLocal = false;
                                                    BookRecordingViewModel.DeleteRecMetaData(rec);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // The record's pending file is missing, so the record is
                                        // dropped from the database and every pending file is
                                        // checked against the stored records.
                                        LogWriter.LogMessage("FilesToUpload PENDING FILE NOT FOUND: " + ((ModelRoot)rec).ID + " path: " + path, LogVerbosity.All);
                                        MobileDAL.SQLiteDAC.DeleteRecMetaData(rec);
                                        foreach (string file in arrPending)
                                        {
                                            {
                                                LogWriter.LogMessage("Pending real: " + file, LogVerbosity.All);
                                                // Pending file names are split on underscores: the
                                                // second part is read as a user ID, the third as a
                                                // recording ID and the fourth as a book ID. A name
                                                // with fewer than four parts, or a part that does
                                                // not parse, is left alone.
                                                string[] arrKeys = file.Split('_');
                                                if (arrKeys != null && arrKeys.Length > 3)
                                                {
                                                    int iRecID = -1;
                                                    bool canParse = int.TryParse(arrKeys[2], out iRecID);
                                                    int iUserID = -1;
                                                    bool canParseUserID = int.TryParse(arrKeys[1], out iUserID);
                                                    int iBookID = -1;
                                                    bool canParseBookID = int.TryParse(arrKeys[3],out iBookID);
                                                    // Book IDs at or above 900000000 are reduced by that
                                                    // amount before lookup, so 900000123 is matched as
                                                    // book 123.
                                                    if (iBookID >= 900000000)
                                                    {
                                                        iBookID -= 900000000;
                                                    }
                                                    if (canParse && canParseUserID && canParseBookID)
                                                    {
                                                        // The returned dictionary is keyed by book ID, so a
                                                        // pending file survives only when its user and
                                                        // recording still have a record for that book.
                                                        Dictionary<int, RecMetaData> dictCurrRecMetaData = MobileDAL.SQLiteDAC.GetCurrentRecMetaData(
                                                            iUserID, iRecID, -1, true);
                                                        if (dictCurrRecMetaData == null || !dictCurrRecMetaData.ContainsKey(iBookID))
                                                        {
                                                            //delete the orphaned (or deleted) pending file
                                                            File.DeleteFile(file);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception err)
                            {
                                LogMessage("FilesToUpload err1: " + err.Message, LogVerbosity.All);
                            }
                        }
                    }
                    catch (Exception err)
                    {
                        LogMessage("FilesToUpload err2: " + err.Message, LogVerbosity.All);
                    }
                }
                return _filesToUpload;
            }
        }
        /// <summary>
        /// Clears TitleChunking, then asks the server to initialize uploads for the pending records
        /// on a background task. Nothing starts when no record is pending or uploads are paused,
        /// and the task skips the call when offline or when another call holds _initUploadsLock.
        /// </summary>
        private void Init()
        {
            TitleChunking = "";
            List<RecMetaData> pending = PendingFiles;
            LogWriter.LogMessage("AVSynchingProcess init pending count: " + pending.Count.ToString(), LogVerbosity.All);
            if (pending.Count == 0 || PauseUntil > DateTime.UtcNow) { return; }

            Task.Run(() =>
            {
                try
                {
                if (!_initUploadsLock && Reachability.IsOnline())
                {
                        _initUploadsLock = true;
                        EvdeLixRecordingClient client = new EvdeLixRecordingClient();
                        GenericMessage response = client.InitUploads(pending);
                        // A usable response leads on to UploadData and so to the chunker thread.
                        ProcessResponse(response, false);
                        _initUploadsLock = false;
                    }
                }
                catch (Exception ex)
                {
                    // Reset here so a failed call does not block every later Init.
                    _initUploadsLock = false;
                    try
                    {
                        LogWriter.LogMessage("AVSynchingProcess init2 err: " + ex.Message, LogVerbosity.All);
                    }
                    catch { }
                }
            }
           );
        }

        /// <summary>
        /// Continues to UploadData only when the server returned content and no error; any other
        /// response ends the chain, leaving the chunker thread as it was.
        /// </summary>
        private void ProcessResponse(GenericMessage avResponse, bool updateAllRecords = true)
        {
            LogWriter.LogMessage("AVSynchingProcess ProcessResponse", LogVerbosity.All);
            if (avResponse == null || avResponse.Content == null || avResponse.Error != null) { return; }

            LogWriter.LogMessage("AVSynchingProcess ProcessResponse 2", LogVerbosity.All);

            UploadData();
        }
        /// <summary>
        /// Makes sure the chunker thread exists, then starts it when it is in one of the
        /// not-running states checked below. The five-second check against _chunkerStart keeps
        /// rapid repeated calls from starting it again straight away.
        /// </summary>
        private void UploadData()
        {
            LogWriter.LogMessage("AVSynchingProcess UploadData", LogVerbosity.All);

            RunChunker();
            LogWriter.LogMessage(_chunkingThread == null ? "(_chunkingThread == null:" : "_chunkingThread: " + _chunkingThread.ThreadState.ToString(), LogVerbosity.All);
            if (_chunkingThread.ThreadState == ThreadState.Suspended || _chunkingThread.ThreadState == ThreadState.Unstarted ||
                _chunkingThread.ThreadState == ThreadState.Stopped || _chunkingThread.ThreadState == ThreadState.Aborted)
            {
                LogWriter.LogMessage("_chunkerStart: " + _chunkerStart.ToString(), LogVerbosity.All);
                if (DateTime.UtcNow.AddSeconds(-5) > _chunkerStart)
                {
                    LogWriter.LogMessage("UploadData restart chunker", LogVerbosity.All);
                    _chunkerStart = DateTime.UtcNow;
                    _chunkingThread.Start();
                }
            }
        }
        /// <summary>
        /// Replaces the shared file service and base path when given, then for school accounts
        /// without active home access starts a thread that may clear the cached directory.
        /// _isClearing is reset when that thread ends, and also if the setup throws.
        /// </summary>
        public static void CheckClearing(IFile file, string path)
        {
            try
            {
                if (file != null) { File = file; }
                if (path != null && path != "") { FilePath = path; AVManager._baseDir = path; }
                LogMessage("CHECK CLEARING", LogVerbosity.All);
                if (IsSchoolAccount && !HomeAccessViewModel.IsHAActive)
                {
                    LogMessage("CHECK CLEARING 2", LogVerbosity.All);
                    if (!_isClearing)
                    {
                        new Thread(() =>
                        {
                            AttemptClearing();

                            _isClearing = false;
                        }).Start();

                    }
                }
            }
            catch(Exception ex)
            {
                _isClearing = false;
                LogMessage("StartClearing err outer: " + ex.Message, LogVerbosity.All);
            }
        }
        /// <summary>
        /// Clears the cached directory only when free space at the base directory is at most
        /// 10000001 bytes, then removes the cached records from the database. Returning early for
        /// BlockClearing or enough space leaves the _isClearing reset to the thread started by
        /// CheckClearing.
        /// </summary>
        private static void AttemptClearing()
        {
            try
            {
                string cached = AVManager.CachedDirectory;
                _isClearing = true;
                if (BlockClearing) { return; }
                if (File.AvailableSpace(AVManager._baseDir) > 10000001L) { return; }
                //delete dirs
                foreach (string dir in File.GetDirectories(cached))
                {
                    DeleteDirectory(cached, dir);
                }
                // Runs only after every directory pass finishes; an exception skips it and is
                // logged.
                MobileDAL.SQLiteDAC.DeleteCachedRecMetaData();
                _isClearing = false;
            }
            catch (Exception err)
            {
                LogMessage("AttemptClearing err: " + err.Message, LogVerbosity.All);
            }
        }
        /// <summary>
        /// Recursively deletes files under dir, sparing any path that contains the current user's
        /// cached folder. With cached "/c/" and user 42 the spared prefix is "/c/42/"; with no
        /// current user the prefix uses int.MinValue, so nothing is spared. Directories themselves
        /// are not removed, and the walk stops as soon as BlockClearing is seen.
        /// </summary>
        private static void DeleteDirectory(string cached, string dir)
        {
            if (BlockClearing) { return; }
            string currUserDir = cached + (CurrentUser == null ? int.MinValue : CurrentUser.ID).ToString() + "/";

            // Subdirectories are listed before the files are deleted, then walked afterwards.
            string[] arrDirs = File.GetDirectories(dir);
            foreach (var file in File.GetFiles(dir))
            {
                if (!BlockClearing)
                {
                    if (!file.Contains(currUserDir))
                    {
                        File.DeleteFile(file);
                    }
                }
                else { return; }
            }
            foreach (string d in arrDirs)
            {
                if (!BlockClearing)
                {
                    if (!d.Contains(currUserDir))
                    {
                        DeleteDirectory(cached, d);
                    }
                }
                else { return; }
            }
        }
        /// <summary>
        /// Requests a queue rebuild and, if no chunker thread exists, creates one without starting
        /// it; UploadData starts it. The thread first resumes chunks left on disk, then loops for
        /// good: it waits in 2 s steps while the queue is empty or paused, and when online with no
        /// deleted recordings waiting it dequeues one record and chunks it.
        /// </summary>
        private void RunChunker()
        {
            _shouldRestart = true;
            LogWriter.LogMessage("RunChunker", LogVerbosity.All);
            if (_chunkingThread == null)
            {
                _chunkingThread = new Thread(() =>
                {
                    try
                    {
                        TitleChunking = "";
                        ClearChunks();
                        while (true)
                        {
                            LogWriter.LogMessage("FilesToUpload.Count" + FilesToUpload.Count.ToString(), LogVerbosity.Detail);
                            while (FilesToUpload.Count == 0 || PauseUntil > DateTime.UtcNow)
                            {
                                LogWriter.LogMessage("runchunker sleep", LogVerbosity.Detail);
                                Thread.Sleep(2000);
                                // Set on every idle pass so the next read of the queue rebuilds it
                                // from pending records and picks up new recordings.
                                _shouldRestart = true;
                            }
                            if (FilesToUpload.Count > 0)
                            {
                                {
                                    if (Reachability.IsOnline())
                                    {
                                        // Chunking waits while the deleted-recordings hash list
                                        // still has entries.
                                        if (SQLiteDAC.DeletedUserRecordings.HashList.Count == 0)
                                        {
                                            try
                                            {
                                                // Clears TitlePlaying once the current book is no
                                                // longer playing, so a recording held back by the
                                                // title check below can be chunked.
                                                if (CurrentBookVM != null && !BaseViewModel.CurrentBookVM.IsPlaying)
                                                {
                                                    AVManager.TitlePlaying = "";
                                                    LogWriter.LogMessage("TitlePlaying  blank", LogVerbosity.All);
                                                }
                                            }
                                            catch(Exception ex)
                                            {
                                                LogWriter.LogMessage("RunChunker  blanking: "+ex.Message, LogVerbosity.All);
                                            }
                                            IRecMetaData file = FilesToUpload.Dequeue();
                                            LogWriter.LogMessage("RunChunker dequeue file to chunk: "+file.Title, LogVerbosity.All);
                                            string path = AVManager.PendingPathForRecMetaData((RecMetaData)file);
                                            LogWriter.LogMessage("RunChunker file size: "+ File.SizeinBytes(path).ToString(), LogVerbosity.All);
                                            // A recording whose title is playing goes back to the
                                            // end of the queue and is retried after 100 ms instead
                                            // of being chunked.
                                            if (file.Title != AVManager.TitlePlaying)
                                            {
                                                ChunkFile((RecMetaData)file);
                                            }
                                            else
                                            {
                                                LogWriter.LogMessage("runchunker TitlePlaying requeue!", LogVerbosity.All);
                                                FilesToUpload.Enqueue(file);
                                                Thread.Sleep(100);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The error ends the chunker thread; it is dropped so the next RunChunker
                        // builds a new one.
                        Console.WriteLine(ex);
                        LogWriter.LogMessage("RunChunker err: " + ex.Message, LogVerbosity.All);
                        _chunkingThread = null;
                    }
                }
                );
            }
        }

        /// <summary>
        /// Resumes uploads from chunk files already on disk: file names are grouped by the text
        /// before their first 'i', each group's record is looked up by that text, and UploadFile
        /// sends the chunks not yet marked as sent. Names with no matching record are ignored.
        /// </summary>
        private void ClearChunks()
        {
            Dictionary<string, RecMetaData> chunks = new Dictionary<string, RecMetaData>();
            foreach (string file in File.GetFiles(AVManager.strChunksDir))
            {
                string[] filesplit = file.Split('i');
                if (filesplit != null && filesplit.Length > 0 && !chunks.ContainsKey(filesplit[0]))
                {
                    RecMetaData recmeta = EvdeLixRecordingClient.GetRecMetaData(filesplit[0]);
                    if (recmeta != null)
                    {
                        chunks.Add(filesplit[0], recmeta);
                    }
                }
            }
            foreach (RecMetaData rec in chunks.Values)
            {
                UploadFile(rec);
            }
        }
        /// <summary>
        /// Deletes every chunk file that is not locked at that moment and leaves locked ones. On an
        /// error the last file tried is unlocked and the remaining files stay in place.
        /// </summary>
        private void DeleteChunks()
        {
            string path = AVManager.strChunksDir;
            string[] files = File.GetFiles(path);
            string lastFile = "";
            try
            {
                foreach (string file in files)
                {
                    lastFile = file;
                    if (LockFile(file))
                    {
                        File.DeleteFile(file);
                        UnlockFile(file);
                    }
                }
            }
            catch(Exception)
            {
                UnlockFile(lastFile);
            }
        }
        /// <summary>
        /// Splits a recording into chunk files named title + "i" + index in the chunks directory,
        /// then uploads them. Returns false without work when the file is missing, smaller than
        /// _minUploadSize or the device is offline. On an exception the record is marked not
        /// uploading, its state is set to complete locally and false is returned.
        /// </summary>
        private bool ChunkFile(RecMetaData file)
        {
            string path = AVManager.PathForRecMetaData(file);
            LogWriter.LogMessage("ChunkFile path: " + path, LogVerbosity.All);
            LogWriter.LogMessage("ChunkFile size: " + File.SizeinBytes(path).ToString(), LogVerbosity.All);
            if (!File.FileExists(path) || File.SizeinBytes(path) < _minUploadSize 
                || !Reachability.IsOnline()) { return false; }

            TitleChunking = file.Title;
            LogWriter.LogMessage("AVSynchingProcess ChunkFile", LogVerbosity.All);

            EvdeLixRecordingClient client = new EvdeLixRecordingClient();
            // A record without a server ID or chunk size gets SaveChunkMaxSize and is written back
            // before chunking, so the stored size matches the chunks produced.
            if (file.ID64 < 1 || file.ChunkSize < 1)
            {
                LogWriter.LogMessage("ChunkFile filechunksize: " + SaveChunkMaxSize.ToString(), LogVerbosity.All);
                file.ChunkSize = SaveChunkMaxSize;
                client.WriteRecMetaData(file);
            }
            try
            {
                string chunkPath = AVManager.strChunksDir;
                byte[] buffer = new byte[file.ChunkSize];
                int chunkcount = 0;

                // Waits, retrying every second, until no other code holds the recording's lock;
                // this wait has no limit.
                while (!LockFile(path))
                {
                    Thread.Sleep(1000);
                }
                // Removes all unlocked chunk files in the directory, including other titles'
                // chunks, before this recording's chunks are written.
                DeleteChunks();
                using (var stream = File.OpenFile(path))
                {
                    stream.Position = 0;
                    int totalbytes = 0;
                    long remaining = stream.Length;
                    UploadStatus = UploadProcessStatus.Chunking;

                    while (stream.Position < stream.Length)
                    {
                        Array.Clear(buffer, 0, buffer.Length);
                        string chunk = chunkPath + "/" + file.Title + "i" + chunkcount.ToString();
                        using (var fs = File.CreateFileStream(chunk))
                        {
                            int readbytes = 0;
                            // Each read takes the smaller of the remaining bytes and the chunk
                            // size. For 600000 bytes and 250000-byte chunks this writes i0 and i1
                            // at 250000 bytes and i2 at 100000, giving a ChunkCount of 3.
                            readbytes = stream.Read(buffer, 0, (int)(remaining < file.ChunkSize ? remaining : file.ChunkSize));
                            fs.Write(buffer, 0, readbytes);
                            remaining -= readbytes;
                            totalbytes += readbytes;
                        }
                        chunkcount++;
                        Thread.Sleep(50);
                    }
                }
                TitleChunking = "";
                UnlockFile(path);
                UploadStatus = UploadProcessStatus.ChunkingComplete;
                // ChunkCount sets how many indexes UploadFile will try to send.
                file.ChunkCount = chunkcount;
                file.IsUploading = true;
                BookRecordingViewModel.UpdateRecMetaData(file);
                UploadFile(file);
                return true;
            }
            catch (Exception ex)
            {
                TitleChunking = "";
                UnlockFile(path);
                file.IsUploading = false;
                BookRecordingViewModel.UpdateRecMetaData(file);
                BookRecordingViewModel.RecordingStateUpdated(file.UserID, file.BookID, file.PageIndex, UserAVRecordingState.RecordingCompleteLocal);
                LogWriter.LogMessage("AVSynchingProcess err: " + ex.Message, LogVerbosity.All);
                return false;
            }
        }
        /// <summary>
        /// Claims a path in the shared lock set, returning false if it is already held and true
        /// after adding it. It never waits, so callers poll.
        /// </summary>
        public static bool LockFile(string path)
        {
            if (_lockedFiles.Contains(path)) { return false; }
            _lockedFiles.Add(path);
            return true;
        }
        public static bool IsFileLocked(string path)
        {
            return _lockedFiles.Contains(path);
        }
        /// <summary>
        /// Releases the path if held; returns true in every case, including for a path that was
        /// never locked.
        /// </summary>
        public static bool UnlockFile(string path)
        {
            if (_lockedFiles.Contains(path))
            {
                _lockedFiles.Remove(path);
            }
            return true;
        }
        /// <summary>
        /// Sends each chunk index below ChunkCount that UpChunksDict does not list, stopping early
        /// once the record reports complete or the client returns null. Each chunk is locked first,
        /// with up to ten one-second retries; a chunk that cannot be locked or does not exist is
        /// skipped. The record returned by each UploadChunk call replaces the local one and is
        /// saved.
        /// </summary>
        private void UploadFile(RecMetaData file)
        {
            stopwatch.Reset();
            stopwatch.Start();
            LogWriter.LogMessage("AVSynchingProcess UploadFile", LogVerbosity.All);
            BookRecordingViewModel.RecordingStateUpdated(file.UserID, file.BookID, file.PageIndex, UserAVRecordingState.UploadingRecording);
            string chunk = "";
            for (int i = 0; file != null && !file.IsComplete && i < file.ChunkCount; i++)
            {
                int iCount = 0;
                if (!file.UpChunksDict.Contains(i))
                {
                    chunk = AVManager.strChunksDir + "/" + file.Title + "i" + i.ToString();

                    for (; iCount < 10 && File.FileExists(chunk) && !LockFile(chunk); iCount++)
                    {
                        Thread.Sleep(1000);
                    }
                    if (iCount < 10 && File.FileExists(chunk))
                    {
                        byte[] data = File.ReadAllBytes(chunk);
                        LogWriter.LogMessage("Buffer size: "+ data.Length.ToString(), LogVerbosity.All);
                        EvdeLixRecordingClient client = new EvdeLixRecordingClient();
                        file = client.UploadChunk(file, data, i);
                        if (file != null)
                        {
                            new EvdeLixRecordingClient().WriteRecMetaData(file);
                        }
                    }
                    UnlockFile(chunk);
                }
            }
            // On completion the cached copy and this title's chunk files are deleted, then the
            // pending file is moved into the cache path.
            if (file != null && file.IsComplete)
            {
                BaseViewModel.LogMessage("UploadFile - File complete...del chunks", LogVerbosity.All);
                string cachedFile = AVManager.CachedPathForRecMetaData(file);

                File.DeleteFile(cachedFile);
                foreach (string localfile in File.GetFiles(AVManager.strChunksDir))
                {
                    if (localfile.Contains(file.Title + "i"))
                    {
                        File.DeleteFile(localfile);
                    }
                }
                string pendingFile = AVManager.PendingPathForRecMetaData(file);
                // When no pending file exists the record is neither updated nor given a new state
                // here.
                if (File.FileExists(pendingFile))
                {
                    long sizePending = File.SizeinBytes(pendingFile);
                    BaseViewModel.LogMessage("PendingSize: " + sizePending.ToString(), LogVerbosity.All);
                    BaseViewModel.LogMessage("FileInPending: " + File.FileExists(pendingFile), LogVerbosity.All);
                    bool bMoved = File.MoveFile(pendingFile, cachedFile);
                    BaseViewModel.LogMessage("FileInCache: " + File.FileExists(cachedFile), LogVerbosity.All);
                    BaseViewModel.LogMessage("File moved: " + bMoved.ToString(), LogVerbosity.All);
                    long cachedSize = File.SizeinBytes(cachedFile);
                    BaseViewModel.LogMessage("cachedSize: " + cachedSize.ToString(), LogVerbosity.All);
                    file.IsUploading = false;
                    // The record is marked local only when the move succeeded and the cached size
                    // equals the pending size; otherwise the mismatch is logged.
                    if (bMoved && sizePending == cachedSize)
                    {
                        file.IsLocal = true;
                        File.DeleteFile(pendingFile);
                    }
                    else
                    {
                        BaseViewModel.LogMessage("Size Mismatch ", LogVerbosity.All);
                    }
                    BookRecordingViewModel.UpdateRecMetaData(file);
                    BookRecordingViewModel.RecordingStateUpdated(file.UserID, file.BookID, file.PageIndex, UserAVRecordingState.RecordingCompleteDownloaded);
                }
            }
            else
            {
                // An incomplete upload has IsUploading cleared and saved, and its chunk files are
                // left on disk.
                if (file != null)
                {
                    file.IsUploading = false;
                    BookRecordingViewModel.UpdateRecMetaData(file);
                }
                BaseViewModel.LogMessage("UploadFile - File NOT complete", LogVerbosity.All);
            }
            stopwatch.Stop();
            LogWriter.LogMessage("AVSynchingProcess UploadFile time: " + stopwatch.ElapsedMilliseconds.ToString() + "ms.", LogVerbosity.All);
        }

        /// <summary>
        /// Creates CachedDirectory + userID/bookID/fileType one level at a time, creating only the
        /// levels that are missing; returns false if any step throws.
        /// </summary>
        public bool CreateCachedPathForFile(RecMetaData rec)
        {
            try
            {
                string path = AVManager.CachedDirectory + rec.UserID.ToString();
                if (!File.DirectoryExists(path)) { File.CreateDirectory(path); }
                path = path + "/" + rec.BookID.ToString();
                if (!File.DirectoryExists(path)) { File.CreateDirectory(path); }
                path = path + "/" + rec.FileType.ToString();
                if (!File.DirectoryExists(path)) { File.CreateDirectory(path); }
                return true;
            }
            catch (Exception ex)
            {
                LogMessage("CreateCachedPathForFile err : " + ex.Message, LogVerbosity.All);
                return false;
            }
        }



        /// <summary>
        /// True only when the directory for this user, book and file type exists and holds at least
        /// one file.
        /// </summary>
        public static bool DoesCachedRecordingExist(int userid, int bookID, int fileType)
        {
            string path = CurrentCachedDir(userid, bookID, fileType);
            if (File.DirectoryExists(path))
            {
                string[] files = File.GetFiles(path);
                if (files != null && files.Length > 0) { return true; }
            }
            return false;
        }
        /// <summary>
        /// The path has no trailing slash: user 5, book 12 and file type 1 give CachedDirectory +
        /// "5/12/1".
        /// </summary>
        private static string CurrentCachedDir(int userid, int bookID, int fileType)
        {
            {
                string path = AVManager.CachedDirectory + userid.ToString() + "/" + bookID.ToString() + "/" + fileType.ToString();
                return path;
            }
        }
        /// <summary>
        /// Returns null rather than an empty array when the directory is missing.
        /// </summary>
        public static string[] CachedRecordings(int userid, int bookID, int fileType)
        {
            string path = CurrentCachedDir(userid, bookID, fileType);
            if (File.DirectoryExists(path))
            {
                string[] files = File.GetFiles(path);
                return files;
            }
            return null;
        }
        /// <summary>
        /// While _recalculateCacheLimit is set, each read takes the smaller of the stored limit and
        /// the available space, so the limit can only fall: starting at 10000000 with 4000000 bytes
        /// free gives 4000000, and later free space of 8000000 keeps it at 4000000.
        /// </summary>
        public static long CachedFilesLimit
        {
            get
            {
                if (_recalculateCacheLimit)
                {
                    long availableBytes = BaseViewModel.AvailableSpace;
                    _cachedFilesLimit = Math.Min(_cachedFilesLimit, availableBytes);
                }
                return _cachedFilesLimit;
            }
        }
        /// <summary>
        /// Measured once and reused until _recalculateCacheSize is set true again.
        /// </summary>
        public static long CachedFilesSize
        {
            get
            {
                if (_recalculateCacheSize)
                {
                    _recalculateCacheSize = false;
                    _cachedFilesSize = File.DirectorySizeinBytes(AVManager.CachedDirectory);
                }
                return _cachedFilesSize;
            }
        }
        /// <summary>
        /// Measured once and reused until _recalculatePendingSize is set true again.
        /// </summary>
        public static long PendingFilesSize
        {
            get
            {
                if (_recalculatePendingSize)
                {
                    _recalculatePendingSize = false;
                    _pendingFilesSize = File.DirectorySizeinBytes(AVManager.PendingDirectory);
                }
                return _pendingFilesSize;
            }
        }
        /// <summary>
        /// These queues have no setter and are not assigned in this class, so they read as null
        /// here.
        /// </summary>
        public Queue<IChunk> SaveChunkArray { get; }

        public Queue<IChunk> UploadChunkArray { get; }

        public IRecMetaData AVFile { get; set; }

        /// <summary>
        /// Returns a fixed result; files are split and sent through ChunkFile and UploadFile on the
        /// chunker thread instead.
        /// </summary>
        public bool CreateAVFile()
        {
            return false;
        }

        public bool DeleteAVFile()
        {
            return false;
        }

        public bool SaveChunk(IChunk chunk)
        {
            return false;
        }

        public IAVServerMessage UploadChunk(IChunk chunk)
        {
            return null;
        }
    }
}
