/*
 * Declares an implementation of IRegistryFactory with no members of its own.
 */
using Core.Interfaces;

namespace Core.Concrete
{
    public class SystemRegistryFactory : IRegistryFactory
    {
    }
}
