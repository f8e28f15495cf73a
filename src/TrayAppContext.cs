/*
 * WinForms application context behind the tray icon. The constructor subscribes to the
 * window-command and notification topics. LoadContext must run before any of the window methods:
 * it builds the menu items, notify icon and dialog through IUIComponent and makes the dialog the
 * main form. Incoming messages run on the dialog's thread through OnWindowThread, and the toggle
 * menu text follows the dialog's visibility. Exit hides the window and the icon and publishes
 * "Exit", which TrayAppHost handles by stopping the process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Core.Interfaces;
using Core.Models;
using Logging;
using TrayApp.Forms;
using TrayApp.Interfaces;
using TrayApp.Properties;

namespace TrayApp
{
    public class TrayAppContext : ApplicationContext, IAppContext
    {
        private NotifyIcon trayIcon;
        private MenuItem toggleApolloMenuItem;
        /// <summary>
        /// Null until LoadContext runs. After that, every window method depends on it.
        /// </summary>
        private ApolloDialog apolloDialog;
        private readonly ISubscriber subscriber;
        private readonly IPublisher publisher;
        private readonly ILogExporter logExporter;
        private readonly ILogger log = LoggerManager.GetLogger("TrayAppContext");
        protected IUIComponent iUIComponent;



        public TrayAppContext(ISubscriber subscriber,
                              ILogExporter logExporter,
                              IUIComponent iUIComponent
                         )
        {
            this.iUIComponent = iUIComponent;
            this.subscriber = subscriber;
            // publisher is the same object as subscriber. If the cast fails it is null, and then
            // the Publish in Exit throws an exception that is caught and only logged.
            this.publisher = subscriber as IPublisher;
            this.logExporter = logExporter;
            // Topic names must match the publishers' strings exactly, including "trapappwindow".
            // These subscriptions exist before LoadContext, so an early notification finds
            // trayIcon null and is only logged. Both run on the window's thread.
            this.subscriber.Subscribe<string>("trapappwindow", type => OnWindowThread(() => PerformWindow(type)));
            this.subscriber.Subscribe<TrayAppNotification>("trayappnotification",
                notification => OnWindowThread(() => PublishNotification(notification)));
        }

        /// <summary>
        /// Before LoadContext the dialog is null, so the action runs inline on the caller's thread.
        /// BeginInvoke queues the action without waiting, so the caller returns before it runs.
        /// </summary>
        private void OnWindowThread(Action action)
        {
            if (apolloDialog != null && apolloDialog.InvokeRequired)
            {
                apolloDialog.BeginInvoke(action);
            }
            else
            {
                action();
            }
        }

        private void PublishNotification(TrayAppNotification notification)
        {
            try
            {
                // Invalid input is turned into an exception, so that every failure ends in the
                // same catch and log. Example: TimeOut -1 logs the error and shows no balloon.
                if (notification == null)
                {
                    throw new Exception("Invalid notification parameter");
                }
                if (String.IsNullOrEmpty(notification.Title) ||
                    String.IsNullOrEmpty(notification.Message) ||
                    notification.TimeOut < 0)
                {
                    throw new Exception(string.Format("Invalid Parameter(s): Title:{0}, Message:{1}, TimeOut:{2}",
                                                       notification.Title, notification.Message, notification.TimeOut));
                }
                // Any Icon value that is not a defined ToolTipIcon member falls back to None
                // instead of failing.
                var icon = Enum.IsDefined(typeof(ToolTipIcon), notification.Icon) ? (ToolTipIcon)notification.Icon : ToolTipIcon.None;
                trayIcon.ShowBalloonTip(notification.TimeOut, notification.Title, notification.Message, icon);
            }
            catch (Exception ex)
            {
                log.LogException(ex);
            }
        }

        private void PerformWindow(string type)
        {
            // Matching is exact and case-sensitive. Unknown values, such as "Front", do nothing.
            switch (type)
            {
                case "exit":
                    Exit();
                    break;
                case "front":
                    BringWindowToFront();
                    break;
                case "hide":
                    HideWindow();
                    break;
                default:
                    break;

            }
        }

        public void BringWindowToFront()
        {
            log.Log(LogLevel.Debug, "Entered Method");
            // Setting Minimized first makes the later change to Normal a real state change, even
            // when the window was already Normal.
            apolloDialog.WindowState = FormWindowState.Minimized;
            apolloDialog.Visible = true;
            apolloDialog.WindowState = FormWindowState.Normal;
            log.Log(LogLevel.Debug, "Exited Method");
        }

        public void HideWindow()
        {
            apolloDialog.Visible = false;
        }

        #region IAppContext

        private string ApplicationText
        {
            get { return  "OrbisNet Device Manager"; }
        }

        private string ApplicationMode
        {
            get { return "OrbisNet Mode"; }
        }


        private Icon  ApplicationIcon
        {
            get { return Resources.athena; }
        }

        /// <summary>
        /// TrayAppHost passes this object to Application.Run, which shows the MainForm and ends the
        /// loop when that form closes.
        /// </summary>
        public ApplicationContext AppContext
        {
            get
            {
                return this;
            }
        }

       
        public void LoadContext()
        {
            log.Log(LogLevel.Debug, "Entered Constructor");
            // The menu starts as "Open …", and UpdateMenuText rewrites it whenever visibility
            // changes.
            toggleApolloMenuItem = iUIComponent.GetMenu(string.Format("Open {0}", ApplicationText),ToggleApolloDialog);
            var exitMenuItem = iUIComponent.GetMenu("Exit", Exit);
            trayIcon = iUIComponent.GetNotifyIcon(ApplicationIcon, ApplicationText, true, 
                toggleApolloMenuItem,exitMenuItem);
            // GetDialog must return an ApolloDialog. Any other Form type makes the cast null, and
            // the next line throws.
            apolloDialog = iUIComponent.GetDialog(this) as ApolloDialog;
            apolloDialog.VisibleChanged += (o, args) => UpdateMenuText();
            // Shown fires after the first show. Hiding there keeps the app in the tray, and starting
            // Minimized keeps that first show from opening as a normal window. Double-click is
            // wired only after Shown, and only once.
            apolloDialog.WindowState = FormWindowState.Minimized;
            apolloDialog.Shown += (o, args) =>
                     {
                         // Mono raises Shown inside the first show, where a hide is half done:
                         // the hide waits for the message loop.
                         apolloDialog.BeginInvoke(new Action(() => apolloDialog.Visible = false));
                         trayIcon.DoubleClick += 
                             (sender, dcArgs) => 
                                 ToggleApolloDialog(toggleApolloMenuItem, dcArgs);
                     };
            apolloDialog.Text = ApplicationText;
            apolloDialog.Icon = ApplicationIcon;
            // Setting MainForm is what makes Application.Run show the dialog once, which raises
            // the Shown handler that hides it again.
            MainForm = apolloDialog;
            log.Log(LogLevel.Info, "Initialze Trayapp icon");
        }

        private void ToggleApolloDialog(object sender, EventArgs eventArgs)
        {
            try
            {
                log.Log(LogLevel.Debug, "Entered Method");
                if (!apolloDialog.Visible)
                {
                    apolloDialog.Visible = true;
                    // The dialog starts Minimized, so the first open would otherwise show only a
                    // minimized window.
                    if (apolloDialog.WindowState == FormWindowState.Minimized)
                    {
                        apolloDialog.WindowState = FormWindowState.Normal;
                    }
                }
                else
                {
                    apolloDialog.Visible = false;
                }
            }
            catch (Exception e)
            {
                log.LogException("Couldn't toggle the Tray App window", e);
            }
            finally
            {
                log.Log(LogLevel.Debug, "Exited Method");
            }

        }

        public void UpdateMenuText()
        {
            // Example: while the dialog is visible the item reads "Hide " followed by
            // ApplicationText, and while hidden it reads "Open …".
            toggleApolloMenuItem.Text = String.Format("{0} {1}",
                apolloDialog.Visible ? "Hide" : "Open",
                ApplicationText);
        }

        /// <summary>
        /// Adapter with the EventHandler signature, used by the Exit menu item.
        /// </summary>
        private void Exit(object sender, EventArgs e)
        {
            Exit();
        }

        public void Exit()
        {
            try
            {
                log.Log(LogLevel.Debug, "Entered Method");
                // The IsDisposed check avoids touching a dialog that has already been closed and
                // disposed.
                if (apolloDialog != null && !apolloDialog.IsDisposed)
                {
                    apolloDialog.Visible = false;
                }
                if (trayIcon != null)
                {
                    // The icon is hidden before the process is killed, so it does not stay in the
                    // tray.
                    trayIcon.Visible = false;
                }
                // TrayAppHost's "Exit" subscription reacts to this by calling Stop, which kills
                // the process.
                publisher.Publish("Exit", new Dictionary<string, object> { { "exit", true } });
            }
            catch (Exception e)
            {
                log.LogException("Unable to kill the process", e);
            }
        }
        #endregion
    }
    
}
