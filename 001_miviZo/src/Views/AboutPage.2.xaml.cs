using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace miviZo.Views
{
    public partial class AboutPage : ContentPage
    {
        private DataTemplate CreateLinkTemplate()
        {
            // Runs once per displayed item, so each card gets its own label and button; views
            // created outside the lambda would be shared between cards.
            return new DataTemplate(() =>
            {
                var nameLabel = new Label()
                {
                    FontSize = 12,
                    FontAttributes = FontAttributes.Bold,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                // Paths resolve by name at run time; a renamed property leaves the text empty
                // without error.
                nameLabel.SetBinding(Label.TextProperty, "Name");

                var iconButton = new ImageButton()
                {
                    WidthRequest = 144,
                    HeightRequest = 144,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                iconButton.Clicked += ImageButton_Clicked;
                // Carries this card's link, so the one shared click handler can tell which card
                // was tapped.
                iconButton.SetBinding(ImageButton.CommandParameterProperty, "Link");
                iconButton.SetBinding(ImageButton.SourceProperty, "Icon");

                return new StackLayout
                {
                    Children = {
                        new Frame() {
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
