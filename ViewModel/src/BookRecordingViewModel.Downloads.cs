/*
 * Fetches a book's remote page recordings to the device in the background and reports their
 * progress. DownloadBookRecordings fills a shared queue with non-local pages from a given page
 * onward and wakes two long-lived threads. The thread made by Download dequeues records, fetches,
 * decrypts and writes each file, and marks it local. The thread made by CheckDownloading polls
 * each record's progress and raises RecordingDownloading. Both threads share DownloadQueue and
 * DownloadingRecords under _downloadLock, each parks on its own flag when it runs out of work, and
 * records whose user or book no longer match the latest request are dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model;
using Common.Enums;
using MobileDAL;
using Common;
using System.Threading;

namespace ViewModel
{
    public partial class BookRecordingViewModel : BaseViewModel
    {
        /// <summary>
        /// Reports whether a page's recording is on the device. When the current book has a task
        /// page index above zero, the caller's index is first shifted by the book's
        /// WritingTaskPageIndex, so with an offset of 10 page 2 is looked up as 12. Reading
        /// Recordings may load the recording set first.
        /// </summary>
        public static bool IsPageDownloaded(int pageIndex)
        {

            if (CurrentBookVM.CurrentTaskPageIndex > 0)
            {
                pageIndex = pageIndex + Book.WritingTaskPageIndex;
            }
            return Recordings.ContainsKey(pageIndex) && Recordings[pageIndex].IsLocal;
        }

        /// <summary>
        /// Returns the transfer progress for a page's recording, read from the client's shared
        /// DownloadProgress table by the record's ID64. An unseen ID is seeded with 0 so later
        /// reads find it. A page with no recording reports 0 without touching the table.
        /// </summary>
        public static double GetDownloadProgress(int pageIndex)
        {
            long ID64 = long.MinValue;
            if (Recordings.ContainsKey(pageIndex))
            {
                ID64 = Recordings[pageIndex].ID64;
                if (!EvdeLixRecordingClient.DownloadProgress.ContainsKey(ID64))
                {
                    EvdeLixRecordingClient.DownloadProgress.Add(ID64, 0);
                }

                return EvdeLixRecordingClient.DownloadProgress[ID64];
            }

            return 0;
        }
        
        #region Download
        /// <summary>
        /// order by proximity to page in question
        /// </summary>
        public static void DownloadBookRecordings(int userID, int downloadBookID, int pageIndex)
        {
            // The target user, book and page are stored before anything else. The download worker
            // compares each dequeued record with them, so a newer call makes in-flight records of
            // an earlier book get dropped.
            DownloadUserID = userID;
            DownloadBookID = downloadBookID;
            DownloadPageIndex = pageIndex;
            // With no loaded recording set there is nothing to queue, though the target above is
            // still updated.
            if (_recordings == null)
            {
                return;
            }

            // Holds true when the recording set has any entry, and only then are the worker
            // threads created or woken below.
            bool wasEmpty = _recordings.Any();
            lock (_downloadLock)
            {
                // The queue is rebuilt under the lock so the worker never dequeues a half-built
                // list. Keys are taken in ascending order, and only non-local pages at or after
                // pageIndex are queued: with keys -1, 0, 3, 5 and pageIndex 3, pages 3 and 5 are
                // queued.
                DownloadQueue.Clear();
                foreach (int inx in _recordings.Keys.OrderBy(x => x).ToArray())
                {
                    if (inx >= pageIndex && _recordings[inx] != null && !_recordings[inx].IsLocal)
                    {
                        DownloadQueue.Enqueue(_recordings[inx]);
                    }
                }
            }

            // order by proximety to page, immediate download on next or previos pages
            if (wasEmpty)
            {
                // Creates the progress thread on first use and raises its flag; it has to run
                // before the state check below, which reads _downloadingThread.
                CheckDownloading(); // threaded - acts as a 'progress bar' checker

                // start downloading thread in the background
                if (_downloadingThread.IsAlive == false || 
                    _downloadingThread.ThreadState == ThreadState.Suspended ||
                    _downloadingThread.ThreadState == ThreadState.Unstarted ||
                    _downloadingThread.ThreadState == ThreadState.Stopped ||
                    _downloadingThread.ThreadState == ThreadState.Aborted)
                {
                    // Once started, the thread stays alive in its outer loop, so later calls skip
                    // this Start and wake it only through the flag raised above.
                    _downloadingThread.Start();
                }

                // Creates the download thread on first use and sets _dlFlag, which also wakes an
                // existing thread from its sleep loop.
                Download(); // threaded -> hard download download

                // start download thread in the background
                if (_downloadThread.IsAlive == false ||
                    _downloadThread.ThreadState == ThreadState.Suspended ||
                    _downloadThread.ThreadState == ThreadState.Unstarted ||
                    _downloadThread.ThreadState == ThreadState.Stopped ||
                    _downloadThread.ThreadState == ThreadState.Aborted)
                {
                    _downloadThread.Start();
                }
            }
        }


        #region Class Level
        /// <summary>
        /// Raised from the download thread as each record's transfer begins, with the record's book
        /// ID and page index.
        /// </summary>
        public static event RecordingDownloadStartedHandler RecordingDownloadStarted; //(int bookID, int pageIndex);
        /// <summary>
        /// Raised from the progress thread with a percentage read from the client's progress table;
        /// a final 100 marks completion.
        /// </summary>
        public static event RecordingDownloadingProgressdHandler RecordingDownloading; //(int bookID, int pageIndex, double percent);

        /// <summary>
        /// Download target set by the latest DownloadBookRecordings call; both threads drop records
        /// that no longer match the user and book.
        /// </summary>
        private static int DownloadUserID { get; set; } = int.MinValue;
        private static int DownloadBookID { get; set; } = int.MinValue;
        private static int DownloadPageIndex { get; set; } = int.MinValue;
        /// <summary>
        /// Records waiting to be fetched, nearest page first; enqueue and dequeue happen under
        /// _downloadLock.
        /// </summary>
        private static Queue<RecMetaData> DownloadQueue { get; } = new Queue<RecMetaData>();
        /// <summary>
        /// Records in flight, each paired with the history of progress values reported for it. The
        /// last value drives reporting: -1 marks a started download, 100 a finished one. The worker
        /// adds entries and the checker removes finished ones, both under _downloadLock.
        /// </summary>
        public static HashSet<Tuple<RecMetaData, List<double>>> DownloadingRecords { get; set; } = new HashSet<Tuple<RecMetaData, List<double>>>();
        private static Thread _downloadThread;
        /// <summary>
        /// While set, the download thread keeps pulling from the queue. It clears itself when the
        /// queue is empty, and the thread then polls it every 500 ms.
        /// </summary>
        private static bool _dlFlag = false;
        private static EvdeLixRecordingClient DownloadClient { get; } = new EvdeLixRecordingClient();

        private static Thread _downloadingThread;
        /// <summary>
        /// Wake flag for the progress thread, cleared when no records are in flight.
        /// </summary>
        private static bool _downloadingFlag = false;
        /// <summary>
        /// Guards DownloadQueue and DownloadingRecords, which both background threads and the
        /// caller of DownloadBookRecordings touch.
        /// </summary>
        private static readonly object _downloadLock = new object();
        #endregion

        public delegate void RecordingDownloadStartedHandler(int bookID, int pageIndex);
        public delegate void RecordingDownloadingProgressdHandler(int bookID, int pageIndex, double percent);
        public delegate void RecordingStateUpdatedHandler(int userID, int bookID, int pageID, UserAVRecordingState rs);

        private static void Download()
        {            
            // Set before the null check, so an already running thread resumes its inner loop
            // within one 500 ms sleep.
            _dlFlag = true;
            LogWriter.LogMessage("RunDownload", LogVerbosity.Minimum);
            if (_downloadThread == null)
            {
                _downloadThread = new Thread(() => 
                {
                    LogWriter.LogMessage("RunDownload thread", LogVerbosity.Minimum);
                    while (true)
                    {
                        while (_dlFlag)
                        {
                            try
                            {
                                if (DownloadQueue != null && DownloadQueue.Count > 0)
                                {
                                    // While three entries are tracked, the loop comes straight
                                    // back here until the progress thread removes a finished one.
                                    if (DownloadingRecords.Count < 3) // only download 3 at a time
                                    {
                                        RecMetaData rec;
                                        lock (_downloadLock)
                                        {
                                            // Count is checked again inside the lock because the
                                            // caller may have cleared the queue since the outer
                                            // check.
                                            rec = DownloadQueue.Count > 0 ? DownloadQueue.Dequeue() : null;
                                        }
                                        // A record for another user or book than the current
                                        // target, or one deleted on the server, is dropped without
                                        // being requeued.
                                        if (rec != null && rec.UserID == DownloadUserID && rec.BookID == DownloadBookID && !AVManager.DeletedRemoteRecords.Contains(rec.ID64))
                                        {
                                            // add a start element to be matched in check
                                            lock (_downloadLock)
                                            {
                                            // The -1 entry marks the download as started, so the
                                            // progress thread picks it up and reports its first
                                            // value. An ID already tracked is not added twice.
                                            if (DownloadingRecords.FirstOrDefault(x => x.Item1.ID64 == rec.ID64) == null)
                                            {
                                                List<double> dummy = new List<double>();
                                                dummy.Add(-1);
                                                DownloadingRecords.Add(new Tuple<RecMetaData, List<double>>(rec, dummy));
                                                _downloadingFlag = true;
                                            }
                                            }

                                            RecordingDownloadStarted?.Invoke(rec.BookID, rec.PageIndex);

                                            byte[] fileData = null;
                                            try
                                            {
                                                // Fetches the encrypted file bytes for the record on
                                                // behalf of the current user.
                                                fileData = DownloadClient.GetUserRecording(rec, CurrentUser as BelveDexUser);
                                            }
                                            catch (Exception en)
                                            {
                                                lock (_downloadLock) { DownloadQueue.Enqueue(rec); } // stick it back on the queue, and revisit
                                                LogMessage("BookRecordingVM Download err (GetUserRecording): " + en.Message, LogVerbosity.Minimum);
                                                // continue restarts the inner loop, so a record that
                                                // keeps failing cycles through the queue behind the
                                                // others.
                                                continue;
                                            }

                                            if (fileData != null && !AVManager.DeletedRemoteRecords.Contains(rec.ID64)) // only save if it is remaining
                                            {
                                                string filePath = AVManager.CreatePathForRecMetaData(rec);
                                                // The bytes are decrypted with the record's own key
                                                // before being written to the path derived from the
                                                // record.
                                                byte[] decrypted = new FileEncryptor(rec.EncryptionKey).AesDecrypt(fileData);
                                                File.WriteAllBytes(filePath, decrypted);
                                                
                                                // Marking the record local and persisting it through
                                                // UpdateRecMetaData also replaces its entry in
                                                // Recordings, which IsPageDownloaded and
                                                // GetUserAVRecordingState read.
                                                rec.IsLocal = true;
                                                UpdateRecMetaData(rec);

                                                RecordingStateUpdate?.Invoke(DownloadUserID, DownloadBookID, rec.PageIndex, UserAVRecordingState.Recorded); 
                                                lock (_downloadLock)
                                                {
                                                var d = DownloadingRecords.FirstOrDefault(x => x.Item1.ID64 == rec.ID64);
                                                if (d != null)
                                                {
                                                    // Appending 100 lets the progress thread report
                                                    // completion and then remove the entry, even if the
                                                    // client table never reached 100.
                                                    if (d.Item2.Last() != 100)
                                                    {
                                                        d.Item2.Add(100); // download may have occurred before the downloading thread test occurred
                                                    }
                                                    
                                                }
                                                else
                                                {
                                                    // If the progress thread already removed the entry,
                                                    // a fresh one holding only 100 is added so
                                                    // completion is still reported once.
                                                    List<double> dummy = new List<double>();
                                                    dummy.Add(100);
                                                    DownloadingRecords.Add(new Tuple<RecMetaData, List<double>>(rec, dummy));  // just finished before tested!
                                                }                                                

                                                if (DownloadingRecords.Any())
                                                {
                                                    // Wakes the progress thread in case it parked after
                                                    // finding nothing in flight.
                                                    _downloadingFlag = true;
                                                }
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // An empty queue clears the flag, and continue then ends the
                                    // inner loop so the thread falls into its sleep-poll loop.
                                    _dlFlag = false;
                                    continue; // next
                                }
                            }
                            catch (Exception ex)
                            {
                                LogMessage("BookRecordingVM Download err: " + ex.Message, LogVerbosity.Minimum);
                            }
                        }

                        // The thread never exits; it checks the flag every 500 ms until Download
                        // sets it again.
                        while (!_dlFlag)
                        {
                            Thread.Sleep(500);
                        }
                    }
                });
            }
        }

        private static void CheckDownloading()
        {
            // Set before the null check, so an existing thread wakes from its 500 ms polling.
            _downloadingFlag = true;
            LogWriter.LogMessage("RunCheckDownloading", LogVerbosity.Minimum);
            if (_downloadingThread == null)
            {
                _downloadingThread = new Thread(() => 
                {
                    LogWriter.LogMessage("RunCheckDownloading thread", LogVerbosity.Minimum);
                    while (true)
                    {
                        while (_downloadingFlag)
                        {
                            try
                            {
                                // Updates are gathered under the lock and raised after it is
                                // released, so handler code runs without holding _downloadLock
                                // against the download thread.
                                List<Tuple<RecMetaData, double>> updates = new List<Tuple<RecMetaData, double>>();
                                lock (_downloadLock)
                                {
                                // check downloading status
                                if (DownloadingRecords != null && DownloadingRecords.Any())
                                {
                                    List<Tuple<RecMetaData, List<double>>> completedRecords = new List<Tuple<RecMetaData, List<double>>>();
                                    foreach (var downloading in DownloadingRecords)
                                    {
                                        RecMetaData rec = downloading.Item1;
                                        if (rec.UserID == DownloadUserID && rec.BookID == DownloadBookID)
                                        {
                                            // Progress is found by page index through Recordings,
                                            // then by the record's ID64 in the client table.
                                            double d = GetDownloadProgress(rec.PageIndex);
                                            // An entry is reported when its progress changed since
                                            // the last value, or when the worker has already
                                            // appended 100. Trace: history [-1] with progress 0
                                            // reports 0; a later pass still at 0 reports nothing;
                                            // once the worker appends 100, the next pass reports
                                            // 100 and removes the entry.
                                            if (downloading.Item2.Last() != d || downloading.Item2.Last() == 100) //report an update at least on the end precision, or a status change
                                            {
                                                double percent = downloading.Item2.Last() == 100 ? downloading.Item2.Last() : d;
                                                downloading.Item2.Add(percent);
                                                updates.Add(new Tuple<RecMetaData, double>(rec, percent));

                                                if (percent >= 100) // completed
                                                {
                                                    completedRecords.Add(downloading);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            completedRecords.Add(downloading); // no longer for the current user and book
                                        }
                                    }        
                                    
                                    // clean up
                                    foreach (var ds in completedRecords)
                                    {
                                        // Removal waits until after the foreach because a HashSet
                                        // can't be changed while it is being enumerated.
                                        DownloadingRecords.Remove(ds);
                                    }
                                }
                                else
                                {
                                    // With nothing in flight, the flag is cleared and continue
                                    // ends the inner loop, parking the thread in its polling loop.
                                    _downloadingFlag = false;
                                    continue; // next
                                }
                                }
                                foreach (var u in updates)
                                {
                                    RecordingDownloading?.Invoke(u.Item1.BookID, u.Item1.PageIndex, u.Item2);
                                }
                            }
                            catch (Exception ex)
                            {
                                LogMessage("RunCheckDownloading err: " + ex.Message, LogVerbosity.Minimum);
                            }
                        }

                        while (!_downloadingFlag)
                        {
                            Thread.Sleep(500);
                        }
                    }
                });
            }
        }
        #endregion

    }
}
