/*
 * Declares an interface with no members, implemented by RegistryService.
 */
namespace Core.Interfaces
{
    public interface IRegistryService
    {
    }
}
