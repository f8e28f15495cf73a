using Core.Interfaces;

namespace Core.Engine
{
    /// <summary>
    /// Runs a module .exe itself (Mono runs a managed one).
    /// </summary>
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
