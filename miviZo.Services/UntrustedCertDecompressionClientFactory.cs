/*
 * Gives Flurl an HTTP handler that accepts any server certificate and decompresses gzip or deflate
 * replies itself. It takes effect only on a client configured with this factory.
 */
using Flurl.Http.Configuration;
using System.Net;
using System.Net.Http;

namespace miviZo.Services
{
    public class UntrustedCertDecompressionClientFactory : DefaultHttpClientFactory
    {
        public override HttpMessageHandler CreateMessageHandler()
        {
            // Both UntrustedCertClientFactory and DecompressionClientFactory in one handler.
            return new HttpClientHandler
            {
                ServerCertificateCustomValidationCallback = (message, cert, chain, errors) => true,
                AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate
            };
        }
    }
}
