/*
 * Declares a WebSocket client that connects asynchronously and reports the connection result and
 * each text message through callbacks.
 */
using System;

namespace WebSocketClientLib
{
    public interface IWebSocketClient
    {
        Action<ConnectionResult> OnConnected { get; set; }
        Action<string> OnMessage { get; set; }
        void Connect();
        void DisConnect();
    }
}
