/*
 * Gradient page that calls the bound LoanCalculatorViewModel's Init each time it appears; any
 * other binding context skips loading.
 */
using ebank.ViewModels;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoanCalculatorPage : Renderers.GradientContentPage
    {
        public LoanCalculatorPage()
        {
            InitializeComponent();
        }

        LoanCalculatorViewModel _vm => BindingContext as LoanCalculatorViewModel;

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
