/*
 * Page that keeps its content inside the iOS safe area and asks its bound view model to load each
 * time the page appears.
 */
namespace ebank.Views.CustomControls
{
    using ebank.ViewModels;
    using Xamarin.Forms;
    using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServicePaymentDefinitionSelectionPage : Renderers.GradientContentPage
    {
        public ServicePaymentDefinitionSelectionPage()
        {
            InitializeComponent();
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }

        /// <summary>
        /// Read from BindingContext on every access, so it is null until a
        /// ServicePaymentDefinitionSelectionViewModel is bound.
        /// </summary>
        ServicePaymentDefinitionSelectionViewModel _vm => BindingContext as ServicePaymentDefinitionSelectionViewModel;

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (_vm != null)
            {
                // Runs on every appearance, not only the first, so the view model reloads when the
                // page is shown again.
                await _vm.Init();
            }
        }
    }
}
