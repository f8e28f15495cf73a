/*
 * Declares an implementation of IModuleUpdater with no members of its own.
 */
using Core.Interfaces;

namespace Core.Engine
{
    public class ModuleUpdater : IModuleUpdater
    {
    }
}
