/*
 * Records and plays back audio or video for the current book page. It works through a single
 * shared AVManager kept in a static field, whose RecordingStatus is driven by SwitchRecording.
 * StartRecording hands a path in recs/pending to the injected recorder and starts a background
 * thread that enforces a time limit. StopRecording pauses the recorder, removes the cached copy,
 * updates the page's metadata and starts an AVSynchingProcess. File paths are built from the base
 * directory as a flat pending folder or a cached folder nested by user, book and file type. Many
 * static members use _avMgr without a null check, so GetAVMgr must have run first.
 */
using System;
using System.IO.Compression;
using System.Collections.Generic;
using System.Collections.Concurrent;
using Common;

using Model;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Common.AV;
using Common.Enums;

namespace ViewModel
{
    /// <summary>
    /// Normally obtained through GetAVMgr; the first instance becomes the shared _avMgr, and most
    /// behaviour reads static state through it.
    /// </summary>
    public class AVManager : BaseViewModel, IAVRecorderManager
    {
        private IBelvedexUser _user;

        #region statics
        /// <summary>
        /// Set by PlayRecording to the title being played and cleared by PlayingEnded.
        /// </summary>
        public static string TitlePlaying { get; set; } = "";
        /// <summary>
        /// Returns the manager to Uninitialized only when it is currently Playing; the title is
        /// cleared in every case, even with no manager.
        /// </summary>
        public static void PlayingEnded()
        {
            if (_avMgr != null && _avMgr.RecordingStatus == RecordingStatus.Playing)
            {
                _avMgr.SetStatus(RecordingStatus.Uninitialized);
            }
            TitlePlaying = "";
        }
        #endregion

        #region protected vars
        /// <summary>
        /// Set by the constructor or SetRecorder; StartRecording calls Record on it and
        /// StopRecording calls PauseRecord.
        /// </summary>
        private static IAVRecorder Recorder  { get; set; }
        private static IReachability Reachability { get; set; }
        private static IChunkManager ChunkManager { get; set; }
        private static IAVDAL AVDAL { get; set; }
        private static IAVUpload AVUpload { get; set; }
        private static IAVSaveStream AVSaveStream { get; set; }
        public BookViewModel _bookVM;
        #endregion

        /// <summary>
        /// EXT_Video is used for every FileType other than Audio.
        /// </summary>
        public static string VideoFileType { get { return EXT_Video; } }
        private static string EXT_Video = ".mp4";

        /// <summary>
        /// The audio extension depends on the metadata, so it is computed per recording instead of
        /// being a constant.
        /// </summary>
        static string _ext_audio(IRecMetaData rmd)
        {
           return  Common.UtilityFunctions.Ext_Audio(rmd);
        }

       

        #region New AV



        /// <summary>
        /// Root of every recording path; each path property reads it at call time, so it must be
        /// set before any path is built.
        /// </summary>
        public static string _baseDir;
        /// <summary>
        /// Guards creation and re-initialisation in GetAVMgr; other members read _avMgr without
        /// taking it.
        /// </summary>
        static object _avMgrLock = typeof(AVManager);
        static AVManager _avMgr = null;

        /// <summary>
        /// IDs of server-side recordings (ID64 &gt; 0, not local) removed through
        /// DeletePageRecording; being a set, repeated deletes add nothing.
        /// </summary>
        public static HashSet<long> DeletedRemoteRecords { get; } = new HashSet<long>();

