/*
 * Popup for accepting the terms of service whose result is the localized accept text when its
 * button is clicked, or a fixed "Closed by light dismiss" string when dismissed by tapping
 * outside.
 */
using System;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace miviZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AcceptTermServicePopup : Popup
    {
        public AcceptTermServicePopup()
        {
            InitializeComponent();
        }

        protected override object GetLightDismissResult()
        {
            Console.WriteLine("GetLightDismissResult");
            return "Closed by light dismiss";
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            // Callers can compare the result against this same resource to tell acceptance apart
            // from light dismiss.
            Dismiss(miviZo.Resources.Resx.AppResources.Term_Service_Accept);
        }
    }
}
