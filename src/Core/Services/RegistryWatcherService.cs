/*
 * Declares an implementation of IRegistryWatcherService with no members of its own.
 */
using Core.Interfaces;

namespace Core.Services
{
    public class RegistryWatcherService : IRegistryWatcherService
    {
    }
}
