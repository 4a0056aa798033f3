/*
 * Looks up vehicle details for a plate by walking a session on a remote quote service and mapping
 * the returned JSON into a result. ConnectAsync makes a GET that seeds cookies, then three POSTs
 * on the same cookie-enabled client, each carrying the XSRF token that GetToken reads from those
 * cookies. The last response goes to ParseString, which reads owner residence, RCA parameters and
 * make from fixed positions in the dynamic JSON and clears IsError only if the whole parse
 * succeeds. GetTipo and GetAlimentazione translate the vehicle-type enum and the fuel codes
 * between this code and the service.
 */
using Flurl.Http;
using HtmlAgilityPack;
using miviZo.Services.Connections;
using miviZo.Services.Helpers;
using miviZo.Services.Models;
using miviZo.Services.Results;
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
        /// <summary>
        /// Configuration for this connection; when its Params is set, it supplies the port used in
        /// every URL and in the Host and Origin headers.
        /// </summary>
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
            // The result starts as an error; only a complete ParseString clears the flag, so an
            // exception anywhere in the sequence returns an error result.
            result.IsError = true;
            try
            {                             
                // With a null or empty Params the port is "9091". The same value feeds all four
                // URLs and the headers, so they always agree.
                string port = string.IsNullOrEmpty(this.service.Params) ? "9091" : this.service.Params;
                var url = string.Format(ServiceConstants.Urls.PreventivatoreAdir_Step1, port, GetTipo(targa.TipoVeicolo), targa.Numero);
                // One client with cookies enabled is reused for all four requests, so the cookies
                // set by the first GET travel with the later POSTs. Disposing it at the end of the
                // block ends that session.
                using (var cli = new FlurlClient(url).EnableCookies())                
                {
                    // The response body is discarded; this GET is made for the cookies it leaves
                    // in the client, including the XSRF token read below.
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
                    
                    // The token must be read after the GET has set the cookies. If no XSRF-TOKEN
                    // cookie exists, the default pair has a null Cookie and this throws, which the
                    // catch turns into an error result.
                    var token = GetToken(cookies);

                    // The serialized body is {"q":"p"}, passed through CompressedContentHelper
                    // with "gzip".
                    var stringContent = new CompressedContentHelper(new StringContent(obj), "gzip");

                    // The response is ignored. This POST and the next only move the server-side
                    // session forward, so their order before the final request must be kept.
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
                    
                    // Sends the plate as tg and the service's vehicle-type code as c. The JSON
                    // reply is received but not used.
                    await cli.Request(postStep2).WithHeader("User-Agent", Defaults.UserAgent)
                        .WithHeader("Content-Type", "application/json")
                        .WithHeader("Origin", $"https://preventivatore.adir.it:{port}")
                        .WithHeader("X-XSRF-TOKEN", token)
                        .WithHeader("Referer", url)
                        .PostJsonAsync(new { t = "P", fi = "1977-01-01", tg = targa.Numero, c = GetTipo(targa.TipoVeicolo), code = "S" })
                        .ReceiveJson();

                    var postStep3 = string.Format(ServiceConstants.Urls.PreventivatoreAdir_Step4, port);

                    // Only this reply is parsed. The pos value selects the package whose products
                    // carry the vehicle parameters ParseString expects.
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

                    // ParseString fills in the same result object and decides its final IsError
                    // value.
                    return this.ParseString(result, response3);
                }               
            }
            catch (Exception ex)
            {
                // The exception message becomes ErrorDescription, and IsError remains true from
                // the initial assignment.
                Console.WriteLine(ex);                
                result.ErrorDescription = ex.Message;               
            }
            return result;
        }

        /// <summary>
        /// Matches the cookie name exactly and case-sensitively. The token value is returned as
        /// stored in the cookie.
        /// </summary>
        private string GetToken(IDictionary<string, Cookie> cookies)        
        {
           return cookies.SingleOrDefault(c => c.Key.Equals("XSRF-TOKEN")).Value.Value;
        }

        /// <summary>
        /// Expects prodotti[0] with coperture[0].bene.parametri and a preventivatore holding
        /// parametriRCA and optionValuesMarca. Any missing member or index throws, and the catch
        /// records the message as an error. Each value sits in an object under a member named after
        /// its type: "string", "number" or "amount".
        /// </summary>
        private Results.Result ParseString(Results.PreventivatoreAdirResult result,dynamic jsonObj)
        {
            try
            {
                // The third entry of parametri is taken as the owner's residence, by position
                // rather than by key.
                dynamic parametri = jsonObj.prodotti[0].coperture[0].bene.parametri[2];
                dynamic info = parametri.value;

                string residenza = string.Empty;
                string marca = string.Empty;
                string modello = string.Empty;
                long anno = 0;
                long mese = 0;

                // Relies on the "string" member coming before "optionValues" in the object; if the
                // order were reversed, residenza would still be empty when options are matched
                // and no residence would be set.
                foreach (var p in info)
                {

                    if(p.Key == "string")
                    {
                        residenza = p.Value;
                    }
                    else if( p.Key == "optionValues")
                    {
                        foreach (var oV in p.Value)
                        {
                            if( oV.key == residenza)
                            {
                                // For example, if "string" holds "X1" and the option with key "X1"
                                // has value "Name", ResidenzaProprietario becomes "Name (X1)".
                                result.ResidenzaProprietario = $"{oV.value} ({residenza})";
                                break;                                
                            }

                        }
                    }

                    Console.WriteLine(info);
                }

                dynamic preventivatore = jsonObj.prodotti[0].preventivatore;
                dynamic parametriRCA = preventivatore.parametriRCA;

                // Each entry has a key naming the field and a value object. Unknown keys are
                // ignored, and a repeated key overwrites the earlier value.
                foreach (var i in parametriRCA)
                {

                    if (i.key == "OMOLOGAZIONE")
                    {

                        foreach (var value in i.value)
                        {

                            if (value.Key == "string")
                            {
                                result.Omologazione = value.Value;
                            }

                        }

                    }
                    else if (i.key == "TELAIO")
                    {
                        foreach (var value in i.value)
                        {

                            if (value.Key == "string")
                            {
                                result.Telaio = value.Value;
                            }

                        }
                    }
                    else if (i.key == "MARCA")
                    {
                        foreach (var value in i.value)
                        {

                            if (value.Key == "string")
                            {
                                // Only the make code is kept here; it is translated to a name
                                // through optionValuesMarca after the loop.
                                marca = value.Value;
                            }

                        }
                    }
                    else if (i.key == "MODELLO")
                    {
                        foreach (var value in i.value)
                        {

                            if (value.Key == "string")
                            {
                                modello = value.Value;
                            }

                        }
                    }
                    else if (i.key == "DESCRVEICOLO")
                    {
                        foreach (var value in i.value)
                        {
                            if (value.Key == "string")
                            {
                                // Modello is filled from the DESCRVEICOLO description.
                                result.Modello = value.Value;
                            }
                        }
                    }
                    else if (i.key == "MESEIMMATR")
                    {
                        foreach (var value in i.value)
                        {

                            if (value.Key == "number")
                            {
                                // mese must be set before the ANNOIMMATR entry is reached, because
                                // that entry builds the date from it.
                                mese = value.Value;
                            }

                        }
                    }
                    else if (i.key == "ANNOIMMATR")
                    {
                        foreach (var value in i.value)
                        {
                            
                            if (value.Key == "number")
                            {
                                anno = value.Value;
                                // The date always falls on day 1. For example, anno 2015 and mese
                                // 3 give 1 March 2015. If mese is still 0, the constructor throws
                                // and the whole parse is reported as an error.
                                result.DataImmatricolazione = new DateTime((int)anno, (int)mese, 1);
                            }
                        }
                    }
                    else if (i.key == "CV")
                    {
                        foreach (var value in i.value)
                        {

                            if (value.Key == "number")
                            {
                                // Numbers are turned into strings with Convert.ToString, which
                                // uses the current culture for fractional values.
                                result.CavalliFiscali = Convert.ToString(value.Value);
                            }

                        }
                    }
                    else if (i.key == "CC")
                    {
                        foreach (var value in i.value)
                        {

                            if (value.Key == "number")
                            {
                                result.Cilindrata = Convert.ToString(value.Value);
                            }

                        }
                    }
                    else if (i.key == "KW")
                    {
                        foreach (var value in i.value)
                        {

                            if (value.Key == "number")
                            {
                                result.Kw = Convert.ToString(value.Value);
                            }

                        }
                    }
                    else if (i.key == "ALIMENTAZIONE")
                    {
                        foreach (var value in i.value)
                        {

                            if (value.Key == "string")
                            {
                                result.Alimentazione = GetAlimentazione(Convert.ToString(value.Value));
                            }

                        }
                    }
                    else if (i.key == "MASSA")
                    {
                        foreach (var value in i.value)
                        {

                            if (value.Key == "number")
                            {
                                result.Peso = Convert.ToString(value.Value);
                            }

                        }
                    }
                    else if (i.key == "VALCOMM")
                    {
                        foreach (var value in i.value)
                        {

                            if (value.Key == "amount")
                            {
                                // Convert.ToInt64 rounds a fractional amount to the nearest whole
                                // number, so 12345.6 becomes 12346.
                                result.ValoreCommerciale = Convert.ToInt64(value.Value);
                            }

                        }

                    }

                }

                // This runs after the loop because marca is only known once MARCA has been read.
                // If no option key matches, Marca is left unset.
                dynamic optionValuesMarca = preventivatore.optionValuesMarca;

                foreach (var option in optionValuesMarca)
                {

                    if (option.key == marca)
                    {
                        result.Marca = option.value;
                        break;
                    }

                }

                // This is reached only when every step above completes without throwing.
                result.IsError = false;
            }
            catch (Exception ex)
            {
                result.IsError = true;
                result.ErrorDescription = ex.Message;
            }
            return result;
        }
      
        #region Methods

        /// <summary>
        /// Gives the vehicle-type code used in the first URL and in the c field. AutoCarro maps to
        /// "ALTRO", and any unlisted type falls back to "AUTO".
        /// </summary>
        private string GetTipo(TipoVeicolo tipoVeicolo)
        {
            switch (tipoVeicolo)
            {
                case TipoVeicolo.AutoVeicolo:
                    return "AUTO";
                case TipoVeicolo.MotoVeicolo:
                    return "MOTO";
                case TipoVeicolo.AutoCarro:
                    return "ALTRO";
                default:
                    return "AUTO";         
            }
        }

        private string GetAlimentazione(string alimentazione)
        {
            // Single-letter fuel codes become readable names. Any other value is returned
            // unchanged, so "X" stays "X".
            switch (alimentazione)
            {
                case "B":
                    return "Benzina";
                case "D":
                    return "Diesel";
                case "E":
                    return "Elettrica";
                case "G":
                    return "Gpl";
                case "M":
                    return "Metano";
                default:
                    return alimentazione;
            }

        }

        private void SetFlurlHttpConfig()
        {
            // FlurlHttp.Configure changes global Flurl settings, so the factory applies to clients
            // created afterwards anywhere in the process.
            FlurlHttp.Configure(settings =>
              settings.HttpClientFactory = new DecompressionClientFactory()
            );
        }
        #endregion
    }
}
