/*
 * Connects to the Apollo WebSocket service on a background thread and turns each incoming text
 * message into a published event. ConnectToApollo starts Connect, which takes a client from the
 * socket controller, wires Receive and a logging connection callback, and starts the client.
 * Receive parses the JSON envelope and publishes its data through the subscriber, which must also
 * implement IPublisher. Close disconnects the stored client, if one was stored.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Core.Interfaces;
using Logging;
using Newtonsoft.Json.Linq;
using WebSocketClientLib;

namespace CommunicationLayer
{
    public class AsyncSocket : IAsyncSocket
    {
        private readonly ISocketController socketController;
        private readonly ISubscriber subscriber;
        private readonly ILogger log = LoggerManager.GetLogger("AsyncSocket");
        private IWebSocketClient webSocketClient;

        public AsyncSocket(ISocketController socketController, ISubscriber subscriber)
        {
            this.socketController = socketController;
            this.subscriber = subscriber;
        }

        public void ConnectToApollo()
        {
            // A background thread lets the call return at once and does not keep the process alive
            // at exit, so failures show up only in the log.
            new Thread(Connect) { IsBackground = true }.Start();
        }

        private void Connect()
        {
            try
            {
                var client = socketController.GetWebSocketClient();
                // Both callbacks are set before Connect, so no message or connection result can
                // arrive unhandled.
                client.OnMessage = Receive;
                client.OnConnected = result => log.Log(result.HasError ? LogLevel.Error : LogLevel.Info,
                    result.HasError ? "Connection to Apollo failed" : "Connected to Apollo");
                // Stored before Connect so that Close can reach a client that is still connecting;
                // if GetWebSocketClient throws, the field stays null and Close does nothing.
                webSocketClient = client;
                client.Connect();
            }
            catch (Exception ex)
            {
                log.LogException("Connection to Apollo failed", ex);
            }
        }

        /// <summary>
        /// Publishes {"topic": ..., "data": {...}} under its topic.
        /// </summary>
        private void Receive(string message)
        {
            try
            {
                // Input that is not JSON, or that lacks topic or data, throws here or below and is
                // logged with the full message text.
                var json = JObject.Parse(message);
                var topic = json["topic"].Value<string>();
                var data = json["data"].ToObject<Dictionary<string, object>>();
                ((IPublisher)subscriber).Publish(topic, data);
            }
            catch (Exception ex)
            {
                log.LogException("Couldn't handle the message from Apollo: " + message, ex);
            }
        }

        public void Close()
        {
            if (webSocketClient != null)
            {
                webSocketClient.DisConnect();
            }
        }
    }
}