        public static void WriteTest()
        {

        }
        /// <summary>
        /// Stores the services in static properties, creates the DAL client, claims the singleton
        /// slot if it is free, then runs Init.
        /// </summary>
        public AVManager(string baseDir, IAVRecorder rec, IReachability reach, IBelvedexUser user, IFile file, BookViewModel bvm)
        {
           

            _baseDir = baseDir;
            Recorder = rec;
            Reachability = reach;
            AVDAL = new MobileDAL.EvdeLixClient();
            BaseViewModel.File = file;

            // GetAVMgr discards the object it constructs and returns _avMgr, so this assignment is
            // what makes the first instance reachable.
            if (_avMgr == null) { _avMgr = this; }
            Init(user, bvm);

        }
        public static void SetRecorder(IAVRecorder rec)
        {
            Recorder = rec;
        }
        /// <summary>
        /// The first call builds the manager from all arguments; later calls ignore baseDir, rec,
        /// reach and file and only rebind the user and book through Init.
        /// </summary>
        public static IAVRecorderManager GetAVMgr(string baseDir, IAVRecorder rec, IReachability reach, IBelvedexUser user, IFile file, BookViewModel bvm = null)
        {
            lock (_avMgrLock)
            {
                if (_avMgr == null) { new AVManager(baseDir, rec, reach, user, file, bvm); }
                else
                {
                    _avMgr.Init(user, bvm);
                }
            }
            return _avMgr;
        }


        /// <summary>
        /// Rebinds user and book, drops the cached page metadata, resets the status unless a
        /// recording is running, and starts a synch pass.
        /// </summary>
        public void Init(IBelvedexUser user, BookViewModel bvm)
        {

            _user = user;
            _bookVM = bvm;

            // Clearing the cache makes AudioRecording reload the metadata for whatever page is
            // current.
            _audioRecording = null;
            // Nor does the former user's or book's recorder state carry over, unless it is recording.
            if (RecordingStatus != RecordingStatus.Recording)
            {
                SetStatus(RecordingStatus.Uninitialized);
            }

            // Any exception from starting the synch process is discarded, so Init completes even
            // if synching cannot start.
            try
            {

                RunSynching();
            }
            catch(Exception)
            {
            }

        }

        /// <summary>
        /// Same cache drop as Init, so the next AudioRecording read fetches the new page's
        /// metadata.
        /// </summary>
        public void PageChanged()
        {
            _audioRecording = null;
        }

