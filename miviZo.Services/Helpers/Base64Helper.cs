using System;
using System.Text;

namespace miviZo.Services.Helpers
{
    public static class Base64Helper
    {
        /// <summary>
        /// Base64 of the UTF-8 text; a missing value is sent as an empty one.
        /// </summary>
        public static string Base64Encode(string plainText)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(plainText ?? string.Empty));
        }
    }
}
