/*
 * Shows the about page: the view model comes from the page's BindingContext, a card template is
 * built in code for the bound list of apps, and the constructor starts the app-info download. Each
 * XAML event handler forwards to a view model command and runs it only when CanExecute allows it.
 */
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
            // Returns null when BindingContext is not an AboutViewModel, so the constructor and
            // every handler need InitializeComponent to have set a binding context of that type.
            get { return BindingContext as AboutViewModel; }
            set { BindingContext = value; }
        }

        public AboutPage()
        {
            InitializeComponent();
            // The template is assigned before the download command runs, so items filled in once
            // the data arrives are rendered with it.
            BindableLayout.SetItemTemplate(appsList, CreateLinkTemplate());
            if (ViewModel.DownloadAppsInfoCommand.CanExecute(null))
            {
                ViewModel.DownloadAppsInfoCommand.Execute(null);
            }
        }

        void ImageButton_Clicked(object sender, EventArgs e)
        {
            // The cast throws if the sender is not an ImageButton; its CommandParameter carries
            // the item's bound Link.
            var ib = (ImageButton)sender;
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

        /// <summary>
        /// This handler and the FAQ one share OpenWebParamCommand and differ only in which view
        /// model address they pass.
        /// </summary>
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

        private DataTemplate CreateLinkTemplate()
        {
            // The factory runs once per item, so each card gets its own label and button, each
            // with its own Clicked subscription.
            return new DataTemplate(() =>
            {
                var nameLabel = new Label()
                {
                    FontSize = 12,
                    FontAttributes = FontAttributes.Bold,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                nameLabel.SetBinding(Label.TextProperty, "Name");

                var iconButton = new ImageButton()
                {
                    WidthRequest = 144,
                    HeightRequest = 144,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                iconButton.Clicked += ImageButton_Clicked;
                // The bound Link becomes the command parameter that ImageButton_Clicked reads
                // back.
                iconButton.SetBinding(ImageButton.CommandParameterProperty, "Link");
                iconButton.SetBinding(ImageButton.SourceProperty, "Icon");

                return new StackLayout
                {
                    Children = {
                        new Frame() {
                            // With a 40 margin on each side, each 240 by 180 card takes 320 by 260
                            // in the list.
                            HeightRequest = 180,
                            WidthRequest = 240,
                            Margin = 40,
                            VerticalOptions = LayoutOptions.Center,
                            BorderColor = Color.White,
                            HasShadow = true,
                            Content = new StackLayout {
                                Children = {
                                    nameLabel,
                                    iconButton
                                }
                            }
                        }
                    }
                };
            });
        }
    }
}
