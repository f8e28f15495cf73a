/*
 * Declares an interface with no members, implemented by VDIInfoService.
 */
namespace Core.Interfaces
{
    public interface IVDIInfo
    {
    }
}
