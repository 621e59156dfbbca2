/*
 * Sets up the app at startup: it resets the API session values kept in Settings and fills the
 * TinyIoC container with the view models, the analytics and dialog services and one API data
 * service. Load has to run before anything resolves from the container, because NavService builds
 * each page's binding context by resolving the view model type from its container. Most view
 * models are registered as plain concrete types, so each resolve can build a fresh object. The few
 * registered as singletons or as fixed instances are shared by every caller.
 */
using ebank.Helpers;
using ebank.Services;
using ebank.ViewModels;
using System;

namespace ebank.Modules
{
    /// <summary>
    /// Holds no state of its own; its whole effect comes from Load writing into Settings and into
    /// the container passed in.
    /// </summary>
    public class eBankCoreModule
    {
        /// <summary>
        /// Writes to the container it is given and to static Settings, so a second call replaces
        /// the session id and clears any token and customer id stored since the first.
        /// </summary>
        public void Load(TinyIoC.TinyIoCContainer tinyIoCContainer)
        {
            //Settings App
            Settings.ApiAuthToken = string.Empty;
            // With the token cleared just above and customer id 0, requests start unauthenticated:
            // RequestsService only sends a Bearer Authorization header when ApiAuthToken is
            // non-empty.
            Settings.ApiCustomerID = 0;
            // A fresh GUID string is made on each Load call, so each start of the app gets a new
            // session id.
            Settings.ApiSessionId = Guid.NewGuid().ToString();
            //App ViewModels
            tinyIoCContainer.Register<HomeViewModel>();
            tinyIoCContainer.Register<MainMasterDetailViewModel>();
            tinyIoCContainer.Register<NewsCarouselViewModel>();
            tinyIoCContainer.Register<DetailNewsViewModel>();
            tinyIoCContainer.Register<LoginViewModel>();
            tinyIoCContainer.Register<LogOutViewModel>();
            tinyIoCContainer.Register<CustomerStatementViewModel>();
            tinyIoCContainer.Register<CustomerStatementFeesViewModel>();

            tinyIoCContainer.Register<NotificationViewModel>();

            tinyIoCContainer.Register<HomeViewModel>();
            tinyIoCContainer.Register<SavingsHomeViewModel>();
            tinyIoCContainer.Register<LoansHomeViewModel>();
            tinyIoCContainer.Register<DeductionsHomeViewModel>();
            tinyIoCContainer.Register<DividensHomeViewModel>();
            tinyIoCContainer.Register<TicketsHomeViewModel>();

            tinyIoCContainer.Register<LoanOperationViewModel>();
            tinyIoCContainer.Register<LoanOperationDetailViewModel>();
            tinyIoCContainer.Register<LoanCalculatorViewModel>();
            tinyIoCContainer.Register<LoanPaymentViewModel>();
            tinyIoCContainer.Register<LoanOperationForPaymentViewModel>();

            tinyIoCContainer.Register<DeductionsViewModel>();
            tinyIoCContainer.Register<DeductionDetailViewModel>();


            tinyIoCContainer.Register<DividendsProcessViewModel>();
            tinyIoCContainer.Register<DividendsDetailViewModel>();
            tinyIoCContainer.Register<DividendsDetailViewModelZALLABEX>();

            tinyIoCContainer.Register<ProfileViewModel>();
            tinyIoCContainer.Register<CountrySelectionViewModel>();
            tinyIoCContainer.Register<AddressViewModel>();

            tinyIoCContainer.Register<SavingsAccountsViewModel>();
            tinyIoCContainer.Register<SavingsAccountDetailViewModel>();


            tinyIoCContainer.Register<NewSavingsAccountsViewModel>();
            tinyIoCContainer.Register<ChangeSavingsAccountsViewModel>();
            tinyIoCContainer.Register<TransferSavingsAccountsViewModel>();
            tinyIoCContainer.Register<TransferSavingsAccountsConfirmationViewModel>();
            tinyIoCContainer.Register<SavingAccountSelectionViewModel>();
            tinyIoCContainer.Register<WithdrawalSavingsAccountsViewModel>();
            tinyIoCContainer.Register<WithdrawalSavingsAccountsConfirmationViewModel>();

            tinyIoCContainer.Register<LoanaAvailableAmountsViewModel>();
            tinyIoCContainer.Register<LoanaApplicationRequestViewModel>();
            tinyIoCContainer.Register<LoanRefundSelectionViewModel>();
            tinyIoCContainer.Register<LoanaApplicationConfirmationViewModel>();

            tinyIoCContainer.Register<ReadGiftCardViewModel>();
            tinyIoCContainer.Register<ReadGiftCardScannerXFViewModel>();

            tinyIoCContainer.Register<RedeemGiftCardViewModel>();

            tinyIoCContainer.Register<TicketsViewModel>();
            tinyIoCContainer.Register<NewCustomerServiceTicketViewModel>();
            tinyIoCContainer.Register<TicketsCommentsViewModel>();

            tinyIoCContainer.Register<BankingAccountSelectionViewModel>();

            tinyIoCContainer.Register<TermAndConditionsViewModel>();
            tinyIoCContainer.Register<ChangePasswordViewModel>();
            tinyIoCContainer.Register<ManagementFeeViewModel>();

            tinyIoCContainer.Register<ECommerceHomeViewModel>();
            tinyIoCContainer.Register<ECommerceTransactionsViewModel>();
            tinyIoCContainer.Register<ECommerceTransactionDetailViewModel>();
            tinyIoCContainer.Register<ECommerceSuppliersViewModel>();


            tinyIoCContainer.Register<ServicePaymentHomeViewModel>();
            tinyIoCContainer.Register<ServicePaymentViewModel>();

            tinyIoCContainer.Register<ServiceMultipleFavoritePaymentViewModel>();
            tinyIoCContainer.Register<ServiceMultipleDetailFavoritePaymentViewModel>();

            tinyIoCContainer.Register<ServiceMultiplePaymentFavoritePaymentViewModel>();
            tinyIoCContainer.Register<ServiceFavoritePaymentViewModel>();
            tinyIoCContainer.Register<ServicePaymentDefinitionSelectionViewModel>();
            tinyIoCContainer.Register<ServicePaymentFavoriteSelectionViewModel>();
            tinyIoCContainer.Register<ServicePaymentFavoriteMultipleSelectionViewModel>();


            tinyIoCContainer.Register<SurveyHomeViewModel>();
            tinyIoCContainer.Register<SurveyApplicationViewModel>();

            tinyIoCContainer.Register<SearchCompanyViewModel>();
            tinyIoCContainer.Register<TokenActivationViewModel>();
            tinyIoCContainer.Register<GiftCardsViewModel>();
            tinyIoCContainer.Register<AboutViewModel>();
            tinyIoCContainer.Register<CommercialAgreementViewModel>();
            tinyIoCContainer.Register<CommercialAgreementCategoryViewModel>();

            tinyIoCContainer.Register<VotingHomeViewModel>();
            tinyIoCContainer.Register<VotingProcessViewModel>();
            tinyIoCContainer.Register<VotingValidationViewModel>();

            tinyIoCContainer.Register<AgendaViewModel>();
            tinyIoCContainer.Register<AgendaReservationViewModel>();
            tinyIoCContainer.Register<AgendaHomeViewModel>();
            tinyIoCContainer.Register<ListAgendaViewModel>();
            tinyIoCContainer.Register<AgendaCancellationViewModel>();
            tinyIoCContainer.Register<BusinessNewsDetailViewModel>();
            tinyIoCContainer.Register<ExternalLinkViewModel>();

            tinyIoCContainer.Register<DigitalCardViewModel>();

            tinyIoCContainer.Register<PersonHomeViewModel>();

            tinyIoCContainer.Register<SaleInvoiceViewModel>();

            tinyIoCContainer.Register<PersonChildrenViewModel>();

            tinyIoCContainer.Register<PersonChildrenEditionViewModel>();

            tinyIoCContainer.Register<FilesViewModel>();
            // AsSingleton makes every resolve return the same instance, so unlike the view models
            // above, state held by this one survives across the pages NavService builds for it and
            // across any other object that resolves it.
            tinyIoCContainer.Register<TabbedFormInformationViewModel>().AsSingleton();
            tinyIoCContainer.Register<TabbedEndViewModel>();

            // Registered against its interface with one shared instance, so whatever the analytics
            // service records builds up in a single object for the app's lifetime.
            tinyIoCContainer.Register<IAnalyticsService, AnalyticsService>().AsSingleton();
            // Registers an already built object rather than a type, so resolving IUserDialogs
            // hands out that same static instance.
            tinyIoCContainer.Register<Acr.UserDialogs.IUserDialogs>(Acr.UserDialogs.UserDialogs.Instance);

            // The base address comes from the EBANK_API_URL environment variable when it is set,
            // and from the fixed production address otherwise. A malformed value makes the Uri
            // constructor throw UriFormatException, which stops Load before the service is
            // registered.
            var apiService = new ApiDataService(new Uri(Environment.GetEnvironmentVariable("EBANK_API_URL") ?? "https://www.coreservice.example/appservice/produccion/"));
            // Passing the built object registers an instance, so every resolve of IApiDataService
            // returns this one ApiDataService, and its base address cannot change without running
            // Load again.
            tinyIoCContainer.Register<IApiDataService, ApiDataService>(apiService);
        }
    }
}
