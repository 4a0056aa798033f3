/*
 * Looks up a plate on the Aposto JSON service and copies brand, model, fuel, displacement, power
 * in kW and first-registration date into an ApostoResult. ConnectAsync builds the result already
 * marked as an error, fetches the JSON and passes it to ParseString. ParseString clears the error
 * flag only when the answer's esito is OK and every field it found converted. An exception from
 * the request, the decoding or the parsing leaves the flag set and stores the exception's message.
 */
using Flurl.Http;
using miviZo.Services.Helpers;
using miviZo.Services.Models;
using miviZo.Services.Results;
using System;
using System.Globalization;
using System.Threading.Tasks;

namespace miviZo.Services.Connections
{
    public class ApostoConnection : IConnection
    {
        public ApostoConnection()
        {
            Name = GetType().Name;
        }

        public string Name { get; set; }

        public async Task<Result> ConnectAsync(Targa targa, string userAgent = "")
        {
            // IsError starts true, so every early exit carries an error, and ConnectionManager
            // drops any result that is an error.
            var result = new ApostoResult { Targa = targa, IsError = true };

            try
            {
                // The plate number fills the address's {0} slot exactly as given.
                dynamic json = await string.Format(ServiceConstants.Urls.Aposto, targa.Numero)
                    .WithHeader("User-Agent", Defaults.UserAgent)
                    .WithHeader("Accept", "application/json")
                    .GetJsonAsync();

                // ParseString catches its own exceptions, so the catch below sees only request and
                // JSON decoding failures.
                return ParseString(result, json);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                result.ErrorDescription = ex.Message;
            }

            return result;
        }

        private Result ParseString(ApostoResult result, dynamic jsonObj)
        {
            try
            {
                // "esito" is OK only for a known plate; otherwise "messaggio" says why.
                if (Convert.ToString(jsonObj.esito).Equals("OK"))
                {
                    // If an OK answer has no veicolo member, this dynamic access throws and the
                    // catch below marks the answer an error.
                    var veicolo = jsonObj.veicolo;
                    if (DynamicHelper.PropertyExists(veicolo, "marca"))
                        result.Marca = Convert.ToString(veicolo.marca);
                    if (DynamicHelper.PropertyExists(veicolo, "modello"))
                        result.Modello = Convert.ToString(veicolo.modello);
                    if (DynamicHelper.PropertyExists(veicolo, "alimentazione"))
                        result.Alimentazione = Convert.ToString(veicolo.alimentazione);
                    if (DynamicHelper.PropertyExists(veicolo, "cilindrata"))
                        result.Cilindrata = Convert.ToString(veicolo.cilindrata);
                    if (DynamicHelper.PropertyExists(veicolo, "kw"))
                        result.Kw = Convert.ToString(veicolo.kw);
                    // The date must be exactly yyyy-MM-dd, for example 2015-03-20. Any other form
                    // throws, and the catch then marks the whole answer an error even though the
                    // fields above are already set.
                    if (DynamicHelper.PropertyExists(veicolo, "dataImmatricolazione"))
                        result.DataImmatricolazione = DateTime.ParseExact(Convert.ToString(veicolo.dataImmatricolazione), "yyyy-MM-dd", CultureInfo.InvariantCulture);

                    // Any field that was absent keeps its default, which the merge reads as not
                    // found.
                    result.IsError = false;
                }
                else
                {
                    result.ErrorDescription = Convert.ToString(jsonObj.messaggio);
                }
            }
            catch (Exception ex)
            {
                result.IsError = true;
                result.ErrorDescription = ex.Message;
            }

            return result;
        }
    }
}
