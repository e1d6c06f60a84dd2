/*
 * Routes log messages to one process-wide ILogWriter held in ActiveLog. LogMessage forwards a
 * message only when a log is set and the message's verbosity is at or below the log's own level.
 * Any exception becomes a false result, so a logging failure never reaches the caller.
 */
using System;

namespace Common
{
public class LogWriter
{
    public static ILogWriter ActiveLog { get; set; }

    /// <summary>
    /// Blindly handles logging a message.
    /// </summary>
    /// <param name="msg">Message to be logged.</param>
    /// <param name="verbosity">The verbosity level of the message.</param>
    /// <returns>True if the message was logged, False otherwise.</returns>
    public static bool LogMessage( string msg, LogVerbosity verbosity = LogVerbosity.Normal )
    {
        try
        {
            if ( ActiveLog != null && verbosity <= ActiveLog.Verbosity )
                return ActiveLog.LogMessage( msg, verbosity );
            return false;
        }
        catch ( Exception ex )
        {
            return false;
        }
    }
        
    /// <summary>
    /// Just calls the overloaded LogMessage(string, LogVerbosity) method to message the passed int value.
    /// </summary>
    /// <param name="msg">The integer value to be logged.</param>
    /// <param name="verbosity">The verbosity level.</param>
    /// <returns>True if the message was logged, False otherwise.</returns>
    public static bool LogMessage( int msg, LogVerbosity verbosity = LogVerbosity.Normal
    )
    {
        return LogMessage( msg.ToString(), verbosity );
    }

    public static string GetLog()
    {
        // Unlike LogMessage, this has no null check, so ActiveLog must be set before GetLog is
        // called.
        return ActiveLog.GetLog();
    }
}
}
