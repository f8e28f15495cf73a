/*
 * Shows a small form with a picture, a text from the resources and an Export Logs button. The
 * button exports the logs through the log exporter and announces the archive's path by publishing
 * a trayappnotification event, whose keys match the TrayAppNotification properties.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Core.Interfaces;
using Logging;
using TrayApp.Interfaces;
using TrayApp.Properties;

namespace TrayApp.Forms
{
    public class ApolloDialog : Form
    {
        private readonly IAppContext appContext;
        private readonly ILogExporter logExporter;
        private readonly IPublisher publisher;
        private readonly ILogger log = LoggerManager.GetLogger("ApolloDialog");

        public ApolloDialog(IAppContext appContext, ILogExporter logExporter, ISubscriber subscriber)
        {
            this.appContext = appContext;
            this.logExporter = logExporter;
            // The as cast yields null if the subscriber is not also a publisher; Publish then
            // throws inside the try in ExportLogs, and the error is only logged.
            this.publisher = subscriber as IPublisher;
            var exportButton = new Button { Text = "Export Logs", Dock = DockStyle.Bottom, Height = 30 };
            exportButton.Click += (o, args) => ExportLogs();
            // The Fill label is added first, so it is docked last and takes the space left between
            // the top picture and the bottom button.
            Controls.Add(new Label { Text = Resources.ADMVerbage, Dock = DockStyle.Fill, Padding = new Padding(10) });
            Controls.Add(new PictureBox { Image = Resources.Purple_Olive_Branch, Dock = DockStyle.Top, Height = 100, SizeMode = PictureBoxSizeMode.Zoom });
            Controls.Add(exportButton);
            ClientSize = new System.Drawing.Size(360, 220);
        }

        private void ExportLogs()
        {
            try
            {
                // Export and publishing run on the UI thread, and the subscribers to the topic run
                // synchronously within this call.
                var archive = logExporter.Export();
                publisher.Publish("trayappnotification", new Dictionary<string, object>
                {
                    { "Title", "Logs exported" },
                    { "Message", archive },
                    { "TimeOut", 5000 },
                    { "Icon", 1 }
                });
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing log folder or an archive name already in use,
                // ends here, and nothing is published.
                log.LogException("Couldn't export the logs", ex);
            }
        }
    }
}
