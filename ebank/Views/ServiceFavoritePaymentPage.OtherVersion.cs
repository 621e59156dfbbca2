/*
 * Sets up a favorite service payment page, tying its amount section to the entry and payment mode
 * controls and giving each new view model a command that looks up the service definition.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ebank.ViewModels;
using ebank.Helpers.Currency;
using ebank.Models.Base;
using ebank.Helpers;
using ebank.Views.Renderers;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServiceFavoritePaymentPage : GradientContentPage
    {

        public ServiceFavoritePaymentPage()
        {
            // Must come first, because the controls passed below exist only after this call.
            InitializeComponent();
            AmountSection = new AmountAvailableSection(SourceFavoritePaymentCurrency.Amount, 
                this.xPayAmountEntry,this.xPayentModeSelection,this.xPayentModeDefinitions);
            this.MyServicePaymentPage.BindingContextChanged += (_, __) => MyServicePaymentPage.BindingContext?.With((ServiceFavoritePaymentViewModel i) => 
            {
                i.ServiceDefinitionSelectionCommand = new Command(async () => 
                {
                    await i.LookupForServiceDefinition();
                    // Runs after the awaited lookup, so the controls follow the view model's
                    // updated flags.
                    xPayAmountEntry.IsEnabled = i.IsAmountSectionAvailable;
                    xPayentModeSelection.IsVisible = i.IsPublicService;
                });
            });

    }
}
}
