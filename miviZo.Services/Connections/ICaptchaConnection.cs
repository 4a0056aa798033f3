/*
 * Fetches a captcha as raw bytes and submits a code for a Targa, returning a Result.
 */
using System.Threading.Tasks;
using miviZo.Services.Models;
using miviZo.Services.Results;

namespace miviZo.Services.Connections
{
    public interface ICaptchaConnection
    {
        Task<byte[]> ConnectCaptchaAsync();

        Task<Result> ConnectResolveCaptchaAsync(Targa targa, string code);
    }
}
