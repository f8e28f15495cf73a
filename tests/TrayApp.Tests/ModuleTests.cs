/*
 * Checks that the module loader starts module processes, passes session lock and unlock to them,
 * ends them, and logs each entry it cannot load. Each module process writes the session lines it
 * receives to a log next to its binary, and ModuleLog reads that log. RunningModules counts live
 * processes by scanning /proc command lines, so the test needs a Linux /proc filesystem. Old
 * module logs are deleted and the app log length is noted first, so only output from this run is
 * checked.
 */
using System.IO;
using System.Linq;
using Core.Interfaces;
using Xunit;

namespace TrayApp.Tests
{
    public class ModuleTests
    {
        private static readonly string Modules = Path.Combine(TestApp.Root, "src/bin/Debug/net48/Modules/");

        private static string[] ModuleLog(string module)
        {
            var path = Modules + module + ".log";
            // A missing log gives an empty array rather than an exception, so the SequenceEqual
            // check just fails and WaitFor keeps polling until the module writes.
            return File.Exists(path) ? File.ReadAllLines(path) : new string[0];
        }

        /// <summary>
        /// Module processes whose command line names the stand-in (read from /proc).
        /// </summary>
        private static int RunningModules()
        {
            return Directory.GetDirectories("/proc").Count(process =>
            {
                try
                {
                    return File.ReadAllText(process + "/cmdline").Contains("/Modules/Module.");
                }
                catch (IOException)
                {
                    // A process can exit between the directory listing and this read, which throws
                    // IOException; such an entry is not counted.
                    return false;
                }
            });
        }

        [Fact]
        public void ModulesRunGetTheSessionLinesAndEndWhileFailingOnesAreLogged()
        {
            File.Delete(Modules + "Module.exe.log");
            File.Delete(Modules + "Module.dll.log");
            var logged = TestApp.Log().Length;
            var loader = TestApp.Container().Resolve<IModuleLoader>();
            loader.Load();
            Assert.True(TestApp.WaitFor(() => RunningModules() == 2));
            loader.SessionLock();
            loader.SessionUnLock();
            var expected = new[] { "SessionLock", "SessionUnLock" };
            Assert.True(TestApp.WaitFor(() => ModuleLog("Module.exe").SequenceEqual(expected) && ModuleLog("Module.dll").SequenceEqual(expected)));
            loader.DestroyModules();
            Assert.True(TestApp.WaitFor(() => RunningModules() == 0));
            Assert.Contains("Couldn't load module missing.exe", TestApp.Log().Substring(logged));
            Assert.Contains("Couldn't load module TrayApp.Tests.dll.config", TestApp.Log().Substring(logged));
        }
    }
}
