/*
 * Declares an interface with no members, implemented by Factory.
 */
namespace Core.Interfaces
{
    public interface IFactory
    {
    }
}
