/*
 * Builds the app's single navigation service. Load creates a NavService over the given TinyIoC
 * container, sets it to allow navigation and hands it the Xamarin.Forms INavigation from the
 * constructor. It then pairs every view model type with its page type, and finally registers that
 * configured instance as INavService. The container and the navigation object come from the
 * caller, so Load must run before anything resolves INavService, and after the INavigation it
 * wraps exists.
 */
using TinyIoC;
using Xamarin.Forms;

using ebank.Services;
namespace ebank.Modules
{
    /// <summary>
    /// Stateless apart from the captured INavigation; all the work happens in one Load call.
    /// </summary>
    public class eBankNavModule
    {
        /// <summary>
        /// Set only by the first constructor and read only in Load.
        /// </summary>
        readonly INavigation _xfNav;

        /// <summary>
        /// The INavigation passed here becomes XamarinFormsNav on the service that Load builds.
        /// </summary>
        public eBankNavModule(INavigation xamarinFormsNavigation)
        {
            _xfNav = xamarinFormsNavigation;
        }

        /// <summary>
        /// Leaves _xfNav null, so a service built by Load after this constructor gets a null
        /// XamarinFormsNav.
        /// </summary>
        public eBankNavModule() { }

        /// <summary>
        /// Must be given the same container that later resolves INavService, because the service is
        /// registered into it and is also built over it.
        /// </summary>
        public void Load(TinyIoCContainer tinyIoCContainer)
        {
            // The service receives the container itself, and the object initializer sets
            // CanNavigate and XamarinFormsNav before any mapping is added.
            var navService = new NavService(tinyIoCContainer)
            {
                CanNavigate = true,
                XamarinFormsNav = _xfNav
            };

            // registers each view model with its page
            navService.RegisterViewMapping(typeof(ViewModels.MainMasterDetailViewModel), typeof(Views.MainMasterDetailPage));
            // Each pair is built from typeof, so renaming or moving a class breaks the build here
            // rather than at navigation time.
            navService.RegisterViewMapping(typeof(ViewModels.NewsCarouselViewModel), typeof(Views.NewsCarouselPage));
            // View model and page names need not match: DetailNewsViewModel opens
            // NewsItemDetailPage, and this line is the only link between the two.
            navService.RegisterViewMapping(typeof(ViewModels.DetailNewsViewModel), typeof(Views.NewsItemDetailPage));
            // Each view model type appears once in this list, so each has exactly one page.
            navService.RegisterViewMapping(typeof(ViewModels.LoginViewModel), typeof(Views.LoginPage));
            navService.RegisterViewMapping(typeof(ViewModels.LogOutViewModel), typeof(Views.LogOutPage));
            navService.RegisterViewMapping(typeof(ViewModels.CustomerStatementViewModel), typeof(Views.CustomerStatementPage));
            navService.RegisterViewMapping(typeof(ViewModels.CustomerStatementFeesViewModel), typeof(Views.CustomerStatementFeesPage));
            navService.RegisterViewMapping(typeof(ViewModels.NotificationViewModel), typeof(Views.NotificationPage));

            //Loans
            navService.RegisterViewMapping(typeof(ViewModels.HomeViewModel), typeof(Views.HomePage));
            navService.RegisterViewMapping(typeof(ViewModels.SavingsHomeViewModel), typeof(Views.SavingsHomePage));
            navService.RegisterViewMapping(typeof(ViewModels.LoansHomeViewModel), typeof(Views.LoansHomePage));
            navService.RegisterViewMapping(typeof(ViewModels.DeductionsHomeViewModel), typeof(Views.DeductionsHomePage));
            // The view model is spelled Dividens and the page Dividends; both must stay as written
            // to compile.
            navService.RegisterViewMapping(typeof(ViewModels.DividensHomeViewModel), typeof(Views.DividendsHomePage));
            navService.RegisterViewMapping(typeof(ViewModels.TicketsHomeViewModel), typeof(Views.TicketsHomePage));
            navService.RegisterViewMapping(typeof(ViewModels.LoanOperationViewModel), typeof(Views.LoanOperationsPage));
            navService.RegisterViewMapping(typeof(ViewModels.LoanOperationDetailViewModel), typeof(Views.LoanOperationDetailPage));
            navService.RegisterViewMapping(typeof(ViewModels.LoanaAvailableAmountsViewModel), typeof(Views.LoanaAvailableAmountsPage));
            navService.RegisterViewMapping(typeof(ViewModels.LoanaApplicationRequestViewModel), typeof(Views.LoanaApplicationRequestPage));
            // This page lives under Views.CustomControls, so that namespace must stay in the type
            // name if the page moves.
            navService.RegisterViewMapping(typeof(ViewModels.LoanRefundSelectionViewModel), typeof(Views.CustomControls.LoanRefundSelectionPage));
            navService.RegisterViewMapping(typeof(ViewModels.LoanaApplicationConfirmationViewModel), typeof(Views.LoanaApplicationConfirmationPage));
            navService.RegisterViewMapping(typeof(ViewModels.LoanCalculatorViewModel), typeof(Views.LoanCalculatorPage));
            navService.RegisterViewMapping(typeof(ViewModels.LoanOperationForPaymentViewModel), typeof(Views.LoanOperationForPaymentPage));
            navService.RegisterViewMapping(typeof(ViewModels.LoanPaymentViewModel), typeof(Views.LoanPaymentPage));

            // DeductionsViewModel maps to DeductionsProcessPage, not to a page of the same base
            // name.
            navService.RegisterViewMapping(typeof(ViewModels.DeductionsViewModel), typeof(Views.DeductionsProcessPage));
            navService.RegisterViewMapping(typeof(ViewModels.DeductionDetailViewModel), typeof(Views.DeductionsDetailPage));

            //Dividens
            navService.RegisterViewMapping(typeof(ViewModels.DividendsProcessViewModel), typeof(Views.DividendsProcessPage));
            navService.RegisterViewMapping(typeof(ViewModels.DividendsDetailViewModel), typeof(Views.DividendsDetailPage));
            // The ZALLABEX pair is separate from DividendsDetailViewModel above, so each of the
            // two detail view models opens its own page.
            navService.RegisterViewMapping(typeof(ViewModels.DividendsDetailViewModelZALLABEX), typeof(Views.DividendsDetailPageZALLABEX));

            //Profile
            navService.RegisterViewMapping(typeof(ViewModels.ProfileViewModel), typeof(Views.ProfilePage));
            // Another page under Views.CustomControls, paired with the country selection view
            // model.
            navService.RegisterViewMapping(typeof(ViewModels.CountrySelectionViewModel), typeof(Views.CustomControls.CountrySelectionPage));

            //Savings
            navService.RegisterViewMapping(typeof(ViewModels.SavingsAccountsViewModel), typeof(Views.SavingsAccountsPage));
            navService.RegisterViewMapping(typeof(ViewModels.SavingsAccountDetailViewModel), typeof(Views.SavingsAccountDetailPage));
            navService.RegisterViewMapping(typeof(ViewModels.NewSavingsAccountsViewModel), typeof(Views.NewSavingsAccountPage));
            navService.RegisterViewMapping(typeof(ViewModels.ChangeSavingsAccountsViewModel), typeof(Views.ChangeSavingsAccountPage));
            navService.RegisterViewMapping(typeof(ViewModels.TransferSavingsAccountsViewModel), typeof(Views.TransferSavingsAccountPage));
            navService.RegisterViewMapping(typeof(ViewModels.TransferSavingsAccountsConfirmationViewModel), typeof(Views.TransferSavingsAccountConfirmationPage));
            // The selection pages in this file all come from Views.CustomControls rather than
            // Views.
            navService.RegisterViewMapping(typeof(ViewModels.SavingAccountSelectionViewModel), typeof(Views.CustomControls.SavingAccountSelectionPage));
            navService.RegisterViewMapping(typeof(ViewModels.WithdrawalSavingsAccountsViewModel), typeof(Views.WithdrawalSavingsAccountPage));
            navService.RegisterViewMapping(typeof(ViewModels.WithdrawalSavingsAccountsConfirmationViewModel), typeof(Views.WithdrawalSavingsAccountConfirmationPage));

            //Gift cards
            navService.RegisterViewMapping(typeof(ViewModels.ReadGiftCardViewModel), typeof(Views.ReadGiftCardPage));
            // The scanner view model has its own page, separate from ReadGiftCardPage above.
            navService.RegisterViewMapping(typeof(ViewModels.ReadGiftCardScannerXFViewModel), typeof(Views.ReadGiftCardScannerXFPage));
            navService.RegisterViewMapping(typeof(ViewModels.RedeemGiftCardViewModel), typeof(Views.RedeemGiftCardPage));
            navService.RegisterViewMapping(typeof(ViewModels.GiftCardsViewModel), typeof(Views.GiftCardsPage));

            //Ticket Customer Service
            navService.RegisterViewMapping(typeof(ViewModels.TicketsViewModel), typeof(Views.TicketsPage));
            navService.RegisterViewMapping(typeof(ViewModels.NewCustomerServiceTicketViewModel), typeof(Views.NewCustomerServiceTicketPage));
            navService.RegisterViewMapping(typeof(ViewModels.TicketsCommentsViewModel), typeof(Views.TicketsCommentsPage));

            //B2B Payment
            navService.RegisterViewMapping(typeof(ViewModels.ECommerceHomeViewModel), typeof(Views.ECommerceHomePage));
            navService.RegisterViewMapping(typeof(ViewModels.ECommerceTransactionsViewModel), typeof(Views.ECommerceTransactionsPage));
            navService.RegisterViewMapping(typeof(ViewModels.ECommerceTransactionDetailViewModel), typeof(Views.ECommerceTransactionDetailPage));
            navService.RegisterViewMapping(typeof(ViewModels.ECommerceSuppliersViewModel), typeof(Views.ECommerceSuppliersPage));

            //Service Payment
            navService.RegisterViewMapping(typeof(ViewModels.ServicePaymentHomeViewModel), typeof(Views.ServicePaymentHomePage));
            navService.RegisterViewMapping(typeof(ViewModels.ServicePaymentViewModel), typeof(Views.ServicePaymentPage));
            navService.RegisterViewMapping(typeof(ViewModels.ServiceFavoritePaymentViewModel), typeof(Views.ServiceFavoritePaymentPage));
            navService.RegisterViewMapping(typeof(ViewModels.ServiceMultipleFavoritePaymentViewModel), typeof(Views.ServiceMultipleFavoritePaymentPage));
            navService.RegisterViewMapping(typeof(ViewModels.ServiceMultipleDetailFavoritePaymentViewModel), typeof(Views.ServiceMultipleDetailFavoritePaymentPage));
            navService.RegisterViewMapping(typeof(ViewModels.ServiceMultiplePaymentFavoritePaymentViewModel), typeof(Views.ServiceMultiplePaymentFavoritePaymentPage));
            // The three service payment selection pages here are also under Views.CustomControls.
            navService.RegisterViewMapping(typeof(ViewModels.ServicePaymentDefinitionSelectionViewModel), typeof(Views.CustomControls.ServicePaymentDefinitionSelectionPage));
            navService.RegisterViewMapping(typeof(ViewModels.ServicePaymentFavoriteSelectionViewModel), typeof(Views.CustomControls.ServicePaymentFavoriteSelectionPage));
            navService.RegisterViewMapping(typeof(ViewModels.ServicePaymentFavoriteMultipleSelectionViewModel), typeof(Views.CustomControls.ServicePaymentFavoriteMultipleSelectionPage));

            //Survey
            navService.RegisterViewMapping(typeof(ViewModels.SurveyHomeViewModel), typeof(Views.SurveyHomePage));
            navService.RegisterViewMapping(typeof(ViewModels.SurveyApplicationViewModel), typeof(Views.SurveyApplicationPage));

            //Shared
            navService.RegisterViewMapping(typeof(ViewModels.BankingAccountSelectionViewModel), typeof(Views.CustomControls.BankingAccountSelectionPage));
            navService.RegisterViewMapping(typeof(ViewModels.TermAndConditionsViewModel), typeof(Views.TermAndConditionsPage));


            //Settings
            navService.RegisterViewMapping(typeof(ViewModels.ChangePasswordViewModel), typeof(Views.ChangePasswordPage));
            navService.RegisterViewMapping(typeof(ViewModels.AboutViewModel), typeof(Views.AboutPage));
            navService.RegisterViewMapping(typeof(ViewModels.SearchCompanyViewModel), typeof(Views.SearchCompanyPage));
            // Pairs the loading parameters view model with its page in Views.
            navService.RegisterViewMapping(typeof(ViewModels.LoadingParametersViewModel), typeof(Views.LoadingParametersPage));
            navService.RegisterViewMapping(typeof(ViewModels.TokenActivationViewModel), typeof(Views.TokenActivationPage));
            navService.RegisterViewMapping(typeof(ViewModels.AddressViewModel), typeof(Views.AddressPage));
            navService.RegisterViewMapping(typeof(ViewModels.ManagementFeeViewModel), typeof(Views.ManagementFeePage));

            //Assemblies - Voting
            navService.RegisterViewMapping(typeof(ViewModels.VotingHomeViewModel), typeof(Views.VotingHomePage));
            navService.RegisterViewMapping(typeof(ViewModels.VotingProcessViewModel), typeof(Views.VotingProcessPage));
            navService.RegisterViewMapping(typeof(ViewModels.VotingValidationViewModel), typeof(Views.VotingValidationPage));

            //Agenda
            navService.RegisterViewMapping(typeof(ViewModels.AgendaViewModel), typeof(Views.AgendaPage));
            navService.RegisterViewMapping(typeof(ViewModels.AgendaHomeViewModel), typeof(Views.AgendaHomePage));
            navService.RegisterViewMapping(typeof(ViewModels.AgendaReservationViewModel), typeof(Views.AgendaReservationPage));
            navService.RegisterViewMapping(typeof(ViewModels.ListAgendaViewModel), typeof(Views.ListAgendaPage));
            navService.RegisterViewMapping(typeof(ViewModels.AgendaCancellationViewModel), typeof(Views.AgendaCancellationPage));
            // Other
            navService.RegisterViewMapping(typeof(ViewModels.BusinessNewsDetailViewModel), typeof(Views.BusinessNewsDetailPage));
            navService.RegisterViewMapping(typeof(ViewModels.ExternalLinkViewModel), typeof(Views.ExternalLinkPage));

            // Collective Code
            navService.RegisterViewMapping(typeof(ViewModels.PersonHomeViewModel), typeof(Views.PersonHomePage));
            // The page name is PersonChildrensPage, with a trailing s that the view model name
            // lacks.
            navService.RegisterViewMapping(typeof(ViewModels.PersonChildrenViewModel), typeof(Views.PersonChildrensPage));
            // PersonChildrenEditionViewModel maps to PersonChildrenEditPage; the names differ at
            // the end.
            navService.RegisterViewMapping(typeof(ViewModels.PersonChildrenEditionViewModel), typeof(Views.PersonChildrenEditPage));

            // Vendor
            navService.RegisterViewMapping(typeof(ViewModels.SaleInvoiceViewModel), typeof(Views.SaleInvoicePage));

            // Agreements
            navService.RegisterViewMapping(typeof(ViewModels.CommercialAgreementCategoryViewModel), typeof(Views.CommercialAgreementCategoryPage));
            navService.RegisterViewMapping(typeof(ViewModels.CommercialAgreementViewModel), typeof(Views.CommercialAgreementPage));

            //Files SE
            navService.RegisterViewMapping(typeof(ViewModels.FilesViewModel), typeof(Views.FilesPage));

            // Tabbed Page for Files
            navService.RegisterViewMapping(typeof(ViewModels.TabbedFormInformationViewModel), typeof(Views.TabbedFormInformationPage));
            // Last mapping; everything that can be opened through this service's mappings is
            // listed above this line.
            navService.RegisterViewMapping(typeof(ViewModels.TabbedEndViewModel), typeof(Views.TabbedEndPage));

            // Registers this one configured instance, so every resolve of INavService returns the
            // same object with all mappings above; a second Load would register a new NavService
            // in its place.
            tinyIoCContainer.Register<INavService, NavService>(navService);
        }
    }
}
