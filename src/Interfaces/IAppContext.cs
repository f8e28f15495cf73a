/*
 * Declares access to the WinForms application context and the call that loads it.
 */
using System.Windows.Forms;

namespace TrayApp.Interfaces
{
    public interface IAppContext
    {
        ApplicationContext AppContext { get; }
        void LoadContext();
    }
}
