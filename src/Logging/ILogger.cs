/*
 * Declares logging a message at a level, or logging an exception.
 */
using System;

namespace Logging
{
    public interface ILogger
    {
        void Log(LogLevel level, string message);
        void LogException(Exception exception);
        void LogException(string message, Exception exception);
    }
}
