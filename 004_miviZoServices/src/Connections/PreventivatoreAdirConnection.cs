using Flurl.Http;
using HtmlAgilityPack;
using miviZo.Services.Connections;
using miviZo.Services.Helpers;
using miviZo.Services.Models;
using miviZo.Services.Results;
using miviZo.Services.Validators;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace miviZo.Services.Connections
{
    public partial class PreventivatoreAdirConnection : IConnection
    {
        private Service service;
        public PreventivatoreAdirConnection(Service service)
        {
            this.Name = this.GetType().Name;
            this.service = service;
        }

        public string Name { get; set; }

        public async Task<Result> ConnectAsync(Targa targa, string userAgent = "")
        {
            PreventivatoreAdirResult result = new PreventivatoreAdirResult();
            result.Targa = targa;     
            // The result starts as an error, so any exit other than the parsed response reports
            // failure.
            result.IsError = true;
            try
            {                             
                // An empty service parameter falls back to port 9091; the chosen port is reused in
                // every URL and in the Host and Origin headers.
                string port = string.IsNullOrEmpty(this.service.Params) ? "9091" : this.service.Params;
                var url = string.Format(ServiceConstants.Urls.PreventivatoreAdir_Step1, port, GetTipo(targa.TipoVeicolo), targa.Numero);
                // Cookies are enabled on one client so that the session from the first GET carries
                // through all the later steps; a new client per request would lose it.
                using (var cli = new FlurlClient(url).EnableCookies())                
                {
                    // The page body is discarded; this call only opens the session and collects
                    // cookies.
                    await cli.Request(url)
                        .WithHeader("User-Agent", Defaults.UserAgent)
                        .WithHeader("Host", $"preventivatore.adir.it:{port}")
                        .WithHeader("Connection", "keep-alive")
                        .WithHeader("Accept-Language", "it-it")
                        .WithHeader("Accept-Encoding", "gzip, deflate, br")
                        .GetStringAsync();

                    var cookies = cli.Cookies;
                    var obj = JsonConvert.SerializeObject(new { q = "p" });
                    var postStep1 = string.Format(ServiceConstants.Urls.PreventivatoreAdir_Step2, port);
                    
                    // The same token is sent as X-XSRF-TOKEN on every later POST, so it must be
                    // read after the first GET has filled the cookie jar.
                    var token = GetToken(cookies);

                    // The body of this step is sent gzip-compressed, unlike the JSON bodies of the
                    // later steps.
                    var stringContent = new CompressedContentHelper(new StringContent(obj), "gzip");

                    await cli.Request(postStep1).WithHeader("User-Agent", Defaults.UserAgent)
                        .WithHeader("Content-Type", "application/json")
                        .WithHeader("Host", $"preventivatore.adir.it:{port}")
                        .WithHeader("Connection", "keep-alive")
                        .WithHeader("Accept", "*/*")
                        .WithHeader("Accept-Encoding", "gzip, deflate, br")
                        .WithHeader("Origin", $"https://preventivatore.adir.it:{port}")
                        .WithHeader("X-XSRF-TOKEN", token)
                        .WithHeader("Referer", url)
                        .PostAsync(stringContent);                    

                    var postStep2 = string.Format(ServiceConstants.Urls.PreventivatoreAdir_Step3, port);
                    
                    // The steps must run in this order, since each POST moves the same server-side
                    // session forward.
                    await cli.Request(postStep2).WithHeader("User-Agent", Defaults.UserAgent)
                        .WithHeader("Content-Type", "application/json")
                        .WithHeader("Origin", $"https://preventivatore.adir.it:{port}")
                        .WithHeader("X-XSRF-TOKEN", token)
                        .WithHeader("Referer", url)
                        .PostJsonAsync(new { t = "P", fi = "1977-01-01", tg = targa.Numero, c = GetTipo(targa.TipoVeicolo), code = "S" })
                        .ReceiveJson();

                    var postStep3 = string.Format(ServiceConstants.Urls.PreventivatoreAdir_Step4, port);

                    var response3 = await cli.Request(postStep3).WithHeader("User-Agent", Defaults.UserAgent)
                        .WithHeader("Content-Type", "application/json")
                        .WithHeader("X-XSRF-TOKEN", token)
                        .WithHeader("Origin", $"https://preventivatore.adir.it:{port}")
                        .WithHeader("Referer", url)
                        .PostJsonAsync(new
                        {
                            pos = "PacchettoPREV3"
                        })
                        .ReceiveJson();

                    // Only the final step's response is parsed into the quote.
                    return this.ParseString(result, response3);
                }               
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);                
                // The exception message becomes the returned error text instead of being rethrown.
                result.ErrorDescription = ex.Message;               
            }
            return result;
        }

        private string GetToken(IDictionary<string, Cookie> cookies)        
        {
           // The token is read from the XSRF-TOKEN cookie set by the first GET; if that cookie is
           // absent the lookup yields a null pair value and throws, which the catch in
           // ConnectAsync turns into an error result.
           return cookies.SingleOrDefault(c => c.Key.Equals("XSRF-TOKEN")).Value.Value;
        }
    }
}
