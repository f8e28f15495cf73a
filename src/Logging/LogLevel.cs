/*
 * Lists the levels a log line can carry; each is printed by name.
 */
namespace Logging
{
    public enum LogLevel
    {
        Debug,
        Info,
        Error
    }
}
