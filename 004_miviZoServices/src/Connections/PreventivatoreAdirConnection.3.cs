using miviZo.Services.Disposables;
using miviZo.Services.Exceptions;
using miviZo.Services.Models;
using miviZo.Services.Results;
using miviZo.Services.Validation;
using System.IO.Compression;
using System.Net.Http;
using Flurl.Http;
using Newtonsoft.Json.Linq;
using System.Net.Http.Headers;
using HtmlAgilityPack;
using System.Xml.Serialization;
using miviZo.Services.Objects;

namespace miviZo.Services.Connections
{
    public partial class PreventivatoreAdirConnection : IConnection
    {      
        #region Methods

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
                // Any other vehicle type is quoted as a car, so a new enum member silently becomes
                // "AUTO".
                default:
                    return "AUTO";         
            }
        }

        private string GetAlimtentazione(string alimentazione)
        {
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
                    // Unrecognised codes, including null or lowercase letters, are passed through
                    // unchanged, so the caller may receive a raw code rather than a fuel name.
                    return alimentazione;
            }

        }

        /// <summary>
        /// FlurlHttp.Configure changes the global Flurl settings, so every Flurl call in the
        /// process after this runs uses the decompression factory, not just this connection's
        /// calls.
        /// </summary>
        private void SetFlurlHttpConfg()
        {
            FlurlHttp.Configure(settings =>
              settings.HttpClientFactory = new DecompressionClientFactory()
            );
        }
        #endregion


    }

}
