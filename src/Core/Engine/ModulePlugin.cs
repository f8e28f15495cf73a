/*
 * Runs one module as a child process and forwards session lock and unlock to it as text lines on
 * its standard input. Load starts the process through the factory and binds the communication
 * channel to it. Destroy kills the process unless it has already exited.
 */
using System.Diagnostics;
using Core.Interfaces;

namespace Core.Engine
{
    public class ModulePlugin : IModulePlugin
    {
        private readonly IProcessFactory processFactory;
        private readonly ICommunication communication;
        private Process process;

        public ModulePlugin(IProcessFactory processFactory, ICommunication communication)
        {
            this.processFactory = processFactory;
            this.communication = communication;
        }

        public virtual void Load(string path)
        {
            // The quotes keep a path that contains spaces as a single argument to dotnet.
            Start("dotnet", "\"" + path + "\"");
        }

        protected void Start(string fileName, string arguments)
        {
            process = processFactory.Start(fileName, arguments);
            communication.Open(process);
        }

        public void Destroy()
        {
            if (!process.HasExited)
            {
                process.Kill();
            }
        }

        public void SessionLock()
        {
            communication.Send("SessionLock");
        }

        public void SessionUnLock()
        {
            communication.Send("SessionUnLock");
        }
    }
}
