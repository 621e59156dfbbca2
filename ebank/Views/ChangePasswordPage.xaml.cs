/*
 * Calls Init on the bound ChangePasswordViewModel every time the page appears. With any other
 * binding context, nothing is loaded.
 */
using ebank.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePasswordPage : ContentPage
    {
        public ChangePasswordPage()
        {
            InitializeComponent();
        }

        ChangePasswordViewModel _vm => BindingContext as ChangePasswordViewModel;

        /// <summary>
        /// The override has to be async void, so exceptions from Init are not caught here.
        /// </summary>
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
