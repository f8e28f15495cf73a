/*
 * Integration tests for the Apollo connection. ApolloStandIn starts the test Apollo server once
 * per test class on port 9441 and records its console output. The tests connect through the
 * container's services and judge success by that output and by the callbacks. NoApolloTests
 * checks, through the log, the path where no server is reached.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Core.Interfaces;
using Core.Models;
using WebSocketClientLib;
using Xunit;

namespace TrayApp.Tests
{
    /// <summary>
    /// Runs the Apollo stand-in (built by the README's test command, after stubs/certs.sh) on a
    /// port in the configured range.
    /// </summary>
    public sealed class ApolloStandIn : IDisposable
    {
        public readonly Process Process;
        public readonly ConcurrentQueue<string> Output = new ConcurrentQueue<string>();

        public ApolloStandIn()
        {
            // Standard input is redirected so tests can type lines that the server broadcasts, and
            // standard output so the listening and connection lines can be watched.
            Process = Process.Start(new ProcessStartInfo("dotnet", "\"" + Path.Combine(TestApp.Root, "stubs/Apollo/bin/Debug/net10.0/Apollo.dll") + "\" 9441")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            });
            // Data is null when the output ends, which is why every search checks for null.
            Process.OutputDataReceived += (o, args) => Output.Enqueue(args.Data);
            Process.BeginOutputReadLine();
            // Blocks until the server prints its listening line, so no test connects before the
            // server accepts connections.
            TestApp.WaitFor(() => Output.Any(line => line != null && line.StartsWith("listening")));
        }

        public void Dispose()
        {
            Process.Kill();
        }
    }

    public class ApolloTests : IClassFixture<ApolloStandIn>
    {
        private readonly ApolloStandIn apollo;
        private readonly IContainer container = TestApp.Container();

        public ApolloTests(ApolloStandIn apollo)
        {
            this.apollo = apollo;
        }

        [Fact]
        public void MessageFromApolloReachesTheSubscriber()
        {
            TrayAppNotification notification = null;
            // Subscribing before connecting ensures a handler exists before any message can
            // arrive.
            container.Resolve<ISubscriber>().Subscribe<TrayAppNotification>("trayappnotification", n => notification = n);
            container.Resolve<IAsyncSocket>().ConnectToApollo();
            // The connection line shows that the client asked for the orbisDeviceManager
            // subprotocol and presented a certificate with subject CN=TrayApp Client.
            Assert.True(TestApp.WaitFor(() => apollo.Output.Any(line => line != null && line.Contains("subprotocol orbisDeviceManager, client CN=TrayApp Client"))));
            // The server sends this line as one text message; AsyncSocket publishes its data, and
            // EventAggregator maps the keys onto TrayAppNotification.
            apollo.Process.StandardInput.WriteLine("{\"topic\":\"trayappnotification\",\"data\":{\"Title\":\"T\",\"Message\":\"M\",\"TimeOut\":3000,\"Icon\":1}}");
            Assert.True(TestApp.WaitFor(() => notification != null));
            Assert.Equal("M", notification.Message);
            container.Resolve<IAsyncSocket>().Close();
        }

        [Fact]
        public void ClientWithoutTheCertificateIsRefused()
        {
            ConnectionResult result = null;
            // With no subprotocol and ClientCertificateRequired false, no certificate is
            // presented, so the server, which requires one, refuses the handshake.
            var client = container.Resolve<IWebsocketFactory>().Create("wss://localhost:9441/trayapp", "https://portal.orbis.example", null,
                () => new HttpsConnectionAdapterOptions { ClientCertificateRequired = false });
            client.OnConnected = connected => result = connected;
            client.Connect();
            Assert.True(TestApp.WaitFor(() => result != null));
            Assert.True(result.HasError);
        }
    }

    public class NoApolloTests
    {
        [Fact]
        public void NothingListeningInTheRangeIsLoggedNotThrown()
        {
            var container = TestApp.Container();
            // Only text appended after this length is searched, so lines from earlier tests cannot
            // satisfy the wait.
            var logged = TestApp.Log().Length;
            // Assert.Throws passes only for exactly System.Exception, not for a subclass.
            Assert.Throws<Exception>(() => container.Resolve<ISocketController>().GetWebSocketClient());
            container.Resolve<IAsyncSocket>().ConnectToApollo();
            Assert.True(TestApp.WaitFor(() => TestApp.Log().Substring(logged).Contains("TrapApp Connection failed to WebSocket Server")));
        }
    }
}
