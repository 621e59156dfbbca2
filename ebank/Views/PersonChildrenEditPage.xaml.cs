/*
 * Code-behind for the children editing page. It keeps the content inside the iOS safe area and,
 * each time the page appears, runs Init on a bound PersonChildrenEditionViewModel.
 */
using ebank.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PersonChildrenEditPage : Renderers.GradientContentPage
    {
        public PersonChildrenEditPage()
        {
            InitializeComponent();
            // Keeps the content clear of the iOS notch and home indicator; other platforms ignore
            // this setting.
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this.On<iOS>(), true);
        }

        /// <summary>
        /// Null if the binding context is of another type, and then nothing loads.
        /// </summary>
        private PersonChildrenEditionViewModel _vm => BindingContext as PersonChildrenEditionViewModel;

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (_vm != null)
                await _vm.Init();
        }
    }
}
