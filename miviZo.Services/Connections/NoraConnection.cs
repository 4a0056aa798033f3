/*
 * Looks up vehicle data for a plate by making two HTTP requests through one cookie-enabled client,
 * then fills a result object from the JSON reply. ConnectAsync first loads the base page, discards
 * its body, and then requests the plate-specific URL on the same client. ParseString copies brand,
 * model, engine and registration fields from the first vehicle entry into the result. The result
 * starts flagged as an error, and only a fully parsed entry clears that flag.
 */
using System;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;
using Flurl.Http;
using miviZo.Services.Helpers;
using miviZo.Services.Models;
using miviZo.Services.Results;
using Newtonsoft.Json;

namespace miviZo.Services.Connections
{
    public class NoraConnection : IConnection
    {
        public NoraConnection()
        {
            // Uses the runtime type's name, so a subclass reports its own name rather than this
            // class's.
            Name = GetType().Name;
        }

        public string Name { get; set; }

        public async Task<Result> ConnectAsync(Targa targa, string userAgent = "")
        {
            var result = new NoraResult();
            result.Targa = targa;
            // Any path that does not reach the end of ParseString leaves this flag set, including
            // a thrown exception or an empty or missing "all" array.
            result.IsError = true;

            try
            {
                var url =
                    $"{ServiceConstants.Urls.NoraBase}";
                // Cookies are kept on the client, so cookies set by the first request are sent
                // with the second one.
                using (var cli = new FlurlClient(url).EnableCookies())
                {
                    SetFlurlHttpConfig(cli);

                    // The body is discarded; only the request's side effects on this client
                    // matter. Allowing 404 means that status does not throw, and the five-second
                    // timeout does throw when exceeded.
                    await cli.Request(url)
                        .WithHeader("User-Agent", Defaults.UserAgent)
                        .WithHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,*/*;q=0.8")
                        .WithHeader("Accept-Language", "it-IT,it;q=0.9")
                        .WithHeader("Accept-Encoding", "gzip, deflate, br")
                        .AllowHttpStatus("404")
                        .WithTimeout(5)
                        .GetStringAsync();

                    // The plate number replaces the format placeholder in the request URL
                    // template.
                    url =
                        $"{string.Format(ServiceConstants.Urls.NoraRequest, targa.Numero)}";

                    dynamic jsonObj = await cli.Request(url)
                        .WithHeader("User-Agent", Defaults.UserAgent)
                        .WithHeader("Referer", "https://www.norauto.it/")
                        .WithHeader("lang", "it")
                        .WithHeader("country", "IT")
                        .WithHeader("Accept", "*/*")
                        .WithHeader("Accept-Language", "it-IT,it;q=0.9")
                        .WithHeader("Accept-Encoding", "gzip, deflate, br")
                        .AllowHttpStatus("404")
                        .WithTimeout(5)
                        .GetJsonAsync();

                    // ParseString fills the same result instance in place, so its return value is
                    // not needed here.
                    ParseString(result, jsonObj);
                }
            }
            catch (Exception e)
            {
                // Network, timeout and JSON failures all land here, and IsError stays true from
                // its initial value.
                Console.WriteLine(e);
                result.ErrorDescription = e.Message;
            }

            return result;
        }

        private Result ParseString(NoraResult result, dynamic jsonObj)
        {
            try
            {
                if (DynamicHelper.PropertyExists(jsonObj, "all"))
                {
                    var all = jsonObj.all;
                    // Only the first vehicle in "all" is read. An empty array leaves IsError true
                    // with no ErrorDescription set.
                    if (all != null && all.Count > 0)
                    {
                        dynamic item = all[0];
                        if (DynamicHelper.PropertyExists(item, "brand"))
                            result.Marca = Convert.ToString(item.brand.label);
                        if (DynamicHelper.PropertyExists(item, "model"))
                            result.Modello = Convert.ToString(item.model.label);
                        if (DynamicHelper.PropertyExists(item, "attributes"))
                        {
                            var attributes = item.attributes;
                            // Attributes are matched by type code, so if a code appears twice, the
                            // later value overwrites the earlier one.
                            foreach (var t in attributes)
                                if (Convert.ToString(t.type) == "TYPEMOTEUR")
                                    result.Alimentazione = Convert.ToString(t.value).Trim();
                                else if (Convert.ToString(t.type) == "MOTCYLTEC")
                                    result.Cilindrata = Convert.ToString(t.value).Trim();
                                else if (Convert.ToString(t.type) == "PUIMOTKWS")
                                    result.Kw = Convert.ToString(t.value).Trim();
                        }

                        if (DynamicHelper.PropertyExists(item, "immatAttributes"))
                        {
                            var attributes = item.immatAttributes;
                            foreach (var t in attributes)
                                if (Convert.ToString(t.name) == "DATE_1ER_CIR")
                                {
                                    var val = t.value;
                                    // For example, "05/03/2019" parses to 5 March 2019. Text in
                                    // any other layout throws FormatException, which the catch
                                    // below records.
                                    result.DataImmatricolazione = DateTime.ParseExact(Convert.ToString(val).Trim(),
                                        "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                }
                                else if (Convert.ToString(t.name) == "CODIF_VIN_PRF")
                                    result.Telaio = Convert.ToString(t.value).Trim();
                                else if (Convert.ToString(t.name) == "PUIS_FISC")
                                    result.Hp = Convert.ToString(t.value).Trim();
                        }

                        // This is reached only when every field read above succeeded without
                        // throwing.
                        result.IsError = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Fields assigned before the failure keep their values, so a failed result may
                // still be partly filled.
                result.IsError = true;
                result.ErrorDescription = ex.Message;
            }

            return result;
        }


        /// <summary>
        /// Only this connection's client skips the certificate check; Flurl's global settings
        /// are left alone.
        /// </summary>
        private void SetFlurlHttpConfig(IFlurlClient cli)
        {
            cli.Configure(settings =>
            {
                settings.HttpClientFactory = new UntrustedCertDecompressionClientFactory();
            });
        }
    }
}
