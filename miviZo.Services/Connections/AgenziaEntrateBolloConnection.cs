/*
 * Looks up a vehicle's road tax ("bollo") on the tax agency's web service by plate number and
 * vehicle type, turning the returned HTML page into an AgenziaEntrateBolloResult. The lookup takes
 * two calls in order: ConnectCaptchaAsync downloads the captcha image and stores the session
 * cookies in Cookies. ConnectResolveCaptchaAsync then sends a cookie back with the user's captcha
 * code and posts the query form. ParseString first checks the page for known error messages
 * through TargaContainsErrors, then reads vehicle data and payment rows from fixed table
 * positions.
 */
using Flurl.Http;
using Flurl.Http.Configuration;
using HtmlAgilityPack;
using miviZo.Services.Models;
using miviZo.Services.Results;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace miviZo.Services.Connections
{
    /// <summary>
    /// Stateful connection: Cookies links the captcha call to the later resolve call, so one
    /// instance should serve one lookup at a time.
    /// </summary>
    public class AgenziaEntrateBolloConnection : IConnection, ICaptchaConnection
    {
        public AgenziaEntrateBolloConnection()
        {
            // GetType() gives the runtime type, so a subclass reports its own name.
            Name = GetType().Name;
        }

        public string Name { get; set; }

        /// <summary>
        /// Null until ConnectCaptchaAsync succeeds; ConnectResolveCaptchaAsync reads it.
        /// </summary>
        private IDictionary<string, System.Net.Cookie> Cookies { get; set; }

        /// <summary>
        /// Only issues a GET to the request page and ignores the body. It returns a result holding
        /// just the plate, plus ErrorDescription if the request throws.
        /// </summary>
        public async Task<Result> ConnectAsync(Targa targa, string userAgent = "")
        {
            AgenziaEntrateBolloResult result = new AgenziaEntrateBolloResult
            {
                Targa = targa
            };
            try
            {
                await ServiceConstants.Urls.AgenziaEntrateBolloRichiesta
                    .WithHeader("User-Agent", Defaults.UserAgent)
                    .GetStringAsync();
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
            // Stays null when the download fails, since exceptions are only logged; callers must
            // handle a null image.
            byte[] bytes = default;
            try
            {
                // Changes the global Flurl settings, so the client factory applies to every Flurl
                // client created afterwards, not only this one.
                SetFlurlHttpConfig();
                string url = ServiceConstants.Urls.AgenziaEntrateBolloCaptcha;
                using (var cli = new FlurlClient(url).EnableCookies())
                {
                    bytes = await cli.Request(url).WithHeader("User-Agent", Defaults.UserAgent)
                                                      .GetBytesAsync();
                    // Keeps the cookies set during the captcha download so the resolve call can
                    // replay one in its own new client.
                    Cookies = cli.Cookies;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            return bytes;
        }

        /// <summary>
        /// The result starts as an error with no bollo, and those flags only change if ParseString
        /// finds the data table. Any exception leaves IsError true and puts its message in
        /// ErrorDescription.
        /// </summary>
        public async Task<Result> ConnectResolveCaptchaAsync(Targa targa, string code)
        {
            AgenziaEntrateBolloResult result = new AgenziaEntrateBolloResult
            {
                Targa = targa,
                IsError = true,
                IsBollo = false
            };
            try
            {
                string url = ServiceConstants.Urls.AgenziaEntrateBolloRichiesta;
                using (var cli = new FlurlClient(url).EnableCookies())
                {
                    // Only the first cookie is sent. If ConnectCaptchaAsync never stored cookies,
                    // FirstOrDefault throws on null. If the jar is empty, the default pair has a
                    // null Value, and reading it throws. Either way the catch below turns it into
                    // an error result.
                    var kvCookie = Cookies.FirstOrDefault();
                    // The GET to the request page, carrying the captcha session cookie, comes
                    // before the form post on the same client.
                    await cli.Request(url).WithHeader("User-Agent", Defaults.UserAgent)
                                          .WithCookie(kvCookie.Key, kvCookie.Value.Value)
                                          .GetStringAsync();
                    url = ServiceConstants.Urls.AgenziaEntrateBolloProposta;
                    // Posts the lookup form: the vehicle type code from GetTipo, the plate
                    // upper-cased with invariant culture, and the user's captcha answer. The
                    // response body is returned as HTML.
                    var html = await cli
                                   .Request(url).WithHeader("User-Agent", Defaults.UserAgent)
                                                .WithHeader("Content-Type", "application/x-www-form-urlencoded")
                                                .WithHeader("Cache-Control", "max-age=0")
                                   .PostUrlEncodedAsync(new
                                   {
                                       tipoVeicolo = GetTipo(targa.TipoVeicolo),
                                       targa = targa.Numero.ToUpperInvariant(),
                                       operazione = "PropostaPagamentoSemplice",
                                       captcha_code = code,
                                       lingua = "it",
                                       cmd = "Calcola importo"
                                   }).ReceiveString();
                    // If ParseString rethrows, control passes to the catch below, which adds the
                    // exception message to the already-flagged result.
                    return ParseString(result, html);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                result.ErrorDescription = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Fills the given result and returns it; on any parsing failure it flags the result and
        /// rethrows to the caller.
        /// </summary>
        private Result ParseString(AgenziaEntrateBolloResult result, string html)
        {
            try
            {
                // An empty string means no known error text was found, and the page is then parsed
                // as a data page.
                string error = TargaContainsErrors(html);

                if (string.IsNullOrEmpty(error))
                {
                    HtmlDocument htmlDocument = new HtmlDocument();
                    htmlDocument.LoadHtml(html);

                    // Collects every cell of the first payment table; these are used below as rows
                    // of three cells.
                    var paymentNodes = htmlDocument.DocumentNode.SelectNodes("//*[@id=\"container-servizi\"]/div/div[1]/div/div[2]/div[3]/table[1]/tbody/tr/td[position()>0]");
                    var countNodes = paymentNodes.Count;

                    var results = htmlDocument.DocumentNode.SelectNodes("//*[@id=\"container-servizi\"]/div/div[1]/div/div/div/table/tbody/tr/td");
                    // The reads below go up to index 15, so at least 16 cells are needed; fewer
                    // throws an out-of-range exception that the catch handles. With zero cells,
                    // the result stays an error with no description.
                    if (results.Count > 0)
                    {
                        result.IsBollo = true;
                        result.IsError = false;
                        result.RegioneBollo = results[0].InnerText.Trim();
                        result.Cilindrata = results[1].InnerText.Trim();
                        result.Kw = results[2].InnerText.Trim();
                        // The cell holds only the class figure, so "Euro " is prefixed; a cell of
                        // "6" becomes "Euro 6".
                        result.ClasseAmbientale = $"Euro {results[3].InnerText.Trim()}";
                        result.Alimentazione = results[4].InnerText.Trim();
                        result.CavalliFiscali = results[6].InnerText.Trim();
                        result.Posti = results[7].InnerText.Trim();
                        result.Peso = results[9].InnerText.Trim();
                        // The date must be exactly day/month/four-digit year, or ParseExact throws
                        // a FormatException and the whole parse fails.
                        result.DataImmatricolazione = DateTime.ParseExact(results[12].InnerText.Trim(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                        result.Uso = results[13].InnerText.Trim();
                        result.TerminePagamentoBollo = DateTime.ParseExact(results[15].InnerText.Trim(), "dd/MM/yyyy", CultureInfo.InvariantCulture);


                        if (result.IsBollo)
                        {
                            // The payment table is read as rows of three cells. With more than one
                            // row, the month comes from the first cell of the last row, and the
                            // amount from the last cell. For example, with 6 cells the month is at
                            // index 3 and the amount at index 5. With one row, they are at indices
                            // 0 and 2.
                            string mese = (countNodes > 3) ? paymentNodes[countNodes - 3].InnerHtml : paymentNodes[0].InnerHtml;

                            result.ImportoBollo = (countNodes > 3) ? paymentNodes[countNodes - 1].InnerHtml.Trim() : paymentNodes[2].InnerHtml.Trim();

                            // The payment cell gives only month and year, so parsing fills in day
                            // 1.
                            DateTime dateTime = DateTime.ParseExact(mese.Trim(), "MM/yyyy", CultureInfo.InvariantCulture);
                            // Moves the date to the last day of that month: month 04 gives day 30,
                            // and February of a leap year gives day 29.
                            DateTime dt = new DateTime(dateTime.Year, dateTime.Month, DateTime.DaysInMonth(dateTime.Year, dateTime.Month));

                            result.DataScadenzaBollo = dt;
                        }
                    }
                }
                else
                {
                    result.IsError = true;
                    result.ErrorDescription = error.Trim();
                }
            }
            catch (Exception)
            {
                // A page that fails to parse is no road-tax answer, whatever was read before.
                result.IsError = true;
                result.IsBollo = false;
                // Rethrowing sends the exception on to ConnectResolveCaptchaAsync, which records
                // its message.
                throw;
            }
            return result;
        }

        /// <summary>
        /// Returns the first matching message in the order tested, or an empty string when no known
        /// text appears; an empty string means the page is treated as a success.
        /// </summary>
        private string TargaContainsErrors(string html)
        {
            string error = string.Empty;
            // Both sides are upper-cased, so the match ignores case. The site returns the accented
            // letter as the &egrave; entity, so the raw HTML is searched for it. This wrong-code
            // check must stay ahead of the more general "Il campo Codice di sicurezza" check
            // below, or it would never be reached.
            if (html.ToUpperInvariant().Contains("Il campo Codice di sicurezza &egrave; errato".ToUpperInvariant()))
            {
                error = "Il codice di sicurezza è errato!";
            }
            else if (html.ToUpperInvariant().Contains("Targa non trovata".ToUpperInvariant()))
            {
                error = "Targa non trovata!";
            }
            else if (html.ToUpperInvariant().Contains("operazione non consentita".ToUpperInvariant()))
            {
                error = "Operazione non consentita!";
            }
            else if (html.ToUpperInvariant().Contains("Scadenza Bollo non attribuibile".ToUpperInvariant()))
            {
                error = "Scadenza Bollo non attribuibile da SGATA!";

            }
            else if (html.ToUpperInvariant().Contains("Tassa non Calcolabile".ToUpperInvariant()))
            {
                error = "Tassa non Calcolabile!";
            }
            else if (html.ToUpperInvariant().Contains("Servizio momentaneamente non disponibile".ToUpperInvariant()))
            {
                error = "Servizio momentaneamente non disponibile. Riprovare più tardi!";
            }
            else if (html.ToUpperInvariant().Contains("Il campo Codice di sicurezza".ToUpperInvariant()))
            {
                error = "Codice di sicurezza!";
            }
            else if (html.ToUpperInvariant().Contains("dalle ore 7.00 alle ore 24.00".ToUpperInvariant()))
            {
                error = "Il servizio è disponibile dal lunedì alla domenica dalle ore 7.00 alle ore 24.00 (GMT + 1.00 h)!";
            }
            else if (html.ToUpperInvariant().Contains("autonoma di Bolzano".ToUpperInvariant()))
            {
                error = "Su richiesta della provincia autonoma di Bolzano il calcolo della tassa automobilistica per i residenti nella provincia non è consentito!";
            }
            return error;
        }

        /// <summary>
        /// Maps the vehicle type to the form's tipoVeicolo value; any type not listed falls back to
        /// the first value.
        /// </summary>
        private string GetTipo(TipoVeicolo tipoVeicolo)
        {
            switch (tipoVeicolo)
            {
                case TipoVeicolo.AutoVeicolo:
                    return "01-autoveicolo";
                case TipoVeicolo.MotoVeicolo:
                    return "02-motoveicolo";
                case TipoVeicolo.AutoCarro:
                    return "03-rimorchio";
                default:
                    return "01-autoveicolo";
            }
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
