/*
 * Declares creation of a WebSocket client for a URL, origin, subprotocol and settings.
 */
using System;

namespace WebSocketClientLib
{
    public interface IWebsocketFactory
    {
        IWebSocketClient Create(string url, string origin, string subProtocol, Func<HttpsConnectionAdapterOptions> options);
    }
}
