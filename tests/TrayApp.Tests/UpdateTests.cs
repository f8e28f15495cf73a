/*
 * Checks the update service: a newer version in the version file is announced, an equal one is
 * not, a missing file is logged, and Dispose stops further checks. Serve writes the version file,
 * then resolves and starts a service from this test's own container. Notifications are collected
 * through the container's subscriber as they arrive from the periodic check.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using Core.Interfaces;
using Core.Models;
using Xunit;

namespace TrayApp.Tests
{
    /// <summary>
    /// The test settings point UpdateUrl at /tmp/TrayApp.Tests/version.txt and check every 300 ms.
    /// </summary>
    public class UpdateTests
    {
        private readonly IContainer container = TestApp.Container();
        /// <summary>
        /// A ConcurrentQueue is used because the checks enqueue on their own thread while the test
        /// reads the count.
        /// </summary>
        private readonly ConcurrentQueue<TrayAppNotification> notifications = new ConcurrentQueue<TrayAppNotification>();

        public UpdateTests()
        {
            container.Resolve<ISubscriber>().Subscribe<TrayAppNotification>("trayappnotification", n => notifications.Enqueue(n));
        }

        private IAutoUpdateService Serve(string version)
        {
            Directory.CreateDirectory("/tmp/TrayApp.Tests");
            // The old file is deleted each time so nothing carries over between tests, and passing
            // null leaves no file, which gives the unreachable case.
            File.Delete("/tmp/TrayApp.Tests/version.txt");
            if (version != null)
            {
                File.WriteAllText("/tmp/TrayApp.Tests/version.txt", version + "\n");
            }
            var service = container.Resolve<IAutoUpdateService>();
            service.Start();
            return service;
        }

        [Fact]
        public void NewerVersionIsAnnouncedAndNoCheckRunsAfterDispose()
        {
            var service = Serve("99.0");
            Assert.True(TestApp.WaitFor(() => notifications.Count > 0));
            Assert.Equal("Update available", notifications.First().Title);
            Assert.Contains("99.0", notifications.First().Message);
            ((IDisposable)service).Dispose();
            var count = notifications.Count;
            // One second spans several 300 ms intervals, so an unchanged count shows no check ran
            // after Dispose.
            Thread.Sleep(1000);
            Assert.Equal(count, notifications.Count);
        }

        [Fact]
        public void SameVersionIsNotAnnounced()
        {
            var service = Serve("1.0.0");
            // The sleep lets several checks run before the assertion that nothing was announced.
            Thread.Sleep(1000);
            ((IDisposable)service).Dispose();
            Assert.Empty(notifications);
        }

        [Fact]
        public void UnreachableUpdateIsLogged()
        {
            // The log length is noted before starting, so only text written by this service's
            // checks is searched.
            var logged = TestApp.Log().Length;
            var service = Serve(null);
            Assert.True(TestApp.WaitFor(() => TestApp.Log().Substring(logged).Contains("Update check failed")));
            ((IDisposable)service).Dispose();
        }
    }
}
