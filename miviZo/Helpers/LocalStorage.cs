using Xamarin.Essentials;

namespace miviZo.Helpers
{
    public static class LocalStorage
    {
        private const string AcceptTermOfService = "ACCEPT_TERM_OF_SERVICE";

        public static bool ExistsAcceptTermOfService() => Preferences.ContainsKey(AcceptTermOfService);

        public static void SaveAcceptTermOfService() => Preferences.Set(AcceptTermOfService, true);

        /// <summary>
        /// Whether the owner data of this plate was bought on this phone.
        /// </summary>
        public static bool ExistsProprietario(string targa) => Preferences.ContainsKey($"PROPRIETARIO_{targa}");
    }
}
