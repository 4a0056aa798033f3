using miviZo.Services.Models;
using miviZo.Services.Results;
using miviZo.ViewModels;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace miviZo.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResultPage : ContentPage {
    }
}
