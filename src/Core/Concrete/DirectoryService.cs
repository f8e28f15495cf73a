/*
 * Declares an implementation of IDirectoryService with no members of its own.
 */
using Core.Interfaces;

namespace Core.Concrete
{
    public class DirectoryService : IDirectoryService
    {
    }
}
