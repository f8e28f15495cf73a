/*
 * Declares an interface with no members, implemented by FileDownloadService.
 */
namespace Core.Interfaces
{
    public interface IFileDownLoadService
    {
    }
}
