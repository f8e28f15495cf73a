/*
 * Declares an interface with no members, implemented by ChildProcessTracker.
 */
namespace Core.Interfaces
{
    public interface IChildProcessTracker
    {
    }
}
