using Flurl.Http;
using Flurl.Http.Configuration;
using HtmlAgilityPack;
using miviZo.Services.Helpers;
using miviZo.Services.Models;
using miviZo.Services.Results;
using System;
using System.Globalization;
using System.Net;
using System.Threading.Tasks;

namespace miviZo.Services.Connections
{
    public partial class CyravanConnection : IConnection
    {
        private void SetFlurlHttpConfg()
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
                var data = targa.DataImmatricolazione == DateTime.MinValue ? "" : targa.DataImmatricolazione.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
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

        private string GetLocalDateTime()
        {
            var storesTime = DateTime.Now.ToString("dd.MM.yyyy");

            try
            {
                var utcTime = DateTime.UtcNow;
                var pstZone = TimeZoneInfo.FindSystemTimeZoneById("Europe/Rome");
                var pstTime = TimeZoneInfo.ConvertTimeFromUtc(utcTime, pstZone);

                var cultureInfo = new CultureInfo("it-IT");
                storesTime = pstTime.ToString("dd.MM.yyyy", cultureInfo);
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return storesTime;
        }
    }
}
