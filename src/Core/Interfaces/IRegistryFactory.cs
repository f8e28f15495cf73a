/*
 * Declares an interface with no members, implemented by SystemRegistryFactory.
 */
namespace Core.Interfaces
{
    public interface IRegistryFactory
    {
    }
}
