using System;

using miviZo.ViewModels;

using miviZo.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.StoreReview;

namespace miviZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutPage : ContentPage
    {
        public AboutViewModel ViewModel
        {
            // "as" yields null for any other BindingContext type, so every handler below would
            // throw.
            get { return BindingContext as AboutViewModel; }
            set { BindingContext = value; }
        }

        public AboutPage()
        {
            InitializeComponent();
            // ViewModel is null unless InitializeComponent leaves an AboutViewModel as
            // BindingContext, and then this line throws. The download runs once per page instance,
            // not each time the page appears.
            if (ViewModel.DownloadAppsInfoCommand.CanExecute(null))
            {
                ViewModel.DownloadAppsInfoCommand.Execute(null);
            }
        }

        void ImageButton_Clicked(object sender, EventArgs e)
        {
            // Only ImageButtons may use this handler, because any other sender fails this cast.
            var ib = (ImageButton)sender;
            // Taps are ignored while the command reports it cannot execute.
            if (ViewModel.ButtonClickCommand.CanExecute(ib.CommandParameter))
            {
                ViewModel.ButtonClickCommand.Execute(ib.CommandParameter);
            }
        }

        void ViewCell_RequestReviewCommand(object sender, EventArgs e)
        {
            if (ViewModel.RequestReviewCommand.CanExecute(null))
            {
                ViewModel.RequestReviewCommand.Execute(null);
            }
        }

        void ViewCell_SendEmailCommand(object sender, EventArgs e)
        {
            if (ViewModel.SendEmailCommand.CanExecute(null))
            {
                ViewModel.SendEmailCommand.Execute(null);
            }
        }

        void ViewCell_OpenWebParamCommandSitejalravik(object sender, EventArgs e)
        {
            if (ViewModel.OpenWebParamCommand.CanExecute(ViewModel.Sitejalravik))
            {
                ViewModel.OpenWebParamCommand.Execute(ViewModel.Sitejalravik);
            }
        }

        void ViewCell_OpenWebParamCommandSiteFaq(object sender, EventArgs e)
        {
            if (ViewModel.OpenWebParamCommand.CanExecute(ViewModel.SiteFaq))
            {
                ViewModel.OpenWebParamCommand.Execute(ViewModel.SiteFaq);
            }
        }
    }
}
