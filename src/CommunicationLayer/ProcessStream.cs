/*
 * Sends text lines to a child process over its redirected standard input.
 */
using System.Diagnostics;
using Core.Interfaces;

namespace CommunicationLayer
{
    public class ProcessStream : ICommunication
    {
        private Process process;

        public void Open(Process process)
        {
            this.process = process;
        }

        public void Send(string message)
        {
            process.StandardInput.WriteLine(message);
            // Flushing delivers each line at once; Open must come first, with a process started
            // with RedirectStandardInput, as ProcessFactory does.
            process.StandardInput.Flush();
        }
    }
}
