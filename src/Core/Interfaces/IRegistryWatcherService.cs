/*
 * Declares an interface with no members, implemented by RegistryWatcherService.
 */
namespace Core.Interfaces
{
    public interface IRegistryWatcherService
    {
    }
}
