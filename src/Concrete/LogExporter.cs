/*
 * Copies every log file into the temporary folder, overwriting older copies, and zips that whole
 * folder into the user's Documents folder, returning the archive's path. Files left there by
 * earlier exports go into the archive too.
 */
using System;
using System.IO;
using System.IO.Compression;
using Logging;
using TrayApp.Interfaces;

namespace TrayApp.Concrete
{
    public class LogExporter : ILogExporter
    {
        public string Export()
        {
            Directory.CreateDirectory(LoggerManager.TemporaryFolder);
            foreach (var file in Directory.GetFiles(LoggerManager.LogFolder))
            {
                File.Copy(file, Path.Combine(LoggerManager.TemporaryFolder, Path.GetFileName(file)), true);
            }
            // The name carries the local time to the second, and CreateFromDirectory throws if
            // that file already exists.
            var archive = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments),
                string.Format("TrayAppLogs_{0:yyyyMMddHHmmss}.zip", DateTime.Now));
            ZipFile.CreateFromDirectory(LoggerManager.TemporaryFolder, archive);
            return archive;
        }
    }
}
