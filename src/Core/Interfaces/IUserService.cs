/*
 * Declares an interface with no members, implemented by UserService.
 */
namespace Core.Interfaces
{
    public interface IUserService
    {
    }
}
