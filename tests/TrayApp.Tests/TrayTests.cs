/*
 * Drives the tray context through its icon menu, its window button and published topics. The
 * constructor builds a fresh container, loads the context, and takes the main form plus the
 * private NotifyIcon through reflection. It then shows the window as Application.Run would, and
 * the context hides it again, which the tests wait for. Window changes that come from a publish on
 * another thread only appear once TestApp.WaitFor pumps this thread's messages. The same object
 * serves as both subscriber and publisher, so the tests can watch and send topics on it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Core.Interfaces;
using Core.Models;
using Logging;
using TrayApp.Interfaces;
using Xunit;

namespace TrayApp.Tests
{
    public class TrayTests
    {
        private readonly IContainer container = TestApp.Container();
        private readonly IPublisher publisher;
        private readonly Form window;
        private readonly NotifyIcon trayIcon;

        /// <summary>
        /// Loads the context and shows its window the way Application.Run does.
        /// </summary>
        public TrayTests()
        {
            // Casting the resolved ISubscriber to IPublisher means publishing and subscribing go
            // through one shared instance per container.
            publisher = (IPublisher)container.Resolve<ISubscriber>();
            var context = container.Resolve<IAppContext>();
            context.LoadContext();
            window = context.AppContext.MainForm;
            // This reads a private field by name, so renaming trayIcon in TrayAppContext breaks
            // every test here.
            trayIcon = (NotifyIcon)typeof(TrayAppContext).GetField("trayIcon", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(context);
            window.Show();
        }

        private MenuItem ToggleItem
        {
            // The first menu item toggles the window, and the second is Exit, as the first test
            // asserts.
            get { return trayIcon.ContextMenu.MenuItems[0]; }
        }

        [Fact]
        public void StartsHiddenInTheTrayAndTheMenuTogglesTheWindow()
        {
            Assert.True(TestApp.WaitFor(() => !window.Visible));
            Assert.Equal("OrbisNet Device Manager", trayIcon.Text);
            Assert.True(trayIcon.Visible);
            Assert.Equal(new[] { "Open OrbisNet Device Manager", "Exit" }, trayIcon.ContextMenu.MenuItems.Cast<MenuItem>().Select(item => item.Text));
            // Each click flips visibility and the item text: the first click shows the window and
            // switches to the hide label, and the second click reverses both.
            ToggleItem.PerformClick();
            Assert.True(window.Visible);
            Assert.Equal("Hide OrbisNet Device Manager", ToggleItem.Text);
            ToggleItem.PerformClick();
            Assert.False(window.Visible);
            Assert.Equal("Open OrbisNet Device Manager", ToggleItem.Text);
        }

        [Fact]
        public void ExportLogsZipsTheLogAndABalloonNamesTheArchive()
        {
            TrayAppNotification notification = null;
            // The subscription is made before the click and checked right after it, so the
            // notification must be published during PerformClick itself.
            container.Resolve<ISubscriber>().Subscribe<TrayAppNotification>("trayappnotification", n => notification = n);
            window.Controls.OfType<Button>().Single(button => button.Text == "Export Logs").PerformClick();
            Assert.Equal("Logs exported", notification.Title);
            // The notification's Message holds the path of the created zip archive.
            using (var archive = ZipFile.OpenRead(notification.Message))
            {
                Assert.Contains(archive.Entries, entry => entry.Name == "TrayApp.log");
            }
            Assert.True(Directory.Exists(LoggerManager.TemporaryFolder));
            // Clearing removes the temporary folder used for the export but leaves the live log
            // file in place.
            LoggerManager.ClearTemporaryFiles();
            Assert.False(Directory.Exists(LoggerManager.TemporaryFolder));
            Assert.True(File.Exists(Path.Combine(LoggerManager.LogFolder, "TrayApp.log")));
        }

        [Fact]
        public void ExitHidesTheWindowAndIconAndPublishesExit()
        {
            var exit = false;
            container.Resolve<ISubscriber>().Subscribe<bool>("Exit", value => exit = value);
            // The window is shown first, so Exit is seen hiding a window that was visible.
            ToggleItem.PerformClick();
            trayIcon.ContextMenu.MenuItems[1].PerformClick();
            Assert.True(exit);
            Assert.False(window.Visible);
            Assert.False(trayIcon.Visible);
        }

        [Fact]
        public void WindowTopicFromAnotherThreadRunsOnTheWindowsThread()
        {
            var exit = false;
            container.Resolve<ISubscriber>().Subscribe<bool>("Exit", value => exit = value);
            Assert.True(TestApp.WaitFor(() => !window.Visible));
            // Publishing from a thread-pool task makes the context marshal the change to the
            // window's thread, which WaitFor's message pumping lets run.
            Task.Run(() => publisher.Publish("trapappwindow", new Dictionary<string, object> { { "type", "front" } }));
            Assert.True(TestApp.WaitFor(() => window.Visible));
            Task.Run(() => publisher.Publish("trapappwindow", new Dictionary<string, object> { { "type", "hide" } }));
            Assert.True(TestApp.WaitFor(() => !window.Visible));
            // The exit type ends up published as the Exit topic, which sets the flag subscribed
            // above.
            Task.Run(() => publisher.Publish("trapappwindow", new Dictionary<string, object> { { "type", "exit" } }));
            Assert.True(TestApp.WaitFor(() => exit));
        }

        [Fact]
        public void NotificationShowsABalloonAndAnInvalidOneIsLogged()
        {
            var shown = 0;
            var logged = TestApp.Log().Length;
            trayIcon.BalloonTipShown += (o, args) => shown++;
            Task.Run(() => Notify("T", "M", 3000));
            Assert.True(TestApp.WaitFor(() => shown == 1));
            // An empty title and a negative timeout are rejected on the test thread. They are
            // logged with their parameters, and the balloon count stays at 1.
            Notify("", "M", 3000);
            Notify("T", "M", -1);
            Assert.Equal(1, shown);
            Assert.Contains("Invalid Parameter(s): Title:, Message:M, TimeOut:3000", TestApp.Log().Substring(logged));
            Assert.Contains("Invalid Parameter(s): Title:T, Message:M, TimeOut:-1", TestApp.Log().Substring(logged));
        }

        private void Notify(string title, string message, int timeOut)
        {
            // TimeOut and Icon are sent as ints, unlike the long values used in the aggregator
            // tests.
            publisher.Publish("trayappnotification", new Dictionary<string, object>
            {
                { "Title", title }, { "Message", message }, { "TimeOut", timeOut }, { "Icon", 1 }
            });
        }
    }
}
