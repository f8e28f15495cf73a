/*
 * Declares an implementation of IAutoUpdateServiceEx with no members of its own.
 */
using Core.Interfaces;

namespace Core.Services
{
    public class AutoUpdateServiceEx : IAutoUpdateServiceEx
    {
    }
}
