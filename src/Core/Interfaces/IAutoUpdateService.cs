/*
 * Declares the call that starts the periodic update checks.
 */
namespace Core.Interfaces
{
    public interface IAutoUpdateService
    {
        void Start();
    }
}
