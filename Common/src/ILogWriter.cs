/*
 * Contract for a log sink that takes messages tagged with a LogVerbosity, holds them in a queue of
 * strings and returns the log text.
 */
using System.Collections.Generic;


namespace Common
{
    public interface ILogWriter
    {
        string TextToSend { get; set; }
        string GetLog();
        bool LogMessage(string message, Common.LogVerbosity verbosity);
        LogVerbosity Verbosity { get; set; }
        Queue<string> LogQueue { get; }
    }
}
