/*
 * Code-behind for the app's master-detail shell. When a MainMasterDetailViewModel becomes the
 * binding context, the page hands it to the master pane and gives it a PlayCommand that wobbles
 * the lblBell element. Taps on menu items are forwarded to the view model's MenuCommand.
 */
using ebank.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainMasterDetailPage : MasterDetailPage
    {
        public MainMasterDetailPage()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext is MainMasterDetailViewModel vm)
            {
                Master.BindingContext = vm;
                // The parameter must be a bool: true turns the bell 15 degrees and back, 150 ms
                // each way; false does nothing, and null or any other type fails the cast.
                vm.PlayCommand = new Command(async ringing =>
                {
                    if ((bool)ringing)
                    {
                        await lblBell.RotateTo(15, 150);
                        await lblBell.RotateTo(0, 150);
                    }
                });
            }
        }

        /// <summary>
        /// Casts without a check, so BindingContext must be a MainMasterDetailViewModel; the tapped
        /// item becomes the command parameter.
        /// </summary>
        private void OnMenuItemTapped(object sender, ItemTappedEventArgs e)
        {
            ((MainMasterDetailViewModel)BindingContext).MenuCommand.Execute(e.Item);
        }
    }
}
