/*
 * Code-behind for the LoanaApplicationConfirmationPage, drawn on the gradient base page. On each
 * appearance it awaits Init on its LoanaApplicationConfirmationViewModel, when one is bound, so
 * the view model fills its bound data.
 */
using ebank.ViewModels;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoanaApplicationConfirmationPage : Renderers.GradientContentPage
    {
        public LoanaApplicationConfirmationPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Null for any other binding context type, and then Init is not called.
        /// </summary>
        LoanaApplicationConfirmationViewModel _vm => BindingContext as LoanaApplicationConfirmationViewModel;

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
