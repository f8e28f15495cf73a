/*
 * Declares an implementation of IRegistryService with no members of its own.
 */
using Core.Interfaces;

namespace Core.Concrete
{
    public class RegistryService : IRegistryService
    {
    }
}
