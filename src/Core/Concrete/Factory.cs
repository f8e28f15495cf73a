/*
 * Declares an implementation of IFactory with no members of its own.
 */
using Core.Interfaces;

namespace Core.Concrete
{
    public class Factory : IFactory
    {
    }
}
