/*
 * Declares an implementation of IUserService with no members of its own.
 */
using Core.Interfaces;

namespace Core.Services
{
    public class UserService : IUserService
    {
    }
}
