using System.Threading.Tasks;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace miviZo.Services
{
    /// <summary>
    /// Shows everything on the application's current main page.
    /// </summary>
    public class PageService : IPageService
    {
        /// <summary>
        /// Read on each call, so dialogs go to whatever MainPage is current at that moment.
        /// </summary>
        private static Page MainPage => Application.Current.MainPage;

        public Task DisplayAlert(string title, string message, string cancel) => MainPage.DisplayAlert(title, message, cancel);

        public Task<bool> DisplayAlert(string title, string message, string accept, string cancel) => MainPage.DisplayAlert(title, message, accept, cancel);

        public Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons) => MainPage.DisplayActionSheet(title, cancel, destruction, buttons);

        public Task DisplayToastAsync(string message, int durationMilliseconds) => MainPage.DisplayToastAsync(message, durationMilliseconds);

        /// <summary>
        /// Warning and error toasts differ from plain ones only by the leading symbol.
        /// </summary>
        public Task DisplayToastWarningAsync(string message, int durationMilliseconds) => MainPage.DisplayToastAsync($"⚠ {message}", durationMilliseconds);

        public Task DisplayToastErrorAsync(string message, int durationMilliseconds) => MainPage.DisplayToastAsync($"✖ {message}", durationMilliseconds);

        /// <summary>
        /// The task completes with the popup's result once it is dismissed.
        /// </summary>
        public Task<object> DisplayPopupAsync(Popup popup) => MainPage.Navigation.ShowPopupAsync(popup);

        /// <summary>
        /// Relies on MainPage being a NavigationPage, as App sets it up; the page goes onto its
        /// stack.
        /// </summary>
        public Task PushAsync(Page page) => MainPage.Navigation.PushAsync(page);
    }
}
