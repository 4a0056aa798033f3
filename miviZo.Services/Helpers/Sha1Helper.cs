/*
 * Hashes text with SHA-1 and turns the 20-byte digest into a 40-character hex string.
 */
using System.Security.Cryptography;
using System.Text;

namespace miviZo.Services.Helpers
{
    public static class Sha1Helper
    {
        /// <summary>
        /// The SHA-1 of the UTF-8 text, as lower-case hex.
        /// </summary>
        public static string GetSha1(string text)
        {
            using (var sha1 = SHA1.Create())
            {
                var builder = new StringBuilder();
                // A null text makes GetBytes throw, since nothing here replaces it with an empty
                // string.
                foreach (var b in sha1.ComputeHash(Encoding.UTF8.GetBytes(text)))
                    builder.Append(b.ToString("x2"));
                // The x2 format pads each byte to two digits, so 10 becomes "0a".
                return builder.ToString();
            }
        }
    }
}
