/*
 * Looks up a vehicle's insurance coverage by its number through a JSON web API and maps the reply
 * onto a UnipolResult. ConnectAsync calls the main URL first. Flurl's own exceptions from that
 * call lead to a second attempt against the hub URL, made through a separate FlurlClient, while
 * any other exception ends with an error result. Both paths hand the dynamic JSON to ParseString,
 * which clears IsError only when the reply's code is "OK" and every field it finds parses.
 */
using Flurl.Http;
using miviZo.Services.Results;
using miviZo.Services.Models;
using System;
using System.Threading;
using System.Threading.Tasks;
using miviZo.Services.Helpers;
using System.Net.Http;
using Flurl.Http.Configuration;
using System.Net.Security;

namespace miviZo.Services.Connections
{
    public class UnipolConnection : IConnection
    {

        /// <summary>
        /// Only the fallback's own client skips the certificate check; Flurl's global settings
        /// are left alone.
        /// </summary>
        private void SetFlurlHttpConfig(IFlurlClient cli)
        {
            cli.Configure(settings =>
            {
                settings.HttpClientFactory = new UntrustedCertClientFactory();
            });
        }

        public UnipolConnection()
        {
            // The runtime type name is used, so a subclass reports its own name rather than this
            // class's.
            this.Name = GetType().Name;
        }

      
        public string Name { get; set; }
       
        public async Task<Result> ConnectAsync(Targa targa, string userAgent = "")
        {
            // The result starts marked as an error, so any path that never reaches a successful
            // parse returns with IsError still true.
            var result = new UnipolResult();
            result.Targa = targa;
            result.IsError = true;
            try
            {
                // targa.Numero is substituted into the URL format, and the body is read in full
                // before it is deserialized into a dynamic object.
                dynamic json = await string.Format(ServiceConstants.Urls.UnipolBasicInsurance, targa.Numero)
               .WithHeader("User-Agent", Defaults.UserAgentUnipol)
               .WithHeader("x-unipol-canale", "APP")
               .WithHeader("Host", "mobile.unipolsai.it")
               .WithHeader("x-ibm-client-id", "YOUR_CLIENT_ID")
               .WithHeader("x-unipol-requestid", "46C3AD90-33BC-4B6C-89D8-2FF06E83513B")
               .WithHeader("x-ibm-client-secret", "YOUR_CLIENT_SECRET")
               .GetJsonAsync(default(CancellationToken), HttpCompletionOption.ResponseContentRead);
               
                result = ParseString(result, json);
                
            }
            catch (FlurlHttpException)
            {
                // Only reached for Flurl exceptions from the first call, such as a non-success
                // status. The second call then targets the hub URL.
                try
                {
                    // The client is disposed when this block exits, which happens after the
                    // awaited call completes.
                    using var cli = new FlurlClient();
                    SetFlurlHttpConfig(cli);
                    dynamic json = await string.Format(ServiceConstants.Urls.UnipolBasicInsuranceHub, targa.Numero)
                   .WithClient(cli)
                   .WithHeader("User-Agent", Defaults.UserAgentUnipol)
                   .WithHeader("x-unipol-canale", "APP")
                   .WithHeader("Host", "mobile.unipolsai.it")
                   .WithHeader("x-ibm-client-id", "YOUR_CLIENT_ID")
                   .WithHeader("x-unipol-requestid", "46C3AD90-33BC-4B6C-89D8-2FF06E83513B")
                   .WithHeader("x-ibm-client-secret", "YOUR_CLIENT_SECRET")
                   .GetJsonAsync(default(CancellationToken), HttpCompletionOption.ResponseContentRead);
                    result = ParseString(result, json);
                }
                catch (Exception e)
                {
                    // A failed fallback is an error result like any other failure.
                    Console.WriteLine(e);
                    result.ErrorDescription = e.Message;
                }
            }
            catch(Exception e)
            {
                // Only the exception message is kept, and IsError stays true.
                Console.WriteLine(e);
                result.ErrorDescription = e.Message;
            }

            return result;

        }

        /// <summary>
        /// Fills the passed result in place and returns it. Each field is copied only if it exists
        /// under insuranceCoverage, so absent fields keep their defaults. A code other than "OK"
        /// returns the result unchanged and still marked as an error.
        /// </summary>
        private Result ParseString(UnipolResult result, dynamic jsonObj)
        {
            try
            {

                // If operationResult or code is absent, the dynamic access throws and the catch
                // below marks the result as an error.
                if (Convert.ToString(jsonObj.operationResult.code).Equals("OK"))
                {
                    if (DynamicHelper.PropertyExists(jsonObj.insuranceCoverage, "modelBrand"))
                        result.Marca = Convert.ToString(jsonObj.insuranceCoverage.modelBrand);
                    if (DynamicHelper.PropertyExists(jsonObj.insuranceCoverage, "comDenomination"))
                        result.Modello = Convert.ToString(jsonObj.insuranceCoverage.comDenomination);
                    if (DynamicHelper.PropertyExists(jsonObj.insuranceCoverage, "insuredVehicle"))
                        result.IsAssicurato = Convert.ToString(jsonObj.insuranceCoverage.insuredVehicle).Equals("1");
                    if (DynamicHelper.PropertyExists(jsonObj.insuranceCoverage, "insCompDescr"))
                        result.CompagniaAssicurativa = Convert.ToString(jsonObj.insuranceCoverage.insCompDescr);
                    if (DynamicHelper.PropertyExists(jsonObj.insuranceCoverage, "policyExpiringDate"))
                    {
                        var insuranceCoverageDate = jsonObj.insuranceCoverage.policyExpiringDate;
                       
                        // Any layout other than exactly yyyy-MM-dd, such as one with a time
                        // suffix, throws here. That turns the whole result into an error even
                        // though earlier fields were already set.
                        DateTime expiringDate = DateTime.ParseExact(
                            Convert.ToString(insuranceCoverageDate), "yyyy-MM-dd",
                            System.Globalization.CultureInfo.InvariantCulture);

                        result.DataScadenzaAssicurazione = expiringDate;

                    }

                    result.IsError = false;
                }
            }
            catch (Exception ex)
            {
                // Fields copied before the failure stay on the returned result.
                result.IsError = true;
                result.ErrorDescription = ex.Message;
            }

            

            return result;
        }
    }
}
