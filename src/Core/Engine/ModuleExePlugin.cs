/*
 * Runs a module file directly as an executable with no arguments, instead of through dotnet as
 * ModulePlugin does.
 */
using Core.Interfaces;

namespace Core.Engine
{
    public class ModuleExePlugin : ModulePlugin
    {
        public ModuleExePlugin(IProcessFactory processFactory, ICommunication communication)
            : base(processFactory, communication)
        {
        }

        public override void Load(string path)
        {
            Start(path, "");
        }
    }
}
