/*
 * Supplies Flurl with HTTP handlers that decode gzip- and deflate-compressed responses
 * automatically, so clients built by this factory read plain bodies.
 */
using Flurl.Http.Configuration;
using System.Net;
using System.Net.Http;

namespace miviZo.Services
{
    public class DecompressionClientFactory : DefaultHttpClientFactory
    {
        public override HttpMessageHandler CreateMessageHandler()
        {
            var httpClientHandler = new HttpClientHandler()
            {
                AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate
            };

            return httpClientHandler;
        }
    }
}
