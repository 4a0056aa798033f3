using miviZo.Services.Models;
using miviZo.Services.Results;
using System.Threading.Tasks;

namespace miviZo.Services.Connections
{
    /// <summary>
    /// Stands where a service is switched off: every answer is an error, so its result is left out.
    /// </summary>
    public class FakeConnection : IConnection, ICaptchaConnection
    {
        public FakeConnection()
        {
            Name = GetType().Name;
        }

        public string Name { get; set; }

        public Task<Result> ConnectAsync(Targa targa, string userAgent = "")
        {
            return Task.FromResult<Result>(new FakeResult { Targa = targa, IsError = true });
        }

        public Task<byte[]> ConnectCaptchaAsync()
        {
            return Task.FromResult(new byte[0]);
        }

        public Task<Result> ConnectResolveCaptchaAsync(Targa targa, string code)
        {
            return ConnectAsync(targa);
        }
    }
}
