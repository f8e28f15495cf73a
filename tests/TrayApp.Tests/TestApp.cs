using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Core.Engine;
using Core.Interfaces;
using Logging;
using TrayApp.Hosts;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TrayApp.Tests
{
    /// <summary>
    /// The parts joined as the program joins them, and the settings and waits the tests share.
    /// </summary>
    internal static class TestApp
    {
        public static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../.."));

        public static IContainer Container()
        {
            var container = new ContainerService();
            new TrayAppBootStrapper(container);
            return container;
        }

        /// <summary>
        /// Pumps this thread's window messages until the condition holds or ten seconds pass.
        /// </summary>
        public static bool WaitFor(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > 10000)
                {
                    return false;
                }
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }

        public static string Log()
        {
            var path = Path.Combine(LoggerManager.LogFolder, "TrayApp.log");
            if (!File.Exists(path))
            {
                return "";
            }
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                return new StreamReader(stream).ReadToEnd();
            }
        }
    }
}
