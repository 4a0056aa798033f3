/*
 * Contract for a named connection that queries a Targa asynchronously; userAgent may be omitted.
 */
using System.Threading.Tasks;
using miviZo.Services.Models;
using miviZo.Services.Results;

namespace miviZo.Services.Connections
{
    public interface IConnection
    {
        string Name { get; set; }

        Task<Result> ConnectAsync(Targa targa, string userAgent = "");
    }
}
