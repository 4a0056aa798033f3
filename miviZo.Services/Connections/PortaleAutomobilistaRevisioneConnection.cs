/*
 * Looks up a vehicle's latest periodic inspection on a web portal guarded by a captcha whose code
 * is supplied by the caller. ConnectCaptchaAsync must run first: it downloads the captcha image
 * and stores the session cookies in Cookies. ConnectResolveCaptchaAsync then sends the first of
 * those cookies to open the request page. It posts the plate, vehicle type and code as a form and
 * passes the returned HTML to ParseString, which scrapes the inspection date and odometer reading.
 * ConnectAsync only fetches the request page and returns the result with IsError still true.
 */
using Flurl;
using Flurl.Http;
using Flurl.Http.Configuration;
using HtmlAgilityPack;
using miviZo.Services.Models;
using miviZo.Services.Results;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace miviZo.Services.Connections
{
    public class PortaleAutomobilistaRevisioneConnection : IConnection, ICaptchaConnection
    {
        public PortaleAutomobilistaRevisioneConnection()
        {
            Name = GetType().Name;
        }

        public string Name { get; set; }

        /// <summary>
        /// Session cookies from the last captcha download, keyed by name; null until
        /// ConnectCaptchaAsync succeeds.
        /// </summary>
        private IDictionary<string, Cookie> Cookies { get; set; }

        public async Task<Result> ConnectAsync(Targa targa, string userAgent = "")
        {
            var result = new PortaleAutomobilistaRevisioneResult { Targa = targa, IsError = true };

            try
            {
                var url = ServiceConstants.Urls.PortaleAutomobilistaRevisioneRichiesta;
                // The page body is discarded; only a thrown exception changes the returned result,
                // by filling ErrorDescription.
                await url.WithHeader("User-Agent", Defaults.UserAgent).GetStringAsync();
                return result;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                result.ErrorDescription = ex.Message;
            }

            return result;
        }

        public async Task<byte[]> ConnectCaptchaAsync()
        {
            byte[] result = null;

            try
            {
                // Replaces the process-wide Flurl client factory on every call, which affects
                // every Flurl request in the process.
                SetFlurlHttpConfig();

                var url = ServiceConstants.Urls.PortaleAutomobilistaRevisioneCaptcha;
                using var cli = new FlurlClient(url).EnableCookies();
                result = await cli.Request(url).WithHeader("User-Agent", Defaults.UserAgent).GetBytesAsync();
                // The client is disposed when this method ends, so the cookies the portal set with
                // the captcha are kept here for ConnectResolveCaptchaAsync to send back.
                Cookies = cli.Cookies; // save sessione
                return result;
            }
            catch (Exception ex)
            {
                // On failure the method returns null instead of image bytes.
                Console.WriteLine(ex);
            }

            return result;
        }

        public async Task<Result> ConnectResolveCaptchaAsync(Targa targa, string code)
        {
            var result = new PortaleAutomobilistaRevisioneResult { Targa = targa, IsError = true };
            try
            {
                var url = ServiceConstants.Urls.PortaleAutomobilistaRevisioneRichiesta;

                using var cli = new FlurlClient(url).EnableCookies();

                // Only the first stored cookie is forwarded. If no captcha was fetched, Cookies is
                // null and FirstOrDefault throws. If Cookies is empty, the default pair has a null
                // Value and reading it throws. Both cases end in the catch as an error result.
                var cookie = Cookies.FirstOrDefault();
                // Opens the request page within the captcha's session before the form is posted.
                await cli.Request(url).WithHeader("User-Agent", Defaults.UserAgent).WithCookie(cookie.Key, cookie.Value.Value).GetStringAsync();

                url = ServiceConstants.Urls.PortaleAutomobilistaRevisioneProposta;

                // The property names become the field names of the URL-encoded form body; the
                // plate is upper-cased with the invariant culture.
                var posterInfo = new
                {
                    rbTipoVeicolo = GetTipo(targa.TipoVeicolo),
                    txtTarga = targa.Numero.ToUpperInvariant(),
                    azione = "Ricerca",
                    captcha = code,
                    lingua = "it"
                };

                var html = await cli.Request(url)
                     .WithHeader("User-Agent", Defaults.UserAgent)
                                            .WithHeader("Content-Type", "application/x-www-form-urlencoded")
                                            .WithHeader("Cache-Control", "max-age=0")
                                            .PostUrlEncodedAsync(posterInfo)
                                            .ReceiveString();

                return ParseString(result, html);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                result.ErrorDescription = ex.Message;
            }

            return result;
        }

        private Result ParseString(PortaleAutomobilistaRevisioneResult result, string html)
        {
            try
            {
                var doc = new HtmlDocument();
                doc.LoadHtml(html);

                result.IsRevisione = false;

                // A paragraph inside an element whose class starts with "messaggio" is treated as
                // a portal message and returned as an error, with no ErrorDescription set here.
                var messageNode = doc.DocumentNode.SelectSingleNode("//*[starts-with(@class,\"messaggio\")]/p");

                if (messageNode != null)
                {
                    result.IsError = true;
                    return result;
                }

                // Takes the cells of the first table row inside the element with id elenco-1; cell
                // 2 holds the date as day/month/year and cell 4 the kilometres.
                var nodes = doc.DocumentNode.SelectNodes("//*[@id='elenco-1']//div/table/tbody/tr[1]/td");
                if (nodes != null && nodes.Count > 0)
                {
                    result.IsError = false;
                    result.IsRevisione = true;
                    // A row with fewer than five cells, or a date not in dd/MM/yyyy form, throws;
                    // the catch then resets IsError to true and IsRevisione to false.
                    result.DataRevisione = DateTime.ParseExact(nodes[2].InnerText.Trim(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                    result.KmRilevati = nodes[4].InnerText.Trim();

                    return result;
                }
                else
                {
                    // With neither a message nor a result row, the reply is taken as a rejected
                    // captcha code.
                    result.ErrorDescription = "Il codice di sicurezza è errato!";
                    result.IsError = true;
                    result.IsRevisione = false;

                    return result;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                result.IsError = true;
                result.IsRevisione = false;
            }
            return result;
        }

        /// <summary>
        /// Gives the rbTipoVeicolo form value: MotoVeicolo gives "M", while AutoVeicolo, AutoCarro
        /// and any other value give "A".
        /// </summary>
        private string GetTipo(TipoVeicolo tipoVeicolo)
        {
            return tipoVeicolo switch
            {
                TipoVeicolo.AutoVeicolo => "A",
                TipoVeicolo.MotoVeicolo => "M",
                TipoVeicolo.AutoCarro => "A",
                _ => "A"
            };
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
