using miviZo.Services;
using Xamarin.Forms;

namespace miviZo.Helpers
{
    public static class AppDeviceHelper
    {
        /// <summary>
        /// AdMob's published test banner units, one per platform.
        /// </summary>
        public static string GetAdsIdBanner() => Device.RuntimePlatform == Device.iOS ? "ca-app-pub-3940256099942544/2934735716" : "ca-app-pub-3940256099942544/6300978111";

        /// <summary>
        /// The app's id in the stores, for the review page.
        /// </summary>
        public static string GetAppId() => "com.appvendor.mivizo.pro";

        public static string GetAppUrl() => ServiceConstants.Urls.AppUrl;

        public static string GetAppProUrl() => ServiceConstants.Urls.AppProUrl;

        /// <summary>
        /// The list of the vendor's apps shown on the About page.
        /// </summary>
        public static string GetjalravikUrl() => ServiceConstants.Urls.JalravikApps;
    }
}
