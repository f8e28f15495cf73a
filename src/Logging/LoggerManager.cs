/*
 * Holds the log folder and the export staging folder, and hands out a new named Logger on each
 * call; every logger writes the same file.
 */
using System;
using System.IO;

namespace Logging
{
    public static class LoggerManager
    {
        public static readonly string LogFolder = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TrayApp", "Logs");

        public static readonly string TemporaryFolder = Path.Combine(Path.GetTempPath(), "TrayAppLogs");

        public static ILogger GetLogger(string name)
        {
            return new Logger(name);
        }

        public static void ClearTemporaryFiles()
        {
            if (Directory.Exists(TemporaryFolder))
            {
                // Deletes the export staging folder with all the copies in it, and does nothing
                // when the folder does not exist.
                Directory.Delete(TemporaryFolder, true);
            }
        }
    }
}
