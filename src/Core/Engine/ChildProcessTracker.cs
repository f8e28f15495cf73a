/*
 * Declares an implementation of IChildProcessTracker with no members of its own.
 */
using Core.Interfaces;

namespace Core.Engine
{
    public class ChildProcessTracker : IChildProcessTracker
    {
    }
}
