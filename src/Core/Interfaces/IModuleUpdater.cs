/*
 * Declares an interface with no members, implemented by ModuleUpdater.
 */
namespace Core.Interfaces
{
    public interface IModuleUpdater
    {
    }
}
