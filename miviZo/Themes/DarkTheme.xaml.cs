/*
 * Dark-theme resource dictionary backed by compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace miviZo.Themes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DarkTheme : ResourceDictionary
    {
        public DarkTheme()
        {
            // Adds the entries declared in the XAML to this dictionary.
            InitializeComponent();
        }
    }
}
