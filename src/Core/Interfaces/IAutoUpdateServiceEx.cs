/*
 * Declares an interface with no members, implemented by AutoUpdateServiceEx.
 */
namespace Core.Interfaces
{
    public interface IAutoUpdateServiceEx
    {
    }
}
