/*
 * Starts a process with its standard input redirected so callers can write to it; redirection
 * requires UseShellExecute to be false.
 */
using System.Diagnostics;
using Core.Interfaces;

namespace Core.Concrete
{
    public class ProcessFactory : IProcessFactory
    {
        public Process Start(string fileName, string arguments)
        {
            return Process.Start(new ProcessStartInfo(fileName, arguments)
            {
                UseShellExecute = false,
                RedirectStandardInput = true
            });
        }
    }
}
