/*
 * Code-behind for a plain log-out page. Each time it appears it awaits Init on a bound
 * LogOutViewModel and does nothing more.
 */
using ebank.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LogOutPage : ContentPage
    {
        /// <summary>
        /// Null when the binding context is not a LogOutViewModel, so Init is skipped.
        /// </summary>
        LogOutViewModel _vm => BindingContext as LogOutViewModel;

        public LogOutPage()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (_vm != null) await _vm.Init();
        }
    }
}
