/*
 * Startup page that calls LoadingParametersViewModel.Init when it appears; the view model's IsBusy
 * guard stops a repeat appearance from starting a second load.
 */
using ebank.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingParametersPage : ContentPage
    {
        LoadingParametersViewModel _vm => BindingContext as LoadingParametersViewModel;

        public LoadingParametersPage()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (_vm != null) await _vm.Init();
        }
    }
}
