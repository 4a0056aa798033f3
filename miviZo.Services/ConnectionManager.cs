using Flurl.Http;
using miviZo.Services.Connections;
using miviZo.Services.Models;
using miviZo.Services.Results;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace miviZo.Services
{
    /// <summary>
    /// Runs one plate lookup across the services the vendor lists, and merges what they found.
    /// </summary>
    public class ConnectionManager
    {
        /// <summary>
        /// The service list of the last Connect; empty, never null, when it could not be fetched.
        /// </summary>
        public ServiceResult ServiceResult { get; private set; } = new ServiceResult();

        /// <summary>
        /// Asks every listed service about the plate and returns the answers that are not errors,
        /// in the order of the list. A valid merged answer that the vendor's database did not give
        /// is handed to it.
        /// </summary>
        public async Task<List<Result>> Connect(Targa targa, string userAgent)
        {
            ServiceResult = new ServiceResult();
            try
            {
                ServiceResult = await ServiceConstants.Urls.CyravanServices
                    .WithHeader("User-Agent", userAgent)
                    .GetJsonAsync<ServiceResult>() ?? new ServiceResult();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

            var results = await Task.WhenAll(ServiceResult.Services.Select(service => FactoryService.GetConnection(service).ConnectAsync(targa, userAgent)));
            var found = results.Where(result => !result.IsError).ToList();

            var targaResult = GetTargaResult(found);
            if (targaResult.IsValid() && !targaResult.IsFromCyravan)
                await new CyravanConnection().InsertTargaAsync(targaResult);

            return found;
        }

        /// <summary>
        /// Merges the results into one: for each field the first value found wins. The owner
        /// status comes from the vendor's database, when its answer is in the list.
        /// </summary>
        public TargaResult GetTargaResult(List<Result> results)
        {
            var targaResult = new TargaResult();
            var skipped = new[] { nameof(Result.Name), nameof(Result.IsError), nameof(Result.ErrorDescription), nameof(Result.Proprietario) };
            var properties = typeof(Result).GetProperties().Where(p => !skipped.Contains(p.Name)).ToList();

            foreach (var result in results)
            {
                foreach (var property in properties)
                {
                    var value = property.GetValue(result);
                    if (IsEmpty(property.GetValue(targaResult)) && !IsEmpty(value))
                        property.SetValue(targaResult, value);
                }

                if (result is CyravanResult)
                {
                    targaResult.IsFromCyravan = true;
                    targaResult.Proprietario = result.Proprietario;
                }
            }

            return targaResult;
        }

        private static bool IsEmpty(object value)
        {
            return value == null || value.Equals(string.Empty) || (value.GetType().IsValueType && value.Equals(Activator.CreateInstance(value.GetType())));
        }
    }
}
