/*
 * Looks up the driving limits for new drivers tied to a plate. ConnectAsync puts the plate number
 * into a URL template, fetches the reply with a GET, and passes the text to ParseString, which
 * copies the prescrizioniVeicolo text into the result. Failures in the request or in parsing are
 * caught and reported through IsError and ErrorDescription instead of being thrown.
 */
using Flurl;
using Flurl.Http;
using Flurl.Http.Configuration;
using miviZo.Services.Models;
using miviZo.Services.Results;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml;

namespace miviZo.Services.Connections
{
    public class PortaleAutomobilistaNeopatentatiConnection : IConnection
    {
        public PortaleAutomobilistaNeopatentatiConnection()
        {
            Name = GetType().Name;
        }

        public string Name { get; set; }

        public async Task<Result> ConnectAsync(Targa targa, string userAgent = "")
        {
            // IsError stays true unless the parser finds the limits element.
            var result = new PortaleAutomobilistaNeopatentatiResult { Targa = targa, IsError = true };

            try
            {
                await Task.Delay(1);

                // The {0} slot gets the plate number as it is; this code does not change its case
                // or encode it.
                var url = string.Format(ServiceConstants.Urls.PortaleAutomobilistaNeopatentati, targa.Numero);

                // Flurl throws on a non-success status by default, so such a reply ends in the
                // catch below.
                var response = await url.WithHeader("User-Agent", Defaults.UserAgent).GetStringAsync();

                return ParseString(result, response);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                result.ErrorDescription = ex.Message;
            }

            return result;
        }

        /// <summary>
        /// Fills the passed-in result in place and returns that same object.
        /// </summary>
        private Result ParseString(PortaleAutomobilistaNeopatentatiResult result, string xml)
        {
            try
            {
                XmlDocument doc = new XmlDocument { XmlResolver = null };
                // LoadXml throws on a reply that is not well-formed XML, such as an HTML error
                // page, and the catch records the parser message.
                doc.LoadXml(xml);

                // The manager stays empty because the query below uses no prefixes.
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);

                // No prefix is used, so this matches the element only when it is in no namespace.
                var node = doc.SelectSingleNode("//limitiGuidaNeopatentatiBean", nsmgr);
                // A missing or childless element leaves IsError true with no ErrorDescription.
                if (node != null && node.HasChildNodes)
                {
                    // Throws if prescrizioniVeicolo is absent; the catch then records the message.
                    result.Neopatentati = node["prescrizioniVeicolo"].InnerText.Trim();
                    result.IsError = false;
                }
            }
            catch (Exception ex)
            {
                result.IsError = true;
                result.ErrorDescription = ex.Message;
            }

            return result;
        }

        private void SetFlurlHttpConfig()
        {
            FlurlHttp.Configure(settings =>
            {
                settings.HttpClientFactory = new DefaultHttpClientFactory();
            });
        }
    }
}
