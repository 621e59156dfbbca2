/*
 * Calls Init on the bound FilesViewModel every time the page appears; other binding contexts load
 * nothing.
 */
using ebank.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilesPage : ContentPage
    {
        public FilesPage()
        {
            InitializeComponent();
        }

        FilesViewModel _vm => BindingContext as FilesViewModel;

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (_vm != null)
            {
                await _vm.Init();
            }
        }
    }
}
