/*
 * Declares the source of the WebSocket client that AsyncSocket connects with.
 */
using WebSocketClientLib;

namespace Core.Interfaces
{
    public interface ISocketController
    {
        IWebSocketClient GetWebSocketClient();
    }
}
