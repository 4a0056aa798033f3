/*
 * Code-behind for a results page: the constructor passes the plate, result list and owner flag to
 * the bound view model, then runs its update command once.
 */
using miviZo.Services.Models;
using miviZo.Services.Results;
using miviZo.ViewModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace miviZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResultPage : ContentPage
    {
        public ResultPage(Targa targa, List<Result> resultList, bool isOwner)
        {
            InitializeComponent();

            // These assignments need BindingContext to hold a ResultViewModel once
            // InitializeComponent returns; otherwise ViewModel is null here.
            ViewModel.Targa = targa;
            ViewModel.Navigation = Navigation;
            ViewModel.ResultList = resultList;
            ViewModel.IsOwner = isOwner;
            // Upper-casing uses the invariant culture, so the text does not depend on the device
            // locale.
            ViewModel.TipoAutoVeicolo = targa.TipoVeicolo.ToString().ToUpperInvariant();

            // Runs after every property above is set, and only if CanExecute allows it.
            if (ViewModel.UpdateTargaResultCommand.CanExecute(true))
                ViewModel.UpdateTargaResultCommand.Execute(true);
        }

        public ResultViewModel ViewModel
        {
            // The as cast gives null rather than throwing when the context is another type.
            get => BindingContext as ResultViewModel;
            set => BindingContext = value;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
