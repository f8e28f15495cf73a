/*
 * Declares starting a process from a file name and an argument string.
 */
using System.Diagnostics;

namespace Core.Interfaces
{
    public interface IProcessFactory
    {
        Process Start(string fileName, string arguments);
    }
}
