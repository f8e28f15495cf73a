/*
 * Finds a WebSocket server among the local listening TCP ports and returns a client for it.
 * GetWebServerAddress reads the host, the path and a port range from the app settings, lists the
 * active TCP listeners in that range, and probes each one in ascending order. Each probe is a
 * client using TLS 1.2 and the certificate from the certificate service, and it waits up to the
 * configured timeout for a successful connect. The first port that connects wins.
 * GetWebSocketClient throws if no port connected; otherwise it creates a fresh client for that
 * address.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Authentication;
using System.Threading;
using Core.Interfaces;
using Core.Models;
using WebSocketClientLib;

namespace TrayApp
{
    public class SecureSocketController : ISocketController
    {
        private readonly ICertificateService certificateService;
        private readonly IWebsocketFactory websocketFactory;

        public SecureSocketController(ICertificateService certificateService, IWebsocketFactory websocketFactory)
        {
            this.certificateService = certificateService;
            this.websocketFactory = websocketFactory;
        }

        /// <summary>
        /// Returns an empty string when no port in the range connects in time.
        /// </summary>
        string GetWebServerAddress()
        {
            var webSocketServerAddress = String.Empty;
            var server = ConfigurationManager.AppSettings["ipaddress"];
            var controller = ConfigurationManager.AppSettings["controller"];

            // A missing setting reads as 0.
            var min_port = Convert.ToInt32(ConfigurationManager.AppSettings["MinSocketPortRange"]);
            var max_port = Convert.ToInt32(ConfigurationManager.AppSettings["MaxSocketPortRange"]);
            // The timeout is in milliseconds. A value of 0 makes the Wait return at once, so a
            // probe succeeds only if its connect callback has already fired. With both port
            // settings missing, the loop checks only port 0.
            var timeout = Convert.ToInt32(ConfigurationManager.AppSettings["ConnectionTestTimeout"]);
            
            var portsInUse = //ReSharper disable once CollectionNeverUpdated.Local
                IPGlobalProperties.GetIPGlobalProperties()
                    .GetActiveTcpListeners()
                    .OrderBy(n => n.Port)
                    .Where(n => n.Port >= min_port && n.Port <= max_port)
                    .Select(n => n.Port)
                    .ToArray()
                    .Distinct();

            // The loop walks the whole range, but only ports that have a listener are probed.
            for (var port = min_port; port <= max_port; port++)
            {
                if (portsInUse.Contains(port))
                {
                    var serverAddress = "wss://" + server + ":" + port + "/" + controller;
                    // The TLS options are passed as a lambda, so the certificate is fetched only
                    // when the factory calls it. The probe passes null where the final client
                    // passes a name string.
                    var webSocketClient = websocketFactory.Create(serverAddress, 
                        "https://portal.orbis.example", 
                        null, () => new HttpsConnectionAdapterOptions()
                        {
                            ClientCertificateRequired = true,
                            ServerCertificate = certificateService.RetrieveX509Certificate2(),
                            SslProtocols = SslProtocols.Tls12
                        });
                    try
                    {
                        var connectionWait = new ManualResetEventSlim();
                        // The handler is attached before Connect so that an early callback is not
                        // missed. Only a non-null result without an error sets the event, so a
                        // failed handshake lets the wait run out.
                        webSocketClient.OnConnected = obj =>
                        {
                            if (obj != null && !obj.HasError)
                            {
                                connectionWait.Set();
                            }
                        };
                        webSocketClient.Connect();
                        if (connectionWait.Wait(timeout))
                        {
                            webSocketServerAddress = serverAddress;
                        }
                        // The break still runs the finally, so even the probe that succeeded is
                        // disconnected. GetWebSocketClient creates a new client for the address it
                        // found.
                        if (!String.IsNullOrWhiteSpace(webSocketServerAddress)) break;
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        // Each probe client is disconnected, also when it throws. A throwing
                        // probe does not stop the scan.
                        webSocketClient.DisConnect();
                    }
                }
            }
            return webSocketServerAddress;
        }

      
        public IWebSocketClient GetWebSocketClient()
        {
            var webSocketServerAddress = GetWebServerAddress();
            if (String.IsNullOrWhiteSpace(webSocketServerAddress))
            {
                // An empty or whitespace address means that no probe connected.
                throw new Exception("TrapApp Connection failed to WebSocket Server");
            }
            // The returned client has not been connected here. It uses the same TLS settings as
            // the probes.
            return websocketFactory.Create(webSocketServerAddress,
                "https://portal.orbis.example",
                "orbisDeviceManager",
                () => new HttpsConnectionAdapterOptions()
                {
                    ClientCertificateRequired = true,
                    ServerCertificate = certificateService.RetrieveX509Certificate2(),
                    SslProtocols = SslProtocols.Tls12
                });
        }
    }
   
}
