/*
 * Builds the app's first screen. After the XAML resources load, it adds the dark or light theme
 * dictionary, chosen once at startup. It then wraps MainPage in a navigation page whose bar
 * colours come from that theme.
 */
using miviZo.Themes;
using miviZo.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace miviZo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            // The theme's colours follow the phone's light or dark setting.
            Resources.MergedDictionaries.Add(RequestedTheme == OSAppTheme.Dark ? (ResourceDictionary)new DarkTheme() : new LightTheme());

            var navigationPage = new NavigationPage(new MainPage());
            // Dynamic resources look these keys up in the merged theme, which is why the theme is
            // added first.
            navigationPage.SetDynamicResource(NavigationPage.BarBackgroundColorProperty, "NavigationBarColor");
            navigationPage.SetDynamicResource(NavigationPage.BarTextColorProperty, "NavigationBarTextColor");
            MainPage = navigationPage;
        }
    }
}
