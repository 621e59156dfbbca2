/*
 * Maps each backend operation to one asynchronous HTTP call. Every public method joins a fixed
 * relative route to BaseUri, passes a request model to a single shared IRequestsService, and
 * returns the typed response model to the caller. All calls are POSTs that carry a request object,
 * except GetCurrencyExchange, which issues a GET with no body. The IRequestsService is held in a
 * static field that is created on first use and then reused by every ApiDataService instance.
 * BaseUri belongs to each instance and is read again on every call. No method here inspects,
 * retries or catches anything, so status handling and errors are left to the requests service and
 * the caller.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using ebank.Models.Base;
using ebank.Models.Response;
using ebank.Models.Request;



using Newtonsoft.Json;
namespace ebank.Services
{
    /// <summary>
    /// The class keeps no per-call state; BaseUri is its only instance data. Several routes share
    /// one response type: NewsResponse serves the list, carousel and detail news routes, and
    /// CustomerServiceTicketAppResponse serves five ticket routes. The response type alone
    /// therefore does not tell a caller which route produced it.
    /// </summary>
    public class ApiDataService : IApiDataService
    {
        /// <summary>
        /// Static backing field, so one IRequestsService is shared by all instances of this class,
        /// whatever their BaseUri. It stays null until HttpClientInstance is first read.
        /// </summary>
        private static IRequestsService _instance;
        /// <summary>
        /// The null-coalescing assignment creates a RequestsService the first time this property is
        /// read and returns that same object afterwards. Every method passes a full absolute URL
        /// string rather than a path, so one shared service can serve instances that point at
        /// different base addresses.
        /// </summary>
        private static IRequestsService HttpClientInstance => _instance ?? (_instance = new RequestsService());
        /// <summary>
        /// The base address is stored as given and not validated here. A null or relative URI only
        /// fails when a method builds its endpoint, because new Uri(Uri, string) throws for a null
        /// or relative base.
        /// </summary>
        public ApiDataService(Uri baseUri)
        {
            // All endpoint URLs in this class are resolved against this value, so it must be an
            // absolute URI.
            BaseUri = baseUri;
        }
        /// <summary>
        /// The setter is public. A change affects only calls started after it, since each method
        /// reads BaseUri at the moment it builds its endpoint; a call already awaiting its response
        /// keeps the old address.
        /// </summary>
        public Uri BaseUri { get; set; }
        
        /// <summary>
        /// Fetches application parameters. The AppInfoRequest is built here with its default
        /// values, so callers cannot supply any fields for this call; SearchGenericApp is the
        /// variant that takes a caller-built AppInfoRequest.
        /// </summary>
        public async Task<AppInfoResponse> GetAppParametersAsync()
        {
            // Relative resolution follows standard URI rules. With a base whose path is "/app/",
            // this becomes "/app/api/Application/AppData". With the base path "/app" and no
            // trailing slash, the last segment is replaced and the result is
            // "/api/Application/AppData". BaseUri should therefore end in "/" when it carries a
            // path. The route has no leading slash; a leading "/" would resolve from the host root
            // instead.
            var endpointId = new Uri(BaseUri, "api/Application/AppData");
            
            // A fresh request object is created on every call, so nothing from an earlier call is
            // carried over.
            var request = new AppInfoRequest();
            // The awaited call runs inside this async method, so any exception from the requests
            // service reaches the caller through the returned task, not synchronously.
            return await HttpClientInstance.PostAsync<AppInfoRequest, AppInfoResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Posts a BaseRequest created here with its default values to the news list route and
        /// returns the NewsResponse as received.
        /// </summary>
        public async Task<NewsResponse> GetNewsAsync(int AppVersionID)
        {
            // Same resolution rule as every other route: the part of BaseUri after its last "/" is
            // replaced by "api/News/GetNews".
            var endpointId = new Uri(BaseUri, "api/News/GetNews");
            
            var request = new BaseRequest();
            return await HttpClientInstance.PostAsync<BaseRequest, NewsResponse>(endpointId.ToString(), request);
        }
        /// <summary>
        /// Same pattern as GetNewsAsync: a default BaseRequest and the same NewsResponse type, but
        /// aimed at the carousel route, so the two calls differ only in the URL.
        /// </summary>
        public async Task<NewsResponse> GetCarouselNewsAsync(int AppVersionID)
        {
            var endpointId = new Uri(BaseUri, "api/News/GetCarouselNews");
            
            var request = new BaseRequest();
            return await HttpClientInstance.PostAsync<BaseRequest, NewsResponse>(endpointId.ToString(), request); 
        }
        
        /// <summary>
        /// Authentication call. The caller's LoginAppRequest is sent as given, and the
        /// LoginAppResponse is returned without processing, so this class stores nothing from the
        /// login; any session data must be kept by the caller.
        /// </summary>
        public async Task<LoginAppResponse> DoLogin(LoginAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Security/Authentication");
            
            return await HttpClientInstance.PostAsync<LoginAppRequest, LoginAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Password recovery reuses the LoginAppRequest model, so the caller fills the same type it
        /// uses for login. Only the common BaseAppResponse comes back.
        /// </summary>
        public async Task<BaseAppResponse> RecoverPassword(LoginAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Security/RecoverPassword");
            
            return await HttpClientInstance.PostAsync<LoginAppRequest, BaseAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Statement request. GetCustomerPDFStatement uses the same request and response types
        /// against a different route, so a caller chooses between them only by which method it
        /// calls.
        /// </summary>
        public async Task<CustomerStatementAppResponse> GetCustomerStatement(CustomerStatementAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Customer/GetCustomerStatement");

            return await HttpClientInstance.PostAsync<CustomerStatementAppRequest, CustomerStatementAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Lists savings accounts with the generic BaseRequest; any customer identification travels
        /// in that request, since this method adds nothing to it.
        /// </summary>
        public async Task<SavingsAccountAppResponse> GetCustomerSavings(BaseRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Savings/GetSavingsAccounts");

            return await HttpClientInstance.PostAsync<BaseRequest, SavingsAccountAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// History for savings accounts. Which account and which period are requested is decided by
        /// the caller-built SavingHistoryAppRequest.
        /// </summary>
        public async Task<SavingHistoryAppResponse> GetCustomerSavingHistory(SavingHistoryAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Savings/GetSavingsAccountHistory");

            return await HttpClientInstance.PostAsync<SavingHistoryAppRequest, SavingHistoryAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Lists loan operations. LoanOperationActions also returns LoansAppResponse, but it takes
        /// a LoanTransactionAppRequest and uses another route.
        /// </summary>
        public async Task<LoansAppResponse> GetLoanOperations(LoanOperationsAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Loan/GetLoans");

            return await HttpClientInstance.PostAsync<LoanOperationsAppRequest, LoansAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Loan transaction history. Its request type, LoanTransactionAppRequest, is also sent by
        /// LoanOperationActions.
        /// </summary>
        public async Task<LoanTransactionAppResponse> GetLoanOperationHistory(LoanTransactionAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Loan/GetLoanTransactionHistory");

            return await HttpClientInstance.PostAsync<LoanTransactionAppRequest, LoanTransactionAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Deductions come as a pair: this route returns the process list from a BaseRequest, and
        /// GetProcessDeductionDetail takes a ProcessDeductionAppRequest for the detail of one
        /// process.
        /// </summary>
        public async Task<DeductionsAppResponse> GetProcessDeductions(BaseRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Deductions/GetProcessDeductions");

            return await HttpClientInstance.PostAsync<BaseRequest, DeductionsAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// The detail route is named GetDeductionsProcessDetail on the server, which differs from
        /// the method name; the route string is what decides the target.
        /// </summary>
        public async Task<DeductionsDetailAppResponse> GetProcessDeductionDetail(ProcessDeductionAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Deductions/GetDeductionsProcessDetail");

            return await HttpClientInstance.PostAsync<ProcessDeductionAppRequest, DeductionsDetailAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Reads customer information. GetCustomerPhoto returns the same
        /// PersonInformationAppResponse type from its own route.
        /// </summary>
        public async Task<PersonInformationAppResponse> GetCustomerPersonInfo(BaseRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Customer/GetCustomerInformation");

            return await HttpClientInstance.PostAsync<BaseRequest, PersonInformationAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Sends the caller's update model and returns only the common BaseAppResponse, so any
        /// refreshed data has to be fetched again with GetCustomerPersonInfo.
        /// </summary>
        public async Task<BaseAppResponse> UpdateCustomerPersonInfo(UpdateCustomerInformationAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Customer/UpdateCustomerInformation");

            return await HttpClientInstance.PostAsync<UpdateCustomerInformationAppRequest, BaseAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Periodicity lookup with the generic BaseRequest.
        /// </summary>
        public async Task<CustomerPeriodicityAppResponse> GetCustomerPeriodicity(BaseRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Customer/GetCustomerPeriodicity");

            return await HttpClientInstance.PostAsync<BaseRequest, CustomerPeriodicityAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Account types for savings. A caller typically loads these before building a
        /// CreateAccountAppRequest, though nothing here enforces that order.
        /// </summary>
        public async Task<SavingsAccountTypeAppResponse> GetSavingsAccountTypeList(BaseRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Savings/GetSavingsAccountType");

            return await HttpClientInstance.PostAsync<BaseRequest, SavingsAccountTypeAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// The method name says plan, but it posts to the CreateSavingsAccount route and returns a
        /// CreateAccountAppResponse.
        /// </summary>
        public async Task<CreateAccountAppResponse> CreateSavingAccountPlan(CreateAccountAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Savings/CreateSavingsAccount");

            return await HttpClientInstance.PostAsync<CreateAccountAppRequest, CreateAccountAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Update of a savings account; only BaseAppResponse is returned.
        /// </summary>
        public async Task<BaseAppResponse> UpdateSavingsAccount(UpdateAccountAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Savings/UpdateSavingsAccount");

            return await HttpClientInstance.PostAsync<UpdateAccountAppRequest, BaseAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Ticket routes in this block and GetCustomerServiceTypes all return
        /// CustomerServiceTicketAppResponse. This one lists tickets from a BaseRequest.
        /// </summary>
        public async Task<CustomerServiceTicketAppResponse> GetCustomerServiceTickets(BaseRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/CustomerService/GetCustomerServiceTickets");

            return await HttpClientInstance.PostAsync<BaseRequest, CustomerServiceTicketAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Comments on a ticket. The ticket is chosen through CustomerServiceTicketAppRequest,
        /// which the add-comment and close routes also take.
        /// </summary>
        public async Task<CustomerServiceTicketAppResponse> GetCustomerServiceTicketComments(CustomerServiceTicketAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/CustomerService/GetCustomerServiceTicketComments");

            return await HttpClientInstance.PostAsync<CustomerServiceTicketAppRequest, CustomerServiceTicketAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Creating a ticket uses its own request type and returns only BaseAppResponse, unlike the
        /// other ticket routes.
        /// </summary>
        public async Task<BaseAppResponse> CreateCustomerServiceTicket(CreateServiceTicketAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/CustomerService/CreateCustomerServiceTicket");

            return await HttpClientInstance.PostAsync<CreateServiceTicketAppRequest, BaseAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Posts to the AddCustomerServiceTicketComment route; the reply uses the ticket response
        /// type.
        /// </summary>
        public async Task<CustomerServiceTicketAppResponse> AddCustomerServiceTickerComment(CustomerServiceTicketAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/CustomerService/AddCustomerServiceTicketComment");

            return await HttpClientInstance.PostAsync<CustomerServiceTicketAppRequest, CustomerServiceTicketAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Closes a ticket using the same request type as the comment routes.
        /// </summary>
        public async Task<CustomerServiceTicketAppResponse> CloseCustomerServiceTicket(CustomerServiceTicketAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/CustomerService/CloseCustomerServiceTicket");

            return await HttpClientInstance.PostAsync<CustomerServiceTicketAppRequest, CustomerServiceTicketAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Transfer between savings accounts; the amount and accounts come entirely from the
        /// caller's TransferAccountAppRequest.
        /// </summary>
        public async Task<BaseAppResponse> TransferSavingsAccountAmount(TransferAccountAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Savings/TransferSavingsAccountAmount");

            return await HttpClientInstance.PostAsync<TransferAccountAppRequest, BaseAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Payment modes and banking accounts both live under the api/Base controller.
        /// </summary>
        public async Task<DataPaymentModeAppResponse> LoadPaymentModes(DataPaymentModeAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Base/GetDataPaymentMode");

            return await HttpClientInstance.PostAsync<DataPaymentModeAppRequest, DataPaymentModeAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Banking accounts for the customer named in the caller-built request.
        /// </summary>
        public async Task<BankingAccountAppResponse> LoadBankingAccounts(BankingAccountAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Base/GetCustomerBankingAccounts");

            return await HttpClientInstance.PostAsync<BankingAccountAppRequest, BankingAccountAppResponse>(endpointId.ToString(), request);
        }

        /// <summary>
        /// This call and CalculateSavingsWithdrawalPolicies send the same
        /// SavingsCalculationAppRequest and expect the same CalculateSavingsAppResponse. Only the
        /// route differs, so the server decides which calculation is run.
        /// </summary>
        public async Task<CalculateSavingsAppResponse> CalculateAvailableAmountAndTaxes(SavingsCalculationAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Savings/CalculateSavingsAvailableAmount");

            return await HttpClientInstance.PostAsync<SavingsCalculationAppRequest, CalculateSavingsAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Withdrawal-policy variant of the savings calculation, posted to its own route.
        /// </summary>
        public async Task<CalculateSavingsAppResponse> CalculateSavingsWithdrawalPolicies(SavingsCalculationAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Savings/CalculateSavingsWithdrawalPolicies");

            return await HttpClientInstance.PostAsync<SavingsCalculationAppRequest, CalculateSavingsAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// The route string has no V2 suffix; the suffix appears only in the method name. The
        /// withdrawal request and response use their own dedicated types.
        /// </summary>
        public async Task<WithdrawalAccountAppResponse> WithdrawalSavingsAccountAmountV2(WithdrawalAccountAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Savings/WithdrawalSavingsAccountAmount");

            return await HttpClientInstance.PostAsync<WithdrawalAccountAppRequest, WithdrawalAccountAppResponse>(endpointId.ToString(), request);
        }

        /// <summary>
        /// Menu data comes in two steps: this call returns the available categories, and
        /// GetMenuCategoryItems takes a MenuAppRequest for one category's items. Both return
        /// MenuAppCategoriesResponse.
        /// </summary>
        public async Task<MenuAppCategoriesResponse> GetMenuCategoriesAvailable(BaseRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Base/GetMenuCategoriesAvailable");

            return await HttpClientInstance.PostAsync<BaseRequest, MenuAppCategoriesResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Items for the category named in the MenuAppRequest.
        /// </summary>
        public async Task<MenuAppCategoriesResponse> GetMenuCategoryItems(MenuAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Base/GetMenuCategoryItems");

            return await HttpClientInstance.PostAsync<MenuAppRequest, MenuAppCategoriesResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Reads notifications. GetCustomerNotificationUnreadedCount also returns
        /// CustomerNotificationResponse, so the count and the list arrive in the same type.
        /// </summary>
        public async Task<CustomerNotificationResponse> GetCustomerNotification(BaseRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Customer/GetCustomerNotification");

            return await HttpClientInstance.PostAsync<BaseRequest, CustomerNotificationResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Update call for notifications, returning only BaseAppResponse.
        /// </summary>
        public async Task<BaseAppResponse> UpdateCustomerNotification(UpdateNotificationAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Customer/UpdateCustomerNotification");

            return await HttpClientInstance.PostAsync<UpdateNotificationAppRequest, BaseAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// General transaction list from the generic BaseRequest.
        /// </summary>
        public async Task<GeneralCustomerTransactionsAppResponse> GetGeneralTransactions(BaseRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Customer/GetGeneralCustomerTransactions");

            return await HttpClientInstance.PostAsync<BaseRequest, GeneralCustomerTransactionsAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Loana routes start here. This call reads the available amount from a BaseRequest; the
        /// creation, evaluation, term, payment-mode and approval calls that follow each take their
        /// own request type.
        /// </summary>
        public async Task<LoanaAvailableAmountAppResponse> GetLoanaAvailableAmount(BaseRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Loana/GetLoanaAvailableAmount");

            return await HttpClientInstance.PostAsync<BaseRequest, LoanaAvailableAmountAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Creates a loan application and returns a CreateLoanApplicationAppResponse.
        /// </summary>
        public async Task<CreateLoanApplicationAppResponse> CreateLoanaApplication(CreateLoanApplicationAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Loana/CreateLoanaApplication");

            return await HttpClientInstance.PostAsync<CreateLoanApplicationAppRequest, CreateLoanApplicationAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Refund update for Loana, posted to UpdateLoanaRefund.
        /// </summary>
        public async Task<BaseAppResponse> UpdateLoanaRefund(UpdateLoanPaymentAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Loana/UpdateLoanaRefund");

            return await HttpClientInstance.PostAsync<UpdateLoanPaymentAppRequest, BaseAppResponse>(endpointId.ToString(), request);
        }

        /// <summary>
        /// Credit-rule evaluation and ApproveLoanApplication share LoanApplicationAppRequest and
        /// LoanApplicationAppResponse, so the same request model can be sent to both routes.
        /// </summary>
        public async Task<LoanApplicationAppResponse> EvaluateLoanApplicationCreditRules(LoanApplicationAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Loana/EvaluateLoanApplicationCreditRules");

            return await HttpClientInstance.PostAsync<LoanApplicationAppRequest, LoanApplicationAppResponse>(endpointId.ToString(), request);
        }

        /// <summary>
        /// Term calculation under the Loana controller.
        /// </summary>
        public async Task<LoanaCalculateTermAppResponse> CalculateLoanTerm(LoanaCalculateTermAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Loana/CalculateLoanTerm");

            return await HttpClientInstance.PostAsync<LoanaCalculateTermAppRequest, LoanaCalculateTermAppResponse>(endpointId.ToString(), request);
        }

        /// <summary>
        /// Stores the payment mode chosen for a loan application.
        /// </summary>
        public async Task<LoanApplicationPaymentModeAppResponse> SaveLoanApplicationPaymentMode(LoanApplicationPaymentModeAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Loana/SaveLoanApplicationPaymentMode");

            return await HttpClientInstance.PostAsync<LoanApplicationPaymentModeAppRequest, LoanApplicationPaymentModeAppResponse>(endpointId.ToString(), request);
        }

        /// <summary>
        /// Approval route; it takes the same request type as the credit-rule evaluation.
        /// </summary>
        public async Task<LoanApplicationAppResponse> ApproveLoanApplication(LoanApplicationAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Loana/ApproveLoanApplication");

            return await HttpClientInstance.PostAsync<LoanApplicationAppRequest, LoanApplicationAppResponse>(endpointId.ToString(), request);
        }

        /// <summary>
        /// News detail reuses NewsResponse, the type returned by the list and carousel routes, but
        /// is selected through a NewsAppRequest.
        /// </summary>
        public async Task<NewsResponse> GetNewsDetail(NewsAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/News/GetNewsDetail");

            return await HttpClientInstance.PostAsync<NewsAppRequest, NewsResponse>(endpointId.ToString(), request);
        }

        /// <summary>
        /// Only GET in the class: no request body is sent and only the response type is given to
        /// the requests service.
        /// </summary>
        public async Task<CurrencyExchangeResponse> GetCurrencyExchange()
        {
            // The trailing "/" in "api/Values/" stays in the resolved URL, so the final address
            // ends with a slash.
            var endpointId = new Uri(BaseUri, "api/Values/");

            return await HttpClientInstance.GetAsync<CurrencyExchangeResponse>(endpointId.ToString());
        }

        /// <summary>
        /// Dividends: this call and the two below all return DividendsAppResponse. This one takes a
        /// BaseRequest; the detail and general-info calls take a DividendsAppRequest.
        /// </summary>
        public async Task<DividendsAppResponse> GetCustomerDividends(BaseRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Dividends/GetCustomerDividends");

            return await HttpClientInstance.PostAsync<BaseRequest, DividendsAppResponse>(endpointId.ToString(), request);
        }

        /// <summary>
        /// Detail information on dividends for the request given.
        /// </summary>
        public async Task<DividendsAppResponse> GetCustomerDividendsDetailInfo(DividendsAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Dividends/GetCustomerDividendsDetailInfo");

            return await HttpClientInstance.PostAsync<DividendsAppRequest, DividendsAppResponse>(endpointId.ToString(), request);
        }

        /// <summary>
        /// Posts to GetGeneralInfo on the Dividends controller; the method name adds the Dividends
        /// prefix, but the route does not.
        /// </summary>
        public async Task<DividendsAppResponse> GetDividendsGeneralInfo(DividendsAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Dividends/GetGeneralInfo");

            return await HttpClientInstance.PostAsync<DividendsAppRequest, DividendsAppResponse>(endpointId.ToString(), request);
        }

        /// <summary>
        /// Service types are returned in the ticket response type, not in a dedicated one.
        /// </summary>
        public async Task<CustomerServiceTicketAppResponse> GetCustomerServiceTypes(BaseRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/CustomerService/GetCustomerServiceTypes");

            return await HttpClientInstance.PostAsync<BaseRequest, CustomerServiceTicketAppResponse>(endpointId.ToString(), request);
        }

        /// <summary>
        /// Terms and conditions come as a pair: this call checks acceptance of the latest version,
        /// and ProcessTermAndConditionAccomplish submits it.
        /// </summary>
        public async Task<TermAndConditionsAppResponse> CheckTermAndConditionsLastVersionAccomplish(BaseRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Customer/CheckTermAndConditionsLastVersionAccomplish");

            return await HttpClientInstance.PostAsync<BaseRequest, TermAndConditionsAppResponse>(endpointId.ToString(), request);
        }

        /// <summary>
        /// Submits the caller's TermAndConditionsAppRequest and returns only BaseAppResponse.
        /// </summary>
        public async Task<BaseAppResponse> ProcessTermAndConditionAccomplish(TermAndConditionsAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Customer/ProcessTermAndConditionAccomplish");

            return await HttpClientInstance.PostAsync<TermAndConditionsAppRequest, BaseAppResponse>(endpointId.ToString(), request);
        }

        /// <summary>
        /// Password change under api/Security. GetPasswordPolicy, on the same controller, reads the
        /// policy the server applies.
        /// </summary>
        public async Task<BaseAppResponse> ChangePassword(ChangePasswordAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Security/ChangePassword");

            return await HttpClientInstance.PostAsync<ChangePasswordAppRequest, BaseAppResponse>(endpointId.ToString(), request);
        }
        
        /************************ B2B ***********************/
        public async Task<CustomerTransactionsB2BAppResponse> GetB2BCustomerTransactions(CustomerTransactionsB2BAppRequest request)
        {
            // The B2B routes in this block all share CustomerTransactionsB2BAppRequest and
            // CustomerTransactionsB2BAppResponse. This one reads transactions.
            var endpointId = new Uri(BaseUri, "api/Customer/GetB2BCustomerTransactions");

            return await HttpClientInstance.PostAsync<CustomerTransactionsB2BAppRequest, CustomerTransactionsB2BAppResponse>(endpointId.ToString(), request);
        }
        
        public async Task<CustomerTransactionsB2BAppResponse> AuthorizeB2BCustomerTransactions(CustomerTransactionsB2BAppRequest request)
        {
            // Authorization of B2B transactions, using the same request model as the read route.
            var endpointId = new Uri(BaseUri, "api/Customer/AuthorizeB2BCustomerTransactions");

            return await HttpClientInstance.PostAsync<CustomerTransactionsB2BAppRequest, CustomerTransactionsB2BAppResponse>(endpointId.ToString(), request);
        }
        
        public async Task<CustomerTransactionsB2BAppResponse> RejectB2BCustomerTransactions(CustomerTransactionsB2BAppRequest request)
        {
            // Rejection of B2B transactions; only the route differs from the authorize call.
            var endpointId = new Uri(BaseUri, "api/Customer/RejectB2BCustomerTransactions");

            return await HttpClientInstance.PostAsync<CustomerTransactionsB2BAppRequest, CustomerTransactionsB2BAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Gift card lookup. The search, redeem and customer-list routes all use
        /// GiftCardRedeemAppRequest and GiftCardRedeemAppResponse.
        /// </summary>
        public async Task<GiftCardRedeemAppResponse> SearchGiftCard(GiftCardRedeemAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Savings/SearchGiftCard");

            return await HttpClientInstance.PostAsync<GiftCardRedeemAppRequest, GiftCardRedeemAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Redemption call for a gift card, same types as the search.
        /// </summary>
        public async Task<GiftCardRedeemAppResponse> GiftCardRedeem(GiftCardRedeemAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Savings/GiftCardRedeem");

            return await HttpClientInstance.PostAsync<GiftCardRedeemAppRequest, GiftCardRedeemAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Public service payments: this call takes a BaseRequest for the definitions. The
        /// pending-voucher, calculation, process and additional-data calls take
        /// PublicServicePaymentAppRequest, and all five return PublicServicePaymentAppResponse.
        /// </summary>
        public async Task<PublicServicePaymentAppResponse> GetServicePaymentDefinitions(BaseRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/PublicServicePayment/GetServicePaymentDefinitions");

            return await HttpClientInstance.PostAsync<BaseRequest, PublicServicePaymentAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Pending vouchers for the service described in the request.
        /// </summary>
        public async Task<PublicServicePaymentAppResponse> GetPendingVouchers(PublicServicePaymentAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/PublicServicePayment/GetPendingVouchers");

            return await HttpClientInstance.PostAsync<PublicServicePaymentAppRequest, PublicServicePaymentAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Despite its name, this posts to the PublicServicePayment controller, not to the Loan
        /// controller.
        /// </summary>
        public async Task<PublicServicePaymentAppResponse> CalculateLoanPayment(PublicServicePaymentAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/PublicServicePayment/CalculateLoanPayment");

            return await HttpClientInstance.PostAsync<PublicServicePaymentAppRequest, PublicServicePaymentAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Executes the payment described by the caller's request.
        /// </summary>
        public async Task<PublicServicePaymentAppResponse> ProcessPayment(PublicServicePaymentAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/PublicServicePayment/ProcessPayment");

            return await HttpClientInstance.PostAsync<PublicServicePaymentAppRequest, PublicServicePaymentAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Additional data for a service payment.
        /// </summary>
        public async Task<PublicServicePaymentAppResponse> GetServicePaymentAdditionalData(PublicServicePaymentAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/PublicServicePayment/GetServicePaymentAdditionalData");

            return await HttpClientInstance.PostAsync<PublicServicePaymentAppRequest, PublicServicePaymentAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Survey routes (definition, questions, process) all share SurveyAppRequest and
        /// SurveyAppResponse.
        /// </summary>
        public async Task<SurveyAppResponse> GetSurveyDefinition(SurveyAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Survey/GetSurveyDefinition");

            return await HttpClientInstance.PostAsync<SurveyAppRequest, SurveyAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Survey questions for the request given.
        /// </summary>
        public async Task<SurveyAppResponse> GetSurveyQuestions(SurveyAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Survey/GetSurveyQuestions");

            return await HttpClientInstance.PostAsync<SurveyAppRequest, SurveyAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Submits the survey through ProcessSurvey.
        /// </summary>
        public async Task<SurveyAppResponse> ProcessSurvey(SurveyAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Survey/ProcessSurvey");

            return await HttpClientInstance.PostAsync<SurveyAppRequest, SurveyAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Photo retrieval returns the general PersonInformationAppResponse type.
        /// </summary>
        public async Task<PersonInformationAppResponse> GetCustomerPhoto(BaseRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Customer/GetCustomerPhoto");

            return await HttpClientInstance.PostAsync<BaseRequest, PersonInformationAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Unread-notification count, returned in the notification response type.
        /// </summary>
        public async Task<CustomerNotificationResponse> GetCustomerNotificationUnreadedCount(BaseRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Customer/GetCustomerNotificationUnreadedCount");

            return await HttpClientInstance.PostAsync<BaseRequest, CustomerNotificationResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Unlike GetAppParametersAsync, this sends a caller-built AppInfoRequest and posts to
        /// SearchGenericApp.
        /// </summary>
        public async Task<AppInfoResponse> SearchGenericApp(AppInfoRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Application/SearchGenericApp");

            return await HttpClientInstance.PostAsync<AppInfoRequest, AppInfoResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Posts to the GenerateTokenSeed route; the route name and the method name differ, and the
        /// route is what the server receives.
        /// </summary>
        public async Task<TokenActivationAppResponse> GenerateGartelinToken(TokenActivationAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Security/GenerateTokenSeed");

            return await HttpClientInstance.PostAsync<TokenActivationAppRequest, TokenActivationAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Activation step for the token, sending the same TokenActivationAppRequest type as the
        /// seed call.
        /// </summary>
        public async Task<BaseAppResponse> GartelinTokenActivation(TokenActivationAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Security/GartelinTokenActivation");

            return await HttpClientInstance.PostAsync<TokenActivationAppRequest, BaseAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Status probe: like GetAppParametersAsync, it builds a default AppInfoRequest itself, but
        /// it expects an AppStatusResponse. A failure to reach the server surfaces as an exception
        /// or result from the requests service, not as a value built here.
        /// </summary>
        public async Task<AppStatusResponse> CheckOnlineStatus()
        {
            var endpointId = new Uri(BaseUri, "api/Application/CheckOnlineStatus");
            
            var request = new AppInfoRequest();
            return await HttpClientInstance.PostAsync<AppInfoRequest, AppStatusResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Supplier relationship query for B2B from a BaseRequest.
        /// </summary>
        public async Task<SupplierRelationshipAppResponse> B2BSupplierRelationship(BaseRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Customer/B2BSupplierRelationship");

            return await HttpClientInstance.PostAsync<BaseRequest, SupplierRelationshipAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Gift card list for the customer, using the gift card redeem types.
        /// </summary>
        public async Task<GiftCardRedeemAppResponse> GetCustomerGiftCards(GiftCardRedeemAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Savings/GetCustomerGiftCards");

            return await HttpClientInstance.PostAsync<GiftCardRedeemAppRequest, GiftCardRedeemAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Coupons, and GetCommercialAgreementCategories below, both return
        /// CommercialAgreementAppResponse from a BaseRequest.
        /// </summary>
        public async Task<CommercialAgreementAppResponse> GetCommercialAgreementCoupons(BaseRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/CommercialAgreement/GetCommercialAgreementCoupons");

            return await HttpClientInstance.PostAsync<BaseRequest, CommercialAgreementAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Vote submission under api/ElectronicVote.
        /// </summary>
        public async Task<VotingAppResponse> Voting(VotingAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/ElectronicVote/Voting");

            return await HttpClientInstance.PostAsync<VotingAppRequest, VotingAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// A single route serves all address operations; which operation runs is decided by the
        /// contents of the AddressAppRequest.
        /// </summary>
        public async Task<AddressAppResponse> AddressOperations(AddressAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Customer/AddressOperations");

            return await HttpClientInstance.PostAsync<AddressAppRequest, AddressAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Agenda template lookup with its own request type, TemplateAgendaAppRequest.
        /// </summary>
        public async Task<AgendaTemplateResponse> GetAgendaTemplate(TemplateAgendaAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Agenda/GetAgendaTemplate");

            return await HttpClientInstance.PostAsync<TemplateAgendaAppRequest, AgendaTemplateResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Agenda reads (agenda, site, service type, professional, cancellation reason and
        /// per-customer agendas) all take AgendaAppRequest, each with its own response type.
        /// </summary>
        public async Task<AgendaResponse> GetAgenda(AgendaAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Agenda/GetAgenda");

            return await HttpClientInstance.PostAsync<AgendaAppRequest, AgendaResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Site data for the agenda.
        /// </summary>
        public async Task<AgendaSiteResponse> GetSite(AgendaAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Agenda/GetSite");

            return await HttpClientInstance.PostAsync<AgendaAppRequest, AgendaSiteResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Service types for the agenda.
        /// </summary>
        public async Task<AgendaServiceTypeResponse> GetServiceType(AgendaAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Agenda/GetServiceType");

            return await HttpClientInstance.PostAsync<AgendaAppRequest, AgendaServiceTypeResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Professional data for the agenda.
        /// </summary>
        public async Task<AgendaProfessionalResponse> GetProfessional(AgendaAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Agenda/GetProfessional");

            return await HttpClientInstance.PostAsync<AgendaAppRequest, AgendaProfessionalResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Cancellation reasons for the agenda.
        /// </summary>
        public async Task<AgendaCancellationReasonResponse> GetCancellationReason(AgendaAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Agenda/GetCancellationReason");

            return await HttpClientInstance.PostAsync<AgendaAppRequest, AgendaCancellationReasonResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Agenda writes (insert, waiting list, update) take AgendaCustomerRequest and return
        /// AgendaResponse.
        /// </summary>
        public async Task<AgendaResponse> InsertCustomerOnAgenda(AgendaCustomerRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Agenda/InsertCustomerOnAgenda");

            return await HttpClientInstance.PostAsync<AgendaCustomerRequest, AgendaResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Waiting-list insert, same types as the direct agenda insert.
        /// </summary>
        public async Task<AgendaResponse> InsertCustomerOnWaitingList(AgendaCustomerRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Agenda/InsertCustomerOnWaitingList");

            return await HttpClientInstance.PostAsync<AgendaCustomerRequest, AgendaResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Agendas belonging to the customer named in the request.
        /// </summary>
        public async Task<AgendaResponse> GetAgendasByCustomer(AgendaAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Agenda/GetAgendasByCustomer");

            return await HttpClientInstance.PostAsync<AgendaAppRequest, AgendaResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Update of a customer's agenda entry.
        /// </summary>
        public async Task<AgendaResponse> UpdateCustomerOnAgenda(AgendaCustomerRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Agenda/UpdateCustomerOnAgenda");

            return await HttpClientInstance.PostAsync<AgendaCustomerRequest, AgendaResponse>(endpointId.ToString(), request);
        }

        /// <summary>
        /// Business news list and detail share BusinessNewsRequest and BusinessNewsResponse; only
        /// the route differs.
        /// </summary>
        public async Task<BusinessNewsResponse> GetBusinessNews(BusinessNewsRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/BusinessNews/GetBusinessNews");

            return await HttpClientInstance.PostAsync<BusinessNewsRequest, BusinessNewsResponse>(endpointId.ToString(), request);
        }

        /// <summary>
        /// Detail of one business news item.
        /// </summary>
        public async Task<BusinessNewsResponse> GetBusinessNewsDetail(BusinessNewsRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/BusinessNews/GetBusinessNewsDetail");

            return await HttpClientInstance.PostAsync<BusinessNewsRequest, BusinessNewsResponse>(endpointId.ToString(), request);
        }

        /// <summary>
        /// External links lookup.
        /// </summary>
        public async Task<ExternalLinkResponse> GetExternalLinks(ExternalLinkRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/ExternalLinks/GetExternalLinks");

            return await HttpClientInstance.PostAsync<ExternalLinkRequest, ExternalLinkResponse>(endpointId.ToString(), request);
        }

        /// <summary>
        /// Posts to GetCustomerBenefitHistory; the method name drops the route's Get and Customer
        /// parts.
        /// </summary>
        public async Task<CustomerBenefitHistoryAppResponse> BenefitHistory (BaseRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Customer/GetCustomerBenefitHistory");

            return await HttpClientInstance.PostAsync<BaseRequest, CustomerBenefitHistoryAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Sale invoice under api/Sale.
        /// </summary>
        public async Task<SaleAppResponse> SaleInvoice (SaleAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Sale/SaleInvoice");

            return await HttpClientInstance.PostAsync<SaleAppRequest, SaleAppResponse>(endpointId.ToString(), request);
        }

        /// <summary>
        /// Reads the password policy from the Security controller, where ChangePassword also lives.
        /// </summary>
        public async Task<PasswordPolicyAppResponse> GetPasswordPolicy (BaseRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Security/GetPasswordPolicy");

            return await HttpClientInstance.PostAsync<BaseRequest, PasswordPolicyAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Categories for commercial agreements, same response type as the coupons.
        /// </summary>
        public async Task<CommercialAgreementAppResponse> GetCommercialAgreementCategories (BaseRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/CommercialAgreement/GetCommercialAgreementCategories");

            return await HttpClientInstance.PostAsync<BaseRequest, CommercialAgreementAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// File list from a BaseRequest.
        /// </summary>
        public async Task<FilesAppResponse> GetFiles (BaseRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Files/GetFiles");

            return await HttpClientInstance.PostAsync<BaseRequest, FilesAppResponse>(endpointId.ToString(), request);
        }

        /// <summary>
        /// Children of the customer, sent as a PersonChildrenAppRequest.
        /// </summary>
        public async Task<PersonChildrenAppResponse> CustomerChildrens (PersonChildrenAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Customer/CustomerChildrens");

            return await HttpClientInstance.PostAsync<PersonChildrenAppRequest, PersonChildrenAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Promotions for the customer.
        /// </summary>
        public async Task<PromotionAppResponse> GetCustomerPromotions (PromotionAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Customer/GetCustomerPromotions");

            return await HttpClientInstance.PostAsync<PromotionAppRequest, PromotionAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Committee data for the customer.
        /// </summary>
        public async Task<CommitteesAppResponse> GetCustomerCommittee (CommitteesAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Customer/GetCustomerCommittee");

            return await HttpClientInstance.PostAsync<CommitteesAppRequest, CommitteesAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Fee management under the ManagementFee controller.
        /// </summary>
        public async Task<FeeManagementAppResponse> FeeManagement (FeeManagementAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/ManagementFee/FeeManagement");

            return await HttpClientInstance.PostAsync<FeeManagementAppRequest, FeeManagementAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Same request and response types as GetCustomerStatement, sent to the PDF route.
        /// </summary>
        public async Task<CustomerStatementAppResponse> GetCustomerPDFStatement(CustomerStatementAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Customer/GetCustomerPDFStatement");

            return await HttpClientInstance.PostAsync<CustomerStatementAppRequest, CustomerStatementAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Loan actions take LoanTransactionAppRequest but return LoansAppResponse, the type of the
        /// loan list route.
        /// </summary>
        public async Task<LoansAppResponse> LoanOperationActions(LoanTransactionAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Loan/LoanOperationActions");

            return await HttpClientInstance.PostAsync<LoanTransactionAppRequest, LoansAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Update campaign calls: this reads the customer's last update date, and
        /// InsertDataForCustomerUpdateCampaignDetail sends data. Both use
        /// CustomerUpdateCampaignAppRequest and CustomerUpdateCampaignAppResponse.
        /// </summary>
        public async Task<CustomerUpdateCampaignAppResponse> GetCustomerLastDateUpdate(CustomerUpdateCampaignAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Customer/GetCustomerLastDateUpdate");

            return await HttpClientInstance.PostAsync<CustomerUpdateCampaignAppRequest, CustomerUpdateCampaignAppResponse>(endpointId.ToString(), request);
        }
        
        /// <summary>
        /// Inserts campaign detail data from the caller's request.
        /// </summary>
        public  async Task<CustomerUpdateCampaignAppResponse> InsertDataForCustomerUpdateCampaignDetail(CustomerUpdateCampaignAppRequest request)
        {
            var endpointId = new Uri(BaseUri, "api/Customer/InsertDataForCustomerUpdateCampaignDetail");

            return await HttpClientInstance.PostAsync<CustomerUpdateCampaignAppRequest, CustomerUpdateCampaignAppResponse>(endpointId.ToString(), request);
        }
    }
}
