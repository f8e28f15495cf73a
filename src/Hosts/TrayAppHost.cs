/*
 * Runs the tray application as a single instance. Start checks a named mutex, loads modules,
 * connects the socket, builds the tray context, starts auto-update, hooks session events and then
 * blocks in the WinForms message loop. However Start ends (the loop returns, an exception is
 * thrown, or it returns early because another instance holds the mutex), its finally calls Stop.
 * Stop tears down the modules, the update service and the socket, releases the mutex and kills the
 * current process. A message on the "Exit" topic also calls Stop. Session lock and unlock events
 * are passed on to the module loader.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Windows.Forms;
using Core.Interfaces;
using Logging;
using Microsoft.Win32;
using TrayApp.Interfaces;


namespace TrayApp.Hosts
{
    [ExcludeFromCodeCoverage]
    class TrayAppHost : IHost
    {
        private static readonly ILogger log = LoggerManager.GetLogger("TrayAppHost");
        /// <summary>
        /// Set only when this process created the named mutex. It stays null otherwise, and then
        /// ReleaseMutex does nothing.
        /// </summary>
        private Mutex _appmutex;
        /// <summary>
        /// The name of the system-wide mutex that every instance checks.
        /// </summary>
        private readonly string _applicationname = "ADM.TrayApp";
        private readonly IAppContext context;
        private readonly IModuleLoader moduleLoader;
        private readonly IAsyncSocket asyncSocket;
        private readonly ISubscriber subscriber;
        private readonly IAutoUpdateService autoUpdateService;

        public TrayAppHost(IAppContext context, 
                           IModuleLoader moduleLoader,
                           IAsyncSocket asyncSocket,
                           ISubscriber subscriber,
                           IAutoUpdateService autoUpdateService)
        {
            this.context = context;
            this.moduleLoader = moduleLoader;
            this.asyncSocket = asyncSocket;
            this.subscriber = subscriber;
            this.autoUpdateService = autoUpdateService;
            // Any message on the "Exit" topic stops and kills the process. The lambda ignores the
            // value it receives.
            this.subscriber.Subscribe<bool>("Exit",(exit) =>
            {
                Stop();
            });
        }

        public void Start()
        {

            try
            {
                //check if application is running in singleton mode, if so exit the process
                if (IsAppRunning())
                {
                    log.Log(LogLevel.Error, "TrayApp is already running");
                    // The return still goes through the finally, so a second instance also runs
                    // Stop and kills itself. Its _appmutex is null, so it releases nothing.
                    return;
                }

                //Spawn other Executables
                moduleLoader.Load();
                //Starting the socket
                asyncSocket.ConnectToApollo();
                //Creating and initializing the tray window
                Application.EnableVisualStyles();
                // WinForms requires this call before the first window is created. LoadContext
                // creates the notify icon and the dialog, so it must come after this line.
                Application.SetCompatibleTextRenderingDefault(false);
                context.LoadContext(); 
                //Check for updates              
                autoUpdateService.Start();
                // The handler is attached only after modules are loaded and the context exists,
                // because it calls into moduleLoader.
                SystemEvents.SessionSwitch += SystemEvents_SessionSwitch;
                // Run the application
                Application.Run(context.AppContext);
            }
            catch (Exception ex)
            {
                log.LogException(ex);
            }
            finally
            {
                // Stop runs on every exit path from the try, including the early single-instance
                // return.
                Stop();
            }
        }

        public void Stop()
        {
            try
            {
                //Destroy all other processes
                if (moduleLoader != null)
                {
                    // Each teardown step is guarded by a null check. Any exception skips the
                    // remaining steps, including the Kill, and is only logged.
                    moduleLoader.DestroyModules();
                }
                if (autoUpdateService != null)
                {
                    ((IDisposable)autoUpdateService).Dispose();
                }
                if (asyncSocket != null)
                {
                    asyncSocket.Close();
                }

                // The mutex is released before Kill, while this process is still running.
                ReleaseMutex();

                LoggerManager.ClearTemporaryFiles();
                //Kill the current proccess
                log.Log(LogLevel.Info, 
                    $"Killing current process, processID = {Process.GetCurrentProcess().Id}, ProcessName = {Process.GetCurrentProcess().ProcessName}");
                log.Log(LogLevel.Debug, "Exited Method");
                // Kill ends the process at once. Neither the code after Application.Run nor the
                // bootstrapper's Dispose runs after a successful Stop.
                Process.GetCurrentProcess().Kill();
            }
            catch (Exception e)
            {
                log.LogException("Unable to kill the process", e);
            }
        }
        
        private bool IsAppRunning()
        {
            try
            {
                // OpenExisting throws when no mutex of this name exists. Only then is a mutex
                // created; the process that creates it owns it and is the single instance.
                Mutex.OpenExisting(_applicationname);
                log.Log(LogLevel.Debug, string.Format("{0} is already running", _applicationname));
                return true;
            }
            catch (Exception ex)
            {
                // initiallyOwned is true, so the creator owns the mutex. If another process
                // created the mutex between OpenExisting and this line, createdNew is false and
                // this instance reports that the app is already running.
                var mutex = new Mutex(true, this._applicationname, out bool createdNew);
                _appmutex = createdNew ? mutex : null;
                return !createdNew;
            }
        }

        private void ReleaseMutex()
        {
            try
            {
                if (_appmutex != null)
                {
                    _appmutex.ReleaseMutex();
                    log.Log(LogLevel.Debug, "Application Mutex released");
                }
            }
            catch (Exception ex)
            {
                log.LogException("Error at ReleaseMutex()", ex);
            }
        }
               
        private void SystemEvents_SessionSwitch(object sender, SessionSwitchEventArgs e)
        {
            // Lock and console disconnect pause the modules, and unlock and console connect resume
            // them. Other reasons, such as logon or remote connect, are ignored.
            if (e.Reason == SessionSwitchReason.SessionLock || e.Reason == SessionSwitchReason.ConsoleDisconnect)
            {
                moduleLoader.SessionLock();
            }
            else if (e.Reason == SessionSwitchReason.SessionUnlock || e.Reason == SessionSwitchReason.ConsoleConnect)
            {
                moduleLoader.SessionUnLock();
            }
        }
    }
}
