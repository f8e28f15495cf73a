/*
 * Declares factories for the tray app's dialog, its menu items and its notification icon with a
 * menu.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TrayApp.Interfaces
{
    public interface IUIComponent
    {
        Form GetDialog(IAppContext appContext);
        MenuItem GetMenu(string text, EventHandler eventHandler);
        NotifyIcon GetNotifyIcon(Icon icon, string text, bool isvisible, params MenuItem[] menuitems);
    }
}
