/*
 * Declares a channel that Open binds to a process and Send then writes to.
 */
using System.Diagnostics;

namespace Core.Interfaces
{
    public interface ICommunication
    {
        void Open(Process process);
        void Send(string message);
    }
}
