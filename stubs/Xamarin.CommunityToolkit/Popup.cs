// Stand-in for Xamarin.CommunityToolkit: its Popup, ShowPopupAsync and toasts, with no renderer.
// Shown popups are listed in NavigationExtensions.Popups for the phone's part (stubs/Host);
// toasts are printed.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.UI.Views")]

namespace Xamarin.CommunityToolkit.UI.Views
{
    [ContentProperty(nameof(Content))]
    public class Popup : VisualElement
    {
        private View content;

        internal TaskCompletionSource<object> Result { get; } = new TaskCompletionSource<object>();

        public View Content
        {
            get => content;
            set
            {
                content = value;
                content.Parent = this;
            }
        }

        /// <summary>
        /// Closes the popup; ShowPopupAsync returns the result.
        /// </summary>
        public void Dismiss(object result) => Result.TrySetResult(result);

        /// <summary>
        /// A tap outside the popup: it closes with GetLightDismissResult().
        /// </summary>
        public void LightDismiss() => Dismiss(GetLightDismissResult());

        protected virtual object GetLightDismissResult() => null;
    }
}

namespace Xamarin.CommunityToolkit.Extensions
{
    public static class NavigationExtensions
    {
        public static List<Popup> Popups { get; } = new List<Popup>();

        public static async Task<object> ShowPopupAsync(this INavigation navigation, Popup popup)
        {
            popup.Parent = Application.Current;
            Popups.Add(popup);
            try
            {
                return await popup.Result.Task;
            }
            finally
            {
                Popups.Remove(popup);
            }
        }
    }

    public static class ToastExtensions
    {
        public static Task DisplayToastAsync(this VisualElement element, string message, int durationMilliseconds = 3000)
        {
            Console.WriteLine($"[toast] {message}");
            return Task.CompletedTask;
        }
    }
}
