/*
 * Declares a generic implementation of IConfiguration<T> with no members of its own.
 */
using Core.Interfaces;

namespace Core.Concrete
{
    public class ConfigurationService<T> : IConfiguration<T>
    {
    }
}
