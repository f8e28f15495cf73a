/*
 * Declares a generic interface with no members, implemented by ConfigurationService<T>.
 */
namespace Core.Interfaces
{
    public interface IConfiguration<T>
    {
    }
}
