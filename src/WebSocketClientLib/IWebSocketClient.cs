using System;

namespace WebSocketClientLib
{
    public interface IWebSocketClient
    {
        Action<ConnectionResult> OnConnected { get; set; }
        Action<string> OnMessage { get; set; }
        /// <summary>
        /// Returns at once; OnConnected follows when the handshake succeeds or fails.
        /// </summary>
        void Connect();
        void DisConnect();
    }
}
