/*
 * Declares an implementation of IInstallationInfoService with no members of its own.
 */
using Core.Interfaces;

namespace Core.Services
{
    public class InstallationInfoService : IInstallationInfoService
    {
    }
}
