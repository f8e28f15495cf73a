/*
 * Creates a WebSocketClient with the given settings; it does not connect until Connect is called.
 */
using System;

namespace WebSocketClientLib
{
    public class WebSocketfactory : IWebsocketFactory
    {
        public IWebSocketClient Create(string url, string origin, string subProtocol, Func<HttpsConnectionAdapterOptions> options)
        {
            return new WebSocketClient(url, origin, subProtocol, options);
        }
    }
}
