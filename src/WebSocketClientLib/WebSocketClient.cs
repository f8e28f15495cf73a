/*
 * Connects to a WebSocket server on a thread-pool task and passes each complete text message to
 * OnMessage. Connect starts Run and returns at once. Run applies the origin, subprotocol, client
 * certificate and TLS protocols, connects, and reports the outcome through OnConnected. It then
 * reads until the server closes or DisConnect cancels. Each instance owns one socket and one
 * cancellation source, so it serves a single connection.
 */
using System;
using System.IO;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Logging;

namespace WebSocketClientLib
{
    public class WebSocketClient : IWebSocketClient
    {
        private readonly string url;
        private readonly string origin;
        private readonly string subProtocol;
        private readonly Func<HttpsConnectionAdapterOptions> options;
        private readonly ClientWebSocket socket = new ClientWebSocket();
        private readonly CancellationTokenSource cancellation = new CancellationTokenSource();
        private readonly ILogger log = LoggerManager.GetLogger("WebSocketClient");

        public WebSocketClient(string url, string origin, string subProtocol, Func<HttpsConnectionAdapterOptions> options)
        {
            this.url = url;
            this.origin = origin;
            this.subProtocol = subProtocol;
            this.options = options;
        }

        public Action<ConnectionResult> OnConnected { get; set; }

        public Action<string> OnMessage { get; set; }

        public void Connect()
        {
            Task.Run(Run);
        }

        public void DisConnect()
        {
            cancellation.Cancel();
            socket.Abort();
        }

        private async Task Run()
        {
            try
            {
                // The settings are read when the connection starts, not when the client is built.
                var settings = options();
                socket.Options.SetRequestHeader("Origin", origin);
                if (subProtocol != null)
                {
                    socket.Options.AddSubProtocol(subProtocol);
                }
                if (settings.ClientCertificateRequired)
                {
                    // The certificate held in ServerCertificate is the one presented as the
                    // client's; without it, a server that requires client certificates refuses the
                    // handshake.
                    socket.Options.ClientCertificates.Add(settings.ServerCertificate);
                }
                // This sets the protocols for the whole process, not only for this socket.
                ServicePointManager.SecurityProtocol = (SecurityProtocolType)settings.SslProtocols;
                await socket.ConnectAsync(new Uri(url), cancellation.Token);
            }
            catch (Exception ex)
            {
                log.LogException(string.Format("Connection to {0} failed", url), ex);
                OnConnected?.Invoke(new ConnectionResult { HasError = true });
                return;
            }
            OnConnected?.Invoke(new ConnectionResult { HasError = false });
            try
            {
                // Frames of up to 8192 bytes are gathered until EndOfMessage. For example, a
                // 20000-byte text message arrives as 8192, 8192 and 3616 bytes and reaches
                // OnMessage once, as one string.
                var buffer = new byte[8192];
                var message = new MemoryStream();
                while (true)
                {
                    var result = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), cancellation.Token);
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        break;
                    }
                    message.Write(buffer, 0, result.Count);
                    if (result.EndOfMessage)
                    {
                        if (result.MessageType == WebSocketMessageType.Text)
                        {
                            // OnMessage runs on this task's thread, so publishing in AsyncSocket
                            // and every subscriber run there as well.
                            OnMessage?.Invoke(Encoding.UTF8.GetString(message.ToArray()));
                        }
                        // Binary messages are gathered too but discarded here; resetting the
                        // length readies the stream for the next message.
                        message.SetLength(0);
                    }
                }
            }
            catch (Exception ex)
            {
                // DisConnect cancels and aborts the socket, which makes ReceiveAsync throw; that
                // case, and a dropped connection, are logged at Info as a close.
                log.Log(LogLevel.Info, string.Format("Connection to {0} closed: {1}", url, ex.Message));
            }
        }
    }
}
