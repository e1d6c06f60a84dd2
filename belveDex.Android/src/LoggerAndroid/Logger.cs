/*
 * Buffers timestamped log lines in a static queue and appends them to a log file from a background
 * writer thread. LogMessage filters by verbosity, enqueues under a lock and starts a writer if
 * none is running; the writer drains the queue, then polls every second. GetLog raises a flag,
 * reads the file, clears the flag and starts a writer again. All state is static, so every Logger
 * instance shares one queue, path and stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Common;

namespace LoggerAndroid
{
    /// <summary>
    /// Class that logs all system operations and actions
    /// </summary>
    public class Logger : ILogWriter
    {
        private static string _logfilePath = "";
        private static Thread writer;
        private static bool isRunning = false;
        private static StreamWriter sw;
        private static bool _isLocked = false;
        private static Queue<string> _logQueue;
        private static string logTitle;
        private static IFile _file;
        private static readonly object _sync = new object();

        public static string LogfilePath { set { _logfilePath = value; } }
        public LogVerbosity Verbosity { get; set; } = LogVerbosity.ERROR;

        public Logger(IFile file, string path, LogVerbosity verbosity = LogVerbosity.ERROR, Boolean sendingLog = false)
        {
            _file = file;
            LogfilePath = path;
            this.Verbosity = verbosity;
            //Checks if what is being send is a log file or just the logger
            if (sendingLog == true)
            {
                // The current log file is read once at construction into TextToSend.
                TextToSend = _file.ReadAllText(_logfilePath);
            }
        }

        ~Logger()
        {
            try
            {
                // Any failure to flush, including a stream that was never opened, is ignored.
                sw.Flush();
            }
            catch
            {
            }
        }

        public string TextToSend { get; set; }

        public Queue<string> LogQueue
        {
            get
            {
                if (_logQueue == null)
                {
                    _logQueue = new Queue<string>();
                }
                return _logQueue;
            }
        }

        public bool LogMessage(string message, LogVerbosity verbosity)
        {
            try
            {
                // Messages whose level is greater than the configured one are dropped and return
                // false.
                if (verbosity > this.Verbosity)
                    return false;

                // Each line becomes the message, a bar, then local time to milliseconds.
                lock (_sync)
                    LogQueue.Enqueue(message + "|" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));

                if (!isRunning)
                {
                    Thread logWriter = new Thread(new ThreadStart(() => { Writer(); }));
                    logWriter.Start();
                }
                return true;
            }
            catch(Exception e)
            {
                return false;
            }
        }
        public bool Log(string message, Exception ex)
        {
            // Errors are queued with an "ERROR|" prefix and the exception message at INFO level.
            return LogMessage("ERROR|" + message + "|" + ex.Message, LogVerbosity.INFO);
        }
        public void Writer()
        {
            lock (_sync)
            {
                // The test and set happen under the lock so that, when several threads start
                // Writer, only one goes on.
                if (isRunning)
                    return;

                isRunning = true;
            }

            System.Threading.Thread.Sleep(59);

            String logFilePath = _logfilePath;
            try
            {
                if (!File.Exists(logFilePath))
                {
                    _file.CreateFile(logFilePath);
                }
            }
            catch (Exception e)
            {
                this.Log("Logger.Writer1", e);
            }

            // No stream is opened when the path is a lone backslash; sw then keeps its previous
            // value.
            if (logFilePath != "\\")
            {
                try
                {
                    sw = File.AppendText(logFilePath);
                }
                catch (Exception)
                {
                    sw = null;
                }
            }

            while (true)
            {
                try
                {
                    while (true)
                    {
                        String message;
                        lock (_sync)
                        {
                            if (LogQueue.Count == 0)
                                break;
                            // When GetLog has set the flag and a stream exists, the writer closes
                            // it and clears isRunning so a later Writer call can reopen the file.
                            if (_isLocked && sw != null)
                            {
                                sw.Dispose();
                                isRunning = false;
                                return;
                            }
                            message = LogQueue.Dequeue();
                        }
                        System.Threading.Thread.Sleep(0);
                        if (sw == null)
                            break;
                        lock (sw)
                        {
                            if (message != null)
                            {
                                // Flushing after each line keeps the file current for GetLog to
                                // read.
                                sw.WriteLine(message);
                                sw.Flush();
                            }
                        }
                    }
                    // Once the queue is empty the writer sleeps a second and checks again; the
                    // outer loop ends only through the flag case.
                    System.Threading.Thread.Sleep(1000);
                }
                catch (System.Exception e)
                {
                    // Errors are queued as log messages instead of ending the thread.
                    this.Log("Logger.Writer2", e);
                }
            }
        }
        public string GetLog()
        {

            try
            {
                _isLocked = true;
                // The pause gives the writer a chance to see the flag before the file is read.
                System.Threading.Thread.Sleep(300);

                //Can't write to it when it is being read!
                string log = _file.ReadAllText(_logfilePath);

                _isLocked = false;

                //restart writer (just in case it was paused)
                new Thread(new ThreadStart(() => { Writer(); })).Start();
                return log;
            }
            catch (Exception e)
            {
                return "";
            }
        }
    }
}
