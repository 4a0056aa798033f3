/*
 * Compresses another HttpContent while it is being sent. The constructor copies the inner
 * content's headers and adds the Content-Encoding value. SerializeToStreamAsync wraps the request
 * stream in a gzip stream when the lower-cased encoding is exactly gzip, and in a deflate stream
 * for any other value, then copies the inner body through it.
 */
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace miviZo.Services.Helpers
{
    /// <summary>
    /// Wraps a request body and sends it compressed, with its headers and the matching
    /// Content-Encoding ("gzip" or "deflate").
    /// </summary>
    public class CompressedContentHelper : HttpContent
    {
        private readonly HttpContent content;
        private readonly string encodingType;

        public CompressedContentHelper(HttpContent content, string encodingType)
        {
            this.content = content;
            this.encodingType = encodingType.ToLowerInvariant();

            foreach (var header in content.Headers)
                Headers.TryAddWithoutValidation(header.Key, header.Value);
            Headers.ContentEncoding.Add(this.encodingType);
        }

        protected override bool TryComputeLength(out long length)
        {
            // The compressed size is unknown until the body is written, so no length is reported
            // in advance.
            length = -1;
            return false;
        }

        protected override async Task SerializeToStreamAsync(Stream stream, TransportContext context)
        {
            // The true argument keeps the request stream open. Disposing the compressor at the end
            // of the block flushes its last bytes.
            using (Stream compressed = encodingType == "gzip"
                ? (Stream)new GZipStream(stream, CompressionMode.Compress, true)
                : new DeflateStream(stream, CompressionMode.Compress, true))
            {
                await content.CopyToAsync(compressed);
            }
        }
    }
}
