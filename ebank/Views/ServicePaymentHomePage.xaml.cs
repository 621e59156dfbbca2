/*
 * Code-behind for the service payment home page on the gradient base page. It reloads a bound
 * ServicePaymentHomeViewModel through Init on each appearance and routes the back button to the
 * view model's home command.
 */
using ebank.ViewModels;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServicePaymentHomePage : Renderers.GradientContentPage
    {
        public ServicePaymentHomePage()
        {
            InitializeComponent();
        }

        private ServicePaymentHomeViewModel _vm => BindingContext as ServicePaymentHomeViewModel;

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            if (_vm != null)
            {
                await _vm.Init();
            }
        }

        /// <summary>
        /// With a view model bound, back runs HomeCommand, and returning true cancels the default
        /// pop. Otherwise the base handling decides.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (_vm != null)
            {
                _vm.HomeCommand.Execute(null);
                return true;
            }
            return base.OnBackButtonPressed();
        }
    }
}
