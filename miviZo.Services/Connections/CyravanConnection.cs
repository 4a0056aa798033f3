/*
 * Talks to a remote plate service over JSON POSTs. ConnectAsync reads a vehicle's details into a
 * CyravanResult, StoreTargaAsync sends only a plate, and InsertTargaAsync sends a full
 * TargaResult. Every request carries an X-Token header and a body hash, both built by Sha1Helper
 * from the Rome-time date that GetLocalDateTime returns, so both change each day and must agree
 * with the server's day. Plate and field values travel Base64-encoded. Response fields are read
 * through GetValue, and fuel codes are turned into names by one of two tables, chosen by which key
 * the record has.
 */
using Flurl.Http;
using Flurl.Http.Configuration;
using HtmlAgilityPack;
using miviZo.Services.Helpers;
using miviZo.Services.Models;
using miviZo.Services.Results;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Threading.Tasks;

namespace miviZo.Services.Connections
{
    public partial class CyravanConnection : IConnection
    {
        public CyravanConnection()
        {
            // Uses the runtime type name, so a subclass reports its own name rather than this
            // class's.
            Name = GetType().Name;
        }

        public string Name { get; set; }

        /// <summary>
        /// Looks the plate up in the vendor's own database, signed like StoreTargaAsync. A plate the
        /// database does not hold comes back as an HTTP error and leaves IsError true.
        /// </summary>
        public async Task<Result> ConnectAsync(Targa targa, string userAgent = "")
        {
            // Starts as an error, so any path that does not reach the end of ParseString reports
            // failure.
            var result = new CyravanResult { Targa = targa, IsError = true };

            try
            {
                var url = ServiceConstants.Urls.CyravanTarga;
                var date = GetLocalDateTime();
                // The token covers only the date, while the hash also binds the plate number, so
                // the server can check the plate it decodes from Base64 against the hash.
                var token = Sha1Helper.GetSha1($"TARGA_{date}");
                var hash = Sha1Helper.GetSha1($"TARGA_{date}_{targa.Numero}");

                dynamic json = await url.WithHeader("X-Token", token)
                    .PostJsonAsync(new { targa = Base64Helper.Base64Encode(targa.Numero), hash = hash })
                    .ReceiveJson();

                // From here ParseString sets IsError, and an exception inside it is stored in the
                // result instead of reaching the catch below.
                return ParseString(result, json);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                result.ErrorDescription = ex.Message;
            }

            return result;
        }

        /// <summary>
        /// Fields are copied in order, and a missing key gives null through GetValue. If a later
        /// step throws, such as an unreadable registration date, fields already copied stay set,
        /// but IsError is true and the message is kept.
        /// </summary>
        private Result ParseString(CyravanResult result, dynamic jsonObj)
        {
            try
            {
                result.Marca = GetValue(jsonObj, "marca");
                result.Modello = GetValue(jsonObj, "modello");
                result.Telaio = GetValue(jsonObj, "telaio");
                result.Omologazione = GetValue(jsonObj, "omologazione");
                result.Cilindrata = GetValue(jsonObj, "cilindrata");
                result.Hp = GetValue(jsonObj, "hp");
                result.Kw = GetValue(jsonObj, "kw");
                result.Assi = GetValue(jsonObj, "assi");
                result.Massa = GetValue(jsonObj, "massa");
                result.Tara = GetValue(jsonObj, "tara");
                result.Uso = GetValue(jsonObj, "uso");
                result.Posti = GetValue(jsonObj, "posti");

                // Vehicles the app inserted carry the one-letter code it sent; the others the
                // database's own code.
                if (DynamicHelper.PropertyExists(jsonObj, "tipoAlimentazione"))
                    result.Alimentazione = GetTipoAlimentazione(GetValue(jsonObj, "tipoAlimentazione"));
                else
                    result.Alimentazione = GetAlimentazione(GetValue(jsonObj, "alimentazione"));

                // Expects day/month/four-digit-year separated by slashes. An absent or empty value
                // leaves DataImmatricolazione at its default.
                var data = GetValue(jsonObj, "dataImmatricolazione");
                if (!string.IsNullOrEmpty(data))
                    result.DataImmatricolazione = DateTime.ParseExact(data, "dd/MM/yyyy", CultureInfo.InvariantCulture);

                // Enum.TryParse returns false for null or an unknown name, and the owner status is
                // then left as it was.
                if (Enum.TryParse(GetValue(jsonObj, "proprietario"), out Proprietario.Status status))
                    result.Proprietario.StatusProprietario = status;

                result.IsError = false;
            }
            catch (Exception ex)
            {
                result.IsError = true;
                result.ErrorDescription = ex.Message;
            }

            return result;
        }

        private string GetValue(dynamic jsonObj, string name)
        {
            // Reads the member through the IDictionary<string, object> view of the dynamic object.
            // It returns null when the key is absent, and any present value, numbers included,
            // becomes text through Convert.ToString.
            return DynamicHelper.PropertyExists(jsonObj, name) ? Convert.ToString(((IDictionary<string, object>)jsonObj)[name]) : null;
        }

        private void SetFlurlHttpConfig()
        {
            FlurlHttp.Configure(settings => settings.HttpClientFactory = new DefaultHttpClientFactory());
        }


