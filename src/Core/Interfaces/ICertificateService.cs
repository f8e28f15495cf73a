/*
 * Declares retrieval of an X.509 certificate; CertificateService returns null when none matches.
 */
using System.Security.Cryptography.X509Certificates;

namespace Core.Interfaces
{
    public interface ICertificateService
    {
        X509Certificate2 RetrieveX509Certificate2();
    }
}
