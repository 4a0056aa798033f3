/*
 * Supplies Flurl with HTTP handlers that send each request through a proxy at the host given to
 * the constructor, always on port 8888.
 */
using Flurl.Http.Configuration;
using System.Net;
using System.Net.Http;

namespace miviZo.Services
{
    public class ProxyHttpClientFactory : DefaultHttpClientFactory
    {
        /// <summary>
        /// Read each time a handler is created.
        /// </summary>
        private string _address;

        public ProxyHttpClientFactory(string address)
        {
            _address = address;
        }

        public override HttpMessageHandler CreateMessageHandler()
        {
            var httpClientHandler = new HttpClientHandler()
            {
                Proxy = new WebProxy(_address, 8888),
                UseProxy = true
            };

            return httpClientHandler;
        }
    }
}
