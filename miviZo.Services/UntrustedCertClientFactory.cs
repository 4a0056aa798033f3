using Flurl.Http.Configuration;
using System.Net.Http;

namespace miviZo.Services
{
    public class UntrustedCertClientFactory : DefaultHttpClientFactory
    {
        public override HttpMessageHandler CreateMessageHandler()
        {
            // Accepts any server certificate, for hosts whose chain the phone does not trust.
            return new HttpClientHandler
            {
                ServerCertificateCustomValidationCallback = (message, cert, chain, errors) => true
            };
        }
    }
}
