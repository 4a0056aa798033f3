/*
 * Scrapes the Conte quote page for a plate's Marca, Modello, Omologazione and power. ConnectAsync
 * puts the plate and a vehicle-type word from GetTipo into the address, downloads the HTML and
 * hands it to ParseString. ParseString walks the dt/dd pairs of the dati-veicolo list. The result
 * stays an error unless that list is found, and it also stays an error when any step throws.
 */
using Flurl.Http;
using HtmlAgilityPack;
using miviZo.Services.Models;
using miviZo.Services.Results;
using System;
using System.Threading.Tasks;

namespace miviZo.Services.Connections
{
    public class ConteConnection : IConnection
    {
        public ConteConnection()
        {
            Name = GetType().Name;
        }

        public string Name { get; set; }

        public async Task<Result> ConnectAsync(Targa targa, string userAgent = "")
        {
            // Marked as an error from the start, so any path that returns early is filtered out by
            // ConnectionManager.
            var result = new ConteResult { Targa = targa, IsError = true };

            try
            {
                var html = await string.Format(ServiceConstants.Urls.Conte, targa.Numero, GetTipo(targa.TipoVeicolo))
                    .WithHeader("User-Agent", Defaults.UserAgent)
                    .GetStringAsync();

                return ParseString(result, html);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                result.ErrorDescription = ex.Message;
            }

            return result;
        }

        private Result ParseString(ConteResult result, string html)
        {
            try
            {
                var doc = new HtmlDocument();
                doc.LoadHtml(html);

                // A page without the vehicle list carries the site's message instead.
                var errorNode = doc.DocumentNode.SelectSingleNode("//*[@class='errore']");
                var nodes = doc.DocumentNode.SelectNodes("//dl[@id='dati-veicolo']/dt");
                if (nodes == null)
                {
                    // ErrorDescription ends up null when the page has neither the list nor an
                    // element of class errore, and IsError stays true either way.
                    result.ErrorDescription = errorNode?.InnerText.Trim();
                    return result;
                }

                // Each dt names a field and the dd after it holds its value.
                foreach (var dt in nodes)
                {
                    // This is null when no dd follows the dt, so the matched field is set to null
                    // instead of throwing.
                    var value = dt.SelectSingleNode("following-sibling::dd[1]")?.InnerText.Trim();
                    // Labels must match exactly after trimming, so a label with different case or
                    // wording is ignored.
                    switch (dt.InnerText.Trim())
                    {
                        case "Marca":
                            result.Marca = value;
                            break;
                        case "Modello":
                            result.Modello = value;
                            break;
                        case "Omologazione":
                            result.Omologazione = value;
                            break;
                        // Potenza goes into Hp as the page's raw text, without parsing.
                        case "Potenza":
                            result.Hp = value;
                            break;
                    }
                }

                // The answer counts as found once the list exists, even if none of the four labels
                // matched and every field is still null.
                result.IsError = false;
            }
            catch (Exception ex)
            {
                result.IsError = true;
                result.ErrorDescription = ex.Message;
            }

            return result;
        }

        /// <summary>
        /// Every TipoVeicolo value other than motorcycle and truck maps to auto.
        /// </summary>
        private string GetTipo(TipoVeicolo tipoVeicolo)
        {
            switch (tipoVeicolo)
            {
                case TipoVeicolo.MotoVeicolo:
                    return "moto";
                case TipoVeicolo.AutoCarro:
                    return "autocarro";
                default:
                    return "auto";
            }
        }
    }
}
