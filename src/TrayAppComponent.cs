/*
 * Creates the tray UI pieces (the dialog, menu items and notify icon) that
 * TrayAppContext.LoadContext asks for, passing along the log exporter and subscriber that the
 * dialog needs.
 */
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using Core.Interfaces;
using TrayApp.Forms;
using TrayApp.Interfaces;

namespace TrayApp
{
    [ExcludeFromCodeCoverage]
    public class TrayAppComponent : IUIComponent
    {
        private readonly ILogExporter logExporter;
        private readonly ISubscriber subscriber;


        public TrayAppComponent(ILogExporter logExporter, ISubscriber subscriber)
        {
            this.logExporter = logExporter;
            this.subscriber = subscriber;

        }
        public Form GetDialog(IAppContext appContext)
        {
            // Every call creates a new dialog. The context calls this once and keeps the result.
            return new ApolloDialog(appContext,logExporter, subscriber);
        }

        public MenuItem GetMenu(string text, System.EventHandler eventHandler)
        {
            return new MenuItem(text, eventHandler);
        }

        public NotifyIcon GetNotifyIcon(Icon icon, string text, bool isvisible, params MenuItem[] menuitems)
        {
            // menuitems is null only when a caller passes null explicitly; the icon then gets an
            // empty context menu.
            var menuList = menuitems == null?
                new MenuItem[0]:
                menuitems;
             
            return new NotifyIcon
            {
                Icon = icon,
                Text = text,
                ContextMenu = new ContextMenu(menuList),
                Visible = isvisible
                
            };
        }
    }
}
