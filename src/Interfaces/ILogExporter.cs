/*
 * Declares an export of the logs that returns the path of the archive.
 */
namespace TrayApp.Interfaces
{
    public interface ILogExporter
    {
        string Export();
    }
}
