/*
 * Gradient page that turns on the iOS safe area. On every appearance it runs Init on its bound
 * view model when that is a DividendsDetailViewModelZALLABEX; other binding contexts load nothing.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DividendsDetailPageZALLABEX : Renderers.GradientContentPage
    {
        public DividendsDetailPageZALLABEX()
        {
            InitializeComponent();
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }

        private ViewModels.DividendsDetailViewModelZALLABEX _vm => BindingContext as ViewModels.DividendsDetailViewModelZALLABEX;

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
