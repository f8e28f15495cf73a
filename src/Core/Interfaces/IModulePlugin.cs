namespace Core.Interfaces
{
    /// <summary>
    /// Declares what the loader does with one module: start it, stop it, signal session changes.
    /// </summary>
    public interface IModulePlugin
    {
        void Load(string path);
        void Destroy();
        void SessionLock();
        void SessionUnLock();
    }
}
