// Stand-in for the Apollo service: a local secure WebSocket server on https://localhost:PORT (PORT
// its argument) with stubs/certs/server.pfx, requiring a client certificate. It accepts a
// WebSocket on any path with the subprotocol asked for, prints each connection, and sends each
// line read on standard input as one text message to every open connection.
using System.Collections.Concurrent;
using System.Net.WebSockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Microsoft.AspNetCore.Server.Kestrel.Https;

var port = int.Parse(args[0]);
var certificate = X509CertificateLoader.LoadPkcs12FromFile(
    Path.Combine(AppContext.BaseDirectory, "../../../../certs/server.pfx"), "");
var builder = WebApplication.CreateSlimBuilder();
builder.Logging.ClearProviders();
builder.WebHost.ConfigureKestrel(kestrel => kestrel.ListenLocalhost(port, listen => listen.UseHttps(certificate, https =>
{
    https.ClientCertificateMode = ClientCertificateMode.RequireCertificate;
    https.AllowAnyClientCertificate();
})));
var app = builder.Build();
var sockets = new ConcurrentDictionary<WebSocket, bool>();
app.UseWebSockets();
app.Run(async context =>
{
    if (!context.WebSockets.IsWebSocketRequest)
    {
        context.Response.StatusCode = 400;
        return;
    }
    var subProtocol = context.WebSockets.WebSocketRequestedProtocols.FirstOrDefault();
    using var socket = await context.WebSockets.AcceptWebSocketAsync(subProtocol);
    Console.WriteLine($"connection: path {context.Request.Path}, subprotocol {subProtocol ?? "none"}, " +
        $"client {context.Connection.ClientCertificate?.Subject}");
    sockets[socket] = true;
    try
    {
        var buffer = new byte[4096];
        while ((await socket.ReceiveAsync(buffer, CancellationToken.None)).MessageType != WebSocketMessageType.Close)
        {
        }
    }
    catch (Exception)
    {
    }
    sockets.TryRemove(socket, out _);
    Console.WriteLine($"closed: path {context.Request.Path}");
});
app.Start();
Console.WriteLine($"listening on https://localhost:{port}");
string line;
while ((line = Console.ReadLine()) != null)
{
    foreach (var socket in sockets.Keys)
    {
        await socket.SendAsync(Encoding.UTF8.GetBytes(line), WebSocketMessageType.Text, true, CancellationToken.None);
    }
}
app.WaitForShutdown();
