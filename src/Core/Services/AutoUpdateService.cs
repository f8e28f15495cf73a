/*
 * Downloads a version string from the configured UpdateUrl on a timer. When that version is newer
 * than this assembly's, it publishes an update notification on the trayappnotification topic, with
 * keys matching TrayAppNotification. The timer is created stopped: Start arms it, and each tick
 * runs Check on a thread-pool thread. Dispose sets the flag and stops the timer.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Threading;
using Core.Interfaces;
using Logging;

namespace Core.Services
{
    public class AutoUpdateService : IAutoUpdateService, IDisposable
    {
        private readonly IWebClientFactory webClientFactory;
        private readonly ISubscriber subscriber;
        private readonly Timer timer;
        private readonly ILogger log = LoggerManager.GetLogger("AutoUpdateService");
        /// <summary>
        /// Volatile so that a callback already queued on another thread sees Dispose and returns
        /// without downloading.
        /// </summary>
        private volatile bool disposed;

        public AutoUpdateService(IWebClientFactory webClientFactory, ISubscriber subscriber)
        {
            this.webClientFactory = webClientFactory;
            this.subscriber = subscriber;
            timer = new Timer(state => Check());
        }

        /// <summary>
        /// Checks UpdateUrl now and every UpdateCheckInterval milliseconds.
        /// </summary>
        public void Start()
        {
            // The first check runs immediately. An interval of 0, or a missing setting, which
            // Convert.ToInt32 turns into 0, makes the check run only once.
            timer.Change(0, Convert.ToInt32(ConfigurationManager.AppSettings["UpdateCheckInterval"]));
        }

        private void Check()
        {
            if (disposed)
            {
                return;
            }
            try
            {
                string text;
                using (var client = webClientFactory.Create())
                {
                    text = client.DownloadString(ConfigurationManager.AppSettings["UpdateUrl"]);
                }
                // The whole response, trimmed, must be a version such as "1.2.3"; anything else
                // throws and is only logged.
                var version = Version.Parse(text.Trim());
                if (version > typeof(AutoUpdateService).Assembly.GetName().Version)
                {
                    ((IPublisher)subscriber).Publish("trayappnotification", new Dictionary<string, object>
                    {
                        { "Title", "Update available" },
                        { "Message", string.Format("Version {0} is available.", version) },
                        { "TimeOut", 5000 },
                        { "Icon", 1 }
                    });
                }
            }
            catch (Exception ex)
            {
                log.LogException("Update check failed", ex);
            }
        }

        public void Dispose()
        {
            disposed = true;
            timer.Dispose();
        }
    }
}
