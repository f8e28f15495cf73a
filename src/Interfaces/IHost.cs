/*
 * Declares starting and stopping a host.
 */
namespace TrayApp.Interfaces
{
    public interface IHost
    {
        void Start();
        void Stop();
    }
}
