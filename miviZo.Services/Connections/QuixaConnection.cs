/*
 * Asks the Quixa quote service for a plate's Telaio, seats, axles, mass, tare and Uso.
 * ConnectAsync posts the plate and a vehicle-type word as JSON, decodes the JSON reply and hands
 * it to ParseString. ParseString clears the error flag only when the reply contains a veicolo
 * object. Each of the six fields inside it is copied as text only when present.
 */
using Flurl.Http;
using miviZo.Services.Helpers;
using miviZo.Services.Models;
using miviZo.Services.Results;
using System;
using System.Threading.Tasks;

namespace miviZo.Services.Connections
{
    public class QuixaConnection : IConnection
    {
        public QuixaConnection()
        {
            Name = GetType().Name;
        }

        public string Name { get; set; }

        public async Task<Result> ConnectAsync(Targa targa, string userAgent = "")
        {
            // Starts as an error, so every failing path is dropped by ConnectionManager's filter.
            var result = new QuixaResult { Targa = targa, IsError = true };

            try
            {
                // An unknown plate is answered with 404, which throws into the catch below.
                dynamic json = await ServiceConstants.Urls.Quixa
                    .WithHeader("User-Agent", Defaults.UserAgent)
                    .PostJsonAsync(new { targa = targa.Numero, tipoVeicolo = GetTipo(targa.TipoVeicolo) })
                    .ReceiveJson();

                // ParseString has its own catch, so the catch below sees only request and decoding
                // failures, HTTP error statuses included.
                return ParseString(result, json);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                result.ErrorDescription = ex.Message;
            }

            return result;
        }

        private Result ParseString(QuixaResult result, dynamic jsonObj)
        {
            try
            {
                // A reply without veicolo leaves IsError true and ErrorDescription null, so no
                // reason is reported for it.
                if (DynamicHelper.PropertyExists(jsonObj, "veicolo"))
                {
                    var veicolo = jsonObj.veicolo;
                    if (DynamicHelper.PropertyExists(veicolo, "telaio"))
                        result.Telaio = Convert.ToString(veicolo.telaio);
                    if (DynamicHelper.PropertyExists(veicolo, "posti"))
                        result.Posti = Convert.ToString(veicolo.posti);
                    if (DynamicHelper.PropertyExists(veicolo, "assi"))
                        result.Assi = Convert.ToString(veicolo.assi);
                    if (DynamicHelper.PropertyExists(veicolo, "massa"))
                        result.Massa = Convert.ToString(veicolo.massa);
                    if (DynamicHelper.PropertyExists(veicolo, "tara"))
                        result.Tara = Convert.ToString(veicolo.tara);
                    if (DynamicHelper.PropertyExists(veicolo, "uso"))
                        result.Uso = Convert.ToString(veicolo.uso);

                    // Set as soon as the veicolo object exists, even when none of its six fields
                    // were present.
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
        /// Motorcycle maps to MOTO, truck to AUTOCARRO, and every other type to AUTO.
        /// </summary>
        private string GetTipo(TipoVeicolo tipoVeicolo)
        {
            switch (tipoVeicolo)
            {
                case TipoVeicolo.MotoVeicolo:
                    return "MOTO";
                case TipoVeicolo.AutoCarro:
                    return "AUTOCARRO";
                default:
                    return "AUTO";
            }
        }
    }
}
