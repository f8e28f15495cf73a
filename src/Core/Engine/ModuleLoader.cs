/*
 * Starts the configured modules as child processes and passes session events on to them. Load
 * resolves one plugin for each module file, chosen by the file's extension, and keeps only the
 * plugins that started. DestroyModules, SessionLock and SessionUnLock then act on that list in
 * load order.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using Core.Interfaces;
using Logging;

namespace Core.Engine
{
    public class ModuleLoader : IModuleLoader
    {
        private readonly IContainer container;
        /// <summary>
        /// Each plugin holds a single process, so each module needs its own plugin instance.
        /// </summary>
        private readonly List<IModulePlugin> plugins = new List<IModulePlugin>();
        private readonly ILogger log = LoggerManager.GetLogger("ModuleLoader");

        public ModuleLoader(IContainer container)
        {
            this.container = container;
        }

        /// <summary>
        /// Starts each module of the Modules setting (paths separated by ';', relative to the
        /// application's folder) through the plugin named by its extension.
        /// </summary>
        public void Load()
        {
            var modules = ConfigurationManager.AppSettings["Modules"]
                .Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var module in modules)
            {
                try
                {
                    var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, module.Trim());
                    // A blank entry trims to empty, so the path becomes the application folder
                    // itself, which File.Exists rejects; it is logged like any missing module, and
                    // the remaining modules still load.
                    if (!File.Exists(path))
                    {
                        throw new FileNotFoundException("Module not found", path);
                    }
                    // For example, ".DLL" becomes the registration name "dll".
                    var plugin = container.Resolve<IModulePlugin>(Path.GetExtension(path).TrimStart('.').ToLowerInvariant());
                    plugin.Load(path);
                    // Added only after Load returns, so a module that failed to start is never
                    // destroyed or sent session events.
                    plugins.Add(plugin);
                }
                catch (Exception ex)
                {
                    log.LogException("Couldn't load module " + module, ex);
                }
            }
        }

        public void DestroyModules()
        {
            plugins.ForEach(plugin => plugin.Destroy());
            // Clearing means a second call, or any later session event, reaches no module.
            plugins.Clear();
        }

        public void SessionLock()
        {
            plugins.ForEach(plugin => plugin.SessionLock());
        }

        public void SessionUnLock()
        {
            plugins.ForEach(plugin => plugin.SessionUnLock());
        }
    }
}
