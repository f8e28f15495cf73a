/*
 * Reports whether a WebSocket connection attempt failed.
 */
namespace WebSocketClientLib
{
    public class ConnectionResult
    {
        public bool HasError { get; set; }
    }
}
