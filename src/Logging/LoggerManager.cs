using System;
using System.IO;

namespace Logging
{
    public static class LoggerManager
    {
        /// <summary>
        /// The folder of TrayApp.log, under the user's local application data.
        /// </summary>
        public static readonly string LogFolder = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TrayApp", "Logs");

        /// <summary>
        /// The folder the log export copies the logs into before zipping them.
        /// </summary>
        public static readonly string TemporaryFolder = Path.Combine(Path.GetTempPath(), "TrayAppLogs");

        public static ILogger GetLogger(string name)
        {
            return new Logger(name);
        }

        public static void ClearTemporaryFiles()
        {
            if (Directory.Exists(TemporaryFolder))
            {
                Directory.Delete(TemporaryFolder, true);
            }
        }
    }
}
