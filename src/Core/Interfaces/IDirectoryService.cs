/*
 * Declares an interface with no members, implemented by DirectoryService.
 */
namespace Core.Interfaces
{
    public interface IDirectoryService
    {
    }
}
