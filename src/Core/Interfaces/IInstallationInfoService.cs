/*
 * Declares an interface with no members, implemented by InstallationInfoService.
 */
namespace Core.Interfaces
{
    public interface IInstallationInfoService
    {
    }
}
