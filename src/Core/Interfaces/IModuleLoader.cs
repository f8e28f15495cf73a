/*
 * Declares loading and destroying modules and passing session lock and unlock events to them.
 */
namespace Core.Interfaces
{
    public interface IModuleLoader
    {
        void Load();
        void DestroyModules();
        void SessionLock();
        void SessionUnLock();
    }
}
