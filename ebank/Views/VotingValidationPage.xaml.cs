/*
 * Code-behind for the voting validation page on the gradient base page. It keeps the content in
 * the iOS safe area and loads a bound VotingValidationViewModel through Init on each appearance.
 * The back button goes to the view model's exit command.
 */
using ebank.ViewModels;
using ebank.Views.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VotingValidationPage : GradientContentPage
    {
        public VotingValidationPage()
        {
            InitializeComponent();

            On<iOS>().SetUseSafeArea(true);
        }

        /// <summary>
        /// Null when no VotingValidationViewModel is bound; both Init and the back override then
        /// fall through.
        /// </summary>
        VotingValidationViewModel _vm => BindingContext as VotingValidationViewModel;

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (_vm != null)
            {
                await _vm.Init();
            }
        }

        /// <summary>
        /// With a view model bound, back runs ExitTapCommand, and returning true stops the page
        /// from being popped. Without one, the base behaviour applies.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (_vm != null)
            {
                _vm.ExitTapCommand.Execute(null);
                return true;
            }
            else
                return base.OnBackButtonPressed();
        }
    }
}
