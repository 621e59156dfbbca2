/*
 * Wires the service payment page's controls to its view model in code rather than in XAML. The
 * constructor builds the controls, binds them, then sets the title. Every binding path is resolved
 * against the page's BindingContext, which is not assigned here.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ebank.Helpers;
using ebank.ViewModels;
using BarcodeScanner.Mobile;
using ebank.Views.Renderers;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServicePaymentPage : GradientContentPage
    {
        public ServicePaymentPage()
        {
            InitializeComponent();

            // Must run after InitializeComponent, because the x-named control fields it binds are
            // only assigned there.
            ApplyBindings();

            Title = "Pago de Servicio";
        }

        private void ApplyBindings()
        {
            xServicePaymentButton.SetBinding(Button.CommandProperty, "ServiceDefinitionSelectionCommand");
            xServicePaymentButton.SetBinding(Button.TextProperty, "ServicePaymentDefinitionSelected.ServicePaymentDefinition_Name");

            // These visibility bindings reveal the form step by step: the picker depends on
            // IsServicePaymentSelected, and the lookup entry on IsLookupKeySelected.
            xServicePaymentNamePicker.SetBinding(IsVisibleProperty, "IsServicePaymentSelected");
            xServicePaymentNamePicker.SetBinding(Picker.ItemsSourceProperty, "LookupKeys");
            xServicePaymentNamePicker.SetBinding(Picker.SelectedItemProperty, "LookupKeySelected", BindingMode.TwoWay);

            txtLookupValue.SetBinding(IsVisibleProperty, "IsLookupKeySelected");
            txtLookupValue.SetBinding(InputView.KeyboardProperty, "LookupValueKeyboard");
            // TwoWay pushes typed text into LookupValue.Value, so the search command sees what the
            // user entered.
            txtLookupValue.SetBinding(Entry.TextProperty, "LookupValue.Value", BindingMode.TwoWay);

            xSearchServiceButton.SetBinding(Button.CommandProperty, "ServiceDefinitionSearchCommand");
            xSearchServiceButton.SetBinding(IsVisibleProperty, "IsPublicService");

            xServicePaymentResponseList.SetBinding(HeightRequestProperty, "PVHeightRequest");
            xServicePaymentResponseList.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "PendingVouchers");

            xPayAmountEntry.SetBinding(InputView.IsReadOnlyProperty, "IsReadOnly");
            // The amount is also TwoWay, so it can be edited unless IsReadOnly locks it.
            xPayAmountEntry.SetBinding(Entry.TextProperty, "Amount.Value", BindingMode.TwoWay);
        }
    }
}
