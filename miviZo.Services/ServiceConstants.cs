/*
 * Builds each remote address on every read. Each Urls property passes a fixed https address
 * through Address, so a change to the environment setting takes effect on the next read. Addresses
 * containing {0}, {1} or {2} are format strings that callers fill with string.Format. Defaults
 * holds the fixed request headers.
 */
using System;

namespace miviZo.Services
{
    /// <summary>
    /// Every remote address the app and its connections use. When the MIVIZO_SERVER setting is
    /// set (for example http://127.0.0.1:5080), https://HOST/PATH becomes $MIVIZO_SERVER/HOST/PATH,
    /// so one server can stand in for all of them.
    /// </summary>
    public static class ServiceConstants
    {
        private static string Address(string url)
        {
            // Read on every call, not cached.
            var server = Environment.GetEnvironmentVariable("MIVIZO_SERVER");
            return string.IsNullOrEmpty(server) ? url : $"{server.TrimEnd('/')}/{url.Substring("https://".Length)}";
        }

        /// <summary>
        /// These are properties, not constants, so Address runs again on each read.
        /// </summary>
        public static class Urls
        {
            public static string PortaleAutomobilista => Address("https://www.pubbliaci.it/it/public-service/PortaleAutomobilista/wcf/VerificaCoperturaAssicurativaSecure.svc");
            public static string PortaleAutomobilistaNeopatentati => Address("https://www.pubbliaci.it/it/public-service/PortaleAutomobilista/rest/limitiGuidaNeopatentati?targa={0}");
            /// <summary>
            /// {0} is the vehicle type and {1} is the plate, in that order.
            /// </summary>
            public static string PortaleAutomobilistaClasseAmbientale => Address("https://www.pubbliaci.it/it/public-service/PortaleAutomobilista/rest/verificaClasseAmbientale?tipoVeicolo={0}&targa={1}");
            public static string PortaleAutomobilistaRevisioneRichiesta => Address("https://www.pubbliaci.it/it/public-service/PortaleAutomobilista/revisioni/richiesta");
            public static string PortaleAutomobilistaRevisioneCaptcha => Address("https://www.pubbliaci.it/it/public-service/PortaleAutomobilista/revisioni/captcha");
            public static string PortaleAutomobilistaRevisioneProposta => Address("https://www.pubbliaci.it/it/public-service/PortaleAutomobilista/revisioni/proposta");
            public static string AgenziaEntrateBolloRichiesta => Address("https://bollo.agenziaentrate.example/calcolo/richiesta");
            public static string AgenziaEntrateBolloCaptcha => Address("https://bollo.agenziaentrate.example/calcolo/captcha");
            public static string AgenziaEntrateBolloProposta => Address("https://bollo.agenziaentrate.example/calcolo/proposta");
            public static string InternoVeicoliRubatiRichiesta => Address("https://veicolirubati.interno.example/ricerca/richiesta");
            public static string InternoVeicoliRubatiCaptcha => Address("https://veicolirubati.interno.example/ricerca/captcha");
            public static string InternoVeicoliRubatiProposta => Address("https://veicolirubati.interno.example/ricerca/esito");
            public static string UnipolBasicInsurance => Address("https://mobile.unipolsai.it/api/insurance-coverage/{0}");
            public static string UnipolBasicInsuranceHub => Address("https://mobile.unipolsai.it/hub/api/insurance-coverage/{0}");
            public static string NoraBase => Address("https://www.norauto.it/");
            public static string NoraRequest => Address("https://www.norauto.it/api/vehicles/plate/{0}");
            /// <summary>
            /// {0} is the port, which comes from the service's Params; {1} is the type and {2} the
            /// plate.
            /// </summary>
            public static string PreventivatoreAdir_Step1 => Address("https://preventivatore.adir.it:{0}/preventivo?tipo={1}&targa={2}");
            public static string PreventivatoreAdir_Step2 => Address("https://preventivatore.adir.it:{0}/api/sessione");
            public static string PreventivatoreAdir_Step3 => Address("https://preventivatore.adir.it:{0}/api/veicolo");
            public static string PreventivatoreAdir_Step4 => Address("https://preventivatore.adir.it:{0}/api/pacchetto");
            /// <summary>
            /// {0} is the plate number as given.
            /// </summary>
            public static string Aposto => Address("https://www.aposto.example/api/veicolo/{0}");
            public static string Quixa => Address("https://www.quixa.example/api/preventivo/veicolo");
            /// <summary>
            /// {0} is the plate and {1} is the type word from ConteConnection.GetTipo.
            /// </summary>
            public static string Conte => Address("https://www.preventivoconte.example/auto/dati-veicolo?targa={0}&tipo={1}");
            /// <summary>
            /// The service list that ConnectionManager.Connect fetches before each lookup.
            /// </summary>
            public static string CyravanServices => Address("https://api.appvendor.example/mivizo/services");
            public static string CyravanTarga => Address("https://api.appvendor.example/mivizo/targa");
            public static string CyravanSecurityCheck => Address("https://api.appvendor.example/mivizo/security-check");
            public static string JalravikApps => Address("https://www.appvendor.example/apps.json");
            public static string AppUrl => Address("https://www.appvendor.example/mivizo");
            public static string AppProUrl => Address("https://www.appvendor.example/mivizo-pro");
        }
    }

    /// <summary>
    /// Request headers the connections send.
    /// </summary>
    public static class Defaults
    {
        /// <summary>
        /// Aposto, Conte, Quixa and the theft check send this fixed value. ConnectionManager's
        /// service-list request sends the userAgent it is given instead.
        /// </summary>
        public const string UserAgent = "Mozilla/5.0 (Linux; Android 11) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/96.0 Mobile Safari/537.36";
        public const string UserAgentUnipol = "UnipolSai/4.0 (Android 11)";
    }
}
