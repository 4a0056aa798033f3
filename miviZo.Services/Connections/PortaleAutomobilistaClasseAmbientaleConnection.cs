/*
 * Fetches a vehicle's environmental class for a plate from an XML web service and stores it,
 * normalised, in a PortaleAutomobilistaClasseAmbientaleResult. ConnectAsync builds the request URL
 * from a vehicle-type letter and the plate. ParseString pulls the compatibilitaAmbientale text out
 * of the verificaClasseAmbientaleBean element, and FormatResult rewrites it. Network and parse
 * failures are caught and leave IsError true with the exception message.
 */
using System;
using System.Threading.Tasks;
using System.Xml;
using Flurl.Http;
using miviZo.Services.Models;
using miviZo.Services.Results;

namespace miviZo.Services.Connections
{
    public class PortaleAutomobilistaClasseAmbientaleConnection : IConnection
    {
        public PortaleAutomobilistaClasseAmbientaleConnection()
        {
            Name = GetType().Name;
        }

        public string Name { get; set; }

        public async Task<Result> ConnectAsync(Targa targa, string userAgent = "")
        {
            var result = new PortaleAutomobilistaClasseAmbientaleResult();            
            result.Targa = targa;
            result.IsError = true;
            try
            {                
                await Task.Delay(1);
                // string.Format puts the type letter from GetTipo at {0} and the plate at {1} in
                // the URL template.
                var data = await string.Format(ServiceConstants.Urls.PortaleAutomobilistaClasseAmbientale, GetTipo(targa.TipoVeicolo), targa.Numero).WithHeader("User-Agent", Defaults.UserAgent).GetStringAsync();
                return ParseString(result, data);
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex);
                result.ErrorDescription = ex.Message;
            }

            return result;
        }

        private Result ParseString(PortaleAutomobilistaClasseAmbientaleResult result, string xml)
        {
            try
            {
                result.IsError = true;

                var doc = new XmlDocument();
                // With no resolver, LoadXml does not fetch external references such as DTDs.
                doc.XmlResolver = null;
                doc.LoadXml(xml);

                XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);

                XmlNode node = doc.SelectSingleNode("//verificaClasseAmbientaleBean", nsmgr);
                // If the element is missing or empty, IsError stays true with no ErrorDescription.
                // If the compatibilitaAmbientale child is missing, the indexer returns null, the
                // access throws, and the catch handles it.
                if (node != null && node.HasChildNodes)
                {
                    result.ClasseAmbientale = node["compatibilitaAmbientale"].InnerText.Trim();
                    result.IsError = false;
                    FormatResult(result);
                }
            }
            catch(Exception ex)
            {
                result.IsError = true;
                result.ErrorDescription = ex.Message;
            }
            return result;
        }

        private void FormatResult(PortaleAutomobilistaClasseAmbientaleResult result)
        {            
            // For example, "euro6" becomes "EURO6" and then "EURO 6".
            result.ClasseAmbientale = result.ClasseAmbientale.ToUpper().Replace("EURO", "EURO ");
        }

        /// <summary>
        /// Any type other than MotoVeicolo, including unlisted values, gets "A".
        /// </summary>
        private string GetTipo(TipoVeicolo tipoVeicolo)
        {
            string result = string.Empty;

            switch (tipoVeicolo)
            {
                case TipoVeicolo.AutoVeicolo:
                    result = "A";
                    break;
                case TipoVeicolo.MotoVeicolo:
                    result = "M";
                    break;
                default:
                    result = "A";
                    break;
            }

            return result;
        }
    }
}
