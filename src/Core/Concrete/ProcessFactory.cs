using System.Diagnostics;
using Core.Interfaces;

namespace Core.Concrete
{
    public class ProcessFactory : IProcessFactory
    {
        /// <summary>
        /// Starts the process without the shell, its standard input redirected.
        /// </summary>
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
