/*
 * Declares creation of the WebClient that AutoUpdateService downloads the version with.
 */
using System.Net;

namespace Core.Interfaces
{
    public interface IWebClientFactory
    {
        WebClient Create();
    }
}
