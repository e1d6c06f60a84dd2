/*
 * Watches a book page from a background thread. Start records the page and, when no watcher thread
 * is alive, starts one that checks the shared BookViewModel once a second until it reports the
 * page opened or read. Kill and Dispose only clear the shared _running flag, which the loop reads
 * on its next pass. A stop therefore takes effect within about a second rather than at once.
 */
using System;
using System.Threading;
using Common;
using static ViewModel.BaseViewModel;

namespace ViewModel
{
    public static class ActivityChecker
    {
        public static int PageNumber { get; set; }

        // Static constructor
        static ActivityChecker()
        {
            _running = true;
        }

        public static BookViewModel BookViewModel
        {
            get => CurrentBookVM;
        }

        /// <summary>
        /// Unless StateChanged is true, the flag is cleared and the page number is replaced first.
        /// If the earlier thread is still alive when the flag is set again, no new thread starts,
        /// and the running loop carries on with the new PageNumber and flag.
        /// </summary>
        public static void Start(int pageNumber, bool StateChanged = false)
        {
            try
            {
                if (!StateChanged)
                {
                    Kill();
                    LogMessage($"Start ActivityChecker ", LogVerbosity.Logistical);
                    PageNumber = pageNumber;
                    Thread.Sleep(PageNumber == 0 ? 5 : 50);
                }
                
                _running = true;
                _stateChanged = StateChanged;
                if ((_thread == null) || (_thread.IsAlive == false)) {
                    _thread = new Thread(new ThreadStart(() => {
                        LogMessage($"New ActivityChecker ", LogVerbosity.Logistical);
                        while (_running)
                        {
                            Thread.Sleep(1000);
                            // Book_PageOpened is called on every pass, but it ends the loop only
                            // while _stateChanged is false. A null BookViewModel ends the loop at
                            // once.
                            if (BookViewModel == null || (BookViewModel.Book_PageOpened(PageNumber, DateTime.UtcNow) && _stateChanged == false))
                            {
                                _running = false;                                
                            }

                            if (BookViewModel != null && BookViewModel.Book_PageRead(PageNumber, DateTime.UtcNow))
                            {
                                _running = false;
                            }
                        }

                    }));

                    _thread.Start();
                }
            }
            catch (Exception e)
            {
                LogMessage($"Activity checker err: {e.Message}", LogVerbosity.Logistical);
            }            
        }

        public static void Kill() {
            try
            {                
                LogMessage($"Kill ActivityChecker ", LogVerbosity.Logistical);
                _running = false;
            }
            catch (Exception e)
            {
                LogMessage($"Activity checker kill err: {e.Message}", LogVerbosity.Logistical);
            }
        }

        public static void Dispose()
        {
            try
            {
                _running = false;
            }
            catch (Exception e)
            {
                LogMessage($"Activity checker dispose err: {e.Message}", LogVerbosity.Logistical);
            }
        }

        /// <summary>
        /// Shared between callers and the watcher thread; the loop keeps running while this is
        /// true.
        /// </summary>
        private static bool _running;
        private static bool _stateChanged;
        private static Thread _thread;
    }
}
