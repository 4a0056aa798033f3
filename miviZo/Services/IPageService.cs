/*
 * Declares the screen operations that view models call, each one returned as a task for the caller
 * to await.
 */
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace miviZo.Services
{
    /// <summary>
    /// What the view models show on screen: alerts, action sheets, toasts, popups and pages.
    /// </summary>
    public interface IPageService
    {
        Task DisplayAlert(string title, string message, string cancel);

        /// <summary>
        /// Unlike the overload above, this one offers two buttons and reports the choice as a bool.
        /// </summary>
        Task<bool> DisplayAlert(string title, string message, string accept, string cancel);

        /// <summary>
        /// The answer comes back as a string, not as an index into the buttons.
        /// </summary>
        Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons);

        Task DisplayToastAsync(string message, int durationMilliseconds);

        Task DisplayToastWarningAsync(string message, int durationMilliseconds);

        Task DisplayToastErrorAsync(string message, int durationMilliseconds);

        /// <summary>
        /// The popup's result comes back as an untyped object that the caller must cast.
        /// </summary>
        Task<object> DisplayPopupAsync(Popup popup);

        Task PushAsync(Page page);
    }
}
