/*
 * Code-behind for the main page. It creates a MainViewModel as the page's binding context and
 * focuses the plate entry each time the page appears. It runs the terms-of-service command once,
 * if that command can execute. Segment selection changes are passed on to the view model. The
 * plate entry's keyboard switches between numeric and capital letters based on vehicle type and
 * text length.
 */
using System;
using System.ComponentModel;
using miviZo.Resources.Resx;
using miviZo.Services;
using miviZo.Services.Models;
using miviZo.ViewModels;
using Plugin.Segmented.Control;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace miviZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentPage
    {
        public MainPage()
        {
            // The setter stores this as BindingContext, so it is already in place when
            // InitializeComponent builds the bound controls.
            ViewModel = new MainViewModel(new PageService()) { Navigation = Navigation };

            InitializeComponent();

            // il Focus di Targa entry lo metto io visto che ho cambiato il Pageservice in MainViewModel
            Appearing += (sender, e) =>
            {
                targaEntry.Focus();
            };

            if (ViewModel.ShowAcceptTermOfServiceCommand.CanExecute(true))
                ViewModel.ShowAcceptTermOfServiceCommand.Execute(true);
        }

        public MainViewModel ViewModel
        {
            // Returns null if the binding context was replaced with something other than a
            // MainViewModel.
            get => BindingContext as MainViewModel;
            set => BindingContext = value;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        void SegmentedControl_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other property changes of the control are ignored.
            if (e.PropertyName.Equals("SelectedSegment"))
            {
                ViewModel.SegmentChangedCommand.Execute(((SegmentedControl)sender).SelectedSegment);
            }
        }

        private void targaEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            var receiveString = e.NewTextValue;

            if (!string.IsNullOrEmpty(receiveString))
            {

                if (ViewModel.TipoVeicolo == TipoVeicolo.AutoCarro || ViewModel.TipoVeicolo == TipoVeicolo.AutoVeicolo)
                {
                    // For example, "AB" (length 2) gets the numeric keyboard, while "AB123CD"
                    // (length 7) goes back to capitals. Other vehicle types keep whatever keyboard
                    // was set last.
                    if ((receiveString.Length >= 2) && (receiveString.Length <= 4))
                    {
                        this.targaEntry.Keyboard = Keyboard.Numeric;
                    }
                    else
                    {
                        this.targaEntry.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeCharacter);
                    }
                }
            }
            else
            {
                // Empty or cleared text always resets to capitals, whatever the vehicle type.
                this.targaEntry.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeCharacter);
            }
        }
    }
}
