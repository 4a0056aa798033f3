using miviZo.Resources.Resx;
using Xamarin.Forms;

namespace miviZo.Views
{
    /// <summary>
    /// Shown modally while a lookup runs.
    /// </summary>
    public class LoadingPopupPage : ContentPage
    {
        /// <summary>
        /// Nothing here closes the page; whoever pushes it must pop it when the lookup ends.
        /// </summary>
        public LoadingPopupPage()
        {
            Content = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                Children =
                {
                    new ActivityIndicator { IsRunning = true },
                    new Label { Text = AppResources.Main_Alert_Searching, HorizontalTextAlignment = TextAlignment.Center }
                }
            };
        }
    }
}
