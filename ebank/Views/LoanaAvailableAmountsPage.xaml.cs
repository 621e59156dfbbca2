/*
 * Code-behind for the LoanaAvailableAmountsPage on the gradient base page. Whenever the page
 * appears, a bound LoanaAvailableAmountsViewModel is asked to load through Init, so returning to
 * the page reloads it.
 */
using ebank.ViewModels;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoanaAvailableAmountsPage : Renderers.GradientContentPage
    {
        public LoanaAvailableAmountsPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Null if the binding context is missing or of another type.
        /// </summary>
        LoanaAvailableAmountsViewModel _vm => BindingContext as LoanaAvailableAmountsViewModel;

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
