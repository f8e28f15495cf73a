/*
 * Appends lines, each stamped with the local time, the level and the logger's name, to one shared
 * TrayApp.log file.
 */
using System;
using System.IO;

namespace Logging
{
    public class Logger : ILogger
    {
        /// <summary>
        /// Static, so all Logger instances, whatever their names, take turns writing the shared
        /// file from any thread.
        /// </summary>
        private static readonly object fileLock = new object();
        private readonly string name;

        public Logger(string name)
        {
            this.name = name;
        }

        public void Log(LogLevel level, string message)
        {
            lock (fileLock)
            {
                // Recreated on each write, so logging continues after the folder has been deleted.
                Directory.CreateDirectory(LoggerManager.LogFolder);
                File.AppendAllText(Path.Combine(LoggerManager.LogFolder, "TrayApp.log"),
                    string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1} {2}: {3}{4}", DateTime.Now, level, name, message, Environment.NewLine));
            }
        }

        public void LogException(Exception exception)
        {
            Log(LogLevel.Error, exception.ToString());
        }

        public void LogException(string message, Exception exception)
        {
            // The concatenation uses the exception's ToString, so its type, message and stack
            // trace follow the text.
            Log(LogLevel.Error, message + " " + exception);
        }
    }
}
