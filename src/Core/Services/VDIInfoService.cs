/*
 * Declares an implementation of IVDIInfo with no members of its own.
 */
using Core.Interfaces;

namespace Core.Services
{
    public class VDIInfoService : IVDIInfo
    {
    }
}
