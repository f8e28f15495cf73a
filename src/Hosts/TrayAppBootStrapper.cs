/*
 * Builds the dependency container for the tray application and then starts it. The constructor
 * maps each interface to its implementation before anything is resolved. Run resolves IHost, whose
 * constructor dependencies are filled from those mappings, and starts it. Dispose stops the host
 * only if Run got as far as resolving it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Core.Concrete;
using Core.Engine;
using Core.Interfaces;
using CommunicationLayer;
using WebSocketClientLib;
using Core.Services;
using TrayApp.Concrete;
using TrayApp.Interfaces;
using TrayApp.Hosts;

namespace TrayApp.Hosts
{
    [ExcludeFromCodeCoverage]
    class TrayAppBootStrapper : IDisposable
    {
        private readonly IContainer _container;
        private IHost host;

        /// <summary>
        /// Registration runs in the constructor, so the container is complete before Run resolves
        /// anything from it.
        /// </summary>
        public TrayAppBootStrapper(IContainer container)
        {
            _container = container;
            RegisterComponents();
        }

        /// <summary>
        /// The parameterless form uses a new ContainerService; the other form lets a caller pass in
        /// its own container.
        /// </summary>
        public TrayAppBootStrapper():this(new ContainerService())
        {
        }

        private void RegisterComponents()
        {
            // The container registers itself, so resolved types can take IContainer as a
            // constructor dependency.
            _container.RegisterInstance(_container);
            _container.RegisterType<IAppContext, TrayAppContext>();
            _container.RegisterType<IHost, TrayAppHost>();
            _container.RegisterType<IConfiguration<string>, ConfigurationService<string>>();
            _container.RegisterType<IRegistryService, RegistryService>();
            _container.RegisterType<ICertificateService, CertificateService>();
            _container.RegisterType<IDirectoryService, DirectoryService>();
            _container.RegisterType<IWebClientFactory, SystemWebClientFactory>();
            _container.RegisterType<IFileDownLoadService, FileDownloadService>();
            _container.RegisterType<ISocketController, SecureSocketController>();
            _container.RegisterType<IModuleUpdater, ModuleUpdater>();
            _container.RegisterType<IModuleLoader, ModuleLoader>();
            _container.RegisterType<ILogExporter, LogExporter>();
            _container.RegisterType<ISubscriber, EventAggregator>();
            _container.RegisterType<IRegistryFactory, SystemRegistryFactory>();
            _container.RegisterType<IAsyncSocket, AsyncSocket>();
            _container.RegisterType<IFactory, Factory>();
            _container.RegisterType<IProcessFactory, ProcessFactory>();
            _container.RegisterType<IChildProcessTracker, ChildProcessTracker>();
            // The NoSingleton registrations use a separate call from the RegisterType calls around
            // them.
            _container.RegisterTypeNoSingleton<IChunkDataHandler, ChunkDataHandler>();
            // IModulePlugin is mapped twice, once under the name "exe" and once under "dll". Only
            // that name tells the two mappings apart.
            _container.RegisterTypeNoSingleton<IModulePlugin, ModuleExePlugin>("exe");
            _container.RegisterTypeNoSingleton<IModulePlugin, ModulePlugin>("dll"); 
            _container.RegisterTypeNoSingleton<ICommunication, ProcessStream>();
            _container.RegisterType<IWebsocketFactory, WebSocketfactory>();
            _container.RegisterType<IUIComponent, TrayAppComponent>();
            _container.RegisterType<IAutoUpdateService, AutoUpdateService>();
            _container.RegisterType<IAutoUpdateServiceEx, AutoUpdateServiceEx>();
            _container.RegisterType<IInstallationInfoService, InstallationInfoService>();
            _container.RegisterType<IUserService, UserService>();
            _container.RegisterType<IVDIInfo, VDIInfoService>();
            _container.RegisterType<IRegistryWatcherService, RegistryWatcherService>();
        }

        public void Run()
        {
            // The host is kept in a field so that Dispose can stop it later.
            host = _container.Resolve<IHost>();
            // For TrayAppHost, Start blocks inside the WinForms message loop and ends by calling
            // Stop.
            host.Start();
        }

        public void Dispose()
        {
            // host is still null if Run was never called or if Resolve threw.
            if (host != null)
            {
                host.Stop();
            }
        }
    }
}
