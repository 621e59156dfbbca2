/*
 * Code-behind for the person home page. It keeps the content in the iOS safe area, reloads a bound
 * PersonHomeViewModel through Init on each appearance, and sends the back button to the view
 * model's home command.
 */
using ebank.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PersonHomePage : Renderers.GradientContentPage
    {
        public PersonHomePage()
        {
            InitializeComponent();
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
        }

        PersonHomeViewModel _vm => BindingContext as PersonHomeViewModel;

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (_vm != null)
            {
                await _vm.Init();
            }
        }

        /// <summary>
        /// With a view model bound, back runs HomeCommand, and returning true stops the default
        /// pop. Without one, the base behaviour applies.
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
