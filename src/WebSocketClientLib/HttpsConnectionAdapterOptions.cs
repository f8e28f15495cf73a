/*
 * Carries TLS settings for a WebSocket client: whether to present a certificate, which
 * certificate, and the protocols.
 */
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;

namespace WebSocketClientLib
{
    public class HttpsConnectionAdapterOptions
    {
        public bool ClientCertificateRequired { get; set; }
        public X509Certificate2 ServerCertificate { get; set; }
        public SslProtocols SslProtocols { get; set; }
    }
}