        public async Task<bool> StoreTargaAsync(Targa targa)
        {
            bool result = false;

            try
            {
                var url = ServiceConstants.Urls.CyravanSecurityCheck;
                var date = GetLocalDateTime();
                var token = Sha1Helper.GetSha1($"TARGA_{date}");
                var hash = Sha1Helper.GetSha1($"TARGA_{date}_{targa.Numero}");

                var response = await url.WithHeader("X-Token", token).PostJsonAsync(new { targa = Base64Helper.Base64Encode(targa.Numero), hash = hash });
                // Flurl throws on a non-success status by default, which lands in the catch. False
                // therefore covers both an error status and a network failure, and true means
                // exactly 200.
                result = response.StatusCode == HttpStatusCode.OK;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

            return result;
        }

        public async Task<bool> InsertTargaAsync(TargaResult targa)
        {
            bool result = false;

            try
            {
                var url = ServiceConstants.Urls.CyravanSecurityCheck;
                var date = GetLocalDateTime();
                var token = Sha1Helper.GetSha1($"TARGA_{date}");
                var hash = Sha1Helper.GetSha1($"TARGA_{date}_{targa.Targa.Numero}");
                // DateTime.MinValue means no date and is sent as an empty string, the same empty
                // value ParseString skips when reading.
                var data = targa.DataImmatricolazione == DateTime.MinValue ? "" : targa.DataImmatricolazione.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                // Empty Marca or Modello go as empty strings without encoding. Alimentazione is
                // cut to its first letter, e.g. "Benzina" becomes "B" and "Ibrida" becomes "I",
                // and GetTipoAlimentazione maps these back to the same names when the record is
                // read. A null Alimentazione throws here, and the method returns false.
                var response = await url.WithHeader("X-Token", token).PostJsonAsync(new { targa = Base64Helper.Base64Encode(targa.Targa.Numero), telaio = Base64Helper.Base64Encode(targa.Telaio), 
                    marca = string.IsNullOrEmpty(targa.Marca) ? string.Empty : Base64Helper.Base64Encode(targa.Marca), 
                    modello = string.IsNullOrEmpty(targa.Modello) ? string.Empty : Base64Helper.Base64Encode(targa.Modello), 
                    omologazione = Base64Helper.Base64Encode(targa.Omologazione), 
                    cilindrata = Base64Helper.Base64Encode(targa.Cilindrata),
                    hp = Base64Helper.Base64Encode(targa.Hp), 
                    kw = Base64Helper.Base64Encode(targa.Kw), 
                    assi = Base64Helper.Base64Encode(targa.Assi), 
                    massa = Base64Helper.Base64Encode(targa.Massa), 
                    tara = Base64Helper.Base64Encode(targa.Tara), 
                    alimentazione = Base64Helper.Base64Encode(targa.Alimentazione.Length > 1 ? targa.Alimentazione.Substring(0, 1): targa.Alimentazione), 
                    uso = Base64Helper.Base64Encode(targa.Uso), 
                    posti = Base64Helper.Base64Encode(targa.Posti), 
                    dataImmatricolazione = Base64Helper.Base64Encode(data), 
                    hash = hash });
                result = response.StatusCode == HttpStatusCode.OK;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

            return result;            
        }

        /// <summary>
        /// Table for records without tipoAlimentazione. Any unlisted code, null included, gives
        /// "n/d".
        /// </summary>
        private string GetAlimentazione(string alimentazione)
        {
            string result = string.Empty;

            switch (alimentazione)
            {
                case "N":
                    result = "Benzina";
                    break;
                case "G":
                    result = "Diesel";
                    break;
                case "D":
                    result = "Diesel";
                    break;
                case "E":
                    result = "Elettrica";
                    break;
                case "M":
                    result = "Metano";
                    break;
                default:
                    result = "n/d";
                    break;
            }

            return result;
        }

        /// <summary>
        /// Table for records sent by InsertTargaAsync. An unlisted code is returned unchanged, e.g.
        /// "X" stays "X" and null stays null.
        /// </summary>
        private string GetTipoAlimentazione(string alimentazione)
        {
            string result = string.Empty;

            switch (alimentazione)
            {
                case "B":
                    result = "Benzina";
                    break;
                case "G":
                    result = "Diesel";
                    break;
                case "D":
                    result = "Diesel";
                    break;
                case "E":
                    result = "Elettrica";
                    break;
                case "I":
                    result = "Ibrida";
                    break;
                case "M":
                    result = "Metano";
                    break;
                default:
                    result = alimentazione;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Returns the Rome-zone date as day.month.year with dots. If the zone id cannot be found
        /// or the conversion throws, the machine's local date in the same format is used instead,
        /// which can differ from Rome's date around midnight.
        /// </summary>
        private string GetLocalDateTime()
        {
            var localDate = DateTime.Now.ToString("dd.MM.yyyy");

            try
            {
                var utcTime = DateTime.UtcNow;
                var romeZone = TimeZoneInfo.FindSystemTimeZoneById("Europe/Rome");
                var romeTime = TimeZoneInfo.ConvertTimeFromUtc(utcTime, romeZone);

                var cultureInfo = new CultureInfo("it-IT");
                localDate = romeTime.ToString("dd.MM.yyyy", cultureInfo);
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return localDate;
        }
    }
}
