/*
 * Declares an implementation of IFileDownLoadService with no members of its own.
 */
using Core.Interfaces;

namespace Core.Services
{
    public class FileDownloadService : IFileDownLoadService
    {
    }
}
