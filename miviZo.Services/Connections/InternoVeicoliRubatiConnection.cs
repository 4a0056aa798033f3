/*
 * Checks whether a plate is reported stolen, using a form that needs a captcha. ConnectAsync never
 * gives an answer: it only loads the request page and returns a result still marked as an error.
 * The check itself takes two calls. ConnectCaptchaAsync downloads the image with a cookie-enabled
 * client and keeps that client's cookies. ConnectResolveCaptchaAsync then sends the first kept
 * cookie back, posts the vehicle type, the plate and the typed code, and ParseString reads the
 * outcome box of the reply.
 */
using Flurl.Http;
using Flurl.Http.Configuration;
using HtmlAgilityPack;
using miviZo.Services.Models;
using miviZo.Services.Results;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace miviZo.Services.Connections
{
    /// <summary>
    /// The theft check. As with the other captcha connections, one instance serves one captcha and
    /// its answer, in that order: the session cookie of the image goes with the answer.
    /// </summary>
    public class InternoVeicoliRubatiConnection : IConnection, ICaptchaConnection
    {
        public InternoVeicoliRubatiConnection()
        {
            Name = GetType().Name;
        }

        public string Name { get; set; }

        /// <summary>
        /// Set only by ConnectCaptchaAsync, and null until that call has stored it.
        /// </summary>
        private IDictionary<string, Cookie> Cookies { get; set; }

        public async Task<Result> ConnectAsync(Targa targa, string userAgent = "")
        {
            // Only opens the request page; the check itself needs the captcha.
            var result = new InternoVeicoliRubatiResult { Targa = targa, IsError = true };

            try
            {
                // The page body is discarded. The result is returned as an error whether or not
                // this request succeeds, so ConnectionManager never keeps it.
                await ServiceConstants.Urls.InternoVeicoliRubatiRichiesta.WithHeader("User-Agent", Defaults.UserAgent).GetStringAsync();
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
            // Stays null when the download fails, so the caller gets null and not an empty array.
            byte[] result = null;

            try
            {
                // FlurlHttp.Configure changes Flurl's global settings, so the default client
                // factory applies to every request made after this, not only to this connection's
                // requests.
                SetFlurlHttpConfig();

                var url = ServiceConstants.Urls.InternoVeicoliRubatiCaptcha;
                // The client and its cookie jar are disposed at the end of the method, which is
                // why the cookies are copied out on the next lines.
                using var cli = new FlurlClient(url).EnableCookies();
                result = await cli.Request(url).WithHeader("User-Agent", Defaults.UserAgent).GetBytesAsync();
                Cookies = cli.Cookies;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

            return result;
        }

        public async Task<Result> ConnectResolveCaptchaAsync(Targa targa, string code)
        {
            var result = new InternoVeicoliRubatiResult { Targa = targa, IsError = true };

            try
            {
                var url = ServiceConstants.Urls.InternoVeicoliRubatiRichiesta;
                using var cli = new FlurlClient(url).EnableCookies();

                // If ConnectCaptchaAsync never stored cookies, Cookies is null and this throws
                // into the catch below. With an empty dictionary, the default pair has a null
                // Value, which throws on the next line. In both cases the result stays an error.
                var cookie = Cookies.FirstOrDefault();
                // Opening the request page with the captcha's cookie ties this new client to the
                // image's session. The client's own cookie jar then carries that session into the
                // post.
                await cli.Request(url).WithHeader("User-Agent", Defaults.UserAgent).WithCookie(cookie.Key, cookie.Value.Value).GetStringAsync();

                // The posted fields are the type letter from GetTipo, the plate upper-cased
                // (ab123cd is sent as AB123CD) and the code exactly as typed.
                var html = await cli.Request(ServiceConstants.Urls.InternoVeicoliRubatiProposta)
                    .WithHeader("User-Agent", Defaults.UserAgent)
                    .PostUrlEncodedAsync(new
                    {
                        tipoVeicolo = GetTipo(targa.TipoVeicolo),
                        targa = targa.Numero.ToUpperInvariant(),
                        codiceSicurezza = code
                    })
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

        private Result ParseString(InternoVeicoliRubatiResult result, string html)
        {
            try
            {
                var doc = new HtmlDocument();
                doc.LoadHtml(html);

                // The outcome box is there only when the code was right; its class tells a stolen
                // vehicle ("rubato") from one that is not.
                var esito = doc.DocumentNode.SelectSingleNode("//*[@id='esito']");
                // A missing box is always reported as a wrong code, whatever the real cause.
                if (esito == null)
                {
                    result.ErrorDescription = "Il codice di sicurezza è errato!";
                    return result;
                }

                // The whole class attribute must equal rubato. A missing attribute reads as empty,
                // and so as not stolen.
                result.IsFurto = esito.GetAttributeValue("class", "") == "rubato";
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
        /// Motorcycle maps to M, truck to R, and every other type to A.
        /// </summary>
        private string GetTipo(TipoVeicolo tipoVeicolo)
        {
            return tipoVeicolo switch
            {
                TipoVeicolo.MotoVeicolo => "M",
                TipoVeicolo.AutoCarro => "R",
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
