/*
 * Calls Init on the bound ExternalLinkViewModel every time the page appears; other binding
 * contexts load nothing.
 */
using ebank.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExternalLinkPage : ContentPage
    {
        public ExternalLinkPage()
        {
            InitializeComponent();
        }

        ExternalLinkViewModel _vm => BindingContext as ExternalLinkViewModel;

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
