/*
 * Hands out a new WebClient on each call, which the caller owns and disposes.
 */
using System.Net;
using Core.Interfaces;

namespace Core.Concrete
{
    public class SystemWebClientFactory : IWebClientFactory
    {
        public WebClient Create()
        {
            return new WebClient();
        }
    }
}