        /// <summary>
        /// Session start is set when recording or playback begins; _recordingLength is reset to
        /// zero by InitRecording.
        /// </summary>
        DateTime _sessionStartTime;
        TimeSpan _recordingLength;
        /// <summary>
        /// Accumulated length plus time since the session start; with length 0 and a start 50 s ago
        /// this gives 50 s. Zero when no manager exists.
        /// </summary>
        public static TimeSpan RecordingTime
        {
            get
            {
                if (_avMgr == null) return new TimeSpan(0, 0, 0);
                return _avMgr._recordingLength + (DateTime.UtcNow - _avMgr._sessionStartTime);
            }
        }
        /// <summary>
        /// Requires _avMgr and its _bookVM to be set: test books get 300 s, others 120 s.
        /// </summary>
        static int _limitSeconds
        {
            get
            {
                if (_avMgr._bookVM.IsTestBook) return 300;
                return 120;
            }
        }
        /// <summary>
        /// Strictly greater than the limit, so on a normal book the check turns true at 120.x s,
        /// e.g. 121 s.
        /// </summary>
        public static bool IsTimeLimitReached
        {

            get
            {
                TimeSpan t = _avMgr._recordingLength;
                if (RecordingTime.TotalSeconds > _limitSeconds)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Turns true 15 s before the limit: after 105 s on a normal book, after 285 s on a test
        /// book.
        /// </summary>
        public static bool IsTimeWarning
        {

            get
            {
                TimeSpan t = _avMgr._recordingLength;
                if (RecordingTime.TotalSeconds > _limitSeconds - 15)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Lets TimeWarning fire once per StartLimitChecking run; cleared when the warning fires
        /// and set again on each start.
        /// </summary>
        public static bool _timeWarningFlag = true;
        /// <summary>
        /// Loop condition of the checking thread; cleared by StopRecording and by the thread itself
        /// when the limit is hit.
        /// </summary>
        static bool _isCheckRecording = false;
        /// <summary>
        /// Polls once a second on a new thread; the TimeLimitReached and TimeWarning handlers
        /// therefore run on that worker thread.
        /// </summary>
        static void StartLimitChecking()
        {
            _isCheckRecording = true;
            _timeWarningFlag = true;
            new System.Threading.Thread(() =>
            {
                // Any exception ends the checking thread silently.
                try
                {
                    while (_isCheckRecording)
                    {
                        System.Threading.Thread.Sleep(1000);
                        // Recording is stopped before the event is raised, so handlers already see
                        // the status out of Recording and the metadata updated.
                        if (IsTimeLimitReached)
                        {
                            AVManager.StopRecording();
                            _isCheckRecording = false;
                            if (TimeLimitReached != null) TimeLimitReached();
                           return;
                        }

                        if (_timeWarningFlag && IsTimeWarning)
                        {
                            _timeWarningFlag = false;                           
                             if (TimeWarning != null) TimeWarning();
                        }
                    }
                }
                catch { }
            }).Start();
        }


        #endregion

        #region avmanager

        /// <summary>
        /// Recurses into every subdirectory of p, or of _baseDir when p is empty.
        /// </summary>
        public static void writefiles(string p)
        {
            if (p == "") p = _baseDir;
            string[] fs = BaseViewModel.File.GetFiles(p);
            string[] dirs = BaseViewModel.File.GetDirectories(p);
            foreach (string s in fs)
            {
            }
            foreach (string s in dirs)
            {
                writefiles(s);
            }
        }


        /// <summary>
        /// RecordStateChanged is raised only on a real change; setting the same status again only
        /// writes a log line.
        /// </summary>
        private void SetStatus(RecordingStatus status)
        {
            if (RecordingStatus != status)
            {
                LogMessage("REC STATUS: " + status.ToString());
                RecordingStatus = status;
                if (RecordStateChanged != null) RecordStateChanged();
            }
            else
            {
                LogMessage("NULLLLLL REC STATUS: " + status.ToString());
            }
        }




        /// <summary>
        /// Counts a listening, waits out chunking of this title, switches to Playing, asks the book
        /// view model to play the page's file and notes the title being played.
        /// </summary>
        public void PlayRecording()
        {
            CurrentUserViewModel.NewListening();
            LogMessage("RMD PlayRecording: " + _avMgr.AVFile.Title);
            // Playback waits up to 3 s, checking every 300 ms, while the page's title matches the
            // one currently being chunked, then stops if it still matches.
            for (int i = 0; i < 10 && _avMgr.AVFile.Title == AVSynchingProcess.TitleChunking; i++)
            {
                System.Threading.Thread.Sleep(300);
            }
            // If chunking still holds the title after about 3 s, playback is abandoned;
            // StopRecording does its full work only when the status is Recording.
            if (_avMgr.AVFile.Title == AVSynchingProcess.TitleChunking)
            {
                AVManager.StopRecording();
                return;
            }




            // Session start is set before the status change so RecordingTime measures playback
            // from here.
            _avMgr._sessionStartTime = DateTime.UtcNow;
            _avMgr.SetStatus(RecordingStatus.Playing);
            string pathtorec = CurrentPageFilePath;
            LogMessage(pathtorec);
            CurrentBookVM.PlayRecording(pathtorec);
            TitlePlaying = _avMgr.AVFile.Title;

            // Only recordings with a server ID (ID64 > 0) are reported as accessed.
            if (_avMgr.AVFile != null && _avMgr.AVFile.ID64 > 0)
            {
                BookRecordingViewModel.RecordingAccessed(_avMgr.AVFile);
            }
        }



        /// <summary>
        /// Returns true only for a student whose page metadata belongs to the current page while
        /// the status is Uninitialized. Non-students and pages without metadata end in CantPlaying,
        /// and metadata for another page moves the book to that page and also ends in CantPlaying.
        /// </summary>
        public bool InitRecording()
        {
            if (CurrentUser.UserEnumType != UserType.Student)
            {
                _avMgr.SetStatus(RecordingStatus.Uninitialized);
            }
            else if (AudioRecording != null && AudioRecording.PageIndex == CurrentBookVM.CurrentPageIndex)
            {
                if (_avMgr != null && _avMgr.RecordingStatus == RecordingStatus.Uninitialized)
                {
                    // The time limit is counted from zero for each new recording.
                    _avMgr._recordingLength = new TimeSpan();
                    _avMgr.SetStatus(RecordingStatus.Initialized);
                    return true;
                }
                else
                    return false;
            }
            else if (AudioRecording != null)
            {
                // Recording from another page is not supported: go back to the page being recorded
                CurrentBookVM.ChangePage(AudioRecording.PageIndex, true, true);
            }

            _avMgr.SetStatus(RecordingStatus.CantPlaying);
            return false;
        }

        /// <summary>
        /// Because SetStatus has just set Uninitialized, the check returns true whenever _avMgr
        /// exists.
        /// </summary>
        public bool StopInit()
        {

            if (_avMgr != null)
                _avMgr.SetStatus(RecordingStatus.Uninitialized);

            return (_avMgr.RecordingStatus == RecordingStatus.Uninitialized || _avMgr.RecordingStatus == RecordingStatus.CantPlaying);

        }

               
        /// <summary>
        /// One control drives everything: from Uninitialized the first press arms recording and the
        /// next starts it. A recorded page plays instead unless rewriting is enabled. Pressing
        /// again while Recording stops, and while Playing ends playback.
        /// </summary>
        public void SwitchRecording()
        {
            if (CurrentBookVM == null) return;
            switch (_avMgr.RecordingStatus)
            {
                case RecordingStatus.Uninitialized:
                    if (CurrentBookVM.IsPageRecorded() && !CurrentBookVM.IsCurrentPageRewritingEnable)
                    {
                        _avMgr.PlayRecording();
                    }
                    else
                    {
                        if (RecordStateStart != null)
                            RecordStateStart();
                        _avMgr.InitRecording(); // start init for recording ( start the recording when click the record button again - request from client)
                    }
                    break;
                case RecordingStatus.Initialized: // Can start recording
                    _avMgr.StartRecording();
                    break;
                case RecordingStatus.Recording: // Can end recording
                    AVManager.StopRecording();
                    if (RecordStateEnded != null) RecordStateEnded();
                    break;
                case RecordingStatus.CantPlaying: // no file to play
                    if (CurrentBookVM.IsPageRecorded())
                    {
                        _avMgr.PlayRecording();
                    }
                    else
                    {
                        // From CantPlaying an unrecorded page goes straight to StartRecording
                        // without the arming press.
                        _avMgr.StartRecording();
                    }
                    break;
                case RecordingStatus.Finished:
                case RecordingStatus.Pause:
                    break;
                case RecordingStatus.Playing: // Can stop playing
                    AVManager.PlayingEnded();
                    break;
                default:
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Stores the size of the current page's file on its metadata and saves it through
        /// BookRecordingViewModel; false when the page has no metadata.
        /// </summary>
        bool UpdateRecMetaData()
        {
            if (AVFile == null) return false;

            LogMessage("RMD UpdateRecMetaData: " + AVFile.Title);

            // CurrentPageFilePath picks the cached or pending path from IsComplete, so the size
            // comes from whichever copy applies.
            long amountSize = File.SizeinBytes(CurrentPageFilePath);
            AVFile.ByteSize = amountSize;


            LogMessage("RMD UpdateRecMetaData SIZE: " + amountSize);
            BookRecordingViewModel.UpdateRecMetaData(AVFile);
            return true;
        }

        // previous recording stopped or finished
        public static void StopRecording( bool IsAuto = false)
        {
            // Interaction monitoring is restarted even when the early return below is taken.
            StartInteractionMonitoring();
            if (_avMgr == null || _avMgr.RecordingStatus != RecordingStatus.Recording)
            {
                return;
            }
            // Both paths are computed before the status changes so the locks on the right files
            // can be released.
            var path = PendingPathForRecMetaData(_avMgr.AVFile);
            var csPath = CachedPathForRecMetaData(_avMgr.AVFile);
            if (Recorder != null)
            {
                // The recorder is paused, and the locks on the pending and cached files are
                // released so later processing can use them.
                Recorder.PauseRecord();
                LogMessage("StopRecording 1");
                AVSynchingProcess.UnlockFile(path);
                AVSynchingProcess.UnlockFile(csPath);

                LogMessage("Stop - pending exists: " + File.FileExists(path) + " - : " + path);
                long amountSize = File.SizeinBytes(path);
                LogMessage("Stop - pending size: " + amountSize);
                // A file under 1000 bytes is only logged; the stop continues as normal.
                if (amountSize < 1000) {
                    LogMessage("WARNING ------ SMALL FILE SIZE");
                    LogMessage("STATUS: " + _avMgr.RecordingStatus);
                }


                // IsAuto leaves the status Finished, which SwitchRecording ignores; otherwise it
                // returns to Uninitialized.
                if (IsAuto)
                    _avMgr.SetStatus(RecordingStatus.Finished);
                else
                    _avMgr.SetStatus(RecordingStatus.Uninitialized);
            }
        
            {
                // Removes the cached chunk directory and cached file for this title, leaving the
                // pending file as the copy handed to synching.
                var recMetaData = _avMgr.AVFile;

                string chunkDir = CachedDirectory + recMetaData.UserID + "/" + recMetaData.BookID + "/" + recMetaData.FileType + "/" + recMetaData.Title;
                File.DeleteFile(chunkDir);
                File.DeleteFile(csPath);
            }

            LogMessage("RMD StopRecording: " + path);
            // EndDT, IsLocal and size are saved before synching starts, then the limit-checking
            // thread is told to exit.
            _avMgr.AVFile.EndDT = DateTime.UtcNow;
            _avMgr.AVFile.IsLocal = true;
            _avMgr.UpdateRecMetaData();
            _avMgr.RunSynching();
            _isCheckRecording = false;

            // This is one of the points that we should mark the recording as recorded
            if (CurrentBookVM != null)
                CurrentBookVM.Book_PageRecorded(CurrentBookVM.CurrentPageIndex, DateTime.UtcNow);
        }
        #region Cleanup / Synching

        /// <summary>
        /// Each call constructs a new AVSynchingProcess over the base directory; the object is not
        /// kept.
        /// </summary>
        public void RunSynching()
        {
            new AVSynchingProcess(_baseDir, Reachability, BaseViewModel.File);
        }

        #endregion
        #region events

        public delegate void RecordStateHandler();
        public static event RecordStateHandler RecordStateChanged;

        public delegate void RecordEndHandler();
        public static event RecordEndHandler RecordStateEnded;

        public delegate void RecordStartHandler();
        public static event RecordStartHandler RecordStateStart;

        /// <summary>
        /// TimeLimitReached and TimeWarning are raised from the limit-checking thread.
        /// </summary>
        public delegate void TimeLimitHandler();
        public static event TimeLimitHandler TimeLimitReached;

        public delegate void TimeWarningHandler();
        public static event TimeWarningHandler TimeWarning;

        /// <summary>
        /// Unlike the others this event is per instance; StartRecording raises it when free space
        /// is too low.
        /// </summary>
        public delegate void SpaceWarningHandler();
        public event SpaceWarningHandler SpaceWarning;

        #endregion
        #region IAVRecorderManager

        /// <summary>
        /// Read fresh from BookRecordingViewModel on every access; may be null when the page has no
        /// metadata.
        /// </summary>
        public Model.RecMetaData AVFile { get { return BookRecordingViewModel.GetCurrentPageRecMetaData; } }

        /// <summary>
        /// The title is reported only while Initialized or Recording, otherwise an empty string.
        /// </summary>
        public static string RecordingTitle
        {
            get
            {
                if (_avMgr != null)
                    if (_avMgr.RecordingStatus == RecordingStatus.Initialized || _avMgr.RecordingStatus == RecordingStatus.Recording)
                    {
                        return _avMgr.AVFile.Title;
                    }
                return "";
            }
        }


        /// <summary>
        /// The recording directories are checked and created once per process, on the first
        /// StartRecording.
        /// </summary>
        static bool _dirChecked = false;
        /// <summary>
        /// Promotes Initialized to Recording, clears the old pending file, saves metadata, ensures
        /// directories and free space, then starts the recorder and the limit thread.
        /// </summary>
        public void StartRecording()
        {
            LogMessage("Start Rec Status: " + _avMgr.RecordingStatus);
            CurrentUserViewModel.NewRecording();
            if (_avMgr.RecordingStatus == RecordingStatus.Initialized)
            {
                _avMgr.SetStatus(RecordingStatus.Recording);
            }
            // Without page metadata nothing can be recorded, so the method hands over to
            // StopRecording and returns.
            if (AVFile == null)
            {
                LogMessage("WARNING StartRecording AVFile is null");
                StopRecording();
                return;                
            }

            var path = PendingPathForRecMetaData(_avMgr.AVFile);
            var csPath = CachedPathForRecMetaData(_avMgr.AVFile);



            // Any earlier pending file for this title is removed before the recorder writes to the
            // same path.
            File.DeleteFile(path);
            LogMessage("SR DEL FILE: " + path);

            _avMgr.AVFile.EndDT = DateTime.UtcNow;
            _avMgr.AVFile.IsLocal = true;
            _avMgr.UpdateRecMetaData();

            _startRecordingCount++;
            LogMessage("_startRecordingCount " + _startRecordingCount );
            LogMessage("StartRecording 1");

            if (_avMgr == null) return;
            _avMgr._sessionStartTime = DateTime.UtcNow;

            LogMessage("StartRecording 2");

            if (!_dirChecked)
            {
                if (!File.DirectoryExists(strRecsDir))
                    File.CreateDirectory(strRecsDir);
                if (!File.DirectoryExists(CachedDirectory))
                    File.CreateDirectory(CachedDirectory);
                if (!File.DirectoryExists(PendingDirectory))
                    File.CreateDirectory(PendingDirectory);
                if (!File.DirectoryExists(strChunksDir))
                    File.CreateDirectory(strChunksDir);
                _dirChecked = true;
            }
            // Below 10,000,000 bytes free, SpaceWarning is raised, Recording is rolled back to
            // Uninitialized and neither the recorder nor the limit thread is started.
            long AvailableSpace = File.AvailableSpace("");
            LogMessage("Avaliable Space: " + AvailableSpace);
            if (AvailableSpace < 10000000)
            {
                if (SpaceWarning != null)
                    SpaceWarning();
                if (_avMgr.RecordingStatus == RecordingStatus.Recording)
                    _avMgr.SetStatus(RecordingStatus.Uninitialized);
                return;
            }




            AVFile.IsLocal = true;

             {
                 // The recorder writes into the pending directory; StopRecording later releases
                 // the lock on this path.
                 Recorder.Record(path, AVFile);
             }




                if (RecordStateChanged != null)
                RecordStateChanged();
            LogMessage("2 Start Rec Status: " + _avMgr.RecordingStatus);
            // Interaction monitoring stays off while recording; StopRecording turns it back on.
            StopInteractionMonitoring();
            StartLimitChecking();
        }

        /// <summary>
        /// Deletes files recursively under the directory, defaulting to recs; directories
        /// themselves are kept. Does nothing when File is null or the directory is missing.
        /// </summary>
        public static void DeleteAll(string directory = "")
        {
            LogMessage("RMD DeleteAll 1");

            if (File == null) return;
            if (directory == "") directory = strRecsDir;
            if (File.DirectoryExists(directory))
            {
                string[] fs = File.GetFiles(directory);
                string[] dirs = File.GetDirectories(directory);

                foreach (string s in fs)
                {
                    File.DeleteFile(s);
                    LogMessage("RMD DeleteAll 2 " + s);
                }
                foreach (string s in dirs)
                {
                    DeleteAll(s);
                }
            }
        }
        /// <summary>
        /// strChunksDir, PendingDirectory and CachedDirectory all sit under this folder.
        /// </summary>
        public static string strRecsDir
        {
            get { return _baseDir + "/recs"; }
        }
        public static string strChunksDir
        {
            get { return _baseDir + "/recs/chunks"; }
        }



        /// <summary>
        /// Cached until the cached metadata's page differs from the current page: cached for page 3
        /// while the book shows page 4 triggers a reload.
        /// </summary>
        protected RecMetaData AudioRecording
        {
            get
            {
                if (_audioRecording == null || _audioRecording.PageIndex != CurrentBookVM.CurrentPageIndex)
                {
                    _audioRecording = BookRecordingViewModel.GetCurrentPageRecMetaData;
                }
                return _audioRecording;
            }
        }

        protected RecMetaData _audioRecording = null;
        static int _startRecordingCount = 0;

        #region IAVRecorderManager Members

        public static IRecorderController RecorderController { get; set; }

        /// <summary>
        /// Delegates to the controller's manager; false when the controller or its manager is
        /// missing.
        /// </summary>
        public bool StopInitRecording()
        {
            if (RecorderController != null && RecorderController.RecorderMgr != null && RecorderController.RecorderMgr.StopInit())
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Within this class the status changes only through SetStatus, which raises
        /// RecordStateChanged.
        /// </summary>
        public RecordingStatus RecordingStatus { get; set; }

        #endregion


        #region IRecordingPlayback Members

        static FileStream FileStream { get; set; }

        public void RestartFromPosition(int positionInMilliseconds)
        {
        }

        public void Restart()
        {
        }

        public void Finish()
        {
        }

        public void Cancel()
        {
        }

        #endregion



        #endregion

        #region IAVRecorderManager Members


        public int CurrentPositionMS { get; set; }
        public double CurrentPositionSeconds { get; set; }

        #endregion
        #region filptahs

        /// <summary>
        /// Pending files sit directly in this folder, named by title alone.
        /// </summary>
        public static string PendingDirectory
        {
            get { return _baseDir + "/recs/pending/"; }
        }
        /// <summary>
        /// Cached files are nested by user, book and file type below this folder.
        /// </summary>
        public static string CachedDirectory
        {
            get { return _baseDir + "/recs/cached/"; }
        }


        /// <summary>
        /// For title T and a non-audio type this gives _baseDir + "/recs/pending/T.mp4"; null
        /// metadata gives an empty string.
        /// </summary>
        public static string PendingPathForRecMetaData(RecMetaData recmetadata)
        {


            if (recmetadata != null)
                return PendingDirectory + recmetadata.Title +
                   (recmetadata.FileType == (int)AVFileType.Audio ? _ext_audio(recmetadata) : EXT_Video);

            return string.Empty;
        }

        /// <summary>
        /// Creates each missing level on the way: for user 5 and book 9 it ensures cached/5/,
        /// cached/5/9/ and the FileType folder before adding title and extension.
        /// </summary>
        public static string CachedPathForRecMetaData(RecMetaData recmetadata)
        {
            if (recmetadata == null)
            {
                LogMessage("[AVManager] recmetadata is null in CachedPathForRecMetaData");
                return string.Empty;
            }


            string path = CachedDirectory;

            path = path + recmetadata.UserID + "/";
            if (!File.DirectoryExists(path)) File.CreateDirectory(path);

            path = path + recmetadata.BookID + "/";
            if (!File.DirectoryExists(path)) File.CreateDirectory(path);

            path = path + recmetadata.FileType + "/";
            if (!File.DirectoryExists(path)) File.CreateDirectory(path);

            path = path + recmetadata.Title +
                  (recmetadata.FileType == (int)AVFileType.Audio ? _ext_audio(recmetadata) : EXT_Video);

            return path;
        }

        /// <summary>
        /// Builds the same paths as the cached and pending helpers but creates no directories; a
        /// complete recording maps to the nested cached path, others to the flat pending path.
        /// </summary>
        public static string PathForRecMetaData(RecMetaData recmetadata)
        {
            string path = recmetadata.IsComplete ? CachedDirectory : PendingDirectory;

            if (recmetadata.IsComplete)
                path = path + recmetadata.UserID + "/" + recmetadata.BookID + "/" + recmetadata.FileType + "/";

            path = path + recmetadata.Title +
                (recmetadata.FileType == (int)AVFileType.Audio ? _ext_audio(recmetadata) : EXT_Video);

            return path;

        }
        /// <summary>
        /// Always the pending path, regardless of IsComplete.
        /// </summary>
        public static string PathForPendingRecMetaData(RecMetaData recmetadata)
        {
            string path = PendingDirectory;
            path = path + recmetadata.Title +
                (recmetadata.FileType == (int)AVFileType.Audio ? _ext_audio(recmetadata) : EXT_Video);

            return path;

        }


        /// <summary>
        /// Same mapping as PathForRecMetaData, but creates the base folder and, for complete
        /// recordings, each nested folder.
        /// </summary>
        public static string CreatePathForRecMetaData(RecMetaData recmetadata)
        {
            string path = recmetadata.IsComplete ? CachedDirectory : PendingDirectory;


            if (!File.DirectoryExists(path)) File.CreateDirectory(path);
            if (recmetadata.IsComplete)
            {
                path = path + recmetadata.UserID + "/";
                if (!File.DirectoryExists(path)) File.CreateDirectory(path);

                path = path + recmetadata.BookID + "/";
                if (!File.DirectoryExists(path)) File.CreateDirectory(path);

                path = path + recmetadata.FileType + "/";
                if (!File.DirectoryExists(path)) File.CreateDirectory(path);
            }


            path = path + recmetadata.Title +
                (recmetadata.FileType == (int)AVFileType.Audio ? _ext_audio(recmetadata) : EXT_Video);

            return path;

        }

        /// <summary>
        /// Only the top-level folder; for cached files the user, book and type subfolders are not
        /// included.
        /// </summary>
        public string CurrentPageFileDirectory
        {
            get { if (AVFile.IsComplete) return CachedDirectory; else return PendingDirectory; }
        }
        /// <summary>
        /// Requires _avMgr and its current page metadata to be present.
        /// </summary>
        public static string CurrentPageFilePath
        {
            get { return PathForRecMetaData(_avMgr.AVFile); }
        }




        private string FileSuffix
        {
            get
            {
                if (AVFile.FileType == (int)AVFileType.Audio)
                    return _ext_audio(AVFile);
                else
                    return EXT_Video;
            }
        }
        /// <summary>
        /// Deletes a recording's metadata on a background task, remembers server-side IDs, removes
        /// its file or files and raises RecordStateChanged. Any exception is logged and gives
        /// false.
        /// </summary>
        public bool DeletePageRecording(IRecMetaData rmd = null)
        {

            try
            {

                if (rmd == null) rmd = AVFile;
                LogMessage("RMD DeletePageRecording: " + rmd.Title);

                Task.Run(() =>
                {
                    bool proceed = rmd != null;
                    BookRecordingViewModel.DeleteRecMetaData((RecMetaData)rmd, true, proceed);
                });

                // Tracking the server ID lets other code know this remote record was deleted
                // locally.
                if (rmd.ID64 > 0 && !rmd.IsLocal && !DeletedRemoteRecords.Contains(rmd.ID64))
                    DeletedRemoteRecords.Add(rmd.ID64);

                // PageIndex -1 marks an overview recording; its result is true without checking
                // that the files are gone.
                if (rmd.PageIndex == -1)
                {
                    // A page overview recording: remove the files of all the pages it covers
                    var items = BookRecordingViewModel.GetRecordingsForOverview((RecMetaData)rmd);
                    BookRecordingViewModel.RemoveRecord((RecMetaData)rmd);
                    if (RecordStateChanged != null) RecordStateChanged();

                    foreach (var rec in items.Values)
                    {
                        File.DeleteFile(PathForRecMetaData(rec));
                    }
                    return true;
                }

                File.DeleteFile(PathForRecMetaData((RecMetaData)rmd));
                BookRecordingViewModel.RemoveRecord((RecMetaData)rmd);
                if (RecordStateChanged != null) RecordStateChanged();

                // Success for a single page means the file no longer exists at its mapped path.
                return !File.FileExists(PathForRecMetaData((RecMetaData)rmd));

            }
            catch (Exception ex)
            {
                LogMessage("DeletePageRecording error: " + ex.Message);                
            }
            return false;
        }

        #endregion

    }
}
