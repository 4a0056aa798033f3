/*
 * Checks a vehicle's third-party liability insurance cover through a SOAP web service.
 * ConnectAsync fills an XML envelope template with the vehicle-type code from GetTipoVeicolo and
 * the plate number. It posts the envelope with a fixed SOAPAction header and passes the reply text
 * to ParseString. ParseString reads either the service's error element or the cover output into a
 * PortaleAutomobilistaResult. Both methods start from IsError true and catch every exception, so
 * failures come back as a result carrying the exception message rather than being thrown.
 */
using Flurl;
using Flurl.Http;
using Flurl.Http.Configuration;
using miviZo.Services.Models;
using miviZo.Services.Results;
using System;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml;

namespace miviZo.Services.Connections
{
    /// <summary>
    ///
    /// File wsdl xml - https://www.pubbliaci.it/it/public-service/PortaleAutomobilista/wcf/VerificaCoperturaAssicurativaSecure.svc?wsdl
    /// </summary>
    public class PortaleAutomobilistaConnection : IConnection
    {
        public PortaleAutomobilistaConnection()
        {
            Name = GetType().Name;
        }

        public string Name { get; set; }

        public async Task<Result> ConnectAsync(Targa targa, string userAgent = "")
        {
            // IsError starts true, so any path that does not reach a successful parse returns an
            // error result.
            var result = new PortaleAutomobilistaResult { Targa = targa, IsError = true };

            try
            {
                await Task.Delay(1);

                var url = ServiceConstants.Urls.PortaleAutomobilista;
                string xml = @"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:veic='http://www.dtt.it/xsd/Veicolo'><soapenv:Header><wsse:Security soapenv:mustUnderstand='1' xmlns:wsse='http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd'><wsse:UsernameToken wsu:Id='UsernameToken-1' xmlns:wsu='http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd'><wsse:Username>public</wsse:Username><wsse:Password Type = 'http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-username-token-profile-1.0#PasswordText' >public</wsse:Password></wsse:UsernameToken></wsse:Security></soapenv:Header><soapenv:Body><veic:CoperturaRCVeicoloSecureNewRequest><veic:tipoVeicolo>{0}</veic:tipoVeicolo><veic:targa>{1}</veic:targa></veic:CoperturaRCVeicoloSecureNewRequest></soapenv:Body></soapenv:Envelope>";

                // {0} receives the one-letter vehicle type and {1} the plate number; the template
                // holds no other braces, so string.Format fills only these two slots.
                xml = string.Format(xml, GetTipoVeicolo(targa.TipoVeicolo), targa.Numero);

                // By default Flurl throws for a non-success HTTP status, which lands in the catch
                // below with the exception message as ErrorDescription.
                var response = await url.WithHeader("User-Agent", Defaults.UserAgent)
                    .WithHeader("Content-Type", "text/xml")
                    .WithHeader("SOAPAction", "\"http://tempuri.org/ImportData\"")
                    .PostStringAsync(xml)
                    .ReceiveString();

                return ParseString(result, response);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                result.ErrorDescription = ex.Message;
            }

            return result;
        }

        private Result ParseString(PortaleAutomobilistaResult result, string xml)
        {
            try
            {
                result.IsError = true;

                // With XmlResolver set to null, DTDs and external entities referenced by the reply
                // are not resolved.
                XmlDocument doc = new XmlDocument { XmlResolver = null };
                doc.LoadXml(xml);

                XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
                nsmgr.AddNamespace("SOAP-ENV", "http://schemas.xmlsoap.org/soap/envelope/");
                nsmgr.AddNamespace("veic", "http://www.dtt.it/xsd/Veicolo");

                // A veic:errore element anywhere in the reply means the service rejected the
                // query; its veic:descrizioneErrore child becomes the error text and IsError stays
                // true.
                var errorNode = doc.SelectSingleNode("//veic:errore", nsmgr);
                if (errorNode != null)
                {
                    result.ErrorDescription = errorNode["veic:descrizioneErrore"].InnerText.Trim();
                }
                else
                {
                    // If this element or any child read below is missing, the indexer yields null
                    // and the resulting NullReferenceException is caught, giving an error result.
                    var node = doc.SelectSingleNode("//veic:outputCoperturaRCNew", nsmgr);

                    result.NumeroPolizza = AddDotsAndRemoveChars(node["veic:numeroPolizza"].InnerText.Trim(), 5);
                    result.CompagniaAssicurativa = node["veic:compagniaAssicurativa"].InnerText.Trim();
                    // Convert.ToBoolean accepts "true" or "false" in any letter case; other text
                    // throws FormatException and is reported as an error.
                    result.IsAssicurato = Convert.ToBoolean(node["veic:assicurazionePresente"].InnerText);

                    if (result.IsAssicurato)
                    {
                        // The expiry date is read only when cover is present; otherwise
                        // DataScadenzaAssicurazione keeps its default.
                        var sDataScadenzaPoliza = node["veic:dataScadenzaPolizza"].InnerText.Trim();
                        // The part after the date is the portal's time zone offset; the date is
                        // kept as the portal gives it.
                        result.DataScadenzaAssicurazione = DateTimeOffset.ParseExact(sDataScadenzaPoliza, "yyyy-MM-ddzzz", CultureInfo.InvariantCulture).DateTime;
                    }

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

        /// <summary>
        /// Maps the vehicle type to the service's tipoVeicolo code: MotoVeicolo gives "M", while
        /// AutoVeicolo and every other value give "A".
        /// </summary>
        private string GetTipoVeicolo(TipoVeicolo tipoVeicolo)
        {
            string result = "A";

            switch (tipoVeicolo)
            {
                case TipoVeicolo.AutoVeicolo:
                    result = "A";
                    break;

                case TipoVeicolo.MotoVeicolo:
                    result = "M";
                    break;
            }

            return result;
        }

        /// <summary>
        /// Drops the last defaultLength characters and appends five dots; for example "AB12345678"
        /// with defaultLength 5 keeps 10 - 5 = 5 characters and returns "AB123.....". Input of
        /// defaultLength characters or fewer is returned unchanged.
        /// </summary>
        private string AddDotsAndRemoveChars(string input, int defaultLength)
        {
            if (input.Length <= defaultLength)
                return input;

            int length = input.Length - defaultLength;

            return input.Substring(0, length) + ".....";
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
