/*
 * Searches the current user's personal store, opened read-only, for the first certificate that has
 * a private key and whose full subject name equals the CertificateSubject setting, such as
 * "CN=TrayApp Client". It returns null if none matches.
 */
using System.Configuration;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Core.Interfaces;

namespace Core.Services
{
    public class CertificateService : ICertificateService
    {
        public X509Certificate2 RetrieveX509Certificate2()
        {
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            try
            {
                var subject = ConfigurationManager.AppSettings["CertificateSubject"];
                return store.Certificates.Cast<X509Certificate2>()
                    .FirstOrDefault(certificate => certificate.Subject == subject && certificate.HasPrivateKey);
            }
            finally
            {
                // Runs after the return value has been computed, so the store is closed on every
                // path.
                store.Close();
            }
        }
    }
}
